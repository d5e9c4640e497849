using System.Windows;
using System.Windows.Controls;
using Forms;
using WorksheetInit;
using CoreEventManager;
using CoreInfo;

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_LON_18.xaml
    /// </summary>
    public partial class P_LON_18_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so every instance of this dictionary shares one form; the last load or unload
        /// decides what ActiveForm returns.
        /// </summary>
        private static Forms.P_LON_18 form = null;
        private static CoreFormModel.FormModel model;

        public P_LON_18_Init()
        {
            
        }

        /// <summary>
        /// It is triggered when the canvas is loaded. It creates an instance of the form and opens the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            if (rootTab != null)
            {
                // The sub tab tag must parse as a number; only the tab tagged 774085 opens this
                // form, and any other tab leaves the field untouched.
                if (long.Parse(subTab.Tag.ToString()) == 774085)
                {
                    long worksheetno = ApplicationInfo.FormInfo.GetWorksheetNo(rootTab.Name);
                    // The form number is the worksheet number times 1000 plus 85; for example,
                    // worksheet 12 gives 12085.
                    long form_no = (worksheetno * 1000) + 85;
                    // A missing root tab tag falls back to instance 0; a tag that is not a boxed
                    // long makes the cast throw.
                    long instanceId = rootTab.Tag != null ? (long)rootTab.Tag : 0;
                    long control_no = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetno, instanceId, form_no);

                    // The current form is passed in so it can be reused or replaced; OnLoaded runs
                    // only when a form of this type comes back.
                    form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(form_no, instanceId, form, sender) as Forms.P_LON_18;
                    if (form != null)
                    {
                        form = WorksheetInit.GeneralFunctions.OnLoaded(form_no, instanceId, control_no, form, sender, e) as Forms.P_LON_18;
                    }
                }
            }
        }

        /// <summary>
        /// It is triggered when the canvas is unloaded. It closes the form and frees memory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The field takes whatever OnUnloaded returns, so the next load starts from that
            // value.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_LON_18;
        }

        public Forms.P_LON_18 ActiveForm
        {
            set
            {
                form = value;
            }
            get
            {
                return form;
            }
        }

        public CoreFormModel.FormModel Model
        {
            set { model = value; }
            get { return model; }
        }
    }
}
