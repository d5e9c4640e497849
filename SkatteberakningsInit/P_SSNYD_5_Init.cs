/*
 * Couples a canvas's Loaded and Unloaded events to one statically held Forms.P_SSNYD_5 form. On
 * load it derives the worksheet number, a form number offset by 20, and the tab id from the root
 * tab, then looks up the last focused element. The worksheet helpers create or reuse the form and
 * finish its load. On unload the helpers receive the form and their result is stored.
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
    public partial class P_SSNYD_5_Init : ResourceDictionary
    {
        #region Local vaiables
        /// <summary>
        /// Static, so Model on any instance sees the same value.
        /// </summary>
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SSNYD_5_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 20, as in P_SBD_5_Init: worksheet 7 gives 7020.
                long formNo = worksheetNo * 1000 + 20;
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SSNYD_5;
                // OnLoaded runs only when creation yielded a form of this type.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SSNYD_5;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SSNYD_5;
        }
        #endregion

        #region Properties & Methods
        /// <summary>
        /// One field shared by every instance's ActiveForm.
        /// </summary>
        private static Forms.P_SSNYD_5 form = null;
        public Forms.P_SSNYD_5 ActiveForm
        {
            get { return P_SSNYD_5_Init.form; }
            set { P_SSNYD_5_Init.form = value; }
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
