/*
 * A modal WPF dialog that edits one amount and three checkbox flags on the active form. It loads
 * them from form fields when opened and writes them back when a checkbox is clicked, when the text
 * box loses focus with a changed value, or when OK is pressed. Open calls Initialize before
 * ShowDialog, so the text box events are hooked and the first values are snapshotted into a list.
 * On cancel, the closing handler restores that snapshot into the controls and writes it back,
 * undoing edits already pushed to the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using CoreCommonTypes;
using SkatteberakningMain;
using WinSkattMainClass;
using SkatteberakningDialogs;
using static WinSkattDialogs.GeneralDialogFunctions;
using System.Windows;
using CommonWinSkattFunctions;

namespace WinSkattDialogs
{
	/// <summary>
	/// Interaction logic for Begransningsregeln.xaml
	/// </summary>
	public partial class Begransningsregeln
	{
		/// <summary>
		/// Static, so the caller can read it after the dialog closes; the constructor and Ok reset
		/// it to false, and only Avbryt sets it to true.
		/// </summary>
		public static Boolean Cancel;

		/// <summary>
		/// Amount captured when the text box gains focus, compared on focus loss to skip a write
		/// when nothing changed.
		/// </summary>
		double oldValue;

		/// <summary>
		/// Snapshot in fixed order: amount text, then Box1, Box2 and Box3 as "1" or "0";
		/// WindowClosed reads it back by these indices.
		/// </summary>
		List<string> added = new List<string>();
		/// <summary>
		/// Makes only the first PreProcessDialog call take the snapshot, so later calls cannot
		/// overwrite the original values.
		/// </summary>
		Boolean AddDefaultValues = true;

		public Begransningsregeln()
		{
			this.InitializeComponent();
			DialogZoomManager.Instance.Initialize(this);

			Cancel = false;
		}

        private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is the main window, or the last window it owns, so this dialog stacks
            // above the topmost open dialog.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

		private void WindowClosed(object sender, EventArgs e)
		{
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);

			// Edits were already written to the form as they happened, so cancelling must put the
			// snapshot back into the controls and write it again.
			if (Cancel)
			{
				Text1.Text = added[0];
				Box1.IsChecked = added[1] == "1";
				Box2.IsChecked = added[2] == "1";
				Box3.IsChecked = added[3] == "1";

				PostProcessDialog();
			}
			// Clearing the snapshot and re-arming the flag lets a reused instance take a fresh
			// snapshot.
			added.Clear();
			AddDefaultValues = true;

			DialogZoomManager.Instance.Deinitialize(this);
		}

		public static void Open()
		{
			Begransningsregeln dialog = new Begransningsregeln();
			dialog.Initialize();
			dialog.ShowDialog();
			dialog = null;
		}

		void Initialize()
		{
			SetupEvents();
			PreProcessDialog();
		}

		void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
		}

		void PreProcessDialog()
		{
			if (WinSkattMain.Instance.ActiveForm.GetXField(102000035, 1) == "X")
				Box1.IsChecked = true;
			else
				Box1.IsChecked = false;

			if (WinSkattMain.Instance.ActiveForm.GetXField(102000930, 1) == "X")
				Box2.IsChecked = true;
			else
				Box2.IsChecked = false;

            if (WinSkattMain.Instance.ActiveForm.GetXField(102000931, 1) == "X")
                Box3.IsChecked = true;
            else
                Box3.IsChecked = false;

			Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000092));

			if (AddDefaultValues)
			{
				added.Add(Text1.Text);
				added.Add((Box1.IsChecked == true) ? "1" : "0");
				added.Add((Box2.IsChecked == true) ? "1" : "0");
				added.Add((Box3.IsChecked == true) ? "1" : "0");
				AddDefaultValues = false;
			}
		}
			
		void PostProcessDialog()
		{
			if (Box1.IsChecked == true)
				WinSkattMain.Instance.ActiveForm.SetField(102000035, "X");
			else
				WinSkattMain.Instance.ActiveForm.SetField(102000035, null);

			if (Box2.IsChecked == true)
				WinSkattMain.Instance.ActiveForm.SetField(102000930, "X");
			else
				WinSkattMain.Instance.ActiveForm.SetField(102000930, null);

			if (Box3.IsChecked == true)
				WinSkattMain.Instance.ActiveForm.SetField(102000931, "X");
			else
				WinSkattMain.Instance.ActiveForm.SetField(102000931, null);

			// The amount text is parsed to a double before being stored, mirroring FormatInput on
			// load.
			WinSkattMain.Instance.ActiveForm.SetField(102000092, FormatString.StringToDouble(Text1.Text));
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox t = sender as TextBox;
			if (t == null) return;

			if (e.Key == Key.Return)
			{
				GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
				e.Handled = true;
			}
			else if (e.Key == Key.Up)
			{
				GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
				e.Handled = true;
			}
			else if (e.Key == Key.Down)
			{
				GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
				e.Handled = true;
			}
		}

		private void TextBox_LostFocus(object sender, RoutedEventArgs e)
		{
			TextBox t = sender as TextBox;
			if (t == null) return;

			// Returns early when the current value matches the one captured on focus, so an
			// unchanged field triggers no write.
			if (oldValue == FormatString.StringToLong(t.Text)) return;

			PostProcessDialog();
		}

		private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox t = sender as TextBox;
			if (t == null) return;

			oldValue = FormatString.StringToDouble(t.Text);
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			CheckBox c = sender as CheckBox;
			if (c == null) return;

			PostProcessDialog();
		}

		private void About_Click(object sender, RoutedEventArgs e)
		{
			InfoAboutBegrasningsregeln.Open();
		}

		private void Spec_Click(object sender, RoutedEventArgs e)
		{
			// Recalculates before the specification dialog opens and again only if it was not
			// cancelled, so its changes reach the calculation.
			Skatteberakning.CreateBerakning(102);
			BegrforFastighetsavgifdt dialog = new BegrforFastighetsavgifdt(null);
			dialog.Initialize(1);
			dialog.ShowDialog();
			if (BegrforFastighetsavgifdt.Cancel == false)
				Skatteberakning.CreateBerakning(102);
			dialog = null;
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			// Writes everything once more, so an amount typed without the text box losing focus is
			// still saved.
			PostProcessDialog();

			Cancel = false;
			Close();
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}
	}
}
