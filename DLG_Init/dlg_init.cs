/*
 * Holds the shared load and unload steps for dialog forms built from a template, plus two init
 * classes, P_K4_1_Init and P_K4_2_Init, that route their canvas events through them. On load, a
 * template form is made from the page and multiple numbers and registered as WinSkattMain's
 * ActiveFormDialog. It is then given its controls, with the field number passed on. On unload the
 * registration is cleared, control events are removed and the form is post-processed. Each init
 * class keeps its form and settings in static fields, so values set through its properties before
 * the canvas loads are the ones the load uses. Settings never set stay 0 or null.
 */
using System.Windows;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreMainForm;
using WinSkattMainClass;
using CoreInfo;

namespace DLG_Init
{
    public class DLG_Functions
    {
        /// <summary>
        /// The incoming activeForm value is overwritten by a new template form built from pageNo
        /// and multNo.
        /// </summary>
        public static WinSkattFormWorksheet OnLoadedDialog(FormModel model, long pageNo, long multNo, long fieldNo, WinSkattFormWorksheet activeForm, object sender, RoutedEventArgs e)
        {
            activeForm = WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo) as WinSkattFormWorksheet;

            // Set before InitControls runs, so ActiveFormDialog already refers to this form during
            // control initialization.
            WinSkattMain.Instance.ActiveFormDialog = activeForm;

            activeForm.InitControls(sender, e, fieldNo);

            return activeForm;
        }

        /// <summary>
        /// Clears ActiveFormDialog, then detaches control events, then runs PostProcessForm. It
        /// returns the same form it was given.
        /// </summary>
        public static WinSkattFormWorksheet OnUnloadedDialog(WinSkattFormWorksheet activeForm)
        {
            WinSkattMain.Instance.ActiveFormDialog = null;

            // The explicit FormControlEvent cast throws InvalidCastException if the form is not of
            // that type.
            activeForm.RemoveCtrlEvents();
            ((FormControlEvent)activeForm).PostProcessForm();

            return activeForm;
        }
    }

    public class P_K4_1_Init
    {
        /// <summary>
        /// Static, so every P_K4_1_Init instance sees the same form.
        /// </summary>
        static Forms.P_K4_1 form = null;

        /// <summary>
        /// CanvasLoaded passes these straight to OnLoadedDialog, so they must be set through the
        /// properties before the canvas loads.
        /// </summary>
        static FormModel model;
        static long pageNo;
        static long multNo;
        static long fieldNo;

        public P_K4_1_Init()
        {
        }

        public Forms.P_K4_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        #region Model / Template Methods

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Gets or sets the active page number of the form.
        /// </summary>
        public long PageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        /// <summary>
        /// Gets or sets the active multiple number of the form.
        /// </summary>
        public long MultNo
        {
            get { return multNo; }
            set { multNo = value; }
        }

        /// <summary>
        /// Gets or sets the focused field number of the form.
        /// </summary>
        public long FieldNo
        {
            get { return fieldNo; }
            set { fieldNo = value; }
        }

        #endregion //Model / Template Methods

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Keeps the returned form; the `as` cast gives null if it is not a P_K4_1.
            form = DLG_Functions.OnLoadedDialog(model, pageNo, multNo, fieldNo, form, sender, e) as Forms.P_K4_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The stored form goes through OnUnloadedDialog, and the returned form is stored
            // again.
            form = DLG_Functions.OnUnloadedDialog(form) as Forms.P_K4_1;
        }
    }

    /// <summary>
    /// Same as P_K4_1_Init except for the form type, and its static fields are separate from
    /// P_K4_1_Init's.
    /// </summary>
    public class P_K4_2_Init
    {
        static Forms.P_K4_2 form = null;

        static FormModel model;
        static long pageNo;
        static long multNo;
        static long fieldNo;

        public P_K4_2_Init()
        {
        }

        public Forms.P_K4_2 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        #region Model / Template Methods

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Gets or sets the active page number of the form.
        /// </summary>
        public long PageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        /// <summary>
        /// Gets or sets the active multiple number of the form.
        /// </summary>
        public long MultNo
        {
            get { return multNo; }
            set { multNo = value; }
        }

        /// <summary>
        /// Gets or sets the focused field number of the form.
        /// </summary>
        public long FieldNo
        {
            get { return fieldNo; }
            set { fieldNo = value; }
        }

        #endregion //Model / Template Methods

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Same load path as P_K4_1_Init, but the result is cast to P_K4_2.
            form = DLG_Functions.OnLoadedDialog(model, pageNo, multNo, fieldNo, form, sender, e) as Forms.P_K4_2;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = DLG_Functions.OnUnloadedDialog(form) as Forms.P_K4_2;
        }
    }
}
