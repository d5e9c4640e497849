/*
 * A WPF dialog shows eleven amount boxes tied to fields of tax form 931 (calculation type 1) or
 * form 933 (type 2). Initialize loads the boxes from the form, keeps a snapshot of the first load
 * and enables or disables boxes depending on form links. When a box loses focus with a changed
 * value, ProcessDialog writes every box back to the form, the current calculation is summed, and
 * Initialize reloads the boxes. If no calculation instance exists, CalculateDialog computes the
 * totals locally instead. On close, the box events are removed, and after a cancel the snapshot is
 * restored and written back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using SkatteberakningDialogs;

namespace SkatteberakningDialogs
{
	public partial class PreliminarskattINK1 : Window
	{
		#region Fields

		/// <summary>
		/// Static, so one value is shared by every instance of the dialog. The constructor and Ok
		/// set it to false and Avbryt sets it to true, and WindowClosed reads it to decide whether
		/// to restore the snapshot.
		/// </summary>
		public static bool Cancel;
		/// <summary>
		/// Snapshot of the box texts in the order Text1 to Text11, taken on the first Initialize.
		/// WindowClosed reads indexes 0 to 10 when Cancel is set, so Initialize must have run
		/// before a cancelled close.
		/// </summary>
		private List<String> added = new List<String>();
		/// <summary>
		/// True until Initialize has stored the snapshot. WindowClosed sets it back to true after
		/// clearing the list, so the next Initialize takes a fresh snapshot.
		/// </summary>
		private bool AddDefaultValues = true;
		/// <summary>
		/// Numeric value of each box when it gained keyboard focus, compared on LostFocus to skip
		/// recalculation when nothing changed.
		/// </summary>
		private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();

		#endregion Fields

		/// <summary>
		/// tmpWindow may be null, in which case the window is centred on the screen instead of over
		/// tmpWindow.
		/// </summary>
		public PreliminarskattINK1(Window tmpWindow)
		{
			InitializeComponent();
			Cancel = false;

			//------------------------------------------------------------
			// Center window over the calling window
			//------------------------------------------------------------
			if (tmpWindow != null)
			{
				// Centres a 385 by 432 dialog over tmpWindow. For example, with Top 100 and
				// ActualHeight 600 the dialog's Top is 100 + 300 - 192.5 = 207.5. The width term
				// 432 / 2 uses integer division, giving 216, which is exact here.
				Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 385d / 2;
				Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 432 / 2;
			}
			else
				WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Zoom
			WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, System.EventArgs e)
		{
			// The owner is the main window, or the last entry in its OwnedWindows if it owns any.
			// When a test calculation window exists, that window and its owned windows are used
			// instead.
			if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning == null)
				if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
				else
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			else
				if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
				else
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// Removes the box event hookups that SetupEvents added, for each of the eleven boxes.
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text10);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
			// Edits have already been written to the form on each LostFocus, so a cancel puts the
			// snapshot texts back, pushes them into the form and re-sums the calculation to undo
			// those edits.
			if (Cancel)
			{
				Text1.Text = added[0];
				Text2.Text = added[1];
				Text3.Text = added[2];
				Text4.Text = added[3];
				Text5.Text = added[4];
				Text6.Text = added[5];
				Text7.Text = added[6];
				Text8.Text = added[7];
				Text9.Text = added[8];
				Text10.Text = added[9];
				Text11.Text = added[10];
				if (SkatteberakningMain.Skatteberakning.Instance != null)
				{
					ProcessDialog((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
					SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
				}
			}
			// Resetting both fields means a later Initialize stores a new snapshot instead of
			// keeping the old one.
			added.Clear();
			AddDefaultValues = true;
			// Zoom
			WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}
		
		
		#region METODER
		
		
		#region Init

		/// <summary>
		/// Initiera Dialog
		/// </summary>
		/// <param name="typeOfBerakning">Typ av beräkning (PREN eller PREN_10_12)</param>
		public void Initialize(int typeOfBerakning)
		{
			// Runs on every call, including the reload that TextBox_LostFocus performs after each
			// change.
			SetupEvents();
			// Captured before AddDefaultValues is cleared below, so only the first call moves
			// focus to Text1.
			bool firstInitialize = AddDefaultValues;
			// Any type other than 1 or 2 leaves the boxes untouched. If the matching form does not
			// exist, the boxes also keep their current text.
			switch (typeOfBerakning)
			{
				// PREN
				case 1:
					if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist (931, 1))
					{
						// The field numbers are not in box order: Text3 reads field 021, Text5
						// reads 020 and Text8 reads 024. ProcessDialog uses the same box-to-field
						// mapping, and form 933 below repeats it with the prefix 933.
						Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015027, 1));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015028, 1));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015021, 1));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015029, 1));
						Text5.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015020, 1));
						Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015030, 1));
						Text7.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015031, 1));
						Text8.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015024, 1));
						Text9.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015032, 1));
						Text10.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015033, 1));
						Text11.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (931015034, 1));
					}
				break;

				// PREN_10_12
				case 2:
					if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist (933, 1))
					{
						Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015027, 1));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015028, 1));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015021, 1));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015029, 1));
						Text5.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015020, 1));
						Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015030, 1));
						Text7.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015031, 1));
						Text8.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015024, 1));
						Text9.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015032, 1));
						Text10.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015033, 1));
						Text11.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField (933015034, 1));
					}
				break;
			}

			// The snapshot is taken only on the first call. Reloads made after an edit must not
			// overwrite it, or a cancel would restore the edited values.
			if (AddDefaultValues)
			{
				added.Add(Text1.Text);
				added.Add(Text2.Text);
				added.Add(Text3.Text);
				added.Add(Text4.Text);
				added.Add(Text5.Text);
				added.Add(Text6.Text);
				added.Add(Text7.Text);
				added.Add(Text8.Text);
				added.Add(Text9.Text);
				added.Add(Text10.Text);
				added.Add(Text11.Text);
				AddDefaultValues = false;
			}
						
			DisableEnableControls(firstInitialize);
		}
		#endregion

		#region Process

		/// <summary>
		/// Stoppa in värden i TaxFormerna
		/// </summary>
		/// <param name="typeOfBerakning">Typ av beräkning (PREN eller PREN_10_12)</param>
		public void ProcessDialog(int typeOfBerakning)
		{
			// Mirrors Initialize: every box, including the derived totals, is parsed with
			// StringToDouble and stored in the field it was loaded from.
			switch (typeOfBerakning)
			{
				// PREN
				case 1:
					if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist (931, 1))
					{
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015027, Text1.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015028, Text2.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015021, Text3.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015029, Text4.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015020, Text5.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015030, Text6.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015031, Text7.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015024, Text8.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015032, Text9.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015033, Text10.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (931015034, Text11.Text.StringToDouble (), 1);
					}
				break;

				// PREN_10_12
				case 2:
					if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist (933, 1))
					{
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015027, Text1.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015028, Text2.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015021, Text3.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015029, Text4.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015020, Text5.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015030, Text6.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015031, Text7.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015024, Text8.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015032, Text9.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015033, Text10.Text.StringToDouble (), 1);
						WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField (933015034, Text11.Text.StringToDouble (), 1);
					}
				break;
			}
		}
		#endregion

		#region Setups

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
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text10);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
		}
		#endregion

		/// <summary>
		/// setFocus is true only on the first Initialize.
		/// </summary>
		private void DisableEnableControls(bool setFocus)
		{
			// When the form is linked to 535, Text4 is disabled and its label shows the linked
			// source. Otherwise the value is typed by hand from the control statement.
			if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.IsLinked (102, 535))
			{
				Text4.IsEnabled = false;
				bilaga_1.Text = "Från bilaga KL";
			}
			else
			{
				Text4.IsEnabled = true;
				bilaga_1.Text = "Enligt kontrolluppgift";
			}
			
			// Text7 is disabled when either link 266 or link 265 is present.
			if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.IsLinked (102, 266) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.IsLinked (102, 265))
			{
				Text7.IsEnabled = false;
				bilaga_2.Text = "Enligt kopplad bilaga FR/RU";
			}
			else
			{
				Text7.IsEnabled = true;
				bilaga_2.Text = "Enligt kontrolluppgift";
			}
			
			// Text1 gets focus only on the first Initialize; after an edit, focus stays where the
			// user moved it.
			if (setFocus)
				Text1.Focus();
		}
		
		/// <summary>
		/// calculates boxes in the dialog
		/// </summary>
		private void CalculateDialog()
		{
			// Räkna
			if (Text1.Text.Length != 0 && Text2.Text.Length != 0)
				Text3.Text = WinSkattForm.FormatInput(Text1.Text.StringToDouble() * Text2.Text.StringToDouble());
			
			// Just above, Text3 becomes Text1 × Text2 only when both boxes hold text; otherwise
			// Text3 keeps its typed value. For example, Text4 = 100 and Text5 = 0 gives Text6 =
			// 100.
			Text6.Text = WinSkattForm.FormatInput(Text4.Text.StringToDouble() + Text5.Text.StringToDouble());
			
			// For example, Text7 = 200 and Text8 = 300 gives Text9 = 500.
			Text9.Text = WinSkattForm.FormatInput(Text7.Text.StringToDouble() + Text8.Text.StringToDouble());

			// Must run after the lines above, because it sums the just-computed Text3, Text6 and
			// Text9 plus Text10. With Text1 = 6, Text2 = 1000 and the values above, plus Text10 =
			// 0, this gives 6000 + 500 + 0 + 100 = 6600.
			Text11.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble() + Text9.Text.StringToDouble() + Text10.Text.StringToDouble() + Text6.Text.StringToDouble());
		}
		#endregion
		
		
		#region Events

		/// <summary>
		/// Key pressed
		/// Enter						= Next control
		/// Up  						= Previous control
		/// Down  						= Next control
		/// </summary>
		/// <param name="sender">Control</param>
		/// <param name="e">KeyEventArgs</param>
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Handle specific keys
			TextBox textBox = sender as TextBox;
			// Only TextBox senders are handled; any other sender is ignored.
			if (textBox == null)
				return;
			
			// Keys other than Enter, Up and Down are not handled here, so normal typing still
			// reaches the box.
			switch (e.Key)
			{
				case Key.Enter:
					// Marking the key as handled stops the TextBox from processing Enter itself
					// after focus has moved.
					WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
					e.Handled = true;
					break;

				case Key.Up:
					WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
					e.Handled = true;
					break;

				case Key.Down:   // Focus next form control
					WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
					e.Handled = true;
					break;
			}
		}


		/// <summary>
		/// Control has lost focus
		/// </summary>
		/// <param name="sender">Control</param>
		/// <param name="e">RoutedEventArgs</param>
		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			// Returns early when the numeric value equals the one recorded when the box gained
			// focus, so a text change that parses to the same number triggers nothing. With no
			// recorded value, the code goes on to recalculate.
			if (textBox == null || (oldValues.TryGetValue(textBox, out double old) && old == textBox.Text.StringToDouble()))
				return;
			
			// 12 månader
			if (textBox == Text1 && textBox.Text.StringToDouble () > 12)
				textBox.Text = "12";
			
			// Disable Utg Prel F FA
			if (Text1.Text.Length != 0 || Text2.Text.Length != 0)
				Text3.IsEnabled = false;
			else
				Text3.IsEnabled = true;
			
			// By this point Text1 has been capped at 12, and Text3 is disabled while Text1 or
			// Text2 has text because it is then derived from them. With a calculation instance,
			// the form computes the values; without one, only the local formulas apply.
			if (SkatteberakningMain.Skatteberakning.Instance != null)
			{
				ProcessDialog((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
				SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
				// Reloads the boxes so they show the values the form summed. The snapshot is kept
				// because AddDefaultValues is already false, and focus is not moved.
				Initialize((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
			}
			else
				CalculateDialog ();
		}

		/// <summary>
		/// Control has gotten focus
		/// </summary>
		/// <param name="sender">Control</param>
		/// <param name="e">RoutedEventArgs</param>
		private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null)
				return;
			
			// Overwritten on every focus gain, so TextBox_LostFocus compares only against the
			// value the box had when this visit started.
			oldValues[textBox] = textBox.Text.StringToDouble();
		}


		/// <summary>
		/// Avbryt
		/// </summary>
		/// <param name="sender">Avbryt</param>
		/// <param name="e">RoutedEventArgs</param>
		private void Avbryt(System.Object sender, RoutedEventArgs e)
		{
			// With Cancel set, WindowClosed restores the snapshot and writes it back into the
			// form.
			Cancel = true;
			Close();
		}


		/// <summary>
		/// OK
		/// </summary>
		/// <param name="sender">OK</param>
		/// <param name="e">RoutedEventArgs</param>
		private void Ok(System.Object sender, RoutedEventArgs e)
		{
			// Nothing more is written here; the form already holds the values stored on each
			// LostFocus.
			Cancel = false;
			Close();
		}
		#endregion
	}
}
