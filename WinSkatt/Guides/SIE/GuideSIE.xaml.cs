/*
 * Builds a wizard window that lists SIE accounting files (files ending in .se) from a folder, lets
 * the user pick one, and then chooses which declaration form follows. The folder comes from a
 * per-user registry value or from a folder dialog, and OppnaSIE reads the header lines of each
 * file into rows of a list view. The rows can be sorted by clicking column headers and filtered
 * with a search box. Once a row is selected, its organisation number is compared with the person
 * number in WinSkattMain's BasInfo; a mismatch routes the user through a warning page first. On
 * the form page, the declaration type derived from that number either finishes the wizard at once
 * or shows the radio buttons that GetFormNo reads afterwards.
 */
namespace WinSkatt.Guides.SIE
{
    using System;
    using System.IO;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Microsoft.Win32;
    using ActiproSoftware.Windows.Controls.Ribbon;
    using ActiproSoftware.Windows.Controls.Wizard;
    using WinSkattMainClass;
    using static GeneralGuideFunctions;
    using CoreUtilities;
    using CoreSharedResources.Dialogs;

    /// <summary>
    /// Interaction logic for GuideSIE.xaml
    /// </summary>
    public partial class GuideSIE : RibbonWindow
    {

        /// <summary>
        /// Loads the default SIE folder from the registry, so a later OppnaSIE call has a folder to
        /// scan.
        /// </summary>
        public GuideSIE(RibbonWindow mainWindow)
        {
            this.InitializeComponent();
            this.FolderSIE = GetSieDefaultMall();
        }

        /// <summary>
        /// Leaves FolderSIE empty; OppnaSIE and SIEFileExist do nothing useful until a folder is
        /// assigned.
        /// </summary>
        public GuideSIE()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set to true on the paths that pick a file or finish the wizard, and back to false by
        /// On_Cancel.
        /// </summary>
        public bool finished = false;
        public bool continueImport = true;
        public bool isNE = true;
        public bool importSIE_SIEMapp = false;
        public bool importSIE_AnnanMapp = false;
        /// <summary>
        /// Cleared when the user steps back to the import page.
        /// </summary>
        public bool sieFileIsImported = false;
        public string filNamn = "";

        /// <summary>
        /// Exactly one of these is set by PageBlankett_GotFocus, according to the declaration type
        /// derived from the selected row's organisation number.
        /// </summary>
        public bool isFysiker = false;
        public bool isAB = false;
        public bool isHB = false;
        public bool isStiftelseIdeell = false;
        public bool isUnknown = false;

        public bool isR2 = false;
        public bool isR3 = false;
        public bool isR4 = false;
        public bool isNEA = false;
        public bool isBN6 = false;
        public bool isBNE = false;
        public bool isArsbokslut = false;
        public bool isBas96 = false;
        /// <summary>
        /// Set in FinishPage_Finish when the chosen file's chart of accounts was recognised as
        /// BAS96 by OppnaSIE.
        /// </summary>
        public bool selectedFileIsBas96 = false;


        /// <summary>
        /// Backing store for SIEImportListView; OppnaSIE clears and rebuilds it on every scan.
        /// </summary>
        ObservableCollection<GuideSieImport> SieImportCollection = new ObservableCollection<GuideSieImport>();

        private string folderSIE = "";
        /// <summary>
        /// Used only in the "no files" message text.
        /// </summary>
        private string level = "1";
        public string currentPage = "";

        /// <summary>
        /// Default collection view over SieImportCollection, captured by OppnaSIE; tBoxSokChanged
        /// sets its Filter.
        /// </summary>
        public ICollectionView _fileListViewCollection;

        /// <summary>
        /// Row that the later wizard pages act on; it is refreshed on selection change, on focus
        /// loss, and when a file is chosen.
        /// </summary>
        private GuideSieImport GuideSieImportSelectedRow;

        private string _filterString = "";

        /// <summary>
        /// Becomes true only after a scan produced at least one row, so an empty folder is
        /// rescanned the next time the import page loads.
        /// </summary>
        private bool isImportSieLoaded = false;

        /// <summary>
        /// One-shot value: OppnaSIE copies it into an empty search box and then clears it, and
        /// CloseWizard skips its year check while it is non-empty.
        /// </summary>
        public string defaultOrgNo = "";

        private bool okToLoadPageImportSie = false;

        public bool returnToPageBas = false;


        GridViewColumnHeader headerClicked = new GridViewColumnHeader();
        /// <summary>
        /// Headers that may be sorted; each name must match a GuideSieImport property, because Sort
        /// uses the header text as the sort property path.
        /// </summary>
        ArrayList headerArray = new ArrayList(new string[] { "Filnamn", "Orgnr", "Namn", "Fildatum", "Räkenår", "SIEnivå" });

        /// <summary>
        /// Together with lastHeaderClicked, remembers the previous sort, so a second click on the
        /// same header reverses the direction.
        /// </summary>
        ListSortDirection lastDirection = new ListSortDirection();
        GridViewColumnHeader lastHeaderClicked;




        public void initGuide()
        {
            // Chains the current page to the ImportSIE page, so Next leads to the file list.
            wizard.SelectedPage.NextPage = (WizardPage)FindName("ImportSIE");

        }

        public void initGuide(string startPage)
        {
            // Jumps straight to the named page, then enables Next and disables Back on the import
            // page.
            WizardCommands.GoToPage.Execute(startPage, wizard);
            this.ImportSIE.NextButtonEnabled = true;
            this.ImportSIE.BackButtonEnabled = false;

        }

        /// <summary>
        ///  Window laddas
        /// </summary>
        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The registry value is compared with the exact string "0"; any other result leaves
            // the change-default-folder button enabled.
            DialogInitializeManager.Add(this);
            CoreUtilities.ModifyRegistry modifyRegistry = new CoreUtilities.ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Registry.CurrentUser;
            modifyRegistry.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableSIEMappWS";
            string readV = modifyRegistry.Read("");

            if (readV == "0")
            {
                this.btnSieAndraStandardPlats.IsEnabled = false;
            }
        }
        /// <summary>
        ///  Window initialiserad
        /// </summary>
        void WindowInitialized(object sender, EventArgs e)
        {
            // Makes the guide owned by the last window in the main window's OwnedWindows, or by
            // the main window when it owns none.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            GeneralGuideFunctions.TextBox_KeyDown(sender, e);
        }

        private void ScrollViewer_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }

        #region SIE-import 
        /// <summary>
        /// hämtar standardplats för SIE-filer i registret
        /// </summary>
        private string GetSieDefaultMall()
        {
            // The default folder lives under HKEY_CURRENT_USER in value "sie"; this also
            // overwrites FolderSIE as a side effect, besides returning it.
            CoreUtilities.ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Registry.CurrentUser;
            modifyRegistry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
            this.FolderSIE = modifyRegistry.Read("sie");
            return this.FolderSIE;
        }

        /// <summary>
        ///  kollar om SIE-file finns i mappen
        /// </summary>
        public void SieImportStandard(object sender, RoutedEventArgs e)
        {
            // Marks the import as coming from the standard folder and reloads that folder from the
            // registry before scanning.
            finished = true;
            importSIE_AnnanMapp = false;
            importSIE_SIEMapp = true;
            this.FolderSIE = GetSieDefaultMall();
            // Makes OppnaSIE prefill the search box with the user's person number, which filters
            // the list down to matching files.
            defaultOrgNo = WinSkattMain.Instance.BasInfo.PersonNo;
            OppnaSIE(sender, e);
            e.Handled = true;
        }

        /// <summary>
        ///  SIE-import från annan mapp
        /// </summary>
        private void SieImportAnnan(object sender, RoutedEventArgs e)
        {

            bool sieFileFound = false;
            // The dialog opens at the current folder; the loop repeats until the user cancels or
            // picks a folder that contains .se files.
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = folderSIE;
            while (sieFileFound == false)
            {

                if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    folderSIE = folderDialog.SelectedPath;

                    // Assigning folderSIE above also changes FolderSIE, because both use the same
                    // field, so this checks the folder just picked.
                    if (this.SIEFileExist())
                    {
                        finished = true;
                        importSIE_SIEMapp = false;
                        importSIE_AnnanMapp = true;
                        e.Handled = true;
                        defaultOrgNo = WinSkattMain.Instance.BasInfo.PersonNo;
                        OppnaSIE(sender, e);
                        // Gör så att man kommer till nästa sida i guiden.
                        WizardCommands.GoToPage.Execute("ImportSIE", this.wizard);



                        // Ends the loop after a successful scan and navigation.
                        sieFileFound = true;
                    }
                    else
                    {
                        QuickMessage.Show("Vald mapp innehåller inga SIE-filer. Välj en annan mapp!",
                            "SIE-filer saknas i mappen!",
                            QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
                        // The new dialog starts at the rejected folder, because SelectedPath is
                        // taken before FolderSIE is reset to the registry default.
                        folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                        folderDialog.SelectedPath = folderSIE;
                        FolderSIE = GetSieDefaultMall();
                    }
                }
                else
                    sieFileFound = true;
            }

        }

        /// <summary>
        ///  kollar om SIE-filer finns i standardmappen
        /// </summary>
        private bool SIEFileExist()
        {

            // An empty or null folder counts as having no files; only the top-level files of the
            // folder are checked.
            if (FolderSIE != null && FolderSIE.Length != 0)
            {
                DirectoryInfo siFolder = new DirectoryInfo(FolderSIE);
                foreach (FileInfo fi in siFolder.GetFiles())
                {
                    // The match is case-insensitive, so "DATA.SE" and "data.se" both count.
                    if (fi.Name.EndsWith(".se", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }



        /// <summary>
        /// Gör så att man kan sortera listan genom att klicka på kolumnerna
        /// </summary>
        private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
        {

            // OriginalSource is used because the Click event bubbles up from whichever header was
            // pressed.
            headerClicked = e.OriginalSource as GridViewColumnHeader;

            // Padding headers fill the space to the right of the last column and have no Column,
            // so they are skipped.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                string columnHeader = headerClicked.Column.Header.ToString();

                // om headerClicked visas upp en pil som förklarar att sorteringen är 
                // ascending eller descending.
                if (headerClicked != null && headerArray.IndexOf(columnHeader, 0) > -1)
                {
                    ListSortDirection direction;
                    // A header clicked for the first time sorts descending; clicking the same
                    // header again flips the previous direction.
                    if (headerClicked != lastHeaderClicked)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        if (lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }
                    Sort(columnHeader, direction);
                    if (direction == ListSortDirection.Ascending)
                    {
                        // The arrow templates come from the window resources and show the current
                        // direction on the active header.
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;

                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

                    }

                    if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
                    {
                        // Removes the arrow from the previously sorted column, so only one header
                        // shows an arrow.
                        lastHeaderClicked.Column.HeaderTemplate = null;
                    }
                    // filnamn är som standard med pil, för att se att det är den som sorterar.
                    // När man klickar på annat gäller pilen fortfarande filnamn, om inget annat 
                    // valts.// Så måste vi ta bort pilen på filnamn
                    if (Filnamn.HeaderTemplate != null && headerClicked.Column.Header.ToString() != "Filnamn")
                    {
                        // OppnaSIE puts an up arrow on Filnamn after every scan, without making it
                        // lastHeaderClicked, so it has to be cleared separately here.
                        Filnamn.HeaderTemplate = null;
                    }

                    lastHeaderClicked = headerClicked;
                    lastDirection = direction;
                }
            }


        }

        private void Sort(string columnToSort, System.ComponentModel.ListSortDirection direction)
        {
            // Sorting the default view reorders the rows shown, without changing the order of
            // SieImportCollection itself.
            ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(SIEImportListView.ItemsSource);
            if (dataView != null)
            {
                // Clearing first keeps the sort to a single key; without it, each click would add
                // another sort level.
                dataView.SortDescriptions.Clear();
                SortDescription srtCol = new SortDescription(columnToSort, direction);

                dataView.SortDescriptions.Add(srtCol);
                dataView.Refresh();

            }

            // After each sort the top row becomes selected, which also fires SelectionChanged and
            // updates the next page.
            this.SIEImportListView.SelectedIndex = 0;

        }



        /// laddningen av SIE-filer, kommer från knapparna före
        void ImportSIE_Loaded(object sender, RoutedEventArgs e)
        {
            // Scans at most once until a scan succeeds, and only after some action set
            // OkToLoadPageImportSie.
            if (!isImportSieLoaded && OkToLoadPageImportSie)
            {
                OppnaSIE(sender, e);
            }
        }

        /// <summary>
        /// SIE-import
        /// </summary>
        void ImportSIE_LostFocus(object sender, RoutedEventArgs e)
        {
            // Keeps the highlighted row for PageBlankett_GotFocus and the finish handler.
            GuideSieImportSelectedRow = (GuideSieImport)SIEImportListView.SelectedItem;
        }

        public string FolderSIE
        {
            get { return folderSIE; }
            set { folderSIE = value; }
        }

        public bool OkToLoadPageImportSie
        {
            get { return okToLoadPageImportSie; }
            set { okToLoadPageImportSie = value; }
        }
        /// <summary>
        /// paggar in sie-filerna
        /// </summary>
        private void OppnaSIE(object sender, RoutedEventArgs e)
        {
            // Scans each .se file in folderSIE and reads header records into a six-field row: 0
            // full path, 1 organisation number, 2 company name, 3 fiscal year, 4 SIE level
            // (default "1"), 5 chart-of-accounts type.
            ImportSIE.Caption = "Import av SIE fil";
            ArrayList sieFilesArray = new ArrayList();
            string filename = "";
            bool sieOrgNrFound = false;

            StreamReader srSIE;
            string readLine = "";

            string[] listViewRow = { "", "", "", "", "1", "" };
            bool sieFnamnFound = false;

            // The old rows are dropped before scanning, so a failed or empty scan leaves the list
            // empty.
            SieImportCollection.Clear();
            if (folderSIE != null && folderSIE.Length != 0)
            {
                Mouse.SetCursor(Cursors.Wait);
                try
                {


                    DirectoryInfo sier = new DirectoryInfo(folderSIE);
                    foreach (FileInfo fi in sier.GetFiles())
                    {
                        // A fresh array per file, because each array is stored by reference in
                        // sieFilesArray and must not be shared with the next file.
                        listViewRow = new string[]{ "", "", "", "", "1", "" };
                        if (fi.Name.ToLower().EndsWith(".se"))
                        {
                            filename = fi.DirectoryName + "\\" + fi.Name;
                            // The files are read with code page 437.
                            srSIE = new StreamReader(filename, System.Text.Encoding.GetEncoding(437));
                            sieOrgNrFound = false;
                            readLine = srSIE.ReadLine();
                            // Reads line by line to the end of the file; each record below is
                            // matched by substring, so a line can hit several checks.
                            while (readLine != null && !sieOrgNrFound)
                            {
                                if (readLine.Contains("#SIETYP"))
                                {
                                    // The digits are tried from 1 upward and the first one found
                                    // wins; for "#SIETYP 4" only "4" matches, so the level is "4".
                                    if (readLine.Contains("1") || readLine.Contains("2") || readLine.Contains("3") || readLine.Contains("4"))
                                    {
                                        if (readLine.Contains("1"))
                                            listViewRow[4] = "1";
                                        else
                                            if (readLine.Contains("2"))
                                                listViewRow[4] = "2";
                                            else
                                                if (readLine.Contains("3"))
                                                    listViewRow[4] = "3";
                                                else
                                                    listViewRow[4] = "4";
                                    }
                                }
                                // Needs at least 18 characters, which is "#ORGNR " plus an
                                // 11-character number such as "556677-8899".
                                if (readLine.Contains("#ORGNR") && readLine.Length >= 18)
                                    {
                                        if (!readLine.Contains("\t"))
                                        {
                                            if (readLine.Contains("-"))
                                            {
                                                // For "#ORGNR 556677-8899" the dash is at index 13,
                                                // so Substring(7, 11) returns the six digits before
                                                // the dash, the dash and the four after it.
                                                int first = readLine.IndexOf("-");
                                                if (first - 6 + 11 <= readLine.Length)
                                                    listViewRow[1] = readLine.Substring(first - 6, 11);
                                                else
                                                    listViewRow[1] = "";
                                            }
                                            else
                                            {
                                                readLine = readLine.Trim();
                                                // A quoted value is taken from between the first and
                                                // last quote; for "#ORGNR \"5566778899\"" that gives
                                                // "5566778899". Without quotes, the last ten
                                                // characters are used.
                                                int startIndex = readLine.IndexOf("\"");
                                                int lastIndex = readLine.LastIndexOf("\"");
                                                if (startIndex != -1 && lastIndex != -1)
                                                    listViewRow[1] = readLine.Substring(startIndex + 1, lastIndex - (startIndex + 1));
                                                else
                                                    listViewRow[1] = readLine.Substring(readLine.Length - 10);

                                                if (listViewRow[1].Length == 10)
                                                {
                                                    // A bare ten-digit number gets a dash after the
                                                    // sixth digit, so "5566778899" becomes "556677-8899"
                                                    // and matches the dashed form.
                                                    listViewRow[1] = listViewRow[1].Insert(6, "-");
                                                }

                                            }
                                        }
                                        else
                                        {
                                            // Double tabs are collapsed once, so that field 1
                                            // after splitting is the value, not an empty string.
                                            readLine = System.Text.RegularExpressions.Regex.Replace(readLine, "\t\t", "\t");
                                            string[] readlineRow = readLine.Split('\t');
                                            listViewRow[1] = readlineRow[1].ToString();
                                        }

                                    }

                                if (readLine.Contains("#FNAMN"))
                                {
                                    // Only files with an #FNAMN record are listed; its presence is
                                    // what adds the row and stores the file path.
                                    sieFnamnFound = true;
                                    listViewRow[0] = filename;
                                    if (!readLine.Contains("\t"))
                                    {
                                        // Takes everything after the first space and strips the
                                        // quotes, so "#FNAMN \"Firma X\"" yields Firma X.
                                        listViewRow[2] = readLine.Substring(readLine.IndexOf(" "), readLine.Length - readLine.IndexOf(" ")).Trim().Replace("\"", "");
                                    }
                                    else
                                    {
                                        readLine = System.Text.RegularExpressions.Regex.Replace(readLine, "\t\t", "\t");
                                        string[] readlineRow = readLine.Split('\t');
                                        listViewRow[2] = readlineRow[1].ToString().Trim().Replace("\"", "");
                                    }
                                }

                                // Lines containing "-1" are skipped, so "#RAR -1 ..." is ignored
                                // and only the other year records (such as "#RAR 0 ...") are used.
                                if (readLine.Contains("#RAR") && !readLine.Contains("-1") && readLine.Length >= 18)
                                {
                                    if (!readLine.Contains("\t"))
                                    {
                                        // For "#RAR 0 20120101 20121231" the text after the first
                                        // "0" is " 20120101 20121231", which gives
                                        // "20120101-20121231": start date, dash and end date.
                                        string tmpRAr = readLine.Substring(readLine.IndexOf("0") + 1, readLine.Length - (readLine.IndexOf("0") + 1)).Trim().Replace("\"", "");
                                        if (tmpRAr.Length != 0)
                                        {
                                            string[] rakenvar = tmpRAr.Split(' ');
                                            listViewRow[3] = rakenvar[0].Trim() + "-" + rakenvar[rakenvar.Length - 1].Trim();
                                        }
                                    }
                                    else
                                    {
                                        readLine = System.Text.RegularExpressions.Regex.Replace(readLine, "\t\t", "\t");
                                        string[] readlineRow = readLine.Split('\t');
                                        // Three tab-separated fields hold one date, which is kept
                                        // as is; four fields hold start and end, which are joined
                                        // with a dash.
                                        if (readlineRow.Length == 3)
                                        {
                                            listViewRow[3] = readlineRow[2].ToString().Trim();
                                        }
                                        if (readlineRow.Length == 4)
                                        {
                                            listViewRow[3] = readlineRow[2].ToString().Trim() + "-" + readlineRow[3].ToString().Trim();
                                        }

                                    }
                                }

                                if (readLine.Contains("#KONTO"))
                                {
                                    // The line is upper-cased, so the name tests ignore case.
                                    readLine = readLine.ToUpper();
                                    // Account 1010 named KASSA, or 1020 named POSTGIRO or
                                    // PLUSGIRO, marks the file's chart of accounts as BAS96.
                                    if ((readLine.Contains("1010") && readLine.Contains("KASSA")) ||
                                        (readLine.Contains("1020") && (readLine.Contains("POSTGIRO") || readLine.Contains("PLUSGIRO"))))
                                    {
                                        listViewRow[5] = "BAS96";
                                    }
                                }

                                readLine = srSIE.ReadLine();
                            }
                            srSIE.Close();

                            if (sieFnamnFound)
                            {
                                // The row is added only after the whole file has been read, so
                                // later records can still fill in fields.
                                sieFilesArray.Add(listViewRow);
                                sieFnamnFound = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Any error stops the scan, but the rows already gathered are still added to
                    // the list below.
                    WinSkattMain.LogException(ex);
                    QuickMessage.Show("Fel vid inläsning av SIE-filer, loggfil över felet har skapats. Kontakta programvaruleverantören!",
                        "Fel",
                   QuickMessage.Type.OK, QuickMessage.Image.Error, false, "");
                }
                foreach (string[] fields in sieFilesArray)
                {
                    System.IO.FileInfo fInfo = new System.IO.FileInfo(fields[0]);
                    // Filnamn shows only the file name, while FilePath keeps the full path that
                    // PageBlankett_GotFocus later copies into filNamn.
                    SieImportCollection.Add(new GuideSieImport() { Filnamn = fInfo.Name, Orgnr = fields[1], Namn = fields[2], Fildatum = fInfo.LastWriteTime.Date.ToShortDateString(), Räkenår = fields[3], FilePath = fields[0], SIEnivå = fields[4], KontoplanTyp = fields[5] });
                }
                if (SieImportCollection.Count > 0)
                {
                    // Setting ItemsSource to null first forces the list view to rebind to the same
                    // collection instance.
                    SIEImportListView.ItemsSource = null;
                    SIEImportListView.ItemsSource = SieImportCollection;
                    _fileListViewCollection = CollectionViewSource.GetDefaultView(SIEImportListView.ItemsSource);
                    SIEImportListView.SelectedIndex = 0;
                    // Sets the wizard's next page from the preselected first row.
                    SIEImportCheckPersonNo();
                    this.isImportSieLoaded = true;

                    // After a scan the list is sorted by file name ascending, and the arrow is
                    // shown on that header.
                    Filnamn.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;

                    // Är en header clickad?
                    if (lastHeaderClicked != null)
                    {   // Är det filnamn som är clickad?
                        if (lastHeaderClicked.Column.Header.ToString() != "Filnamn")
                        {
                            // Clears the arrow of a previously sorted column other than Filnamn,
                            // because the sort is being reset to file name.
                            lastHeaderClicked.Column.HeaderTemplate = null;
                        }
                        lastHeaderClicked = headerClicked;
                    }

                    Sort("Filnamn", ListSortDirection.Ascending);

                    if (this.folderSIE.Length > 55)
                    {
                        // Paths longer than 55 characters show "..." plus the last 55 characters;
                        // a 70-character path loses its first 15. The tooltip always shows the
                        // full path.
                        tBlockSokvag.Text = "..." + this.folderSIE.Substring(this.folderSIE.Length - 55);
                        this.tBlockSokvag.ToolTip = this.folderSIE;

                    }
                    else
                    {
                        this.tBlockSokvag.Text = this.folderSIE;
                        this.tBlockSokvag.ToolTip = this.folderSIE;
                    }
                    this.tBlockAntal.Text = SieImportCollection.Count.ToString();

                    // A search the user already typed is kept; otherwise the one-shot defaultOrgNo
                    // is applied and then cleared.
                    if (this.tBoxSok.Text.Length == 0 && this.defaultOrgNo.Length != 0)
                    {
                        this.tBoxSok.Text = defaultOrgNo;
                    }
                    this.defaultOrgNo = "";

                    if (_fileListViewCollection.IsEmpty)
                    {
                        // defaultOrgNo is empty at this point, so when the view shows no rows this
                        // empties the search box.
                        this.tBoxSok.Text = this.defaultOrgNo;

                    }
                }
                else
                {
                    QuickMessage.Show("Vald mapp innehåller inga SIE" + level + "-filer . Välj en annan mapp!", 
                        "SIE-filer saknas i mappen!",
                   QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
                    // A folder without listed files makes FolderSIE fall back to the registry
                    // default.
                    FolderSIE = GetSieDefaultMall();
                }
                Mouse.SetCursor(Cursors.Arrow);
            }
        }


        private void SIEImportListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SIEImportCheckPersonNo();
            // Any selection allows the import page to rescan the next time it loads.
            this.OkToLoadPageImportSie = true;
        }

        private void SIEImportListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Ignores double-clicks when nothing has captured the mouse or when the capturing
            // element is not a ListView.
            if (e.MouseDevice.Captured == null)
            {
                return;
            }
            if (e.MouseDevice.Captured.GetType() == typeof(ListView))
            {
                ChoseSieFile();
            }

        }

        private void SIEImportListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ChoseSieFile();
            }
        }

        private void ChoseSieFile()
        {
            GuideSieImportSelectedRow = (GuideSieImport)SIEImportListView.SelectedItem;

            if (GuideSieImportSelectedRow != null)
            {
                // This local shadows the defaultOrgNo field, which stays unchanged here.
                string defaultOrgNo = WinSkattMain.Instance.BasInfo.PersonNo;
                // When BasInfo has no person number, any file goes straight to the form page;
                // otherwise a different organisation number leads to the warning page.
                if (GuideSieImportSelectedRow.Orgnr != defaultOrgNo && defaultOrgNo.Length != 0)
                {
                    SIEImportPersonNoWarn.NextPage = "SIEImportPersonNoWarn";
                    WizardCommands.GoToPage.Execute("SIEImportPersonNoWarn", wizard);
                }
                else
                {
                    ImportSIE.NextPage = "PageBlankett";
                    WizardCommands.GoToPage.Execute("PageBlankett", wizard);
                }
            }
            this.OkToLoadPageImportSie = true;
        }

        private void SIEImportCheckPersonNo()
        {
            // Only sets where Next leads, without navigating; ChoseSieFile makes the same
            // comparison and also navigates.
            GuideSieImportSelectedRow = (GuideSieImport)SIEImportListView.SelectedItem;
            if (GuideSieImportSelectedRow != null)
            {
                string defaultOrgNo = WinSkattMain.Instance.BasInfo.PersonNo;
                if (GuideSieImportSelectedRow.Orgnr != defaultOrgNo && defaultOrgNo.Length != 0)
                {
                    ImportSIE.NextPage = "SIEImportPersonNoWarn";
                }
                else
                {
                    ImportSIE.NextPage = "PageBlankett";
                }
            }
        }

        private void SIEImportPersonNoWarn_Click(object sender, RoutedEventArgs e)
        {


            ActiproSoftware.Windows.Controls.Wizard.CommandButton personNoWarnClicked = sender as ActiproSoftware.Windows.Controls.Wizard.CommandButton;
            // Relies on the button title: "Nej" returns to the file list, and any other title
            // continues to the form page.
            if (personNoWarnClicked.Title == "Nej")
            {
                WizardCommands.GoToPage.Execute("ImportSIE", wizard);
            }
            else
            {
                WizardCommands.GoToPage.Execute("PageBlankett", wizard);
            }
        }


        // Frågan om SIE_import > Personnummerkontroll skall visas
        private void SIEImportPrevious_GotFocus(object sender, RoutedEventArgs e)
        {
            // Going back resets the import flag and allows the list to be rescanned.
            sieFileIsImported = false;
            OkToLoadPageImportSie = true;
        }

        private void On_Cancel(object sender, RoutedEventArgs e)
        {
            finished = false;
        }
        #endregion


        /// <summary>
        /// Gör så att man kan ändra standardplatsen
        /// </summary>
        private void SieAndraStandardPlats(object sender, RoutedEventArgs e)
        {
            string sieMapp;
            System.Windows.Forms.FolderBrowserDialog foldDialog = new System.Windows.Forms.FolderBrowserDialog();
            // The dialog is rooted at My Computer and starts at the stored folder, or at C:\SIE
            // when none is stored.
            foldDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            foldDialog.Description = "Markera den mapp du vill läsa in SIE-filer från";

            CoreUtilities.ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Registry.CurrentUser;
            modifyRegistry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
            sieMapp = modifyRegistry.Read("sie");
            if (sieMapp != null && sieMapp.Length != 0)
            {
                foldDialog.SelectedPath = sieMapp;
            }
            else
            {
                foldDialog.SelectedPath = "C:\\SIE";
            }


            if (foldDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                sieMapp = foldDialog.SelectedPath;
                modifyRegistry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
                // The chosen folder is saved as the new default before its files are checked, so
                // it is kept even when it holds no .se files.
                modifyRegistry.Write("sie", sieMapp);
                FolderSIE = sieMapp;
                this.OkToLoadPageImportSie = true;

                if (!this.SIEFileExist())
                {
                    QuickMessage.Show("Vald mapp innehåller inga SIE-filer. Välj en annan mapp!",
                        "SIE-filer saknas i mappen!",
                        QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
                    // Rereads the registry value written above, which is the newly chosen folder.
                    FolderSIE = GetSieDefaultMall();
                }
                else
                {
                    defaultOrgNo = WinSkattMain.Instance.BasInfo.PersonNo;
                    // A folder with files is scanned at once, with the user's person number as the
                    // prefilled search.
                    OppnaSIE(sender, e);
                }
            }

            e.Handled = true;
        }

        #region hantering av tangentbordskommandon

        /// <summary>
        ///  metoden hanterar tangentbordskommandon som knytts till händelser i programvaran
        /// </summary>
        private void keyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            System.Windows.Input.Key ky = e.Key;
            switch (ky)
            {
                case Key.Return:
                    // Return moves focus to the next control, the way Tab does.
                    FocusNextCtrl();
                    break;
            }
        }

        private static void FocusNextCtrl()
        {
            // This TextBox is used only for its type when checking the newly focused element.
            TextBox ctrtxBox = new TextBox();
            FocusNavigationDirection fnDir = FocusNavigationDirection.Next;
            TraversalRequest tvRequest = new TraversalRequest(fnDir);
            UIElement activeControl = Keyboard.FocusedElement as UIElement;
            
            if (activeControl != null)
            {
                activeControl.MoveFocus(tvRequest);
                // The type must be exactly TextBox (a derived type does not match), and then all
                // its text is selected, so typing replaces it.
                if (((UIElement)(UIElement)(Keyboard.FocusedElement as UIElement)).GetType() == ctrtxBox.GetType())
                {
                    ctrtxBox = (TextBox)((UIElement)Keyboard.FocusedElement as UIElement);
                    ctrtxBox.SelectAll();
                }
            }
        }
        #endregion

        /// <summary>
        /// navigationsguide del 2 
        /// </summary>
        private void PageBlankett_GotFocus(object sender, RoutedEventArgs e)
        {
            if (GuideSieImportSelectedRow != null)
            {
                // Stores the selected file's full path for the caller.
                filNamn = GuideSieImportSelectedRow.FilePath;
                // The declaration type is derived from the selected row's organisation number;
                // without a selected row, nothing on the page changes.
                switch (WinSkattMain.GetTypeOfDeclaration(GuideSieImportSelectedRow.Orgnr))
                {
                    case WinSkattMain.DeclarationType.P1:
                        isFysiker = true;
                        // For P1, NE is preselected when none of NE, NEA or Inget is checked, and
                        // the R2–R4 options are hidden.
                        if (rB_NE.IsChecked == false &&
                            rB_NEA.IsChecked == false &&
                            rB_Inget.IsChecked == false)
                        {
                            rB_NE.IsChecked = true;
                        }
                        tbRakenSchema = (TextBlock)FindName("tbRakenSchema");
                        tbRakenSchema.Visibility = Visibility.Hidden;
                        rB_R2 = (RadioButton)FindName("rB_R2");
                        rB_R2.IsEnabled = false;
                        rB_R2.Visibility = Visibility.Hidden;
                        rB_R3 = (RadioButton)FindName("rB_R3");
                        rB_R3.IsEnabled = false;
                        rB_R3.Visibility = Visibility.Hidden;
                        rB_R4 = (RadioButton)FindName("rB_R4");
                        rB_R4.IsEnabled = false;
                        rB_R4.Visibility = Visibility.Hidden;
                        break;

                    // For P2, P3 and P4 the matching R option is checked and the wizard finishes
                    // at once, so GetFormNo returns that option's form number.
                    case WinSkattMain.DeclarationType.P2:
                        isAB = true;
                        rB_R2.IsChecked = true;
                        finished = true;
                        WizardCommands.GoToPage.Execute("finishPage2", this.wizard);
                        this.wizard.ExecuteFinish();
                        break;

                    case WinSkattMain.DeclarationType.P3:
                        isStiftelseIdeell = true;
                        rB_R3.IsChecked = true;
                        finished = true;
                        WizardCommands.GoToPage.Execute("finishPage2", this.wizard);
                        this.wizard.ExecuteFinish();
                        break;

                    case WinSkattMain.DeclarationType.P4:
                        isHB = true;
                        rB_R4.IsChecked = true;
                        finished = true;
                        WizardCommands.GoToPage.Execute("finishPage2", this.wizard);
                        this.wizard.ExecuteFinish();
                        break;

                    // An unknown type shows and enables every form option and checkbox, so the
                    // user chooses.
                    case WinSkattMain.DeclarationType.None:
                        isUnknown = true;
                        tbRakenSchema = (TextBlock)FindName("tbRakenSchema");
                        tbRakenSchema.Visibility = Visibility.Visible;
                        rB_R2 = (RadioButton)FindName("rB_R2");
                        rB_R2.IsEnabled = true;
                        rB_R2.Visibility = Visibility.Visible;
                        rB_R3 = (RadioButton)FindName("rB_R3");
                        rB_R3.IsEnabled = true;
                        rB_R3.Visibility = Visibility.Visible;
                        rB_R4 = (RadioButton)FindName("rB_R4");
                        rB_R4.IsEnabled = true;
                        rB_R4.Visibility = Visibility.Visible;
                        rB_NE = (RadioButton)FindName("rB_NE");
                        rB_NE.IsEnabled = true;
                        rB_NE.Visibility = Visibility.Visible;
                        rB_NEA = (RadioButton)FindName("rB_NEA");
                        rB_NEA.IsEnabled = true;
                        cB_Arsbokslut = (CheckBox)FindName("cB_Arsbokslut");
                        cB_Arsbokslut.IsEnabled = true;
                        cB_Arsbokslut.Visibility = Visibility.Visible;
                        rB_NEA.Visibility = Visibility.Visible;
                        rB_Inget = (RadioButton)FindName("rB_Inget");
                        rB_Inget.IsEnabled = true;
                        rB_Inget.Visibility = Visibility.Visible;
                        tbBerBilaga = (TextBlock)FindName("tbBerBilaga");
                        tbBerBilaga.Visibility = Visibility.Visible;
                        cB_BN6 = (CheckBox)FindName("cB_BN6");
                        cB_BN6.IsEnabled = true;
                        cB_BN6.Visibility = Visibility.Visible;
                        cB_Bas96 = (CheckBox)FindName("cB_Bas96");
                        cB_Bas96.IsEnabled = true;
                        cB_Bas96.Visibility = Visibility.Visible;
                        cB_BNE = (CheckBox)FindName("cB_BNE");
                        cB_BNE.IsEnabled = true;
                        cB_BNE.Visibility = Visibility.Visible;
                        break;
                }
            }
            e.Handled = true;
        }


        /// <summary>
        ///  stänger guiden vid navigering till finishPage2
        /// </summary>
        private void CloseWizard(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // Reaching finishPage2 in any way finishes the wizard.
            if (e.NewSelectedPage.Name == "finishPage2")
            {
                this.finished = true;
                e.Handled = true;
                WizardCommands.GoToPage.Execute("finishPage2", wizard);
                this.wizard.ExecuteFinish();
            }

            // Applies only when the one-shot defaultOrgNo has been cleared and the fiscal year has
            // 17 characters, such as "20120101-20121231".
            if (e.NewSelectedPage.Name == "PageBlankett" && GuideSieImportSelectedRow != null
                    && GuideSieImportSelectedRow.rakenAr.Length == 17 && this.defaultOrgNo.Length == 0)
            {
                string rakenAr = "";
                // Characters 9 to 16 are the end date; for the example they are "20121231", whose
                // first four digits give 2012.
                rakenAr = GuideSieImportSelectedRow.rakenAr.Substring(9, 8);

                long closingYear;
                if (long.TryParse(rakenAr.Substring(0, 4), out closingYear))
                {
                    // Any other closing year, for example 2013, only shows a warning; navigation
                    // is not stopped.
                    if (closingYear != long.Parse("2012"))
                    {
                        QuickMessage.Show("Räkenskapsåret avslutas inte under 2012. I denna version kan man endast göra deklarationer för räkenskapsår som avslutats under 2012.", QuickMessage.Image.Warning);
                    }
                }
            }
            e.Handled = true;
        }

        private void FinishPage_Finish(object sender, RoutedEventArgs e)
        {
            this.finished = true;
            // The BAS96 mark comes from the #KONTO check in OppnaSIE.
            if (this.GuideSieImportSelectedRow != null && this.GuideSieImportSelectedRow.KontoplanTyp == "BAS96")
            {
                this.selectedFileIsBas96 = true;
            }

            e.Handled = true;
        }

        /// <summary>
        ///  hämtar blankettnummer från radioknapparna (sista guidesidan)
        /// </summary>
        public long GetFormNo
        {
            get
            {
                // The options are checked in this fixed order and the first checked one wins; 0
                // means no option is checked.
                if (this.rB_R2.IsChecked == true && rB_R2.IsChecked.HasValue)
                {
                    return 136;
                }
                if (this.rB_R3.IsChecked == true && rB_R3.IsChecked.HasValue)
                {
                    return 191;
                }
                if (this.rB_R4.IsChecked == true && rB_R4.IsChecked.HasValue)
                {
                    return 141;
                }
                if (this.rB_NE.IsChecked == true && rB_NE.IsChecked.HasValue)
                {
                    return 187;
                }
                if (this.rB_NEA.IsChecked == true && rB_NEA.IsChecked.HasValue)
                {
                    return 188;
                }
                return 0;
            }
        }



        public string FilterString
        {
            get { return _filterString; }
            set { _filterString = value; }
        }

        /// kod som hanterar olika sökalternativ
        /// filnamn
        /// orgnr
        /// företagsnamn
        /// räkenskapsperiod


        /// <summary>
        /// okontrollerade event som sker i listan
        /// </summary>
        public void tBoxSokChanged(object sender, TextChangedEventArgs e)
        {
            TextBox ctrlTxtbox = sender as TextBox;

            if (ctrlTxtbox != null)
            {
                // The search text is stored for AllFilter before the view is refiltered.
                FilterString = ctrlTxtbox.Text;
                if (ctrlTxtbox.Name == "tBoxSok")
                {
                    if (FilterString.Length != 0)
                    {
                        // A non-empty search installs the filter and refreshes the view, so the
                        // rows are filtered again on every keystroke.
                        _fileListViewCollection.Filter = AllFilter;
                        _fileListViewCollection.Refresh();
                    }
                    else
                    {
                        _fileListViewCollection.Filter = null;
                    }

                    // Next is disabled while the search leaves no visible rows, so no file can be
                    // chosen from an empty list.
                    if (_fileListViewCollection.IsEmpty)
                    {
                        this.wizard.SelectedPage.NextButtonEnabled = false;
                    }
                    else
                    {
                        wizard.SelectedPage.NextButtonEnabled = true;
                    }
                }
            }
        }

        private bool AllFilter(object item)
        {
            GuideSieImport sie = item as GuideSieImport;
            // Case-insensitive substring match over all six displayed fields; "5566" matches
            // organisation number "556677-8899" as well as any file name containing those digits.
            return sie.Filnamn.ToLower().Contains(this.FilterString.ToLower()) ||
                sie.Orgnr.ToLower().Contains(this.FilterString.ToLower()) ||
                sie.Namn.ToLower().Contains(this.FilterString.ToLower()) ||
                 sie.Fildatum.ToLower().Contains(this.FilterString.ToLower()) ||
                  sie.Räkenår.ToLower().Contains(this.FilterString.ToLower()) ||
                  sie.SIEnivå.ToLower().Contains(this.FilterString.ToLower());
        }
    }
}
