/*
 * Hooks a canvas's Loaded and Unloaded events to a statically stored Forms.P_SBD_1 form. When
 * loaded, it derives worksheet number, form number and tab id from the root tab and retrieves the
 * last focused element. The worksheet helpers then create or reuse the form and complete the load.
 * When unloaded, the helpers receive the form and their return value is stored.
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
    public partial class P_SBD_1_Init : ResourceDictionary
    {
        #region Local vaiables
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBD_1_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 0, the same formula as P_SBCU_1_Init: worksheet 6 gives 6000.
                long formNo = worksheetNo * 1000;
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                // Fetched before the form exists because OnLoaded takes it as an argument.
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBD_1;
                // OnLoaded runs only when creation produced a form of this type.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBD_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null result here clears ActiveForm for every instance.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBD_1;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBD_1 form = null;
        public Forms.P_SBD_1 ActiveForm
        {
            get { return P_SBD_1_Init.form; }
            set { P_SBD_1_Init.form = value; }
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
