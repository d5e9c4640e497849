/*
 * Shows a municipal tax table, read from a text file into a shared static DataTable, as a
 * filterable list, and passes the chosen row's six columns back through static fields. Open sets
 * Cancel to true, builds the window, and Initialize loads the table and applies any starting
 * filter before ShowDialog. Ok copies the selected row into the static fields and clears Cancel.
 * SearchDataTable loads the same table without showing any window, copies the first match into the
 * same static fields and reports whether one was found. Because both paths write these fields,
 * callers must read them before the next call. All filters are DataView LIKE expressions, with
 * user text passed through EscapeFilterValue.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using static WinSkattDialogs.GeneralDialogFunctions;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for KommunSkatt.xaml
    /// </summary>
    public partial class KommunSkatt : Window
    {
        /// <summary>
        /// Set by any scroll of the list and cleared by any selection change, so it is true only
        /// when the list has scrolled since the last selection; Ok reads it.
        /// </summary>
        private bool IsScrolling = false;

        /// <summary>
        /// Shared result flag: Open sets it to true, and only Ok sets it to false, so closing the
        /// window any other way reads as cancelled.
        /// </summary>
        static public bool Cancel = false;
        /// <summary>
        /// The result fields hold the text of columns 0 to 5 of one table row. Ok or
        /// SearchDataTable overwrites them, and Open does not clear them.
        /// </summary>
        public static string Kommun = "";
        public static string Forsamling = "";
        public static string KyrkoAvgift = "";
        public static string Skattesats = "";
        public static string Begravningsavgift = "";
        public static string LKFkod = "";

        /// <summary>
        ///     DataTable
        /// </summary>
        private static DataTable KommunDataTable = null;

        #region "Constructors"

        /// <summary>
        ///     Empty Constructor
        /// </summary>
        public KommunSkatt()
        {
            InitializeComponent();
            // Paired with Deinitialize in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        ///     This constructor add no functionality to the dialog. Is used by the static function SearchDataTable, which searches the
        ///     DataBase but does not Open the dialog.
        /// </summary>
        public KommunSkatt(bool init)
        {
            // With init false no XAML controls are created and zoom is not set up, so this
            // instance is only fit for SetupDataTable, which uses no controls.
            if (init)
            {
                InitializeComponent();
            }
        }
        
        private void WindowLoaded(Object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }


        /// <summary>
        /// Owns the dialog by the main window's most recently owned window when one exists, so it
        /// stacks above an already open dialog instead of behind it.
        /// </summary>
        private void WindowInitialized(Object sender, EventArgs e)
        {
            //Retrive number of opened windows
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count > 0)
            {
                //Set the owner Window
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
            else
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
        }

        private void WindowClosed(Object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        #endregion
        #region "Public functions"
        /// <summary>
        ///     Open and manage the dialog
        /// </summary>
        static public void Open(bool isNextYear, string filter = "")
        {
            // Set before showing so that any close other than Ok leaves the caller with Cancel
            // true.
            Cancel = true;
            KommunSkatt d = new KommunSkatt();            
            d.Initialize(isNextYear, filter);
            d.ShowDialog();
            d = null;
        }

        /// <summary>
        ///     Static public function which searches the Database
        /// </summary>
        static public bool SearchDataTable(string kommun, string forsamling, string LKF, bool searchOnLKF, bool searchOnKommun = false, bool searchOnForsamling = false, bool nextYear = false)
        {
            // A control-less instance, needed only because SetupDataTable is an instance method.
            KommunSkatt d = new KommunSkatt(false);

            // Rebuilds the static table from the file on every call.
            d.SetupDataTable(nextYear);
            
            string filterString = "";

            // Order of precedence: searchOnLKF wins outright. Otherwise searchOnForsamling
            // overrides searchOnKommun because it is assigned last. With neither flag set, both
            // names must match.
            if (searchOnLKF)
            {
                // No % is added, so the pattern must equal the whole value; escaped wildcards in
                // the input match only literally.
                filterString = "LKFkod LIKE '" + EscapeFilterValue(LKF) + "'";
            }
            else
            {
                if (!searchOnKommun && !searchOnForsamling)
                {
                    filterString = "Kommun LIKE '" + EscapeFilterValue(kommun) + "' AND Församling LIKE '" + EscapeFilterValue(forsamling) + "'";
                }
                if (searchOnKommun)
                {
                    filterString = "Kommun LIKE '" + EscapeFilterValue(kommun) + "'";
                }
                if (searchOnForsamling)
                {
                    filterString = "Församling LIKE '" + EscapeFilterValue(forsamling) + "'";
                }
            }

            // The filter is always non-empty here, because one of the branches above always
            // assigns it.
            DataRow[] dr = KommunDataTable.Select(filterString);           

            // Cleared first so that a miss leaves every result field empty, not holding the
            // previous result.
            Kommun = "";
            Forsamling = "";
            Skattesats = "";
            KyrkoAvgift = "";
            Begravningsavgift = "";
            LKFkod = "";
            // Returns on the first row, so with several matches only the earliest in file order is
            // used.
            foreach (var DataRow in dr)
            {
                Kommun = DataRow[0].ToString();
                Forsamling = DataRow[1].ToString();
                Skattesats = DataRow[2].ToString();
                KyrkoAvgift = DataRow[3].ToString();
                Begravningsavgift = DataRow[4].ToString();
                LKFkod = DataRow[5].ToString();
                d = null;
                return true;
            }
            d = null;
            return false;
        }


        #endregion
        #region "Private functions"
        private void Initialize(bool isNextYear, string filter = "")
        {
            if (isNextYear)
            {
                // The title is only replaced for next year; otherwise the title from the XAML
                // stays.
                this.Title = "Kommunalskattetabell inkomstår 2013";
            }

            SetupDataTable(isNextYear);
            
            KommunList.SelectionMode = SelectionMode.Single;
            // The list binds to the table, so filters set on the table's DefaultView change what
            // the list shows.
            KommunList.DataContext = KommunDataTable;
            KommunList.UpdateLayout();

            //Filter the DataTable based in the Textstring in Sok_TextBox
            if (filter.Length != 0)
            {
                // The starting filter keeps rows whose Kommun or Församling contains the text
                // anywhere.
                Sok_TextBox.Text = filter;
                ((DataTable)KommunList.DataContext).DefaultView.RowFilter = "Kommun LIKE'%" + EscapeFilterValue(filter) + "%'" + "OR Församling LIKE '%" + EscapeFilterValue(filter) + "%'";
            }

            Sok_TextBox.Focus();
        }

        /// <summary>
        /// Bracketing *, % and [ ] makes the LIKE evaluator treat them as literal characters, and
        /// doubling ' keeps the value inside its quoted literal. Example: "O'B*" becomes "O''B[*]".
        /// Null or empty input gives "".
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses each line of the year's file into six text columns. Names can span several
        /// space-separated words, so the parser must find where the name ends and the numbers
        /// begin.
        /// </summary>
        private void SetupDataTable(bool isNextYear)
        {
            string[] delim = new string[] { " " };
            bool readMore = true;
            double value;

            string filepath = WinSkattMain.Instance.ApplicationPath;
            if (isNextYear)
            {
                // isNextYear only decides which of the two files is read.
                filepath += @"\Resources\Textfiles\Komm1302.txt";
            }
            else
            {
                filepath += @"\Resources\Textfiles\Komm1301.txt";
            }


            KommunDataTable = new DataTable("Kommunskatter");
            string[] strColumns = { "Kommun", "Församling", "Skattesats", "Kyrkoavgift", "Begravningsavgift", "LKFkod" };
            // Every column is a string, so tax rates are kept as the formatted text built below,
            // not as numbers.
            var colTypes = new object[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };           
            for (int i = 0; i < colTypes.Length; i++)
            {
                KommunDataTable.Columns.Add(strColumns[i], (Type)colTypes[i]);
            }
            KommunDataTable.AcceptChanges();

            
            // Six parallel lists that get one entry per parsed line at the same index. These
            // locals hide the static result fields of the same names.
            List<string> Kommun = new List<string>();
            List<string> Forsamling = new List<string>();
            List<string> Skatt = new List<string>();
            List<string> Kyrko = new List<string>();
            List<string> Begrav = new List<string>();
            List<string> LKFkod = new List<string>();

            try
            {
                string line = null;
                // The true argument lets the reader detect the encoding from a byte order mark.
                TextReader tr = new StreamReader(filepath, true);
                while (readMore)
                {

                    line = tr.ReadLine();
                    if (line == null)
                    {
                        readMore = false;
                    }
                    else
                    {
                        // Empty entries are removed, so a run of spaces counts as one separator.
                        string[] strsplit = line.Split(delim, StringSplitOptions.RemoveEmptyEntries);

                        // More than six tokens means at least one name has more than one word; six
                        // or fewer are read as six one-word fields.
                        if (strsplit.Count() > 6)
                        {
                            // These first tokens start a two-word municipality name. When the
                            // third token starts a two-word parish name as well, every later field
                            // moves right by one, so such lines need eight tokens.
                            if (strsplit[0] == "UPPLANDS" || strsplit[0] == "ÖSTRA" || strsplit[0] == "LILLA" || strsplit[0] == "Genomsnitt")
                            {
                                if (strsplit[2] == "ÖSTRA" || strsplit[2] == "Genomsnitt")
                                {
                                    Kommun.Add(strsplit[0] + " " + strsplit[1]);
                                    Forsamling.Add(strsplit[2] + " " + strsplit[3]);
                                    Skatt.Add(strsplit[4]);
                                    Kyrko.Add(strsplit[5]);
                                    Begrav.Add(strsplit[6]);
                                    LKFkod.Add(strsplit[7]);
                                }
                                else
                                {
                                    Kommun.Add(strsplit[0] + " " + strsplit[1]);
                                    Forsamling.Add(strsplit[2]);
                                    Skatt.Add(strsplit[3]);
                                    Kyrko.Add(strsplit[4]);
                                    Begrav.Add(strsplit[5]);
                                    LKFkod.Add(strsplit[6]);
                                }
                            }
                            else
                            {
                                // General case: the first token is the municipality, and every
                                // token up to the first one that parses as a number after '.' is
                                // replaced by ',' is joined into the parish name. Example: "X A B
                                // 32.1 1.2 0.3 0180" stops at i = 3, giving parish "A B".
                                string forsamlingText = "";
                                Kommun.Add(strsplit[0]);

                                int i = 1;
                                for (; i < strsplit.Count(); ++i)
                                {
                                    if (double.TryParse(strsplit[i].Replace('.', ','), out value))
                                    {
                                        break;
                                    }
                                    forsamlingText += strsplit[i] + " ";
                                }

                                Forsamling.Add(forsamlingText.Trim());
                                // Takes the four tokens after the name in order, so the line needs
                                // at least four tokens from the first numeric one on.
                                Skatt.Add(strsplit[i++]);
                                Kyrko.Add(strsplit[i++]);
                                Begrav.Add(strsplit[i++]);
                                LKFkod.Add(strsplit[i++]);
                            }
                        }
                        else
                        {
                            // Indexes up to 5, so each line, blank lines included, must hold at
                            // least six tokens.
                            Kommun.Add(strsplit[0]);
                            Forsamling.Add(strsplit[1]);
                            Skatt.Add(strsplit[2]);
                            Kyrko.Add(strsplit[3]);
                            Begrav.Add(strsplit[4]);
                            LKFkod.Add(strsplit[5]);
                        }
                    }
                }
                // Reached only when reading finishes without an exception.
                tr.Close();
                tr = null;
            }
            catch (IOException io)
            {
                // Only IOException is caught. Rows for lines already parsed are still added below,
                // so a failed read can leave a partial table.
                QuickMessage.Show(io.ToString());
            }
            string Skattesats;
            string KyrkoAvgift;
            string Begravningsavgift;
            // Decimal points become commas, and a value with exactly one decimal is passed to
            // SetNoOfDecimals with 2. Example: "32.1" becomes "32,1" and is then widened to two
            // decimals. Values with other decimal counts only get the comma.
            for (int i = 0; i < Kommun.Count; ++i)
            {
                if (FormatString.NoOfDecimals(Skatt[i].Replace('.', ',')) == 1)
                {
                    Skattesats = FormatString.SetNoOfDecimals(Skatt[i].Replace('.', ','), 2);
                }
                else
                {
                    Skattesats = Skatt[i].Replace('.', ',');
                }
                if (FormatString.NoOfDecimals(Kyrko[i].Replace('.', ',')) == 1)
                {
                    KyrkoAvgift = FormatString.SetNoOfDecimals(Kyrko[i].Replace('.', ','), 2);
                }
                else
                {
                    KyrkoAvgift = Kyrko[i].Replace('.', ',');
                }
                if (FormatString.NoOfDecimals(Begrav[i].Replace('.', ',')) == 1)
                {
                    Begravningsavgift = FormatString.SetNoOfDecimals(Begrav[i].Replace('.', ','), 2);
                }
                else
                {
                    Begravningsavgift = Begrav[i].Replace('.', ',');
                }

                DataRow DR = KommunDataTable.NewRow();
                DR[0] = Kommun[i];
                DR[1] = Forsamling[i];
                DR[2] = Skattesats;
                DR[3] = KyrkoAvgift;
                DR[4] = Begravningsavgift;
                // The code gets the same '.' to ',' swap but no decimal padding.
                DR[5] = LKFkod[i].Replace('.',',');
                KommunDataTable.Rows.Add(DR);
            }
            // The lists are only local buffers and are emptied once every row has been copied into
            // the table.
            Kommun.Clear();
            Forsamling.Clear();
            Skatt.Clear();
            Kyrko.Clear();
            Begrav.Clear();
            LKFkod.Clear();
        }

        /// <summary>
        /// Live search. Any text filters Kommun or Församling by substring. When the text converts
        /// to a non-zero number, LKFkod is also matched against that number's default double text,
        /// so "0180" is searched as 180. Text that converts to 0 searches names only, and empty
        /// text clears the filter.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            string textString = textBox.Text;
            double textInDouble = FormatString.StringToDouble(textString);

            if (textString.Length != 0)
            {
                string FilterString;
                string escapedText = EscapeFilterValue(textString);
                if (textInDouble != 0)
                {
                    FilterString = "Kommun LIKE'%" + escapedText + "%'" + "OR Församling LIKE '%" + escapedText + "%'" + "OR LKFkod LIKE '%" + textInDouble + "%'";
                }
                else
                {
                    FilterString = "Kommun LIKE'%" + escapedText + "%'" + "OR Församling LIKE '%" + escapedText + "%'";
                }
                ((DataTable)KommunList.DataContext).DefaultView.RowFilter = FilterString;
                return;
            }
            ((DataTable)KommunList.DataContext).DefaultView.RowFilter = "";
        }
        /// <summary>
        /// Return moves focus forward, and Up and Down move within limited navigation. Marking the
        /// keys handled stops the focused control from also processing them.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Opens the separate search dialog and builds a substring filter from the terms it
        /// returns, using AntalTermer as the number of filled terms.
        /// </summary>
        private void Sok(object sender, RoutedEventArgs e)
        {
            SokKommunSkatt.Open();
            if (!SokKommunSkatt.Cancel)
            {
                string TempKommun = EscapeFilterValue(SokKommunSkatt.Kommun);
                string TempForsamling = EscapeFilterValue(SokKommunSkatt.Forsamling);
                string TempLKFkod = EscapeFilterValue(SokKommunSkatt.LKFkod);
                string FilterString = "";

                switch (SokKommunSkatt.AntalTermer)
                {
                    // Clearing here is repeated by the assignment after the switch, because
                    // FilterString is still empty.
                    case 0:
                        ((DataTable)KommunList.DataContext).DefaultView.RowFilter = "";
                        break;
                    case 1:
                        
                        // With one term, the last non-empty field in the order Kommun, Församling,
                        // LKF decides the filter. If all three are empty, the filter stays empty
                        // and every row shows.
                        if(TempKommun.Length != 0)
                        {
                            FilterString = "Kommun LIKE '%" + TempKommun + "%'";
                        }
                        if(TempForsamling.Length != 0)
                        {
                            FilterString = "Församling LIKE '%" + TempForsamling + "%'";
                        }
                        if(TempLKFkod.Length != 0)
                        {
                            FilterString = "LKFkod LIKE '%" + TempLKFkod + "%'";
                        }                        
                        break;
                    case 2:
                        // Later pairs overwrite earlier ones, so if all three fields are filled
                        // the Kommun and LKF pair is the one kept.
                        if (TempKommun.Length != 0 && TempForsamling.Length != 0)
                        {
                            FilterString = "Kommun LIKE '%" + TempKommun + "%'" + "AND Församling LIKE '%" + TempForsamling + "%'";
                        }
                        if (TempForsamling.Length != 0 && TempLKFkod.Length != 0)
                        {
                            FilterString = "Församling LIKE '%" + TempForsamling + "%'" + "AND LKFkod LIKE '%" + TempLKFkod + "%'";
                        }
                        if (TempKommun.Length != 0 && TempLKFkod.Length != 0)
                        {
                            FilterString = "Kommun LIKE '%" + TempKommun + "%'" + "AND LKFkod LIKE '%" + TempLKFkod + "%'";
                        }
                        break;
                    case 3:
                        // Any count other than 0 to 3 leaves FilterString empty, which clears the
                        // filter.
                        FilterString = "Kommun LIKE '%" + TempKommun + "%'" + "AND Församling LIKE '%" + TempForsamling + "%' AND LKFkod LIKE '%" + TempLKFkod + "%'";
                        break;
                }
                ((DataTable)KommunList.DataContext).DefaultView.RowFilter = FilterString;
            }
        }

        /// <summary>
        /// Clears both the view filter and the search text, so the two stay in step.
        /// </summary>
        private void ResetFilter(object sender, RoutedEventArgs e)
        {
            ((DataTable)KommunList.DataContext).DefaultView.RowFilter = "";
            Sok_TextBox.Text = "";
        }

        /// <summary>
        /// Returns without closing or changing Cancel when the list has scrolled since the last
        /// selection and the OK button is not under the mouse.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Masken blir blank när det är fokus i skattetabellen
            if (IsScrolling && !Button_Ok.IsMouseOver) 
            {               
                return;
            }

            // Items are DataRowViews because the list is bound to the table's view. With no
            // selection the result fields keep their earlier values, yet Cancel still becomes
            // false.
            DataRowView DRV_Temp = (DataRowView)KommunList.SelectedItem;
            if (DRV_Temp != null)
            {
                Kommun = DRV_Temp.Row[0].ToString();
                Forsamling = DRV_Temp.Row[1].ToString();
                Skattesats = DRV_Temp.Row[2].ToString();
                KyrkoAvgift = DRV_Temp.Row[3].ToString();
                Begravningsavgift = DRV_Temp.Row[4].ToString();
                LKFkod = DRV_Temp.Row[5].ToString();
            }
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Explicitly cancelled: Cancel stays true and the result fields are left unchanged.
            Cancel = true;
            Close();
        }

        private void KommunList_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Paired with the selection handler below to track scrolling since the last pick.
            IsScrolling = true;
        }

        private void KommunList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new selection means Ok should act again.
            IsScrolling = false;
        }

        private void Sok_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Marking Oem2 as handled keeps the character that key produces out of the search box.
            if (e.Key == Key.Oem2)
                e.Handled = true;

        }
        #endregion
    }
}
