/*
 * Shows day counts held in fields of form 931 or 933, keeps their sum in Text6, and writes edited
 * counts back. Initialize loads the boxes and ProcessDialog stores them for the same type number.
 * Ok and Avbryt close the window and leave their choice in the static Cancel flag. Focus handlers
 * remember each box's value on entry and recompute the total on exit, warning when it exceeds 366.
 * WindowInitialized picks the owner and hooks layout sizing, which WindowClosed undoes together
 * with the textbox events set up by Initialize.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using WinSkattDialogs;
using WinSkattMainClass;

namespace SkatteberakningDialogs
{
	/// <summary>
	/// Interaction logic for Karensdagar.xaml
	/// </summary>
	public partial class Karensdagar : Window
	{
		#region Variables
		/// <summary>
		/// True if dialog closed with cancel button
		/// </summary>
		public static bool Cancel;
		/// <summary>
		/// Value of each box when it got keyboard focus, used by TextBox_LostFocus to skip
		/// recalculating when nothing changed.
		/// </summary>
		private System.Collections.Generic.Dictionary<TextBox, double> oldValues = new System.Collections.Generic.Dictionary<TextBox, double>();
		#endregion

		#region Constructor
		/// <summary>
		///  Window constructor
		/// </summary>
		public Karensdagar(Window tmpWindow)
		{
			InitializeComponent();
			// Cancel is static and shared by every instance, so it is reset here; an earlier
			// dialog's Ok would otherwise leave it false. Closing with the title bar keeps it
			// true.
			Cancel = true;
			// Placed relative to the midpoint of tmpWindow, shifted up and left by fixed amounts;
			// tmpWindow must be non-null since its position and size are read.
			Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - 137.3;
			Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 117F;
		}
		#endregion

		#region Events
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// When TestSkatteBerakning is set it takes the main window's place; in both cases the
			// owner is the most recently owned window, so this dialog stacks above any dialog
			// already open.
			if (WinSkattMain.Instance.TestSkatteBerakning == null)
			{
				if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
				{
					Owner = WinSkattMain.Instance.MainWindow;
				}
				else
				{
					Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
				}
			}
			else
			{
				if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
				{
					Owner = WinSkattMain.Instance.TestSkatteBerakning;
				}
				else
				{
					Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
				}
			}

			// Sizing waits until LayoutRoot is loaded because UpdateCanvas needs actual sizes.
			LayoutRoot.Loaded += new RoutedEventHandler(GridInitialized);

		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// These six boxes are the ones SetupEvents registered; the handler removal below
			// matches the one added in WindowInitialized, because delegates to the same method on
			// the same instance compare equal.
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text0);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
			LayoutRoot.Loaded -= new RoutedEventHandler(GridInitialized);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Initialize dialog fields
		/// </summary>
		public void Initialize(int typeOfBerakning)
		{
			// Registered on each call, and WindowClosed clears the same six boxes.
			SetupEvents();

			// If the form does not exist, or for any other type number, the boxes keep their XAML
			// contents and the total below is computed from them.
			switch (typeOfBerakning)
			{
				// Type 1 has no first count: Text0 and its label are hidden and focus starts on
				// Text1.
				case 1:
					if (WinSkattMain.Instance.AnyForm.FormExist(931,1))
					{
						Text0.Visibility = Visibility.Hidden;
						Karensdag1.Visibility = Visibility.Hidden;

						ByteKarensdagarText.Text = "Byte av karensdagar under 2012";
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931035101));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931035102));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931035103));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931035104));
						Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931035105));
						Text1.Focus();
					}
					break;
				// Type 2 shows all six boxes and starts focus on Text0.
				case 2:
					if (WinSkattMain.Instance.AnyForm.FormExist(933,1))
					{
						ByteKarensdagarText.Text = "Byte av karensdagar under 2013";
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035101));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035102));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035103));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035104));
						Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035105));
						Text0.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933035100));
						Text0.Focus();
					}
					break;
			}
			// Text0 is included in the opening total; in case 2 it is filled from field
			// 933035100.
			double antalDagar = FormatString.StringToDouble(Text0.Text) + FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text)
			                    + FormatString.StringToDouble(Text3.Text)
			                    + FormatString.StringToDouble(Text4.Text) + FormatString.StringToDouble(Text5.Text);
			Text6.Text = WinSkattForm.FormatInput((antalDagar));
		}

		/// <summary>
		/// Process dialog box
		/// </summary>
		public void ProcessDialog(int typeOfBerakning)
		{
			// Mirrors Initialize by writing back exactly the fields it loaded, so for type 1 Text0
			// is not stored; text is parsed with StringToDouble, the same parse the totals use.
			switch (typeOfBerakning)
			{
				case 1:
					if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(931035101, FormatString.StringToDouble(Text1.Text));
						WinSkattMain.Instance.AnyForm.SetField(931035102, FormatString.StringToDouble(Text2.Text));
						WinSkattMain.Instance.AnyForm.SetField(931035103, FormatString.StringToDouble(Text3.Text));
						WinSkattMain.Instance.AnyForm.SetField(931035104, FormatString.StringToDouble(Text4.Text));
						WinSkattMain.Instance.AnyForm.SetField(931035105, FormatString.StringToDouble(Text5.Text));
					}
					break;
				case 2:
					if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(933035101, FormatString.StringToDouble(Text1.Text));
						WinSkattMain.Instance.AnyForm.SetField(933035102, FormatString.StringToDouble(Text2.Text));
						WinSkattMain.Instance.AnyForm.SetField(933035103, FormatString.StringToDouble(Text3.Text));
						WinSkattMain.Instance.AnyForm.SetField(933035104, FormatString.StringToDouble(Text4.Text));
						WinSkattMain.Instance.AnyForm.SetField(933035105, FormatString.StringToDouble(Text5.Text));
						WinSkattMain.Instance.AnyForm.SetField(933035100, FormatString.StringToDouble(Text0.Text));
					}
					break;
			}
		}

		private void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text0);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox tmpTextBox = sender as TextBox;
			if (tmpTextBox == null) return;
			// Return, Down and Up move focus and are marked handled so the box does not act on
			// them; any other key reaches the box unchanged.
			switch (e.Key)
			{
				case Key.Return:
					GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
					e.Handled = true;
					break;
				case Key.Down:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
					e.Handled = true;
					break;
				case Key.Up:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
					e.Handled = true;
					break;
			}
		}

		void UpdateCanvas()
		{
			//Update canvas
			this.UpdateLayout();
			// The first UpdateLayout makes positions and ActualHeight current. Height becomes
			// Stacker's Y offset inside OlikaKarensdagar plus LayoutRoot's height plus 28; an
			// offset of 40 and a height of 200 give 268. TransformToAncestor throws
			// InvalidOperationException if OlikaKarensdagar is not an ancestor of Stacker.
			GeneralTransform childTransform = Stacker.TransformToAncestor(OlikaKarensdagar);
			Point childPosition = childTransform.Transform(new Point(0, 0));
			OlikaKarensdagar.Height = childPosition.Y + LayoutRoot.ActualHeight + 28;
			// The second pass applies the new height at once.
			this.UpdateLayout();

		}
		private void GridInitialized(object sender, EventArgs e)
		{
			UpdateCanvas();
		}
		
		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// A box with no recorded value, one that never got keyboard focus, always
			// recalculates.
			TextBox tmpTextBox = sender as TextBox;
			// The old value is read with StringToDouble but compared with StringToLong, so a
			// fractional entry such as 2.5 never equals its own old value and always triggers a
			// recalculation.
			if (tmpTextBox == null || (oldValues.TryGetValue(tmpTextBox, out double old) && old == FormatString.StringToLong(tmpTextBox.Text))) return;

			// Like Initialize, this sum includes Text0, so the total shown after editing matches
			// the one shown on open.
			double antalDagar = FormatString.StringToDouble(Text0.Text) + FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text)
			                    + FormatString.StringToDouble(Text3.Text)
			                    + FormatString.StringToDouble(Text4.Text) + FormatString.StringToDouble(Text5.Text);
			Text6.Text = WinSkattForm.FormatInput(antalDagar);
				// The warning neither blocks nor resets input: 200 and 170 show a total of 370
				// with the message, and the counts are still stored if ProcessDialog runs.
				if (antalDagar > 366)
				{
					QuickMessage.Show("Du har angivit för många dagar totalt.");
				}

		}

		private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox tmpTextBox = sender as TextBox;
			if (tmpTextBox == null) return;
			// Overwritten on every focus, so TextBox_LostFocus compares against the value at the
			// latest entry.
			oldValues[tmpTextBox] = FormatString.StringToDouble(tmpTextBox.Text);
		}
		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			// Ok is the only handler that sets Cancel to false.
			Cancel = false;
			Close();
		}
		#endregion


        
    }
}
