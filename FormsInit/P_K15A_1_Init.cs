/*
 * Connects one form's canvas load and unload events to shared form handling. Unlike a sub tab
 * check, a load here acts whenever a root tab item exists. It derives form and instance ids,
 * fetches the last focused element, and has GeneralFunctions create the form and, for a result of
 * this form type, load it. An unload passes the held form to GeneralFunctions and stores what
 * returns. Form and model are static and shared by all instances.
 */
namespace FormsInit 
{ 
    using WorksheetInit; 
    using CoreFormModel;
    using CoreEventManager;
    using EventManager = CoreEventManager.EventManager;
    using Forms; 
    using System.Windows; 
    using System.Windows.Controls; 
    using System.Windows.Ink; 
    using System.Windows.Media.Animation;
    using System.Xml.XPath;

    /// <summary> 
    /// Interaction logic for P_K15A_1.xaml 
    /// </summary> 
    public partial class P_K15A_1_Init : ResourceDictionary 
    {
        private static Forms.P_K15A_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_K15A_1_Init() 
        { 
        }

        #region Code that all forms must include
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {

            TabItem tiCurFormTemp = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            //First check if the form is added
            if (tiCurFormTemp != null)
            {
                long worksheetnumber = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tiCurFormTemp.Name);
                // Worksheet number times 1000 with no offset, so worksheet 5 gives form id 5000.
                long formId = worksheetnumber*1000;
                // A root tab without a tag gives instance 0. A set tag must hold a boxed long for
                // the cast.
                long instanceId = tiCurFormTemp.Tag != null ? (long)tiCurFormTemp.Tag : 0;
                long elementNo = EventManager.Instance.GetLastFocusedElement(worksheetnumber, instanceId, formId);


                // The currently held form goes in, and the returned object, cast to this type or
                // null, replaces it.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_K15A_1;
                if (form != null)
                    form = GeneralFunctions.OnLoaded(formId,instanceId,elementNo, form,sender,e) as Forms.P_K15A_1;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {

            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K15A_1;
        }

        public Forms.P_K15A_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
        #endregion
    }
}
