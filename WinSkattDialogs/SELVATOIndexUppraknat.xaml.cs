/*
 * Shows a modal dialog listing the rows of the "SelvatoIndexUppraknat" table and totals three of
 * its columns. The table is taken from the guide's company when a guide object exists, and
 * otherwise from the active company. It is bound to the list view, and SumRows writes the totals,
 * with thousand separators, into three text boxes. Ok and Avbryt only set the static Cancel flag
 * and close; nothing is written back here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreUtilities;
using static WinSkattDialogs.GeneralDialogFunctions;
using CoreTableModel;
using WinSkattMainClass;
using System.Data;
using ActiproSoftware.Windows.Themes;


namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for SELVATOIndexUppraknat.xaml
    /// </summary>
    public partial class SELVATOIndexUppraknat
    {
        #region Variable

        public static bool Cancel = false;
        /// <summary>
        /// Static, so the table reference is shared between instances; if neither source below is
        /// set, it keeps whatever an earlier opening assigned.
        /// </summary>
        private static DataTable MyMainDataTable;
        private static bool openedFromGuide = false;

        #endregion

        #region Constructor / Destructor

        public SELVATOIndexUppraknat()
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
            {
                Owner = WinSkattMain.Instance.MainWindow;
                return;
            }

            Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }
        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Launches the index dialog.
        /// </summary>
        /// <param name="fromGuide">Anger om dialogen öppnas från guiden.</param>
        public static void Open(Boolean fromGuide)
        {
            openedFromGuide = fromGuide;
            SELVATOIndexUppraknat dialog = new SELVATOIndexUppraknat();
            dialog.Initialize();
            dialog.ShowDialog();
            dialog = null;
        }

        #endregion

        #region Private Method

        private void Initialize()
        {
            PreProcessDialog();
        }

        /// <summary>
        /// Förbehandlar dialogen, dvs innan dialogen visas.
        /// </summary>
        private void PreProcessDialog()
        {


            // The guide takes precedence: the active company's table is used only when no guide
            // object exists.
            if(WinSkattMain.Instance.GuideSelvato != null)
            {
                MyMainDataTable = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoIndexUppraknat");
            }
            else
            {
                if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                {
                    MyMainDataTable = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoIndexUppraknat");
                }
            }

          

            // The list view binds to the same DataTable instance, so row data shown and summed
            // come from one object.
            this.IndexListView.DataContext = MyMainDataTable;
            this.IndexListView.UpdateLayout();
            SumRows();
        }

        public void SumRows()
        {
            Double sAnskaffningsUtgift = 0;
            Double sOmraknatOmkostnadsbelopp = 0;
            Double sVaravSkillnadsbeloppet = 0;
            
            for (Int32 countRow = 0; countRow < MyMainDataTable.Rows.Count; countRow++)
            {
                DataRow currentRow = MyMainDataTable.Rows[countRow];
                // Columns 2, 4 and 5 are read by position. An empty string, which is also what
                // DBNull.ToString() returns, skips the cell. Any other value must be a boxed
                // Double, or the cast throws. Each cell goes through CTMath.RoundDecimals with 2
                // before being added, so the rounding is applied per row rather than to the final
                // total.
                if (currentRow[2].ToString() != "")
                {
                    sAnskaffningsUtgift += CTMath.RoundDecimals(2, (Double)currentRow[2]);
                }

                if (currentRow[4].ToString() != "")
                {
                    sOmraknatOmkostnadsbelopp += CTMath.RoundDecimals(2, (Double)currentRow[4]);
                }

                if (currentRow[5].ToString() != "")
                {
                    sVaravSkillnadsbeloppet += CTMath.RoundDecimals(2, (Double)currentRow[5]);
                }
            }
            // Totals use the default ToString of the double before ThousandSeparator formats them.
            this.SELVATOIndexUppraknatSummaAnskaffningsutgift.Text = FormatString.ThousandSeparator(sAnskaffningsUtgift.ToString());
            this.SELVATOIndexUppraknatSummaOmraknatOmkostnadsbelopp.Text = FormatString.ThousandSeparator(sOmraknatOmkostnadsbelopp.ToString());
            this.SELVATOIndexUppraknatSummaVaravSkillnadsbeloppet.Text = FormatString.ThousandSeparator(sVaravSkillnadsbeloppet.ToString());
        }

        #endregion

        #region Events

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Closing through Ok leaves the table unchanged; only Cancel tells the caller which
            // button was used.
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }
        #endregion

       
    }
}
