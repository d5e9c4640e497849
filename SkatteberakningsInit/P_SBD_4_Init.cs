/*
 * Connects a canvas's Loaded and Unloaded events to one Forms.P_SBD_4 object held statically. On
 * load, worksheet number and tab id come from the root tab, and the form number is offset by 15.
 * The last focused element is read, then the worksheet helpers create or reuse the form and finish
 * loading it. On unload the form is given to the helpers and their result kept.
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
    public partial class P_SBD_4_Init : ResourceDictionary
    {
        #region Local vaiables
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBD_4_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            // When no root tab exists, nothing is loaded and the stored form stays as it was.
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 15: worksheet 9 gives form number 9015.
                long formNo = worksheetNo * 1000 + 15;
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBD_4;
                // Skipped when the creation helper returned null or another type.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBD_4;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBD_4;
        }
        #endregion

        #region Properties & Methods
        /// <summary>
        /// Static, so all instances share this form.
        /// </summary>
        private static Forms.P_SBD_4 form = null;
        public Forms.P_SBD_4 ActiveForm
        {
            get { return P_SBD_4_Init.form; }
            set { P_SBD_4_Init.form = value; }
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
