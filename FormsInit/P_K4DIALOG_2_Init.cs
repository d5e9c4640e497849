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
    // Der canvas.Name slutter på '5' -> forms/P_K4DIALOG_2
    // ---------------------------------------------------------------------------------------

    public partial class P_K4DIALOG_2_Init
    {
        /// <summary>
        /// The occurrence number comes from outside through MultNo; it stays 0 until set and is
        /// shared across instances.
        /// </summary>
        static long multNo;
        static FormModel model;
        static Forms.P_K4DIALOG_2 form = null;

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
            // Only the first two '_' parts form the lookup key; later parts are ignored.
            long worksheet = coreInfo.GetWorksheetNo(canvasPrefix + "_" + canvas.Name.Split('_')[1]); // På flerforekomstskjema blir 10/08 12 -> K4_1 <<<
            // Offset 5 marks the second form of the worksheet; for worksheet 12 this gives 12005.
            long formNrID = worksheet * 1000 + 5;
            long lastFocusedUIElement = EventManager.Instance.GetLastFocusedElement(worksheet, multNo, formNrID);

            // Uses the K4 load helper, with no separate create-instance step.
            form = GeneralFunctions.K4_OnLoaded(formNrID, multNo, lastFocusedUIElement, form, sender, e) as Forms.P_K4DIALOG_2;
        }

        // --------------------
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns replaces the stored form; a result of another type
            // leaves null.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K4DIALOG_2;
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

        public Forms.P_K4DIALOG_2 ActiveForm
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
