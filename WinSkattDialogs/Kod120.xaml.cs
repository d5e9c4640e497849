/*
 * Provides a modal dialog that edits field 102000981, multiple 1, of the active form through one
 * text box. Open builds the window, fills the box in Initialize and blocks in ShowDialog. Ok
 * writes the parsed number back and Avbryt does not, and each one records the outcome in the
 * static Cancel for the caller to read once Open returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreFormModel;
using System.Windows.Input;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattInfo;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    public partial class Kod120 : Window
    {
        /// <summary>
        /// Static, so it is shared by every instance and holds the result of the most recently
        /// closed dialog.
        /// </summary>
        public static bool Cancel;

        public Kod120()
        {
            InitializeComponent();

            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The dialog is owned by the last window the main window owns, or by the main window
            // itself when it owns none, so it stacks above any dialog already open.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // This detaches the text box events attached in Initialize.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);

            DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open()
        {
            var win = new Kod120();

            win.Initialize();

            win.ShowDialog();

            win = null;
        }

        private void Initialize()

        {
            #region Handle events for TextBoxes

            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);

            #endregion // Handle events for TextBoxes

            #region Set values in controls
            // The stored value is formatted for display through WinSkattForm.FormatInput before
            // being shown.
            Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000981, 1));
            #endregion
        }


        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var txtBox = sender as TextBox;

            if (txtBox == null)
                return;

            // Enter and Down move focus forward and Up moves it back. Setting Handled stops the
            // text box from also processing the key.
            switch (e.Key)
            {
                case Key.Enter:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, System.Windows.Input.FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;

            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // The text is parsed with FormatString.StringToLong, so only a whole number is stored.
            WinSkattMain.Instance.ActiveForm.SetField(102000981, FormatString.StringToLong(Text1.Text));
            Cancel = false;
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }
    }
}
