/*
 * Yes/No dialog: JaClicked sets OK to true and NejClicked sets it to false. Either one closes the
 * window, so the caller reads OK after the dialog returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using CoreUtilities;
using CoreSharedResources;

namespace WinSkattDialogs {
    /// <summary>
    /// Interaction logic for VardepapperLicens.xaml
    /// </summary>
    public partial class VardepapperLicens : Window {
        /// <summary>
        /// Stays false unless JaClicked ran; closing the window any other way leaves it false.
        /// </summary>
        public bool OK;
        public VardepapperLicens() {
            InitializeComponent();

            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e) {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e) {
            // The dialog is owned by the most recently opened window owned by the main window, or
            // by the main window itself when it owns none, so it stays above the topmost open
            // dialog.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0) {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, EventArgs e) {
            // Undoes the Initialize call made in the constructor.
            DialogZoomManager.Instance.Deinitialize(this);
        }

        public void JaClicked(object sender, RoutedEventArgs e) {
            OK = true;
            Close();
        }

        public void NejClicked(object sender, RoutedEventArgs e) {
            OK = false;
            Close();
        }
    }
}
