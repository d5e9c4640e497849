/*
 * Links a canvas's Loaded and Unloaded events to one Forms.P_SBCU_1 object held in a static field.
 * Loading reads the worksheet number and tab id from the root tab and computes a form number. It
 * then fetches the last focused element and lets the shared worksheet helpers create or reuse the
 * form and finish loading it. Unloading hands the form back to the helpers.
 */
using CoreFormModel;
using CoreTableModel;
using CorePrintEngine;
using System.Dynamic;
using System.Windows.Controls;
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreEventManager;
using CoreCommonTypes;

namespace SkatteberakningsInit
{
    public partial class P_SBCU_1_Init : ResourceDictionary
    {
        #region Local vaiables
        /// <summary>
        /// Static, so all instances share this model through Model.
        /// </summary>
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBCU_1_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 0: worksheet 4 gives form number 4000.
                long formNo = worksheetNo * 1000;
                // Tag must be null, which gives 0, or a boxed long; any other boxed type makes the
                // cast throw.
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBCU_1;
                // The as cast above yields null when the helper returns another type, and OnLoaded
                // is then skipped.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBCU_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBCU_1;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBCU_1 form = null;
        public Forms.P_SBCU_1 ActiveForm
        {
            get { return P_SBCU_1_Init.form; }
            set { P_SBCU_1_Init.form = value; }
        }

        /// <summary>
        /// Get/Set for Model property.
        /// </summary>
        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
        #endregion
    }
}
