/*
 * Builds a portfolio worksheet: for each security in the "Vardepapper" table it replays that
 * security's rows from the "Transaktioner" table to get current holdings and acquisition cost,
 * then derives market value and change and shows the result in a ListView with summary totals.
 * PreProcessForm must run first: it loads both tables, fills the depot combo box and finds the
 * ListView, then triggers the first build through Sort. ProcessControl rebuilds the list whenever
 * the depot or date-range controls change. A double-click or the context menu opens a
 * specification for the selected row. The last sort column and direction, kept in
 * column_LastClicked and column_LastSortDirection, are reused on each rebuild.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Documents;
using WinSkattMainClass;
using CoreMain;
using CoreCommonTypes;
using WinSkattDialogs;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// Worksheet form whose list rows are recomputed from the data tables on every rebuild rather
    /// than stored.
    /// </summary>
    public class P_AKTUELLPORTFOLJ_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Looked up by name on the form canvas in PreProcessForm; the build and the event handlers
        /// all use it, so they must not run before that lookup.
        /// </summary>
        public ListView VardepapperListView;
        /// <summary>
        /// Holds the rows shown by the last build, set through the VardepapperCollection property;
        /// it is null until the first build.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<VardepapperCollectionObject> vardepapperCollection;

        /// <summary>
        /// Both tables are fetched in PreProcessForm; the list build returns without doing anything
        /// while VardepapperTable is null.
        /// </summary>
        private DataTable VardepapperTable;
        private DataTable TransaktionerTable;

        public P_AKTUELLPORTFOLJ_1(System.Int64 pageNo, System.Int64 multNo) : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// The order matters: the tables are needed by the build, and the combo box sets a default
        /// depot before the build reads control 750000003.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            
            VardepapperTable = WinSkattMain.Instance.TableModel.GetTable("Vardepapper");
            TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");

            LoadDepaComboBox();

            VardepapperListView = Canvas.FindName("VardepapperListView") as ListView;

            column_LastSortDirection = ListSortDirection.Descending;
            GridViewColumn clickedColumn = new GridViewColumn();
            clickedColumn.Header = "Beteckning";
            column_LastClicked = clickedColumn;
            // Sort calls InitializeVardepapperListView, so the list is first filled here, before
            // the mouse and context-menu handlers are attached.
            Sort(clickedColumn, column_LastSortDirection);
            VardepapperListView.SelectionMode = SelectionMode.Single;
            VardepapperListView.PreviewMouseDoubleClick += VardepapperListView_MouseDoubleClick;
            VardepapperListView.ContextMenu = new ContextMenu();
            VardepapperListView.ContextMenuOpening += VardepapperListView_ContextMenuOpening;

            SetField(750000001, WinSkattMain.Instance.BasInfo.PersonNo);

            return 0;
        }

        /// <summary>
        /// Rebuilds the context menu on each opening: it is cleared first, and the "Specifikation"
        /// item is added only when the click lands on row content, a row is selected and the mouse
        /// is over a generated row container.
        /// </summary>
        void VardepapperListView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            bool mouseIsOverRow = false;

            VardepapperListView.ContextMenu.Items.Clear();


            // Only clicks on a TextBlock, Border or Rectangle count as clicks on a row; clicks on
            // other elements leave the menu empty.
            if (e.OriginalSource.GetType() != typeof(TextBlock) &&
                e.OriginalSource.GetType() != typeof(Border) &&
                e.OriginalSource.GetType() != typeof(Rectangle))
            {
                return;
            }

            if (VardepapperListView.SelectedItem == null)
            {
                return;
            }

            // Containers exist only after generation, so the check over each row container is
            // skipped while they are being built; in that case mouseIsOverRow stays false and no
            // item is added.
            if (VardepapperListView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                for (int index = 0; index < VardepapperListView.Items.Count; index++)
                {
                    System.Windows.DependencyObject container = VardepapperListView.ItemContainerGenerator.ContainerFromIndex(index);

                    if (container != null && (container as ListViewItem).IsMouseOver)
                    {
                        mouseIsOverRow = true;
                    }
                }
            }
            if (!mouseIsOverRow)
            {
                return;
            }

            MenuItem specificationMenuItem = new MenuItem();
            specificationMenuItem.Header = "Specifikation";
            specificationMenuItem.Click += tmpPopupMenuItem_Click;
            VardepapperListView.ContextMenu.Items.Add(specificationMenuItem);
        }

        /// <summary>
        /// Handles the context-menu items by header text: a header containing "Spec" opens the
        /// specification of the selected row, and a header containing "Skriv" opens a preview
        /// dialog with the selected name as user data.
        /// </summary>
        void tmpPopupMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem selection = sender as MenuItem;

            if (sender == null)
            {
                return;
            }
            if (selection.Header.ToString().Contains("Skriv"))
            {
                VardepapperCollectionObject currentElement = VardepapperListView.SelectedItem as VardepapperCollectionObject;

                if ((VardepapperListView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated))
                {
                    WinSkattDialogs.PreviewDialog.printDialogUserData = new List<string> { currentElement.Namn };
                    WinSkattDialogs.PreviewDialog.Show("Specifikation");
                }

            }
            if (selection.Header.ToString().Contains("Spec"))
            {
                GoToSpecification();   
            }
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// After the base handling, a change in the depot control (750000003) or either date
        /// control (750000006, 750000007) rebuilds the list, keeping the last sort column and
        /// direction.
        /// </summary>
        public override int ProcessControl(System.Int64 controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 750000003:
                case 750000006:
                case 750000007:
                    InitializeVardepapperListView(null, null);
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(System.Int64 controlNo, System.Int64 choice)
        {
            base.ProcessButtonClicked(controlNo);

            return 0;
        }

        /// <summary>
        /// Fills the depot combo box from WinSkattMain.GetDepaer, sorts the entries by text and
        /// puts "Visa alla depåer" first as the show-all choice.
        /// </summary>
        private void LoadDepaComboBox()
        {
            ComboBox depaComboBox = Canvas.FindName("P_AKTUELLPORTFOLJ_1_3") as ComboBox;
            // Selecting by "Content" lets SelectedValue be matched against the displayed text, as
            // done with "Visa alla depåer" below.
            depaComboBox.SelectedValuePath = "Content";

            List<string> depaer = WinSkattMain.Instance.GetDepaer();
            ComboBoxItem item = null;

            depaComboBox.Items.Clear();

            for (int i = 0; i < depaer.Count; i++)
            {
                item = new ComboBoxItem();

                // Entries are split on '_' into a percentage part and a name part: "50_ISK" gives
                // "ISK 50%", while "_ISK" (empty percentage) gives just "ISK".
                string[] depaParts = depaer[i].Split('_');

                // An empty entry still adds an item, but one with no content.
                if (depaer[i] != "") 
                { 
                    if (depaParts[0] != "") 
                    {
                        item.Content = depaParts[1] + " " + depaParts[0] + "%";
                    }
                    else
                    {
                        item.Content = depaParts[1];
                    }
                }

                depaComboBox.Items.Add(item);
            }

            depaComboBox.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));

            item = new ComboBoxItem();
            item.Content = "Visa alla depåer";
            depaComboBox.Items.Insert(0, item);

            // An empty stored depot field defaults to the show-all text, so the list build filters
            // on every depot.
            string depa = GetXField(750000003);
            if (depa == "")
            {
                SetField(750000003, "Visa alla depåer");
            }

            if (depaComboBox.SelectedValue == null)
            {
                depaComboBox.SelectedValue = "Visa alla depåer";
            }
        }

        /// <summary>
        /// Rebuilds with the last sort settings and marks the main data as changed; used after
        /// returning from a specification.
        /// </summary>
        private void InitializeVardepapperListView()
        {
            InitializeVardepapperListView(null, null);

            MainCore.IsDirty = true;
        }

        /// <summary>
        /// Builds the list rows and totals. With a null column it reuses the last clicked column
        /// and direction. Depot comes from control 750000003 (percent sign removed) and the date
        /// range from controls 750000006 and 750000007.
        /// </summary>
        private void InitializeVardepapperListView(GridViewColumn column, Object direction)
        {
            if (VardepapperTable == null)
            {
                return;
            }

            double noOfStocks = 0.0;

            string depaToShow = WinSkattMain.GetDepaWithOutProcentSign(GetXField(750000003));
            string fromDate = GetXField(750000006);
            string toDate = GetXField(750000007);
            string lastNamn = "";
            string transactionDate = "";

            double proc = 100.0;
            // TryParse sets proc to 0 when the text does not parse, so the starting 100 is not
            // kept in that case.
            double.TryParse(WinSkattMain.Instance.GetProcFordelning(depaToShow), out proc);
            // Converts the depot's percentage to a factor: "50" gives 0.5; 0 or an unparseable
            // value gives 0, which is not above 0, so the factor becomes 1.
            proc = ((proc / 100) > 0) ? (proc / 100) : 1;

            bool show = false;

            double totalAnskaffningsvarde = 0.0, totalMarknadsvarde = 0.0, totalFörandring = 0.0, totalFörandring2 = 0.0;

            List<VardepapperCollectionObject> vardepapperCollection = new List<VardepapperCollectionObject>();

            // Only the first row of each consecutive run of rows with the same name is processed;
            // its price (column 9) and price date (column 10) are the ones used.
            for (int i = 0; i < VardepapperTable.Rows.Count; i++)
            {

                DataRow row = VardepapperTable.Rows[i];

                string namn = row[0].ToString();
                double kurs = 0.0;
                // Dots are replaced with commas so the price text parses under a culture that uses
                // a comma as decimal separator.
                double.TryParse(row[9].ToString().Replace(".", ","), out kurs);

                string kursDatum = row[10].ToString();

                if (lastNamn != namn)
                {
                    lastNamn = namn;
                    noOfStocks = 0.0;
                    show = false;
                    String lastDate = "";

                    String förändring, förändringProcent;

                    // noOfStocks is reset to 0 just above, which the running holdings count in
                    // CalculateAnskaffningsPris starts from; show comes back true only if some
                    // transaction falls inside the date range.
                    double anskaffningsPris = CalculateAnskaffningsPris(ref noOfStocks, namn, depaToShow, fromDate, toDate, proc, ref show, ref lastDate);

                    // A security with no transaction in the depot and date range is left out of
                    // the list and the totals.
                    if (show == false)
                    {
                        continue;
                    }

                    Int64 lTransactionDate = 0;
                    Int64 lDateLast = 0;
                    // Dates are compared as integers after removing hyphens; an empty date gives
                    // 0. The latest transaction date across all shown securities is kept.
                    Int64.TryParse(transactionDate.Replace("-", ""), out lTransactionDate);
                    Int64.TryParse(lastDate.Replace("-", ""), out lDateLast);

                    if (transactionDate == "" || lDateLast > lTransactionDate)
                    {
                        transactionDate = lastDate;
                    }

                    // Market value uses the holdings already scaled by the depot factor, e.g.
                    // price 120 and 6 shares gives 720.
                    double marknadsvärde = (kurs) * noOfStocks;

                    // A fully sold or negative position is still listed, but with cost, value,
                    // price and price date cleared.
                    if (noOfStocks <= 0)
                    {
                        anskaffningsPris = 0;
                        marknadsvärde = 0;
                        kurs = 0;
                        kursDatum = "";
                    }

                    // Change is computed only when there is a price. Example: cost 600, price 120,
                    // 6 shares gives change 120.00; percentChange is 100*(1-720/600) = -20, and
                    // since value is not below cost its sign is stripped to give 20.
                    if (kurs != 0)
                    {
                        förändring = FormatString.SetNoOfDecimals(((marknadsvärde) - anskaffningsPris).ToString(), 2);

                        var percentChange = 100 * (1.0 - ((kurs * noOfStocks) / anskaffningsPris));

                        // Example for a loss: cost 600, value 480 gives percentChange 100*(1-0.8)
                        // = 20, which is shown as -20.
                        if (marknadsvärde < anskaffningsPris)
                        {
                            förändringProcent = "-" + FormatString.SetNoOfDecimals(percentChange.ToString(), 2);
                        }
                        else
                        {
                            förändringProcent = FormatString.SetNoOfDecimals(percentChange.ToString().Replace("-", ""), 2);
                        }
                    }
                    else
                    {
                        förändring = "";
                        förändringProcent = "";
                    }

                    // The formatted change strings are parsed back to numbers for the totals; an
                    // empty string gives 0.
                    double förändringKr = 0.0;
                    double.TryParse(förändring, out förändringKr);

                    double förändringPr = 0.0;
                    double.TryParse(förändringProcent, out förändringPr);

                    totalAnskaffningsvarde += anskaffningsPris;
                    totalMarknadsvarde += marknadsvärde;
                    totalFörandring += förändringKr;
                    totalFörandring2 += förändringPr;

                    vardepapperCollection.Add(new VardepapperCollectionObject()
                    {
                        Namn = namn,
                        Aktuelltantal = FormatString.SetNoOfDecimals(noOfStocks.ToString(), 4),
                        Anskaffningspris = (anskaffningsPris != 0) ? FormatString.SetNoOfDecimals(anskaffningsPris.ToString(), 2) : "",
                        Marknadsvarde = (marknadsvärde != 0) ? FormatString.SetNoOfDecimals((marknadsvärde).ToString(), 2) : "",
                        Datumforsenastekurs = Date.DateWithHyphen(kursDatum),
                        Forandringkr = förändring,
                        Forandringprocent = förändringProcent
                    });
                }
            }

            // Sorting compares the displayed strings of the chosen column; the header text must
            // match the column headers exactly for a sort to happen.
            if (column == null)
            {
                column = column_LastClicked;
                direction = column_LastSortDirection;
            }

            if (column != null)
            {
                string header = column.Header.ToString();

                if (header == "Beteckning")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Namn.CompareTo(obj1.Namn));
                }
                else if (header == "Aktuellt antal")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Aktuelltantal.CompareTo(obj1.Aktuelltantal));
                }
                else if (header == "Anskaffningspris")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Anskaffningspris.CompareTo(obj1.Anskaffningspris));
                }
                else if (header == "Marknadsvärde")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Marknadsvarde.CompareTo(obj1.Marknadsvarde));
                }
                else if (header == "Datum för senaste kurs")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Datumforsenastekurs.CompareTo(obj1.Datumforsenastekurs));
                }
                else if (header == "Förändring (kr)")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Forandringkr.CompareTo(obj1.Forandringkr));
                }
                else if (header == "Förändring (%)")
                {
                    vardepapperCollection.Sort((obj0, obj1) => obj0.Forandringprocent.CompareTo(obj1.Forandringprocent));
                }

                // The list is sorted one way and reversed when the direction is Ascending;
                // Descending keeps the comparison order.
                if ((ListSortDirection)direction == ListSortDirection.Ascending)
                {
                    vardepapperCollection.Reverse();
                }
            }


            // A new collection is built and assigned as ItemsSource, so each rebuild replaces the
            // whole list.
            this.VardepapperCollection = new System.Collections.ObjectModel.ObservableCollection<VardepapperCollectionObject>();

            for (int i = 0; i < vardepapperCollection.Count; i++)
                this.VardepapperCollection.Add(vardepapperCollection[i]);

            vardepapperCollection.Clear();

            VardepapperListView.ItemsSource = VardepapperCollection;
            VardepapperListView.UpdateLayout();

            // Writes the latest in-range transaction date and the totals; the last total is total
            // change as a percent of total acquisition cost, e.g. 120 on 600 gives 20.
            SetField(750000002, transactionDate);

            SetField(750000890, totalAnskaffningsvarde);
            SetField(750000891, totalMarknadsvarde);
            SetField(750000893, totalFörandring);
            SetField(750000894, 100 * (totalFörandring / totalAnskaffningsvarde));
            
            UpdateCtrls();
      
            SetFocusOnField(750000006);
        }

        /// <summary>
        /// Double-clicks on row content (TextBlock, Border or Rectangle) open the specification and
        /// then rebuild the list and mark the data changed; other double-clicks pass through
        /// unhandled.
        /// </summary>
        public void VardepapperListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource.GetType() != typeof(TextBlock) &&
                e.OriginalSource.GetType() != typeof(Border) &&
                e.OriginalSource.GetType() != typeof(Rectangle))
            {
                return;
            }

            GoToSpecification();
            InitializeVardepapperListView();

            e.Handled = true;
        }

        /// <summary>
        /// Passes the selected name and the depot (without percent sign) to Specifikation and opens
        /// it, but only once the row containers are generated.
        /// </summary>
        public void GoToSpecification()
        {
            VardepapperCollectionObject currentElement = VardepapperListView.SelectedItem as VardepapperCollectionObject;

            if (VardepapperListView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                Specifikation.Beteckning = currentElement.Namn;
                Specifikation.Depa = WinSkattMain.GetDepaWithOutProcentSign(GetXField(750000003));
                Specifikation.Open();
            }
        }

        /// <summary>
        /// Only marks the routed event as handled.
        /// </summary>
        public static void Print(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Escapes a value for a DataTable filter inside single quotes: '*', '%', '[' and ']' are
        /// wrapped in brackets so LIKE treats them literally, and quotes are doubled. Example:
        /// "A*B" becomes "A[*]B", "O'X" becomes "O''X"; null gives "".
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            if (value == null)
            {
                return "";
            }

            StringBuilder escaped = new StringBuilder(value.Length);

            foreach (char c in value)
            {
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

        /// <summary>
        /// Replays a security's transactions in date and time order to get the holdings and the
        /// average-cost acquisition price. Returns the cost; holdings, whether anything was in
        /// range, and the latest in-range date come back through the ref parameters. The caller
        /// must pass holdings as 0.
        /// </summary>
        private double CalculateAnskaffningsPris(ref double noOfStocks, string Name, string depaToShow, string fromDate, string toDate, double proc, ref bool show, ref string lastTransactionDate)
        {
            double averagePrice = 0.0;

            double anskaffningsPris = 0.0;

            // LIKE with escaped values behaves as an exact name match; a depot filter is added
            // unless the show-all text is chosen.
            string queryString = "Namn LIKE '" + EscapeLikeValue(Name) + "'";

            if (!depaToShow.Contains("Visa alla depåer"))
            {
                queryString = "Namn LIKE '" + EscapeLikeValue(Name) + "' AND Depa LIKE '" + EscapeLikeValue(depaToShow) + "'";
            }

            string sortString = "Datum ASC, Tid ASC";

            try
            {
                // Sorting by Datum then Tid makes the running average follow the real order of
                // buys and sells.
                DataRow[] transactions = TransaktionerTable.Select(queryString, sortString);

                foreach (DataRow transaction in transactions)
                {

                    // Columns used: 3 date, 4 type, 6 quantity and 12 cost; text that does not
                    // parse leaves the value at 0.
                    string transType = transaction.ItemArray[4].ToString();
                    string datum = transaction.ItemArray[3].ToString();

                    double kurs = 0.0;
                    double antal = 0.0;
                    double totkost = 0.0;
                    double kostnad = 0.0;
                    double ackord = 0.0;
                    
                    double.TryParse(transaction.ItemArray[5].ToString(), out kurs);
                    double.TryParse(transaction.ItemArray[6].ToString(), out antal);
                    double.TryParse(transaction.ItemArray[7].ToString(), out totkost);
                    double.TryParse(transaction.ItemArray[12].ToString(), out kostnad);
                    double.TryParse(transaction.ItemArray[13].ToString(), out ackord);

                    Int64 lDate = 0;
                    Int64 lDateLast = 0;
                    Int64 lDateFrom = 0;
                    Int64 lDateTo = 0;

                    // Dates become integers by removing hyphens; an empty or unparseable from or
                    // to date gives 0, which means no limit on that side.
                    Int64.TryParse(datum.Replace("-", ""), out lDate);
                    Int64.TryParse(lastTransactionDate.Replace("-", ""), out lDateLast);
                    Int64.TryParse(fromDate.Replace("-", ""), out lDateFrom);
                    Int64.TryParse(toDate.Replace("-", ""), out lDateTo);

                    if (lDateFrom <= lDate || lDateFrom == 0)
                    {
                        if (lDateTo >= lDate || lDateTo == 0)
                        {
                            show = true;
                            if (lDate > lDateLast || lDateLast == 0)
                            {
                                lastTransactionDate = datum;
                            }

                            // Types are matched by substring: buys and splits add quantity and
                            // cost, sells remove quantity at the current average price, and any
                            // other type is ignored.
                            if (transType.Contains("Köp") || transType.Contains("Split"))
                            {
                                // When holdings are back to 0 a new buy starts a fresh cost basis
                                // instead of mixing in earlier leftovers.
                                if (noOfStocks == 0)
                                {
                                    anskaffningsPris = 0.0;
                                    averagePrice = 0.0;
                                }

                                noOfStocks = noOfStocks + antal;

                                anskaffningsPris += kostnad;
                                // Example: buy 10 for cost 1000 gives average 100.00; selling 4
                                // then leaves 6 shares and cost 1000 - 4*100 = 600.
                                averagePrice = Math.Round(anskaffningsPris / noOfStocks, 2);
                            }
                            else if (transType.Contains("Sälj"))
                            {
                                // Math.Abs lets sells be stored with either sign of quantity.
                                noOfStocks = noOfStocks - Math.Abs(antal);
                                anskaffningsPris -= averagePrice * Math.Abs(antal);
                            }
                        }
                    }
                }

                // Only the holdings are scaled by the depot factor; the returned cost is not.
                noOfStocks = noOfStocks * proc;
                return anskaffningsPris;
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
                return 0.0;
            }
        }

        /// <summary>
        /// Sorting rebuilds the whole list with the given column and direction rather than
        /// reordering the shown items.
        /// </summary>
        public void Sort(GridViewColumn column, ListSortDirection direction)
        {
            InitializeVardepapperListView(column, direction);
            VardepapperListView.UpdateLayout();
        }

        /// <summary>
        /// Returns the rows of the last build, or null before the first build.
        /// </summary>
        public override System.Collections.ObjectModel.ObservableCollection<VardepapperCollectionObject> GetVardepapperCollection()
        {
            return this.vardepapperCollection;
        }

        private System.Collections.ObjectModel.ObservableCollection<VardepapperCollectionObject> VardepapperCollection
        {
            get { return this.vardepapperCollection; }
            set { this.vardepapperCollection = value; }
        }
    }

    /// <summary>
    /// Row of display values for the list; every value is a preformatted string, so any ordering on
    /// it is by text.
    /// </summary>
    public class VardepapperCollectionObject
    {
        private string _namn;
        private string _aktuelltantal;
        private string _anskaffningspris;
        private string _marknadsvarde;
        private string _datumforsenastekurs;
        private string _forandringkr;
        private string _forandringprocent;

        public string Namn
        {
            get { return _namn; }
            set
            {
                _namn = value;
            }
        }
        public string Aktuelltantal
        {
            get { return _aktuelltantal; }
            set
            {
                _aktuelltantal = value;
            }
        }
        public string Anskaffningspris
        {
            get { return _anskaffningspris; }
            set
            {
                _anskaffningspris = value;
            }
        }
        public string Marknadsvarde
        {
            get { return _marknadsvarde; }
            set
            {
                _marknadsvarde = value;
            }
        }
        public string Datumforsenastekurs
        {
            get { return _datumforsenastekurs; }
            set
            {
                _datumforsenastekurs = value;
            }
        }
        public string Forandringkr
        {
            get { return _forandringkr; }
            set
            {
                _forandringkr = value;
            }
        }
        public string Forandringprocent
        {
            get { return _forandringprocent; }
            set
            {
                _forandringprocent = value;
            }
        }

        public VardepapperCollectionObject() { }
    }
}
