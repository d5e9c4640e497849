using ActiproSoftware.Windows.Controls.Navigation;
using CoreConversionManager;
using CoreMain;
using CoreMainForm;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;
using CoreUtilities;
using WinSkattMainClass;

namespace SkatteberakningMain {
    public partial class Skatteberakning : System.Windows.Window {
        #region Variables And Properties

        public static Skatteberakning Instance;

        public static bool Cancel;

        /// <summary>
        /// Måste  göras en beräkning kan man lätt sätta denna variablen till true: 
        /// Skatteberakning.UpdateBerakning = true;
        /// </summary>
        public static bool UpdateBerakning = false;

        /// <summary>
        /// Skall dialrutnen uppdateras kan denna variablen sättas till true:
        /// Skatteberakning.Update_Layout = true;
        /// </summary>
        public static bool Update_Layout = false;

        /// <summary>
        /// Updates the items and ItemsSource property of the comboboxes in the dialog.
        /// </summary>
        public static bool UpdateComboBoxItems = false;

        /// <summary>
        /// Skall dialrutnen uppdateras kan denna variablen sättas till true:
        /// Skatteberakning.UpdateDialogBerakning = true;
        /// </summary>
        public static bool UpdateDialogBerakning = false;

        #region LabelOrBool
        public static DebiteringsForteckning typeOfdebitering;
        public TypeOfBerakning typeOfBerakning = TypeOfBerakning.None;

        private MainCore.WorksheetAppearanceEnum lastWorsheetAppearance = MainCore.WorksheetAppearanceEnum.None;
        #endregion

        #endregion

        #region Constructors/Destructors

        public Skatteberakning() {
            InitializeComponent();
            // The final argument is passed as true here, while the unload path saves the position
            // under the same registry key.
            WinSkattDialogs.GeneralDialogFunctions.UpdateWindowFromRegistry(WinSkattDialogs.GeneralDialogFunctions.Registry.SKATTEBERAKNING, this, true);
        }

        #endregion

        #region Methods

        private void WindowLoaded(object sender, RoutedEventArgs e) {
            Instance = sender as Skatteberakning;
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e) {
            WinSkattMain.Instance.SkatteberakningDialogOpen = true;
        }
        private void SkatteberakningDialog_Closing(object sender, CancelEventArgs e) {
            WinSkattMain.Instance.MainWindow.Focus();
        }

        private void SkatteberakningDialog_Unloaded(object sender, RoutedEventArgs e) {
            // Cleared first so code reading the static Instance no longer reaches a dialog that is
            // being unloaded.
            Instance = null;

            Window Dialog = sender as Window;

            WinSkattDialogs.GeneralDialogFunctions.UpdateWindowToRegistry(WinSkattDialogs.GeneralDialogFunctions.Registry.SKATTEBERAKNING, Dialog);

            // With no active form, the form refresh below is skipped.
            // Only form 410 is re-processed and its controls refreshed, so it shows values changed
            // in this dialog.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 410) {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }

            // None means no earlier appearance was stored, so the main window's worksheet view is
            // left unchanged.
            if (lastWorsheetAppearance != MainCore.WorksheetAppearanceEnum.None) {
                WinSkattMain.Instance.SetWorksheetAppearanceStatus(lastWorsheetAppearance);
            }

            WinSkattMain.Instance.IsOtherWindowOpen = false;

            // FindName returns null if no element is named "nnbRight", and the next line would
            // then throw.
            NavigationBar _nbHelpAndMessage = WinSkattMain.Instance.MainWindow.FindName("nnbRight") as NavigationBar;
            _nbHelpAndMessage.IsPopupEnabled = true;

            // Detaches the per-frame handler so the closed dialog stops getting Rendering
            // callbacks and is no longer kept alive by the static CompositionTarget event.
            CompositionTarget.Rendering -= Update_Rendering;
        }
        #endregion

    }
}
