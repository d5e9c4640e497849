/*
 * Opens a modal dialog that edits eight amount fields and one show-zero flag on the active form.
 * It keeps a running total in Text8, and on OK it writes the fields back and sets field 102000048
 * from that total. Open creates, initializes and shows the window. Initialize attaches the shared
 * textbox events, then PreProcessDialog disables the textboxes whose fields are linked or
 * connected and fills in the values. TextBox_GotKeyboardFocus records oldValue, and ProcessDialog
 * uses it to recompute the total only when a number really changed. Ok writes back through
 * PostProcessDialog before closing, Avbryt closes without writing, and the static Cancel tells the
 * caller which one happened.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreMainForm;
using CoreFormModel;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreInfo;

namespace WinSkattDialogs
{
	/// <summary>
	/// Interaction logic for Kod64.xaml
	/// </summary>
    public partial class Kod64 : Window
    {
        #region Properties

        /// <summary>
        /// A value indicating whether the Cancel button was pushed when closing the dialog.
        /// </summary>
        public static bool Cancel;

        #endregion //Properties

        #region Variables

        /// <summary>
        /// This is the textbox's number, parsed as long, at the moment it gained keyboard focus.
        /// </summary>
        long oldValue;

        #endregion //Variables

        #region Constructor

        public Kod64()
		{
            InitializeComponent();

            //Initializes the dialog zoom manager
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

        #endregion //Constructor

        #region Dialog Managing

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Registers the window with DialogInitializeManager once it has loaded.
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, System.EventArgs e)
        {
            // Owner is the most recently owned window of the main window, so the dialog sits above
            // any dialog already open. For example, with two owned windows it takes index 1, and
            // with none it takes the main window.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Detaches the events that SetupEvents attached, from the same nine textboxes.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);

            // Removes the dialog from the dialog zoom manager
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Opens the dialog window.
        /// </summary>
        public static void Open(bool K12IsConnected, bool Is2192Connected)
        {
            // ShowDialog blocks until the window closes, so Cancel can be read once Open returns.
            // Closing by any way other than Ok or Avbryt leaves Cancel unchanged and writes
            // nothing back.
            Kod64 dialog = new Kod64();
            // Events are attached before PreProcessDialog fills in the textbox values.
            dialog.Initialize(K12IsConnected, Is2192Connected);
            dialog.ShowDialog();
            dialog = null;
        }

        /// <summary>
        /// Initializes the dialog window.
        /// </summary>
        void Initialize(bool K12IsConnected, bool Is2192Connected)
        {
            // Applies events to textboxes
            SetupEvents();

            PreProcessDialog(K12IsConnected, Is2192Connected);
        }

        /// <summary>
        /// Applies events to textboxes
        /// </summary>
        void SetupEvents()
        {
            // Entering
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
        }

        void PreProcessDialog(bool K12IsConnected, bool Is2192Connected)
        {
            /*Fält 102000962 ven 102000225
            Fält 102000964 K12
            Fält 102000965 ven 102000120
            Fält 102000966 ven 102000210
            Fält 102000939 ven 102000240
            Fält 102000959 Reparationer
            Fält 102000732 Manuell kod 64
            Fält 102000047 Kod 64
            Fält 102000048 Särskiljd*/

            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 225))
            {
                // Disabling a textbox does not clear it: its value is still loaded below and still
                // written back by PostProcessDialog.
                Text4.Focusable = false;
                Text4.IsEnabled = false;
            }

            // The two connection flags come from the caller of Open and lock Text9 and Text5.
            if (Is2192Connected)
            {
                Text9.Focusable = false;
                Text9.IsEnabled = false;
            }

            if (K12IsConnected)
            {
                Text5.Focusable = false;
                Text5.IsEnabled = false;
            }

            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 120))
            {
                Text6.Focusable = false;
                Text6.IsEnabled = false;
            }

            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 210))
            {
                Text7.Focusable = false;
                Text7.IsEnabled = false;
            }

            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 240))
            {
                Text3.Focusable = false;
                Text3.IsEnabled = false;
            }

            // The checkbox shows the show-zero setting of field 102000048, which PostProcessDialog
            // writes back.
            Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsShowZero(102000048);

            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000047));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000959));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000939));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000962));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000964));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000965));
            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000966));
            Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000732));

            // The opening total comes from SumFieldsMultNo with multiple number 1 over the same
            // eight fields that ProcessDialog and PostProcessDialog later add up from the
            // textboxes.
            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.SumFieldsMultNo(1, 102000047, 102000959, 102000939, 102000962, 102000964, 102000965, 102000966, 102000732));
        }

        void ProcessDialog(object sender, RoutedEventArgs e)
        {
            // Returns early when the sender is not a TextBox or its number still equals oldValue.
            // For example, oldValue 500 with text "500" means no recalculation.
            TextBox textBox = sender as TextBox;
            if (textBox == null || oldValue == FormatString.StringToLong(textBox.Text))
                return;

            // Only these seven names trigger the recomputation; any other textbox, such as Text1,
            // falls through the switch.
            switch (textBox.Name)
            {
                case "Text2":
                case "Text4":
                case "Text5":
                case "Text6":
                case "Text3":
                case "Text7":
                case "Text9":
                    // Text1 is part of the sum. For example, Text1 "1000", Text2 "200" and the
                    // rest "0" put 1200 in Text8.
                    long sum = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text5.Text) + FormatString.StringToLong(Text6.Text) + FormatString.StringToLong(Text7.Text) + FormatString.StringToLong(Text9.Text);
                    Text8.Text = WinSkattForm.FormatInput(sum);

                    break;
            }
        }

        void PostProcessDialog()
        {
            // The show-zero flag of field 102000048 follows the checkbox state.
            if ((bool)Box1.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(true, 102000048);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(false, 102000048);
            }

            // Each textbox is written back to the field PreProcessDialog read it from, including
            // disabled ones.
            WinSkattMain.Instance.ActiveForm.SetField(102000047, FormatString.StringToDouble(Text1.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000959, FormatString.StringToDouble(Text2.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000939, FormatString.StringToDouble(Text3.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000962, FormatString.StringToDouble(Text4.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000964, FormatString.StringToDouble(Text5.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000965, FormatString.StringToDouble(Text6.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000966, FormatString.StringToDouble(Text7.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000732, FormatString.StringToDouble(Text9.Text));

            // The total is recomputed from the textboxes rather than taken from Text8.
            long result = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text5.Text) + FormatString.StringToLong(Text6.Text) + FormatString.StringToLong(Text7.Text) + FormatString.StringToLong(Text9.Text);

            // If that read of field 102000047 at multiple number 1 gives 1000 and result is 1300,
            // then 102000048 gets 1300. If result equals the read value, 102000048 gets 0.
            if (result != WinSkattMain.Instance.ActiveForm.GetField(102000047, 1))
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000048, result);
            }
            else
                WinSkattMain.Instance.ActiveForm.SetField(102000048, 0);
        }

        /// <summary>
        /// Return moves focus to the next control, and Up and Down move within a limited set.
        /// Setting Handled stops the default handling of these keys, and every other key passes
        /// through.
        /// </summary>
        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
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

        void TextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            // ProcessDialog compares against this value to decide whether the number changed.
            this.oldValue = FormatString.StringToLong(textBox.Text);
        }

        #endregion //Dialog Managing

        #region Eventlisteners

        private void Ok(object sender, RoutedEventArgs e)
        {
            // PostProcessDialog runs before Close, so field values are written back only through
            // OK.
            PostProcessDialog();
            Cancel = false;
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without calling PostProcessDialog, so no field on the active form changes.
            Cancel = true;
            this.Close();
        }

        #endregion //Eventlisteners
    }
}
