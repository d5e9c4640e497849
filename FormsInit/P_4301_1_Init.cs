/*
 * Connects a form page's canvas load and unload events to shared lifecycle helpers and keeps the
 * live page object in a static field. On load it reads the main window's root tab. The tab's name
 * becomes a worksheet number and its tag becomes an instance id. The last focused element is
 * looked up, and then the page is created and its load step is run with that element. On unload,
 * the helper's return value replaces the stored page, so a later load sees whatever unload left.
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
    #region Class P_4301_1_Init

    public partial class P_4301_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so all instances of this dictionary share one page, and the page left from an
        /// earlier load is passed back into the creation helper.
        /// </summary>
        private static P_4301_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4301_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();

            if (tabItem == null)
                return;

            string name = tabItem.Name;
            // Every id below derives from the root tab's name through this lookup.
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            // Form id has offset 0. For example, worksheet 7 gives 7000, which is the key
            // passed to the last-focus lookup and to form creation.
            Int64 formId = worksheetNo * 1000;
            // The instance is 0 when the root tab has no tag.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // The as cast yields null when the helper returns null or another page type; the load
            // step is then skipped and form stays null.
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4301_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form , sender, e) as P_4301_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4301_1;
        }

        // Gör form och model framåtriktade
        public P_4301_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4301_1_Init
}
