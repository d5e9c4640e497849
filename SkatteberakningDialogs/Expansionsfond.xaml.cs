/*
 * A WPF dialog that edits two numeric fields on one of two tax forms, picked by the calculation
 * type: type 1 uses form 931 and type 2 uses form 933. Initialize copies the form fields into
 * Text1 and Text2 and, on its first run since opening, snapshots that text into added.
 * ProcessDialog writes both boxes back as doubles. A box is written back and the current
 * calculation resummed when it loses focus with a value that differs from the one it had when it
 * gained focus. On Avbryt, WindowClosed restores the snapshot, writes it back and resums.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreCommonTypes;
using CoreUtilities;
using CommonWinSkattFunctions;
using GeneralDialogFunctions = WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using SkatteberakningMain;

namespace SkatteberakningDialogs
{
	/// <summary>
	/// Interaction logic for Expansionsfond.xaml
	/// </summary>
	public partial class Expansionsfond
	{
		/// <summary>
		/// Static, so the flag is shared by every instance. The constructor clears it, so closing
		/// the window any other way than Avbryt keeps the edits.
		/// </summary>
		public static bool Cancel = false;
		/// <summary>
		/// Parsed value of each box at the moment it gained keyboard focus, compared again on lost
		/// focus.
		/// </summary>
		private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();
        /// <summary>
        /// Loaded text of Text1 at index 0 and Text2 at index 1; WindowClosed indexes both on
        /// cancel, so Initialize must have run before Avbryt.
        /// </summary>
        List<string> added = new List<string>();
        /// <summary>
        /// True until Initialize takes the snapshot; it also makes SetupEvents run only once per
        /// opening, and WindowClosed sets it back.
        /// </summary>
        bool AddDefaultValues = true;
		bool enableControls;

		public Expansionsfond(Window tmpWindow)
		{
			InitializeComponent();
			Cancel = false;
			// Positions the dialog from the centre of tmpWindow, shifted up and left by fixed
			// offsets.
			Top = (tmpWindow.Top + (tmpWindow.ActualHeight / 2)) - 67.5;
			Left = (tmpWindow.Left + (tmpWindow.ActualWidth / 2)) - 165.5;
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}
		#region ---------------------- Window events  -----------------------------
		void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		void WindowInitialized(object sender, System.EventArgs e)
		{
			// The owner is the window most recently owned by the test calculation window, or that
			// window itself when it owns none.
			if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
				this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
			else
				this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
		}

		void WindowClosed(object sender, System.EventArgs e)
		{
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			// Edits already reached the form on lost focus, so cancelling puts the snapshot texts
			// back and writes them again to undo those edits.
			if (Cancel)
			{
				Text1.Text = added[0];
				Text2.Text = added[1];
				ProcessDialog((int)Skatteberakning.Instance.typeOfBerakning);
				Skatteberakning.Instance.SumCurrentBerakning(false);
			}
			// Clearing these makes the next Initialize take a fresh snapshot and hook the textbox
			// events again.
			added.Clear();
			AddDefaultValues = true;
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}
		#endregion
		#region ---------------------- public functions -----------------------------
		public void Initialize(int typeOfBerakning, bool controlsToEnable)
		{
			if (AddDefaultValues)
				SetupEvents();
			enableControls = controlsToEnable;
			// Any type other than 1 or 2, or a form that does not exist, leaves the boxes with
			// their previous text.
			switch (typeOfBerakning)
			{
                case 1: {
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010023, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010022, 1));
                    }
                    } break;
                case 2: {
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010023, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010022, 1));
                    }
                    } break;
			}
			// Taken after the form values are loaded, so the snapshot holds what the form had when
			// the dialog first opened.
			if (AddDefaultValues)
			{
				added.Add(Text1.Text);
				added.Add(Text2.Text);
				AddDefaultValues = false;
			}
			SetupControls();
		}
		public void ProcessDialog(int typeOfBerakning)
		{
			// Writes to the same fields that Initialize reads; any other type writes nothing.
			switch (typeOfBerakning)
			{
                case 1: {
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(931010023, FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010022, FormatString.StringToDouble(Text2.Text), 1);
                    }
                    } break;
                case 2: {
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(933010023, FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010022, FormatString.StringToDouble(Text2.Text), 1);
                    }
                    } break;
			}
		}
		#endregion
		#region ---------------------- private functions and events -----------------------------
		void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
		}

		void SetupControls()
		{
			// When the boxes are disabled, focus goes to the OK button instead.
			Text1.IsEnabled = enableControls;
			Text2.IsEnabled = enableControls;
			if (enableControls)
				Text1.Focus();
			else
				Ok_Button.Focus();
		}

		void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			TextBox ctrl;
			ctrl = sender as TextBox;
			if (ctrl == null)
				return;

			// Return, Up and Down are consumed to move focus between controls; any other key
			// passes through.
			switch (e.Key)
			{
				case Key.Return:
					{
						GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
						e.Handled = true;
					} break;
				case Key.Up:
					{ // Up
						GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
						e.Handled = true;
					} break;
				case Key.Down:
					{ // 	Down key was pressed
						GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
						e.Handled = true;
					} break;
			}
		}

		void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox ctrl;
			ctrl = sender as TextBox;
			if (ctrl == null)
				return;
			// Only a changed value is written to the form and triggers a recalculation; each
			// box's old value is taken when it gains keyboard focus.
			if (!oldValues.TryGetValue(ctrl, out double old) || old != FormatString.StringToDouble(ctrl.Text))
			{
				ProcessDialog((int)Skatteberakning.Instance.typeOfBerakning);
				Skatteberakning.Instance.SumCurrentBerakning(false);
			}
		}

		void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox ctrl;
			ctrl = sender as TextBox;
			if (ctrl == null)
				return;
			// Overwritten on every focus gain, so a change is measured only against the latest
			// focus.
			oldValues[ctrl] = FormatString.StringToDouble(ctrl.Text);
		}

		void Avbryt(object sender, RoutedEventArgs e)
		{
			// Close raises WindowClosed, which reads this flag to decide whether to restore.
			Cancel = true;
			Close();
		}


		void Ok(object sender, RoutedEventArgs e)
		{
			// Set explicitly so a cancel flag left over from an earlier instance cannot trigger a
			// restore.
			Cancel = false;
			Close();
		}
		#endregion
	}
}
