/*
 * Hooks one form page's canvas load and unload to shared lifecycle helpers, with loading gated on
 * the sub tab's tag. When the gate passes, the root tab gives the worksheet number and instance
 * id, and the form id is the worksheet number times 1000. After the last focused element is
 * fetched, the page is created and loaded. Unload stores what the helper returns.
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
    #region Class P_NEA_1_Init

    public partial class P_NEA_1_Init : ResourceDictionary
    {
        private static P_NEA_1 form = null;
        private static CoreFormModel.FormModel model = null;

        public P_NEA_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var winSkatt = WinSkattMainClass.WinSkattMain.Instance;

            TabItem tabItem = winSkatt.GetRootTabItem();
            TabItem subTabItem = winSkatt.GetSubTabItem();

            // Skips loading unless both tabs exist and the sub tab tag's text parses to 188000;
            // non-numeric tag text throws from Int64.Parse.
            if (tabItem == null || subTabItem == null || subTabItem.Tag == null || Int64.Parse(subTabItem.Tag.ToString()) != 188000)
                return;
            // Säker, form bör vara en Blankett

            string name = tabItem.Name;
            Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            Int64 formId = worksheetNo * 1000;
            // The cast unboxes, so a non-null root tag must be a boxed Int64; a tag of another
            // type, such as a boxed int or a string, throws InvalidCastException rather than
            // giving 0.
            Int64 instanceId = tabItem.Tag != null ? (Int64)tabItem.Tag : 0;
            Int64 elementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_NEA_1;
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, elementId, form, sender, e) as P_NEA_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_NEA_1;
        }

        // Gör form och model framåtriktade
        public P_NEA_1 ActiveForm { get { return form; } set { form = value; } }
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }

    #endregion Class P_NEA_1_Init
}
