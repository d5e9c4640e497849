using System;
using System.Collections.Generic;
using System.Windows;

using CoreInfo;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    /// <summary>
    /// Asks which copy (multiple) of a form to use when the form stands more than once, e.g. which
    /// NEA an SIE file is read into or which copy to go to. Like ChooseK10 every member callers use
    /// is static: Open shows the dialog modally, then Cancel and GetMultNo give the answer.
    /// </summary>
    public partial class AskForMultiple : Window
    {
        /// The chosen copy's multNo after OK.
        private static long mMultNo = 1;

        /// The copies of the form, in the order they are listed.
        private static List<long> multList = new List<long>();

        /// True when the dialog was closed with Avbryt or the window frame.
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
        /// Lists the copies of formNo, named as their tabs are ("NEA", "NEA - 2", ...), with the
        /// first one selected, and shows the dialog with title as its heading.
        /// </summary>
        public static void Open(long formNo, string title)
        {
            AskForMultiple dialog = new AskForMultiple();
            dialog.Title = title;
            dialog.TextBlock.Text = title + ":";

            multList.Clear();
            // Closing by the window frame counts as cancelling; OK sets it back to false.
            Cancel = true;

            string name = ApplicationInfo.FormInfo.GetWorksheetName(formNo).Replace("P_", "");
            int number = 1;
            for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(formNo); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(formNo, multNo))
            {
                dialog.cBox.Items.Add(number == 1 ? name : name + " - " + number.ToString());
                multList.Add(multNo);
                number++;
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
