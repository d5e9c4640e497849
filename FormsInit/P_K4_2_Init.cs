/*
 * Ties the form to the current root tab, but only when the selected sub tab's Tag parses to
 * 225005. When the canvas loads, it takes the worksheet number, an offset form id and the
 * occurrence from the root tab and fetches the last focused element. It then lets GeneralFunctions
 * create or reuse the form and load it. On unload, the form goes back to GeneralFunctions. The
 * form and model are static and shared by all instances.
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
    // Ark: K4 Aksjonær- eller deltaker-/medlemsopplysninger -> forms/P_K4_...
    // ---------------------------------------------------------------------------------------

    public partial class P_K4_2_Init
    {
        static FormModel model;
        static Forms.P_K4_2 form = null;

        // --------------------
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var currentRootTabItem = WinSkattMain.Instance.GetRootTabItem(); // Det er fakit alltid verdi Parent, bortsett fra ved start synkronisering
            var currentTabItem = WinSkattMain.Instance.GetSubTabItem(); // Trenger kun her, å kunne skille forms med samme ark og flerforekomst

            // The Tag is parsed only when a root tab exists; a null sub tab or Tag, or non-numeric
            // text, throws here.
            if (currentRootTabItem != null && long.Parse(currentTabItem.Tag.ToString()) == 225005)
            {
                long worksheet = ApplicationInfo.FormInfo.GetWorksheetNo(currentRootTabItem.Name);
                // Adds 5 to the worksheet number times 1000, so worksheet 12 gives 12005, matching
                // the trailing 5 of the tag 225005 checked above.
                long formNrID = worksheet * 1000 + 5;
                // A null Tag gives occurrence 0; otherwise Tag must hold a boxed long, or the cast
                // throws.
                long multNo = (currentRootTabItem.Tag == null ? 0 : (long)currentRootTabItem.Tag);
                long lastFocusedUIElement = EventManager.Instance.GetLastFocusedElement(worksheet, multNo, formNrID);

                form = GeneralFunctions.OnLoadedCreateInstance(formNrID, multNo, form, sender) as Forms.P_K4_2; 
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNrID, multNo, lastFocusedUIElement, form, sender, e) as Forms.P_K4_2;
                }
            }
        }

        // --------------------
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // OnUnloaded's result replaces the stored form after an as-cast, so a null or
            // other-typed result clears the field.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K4_2;
        }

        #region Accessors
        public Forms.P_K4_2 ActiveForm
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
