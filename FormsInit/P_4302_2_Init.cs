/*
 * Binds a form page's canvas load and unload to shared lifecycle helpers, gated on the main
 * window's sub tab tag. Once the gate passes, the root tab's name gives the worksheet number, from
 * which a form id with a +5 offset is built, and the tab's tag gives the instance id. The last
 * focused element is then looked up, the page is created and its load step is run. Unload replaces
 * the static page with the helper's result.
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
    #region Class P_4302_2_Init

    public partial class P_4302_2_Init : ResourceDictionary
    {
        private static P_4302_2 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4302_2_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Only the sub tab tagged 411005 loads this page. Its 005 suffix mirrors the +5 offset
            // used for the form id.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 411005)
                return;  // Fel blankett
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            // Worksheet 12 gives 12005, so the lookup and creation calls receive a different form
            // id than a page built with worksheetNo * 1000 for the same worksheet.
            Int64 formId = worksheetNo * 1000 + 5;
            // The instance is 0 when the root tab has no tag.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // A null or differently typed result leaves form null through the as cast, which skips
            // OnLoaded.
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4302_2;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4302_2;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4302_2;
        }

        // Gör form och model framåtriktade
        public P_4302_2 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4302_2_Init
}
