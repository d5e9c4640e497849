/*
 * Manages the load and unload of a canvas backed by one statically held Forms.P_SBCU_3 object.
 * Loading takes the worksheet number and tab id from the application's root tab and offsets the
 * form number by 10. It asks the event manager for the last focused element and passes everything
 * to the worksheet helpers, which create or reuse the form and then finish loading it. Unloading
 * passes the form to the helpers and keeps what they return.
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
    public partial class P_SBCU_3_Init : ResourceDictionary
    {
        #region Local vaiables
        /// <summary>
        /// Static field: Model on any instance reads and writes this same value.
        /// </summary>
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBCU_3_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 10: worksheet 2 gives form number 2010.
                long formNo = worksheetNo * 1000 + 10;
                // Null Tag falls back to 0; a non-null Tag must box a long or the cast throws.
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                // The current static form goes in and the returned object replaces it.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBCU_3;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBCU_3;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBCU_3;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBCU_3 form = null;
        public Forms.P_SBCU_3 ActiveForm
        {
            get { return P_SBCU_3_Init.form; }
            set { P_SBCU_3_Init.form = value; }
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
