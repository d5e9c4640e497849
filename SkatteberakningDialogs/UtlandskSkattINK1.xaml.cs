/*
 * A modal window that edits three amounts on form 931 or 933, copy 1, depending on the calculation
 * type. The caller constructs it, calls Initialize to register text box events and load the
 * values, and calls ShowDialog. It then reads the static Cancel flag and calls ProcessDialog only
 * when OK was pressed. The debit type selects which three fields are used: 1 picks the 0302 fields
 * and changes the title, and any other value picks the 0301 fields. A button opens a nested
 * advanced dialog and, after its OK, recalculates and reloads the fields. Closing the window
 * clears the text box events and the zoom registration.
 */
namespace SkatteberakningDialogs
{
	using System;
	using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
	using System.Windows.Markup;
	using CorePrintEngine;
	using CoreCommonTypes;
	using CommonWinSkattFunctions;
	using WinSkattMainClass;
	using WinSkattDialogs;
	using SkatteberakningMain;

	public partial class UtlandskSkattINK1 : Window
	{
		/// <summary>
		/// Set to true when the dialog is created, set by the OK and Cancel buttons, and read by the caller after ShowDialog. It is static,
		/// so it reflects only the last dialog that closed.
		/// </summary>
		public static bool Cancel;
		
		/// <summary>
		/// The dialog is positioned against tmpWindow's centre, shifted up by 105 and left by 160.
		/// Cancel starts as true, so closing the window any way other than OK counts as a cancel.
		/// </summary>
		public UtlandskSkattINK1(Window tmpWindow)
		{
			this.InitializeComponent();
			Cancel = true;

            this.Top  = tmpWindow.Top  + (tmpWindow.ActualHeight / 2) - 105;
            this.Left = tmpWindow.Left + (tmpWindow.ActualWidth  / 2) - 160;

            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// The owner is the most recent window owned by the test calculation window, or that window
        /// itself when it owns none, so nested dialogs stack on the topmost one.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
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

        /// <summary>
        /// Undoes what SetupEvents and the constructor registered for the three text boxes and the
        /// zoom manager.
        /// </summary>
        void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

		/// <summary>
		/// Calculation type 1 reads form 931 and type 2 reads form 933. For any other type, or when
		/// the form is missing, the text boxes keep their current text. Text1, Text2 and Text3 map
		/// to the fields ending in 02, 03 and 01.
		/// </summary>
		public void Initialize(int typeOfBerakning, int typeOfDebitering, bool setupEvents = true)
		{
            // Pass false when reloading an open dialog, so the text boxes are not registered with
            // SetupDialogTextboxEvents a second time.
            if (setupEvents)
			{
				SetupEvents();
			}
			
			switch (typeOfBerakning)
			{
				case  1:
						if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
						{
							if (typeOfDebitering==1)
							{
                                this.Title = "Avräkning utländsk skatt PD 4314";
								Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030202, 1));
								Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030203, 1));
								Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030201, 1));
							}
							else
							{
								Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030102, 1));
								Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030103, 1));
								Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030101, 1));
							}
						}
						break;
				case  2:
						if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
						{
							if (typeOfDebitering==1)
							{
                                this.Title = "Avräkning utländsk skatt PD 4314";
								Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030202, 1));
								Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030203, 1));
								Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030201, 1));
							}
							else
							{
								Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030102, 1));
								Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030103, 1));
								Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030101, 1));
							}
						}
						break;
			}
			
			Text1.Focus();
		}

		/// <summary>
		/// Writes the text boxes back using the same form and field mapping as Initialize. Each
		/// text is converted with StringToDouble.
		/// </summary>
		public void ProcessDialog(int typeOfBerakning, int typeOfDebitering)
		{
			switch (typeOfBerakning)
			{
				case  1:
							if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
							{
								if (typeOfDebitering==1)
								{
									WinSkattMain.Instance.AnyForm.SetField(931030202, Text1.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(931030203, Text2.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(931030201, Text3.Text.StringToDouble(), 1);
								}
								else
								{
									WinSkattMain.Instance.AnyForm.SetField(931030102, Text1.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(931030103, Text2.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(931030101, Text3.Text.StringToDouble(), 1);
								}
							}
					   		break;
				case  2:
							if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
							{
								if (typeOfDebitering==1)
								{
									WinSkattMain.Instance.AnyForm.SetField(933030202, Text1.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(933030203, Text2.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(933030201, Text3.Text.StringToDouble(), 1);
								}
								else
								{
									WinSkattMain.Instance.AnyForm.SetField(933030102, Text1.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(933030103, Text2.Text.StringToDouble(), 1);
									WinSkattMain.Instance.AnyForm.SetField(933030101, Text3.Text.StringToDouble(), 1);
								}
							}
					   		break;
			}
		}

		private void SetupEvents()
		{
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
		}
		
		/// <summary>
		/// Return moves focus to the next control. Up and Down move within LayoutRoot through the
		/// limited variant. Marking these keys handled stops the default text box handling.
		/// </summary>
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox currentControl = sender as TextBox;
            if (currentControl == null)
                return;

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
		/// The advanced dialog is given the current calculation and debit types. Only when it
		/// closes with OK are its values saved, the calculation rerun, and this dialog's fields
		/// reloaded to show the recalculated values. Its event setup is left untouched.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			UtlandskskattAdvINK1 utlandINK1 = new UtlandskskattAdvINK1(this);
			utlandINK1.Initialize((int)Skatteberakning.Instance.typeOfBerakning, (int)Skatteberakning.typeOfdebitering);
			utlandINK1.ShowDialog();
			// The static Cancel flag on UtlandskskattAdvINK1 reflects the advanced dialog that
			// just closed.
			if(!UtlandskskattAdvINK1.Cancel)
			{
				utlandINK1.ProcessDialog((int)Skatteberakning.Instance.typeOfBerakning, (int)Skatteberakning.typeOfdebitering);
				Skatteberakning.Instance.SumCurrentBerakning(false);
				Initialize((int)Skatteberakning.Instance.typeOfBerakning, (int)Skatteberakning.typeOfdebitering, false);
			}
			utlandINK1 = null;
		   	Text1.Focus();
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}
	
		/// <summary>
		/// Cancel must be false before Close, because the caller reads the flag after ShowDialog
		/// returns.
		/// </summary>
		private void Ok(object sender, RoutedEventArgs e)
		{
			Cancel = false;
			Close();
		}
	}
}
