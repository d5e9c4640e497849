/*
 * A dialog that asks for a form number and, if a worksheet exists under "P_" plus the typed text,
 * leaves that worksheet number in formNo and closes. Return in the text box and the OK button both
 * run CheckFormNo. Escape and the cancel button close the dialog with formNo at 0. When nothing is
 * found, the user can either clear the box and try again or close.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CoreInfo;

namespace CoreSharedResources.Dialogs
{
    public partial class QuickCreateFormDlg : Window
    {
        /// <summary>
        /// Result read by the caller after the dialog closes; 0 means no form was chosen.
        /// </summary>
        public long formNo = 0;

        public QuickCreateFormDlg()
        {   
            InitializeComponent();
            CoreDialogFunctions.DialogZoomManager.Instance.Initialize(this);
            // Focus is requested in the constructor so the number can be typed as soon as the
            // dialog shows.
            tBoxFormNo.Focus();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            CoreDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            CoreDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
            }
        }

        private void tBoxEnter(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                CheckFormNo();
            }
        }

        private void btnOKClicked(object sender, RoutedEventArgs e)
        {
            CheckFormNo();
        }

        private void CheckFormNo()
        {
            string fstr = tBoxFormNo.Text;
            // The lookup key is "P_" plus the raw box text; for example "12" is looked up as
            // "P_12". A result of 0 is treated as not found.
            long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + fstr);
            if (worksheetNo != 0)
            {
                formNo = worksheetNo;
                Close();
            }
            else
            {
                // Yes means try another number and No means give up.
                QuickMessage.ReturnValue res = QuickMessage.Show("Bilaga " + fstr + " existerar inte! Om du vill du prova att skapa en annan bilaga, tryck Ja.",
                                                              "Bilaga existerar inte",
                                                              QuickMessage.Type.Yes_No,
                                                              QuickMessage.Image.Error,
                                                              false, "");
                // Cleared on every failed lookup, so the caller never sees a stale number after a
                // miss.
                formNo = 0;

                if (res == QuickMessage.ReturnValue.No)
                {
                    Close();
                }
                else
                    tBoxFormNo.Text = "";

                // Also runs after Close when No was chosen; on retry it puts the cursor back in
                // the emptied box.
                tBoxFormNo.Focus();
            }
        }

        private void btnAvbryt(object sender, RoutedEventArgs e)
        {
            Close();
            // Runs after Close; formNo is still set to 0.
            formNo = 0;
        }
    }
}
