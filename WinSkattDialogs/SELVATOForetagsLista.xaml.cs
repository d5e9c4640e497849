/*
 * Provides a modal dialog that lists the entries of WinSkattMain.Instance.ForetagListSELVATO and
 * lets the user pick one. Initialize binds the list produced by GetForetagsLista, which reformats
 * the share-count strings of each entry. On Ok, the selected entry is stored in the static ftg.
 * Both Ok and Avbryt record the outcome in the static Cancel, which the caller reads after Open
 * returns.
 */
using System;
using System.Windows;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreFormModel;
using static WinSkattDialogs.GeneralDialogFunctions;
using CoreCommonTypes;
using System.Collections.ObjectModel;
using CorePrintEngine;
using System.Windows.Controls;
using CoreDataBase;
using WinSkattSelvato;


namespace WinSkattDialogs
{
    public partial class SELVATOForetagsLista : Window
    {
        /// <summary>
        /// Cancel and ftg are static, so they outlive the window and keep the last dialog's result
        /// for the caller.
        /// </summary>
        public static bool Cancel;
        public static ForetagSELVATO ftg;

        public SELVATOForetagsLista()
        {
            InitializeComponent();

            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open()
        {
            var win = new SELVATOForetagsLista();

            win.Initialize();

            win.ShowDialog();

            win = null;
        }

        private void Initialize()
        {
            InitForetagsLista();

        }

        /// <summary>
        /// The list holds the same objects as ForetagListSELVATO, because ForetagSELVATO is a
        /// reference type. The reformatted strings are therefore written back into the main list as
        /// well.
        /// </summary>
        public static ObservableCollection<ForetagSELVATO> GetForetagsLista()
        {
            ObservableCollection<ForetagSELVATO> list = new ObservableCollection<ForetagSELVATO>();

            //Loop all foretagsSELVATO:s in the company
            for (int i = 0; i < WinSkattMain.Instance.ForetagListSELVATO.Count; i++)
            {
                ForetagSELVATO newFtg = new ForetagSELVATO();
                newFtg = WinSkattMain.Instance.ForetagListSELVATO[i];
                // Entries marked ManuellIngang take their displayed counts from the manual fields.
                // Other entries reformat their own purchase-year counts. In both cases, spaces are
                // stripped before FormatString.ThousandSeparator is applied, so reformatting an
                // already separated value starts from the plain digits again.
                if (newFtg.ManuellIngang == true)
                {
                    newFtg.KopArAntalAktier = FormatString.ThousandSeparator(newFtg.ManuellIngangDittAntalAktier.Replace(" ", ""));
                    newFtg.KopArAntalAktierTotalt = FormatString.ThousandSeparator(newFtg.ManuellIngangTotaltAntalAktier.Replace(" ", ""));
                }
                else
                {
                    newFtg.KopArAntalAktier = FormatString.ThousandSeparator(newFtg.KopArAntalAktier.Replace(" ", ""));
                    newFtg.KopArAntalAktierTotalt = FormatString.ThousandSeparator(newFtg.KopArAntalAktierTotalt.Replace(" ", ""));
                }
                newFtg.AntalAktierNu = FormatString.ThousandSeparator(newFtg.AntalAktierNu.Replace(" ", ""));
                newFtg.Regel = newFtg.Regel;
                list.Add(newFtg);
            }

            return list;
        }

        public void InitForetagsLista()
        {
            ForetagSELVATOList.ItemsSource = GetForetagsLista();

            // UpdateLayout makes the newly bound items lay out immediately rather than on the next
            // layout pass.
            ForetagSELVATOList.UpdateLayout();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // With no selection, ftg keeps its earlier value while Cancel is still set to false.
            if (ForetagSELVATOList.SelectedItem != null)
            {
                ftg = ForetagSELVATOList.SelectedItem as ForetagSELVATO;
            }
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
