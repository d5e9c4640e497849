/*
 * Shows a modal dialog where five amounts are read from form fields into Text1, Text2, Text4 and
 * Text5, with two derived totals in Text3 and Text6, and writes them back when OK is pressed. Open
 * builds the dialog, wires the shared textbox events, fills the boxes, then blocks in ShowDialog.
 * While the dialog is open, the keyboard-focus handler records a box's value and ProcessDialog
 * recomputes the totals when that value has changed. Ok writes the fields back through
 * PostProcessDialog, unless the dialog was opened with its inputs disabled. Each close path sets
 * the static Cancel flag, which the caller reads after Open returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for RotochRut.xaml
    /// </summary>
    public partial class RotochRut
    {

        #region Variable

        /// <summary>
        /// Cleared only when the dialog opens with disabled inputs; while false, Ok closes without
        /// writing anything back to the form.
        /// </summary>
        private Boolean UpdateINK1 = true;

        /// <summary>
        /// Static, so one flag is shared by every instance; it holds the outcome of the most
        /// recently closed dialog and is meant to be read after Open returns.
        /// </summary>
        public static Boolean Cancel = false;
        /// <summary>
        /// Value of the focused box as a long, captured on keyboard focus so ProcessDialog can skip
        /// recalculation when nothing changed.
        /// </summary>
        private long oldValue;

        #endregion

        #region Constructor / Destructor

        public RotochRut()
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
            // The dialog is owned by the newest window the main window owns, so a dialog opened
            // from another dialog stacks above it; with none open, the main window is the owner.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
                return;
            }

            Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Detaches the same six boxes that SetupEvents wired, so the shared form object keeps
            // no handlers for a closed dialog.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            DialogZoomManager.Instance.Deinitialize(this);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// ShowDialog blocks until Ok or Avbryt closes the window, so Cancel is already set when
        /// this method returns.
        /// </summary>
        public static void Open(Boolean disableControls = false)
        {
            RotochRut rotochRutDialog = new RotochRut();
            rotochRutDialog.Initialize(disableControls);
            rotochRutDialog.ShowDialog();
            rotochRutDialog = null;
        }

        #endregion

        #region Private Method

        private void Initialize(Boolean disableControls)
        {
            // Events are wired before the boxes are filled, and both happen before ShowDialog.
            SetupEvents();
            PreProcessDialog(disableControls);
        }

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
        }

        /// <summary>
        /// Förbehandlar dialogen, dvs innan dialogen visas.
        /// </summary>
        private void PreProcessDialog(Boolean disableControls)
        {
            // With disabled inputs, only Text3 takes focus and stays editable among the four input
            // boxes; UpdateINK1 is also cleared, so the dialog becomes view-only for saving
            // purposes.
            if (disableControls)
            {
                Text1.IsEnabled = false;
                Text2.IsEnabled = false;
                Text4.IsEnabled = false;
                Text5.IsEnabled = false;

                Text1.Focusable = false;
                Text2.Focusable = false;
                Text4.Focusable = false;
                Text5.Focusable = false;

                UpdateINK1 = false;

                Text3.Focus();
            }
            else
            {
                Text1.Focus();
            }

            // Text3 starts as the sum of the two fields behind Text2 and Text1, which matches the
            // Text1 + Text2 recalculation in ProcessDialog.
            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000706, 1));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000034));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.SumFieldsMultNo(1, 102000034, 102000706));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000722));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000723));
            // Text6 is built from the same four fields that ProcessDialog adds, passed through
            // CTMath.MinValue together with 100000.
            Text6.Text = WinSkattForm.FormatInput(CTMath.MinValue(WinSkattMain.Instance.AnyForm.SumFieldsMultNo(1, 102000034, 102000706, 102000722, 102000723), 100000));
        }

        /// <summary>
        /// If any sums has been changed set new values for rotochrut.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            var currentCtrl = sender as TextBox;
            if (currentCtrl == null) return;

            // Example: if Text2 held 5 000 when it got focus and still parses to 5000 now, the
            // totals are left untouched.
            if (oldValue == currentCtrl.Text.StringToLong()) { return; }

            switch (currentCtrl.Name)
            {
                case "Text1":
                case "Text2":
                case "Text4":
                case "Text5":

                    // Only edits to the four input boxes trigger this; a change to Text3 or Text6
                    // itself matches no case and recomputes nothing.
                    Text3.Text = WinSkattForm.FormatInput(Text1.Text.StringToLong() + Text2.Text.StringToLong());

                    var summa = Text1.Text.StringToLong() + Text2.Text.StringToLong() + Text4.Text.StringToLong() + Text5.Text.StringToLong();

                    Text6.Text = WinSkattForm.FormatInput(CTMath.MinValue(summa, 100000));

                    break;
            }
        }

        private void PostProcessDialog()
        {
            // Text3 is saved to a different field (102000720) from the pair it was initially
            // summed from.
            WinSkattMain.Instance.AnyForm.SetField(102000034, Text2.Text.StringToDouble());
            WinSkattMain.Instance.AnyForm.SetField(102000706, Text1.Text.StringToDouble());
            WinSkattMain.Instance.AnyForm.SetField(102000720, Text3.Text.StringToDouble());
            WinSkattMain.Instance.AnyForm.SetField(102000722, Text4.Text.StringToDouble());
            WinSkattMain.Instance.AnyForm.SetField(102000723, Text5.Text.StringToDouble());

            // The stored total is computed directly from the four inputs through CTMath.PosValue,
            // not read from Text6, and the same value goes to two fields.
            var field = CTMath.PosValue(Text2.Text.StringToDouble()
                                               + Text5.Text.StringToDouble() + Text1.Text.StringToDouble() + Text4.Text.StringToDouble());

            WinSkattMain.Instance.AnyForm.SetField(102000708, field);
            WinSkattMain.Instance.AnyForm.SetField(102000998, field);
        }

        #endregion

        #region Events

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var currentCtrl = sender as TextBox;
            if (currentCtrl == null) return;

            // Return, Up and Down are marked handled so the textbox does not also process them;
            // any other key falls through unchanged.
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
            var currentCtrl = sender as TextBox;

            if (currentCtrl == null) return;

            oldValue = currentCtrl.Text.StringToLong();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Cancel is set to false and the window closes whether or not values were written.
            if (UpdateINK1)
            {
                PostProcessDialog();
            }

            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }

        #endregion
    }
}
