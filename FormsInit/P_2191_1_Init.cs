/*
 * Connects the P_2191_1 view's canvas to its form: on load the root tab gives the form id and
 * instance, the form is created or reused and then given the last focused element, and on unload
 * it goes to OnUnloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
    /// <summary>
    /// Joins the canvas of the P_2191_1 view to its form when the page is shown.
    /// </summary>
    public partial class P_2191_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so all copies of this dictionary share one form, and the field is replaced by
        /// whatever each GeneralFunctions call returns.
        /// </summary>
        private static Forms.P_2191_1 form = null;

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (rootTab != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTab.Name);
                long formId = worksheetNo * 1000;
                long instanceId = rootTab.Tag != null ? (long)rootTab.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_2191_1;
                // The as cast gives null when the returned object is not a P_2191_1, and OnLoaded
                // is then skipped.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_2191_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_2191_1;
        }
    }
}
