using CoreEventManager;
using EventManager = CoreEventManager.EventManager;
using CoreFormModel;
using CoreInfo;
using System.Windows;
using WinSkattMainClass;
using System.Windows.Controls;
using WorksheetInit;

namespace FormsInit
{
    // ---------------------------------------------------------------------------------------
    // Ark: K4 OPPLYSNINGER OM AKSJEEIERE ELLER DELTAKERE/MEDLEMMER
    // Der canvas.Name slutter på '1' -> forms/P_K4DIALOG_1
    // ---------------------------------------------------------------------------------------

    public partial class P_K4DIALOG_1_Init
    {
        /// <summary>
        /// The occurrence number comes from outside through MultNo, not from a tab; it stays 0
        /// until set and is shared across instances.
        /// </summary>
        static long multNo;
        static FormModel model;
        static Forms.P_K4DIALOG_1 form = null;

        // --------------------
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Sender must be a Canvas; otherwise canvas is null and reading its Name throws.
            Canvas canvas = sender as Canvas;

            // Krever at prefix er samme på canvas som grid og tabitem
            // En skal da ha forskjellig prefix for flerforekomstskjema
            // tabdialogK4_3.Tag og canvasK4_3.Name og gridK4_3.Name MÅ være like, i dette eksempelet K4_3 

            CoreInfo.CoreInfo coreInfo = ApplicationInfo.FormInfo;
            // The canvas name needs at least one '_', or index 1 below throws.
            string canvasPrefix = canvas.Name.Split('_')[0];
            // Only the first two '_' parts form the lookup key, so "K4_1_x" looks up "K4_1".
            long worksheet = coreInfo.GetWorksheetNo(canvasPrefix + "_" + canvas.Name.Split('_')[1]); // På flerforekomstskjema blir 10/08 12 -> K4_1 <<<
            // Offset 0 marks the first form; for worksheet 12 this gives 12000.
            long formNrID = worksheet * 1000;
            long lastFocusedUIElement = EventManager.Instance.GetLastFocusedElement(worksheet, multNo, formNrID);

            // Uses the K4 load helper, with no separate create-instance step.
            form = GeneralFunctions.K4_OnLoaded(formNrID, multNo, lastFocusedUIElement, form, sender, e) as Forms.P_K4DIALOG_1;
        }

        // --------------------
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns replaces the stored form; a result of another type
            // leaves null.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K4DIALOG_1;
        }

        #region Accessors
        /// <summary>
        /// Set before the canvas loads, because CanvasLoaded reads it.
        /// </summary>
        public long MultNo
        {
            get
            {
                return multNo;
            }
            set
            {
                multNo = value;
            }
        }

        public Forms.P_K4DIALOG_1 ActiveForm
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
