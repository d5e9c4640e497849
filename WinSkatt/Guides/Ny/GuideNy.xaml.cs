namespace WinSkatt.Guides.Ny
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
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
    using CoreImportExport.SIE;

    /// <summary>
    /// Guide for a new declaration, opened by the main window. The user chooses how to start (a
    /// new declaration, one read from an SIE file, or last year's file), gives the number, name
    /// and fiscal year, and picks the forms to begin with. After ShowDialog the main window reads
    /// finished, isOpenedLastYear, isBPBF, the check boxes and the chosen SIE file, calls
    /// SetFTGInfo and creates the forms.
    /// </summary>
    public partial class GuideNy : RibbonWindow
    {
        public GuideNy(RibbonWindow mainWindow)
        {
            this.InitializeComponent();
            this.FolderSIE = GetSieDefaultMall();
        }

        public GuideNy()
        {
            this.InitializeComponent();
        }

        public bool finished = false;
        public bool isOpenedLastYear = false;
        public bool isBPBF = false;
        public bool isFysiker = false;
        public bool isDelagareEnskild = false;

        /// <summary>
        /// The SIE file chosen on the import page, null when none was chosen.
        /// </summary>
        public GuideSieImport GuideSieImportSelectedRow = null;

        /// <summary>
        /// The chosen SIE file's accounts, read when the guide finishes; null when no file was
        /// chosen or the file could not be read.
        /// </summary>
        public SieKontoImport sieKontoImport = null;

        ObservableCollection<GuideSieImport> SieImportCollection = new ObservableCollection<GuideSieImport>();

        private string folderSIE = "";
        private bool okToLoadPageImportSie = false;
        private bool isImportSieLoaded = false;
        private string _filterString = "";
        public ICollectionView _fileListViewCollection;

        public string FolderSIE
        {
            get { return folderSIE; }
            set { folderSIE = value; }
        }

        /// <summary>
        /// Whether the SIE import page may read the SIE folder when it is shown.
        /// </summary>
        public bool OkToLoadPageImportSie
        {
            get { return okToLoadPageImportSie; }
            set { okToLoadPageImportSie = value; }
        }

        public string FilterString
        {
            get { return _filterString; }
            set { _filterString = value; }
        }

        public void initGuide()
        {
            WizardCommands.GoToPage.Execute("PageStart", wizard);
            this.PageStart.BackButtonEnabled = false;
        }

        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        void WindowInitialized(object sender, EventArgs e)
        {
            // As in the other guides, the owner is the most recently opened window of the main
            // window.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            GeneralGuideFunctions.TextBox_KeyDown(sender, e);
        }

        private void keyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UIElement activeControl = Keyboard.FocusedElement as UIElement;
                if (activeControl != null)
                    activeControl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// The start choice decides the page after the start page and after the basic data page.
        /// </summary>
        private void StartChoice_Checked(object sender, RoutedEventArgs e)
        {
            if (this.PageStart == null || this.PageUppgifter == null)
                return;

            this.PageStart.NextPage = this.rB_ForegaendeAr.IsChecked == true ? "finishPage" : "PageUppgifter";
            this.PageUppgifter.NextPage = this.rB_SIE.IsChecked == true ? "ImportSIE" : "PageBlankett";
            this.OkToLoadPageImportSie = this.rB_SIE.IsChecked == true;
        }

        private void CloseWizard(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.NewSelectedPage == null)
                return;

            // Last year's file is read by the main window, so the guide ends here.
            if (e.NewSelectedPage.Name == "finishPage" && this.rB_ForegaendeAr.IsChecked == true)
            {
                this.isOpenedLastYear = true;
                this.finished = true;
                e.Handled = true;
                this.wizard.ExecuteFinish();
                return;
            }

            // The number is read trimmed from here on, as SetFTGInfo writes it.
            this.tBoxOrgnr.Text = this.tBoxOrgnr.Text.Trim();

            // Finish is enabled on the last page only (the wizard's FinishButtonEnabled is off),
            // and only with a valid number that GetTypeOfDeclaration places: it decides which main
            // form the case gets. Otherwise the user is told, as the forms tell of a bad number.
            if (e.NewSelectedPage.Name == "finishPage")
            {
                this.finishPage.FinishButtonEnabled = WinSkattMain.Instance.AnyForm.ValidatePersonNumber(this.tBoxOrgnr.Text)
                    && WinSkattMain.GetTypeOfDeclaration(this.tBoxOrgnr.Text) != WinSkattMain.DeclarationType.None;
                if (this.finishPage.FinishButtonEnabled != true)
                    QuickMessage.Show("Felaktigt person/organisationsnummer.", QuickMessage.Image.Warning);
            }

            if (e.NewSelectedPage.Name == "ImportSIE" && !isImportSieLoaded && OkToLoadPageImportSie)
            {
                OppnaSIE();
            }
            e.Handled = true;
        }

        #region SIE-import

        /// <summary>
        /// The standard SIE folder, as the other guides read it from the registry.
        /// </summary>
        private string GetSieDefaultMall()
        {
            CoreUtilities.ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Registry.CurrentUser;
            modifyRegistry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
            return modifyRegistry.Read("sie");
        }

        void ImportSIE_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isImportSieLoaded && OkToLoadPageImportSie)
            {
                OppnaSIE();
            }
        }

        void ImportSIE_LostFocus(object sender, RoutedEventArgs e)
        {
            GuideSieImportSelectedRow = (GuideSieImport)SIEImportListView.SelectedItem;
        }

        private void SIEImportListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GuideSieImportSelectedRow = (GuideSieImport)SIEImportListView.SelectedItem;

            // The chosen file's number and name fill the basic data the user has left empty.
            if (GuideSieImportSelectedRow != null)
            {
                if (this.tBoxOrgnr.Text.Length == 0)
                    this.tBoxOrgnr.Text = GuideSieImportSelectedRow.Orgnr;
                if (this.tBoxNamn.Text.Length == 0)
                    this.tBoxNamn.Text = GuideSieImportSelectedRow.Namn;
                if (this.tBoxRakenAr.Text.Length == 0)
                    this.tBoxRakenAr.Text = GuideSieImportSelectedRow.Räkenår;
            }
        }

        private void SieImportAnnan(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.SelectedPath = folderSIE;
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                folderSIE = folderDialog.SelectedPath;
                OppnaSIE();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Lists the SIE files (.se) of the SIE folder with the number, name, fiscal year, SIE level
        /// and account plan read from their #ORGNR, #FNAMN, #RAR, #SIETYP and #KONTO lines, as the
        /// SIE guide does. Files without a #FNAMN line are left out.
        /// </summary>
        private void OppnaSIE()
        {
            SieImportCollection.Clear();
            if (folderSIE == null || folderSIE.Length == 0 || !Directory.Exists(folderSIE))
            {
                QuickMessage.Show("Ingen mapp med SIE-filer är vald. Välj en annan mapp!", "SIE-filer saknas i mappen!",
                    QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
                return;
            }

            Mouse.SetCursor(Cursors.Wait);
            try
            {
                foreach (FileInfo fi in new DirectoryInfo(folderSIE).GetFiles())
                {
                    if (!fi.Name.ToLower().EndsWith(".se"))
                        continue;

                    string[] row = { "", "", "", "1", "" };
                    bool fnamnFound = false;
                    // Code page 437 is the character set SIE files are written in.
                    using (StreamReader srSIE = new StreamReader(fi.FullName, System.Text.Encoding.GetEncoding(437)))
                    {
                        string readLine;
                        while ((readLine = srSIE.ReadLine()) != null)
                        {
                            string[] parts = SplitSieLine(readLine);
                            if (parts.Length == 0)
                                continue;
                            switch (parts[0].ToUpper())
                            {
                                case "#ORGNR":
                                    if (parts.Length > 1) row[0] = parts[1];
                                    break;
                                case "#FNAMN":
                                    if (parts.Length > 1) { row[1] = parts[1]; fnamnFound = true; }
                                    break;
                                case "#RAR":
                                    // Index 0 is the current fiscal year.
                                    if (parts.Length > 3 && parts[1] == "0") row[2] = parts[2] + "-" + parts[3];
                                    break;
                                case "#SIETYP":
                                    if (parts.Length > 1) row[3] = parts[1];
                                    break;
                                case "#KONTO":
                                    // As in the SIE guide: 1010 Kassa or 1020 Postgiro/Plusgiro marks
                                    // the BAS 96 account plan.
                                    string upper = readLine.ToUpper();
                                    if ((upper.Contains("1010") && upper.Contains("KASSA")) ||
                                        (upper.Contains("1020") && (upper.Contains("POSTGIRO") || upper.Contains("PLUSGIRO"))))
                                        row[4] = "BAS96";
                                    break;
                            }
                        }
                    }

                    if (fnamnFound)
                    {
                        string orgnr = row[0];
                        if (orgnr.Length == 10 && !orgnr.Contains("-"))
                            orgnr = orgnr.Insert(6, "-");
                        SieImportCollection.Add(new GuideSieImport()
                        {
                            Filnamn = fi.Name, Orgnr = orgnr, Namn = row[1],
                            Fildatum = fi.LastWriteTime.Date.ToShortDateString(), Räkenår = row[2],
                            FilePath = fi.FullName, SIEnivå = row[3], KontoplanTyp = row[4]
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                WinSkattMain.LogException(ex);
                QuickMessage.Show("Fel vid inläsning av SIE-filer, loggfil över felet har skapats. Kontakta programvaruleverantören!",
                    "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error, false, "");
            }
            Mouse.SetCursor(Cursors.Arrow);

            SIEImportListView.ItemsSource = null;
            SIEImportListView.ItemsSource = SieImportCollection;
            _fileListViewCollection = CollectionViewSource.GetDefaultView(SIEImportListView.ItemsSource);
            this.tBlockSokvag.Text = this.folderSIE;
            this.tBlockSokvag.ToolTip = this.folderSIE;
            this.tBlockAntal.Text = SieImportCollection.Count.ToString();
            this.isImportSieLoaded = true;

            if (SieImportCollection.Count > 0)
            {
                SIEImportListView.SelectedIndex = 0;
            }
            else
            {
                QuickMessage.Show("Vald mapp innehåller inga SIE-filer. Välj en annan mapp!", "SIE-filer saknas i mappen!",
                    QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
            }
        }

        /// <summary>
        /// Splits an SIE line into its fields: fields are separated by spaces or tabs, and a field
        /// in quotes may hold spaces. Braces ({}) stand as fields of their own.
        /// </summary>
        private static string[] SplitSieLine(string line)
        {
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder current = new System.Text.StringBuilder();
            bool inQuotes = false;
            bool hasField = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                    hasField = true;
                }
                else if (!inQuotes && (c == ' ' || c == '\t'))
                {
                    if (hasField) { parts.Add(current.ToString()); current.Clear(); hasField = false; }
                }
                else
                {
                    current.Append(c);
                    hasField = true;
                }
            }
            if (hasField) parts.Add(current.ToString());
            return parts.ToArray();
        }

        public void tBoxSokChanged(object sender, TextChangedEventArgs e)
        {
            if (_fileListViewCollection == null)
                return;

            FilterString = this.tBoxSok.Text;
            _fileListViewCollection.Filter = FilterString.Length != 0 ? AllFilter : (Predicate<object>)null;
            _fileListViewCollection.Refresh();
            this.ImportSIE.NextButtonEnabled = !_fileListViewCollection.IsEmpty;
        }

        private bool AllFilter(object item)
        {
            GuideSieImport sie = item as GuideSieImport;
            string filter = this.FilterString.ToLower();
            return sie.Filnamn.ToLower().Contains(filter) || sie.Orgnr.ToLower().Contains(filter) ||
                sie.Namn.ToLower().Contains(filter) || sie.Fildatum.ToLower().Contains(filter) ||
                sie.Räkenår.ToLower().Contains(filter) || sie.SIEnivå.ToLower().Contains(filter);
        }

        #endregion

        /// <summary>
        /// The business attachments apply to a physical person only; for a company they are hidden.
        /// </summary>
        private void PageBlankett_GotFocus(object sender, RoutedEventArgs e)
        {
            bool fysiker = WinSkattMain.GetTypeOfDeclaration(this.tBoxOrgnr.Text) == WinSkattMain.DeclarationType.P1;
            Visibility visibility = fysiker ? Visibility.Visible : Visibility.Collapsed;
            this.tbNaringsBilaga.Visibility = visibility;
            this.rB_NE.Visibility = visibility;
            this.cB_Arsbokslut.Visibility = visibility;
            this.rB_NEA.Visibility = visibility;
            this.rB_Inget.Visibility = visibility;
            e.Handled = true;
        }

        private void On_Cancel(object sender, RoutedEventArgs e)
        {
            finished = false;
        }

        /// <summary>
        /// Takes the choices over: a physical person, a partner in a trading partnership, the merge
        /// case, and the chosen SIE file's accounts.
        /// </summary>
        private void FinishPage_Finish(object sender, RoutedEventArgs e)
        {
            this.finished = true;
            if (!this.isOpenedLastYear)
            {
                this.isFysiker = WinSkattMain.GetTypeOfDeclaration(this.tBoxOrgnr.Text) == WinSkattMain.DeclarationType.P1;
                this.isDelagareEnskild = this.cB_DelagareEnskild.IsChecked == true;
                this.isBPBF = this.cB_BPBF.IsChecked == true;

                if (this.rB_SIE.IsChecked == true && this.GuideSieImportSelectedRow != null)
                {
                    SieKontoImport kontoImport = new SieKontoImport();
                    SieKontoParser parser = new SieKontoParser(kontoImport, this.GuideSieImportSelectedRow.FilePath, true);
                    this.sieKontoImport = parser.Compile(false) && !parser.CancelImport ? kontoImport : null;
                }
                else
                {
                    this.GuideSieImportSelectedRow = null;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// The form an SIE file is read into for a physical person: the NE or NEA attachment, or
        /// 0 when no business attachment was chosen.
        /// </summary>
        public long GetFormNo
        {
            get
            {
                if (this.rB_NE.IsChecked == true)
                    return 187;
                if (this.rB_NEA.IsChecked == true)
                    return 188;
                return 0;
            }
        }

        /// <summary>
        /// Writes the guide's basic data into the new declaration: the number, the name and the
        /// fiscal year. The kind of declaration is set when its main form is created (CheckMainForm).
        /// </summary>
        public void SetFTGInfo()
        {
            string orgnr = this.tBoxOrgnr.Text.Trim();
            if (orgnr.Length == 10 && !orgnr.Contains("-"))
                orgnr = orgnr.Insert(6, "-");

            WinSkattMain.Instance.BasInfo.PersonNo = orgnr;
            WinSkattMain.Instance.BasInfo.Name = this.tBoxNamn.Text.Trim();
            if (this.tBoxRakenAr.Text.Trim().Length != 0)
                WinSkattMain.Instance.AppData.RakenAr = this.tBoxRakenAr.Text.Trim();
        }
    }
}
