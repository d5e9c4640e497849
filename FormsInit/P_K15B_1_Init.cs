/*
 * Ties the sheet's form to the current root tab. When the canvas loads, the tab name becomes a
 * worksheet number and a form id, and the occurrence number comes from the tab's Tag. It then
 * fetches the last focused element and lets GeneralFunctions create or reuse the form before
 * running its load step. When the canvas unloads, the form is handed back to GeneralFunctions.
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
    // Ark: K15B-1 OPPLYSNINGER OM AKSJEER OG ANDELER MV -> forms/P_K15B_1
    // ---------------------------------------------------------------------------------------

    public partial class P_K15B_1_Init
    {
        /// <summary>
        /// Both fields are static, so every instance of this class shares one form and one model.
        /// </summary>
        static FormModel model;
        static Forms.P_K15B_1 form = null;

        // --------------------
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var currentRootTabItem = WinSkattMain.Instance.GetRootTabItem(); // Det er fakit alltid verdi Parent, bortsett fra ved start synkronisering
            if (currentRootTabItem != null)
            {
                long worksheet = ApplicationInfo.FormInfo.GetWorksheetNo(currentRootTabItem.Name);
                // The form id is the worksheet number times 1000, so worksheet 12 gives 12000.
                long formNrID = worksheet * 1000;
                // A null Tag gives occurrence 0; any other Tag must be a boxed long, or the
                // unboxing cast throws.
                long multNo = (currentRootTabItem.Tag == null ? 0 : (long)currentRootTabItem.Tag);
                long lastFocusedUIElement = EventManager.Instance.GetLastFocusedElement(worksheet, multNo, formNrID);

                form = GeneralFunctions.OnLoadedCreateInstance(formNrID, multNo, form, sender) as Forms.P_K15B_1;
                // The as-cast turns a result of another type into null, which skips the load step.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNrID, multNo, lastFocusedUIElement, form, sender, e) as Forms.P_K15B_1;
                }
            }
        }

        // --------------------
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K15B_1;
        }

        #region Accessors
        public Forms.P_K15B_1 ActiveForm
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
