/*
 * A dialog that copies the files of one folder into a backup folder. The caller sets RegDataPath,
 * SavePath and ProgramExtension before the canvas loads. CanvasLoaded fills the source path from
 * the "data" value under RegDataPath and the target path from "backupexternsavepath" under
 * SavePath, both under HKEY_CURRENT_USER. Choosing a new target writes it back to the registry at
 * once, while a new source is only shown in its box. btnMakeBackup copies the top-level files
 * whose names end with ProgramExtension, overwriting existing copies, and turns failures into
 * messages by exception type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreUtilities;
using Microsoft.Win32;
using System.IO;
using static CoreSharedResources.Dialogs.CoreDialogFunctions;

namespace CoreSharedResources.Dialogs
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// Interaction logic for ScheduledBackupDlg.xaml
    /// </summary>
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    public partial class ScheduledBackupDlg : Window
    {
        /// <summary>
        /// The intervals of the scheduled external backup, as BasInfo.ScheduledBackupIntervalExtern
        /// holds them (0 by default): Fem every eight hours, Tva daily, En every other day.
        /// </summary>
        public enum Intervall { Fem, Tva, En }

        private Button buttonToSave = new Button();
        /// <summary>
        /// Backing field of the Canvas property, set from the sender in CanvasLoaded.
        /// </summary>
        private Canvas canvas = null;
        /// <summary>
        /// Suffix that btnMakeBackup matches with EndsWith; left at "" it matches every file.
        /// </summary>
        private string programExtension = "";

        public bool ok = false;
        /// <summary>
        /// Registry subkey under HKEY_CURRENT_USER whose "data" value gives the folder to back up.
        /// </summary>
        public string RegDataPath = "";
        /// <summary>
        /// Registry subkey under HKEY_CURRENT_USER where the backup target is read and written as
        /// "backupexternsavepath".
        /// </summary>
        public string SavePath = "";

        //---------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public ScheduledBackupDlg()
        {   
            InitializeComponent();
            // Pairs with the Deinitialize call in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
            Topmost = true;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        //---------------------------------------------------------------------------



        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the WindowClosed event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowClosed(object sender, System.EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
       
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the WindowLoaded event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            /* For "Remember position and zoom Start */
            DialogInitializeManager.Add(this);
            /* For "Remember position and zoom End */
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------

        private void WindowInitialized(object sender, EventArgs e)
        {
            try
            {
                if (ApplicationRoot.MainWindow != null)
                {
                    // With no owned windows, or with a newest owned window that is not loaded yet,
                    // the main window becomes owner only if it is active. Otherwise the newest
                    // owned window becomes owner, so this dialog stacks above the dialog opened
                    // last.
                    if (ApplicationRoot.MainWindow.OwnedWindows.Count == 0 || (ApplicationRoot.MainWindow.OwnedWindows.Count > 0 && !ApplicationRoot.MainWindow.OwnedWindows[ApplicationRoot.MainWindow.OwnedWindows.Count - 1].IsLoaded))
                    {
                        if (ApplicationRoot.MainWindow.IsActive)
                            Owner = ApplicationRoot.MainWindow;
                    }
                    else
                    {
                        Owner = ApplicationRoot.MainWindow.OwnedWindows[ApplicationRoot.MainWindow.OwnedWindows.Count - 1];
                    }
                }
            }
            catch { }
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the WindowUnLoaded event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowUnLoaded(object sender, RoutedEventArgs e)
        {
            
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the CanvasLoaded event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public void CanvasLoaded(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            // 'as' leaves Canvas null if the sender is not a Canvas.
            Canvas          = sender as System.Windows.Controls.Canvas;
            ModifyRegistry  mr = new ModifyRegistry();
            // Both reads use HKEY_CURRENT_USER; only the subkey changes between them.
            mr.BaseRegistryKey = Registry.CurrentUser;
            mr.SubKey = RegDataPath;

            // Visa SPARADE sökvägar:
            tBoxPathWhatToSave.Text = mr.Read("data");
            // The same ModifyRegistry object is pointed at the second subkey before the target
            // path is read.
            mr.SubKey = SavePath;
            tBoxPathWhereToSave.Text = mr.Read("backupexternsavepath");

            // With no stored target the backup button starts disabled, and a message asks for a
            // target folder; choosing one in btnWhereToSave turns the button on.
            if (tBoxPathWhereToSave.Text == "")
            {
                button_MakeBackup.IsEnabled = false;
                QuickMessage.Show("Markera den mapp du vill säkerhetskopiera till!",
                                  "Ingen sökväg",
                                  QuickMessage.Type.Ok,
                                  QuickMessage.Image.Exclamation,
                                  false, "");
            }
            else
                button_MakeBackup.IsEnabled = true;

        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public System.Windows.Controls.Canvas Canvas
        {
            get { return canvas;  }
            set { canvas = value; }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public string ProgramExtension
        {
            get { return programExtension; }
            set { programExtension = value; }
        }


        //---------------------------------------------------------------------------
        /// <summary> Ändra SÄPARA-plats (FIL) För säkerhetskopiering </summary>
        //---------------------------------------------------------------------------
        private void btnWhatToSave(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fsd = new System.Windows.Forms.FolderBrowserDialog();
            // The browser opens at the path already in the box.
            fsd.SelectedPath = tBoxPathWhatToSave.Text;
            fsd.Description = "Markera den mapp du vill säkerhetskopiera.";

            if (fsd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only the box changes; the source folder is not written to the registry, so it is
                // read again from "data" next time.
                tBoxPathWhatToSave.Text = fsd.SelectedPath;
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary> Ändra SÄPARA-plats (FIL) För säkerhetskopiering </summary>
        //---------------------------------------------------------------------------
        private void btnWhereToSave(object sender, RoutedEventArgs e)
        {
            ModifyRegistry  mr = new ModifyRegistry();
            System.Windows.Forms.FolderBrowserDialog fsd = new System.Windows.Forms.FolderBrowserDialog();
            // The browser opens at the current target path.
            fsd.SelectedPath = tBoxPathWhereToSave.Text;
            fsd.Description = "Markera den mapp du vill säkerhetskopiera till.";

            if (fsd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                tBoxPathWhereToSave.Text = fsd.SelectedPath;
                mr.BaseRegistryKey  = Registry.CurrentUser;
                mr.SubKey           = SavePath;
                // The chosen target is saved at once, even if no backup is made afterwards.
                mr.Write("backupexternsavepath", tBoxPathWhereToSave.Text);

                if (tBoxPathWhereToSave.Text != "")
                    button_MakeBackup.IsEnabled = true;
                else
                    button_MakeBackup.IsEnabled = false;
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary> Stäng dialogen </summary>
        //---------------------------------------------------------------------------
        private void btnCancel(object sender, RoutedEventArgs e)
        {
            // Cancel only closes the dialog; a target already chosen stays saved in the registry.
            ok = false;
            Close();
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary> Gör säkerhetskopian </summary>
        //---------------------------------------------------------------------------
        private void btnMakeBackup(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both paths must be non-empty and differ as strings, so "C:\a" and "C:\a\" count
                // as different folders.
                if (       tBoxPathWhatToSave.Text != "" 
                        && tBoxPathWhereToSave.Text != "" 
                        && tBoxPathWhatToSave.Text != tBoxPathWhereToSave.Text)
                {
                    // Finns inte den valda mappen? Skapa den i så fall:
                    if ((tBoxPathWhereToSave.Text != "") && (!System.IO.Directory.Exists(tBoxPathWhereToSave.Text)))
                        System.IO.Directory.CreateDirectory(tBoxPathWhereToSave.Text);

                    // If the source folder does not exist, GetFiles throws
                    // DirectoryNotFoundException, which the catch below reports as a storage
                    // failure.
                    DirectoryInfo dinf = new DirectoryInfo(tBoxPathWhatToSave.Text);
                    FileInfo[] finf = dinf.GetFiles();

                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);
                    // Only files directly in the source folder are listed; subfolders are not
                    // copied.
                    string[] filer = Directory.GetFiles(tBoxPathWhatToSave.Text);
                    foreach (string s in filer)
                    {
                        // For example, with ProgramExtension ".xyz", "a.xyz" is copied and "a.txt"
                        // is skipped.
                        if (s.EndsWith(ProgramExtension))
                        {
                            FileInfo fromInf = new FileInfo(s);
                            // The target name is built by replacing the source path inside the
                            // file path with the target path. For example, C:\Src\a.xyz becomes
                            // D:\Bak\a.xyz when copying C:\Src to D:\Bak.
                            FileInfo toInf = new FileInfo(s.Replace(tBoxPathWhatToSave.Text, tBoxPathWhereToSave.Text));

                            // true overwrites an existing copy, so repeated backups replace older
                            // files.
                            System.IO.File.Copy(fromInf.FullName, toInf.FullName, true);
                        }
                    }
                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);

                    QuickMessage.Show("Alla filer i mappen " + tBoxPathWhatToSave.Text + " har kopierats till " + tBoxPathWhereToSave.Text + ".",
                      "Säkerhetskopiering",
                      QuickMessage.Type.Ok,
                      QuickMessage.Image.OK,
                      false, "");
                }
                else
                {

					QuickMessage.Show("Kontrollera att både mapp som ska sparas samt den mapp som säkerhetskopiorna ska sparas till är angivna!",
					  "Säkerhetskopiering",
					  QuickMessage.Type.Ok,
					  QuickMessage.Image.Warning,
					  false, "");
				}
            }
            catch (Exception exc)
            {
				// GetType is compared exactly. Subclasses of IOException other than
				// DirectoryNotFoundException, such as FileNotFoundException, therefore fall
				// through to the general message.
				if (exc.GetType() == typeof(IOException) || exc.GetType() == typeof(DirectoryNotFoundException))
				{
                    QuickMessage.Show("Lagringen misslyckades. Enheten är ej tillgänglig eller full.",
                      "Fel vid säkerhetskopiering",
                      QuickMessage.Type.Ok,
                      QuickMessage.Image.Warning,
                      false, "");	
				}
				else if (exc.GetType() == typeof(UnauthorizedAccessException))
				{
					// The message names only the target folder, whichever folder the access failed
					// on.
					QuickMessage.Show("Kontrollera dina rättigheter för mappen:\n\n" + tBoxPathWhereToSave.Text,
					  "Fel vid säkerhetskopiering",
					  QuickMessage.Type.Ok,
					  QuickMessage.Image.Warning,
					  false, "");
				}
				else
				{
					// Covers every other exception type, including ArgumentException for a
					// malformed path.
					QuickMessage.Show("Fel har inträffat vid säkerhetskopiering. Möjliga fel:\n\n" +
					  " 1. Kontrollera att både mapp som ska sparas samt den mapp som säkerhetskopiorna ska sparas till är angivna.\n\n" +
					  "2. Kontrollera dina rättigheter för mappen: \n" + tBoxPathWhereToSave.Text,
					  "Fel vid säkerhetskopiering",
					  QuickMessage.Type.Ok,
					  QuickMessage.Image.None,
					  false, "");
				}
			}
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
    }
}
