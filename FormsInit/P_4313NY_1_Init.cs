/*
 * Manages the canvas load and unload of one form page through shared lifecycle helpers and stores
 * the page statically between events. On load, the root tab supplies the worksheet number through
 * its name and the instance id through its tag. The form id is the worksheet number times 1000.
 * The last focused element is fetched, and then the page is created and loaded.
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
    #region Class P_4313NY_1_Init

    public partial class P_4313NY_1_Init : ResourceDictionary
    {
        private static P_4313NY_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4313NY_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();

            if (tabItem == null)
                return;

            string name = tabItem.Name;
            // If this lookup returns 3, the next line gives 3000, and both 3 and 3000 go into the
            // focus lookup.
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // The instance is 0 when the root tab has no tag.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // Receives the current static page as input; the load step below runs only when the
            // result is a non-null P_4313NY_1.
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4313NY_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4313NY_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4313NY_1;
        }

        // Gör form och model framåtriktade
        public P_4313NY_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4313NY_1_Init
}
