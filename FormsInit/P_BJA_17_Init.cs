/*
 * Loads and unloads one form on a worksheet canvas. On load, it acts only if a root tab exists and
 * the sub-tab tag parses to 630080. It then builds form and instance ids from the root tab and
 * passes them, with the last focused element, to the shared create and load steps. On unload it
 * hands the form to the unload step.
 */
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_BJA_17.xaml
    /// </summary>
    public partial class P_BJA_17_Init : ResourceDictionary
    {

        /// <summary>
        /// Static, so every instance of this class shares one current form, which is fed back into
        /// each later load or unload call.
        /// </summary>
        private static Forms.P_BJA_17 form = null;

        private static CoreFormModel.FormModel model;

        public P_BJA_17_Init()
        {

        }

        #region Event procedures

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();


            if (rootTab != null && long.Parse(subTab.Tag.ToString()) == 630080)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTab.Name);

                // Worksheet number times 1000 plus this form's offset, so worksheet 12 gives
                // 12080.
                long formId = worksheetNo * 1000 + 80;

                // A tag that is present must hold a boxed long for this cast to succeed; a missing
                // tag gives instance 0.
                long instanceId = rootTab.Tag != null ? (long)rootTab.Tag : 0;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // The as cast yields null for any other type, and the load step below is then
                // skipped.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_BJA_17;

                if (form != null)
                {

                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_BJA_17;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_BJA_17;
        }

        #endregion

        #region Public properties

        public Forms.P_BJA_17 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public CoreFormModel.FormModel Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }
        #endregion
    }
}
