/*
 * A modal WPF dialog for managing the program's depots: adding, renaming, deleting and setting a
 * percentage share on rows of the shared "Depa" table. When a depot is renamed, moved, deleted or
 * given a share, the matching rows in the "Transaktioner" table are rewritten the same way. Open
 * builds the dialog, loads the table and fills five combo boxes from WinSkattMain.GetDepaer. Each
 * click handler changes the tables, commits the changes with AcceptChanges and calls
 * InitComboBoxes so every list shows the new state. Depot names are matched with LIKE filters
 * built through EscapeLikeValue.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using WinSkattMainClass;
using CoreTableModel;
using CoreSharedResources.Dialogs;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    public partial class DepaDlg : Window
    {
        #region Variabler

        /// <summary>
        /// The shared "Depa" table from the main table model. In the code below, column 1 holds the
        /// depot name and column 0 its percentage share.
        /// </summary>
        private DataTable DepaTable;

        #endregion

        #region Konstruktor och fönsterhändelser

        public DepaDlg()
        {
            InitializeComponent();
            // Paired with the Deinitialize call in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The dialog is owned by the last window in the main window's OwnedWindows collection,
            // or by the main window itself when there is none, so it sits on top of any dialog
            // that is already open.
            System.Windows.Window mainWindow = WinSkattMain.Instance.MainWindow;
            if (mainWindow.OwnedWindows.Count == 0)
            {
                Owner = mainWindow;
                return;
            }
            Owner = mainWindow.OwnedWindows[mainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        #endregion

        #region Öppna

        /// <summary>
        /// Statisk öppna-metod
        /// </summary>
        public static void Open()
        {
            DepaDlg DepaHDlg = new DepaDlg();
            // Initialize runs first so that the textbox events and DepaTable are set up before the
            // lists are filled. ShowDialog blocks until the window is closed.
            DepaHDlg.Initialize();
            DepaHDlg.InitComboBoxes();
            DepaHDlg.ShowDialog();
            DepaHDlg = null;
        }

        private void Initialize()
        {
            // Initialisera kontroller i dialogen
            SetupEvents();
            DepaTable = WinSkattMain.Instance.TableModel.GetTable("Depa");
        }
        #endregion 


        #region Skapa Händelsehanterare

        /// <summary>
        /// Metod som används för att sätta Eventhanterare för aktuella dialogrutor. Här allokeras
        /// Eventhanterare för textboxar.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(TXTFORDELADEPA);
        }

        #endregion
        #region Metoder
        
        /// <summary>
        /// Rebuilds all five depot lists. Each list gets a leading empty item followed by one item
        /// per string from GetDepaer. Any exception is caught and reported with a generic error
        /// message.
        /// </summary>
        private void InitComboBoxes()
        {
            try
            {
                CBOXANDRADEPA.Items.Clear();
                CBOXFLYTTATILLDEPA.Items.Clear();
                CBOXFLYTTAFRANDEPA.Items.Clear();
                CBOXTABORTDEPA.Items.Clear();
                CBOXFORDELADEPA.Items.Clear();
                ComboBoxItem andraItem = new ComboBoxItem();
                andraItem.Content = "";
                CBOXANDRADEPA.Items.Add(andraItem);
                ComboBoxItem taBortItem = new ComboBoxItem();
                taBortItem.Content = "";
                CBOXTABORTDEPA.Items.Add(taBortItem);
                ComboBoxItem fordelaItem = new ComboBoxItem();
                fordelaItem.Content = "";
                CBOXFORDELADEPA.Items.Add(fordelaItem);
                ComboBoxItem flyttaFranItem = new ComboBoxItem();
                flyttaFranItem.Content = "";
                CBOXFLYTTAFRANDEPA.Items.Add(flyttaFranItem);
                ComboBoxItem flyttaTillItem = new ComboBoxItem();
                flyttaTillItem.Content = "";
                CBOXFLYTTATILLDEPA.Items.Add(flyttaTillItem);
                
                // Each entry is read as "share_name". For example, "25_Kapital" is shown as
                // "Kapital 25%", "_Kapital" as "Kapital", and an empty string as an empty item. An
                // entry without '_' has no index 1, so it throws and is reported by the catch
                // below.
                System.Collections.Generic.List<String> DeparList = WinSkattMain.Instance.GetDepaer();
                for (int i = 0; i < DeparList.Count; i++)
                {
                    andraItem = new ComboBoxItem();
                    taBortItem = new ComboBoxItem();
                    fordelaItem = new ComboBoxItem();
                    flyttaFranItem = new ComboBoxItem();
                    flyttaTillItem = new ComboBoxItem();

                    string DepaSamling = "";
                    String[] NamnOchProc = DeparList[i].Split('_');
                    if (DeparList[i] != "")
                    {
                        if (NamnOchProc[0] != "")
                        {
                            DepaSamling = NamnOchProc[1] + ' ' + NamnOchProc[0] + "%";
                        }
                        else
                        {
                            DepaSamling = NamnOchProc[1];
                        }
                    }
                    andraItem.Content = DepaSamling;
                    taBortItem.Content = DepaSamling;
                    fordelaItem.Content = DepaSamling;
                    flyttaFranItem.Content = DepaSamling;
                    flyttaTillItem.Content = DepaSamling;
                    
                    CBOXANDRADEPA.Items.Add(andraItem);
                    CBOXTABORTDEPA.Items.Add(taBortItem);
                    CBOXFORDELADEPA.Items.Add(fordelaItem);
                    CBOXFLYTTAFRANDEPA.Items.Add(flyttaFranItem);
                    CBOXFLYTTATILLDEPA.Items.Add(flyttaTillItem);
                }

                // Sorting by Content in ascending order puts the empty item first, so selecting
                // index 0 below leaves every list on the blank entry.
                CBOXANDRADEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
                CBOXTABORTDEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
                CBOXFORDELADEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
                CBOXFLYTTAFRANDEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
                CBOXFLYTTATILLDEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
                CBOXANDRADEPA.SelectedIndex = 0;
                CBOXTABORTDEPA.SelectedIndex = 0;
                CBOXFORDELADEPA.SelectedIndex = 0;
                CBOXFLYTTAFRANDEPA.SelectedIndex = 0;
                CBOXFLYTTATILLDEPA.SelectedIndex = 0;
                // Fills the share textbox for whatever text the share list shows after this reset.
                TXTFORDELADEPA.Text = WinSkattMain.Instance.GetProcFordelning(CBOXFORDELADEPA.Text);
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel vid depåhantering!", "Fel");
            }

        }

        /// <summary>
        /// Gör ett värde säkert att använda i ett LIKE-filter.
        /// </summary>
        internal static string EscapeLikeValue(string value)
        {
            // A null value gives an empty string, so the resulting filter only matches empty
            // values.
            if (value == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // In a DataTable LIKE expression, '*' and '%' are wildcards and brackets escape a
                // character. Wrapping these characters makes them match literally. A quote is
                // doubled so it cannot end the string literal. For example, "50% a'b" becomes
                // "50[%] a''b".
                if (c == '[' || c == ']' || c == '*' || c == '%')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private void NyDepaClicked(object sender, RoutedEventArgs e)
        {
            // An empty name is ignored.
            if (TXTNYDEPA.Text == "")
            {
                return;
            }

            // Because the value is escaped and contains no wildcards, LIKE works as an equality
            // test here. A name that is already present is therefore not added a second time.
            string FilterString = "Depa LIKE '" + EscapeLikeValue(TXTNYDEPA.Text) + "'";
            DataRow[] foundRows = DepaTable.Select(FilterString, "");
            if (foundRows.Length == 0)
            {
                DataRow newrow = DepaTable.NewRow();
                // Only the name column is filled; the share column stays unset until
                // FordelaDepaClicked writes it.
                newrow[1] = TXTNYDEPA.Text;
                DepaTable.Rows.Add(newrow);
                // AcceptChanges commits the new row before the lists are rebuilt from the current
                // data.
                DepaTable.AcceptChanges();
                InitComboBoxes();
            }
            // The input is cleared whether or not a row was added.
            TXTNYDEPA.Text = "";
        }

        private void AndraDepaClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The name is taken from the combo text with GetDepaWithOutProcentSign applied, so
                // it can match the stored name.
                String OldDepaName = WinSkattMain.GetDepaWithOutProcentSign(CBOXANDRADEPA.Text);
                // Any name containing "Värdepappersdepå" is refused and both inputs are cleared.
                if (OldDepaName.Contains("Värdepappersdepå"))
                {
                    QuickMessage.Show("Värdepapperdepån är programmets standarddepå och den går ej att namnändra.");
                    CBOXANDRADEPA.Text = "";
                    TXTANDRADEPA.Text = "";
                    return;
                }
                if (TXTANDRADEPA.Text == "")
                {
                    return;
                }
                // Making column 1 the primary key lets Rows.Find look up a depot by its name.
                // Setting the key throws if that column holds duplicate or null values, and the
                // catch below reports this.
                DataColumn[] keyColumns = new DataColumn[1];
                keyColumns[0] = DepaTable.Columns[1];
                DepaTable.PrimaryKey = keyColumns;

                // If no row matches, Find returns null and the indexer throws, which ends in the
                // error message instead of a rename.
                DataRow FoundDepaRow = DepaTable.Rows.Find(OldDepaName);
                if (FoundDepaRow[1].ToString() != "")
                {
                    FoundDepaRow[1] = TXTANDRADEPA.Text;
                    DepaTable.AcceptChanges();
                }
                // Transactions are matched on the old name, and column 9 of each match is given
                // the new name, so they follow the renamed depot.
                String FilterString = "Depa LIKE '" + EscapeLikeValue(OldDepaName) + "'";
                DataTable AllaTrans = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
                DataRow[] foundRows = AllaTrans.Select(FilterString, "");
                foreach (DataRow row in foundRows)
                {
                    row[9] = TXTANDRADEPA.Text;
                    AllaTrans.AcceptChanges();
                }

                InitComboBoxes();
                TXTANDRADEPA.Text = "";       
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel vid depåhantering!", "Fel");
            }        
        }

        /// <summary>
        /// Moves every transaction whose Depa value equals the source depot into the target depot
        /// by overwriting column 9. The depot rows themselves are left unchanged. If the empty
        /// entry is chosen as the source, the filter matches transactions with an empty depot.
        /// </summary>
        private void FlyttaDepaClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                DataColumn[] keyColumns = new DataColumn[1];
                keyColumns[0] = DepaTable.Columns[1];
                DepaTable.PrimaryKey = keyColumns;
                String FilterString = "Depa LIKE '" + EscapeLikeValue(WinSkattMain.GetDepaWithOutProcentSign(CBOXFLYTTAFRANDEPA.Text)) + "'";
                DataTable AllaTrans = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
                DataRow[] foundRows = AllaTrans.Select(FilterString, "");
                foreach (DataRow row in foundRows)
                {
                    row[9] = WinSkattMain.GetDepaWithOutProcentSign(CBOXFLYTTATILLDEPA.Text);
                    AllaTrans.AcceptChanges();
                }
                
                InitComboBoxes();
                TXTANDRADEPA.Text = "";
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel vid depåhantering!", "Fel");
            }
        }

        private void TaBortDepaClicked(object sender, RoutedEventArgs e)
        {
            // Unlike the other editing handlers, this one has no try/catch, so exceptions from the
            // steps below reach the caller.
            String taBortDepa = WinSkattMain.GetDepaWithOutProcentSign(CBOXTABORTDEPA.Text);
            // The standard depot cannot be removed. Any name containing "Värdepappersdepå" is
            // refused here.
            if (taBortDepa.Contains("Värdepappersdepå"))
            {
                QuickMessage.Show("Värdepapperdepån är programmets standarddepå och den går ej att ta bort.");
                CBOXTABORTDEPA.Text = "";
                return;
            }
            if (taBortDepa == "")
            {
                return;
            }
            String FilterString = "Depa LIKE '" + EscapeLikeValue(taBortDepa) + "'";
            DataTable AllaTrans = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
            DataRow[] foundRows = AllaTrans.Select(FilterString, "");
            // Confirmation is only asked for when transactions refer to the depot. Answering No
            // stops before anything is changed.
            if (foundRows.Length > 0)
            {
                QuickMessage.ReturnValue answer = QuickMessage.Show("Du tar bort en depå som innehåller värdepapper. Dessa kommer att flyttas till att vara utan depå. Vill du fortsätta?", "Depå existerar i transaktioner", QuickMessage.Type.YesNo, QuickMessage.Image.Question);
                if (answer == QuickMessage.ReturnValue.No)
                {
                    return;
                }
            }
            // The affected transactions are reassigned to "Värdepappersdepå" before the depot row
            // is removed.
            foreach (DataRow row in foundRows)
            {
                row[9] = "Värdepappersdepå";
                AllaTrans.AcceptChanges();
            }
            DataColumn[] keyColumns = new DataColumn[1];
            keyColumns[0] = DepaTable.Columns[1];
            DepaTable.PrimaryKey = keyColumns;
            // The row is found by name through the primary key on column 1, set just above.
            DataRow FoundDepaRow = DepaTable.Rows.Find(taBortDepa);
            if (FoundDepaRow[1].ToString() != "")
            {
                DepaTable.Rows.Remove(FoundDepaRow);
                DepaTable.AcceptChanges();
            }
            InitComboBoxes();
            // Kolla så vykontroll ej innehåller den nu borttagna depån. I så fall sätt denna 
            //till att visa innehåll från alla tillgängliga depåer.
            if (WinSkattMain.GetDepaWithOutProcentSign(WinSkattMain.Instance.AnyForm.GetXField(750000003,1)).Contains(taBortDepa))
            {
                WinSkattMain.Instance.AnyForm.SetField(750000003, "Visa alla depåer", 1);
            }
        }

        /// <summary>
        /// Sets or clears the percentage share of one depot. The textbox value is written unchanged
        /// to column 0 of the depot row and to column 32 of its transactions, and the view control
        /// is then updated to match.
        /// </summary>
        private void FordelaDepaClicked(object sender, RoutedEventArgs e)
        {
            String FordelaDepa = WinSkattMain.GetDepaWithOutProcentSign(CBOXFORDELADEPA.Text);
            String FordelaProc = TXTFORDELADEPA.Text;
            if (FordelaDepa == "")
            {
                QuickMessage.Show("Ingen depå angiven.", "Fördela depå");
                return;
            }
            // An empty share does not stop the handler. The user is only told the depot will be
            // reset, and the empty string is then written as the share.
            if (FordelaProc == "")
            {
                QuickMessage.Show("Depå " + FordelaDepa + " kommer att återställas.", "Återställ");
            }
            String FilterString = "Depa LIKE '" + EscapeLikeValue(FordelaDepa) + "'";
            // The table is fetched again from the model before filtering, which replaces the
            // reference stored by Initialize.
            DepaTable = WinSkattMain.Instance.TableModel.GetTable("Depa");
            DataRow[] foundRows = DepaTable.Select(FilterString, "");
            foreach (DataRow row in foundRows)
            {
                row[0] = FordelaProc;
                DepaTable.AcceptChanges();
            }
            DataTable AllaTrans = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
            foundRows = AllaTrans.Select(FilterString, "");
            foreach (DataRow row in foundRows)
            {
                row[32] = FordelaProc;
                AllaTrans.AcceptChanges();
            }
            // Rebuilding the lists also resets the share textbox through the selection of the
            // blank entry.
            InitComboBoxes();
            if (FordelaProc != "")
            {
                // With a share set, the view is only updated when it shows exactly this depot. For
                // example, "Kapital" with share "25" becomes "Kapital 25%".
                if (WinSkattMain.GetDepaWithOutProcentSign(WinSkattMain.Instance.AnyForm.GetXField(750000003, 1)) == FordelaDepa)
                {
                    WinSkattMain.Instance.AnyForm.SetField(750000003, FordelaDepa + " " + FordelaProc + "%", 1);
                } 
            }
            else
            {
                // Om vykontrollen innehåller texten i aktuell depå så sätt denna till depån utan procentsats.
                if (WinSkattMain.GetDepaWithOutProcentSign(WinSkattMain.Instance.AnyForm.GetXField(750000003, 1)).Contains( FordelaDepa))
                {
                    // With the share cleared, the view falls back to the plain depot name whenever
                    // its stripped text contains that name.
                    WinSkattMain.Instance.AnyForm.SetField(750000003, FordelaDepa, 1);
                }
            }
        }
        
        private void StangClicked(object sender, RoutedEventArgs e)
        {
            // Closing raises WindowClosed, which removes the dialog from DialogZoomManager.
            Close();
        }

        private void AndraDepaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void TaBortSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void FordelaSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is the ComboBoxItem itself, so the depot text is taken from the
            // item's Content.
            if (CBOXFORDELADEPA.SelectedValue != null)
            {
                // The share shown is looked up with GetProcFordelning for the selected depot name
                // after GetDepaWithOutProcentSign is applied to it.
                TXTFORDELADEPA.Text = WinSkattMain.Instance.GetProcFordelning(WinSkattMain.GetDepaWithOutProcentSign(Convert.ToString(((ComboBoxItem)CBOXFORDELADEPA.SelectedItem).Content)));
            }
        }

        #endregion
    }
}
