/*
 * Hooks the P_SSCU_1 canvas load and unload events to shared worksheet helpers, keying the form by
 * the root tab's worksheet number, its instance number and a fixed form offset. The form and model
 * live in static fields, so every instance of this class shares one of each.
 */
using System.Windows;

namespace SkatteberakningsInit {

    public partial class P_SSCU_1_Init : ResourceDictionary {
        private static CoreFormModel.FormModel model;
        private static Forms.P_SSCU_1 form = null;


        public void CanvasLoaded(object sender, RoutedEventArgs e) {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null) {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 0 adds nothing to the worksheet's block of 1000, so worksheet 3 gives
                // form key 3000; offsets up to 999 keep keys of different worksheets apart.
                long formID = worksheetNo * 1000;       //*** Set unique number for every worksheet - use 3 digits for formNo: wwfff, where wwssss = worksheetNo, fff = formNo  
                // Tag must hold a boxed long, because unboxing any other type throws. A missing
                // Tag means instance 0.
                long instanceId = ((rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0);

                long lastFocusedElementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formID);

                // Passes the form held from any earlier load; the as-cast yields null for any
                // other type, and null skips OnLoaded below.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formID, instanceId, form, sender) as Forms.P_SSCU_1;
                if (form != null) {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formID, instanceId, lastFocusedElementId, form, sender, e) as Forms.P_SSCU_1;
                }
            }
        }


        public void CanvasUnloaded(object sender, RoutedEventArgs e) {
            // Keeps whatever OnUnloaded returns, or null if it is not a P_SSCU_1.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SSCU_1;
        }


        public Forms.P_SSCU_1 ActiveForm {
            get { return form; }
            set { form = value; }
        }


        public CoreFormModel.FormModel Model {
            get { return model; }
            set {
                model = value;
            }
        }


    }
}
