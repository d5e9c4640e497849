using System;
using System.Collections.Generic;
using System.Windows;

using CoreInfo;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    /// <summary>
    /// Lets the user pick one of the copies (multiples) of a form, for instance which NEA to
    /// import into or fetch from, or which copy to go to. Like ChooseK10 for K10, every member
    /// the callers use is static: Open(formNo, title) shows the dialog, Cancel tells whether it
    /// was cancelled and GetMultNo gives the chosen copy.
    /// </summary>
    public partial class AskForMultiple : Window
    {
        /// The chosen multNo after the dialog has closed.
        private static long mMultNo = 1;

        /// The multNo of each entry in the combo box, in the same order.
        private static List<long> multList = new List<long>();

        /// True when the dialog was left with Avbryt or closed without OK.
        public static bool Cancel = false;

        public AskForMultiple()
        {
            InitializeComponent();
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // Owned by the newest window of the main window, or the main window itself.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[(WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1)];
            }
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Shows the copies of formNo, named as their tabs are ("NEA", "NEA - 2", ...), with
        /// title as the window's title; the first copy is selected.
        /// </summary>
        public static void Open(long formNo, string title)
        {
            AskForMultiple dialog = new AskForMultiple();
            dialog.Title = title;
            multList.Clear();
            // Closing the window without OK counts as cancelling.
            Cancel = true;

            string visualFormName = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo));
            int i = 1;
            for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo))
            {
                dialog.cBox.Items.Add(i > 1 ? visualFormName + " - " + i.ToString() : visualFormName);
                multList.Add(multNo);
                i++;
            }

            if (dialog.cBox.Items.Count > 0)
            {
                dialog.cBox.SelectedIndex = 0;
            }

            dialog.ShowDialog();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            if (cBox.SelectedItem != null)
            {
                mMultNo = multList[cBox.SelectedIndex];
            }
            Cancel = false;
            this.Close();
        }

        public static long GetMultNo()
        {
            return mMultNo;
        }
    }
}
