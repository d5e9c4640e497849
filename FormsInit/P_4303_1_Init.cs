/*
 * Ties one form page's canvas load and unload to shared lifecycle helpers and holds the current
 * page in a static field. Loading needs only a root tab: its name yields the worksheet number and
 * form id, and its tag yields the instance id. After the last focused element is fetched, the page
 * is created and loaded with it.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CoreBotManager;
using CoreCommonTypes;
using CoreConversionManager;
using CoreEventManager;
using CoreFormModel;
using CoreFormMode;
using CoreInfo;
using CorePrintEngine;
using CoreSharedResources;
using CoreTableModel;
using CoreUtilities;
using CoreWarningManager;

using Forms;
using WorksheetInit;

namespace FormsInit
{
    #region Class P_4303_1_Init

    public partial class P_4303_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so it outlives any single dictionary instance and carries the previous page into
        /// the next creation call.
        /// </summary>
        private static P_4303_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4303_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            // When this returns null, nothing runs and the stored page is kept.
            TabItem tabItem = winSkatt.GetRootTabItem();

            if (tabItem == null)
                return;

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // A missing root tag gives instance 0.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4303_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form , sender, e) as P_4303_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The unload helper's result overwrites form; anything not of this page type becomes
            // null.
            form = GeneralFunctions.OnUnloaded(form) as P_4303_1;
        }

        // Gör form och model framåtriktade
        public P_4303_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4303_1_Init
}
