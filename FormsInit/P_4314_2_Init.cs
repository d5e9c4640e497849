/*
 * Attaches one form page's canvas load and unload to shared lifecycle helpers, proceeding only
 * when the sub tab's tag matches. The root tab's name yields the worksheet number, which becomes
 * the form id with a +5 offset, and its tag yields the instance id. The last focused element for
 * those ids is fetched before the page is created and loaded. Unload stores the helper's return
 * value.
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
    #region Class P_4314_2_Init

    public partial class P_4314_2_Init : ResourceDictionary
    {
        /// <summary>
        /// Static and shared by all instances; the value from the last load or unload is handed to
        /// the next creation call.
        /// </summary>
        private static P_4314_2 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4314_2_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Only the sub tab tagged 410005 loads this page. The 005 suffix lines up with the +5
            // added to the form id.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 410005)
                return;  // Fel blankett
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            // For worksheet 9 this gives 9005, and the same id is used for the focus lookup and
            // both load helpers.
            Int64 formId = worksheetNo * 1000 + 5;
            // The instance is 0 when the root tab has no tag.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4314_2;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4314_2;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // A null or other-typed return becomes null through the as cast.
            form = GeneralFunctions.OnUnloaded(form) as P_4314_2;
        }

        // Gör form och model framåtriktade
        public P_4314_2 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4314_2_Init
}
