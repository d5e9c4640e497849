/*
 * Drives a settings wizard window that loads stored settings from the current user's registry and
 * from the shared print settings manager into its pages, and writes them back when a page is left
 * forward with the Next command. Each page's Selecting handler fills its controls, often through
 * GetValuesFromRegistry, and its Unselecting handler saves only when the selection flags read
 * "ForwardProgress, NextPageCommand", so other moves such as Back drop the edits. One
 * ModifyRegistry instance is shared by most methods, and its SubKey is reassigned before each
 * group of reads or writes. Callers can open the wizard directly on the backup or print page with
 * initBackup or InitUtskrift, which makes leaving that page finish the wizard.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CoreMainForm;
using WinSkattMainClass;
using CoreUtilities;
using System.Printing;
using WinSkattInfo;
using ActiproSoftware.Windows.Themes;
using ActiproSoftware.Windows.Controls.Wizard;
using static CorePrintEngine.WPFContent;
using System.Collections;
using CoreInfo;
using ScreenTip = ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip;
using System.IO;

namespace WinSkatt.Guides.VerktygInstallningar
{
    /// <summary>
    /// Interaction logic for GuideInstallningar.xaml
    /// </summary>
    public partial class GuideInstallningar : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Shared registry accessor rooted at the current user hive; methods set SubKey before
        /// using it, so a read or write must not depend on the SubKey another method left behind.
        /// </summary>
        private CoreUtilities.ModifyRegistry reg;
        /// <summary>
        /// Full folder paths as read or chosen; the text boxes may show a shortened form from
        /// GetShortName, so these fields, not the boxes, are what the Unselecting handlers write to
        /// the registry.
        /// </summary>
        public String pathToFiles = "";
        public String pathToTemplatesBokslut = "";
        public String pathToTemplatesAR = "";
        public String pathToSIE = "";
        public String pathToPDF = "";
        public String pathToInternFolder = "";
        public String pathToExternFolder = "";
        public String pathToExternFolderAll = "";
        public String backupExternAllOnExit = "";
        public String pathToDatabase = "";
        public String fileNameType = "";
        public Boolean foreslaBilaga = false;
        public Boolean utskriftNollor = false;
        public Boolean skapaBalansResultatHeltal = false;
        public Boolean visaSkuldposter = false;
        public Boolean fargUtskrift = false;
        /// <summary>
        /// Set only by PageFinished_Finish, so after the window closes it tells whether the finish
        /// page was completed.
        /// </summary>
        public Boolean finished = false;
        public Boolean recreateAnnualReport = false;
        /// <summary>
        /// Main window sliders captured in InitOvrigaInstallningar, together with the original
        /// values below, so PageOvriga_Cancel can put the zoom values back.
        /// </summary>
        private Slider sl1, sl2, sl3, sl4, sl5;
        private double sl1OriginalValue,
            sl2OriginalValue,
            sl3OriginalValue,
            sl4OriginalValue,
            sl5OriginalValue;
        /// <summary>
        /// Theme index that was current when the theme list was first filled; PageOvriga_Cancel
        /// reapplies it.
        /// </summary>
        private int selectedIndexThemeOrig;

        /// <summary>
        /// Checkbox states last loaded or saved on the other-settings page; leaving that page any
        /// way but forward resets the boxes to these.
        /// </summary>
        private Boolean silentBotManagerOriginalValue;
        private Boolean showInternetPageOriginalValue;
        private Boolean checkForUpdatesOriginalValue;

        public ArrayList nyckelArrayBR;
        public ArrayList nyckelArrayRR;
        public ArrayList nyckelArrayBRLongName;
        public ArrayList nyckelArrayRRLongName;

        /// <summary>
        /// When true, leaving the backup or print page forward also jumps to the finish page and
        /// finishes the wizard; set by initBackup and InitUtskrift and cleared again after use.
        /// </summary>
        private Boolean forceClose = false;
        /// <summary>
        /// Guards InitializeSkrivareCombo so the printer list is built once per window, even though
        /// the print page can be entered many times.
        /// </summary>
        private bool printersAdded;

        public GuideInstallningar()
        {
            // The controls must exist before anything below touches them, and
            // GetValuesFromRegistry fills the folder boxes, backup combos and file-name choices at
            // once so the first page shown is already populated.
            InitializeComponent();
            this.Topmost = true;
            reg = new ModifyRegistry();
            // Every subkey used through this accessor is relative to the current user hive.
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            InitDokumentInstallningar();
            InitOvrigaInstallningar();
            GetValuesFromRegistry();
            // These four captions have their "(EXTENSION)" placeholder replaced with the file
            // extension; the two long-name check boxes are not changed here.
            checkBoxPersonnummer8.Content = checkBoxPersonnummer8.Content.ToString().Replace("(EXTENSION)", ".dek3");
            checkBoxPersonnummer10.Content = checkBoxPersonnummer10.Content.ToString().Replace("(EXTENSION)", ".dek3");
            checkBoxKundnummer.Content = checkBoxKundnummer.Content.ToString().Replace("(EXTENSION)", ".dek3");
            checkBoxTaxeringsar.Content = checkBoxTaxeringsar.Content.ToString().Replace("(EXTENSION)", ".dek3");
            forceClose = false;
        }

        /// <summary>
        /// Opens the wizard straight on the backup page with Back hidden, so the user cannot move
        /// to other pages; forceClose makes PageSakerhet_Unselecting finish the whole wizard after
        /// saving.
        /// </summary>
        public void initBackup()
        {
            WizardCommands.GoToPage.Execute("PageSakerhet", wizard);
            wizard.SelectedPage.BackButtonVisible = false;
            forceClose = true;
        }
        /// <summary>
        /// Works like initBackup for the print page: PageUtskrift_Unselecting saves the print
        /// settings and then finishes the wizard.
        /// </summary>
        public void InitUtskrift()
        {
            WizardCommands.GoToPage.Execute("PageUtskrift", wizard);
            wizard.SelectedPage.BackButtonVisible = false;
            forceClose = true;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralGuideFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Reloads the folder paths, backup options and file-name choice from the registry into the
        /// fields and controls. It is called from the constructor and from the Selecting handlers
        /// of several pages, so entering one of them replaces unsaved choices with the stored
        /// values. Each folder box shows the full path when it is 65 characters or shorter and the
        /// GetShortName form when longer, and it carries the full path in a ScreenTip.
        /// </summary>
        private void GetValuesFromRegistry()
        {
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            pathToFiles = reg.Read("data");
            // On a null or empty read the field keeps that value and the box keeps whatever text
            // it showed before.
            if (pathToFiles != null && pathToFiles.Length > 0)
            {
                if (pathToFiles.Length > 65)
                {
                    tBoxPathBokslutsfiler.Text = GetShortName(pathToFiles);
                }
                else
                {
                    tBoxPathBokslutsfiler.Text = pathToFiles;
                }
                ScreenTip st = new ScreenTip();
                st.Description = pathToFiles;
                tBoxPathBokslutsfiler.ToolTip = st;
            }
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
            pathToSIE = reg.Read("sie");
            if (pathToSIE != null && pathToSIE.Length > 0)
            {
                if (pathToSIE.Length > 65)
                {
                    tBoxPathSiefiler.Text = GetShortName(pathToSIE);
                }
                else
                {
                    tBoxPathSiefiler.Text = pathToSIE;
                }
                ScreenTip st = new ScreenTip();
                st.Description = pathToSIE;
                tBoxPathSiefiler.ToolTip = st;
            }
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\pdf";
            pathToPDF = reg.Read("pdf");
            if (pathToPDF != null && pathToPDF.Length > 0)
            {
                if (pathToPDF.Length > 65)
                {
                    tBoxPathPdffiler.Text = GetShortName(pathToPDF);
                }
                else
                {
                    tBoxPathPdffiler.Text = pathToPDF;
                }
                ScreenTip st = new ScreenTip();
                st.Description = pathToPDF;
                tBoxPathPdffiler.ToolTip = st;
            }
            try // gör detta försök ifall User ändrar registrat så att programmet kan fortsätta:
            {
                // A null read makes one of the Contains calls below throw, and the empty catch
                // then skips the rest of this block, leaving the text box as it was.
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupintern";
                pathToInternFolder = reg.Read("backupintern");
                // A stored folder that lies under the data folder is used as it is. Any other
                // non-empty folder gets the fixed backup folder name appended if it is missing, is
                // created if absent and, when created, is written back. Example: data folder
                // C:\Data and stored E:\Kopior give E:\Kopior followed by the backup folder name.
                // An empty data folder path matches any string through Contains, so then nothing
                // is appended.
                if (!pathToInternFolder.Contains(pathToFiles))
                {
                    if (pathToInternFolder != "")
                    {
                        if (!pathToInternFolder.Contains("BL Skatt tax 2013 Backup"))
                        {
                            pathToInternFolder += "\\BL Skatt tax 2013 Backup";
                        }
                        if (!Directory.Exists(pathToInternFolder))
                        {
                            Directory.CreateDirectory(pathToInternFolder);
                            reg.Write("backupintern", pathToInternFolder);
                            CoreSharedResources.Dialogs.QuickMessage.Show("Mappen BL Skatt tax 2013 Backup har skapats i den mapp du angav.");
                        }
                    }
                }
                if (pathToInternFolder != null && pathToInternFolder.Length > 0)
                {
                    if (pathToInternFolder.Length > 65)
                    {
                        tBoxPathInternFolder.Text = GetShortName(pathToInternFolder);
                    }
                    else
                    {
                        tBoxPathInternFolder.Text = pathToInternFolder;
                    }
                    // Collapses doubled backslashes in the shown text only; the field and the
                    // ScreenTip keep the path as it was built.
                    tBoxPathInternFolder.Text = tBoxPathInternFolder.Text.Replace("\\\\", "\\");
                    ScreenTip st = new ScreenTip();
                    st.Description = pathToInternFolder;
                    tBoxPathInternFolder.ToolTip = st;
                }
            }
            catch (System.Exception) { }

            try // gör detta försök ifall User ändrar registrat så att programmet kan fortsätta:
            {
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";
                pathToExternFolder = reg.Read("backupextern");
                // Unlike the internal folder, a stored path that already contains the backup
                // folder name skips this whole block, including the directory existence check.
                if (!pathToExternFolder.Contains("BL Skatt tax 2013 Backup") && !pathToExternFolder.Contains(pathToFiles))
                {
                    if (pathToExternFolder != "")
                    {
                        if (!pathToExternFolder.Contains("BL Skatt tax 2013 Backup"))
                        {
                            pathToExternFolder += "\\BL Skatt tax 2013 Backup";
                        }
                        if (!Directory.Exists(pathToExternFolder))
                        {
                            Directory.CreateDirectory(pathToExternFolder);
                            reg.Write("backupextern", pathToExternFolder);
                            CoreSharedResources.Dialogs.QuickMessage.Show("Mappen BL Skatt tax 2013 Backup har skapats i den mapp du angav.");
                        }
                    }
                }
                if (pathToExternFolder != null && pathToExternFolder.Length > 0)
                {
                    if (pathToExternFolder.Length > 65)
                    {
                        tBoxPathExternFolder.Text = GetShortName(pathToExternFolder);
                    }
                    else
                    {
                        tBoxPathExternFolder.Text = pathToExternFolder;
                    }
                    tBoxPathExternFolder.Text = tBoxPathExternFolder.Text.Replace("\\\\", "\\");
                    ScreenTip st = new ScreenTip();
                    st.Description = pathToExternFolder;
                    tBoxPathExternFolder.ToolTip = st;
                }
            }
            catch (System.Exception) { }
            // Read under the backupextern subkey still set above; SetPathToRegistry option 5
            // writes this value under the same subkey.
            pathToExternFolderAll = reg.Read("backupexternall");
            if (pathToExternFolderAll != null && pathToExternFolderAll.Length > 0)
            {
                // Here doubled backslashes are collapsed in the field itself, so the ScreenTip and
                // a later save use the collapsed path.
                pathToExternFolderAll = pathToExternFolderAll.Replace("\\\\", "\\");
                if (pathToExternFolderAll.Length > 65)
                {
                    tBoxPathExternFolderAll.Text = GetShortName(pathToExternFolderAll);
                }
                else
                {
                    tBoxPathExternFolderAll.Text = pathToExternFolderAll;
                }
                ScreenTip st = new ScreenTip();
                st.Description = pathToExternFolderAll;
                tBoxPathExternFolderAll.ToolTip = st;
            }
            // This box is set again below from backupAllFilesOnClose under the installningar
            // subkey, and that later value is the one it shows.
            checkBoxBackupAll.IsChecked = (reg.Read("backupexternallonexit") == "1");
            ScreenTip st4 = new ScreenTip();
            st4.Description = "Säkerhetskopieringen av alla filer dagligen kommer att ske när programmet avslutas.";
            checkBoxBackupAll.ToolTip = st4;
            // Both interval combos are cleared and refilled on every call, so repeated page visits
            // do not duplicate entries; they must be filled before the stored interval text is
            // applied below.
            coBoxTimeIntervalIntern.Items.Clear();
            coBoxTimeIntervalExtern.Items.Clear();
            // Internal choices in order: no copying, then 5, 15 and 30 minutes and 1, 4 and 8
            // hours; index 0 is the no-copying entry that SetPathToRegistry option 9 treats as
            // automatic backup off.
            ComboBoxItem ci = new ComboBoxItem();
            ci.Content = "Ingen kopiering";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "5 minuter";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "15 minuter";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "30 minuter";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "1 timme";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "4 timmar";
            coBoxTimeIntervalIntern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "8 timmar";
            coBoxTimeIntervalIntern.Items.Add(ci);
            coBoxTimeIntervalIntern.IsEnabled = true;
            LabelInterval.IsEnabled = true;
            // External choices in order: no copying, 8 hours, 1 day and 2 days.
            ci = new ComboBoxItem();
            ci.Content = "Ingen kopiering";
            coBoxTimeIntervalExtern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "8 timmar";
            coBoxTimeIntervalExtern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "1 dygn";
            coBoxTimeIntervalExtern.Items.Add(ci);
            ci = new ComboBoxItem();
            ci.Content = "2 dygn";
            coBoxTimeIntervalExtern.Items.Add(ci);
            coBoxTimeIntervalExtern.IsEnabled = true;
            LabelIntervalExtern.IsEnabled = true;
            // From here the reads use the installningar subkey; only a null read counts as
            // missing, so an empty stored string is applied as it is rather than replaced by the
            // default.
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
            if (reg.Read("backupFileOnClose") == null)
            { // finns inte nyckeln skapas den med inställningen 0
                chBox_Copy.IsChecked = false;
                reg.Write("backupFileOnClose", "0");
            }
            else
            {
                chBox_Copy.IsChecked = reg.Read("backupFileOnClose") == "1";
            }
            if (reg.Read("backupAllFilesOnClose") == null)
            { // finns inte nyckeln skapas den med inställningen 0
                checkBoxBackupAll.IsChecked = false;
                reg.Write("backupAllFilesOnClose", "0");
            }
            else
            {
                checkBoxBackupAll.IsChecked = reg.Read("backupAllFilesOnClose") == "1";
            }
            if (reg.Read("timeIntervalIntern") == null)
            { // finns inte nyckeln skapas den med index 0
                coBoxTimeIntervalIntern.SelectedIndex = 0;
                // Writes the text of the first item, the no-copying entry, because index 0 was
                // just selected.
                reg.Write("timeIntervalIntern", coBoxTimeIntervalIntern.Text);
            }
            else
            {
                // The stored text, not an index, is what is kept, so the value written by
                // SetPathToRegistry option 9 comes back through the combo's Text.
                coBoxTimeIntervalIntern.Text = reg.Read("timeIntervalIntern");
            }
            if (reg.Read("timeIntervalExtern") == null)
            { // finns inte nyckeln skapas den med index 0
                coBoxTimeIntervalExtern.SelectedIndex = 0;
                reg.Write("timeIntervalExtern", coBoxTimeIntervalExtern.Text);
            }
            else
            {
                coBoxTimeIntervalExtern.Text = reg.Read("timeIntervalExtern");
            }
            if (reg.Read("noOfCopiesIntern") == null)
            { // finns inte nyckeln skapas den med antal 0 i index
                // The copies combos are not cleared or filled in this method, so index 0 refers to
                // whatever items they already hold.
                coBoxNoOfCopiesIntern.SelectedIndex = 0;
                reg.Write("noOfCopiesIntern", coBoxNoOfCopiesIntern.Text);
            }
            else
            {
                coBoxNoOfCopiesIntern.Text = reg.Read("noOfCopiesIntern");
            }
            if (reg.Read("noOfCopiesExtern") == null)
            { // finns inte nyckeln skapas den med antal 0 i index
                coBoxNoOfCopiesExtern.SelectedIndex = 0;
                reg.Write("noOfCopiesExtern", coBoxNoOfCopiesExtern.Text);
            }
            else
            {
                coBoxNoOfCopiesExtern.Text = reg.Read("noOfCopiesExtern");
            }

            // The database folder is stored as the default value of a separate key, hence the read
            // with an empty name.
            reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data";
            pathToDatabase = reg.Read("");
            if (pathToDatabase != null && pathToDatabase.Length > 0)
            {
                if (pathToDatabase.Length > 65)
                {
                    tBoxPathDataBase.Text = GetShortName(pathToDatabase);
                }
                else
                {
                    tBoxPathDataBase.Text = pathToDatabase;
                }
                ScreenTip st = new ScreenTip();
                st.Description = pathToDatabase;
                tBoxPathDataBase.ToolTip = st;
            }

            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";
            fileNameType = reg.Read("filNamnTyp");
            // A missing value, "0" or an empty value selects the 8-digit name, "1"
            // through "4" select their own buttons, and any other value falls to the last button,
            // the one that is saved as "5".
            if (fileNameType == null || fileNameType.Length == 0 || fileNameType == "0")
            {
                checkBoxPersonnummer8.IsChecked = true;
                checkBoxPersonnummer10.IsChecked = false;
                checkBoxTaxeringsar.IsChecked = false;
                checkBoxKundnummer.IsChecked = false;
                checkBoxLongNameTaxYear.IsChecked = false;
                checkBoxLongNameYear.IsChecked = false;
            }
            else if (fileNameType == "1")
            {
                checkBoxPersonnummer8.IsChecked = false;
                checkBoxPersonnummer10.IsChecked = true;
                checkBoxTaxeringsar.IsChecked = false;
                checkBoxKundnummer.IsChecked = false;
                checkBoxLongNameTaxYear.IsChecked = false;
                checkBoxLongNameYear.IsChecked = false;
            }
            else if (fileNameType == "2")
            {
                checkBoxPersonnummer8.IsChecked = false;
                checkBoxPersonnummer10.IsChecked = false;
                checkBoxTaxeringsar.IsChecked = true;
                checkBoxKundnummer.IsChecked = false;
                checkBoxLongNameTaxYear.IsChecked = false;
                checkBoxLongNameYear.IsChecked = false;
            }
            else if (fileNameType == "3")
            {
                checkBoxPersonnummer8.IsChecked = false;
                checkBoxPersonnummer10.IsChecked = false;
                checkBoxTaxeringsar.IsChecked = false;
                checkBoxKundnummer.IsChecked = true;
                checkBoxLongNameTaxYear.IsChecked = false;
                checkBoxLongNameYear.IsChecked = false;
            }
            else if (fileNameType == "4")
            {
                checkBoxPersonnummer8.IsChecked = false;
                checkBoxPersonnummer10.IsChecked = false;
                checkBoxTaxeringsar.IsChecked = false;
                checkBoxKundnummer.IsChecked = false;
                checkBoxLongNameTaxYear.IsChecked = true;
                checkBoxLongNameYear.IsChecked = false;
            }
            else
            {
                checkBoxPersonnummer8.IsChecked = false;
                checkBoxPersonnummer10.IsChecked = false;
                checkBoxTaxeringsar.IsChecked = false;
                checkBoxKundnummer.IsChecked = false;
                checkBoxLongNameTaxYear.IsChecked = false;
                checkBoxLongNameYear.IsChecked = true;
            }
        }

        /// <summary>
        /// Fills the printer combo once per window and selects the saved printer, falling back to
        /// the Windows default printer. If no printer has been saved yet, the default is written
        /// first so that the saved name exists for the comparison in the loop.
        /// </summary>
        private void InitializeSkrivareCombo()
        {
            if (!printersAdded)
            {
                try
                {
                    PrintServer localPrintServer = new PrintServer();
                    PrintQueue defPrintQueue = new LocalPrintServer().DefaultPrintQueue; // hämta windows standardskrivare
                    // An absent default queue or name gives an empty string, which blocks both the
                    // first write and the final fallback.
                    String stdSkrivare = (defPrintQueue != null && defPrintQueue.FullName != null) ? defPrintQueue.FullName : "";

                    String skrivare = "";
                    // A separate accessor for the settings key, so this method leaves the SubKey
                    // of the shared reg field untouched.
                    ModifyRegistry reg = WinSkattMainClass.WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
                    // Sätt Windows std skrivare som standard om man ej valt tidigare
                    if (reg.Read("Skrivare") == null && stdSkrivare != "")
                    {
                        reg.Write("Skrivare", stdSkrivare);
                    }
                    skrivare = reg.Read("Skrivare");

                    // Lagra de skrivare **som är tillgängliga** i variabeln skrivareLista och lägg till detta som valmöjligheter i combon
                    bool isFound = false;
                    // Local and connected queues are listed; a queue that throws while being
                    // inspected is skipped by the inner catch, so one failing printer does not
                    // stop the list.
                    System.Printing.PrintQueueCollection skrivareLista = localPrintServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
                    foreach (PrintQueue skrivare1 in skrivareLista)
                    {
                        try
                        {
                            // Unavailable queues, queues with an unknown server and queues in an
                            // error state are left out of the combo.
                            if (skrivare1 == null || skrivare1.IsNotAvailable || skrivare1.IsServerUnknown || skrivare1.IsInError)
                            {
                                continue;
                            }
                            // Queues whose full name contains either of the two excluded strings
                            // are not offered.
                            if (!skrivare1.FullName.ToString().Contains("dokument konverterare") &&
                                (!skrivare1.FullName.ToString().Contains("Amyuni")))
                            {
                                cbSkrivare.Items.Add(skrivare1.FullName);
                                if (skrivare1.FullName == skrivare)
                                {
                                    // Selecting an item raises cbSkrivare_SelectionChanged; here
                                    // the name equals the saved one, so that handler changes
                                    // nothing.
                                    cbSkrivare.SelectedItem = skrivare1.FullName;
                                    isFound = true;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // If the saved printer was not listed, the default is selected when it passes
                    // the same name filter; when the combo holds that name it differs from the
                    // saved printer, so cbSkrivare_SelectionChanged then resets the bin choices
                    // and saves it.
                    if (!isFound && cbSkrivare.Items.Count > 0 && stdSkrivare != "" && !stdSkrivare.Contains("dokument konverterare") &&
                                (!stdSkrivare.Contains("Amyuni")))
                    {
                        cbSkrivare.SelectedItem = stdSkrivare;
                    }
                    // Set only when the outer block completes, so a failed run is tried again on
                    // the next visit to the print page.
                    printersAdded = true;
                }
                catch (System.Exception ex)
                {
                    WinSkattMainClass.WinSkattMain.LogException(ex);
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                }
            }
        }

        /// <summary>
        /// Runs on every selection change, including those made by InitializeSkrivareCombo. Only a
        /// printer different from the one saved in the registry resets the A4 and A3 bin indexes to
        /// 0 while keeping orientation and duplex, refreshes the print controls for that printer's
        /// capabilities and saves its name at once.
        /// </summary>
        private void cbSkrivare_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            String oldValue = "";
            ModifyRegistry reg = WinSkattMainClass.WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            oldValue = reg.Read("Skrivare");
            ComboBox cbo = sender as ComboBox;
            if (cbo.SelectedItem.ToString() != oldValue) // om man ändrar skrivaren får man påskriven default-information från skrivaren
            {
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject pdo = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetPageDetails();
                // Argument order is A4 orientation, duplex and bin, then A3 orientation, duplex
                // and bin, the order PageUtskrift_Unselecting also uses; the two zeros are the
                // bins, since the bin list comes from the printer.
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetPageDetails(new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject((int)pdo.A4_Orientering,(int)pdo.A4_Duplex, 0, (int)pdo.A3_Orientering, (int)pdo.A3_Duplex, 0));
                EnablePrintSettings(this.Anvand_skrivarens_installningar.IsChecked.Value);
                reg.Write("Skrivare", cbo.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Sets which orientation, duplex and bin controls are enabled for the selected printer.
        /// All six start enabled, and with no printer selected the method warns and stops there.
        /// The A3 controls stay enabled only when the printer lists ISO A3 and the A3 box is
        /// ticked. When usePrinterSettings is true, or becomes true because capabilities cannot be
        /// read, all six end disabled. addItems false keeps the current bin lists and their
        /// selections.
        /// </summary>
        private void EnablePrintSettings(bool usePrinterSettings, bool addItems = true)
        {
            this.A4_Duplex.IsEnabled = true;
            this.A4_Fack.IsEnabled = true;
            this.A4_Orientering.IsEnabled = true;
            this.A3_Duplex.IsEnabled = true;
            this.A3_Fack.IsEnabled = true;
            this.A3_Orientering.IsEnabled = true;
            if (cbSkrivare.SelectedItem == null)
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Ingen skrivare är vald");
                return;
            }
            PrintQueue selected = null;
            try
            {
                PrintServer localPrintServer = new PrintServer();
                System.Printing.PrintQueueCollection skrivareLista = localPrintServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
                // The queue is found again by full name, so a printer that is no longer listed
                // leaves selected null and the capability checks are skipped.
                foreach (PrintQueue skrivare in skrivareLista)
                {
                    try
                    {
                        if (skrivare.FullName == cbSkrivare.SelectedItem.ToString())
                        {
                            selected = skrivare;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception ex)
            {
                WinSkattMainClass.WinSkattMain.LogException(ex);
                CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
            }
            PrintCapabilities capabilities = null;
            try
            {
                if (selected != null)
                {
                    capabilities = selected.GetPrintCapabilities();
                }
            }
            catch
            {
                // A driver that fails GetPrintCapabilities forces printer-side settings, both on
                // the check box and for the rest of this call.
                CoreSharedResources.Dialogs.QuickMessage.Show("Nordtax kan inte hämta egenskaper för den valda skrivaren, det kan bero på en felaktig skrivardrivrutin." +
                    "\nDu kan ändå skriva ut från Nordtax men du kommer inte kunna sätta Duplex, A3 m.m. i Nordtax utan får använda skrivarens inställningar");
                Anvand_skrivarens_installningar.IsChecked = true;
                usePrinterSettings = true;
                capabilities = null;
            }
            // With capabilities null, the A3 controls keep the enabled state set at the top and
            // the bin lists are not refilled.
            if (capabilities != null)
            {
                bool pageSizeIsA3 = false;
                foreach (var pageMedia in capabilities.PageMediaSizeCapability)
                {
                    if (pageMedia.PageMediaSizeName == PageMediaSizeName.ISOA3)
                    {
                        pageSizeIsA3 = true;
                        break;
                    }
                }
                // Example: a printer that supports ISO A3 while the A3 box is unticked still gets
                // its A3 controls disabled.
                if (!this.Skriv_ut_pa_A3.IsChecked.Value)
                {
                    pageSizeIsA3 = false;
                }
                this.A3_Duplex.IsEnabled = pageSizeIsA3;
                this.A3_Fack.IsEnabled = pageSizeIsA3;
                this.A3_Orientering.IsEnabled = pageSizeIsA3;
                if (addItems)
                {
                    // Both bin combos get the same list, the keys returned by GetInputBins;
                    // clearing them also clears their selected indexes, which
                    // PageUtskrift_Selecting sets afterwards.
                    A3_Fack.Items.Clear();
                    A4_Fack.Items.Clear();
                    bool isDefaultBin = false;
                    var bins = WinSkattMainClass.WinSkattMain.GetInputBins(selected, ref isDefaultBin);
                    foreach (var item in bins)
                    {
                        A3_Fack.Items.Add(item.Key);
                        A4_Fack.Items.Add(item.Key);
                    }
                }
            }
            if (usePrinterSettings)
            {
                this.A3_Duplex.IsEnabled = false;
                this.A3_Fack.IsEnabled = false;
                this.A3_Orientering.IsEnabled = false;
                this.A4_Duplex.IsEnabled = false;
                this.A4_Fack.IsEnabled = false;
                this.A4_Orientering.IsEnabled = false;
            }
        }

        private void OppnaInternetSidanChecked(object sender, EventArgs e)
        {
        }
        private void SkickaKrashfilerChecked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads the round-off settings for the document page from the application data; nothing is
        /// loaded while no main instance exists.
        /// </summary>
        private void GetValuesFromAppData()
        {
            if (WinSkattMainClass.WinSkattMain.Instance != null)
            {
                cbAvrundaAutomatiskt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AppData.IsRoundOffWarning;
                tbAvrundaAutomatisktDiff.Text = WinSkattMainClass.WinSkattMain.Instance.AppData.RoundOffSum.ToString();
                int index = WinSkattMainClass.WinSkattMain.Instance.AppData.RoundOffKey1Index;
                // An index of -1 leaves the combo's current selection as it is.
                if (index != -1)
                {
                    comboBRubrikRR.SelectedIndex = index;
                }
                index = WinSkattMainClass.WinSkattMain.Instance.AppData.RoundOffKey2Index;
                if (index != -1)
                {
                    comboBRubrikBR.SelectedIndex = index;
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            GeneralGuideFunctions.TextBox_KeyDown(sender, e);
        }
        /// <summary>
        /// Marks completion for the caller and handles the event so that its routing stops here.
        /// </summary>
        private void PageFinished_Finish(object sender, RoutedEventArgs e)
        {
            finished = true;
            e.Handled = true;
        }
        private void wizard_Finish(object sender, RoutedEventArgs e)
        {
            // The form number check limits the refresh to that one form, and PreProcessForm is
            // reached through the FormControlEvent cast, so the active form must be of that type.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 142)
            { // Uppdatering av vänster lista måste göras.
                ((FormControlEvent)(WinSkattMain.Instance.ActiveForm)).PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }

        /// <summary>
        /// Prepares the other-settings page: each guide slider gets the matching main window slider
        /// as its DataContext, and each main slider's value is recorded for PageOvriga_Cancel. The
        /// three option boxes are set from the registry and their states recorded so
        /// PageOvriga_Unselecting can revert them.
        /// </summary>
        private void InitOvrigaInstallningar()
        {
            sl1 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderForm");
            scaleSliderGuideForm.DataContext = sl1;
            sl1OriginalValue = sl1.Value;

            sl2 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderMenu");
            scaleSliderGuideMenu.DataContext = sl2;
            sl2OriginalValue = sl2.Value;

            sl3 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderRightNavPane");
            scaleSliderGuideRightNavPane.DataContext = sl3;
            sl3OriginalValue = sl3.Value;

            sl4 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderGuideDialoger");
            scaleSliderGuideDialoger.DataContext = sl4;
            sl4OriginalValue = sl4.Value;

            sl5 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderLeftNavPane");
            scaleSliderGuideLeftNavPane.DataContext = sl5;
            sl5OriginalValue = sl5.Value;
            CoreUtilities.ModifyRegistry guidesBotReg = CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil();
            // Only the exact string "1" ticks the box; a missing or any other value leaves it
            // clear.
            if (guidesBotReg.Read("silentbotmanager") == "1")
            {
                cbSkickaKrashfiler.IsChecked = true;
            }
            else
            {
                cbSkickaKrashfiler.IsChecked = false;
            }
            // Read through its own accessor, so the SubKey of the shared reg field is not changed.
            ModifyRegistry regWS = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            if (regWS.Read("openinternetpage") == "1")
            {
                cbOppnaInternetSidan.IsChecked = true;
            }
            else
            {
                cbOppnaInternetSidan.IsChecked = false;

            }
            // "0" means the start checks for updates, as written there and by default.
            if (regWS.Read("checkforupdates") == "0")
            {
                cbCheckForUpdates.IsChecked = true;
            }
            else
            {
                cbCheckForUpdates.IsChecked = false;

            }
            // Recorded after all three boxes are set, so a revert restores what was loaded here.
            silentBotManagerOriginalValue = cbSkickaKrashfiler.IsChecked.Value;
            showInternetPageOriginalValue = cbOppnaInternetSidan.IsChecked.Value;
            checkForUpdatesOriginalValue = cbCheckForUpdates.IsChecked.Value;
        }

        private static void InitDokumentInstallningar()
        {
        }

        /// <summary>
        /// Saves the folder page when it is left forward. If the saved data folder differs from the
        /// chosen one and a file is open, the open file's path is moved to the new folder, but only
        /// when that folder exists. Example: open file D:\Gamla\kund.dek3 and new folder E:\Nya
        /// give E:\Nya\kund.dek3. The four folder paths are written afterwards through
        /// SetPathToRegistry.
        /// </summary>
        private void PageMapp_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            // The flags string matches only a forward move made with the Next command; other
            // moves, such as Back, skip saving.
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                string savedDataFolder = this.reg.Read("data");
                if (savedDataFolder != pathToFiles)
                {
                    if (WinSkattMain.Instance != null && WinSkattMain.Instance.FileName.Length > 0)
                    {
                        // Everything before the last backslash of the open file's name, that is,
                        // its folder.
                        var currentFolder = WinSkattMain.Instance.FileName.Remove(WinSkattMain.Instance.FileName.LastIndexOf('\\'));
                        if (Directory.Exists(pathToFiles))
                        {
                            if (pathToFiles != currentFolder)
                            {
                                // Replace swaps every occurrence of the old folder text in the
                                // file name.
                                WinSkattMain.Instance.FileName = WinSkattMain.Instance.FileName.Replace(currentFolder, pathToFiles);
                            }
                        }
                    }
                }
                // The numbers select the target key in SetPathToRegistry: 0 data, 3 SIE, 6
                // database, 8 PDF.
                SetPathToRegistry(pathToFiles, 0);
                SetPathToRegistry(pathToSIE, 3);
                SetPathToRegistry(pathToDatabase, 6);
                SetPathToRegistry(pathToPDF, 8);
            }
        }

        /// <summary>
        /// Reloads from the registry on each visit, so choices not saved on an earlier visit are
        /// replaced by the stored paths.
        /// </summary>
        private void PageMapp_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            GetValuesFromRegistry();
        }

        /// <summary>
        /// Lets the user pick the data folder unless the permission key's default value is exactly
        /// "0"; a missing value allows the change. The choice is kept in pathToFiles and reaches
        /// the registry only when the folder page is left forward.
        /// </summary>
        private void btnPathToFiles_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableDataMappWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            // The dialog starts at the current path and returns an empty string on cancel, which
            // leaves both field and box unchanged.
            string selectedPath = OpenFileDlg(this.pathToFiles);
            if (selectedPath.Length > 0)
            {
                this.pathToFiles = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathBokslutsfiler.Text = selectedPath;
            }
        }
        /// <summary>
        /// Shortens a long path for display, keeping the root up to the first backslash within the
        /// first three characters and the tail from the first backslash at or after one third of
        /// the length. Example: C:\Data\Arkiv\Kunder\Foretag\Deklarationer\Underlag\Bilagor\Slutlig
        /// has 67 characters, so indexFirst is 2 and the search from 22 gives indexLast 28, and the
        /// result is C:\...\Deklarationer\Underlag\Bilagor\Slutlig.
        /// </summary>
        private static string GetShortName(String path)
        {
            int indexFirst = path.IndexOf("\\", 0, 3);
            int indexLast = path.IndexOf("\\", path.Length / 3);
            // With no backslash after the first third the last backslash is used, and with none at
            // all index 0 keeps the whole path after the ellipsis.
            if (indexLast < 0)
            {
                indexLast = Math.Max(path.LastIndexOf("\\"), 0);
            }
            // A path without a backslash in its first three characters gives indexFirst -1, so the
            // result begins directly with the ellipsis.
            String shortPath = path.Substring(0, indexFirst + 1) + "..." + path.Remove(0, indexLast);
            return shortPath;
        }

        /// <summary>
        /// Shows a Windows Forms folder browser starting at path and returns the chosen folder, or
        /// an empty string when the dialog is not confirmed with OK.
        /// </summary>
        static private string OpenFileDlg(String path)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = path;
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return folderBrowserDialog.SelectedPath;
            }
            return "";
        }

        /// <summary>
        /// Follows the data folder button with its own permission key; the SIE path is saved when
        /// the folder page is left forward.
        /// </summary>
        private void btnPathToSIE_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableSIEMappWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToSIE);
            if (selectedPath.Length > 0)
            {
                this.pathToSIE = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathSiefiler.Text = selectedPath;
            }
        }
        /// <summary>
        /// Follows the SIE button for the PDF folder; only here does the shown text get doubled
        /// backslashes collapsed.
        /// </summary>
        private void btnPathToPDF_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enablePDFPrintWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToPDF);
            if (selectedPath.Length > 0)
            {
                this.pathToPDF = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathPdffiler.Text = selectedPath.Replace("\\\\", "\\");
            }
        }
        /// <summary>
        /// Unlike the other folder buttons, the backup folder buttons write to the registry at
        /// once. The data folder is read fresh from the registry, and a chosen folder inside it is
        /// kept as chosen and not written here. Any other chosen folder gets the fixed backup
        /// folder name appended if missing and is created if absent. Example: data C:\Data and
        /// choice E:\Kopior give E:\Kopior followed by the backup folder name.
        /// </summary>
        private void btnPathInternFolder_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableBackupMapparWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToInternFolder);
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            this.pathToFiles = this.reg.Read("data");
            // A null data path skips the containment test, so any chosen folder is treated as
            // outside it; a cancelled dialog gives an empty string, which is never extended or
            // written.
            if (pathToFiles == null || !selectedPath.Contains(pathToFiles))
            {
                if (selectedPath != "")
                {
                    if (!selectedPath.Contains("BL Skatt tax 2013 Backup"))
                    {
                        selectedPath += "\\BL Skatt tax 2013 Backup";
                    }
                    if (!Directory.Exists(selectedPath))
                    {
                        Directory.CreateDirectory(selectedPath);
                        CoreSharedResources.Dialogs.QuickMessage.Show("Mappen BL Skatt tax 2013 Backup har skapats.");
                    }
                    this.reg.Write("backupintern", selectedPath);
                }
            }
            // The field and box take the chosen path whenever it is non-empty, inside the data
            // folder or not; PageSakerhet_Unselecting writes the field again with option 2.
            if (selectedPath.Length > 0)
            {
                this.pathToInternFolder = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathInternFolder.Text = selectedPath.Replace("\\\\", "\\");
            }
        }

        /// <summary>
        /// Mirrors btnPathInternFolder_Click for the external backup folder, which is written again
        /// with option 4 when the backup page is left forward.
        /// </summary>
        private void btnPathExternFolder_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableBackupMapparWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToExternFolder);
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            this.pathToFiles = this.reg.Read("data");
            if (pathToFiles == null || !selectedPath.Contains(pathToFiles))
            {
                if (selectedPath != "")
                {
                    if (!selectedPath.Contains("BL Skatt tax 2013 Backup"))
                    {
                        selectedPath += "\\BL Skatt tax 2013 Backup";
                    }
                    if (!Directory.Exists(selectedPath))
                    {
                        Directory.CreateDirectory(selectedPath);
                        CoreSharedResources.Dialogs.QuickMessage.Show("Mappen BL Skatt tax 2013 Backup har skapats.");
                    }
                    this.reg.Write("backupextern", selectedPath);
                }
            }
            if (selectedPath.Length > 0)
            {
                this.pathToExternFolder = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathExternFolder.Text = selectedPath.Replace("\\\\", "\\");
            }
        }
        /// <summary>
        /// Picks the folder for the full external backup; unlike the other two backup buttons it
        /// appends no folder name, creates nothing and writes nothing until the backup page is
        /// saved with option 5.
        /// </summary>
        private void btnPathExternFolderAll_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableBackupMapparWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToExternFolderAll);
            if (selectedPath.Length > 0)
            {
                this.pathToExternFolderAll = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathExternFolderAll.Text = selectedPath.Replace("\\\\", "\\");
            }
        }
        /// <summary>
        /// Uses the same permission key as the data folder button; the database path is saved with
        /// option 6 when the folder page is left forward.
        /// </summary>
        private void btnPathDataBase_Click(object sender, RoutedEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableDataMappWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att genomföra denna ändring!");
                return;
            }
            string selectedPath = OpenFileDlg(this.pathToDatabase);
            if (selectedPath.Length > 0)
            {
                this.pathToDatabase = selectedPath;
                if (selectedPath.Length > 65)
                {
                    selectedPath = GetShortName(selectedPath);
                }
                tBoxPathDataBase.Text = selectedPath;
            }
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
        /// <summary>
        /// Writes one group of settings chosen by option: 0 data, 2 internal backup, 3 SIE, 4
        /// external backup, 5 full external backup with its on-exit flag, 6 database, 8 PDF and 9
        /// the backup schedule; other values write nothing. Each branch sets the shared SubKey
        /// itself before writing, so callers may use the options in any order.
        /// </summary>
        private void SetPathToRegistry(String path, int option)
        {
            string subKeys = "";
            if (option == 0)
            {
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                this.reg.SubKey = subKeys;
                this.reg.Write("data", path);
                return;
            }
            else if (option == 2)
            {
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupintern";
                this.reg.SubKey = subKeys;
                this.reg.Write("backupintern", path);
                return;
            }
            else if (option == 3)
            {
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie";
                this.reg.SubKey = subKeys;
                this.reg.Write("sie", path);
                return;
            }
            else if (option == 4)
            {
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";
                this.reg.SubKey = subKeys;
                this.reg.Write("backupextern", path);
                return;
            }
            else if (option == 5)
            {
                // The full-backup path shares the backupextern subkey with the external path but
                // uses its own value name, matching where GetValuesFromRegistry reads it.
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";
                this.reg.SubKey = subKeys;
                this.reg.Write("backupexternall", path);
                // The on-exit flag mirrors checkBoxBackupAll as "1" or "0", the form
                // GetValuesFromRegistry compares against.
                if ((Boolean)this.checkBoxBackupAll.IsChecked)
                {
                    this.reg.Write("backupexternallonexit", "1");
                }
                else
                {
                    this.reg.Write("backupexternallonexit", "0");
                }
                return;
            }
            else if (option == 6)
            {
                // Written as the key's default value, matching the empty-name read in
                // GetValuesFromRegistry.
                subKeys = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data";
                this.reg.SubKey = subKeys;
                this.reg.Write("", path);
                return;
            }
            else if (option == 8)
            {
                subKeys = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\pdf";
                this.reg.SubKey = subKeys;
                this.reg.Write("pdf", path);
            }
            else if (option == 9)
            {
                this.reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
                // Booleans are stored as the strings "1" and "0", which GetValuesFromRegistry
                // compares against "1".
                if (chBox_Copy.IsChecked == true)
                {
                    reg.Write("backupFileOnClose", "1");
                }
                else
                {
                    reg.Write("backupFileOnClose", "0");
                }
                if (this.checkBoxBackupAll.IsChecked == true)
                {
                    this.reg.Write("backupAllFilesOnClose", "1");
                }
                else
                {
                    this.reg.Write("backupAllFilesOnClose", "0");
                }
                // The combo settings are stored as their displayed text, which
                // GetValuesFromRegistry applies back through each combo's Text.
                this.reg.Write("timeIntervalIntern", this.coBoxTimeIntervalIntern.Text);
                this.reg.Write("noOfCopiesIntern", this.coBoxNoOfCopiesIntern.Text);
                this.reg.Write("timeIntervalExtern", this.coBoxTimeIntervalExtern.Text);
                this.reg.Write("noOfCopiesExtern", this.coBoxNoOfCopiesExtern.Text);
                WinSkattMainClass.WinSkattMain winSkattApp = WinSkattMainClass.WinSkattMain.Instance;
                // Index 0 is the no-copying entry, so any other interval turns automatic backup
                // on. Example: index 2, the 15-minute entry, gives option1 1 and AutoBackupEnabled
                // true.
                int option1 = ((this.coBoxTimeIntervalIntern.SelectedIndex == 0) ? 0 : 1);
                winSkattApp.AutoBackupEnabled = (option1 != 0);
            }
        }

        /// <summary>
        /// Saves the backup settings when the page is left forward, then finishes the wizard if it
        /// was opened through initBackup; forceClose is cleared so that the finish runs only once.
        /// </summary>
        private void PageSakerhet_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                SetPathToRegistry(pathToInternFolder, 2);
                SetPathToRegistry(pathToExternFolder, 4);
                SetPathToRegistry(pathToExternFolderAll, 5);
                SetPathToRegistry("", 7);
                SetPathToRegistry("", 9);
                if (forceClose)
                {
                    // The finish page is selected before ExecuteFinish so the wizard ends from its
                    // last page.
                    WizardCommands.GoToPage.Execute("PageFinished", this);
                    wizard.ExecuteFinish();
                    forceClose = false;
                }
            }
        }

        /// <summary>
        /// Reloads the stored backup settings on each visit, dropping choices that were not saved.
        /// </summary>
        private void PageSakerhet_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            GetValuesFromRegistry();
        }

        /// <summary>
        /// If the file-name permission value is exactly "0", the user is told and all six file-name
        /// boxes are disabled; nothing in this class enables them again, so they stay disabled
        /// while the window lives. The stored choice is then reloaded.
        /// </summary>
        private void PageFilnamn_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            this.reg.SubKey = "Software\\BL\\winsystem\\2013\\isAdmin\\enableChangeFilnamnAndTypWS";
            if (this.reg.Read("") == "0")
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte rättigheter att ändra filnamnsinställning!");
                checkBoxPersonnummer8.IsEnabled = false;
                checkBoxPersonnummer10.IsEnabled = false;
                checkBoxTaxeringsar.IsEnabled = false;
                checkBoxKundnummer.IsEnabled = false;
                checkBoxLongNameTaxYear.IsEnabled = false;
                checkBoxLongNameYear.IsEnabled = false;
            }
            this.GetValuesFromRegistry();
        }

        /// <summary>
        /// Saves the file-name type by checking the boxes in a fixed order, the first ticked one
        /// winning; with no ticked box "5" is written, which GetValuesFromRegistry reads back as
        /// the last long-name box.
        /// </summary>
        private void PageFilnamn_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";
                if (checkBoxPersonnummer8.IsChecked == true)
                {
                    reg.Write("filNamnTyp", "0");
                }
                else if (checkBoxPersonnummer10.IsChecked == true)
                {
                    reg.Write("filNamnTyp", "1");
                }
                else if (checkBoxTaxeringsar.IsChecked == true)
                {
                    reg.Write("filNamnTyp", "2");
                }
                else if (checkBoxKundnummer.IsChecked == true)
                {
                    reg.Write("filNamnTyp", "3");
                }
                else if (checkBoxLongNameTaxYear.IsChecked == true)
                {
                    reg.Write("filNamnTyp", "4");
                }
                else
                {
                    reg.Write("filNamnTyp", "5");
                }
            }
        }

        /// <summary>
        /// Loads the print page: color format, margins, minor options, printer list, control
        /// states, page details, font and footnote. The printer list and the bin items must be in
        /// place before the page-detail indexes are applied, which is why InitializeSkrivareCombo
        /// and EnablePrintSettings run first. The wait cursor is reset to the arrow at the end.
        /// </summary>
        private void PageUtskrift_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            Mouse.SetCursor(Cursors.Wait);
            // A color format matching none of the three cases leaves the radio buttons as they
            // were.
            if (WinSkattMain.CPrintSettingsManager.GetColorFormat() == ColorFormat.Grayscale)
            {
                radioButtonColorFormat_Grayscale.IsChecked = true;
            }
            else if (WinSkattMain.CPrintSettingsManager.GetColorFormat() == ColorFormat.OnlyBlackOrWhite)
            {
                radioButtonColorFormat_OnlyBlackOrWhite.IsChecked = true;
            }
            else if (WinSkattMain.CPrintSettingsManager.GetColorFormat() == ColorFormat.Color)
            {
                radioButtonColorFormat_Color.IsChecked = true;
            }
            // Hämta Margins
            WinSkattMain.CPrintSettingsManager.MarginsObject mo = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetMargins();
            YMarginsPaper.Value = mo.YMarginsPaper;
            YMarginsSKV.Value = mo.YMarginsSKV;
            XMarginsPaperOdd.Value = mo.XMarginsPaperOdd;
            XMarginsPaperEven.Value = mo.XMarginsPaperEven;
            XMarginsSKVOdd.Value = mo.XMarginsSKVOdd;
            XMarginsSKVEven.Value = mo.XMarginsSKVEven;

            // Hämta MinorVariables
            var mv = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetMinorVariables();
            this.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn.IsChecked = mv.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn;
            this.Skriv_ut_pa_A3.IsChecked = mv.Skriv_ut_pa_A3;
            this.Anvand_skrivarens_installningar.IsChecked = mv.Anvand_skrivarens_installningar;
            this.Manual_duplex.IsChecked = mv.Manual_duplex;
            // Selecting a printer here can already reset the stored bins through
            // cbSkrivare_SelectionChanged, and GetPageDetails below then reads the reset values.
            this.InitializeSkrivareCombo();
            EnablePrintSettings(this.Anvand_skrivarens_installningar.IsChecked.Value);
            var pd = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetPageDetails();
            // Each stored index is used only when the combo has an item at that position;
            // otherwise orientation falls back to Staende, duplex to Enkelsidig and bins to 0.
            // Example: stored A4 bin 3 with two bins listed gives 2 < 4, so index 0 is selected.
            A4_Orientering.SelectedIndex = A4_Orientering.Items.Count < (int)pd.A4_Orientering + 1 ? (int)WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject.Orientering.Staende : (int)pd.A4_Orientering;
            A4_Duplex.SelectedIndex = A4_Duplex.Items.Count < (int)pd.A4_Duplex + 1 ? (int)WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject.Duplex.Enkelsidig : (int)pd.A4_Duplex;
            A4_Fack.SelectedIndex = A4_Fack.Items.Count < pd.A4_Fack + 1 ? 0 : pd.A4_Fack;
            A3_Orientering.SelectedIndex = A3_Orientering.Items.Count < (int)pd.A3_Orientering + 1 ? (int)WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject.Orientering.Staende : (int)pd.A3_Orientering;
            A3_Duplex.SelectedIndex = A3_Duplex.Items.Count < (int)pd.A3_Duplex + 1 ? (int)WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject.Duplex.Enkelsidig : (int)pd.A3_Duplex;
            A3_Fack.SelectedIndex = A3_Fack.Items.Count < pd.A3_Fack + 1 ? 0 : pd.A3_Fack;

            // teckensnitt
            var tso = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetTeckenSnittVariables();
            FetCheckBox.IsChecked = tso.isFetStil;
            KursivCheckBox.IsChecked = tso.isKursiv;
            // Size indexes 0 to 3 tick the first to fourth size buttons, and any other value falls
            // back to the first, matching the index PageUtskrift_Unselecting writes.
            switch (tso.textSize)
            {
                case 0:
                    Size11RadionButton.IsChecked = true;
                    Size12RadionButton.IsChecked = false;
                    Size13RadionButton.IsChecked = false;
                    Size14RadionButton.IsChecked = false;
                    break;
                case 1:
                    Size11RadionButton.IsChecked = false;
                    Size12RadionButton.IsChecked = true;
                    Size13RadionButton.IsChecked = false;
                    Size14RadionButton.IsChecked = false;
                    break;
                case 2:
                    Size11RadionButton.IsChecked = false;
                    Size12RadionButton.IsChecked = false;
                    Size13RadionButton.IsChecked = true;
                    Size14RadionButton.IsChecked = false;
                    break;
                case 3:
                    Size11RadionButton.IsChecked = false;
                    Size12RadionButton.IsChecked = false;
                    Size13RadionButton.IsChecked = false;
                    Size14RadionButton.IsChecked = true;
                    break;
                default:
                    Size11RadionButton.IsChecked = true;
                    Size12RadionButton.IsChecked = false;
                    Size13RadionButton.IsChecked = false;
                    Size14RadionButton.IsChecked = false;
                    break;
            }

            //Fotnot;
            var fo = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetFootNoteVariables();
            progNameCheckBox.IsChecked = fo.showVersion;
            datumCheckBox.IsChecked = fo.showDate;
            klockslagCheckBox.IsChecked = fo.showClock;
            pagenrCheckBox.IsChecked = fo.showPageNr;
            logotypCheckBox.IsChecked = fo.showLogotyp;
            skatteberakningCheckBox.IsChecked = fo.skatteberakning;
            foljebrevCheckBox.IsChecked = fo.foljebrev;
            logoFilePath.Text = fo.logoPath;
            Text1.Text = fo.text1;
            Text2.Text = fo.text2;
            Text3.Text = fo.text3;
            // An alignment outside the three cases, such as Ingen, leaves the three buttons as
            // they were.
            switch (fo.alignment)
            {
                case WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall:
                    centerRadioButton.IsChecked = true;
                    leftRadioButton.IsChecked = false;
                    rightRadioButton.IsChecked = false;
                    break;
                case WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall:
                    centerRadioButton.IsChecked = false;
                    leftRadioButton.IsChecked = false;
                    rightRadioButton.IsChecked = true;
                    break;
                case WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall:
                    centerRadioButton.IsChecked = false;
                    leftRadioButton.IsChecked = true;
                    rightRadioButton.IsChecked = false;
                    break;
            }
            // With the logo option off, the button is disabled and the loaded logo path is cleared
            // from the box, so saving the page stores an empty path.
            if (logotypCheckBox.IsChecked.Value)
            {
                chooseLogoButton.IsEnabled = true;
            }
            else
            {
                chooseLogoButton.IsEnabled = false;
                logoFilePath.Text = "";
            }
            Mouse.SetCursor(Cursors.Arrow);
        }

        /// <summary>
        /// Saves the print page when it is left forward: printer name, color format, margins, minor
        /// options, page details, font and footnote, then finishes the wizard if it was opened
        /// through InitUtskrift.
        /// </summary>
        private void PageUtskrift_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                this.reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
                // Without a selected printer the previously saved name stays in the registry.
                if (this.cbSkrivare.SelectedItem != null)
                {
                    this.reg.Write("Skrivare", cbSkrivare.SelectedItem.ToString());
                }
                // If no color button is ticked, the stored color format is left unchanged.
                if (radioButtonColorFormat_Grayscale.IsChecked == true)
                {
                    WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetColorFormat(ColorFormat.Grayscale);
                }
                else if (radioButtonColorFormat_OnlyBlackOrWhite.IsChecked == true)
                {
                    WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetColorFormat(ColorFormat.OnlyBlackOrWhite);
                }
                else if (radioButtonColorFormat_Color.IsChecked == true)
                {
                    WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetColorFormat(ColorFormat.Color);
                }
                // PAPPER
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.MarginsObject mo = new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.MarginsObject(
                    (double)YMarginsPaper.Value,
                    YMarginsSKV.Value.Value,
                    XMarginsPaperOdd.Value.Value,
                    XMarginsPaperEven.Value.Value,
                    XMarginsSKVOdd.Value.Value,
                    XMarginsSKVEven.Value.Value
                    );
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetMargins(mo);

                // MINOR
                var foreslaSida = this.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn.IsChecked;
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetMinorVariables(new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.MinorVariablesObject(
                    foreslaSida.Value,
                    this.Skriv_ut_pa_A3.IsChecked.Value,
                    this.Anvand_skrivarens_installningar.IsChecked.Value,
                    this.Manual_duplex.IsChecked.Value
                    ));

                // Printer settings (orientering, duplex, fack)
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetPageDetails(new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.PageDetailsObject(
                    this.A4_Orientering.SelectedIndex,
                    this.A4_Duplex.SelectedIndex,
                    this.A4_Fack.SelectedIndex,
                    this.A3_Orientering.SelectedIndex,
                    this.A3_Duplex.SelectedIndex,
                    this.A3_Fack.SelectedIndex
                    ));

                // teckensnitt
                int sizeIndex = 0;
                // The first ticked of the Size12, Size13 and Size14 buttons gives 1, 2 or 3;
                // otherwise the index stays 0, which covers the Size11 button.
                if ((bool)Size12RadionButton.IsChecked) sizeIndex = 1;
                else if ((bool)Size13RadionButton.IsChecked) sizeIndex = 2;
                else if ((bool)Size14RadionButton.IsChecked) sizeIndex = 3;
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetTeckenSnittVariables(new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.TeckenSnittObject(
                    FetCheckBox.IsChecked.Value,
                    KursivCheckBox.IsChecked.Value,
                    sizeIndex
                    ));

                // fotnot
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment alignment = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Ingen;
                // The checks run in order, so if more than one button were ticked the last, the
                // right button, would win; none ticked leaves Ingen.
                if ((bool)centerRadioButton.IsChecked) alignment = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall;
                if ((bool)leftRadioButton.IsChecked) alignment = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall;
                if ((bool)rightRadioButton.IsChecked) alignment = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall;
                WinSkattMainClass.WinSkattMain.CPrintSettingsManager.SetFootNoteVariables(new WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables(
                    alignment,
                    progNameCheckBox.IsChecked.Value,
                    datumCheckBox.IsChecked.Value,
                    klockslagCheckBox.IsChecked.Value,
                    pagenrCheckBox.IsChecked.Value,
                    logotypCheckBox.IsChecked.Value,
                    skatteberakningCheckBox.IsChecked.Value,
                    foljebrevCheckBox.IsChecked.Value,
                    logoFilePath.Text,
                    Text1.Text.Trim(),
                    Text2.Text.Trim(),
                    Text3.Text.Trim()
                    ));
                // The same forced finish as on the backup page, reached when the wizard was opened
                // through InitUtskrift.
                if (forceClose)
                {
                    WizardCommands.GoToPage.Execute("PageFinished", this);
                    wizard.ExecuteFinish();
                    forceClose = false;
                }
            }
        }

        /// <summary>
        /// Recomputes the control states without refilling the bin lists, so the chosen bins
        /// survive toggling the option.
        /// </summary>
        private void Anvand_skrivarens_installningar_Clicked(object sender, RoutedEventArgs e)
        {
            EnablePrintSettings(Anvand_skrivarens_installningar.IsChecked.Value, false);
        }

        /// <summary>
        /// Each of the three color handlers clears the other two buttons when its own becomes
        /// ticked, keeping at most one format ticked for PageUtskrift_Unselecting.
        /// </summary>
        private void radioButtonColorFormat_Grayscale_Checked(object sender, RoutedEventArgs e)
        {
            if (radioButtonColorFormat_Grayscale.IsChecked == true)
            {
                radioButtonColorFormat_OnlyBlackOrWhite.IsChecked = false;
                radioButtonColorFormat_Color.IsChecked = false;
            }
        }

        private void radioButtonColorFormat_OnlyBlackOrWhite_Checked(object sender, RoutedEventArgs e)
        {
            if (radioButtonColorFormat_OnlyBlackOrWhite.IsChecked == true)
            {
                radioButtonColorFormat_Grayscale.IsChecked = false;
                radioButtonColorFormat_Color.IsChecked = false;
            }
        }

        private void radioButtonColorFormat_Color_Checked(object sender, RoutedEventArgs e)
        {
            if (radioButtonColorFormat_Color.IsChecked == true)
            {
                radioButtonColorFormat_Grayscale.IsChecked = false;
                radioButtonColorFormat_OnlyBlackOrWhite.IsChecked = false;
            }
        }

        /// <summary>
        /// Lets the user pick a logo file, starting in the Documents folder; only a confirmed
        /// dialog changes the path box, and the file is neither checked nor loaded here.
        /// </summary>
        private void LogoChoosePath(object sender, RoutedEventArgs e)
        {
            Button senderButton = sender as Button;
            if (senderButton == null)
            {
                return;
            }
            String myDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal) as String;
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.InitialDirectory = myDocs;
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.Title = "Välj logotyp";
            openFileDialog1.Filter = "";
            // now add all the supported formats:
            var exts = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            string delimiter = string.Empty;
            foreach (var inf in exts)
            {
                // Drops the first eight characters of the codec name and replaces "Codec"; for the
                // built-in PNG encoder, "Built-in PNG Codec" becomes "PNG Filer", giving the entry
                // "PNG Filer (*.PNG)|*.PNG".
                var desc = inf.CodecName.Substring(8).Replace("Codec", "Filer").Trim();
                // The delimiter is empty before the first entry and "|" afterwards, so the filter
                // string never starts with a separator.
                openFileDialog1.Filter = string.Format("{0}{1}{2} ({3})|{3}", openFileDialog1.Filter, delimiter, desc, inf.FilenameExtension);
                delimiter = "|";
            }
            // A catch-all entry for every file is appended last.
            openFileDialog1.Filter = string.Format("{0}{1}{2} ({3})|{3}", openFileDialog1.Filter, delimiter, "All Files", "*.*");
            openFileDialog1.DefaultExt = ".png";

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = openFileDialog1.FileName;
                logoFilePath.Text = path;
            }
        }

        /// <summary>
        /// Toggles the logo chooser from whichever check box raised the event; unticking clears the
        /// path, as PageUtskrift_Selecting does on load.
        /// </summary>
        private void CheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            if (cb.IsChecked.Value)
            {
                chooseLogoButton.IsEnabled = true;
            }
            else
            {
                chooseLogoButton.IsEnabled = false;
                logoFilePath.Text = "";
            }
        }

        /// <summary>
        /// Fills the theme combo only on the first visit and selects the current theme, recording
        /// it for PageOvriga_Cancel.
        /// </summary>
        private void PageOvriga_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (PageOvrigaTema.Items.Count == 0) // Enbart första gången
            {
                PageOvrigaTema.Tag = "skip"; // skip eventet då vi lägger till
                for (int i = 0; i < WinSkattMain.Instance.ThemeManager.AvailableThemes.Count; i++)
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = WinSkattMain.Instance.ThemeManager.AvailableThemes[i];
                    PageOvrigaTema.Items.Add(item);
                }
                PageOvrigaTema.Tag = null; // återställ tag till eventhändelsen aktiverad..
                selectedIndexThemeOrig = WinSkattMain.Instance.ThemeManager.CurrentTheme;
                // Set after the Tag is cleared, so this selection does pass through
                // PageOvrigaTema_SelectionChanged and reapplies the current theme when a form is
                // active.
                PageOvrigaTema.SelectedIndex = WinSkattMain.Instance.ThemeManager.CurrentTheme;
            }
        }
        /// <summary>
        /// Leaving forward applies the chosen theme to the main window, saves the theme index, the
        /// five zoom values and the three option boxes, and makes the saved states the new revert
        /// point. Leaving any other way only puts the option boxes back; theme and sliders are
        /// restored by PageOvriga_Cancel.
        /// </summary>
        private void PageOvriga_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                WinSkattMain.Instance.ThemeManager.CurrentTheme = PageOvrigaTema.SelectedIndex;
                WinSkattMain.Instance.ThemeManager.SetTheme(WinSkattMain.Instance.MainWindow);
                // These locals hide the sl fields and are looked up again by name; here sl1 is the
                // menu slider and sl2 the form slider, the reverse of the fields.
                Slider sl1 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderMenu");
                Slider sl2 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderForm");
                Slider sl3 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderRightNavPane");
                Slider sl5 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderLeftNavPane");
                Slider sl4 = (Slider)WinSkattMain.Instance.MainWindow.FindName("scaleSliderGuideDialoger");
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
                reg.Write("themeIndex", PageOvrigaTema.SelectedIndex.ToString());
                // The zoom values are written as the sliders' doubles rather than as strings.
                reg.Write("zoomMeny", sl1.Value);
                reg.Write("zoomBlankett", sl2.Value);
                reg.Write("zoomHögerPanel", sl3.Value);
                reg.Write("zoomVänsterPanel", sl5.Value);
                reg.Write("zoomDialog", sl4.Value);
                if (cbOppnaInternetSidan.IsChecked == true)
                {
                    reg.Write("openinternetpage", "1");
                }
                else
                {
                    reg.Write("openinternetpage", "0");
                }
                // Both the crash-report flag and the update flag are written to the crash-report
                // registry, which is the installningar key that InitOvrigaInstallningar and the
                // start read. A ticked update box is written as "0", the value for checking.
                ModifyRegistry mr = CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil();
                if (cbSkickaKrashfiler.IsChecked == true)
                {
                    mr.Write("silentbotmanager", "1");
                }
                else
                {
                    mr.Write("silentbotmanager", "0");
                }
                if (cbCheckForUpdates.IsChecked == true)
                {
                    mr.Write("checkforupdates", "0");
                }
                else
                {
                    mr.Write("checkforupdates", "1");
                }
                silentBotManagerOriginalValue = cbSkickaKrashfiler.IsChecked.Value;
                showInternetPageOriginalValue = cbOppnaInternetSidan.IsChecked.Value;
                checkForUpdatesOriginalValue = cbCheckForUpdates.IsChecked.Value;
            }
            else // Användaren har avbrutit, sätt inställningarna till vad dom var..
            {
                cbOppnaInternetSidan.IsChecked = showInternetPageOriginalValue;
                cbSkickaKrashfiler.IsChecked = silentBotManagerOriginalValue;
                cbCheckForUpdates.IsChecked = checkForUpdatesOriginalValue;
            }
        }

        /// <summary>
        /// Restores the theme and the five main window slider values recorded when the wizard was
        /// built; the option boxes are handled by PageOvriga_Unselecting.
        /// </summary>
        private void PageOvriga_Cancel(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.ThemeManager.CurrentTheme = selectedIndexThemeOrig;
            WinSkattMain.Instance.ThemeManager.SetTheme(WinSkattMain.Instance.MainWindow);
            sl1.Value = sl1OriginalValue;
            sl2.Value = sl2OriginalValue;
            sl3.Value = sl3OriginalValue;
            sl4.Value = sl4OriginalValue;
            sl5.Value = sl5OriginalValue;
        }

        /// <summary>
        /// Previews a theme as soon as the selection changes; it does nothing while no form is
        /// active or while the combo's Tag is "skip" during filling.
        /// </summary>
        private void PageOvrigaTema_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (WinSkattMain.Instance.ActiveForm == null)
            {
                return;
            }
            if ((sender as ComboBox).Tag != null && (sender as ComboBox).Tag.ToString() == "skip")
            {
                return;
            }
            WinSkattMain.Instance.ThemeManager.CurrentTheme = PageOvrigaTema.SelectedIndex;
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            // A zero handle means this window has no native window yet, so only the main window
            // gets the theme.
            int thisPointer = helper.Handle.ToInt32();
            if (thisPointer != 0)
            {
                WinSkattMain.Instance.ThemeManager.SetTheme(this);
            }
            WinSkattMain.Instance.ThemeManager.SetTheme(WinSkattMain.Instance.MainWindow);
        }

        /// <summary>
        /// Reloads the folder and backup values from the registry each time the page is entered.
        /// </summary>
        private void PageDokumentGenerella_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            GetValuesFromRegistry();
        }

        /// <summary>
        /// Saves the two annual-report options as booleans under the settings key on a forward
        /// move; the casts need both boxes to have a definite state.
        /// </summary>
        private void PageDokumentGenerella_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (e.SelectionFlags.ToString() == "ForwardProgress, NextPageCommand")
            {
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
                reg.Write("AnnualReportShowNameAndOrgNrOnRightSide", (bool)cbNamnOrgNoVisasAutomatiskt.IsChecked);
                reg.Write("AnnualReportShortDateResultatNotes", (bool)cbEnkeltDatumformat.IsChecked);
            }
        }

        /// <summary>
        /// Loads the round-off settings each time the page is entered.
        /// </summary>
        private void PageDokumentDokument_Selecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
            GetValuesFromAppData();
        }

        private void PageDokumentDokument_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
        {
        }

        /// <summary>
        /// Warns on each text change that leaves a non-empty, non-integer value, but keeps the
        /// text. Example: "12a" warns while "" and "-5" do not, and a number beyond the Int32 range
        /// also warns.
        /// </summary>
        private void TextChangedAvrundaAutomatisktDiff(object sender, TextChangedEventArgs e)
        {
            int intResult;
            if (tbAvrundaAutomatisktDiff.Text.Length > 0 && !Int32.TryParse(tbAvrundaAutomatisktDiff.Text, out intResult))
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du måste ange ett heltal!", "Felaktig inmatning", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
            }
        }
    }
}
