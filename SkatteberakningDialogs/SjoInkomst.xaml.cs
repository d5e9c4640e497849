/*
 * A WPF dialog edits three amounts and four check boxes, and stores them in one of two sets of
 * form fields chosen by the type passed to Initialize. Initialize reads the fields into the
 * controls and applies display rules, and on its first call it snapshots the values into `added`.
 * After each check box click or changed text box, the dialog recomputes the derived amounts when
 * no calculation instance exists and writes the controls back through ProcessDialog. It then
 * triggers a recalculation and calls Initialize again so the controls show what the form now
 * holds. Closing through Avbryt restores the snapshot and writes it back, so Initialize must run
 * before the user can edit or close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CoreCommonTypes;
using WinSkattMainClass;
using SkatteberakningMain;
using CommonWinSkattFunctions;
using WinSkattDialogs;

namespace SkatteberakningDialogs
{
	/// <summary>
	/// Interaction logic for SjoInkomst.xaml
	/// </summary>
	public partial class SjoInkomst : Window
	{
		/// <summary>
		/// Static, so it is shared by every instance; the constructor and Ok reset it to false and
		/// Avbryt sets it to true before closing.
		/// </summary>
		public static bool Cancel = false;
		/// <summary>
		/// Snapshot of the first loaded values in a fixed order: Text1, Text2, Text3, then Box1 to
		/// Box4 as "1" or "0". WindowClosed reads it back by index.
		/// </summary>
		List<String> added = new List<String>();
		/// <summary>
		/// Value of the focused text box when it got focus, so LostFocus can skip recalculation
		/// when nothing changed.
		/// </summary>
		double oldValue = 0;
		/// <summary>
		/// True until the first Initialize has filled `added`; later Initialize calls after edits
		/// must not overwrite the snapshot. WindowClosed sets it back to true.
		/// </summary>
		Boolean AddDefaultValues = true;
		/// <summary>
		/// Chooses which field set ProcessDialog writes; any value other than 1 or 2 makes both
		/// Initialize and ProcessDialog do nothing with the form.
		/// </summary>
		Int32 berakningstype;

		public SjoInkomst(Window tmpWindow)
		{
			this.InitializeComponent();
			Cancel = false;

			if (tmpWindow != null)
			{
				// Positions the dialog at fixed offsets from the center of the given window rather
				// than at its top-left corner.
				this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 114.5;
				this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 187.5;
			}
			else
				this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		#region Wondow Events

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// Makes the dialog owned by the newest window already owned by either the main window
			// or the test calculation window, so it stacks above any open dialog.
			if (WinSkattMain.Instance.TestSkatteBerakning == null)
			{
				if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
					this.Owner = WinSkattMain.Instance.MainWindow;
				else
					this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			}
			else
			{
				if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
					this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
				else
					this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
			}
		}

		private void WindowClosed(object sender, EventArgs e)
		{
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);

			// On cancel the snapshot is pushed back into the controls and then stored and
			// recalculated, undoing every edit that was already written during the session.
			if (Cancel == true)
			{
				Text1.Text = added[0];
				Text2.Text = added[1];
				Text3.Text = added[2];
				Box1.IsChecked = (added[3] == "1" ? true : false);
				Box2.IsChecked = (added[4] == "1" ? true : false);
				Box3.IsChecked = (added[5] == "1" ? true : false);
				Box4.IsChecked = (added[6] == "1" ? true : false);

				ProcessDialog();
				if (Skatteberakning.Instance != null)
					Skatteberakning.Instance.SumCurrentBerakning(false);
				else
					Skatteberakning.CreateBerakning(102);
			}

			// Clearing the snapshot and resetting the flag lets a later Initialize on this
			// instance take a fresh snapshot.
			added.Clear();
			AddDefaultValues = true;
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		#endregion

		/// <summary>
		/// Called after every edit as well as at startup, so it re-reads the stored fields and
		/// reapplies the rules that blank Text2 and Text3 when Box1 is off and Text1 when Box4 is
		/// on.
		/// </summary>
		public void Initialize(Int32 typeOfBerakning)
		{
			SetupEvents();
			berakningstype = typeOfBerakning;
			// Captured before the snapshot block flips the flag, so focus moves to Text1 only on
			// the first call.
			bool firstInitialize = AddDefaultValues;

			switch (typeOfBerakning)
			{
				case 1:
					if (WinSkattMain.Instance.AnyForm.FormExist(931) == true)
					{
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025001));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025002));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025003));
						Box1.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931025201) == 1 ? true : false);
						Box2.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931025202) == 1 ? true : false);
						Box3.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931025203) == 1 ? true : false);
						Box4.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931025204) == 1 ? true : false);
					}
					break;
				case 2:
					if (WinSkattMain.Instance.AnyForm.FormExist(933) == true)
					{
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025001));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025002));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025003));
						Box1.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933025201) == 1 ? true : false);
						Box2.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933025202) == 1 ? true : false);
						Box3.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933025203) == 1 ? true : false);
						Box4.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933025204) == 1 ? true : false);
					}
					break;
			}

			if (Box1.IsChecked == !true)
			{
				Text2.Text = "";
				Text3.Text = "";
			}

			if (Box4.IsChecked == true)
			{
				Text1.IsEnabled = false;
				Text1.Text = "";
			}
			else
				Text1.IsEnabled = true;

			// Lägg till ursprungsvärden om de inte redan har lagts till
			if (AddDefaultValues == true)
			{
				added.Add(Text1.Text);
				added.Add(Text2.Text);
				added.Add(Text3.Text);
				added.Add(Box1.IsChecked == true ? "1" : "0");
				added.Add(Box2.IsChecked == true ? "1" : "0");
				added.Add(Box3.IsChecked == true ? "1" : "0");
				added.Add(Box4.IsChecked == true ? "1" : "0");

				AddDefaultValues = false;
			}

			// After an edit, focus stays where the user moved it.
			if (firstInitialize)
				Text1.Focus();
		}

		/// <summary>
		/// Converts each text to a double and each check box to 1 or 0, then writes them to the
		/// field set chosen by berakningstype; nothing is written if that form does not exist.
		/// </summary>
		public void ProcessDialog()
		{
			switch(berakningstype)
			{
				case 1:
					if (WinSkattMain.Instance.AnyForm.FormExist(931) == true)
					{
						WinSkattMain.Instance.AnyForm.SetField(931025001, FormatString.StringToDouble(Text1.Text));
						WinSkattMain.Instance.AnyForm.SetField(931025002, FormatString.StringToDouble(Text2.Text));
						WinSkattMain.Instance.AnyForm.SetField(931025003, FormatString.StringToDouble(Text3.Text));
						WinSkattMain.Instance.AnyForm.SetField(931025201, Box1.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(931025202, Box2.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(931025203, Box3.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(931025204, Box4.IsChecked == true ? 1 : 0);
					}
					break;
				case 2:
					if (WinSkattMain.Instance.AnyForm.FormExist(933) == true)
					{
						WinSkattMain.Instance.AnyForm.SetField(933025001, FormatString.StringToDouble(Text1.Text));
						WinSkattMain.Instance.AnyForm.SetField(933025002, FormatString.StringToDouble(Text2.Text));
						WinSkattMain.Instance.AnyForm.SetField(933025003, FormatString.StringToDouble(Text3.Text));
						WinSkattMain.Instance.AnyForm.SetField(933025201, Box1.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(933025202, Box2.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(933025203, Box3.IsChecked == true ? 1 : 0);
						WinSkattMain.Instance.AnyForm.SetField(933025204, Box4.IsChecked == true ? 1 : 0);
					}
					break;
			}
		}

		#region TextBox Events

		private void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
		}

		#endregion

		/// <summary>
		/// Fills Text2 and Text3 from the check boxes and the days in Text1, testing the cases in
		/// order: Box1 off blanks both; Box4 gives fixed amounts, with Box2 selecting the smaller
		/// pair; otherwise the yearly amount is prorated by Text1 over 365.
		/// </summary>
		private void CalculateDialog()
		{
			if (Box1.IsChecked == !true)
			{
				Text2.Text = "";
				Text3.Text = "";
			}
			else if (Box2.IsChecked == true && Box4.IsChecked == true)
			{
				Text2.Text = WinSkattForm.FormatInput(35000);
				Text3.Text = WinSkattForm.FormatInput(9000);
			}
			else if (Box2.IsChecked == true)
			{
				// For example, with Text1 at 73 this gives RoundDown(100, 35000 × 73 / 365 = 7000)
				// and RoundDown(1, 9000 × 73 / 365 = 1800).
				Text2.Text = WinSkattForm.FormatInput(CTMath.RoundDown(100, 35000.0 * FormatString.StringToDouble(Text1.Text) / 365.0), true);
				Text3.Text = WinSkattForm.FormatInput(CTMath.RoundDown(1,    9000.0 * FormatString.StringToDouble(Text1.Text) / 365.0), true);
			}
			else if (Box4.IsChecked == true)
			{
				Text2.Text = WinSkattForm.FormatInput(36000);
				Text3.Text = WinSkattForm.FormatInput(14000);
			}
			else
			{
				Text2.Text = WinSkattForm.FormatInput(CTMath.RoundDown(100, 36000.0 * FormatString.StringToDouble(Text1.Text) / 365.0), true);
				Text3.Text = WinSkattForm.FormatInput(CTMath.RoundDown(1, 14000.0 * FormatString.StringToDouble(Text1.Text) / 365.0), true);
			}
		}

		private void Checkbox_Click(object sender, RoutedEventArgs e)
		{
			CheckBox check = sender as CheckBox;
			if (check == null) return;

			switch (check.Name)
			{
				case "Box2":
					// Box2 and Box3 act as a pair: clicking one sets the other to its opposite
					// state.
					Box3.IsChecked = (check.IsChecked == true ? false : true);
					break;
				case "Box3":
					Box2.IsChecked = (check.IsChecked == true ? false : true);
					break;
				case "Box4":
					if (check.IsChecked == true)
					{
						Text1.IsEnabled = false;
						Text1.Text = "";
					}
					else
						Text1.IsEnabled = true;
					break;
			}

			// The dialog computes Text2 and Text3 itself only when no calculation instance exists;
			// otherwise the values come back through the recalculation and the Initialize reload.
			if (Skatteberakning.Instance == null)
				CalculateDialog();

			ProcessDialog();
			if (Skatteberakning.Instance != null)
				Skatteberakning.Instance.SumCurrentBerakning(false);
			else
				Skatteberakning.CreateBerakning(102);

			// Reloads the controls from the stored fields, so the dialog shows the values as the
			// form now holds them.
			Initialize(berakningstype);
		}

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;

			// Leaving a box without changing its value skips the write and the recalculation.
			if (oldValue == FormatString.StringToLong(textBox.Text))
				return;

			if (Skatteberakning.Instance == null)
				CalculateDialog();

			ProcessDialog();
			if (Skatteberakning.Instance != null)
				Skatteberakning.Instance.SumCurrentBerakning(false);
			else
				Skatteberakning.CreateBerakning(102);

			Initialize(berakningstype);
		}

		private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;

			oldValue = FormatString.StringToDouble(textBox.Text);	
		}

		/// <summary>
		/// Return moves focus to the next control in the layout, and Up and Down move it back or
		/// forward within limits; marking the key handled stops the text box from processing it as
		/// well.
		/// </summary>
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null) return;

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

		/// <summary>
		/// Avbryt closes with Cancel set, so WindowClosed restores and stores the snapshot.
		/// </summary>
		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			this.Close();
		}

		/// <summary>
		/// Edits were already stored as they were made, so Ok only clears Cancel and closes.
		/// </summary>
		private void Ok(object sender, RoutedEventArgs e)
		{
			Cancel = false;
			this.Close();
		}
	}
}
