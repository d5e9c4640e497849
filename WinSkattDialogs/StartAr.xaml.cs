/*
 * Modal dialog for editing a start year kept in the shared application data. Open resets Cancel to
 * true, loads the stored year into Text1 and shows the dialog. Only Ok sets Cancel to false, after
 * PostProcessDialog expands a two-digit year and writes it back. ProcessDialog checks edits
 * against the range 1995–2012, and it skips a text whose number has not changed since the box got
 * focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using WinSkattInfo;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;

namespace WinSkattDialogs {
    public partial class StartAr : Window {
        /// <summary>
        /// Shared static flag that the caller reads after the modal dialog closes. It is true when
        /// the dialog was closed without OK.
        /// </summary>
        public static bool Cancel;
        long oldValue;

        public StartAr() {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e) {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e) {
            // Owned by the main window, or by its last owned window when another dialog is already
            // open, so it stacks above that dialog.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0) {
                this.Owner = WinSkattMain.Instance.MainWindow;
            } else {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, EventArgs e) {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open() {
            StartAr dlg = new StartAr();
            // Set before showing, so closing the window any way other than Ok leaves it true.
            Cancel = true;
            dlg.Initialize();
            dlg.ShowDialog();
            // ShowDialog blocks until the window closes, so PostProcessDialog has already stored
            // any result by this point.
            dlg = null;
        }

        private void Initialize() {
            SetupEvents();
            PreProcessDialog();
        }

        private void SetupEvents() {
        }

        private void PreProcessDialog() {
            WinSkattAppData appData = WinSkattMain.Instance.AppData;
            // Form 630 reads and writes StartYearBJA; every other form, 586 among them, reads
            // and writes StartYearBR.
            string startYear = WinSkattMain.Instance.ActiveForm.FormNo == 630 ? appData.StartYearBJA : appData.StartYearBR;
            this.Text1.Text = startYear;
            this.Text1.Focus();
        }

        private void PostProcessDialog() {
            string startYear = Text1.Text;
            // Only two-digit entries are expanded. Other lengths, including empty, are stored as
            // typed, and no range check is done here.
            if (startYear.Length == 2) {
                // Years above the GetTwoDigitYearString pivot up to 99 become 19xx, and the rest
                // become 20xx. With a pivot of 12, "98" becomes "1998" and "05" becomes "2005".
                if ((FormatString.StringToLong(startYear) >= FormatString.StringToLong(WinSkattForm.GetTwoDigitYearString) + 1) && (FormatString.StringToLong(startYear) <= 99)) {
                    startYear = "19" + startYear;
                } else {
                    startYear = "20" + startYear;
                }
            }
            WinSkattAppData appData = WinSkattMain.Instance.AppData;
            if (WinSkattMain.Instance.ActiveForm.FormNo != 630) {
                appData.StartYearBR = startYear;
            } else {
                appData.StartYearBJA = startYear;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox == null) {
                return;
            }
            // Return moves focus to the next control in LayoutRoot. Up and Down use the limited
            // navigation in either direction. Marking the key handled stops the TextBox from
            // processing it too.
            switch (e.Key) {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox == null) {
                return;
            }
            // Remembers the numeric value at focus so ProcessDialog can skip validation when it is
            // unchanged.
            oldValue = FormatString.StringToLong(textBox.Text);
        }

        private void ProcessDialog(object sender, RoutedEventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox == null) {
                return;
            }
            if (oldValue == FormatString.StringToLong(textBox.Text)) {
                return;
            }
            string newValue = "";
            if (textBox.Text.Length == 2) {
                if ((FormatString.StringToLong(textBox.Text) >= FormatString.StringToLong(WinSkattForm.GetTwoDigitYearString) + 1) && (FormatString.StringToLong(textBox.Text) <= 99)) {
                    newValue = "19" + textBox.Text;
                } else {
                    newValue = "20" + textBox.Text;
                }
            } else {
                newValue = textBox.Text;
            }
            // Checks the expanded year. With a pivot of 12, "94" becomes 1994, which is rejected,
            // so the box is cleared and refocused. Empty text is out of range but shows no
            // message.
            if ((FormatString.StringToLong(newValue) < 1995) || (FormatString.StringToLong(newValue) > 2012)) {
                if (newValue.Length != 0) {
                    QuickMessage.Show("Du måste ange ett startår mellan 1995 och 2012");
                    textBox.Text = "";
                    textBox.Focus();
                }
            }
        }

        private void Ok(object sender, RoutedEventArgs e) {
            // Stores the year before Cancel is cleared and the window closes.
            PostProcessDialog();
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e) {
            Cancel = true;
            Close();
        }
    }
}
