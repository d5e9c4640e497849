/*
 * Shows a modal grid that lists the transactions for the security in Beteckning, and lets the user
 * edit, retype, delete and print them. On opening, Initialize loads the shared "Transaktioner"
 * table and binds the grid to a freshly built specification table from GetAllSortedTransactions,
 * which also computes running holdings and average acquisition values for each security. Every
 * edit handler first finds the source transaction by matching the GUID in column 8 of the selected
 * grid row. It then writes the change into TransaktionerTable, calls AcceptChanges and rebuilds
 * the whole grid through InitSpecifikationList. The static Beteckning and Depa must be set before
 * Open, and the static Cancel is read after Open returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data;
using CoreSharedResources.Dialogs;
using System.Windows.Input;
using System;
using System.Text;
using CoreTableModel;
using GeneralFormsInit;
using System.Collections.Generic;
using CoreCommonTypes;
using CoreFileSerializer;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for Specifikation.xaml
    /// </summary>
    public partial class Specifikation : Window
    {
        /// <summary>
        /// Static, so the caller can read it after Open returns; Ok sets it to false and Avbryt
        /// sets it to true.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Names the security whose transactions are listed; it feeds the window title, the name
        /// filter and the print data.
        /// </summary>
        public static string Beteckning = "";
        /// <summary>
        /// Depot used to filter transactions; GetAllSortedTransactions overwrites it with its
        /// percent-free form.
        /// </summary>
        public static string Depa = "";
        public static string Typ = "";
        public static string ISIN = "";

        /// <summary>
        /// Shared source table; every edit handler changes rows here and then rebuilds the grid
        /// from it.
        /// </summary>
        public static DataTable TransaktionerTable;
        /// <summary>
        /// Replaced by a new DataTable on each SetUpSpecificationtDataTable call, so any grid bound
        /// to the old instance keeps the old rows until rebound.
        /// </summary>
        public static DataTable SpecificationtDataTable;

        public Specifikation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event triggered when window is loaded 
        /// - registers the dialog with the DialogInitializeManager
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Event triggered when Initialization of the window occured
        /// - Sets owner of this Window to be the last openened window if there is any such windows, meaning others than
        /// the main Window, if not it sets the ownership to be MainWindow
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // Makes the newest window owned by the main window the owner, so this dialog stacks
            // above an open dialog rather than beside it.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        public static void Open()
        {
            // ShowDialog blocks until Ok or Avbryt closes the window, so Cancel is final when Open
            // returns.
            Specifikation dlg = new Specifikation();
            dlg.Initialize();
            dlg.ShowDialog();
            dlg = null;
        }

        public static void SetUpSpecificationtDataTable()
        {
            // Column positions matter: GetAllSortedTransactions fills rows by index 0 to 10, and
            // the handlers read index 1 as the event type, 2 as the quantity, 4 as the price and 8
            // as the GUID.
            SpecificationtDataTable = new DataTable("Specifikation");

            string[] columnNames = { 
                "Datum", 
                "Handelse", 
                "Antalaktier", 
                "Totantalaktier",
                "Anskaffningspris",
                "Utnyttjatanskaffningsvarde",
                "Totaltoutnyttjatanskaffningsvardeforkvarvarandevardepapper",
                "Genomsnittligtanskaffningsvarde",
                "GUID",
                "Namn",
                "Typ"
            };

            // Must stay the same length as columnNames, because the loop below indexes both arrays
            // by the length of this one.
            object[] columnTypes = { 
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string),
                typeof(string)
            };

            for (int colIndex = 0; colIndex < columnTypes.Length; colIndex++)
            {
                SpecificationtDataTable.Columns.Add(columnNames[colIndex], (Type)columnTypes[colIndex]);
            }

            // All columns are strings, so the text filter in TextBox_TextChanged can apply LIKE to
            // any of them.
            SpecificationtDataTable.AcceptChanges();
        }

        /// <summary>
        /// Function to initialize all data components of this dialog 
        /// </summary>

        private void Initialize()
        {
            // The table must be loaded before SetUpSpecificationtDataTable and
            // InitSpecifikationList, which read it.
            TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
            this.Title = "Specifikation för " + Beteckning;
            SetUpSpecificationtDataTable();
            InitSpecifikationList(Beteckning);
        }

        /// <summary>
        /// Validation for ComboBox "sales/buy" changed
        /// </summary>

        void HandelseComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selects the grid row that the combo box belongs to, so that the selected row holds
            // the GUID.
            SpecifikationList.SelectedItem = ((ComboBox)sender).DataContext;

            if (SpecifikationList.SelectedItem == null)
            {
                return;
            }

            DataRowView rw = SpecifikationList.SelectedItem as DataRowView;

            // The GUID from specification column 8 ties the grid row back to exactly one
            // transaction; nothing changes unless exactly one row matches.
            string filter = "GUID LIKE '" + rw[8].ToString() + "'";
            DataRow[] rows = TransaktionerTable.Select(filter, "");

            if (rows.Length == 1)
            {
                var row = rows[0];

                // Here "isKop" is true when the row is currently Köp, so the type is toggled: Köp
                // becomes Sälj and anything else becomes Köp.
                bool isKop = (rw[1].ToString() == "Köp") ? true : false;

                // Decided from the grid value in column 1, not from the stored row. Köp becomes
                // Sälj and its price in column 12 is cleared; every other value, Split included,
                // becomes Köp.
                if (isKop)
                {
                    row[4] = "Sälj";
                    //clear purchase price since we don't use that on sales
                    row[12] = "";
                }
                else
                {
                    row[4] = "Köp";
                }

                // Rebuilding from the changed source recalculates running totals for all later
                // rows of the same security, not just this one.
                TransaktionerTable.AcceptChanges();

                InitSpecifikationList(Beteckning);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Event triggered when SpecifikationList is Loaded
        /// - SelectedIndex is set to -1
        /// </summary>
        private void SpecifikationList_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts with no selection, so no row is edited until the user picks one.
            SpecifikationList.SelectedIndex = -1;
        }

        /// <summary>
        /// Method sets DataContext of SpecifikationList
        /// </summary>
        private void InitSpecifikationList(string Namn = "")
        {
            // The old rows are cleared and the context set to null before the new table is bound.
            // The text filter is lost on each rebuild, because the new table's DefaultView has no
            // RowFilter.
            SpecifikationList.UpdateLayout();
            SpecificationtDataTable.Rows.Clear();
            SpecifikationList.DataContext = null;
            SpecifikationList.DataContext = GetAllSortedTransactions(Namn);
            SpecifikationList.SelectionMode = DataGridSelectionMode.Single;
            SpecifikationList.UpdateLayout();

            // The K4 dialog reads the same transactions, so it is reloaded after every rebuild to
            // show the changes.
            if (WinSkattMain.Instance.IsK4DialogOpen)
            {
                //reload window k4DlgTable so new depa is listed correctly
                WinSkattMain.Instance.ActiveK4Dialog.Reload();
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted LIKE pattern of a DataTable filter expression
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            // Null becomes an empty pattern rather than an exception.
            if (value == null)
            {
                return "";
            }

            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // Inside a LIKE pattern, the wildcards * and % and the bracket characters are
                // wrapped in brackets to be matched literally. A single quote is doubled to stay
                // inside the quoted string, so "A*B's" becomes "A[*]B''s".
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    escaped.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    escaped.Append("''");
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }

        public static DataTable GetAllSortedTransactions(string Namn = "")
        {
            try
            {
                // Builds a new, empty specification table on each call; the caller binds whatever
                // is returned.
                SetUpSpecificationtDataTable();

                TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");

                SpecificationtDataTable.Rows.Clear();

                // With the percent sign stripped, Depa serves both as the filter value and as the
                // key for GetProcFordelning below.
                Depa = WinSkattMain.GetDepaWithOutProcentSign (Depa);

                // Variables needed for calculation of avarage purchase price
                string filter = " Depa LIKE '" + EscapeLikeValue(Depa) + "'";
                string filter2 = "";

                // Make sure to reset filter if some special Depå or all Depå:s is mentioned
                if (Depa.Contains("Visa alla depåer"))
                    filter = "";

                // "Visa alla depåer" (contained in Depa) and "All" (exact match) both drop the
                // depot filter, so every depot is listed.
                if (Depa.Equals("All"))
                    filter = "";

                // Do we want some special security, from Kontrolluppgift?
                if (Namn != "")
                {
                    // With a name given, the name pattern is ANDed with the depot filter when
                    // there is one; otherwise filter2 is just the depot filter, which may be
                    // empty.
                    if (filter != "")
                        filter2 = "Namn LIKE '" + EscapeLikeValue(Namn) + "' AND " + filter;
                    else
                        filter2 = "Namn LIKE '" + EscapeLikeValue(Namn) + "'";
                }
                else
                {
                    filter2 = filter;
                }

                // Sort on namn then date
                string sort = "Namn ASC, Datum ASC, Tid ASC";
                // Sorting by Namn first keeps each security's rows together, which the reset below
                // on a name change relies on; date and time then give the order in which holdings
                // accumulate.
                DataRow[] sortedRows = TransaktionerTable.Select(filter2, sort);

                // Only for calculation
                double totalAntalAktier = 0.0;
                double totalAnskaffningspris = 0.0;
                double utnyttjatAnskvarde = 0.0;
                double totUtnyttjatAnskvarde = 0.0;
                double avgAnskaffningsvarde = 0.0;
                string currentName = "";
                string purchaseDate = "";

                double fordelningsTal = 100;
                // TryParse sets the value to 0 on failure. Any result that is not above zero falls
                // back to a factor of 1, so "50" gives 0.5 and an empty or negative share gives 1.
                double.TryParse(WinSkattMain.Instance.GetProcFordelning(Depa), out fordelningsTal);
                fordelningsTal = fordelningsTal / 100 > 0 ? fordelningsTal/100 : 1;

                // The all-depots view always uses full quantities and prices.
                if (Depa == "Visa alla depåer")
                    fordelningsTal = 1;

                string previousName = "";

                foreach (DataRow row in sortedRows)
				{
                    // A new Namn (column 2) starts a new running calculation, so totals never
                    // carry over from one security to the next.
                    if (previousName != row[2].ToString())
                    {
                        previousName = row[2].ToString();
                        totalAntalAktier = 0.0;
                        totalAnskaffningspris = 0.0;
                        utnyttjatAnskvarde = 0.0;
                        totUtnyttjatAnskvarde = 0.0;
                        avgAnskaffningsvarde = 0.0;
                    }

                    // Create a new row and feed data into it for the specification
                    DataRow rw = SpecificationtDataTable.NewRow(); // Hämta nya tabell-raden

                    // Quantity and price are scaled by the depot share; with a factor of 0.5, 10
                    // shares bought for 1000 count as 5 shares for 500. A quantity that fails to
                    // parse throws and ends in the catch below.
                    double antal = double.Parse(row[6].ToString());
                    antal = antal * fordelningsTal;

                    double ursprungligtAnskaffningspris = 0.0;
                    double courtage = 0.0;

                    // Need to convert values correctly
                    double.TryParse(row[12].ToString(), out ursprungligtAnskaffningspris);
                    // Price and courtage that are empty or fail to parse stay 0.
                    double.TryParse(row[13].ToString(), out courtage);

                    ursprungligtAnskaffningspris = ursprungligtAnskaffningspris * fordelningsTal;

                        // Column 3 goes to the Datum column of the specification.
                        currentName = row[3].ToString();

                    // Split is handled like a purchase: its quantity is added at its price,
                    // usually 0, so the average falls. For example, 20 shares held at 110 plus a
                    // split of 10 gives 30 shares at 73.33.
                    if (row[4].ToString().Contains("Köp") || row[4].ToString().Contains("Split"))
                    {
                        // After a full sell-off, the next purchase starts the average from
                        // scratch.
                        if (totalAntalAktier == 0.0)
                        {
                            utnyttjatAnskvarde = 0.0;
                            avgAnskaffningsvarde = 0.0;
                            totalAnskaffningspris = 0.0;
                        }

                        // Example: buy 10 for 1000 gives 10 shares, an average of 100 and a
                        // remaining value of 1000. Buying 10 more for 1200 gives 20 shares, an
                        // average of round(2200/20) = 110 and a remaining value of 2200.
                        totalAntalAktier = totalAntalAktier + antal;
                        totalAnskaffningspris = totalAnskaffningspris + ursprungligtAnskaffningspris;

                        if (totalAntalAktier != 0.0)
                        {
                            avgAnskaffningsvarde = Math.Round((utnyttjatAnskvarde + ursprungligtAnskaffningspris) / totalAntalAktier, 2);
                            utnyttjatAnskvarde = utnyttjatAnskvarde + ursprungligtAnskaffningspris;
                        }
                        totUtnyttjatAnskvarde = 0.0;
                    }
                    else if (row[4].ToString().Contains("Sälj"))
                    {
                        // Sales may be stored with a negative quantity, so the absolute value is
                        // subtracted from the holding.
                        antal = Math.Abs(antal);

                        if ((totalAntalAktier - Math.Abs(antal)) < 0.0)
                        {
                            // When the sale exceeds the holding, the used value comes from the
                            // purchases that follow this sale in sorted order. The average and
                            // remaining value are then reset to 0.
                            GetAveragePurchasePrice(ref avgAnskaffningsvarde, ref totUtnyttjatAnskvarde, row as DataRow, sortedRows, ref purchaseDate);
                            avgAnskaffningsvarde = 0.0;
                            utnyttjatAnskvarde = 0.0;
                        }
                        else
                        {
                            //calculate outnyttjat värde
                            totUtnyttjatAnskvarde = antal * avgAnskaffningsvarde;
                            // Continuing the example: selling 5 at an average of 110 uses 550,
                            // which leaves a remaining value of 1650 and a holding of 15.
                            utnyttjatAnskvarde = utnyttjatAnskvarde - totUtnyttjatAnskvarde;
                        }

                        totalAntalAktier = totalAntalAktier - antal;

                        // A holding of exactly zero clears the remaining value, so the next row
                        // shows it empty.
                        if (totalAntalAktier == 0)
                        {
                            utnyttjatAnskvarde = 0.0;
                        }
                    }

                    rw[0] = currentName;
                    rw[1] = row[4];
                    rw[2] = FormatString.SetNoOfDecimals(antal.ToString(), 2);
                    rw[3] = FormatString.SetNoOfDecimals(totalAntalAktier.ToString(), 2);
                    // Zero values are shown as empty cells rather than 0.00. Columns 8 to 10 carry
                    // the GUID, Namn and the transaction's column 8 so that the grid can be mapped
                    // back.
                    rw[4] = ursprungligtAnskaffningspris != 0.0 ? FormatString.SetNoOfDecimals(ursprungligtAnskaffningspris.ToString(), 2) : "";
                    rw[5] = totUtnyttjatAnskvarde != 0.0 ? FormatString.SetNoOfDecimals(totUtnyttjatAnskvarde.ToString(), 2) : "";
                    rw[6] = utnyttjatAnskvarde != 0.0 ? FormatString.SetNoOfDecimals(utnyttjatAnskvarde.ToString(), 2) : "";
                    rw[7] = avgAnskaffningsvarde != 0.0 ? FormatString.SetNoOfDecimals(Math.Round(avgAnskaffningsvarde, 2).ToString(), 2) : "";
                    rw[8] = row[0];
                    rw[9] = row[2];
                    rw[10] = row[8];

                    SpecificationtDataTable.Rows.Add(rw);
				}

                return SpecificationtDataTable;
            }
            catch (Exception)
            {
                // Any failure, such as a quantity that cannot be parsed, shows a message and
                // returns null, which leaves the grid with no data.
                QuickMessage.Show("Fel vid utskrift av Transaktioner.");
                return null;
            }
        }

        public static void GetAveragePurchasePrice(ref double genomsnittligtAnskPris, ref double utnyttjatAnskVarde, DataRow currentRow, DataRow[] sortedRows, ref string purchaseDate)
        {
            // Matches on column 0 (GUID), so it finds the sale row itself in sortedRows and starts
            // counting only from the rows that follow it.
            string currentISIN = currentRow[0].ToString();

            bool match = false;

            double totalAntalAktier = 0.0;
            double totalAnskaffningspris = 0.0;

            foreach (DataRow row in sortedRows)
            {
                if (currentISIN == row[0].ToString() && !match)
                {
                    match = true;
                    // Clear all collectors
                    totalAntalAktier = 0.0;
                    totalAnskaffningspris = 0.0;
                    genomsnittligtAnskPris = 0.0;
                }
                else if (match)
                {
                    double antal = double.Parse(row[6].ToString());
                    double ursprungligtAnskaffningspris = 0.0;
                    string utnyttjatAnskaffningsVarde = "";

                    // Only a Köp row with a non-empty column 12 adds a price; the others count at
                    // price 0.
                    if (row[4].ToString() == "Köp" && row[12].ToString() != "")
                    {
                        ursprungligtAnskaffningspris = double.Parse(row[12].ToString());
                    }

                    utnyttjatAnskaffningsVarde = FormatString.SetNoOfDecimals(ursprungligtAnskaffningspris.ToString (), 2);

                    // The date is taken before the break, so it reflects the first non-purchase
                    // row too when no purchase follows.
                    purchaseDate = row[3].ToString();//if there is no "köp" this date still needs to be set

                        if (!row[4].ToString().Contains("Köp"))//should break when we hit something other than köp
                            break;

                    // Running average over the purchases after the sale; the used value is the
                    // latest row's quantity times that average. Example: Köp 10 for 1000 gives 100
                    // and 1000, then Köp 10 for 1200 gives 110 and 10 × 110 = 1100.
                    totalAntalAktier = totalAntalAktier + antal;
                    totalAnskaffningspris = totalAnskaffningspris + ursprungligtAnskaffningspris;

                    // Calculate avarage
                    genomsnittligtAnskPris = totalAnskaffningspris / totalAntalAktier;

                    // Calculate utnyttjatAnskaffningsVarde with new avarage purchase price
                    utnyttjatAnskVarde = antal * genomsnittligtAnskPris;

                    utnyttjatAnskaffningsVarde = FormatString.SetNoOfDecimals(utnyttjatAnskaffningsVarde, 2);
                }
            }
        }

        /// <summary>
        /// Event triggered when UIElement is Intitialized
        /// - Initializes events, GotFocus, LostFocus
        /// </summary>
        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Without an active form there is nowhere to register text box events, so nothing is
            // attached.
            if (WinSkattMain.Instance.ActiveForm == null)
            {
                return;
            }
            // Exact type checks, so subclasses of TextBox, TextBlock or ComboBox get no handlers.
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox textBox = sender as TextBox;
                WinSkattMain.Instance.ActiveForm.SetupDataGridTextboxEvents(textBox);

                // Removing before adding keeps a handler from being attached twice if the element
                // is initialized again.
                textBox.GotFocus -= DataGridTextBox_GotFocus;
                textBox.GotFocus += DataGridTextBox_GotFocus;
                textBox.LostFocus -= DataGridTextBox_LostFocus;
                textBox.LostFocus += DataGridTextBox_LostFocus;
            }
            if (sender.GetType() == typeof(TextBlock))
            {
                TextBlock textBlock = sender as TextBlock;

                textBlock.GotFocus -= DataGridTextBox_GotFocus;
                textBlock.GotFocus += DataGridTextBox_GotFocus;
            }
            if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = sender as ComboBox;

                comboBox.GotFocus -= DataGridTextBox_GotFocus;
                comboBox.GotFocus += DataGridTextBox_GotFocus;
            }

        }

        /// <summary>
        /// Event triggered when UIElement is Unloaded
        /// - Events are removed
        /// </summary>
        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
            // Mirrors DataGridElement_Initialized and detaches the same handlers when a cell
            // element leaves the tree.
            if (WinSkattMain.Instance.ActiveForm == null)
            {
                return;
            }
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox textBox = sender as TextBox;
                WinSkattMain.Instance.ActiveForm.ClearDataGridTextboxEvents(textBox);

                textBox.GotFocus -= DataGridTextBox_GotFocus;
                textBox.LostFocus -= DataGridTextBox_LostFocus;
            }
            if (sender.GetType() == typeof(TextBlock))
            {
                TextBlock textBlock = sender as TextBlock;

                textBlock.GotFocus -= DataGridTextBox_GotFocus;
            }
            if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = sender as ComboBox;

                comboBox.GotFocus -= DataGridTextBox_GotFocus;
            }
        }

        /// <summary>
        /// Validation for textboxes used in kontrolluppgiftsInfo
        /// </summary>
        void DataGridTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing a cell selects its row, so the LostFocus, delete and change handlers act on
            // that row.
            if (sender.GetType() == typeof(TextBox))
            {
                SpecifikationList.SelectedItem = ((TextBox)sender).DataContext;
            }
            if (sender.GetType() == typeof(TextBlock))
            {
                SpecifikationList.SelectedItem = ((TextBlock)sender).DataContext;
            }
            if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = sender as ComboBox;
                // The combo's SelectionChanged handler is attached only when it gets focus, so a
                // selection made before it has focus is not handled as a type toggle.
                comboBox.SelectionChanged += HandelseComboBox_SelectionChanged;
            }
        }

        /// <summary>
        /// Validation for textboxes used in kontrolluppgiftsInfo
        /// </summary>
        void DataGridTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only text boxes get this handler, so the cast holds.
            SpecifikationList.SelectedItem = ((TextBox)sender).DataContext;
            if (SpecifikationList.SelectedItem == null)
            {
                return;
            }

            //make sure we are allowed to use the typed value, he can only sell as much as held at the time of the sale. No stock lending (at this stage)
            DataRowView rw = SpecifikationList.SelectedItem as DataRowView;
            // Skips rows that are not DataRowViews and so have no GUID to look up.
            if (rw == null)
            {
                return;
            }

            string filter = "GUID LIKE '" + rw[8].ToString() + "'";
            DataRow[] rows = TransaktionerTable.Select(filter, "");
            if (rows.Length == 1)
            {
                var row = rows[0];

                // Copies the GUID, date and type from the grid back to the transaction before the
                // quantity is checked.
                row[0] = rw[8];
                row[3] = rw[0];
                row[4] = rw[1];

                double courtage = 0.0;

                // Need to convert values correctly
                double.TryParse(row[7].ToString(), out courtage);

                // The sign is read before the absolute value is taken, because a negative split
                // quantity is checked against the holding just like a sale.
                bool minusNumber = double.Parse(rw[2].ToString()) < 0.0 ? true : false;//down arrow clicked
                double newAmountOfShares = Math.Abs(double.Parse(rw[2].ToString()));

                // Holding for this security and depot, looked up by the transaction's GUID and
                // checked against the new quantity.
                double noOfShares = WinSkattMain.Instance.GetNoOfShares(Beteckning, Depa, row[0].ToString(), "");

                // && binds tighter than ||: the check rejects a sale larger than the holding, or a
                // negative split larger than it. The grid quantity is then reset to the stored
                // value and nothing is saved.
                if (noOfShares < newAmountOfShares && rw[1].ToString().Contains("Sälj") || noOfShares < newAmountOfShares && 
                    rw[1].ToString().Contains("Split") && minusNumber != false)
                {
                    QuickMessage.Show("För högt antal angivet.\n Ditt nuvarande innehav vid detta tillfälle är " + noOfShares + " st.\n" +
                        "Aktielån/blankning så är detta inte tillåtet i denna versionen.", Specifikation.Beteckning);
                    rw[2] = row[6];
                    return;
                }

                // For a purchase, the per-share price in column 5 becomes (total price − courtage)
                // / quantity; a total of 1050 with courtage 50 for 10 shares gives 100.00.
                if (rw[1].ToString().Contains("Köp"))
                {
                    //purchase transaction must be recalculated
                    row[5] = FormatString.SetNoOfDecimals(((double.Parse(rw[4].ToString()) - courtage) / (double.Parse(rw[2].ToString()) )).ToString(), 2);
                }

                // The grid values are stored as entered; the rebuild then applies the depot share
                // to them again when displaying.
                row[6] = rw[2];//new amount
                row[12] = rw[4];//new purchase price

                TransaktionerTable.AcceptChanges();

                InitSpecifikationList(Specifikation.Beteckning);
            }
        }

        /// <summary>
        /// delete row
        /// </summary>
        public void DeleteRow(object sender, RoutedEventArgs e)
        {
            // Nothing is removed unless the user answers Yes.
            QuickMessage.ReturnValue result = QuickMessage.Show("Vill du ta bort angiven transaktion?", "Ta bort", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "");

            if (result == QuickMessage.ReturnValue.Yes)
            {
                // CurrentItem, not SelectedItem, decides which transaction is removed; it is
                // matched by the GUID in column 8.
                DataRowView rw = SpecifikationList.CurrentItem as DataRowView;

                string filter = "GUID LIKE '" + rw[8].ToString() + "'";
                DataRow[] rows = TransaktionerTable.Select(filter, "");

                if (rows.Length == 1)
                {
                    var row = rows[0];

                    TransaktionerTable.Rows.Remove(row);

                    TransaktionerTable.AcceptChanges();

                    InitSpecifikationList(Beteckning);

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Change details
        /// </summary>
        public void ChangeDetails(object sender, RoutedEventArgs e)
        {
            // Holds the security name read back from the row; it is used to rebuild the list only
            // if the edit dialog was not cancelled.
            string Namn = "";
            DataRowView rw = SpecifikationList.CurrentItem as DataRowView;
            string id = rw[8].ToString();

            string filter = "GUID LIKE '" + id + "'";
            DataRow[] rows = TransaktionerTable.Select(filter, "");

            if (rows.Length == 1)
            {
                var row = rows[0];
                // Passes every field of the transaction to the edit dialog through its static
                // properties before Open.
                AktierKopSaljDlg.GUID = row[0].ToString();
                AktierKopSaljDlg.Isin = row[1].ToString();
                AktierKopSaljDlg.Namn = row[2].ToString();
                AktierKopSaljDlg.Datum = row[3].ToString();
                AktierKopSaljDlg.TransaktionsTyp = row[4].ToString();
                AktierKopSaljDlg.PrisSt = FormatString.SetNoOfDecimals(row[5].ToString(), 2);
                AktierKopSaljDlg.Courtage = row[7].ToString() != "" ? FormatString.SetNoOfDecimals(row[7].ToString(), 2) : "";
                AktierKopSaljDlg.Typ = row[8].ToString();
                AktierKopSaljDlg.Depa = row[9].ToString();
                AktierKopSaljDlg.Tidpunkt = row[10].ToString();
                AktierKopSaljDlg.Kommentar = FileSerializer.Constants.FixNewlineSigns(row[11].ToString());

                // A minus sign is stripped from every type but Split, so a sale is shown as a
                // positive quantity and a split keeps its sign.
                if (AktierKopSaljDlg.TransaktionsTyp != "Split")
                {
                    AktierKopSaljDlg.Antal = FormatString.SetNoOfDecimals(row[6].ToString().Replace("-", ""), 4);
                }
                else
                {
                    AktierKopSaljDlg.Antal = FormatString.SetNoOfDecimals(row[6].ToString(), 4);
                }

                Namn = AktierKopSaljDlg.Namn;

                double pris = 0.0;
                double.TryParse(AktierKopSaljDlg.PrisSt, out pris);

                double antal = 0.0;
                double.TryParse(AktierKopSaljDlg.Antal, out antal);

                double courtage = 0.0;
                double.TryParse(AktierKopSaljDlg.Courtage, out courtage);

                double summa = 0.0;
                double.TryParse(AktierKopSaljDlg.Summa, out summa);

                // The total is computed here for the dialog: for Köp it is price × quantity +
                // courtage (100 × 10 + 50 = 1050), otherwise price × quantity − courtage (950).
                if (AktierKopSaljDlg.TransaktionsTyp == "Köp")
                {
                    double summaKop = pris * antal + courtage;
                    AktierKopSaljDlg.Summa = FormatString.SetNoOfDecimals(summaKop.ToString(), 2);
                }
                else
                {
                    AktierKopSaljDlg.Summa = FormatString.SetNoOfDecimals(((pris * antal) - courtage).ToString(), 2);
                }

                // Open blocks until the edit dialog closes, after which its Cancel decides whether
                // the grid is rebuilt.
                AktierKopSaljDlg.DisableButtons = true;
                AktierKopSaljDlg.Open();

                if (!AktierKopSaljDlg.Cancel)
                {
                    InitSpecifikationList(Namn);
                }

                SpecifikationList.UnselectAllCells();
                SpecifikationList.UpdateLayout();
            }
            // Runs whether or not a matching row was found.
            if (WinSkattMain.Instance.IsK4DialogOpen)
            {
                //reload window k4DlgTable so new depa is listed correctly
                WinSkattMain.Instance.ActiveK4Dialog.Reload();
            }

        }

        /// <summary>
        /// Print context menu
        /// </summary>
        public void Print(object sender, RoutedEventArgs e)
        {
            MenuItem contextMenuItem = sender as MenuItem;
            DataRowView rw2 = SpecifikationList.CurrentItem as DataRowView;
            List<string> printDialogUserData = new List<string>();
            // The report reads Beteckning first; a GUID in the second slot appears only when the
            // menu header contains "markerad".
            printDialogUserData.Add(Beteckning);

            // here we add the GUID to the printdialog data, so the specific test set
            // points to the right instance
            if (contextMenuItem.Header.ToString().Contains("markerad"))
            {
                printDialogUserData.Add(rw2[8].ToString());
            }

            PreviewDialog.printDialogUserData = printDialogUserData;

            // Uses the landscape specification report layout, while PrintAll uses "Specifikation".
            PreviewDialog.Show("SpecifikationLiggande");

            e.Handled = true;
        }

        /// <summary>
        /// Context menu open
        /// </summary>
        public void DataGridContextMenuOpen(object sender, RoutedEventArgs e)
        {
            ContextMenu cm = sender as ContextMenu;

            // Relies on the last item of the menu being the MenuItem for delete and change; it is
            // hidden when the grid is empty or has no current item.
            if ((SpecifikationList.Items.Count < 1) || SpecifikationList.CurrentItem == null)
            {
                //Remove Menu item "Ta bort, ändra etc..."
                ((MenuItem)cm.Items[cm.Items.Count - 1]).Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ((MenuItem)cm.Items[cm.Items.Count - 1]).Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            string val = textBox.Text;

            // Radio choices pick the column to filter, with Datum as the default; typing "Sä" with
            // Handelse checked gives Handelse LIKE'%Sä%'.
            string colname = "Datum";
            if (Handelse.IsChecked == true)
            {
                colname = "Handelse";
            }
            else if (AntalAktier.IsChecked == true)
            {
                colname = "Antalaktier";
            }

            if (val.Length > 0)
            {
                // The filter applies to the DefaultView of the table bound now, so it is lost when
                // InitSpecifikationList binds a new table.
                string exp = colname + " LIKE'%" + EscapeLikeValue(val) + "%'";
                (SpecifikationList.DataContext as DataTable).DefaultView.RowFilter = exp;
            }
            else
            {
                (SpecifikationList.DataContext as DataTable).DefaultView.RowFilter = "";
            }
        }

        /// <summary>
        /// Event triggered when textbox keydown
        /// - Return, handled focusing on next formElement
        /// - Up, handle focusing on previous formElement
        /// - Down, handle focusing on next formElement
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Down move focus forward and Up moves it back; the arrows use the limited
            // variant.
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

        private void PrintAll(object sender, RoutedEventArgs e)
        {
            // Only the security name is passed, so the report covers all of its transactions.
            PreviewDialog.printDialogUserData = new List<string> { Beteckning };

            PreviewDialog.Show("Specifikation");
        }

        /// <summary>
        /// Event triggered when Ok button is clicked
        /// - Cancel = false
        /// - Close form
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Cancel is static, so Open's caller reads the last value set here or in Avbryt.
            Cancel = false;
            Close();
        }

        /// <summary>
        /// Event triggered when Cancel button is clicked
        /// - Cancel = true
        /// - Close form
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Marks the dialog as cancelled before closing; no transaction changes are undone,
            // since every edit was already accepted into TransaktionerTable.
            Cancel = true;
            Close();
        }
    }
}
