/*
 * Modal dialog that asks for one date and hands it back through the static Date field, which stays
 * set after the window closes. Cancel tells the caller whether the user aborted. Keyboard input is
 * restricted to digits and editing keys, with D as a shortcut for today.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreSharedResources.Dialogs;

namespace WinSkattDialogs
{
    public partial class DateK4Dlg : Window
    {
        public bool Cancel = false;
        /// <summary>
        /// The field is static, so every instance shares it. Cancel clears it to "".
        /// </summary>
        public static string Date = "";

		public DateK4Dlg()
		{
            this.InitializeComponent();
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.tBoxDate);
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		//  SetParentWindow
		private void WindowInitialized(object sender, EventArgs e)
		{
            // The dialog is owned by the most recently opened window owned by the main window.
            // With no owned window, the main window itself is the owner.
            if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0) {
                Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
            }
            else {
                Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }


		private void OK_Clicked(object sender, RoutedEventArgs e)
		{
            // An empty box is accepted and returned as "". A non-empty date outside the year is
            // rejected and the dialog stays open.
            if (!WinSkattMainClass.WinSkattMain.IsWitinRakenYear(this.tBoxDate.Text) && this.tBoxDate.Text != "")
            { 
                QuickMessage.Show("Datum ej inom Beskattningsår.", QuickMessage.Image.Error);
                return;
            }

            Date = this.tBoxDate.Text;
            Close();
		}

		private void Avbryt_Clicked(object sender, RoutedEventArgs e)
		{
			Date = "";
            Cancel = true;
            Close();
		}
		public void SetDate(string Date)
		{
            this.tBoxDate.Text = Date;
            this.tBoxDate.Focus();
            this.tBoxDate.CaretIndex = this.tBoxDate.Text.Length;
		}

        private void tBoxDate_PreviewKeyDown(object sender, KeyEventArgs e)
		{
            // The D key replaces the text with today's date in short format.
            if (e.Key.ToString().ToLower() == "d") {
                this.tBoxDate.Text = System.DateTime.Today.ToShortDateString();
                e.Handled = true;
                return;
            }
			else if ((int) e.Key >= (int) Key.NumPad0 && (int) e.Key <= (int) Key.NumPad9 || ((int) e.Key >= (int) Key.D0 && (int) e.Key <= (int) Key.D9 || e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Tab || e.Key == Key.Delete || e.Key == Key.Back))
			{
				return;
			}
			else if (e.Key == Key.Return && CoreCommonTypes.Date.IsValidDate(CoreCommonTypes.Date.DateWithHyphen(this.tBoxDate.Text)))
			{
                e.Handled = true;
                OK_Clicked(sender, e);
            }
			else
			{
				e.Handled = true;
			}
        }

    }
}
