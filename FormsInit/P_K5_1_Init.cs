/*
 * Ties the form to the current root tab, but only when the selected sub tab's Tag parses to
 * 180000, which separates it from other forms on the same sheet and occurrence. When the canvas
 * loads, it takes the worksheet number, form id and occurrence from the root tab and fetches the
 * last focused element. It then lets GeneralFunctions create or reuse the form and load it. On
 * unload, the form goes back to GeneralFunctions.
 */
using CoreEventManager;
using EventManager = CoreEventManager.EventManager;
using CoreFormModel;
using CoreInfo;
using System.Windows;
using WinSkattMainClass;
using WorksheetInit;

namespace FormsInit
{
    // ---------------------------------------------------------------------------------------
    // Ark: K5-1 REALISASJONSOPPGJØR FARKOST
    // Der TabItem.Tag er '180000' -> forms/P_K5_1
    // ---------------------------------------------------------------------------------------

    public partial class P_K5_1_Init
    {
        /// <summary>
        /// Static, so all instances share the form and the model.
        /// </summary>
        static FormModel model;
        static Forms.P_K5_1 form = null;

        // --------------------
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var currentRootTabItem = WinSkattMain.Instance.GetRootTabItem(); // Det er fakit alltid verdi Parent, bortsett fra ved start synkronisering
            var currentTabItem = WinSkattMain.Instance.GetSubTabItem(); // Trenger kun her, å kunne skille forms med samme ark og flerforekomst

            // Because of the &&, the sub tab's Tag is parsed only when a root tab exists; a
            // missing sub tab or Tag, or non-numeric text, makes this line throw.
            if (currentRootTabItem != null && long.Parse(currentTabItem.Tag.ToString()) == 180000)
            {
                long worksheet = ApplicationInfo.FormInfo.GetWorksheetNo(currentRootTabItem.Name);
                long formNrID = worksheet * 1000;
                // A null Tag gives occurrence 0; otherwise Tag must hold a boxed long.
                long multNo = (currentRootTabItem.Tag == null ? 0 : (long)currentRootTabItem.Tag);
                long lastFocusedUIElement = EventManager.Instance.GetLastFocusedElement(worksheet, multNo, formNrID);

                form = GeneralFunctions.OnLoadedCreateInstance(formNrID, multNo, form, sender) as Forms.P_K5_1;
                // The as-cast turns a result of another type into null, which skips the load step.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNrID, multNo, lastFocusedUIElement, form, sender, e) as Forms.P_K5_1;
                }
            }
        }

        // --------------------
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K5_1;
        }

        #region Accessors
        public Forms.P_K5_1 ActiveForm
        {
            get
            {
                return form;
            }
            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }
            set
            {
                model = value;
            }
        }

        #endregion
    }
}
