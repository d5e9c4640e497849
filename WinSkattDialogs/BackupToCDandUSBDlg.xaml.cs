/*
 * Backs up declaration files to a removable (USB) drive and restores them from it. CanvasLoaded
 * reads the data and backup folder paths from the current user's registry, then InitListViewFiles
 * uses CheckForDrives to find ready removable drives, fills the drive combo box, builds a folder
 * tree for the active drive and lists its files. The selected tree node, held in tviSelected, is
 * the shared target: its Tag is the folder path that UpdateFilelist lists and that the copy,
 * restore and delete buttons join file names to. Tree nodes get empty placeholder children so they
 * show an expander, and UpdateTreeView swaps those for real subfolders when a node is expanded.
 * Each handler catches its own exceptions and reports them in a QuickMessage box instead of
 * letting them propagate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;

using WinSkattMainClass;
using CoreSharedResources;
using Dialogs = CoreSharedResources.Dialogs;
using CoreBotManager;
using CoreDataBase;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for BackupToCDandUSBDlg.xaml
    /// </summary>
    public partial class BackupToCDandUSBDlg 
    {
        /// <summary>
        /// Root canvas of the dialog, taken from the sender of CanvasLoaded.
        /// </summary>
        private Canvas canvas;
        /// <summary>
        /// The folder every listing, copy and delete works in, through its Tag. It starts as a
        /// detached item with a null Tag, so UpdateFilelist falls back to driveLabel until
        /// InitListViewFiles, the combo box or a tree click sets it.
        /// </summary>
        private TreeViewItem tviSelected = new TreeViewItem();
        /// <summary>
        /// Root paths of all ready removable drives from the last scan, in DriveInfo order;
        /// InitListViewFiles copies them into cBoxDrive.
        /// </summary>
        private ArrayList driverNameUSBList = new ArrayList();
        /// <summary>
        /// Root path of the active USB drive. An empty string means no drive, and the copy, delete
        /// and refresh handlers stop on it.
        /// </summary>
        private string driverNameUSB = "";
        private string burnFolder = ""; 
        private string openFile = "";

        /// <summary>
        /// One registry helper shared by the three reads in CanvasLoaded; it holds a single SubKey,
        /// which is switched before each Read.
        /// </summary>
        private CoreUtilities.ModifyRegistry reg = new CoreUtilities.ModifyRegistry();
        private string keyData = "";  // Registry key 
        private string keyBackupIntern = "";
        private string keyBackupExtern = "";
        /// <summary>
        /// Folder the main program keeps its data files in. Restores are copied here, and copy-all
        /// starts its folder picker here and overwrites it with the folder the user picks.
        /// </summary>
        private string pathData = "";
        private string pathBackupIntern = "";
        private string pathBackupExtern = "";
        /// <summary>
        /// Name of the file last picked in the list for restore or delete.
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// Root path of the drive shown in the tree. When it is empty, InitListViewFiles skips
        /// building the tree and the file list.
        /// </summary>
        private string driveLabel = "";
        private bool isRecordPresent = true; 
        /// <summary>
        /// Collection bound to listViewFile; UpdateFilelist clears and refills it in place rather
        /// than replacing it.
        /// </summary>
        private ObservableCollection<FileInformation> fileList;

        #region headers
        /// <summary>
        /// The GridViewColumnHeader used for sorting
        /// </summary>
        private GridViewColumnHeader lastHeaderClicked = null;

        /// <summary>
        /// List sorting direction
        /// </summary>

        private ListSortDirection lastDirection = ListSortDirection.Ascending;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public BackupToCDandUSBDlg(bool isCDDrive)
        {
            // Controls from the XAML must exist before the zoom manager is attached and before
            // CheckForDrives runs below.
            InitializeComponent();
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // FileList is created before anything can list files, and drives are scanned now so
            // DriverNameUSB is known before the canvas loads.
            FileList = new ObservableCollection<FileInformation>();
            this.Window.Title = "Säkerhetskopiering till/från USB";
            CheckForDrives();
        }

        public Canvas Canvas
        {
            get
            {
                return canvas;
            }
            set
            {
                canvas = value;
            }
        }

        public string DriverNameUSB
        {
            get
            {
                return driverNameUSB;
            }
            set
            {
                driverNameUSB = value;
            }
        }

        public ArrayList DriverNameUSBList
        {
            get
            {
                return driverNameUSBList;
            }
            set
            {
                driverNameUSBList = value;
            }
        }

        public string OpenFile
        {
            get
            {
                return openFile;
            }
            set
            {
                openFile = value;
            }
        }

        public string KeyData
        {
            get
            {
                return keyData;
            }
            set
            {
                keyData = value;
            }
        }

        public string KeyBackupIntern
        {
            get
            {
                return keyBackupIntern;
            }
            set
            {
                keyBackupIntern = value;
            }
        }

        public string KeyBackupExtern
        {
            get
            {
                return keyBackupExtern;
            }
            set
            {
                keyBackupExtern = value;
            }
        }
        /// <summary>
        /// Path to data folder
        /// </summary>
        public string PathData
        {
            get
            {
                return pathData;
            }
            set
            {
                pathData = value;
            }
        }

        /// <summary>
        /// Path to intern (CD drive) backup path
        /// </summary>
        public string PathBackupIntern
        {
            get
            {
                return pathBackupIntern;
            }
            set
            {
                pathBackupIntern = value;
            }
        }

        /// <summary>
        /// Path to extern (USB drives) backup path
        /// </summary>
        public string PathBackupExtern
        {
            get
            {
                return pathBackupExtern;
            }
            set
            {
                pathBackupExtern = value;
            }
        }

        /// <summary>
        /// Filename
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public ObservableCollection<FileInformation> FileList
        {
            get
            {
                return fileList;
            }
            set
            {
                fileList = value;
            }
        }

        #region Events
        /// <summary>
        /// Event handler for the window loaded event, add the dialog to the initializer manager
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Event handler for window unloaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowUnLoaded(object sender, RoutedEventArgs e)
        {
            // The buttons' Click handlers are added in the XAML, the list's and the tree's in
            // CanvasLoaded.
            btnNewCopy.Click -= ButtonNewCopyClick;
            btnRecoverCopy.Click -= ButtonRecoverCopyClick;
            btnUpdateFileList.Click -= ButtonUpdateFileListClick;
            btnRemoveFiles.Click -= ButtonRemoveFileClick;
            btnCopyAll.Click -= ButtonCopyAllCompanyClick;
            btnCloseAll.Click -= ButtonCloseClick;
            btnMarkAll.Click -= ButtonMarkAllClick;
            btnUnMarkAll.Click -= ButtonUnMarkAllClick;
            treeViewFolders.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(View_SelectedItemChanged);
            listViewFile.SelectionChanged -= ListBoxItemSelected;

            int i;
            TreeViewItem tvi;
            // Detaches ChildSelected from the top-level tree items, which InitListViewFiles limits
            // to the single drive node.
            for (i = 0; i < treeViewFolders.Items.Count; i++)
            {
                tvi = new TreeViewItem();
                tvi = treeViewFolders.Items[i] as TreeViewItem;
                tvi.Selected -= ChildSelected;
            }

            string[] dirs = null;
            try
            {
                // With no drive, driveLabel is empty and GetDirectories throws; the empty catch
                // below swallows that and any other error, so unloading never raises.
                if (Directory.GetDirectories(driveLabel) != null)
                {
                    dirs = Directory.GetDirectories(driveLabel);
                }
                if (dirs != null)
                {
                    TreeViewItem tvi2;
                    foreach (string dir in dirs)
                    {
                        tvi2 = new TreeViewItem();
                        tvi2.Selected -= ChildSelected;
                        tvi2.Expanded -= ChildExpanded;
                    }
                }
            }
            catch
            {
                // Nothing
            }
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            
            // Registry subkeys under HKEY_CURRENT_USER for the data folder and the internal and
            // external backup folders; each is read through its own value name below.
            KeyData = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            KeyBackupIntern = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupintern";
            KeyBackupExtern = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";

            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            // SubKey must be set before each Read because the helper reads from its current subkey
            // only.
            reg.SubKey = KeyData;
            PathData = reg.Read("data");

            reg.SubKey = KeyBackupIntern;
            PathBackupIntern = reg.Read("backupintern");

            reg.SubKey = KeyBackupExtern;
            PathBackupExtern = reg.Read("backupextern");

            // Kept so other code can reach the canvas through the Canvas property.
            Canvas = sender as Canvas;

            // The list and tree handlers are attached here in code, and detached again in
            // WindowUnLoaded.
            listViewFile.SelectionChanged += new SelectionChangedEventHandler(ListBoxItemSelected);
            // In Multiple mode each click toggles an item, so several files can be selected for
            // removal, and restore must check that exactly one is selected.
            listViewFile.SelectionMode = SelectionMode.Multiple;
            treeViewFolders.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(View_SelectedItemChanged);
            

            // Labels are set in code for the USB case.
            label.Content = "USB-minne:";
            labelFolders.Content = "Mappar på USB:";
            labelFiles.Content = "Filer på USB:";

            // A full init (false) rescans drives, fills the combo box, builds the tree and lists
            // the files of the drive root.
            InitListViewFiles(false);
        }

        void WindowClosed(object sender, EventArgs e)
        {
            // Pairs with the Initialize call in the constructor.
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion

        /// <summary>
        /// Check for removable drives
        /// </summary>
        private void CheckForDrives()
        {
            try
            {
                // Both values are reset first so a drive removed since the last scan is not kept.
                DriverNameUSB = "";
                DriverNameUSBList.Clear();
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDrives)
                {
                    // Only removable drives that report IsReady are kept. With several,
                    // DriverNameUSB ends as the last one enumerated, while the list keeps all of
                    // them in order.
                    if (d.DriveType == DriveType.Removable && d.IsReady == true)
                    {
                        DriverNameUSB = d.Name;
                        DriverNameUSBList.Add(DriverNameUSB);
                    }
                }
            }
            catch
            {
                // DriveInfo queries can throw I/O or access errors; the user is told, and the list
                // keeps the drives added before the failure.
                Dialogs.QuickMessage.Show("Fel vid inläsning av lagringsenheter!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Error, false, "");
            }
        }

        /// <summary>
        /// Copies the program's currently open file into the selected USB folder after the user
        /// confirms, then refreshes the file list.
        /// </summary>
        public void ButtonNewCopyClick(Object sender, RoutedEventArgs e)
        {
            Dialogs.QuickMessage.ReturnValue result;
            bool driveFound = true;
            
            try
            {
                // Without a detected drive there is nowhere to copy to.
                if (DriverNameUSB.Length == 0)
                {
                    Dialogs.QuickMessage.Show("Inget USB-minne hittades!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Stop, false, "");
                    return;
                }
                if (driveFound)
                {
                    
                    // FileInfo for the file open in the main program; its Length is read only in
                    // the branch below.
                    FileInfo fi = new FileInfo(WinSkattMain.Instance.FileName);
                    string device = "USB-minnet.";

                    // A null sender marks a call from code rather than a button click. Only then
                    // is the free space checked and the target reset to the drive root.
                    if (sender == null && DriverNameUSB.Length != 0)
                    {
                        // Both values are bytes: a 2,000,000-byte file against 1,500,000 free
                        // bytes stops the save with a message.
                        if (fi.Length > GetDriveFreeSpace())
                        {
                            Dialogs.QuickMessage.Show("Det finns inte tillräckligt med utrymme på " + device + " Filen sparas ej!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Stop, false, "");
                            return;
                        }
                        else
                        {
                            if (DriverNameUSB.Length != 0)
                            {
                                tviSelected.Header = DriverNameUSB;
                                tviSelected.Tag = DriverNameUSB;
                            }
                        }
                        
                    }
                    // The confirmation names the file and the destination folder, which is
                    // tviSelected.Tag, either the drive root or a tree node's full path.
                    result = Dialogs.QuickMessage.Show("Vill du spara filen: " + Path.GetFileName(WinSkattMain.Instance.FileName) + 
                        " till USB-minnet i mappen: " + tviSelected.Tag, "Säkerhetskopiering till USB", Dialogs.QuickMessage.Type.OKCancel,
                        Dialogs.QuickMessage.Image.Question, false, "");
                    if (result == Dialogs.QuickMessage.ReturnValue.OK)
                    {
                        // Overwrite is true, so an earlier backup with the same name is replaced.
                        // The destination is the folder, a backslash and the bare file name.
                        File.Copy(WinSkattMain.Instance.FileName, tviSelected.Tag +
                            "\\" + System.IO.Path.GetFileName(WinSkattMain.Instance.FileName), true);
                    }

                    // Runs even after Cancel; it only re-reads the selected folder.
                    UpdateFilelist();
                }
            }
            catch (Exception ex)
            {
                // The type checks are exact. DirectoryNotFoundException derives from IOException,
                // so it is tested first, and other IOException subclasses get the generic message.
                if (ex.GetType() == typeof(DirectoryNotFoundException))
                    Dialogs.QuickMessage.Show("Kontrollera att USB-minnet finns tillgängligt!", "Fel vid säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Warning, false, "");
                else if (ex.GetType() == typeof(System.IO.IOException))
                    Dialogs.QuickMessage.Show("Lagringen misslyckades. Enheten är ej tillgänglig eller full.", "Fel vid säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Error, false, "");
                else
                    Dialogs.QuickMessage.Show("Fel vid kopiering", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Error, false, "");

            }
        }

        /// <summary>
        /// Returns the free bytes of the first removable drive in DriveInfo order, or 0 when there
        /// is none.
        /// </summary>
        private long GetDriveFreeSpace()
        {
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                if (d.DriveType == DriveType.Removable)
                {
                    return d.TotalFreeSpace;
                    
                }
            }
            return 0;
        }

        private void ButtonRecoverCopyClick(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Restoring needs exactly one selected file; none and several each get their own
                // warning.
                if (listViewFile.SelectedItems.Count == 1)
                {
                    FileInformation fi = listViewFile.SelectedItem as FileInformation;
                    // Namn is joined to the folder in tviSelected.Tag, so it must be a name
                    // relative to that folder.
                    FileName = fi.Namn;
                    File.Copy(tviSelected.Tag +"\\" + FileName, PathData + "\\" + FileName, true);
                    // Attributes are reset to Normal so a read-only flag on the copied backup does
                    // not block later saves.
                    File.SetAttributes(PathData + "\\" + FileName, FileAttributes.Normal);
                    Dialogs.QuickMessage.Show("Filen " + FileName + " kopierades till mappen:\r\n" + PathData + " och kommer nu att öppnas!", 
                        "Återskapa fil", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Inform, false, "");
                    listViewFile.UnselectAll();
                    // The dialog closes before the main program opens the restored file from
                    // PathData.
                    Close();
                    WinSkattMain.Instance.Open(PathData + "\\" + FileName);
                }
                else
                {
                    if (listViewFile.SelectedItems.Count == 0)
                    {
                        Dialogs.QuickMessage.Show("Ingen fil är markerade i listan!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                            Dialogs.QuickMessage.Image.Warning, false, "");
                    }
                    if (listViewFile.SelectedItems.Count > 1)
                    {
                        Dialogs.QuickMessage.Show("Flera filer är markerade i listan!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                            Dialogs.QuickMessage.Image.Warning, false, "");
                    }
                    // Clears the selection after the warning so the next try starts from nothing
                    // selected.
                    listViewFile.UnselectAll();
                }
            }
            catch (Exception exMsg)
            {
                // Compares type names, so only exactly UnauthorizedAccessException gets the
                // write-permission message; every other failure gets the general one.
                if (exMsg.GetType().ToString() == new UnauthorizedAccessException().GetType().ToString())
                {
                    Dialogs.QuickMessage.Show("Du saknar antingen skrivrättigheter till din dokumentmapp eller så är den skrivskyddad." +
                        " Filen kan inte återställas.", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Inform, false, "");
                }
                else
                {
                    Dialogs.QuickMessage.Show("Ett fel inträffade när filen skulle återställas", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Inform, false, "");
                }
            }
        }

        private void ButtonUpdateFileListClick(Object sender, RoutedEventArgs e)
        {
            // An empty list is taken to mean no drive was shown yet, so drives are rescanned and
            // the tree rebuilt. A non-empty list only refreshes the files of the selected folder.
            if (listViewFile.Items.Count == 0)
            {
                CheckForDrives();
                InitListViewFiles(false);
            }
            // Skipped when the rescan found no drive.
            if (DriverNameUSB.Length != 0)
                UpdateFilelist();
        }

        /// <summary>
        /// With false, rescans drives, points driveLabel and the selected node at DriverNameUSB and
        /// refills cBoxDrive. With true, as the combo box handler passes, it keeps the driveLabel
        /// the caller set. Either way a non-empty driveLabel rebuilds the tree and refreshes the
        /// file list.
        /// </summary>
        private void InitListViewFiles(bool updateFileListOnly)
        {
            try
            {
                if (isRecordPresent)
                {
                    if (!updateFileListOnly)
                    {
                        if (isRecordPresent)
                        {
                            CheckForDrives();
                        }

                        // Cleared so that, when no drive is found, the tree rebuild and listing
                        // below are skipped.
                        driveLabel = "";
                        if (DriverNameUSB.Length != 0)
                        {
                            // The selected folder starts at the drive root, so the listing below
                            // shows the root's files.
                            tviSelected.Header = DriverNameUSB;
                            tviSelected.Tag = DriverNameUSB;
                            driveLabel = DriverNameUSB;

                            // Rebuilt from scratch so drives from an earlier scan do not stay in
                            // the combo box.
                            cBoxDrive.Items.Clear();
                            for (int i = 0; i < DriverNameUSBList.Count; i++)
                            {
                                ComboBoxItem cbi = new ComboBoxItem();
                                cbi.Content = DriverNameUSBList[i].ToString();
                                cBoxDrive.Items.Add(cbi);
                            }
                            // Shows the first entry of DriverNameUSBList in the combo box.
                            cBoxDrive.SelectedIndex = 0;
                        }
                        else
                        {
                            Dialogs.QuickMessage.Show("Inget USB-minne hittades!", "Inget USB-minne hittades!" , Dialogs.QuickMessage.Type.OK,
                            Dialogs.QuickMessage.Image.Error, false, "");
                        }
                    }

                    if (driveLabel.Length != 0)
                    {
                        string[] dirs = null;
                        try
                        {

                            if (Directory.GetDirectories(driveLabel) != null)
                            {
                                dirs = Directory.GetDirectories(driveLabel);
                            }

                        }
                        catch
                        {
                            Dialogs.QuickMessage.Show("Inga mappar hittades!", "Fel!", Dialogs.QuickMessage.Type.OK,
                            Dialogs.QuickMessage.Image.Error, false, "");
                        }

                        // Root node for the drive. Its Tag is the drive root path that listing and
                        // copying use when the node is selected.
                        TreeViewItem tvi = new TreeViewItem();
                        tvi.Header = driveLabel;
                        tvi.Tag = driveLabel;
                        tvi.Selected += ChildSelected;
                        // The old tree is dropped so a drive change does not mix nodes from two
                        // drives.
                        treeViewFolders.Items.Clear();
                        treeViewFolders.Items.Add(tvi);

                        int i = 0;
                        if (dirs != null)
                        {
                            // Each first-level folder gets a node whose header is its path minus
                            // the drive root, so E:\Backup with root E:\ becomes Backup, while Tag
                            // keeps the full path.
                            foreach (string dir in dirs)
                            {
                                TreeViewItem AgentsItem = new TreeViewItem();
                                string s = dir;
                                AgentsItem.Header = s.Replace(driveLabel, "");
                                AgentsItem.Tag = dir;
                                AgentsItem.Selected += ChildSelected;
                                AgentsItem.Expanded += ChildExpanded;
                                tvi.Items.Add(AgentsItem);
                                string dir1 = dirs[i].ToString();
                                // Defaults to empty so a folder that cannot be read gets no
                                // children.
                                string[] dirs1 = new string[0];
                                try
                                {
                                    dirs1 = Directory.GetDirectories(dir1);
                                }
                                catch (UnauthorizedAccessException)
                                {
                                    // Folder cannot be read; show it without children
                                }
                                // One empty placeholder per subfolder makes the node expandable.
                                // UpdateTreeView recognises placeholders by their missing header
                                // and replaces them with real folders on expansion.
                                foreach (string dir2 in dirs1)
                                {
                                    TreeViewItem LocationItem = new TreeViewItem();
                                    AgentsItem.Items.Add(LocationItem);
                                }
                                i++;
                            }
                        }
                        // Lists the files of tviSelected, which a full init has just pointed at
                        // the drive root and the combo box handler at the chosen drive.
                        UpdateFilelist();
                        // Clear list selection
                        listViewFile.SelectedIndex = -1;
                    }
                }
            }
            catch (Exception exMsg)
            {
                 // Exact type checks, as in ButtonNewCopyClick: only these two types get the
                 // device message, and their subclasses fall to the last branch.
                 if (exMsg.GetType() == typeof(IOException) || exMsg.GetType() == typeof(DirectoryNotFoundException))
                 {
                     Dialogs.QuickMessage.Show("Enheten är ej tillgänglig eller full.", "Fel vid säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                     Dialogs.QuickMessage.Image.Error, false, "");
                 }
                
                 else if (exMsg.GetType() == typeof(UnauthorizedAccessException))
                 {
                     Dialogs.QuickMessage.Show("Kontrollera dina rättigheter för enheten:\n\n", "Fel vid säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                     Dialogs.QuickMessage.Image.Error, false, "");
                 }
                 else
                 {
                     Dialogs.QuickMessage.Show("Fel har inträffat vid säkerhetskopiering. Möjliga fel:\n\n" +
                     " 1. Kontrollera att enheten som ska sparas till är angiven.\n\n" + "2. Kontrollera dina rättigheter för enheten: \n"
                     , "Fel vid säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Inform, false, "");
                 }
            }
        }

        private void cBoxDriveSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the items in InitListViewFiles also raises this event with no selection,
            // hence the early return on null.
            ComboBox cb = sender as ComboBox;
            ComboBoxItem cbi = cb.SelectedItem as ComboBoxItem;
            if (cbi == null)
                return;
            // The chosen drive becomes the tree root, the active drive and the selected folder.
            // The tree is then rebuilt without a rescan so the combo box keeps its entries.
            driveLabel = cbi.Content.ToString();
            DriverNameUSB = cbi.Content.ToString();
            tviSelected.Header = driveLabel;
            tviSelected.Tag = driveLabel;
            bool updateFileListOnly = true;
            InitListViewFiles(updateFileListOnly);
        }

        private void ButtonRemoveFileClick(Object sender, RoutedEventArgs e)
        {
            try
            {
                // Files are only removed from the USB drive, so a detected drive is required.
                if (DriverNameUSB.Length == 0)
                {
                    Dialogs.QuickMessage.Show("Inget USB-minne hittades!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Stop, false, "");
                    return;
                }
                if (listViewFile.SelectedItems.Count < 1)
                {
                    Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!" + FileName,
                        "Ta bort fil", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Error, false, "");
                    return;
                }
                else if (listViewFile.SelectedItems.Count == 1)
                {
                    // Exactly one file: after confirmation it is deleted from the selected folder
                    // and the list refreshed.
                    FileInformation fi = listViewFile.SelectedItem as FileInformation;
                    FileName = fi.Namn;
                    Dialogs.QuickMessage.ReturnValue result = Dialogs.QuickMessage.Show("Vill du ta bort filen: " + FileName,
                        "Ta bort fil", Dialogs.QuickMessage.Type.OKCancel, Dialogs.QuickMessage.Image.Question, false, "");
                    if (result == Dialogs.QuickMessage.ReturnValue.OK)
                    {
                        // File.Delete removes the file directly; it is not moved to the Recycle
                        // Bin.
                        File.Delete(tviSelected.Tag + "\\" + FileName);
                        UpdateFilelist();
                    }
                }
                else
                {
                    Dialogs.QuickMessage.ReturnValue result = Dialogs.QuickMessage.Show("Flera filer är markerade i listan! Vill du ta bort dessa?",
                        "Ta bort filer", Dialogs.QuickMessage.Type.OKCancel, Dialogs.QuickMessage.Image.Question, false, "");
                    if (result == Dialogs.QuickMessage.ReturnValue.OK)
                    {
                        // Deletes every selected file in turn. A failure jumps to the catch, so
                        // files before it stay deleted, later ones are not tried and the list is
                        // not refreshed.
                        IList listItem = listViewFile.SelectedItems;
                        foreach (FileInformation fi in listItem)
                        {
                            string fileName = fi.Namn;
                            File.Delete(tviSelected.Tag + "\\" + fileName);
                        }
                        UpdateFilelist();
                    }
                    listViewFile.UnselectAll();
                }
            }
            catch
            {
                Dialogs.QuickMessage.Show("Ett fel inträffade när filen/filerna skulle tas bort", 
                    "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Inform, false, "");
            }
            // Runs after every path through the try, including errors, so no stale selection is
            // left.
            listViewFile.UnselectAll();
        }

        private void ButtonCopyAllCompanyClick(Object sender, RoutedEventArgs e)
        {
            try
            {
                Dialogs.QuickMessage.ReturnValue result;
                if (DriverNameUSB.Length == 0)
                {
                    Dialogs.QuickMessage.Show("Inget USB-minne hittades!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Stop, false, "");
                    return;
                }
                // Uses the Windows Forms folder picker, starting at PathData. A picked folder
                // replaces PathData for the rest of the dialog, including the restore target.
                System.Windows.Forms.FolderBrowserDialog folderDlg = new System.Windows.Forms.FolderBrowserDialog();
                folderDlg.SelectedPath = PathData;
                folderDlg.Description = "Markera den mapp du vill säkerhetskopiera.";

                bool folderChosen = false;
                if (folderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    folderChosen = true;
                    PathData = folderDlg.SelectedPath;
                }
                // Nothing is copied when the picker is cancelled or returns an empty path.
                if (folderChosen && PathData.Length != 0)
                {
                    // Wait cursor during the copy; it is reset both after the copy and in the
                    // catch.
                    Mouse.SetCursor(Cursors.Wait);
                    DirectoryInfo di = new DirectoryInfo(PathData);
                    long totalFiles = 0;

                    foreach (FileInfo f in di.GetFiles())
                    {
                        if (f.Name.EndsWith(".dek3"))
                        {
                            totalFiles = totalFiles + f.Length;
                        }
                    }

                    string device = "";
                    device = "USB-minnet";

                    result = Dialogs.QuickMessage.Show("Alla deklarationsfiler i mappen " + PathData + " kommer nu att kopieras till " + device + ". Vill du fortsätta?",
                        "Säkerhetskopiering", Dialogs.QuickMessage.Type.OKCancel, Dialogs.QuickMessage.Image.Exclamation, false, "");
                    if (result == Dialogs.QuickMessage.ReturnValue.OK)
                    {
                        // Copies every .dek3 file directly in the picked folder, not in
                        // subfolders, overwriting existing copies at the destination.
                        foreach (string dekFile in Directory.GetFiles(PathData))
                        {
                            if (dekFile.EndsWith(".dek3"))
                            {
                                FileInfo srcFile = new FileInfo(dekFile);
                                // The destination defaults to the drive root and becomes the
                                // selected folder when its Tag is non-empty.
                                string dstPath = DriverNameUSB;
                                if (tviSelected != null && tviSelected.Tag.ToString().Length != 0)
                                {
                                    dstPath = tviSelected.Tag.ToString();
                                }
                                // The destination is the source path with the picked folder
                                // replaced by the destination folder: C:\Data\a.dek3 with Tag
                                // E:\Backup becomes E:\Backup\a.dek3.
                                FileInfo dstFile = new FileInfo(dekFile.Replace(PathData, dstPath));
                                File.Copy(srcFile.FullName, dstFile.FullName, true);
                            }
                        }
                    }

                    UpdateFilelist();
                    Mouse.SetCursor(Cursors.Arrow);
                }
            }
            catch
            {
                Dialogs.QuickMessage.Show("Ett fel inträffade när filerna skulle kopieras till USB", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                        Dialogs.QuickMessage.Image.Inform, false, "");
                Mouse.SetCursor(Cursors.Arrow);
            }
        }

        private void ButtonCloseClick(Object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ButtonMarkAllClick(Object sender, RoutedEventArgs e)
        {
            listViewFile.SelectAll();
        }

        private void ButtonUnMarkAllClick(Object sender, RoutedEventArgs e)
        {
            listViewFile.UnselectAll();
        }

        private void View_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            UpdateFilelist();
        }

        private void ChildSelected(object sender, RoutedEventArgs e)
        {
            tviSelected = treeViewFolders.SelectedItem as TreeViewItem;
            tviSelected.IsSelected = true;

            UpdateFilelist();
        }

        private void ChildExpanded(object sender, RoutedEventArgs e)
        {
            UpdateTreeView(sender);
        }

        private void ListBoxItemSelected(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
        {
            // With fewer than two rows there is nothing to order.
            if (listViewFile.Items.Count < 2)
                return;
            
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null && headerClicked.Column != null)
            {
                // The header text is used as the sort property name, so headers must match
                // FileInformation property names such as Namn or Datum.
                string column = headerClicked.Column.Header.ToString();

                ListSortDirection direction;

                // Clicking the same header again flips the direction; a different header always
                // starts ascending.
                if (headerClicked != lastHeaderClicked)
                    direction = ListSortDirection.Ascending;
                else if (lastDirection == ListSortDirection.Ascending)
                    direction = ListSortDirection.Descending;
                else
                    direction = ListSortDirection.Ascending;

                Sort(column, direction);

                // The arrow template from the window's resources shows the current direction on
                // the sorted column.
                if (direction == ListSortDirection.Ascending)
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                else
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

                // Remove arrow from previously sorted header 
                if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
                {
                    // Only one column shows an arrow at a time.
                    lastHeaderClicked.Column.HeaderTemplate = null;
                }

                // Remembered so the next click on the same header can flip the direction.
                lastHeaderClicked = headerClicked;
                lastDirection = direction;

            }
        }

        private void Sort(string columnToSort, ListSortDirection direction)
        {
            // Sorts the default view over the bound collection, so FileList keeps its own order.
            // Clearing first keeps a single sort key.
            ICollectionView dataView = CollectionViewSource.GetDefaultView(listViewFile.ItemsSource);

            dataView.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(columnToSort, direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
        }

        /// <summary>
        /// Update the lowerlevel TreeView child
        /// </summary>
        /// <param name="sender"></param>
        private void UpdateTreeView(Object sender)
        {
            try
            {
                TreeViewItem tvi = treeViewFolders.SelectedItem as TreeViewItem;
                // The expanded node is the sender; the node from SelectedItem is not used.
                tvi = sender as TreeViewItem;

                bool isExpanded = false;
                if (tvi.IsExpanded)
                    isExpanded = true;

                if (isExpanded && tvi.HasItems)
                {
                    // A first child with no header is a placeholder from the tree build. Once real
                    // folders replace it, this check fails and later expansions keep them.
                    TreeViewItem tviHeader = tvi.Items[0] as TreeViewItem;
                    if (tvi != null && tviHeader.HasHeader == false)
                    {
                        // Any error from reading the folders, here or below, goes to the catch and
                        // shows an error box.
                        string[] dirs = Directory.GetDirectories(tvi.Tag.ToString());

                        int i = 0;
                        // Placeholders are removed before the real folder nodes are added.
                        tvi.Items.Clear();
                        foreach (string childdir in dirs)
                        {

                            TreeViewItem AgentsItem = new TreeViewItem();
                            string s = childdir;
                            // The header is the last path segment, so E:\Backup\Old shows as Old;
                            // Tag keeps the full path.
                            string s1 = s.Remove(0, s.LastIndexOf("\\") + 1);
                            AgentsItem.Header = s1;
                            AgentsItem.Tag = childdir;
                            AgentsItem.Selected += ChildSelected;
                            AgentsItem.Expanded += ChildExpanded;
                            tvi.Items.Add(AgentsItem);
                            string dir = dirs[i].ToString();
                            // Adds at most one placeholder per child, since the loop breaks after
                            // the first subfolder; that is enough to show an expander.
                            string[] dirs1 = Directory.GetDirectories(dir);
                            foreach (string dir2 in dirs1)
                            {
                                TreeViewItem LocationItem = new TreeViewItem();
                                AgentsItem.Items.Add(LocationItem);
                                break;
                            }
                            i++;
                        }
                        // Keeps the node open after its children have been replaced.
                        tvi.IsExpanded = true;
                    }
                }
            }
            catch
            {
                Dialogs.QuickMessage.Show("Ett fel inträffade när dialogen skulle uppdateras!", "Säkerhetskopiering",
                    Dialogs.QuickMessage.Type.OK, Dialogs.QuickMessage.Image.Inform, false, "");
            }
        }

        /// <summary>
        /// Update file list in the lowest ListBox part of the view
        /// </summary>
        private void UpdateFilelist()
        {
            try
            {
                if (isRecordPresent)
                {
                    bool isFiles = true;

                    // Unbinding first leaves the list empty when the folder is missing or empty,
                    // because the rebinding below is then skipped.
                    listViewFile.ItemsSource = null;
                    string dir = "";
                    // A detached tviSelected with no Tag falls back to the drive root.
                    if (tviSelected.Tag == null)
                    {
                        dir = driveLabel;
                    }
                    else
                    {
                        dir = tviSelected.Tag.ToString();
                    }
                    DirectoryInfo f = new DirectoryInfo(dir);
                    if (f.Exists)
                    {
                        // GetFileSystemInfos also counts subfolders, so a folder holding only
                        // folders still goes on and ends with an empty list.
                        if (f.GetFileSystemInfos().Length == 0)
                            isFiles = false;
                    }
                    else
                    {
                        isFiles = false;
                    }

                    if (isFiles)
                    {

                        FileInfo[] info;
                        info = (f.GetFiles());
                        // FileList is cleared only here, after the folder is known to hold
                        // entries.
                        FileList.Clear();

                        IEnumerator<FileInfo> i = ((IEnumerable<FileInfo>)info).GetEnumerator();

                        while (i.MoveNext())
                        {
                            // Only .dek3 and .dek2 files are listed; the test uses the FileInfo's
                            // string form.
                            if (i.Current.ToString().EndsWith(".dek3") || i.Current.ToString().EndsWith(".dek2"))
                            {
                                string c = "0";
                                string year, month, day, date;
                                year = (i.Current.LastWriteTime.Year).ToString();
                                month = "";
                                day = "";
                                date = "";

                                // The date is year-month-day with a zero-padded month and day:
                                // month 3 and day 7 become 03 and 07.
                                if (i.Current.LastWriteTime.Month < 10)
                                    month = c + i.Current.LastWriteTime.Month.ToString();
                                else
                                    month = i.Current.LastWriteTime.Month.ToString();
                                if (i.Current.LastWriteTime.Day < 10)
                                    day = c + i.Current.LastWriteTime.Day.ToString();
                                else
                                    day = i.Current.LastWriteTime.Day.ToString();

                                date = year + "-" + month + "-" + day;

                                // Namn is the FileInfo's string form, which the restore and delete
                                // handlers join to the selected folder.
                                FileList.Add(new FileInformation() { Namn = i.Current.ToString(), Datum = date });
                            }
                        }
                        // Rebinding makes the list show the refilled collection.
                        listViewFile.ItemsSource = FileList;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only a not-ready device, matched on its Swedish message text, is reported. Any
                // other error is ignored and leaves the list unbound.
                if (ex.Message.Contains("Enheten är inte klar."))
                {
                    Dialogs.QuickMessage.Show("Kontrollera skivan!", "Säkerhetskopiering", Dialogs.QuickMessage.Type.OK,
                            Dialogs.QuickMessage.Image.Error, false, "");
                }
            }
        }
    }
}
