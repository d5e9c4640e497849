/*
 * Attaches Loaded and Unloaded handling for a canvas to a single static Forms.P_SBD_3 form.
 * Loading computes the worksheet number, a form number offset by 10, and the tab id from the root
 * tab. It looks up the last focused element and lets the worksheet helpers create or reuse the
 * form and then complete its load. Unloading returns the form to the helpers and stores their
 * result.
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
    public partial class P_SBD_3_Init : ResourceDictionary
    {
        #region Local vaiables
        /// <summary>
        /// One model for all instances, exposed through Model.
        /// </summary>
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBD_3_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 10: worksheet 5 gives form number 5010.
                long formNo = worksheetNo * 1000 + 10;
                // Null Tag yields 0; a Tag holding anything but a boxed long makes the cast throw.
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBD_3;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBD_3;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Whatever comes back, null included, becomes the stored form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBD_3;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBD_3 form = null;
        public Forms.P_SBD_3 ActiveForm
        {
            get { return P_SBD_3_Init.form; }
            set { P_SBD_3_Init.form = value; }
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
