/*
 * Edits the output and input VAT amounts for one calculation type and writes them back to the
 * matching tax form. Initialize attaches handlers to both boxes, copies two fields from the form
 * chosen by typeOfBerakning, and sets enabling and focus. ProcessDialog parses both boxes and
 * stores the results in the same two fields. Types 1 to 6 are handled, and each only when its form
 * exists. No value is clamped: negatives are loaded and saved as they are. The static Cancel is
 * false only after Ok.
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
	/// Interaction logic for Moms.xaml
	/// </summary>
	public partial class Moms : Window
	{
		/// <summary>
		/// Static, so the result of the last dialog closed is shared across all instances; read it
		/// right after the dialog closes, before another Moms opens.
		/// </summary>
		public static bool Cancel = false;
		public Moms(Window tmpWindow)
		{
			// This is set before InitializeComponent, so the flag is already true if the window is
			// closed without Ok.
			Cancel = true;
			InitializeComponent();
			// Centres the dialog on tmpWindow: 70.5 and 133 are half of the declared height 141
			// and width 266.
			Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 70.5;
			Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 133;
			// This is matched by Deinitialize in WindowClosed.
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
			// Owner is set to the most recently owned window, so the dialog stacks above any
			// dialog already open over the tax calculation window.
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
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Utgaendemoms);
			// SetupEvents gave both boxes handlers, so both are cleared here before zoom is
			// deinitialized.
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Ingaendemoms);
			DialogZoomManager.Instance.Deinitialize(this);
		}

		#endregion

		//---------------------------------------------------------------------------
		public void Initialize(bool enableControls, int typeOfBerakning)
		{
			// Handlers must be attached before the text is filled and before focus is set.
			SetupEvents(); // only way I can do this until Loaded works

			// Cases 3 to 6 read fields 18 and 19 of forms 935, 937, 939 and 941. Any type outside
			// 1 to 6 leaves both boxes as they were.
			switch (typeOfBerakning)
			{
				case 3 :
					if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
					{
						// No sign check is made here, unlike the payroll tax dialog; whatever the
						// field holds goes through FormatInput.
						Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000018, 1));
						Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000019, 1));
					}
					break;

				case 4:
					if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
					{
						Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000018, 1));
						Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000019, 1));
					}
					break;

				case 5 :
					if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
					{
						Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000018, 1));
						Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000019, 1));
					}
					break;

				case 6 :
					if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
					{
						Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000018, 1));
						Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000019, 1));
					}
					break;

                // Types 1 and 2 use different field numbers from types 3 to 6, and here field 23
                // is output VAT and field 22 is input VAT, the reverse of the 18/19 pattern.
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015023, 1));
                        Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015022, 1));
                    }
                    break;

				case 2 :
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Utgaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015023, 1));
                        Ingaendemoms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015022, 1));
                    }
					break;
			}
			// This is placed last, so focus goes to Utgaendemoms after the boxes are filled, or to
			// Ok when editing is off.
			DisableEnableControls(enableControls);
		}
		//---------------------------------------------------------------------------
		public void ProcessDialog(int typeOfBerakning)
		{
			// The type must match the one given to Initialize, or the text is written to a
			// different form's fields.
			switch (typeOfBerakning)
			{
				case 3:
					if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
					{
						// Each box is parsed on save and written straight into its field, with no
						// clamping of negative values.
						WinSkattMain.Instance.AnyForm.SetField(935000018, FormatString.StringToDouble(Utgaendemoms.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(935000019, FormatString.StringToDouble(Ingaendemoms.Text), 1);
					}
					break;

				case 4:
					if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(937000018, FormatString.StringToDouble(Utgaendemoms.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(937000019, FormatString.StringToDouble(Ingaendemoms.Text), 1);
					}
					break;

				case 5:
					if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(939000018, FormatString.StringToDouble(Utgaendemoms.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(939000019, FormatString.StringToDouble(Ingaendemoms.Text), 1);
					}
					break;

				case 6:
					if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(941000018, FormatString.StringToDouble(Utgaendemoms.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(941000019, FormatString.StringToDouble(Ingaendemoms.Text), 1);
					}
					break;


                // Types 1 and 2 write field 23 from Utgaendemoms and field 22 from Ingaendemoms,
                // following the same swap Initialize uses for these forms.
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(931015023, FormatString.StringToDouble(Utgaendemoms.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931015022, FormatString.StringToDouble(Ingaendemoms.Text), 1);
                    }
                    break;

				case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(933015023, FormatString.StringToDouble(Utgaendemoms.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933015022, FormatString.StringToDouble(Ingaendemoms.Text), 1);
                    }
					break;
			}
		}
		//---------------------------------------------------------------------------
		private void SetupEvents()
		{
			//Events for dialogs
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Utgaendemoms);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Ingaendemoms);

		}
		//---------------------------------------------------------------------------
		private void DisableEnableControls(bool enableControls)
		{
			// Both boxes share one enabled state. When they are disabled, focus moves to Ok, since
			// a disabled control cannot take focus.
			Utgaendemoms.IsEnabled = enableControls;
			Ingaendemoms.IsEnabled = enableControls;

			if(enableControls)
			{
				Utgaendemoms.Focus();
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

			// No value check is made here. Only Return, Up and Down are consumed; every other key
			// reaches the text box.
			switch (e.Key)
			{
				case Key.Return:
					// Return moves focus forward through the children of LayoutRoot; it does not
					// confirm the dialog.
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
			// Closing triggers WindowClosed, which removes the handlers from both boxes.
			Close();

		}
		//---------------------------------------------------------------------------
		private void Ok(object sender, RoutedEventArgs e)
		{
			// Only Ok clears Cancel. The values are saved only when ProcessDialog is called.
			Cancel = false;
			Close();
		}
	}
}
