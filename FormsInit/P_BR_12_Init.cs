/*
 * Ties a canvas's load and unload events to one shared P_BR_12 form. Loading derives the form and
 * instance ids from the active tabs, creates the form and runs OnLoaded with the last focused
 * element. Unloading passes the form to OnUnloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
    /// <summary>
    /// Joins the canvas of the P_BR_12 view to its form when the page is shown.
    /// </summary>
    public partial class P_BR_12_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so all instances of this dictionary share one form between load and unload.
        /// </summary>
        private static Forms.P_BR_12 form = null;

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            // Proceeds only when the sub tab's tag parses to 586055.
            if (rootTab != null && long.Parse(subTab.Tag.ToString()) == 586055)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTab.Name);
                // For example, worksheet 586 gives 586 * 1000 + 55 = 586055, which is the tag
                // checked above.
                long formId = worksheetNo * 1000 + 55;
                long instanceId = rootTab.Tag != null ? (long)rootTab.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_BR_12;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_BR_12;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_BR_12;
        }
    }
}
