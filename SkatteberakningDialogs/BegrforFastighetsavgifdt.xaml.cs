/*
 * A WPF dialog that edits eleven numeric fields and two checkboxes of form 931 or form 933, chosen
 * by the argument to Initialize, and shows a computed value in Text7. Initialize copies the form
 * fields into the controls and, on its first call, saves a snapshot of them. When a changed
 * textbox loses focus, ProcessDialog writes every control back, the calculation is refreshed, and
 * Initialize runs again to reload the controls. Closing through Avbryt sets the static Cancel
 * flag, so WindowClosed puts the snapshot back, writes it and recalculates. Initialize must
 * therefore run before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;

using WinSkattDialogs;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CommonWinSkattFunctions;
using SkatteberakningMain;

namespace SkatteberakningDialogs
{
	public partial class BegrforFastighetsavgifdt : Window
	{
		#region private delegates, member data/methods
		/// <summary>
		/// Snapshot of Text1–Text6 and Text8–Text12 in that order, so index 6 is Text8 because
		/// Text7 is skipped. It is filled on the first Initialize and replayed by WindowClosed on
		/// cancel.
		/// </summary>
		private List<string> added = new List<string>();
		/// <summary>
		/// Parsed value each textbox held when it got keyboard focus, keyed by the box.
		/// TextBox_LostFocus reads it to skip unchanged boxes.
		/// </summary>
		Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();
		/// <summary>
		/// Checkbox states saved with the snapshot; they are nullable because IsChecked is a bool?.
		/// </summary>
		Nullable<bool> OldBox1Value;
		Nullable<bool> OldBox2Value;
		/// <summary>
		/// True until the first Initialize has taken the snapshot. WindowClosed sets it back to
		/// true so a later Initialize snapshots afresh.
		/// </summary>
		bool AddDefaultValues = true;
		/// <summary>
		/// Selects the form: 1 means form 931 and 2 means form 933. Any other value, including the
		/// starting 0, makes Initialize and ProcessDialog skip every field read and write.
		/// </summary>
		int berakning = 0;
		/// <summary>
		/// Static, so every instance of the dialog shares it. Avbryt and Ok set it just before
		/// Close, and WindowClosed reads it.
		/// </summary>
		public static bool Cancel;
		#endregion
		#region public delegates, member data/methods

		#region construction, destruction, and initialization
		public BegrforFastighetsavgifdt(Window tmpWindow)
		{
			this.InitializeComponent();
			// Offsets the dialog from the centre point of tmpWindow; without a window the dialog
			// is centred on the screen.
			if (tmpWindow != null)
			{
				this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2.0 - 208;
				this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2.0 - 283.5;
			}
			else
				this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
			// Cleared here so a value left by an earlier dialog does not trigger the restore in
			// WindowClosed.
			Cancel = false;
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// The owner is the newest window owned by the main window, or by the test window when
			// one exists. This stacks the dialog above any dialog already open.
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
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text5);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text7);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text8);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text9);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text10);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text11);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text12);

			// Precondition: added must hold the eleven snapshot values, which requires Initialize
			// to have run. Text7 is not restored because it is recomputed and never written to the
			// form.
			if (Cancel)
			{
				Text1.Text = added[0];
				Text2.Text = added[1];
				Text3.Text = added[2];
				Text4.Text = added[3];
				Text5.Text = added[4];
				Text6.Text = added[5];
				Text8.Text = added[6];
				Text9.Text = added[7];
				Text10.Text = added[8];
				Text11.Text = added[9];
				Text12.Text = added[10];
				Box1.IsChecked = OldBox1Value;
				Box2.IsChecked = OldBox2Value;
				
				// The restored values are written back and the calculation refreshed, undoing
				// edits that TextBox_LostFocus had already stored in the form.
				ProcessDialog();
				if (Skatteberakning.Instance != null)//skatteberšk kanske inte skapats ner, testa med detta per automatik
					Skatteberakning.Instance.SumCurrentBerakning(false);
				else
					Skatteberakning.CreateBerakning(102);
			}
			added.Clear();
			AddDefaultValues = true;

			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}
		#endregion

		public void Initialize(int typeOfBerakning)
		{	
			SetupEvents();
			berakning = typeOfBerakning;
			// Read before the snapshot block clears AddDefaultValues, so Text1 gets focus only on
			// the first call and not on the re-runs from TextBox_LostFocus.
			bool firstInitialize = AddDefaultValues;

			switch (typeOfBerakning)
			{
				case 1:

					if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
					{
						Text1.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931020003, 1)));
						Text2.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035001, 1)));
						Text3.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035002, 1)));
						Text4.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035003, 1)));
						Text5.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035004, 1)));
						Text6.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035005, 1)));
						Text8.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035006, 1)));
						Text9.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035007, 1)));
						Text10.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035008, 1)));
						Text11.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035009, 1)));
						Text12.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(931035010, 1)));
						// Only a stored value of exactly 1 checks the box; any other value leaves
						// it unchecked.
						Box1.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931035011, 1) == 1 ? true : false);
						Box2.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(931035012, 1) == 1 ? true : false); 
					}
					break;			
					
				case 2:

					if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
					{
						Text1.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933020003, 1)));
						Text2.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035001, 1)));
						Text3.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035002, 1)));
						Text4.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035003, 1)));
						Text5.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035004, 1)));
						Text6.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035005, 1)));
						Text8.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035006, 1)));
						Text9.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035007, 1)));
						Text10.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035008, 1)));
						Text11.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035009, 1)));
						Text12.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(933035010, 1)));
						Box1.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933035011, 1) == 1 ? true : false);
						Box2.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(933035012, 1) == 1 ? true : false);
						
					}
					break;
			}
			// beräknar 7an
			double bodelsintal = CTMath.RoundDecimalsDown(4, 1.1375);
			// All inputs are constants, so Text7 is the same on every call. If 1.1375 is kept as
			// is, 1.1375 × 6000 = 6825 and 6825 / 0.0075 = 910000.
			double beraknatvarde = CTMath.Round(bodelsintal * 6000);
			double tippat = CTMath.Round(beraknatvarde / 0.0075);
			Text7.Text = WinSkattForm.FormatInput(tippat);
			
			// Later calls skip this block, so a cancel restores the values from when the dialog
			// opened, not from the last refresh.
			if (AddDefaultValues)
			{
				added.Add(Text1.Text);
				added.Add(Text2.Text);
				added.Add(Text3.Text);
				added.Add(Text4.Text);
				added.Add(Text5.Text);
				added.Add(Text6.Text);
				added.Add(Text8.Text);
				added.Add(Text9.Text);
				added.Add(Text10.Text);
				added.Add(Text11.Text);
				added.Add(Text12.Text);
				OldBox1Value = Box1.IsChecked;
				OldBox2Value = Box2.IsChecked;
				AddDefaultValues = false;
			}

			//Print-knappen ska disableas i testautoberakning
			if (SkatteberakningMain.Skatteberakning.Instance == null)
				Print.IsEnabled = false;
			if (firstInitialize)
				Text1.Focus();
		}

		public void ProcessDialog()
		{
			// The checkbox values are written as 1 or 0, matching the == 1 test used when
			// Initialize reads them.
			switch (berakning)
			{
				case 1:
					
					if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(931020003, FormatString.StringToDouble(Text1.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035001, FormatString.StringToDouble(Text2.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035002, FormatString.StringToDouble(Text3.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035003, FormatString.StringToDouble(Text4.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035004, FormatString.StringToDouble(Text5.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035005, FormatString.StringToDouble(Text6.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035006, FormatString.StringToDouble(Text8.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035007, FormatString.StringToDouble(Text9.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035008, FormatString.StringToDouble(Text10.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035009, FormatString.StringToDouble(Text11.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(931035010, FormatString.StringToDouble(Text12.Text), 1);
						// Comparing with true turns an unset (null) IsChecked into 0.
						WinSkattMain.Instance.AnyForm.SetField(931035011, Box1.IsChecked == true ? 1 : 0, 1);
						WinSkattMain.Instance.AnyForm.SetField(931035012, Box2.IsChecked == true ? 1 : 0, 1);
					
					}
					break;


				case 2:

					if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
					{
						WinSkattMain.Instance.AnyForm.SetField(933020003, FormatString.StringToDouble(Text1.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035001, FormatString.StringToDouble(Text2.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035002, FormatString.StringToDouble(Text3.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035003, FormatString.StringToDouble(Text4.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035004, FormatString.StringToDouble(Text5.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035005, FormatString.StringToDouble(Text6.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035006, FormatString.StringToDouble(Text8.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035007, FormatString.StringToDouble(Text9.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035008, FormatString.StringToDouble(Text10.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035009, FormatString.StringToDouble(Text11.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035010, FormatString.StringToDouble(Text12.Text), 1);
						WinSkattMain.Instance.AnyForm.SetField(933035011, Box1.IsChecked == true ? 1 : 0, 1);
						WinSkattMain.Instance.AnyForm.SetField(933035012, Box2.IsChecked == true ? 1 : 0, 1);
						
					}
					break;
			}
		}
		
		/// <summary>
		/// Runs on every Initialize, including the re-runs after each edit. Text7 is included here
		/// even though its value is never written back.
		/// </summary>
		private void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text5);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text6);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text7);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text8);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text9);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text10);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text11);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text12);
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox txtSource = sender as TextBox;
			if (txtSource == null)
				return;
			switch (e.Key)
			{
				case Key.Return:
					// Handled is set so the textbox does not process the key itself after focus
					// has moved.
					GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
					e.Handled = true;
					break;
				case Key.Up:
					// Up and Down use the limited variant of focus movement, going backward for Up
					// and forward for Down.
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
					e.Handled = true;
					break;
				case Key.Down:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
					e.Handled = true;
					break;
				default:
					break;
			}
		}

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox txtSource = sender as TextBox;
			if (txtSource == null)
				return;
			// Skips writing and recalculating when the box still holds the value it had on focus.
			// The box's value on focus is stored in TextBox_GotKeyboardFocus.
			if (oldValues.TryGetValue(txtSource, out double old) && old == FormatString.StringToLong(txtSource.Text))
				return;
			// Every control is written, not only the one that lost focus. Then the current
			// calculation is re-summed, or calculation 102 is created when none exists.
			ProcessDialog();
			if (Skatteberakning.Instance != null)//skatteberšk kanske inte skapats ner, testa med detta per automatik
				Skatteberakning.Instance.SumCurrentBerakning(false);
			else
				Skatteberakning.CreateBerakning(102);
			// Reloads the controls from the form, so the boxes show the formatted stored values
			// and Text7 is recomputed.
			Initialize(berakning);
		}

		private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox txtSource = sender as TextBox;
			if (txtSource == null)
				return;
			// Overwrites any earlier entry for this box, so the comparison always uses the value
			// from the latest focus.
			oldValues[txtSource] = FormatString.StringToDouble(txtSource.Text);
		}

		private void Print_Click(object sender, RoutedEventArgs e)
		{
			Button btn = sender as Button;
			if (btn == null)
				return;

			//Skriv ut blanketterna
			List<Form> formList = new List<Form>();
            // Form 988 is created only for this print job and deleted right after printing. Its
            // template worksheet is preprocessed before the form is added to the print list.
            WinSkattMain.Instance.CreateForm(988, 1);
			Form form = WinSkattMain.Instance.FormModel.GetForm(988, 1);
			WinSkattFormWorksheet doc = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
			doc.PreProcessForm();
			formList.Add(form);
			WinSkattMain.Instance.Print(formList, true, true, false);
			WinSkattMain.Instance.DeleteForm(988, 1);	
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			// WindowClosed sees this flag and restores the snapshot.
			Cancel = true;
			this.Close();
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			// Edits stay in the form because TextBox_LostFocus has already written them.
			Cancel = false;
			this.Close();
		}
		#endregion
	}
}
