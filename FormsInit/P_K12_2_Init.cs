/*
 * Connects one form's canvas load and unload events to shared form handling. A load acts only when
 * a root tab exists and the current sub tab's tag parses to 206005. It then derives form and
 * instance ids, fetches the last focused element, and calls GeneralFunctions to create and then
 * load the form. An unload hands the held form to GeneralFunctions and keeps the result. The
 * static fields mean every instance shares one form and model.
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
    /// Interaction logic for P_K12_2.xaml
    /// </summary>
    public partial class P_K12_2_Init : ResourceDictionary
    {
        private static Forms.P_K12_2 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_K12_2_Init()
        {
        }

        #region Code that all forms must include

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {

            TabItem tiCurFormTemp = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem tiCurSubFormTemp = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();
            //First check if the form is added
            if (tiCurFormTemp != null && long.Parse(tiCurSubFormTemp.Tag.ToString()) == 206005)
            {
                long worksheetnumber = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tiCurFormTemp.Name);
                // Worksheet number times 1000 plus 5, so worksheet 6 gives form id 6005.
                long formId = worksheetnumber * 1000+5;
                long instanceId = tiCurFormTemp.Tag != null ? (long)tiCurFormTemp.Tag : 0;
                long elementNo = EventManager.Instance.GetLastFocusedElement(worksheetnumber, instanceId, formId);


                // Loading runs only after creation returns an object of this form type, because
                // the as cast yields null otherwise.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_K12_2;
                if (form != null)
                    form = GeneralFunctions.OnLoaded(formId, instanceId, elementNo, form, sender, e) as Forms.P_K12_2;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {

            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K12_2;
        }

        /// <summary>
        /// Backed by the static field, so all instances read and write the same form.
        /// </summary>
        public Forms.P_K12_2 ActiveForm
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
