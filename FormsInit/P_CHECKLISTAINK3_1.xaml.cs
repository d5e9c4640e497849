/*
 * Links the canvas load and unload events to a P_CHECKLISTAINK3_1 form held in static fields. On
 * load it derives the instance id from the current root tab, creates or reuses the form and passes
 * along the last focused control. On unload it hands the form to the shared unload routine and
 * keeps whatever that returns.
 */
namespace FormsInit
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class P_CHECKLISTAINK3_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Both fields are static, so every instance of this dictionary shares one model and one
        /// active form, and the properties below read and write these shared values.
        /// </summary>
        private static CoreFormModel.FormModel model;
        private static Forms.P_CHECKLISTAINK3_1 activeForm = null;

        public P_CHECKLISTAINK3_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem root = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (root != null)
            {
                long worksheetNumber = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(root.Name);
                // The instance id is the worksheet number times 1000, so worksheet 12 gives 12000;
                // multNo falls back to 0 when the tab has no Tag.
                long instanceId = worksheetNumber * 1000L;
                long multNo = (root.Tag != null) ? (long)root.Tag : 0L;
                long lastFocusedControl = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNumber, multNo, instanceId);
                activeForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(instanceId, multNo, activeForm, sender) as Forms.P_CHECKLISTAINK3_1;
                // The as cast yields null when the created object is not this form type, and
                // OnLoaded is then skipped.
                if (activeForm != null)
                {
                    activeForm = WorksheetInit.GeneralFunctions.OnLoaded(instanceId, multNo, lastFocusedControl, activeForm, sender, e) as Forms.P_CHECKLISTAINK3_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            activeForm = WorksheetInit.GeneralFunctions.OnUnloaded(activeForm) as Forms.P_CHECKLISTAINK3_1;
        }

        public Forms.P_CHECKLISTAINK3_1 ActiveForm
        {
            get
            {
                return activeForm;
            }
            set
            {
                activeForm = value;
            }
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
    }
}
