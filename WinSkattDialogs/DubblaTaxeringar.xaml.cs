/*
 * Shows a modal dialog with two mutually exclusive checkboxes and maps a nullable bool to them and
 * back. Open builds the window, sets the boxes from its argument and blocks in ShowDialog until Ok
 * or Avbryt closes it. Ok writes the choice to the application data and Avbryt only sets the
 * static Cancel flag, which callers can read after Open returns.
 */
using System;
using System.Windows;
using WinSkattInfo;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    public partial class DubblaTaxeringar
	{
        /// <summary>
        /// Static, so all instances share it; only Ok and Avbryt set it, so closing the window any
        /// other way leaves the earlier value.
        /// </summary>
        public static bool Cancel = false;

        public DubblaTaxeringar()
		{
			this.InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
		}

        #region Window events

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // With no owned windows the main window is the owner; otherwise the most recently
            // owned window is, so this dialog stacks above another open dialog.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }
        

        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        #endregion

        public static void Open(bool? dubblaTaxYears = null)
        {
            var window = new DubblaTaxeringar();
            window.Initialize(dubblaTaxYears);
            window.ShowDialog();
            window = null;
        }

        private void Initialize(bool? dubblaTaxYears)
        {
            // null clears both boxes, true checks FirstYear and false checks SecondYear.
            if(dubblaTaxYears == null)
            {
                FirstYear.IsChecked = false;
                SecondYear.IsChecked = false;
            }
            else if((dubblaTaxYears == true) == true)
            {
                FirstYear.IsChecked = true;
                SecondYear.IsChecked = false;
            }
            else
            {
                FirstYear.IsChecked = false;
                SecondYear.IsChecked = true;
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as System.Windows.Controls.CheckBox;
            if (checkbox == null)
                return;

            // Checking one box clears the other, but unchecking the checked box leaves neither
            // checked.
            if(checkbox.Name == FirstYear.Name)
            {
                SecondYear.IsChecked = false;
            }

            else if(checkbox.Name == SecondYear.Name)
            {
                FirstYear.IsChecked = false;
            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Inverse of Initialize: FirstYear gives true, SecondYear gives false, and neither
            // gives null.
            WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr =
                (FirstYear.IsChecked == true) ? true :
                (SecondYear.IsChecked == true) ? false : (bool?)null;

            Cancel = false;
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }
	}
}
