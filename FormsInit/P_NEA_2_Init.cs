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
    #region Class P_NEA_2_Init

    public partial class P_NEA_2_Init : ResourceDictionary
    {
        /// <summary>
        /// Static and shared across instances. It holds the single live P_NEA_2 form.
        /// </summary>
        private static P_NEA_2 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_NEA_2_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Runs only when the sub tab's tag is 188005. The last three digits, 005, match the +5
            // offset used for the form id below.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 188005)
                return;
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            // Page 2 adds 5 to keep its data apart from page 1. For example, worksheet 12 gives
            // 12005, while page 1 gets 12000.
            Int64 formId = worksheetNo * 1000 + 5;
            // Without a root tab tag the instance falls back to 0, and that 0 is then passed on to
            // both lookups.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // Creation comes first. OnLoaded, which restores focus to elementId, runs only on a
            // non-null form of this type.
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_NEA_2;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_NEA_2;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The field takes OnUnloaded's result, so it stays in step with the release.
            form = GeneralFunctions.OnUnloaded(form) as P_NEA_2;
        }

        // Gör form och model framåtriktade
        public P_NEA_2 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_NEA_2_Init
}
