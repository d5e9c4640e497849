/*
 * Shows one payroll tax amount for editing and writes it back to the open tax forms. Initialize
 * attaches the text box handlers, fills the box from the form field chosen by typeOfBerakning, and
 * sets enabling and focus. ProcessDialog parses the box and stores the value in that same field.
 * Negative values appear as an empty box and are saved as 0. The static Cancel is true from
 * construction and after Avbryt, and false only after Ok.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;

using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattDialogs;
using static WinSkattDialogs.GeneralDialogFunctions;
using System.Data;

namespace SkatteberakningDialogs
{
	/// <summary>
	/// Interaction logic for Loneskatt.xaml
	/// </summary>
	public partial class Loneskatt : Window
	{
		/// <summary>
		/// Static and shared by every Loneskatt instance; read it right after the dialog closes.
		/// </summary>
		public static bool Cancel = false;
		public Loneskatt(Window tmpWindow)
		{
			InitializeComponent();
			// Cancel starts true, so closing the window any way other than the Ok button leaves it
			// true.
			Cancel = true;
			// Centres the dialog on tmpWindow: 67.5 and 149 are half of the declared height 135
			// and width 298.
			Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 67.5;
			Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 149;
			// This registration is undone by Deinitialize in WindowClosed.
			DialogZoomManager.Instance.Initialize(this);
		}

		#region Windows Events

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}
		//---------------------------------------------------------------------------	
		private void WindowInitialized(object sender, EventArgs e)
		{
			// Owner is the last owned window, so this dialog sits above any dialog already open
			// over the tax calculation window.
			if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
			{
				Owner = WinSkattMain.Instance.TestSkatteBerakning;
			}
			else
			{
				Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
			}
		}
		//---------------------------------------------------------------------------	
		private void WindowClosed(object sender, EventArgs e)
		{
			// Clear dialog events
			//
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(LoneskattTextBox);
			// This undoes the zoom registration made in the constructor, after the text box
			// handlers have been removed.
			DialogZoomManager.Instance.Deinitialize(this);
		}

		#endregion

		//---------------------------------------------------------------------------
		public void Initialize(bool enableControls, int typeOfBerakning)
		{
			// Handlers are attached before the text is set.
			SetupEvents(); // only way I can do this until Loaded works

			// Only types 3 to 8 are handled; any other value leaves the box as it was, and
			// ProcessDialog writes nothing for it.
			switch (typeOfBerakning)
			{
				case 3:
					// If the form does not exist, the box keeps its current text. The field id
					// begins with the same form number that FormExist checks.
					if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(935000034, 1);
						// A negative stored value is shown as an empty box, not as a negative
						// amount. For example, -1 gives "", while 0 or more is formatted by
						// FormatInput.
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;

				case 4:
					if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(937000034, 1);
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;

				case 5:
					if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(939000034, 1);
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;

				case 6:
					if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(941000034, 1);
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;

				// Types 7 and 8 read from forms 370 and 375 field 15 instead of field 34 of the
				// 935 to 941 forms.
				case 7:
					if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(370000015, 1);
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;

				case 8:
					if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
					{
						double tmpLoneskatt = WinSkattMain.Instance.AnyForm.GetField(375000015, 1);
						if (tmpLoneskatt < 0)
						{
							LoneskattTextBox.Text = "";
						}
						else
						{
							LoneskattTextBox.Text = WinSkattForm.FormatInput(tmpLoneskatt);
						}
					}
					break;
			}
			// This runs after the value is filled, so focus lands on the loaded box, or on Ok when
			// editing is off.
			DisableEnableControls(enableControls);
		}

		//---------------------------------------------------------------------------
		public void ProcessDialog(int typeOfBerakning)
		{
			// Pass the same type that Initialize was given, because the type decides which form
			// field the text is written to.
			switch (typeOfBerakning)
			{
				case 3:
					if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
					{
						// The text is parsed on save. A negative result is stored as 0, to match
						// how Initialize shows negatives as an empty box.
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(935000034, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(935000034, tmpLoneskatt, 1);
						}
					}
					break;

				case 4:
					if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
					{
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(937000034, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(937000034, tmpLoneskatt, 1);
						}
					}
					break;

				case 5:
					if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
					{
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(939000034, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(939000034, tmpLoneskatt, 1);
						}
					}
					break;

				case 6:
					if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
					{
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(941000034, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(941000034, tmpLoneskatt, 1);
						}
					}
					break;

				case 7:
					if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
					{
						// Types 7 and 8 write back to field 15 of forms 370 and 375, which are the
						// fields Initialize read.
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(370000015, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(370000015, tmpLoneskatt, 1);
						}
					}
					break;

				case 8:
					if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
					{
						double tmpLoneskatt = FormatString.StringToDouble(LoneskattTextBox.Text);
						if (tmpLoneskatt < 0)
						{
							WinSkattMain.Instance.AnyForm.SetField(375000015, 0, 1);
						}
						else
						{
							WinSkattMain.Instance.AnyForm.SetField(375000015, tmpLoneskatt, 1);
						}
					}
					break;
			}

		}
		//---------------------------------------------------------------------------
		private void SetupEvents()
		{
			//Events for dialogs
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(LoneskattTextBox);
		}
		//---------------------------------------------------------------------------
		private void DisableEnableControls(bool enableControls)
		{
			// Focus goes to Ok when the box is disabled, because a disabled WPF control cannot
			// take focus.
			LoneskattTextBox.IsEnabled = enableControls;

			if(enableControls)
			{
				LoneskattTextBox.Focus();
			}
			else
			{
				Ok_Button.Focus();
			}
		}
		//---------------------------------------------------------------------------
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox tempTextBox = sender as TextBox;

			if (tempTextBox == null)
				return;

			// This runs on every key down and checks the text as it stands before the key is
			// applied. If the text parses to a negative number, the box is cleared; for example,
			// "-5" becomes "" when the next key is pressed.
			double tmpLoneskatt = FormatString.StringToDouble(tempTextBox.Text);
			if (tmpLoneskatt < 0)
			{
				tempTextBox.Text = "";
			}

			// Return, Up and Down are marked handled, so the text box does not process them
			// itself. Return moves to the next control, and Up and Down call the limited variant
			// backward and forward.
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
		//---------------------------------------------------------------------------
		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			// Closing raises WindowClosed, which removes the text box handlers and the zoom
			// registration.
			Close();
		}
		//---------------------------------------------------------------------------
		private void Ok(object sender, RoutedEventArgs e)
		{
			// Ok is the only place where Cancel becomes false. Nothing here saves the value; that
			// happens only when ProcessDialog is called.
			Cancel = false;
			Close();
		}
	}
}
