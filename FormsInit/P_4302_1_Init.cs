/*
 * Hooks one form page's canvas load and unload to shared lifecycle helpers, but only when the main
 * window's active sub tab carries the expected tag. After that check, the code derives worksheet,
 * form and instance ids from the root tab, fetches the last focused element, creates the page and
 * runs its load step. Unload stores whatever the unload helper returns.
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
    #region Class P_4302_1_Init

    public partial class P_4302_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so it is shared by all instances of this class, and its value from a previous
        /// load is fed into the next creation call.
        /// </summary>
        private static P_4302_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_4302_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Needs both tabs and a sub tab tag whose text parses to 411000; any other value skips
            // loading, and tag text that is not an integer makes Int64.Parse throw.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 411000)
                return;  // Fel blankett
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // A missing root tag turns into instance 0, which is then used in both the focus lookup
            // and creation.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            // Called before creation so that its result can be handed to OnLoaded.
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_4302_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_4302_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4302_1;
        }

        // Gör form och model framåtriktade
        public P_4302_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_4302_1_Init
}
