/*
 * A WPF wizard window that lists companies (name and organisation number) read from SRU files in a
 * folder and lets the user pick one to open. InitGuide stores a start folder and shows the window
 * modally; loading it calls OppnaFile, which resolves the folder, parses each matching file
 * through ImportSRUGetPersonNoName into FileCollection, binds it to the list and re-applies the
 * sort saved in the registry. Typing in the search box filters the shared collection view, and
 * header clicks re-sort it and save the new column and direction. Finishing or double-clicking
 * copies the selected row and the folder into public fields that the caller reads after the modal
 * call returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

using Microsoft.Win32;
using System.IO;
using CoreUtilities;
using CoreSharedResources.Dialogs;
using CoreImportExport.SIE;
using CoreImportExport.SRU;
using System.Collections.ObjectModel;
using CoreTableModel;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for ImportSRU.xaml
    /// </summary>
    public partial class ImportSRU : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow // Window
    {
        /// <summary>
        /// Rows shown in the list; cleared and rebuilt on every OppnaFile call, and the same
        /// instance is bound to the ListView.
        /// </summary>
        ObservableCollection<Foretag> FileCollection = new ObservableCollection<Foretag>();
        
        private Foretag FileListSelectedRow;

        /// <summary>
        /// Header texts that may be sorted on; they double as the Foretag property names passed to
        /// SortDescription.
        /// </summary>
        ArrayList headerArray = new ArrayList(new string[2] { "Företag", "Orgnr" });

        // The direction that the items will be sorted.
        private ListSortDirection lastDirection = ListSortDirection.Ascending;

        //The header that was last clicked.
        GridViewColumn headerClicked = null;

        // The last header that was clicked.
        GridViewColumn lastHeaderClicked = null;

        /// <summary>
        /// Default view over FileCollection, shared by filtering and sorting; null until a load
        /// finds at least one entry, so searching before that does nothing.
        /// </summary>
        public ICollectionView _fileListViewCollection;
        
        /// <summary>
        /// Ursprungliga mätningar av mapp och antal filer
        /// </summary>
        private int fileCountFolderInnevarande = 0;
        
        /// <summary>
        /// Together with fileCountFolderInnevarande, records the folder's file count and the number
        /// of listed entries after the last non-empty load, for comparison on the next load.
        /// </summary>
        private int fileCountSruFiler = 0;

        /// <summary>
        /// Result fields: filled from the chosen row and the scanned folder when the wizard is
        /// finished with an "Öppna" finish text.
        /// </summary>
        public string openPath = "";
        public string nameToOpen = "";
        public string orgNoToOpen = "";

        public string pathToFiles = "";

        /// <summary>
        /// Used as registry subkeys: regKeyInne holds the import path, regKeySettings the saved
        /// sort; both are read while the window loads, so they are assigned before InitGuide.
        /// </summary>
        public string regKeyInne;
        public string regKeySettings;
        public string extensionInne;

        private string _filterString = "";

        #region Initiering Init

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportSRU()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the start folder before the modal ShowDialog call, because WindowLoaded passes
        /// pathToFiles to OppnaFile; the call returns only after the window closes.
        /// </summary>
        public void InitGuide(string path, RoutedEventArgs e)
        {
            this.pathToFiles = path;

            tBoxSok.Focus();

            /// För modal dialog
            base.ShowDialog();
        }
        #endregion Initiering

        #region WindowButtons

        /// <summary>
        /// Ladda listviews
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);

            // An empty pathToFiles makes OppnaFile fall back to the registry path or the Documents
            // folder.
            OppnaFile(pathToFiles);
        }

        /// <summary>
        /// Öppna öppna egna filer knappen
        /// </summary>
        private void OppnaAnnan(object sender, RoutedEventArgs e)
        {
            #region ImportSRU
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            ModifyRegistry rkImportSRU = new ModifyRegistry();
            rkImportSRU.BaseRegistryKey = Registry.CurrentUser;
            rkImportSRU.SubKey = this.regKeyInne;
            // Start folder priority: saved "importsrupath", then pathToFiles, then the user's
            // Documents folder.
            string value = rkImportSRU.Read("importsrupath");
            if (value != null && value.Length > 0)
            {
                fbd.SelectedPath = value;
            }
            else if (this.pathToFiles != "")
            {
                fbd.SelectedPath = this.pathToFiles;
            }
            else
            {
                fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // Unlike AndraStandardPlats, the chosen folder is only listed and not written to the
            // registry, so it is not the default next time.
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                value = fbd.SelectedPath;

                OppnaFile(value);
                e.Handled = true;
            }
            #endregion
        }

        /// <summary>
        /// Öppna filer från standardplats knappen
        /// </summary>
        private void AndraStandardPlats(object sender, RoutedEventArgs e)
        {
            #region ImportSRU
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = "Markera den mapp du vill öppna filer från";
            ModifyRegistry rkImportSRU = new ModifyRegistry();
            rkImportSRU.BaseRegistryKey = Registry.CurrentUser;
            rkImportSRU.SubKey = regKeyInne;
            string value = rkImportSRU.Read("importsrupath");
            if (value != null && value.Length > 0)
            {
                fbd.SelectedPath = value;
            }
            else if (this.pathToFiles != "")
            {
                fbd.SelectedPath = this.pathToFiles;
            }
            else
            {
                fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                value = fbd.SelectedPath;
                rkImportSRU.SubKey = regKeyInne;

                // Saving here makes the folder the default that OppnaFile reads on later loads
                // when no explicit path is given.
                rkImportSRU.Write("importsrupath", value);

                OppnaFile(value);
            }
            e.Handled = true;
            #endregion

        }

        public bool oppna { get; set; }

        public bool oppnaEgen { get; set; }

        public bool oppnaAvancerat { get; set; }

        /// <summary>
        /// Variabel för att testa att rätt öppnat egen fil
        /// </summary>
        public bool oppnaEgenOK { get; set; }
        #region Open Files
        /// <summary>
        /// Öppna filer i mappen pathTofiles, eller om pathToFiles saknas från standardplatsen
        /// </summary>
        /// <param name="pathTofiles"></param>
        public void OppnaFile(string pathTofiles = "")
        {
            Mouse.SetCursor(Cursors.Wait);
            // oppna starts true on each load; File_Cancel sets it false so the caller can tell a
            // cancel from a finish.
            oppna = true;
            oppnaEgen = false;

            ModifyRegistry rkImportSRU = new ModifyRegistry();
            rkImportSRU.BaseRegistryKey = Registry.CurrentUser;
            rkImportSRU.SubKey = this.regKeyInne;
            dataFolder = rkImportSRU.Read("importsrupath");
            string defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            // A saved path that is empty, missing or no longer on disk falls back to Documents; an
            // explicit argument below overrides both.
            if (dataFolder == "" || dataFolder == null || !Directory.Exists(dataFolder))
            {
                dataFolder = defaultPath;
            }

            if (pathTofiles.Length > 0)
            {
                dataFolder = pathTofiles;
            }

            DirectoryInfo directory = new DirectoryInfo(dataFolder);
            FileInfo[] files = directory.GetFiles();
            List<Foretag> forList = new List<Foretag>();

            // Compares with the counts recorded after the previous non-empty load; the scan below
            // still runs either way.
            if (files.Length == fileCountFolderInnevarande && fileCountSruFiler == FileCollection.Count)
            {
                tBlockSokvag.Visibility = Visibility.Visible;
                tBlockAntal.Visibility = Visibility.Visible;
                Mouse.SetCursor(Cursors.Arrow);
            }

            FileCollection.Clear();

            // The progress dialog is opened only for folders with five or more files of any kind,
            // counting non-SRU files too.
            if (files.Length >= 5)
            {
                LoadingDlg.Open(files.Length);
            }

            // i counts every file, not just matches, so the progress position tracks the
            // files.Length total given to Open.
            int i = 0;
            foreach (FileInfo tmpFileInfo in files)
            {
                i++;
                string tmpFileStr = tmpFileInfo.DirectoryName + @"\" + tmpFileInfo.Name;

                // Case-insensitive: a name must end in "sru" and contain "blanketter", e.g.
                // "BLANKETTER.SRU" matches while "INFO.SRU" does not.
                if (tmpFileInfo.Name.ToLower().EndsWith("sru") && tmpFileInfo.Name.ToLower().Contains("blanketter"))
                {
                    try
                    {
                        // One file can yield several companies; each is copied into a new Foretag
                        // before being added to the bound collection.
                        forList = ImportSRUGetPersonNoName(tmpFileStr);
                        for (int ii = 0; ii < forList.Count; ii++)
                        {
                            FileCollection.Add(new Foretag()
                            {
                                Företag = forList[ii].Företag,
                                Orgnr = forList[ii].Orgnr,
                            });
                        }
                    }
                    catch (Exception Ex)
                    {
                    }

                    if (LoadingDlg.IsOpen())
                    {
                        LoadingDlg.SetText(tmpFileInfo.Name);
                    }
                }

                if (LoadingDlg.IsOpen())
                {
                    LoadingDlg.SetCurrentElement(i);
                }

            }

            // Long paths show only their last 40 characters, e.g. a 50-character path shows "..."
            // followed by characters 10 to 49; the tooltip always holds the full path.
            if (dataFolder.Length > 40)
            {
                tBlockSokvag.Text = "..." + dataFolder.Substring(dataFolder.Length - 40);
                tBlockSokvag.ToolTip = dataFolder;
            }
            else
            {
                tBlockSokvag.Text = dataFolder;
                tBlockSokvag.ToolTip = dataFolder;
            }
            tBlockSokvag.Visibility = Visibility.Visible;

            tBlockAntal.Text = FileCollection.Count.ToString();

            tBlockAntal.Visibility = Visibility.Visible;

            if (FileCollection.Count > 0)
            {
                // Setting null first makes the ListView rebind, since assigning the same
                // collection again would not register as a change.
                FileListViewInnevarande.ItemsSource = null;
                FileListViewInnevarande.ItemsSource = FileCollection;

                _fileListViewCollection = CollectionViewSource.GetDefaultView(FileListViewInnevarande.ItemsSource);
                FileListViewInnevarande.SelectedIndex = 0;

                // Counts are recorded only when something was found, so an empty scan leaves the
                // previous values.
                fileCountFolderInnevarande = files.Length;

                fileCountSruFiler = FileCollection.Count;

                // Shows the ascending arrow on the Företag column by default; Sort clears it if
                // the saved sort names another column.
                Företag.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                if (lastHeaderClicked != null)
                {
                    if (lastHeaderClicked.Header.ToString() != "Företag")
                    {
                        lastHeaderClicked.HeaderTemplate = null;
                    }

                    lastHeaderClicked = headerClicked;
                }

                rkImportSRU.SubKey = regKeySettings;
                // Saved format is "Column-Direction", e.g. "Orgnr-Descending" sorts by org number
                // descending; a missing value or one without a hyphen falls back to
                // "Företag-Ascending", and any direction other than "Descending" means ascending.
                string savedColumn = rkImportSRU.Read("ImportSRUSavedColumn");
                if (savedColumn == null || !savedColumn.Contains("-"))
                {
                    savedColumn = "Företag-Ascending";
                }
                string[] splitColumn = savedColumn.Split('-');
                string stringColumn = splitColumn[0];
                ListSortDirection tmpDirection = ListSortDirection.Ascending;
                if (splitColumn[1] == "Descending")
                {
                    tmpDirection = ListSortDirection.Descending;
                }
                lastDirection = tmpDirection;

                // Sort also writes the column and direction back to the registry, so the saved
                // value is rewritten on every load.
                Sort(stringColumn, tmpDirection);

                wizard.ButtonContainer.FinishButton.IsEnabled = true;
            }
            else
            {
                // Shown whenever no entries were parsed, even if the folder holds other files; the
                // wizard returns to Page1 and finishing is disabled.
                QuickMessage.Show("Vald mapp innehåller inga filer. Välj en annan mapp!\nFör att nå mappen för etjänst, klicka på knappen Annan plats eller Ändra standardplats och bläddra dig fram till rätt undermapp.\nMapparna är namnsatta med datum och klockslag för filöverföringen.",
                       "Filer saknas i mappen!", QuickMessage.Type.Message,
                                        QuickMessage.Image.Warning);
                ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("Page1", wizard);

                wizard.ButtonContainer.FinishButton.IsEnabled = false;
            }

            // Closes the progress dialog on both the found and not-found paths.
            if (LoadingDlg.IsOpen())
            {
               LoadingDlg.ForceClose();
            }
           
            Mouse.SetCursor(Cursors.Arrow);

        }


        /// <summary>
        /// Hämta firmanamn och orgnr från filen filePath
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private List<Foretag> ImportSRUGetPersonNoName(string filePath)
        {
            List<Foretag> forList = new List<Foretag>();
            SieImport import = new SieImport();
            // The parser fills the SieImport's personNoList and nameList, which are read below as
            // parallel lists by index.
            SruParser parser = new SruParser(import, filePath, "0", "0", true);

            if (parser.Compile(true))
            {
                // Reading stops at the first empty org number, e.g. a list of two numbers followed
                // by "" yields two companies and ignores anything after the gap.
                for (int i = 0; i < import.personNoList.Count && import.personNoList[i] != ""; i++)
                {
                    Foretag fir = new Foretag();
                    fir.Företag = import.nameList[i];
                    fir.Orgnr = import.personNoList[i];
                    forList.Add(fir);
                }


            }
            // Returns an empty list when Compile fails.
            return forList;
        }
        #endregion Open Files

        /// <summary>
        /// Filter string that will be used to show only selected subset of records.
        /// If null or empty all records will be available.
        /// </summary>
        public string FilterString
        {
            get { return this._filterString; }
            set { this._filterString = value; }
        }

        /// <summary>
        /// Handles text changes; only the box named tBoxSok drives filtering, and FilterString is
        /// updated before the view check so the predicate always sees the latest text.
        /// </summary>
        public void tBoxSokChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt == null)
                return;

            FilterString = txt.Text;

            if (_fileListViewCollection == null)
                return;

            if (txt.Name == "tBoxSok")
            {
                if (FilterString.Length > 0)
                {
                    // AllFilter reads FilterString on each call, so Refresh is what re-evaluates
                    // rows against new text; an empty box removes the filter and shows all rows.
                    _fileListViewCollection.Filter = AllFilter;
                    _fileListViewCollection.Refresh();
                }
                else
                {
                    _fileListViewCollection.Filter = null;

                }
            }
        }

        /// <summary>
        /// All filter predicate similar like global search functionality.
        /// </summary>
        /// <param name="item">item to be filtered</param>
        /// <returns>True if it passes filter otherwise false</returns>
        private bool AllFilter(object item)
        {
            // Case-insensitive substring match on either name or org number, e.g. the text "ab"
            // keeps a company named "Abc AB".
            Foretag fItm = item as Foretag;

            return fItm.Företag.ToLower().Contains(FilterString.ToLower()) ||
                fItm.Orgnr.ToLower().Contains(FilterString.ToLower())
                ;

        }
        #endregion
        #region GridViewSorting
        /// <summary>
        /// GridViewColumn header clicked indication to set sorting to data in the column
        /// </summary>
        /// <param name="sender">GridViewColumnHeader</param>
        /// <param name="e">Event arguments</param>

        private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
        {

            // Handles clicks on any column header of the list.
            GridViewColumnHeader headerClick = e.OriginalSource as GridViewColumnHeader;
            if (headerClick != null)
            {
                // Clicks on the padding header to the right of the last column have no Column, so
                // the header text is only read when a column is present.
                headerClicked = headerClick.Column;
                string header = headerClicked != null ? headerClicked.Header.ToString() : null;

                // Clicks on headers outside headerArray are ignored and change no sort state.
                if (headerClicked != null && headerArray.IndexOf(header, 0) > -1)
                {
                    ListSortDirection direction;

                    // A newly clicked column starts descending; clicking the same column again
                    // toggles, e.g. Orgnr first click descending, second ascending, third
                    // descending.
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

                    Sort(header, direction);

                    // Remembering the column and direction is what makes the next click on it
                    // toggle rather than restart at descending.
                    lastHeaderClicked = headerClicked;
                    lastDirection = direction;
                }

            }

        }

        /// <summary>
        /// Actual sort implementation
        /// </summary>
        /// <param name="columnToSort">Property value given from column binding</param>
        /// <param name="direction">Sort direction</param>
        private void Sort(string columnToSort, ListSortDirection direction)
        {
            ListView lv = null;
            lv = FileListViewInnevarande;

            if (lv.ItemsSource == null)
                return;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(lv.ItemsSource);
            if (dataView == null)
                return;

            // Columns are matched by header text, which is also the property name sorted on.
            GridView gView = base.FindName("FileGridView") as GridView;

            //To set the sort arrow to one column  
            //and clear previous sort arrow
            for (int i = 0; i < gView.Columns.Count; i++)
            {
                GridViewColumn col = gView.Columns[i];
                if (col.Header.ToString() == columnToSort)
                {
                    // On the first sort at load no header has been clicked yet, so the found
                    // column also becomes lastHeaderClicked and no other arrow is cleared.
                    if (headerClicked == null)
                    {
                        lastHeaderClicked = col;
                    }
                    headerClicked = col;
                    break;
                }
            }

            // Arrow templates come from the window's resources: up for ascending, down for
            // descending.
            if (direction == ListSortDirection.Ascending)
            {
                headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }

            // Only one column keeps an arrow: the previously sorted column loses its template when
            // another is chosen.
            if (lastHeaderClicked != null)
            {
                if (lastHeaderClicked != headerClicked)
                {
                    lastHeaderClicked.HeaderTemplate = null;
                }
            }

            // Clears the default arrow that OppnaFile places on the Företag column when the sort
            // is on a different column.
            if (Företag.HeaderTemplate != null)
            {
                if (headerClicked.Header.ToString() != "Företag")
                {
                    Företag.HeaderTemplate = null;
                }
            }

            // save columnns sorted, and direction
            string dirStr = "";
            if (direction == ListSortDirection.Ascending)
            {
                dirStr = "Ascending";
            }
            else
            {
                dirStr = "Descending";
            }
            ModifyRegistry rkSortedColumn = new ModifyRegistry();
            rkSortedColumn.BaseRegistryKey = Registry.CurrentUser;
            rkSortedColumn.SubKey = this.regKeySettings;

            // Written on every sort, including the one applied at load, so the last chosen sort is
            // restored next time.
            rkSortedColumn.Write("ImportSRUSavedColumn", columnToSort + "-" + dirStr);

            // Existing descriptions are cleared so the view sorts by one key only.
            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(columnToSort, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();

            // After re-sorting, the first row in the new order is selected.
            lv.SelectedIndex = 0;
        }


        /// <summary>
        /// Private data property
        /// </summary>
        private string dataFolder = "";
        #endregion GridViewSorting

        #region WizardEvents
        #region FileEvents
        private void FileListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView lv = sender as ListView;

            if (lv != null)
            {
                FileListSelectedRow = (Foretag)lv.SelectedItem;

                if (FileListSelectedRow != null)
                {
                    // Finishing is disabled when the selected org number is classified as a P4
                    // declaration and enabled for any other type.
                    WinSkattMain.DeclarationType decType = WinSkattMain.GetTypeOfDeclaration(FileListSelectedRow.Orgnr);

                    if (decType == WinSkattMain.DeclarationType.P4)
                    {
                        wizard.SelectedPage.FinishButtonEnabled = false;
                    }
                    else
                    {
                        wizard.SelectedPage.FinishButtonEnabled = true;
                    }
                }

            }
        }

        private void FileListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListView lv = sender as ListView;

            if (lv.SelectedItem == null)
                return;

            // Double-clicks landing on a column header are ignored so sorting clicks don't open a
            // company.
            if (!GeneralDialogFunctions.IsInColumnHeader(e.MouseDevice.DirectlyOver as DependencyObject))
            {
                FileListSelectedRow = (Foretag)lv.SelectedItem;

                if (wizard.FinishButtonText.Contains("Öppna"))
                {

                    orgNoToOpen = FileListSelectedRow.Orgnr;
                    nameToOpen = FileListSelectedRow.Företag;
                    openPath = dataFolder;

                    // Cleared before finishing; File_Finish does nothing while FileListSelectedRow
                    // is null.
                    FileListSelectedRow = null;
                }

                // Moves to finishPage2 before finishing so the finish runs from that page.
                ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("finishPage2", wizard);
                wizard.ExecuteFinish();
            }
        }
        #endregion FileEvents

        /// <summary>
        /// Stäng
        /// </summary>
        private void File_Cancel(object sender, RoutedEventArgs e)
        {
            oppna = false;
        }

        /// <summary>
        /// Acceptera OK
        /// </summary>
        private void File_Finish(object sender, RoutedEventArgs e)
        {
            // Needs a row to have been selected; the row is then re-read from the list's current
            // selection.
            if (FileListSelectedRow != null)
            {
                FileListSelectedRow = (Foretag)FileListViewInnevarande.SelectedItem;

                // Result fields are filled only when the finish text contains "Öppna"; otherwise
                // the wizard finishes without setting them.
                if (wizard.FinishButtonText.Contains("Öppna"))
                {

                    orgNoToOpen = FileListSelectedRow.Orgnr;
                    nameToOpen = FileListSelectedRow.Företag;
                    openPath = dataFolder;
                }

                ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("finishPage2", wizard);
                wizard.ExecuteFinish();
            }

        }


        #endregion WizardEvents

    }

    /// <summary>
    /// Plain row holder; the property names Företag and Orgnr match the column headers, which lets
    /// sorting pass header text straight to SortDescription.
    /// </summary>
    public class Foretag
    {
        public string foretag;
        public string orgnr;

        public string Företag
        {
            get { return foretag; }
            set { this.foretag = value; }
        }

        public string Orgnr
        {
            get { return orgnr; }
            set { this.orgnr = value; }
        }
    }

}
