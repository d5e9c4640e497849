/*
 * Binds the Loaded and Unloaded events of a canvas to a single Forms.P_SBCU_2 object stored
 * statically. On load, the root tab supplies the worksheet number and tab id, and the form number
 * is computed from the worksheet number. The last focused element is looked up, then the worksheet
 * helpers create or reuse the form and complete its load. On unload, the helpers get the form
 * back.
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
    public partial class P_SBCU_2_Init : ResourceDictionary
    {
        #region Local vaiables
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBCU_2_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            // With no root tab the handler does nothing and the stored form is left unchanged.
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 5: worksheet 3 gives form number 3005.
                long formNo = worksheetNo * 1000 + 5;
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBCU_2;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBCU_2;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The helper's result, even null, replaces the static form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBCU_2;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBCU_2 form = null;
        public Forms.P_SBCU_2 ActiveForm
        {
            get { return P_SBCU_2_Init.form; }
            set { P_SBCU_2_Init.form = value; }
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
