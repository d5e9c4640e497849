/*
 * Runs a two-tab backup dialog: one tab for an internal backup folder and one for an external one.
 * The working folder is built from registry paths plus either the file's PersonNo or a name the
 * user types. InitBackupFolderPath settles that folder into the backupFolder field and fills the
 * current tab's list, and the create, rename, remove and restore handlers all work on that field.
 * GetBackupFileNames lists the folder's .dek3 files newest first, and list box rows are matched to
 * files by their index in that order. A new copy comes from a temp save of the current file, is
 * copied in under a date-and-time name, and then any copies beyond the registry limit are deleted,
 * oldest first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Collections.Generic;
using System.IO;


namespace WinSkattDialogs
{
    using Forms = System.Windows.Forms;

    /// <summary>
    /// Interaction logic for InternExternBackupDlg.xaml
    /// </summary>
    public partial class InternExternBackupDlg : System.Windows.Window
    {
        /// <summary>
        /// Set by CanvasLoaded from the event sender, and exposed through the Canvas property.
        /// </summary>
        Canvas	canvas;
		/// <summary>
		/// Set to true when the constructor's folder setup returns false. The window then closes
		/// itself, so a caller can check this after construction.
		/// </summary>
		public bool Cancel;
        /// <summary>
        /// Working backup folder of the current tab. Every file operation joins a file name to it
        /// with a backslash. While it is empty, most handlers return early without doing anything.
        /// </summary>
        private string backupFolder = "";
        private string fileName = "";

        /// <summary>
        /// Path of the temp save made by SaveTempFile in NewCopyClicked. It is copied into the
        /// backup folder and then deleted.
        /// </summary>
        private string tempFileNameAndPath = "";

        /// <summary>
        /// Chooses the tab the methods act on: which registry value, which list box and which copy
        /// limit are used. TabControlSelectionchanged changes it.
        /// </summary>
        private bool isIntern = true;
        public string recoverFileName = ""; //Används då användaren ska återställa en fil

        /// <summary>
        /// Cleared when the base backup folder cannot be found or created. While it is false, later
        /// directory creation is skipped, but registry values are still written.
        /// </summary>
        public bool unitIsAvaliable = true;
        /// <summary>
        /// Init
        /// </summary>
        public InternExternBackupDlg(bool isInternCopy, bool showDialog)
        {
            // Any exception during setup is caught with no message shown. The window keeps
            // whatever state was reached before the exception.
            try
            {
                this.IsIntern = isInternCopy;

                //initializeComponent måste anropas här!
                InitializeComponent();

                this.Topmost = true;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;

                // Both main timers are paused for as long as the dialog lives. WindowUnLoaded
                // calls StartTimer when the window unloads.
                WinSkattMainClass.WinSkattMain.Instance.PauseTimer();
                WinSkattMainClass.WinSkattMain.Instance.PauseTimerExtern();

                Cancel = false;

                // Folder setup runs before the tooltips are built. On failure the window marks
                // Cancel and closes without setting up the rest.
                if (!InitBackupFolderPath(isInternCopy, showDialog)) //Initializes the usercontrol
				{
					Cancel = true;
					Close(); //cancel
					return;
                }

                ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip screentip2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip2.Width = 350;
                screentip2.Description = "Här väljer du sökväg till den mapp där säkerhetskopian ska ligga";

                // Each ScreenTip instance is shared by the matching button on both tabs, so a
                // change to one tooltip shows on both tabs.
                screentip2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip2.Width = 400;
                screentip2.Description = "Markera den fil i listan som du vill läsa in, den kommer därefter att skriva över din aktuella fil";
                this.Button_AterstallKopia.ToolTip = screentip2;
                this.Button_AterstallKopiaExtern.ToolTip = screentip2;
                
                screentip2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip2.Width = 300;
                screentip2.Description = "Tar en säkerhetskopia av den aktuella filen";
                this.btnNewCopy.ToolTip = screentip2;
                this.btnNewCopyExtern.ToolTip = screentip2;


                screentip2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip2.Width = 300;
                screentip2.Description = "Markera en fil i listan och ge den ett nytt namn";
                this.btnBenamning.ToolTip = screentip2;
                this.btnBenamningExtern.ToolTip = screentip2;

                screentip2 = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip2.Width = 300;
                screentip2.Description = "Markera en fil i listan och ta bort den";
                this.btnRemove.ToolTip = screentip2;
                this.btnRemoveExtern.ToolTip = screentip2;



                // The zoom manager is set up only when showDialog is true. WindowClosed
                // deinitializes it in every case.
                if (showDialog)
                {
                    GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Builds the window without loading its XAML or reading any folder. backupFolder stays
        /// empty and the timers are not paused.
        /// </summary>
        public InternExternBackupDlg()
        {
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }
        /// <summary>
        /// Detaches the list and button handlers of both tabs. Removing a newly created delegate
        /// works because delegates compare equal by target and method, so the instance from the
        /// earlier subscription is matched.
        /// </summary>
        private void WindowUnLoaded(object sender, RoutedEventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.StartTimer();
            

            this.ListBoxFiles.SelectionChanged -= new SelectionChangedEventHandler(this.ListBoxItem_Selected);
            this.btnNewCopy.Click -= new RoutedEventHandler(NewCopyClicked);
            this.btnBenamning.Click -= new RoutedEventHandler(ChangeFileNameClicked);
            this.btnRemove.Click -= new RoutedEventHandler(RemoveCopyClicked);

            this.ListBoxFilesExtern.SelectionChanged -= new SelectionChangedEventHandler(this.ListBoxItem_Selected);
            this.btnNewCopyExtern.Click -= new RoutedEventHandler(NewCopyClicked);
            this.btnBenamningExtern.Click -= new RoutedEventHandler(ChangeFileNameClicked);
            this.btnRemoveExtern.Click -= new RoutedEventHandler(RemoveCopyClicked);
        }

		/// <summary>
		/// The sender is cast with as, so canvas becomes null if the event comes from something
		/// other than a Canvas.
		/// </summary>
		public void CanvasLoaded(object sender, RoutedEventArgs e) {
			canvas = sender as Canvas;
			Title = "Säkerhetskopiering";
		}
		private void WindowClosed(object sender, EventArgs e){			
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

        /// <summary>
        /// Returns false when the user cancels naming or creating the folder. It also returns false
        /// when the base folder cannot be reached and showDialog is false. Otherwise it returns
        /// true with backupFolder, the tab's path label and its list set. Called from the
        /// constructor, on tab change, after path and settings changes.
        /// </summary>
        public bool InitBackupFolderPath(bool isIntern, bool showDialog = true)
        {
            // setting reads and writes this tab's base folder, and setting2 only reads the data
            // folder. Both use HKEY_CURRENT_USER.
            CoreUtilities.ModifyRegistry setting = new CoreUtilities.ModifyRegistry();
            setting.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            CoreUtilities.ModifyRegistry setting2 = new CoreUtilities.ModifyRegistry();
            setting2.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            // Kontrollerar om det redan finns en backupFolder
            string path = "";
            string dataPath = "";
            // searchPath is used both as the registry value name and as the last part of the
            // subkey for the tab.
            string searchPath = "backupintern";
            if (isIntern)
            {
                setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupintern";
            }
            else
            {
                searchPath = "backupextern";
                setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
            }
            
            // An empty result means no base folder is stored yet, and the default-folder branch
            // below handles it.
            path = setting.Read(searchPath);
            setting2.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
            dataPath = setting2.Read("data");

            // driveName is only used in the error messages. For example, "E:\Kopior" gives "E:\".
            string driveName = Path.GetPathRoot(path);
            unitIsAvaliable = true;

            // The stored base folder is created if it is missing. Any failure here only means the
            // drive or path cannot be reached right now.
            try
            {
                // Determine whether the directory exists.
                if (!Directory.Exists(path))
                {
                    // Try to create the directory.
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception e)
            {
                // Exact type checks are used, so subclasses of these exceptions fall to the second
                // message. A DirectoryNotFoundException or a plain IOException shows the
                // drive-not-available error. Other exceptions, such as
                // UnauthorizedAccessException, show the check-path warning.
                unitIsAvaliable = false;

                if (e.GetType() == typeof(DirectoryNotFoundException) ||
                    e.GetType() == typeof(IOException))
                {
                    // Let the user know that the directory did not exist.
                    CoreSharedResources.Dialogs.QuickMessage.Show("Enheten " + driveName + " är ej tillgänglig.", "Säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
                }
                else
                {
                    // Let the user know that the directory did not exist.
                    CoreSharedResources.Dialogs.QuickMessage.Show("Kontrollera sökvägen " + driveName + ".", "Säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                // When showDialog is false the method gives up here. When it is true, setup goes
                // on with unitIsAvaliable false, so the folder and list can still be shown.
                if (!showDialog)
                {
                    return false;
                }
            }

            // Om backupFolder inte är satt måste standardvärde skapas.
            if (path.Length == 0 && path != null)
            {           
                    // The default folder sits directly under the data folder, and its path is
                    // stored as this tab's base folder so later reads find it.
                    string defaultFolder = isIntern ? "\\Intern Säkerhetskopiering" : "\\Extern Säkerhetskopiering";
                    Directory.CreateDirectory(dataPath + defaultFolder);
                    setting.Write(searchPath, dataPath + defaultFolder);                

                path = dataPath + defaultFolder;
            }

            // Only a base path outside the data folder gets the backup subfolder appended and
            // written back to the registry. The default folder of either tab under the data folder
            // is used as is.
            if (!path.Contains(dataPath) && path.Length != 0 && path != null)
            
            {
                // The subfolder is added only once. For example, "E:\Kopior" becomes "E:\Kopior\BL
                // Skatt tax 2013 Backup", while a path that already contains that name stays as it
                // is.
                if (!path.Contains(@"BL Skatt tax 2013 Backup"))
                {
                    path += @"\BL Skatt tax 2013 Backup";
                }


                // If directory does not exist, create it
                if (!Directory.Exists(path))
                {
                    // The registry is still updated when the drive is unavailable, so the next
                    // read already includes the subfolder and the Contains check above skips it.
                    if (unitIsAvaliable)
                    {
                        Directory.CreateDirectory(path);
                    }

                    if (isIntern)
                    {
                        setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupintern";
                        setting.Write("backupintern", path);
                    }
                    else
                    {
                        setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
                        setting.Write("backupextern", path);
                    }
                    if (unitIsAvaliable)
                    {
                        // The confirmation appears only when the folder was actually created, not
                        // when only the registry value changed.
                        CoreSharedResources.Dialogs.QuickMessage.Show("Mappen BL Skatt tax 2013 Backup har skapats i den mapp du angav.");
                    }
                }
            }
            // A BackupFolderPath that is not under the current base path is cleared. This happens
            // after a tab switch or folder change, and it makes the branches below build the
            // folder again from this base.
            if (!WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath.Contains(path))
            {
                WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath = "";
            }

            // OK is set inside the dispatcher lambdas below. Dispatcher.Invoke runs them
            // synchronously, so the value they leave is seen when it is checked afterwards.
            bool OK = true;

            // Om PersonNo inte är angivet måste användaren ange mappnamn manuellt
            if ((WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo.Length == 0 && WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath.Length == 0) ||
            (WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo.Contains("XXXXXX-XXXX") && WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath == ""))
            {
                // This branch is taken when PersonNo is empty, or still holds the XXXXXX-XXXX
                // pattern, and no folder is stored. The user must then name the subfolder, and the
                // prompt runs on the main window's dispatcher.
                System.Windows.Threading.Dispatcher setBackupFolderPathDispatcher = WinSkattMainClass.WinSkattMain.Instance.MainWindow.Dispatcher;
                setBackupFolderPathDispatcher.Invoke((Forms.MethodInvoker)(() =>
                {
                    CoreSharedResources.Dialogs.QuickMessage.ReturnValue input = CoreSharedResources.Dialogs.QuickMessage.Show("Säkerhetskopieringsfunktionen kräver att du namnger den mapp där säkerhetskopian ska sparas. Normalt namnges den med det organisationsnummer som angetts i filen. Du har ej angett något organisationsnummer du måste därför namnge mappen manuellt.", "Säkerhetskopiering i FenraRex", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");

                    if (input == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Ok)
                    {
	                     CoreSharedResources.Dialogs.InputDlg inputForm = new CoreSharedResources.Dialogs.InputDlg();
                         inputForm.ShowDialog();//öppnar inputdlg
                         // InputDlg returns an empty FileName on cancel. That makes OK false, so
                         // no backup folder is set.
                         if (inputForm.FileName.Length != 0) //om inte cancel är nedryckt ska den returnera ett filnamn
                         {
                             // The typed name becomes a subfolder of the base path. For example,
                             // base "D:\Kopior\BL Skatt tax 2013 Backup" and name "Firma" give
                             // "D:\Kopior\BL Skatt tax 2013 Backup\Firma". The result is also
                             // stored in BasInfo for later calls.
                             this.backupFolder = path + @"\" + inputForm.FileName;
                             WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath = backupFolder;
                             if (unitIsAvaliable)
                             {
                                 System.IO.Directory.CreateDirectory(backupFolder);
                             }
                         }
                         else //om cancel så ska inte backupdlg öppnas
                         {
                             OK = false;
                         }
                     }
                    else //om cancel så ska inte backupdlg öppnas
                     {
                         OK = false;
                     }
                     return;
                 }));
               }
            else if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo.Length != 0 && WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath.Length == 0)
            {
            // Kombinerar filpath samt filnamn
            backupFolder = path + @"\" + WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo;
            // With a real PersonNo, that number is used directly as the subfolder name under the
            // base path, and it is stored in BasInfo for later calls.
            WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath = path + @"\" + WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo;
            if (unitIsAvaliable)
            {
                // Skapar den mapp backupFolder anger (om den ej inte existerar)
                System.IO.Directory.CreateDirectory(backupFolder);
            }
            }
            else if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath.Length != 0)
            {
                // A folder stored earlier in BasInfo, and kept by the check above, is used as it
                // is.
                backupFolder = WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath;
                
                if (unitIsAvaliable)
                {
                    System.IO.Directory.CreateDirectory(backupFolder);
                }
            }
            // The user cancelled naming the folder, so the dialog should not open.
            if (!OK)
            {
                return false;
            }

            // Om ingen backupmapp existerar
            if (!Directory.Exists(backupFolder) && unitIsAvaliable)
            {
                // Fråga om användaren vill skapa mappen och gör i så fall det, annars avbryts åtgärden här.
                System.Windows.Threading.Dispatcher createDirectoryDispatcher = WinSkattMainClass.WinSkattMain.Instance.MainWindow.Dispatcher;
                // This point is reached only if the folder still does not exist even though the
                // drive was reported available. The user can create it or cancel. Answering No
                // makes the method return false.
                createDirectoryDispatcher.Invoke((Forms.MethodInvoker)(() =>
                {
                    CoreSharedResources.Dialogs.QuickMessage.ReturnValue createDir = CoreSharedResources.Dialogs.QuickMessage.Show("Mappen: \n\n" + backupFolder + " \n\nexisterar inte. Den måste existera för att säkerhetskopieringen skall kunna fortsätta. Vill du skapa den nu?", "Skapa mapp", CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question, false, "");

                    if (createDir == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
                    {
                        try
                        {
                            System.IO.Directory.CreateDirectory(backupFolder);
                            // The folder is checked again after creation, so a call that returned
                            // without creating it still counts as a failure.
                            if (!Directory.Exists(backupFolder))
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid skapande av mapp. Kontrollera dina rättigheter för angiven mapp.", "Fel vid skapande av mapp", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                                OK = false;
                            }
                            else
                            {
                                OK = true;
                            }
                        }
                        catch (Exception)
                        {
                            CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid skapande av mapp. Kontrollera dina rättigheter för angiven mapp.", "Fel vid skapande av mapp", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                            OK = false;
                        }
                    }
                    else
                    {
                        OK = false;
                    }
                    return;
                }
                ));
            }



            // Paths over 65 characters are shortened for the label, while the full path goes into
            // the tooltip.
            if (backupFolder != null)
            {
                string backupFolderDisplay = "";
                if (backupFolder.Length > 65)
                {
                    //Find the second \
                    int begind = backupFolder.IndexOf("\\", 0, 3);
                    //Find the last \
                    int ending = backupFolder.IndexOf("\\", path.Length / 2);
                    // The head runs up to a backslash within the first three characters, and the
                    // tail starts at the first backslash at or after half of the base path's
                    // length. For example, a long "C:\Users\..." path keeps "C:\" then "..." then
                    // its last segments.
                    backupFolderDisplay = backupFolder.Substring(0, begind + 1) + @"..." + backupFolder.Remove(0, ending);
                }
                else
                {
                    backupFolderDisplay = backupFolder;
                }
                ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip screentip = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip.Width = 450;
                screentip.Description = backupFolder;
                if (isIntern)
                {
                    // Doubled backslashes are collapsed for display. They come from joining a
                    // stored value that already ends in a backslash.
                    this.LabelPath.Content = "Sökväg: " + backupFolderDisplay.Replace(@"\\", @"\");
                    this.LabelPath.ToolTip = screentip;
                }
                else
                {
                    this.LabelPathExtern.Content = "Sökväg: " + backupFolderDisplay.Replace(@"\\", @"\");
                    this.LabelPathExtern.ToolTip = screentip;
                }
                // The list is refilled whenever the folder is resolved. This includes the
                // unavailable-drive case, where the folder check inside SetListBox leaves the list
                // empty.
                SetListBox();
            }
            
            return OK;
        }

        /// <summary>
        /// Returns this tab's backup folder without prompting and also stores it in backupFolder.
        /// Internal gives BasInfo.BackupFolderPath and external gives the registry value. An empty
        /// string is returned when no value can be read.
        /// </summary>
        public  string MakeBackupFolderPath(bool isIntern)
        {
            CoreUtilities.ModifyRegistry setting = new CoreUtilities.ModifyRegistry();
            setting.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            CoreUtilities.ModifyRegistry setting2 = new CoreUtilities.ModifyRegistry();
            setting2.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            // Kontrollerar om det redan finns en backupFolder

            string path = "";
            string searchPath = "backupintern";
            string dataPath = "";
            if (isIntern)
            {
                setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupintern";
                path = setting.Read(searchPath);
                // Om backupFolder inte är satt måste standardvärde skapas.
                if (path.Length == 0 && path != null)
                {

                    // A default internal folder under the data folder is created and stored when
                    // none is set, the same way InitBackupFolderPath does it.
                    setting2.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
                    dataPath = setting2.Read("data");
                    Directory.CreateDirectory(dataPath + "\\Intern Säkerhetskopiering");
                    setting.Write("backupintern", dataPath + "\\Intern Säkerhetskopiering");
                    path = dataPath + "\\Intern Säkerhetskopiering";
                }
                this.Title = ("Säkerhetskopiering");
            }
            else
            {
                setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
                path = setting.Read("backupextern");
                // The external side follows the same default rule as the internal side above,
                // using its own value name.
                if (path.Length == 0)
                {
                    setting2.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
                    dataPath = setting2.Read("data");
                    Directory.CreateDirectory(dataPath + "\\Extern Säkerhetskopiering");
                    setting.Write("backupextern", dataPath + "\\Extern Säkerhetskopiering");
                    path = dataPath + "\\Extern Säkerhetskopiering";
                }
                this.Title = ("Säkerhetskopiering");
                searchPath = "backupextern";
            }


            // The value is read again after a possible default write, so the returned path is the
            // stored one.
            path = setting.Read(searchPath);

            if (path.Length != 0)
            {
                if (isIntern)
                {
                    // For the internal tab the returned folder is the per-file subfolder in
                    // BasInfo, not the base path just read.
                    backupFolder = WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath;
                }
                else
                {
                    backupFolder = path;
                }
                return backupFolder;
            }
            else
            {
                return "";
            }
        }

       

        /// <summary>
        /// Marking the list's selection change as handled stops the routed SelectionChanged event
        /// from reaching handlers on ancestor elements.
        /// </summary>
        private void ListBoxItem_Selected(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Tar en säkerhetskopia av den aktuella filen
        /// </summary>
        public void NewCopyClicked(Object sender, RoutedEventArgs e)
        {
            // The loading bar is shown only while the main window is active, visible and not
            // minimized.
            bool showLoadingBar = false;

            try
            {
                if (WinSkattMainClass.WinSkattMain.Instance.MainWindow != null && WinSkattMainClass.WinSkattMain.Instance.MainWindow.IsActive &&
                    WinSkattMainClass.WinSkattMain.Instance.MainWindow.IsVisible && WinSkattMainClass.WinSkattMain.Instance.MainWindow.WindowState != WindowState.Minimized)
                {
                    showLoadingBar = true;
                }

                if (showLoadingBar)
                {
                    // The progress step count grows with the table count. For example, 10 tables
                    // give (4 + 10) * 2 = 28 steps.
                    CoreSharedResources.Dialogs.LoadingDlg.Open((4 + WinSkattMainClass.WinSkattMain.Instance.TableModel.TableList.Count) * 2, false, "Sparar backup...");
                }

                // SaveTempFile returns the path of the temp save. That file is the source of the
                // backup copy.
                tempFileNameAndPath = WinSkattMainClass.WinSkattMain.Instance.SaveTempFile(showLoadingBar);

                if (showLoadingBar)
                {
                    // The loading bar is closed before any question below, so the dialogs are not
                    // hidden behind it.
                    CoreSharedResources.Dialogs.LoadingDlg.ForceClose();
                }

                // The backup keeps the temp file's base name with the .dek3 extension. For
                // example, "C:\Temp\abc.tmp" gives "abc.dek3".
                fileName = System.IO.Path.GetFileNameWithoutExtension(tempFileNameAndPath) + ".dek3";

				bool saveNewFile = false;
				CoreSharedResources.Dialogs.QuickMessage.ReturnValue _return = CoreSharedResources.Dialogs.QuickMessage.ReturnValue.No;

				// A file that has never been saved has no name yet, so the user is asked to save
				// it before a copy can be made.
				if (WinSkattMainClass.WinSkattMain.Instance.FileName.Length == 0)
				{
					_return = CoreSharedResources.Dialogs.QuickMessage.Show("FenraRex 2013 är inställt på att ta en säkerhetskopia med jämna mellanrum. En förutsättning för att detta är att filen är sparad minst en gång. Vill du spara filen så att säkerhetskopiering kan träda ikraft?", "Säkerhetskopiering i FenraRex", CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question, false, "");

					if (_return == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.No)
					{
						saveNewFile = false;
						// Answering No ends the method here, before anything is copied.
						return;
					}
					saveNewFile = true;
				}
			
				if (saveNewFile && WinSkattMainClass.WinSkattMain.Instance.FileName.Length == 0)
				{
					// The user's Yes answer is passed on to Save. If that save still leaves
					// FileName empty, the check below stops the copy.
					WinSkattMainClass.WinSkattMain.Instance.Save(_return, null, false);
				}
				if ((WinSkattMainClass.WinSkattMain.Instance.FileName.Length == 0) || (fileName.Length == 0 && !saveNewFile))
				{
					return;
				}

                // Om backupmappen inte finns skapas den
                if (backupFolder.Length != 0 && !Directory.Exists(backupFolder))
                {
                    Directory.CreateDirectory(backupFolder);
                }

				// Each time part is padded to two digits. For example, 9:05:07 gives "090507".
				TimeSpan ts = DateTime.Now.TimeOfDay;
				string sec = ts.Seconds.ToString();
				if (sec.Length == 1)
                {
					sec = "0" + sec;
				}
				string min = ts.Minutes.ToString();
				if (min.Length == 1)
                {
					min = "0" + min;
				}
				string hrs = ts.Hours.ToString();
				if (hrs.Length == 1)
                {
					hrs = "0" + hrs;
				}
				string time = hrs + min + sec;
				// A '/' date separator would split the name into folders, so it becomes '-'.
				string datetime = DateTime.Today.Date.ToShortDateString().Replace('/', '-');

				// The new copy's name is the date, a space, the time, a space and then the base
				// name, such as "<date> 090507 abc.dek3".
				string filenameDate = (datetime + " " + time + " " + fileName);

				//Om det är klick på spara filnamn, ska sender ej vara null.
				if (sender != null)
                {
					//Initiera dialogrutan och ge dem variabler som ska finnas från början. Tex filnamn.
					CoreSharedResources.Dialogs.InputDlg inputForm = new CoreSharedResources.Dialogs.InputDlg();
					// When a button is clicked, the user can edit the suggested name. When the
					// method is called with a null sender, the timestamped name is used unchanged.
					inputForm.FileName = filenameDate;

                    inputForm.ShowDialog();
					//Tilldela dialogens filnamn till filenameDate
					filenameDate = inputForm.FileName;
				}

                // An empty name means the InputDlg was cancelled, so nothing is copied.
                if (filenameDate.Length != 0)
                {
                    // Contains checks the whole name, so ".dek3" anywhere in it counts as already
                    // present.
                    if (!filenameDate.Contains(".dek3"))
                    {
                        filenameDate += ".dek3";
                    }

					if (fileName.Length != 0 && System.IO.File.Exists(tempFileNameAndPath))
					{
						// Overwrite is on, so a copy with the same name replaces the existing
						// file. The temp file is then deleted and any failure is logged.
						System.IO.File.Copy(tempFileNameAndPath, backupFolder + @"\" + filenameDate, true);
						System.Exception deleteException = CoreUtilities.FileUtilities.DeleteFile(tempFileNameAndPath);
						if (deleteException != null)
						{
							WinSkattMainClass.WinSkattMain.LogException(deleteException);
							CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av skattefil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
						}
					}

					// A button click refreshes and prunes the visible list. A call with a null
					// sender only prunes old copies.
					if (sender != null)
                    {
						UpdateListBox();
					}
                    else
                    {
						UpdateBackupHistory();
					}
				}
			}
            catch (Exception ex)
            {
                // Exact type checks are used, so FileNotFoundException and other IOException
                // subclasses get the generic message. Errors from UpdateBackupHistory, such as a
                // copy limit in the registry that is not a number, also end up here.
                if (ex.GetType() == typeof(DirectoryNotFoundException))
                {
                    // Let the user know that the directory did not exist.

                    CoreSharedResources.Dialogs.QuickMessage.Show("Kopian till säkerhetskopiering kan ej sparas. Kontrollera enhet!", "Fel vid säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
                }
                else if (ex.GetType() == typeof(PathTooLongException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("För långt filnamn. Max 259 tecken", "Fel vid säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else if (ex.GetType() == typeof(IOException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Lagringen misslyckades. Enheten är ej tillgänglig eller full.", "Fel vid säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else if (ex.GetType() == typeof(UnauthorizedAccessException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Kontrollera dina rättigheter för mappen:\n\n" + backupFolder, "Fel vid säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid säkerhetskopiering av fil", "Fel vid säkerhetskopiering", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }

                if (showLoadingBar)
                {
                    CoreSharedResources.Dialogs.LoadingDlg.ForceClose();
                }
            }
        }

        /// <summary>
        /// Returns filename (with path) of the
        /// identical backup of the curent winskatt fil 
        /// If not found, returns ""
        /// </summary>
        public string GetLatestBackupFileName()
		{
            // Scans the working folder's .dek3 files for the newest last write time and returns
            // its full path. Returns "" when neither folder exists or no copy is found.
            string backupFileName = "";
            bool found = false;
            DateTime dt = new DateTime();

            // Either the working folder or the BasInfo folder can make this condition true, but
            // the file names are always read from and joined to backupFolder.
            if ((this.backupFolder.Length != 0 && System.IO.Directory.Exists(this.backupFolder)) || (WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath.Length != 0 && System.IO.Directory.Exists(WinSkattMainClass.WinSkattMain.Instance.BasInfo.BackupFolderPath)))
            {
                // GetBackupFileNames returns an empty list after a failure it has already reported
                // to the user.
                List<string> fileNames = GetBackupFileNames();

                for (int i = 0; i < fileNames.Count; i++)
                {
                    // The found flag makes the first file win no matter what dt holds. After that,
                    // only a strictly later time replaces the current choice.
                    DateTime dt2 = System.IO.File.GetLastWriteTime(this.backupFolder + @"\" + fileNames[i]);
                    // is the first backupfile  or is the last updated later then the previously found backupfile

				    if ((!found) || (dt2 > dt)) 
                    {
					    dt = dt2;
                        backupFileName = this.backupFolder + @"\" + fileNames[i];
                        found = true;
				    }
                }
			    fileNames.Clear();
            }
            return backupFileName;
		}
		private System.Collections.Generic.List<string> GetBackupFileNames()
        {
			try
			{
				// Lists file names only, with no path, and keeps only files whose extension is
				// exactly ".dek3". The comparison is case-sensitive, so ".DEK3" files are left
				// out.
				string[] files = System.IO.Directory.GetFiles(backupFolder);
				System.Collections.Generic.List<string> fileNames = new System.Collections.Generic.List<string>();
				for (int i = 0; i < files.Length; i++)
                {
					if (System.IO.Path.GetExtension(files[i]) == ".dek3")
                    {
						fileNames.Add(System.IO.Path.GetFileName(files[i]));
					}
				}
				//Compare the timestamp between the latest created file and the first created file.(use Get last write time instead of getcreationtime)
				fileNames.Sort((fileName0, fileName1) => {
					// Each comparison reads both files' last write times from disk again.
					DateTime f = System.IO.File.GetLastWriteTime(backupFolder + @"\" + fileName0);
					DateTime f2 = System.IO.File.GetLastWriteTime(backupFolder + @"\" + fileName1);
					
					// Each timestamp is flattened to digits, year to second, then parsed as a long,
					// whatever the current culture's date and time formats are.
					string obj0_fileDate = f.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
					string obj1_fileDate = f2.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

					// The second time is compared against the first, so the list is sorted newest
					// first. For example, copies written at 10:00 and 11:00 come out as 11:00 then
					// 10:00. A 14-digit value fits in a long.
					return long.Parse(obj1_fileDate).CompareTo(long.Parse( obj0_fileDate, System.Globalization.CultureInfo.CurrentCulture));
				}
				);
				return fileNames;
			}
			catch (System.Exception e)
			{
				if (e.GetType() == typeof(System.IO.PathTooLongException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("För långt filnamn. Max 259 tecken", "För långt filnamn", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else if (e.GetType() == typeof(System.IO.IOException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Sparning misslyckades. Nätverket är ej tillgängligt.", "Nätverksfel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else if (e.GetType() == typeof(System.UnauthorizedAccessException))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Kontrollera dina rättigheter för mappen:\n\n" + backupFolder, "Fel vid sparning av fil", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid sparning av fil", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
                // On any failure the user has already been shown a message, and an empty list is
                // returned, so the callers go on as with an empty folder.
                return new List<string>();
			}
		}

        /// <summary>
        /// Sätter upp listboxen för säkerhetskopiering
        /// </summary>
        private void SetListBox()
        {
            // Both lists are cleared but only the current tab's list is filled, so the other tab
            // shows nothing until it is selected again. No copies are deleted here.
            this.ListBoxFiles.Items.Clear();
            this.ListBoxFilesExtern.Items.Clear();
			if (this.backupFolder.Length != 0)
            {
                if(System.IO.Directory.Exists(this.backupFolder))
                {
			    System.Collections.Generic.List<string> fileNames = GetBackupFileNames();
			    for (int i = 0; i < fileNames.Count; i++) 
                {
				    System.Windows.Controls.ListBoxItem item = new System.Windows.Controls.ListBoxItem();
				    item.Content = fileNames[i];

				    string fileName = this.backupFolder + @"\" + fileNames[i];
				    // Only names whose files still exist are added. A file removed between the
				    // listing and this check is skipped.
				    if (System.IO.File.Exists(fileName))
                    {

                        if (this.isIntern)
                        {
                            this.ListBoxFiles.Items.Add(item);
                        }
                        else
                        {
                            this.ListBoxFilesExtern.Items.Add(item);
                        }
                    }
				}
				fileNames.Clear();
                }
            }
        }

		//Tar bort de äldsta säkerhetskopiorna om det finns fler än tillåtet
		private void UpdateBackupHistory()
        {
			// Deletes the oldest copies beyond the tab's limit without touching the list box.
			// NewCopyClicked calls it when its sender is null.
			System.Exception deleteException = null;
            CoreUtilities.ModifyRegistry setting = new CoreUtilities.ModifyRegistry();
			setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";
			// Both limits are parsed with int.Parse. A missing or non-numeric registry value
			// throws here, before any file is deleted.
			int maxNoOfCopiesIntern = int.Parse(setting.Read("noOfCopiesIntern"));
			int maxNoOfCopiesExtern = int.Parse(setting.Read("noOfCopiesExtern"));

            if (isIntern)
            {

                if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                {
                    return;
                }

                System.Collections.Generic.List<string> fileNames = GetBackupFileNames();

				//Kollar om det finns fler kopior än tilllåtet och tar i så fall bort dem äldsta.
				for (int i = fileNames.Count - 1; i >= 0; i--)
                {
					// The list is newest first, so every index at or beyond the limit is an older
					// copy. For example, with a limit of 3 and 5 copies, indexes 4 and 3 are
					// deleted and the three newest copies remain.
					if (i + 1 > maxNoOfCopiesIntern)
                    {
						string filename = fileNames[i].ToString();
						if (System.IO.File.Exists(this.backupFolder + @"\" + filename))
                        {
							deleteException = CoreUtilities.FileUtilities.DeleteFile(this.backupFolder + @"\" + filename);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av winskattsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
						}
					}
				}
				fileNames.Clear();
            }
            else
            {

                if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                {
                    return;
                }

                System.Collections.Generic.List<string> fileNames = GetBackupFileNames();

                //Kollar om det finns fler kopior än tilllåtet och tar i så fall bort dem äldsta.
                for (int i = fileNames.Count - 1; i >= 0; i--)
                {
                    if (i + 1 > maxNoOfCopiesExtern)
                    {
                        string filename = fileNames[i].ToString();

                        if (System.IO.File.Exists(this.backupFolder + @"\" + filename))
                        {
                            deleteException = CoreUtilities.FileUtilities.DeleteFile(this.backupFolder + @"\" + filename);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av bokslutsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
                        }
					}
				}
				fileNames.Clear();
            }
		}

		//Uppdaterar listboxen med aktuellt filnamn på säkerhetskopian
		private void UpdateListBox()
        {
			// Prunes like UpdateBackupHistory and then refills the current tab's list with the
			// copies that are left. Both lists are cleared first.
			this.ListBoxFiles.Items.Clear();
            this.ListBoxFilesExtern.Items.Clear();
			System.Exception deleteException = null;
            CoreUtilities.ModifyRegistry setting = new CoreUtilities.ModifyRegistry();
			setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";
			int maxNoOfCopiesIntern = int.Parse(setting.Read("noOfCopiesIntern"));
            int maxNoOfCopiesExtern = int.Parse(setting.Read("noOfCopiesExtern"));

            if (this.IsIntern)
            {
                if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                {
                    return;
                }

                System.Collections.Generic.List<string> fileNames = GetBackupFileNames();

				//Kollar om det finns fler kopior än tilllåtet och tar i så fall bort dem äldsta.
				for (int i = fileNames.Count - 1; i >= 0; i--)
                {
					if (i + 1 > maxNoOfCopiesIntern)
                    {
						string filename = fileNames[i].ToString();
						// The name is dropped from the list before the delete is tried, so only
						// copies within the limit are shown.
						fileNames.RemoveAt(i);
						if (System.IO.File.Exists(this.backupFolder + @"\" + filename))
                        {
							deleteException = CoreUtilities.FileUtilities.DeleteFile(this.backupFolder + @"\" + filename);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av bokslutsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
						}
					}
				}
				//sätter upp listboxen med de s.k giltiga kopiorna, dvs inte borttagna ovan
				for (int i = 0; i < fileNames.Count; i++)
                {
					// Rows are added in newest-first order. The rename and remove handlers rely on
					// this when they look up a file by the row index.
					string filename = fileNames[i].ToString();
					System.Windows.Controls.ListBoxItem item = new System.Windows.Controls.ListBoxItem();
					item.Content = filename;
					this.ListBoxFiles.Items.Add(item);
				}
				fileNames.Clear();
            }
            else
            {
                if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                {
                    return;
                }

                System.Collections.Generic.List<string> fileNames = GetBackupFileNames();

                //Kollar om det finns fler kopior än tilllåtet och tar i så fall bort dem äldsta.
                for (int i = fileNames.Count - 1; i >= 0; i--)
                {
                    if (i + 1 > maxNoOfCopiesExtern)
                    {
                        string filename = fileNames[i].ToString();
                        fileNames.RemoveAt(i);
                        if (System.IO.File.Exists(this.backupFolder + @"\" + filename))
                        {
                            deleteException = CoreUtilities.FileUtilities.DeleteFile(this.backupFolder + @"\" + filename);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av bokslutsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
                        }
					}
				}
				//sätter upp listboxen med de s.k giltiga kopiorna, dvs inte borttagna ovan
				for (int i = 0; i < fileNames.Count; i++)
                {
					string filename = fileNames[i].ToString();
					System.Windows.Controls.ListBoxItem item = new System.Windows.Controls.ListBoxItem();
					item.Content = filename;
					this.ListBoxFilesExtern.Items.Add(item);
				}
				fileNames.Clear();
            }
		}

		// Sätter den markerade säkerhetskopian som fil att återställa och stänger dialogen.
		private void RecoverCopy(object sender, RoutedEventArgs e)
		{
			// Puts the selected copy's full path in recoverFileName and closes the window. Nothing
			// happens if there is no working folder.
			if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
			{
                return;
            }

            if (IsIntern)
            {
                if (this.ListBoxFiles.SelectedIndex > -1)
                {
                    System.Windows.Controls.ListBoxItem item = this.ListBoxFiles.Items[this.ListBoxFiles.SelectedIndex] as System.Windows.Controls.ListBoxItem;

                    // If the selected file has disappeared, recoverFileName keeps its earlier
                    // value, which is empty unless it was set before, and the window still closes.
                    if (System.IO.File.Exists(this.backupFolder + @"\" + item.Content.ToString()))
                    {
                        this.recoverFileName = this.backupFolder + @"\" + item.Content.ToString();
                    }
                    Close();
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
				
            }
			else
            {
                if (this.ListBoxFilesExtern.SelectedIndex > -1)
                {
                    System.Windows.Controls.ListBoxItem item = this.ListBoxFilesExtern.Items[this.ListBoxFilesExtern.SelectedIndex] as System.Windows.Controls.ListBoxItem;

                    if (System.IO.File.Exists(this.backupFolder + @"\" + item.Content.ToString()))
                    {
                        this.recoverFileName = this.backupFolder + @"\" + item.Content.ToString();
                    }
                    Close();
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
            }
	}

        private void ChangeFileNameClicked(object sender, RoutedEventArgs e)
        {
            if (IsIntern)
            {
                // Exactly one row must be selected. Its index is used to pick the file from a
                // fresh listing.
                if (this.ListBoxFiles.SelectedIndex > -1 && this.ListBoxFiles.SelectedItems.Count == 1)
                {
                    if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                    {
                        return;
                    }
					// The folder is listed again, and row i is taken to be fileNames[i]. Both come
					// from the same newest-first sort.
					System.Collections.Generic.List<string> fileNames = GetBackupFileNames();
					if (fileNames.Count > 0)
                    {
						System.Windows.Controls.ListBoxItem item = this.ListBoxFiles.Items[this.ListBoxFiles.SelectedIndex] as System.Windows.Controls.ListBoxItem;
					
							CoreSharedResources.Dialogs.InputDlg inputForm = new CoreSharedResources.Dialogs.InputDlg();
							inputForm.FileName = item.Content.ToString(); //aktuellt filnamn skickas in
							inputForm.ShowDialog(); // aktivera inputdlg
							
							if (inputForm.FileName.Length != 0) // Om inte cancel är nedryckt kan ny namnändring göras.
							{
								// The file to rename comes from the fresh listing, not from the
								// row text, so a row whose content was edited still maps to the
								// file at its position.
								string currentFileName = fileNames[this.ListBoxFiles.SelectedIndex].ToString();

								if (System.IO.File.Exists(this.backupFolder + @"\" + currentFileName))
								{
									string ExtentionAlreadyAdded = ".dek3";
									// On this tab ".dek3" in any letter case counts as already
									// present. For example, "kopia" becomes "kopia.dek3" and
									// "kopia.DEK3" stays as typed.
									if (inputForm.FileName.EndsWith(".dek3", StringComparison.OrdinalIgnoreCase))
                                    {
										ExtentionAlreadyAdded = "";					
									}
									System.IO.File.Move(this.backupFolder + @"\" + currentFileName, this.backupFolder + @"\" + inputForm.FileName + ExtentionAlreadyAdded); 
									item.Content = inputForm.FileName + ExtentionAlreadyAdded; //Dialogens filnamn ska visas i listan
								}
								// IsDirty is set even when the source file was missing and nothing
								// was moved.
								WinSkattMainClass.WinSkattMain.Instance.IsDirty = true;
							}
							
						}			
					fileNames.Clear();
                    
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
            }
            else
            {
                if (this.ListBoxFilesExtern.SelectedIndex > -1 && this.ListBoxFilesExtern.SelectedItems.Count == 1)
                {
                    if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                    {
                        return;
                    }
                    System.Collections.Generic.List<string> fileNames = GetBackupFileNames();
                    if (fileNames.Count > 0)
                    {
                        System.Windows.Controls.ListBoxItem item = this.ListBoxFilesExtern.Items[this.ListBoxFilesExtern.SelectedIndex] as System.Windows.Controls.ListBoxItem;

                        CoreSharedResources.Dialogs.InputDlg inputForm = new CoreSharedResources.Dialogs.InputDlg();
                        inputForm.FileName = item.Content.ToString();
                        inputForm.ShowDialog();
                        if (inputForm.FileName.Length != 0)
                        {
                            string currentFileName = fileNames[this.ListBoxFilesExtern.SelectedIndex].ToString();

                            if (System.IO.File.Exists(this.backupFolder + @"\" + currentFileName))
                            {
								string ExtentionAlreadyAdded = ".dek3";
								// The external tab uses the default EndsWith here. It is
								// culture-sensitive and case-sensitive, so "kopia.DEK3" gets a
								// second ".dek3" added.
								if (inputForm.FileName.EndsWith(".dek3"))
								{
									ExtentionAlreadyAdded = "";								
								}
                                System.IO.File.Move(this.backupFolder + @"\" + currentFileName, this.backupFolder + @"\" + inputForm.FileName + ExtentionAlreadyAdded);// dialogens filname ska användas här
                                item.Content = inputForm.FileName + ExtentionAlreadyAdded;//dialogens filnamn ska visas i listan
                            }
                            WinSkattMainClass.WinSkattMain.Instance.IsDirty = true;
                        }
                        
                    }
					fileNames.Clear();
				}
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
            }
        }

		/// <summary>
		/// Deletes the selected copy and removes its row only if the delete succeeds.
		/// deleteException stays null when the file is already gone, so the row is removed in that
		/// case too.
		/// </summary>
		private void RemoveCopyClicked(object sender, RoutedEventArgs e) {
			System.Exception deleteException = null;
			if (this.IsIntern)
            {
                if (this.ListBoxFiles.SelectedIndex > -1)
                {
                    if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                    {
                        return;
                    }
					System.Collections.Generic.List<string> fileNames = GetBackupFileNames();
					if (fileNames.Count > 0)
                    {
						// The file is picked by the row index in a fresh newest-first listing, the
						// same order that filled the list.
						string tempFileName = this.backupFolder + @"\" + fileNames[this.ListBoxFiles.SelectedIndex];

						if (System.IO.File.Exists(tempFileName))
                        {
							deleteException = CoreUtilities.FileUtilities.DeleteFile(tempFileName);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av bokslutsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
						}
						// The item is removed from the list when the file is gone. After a failed
						// delete it stays, so the list keeps lining up with the folder.
						if (deleteException == null)
						{
							this.ListBoxFiles.Items.RemoveAt(this.ListBoxFiles.SelectedIndex);
						}
						this.ListBoxFiles.UpdateLayout();
						// IsDirty is set whenever a listing was found, even if the delete failed.
						WinSkattMainClass.WinSkattMain.Instance.IsDirty = true;
					}
					fileNames.Clear();
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
            }
            else
            {
                if (this.ListBoxFilesExtern.SelectedIndex > -1)
                {
                    if (this.backupFolder.Length == 0 || !System.IO.Directory.Exists(this.backupFolder))
                    {
                        return;
                    }
                    System.Collections.Generic.List<string> fileNames = GetBackupFileNames();
                    if (fileNames.Count > 0)
                    {
                        string tempFileName = this.backupFolder + @"\" + fileNames[this.ListBoxFilesExtern.SelectedIndex];

                        if (System.IO.File.Exists(tempFileName))
                        {
							deleteException = CoreUtilities.FileUtilities.DeleteFile(tempFileName);
							if (deleteException != null)
							{
								WinSkattMainClass.WinSkattMain.LogException(deleteException);
								CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid borttagning av bokslutsfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
							}
                        }
						if (deleteException == null)
						{
							this.ListBoxFilesExtern.Items.RemoveAt(this.ListBoxFilesExtern.SelectedIndex);
						}
						this.ListBoxFilesExtern.UpdateLayout();
						WinSkattMainClass.WinSkattMain.Instance.IsDirty = true;
					}
					fileNames.Clear();
				}
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ingen fil är markerad i listan!", "Ingen fil markerad", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");
                }
            }
        }

        /// <summary>
        /// The chosen folder is written to the registry at once, and the working folder and the list
        /// are set from it. The label is shortened by the same rule as in InitBackupFolderPath.
        /// </summary>
        private void ChangePathClicked(object sender, RoutedEventArgs e)
        {
            CoreUtilities.ModifyRegistry setting = new CoreUtilities.ModifyRegistry();
            setting.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            // Only the external folder value is read and written here, whichever tab is active.
            setting.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
            string tempPath = setting.Read("backupextern");

            Forms.FolderBrowserDialog folderDlg = new Forms.FolderBrowserDialog();
            folderDlg.SelectedPath = tempPath;

            folderDlg.Description = "Markera den mapp där du vill lägga dina säkerhetskopior.";
            if (folderDlg.ShowDialog() == Forms.DialogResult.OK)
            {
                string userSelectedPath = folderDlg.SelectedPath;
                // The chosen folder is stored as given. The following InitBackupFolderPath call
                // may add the backup subfolder and write the registry value again.
                setting.Write("backupextern", userSelectedPath);
                //Sätt aktuell mapp i listboxen.
                this.InitBackupFolderPath(this.IsIntern);

                if (userSelectedPath != null)
                {
                    string backupFolderDisplay = "";
                    // The label is built from the chosen folder, not from the resolved
                    // backupFolder, and it replaces the text that InitBackupFolderPath set.
                    if (userSelectedPath.Length > 65)
                    {
                        //Find the second \
                        int begind = userSelectedPath.IndexOf(@"\", 0, 3, StringComparison.OrdinalIgnoreCase);
                        //Find the first \ in the second half, else the last \
                        int ending = userSelectedPath.IndexOf(@"\", userSelectedPath.Length / 2, StringComparison.OrdinalIgnoreCase);
                        // With no backslash after the midpoint, the last backslash is used so
                        // Remove gets a non-negative index. For example, an 80-character path with
                        // its last backslash at index 30 keeps everything from index 30.
                        if (ending < 0)
                        {
                            ending = userSelectedPath.LastIndexOf(@"\");
                        }
                        backupFolderDisplay = userSelectedPath.Substring(0, begind + 1) + @"..." + userSelectedPath.Remove(0, ending);
                    }
                    else
                    {
                        backupFolderDisplay = userSelectedPath;
                    }
                    // Unlike InitBackupFolderPath, doubled backslashes are not collapsed here.
                    this.LabelPathExtern.Content = "Sökväg: " + backupFolderDisplay;
 
				}
                ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip screentip = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                screentip.Width = 450;
                screentip.Description = userSelectedPath;
                this.LabelPathExtern.ToolTip = screentip;
            }
        }

		private void TabControlSelectionchanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabControl tabControl = sender as System.Windows.Controls.TabControl;

            // Tab index 0 is the internal tab and any other index is the external tab. The folder
            // is then resolved again and the list refilled from the registry.
            if (tabControl.SelectedIndex == 0)
            {
                IsIntern = true;
            }
            else
            {
                IsIntern = false;
            }

			this.InitBackupFolderPath(this.IsIntern);
        }
		
		private void GoToBackupSettings(object sender, RoutedEventArgs e)
        {
            // After the settings guide closes, the folder is resolved again so that any new path
            // or limit is shown.
            WinSkatt.Guides.VerktygInstallningar.GuideInstallningar guide = new WinSkatt.Guides.VerktygInstallningar.GuideInstallningar();
            guide.initBackup();
            guide.ShowDialog();
            //Sätt aktuell mapp i listboxen.
            this.InitBackupFolderPath(this.isIntern);
        }

        /// <summary>
        /// A click handler that shares its name with Window.Close, distinguished by its event
        /// parameters. It just closes the window.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CheckBoxBackupLopandeClicked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBoxBackupOnExitClicked(object sender, RoutedEventArgs e)
        {
        }

        private void NoOfCopiesChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void SetIntervalChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        public static void InitializeDialog()
        {
        }

        /// <summary>
        /// Properties
        /// </summary>
        public System.Windows.Controls.Canvas Canvas {
			get { return canvas;}
			set {canvas = value;} 
		}
        /// <summary>
        /// Changing this alone does not reload anything. Call InitBackupFolderPath afterwards to
        /// switch the folder and list.
        /// </summary>
        public bool IsIntern
        {
            get { return isIntern; }
            set { isIntern = value; }
        }
        /// <summary>
        /// The setter replaces the working folder directly, without the registry and naming steps
        /// of InitBackupFolderPath.
        /// </summary>
        public string BackupFolder
        {
            get { return backupFolder; }
            set { backupFolder = value; }
        }
	}
}
