/*
 * Connects one form's canvas load and unload events to shared form handling. A load acts only when
 * a root tab exists and the current sub tab's tag parses to 206000. It then derives form and
 * instance ids and the last focused element. GeneralFunctions creates the form and, if that yields
 * this form type, loads it. An unload passes the held form to GeneralFunctions and stores what
 * returns. Both form and model are static, shared by all instances.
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
    /// Interaction logic for P_K12_1.xaml
    /// </summary>
    public partial class P_K12_1_Init : ResourceDictionary
    {
        private static Forms.P_K12_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_K12_1_Init()
        {
        }

        #region Code that all forms must include

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {

            TabItem tiCurFormTemp = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem tiCurSubFormTemp = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();
            //First check if the form is added
            if (tiCurFormTemp != null && long.Parse(tiCurSubFormTemp.Tag.ToString()) == 206000)
            {
                long worksheetnumber = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tiCurFormTemp.Name);
                // Worksheet number times 1000 with no offset, so worksheet 6 gives form id 6000.
                long formId = worksheetnumber * 1000;
                // A missing root tab tag yields instance 0. A set tag must be a boxed long for the
                // cast to succeed.
                long instanceId = tiCurFormTemp.Tag != null ? (long)tiCurFormTemp.Tag : 0;
                long elementNo = EventManager.Instance.GetLastFocusedElement(worksheetnumber, instanceId, formId);


                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_K12_1;
                if (form != null)
                    form = GeneralFunctions.OnLoaded(formId, instanceId, elementNo, form, sender, e) as Forms.P_K12_1;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {

            // The shared form becomes whatever GeneralFunctions returns, or null if that is not
            // this form type.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K12_1;
        }

        public Forms.P_K12_1 ActiveForm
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
