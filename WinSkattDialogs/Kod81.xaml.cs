/*
 * Modal dialog that edits seven amounts and a show-zero flag on the active form and shows their
 * running total. Open builds the window, attaches the shared text box events, then
 * PreProcessDialog locks linked boxes and loads each box from its field before ShowDialog blocks.
 * While it is open, getting focus records a box's value and ProcessDialog later re-sums the boxes
 * into Text8. Ok writes the boxes, the flag and a total back through PostProcessDialog and sets
 * the static Cancel to false, Avbryt only sets Cancel to true, and WindowClosed detaches the
 * events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CommonWinSkattFunctions;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattSelvato;
using CoreSharedResources.Dialogs;
using CoreFormModel;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    public partial class Kod81
    {
		public Kod81()
		{
			this.InitializeComponent();

			DialogZoomManager.Instance.Initialize(this);
		}

		#region private
		
		/// <summary>
		/// Static, so it is shared by every Kod81 and read by callers after Open returns; only Ok
		/// and Avbryt set it, so closing the window any other way leaves the last value in place.
		/// </summary>
		public static bool Cancel;
		
		/// <summary>
		/// Whole-number value of the box that last got keyboard focus, compared by ProcessDialog to
		/// skip re-summing when nothing changed.
		/// </summary>
		private long oldValue;

		#region Initiate Dialog

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, System.EventArgs e)
		{
			// The owner is the newest window owned by the main window, or the main window itself
			// when it owns none, so the dialog sits above the most recently opened one.
			if(WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
			else
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count-1];
		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// Undoes the SetupDialogTextboxEvents calls in SetupEvents for the same eight boxes; a
			// box added to one list has to be added to the other.
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
			
			DialogZoomManager.Instance.Deinitialize(this);
		}

        public static void Open(bool K10Connected, bool K12IsConnected)
        {
			Kod81 kod81 = new Kod81();
			kod81.Initialize(K10Connected,K12IsConnected);
            // Initialize runs first so the boxes are filled and locked before the window shows;
            // ShowDialog returns only once the window closes.
            kod81.ShowDialog();
			kod81 = null;
        }

		private void Initialize(bool K10Connected, bool K12IsConnected)
		{
			SetupEvents();
			PreProcessDialog(K10Connected,K12IsConnected);
		}

		private void SetupEvents()
		{
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
		}

		private void PreProcessDialog(bool K10IsConnected, bool K12IsConnected)
		{
            // A linked box is disabled and unfocusable but still filled below, so its value is
            // shown read-only.
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsLinked(102, 225))
            {
                this.Text3.Focusable = false;
                this.Text3.IsEnabled = false;
            }
            if (K10IsConnected)
            {
                this.Text4.Focusable = false;
                this.Text4.IsEnabled = false;
            }
            if (K12IsConnected)
            {
                this.Text5.Focusable = false;
                this.Text5.IsEnabled = false;
            }
            // Text6 is locked when the form links 102 to 227 directly, or links both 102 to 225
            // and 225 to 227.
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsLinked(102, 227) ||
                (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsLinked(102, 225) && WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsLinked(225, 227)))
            {
                this.Text6.Focusable = false;
                this.Text6.IsEnabled = false;
            }
			
			Box1.IsChecked = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsShowZero(102000058, 0);

            Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000057)); // Bankkontanter U81 100
            Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000967)); // Kassa U81 525
            Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000968)); // Redovisningsmedel U81 500
            Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000969)); // Övriga enkelt disponibla likvida medel U81 520
            Text5.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000970)); // Koncernbankkonto - kreditsaldo U81 531
            Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000978)); // Kortfristiga fordringar hos koncernföretag U81 069
            Text7.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000936)); //Övriga räntebärande fordringar U81 045
            // The starting total comes from the form's sum of the same seven fields, not from the
            // box texts.
            Text8.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SumFieldsMultNo(1, 102000057, 102000967, 102000968, 102000969, 102000970, 102000978, 102000936)); // Summa: U81 103

		}

		private void ProcessDialog(object sender, RoutedEventArgs e)
		{
            TextBox tbInput = sender as TextBox;
            // Returns when the sender is not a text box or its whole-number value equals the one
            // recorded at focus; for example, focusing a box holding 500 and leaving it at 500
            // skips the re-sum.
            if (tbInput == null || oldValue == FormatString.StringToLong(tbInput.Text)) return;

            switch (tbInput.Name)
            {
                case "Text2":
                case "Text4":
                case "Text5":
                case "Text6":
                case "Text3":
                case "Text7":
                    // Re-adds the seven box texts; for example, 100, 25, 0, 0, 0, 0 and 75 put 200
                    // in Text8.
                    double value = FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text) + FormatString.StringToDouble(Text3.Text) + FormatString.StringToDouble(Text4.Text) + FormatString.StringToDouble(Text5.Text) + FormatString.StringToDouble(Text6.Text) + FormatString.StringToDouble(Text7.Text);
                    Text8.Text = WinSkattForm.FormatInput(value);
        			break;
            }
		}

		private void PostProcessDialog()
		{
			// The check box state is stored as the show-zero flag of field 102000058 on every Ok.
			if(Box1.IsChecked.Value) {
				WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetShowZero(true, 102000058);
			} else {
				WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetShowZero(false, 102000058);
			}

            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000057, FormatString.StringToDouble(Text1.Text)); // Bankkontanter U81 100
			WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000967, FormatString.StringToDouble(Text2.Text)); // Kassa U81 525
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000968, FormatString.StringToDouble(Text3.Text)); // Redovisningsmedel U81 500
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000969, FormatString.StringToDouble(Text4.Text)); // Övriga enkelt disponibla likvida medel U81 520
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000970, FormatString.StringToDouble(Text5.Text)); // Koncernbankkonto - kreditsaldo U81 531
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000978, FormatString.StringToDouble(Text6.Text)); // Kortfristiga fordringar hos koncernföretag U81 069
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000936, FormatString.StringToDouble(Text7.Text)); // Övriga räntebärande fordringar U81 045
            double value = FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text) + FormatString.StringToDouble(Text3.Text) + FormatString.StringToDouble(Text4.Text) + FormatString.StringToDouble(Text5.Text) + FormatString.StringToDouble(Text6.Text) + FormatString.StringToDouble(Text7.Text);
			// The total is rebuilt from the boxes, not read from Text8, and is stored in 102000058
			// unless it equals what GetField(102000057, 1) returns, in which case 0 is stored; for
			// example, boxes summing 200 against a returned 150 store 200.
			if (value != WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000057, 1)) {
				WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000058, value); // Summa: U81 103
			} else {
				WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000058, 0); // Summa: U81 103
			}
		}

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tbInput = sender as TextBox;
            if (tbInput == null) return;
            switch (e.Key)
            {
                case Key.Return:
					// Return moves focus to the next control, while Up and Down use the limited
					// navigation in each direction; Handled stops the text box from also handling
					// the key, and other keys pass through untouched.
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
            TextBox tbInput = sender as TextBox;
            if (tbInput == null) return;

            // Recorded here so ProcessDialog can tell whether the value changed while the box had
            // focus.
            oldValue = FormatString.StringToLong(tbInput.Text);
        }
		
		private void Ok(object sender, RoutedEventArgs e)
		{
			// Fields are written before Cancel and Close, so a caller that reads Cancel after Open
			// finds the data already stored.
			PostProcessDialog();
		
			Cancel = false;
            Close();
		}

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without PostProcessDialog, so no field on the form is changed.
            Cancel = true;
            Close();
        }
		#endregion 

		#endregion
    }
}
