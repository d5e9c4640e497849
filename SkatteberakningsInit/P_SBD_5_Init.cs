/*
 * Binds canvas loading and unloading to a single statically kept Forms.P_SBD_5 object. Loading
 * reads the worksheet number and tab id from the root tab, computes a form number offset by 20,
 * and obtains the last focused element. The worksheet helpers then create or reuse the form and
 * complete its load. Unloading passes the form to the helpers and stores what they return.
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
    public partial class P_SBD_5_Init : ResourceDictionary
    {
        #region Local vaiables
        /// <summary>
        /// Static: every instance's Model reads and writes this field.
        /// </summary>
        private static FormModel model;
        #endregion

        #region Initialization Code
        public P_SBD_5_Init()
        {
        }

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Offset 20: worksheet 2 gives form number 2020.
                long formNo = worksheetNo * 1000 + 20;
                long tabId = (long)(rootTabItem.Tag ?? 0L); 
                // Read first because OnLoaded needs it once the form exists.
                long focuseControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, tabId, formNo);
                // The as cast turns a returned object of another type into null.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, tabId, form, sender) as Forms.P_SBD_5;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, tabId, focuseControlNo, form, sender, e) as Forms.P_SBD_5;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null result leaves ActiveForm null for all instances.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBD_5;
        }
        #endregion

        #region Properties & Methods
        private static Forms.P_SBD_5 form = null;
        public Forms.P_SBD_5 ActiveForm
        {
            get { return P_SBD_5_Init.form; }
            set { P_SBD_5_Init.form = value; }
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
