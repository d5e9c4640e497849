/*
 * Handles a canvas's Loaded and Unloaded events for one Forms.P_SSNYD_4 object stored in a static
 * field. Loading takes worksheet number and tab id from the root tab and derives the form number
 * with an offset of 15. It reads the last focused element, then lets the worksheet helpers create
 * or reuse the form and finish loading it. Unloading returns the form to those helpers.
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
    public partial class P_SSNYD_4_Init : ResourceDictionary
    {
        #region Local vaiables
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SSNYD_4_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            // No root tab means the handler does nothing.
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 15, as in P_SBD_4_Init: worksheet 3 gives 3015.
                long formNo = worksheetNo * 1000 + 15;
                // Null Tag becomes 0; a non-null Tag must box a long or the unboxing cast throws.
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SSNYD_4;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SSNYD_4;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The helper's return value, null included, replaces the static form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SSNYD_4;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SSNYD_4 form = null;
        public Forms.P_SSNYD_4 ActiveForm
        {
            get { return P_SSNYD_4_Init.form; }
            set { P_SSNYD_4_Init.form = value; }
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
