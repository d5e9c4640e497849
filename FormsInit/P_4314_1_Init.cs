/*
 * Connects one form page's canvas load and unload to shared lifecycle helpers, loading only when
 * the main window's sub tab is tagged with the value this page expects. Past that gate, the root
 * tab's name and tag give the worksheet number and instance id, and the form id is the worksheet
 * number times 1000. The last focused element is fetched, and then the page is created and loaded.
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
    #region Class P_4314_1_Init

    public partial class P_4314_1_Init : ResourceDictionary
    {
        private static P_4314_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4314_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Each condition short-circuits, so the tag is parsed only once both tabs exist and
            // the tag is non-null. A parsed value other than 410000 skips the load, and
            // non-numeric tag text throws from Int64.Parse.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 410000)
                return;  // Fel blankett
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // A missing root tag gives instance 0, which is passed to both the lookup and creation.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // OnLoaded runs only if this returns a non-null P_4314_1.
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4314_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4314_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4314_1;
        }

        // Gör form och model framåtriktade
        public P_4314_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4314_1_Init
}
