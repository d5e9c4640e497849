/*
 * Shows a modal dialog that splits one amount into four inputs and a running total.
 * PreProcessDialog fills it from fields of the active form, and PostProcessDialog writes it back
 * when OK is pressed. The static Cancel flag tells the caller which button closed it. Textbox
 * events are hooked before the dialog shows and unhooked when it closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WinSkattDialogs
{
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using CoreFormModel;
    using static GeneralDialogFunctions;
    using WinSkattMainClass;

    public partial class Kod16
    {
        /// <summary>
        /// Static, so the caller of Open reads it after ShowDialog returns. It is true only after
        /// the cancel button.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// The value a textbox held when it got focus, so ProcessDialog can skip recalculating when
        /// nothing changed.
        /// </summary>
        private long oldValue;

        public Kod16()
        {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, System.EventArgs e)
        {
            // The dialog is owned by the last owned window, if there is one, so it stays above a
            // dialog that is already open.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            // Undoes SetupEvents for the same five textboxes. Without this the handlers stay
            // attached after the dialog is gone.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);

            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Blocks until the dialog closes. Events are set up and fields filled before ShowDialog so
        /// the first render shows the form's values.
        /// </summary>
        public static void Open()
        {
            var dialog = new Kod16();
            dialog.Initialize();
            dialog.ShowDialog();
            dialog = null;
        }

        private void Initialize()
        {
            SetupEvents();
            PreProcessDialog();
        }

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
        }

        private void PreProcessDialog()
        {
            // When form 102 is linked to 535, the first amount comes from and goes back to
            // 102000699. Otherwise it uses 102000024. PostProcessDialog makes the same choice.
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 535))
            {
                Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000699));
            }
            else
            {
                Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000024));
            }

            // Links to 235 or 220 make the third or fourth input read-only and skip it in tab
            // order, but the field value is still shown.
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 235))
            {
                Text3.IsEnabled = false;
                Text3.Focusable = false;
            }
            
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 220))
            {
                Text4.IsEnabled = false;
                Text4.Focusable = false;
            }

            Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsShowZero(102000025);
            Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000700));
            Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000701));
            Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000702));
            // The first total is the stored sum of the three sub-fields. Editing recalculates it
            // with Text1 included.
            Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.SumFieldsMultNo(1, 102000700, 102000701, 102000702));
        }

        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            TextBox txtSource = sender as TextBox;

            // Runs only when the value differs from the one read when the box got focus. Edits to
            // Text1 or Text5 do not update the total.
            if (txtSource != null && oldValue != FormatString.StringToLong(txtSource.Text))
            {
                long tempSumma;

                switch (txtSource.Name)
                {
                    case "Text2":
                    case "Text3":
                    case "Text4":
                        // Text fields are parsed as whole numbers, so decimals are dropped in the
                        // displayed total. For example, 100, 20, 0 and 5 give 125.
                        tempSumma = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text);
                        Text5.Text = WinSkattForm.FormatInput(tempSumma);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes every input back to the active form, even ones that were not changed.
        /// </summary>
        private void PostProcessDialog()
        {
            if ((bool)Box1.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(true, 102000025);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(false, 102000025);
            }

            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 535))
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000699, FormatString.StringToDouble(Text1.Text));
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000024, FormatString.StringToDouble(Text1.Text));
            }

            WinSkattMain.Instance.ActiveForm.SetField(102000700, FormatString.StringToDouble(Text2.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000701, FormatString.StringToDouble(Text3.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000702, FormatString.StringToDouble(Text4.Text));

            // If the sum of the four inputs differs from field 102000024, it is stored in
            // 102000025, otherwise 0 is stored. For example, 100 and 20 against a stored 100 gives
            // 120 ≠ 100, so 120 is written.
            double tempSummaExkl = CTMath.PosValue(FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text));
            if (tempSummaExkl != WinSkattMain.Instance.ActiveForm.GetField(102000024))
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000025, tempSummaExkl, 1);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000025, 0, 1);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtSource = sender as TextBox;
            if (txtSource == null)
            {
                return;
            }

            // Return moves to the next control, and Up/Down move within limits. Marking the key
            // handled stops the textbox's default handling.
            switch (e.Key)
            {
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

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox txtSource = sender as TextBox;
            if (txtSource == null)
            {
                return;
            }
            
            oldValue = FormatString.StringToLong(txtSource.Text);
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Values are written back before Close, so the caller sees the updated fields once
            // ShowDialog returns.
            PostProcessDialog();
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without writing back, so the form's fields stay as they were.
            Cancel = true;
            Close();
        }
    }
}
