/*
 * Routes one form page's canvas load and unload through shared lifecycle helpers. The active page
 * is kept in a static field that every instance of this dictionary reads and writes. Loading
 * requires a root tab, from which the worksheet number, form id and instance id are derived. The
 * last focused element is then looked up, and the page is created and loaded.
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
using WinSkattMainClass;

using Forms;
using WorksheetInit;

namespace FormsInit
{
    #region Class P_4313_1_Init

    public partial class P_4313_1_Init : ResourceDictionary
    {
        private static P_4313_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4313_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            // No root tab means an early return with form unchanged.
            TabItem tabItem = winSkatt.GetRootTabItem();

            if (tabItem == null)
                return;

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // The instance falls back to 0 when the root tab carries no tag.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            // Computed before creation because OnLoaded takes it as an argument.
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4313_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4313_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever the unload helper returns becomes the stored page, null included, and this
            // is what the next load passes to creation.
            form = GeneralFunctions.OnUnloaded(form) as P_4313_1;
        }

        // Gör form och model framåtriktade
        public P_4313_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4313_1_Init
}
