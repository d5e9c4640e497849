/*
 * Asks whether to print the current item or all of them, and leaves the answer in the static
 * printChoice rather than in DialogResult. The constructor starts printChoice at PrintNone with
 * the current option checked. OK copies the radio state, while Avbryt or any other way of closing
 * leaves PrintNone.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CoreSharedResources.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintMultDlg.xaml
    /// </summary>
    public partial class PrintMultDlg : Window
    {
        public enum PrintChoice
        {
            PrintCurrent,
            PrintAll,
            PrintNone
        }

        /// <summary>
        /// Stays true unless OK is pressed, which is how WindowClosed tells an OK close apart from
        /// a title-bar or Avbryt close.
        /// </summary>
        private bool Cancel = true;
        public static int printChoice;

        public PrintMultDlg()
        {
            InitializeComponent();
            rbPrintCurrent.IsChecked = true;
            printChoice = (int)PrintChoice.PrintNone;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            CoreDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            if (Cancel)
            {
                printChoice = (int)PrintChoice.PrintNone;
            }
            Close();
        }

        public void SetNames(string formName)
        {
            rbPrintCurrent.Content = "Skriv ut aktuell " + formName;
            rbPrintAll.Content = "Skriv ut alla " + formName;
        }

        /// <summary>
        /// Unchecks the other option by hand, so exactly one option stays checked.
        /// </summary>
        private void rbPrintCurrentClicked(object sender, RoutedEventArgs e)
        {
            printChoice = (int)PrintChoice.PrintCurrent;
            rbPrintAll.IsChecked = false;
        }

        private void rbPrintAllClicked(object sender, RoutedEventArgs e)
        {
            printChoice = (int)PrintChoice.PrintAll;
            rbPrintCurrent.IsChecked = false;
        }

        private void btnOKClicked(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            // The radio state decides the result, not the last click. If neither option was
            // clicked, the current option wins, because the constructor checked it.
            if ((bool)rbPrintCurrent.IsChecked)
            {
                printChoice = (int)PrintChoice.PrintCurrent;
            }
            else
            {
                printChoice = (int)PrintChoice.PrintAll;
            }
            Close();
        }

        private void btnAvbrytClicked(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            printChoice = (int)PrintChoice.PrintNone;
            Close();
        }
    }
}
