/*
 * Modal WPF dialog that shows and records a market value for the securities in one depot. A caller
 * sets the static Depa and Procent and calls Open, and the combo box lists the distinct names from
 * the Transaktioner table for that depot. Choosing a name fills the value from the stored pvarde
 * in the Vardepapper table times GetNoOfShares and Procent; Ange reverses that calculation and
 * writes the result and the date back into the same row.
 */
using System;
using System.Linq;
using System.Text;
using CoreTableModel;
using System.Data;
using System.Windows.Controls;
using CoreCommonTypes;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for MarknadsvardeDlg.xaml
    /// </summary>
    public partial class MarknadsvardeDlg
    {
        /// <summary>
        /// Static state shared with the caller: Depa and Procent must be set before Open because
        /// the loading and value handlers read them, and Cancel is set to true by Stang_Clicked.
        /// </summary>
        public static bool Cancel = false;
        public static string Depa = "";
        public static double Procent = 0;

        public MarknadsvardeDlg()
        {
            this.InitializeComponent();

            // Zoom is initialized here and deinitialized in WindowClosed, so each dialog instance
            // pairs the two calls.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this); //Om man vill ha zoom
        }

        private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // With owned windows present, the last entry in the main window's OwnedWindows becomes
            // the owner, so the dialog sits above a dialog that is already open.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                 this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                 this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }


        private void WindowClosed(object sender, EventArgs e)
        {
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes, so the caller can read Cancel as soon as Open
        /// returns.
        /// </summary>
        public static void Open()
        {
            MarknadsvardeDlg dlg = new MarknadsvardeDlg();
            dlg.Initialize();
            dlg.ShowDialog();
            dlg = null;
        }

        private void Initialize()
        {
            LABELDEPA.Text = Depa;
            LoadBetackningComboBox();
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.TXTMARKNADSVARDE);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.TXTDATUM);
        }

        /// <summary>
        /// Prepares a value for a DataTable LIKE expression: wildcard and bracket characters are
        /// wrapped in brackets and single quotes are doubled, so "a*b's" becomes "a[*]b''s" and the
        /// pattern matches literally; null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in value ?? "")
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    escaped.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        private void LoadBetackningComboBox()
        {
            string currentVardepapper = "";
            CBOXVARDEPAPPER.Items.Clear();
            ComboBoxItem cbItem = new ComboBoxItem(); //1.4 Först en tom rad
            cbItem.Content = "";
            CBOXVARDEPAPPER.Items.Add(cbItem);

            DataTable store = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");            

            string sortFilter = "Depa LIKE '" + EscapeFilterValue(Depa) + "'";
            // Any Depa containing this text drops the filter, so all depots are listed.
            if (Depa.Contains("Visa alla depåer"))
            {
                sortFilter = "";
            }
            string sortOrder = "Namn ASC";

            // Sorting by Namn makes equal names adjacent, so comparing each name with the previous
            // one adds each name once.
            DataRow[] result = store.Select(sortFilter, sortOrder);

            string transNamn;
            foreach (DataRow row in result)
            {
                transNamn = row[2].ToString();// kolumn 2 innehåller namn
                if (transNamn != currentVardepapper)
                {
                    cbItem = new ComboBoxItem();
                    cbItem.Content = transNamn;
                    CBOXVARDEPAPPER.Items.Add(cbItem);
                    currentVardepapper = transNamn;
                }
            }
            // Sorting by Content keeps the empty item first, because an empty string sorts before
            // any name.
            CBOXVARDEPAPPER.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Content", System.ComponentModel.ListSortDirection.Ascending)); //Sortera ordningen
            CBOXVARDEPAPPER.SelectedValue = "";
        }

        private void Ange_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (CBOXVARDEPAPPER.SelectedItem != null)
            {

                // selected Namn = Content
                string sortbetackning = (CBOXVARDEPAPPER.SelectedItem as ComboBoxItem).Content.ToString();
                // Hämta hem nya data att spara i Vardepapper
                DataTable store = WinSkattMain.Instance.TableModel.GetTable("Vardepapper");

                string filter = "Namn LIKE '" + EscapeFilterValue(sortbetackning) + "'";

                DataRow[] result = store.Select(filter, "");
                // Only the first matching row is updated.
                if (result.Length > 0) // ska alltid vara 1 här
                {
                    double pvardeAktiebok = 0; //Då beräknar vi Pvärde som sedan ska sparas i Aktieboken
                    double iMarknadsvarde = 0;
                    // An empty or unparsable text leaves iMarknadsvarde at 0, and then 0 is
                    // written as pvarde; otherwise e.g. 10000 with 200 shares and Procent 1 gives
                    // 50.
                    double.TryParse(TXTMARKNADSVARDE.Text, out iMarknadsvarde);
                    if (iMarknadsvarde != 0) //för att detta värdet kan innehålla en tom textruta
                        pvardeAktiebok = double.Parse(TXTMARKNADSVARDE.Text) / WinSkattMain.Instance.GetNoOfShares(sortbetackning, Depa) / Procent;

                    // Columns 9 and 10 of the Vardepapper row hold the value and the date that
                    // CBOXVARDEPAPPER_SelectionChanged reads back.
                    result[0][9] = pvardeAktiebok;
                    result[0][10] = TXTDATUM.Text;          
                    
                    CBOXVARDEPAPPER.SelectedValue = "";
                    TXTMARKNADSVARDE.Text = "";
                    TXTDATUM.Text = "";
                }
            }
        }

        private void Stang_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }

        private void CBOXVARDEPAPPER_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (CBOXVARDEPAPPER.SelectedItem != null)
            {

                // selected Namn = Content
                string sortbetackning = (CBOXVARDEPAPPER.SelectedItem as ComboBoxItem).Content.ToString();

                DataTable store = WinSkattMain.Instance.TableModel.GetTable("Vardepapper");
                //Calculate the p-worth via the p-worth ford the given sort in the given account (Aktieboken)
                string filter = "Namn LIKE '" + EscapeFilterValue(sortbetackning) + "'";
                DataRow[] result = store.Select(filter, "");

                // pvarde starts at 1, but TryParse sets it to 0 when the text is empty or fails to
                // parse.
                double pvarde = 1;
                string sPvarde = "";
                if (result.Length > 0)
                {
                    // Replacing the dot with a comma lets the current-culture TryParse read the
                    // stored value when that culture uses a comma as its decimal separator.
                    sPvarde = string.IsNullOrEmpty(result[0][9].ToString() )? "" : result[0][9].ToString().Replace(".", ",");//Gives 0 if nothing is there

                    double.TryParse(sPvarde, out pvarde);   

                    // This is the inverse of Ange_Clicked: 200 shares times pvarde 50 times
                    // Procent 1 shows 10000 with two decimals.
                    double beraknatMarknadsVarde = (WinSkattMain.Instance.GetNoOfShares(sortbetackning, Depa) * pvarde) * Procent;                  
                    TXTMARKNADSVARDE.Text = FormatString.SetNoOfDecimals(beraknatMarknadsVarde.ToString(), 2);
                    TXTDATUM.Text = Date.DateWithHyphen(result[0][10].ToString());
                }
            }

        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return, Up and Down pass focus movement to GeneralDialogFunctions over the canvas
            // children, with Up using the Previous direction; marking the key handled keeps the
            // text box from also processing it.
            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(Canvas.Children);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Canvas.Children, System.Windows.Input.FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Canvas.Children);
                    e.Handled = true;
                    break;
            }
        }
    }
}
