/*
 * Lets the user edit a group of values on copy 1 of form 931 of the shared form model: two numbers
 * in text boxes and a set of 0/1 flags shown as radio buttons and check boxes. Initialize loads
 * the values into the controls and ProcessDialog writes them back. Both act only for calculation
 * type 1 and only when that form exists. The static Cancel stays true unless Ok closes the window,
 * so whoever shows the dialog can test it after ShowDialog returns. Two buttons open the
 * Karensdagar and SjoInkomst sub-dialogs, and each of those re-sums or creates the calculation as
 * soon as it is confirmed.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreSharedResources;
using CoreSharedResources.Dialogs;

using WinSkattDialogs;


namespace SkatteberakningDialogs
{
	public partial class Grunddata : Window
	{
        /// <summary>
        /// Static, so one value is shared by every Grunddata window. It is reset to true in each
        /// constructor and set to false only by Ok.
        /// </summary>
        public static Boolean Cancel;
		/// <summary>
		/// Set by Initialize and read by ProcessDialog and both sub-dialog handlers. Only the value
		/// 1 causes any reads or writes.
		/// </summary>
		private Int32 berakning;
		

		/// <summary>
		/// tmpWindow must already be laid out, because the position is computed from its
		/// ActualHeight and ActualWidth.
		/// </summary>
		public Grunddata(Window tmpWindow)
		{
			InitializeComponent();
			// Resetting here stops a false value left by an earlier instance from counting as OK
			// for this one.
			Cancel = true;

			// Places the dialog's top-left corner 158 units above and 247.5 units left of the
			// parent's centre.
			this.Top = tmpWindow.Top + ((tmpWindow.ActualHeight / 2))- 158;
			this.Left = tmpWindow.Left + ((tmpWindow.ActualWidth / 2)) - 247.5;
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		#region Window events

		private void WindowLoaded(Object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		/// <summary>
		/// Owner is taken from the TestSkatteBerakning window when there is one, otherwise from the
		/// main window. If that window already owns windows, the one at the last index of its
		/// OwnedWindows becomes the owner, so this dialog stacks on the most recently owned window.
		/// </summary>
		private void WindowInitialized(Object sender, EventArgs e)
		{
			if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning == null)
			{
				if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
				{
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
				}
				else
				{
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
				}
			}
			else
			{
				if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
				{
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
				}
				else
				{
					this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
				}
			}
		}

		/// <summary>
		/// Undoes SetupEvents for both text boxes, then releases the zoom registration made in the
		/// constructor.
		/// </summary>
		private void WindowClosed(Object sender, EventArgs e)
		{
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);

			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		#endregion Window events

		#region Initialize & ProcessDialog

		/// <summary>
		/// Must be called before the dialog is shown, because it also attaches the text box events.
		/// For any type other than 1, or when form 931 copy 1 is missing, the controls keep their
		/// defaults. A flag field equal to exactly 1 checks its control, and any other value
		/// unchecks it.
		/// </summary>
		public void Initialize(Int32 typeOfBerakning)
		{
			this.SetupEvents();

			berakning = typeOfBerakning;

            switch (berakning)
            {
                case 1:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        this.Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010014, 1));
                        this.Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931015038, 1));
                        
                        Radio7.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010114, 1) == 1) ? true : false ;
                        Radio8.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010115, 1) == 1) ? true : false ;
                        Radio9.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010117, 1) == 1) ? true : false ;
                        Radio11.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010118, 1) == 1) ? true : false ;
                        Radio12.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010119, 1) == 1) ? true : false ;
                        Radio13.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010120, 1) == 1) ? true : false ;
                        Radio10.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010121, 1) == 1) ? true : false ;
                        Radio1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010122, 1) == 1) ? true : false ;
                        Radio2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010123, 1) == 1) ? true : false ;
                        Radio3.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010124, 1) == 1) ? true : false ;
                        Radio4.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010125, 1) == 1) ? true : false ;
                        Radio5.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010126, 1) == 1) ? true : false ;
                        Radio6.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931010127, 1) == 1) ? true : false ;

                        Box1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931015203, 1) == 1) ? true : false ;
                        Box2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931015202, 1) == 1) ? true : false ;
                    }
                    break;
            }

			// Radio_Clicked runs only on clicks, so the enabled state of SpecKarensdagar has to be
			// set here to match the loaded value of Radio6.
			SpecKarensdagar.IsEnabled = (Radio6.IsChecked == true) ? true : false;

			this.Text1.Focus();
		}

		/// <summary>
		/// Writes back the same fields that Initialize reads. The text is parsed with
		/// StringToDouble, and each control stores 1 when checked or 0 otherwise; an IsChecked of
		/// null counts as 0.
		/// </summary>
		public void ProcessDialog()
		{
            switch (berakning)
            {
                case 1:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010014, FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931015038, FormatString.StringToDouble(Text2.Text), 1);

                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010114, (Radio7.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010115, (Radio8.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010117, (Radio9.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010118, (Radio11.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010119, (Radio12.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010120, (Radio13.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010121, (Radio10.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010122, (Radio1.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010123, (Radio2.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010124, (Radio3.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010125, (Radio4.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010126, (Radio5.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931010127, (Radio6.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931015203, (Box1.IsChecked == true) ? 1 : 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931015202, (Box2.IsChecked == true) ? 1 : 0, 1);

                        // Checking Radio13 sets DodsAr to 2012. Unchecking it resets DodsAr to 0
                        // only when it currently holds 2012, so any other value, such as 2011, is
                        // left alone.
                        if (Radio13.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.BasInfo.DodsAr = Double.Parse("2012");
                        }
                        else if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.DodsAr == Double.Parse("2012"))
                        {
                            WinSkattMainClass.WinSkattMain.Instance.BasInfo.DodsAr = 0;
                        }
                    }
                    break;
            }
		}

		#endregion Initialize & ProcessDialog

		#region private functions

		/// <summary>
		/// Attaches the shared text box handlers to Text1 and Text2. WindowClosed removes them.
		/// </summary>
		private void SetupEvents()
		{
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
		}
		#endregion private functions


		#region private events

		/// <summary>
		/// Checking any of Radio1–Radio5 disables SpecKarensdagar and checking Radio6 enables it.
		/// Clicks from any other radio button leave it unchanged.
		/// </summary>
		private void Radio_Clicked(Object sender, RoutedEventArgs e)
		{
			RadioButton rdbtn = sender as RadioButton;
			if (rdbtn == null)
			{
				return;
			}

            switch (rdbtn.Name)
            {
                case "Radio1":
                case "Radio2":
                case "Radio3":
                case "Radio4":
                case "Radio5":
                    SpecKarensdagar.IsEnabled = (rdbtn.IsChecked == true) ? false : true;
                    break;

                case "Radio6":
                    SpecKarensdagar.IsEnabled = (rdbtn.IsChecked == true) ? true : false;
                    break;
            }
		}

		/// <summary>
		/// Return moves focus to the next control, and Up/Down move backwards or forwards through
		/// LayoutRoot's children. Setting Handled keeps the text box from also acting on those
		/// keys, while all other keys pass through.
		/// </summary>
		private void TextBox_KeyDown(Object sender, KeyEventArgs e)
		{
			TextBox txt = sender as TextBox;
			if (txt == null)
			{
				return;
			}

			switch (e.Key)
			{
				case Key.Return:
					GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
					e.Handled = true;
					break;

				case Key.Up:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, System.Windows.Input.FocusNavigationDirection.Previous);
					e.Handled = true;
					break;

				case Key.Down:
					GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// The sub-dialog gets this window as its parent and the same calculation type. Its values
		/// are written and the calculation is re-summed, or created with 102 when no
		/// Skatteberakning instance exists, right away. Cancelling Grunddata afterwards does not
		/// undo this.
		/// </summary>
		private void Karensdagar_Click(Object sender, RoutedEventArgs e)
		{
			Karensdagar wndw = new Karensdagar(this);
			wndw.Initialize(berakning);
			wndw.ShowDialog();
			if(Karensdagar.Cancel == false)
			{
				wndw.ProcessDialog(berakning);
                if (SkatteberakningMain.Skatteberakning.Instance != null)
				{
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
				}
				else
				{
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
				}
			}
			wndw = null;
		}

		/// <summary>
		/// Same flow as Karensdagar_Click, except that SjoInkomst.ProcessDialog takes no
		/// calculation type.
		/// </summary>
		private void Sjoinkomst_Click(Object sender, RoutedEventArgs e)
		{
			SjoInkomst wnd = new SjoInkomst(this);
			wnd.Initialize(berakning);
			wnd.ShowDialog();
			if(SjoInkomst.Cancel == false)
			{
				wnd.ProcessDialog();
                if (SkatteberakningMain.Skatteberakning.Instance != null)
				{
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
				}
				else
				{
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
				}
			}
			wnd = null;
		}

		#region Buttons

		/// <summary>
		/// Cancel is set before Close so it already holds the result when WindowClosed runs and
		/// ShowDialog returns.
		/// </summary>
		private void Avbryt(Object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}

		private void Ok(Object sender, RoutedEventArgs e)
		{
			Cancel = false;
			Close();
		}

		#endregion Buttons

		#endregion private events

	}
}
