/*
 * Lists annual-accounts files from a folder in a wizard dialog so the user can pick one to open,
 * with separate lists for the current and the previous year. The folder comes from a per-user
 * registry value unless one is passed in. OppnaFile deserializes each file with the right
 * extension, reads company name, org number and customer number, and fills the active year's
 * collection. The Loaded handler triggers the first load, so the registry keys and extensions must
 * be set before InitGuide shows the dialog. isThisYear selects which collection, list view, labels
 * and registry key each step uses. Header clicks and a saved setting drive one shared sort
 * routine, the search boxes filter the shown view, and finishing or double-clicking puts the
 * chosen file's path in openPath for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace WinSkatt.Guides.Oppna
{
    /// <summary>
    /// Interaction logic for GuideOppna.xaml
    /// </summary>
    public partial class GuideOppna : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Row chosen in whichever list is shown. File_Finish checks it for null to decide whether
        /// anything can be opened.
        /// </summary>
        private FileList FileListSelectedRow;       // där det markerade objektet sparas
        /// <summary>
        /// Reloaded from the saved setting on each successful load. A header click on the same
        /// column flips it.
        /// </summary>
        private System.ComponentModel.ListSortDirection lastDirection;  // Kolumndatat i GridView ska kunna sorteras stigande/fallande och spara det senaste valet
        /// <summary>
        /// Sort points this at the column being sorted. lastHeaderClicked is the column whose arrow
        /// has to be removed when another column takes over.
        /// </summary>
        private System.Windows.Controls.GridViewColumn headerClicked;   // aktuell kolumn
        private System.Windows.Controls.GridViewColumn lastHeaderClicked;   // senast vald kolumn               
        /// <summary>
        /// Stays null until a load lists at least one file, and while null the search handler only
        /// stores the text.
        /// </summary>
        public ICollectionView _fileListViewCollection;                   // Den Lista som ska filtreras
        public ICollectionView _fileListViewCollectionForegaende;        // Den Lista som ska filtreras avseende föregående år

        /// <summary>
        /// Kept across reloads: OppnaFile clears and refills it only when its cache check fails.
        /// </summary>
        private ObservableCollection<FileList> FileCollection = new ObservableCollection<FileList>();                   // klassen där alla filuppgifter sparas, avser innevarande år
        private ObservableCollection<FileList> FileCollectionForegaende = new ObservableCollection<FileList>();        // klassen där alla filuppgifter sparas, avser föregående år
        /// <summary>
        /// Only headers whose text is in this list react to clicks, and Sort also uses these texts
        /// as FileList property names.
        /// </summary>
        private ArrayList headerArray = new ArrayList(new string[] { "Företag", "Filnamn", "Orgnr", "Kundnr", "Fildatum" });  // innehåller kolumnrubriker

        public string openPath = "";                        // anger filsökväg till den fil användaren vill öppna.
        /// <summary>
        /// When non-empty, OppnaFile lists only files whose org number equals this value, in either
        /// year.
        /// </summary>
        public string importedPnoBLA = "";                  // anger orgnummer hos innevarande fil som ska öppnas

        private string _filterString = "";                  // används till sökfunktion
        /// <summary>
        /// These counters hold the folder's total file count and the listed row count from the last
        /// load that found files. OppnaFile compares them to skip re-reading an unchanged folder.
        /// </summary>
        private int fileCountFolderInnevarande = 0;         // används till filslussning av korrekt fil          
        private int fileCountBokslutsFilerInnevarande = 0;  // används till filslussning av korrekt fil 
        private int fileCountFolderForegaende = 0;           // används till filslussning av korrekt fil          
        private int fileCountBokslutsFilerForegaende = 0;   // används till filslussning av korrekt fil 

        /// <summary>
        /// Folder actually scanned by the latest OppnaFile call, after all fallbacks.
        /// </summary>
        private string dataFolder = "";                     // används till filslussning av korrekt fil 
        private string loadedFolderInnevarande = "";        // katalogen som senast lästes in för innevarande år
        private string loadedFolderForegaende = "";         // katalogen som senast lästes in för föregående år

        public string regKeyInne = "";                      // registerKeyn till den katalogen som kolades kommer ifrån till filerna avseende innevarande år.
        public string regKeyFore = "";                      // registerKeyn till den katalogen som kolades kommer ifrån till filerna avseende föregående år.
        /// <summary>
        /// Holds the OpenFileSavedColumn value with the latest sort choice.
        /// </summary>
        public string regKeySettings = "";                  // registerKeyn till inställningarna.

        /// <summary>
        /// Compared with string.EndsWith against each file name in OppnaFile.
        /// </summary>
        public string extensionInne = "";                   // anger den filtyp som söks när man skall lista/öppna filerna avseende innevarande år.  e.g. .lsk
        public string extensionFore = "";                   // anger den filtyp som söks när man skall lista/öppna filerna avseende föregående år.  e.g. .lsk
        
        public bool isThisYear {   // anger om användaren vill öppna filer för innevarande år eller föregående år
            get;
            set;
        }

        /// <summary>
        /// Every OppnaFile call sets this true and File_Cancel sets it false, so after the dialog
        /// closes it tells the caller whether the user cancelled.
        /// </summary>
        public bool oppna   // anger att OK trycktes på att öppna fil.
        {
            get;
            set;
        }
        /// <summary>
        /// OppnaFile resets this to false on every load.
        /// </summary>
        public bool oppnaEgen
        {
            get;
            set;
        }

        public bool oppnaAvancerat
        {
            get;
            set;
        }
        public bool oppnaEgenOK
        {
            get;
            set;
        }

        /// <summary>
        /// Shared by both search boxes. Whichever box changed last writes its text here, and
        /// AllFilter reads it for both views.
        /// </summary>
        public string FilterString
        {
            get
            {
                return _filterString;
            }
            set
            {
                _filterString = value;
            }
        }

        public GuideOppna()
        {
            InitializeComponent();
         }

        /// <summary>
        /// Sets the year mode before ShowDialog, so the first OppnaFile from the Loaded handler
        /// reads the right registry key. In previous-year mode the caption gets a suffix.
        /// ShowDialog blocks until the wizard closes, so the caller can read openPath and oppna
        /// once this returns.
        /// </summary>
        public void InitGuide(bool thisYear, RoutedEventArgs e)
        {
            isThisYear = thisYear;
            if (!isThisYear)
                this.OpenFile.Caption += " föregående år";

            tBoxSok.Focus();
            this.ShowDialog();
        }

        /// <summary>
        /// Shows or collapses the previous-year tab. While it is collapsed, the tab handler has no
        /// other tab to switch to.
        /// </summary>
        public void ShowPrevious(bool show = true)
        {
            if (show)
                this.tabItemForegaende.Visibility = System.Windows.Visibility.Visible;
            else
                this.tabItemForegaende.Visibility = System.Windows.Visibility.Collapsed;
           }

        
        /// <summary>
        /// Registers the window with the shared dialog manager, then loads the registry folder for
        /// the active year so the list is filled when the window appears.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
           CoreSharedResources.Dialogs.CoreDialogFunctions.DialogInitializeManager.Add(this);

            OppnaFile();   
        }

        /// <summary>Kliknande på utskriftsknappen gör att dialogen för den Lista som visas öppnas
        /// innehållande alla filer för användaren att skriva ut.
        /// </summary>
        private void SkrivUt(object sender, RoutedEventArgs e)
        {
            // Builds a six-column report: a 1-based row number followed by the five list fields,
            // each with its own width.
            CorePrintEngine.Report report = new CorePrintEngine.Report();
            report.UserData = new List<string>();
            report.Columns = new List<CorePrintEngine.Column>();

            CorePrintEngine.Column col = new CorePrintEngine.Column();
            col.Bredd = 30.0;
            col.Rubrik = "Rad";
            report.Columns.Add(col);
            col = new CorePrintEngine.Column();
            col.Bredd = 190.0;
            col.Rubrik = "Namn";
            report.Columns.Add(col);

            col = new CorePrintEngine.Column();
            col.Bredd = 190.0;
            col.Rubrik = "Filnamn";
            report.Columns.Add(col);

            col = new CorePrintEngine.Column();
            col.Bredd = 85.0;
            col.Rubrik = "Orgnr";
            report.Columns.Add(col);

            col = new CorePrintEngine.Column();
            col.Bredd = 65.0;
            col.Rubrik = "Kundnr";
            report.Columns.Add(col);

            col = new CorePrintEngine.Column();
            col.Bredd = 75.0;
            col.Rubrik = "Fildatum";
            report.Columns.Add(col);

            // Prints from the active year's list only. If nothing was ever bound to it, the method
            // returns without output.
            System.Windows.Controls.ListView ListView = null;

            if (this.isThisYear)
            {
                ListView = this.FileListViewInnevarande;
            }
            else
            {
                ListView = this.FileListViewForegaende;
            }
            if (ListView.ItemsSource == null)
            {
                return;
            }

            // Iterates the default view rather than the collection, so the printout follows the
            // current filter and sort order.
            System.ComponentModel.ICollectionView defaultView = System.Windows.Data.CollectionViewSource.GetDefaultView(ListView.ItemsSource);
            
            if (defaultView != null)
            {
                int i = 0;
                foreach (FileList fileObject in defaultView)
                {
                    string row = "";
                    // Each row is one string with its fields joined by "¤", in the same order as
                    // the columns above. For example, the third row starts with "3¤" followed by
                    // company name and file name.
                    row = (i + 1).ToString() + "¤" + fileObject.Företag + "¤" + fileObject.Filnamn + "¤" + fileObject.Orgnr + "¤" + fileObject.Kundnr + "¤" + fileObject.Fildatum; 

                    report.UserData.Add(row);
                    i++;
                }

                // The report is handed over through a static field that Show reads, so it must be
                // assigned first.
                WinSkattDialogs.PreviewDialog.printDialogUserData = report;
                WinSkattDialogs.PreviewDialog.Show("LISTA");
                 
            }

        }



        /// <summary>Används för att välja annan plats än den som i vanliga fall. 
        /// Tar fram nya filer till Listan i Guiden.  
        /// </summary>
        private void OppnaAnnan(object sender, RoutedEventArgs e)
        {
           // Browses for a one-off folder. The dialog starts in the saved folder of the active
           // year, or in My Documents if none is saved, and the choice is not written back to the
           // registry.
           System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            
            CoreUtilities.ModifyRegistry modRegEdit = new CoreUtilities.ModifyRegistry();
            modRegEdit.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modRegEdit.SubKey = regKeyInne;
            string savedPath = modRegEdit.Read("data");
          
            // In previous-year mode, the value under regKeyFore replaces the one just read.
            if (!this.isThisYear)
            {
                modRegEdit.SubKey = regKeyFore;
                savedPath = modRegEdit.Read("data");
            }
            
            if (savedPath != null && savedPath.Length != 0)
            {
                folderBrowserDialog.SelectedPath = savedPath;
                                
            }
            else
            {
                folderBrowserDialog.SelectedPath =
               System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = folderBrowserDialog.SelectedPath;
                OppnaFile(path);
                // Handled is set only when a folder was chosen.
                e.Handled = true;
            }
        }

        /// <summary>Ändrar katalogen som shulle utgöra plats där bokslutsfilerna kan sökas av guiden.
        /// </summary>
        private void AndraStandardPlats(object sender, RoutedEventArgs e)
        {
            // Unlike OppnaAnnan, the chosen folder is stored as the "data" value under regKeyInne,
            // so later loads that read that key start from it.
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description="Markera den mapp du vill öppna filer från";
            CoreUtilities.ModifyRegistry modRegEdit = new CoreUtilities.ModifyRegistry();
            modRegEdit.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
             modRegEdit.SubKey = regKeyInne;
            string savedPath = modRegEdit.Read("data");

            if (savedPath != null && savedPath.Length != 0)
            {
                folderBrowserDialog.SelectedPath = savedPath;
                
            }
            else
            {
                folderBrowserDialog.SelectedPath =
               System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string path = folderBrowserDialog.SelectedPath;

                modRegEdit.SubKey = regKeyInne;
                modRegEdit.Write("data", path);
                OppnaFile(path);
                    
            }
            // Handled is set whether or not a folder was picked.
            e.Handled = true;
        }

        /// <summary>Öppnar upp alla katalogens alla bokslutsfiler och sätter ett flertal varaibler innan fönstret dyker upp.
        /// </summary>
        public void OppnaFile(string pathTofiles="")
        {
            // Wait cursor for the whole scan. Each return path below sets the arrow again.
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

            // Any load marks the dialog as an open request. In this class only File_Cancel clears
            // it.
            oppna = true;
            oppnaEgen = false;

            CoreUtilities.ModifyRegistry modRegEdit = new CoreUtilities.ModifyRegistry();
            modRegEdit.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            modRegEdit.SubKey = regKeyInne;
            dataFolder = modRegEdit.Read("data");

            string defaultPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string extension = extensionInne;
            if (!this.isThisYear)
            {
                modRegEdit.SubKey = regKeyFore;
                dataFolder = modRegEdit.Read("data");
                extension = extensionFore;
            }

            // Folder precedence: the saved registry value for the active year, then the
            // pathTofiles argument, and My Documents if the result does not exist. For example, a
            // non-existent argument falls back to My Documents, not to the saved folder.
            if ((dataFolder == "") || (dataFolder == null))
            {
                dataFolder = defaultPath;
            }
            if (pathTofiles.Length != 0)
            {
                dataFolder = pathTofiles;
            }


            if (!Directory.Exists(dataFolder))
            {
                dataFolder = defaultPath;
            }
            DirectoryInfo MyDir = new DirectoryInfo(dataFolder);
            // All files are listed, not only those with the extension, and their total count is
            // part of the cache check below.
            FileInfo[] fileInfo = MyDir.GetFiles();
            List<object> FileDocument = null;

            // om innevarande föregående; jämför inläsning med ifall någon förändring skett sedan senaste öppningen
            if (this.isThisYear)
            {
                // Skips reloading when the folder is the one loaded last time, it holds as many
                // files as then, and the collection still has the row count stored then. For
                // example, if 12 files were found and 4 listed, reopening with 12 files and 4 rows
                // only resets the labels. Adding a file of any type changes the total and forces a
                // full reload.
                if ((dataFolder == this.loadedFolderInnevarande) && (fileInfo.Length == this.fileCountFolderInnevarande) && (this.fileCountBokslutsFilerInnevarande == FileCollection.Count))
                {
                    tBlockSokvag.Visibility = System.Windows.Visibility.Visible;
                    tBlockSokvagForegaende.Visibility = System.Windows.Visibility.Collapsed;
                    tBlockAntal.Visibility = System.Windows.Visibility.Visible;
                    tBlockAntalForegaende.Visibility = System.Windows.Visibility.Collapsed;
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                    return;
                }
            }
            else
            {
                if ((dataFolder == this.loadedFolderForegaende) && (fileInfo.Length == this.fileCountFolderForegaende) && (this.fileCountBokslutsFilerForegaende == FileCollectionForegaende.Count))
                {
                    tBlockSokvagForegaende.Visibility = System.Windows.Visibility.Visible;
                    tBlockSokvag.Visibility = System.Windows.Visibility.Collapsed;
                    tBlockAntalForegaende.Visibility = System.Windows.Visibility.Visible;
                    tBlockAntal.Visibility = System.Windows.Visibility.Collapsed;
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                    return;
                }
 
            }
            
            // Only the active year's collection is emptied, so the other year's list keeps its
            // rows.
            if (this.isThisYear)
            {
                FileCollection.Clear();
            }
            else
            {
                FileCollectionForegaende.Clear();
            }

            // The progress dialog opens only when the folder holds 5 or more files, counting every
            // type. Below that, only the wait cursor shows.
            if (fileInfo.Length >= 5)
            {
                CoreSharedResources.Dialogs.LoadingDlg.Open(fileInfo.Length, false);
            }

            // i counts every file, matching or not, so progress ends at fileInfo.Length.
            int i = 0;
            foreach (FileInfo file in fileInfo)
            {
                i++;
                string filePath = file.DirectoryName + "\\" + file.Name;
                // Only files ending with the active year's extension are read. Others just advance
                // the progress.
                if (file.Name.EndsWith(extension))
                {
                    try
                    {
                        // The first element of the result is expected to be the list of general
                        // values that the fields below are read from.
                        FileDocument = CoreFileSerializer.FileSerializer.Deserialize(filePath, false, true);  //true= laddah från för att ta fram allmanna objectet till listaarean 
                        List<object> FileDoc = FileDocument[0] as List<object>;

                        // Named lookups that are used only when the file carries _programVersion.
                        string Pno = CoreInfo.BasInfo.GetValueByName("_personNo", FileDoc);
                        string Name = CoreInfo.BasInfo.GetValueByName("_name", FileDoc);
                        string Knr = CoreInfo.BasInfo.GetValueByName("_customNo", FileDoc);

                        //kolla om filen är en lsk2011 eller en 2012 programfil, då måste Verksamhetinfon och Firmainfon 
                        //plockas upp på annatsätt än vanligt. 
                        if (CoreInfo.BasInfo.GetValueByName("_programVersion", FileDoc) != null)
                        {
                            // With an org number filter set, a matching file goes to the
                            // current-year collection in current-year mode and to the
                            // previous-year one otherwise. Files with other org numbers are
                            // skipped.
                            if (this.importedPnoBLA != "")
                            {
                                if (this.importedPnoBLA == Pno && this.isThisYear)
                                {
                                    FileCollection.Add(new FileList()
                                    {
                                        Företag = Name,
                                        Filnamn = file.Name,
                                        Orgnr = Pno,
                                        Kundnr = Knr,
                                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                        FilePath = filePath
                                    });
                                }
                                else
                                {
                                    if (this.importedPnoBLA == Pno)
                                    {
                                        FileCollectionForegaende.Add(new FileList()
                                       {
                                           Företag = Name,
                                           Filnamn = file.Name,
                                           Orgnr = Pno,
                                           Kundnr = Knr,
                                           Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                           FilePath = filePath
                                       });
                                    }
                                }
                            }
                            else
                            {
                                // Without a filter, every readable file is added to the active
                                // year's collection.
                                if (this.isThisYear)
                                {
                                    FileCollection.Add(new FileList()
                                    {
                                        Företag = Name,
                                        Filnamn = file.Name,
                                        Orgnr = Pno,
                                        Kundnr = Knr,
                                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                        FilePath = filePath
                                    });
                                }
                                else
                                {
                                     FileCollectionForegaende.Add(new FileList()
                                    {
                                        Företag = Name,
                                        Filnamn = file.Name,
                                        Orgnr = Pno,
                                        Kundnr = Knr,
                                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                        FilePath = filePath
                                    });
                            
                                }
                            }

                        }

                        else
                        {
                            // Files without _programVersion hold their values by position: index 1
                            // is the org number, 2 the company name and 3 the customer number. The
                            // same filter rules apply as above.
                            if (this.importedPnoBLA != "")
                            {
                                if (this.importedPnoBLA == FileDoc[1].ToString() && this.isThisYear)
                                {                                    
                                    FileCollection.Add(new FileList()
                                {
                                    Företag = FileDoc[2].ToString(),
                                    Filnamn = file.Name,
                                    Orgnr = FileDoc[1].ToString(),
                                    Kundnr = FileDoc[3].ToString(),
                                    Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                    FilePath = filePath
                                });

                                }
                                else
                                {
                                    if (this.importedPnoBLA == FileDoc[1].ToString())
                                    {
                                        FileCollectionForegaende.Add(new FileList()
                                        {
                                            Företag = FileDoc[2].ToString(),
                                            Filnamn = file.Name,
                                            Orgnr = FileDoc[1].ToString(),
                                            Kundnr = FileDoc[3].ToString(),
                                            Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                            FilePath = filePath
                                        });
                                    }
                                }
                            }
                            else 
                            {
                                if (this.isThisYear)
                                {
                                    FileCollection.Add(new FileList()
                                    {
                                        Företag = FileDoc[2].ToString(),
                                        Filnamn = file.Name,
                                        Orgnr = FileDoc[1].ToString(),
                                        Kundnr = FileDoc[3].ToString(),
                                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                        FilePath = filePath
                                    });

                                }
                                else
                                {
                                    FileCollectionForegaende.Add(new FileList()
                                    {
                                        Företag = FileDoc[2].ToString(),
                                        Filnamn = file.Name,
                                        Orgnr = FileDoc[1].ToString(),
                                        Kundnr = FileDoc[3].ToString(),
                                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                                        FilePath = filePath
                                    });

                                }

                            }
                        }

                    }
                    catch
                    {
                        /*inga felmeddelanden i guiden utan ta bort ur Listan istället*/
                    }
                    // The progress text names only files that matched the extension.
                    if (CoreSharedResources.Dialogs.LoadingDlg.IsOpen())
                    {

                        CoreSharedResources.Dialogs.LoadingDlg.SetText(file.Name);

                    }
                }

                if (CoreSharedResources.Dialogs.LoadingDlg.IsOpen())
                {
                    // Progress advances for every file in the folder.
                    CoreSharedResources.Dialogs.LoadingDlg.SetCurrentElement(i);
                }
            }

            if (this.isThisYear)
            {
                // Paths longer than 55 characters show only their last 55 characters after "...".
                // For example, a 70-character path shows "..." plus characters 15 to 69. The
                // tooltip always holds the full path.
                if (dataFolder.Length > 55)
                {
                    this.tBlockSokvag.Text = "..." + dataFolder.Substring(dataFolder.Length - 55);
                    this.tBlockSokvag.ToolTip = dataFolder;
                }
                else
                {
                    this.tBlockSokvag.Text = dataFolder;
                    this.tBlockSokvag.ToolTip = dataFolder;
                }

                // Only the active year's path and count labels are visible, so the status area
                // shows one year at a time.
                this.tBlockSokvag.Visibility = System.Windows.Visibility.Visible;
                this.tBlockSokvagForegaende.Visibility = System.Windows.Visibility.Collapsed;
                this.tBlockAntal.Text = this.FileCollection.Count.ToString();
                this.tBlockAntal.Visibility = System.Windows.Visibility.Visible;
                this.tBlockAntalForegaende.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (dataFolder.Length > 55)
                {
                    this.tBlockSokvagForegaende.Text = "..." + dataFolder.Substring(dataFolder.Length - 55);
                    this.tBlockSokvagForegaende.ToolTip = dataFolder;
                }
                else
                {
                    this.tBlockSokvagForegaende.Text = dataFolder;
                    this.tBlockSokvagForegaende.ToolTip = dataFolder;
                }

                this.tBlockSokvagForegaende.Visibility = System.Windows.Visibility.Visible;
                this.tBlockSokvag.Visibility = System.Windows.Visibility.Collapsed;
                this.tBlockAntalForegaende.Text = this.FileCollectionForegaende.Count.ToString();
                this.tBlockAntalForegaende.Visibility = System.Windows.Visibility.Visible;
                this.tBlockAntal.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Only a load that lists at least one file binds the list and updates the cache keys.
            // An empty result keeps the old keys, and the cleared collection no longer matches
            // them, so the next call scans again.
            if ((this.isThisYear && this.FileCollection.Count > 0) || (!this.isThisYear && this.FileCollectionForegaende.Count > 0))
            {
                if (this.isThisYear)
                {
                    // ItemsSource is set to null first so the list view rebinds to the refilled
                    // collection. The new default view is kept for filtering.
                    this.FileListViewInnevarande.ItemsSource = null;
                    this.FileListViewInnevarande.ItemsSource = this.FileCollection;
                    this._fileListViewCollection = CollectionViewSource.GetDefaultView(this.FileListViewInnevarande.ItemsSource);
                    // Selects the first row, so a file is chosen before the user clicks anything.
                    this.FileListViewInnevarande.SelectedIndex = 0;
                    this.fileCountFolderInnevarande = fileInfo.Length;
                    this.fileCountBokslutsFilerInnevarande = FileCollection.Count;
                    this.loadedFolderInnevarande = dataFolder;
                }
                else
                {
                    this.FileListViewForegaende.ItemsSource = null;
                    this.FileListViewForegaende.ItemsSource = this.FileCollectionForegaende;
                    this._fileListViewCollectionForegaende = CollectionViewSource.GetDefaultView(this.FileListViewForegaende.ItemsSource);
                    this.FileListViewForegaende.SelectedIndex = 0;
                    this.fileCountFolderForegaende = fileInfo.Length;
                    this.fileCountBokslutsFilerForegaende = FileCollectionForegaende.Count;
                    this.loadedFolderForegaende = dataFolder;
                }
                // The company columns of both grids get the up arrow back. The previously sorted
                // column loses its arrow unless it is Företag, and lastHeaderClicked catches up
                // with headerClicked.
                this.Företag.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                this.Företag1.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                if (lastHeaderClicked != null)
                {
                    if (lastHeaderClicked.Header.ToString() != "Företag")
                    {
                        lastHeaderClicked.HeaderTemplate = null;
                    }
                    lastHeaderClicked = this.headerClicked;
                }

                //om ett sparat val har gjorts ska det läsas in och filerna sorteras enlit det. 
                modRegEdit.SubKey = regKeySettings;
                // The sort choice is stored as "Column-Direction"; for example,
                // "Kundnr-Descending" gives column Kundnr in descending order. A missing value or
                // one without "-" falls back to "Företag-Ascending", and any second part other
                // than "Descending" means ascending.
                string savedColumnHeaderToSort = modRegEdit.Read("OpenFileSavedColumn");
                if (string.IsNullOrEmpty(savedColumnHeaderToSort) || !savedColumnHeaderToSort.Contains("-"))
                    savedColumnHeaderToSort = "Företag-Ascending";

                string savedColumn = savedColumnHeaderToSort.Split('-')[0];
                System.ComponentModel.ListSortDirection savedDirection =System.ComponentModel.ListSortDirection.Ascending;
                if (savedColumnHeaderToSort.Split('-')[1] == "Descending")
                    savedDirection =System.ComponentModel.ListSortDirection.Descending;

                lastDirection = savedDirection;

                // Applying the saved sort also writes it back to the registry, because Sort stores
                // every choice.
                this.Sort(savedColumn, savedDirection);

                // Finish is enabled only when the active list has files.
                this.wizard.ButtonContainer.FinishButton.IsEnabled = true; ;
            }
            else
            {
                // With no listed files, the user gets a message, the wizard returns to Page1, and
                // Finish stays disabled until a later load finds files.
                CoreSharedResources.Dialogs.QuickMessage.Show("Vald mapp innehåller inga filer. Välj en annan mapp!", "Filer saknas i mappen!",
                                                                    CoreSharedResources.Dialogs.QuickMessage.Type.Platt,
                                                                    CoreSharedResources.Dialogs.QuickMessage.Image.Information, false);
                ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("Page1", this.wizard);
                this.wizard.ButtonContainer.FinishButton.IsEnabled = false;
            }

            // The loading dialog closes only after the list is bound and sorted.
            if (CoreSharedResources.Dialogs.LoadingDlg.IsOpen())
            {
                CoreSharedResources.Dialogs.LoadingDlg.ForceClose();
            }
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
        }

        /// <summary>Avser sökningar. tBoxSok.
        /// </summary>
        public void tBoxSokChanged(object sender, TextChangedEventArgs e)
        {
            // Both search boxes use this handler. The box name decides the target: tBoxSok filters
            // the current year, and any other box filters the previous year.
            System.Windows.Controls.TextBox TextBox = sender as System.Windows.Controls.TextBox;
            
            if (null != TextBox)
            {
                FilterString = TextBox.Text;
            }
            else
            {
                return;
            }
            // Before a successful load the target view is null, so typing only stores the text.
            if ((TextBox.Name == "tBoxSok" ? _fileListViewCollection : _fileListViewCollectionForegaende) == null)
            {
                return;
            }
            if (TextBox.Name=="tBoxSok")
            {

                // An empty search removes the filter and shows all rows. Otherwise the predicate
                // is set and Refresh re-runs it with the new text.
                if (FilterString.Length == 0)
                {
                    _fileListViewCollection.Filter = null;
                }
                else
                {
                    _fileListViewCollection.Filter = new System.Predicate<object>(AllFilter);
                    _fileListViewCollection.Refresh();
                }
            }
            else
            {
               if (FilterString.Length == 0)
                {
                    _fileListViewCollectionForegaende.Filter = null;
                }
                else
                {
                    _fileListViewCollectionForegaende.Filter = new System.Predicate<object>(AllFilter);
                    _fileListViewCollectionForegaende.Refresh();
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring match on the five displayed fields. For example, "556" keeps
        /// each row whose name, file name, org number, customer number or date contains "556".
        /// </summary>
        private bool AllFilter(object item)
        {
            FileList FileListFilter = item as FileList;
          
        
            return (FileListFilter.Företag.ToLower().Contains(FilterString.ToLower()) ||
            FileListFilter.Filnamn.ToLower().Contains(FilterString.ToLower()) ||
            FileListFilter.Orgnr.ToLower().Contains(FilterString.ToLower()) ||
            FileListFilter.Kundnr.ToLower().Contains(FilterString.ToLower()) ||
            FileListFilter.Fildatum.ToLower().Contains(FilterString.ToLower()));
 
        }

        /// <summary>
        /// Keeps the selected row, or null when the selection is cleared.
        /// </summary>
        private void FileListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ListView ListView = sender as System.Windows.Controls.ListView;
            if (null != ListView)
            {
                FileListSelectedRow = (FileList) ListView.SelectedItem;
            }

        }
        /// <summary>
        /// A double-click on a row opens the file at once. The path is copied when the finish
        /// button text contains "Öppna", the field is cleared, and then the wizard jumps to
        /// finishPage2 and finishes.
        /// </summary>
        private void FileListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.ListView ListView = sender as System.Windows.Controls.ListView;
            if (null != ListView.SelectedItem)
            {
                // Clicks on the header row are ignored, otherwise they would finish with whatever
                // row was already selected.
                if (!WinSkattDialogs.GeneralDialogFunctions.IsInColumnHeader(e.MouseDevice.DirectlyOver as DependencyObject))
                {
                    FileListSelectedRow = (FileList) ListView.SelectedItem;
                    if (this.wizard.FinishButtonText.Contains("Öppna"))
                    {
                        openPath = FileListSelectedRow.FilePath;     // filens path       
                        FileListSelectedRow = null;
                    }
                    ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("finishPage2", this.wizard);
                    this.wizard.ExecuteFinish();
               }
            }
        }

        /// <summary>
        /// Cancel only clears oppna, and openPath keeps whatever it held.
        /// </summary>
        private void File_Cancel(object sender, RoutedEventArgs e)
        {
            oppna = false;
        }

        /// <summary>
        /// Finishes only if a row has been selected. The row is then re-read from the active year's
        /// list, so the selection in the shown list is used even if the other list set the field
        /// last.
        /// </summary>
        private void File_Finish(object sender, RoutedEventArgs e)
        {
                if (FileListSelectedRow != null)
                {

                    if (this.isThisYear)
                    {
                        FileListSelectedRow = (FileList)FileListViewInnevarande.SelectedItem;
                    }
                    else
                    {
                        FileListSelectedRow = (FileList)FileListViewForegaende.SelectedItem;
                    }


                    // openPath is set only when the finish text contains "Öppna". Otherwise the
                    // wizard finishes without a path.
                    if (this.wizard.FinishButtonText.Contains("Öppna"))
                    {
                        openPath = FileListSelectedRow.FilePath;     // filens path       
                    }
                    ActiproSoftware.Windows.Controls.Wizard.WizardCommands.GoToPage.Execute("finishPage2", this.wizard);
                    this.wizard.ExecuteFinish();
                }
        }


        /// <summary>Anropas då användaren klickat på ett kolumntitelraden i Gridview i Listan. Den kolumn som klickats ska då sorteras.
        /// Dvs då kolumnen Företag klickas sorteras Listan på den kolumnens innehöll.
        /// </summary>
        private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
        {
            // Clicks that do not come from a column header, or whose header text is not in
            // headerArray, are ignored.
            System.Windows.Controls.GridViewColumnHeader ColumnHeader = e.OriginalSource as GridViewColumnHeader;

            if (null != ColumnHeader)
            {
                headerClicked = ColumnHeader.Column as GridViewColumn;  // anger vilken kolumntitelrad som användaren klickat på i Listan
                string headerClickedValue = headerClicked != null ? headerClicked.Header.ToString() : "";     // dess tillhörande värde
                //de som är med i sorteringslistan i aktuell rutin
                if (headerClicked != null && headerArray.IndexOf(headerClickedValue, 0) > -1)
                {
                    ListSortDirection direction;
                    // A newly clicked column starts in descending order, and clicking the same
                    // column again flips the last direction. For example, Filnamn sorts descending
                    // on the first click, ascending on the second and descending on the third.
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
                    Sort(headerClickedValue, direction);
                    // Assigned only after Sort, so Sort can still compare against the previous
                    // column when it clears arrows.
                    lastHeaderClicked = headerClicked;
                    lastDirection = direction;
                }
            }
        }

        /// <summary>Sorterar ListViewen efter kolumn och dess sortering
        /// </summary>
        private void Sort(string columnToSort, ListSortDirection direction)
        {
            // Works on the active year's list and returns early if nothing is bound to it yet.
            System.Windows.Controls.ListView ListView = null;

            if (this.isThisYear)
            {
                ListView = this.FileListViewInnevarande;
            }
            else
            {
                ListView = this.FileListViewForegaende;
            }
            if (ListView.ItemsSource == null)
            {
                return;
            }

            System.ComponentModel.ICollectionView defaultView = System.Windows.Data.CollectionViewSource.GetDefaultView(ListView.ItemsSource);
            if (defaultView == null)
            {
                return;
            }
            // Columns are looked up by header text in the grid of the list being shown. Both grids
            // use the same header texts.
            GridView gridView = ListView.View as GridView;
            // Looks up the column by header text. On the very first sort, lastHeaderClicked is set
            // to the same column, so no other arrow gets cleared.
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                GridViewColumn column = gridView.Columns[i];           
                if (column.Header.ToString() == columnToSort)
                {
                    if (headerClicked == null)
                    {
                        lastHeaderClicked = column;
                    }
                    headerClicked = column;
                    break;
                }
              }
                    // The sorted column gets an up or down arrow template from the window
                    // resources.
                    if (direction == ListSortDirection.Ascending)
                        headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    else
                        headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

            // The previous column loses its arrow when a different column is now sorted.
            if ((lastHeaderClicked != null) && (lastHeaderClicked != headerClicked))
                    {
                        lastHeaderClicked.HeaderTemplate = null;
                    }

            // Företag gets its arrow in OppnaFile rather than through headerClicked, so it is
            // cleared here separately when another column is sorted.
            if ((this.Företag.HeaderTemplate != null) && (headerClicked.Header.ToString()!="Företag"))
                   {
                       this.Företag.HeaderTemplate = null;
                   }
            
                    string saveColumnToSort=columnToSort;
                    string saveDirection = "";
                    if (direction == ListSortDirection.Ascending)
                        saveDirection = "Ascending";
                    else
                        saveDirection = "Descending";
                    
                    //om ett val har gjorts ska det sparas så att det används vid nästa start.
                    CoreUtilities.ModifyRegistry modifyRegistry1 = new CoreUtilities.ModifyRegistry();
                    modifyRegistry1.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                    modifyRegistry1.SubKey = this.regKeySettings;
                    // Every sort is saved as "Column-Direction" under the settings key, the format
                    // OppnaFile parses on the next load.
                    modifyRegistry1.Write("OpenFileSavedColumn", saveColumnToSort + "-" + saveDirection);


                    // Only one sort applies at a time: earlier descriptions are removed, and the
                    // header text names the FileList property to sort on.
                    defaultView.SortDescriptions.Clear();
                    var sortParameter = new System.ComponentModel.SortDescription(columnToSort, direction);
                    defaultView.SortDescriptions.Add(sortParameter);
                    defaultView.Refresh();

                    // After sorting, the first row in the new order is selected.
                    ListView.SelectedIndex = 0;
        }

        /// <summary>
        /// Switches year mode only when the selected tab differs from the current mode. The tab
        /// titled "Innevarande år" means the current year, and any other tab means the previous
        /// year. Each switch runs OppnaFile, which reuses the cached list if that year's folder is
        /// unchanged.
        /// </summary>
        public void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            
            if ((tabControl.SelectedItem != null) && ((tabControl.SelectedItem as TabItem).Header.ToString() == "Innevarande år") && !this.isThisYear)
            {
                this.isThisYear=true;
                this.OppnaFile();
            }
            else
            {
                if ((tabControl.SelectedItem != null) && ((tabControl.SelectedItem as TabItem).Header.ToString() != "Innevarande år") && this.isThisYear)
                {
                    this.isThisYear = false;
                    this.OppnaFile();
                } 
            }
            // Marked handled, which stops this SelectionChanged from reaching handlers further up.
            e.Handled = true;
        }
    }
}
