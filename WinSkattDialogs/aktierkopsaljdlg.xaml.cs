/*
 * A modal WPF dialog for registering a new share transaction (Köp, Sälj or Split) or editing an
 * existing one. Callers set the public static fields before calling Open(). Initialize copies
 * those fields into the controls, and the price, quantity, courtage and sum boxes recompute each
 * other when one of them loses focus. On save, AddOrUpdateTransaction checks the holdings through
 * WinSkattMain.GetNoOfShares, copies the controls back into the statics, and then inserts or
 * updates a row in the "Transaktioner" table. DisableButtons switches the dialog to edit mode,
 * where the row is found by GUID and updated in place.
 */
using ActiproSoftware.Windows.Controls.Editors;
using CoreCommonTypes;
using CoreFileSerializer;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using static WinSkattDialogs.GeneralDialogFunctions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    public partial class AktierKopSaljDlg : Window
    {
        /// <summary>
        /// Set to false by a successful save and to true by Avbryt, so a caller can read the
        /// outcome after Open returns.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Set to true by almost every change handler. Open clears it after Initialize, so the
        /// values Initialize fills in do not count as user edits. Avbryt reads it to decide whether
        /// to ask before closing.
        /// </summary>
        public static bool IsUpdated = false;

        /// <summary>
        /// Identifies the row to update when DisableButtons is true. It is also passed to
        /// GetNoOfShares in the first holdings check.
        /// </summary>
        public static string GUID = "";
        public static string Depa = "";
        public static string Namn = "";
        public static string Typ = "";
        /// <summary>
        /// Initialize splits a non-empty Datum on '-' and Tidpunkt on ':', so they must look like
        /// "2021-03-05" and "14:30".
        /// </summary>
        public static string Datum = "";
        public static string Tidpunkt = "";
        public static string PrisSt = "";
        public static string Antal = "";
        public static string Courtage = "";
        public static string Summa = "";
        public static string Isin = "";
        public static string TransaktionsTyp = "";
        public static string Kommentar = "";
        /// <summary>
        /// Edit mode flag. It disables the new, list and clear buttons, relabels the save button to
        /// "Uppdatera", updates the row by GUID instead of adding one, and closes the dialog after
        /// a save.
        /// </summary>
        public static bool DisableButtons = false;

        private DataTable DepaTable = null;
        /// <summary>
        /// Re-fetched from TableModel each time it is used, not loaded once.
        /// </summary>
        private DataTable VardepapperTable = null;
        private DataTable TransaktionerTable = null;

        /// <summary>
        /// Zoom handling is registered here and released again in WindowClosed.
        /// </summary>
        public AktierKopSaljDlg()
        {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        #region Form handling events

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// When the main window already owns windows, the dialog is owned by the most recent one,
        /// so it stacks above another open dialog instead of behind it.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1] as Window;
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Initialize runs before IsUpdated is cleared, because setting the control values raises
        /// the change handlers. ShowDialog blocks until the dialog closes.
        /// </summary>
        public static void Open()
        {
            AktierKopSaljDlg d = new AktierKopSaljDlg();
            d.Initialize();
            IsUpdated = false;
            d.ShowDialog();
            d = null;
        }

        #endregion

        /// <summary>
        /// The combo boxes are filled before their Text is set from the statics, so the preset
        /// values can match existing items.
        /// </summary>
        private void Initialize()
        {
            BTNNYTRANSAKTION.Visibility = System.Windows.Visibility.Hidden;
            SetupEvents();
            LoadDepaComboBox();
            LoadBetackningComboBox("");
            Window.Title = "Registrera transaktion";
            TRANSAKTIONSTYP.Text = TransaktionsTyp;
            NAMN.Text = Namn;
            TYP.Text = Typ;
            ISIN.Text = Isin;

            #region Datum fix

            if (Datum == "")
            {
                DATUM.Value = DateTime.Now;
            }
            else
            {
                // Example: Datum "2021-03-05" and Tidpunkt "14:30" give 5 March 2021 at 14:30:00.
                // Seconds are always zero.
                int y = int.Parse(Datum.Split('-')[0]);
                int m = int.Parse(Datum.Split('-')[1]);
                int d = int.Parse(Datum.Split('-')[2]);

                int hh = int.Parse(Tidpunkt.Split(':')[0]);
                int mm = int.Parse(Tidpunkt.Split(':')[1]);

                DateTime dt = new DateTime(y, m, d, hh, mm, 0);

                DATUM.Value = dt;
            }
            #endregion
            PRISST.Text = PrisSt;
            ANTAL.Text = Antal;
            COURTAGE.Text = Courtage;
            DEPA.Text = Depa;
            SUMMA.Text = Summa;

            // The comment is shown as a single paragraph, replacing any default content of the
            // rich text box.
            Paragraph paragraph = new Paragraph(new Run(Kommentar));
            paragraph.LineHeight = 1;

            KOMMENTAR.Document.Blocks.Clear();
            KOMMENTAR.Document.Blocks.Add(paragraph);

            DisableAktieButtons();
        }

        /// <summary>
        /// Applies edit mode only. In new mode the buttons keep the state set by the XAML and
        /// Initialize.
        /// </summary>
        private void DisableAktieButtons()
        {
            if (DisableButtons == true)
            {
                BTNNYTRANSAKTION.IsEnabled = false;
                BTNAKTIELISTA.IsEnabled = false;
                BTNRENSA.IsEnabled = false;
                BTNSPARATRANSAKTION.Content = "Uppdatera";
            }
        }

        /// <summary>
        /// Setup all events for each dialog component
        /// </summary>
        private void SetupEvents()
        {
            // Only the four numeric fields get the shared textbox handling from AnyForm.
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(PRISST);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(ANTAL);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(COURTAGE);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SUMMA);
        }

        /// <summary>
        /// Loads depa combo box
        /// </summary>
        private void LoadDepaComboBox()
        {
            // Each non-empty entry is split on '_' and its second part is shown. Example: "x_ISK"
            // is listed as "ISK". An empty entry becomes an item with no content.
            List<string> depaer = WinSkattMain.Instance.GetDepaer();
            ComboBoxItem cbi = null;
            DEPA.Items.Clear();
            for (int i = 0; i < depaer.Count; i++)
            {
                cbi = new ComboBoxItem();
                string[] depa = depaer[i].Split('_');
                if (depaer[i] != "")
                {
                    cbi.Content = depa[1];
                }
                DEPA.Items.Add(cbi);
            }
            // Items are sorted by their display text, and then the default depot name is selected.
            DEPA.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
            DEPA.SelectedIndex = 0;
            DEPA.SelectedValue = "Värdepappersdepå";
        }

        /// <summary>
        /// Loads värdepapper combobox
        /// </summary>
        /// <param name="betackning"></param>
        private void LoadBetackningComboBox(string betackning = "")
        {
            // Builds the list of distinct security names from existing transactions, plus an
            // optional name to preselect.
            string namn = "";
            NAMN.Items.Clear();
            ComboBoxItem cbi = new ComboBoxItem();
            if (betackning != "")
            {
                cbi = new ComboBoxItem();
                cbi.Content = betackning;
                NAMN.Items.Add(cbi);
                namn = betackning;
            }

            // Rows are sorted by Namn, so duplicate names are adjacent and comparing each one with
            // the previous name skips repeats. Example: A, A, B gives the items A and B. Starting
            // namn at betackning keeps that name from being added twice.
            TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
            string sortering = "Namn ASC";
            DataRow[] foundRows = TransaktionerTable.Select("", sortering);
            string n = null;
            foreach (DataRow dataRow in foundRows)
            {
                // Column 2 holds the name, the same column AddOrUpdateTransaction writes Namn
                // into.
                n = dataRow[2].ToString();
                if (n != namn)
                {
                    cbi = new ComboBoxItem();
                    cbi.Content = n;
                    NAMN.Items.Add(cbi);
                    namn = n;
                }
            }
            // The list is sorted again because the preselected name was added first, out of order.
            NAMN.Items.SortDescriptions.Add(new SortDescription("Content", ListSortDirection.Ascending));
            if (betackning != "")
            {
                NAMN.SelectedValue = betackning;
            }
        }

        #region Lost focus on textboxes

        /// <summary>
        /// Recomputes the dependent numeric field from the one that lost focus. Unparsable or empty
        /// text counts as 0. For Sälj the courtage is negated, so the sum is price × quantity minus
        /// courtage. Example: price 100, quantity 10, courtage 5 gives 1005 for Köp and 995 for
        /// Sälj.
        /// </summary>
        public void LostFocusTextBox(object sender, RoutedEventArgs e)
        {
            TextBox t = sender as TextBox;

            double pris = 0;
            double.TryParse(PRISST.Text, out pris);

            double antal = 0;
            double.TryParse(ANTAL.Text, out antal);

            double courtage = 0;
            double.TryParse(COURTAGE.Text, out courtage);

            double summa = 0;
            double.TryParse(SUMMA.Text, out summa);

            if (TransaktionsTyp == "Sälj") { courtage *= -1; }

            switch (t.Name)
            {
                case "PRISST":
                    if (summa != 0)
                    {
                        // Quantity is derived from the sum only while ANTAL is empty. Example: sum
                        // 1005, courtage 5, price 100 gives 10.0000. A result that reads as
                        // infinity leaves ANTAL as it was.
                        ANTAL.Text = ((summa - courtage) / pris + "").ToLower().Contains("inf") || ANTAL.Text != "" ? ANTAL.Text : FormatString.SetNoOfDecimals((((summa - courtage) / pris) + ""), 4);
                    }
                    // Without a quantity there is no sum to compute, so only the quantity
                    // derivation above can happen.
                    if (antal == 0) { break; }
                    SUMMA.Text = ((pris * antal + courtage) + "").ToLower().Contains("inf") ? "" : FormatString.SetNoOfDecimals(((pris * antal) + courtage) + "", 2);
                    break;
                case "ANTAL":
                    if (antal == 0 || pris == 0) { break; }
                    SUMMA.Text = (((pris * antal) + courtage) + "").ToLower().Contains("inf") ? "" : FormatString.SetNoOfDecimals(((pris * antal) + courtage) + "", 2);
                    break;
                case "COURTAGE":
                    if (antal == 0 || pris == 0) { break; }
                    SUMMA.Text = ((pris * antal + courtage) + "").ToLower().Contains("inf") ? "" : FormatString.SetNoOfDecimals(((pris * antal) + courtage) + "", 2);
                    break;
                case "SUMMA":
                    // If the sum or the price is missing, the price can only be derived from the
                    // sum and the quantity, and only while PRISST is empty. Otherwise the quantity
                    // is recomputed from the sum and the price, overwriting what was there.
                    if (summa == 0 || pris == 0)
                    {
                        if (summa != 0 && antal != 0)
                        {
                            PRISST.Text = ((summa - courtage) / antal + "").ToLower().Contains("inf") || PRISST.Text != "" ? PRISST.Text : FormatString.SetNoOfDecimals(((summa - courtage) / antal) + "", 2);
                        }
                        break;
                    }
                    ANTAL.Text = ((summa - courtage) / pris + "").ToLower().Contains("inf") ? ANTAL.Text : FormatString.SetNoOfDecimals((((summa - courtage) / pris) + ""), 4);
                    break;
            }

            // All four fields are reformatted with thousand separators, whichever one triggered
            // the update.
            PRISST.Text = FormatString.ThousandSeparator(PRISST.Text);
            ANTAL.Text = FormatString.ThousandSeparator(ANTAL.Text);
            COURTAGE.Text = FormatString.ThousandSeparator(COURTAGE.Text);
            SUMMA.Text = FormatString.ThousandSeparator(SUMMA.Text);

            IsUpdated = true;
        }

        #endregion

        #region IsUpdated events

        /// <summary>
        /// These handlers only mark the dialog as changed, for the confirmation prompt in Avbryt.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsUpdated = true;
        }

        private void SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            IsUpdated = true;
        }

        private void DepaChanged(object sender, SelectionChangedEventArgs e)
        {
            IsUpdated = true;
        }

        private void TypChanged(object sender, SelectionChangedEventArgs e)
        {
            IsUpdated = true;
        }

        #endregion

        #region TransaktionsTyp changed

        /// <summary>
        /// Enables/disable fields when transaction type is a aktie split.
        /// </summary>
        private void TransaktionsTypChanged(object sender, SelectionChangedEventArgs e)
        {
            // For Split only the quantity change matters, so the price, courtage and sum fields
            // and their labels are hidden. ANTAL then accepts a minus sign for a decrease.
            if (TRANSAKTIONSTYP.SelectedItem != null)
            {
                TransaktionsTyp = (TRANSAKTIONSTYP.SelectedItem as ComboBoxItem).Content.ToString();
                if (TransaktionsTyp == "Split")
                {

                    LABELANTAL.Text = "Ökat/minskat antal med";
                    LABELANTALOKAMINSKA.Visibility = Visibility.Visible;
                    PRISST.Visibility = Visibility.Hidden;
                    LABELPRISST.Visibility = Visibility.Hidden;
                    COURTAGE.Visibility = Visibility.Hidden;
                    LABELCOURTAGE.Visibility = Visibility.Hidden;
                    SUMMA.Visibility = Visibility.Hidden;
                    LABELSUMMA.Visibility = Visibility.Hidden;

                }

                else
                {
                    LABELANTAL.Text = "Antal";
                    LABELANTALOKAMINSKA.Visibility = Visibility.Hidden;
                    // Leaving Split removes any minus sign from both the static and the field,
                    // because only Split allows negative quantities (see TextBox_KeyDown).
                    Antal = Antal.Replace("-", "");
                    ANTAL.Text = ANTAL.Text.Replace("-", "");
                    PRISST.Visibility = Visibility.Visible;
                    LABELPRISST.Visibility = Visibility.Visible;
                    COURTAGE.Visibility = Visibility.Visible;
                    LABELCOURTAGE.Visibility = Visibility.Visible;
                    SUMMA.Visibility = Visibility.Visible;
                    LABELSUMMA.Visibility = Visibility.Visible;
                }
            }

            //If form opened from default manual upload of transactions, this will update sum if price is entered.
            LostFocusTextBox(PRISST, null);

            IsUpdated = true;
        }

        #endregion

        #region Namn changed

        /// <summary>
        /// Fills up the right related fields according to other previous documented transaction
        /// </summary>
        private void NamnChanged(object sender, SelectionChangedEventArgs e)
        {
            // Fills the type and ISIN from the first matching row in "Vardepapper" (columns 1 and
            // 2). Single quotes are doubled so the name is valid inside the filter string.
            if (NAMN.SelectedItem != null)
            {
                string n = (NAMN.SelectedItem as ComboBoxItem).Content.ToString();
                VardepapperTable = WinSkattMain.Instance.TableModel.GetTable("Vardepapper");
                string s = "Namn LIKE '" + n.Replace("'", "''") + "'";
                DataRow[] foundRows = VardepapperTable.Select(s, "");
                if (foundRows.Length > 0)
                {
                    TYP.Text = foundRows[0][1].ToString();
                    ISIN.Text = foundRows[0][2].ToString();
                }
            }
            IsUpdated = true;
        }

        #endregion

        /// <summary>
        /// Checks so the values don't exceed max value
        /// </summary>
        private void KeyUp(object sender, KeyEventArgs e)
        {
            // Clears PRISST or ANTAL when its value exceeds 10,000,000. Text that cannot be parsed
            // counts as 0 and is left alone.
            TextBox t = sender as TextBox;
            if (t.Name == "PRISST" || t.Name == "ANTAL")
            {
                double d = 0;
                double.TryParse(t.Text, out d);
                if (d > 10000000)
                {
                    QuickMessage.Show("För stort tal");
                    t.Text = "";
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Blocks minus keys in every numeric field except ANTAL during a Split. Return, Up and
        /// Down move focus between the canvas controls instead of acting inside the box.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            switch (tb.Name)
            {
                case "ANTAL":
                    if ((e.Key == Key.OemMinus || e.Key == Key.Subtract) && (TransaktionsTyp != "Split"))
                    {
                        e.Handled = true;
                    }
                    break;
                case "PRISST":
                case "COURTAGE":
                case "SUMMA":
                    if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
                    {
                        e.Handled = true;
                    }
                    break;

            }
            switch (e.Key)
            {
                case Key.Right:
                    break;

                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(Canvas.Children);
                    e.Handled = true;
                    break;

                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Canvas.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(Canvas.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Shared by the new-transaction and clear buttons. IsUpdated is set whether or not the
        /// save succeeded.
        /// </summary>
        private void NyTransaktion(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
            switch (bt.Name)
            {
                case "BTNNYTRANSAKTION":
                    AddOrUpdateTransaction();
                    break;
                case "BTNRENSA":
                    Reset();
                    break;
            }
            IsUpdated = true;
        }

        /// <summary>
        /// Reloading the name list with the picked security makes sure it exists as an item and is
        /// selected.
        /// </summary>
        private void GoToAktieLista(object sender, RoutedEventArgs e)
        {
            Aktielista.Open();
            if (Aktielista.Cancel == false)
            {
                NAMN.Text = Aktielista.Beteckning;
                TYP.Text = Aktielista.Typ;
                ISIN.Text = Aktielista.ISIN;
                LoadBetackningComboBox(Aktielista.Beteckning);
            }
        }

        /// <summary>
        /// The depot list is reloaded because DepaDlg may have added or changed depots.
        /// </summary>
        private void GoToDepa(object sender, RoutedEventArgs e)
        {
            DepaDlg.Open();
            LoadDepaComboBox();
        }

        /// <summary>
        /// Checks for missing crucial fields, that the approved number of shares are correct and that NAMN and ANTAL is not to much if a selling transaction
        /// </summary>
        private bool CheckIfValid()
        {
            // A name and a quantity are always required. A price and a sum are required except for
            // Split, where those fields are hidden. Courtage is optional.
            if (NAMN.Text == "" || ((PRISST.Text == "" && TransaktionsTyp != "Split") || ANTAL.Text == "" || (SUMMA.Text == "" && TransaktionsTyp != "Split")))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Add or update transaction from dlg fields
        /// </summary>
        /// <returns>true if we were succesfull, otherwise returns false</returns>
        private bool AddOrUpdateTransaction()
        {
            //Check that all has values
            if (!CheckIfValid())
            {
                QuickMessage.Show("Obligatoriska uppgifter saknas för aktuell transaktion!", "Uppgifter saknas", QuickMessage.Type.RETRY, QuickMessage.Image.INFORMATION);
                return false;
            }


            //Here we check single units
            double antalAktierIAktuellaAbt = WinSkattMain.Instance.GetNoOfShares(NAMN.Text, DEPA.Text, GUID, DATUM.Value.Value.ToString("yyyy/MM/dd") + DATUM.Value.Value.ToString("HH:mm"));
            bool negativT = double.Parse(ANTAL.Text) < 0;
            double antalSomSkaSaljas = Math.Abs(double.Parse(ANTAL.Text));
            #region Not allowed to sell more shares than approved ones or split if the approved mount of shares are to few
            if ((antalAktierIAktuellaAbt < antalSomSkaSaljas) && (TRANSAKTIONSTYP.Text.Contains("Sälj")) ||
                (antalAktierIAktuellaAbt < antalSomSkaSaljas) && (TRANSAKTIONSTYP.Text.Contains("Split")) && negativT == true)
            {
                QuickMessage.Show("För högt antal angivet.\n Ditt nuvarande innehav vid detta tillfälle är " +
                    antalAktierIAktuellaAbt + " st.\nAvser detta aktielån/blankning så är detta inte tillåtet i denna version.", Namn, QuickMessage.Type.RETRY, QuickMessage.Image.WARNING);

                ANTAL.Text = "";
                return false;
            }
            #endregion
            #region Update settings of variables and save
            // The fields are copied back into the statics, which then act as the source for the
            // saved row.
            TransaktionsTyp = TRANSAKTIONSTYP.Text;
            Depa = DEPA.Text;
            Namn = NAMN.Text;
            Typ = TYP.Text;
            Isin = ISIN.Text;
            Datum = DATUM.Value.Value.ToString("yyyy/MM/dd");
            Tidpunkt = DATUM.Value.Value.ToString("HH:mm");
            PrisSt = PRISST.Text;
            Antal = ANTAL.Text;
            Courtage = COURTAGE.Text;
            Summa = SUMMA.Text;
            TextRange textRange = new TextRange(KOMMENTAR.Document.ContentStart, KOMMENTAR.Document.ContentEnd);
            Kommentar = textRange.Text;
            Cancel = false;
            #endregion
            #region Add to aktielista

            if (Namn == "")
            {
                Close();
            }
            WinSkattMain.AddToVardepapper(Namn, Typ, Isin);
            #endregion
            #region CheckNoOfShares

            // A second check against the total holding for the depot, with no GUID or date given.
            // In edit mode nothing is subtracted. Example: holding 100 and a new Sälj of 120
            // leaves -20, which triggers the warning. A Split of -30 leaves 70.
            antalAktierIAktuellaAbt = WinSkattMain.Instance.GetNoOfShares(Namn, Depa, "", "");
            if (DisableButtons == false)
            {
                if ((TransaktionsTyp.Contains("Split")) && double.Parse(Antal) < 0)
                {
                    antalAktierIAktuellaAbt = antalAktierIAktuellaAbt - (Math.Abs(double.Parse(Antal)));
                }
                else
                {
                    // A split increase is added. Every other new transaction subtracts Antal as it
                    // stands, and that includes Köp. The Köp case cannot trigger the warning below,
                    // because the warning only fires for Sälj and Split.
                    antalAktierIAktuellaAbt = antalAktierIAktuellaAbt - (TransaktionsTyp.Contains("Split") ? -double.Parse(Antal) : double.Parse(Antal));
                }
            }

            // Only Sälj and Split can fail here. A Köp that leaves a negative value is still
            // saved.
            if (antalAktierIAktuellaAbt < 0)
            {

                if (TransaktionsTyp.Contains("Sälj") || TransaktionsTyp.Contains("Split"))
                {
                    QuickMessage.Show("Du säljer värdepapper som ej registrerats ännu. Om detta avser ett aktielån/blankning så är detta inte tillåtet i denna versionen.", Namn, QuickMessage.Type.RETRY, QuickMessage.Image.WARNING);
                    return false;
                }
            }
            #endregion

            TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");

            #region Update or insert row
            // In edit mode exactly one row must match the GUID. Otherwise row stays null. A new
            // row gets a fresh GUID in column 0.
            DataRow row = null;
            if (DisableButtons == true)
            {
                string s = "GUID LIKE '" + GUID.Replace("'", "''") + "'";
                DataRow[] foundRows = TransaktionerTable.Select(s, "");
                if (foundRows.Length == 1)
                {
                    row = foundRows[0];
                }
            }
            else
            {
                row = TransaktionerTable.NewRow();
                row[0] = System.Guid.NewGuid().ToString();
            }
            
            double summa = 0;
            double courtage = 0;

            // The sum is stored as a number. Text that cannot be parsed becomes 0.
            double.TryParse(Summa, out summa);
            double.TryParse(Courtage, out courtage);

            row[1] = Isin;
            row[2] = Namn;
            row[3] = Datum;
            row[4] = TransaktionsTyp;
            row[5] = PrisSt;
            row[6] = Antal;
            row[7] = Courtage;
            row[8] = Typ;
            row[9] = Depa;
            row[10] = Tidpunkt;
            // Carriage returns are removed before the newline signs are converted for the file
            // format.
            row[11] = FileSerializer.Constants.FixNewlineSigns(Kommentar.Replace("\r", ""));
            // A Köp sum goes into column 12 and every other type's sum into column 13. The unused
            // column gets an empty string.
            if (TransaktionsTyp == "Köp")
            {
                row[12] = summa;
                row[13] = "";
            }
            else
            {
                row[12] = "";
                row[13] = summa;
            }
            // In edit mode the row is already in the table, so only new rows are added.
            // AcceptChanges then commits either case.
            if (!DisableButtons)
            {
                TransaktionerTable.Rows.Add(row);
            }
            TransaktionerTable.AcceptChanges();
            #endregion

            // The statics and fields are cleared for the next entry. In new mode the dialog stays
            // open.
            Reset();

            // Form 750 is re-processed so that an open form shows the new data.
            if (WinSkattMain.Instance.ActiveForm != null)
            {
                // If aktielista form open, update it
                if (WinSkattMain.Instance.ActiveForm.FormNo == 750)
                {
                    (WinSkattMain.Instance.ActiveForm as FormControlEvent).PreProcessForm();
                }
            }

            return true;
        }

        /// <summary>
        /// After a successful save an open K4 dialog is reloaded. In edit mode the dialog closes,
        /// while in new mode it stays open for more entries.
        /// </summary>
        private void SparaTransaktion(object sender, RoutedEventArgs e)
        {
            if (!AddOrUpdateTransaction())
            {
                return;
            }

            //If this dialog is from K4Dialog, update it
            if (WinSkattMain.Instance.IsK4DialogOpen)
            {
                WinSkattMain.Instance.ActiveK4Dialog.Reload();
            }

            if (DisableButtons)
            {
                Close();
            }
        }

        /// <summary>
        /// The values from NewVardepapperDlg are copied in, and the name list is reloaded so the
        /// new security is selectable.
        /// </summary>
        private void NyttVardepapper(object sender, RoutedEventArgs e)
        {
            NewVardepapperDlg.Open();
            NAMN.Text = NewVardepapperDlg.Beteckning;
            TYP.Text = NewVardepapperDlg.Typ;
            ISIN.Text = NewVardepapperDlg.ISIN;
            LoadBetackningComboBox(NewVardepapperDlg.Beteckning);
        }

        /// <summary>
        /// Restores the defaults Köp and Värdepappersdepå in both the statics and the controls.
        /// Because the statics are shared, this also clears what the next Open would show.
        /// </summary>
        private void Reset()
        {
            TransaktionsTyp = "Köp";
            Depa = "Värdepappersdepå";
            Namn = "";
            Typ = "";
            Isin = "";
            Datum = "";
            Tidpunkt = "";
            PrisSt = "";
            Antal = "";
            Courtage = "";
            Summa = "";
            Kommentar = "";

            TRANSAKTIONSTYP.Text = "Köp";
            DEPA.Text = "Värdepappersdepå";
            NAMN.Text = "";
            TYP.Text = "";
            ISIN.Text = "";
            DATUM.Value = DateTime.Now;
            PRISST.Text = "";
            ANTAL.Text = "";
            COURTAGE.Text = "";
            SUMMA.Text = "";
            KOMMENTAR.Document.Blocks.Clear();
        }

        /// <summary>
        /// In edit mode with changes, the user must confirm. Choosing CANCEL keeps the dialog open.
        /// Otherwise everything is reset, Cancel is set for the caller, and form 750 is refreshed
        /// as after a save.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            if (DisableButtons == true && IsUpdated == true)
            {
                QuickMessage.ReturnValue d = QuickMessage.Show("Vill du stänga dialogen utan att uppdatera", "Uppgifter ändrade", QuickMessage.Type.OKCANCEL);
                if (d == QuickMessage.ReturnValue.CANCEL)
                {
                    return;
                }
            }

            Reset();
            Cancel = true;
            Close();
            if (WinSkattMain.Instance.ActiveForm != null)
            {
                // If Aktielista form open, update Aktielista
                if (WinSkattMain.Instance.ActiveForm.FormNo == 750)
                {
                    (WinSkattMain.Instance.ActiveForm as FormControlEvent).PreProcessForm();
                }
            }
        }
    }
}
