/*
 * Shows four figures from form 931 or 933 (multNo 1) in Text1 to Text4. Initialize hooks the
 * boxes' events and fills them, and Window_Closed removes those events and the zoom registration
 * made in the constructor. Cancel is static, so after closing it holds the last dialog's outcome:
 * true from Avbryt, false from Ok.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;
using CommonWinSkattFunctions;
using CoreFormModel;

namespace SkatteberakningDialogs
{
	public partial class SpecKommunalskatter : Window
	{
		public static bool Cancel = false;

		public SpecKommunalskatter(Window tmpWindow)
		{
			InitializeComponent();

			// Puts the dialog's top-left corner 99 above and 179.5 to the left of tmpWindow's
			// centre.
			Top = tmpWindow.Top + tmpWindow.ActualHeight/2.0 - 99.0;
			Left = tmpWindow.Left + tmpWindow.ActualWidth/2.0 - 179.5;

			DialogZoomManager.Instance.Initialize(this);	
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}

		private void Window_Initialized(object sender, EventArgs e)
		{
			// Owned by the last entry of TestSkatteBerakning.OwnedWindows, or by
			// TestSkatteBerakning itself when it owns none.
			if(WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
				Owner = WinSkattMain.Instance.TestSkatteBerakning;
			else
				Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);

			DialogZoomManager.Instance.Deinitialize(this);
		}

		public void Initialize(int typeOfBerakning)
		{
			SetupEvents();

			// Values other than 1 or 2, or a missing form, leave the boxes as the XAML set them.
			switch (typeOfBerakning)
			{
				case 1:
					if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
					{
						// The boxes take fields 007, 006, 004 and 005 in that order, not
						// ascending.
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025007, 1, (FormModel)null));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025006, 1, (FormModel)null));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025004, 1, (FormModel)null));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025005, 1, (FormModel)null));
					}

					break;

				case 2:
					if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
					{
						Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025007, 1, (FormModel)null));
						Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025006, 1, (FormModel)null));
						Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025004, 1, (FormModel)null));
						Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025005, 1, (FormModel)null));
					}

					break;
			}

			Ok_Button.Focus();
		}

		/// <summary>
		/// The boxes show figures the calculation itself produces, so nothing is written back; the
		/// caller sums the calculation again after OK.
		/// </summary>
		public void ProcessDialog(int typeOfBerakning)
		{
		}

		private void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			Cancel = false;
			Close();
		}
	}
}
