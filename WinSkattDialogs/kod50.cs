/*
 * Lets the user edit a set of numeric fields on the active form in a modal dialog and shows their
 * running sum in Text7. Open builds the window, attaches the shared textbox events, loads the
 * fields and then hides or disables inputs based on the connection flags and form links, before
 * ShowDialog blocks. While the dialog is open, the focus handler records a box's value and the
 * change handler recomputes the sum when the box's value differs from that record. Ok writes the
 * values and the show-zero flag back and sets the static Cancel to false. Avbryt only sets Cancel
 * to true. Both close the window, and closing detaches the textbox events.
 */
#pragma warning disable 1591

namespace WinSkattDialogs {
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using CoreFormModel;
    using System;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Automation.Peers;
    using W = System.Windows.Controls;
    using WinSkattMainClass;
    
    
    /// <summary>
    /// Interaction logic for Kod50.xaml
    /// </summary>

    public partial class Kod50 : System.Windows.Window {
        
       /// <summary>
       /// Static, so the result is still readable after Open returns. Ok sets it to false and
       /// Avbryt sets it to true.
       /// </summary>
       public static Boolean Cancel;
       
		/// <summary>
		/// Value of whichever textbox last got keyboard focus. All boxes share this one field, and
		/// ProcessDialog compares against it to skip recomputing when the focused box's value did
		/// not change.
		/// </summary>
		private long oldValue;

        public Kod50() {
            InitializeComponent();
        }
		 
        private void WindowLoaded(System.Object sender, System.Windows.RoutedEventArgs e) {

        }

        private void WindowInitialized(System.Object sender, System.EventArgs e) {
            // The owner is the main window's most recently owned window when there is one, so the
            // dialog sits above that window rather than only above the main window.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            // Sizing runs on Loaded because UpdateCanvas needs actual sizes, which exist only
            // after layout.
            LayoutRoot.Loaded += GridInitialized;
        }

        private void WindowClosed(System.Object sender, System.EventArgs e) {
            // Mirrors SetupEvents box for box, then removes the Loaded handler added in
            // WindowInitialized.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            LayoutRoot.Loaded -= GridInitialized;
        }

		public static void Open(Boolean FRIsConnected, Boolean RUIsConnected, Boolean K10IsConnected, Boolean K12IsConnected, Boolean Is2191Connected) {
            Kod50 Dialog = new Kod50();
            Dialog.Initialize(FRIsConnected, RUIsConnected, K10IsConnected, K12IsConnected, Is2191Connected);
            // ShowDialog is modal, so Open returns only after Ok or Avbryt closes the window.
            Dialog.ShowDialog();
            Dialog = null;
        }

		private void Initialize(Boolean FRIsConnected, Boolean RUIsConnected, Boolean K10IsConnected, Boolean K12IsConnected, Boolean Is2191Connected) {
			// Events are attached before PreProcessDialog fills and hides the boxes.
			SetupEvents();
			PreProcessDialog(FRIsConnected, RUIsConnected, K10IsConnected, K12IsConnected, Is2191Connected);
        }

		private void SetupEvents() {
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
       
		private void PreProcessDialog(Boolean FRIsConnected, Boolean RUIsConnected, Boolean K10IsConnected, Boolean K12IsConnected, Boolean Is2191Connected) {
			Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000904));
			Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000902));
			Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000906));
			// Text1 is loaded from field 102000040. In the FR/RU branch it is then overwritten
			// with "0".
			Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000040));
			Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000909));
			Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000730));

			// In the FR/RU case Text1 and Text2 are hidden and hold "0", and only Text3 is shown.
			// Otherwise Text3 is hidden and holds "0". Either way the hidden boxes add 0 to the
			// sum and are written back as 0 by PostProcessDialog.
			if (FRIsConnected || RUIsConnected) {
				Text1.Text = "0";
				Text2.Text = "0";
				Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000907));
				Lab1.Visibility = Visibility.Collapsed;
				Lab2.Visibility = Visibility.Collapsed;
				Lab3.Visibility = Visibility.Visible;
				Text1.Visibility = Visibility.Collapsed;
				Text2.Visibility = Visibility.Collapsed;
				Text3.Visibility = Visibility.Visible;
			}
			else {
				Text3.Text = "0";
				Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000940));
				Lab1.Visibility = Visibility.Visible;
				Lab2.Visibility = Visibility.Visible;
				Lab3.Visibility = Visibility.Collapsed;
				Text1.Visibility = Visibility.Visible;
				Text2.Visibility = Visibility.Visible;
				Text3.Visibility = Visibility.Collapsed;
			}
			// Box1 reflects the show-zero state of field 102000041, which PostProcessDialog writes
			// back.
			Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsShowZero(102000041, 0);
			// A linked or connected source makes its box both unfocusable and disabled, so the
			// user can neither tab into it nor edit it. Its loaded value still counts in the sum
			// and is still written back.
			if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 225)) {
				Text4.Focusable = false;
				Text4.IsEnabled = false;
			}
			if (K10IsConnected) {
				Text5.Focusable = false;
				Text5.IsEnabled = false;
			}
			if (Is2191Connected) {
				Text9.Focusable = false;
				Text9.IsEnabled = false;
			}
			if (K12IsConnected) {
				Text6.Focusable = false;
				Text6.IsEnabled = false;
			}
			if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 207)) {
				Text8.Focusable = false;
				Text8.IsEnabled = false;
			}
			// Text7 is left out of its own sum. For example, if Text4 holds 1000, Text5 holds 500
			// and the other boxes hold 0, Text7 shows 1500 formatted by FormatInput.
			long total = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text5.Text) + FormatString.StringToLong(Text6.Text) + FormatString.StringToLong(Text8.Text) + FormatString.StringToLong(Text9.Text);
			Text7.Text = WinSkattForm.FormatInput(total);
        }
		
		private void ProcessDialog(System.Object sender, System.Windows.RoutedEventArgs e) {
			TextBox txtBx = sender as TextBox;
			// The comparison is between longs, so an edit that parses to the same number as before
			// does nothing.
			if (txtBx == null || oldValue == FormatString.StringToLong(txtBx.Text)) return;		//No change
			// Only these names trigger a recompute here, so edits to Text1 or Text3 leave Text7
			// unchanged.
			switch (txtBx.Name) {
				case "Text2":
				case "Text4":
				case "Text5":
				case "Text6":
				case "Text8":
				case "Text9":
				{
				    // Same sum as in PreProcessDialog, taken over all eight input boxes, so Text7
				    // reflects every box and not just the edited one.
				    long total = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text5.Text) + FormatString.StringToLong(Text6.Text) + FormatString.StringToLong(Text8.Text) + FormatString.StringToLong(Text9.Text);
				    Text7.Text = WinSkattForm.FormatInput(total);
					break;
				}
            }
        }
       
		private void PostProcessDialog() {
            
			// IsChecked is a nullable bool, and its Value is passed here as true or false.
			if (Box1.IsChecked.Value) {
				WinSkattMain.Instance.ActiveForm.SetShowZero(true, 102000041);
			}
			else {
				WinSkattMain.Instance.ActiveForm.SetShowZero(false, 102000041);
			}
			// Fields are written as doubles, while the sums above use longs. Text7 is a
			// display-only total and is never stored.
			WinSkattMain.Instance.ActiveForm.SetField(102000907, FormatString.StringToDouble(Text3.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000904, FormatString.StringToDouble(Text4.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000902, FormatString.StringToDouble(Text5.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000906, FormatString.StringToDouble(Text6.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000040, FormatString.StringToDouble(Text1.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000940, FormatString.StringToDouble(Text2.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000909, FormatString.StringToDouble(Text8.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000730, FormatString.StringToDouble(Text9.Text));
		}
        
		private void UpdateCanvas() {
			// The first UpdateLayout makes the transform and ActualHeight current. The height is
			// Stacker's vertical offset in the window plus the grid height plus 36, so an offset
			// of 40 and a grid of 300 give 376.
			this.UpdateLayout();
			GeneralTransform gT = Stacker.TransformToAncestor(Kod50Window);
			Point Relative = gT.Transform(new Point(0, 0));
			Kod50Window.Height = (Relative.Y + LayoutRoot.ActualHeight) + 36;
			this.UpdateLayout();
		}
		
		private void GridInitialized(System.Object sender, System.EventArgs e) {
			UpdateCanvas();
		}

        private void TextBox_KeyDown(System.Object sender, System.Windows.Input.KeyEventArgs e) {
            TextBox textBox = sender as TextBox;
            if (textBox == null) return;
            // Return moves focus forward, and Up and Down move within limits. Marking these keys
            // handled stops the textbox's default handling. Every other key, Right included,
            // passes through untouched.
            switch (e.Key) {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(Stacker.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Stacker.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Stacker.Children);
                    e.Handled = true;
                    break;
                case Key.Right:
                    break;
                default:
                    break;
            }
        }

		private void TextBox_GotKeyboardFocus(System.Object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e) {
            TextBox txtBx = sender as TextBox;
            if (txtBx == null) return;
			// Captured on focus so that ProcessDialog can tell whether this box's value actually
			// changed.
			oldValue = FormatString.StringToLong(txtBx.Text);
		}

		private void Ok(System.Object sender, System.Windows.RoutedEventArgs e) {
			// Values are written back before closing. Avbryt skips this step, so cancelling leaves
			// the form's fields as they were.
			PostProcessDialog();
			Cancel = false;
			this.Close();
		}
       
		private void Avbryt(System.Object sender, System.Windows.RoutedEventArgs e) {
			Cancel = true;
			this.Close();
		}
    }
}
#pragma warning restore 1591
