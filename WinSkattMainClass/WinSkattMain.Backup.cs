/*
 * Adds printing, ribbon context-panel labelling, backup scheduling and file naming to the main
 * application object, plus a set of overrides that style worksheet controls and answer form-series
 * questions. Printing goes from PrintCurrentForm, which gathers the forms and may swap some of
 * them for freshly built temporary forms, through PrintForms to Instance.Print. Backup settings
 * are read from the current user's registry. The two System.Timers timers, timerIntern and
 * timerExtern, are created, restarted, paused or disposed by the timer methods, and their Elapsed
 * handlers only set the saveInternBackup and saveExternBackup flags. SaveTempFile uses GetFileName
 * to name a serialized copy when the document has no file name yet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using CoreMainForm;
using CoreTableModel;
using CoreFormModel;
using CoreInfo;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CorePrintEngine;
using CoreCommonTypes;
using CoreWarningManager;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using ActiproSoftware.Windows;
using WinSkatt;
using CommonWinSkattFunctions;
using CoreBotManager;
using CoreConversionManager;
using CoreUtilities;
using CoreFileSerializer;
using CoreSharedConstants;
using FormInformation;
using CoreMain;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Themes;
using System.Threading;
using WinSkattDialogs;
using System.IO;
using CoreImportExport;
using System.Windows.Controls;
using Page = CoreFormModel.Page;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using StackPanel = ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
using Group = ActiproSoftware.Windows.Controls.Ribbon.Controls.Group;
using TextBox = System.Windows.Controls.TextBox;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        /// <summary>
        /// Sets the context-panel group label for a form, numbering its instance by its position in
        /// the mult list rather than by the raw mult number. For example, with mults 5, 7 and 9 and
        /// multNo 7, the loop stops at count 2 and a FORMS-series label becomes "Name - 2". A count
        /// of 1 omits the suffix. If multNo is absent, count ends at the total number of mults.
        /// </summary>
        public override void UpdateContextPanelLabel(long formNo, long multNo)
        {
            Window mainWindow = this.MainWindow;
            Group rgContextPanel = mainWindow.FindName("rgContextPanel") as Group;

            // A form number of 0 means no form, so the label is cleared.
            if (formNo == 0)
                rgContextPanel.Label = "";
            else
            {
                long count = 0, n = 0;
                // GetNextMultNo returns 0 after the last mult, which ends the loop.
                for (n = this.FormModel.GetFirstMultNo(formNo); n != 0; n = this.FormModel.GetNextMultNo(formNo, n))
                {
                    count++;

                    if (n == multNo)
                        break;
                }
                FormInfo.Serie formSerie = (FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(formNo);
                // Only FORMS-series forms get the visual name with an instance number; other
                // series use the general context-panel name.
                if (formSerie == FormInfo.Serie.FORMS)
                    rgContextPanel.Label = count == 1 ? ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo)) : ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo)) + " - " + count.ToString();
                else
                    rgContextPanel.Label = ApplicationInfo.FormInfo.GetGeneralFormContextPanelName(formNo);
            }
        }

        /// <summary>
        /// Builds the label "Skriv ut" plus up to four form names and writes it to the print
        /// buttons in the context panel's popup menus. With three forms A, B and C the result is
        /// "Skriv ut A, B, C". With six forms, the first four names are added with commas, then at
        /// i == 4 the trailing comma is removed and "...." is appended once, giving "Skriv ut A, B,
        /// C, D....". An empty list leaves just "Skriv ut".
        /// </summary>
        public void UpdateContextPanelButtonLabel(List<Form> forms)
        {
            string printLabel = "Skriv ut";
            bool first = true;
            for (int i = 0; i < forms.Count; ++i)
            {
                // The last name, when it is among the first four, gets no trailing comma.
                if (i == forms.Count - 1 && i < 4)
                {
                    printLabel = printLabel + " " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(forms[i].FormNo));
                }
                else if (i < 4)
                {
                    printLabel = printLabel + " " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(forms[i].FormNo)) + ",";
                }

                if (i > 3)
                {
                    // The first flag makes the comma removal and the "...." suffix happen once, no
                    // matter how many forms come after the fourth.
                    if (first)
                    {
                        printLabel = printLabel.Remove(printLabel.Length - 1);
                        printLabel += "....";
                        first = false;
                    }
                }
            }
            Window mainWindow = this.MainWindow;
            StackPanel spUpper = mainWindow.FindName("rspContextPanel") as StackPanel;
            // Walks the ribbon stack panel, then each WrapPanel, each PopupButton whose popup
            // content is a Menu, and each Button in that menu. The exact type comparisons skip
            // subclasses of these types.
            for (int j = 0; j < spUpper.Children.Count; ++j)
            {
                WrapPanel wpUpper = spUpper.Children[j] as WrapPanel;
                for (int k = 0; k < wpUpper.Children.Count; ++k)
                {
                    object o = wpUpper.Children[k];
                    if (o.GetType() == typeof(PopupButton))
                    {
                        if ((o as PopupButton).PopupContent != null && (o as PopupButton).PopupContent.GetType() == typeof(Menu))
                        {
                            Menu m = (o as PopupButton).PopupContent as Menu;
                            for (int l = 0; l < m.Items.Count; ++l)
                            {
                                if (m.Items[l].GetType() == typeof(Button))
                                {
                                    Button b = m.Items[l] as Button;
                                    if (b.Name == "rbFormManager_Print_Selected")
                                    {
                                        b.Label = printLabel;
                                    }
                                    else if (b.Name == "rbFormManager_Print_Selected_PDF")
                                    {
                                        // The PDF variant uses the same label with a fixed suffix.
                                        b.Label = printLabel + " till PDF"; 
                                    }
                                    else
                                    {
                                        // Scanning of the current menu stops at the first button
                                        // with an empty name, so any buttons after it are not
                                        // examined.
                                        if (b.Name.Length == 0)
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shortcut that prints to paper with the print dialog shown, using the live forms rather
        /// than temporary ones.
        /// </summary>
        public void PrintCurrentForm(bool printMults, long currentPage)
        {
            PrintCurrentForm(printMults, true, true, false, currentPage);
        }

        /// <summary>
        /// Sends the current form to the Print class
        /// </summary>
        public void PrintCurrentForm(bool printMults, bool printToPaper, bool showDialog, bool useTemporaryForms = false, long currentPage = 0)
        {
            // The page list keeps the active form's original pages so they can be put back after a
            // single-page print has replaced them.
            List<Form> formArray = new List<Form>();
            List<Page> page = new List<Page>();
            bool printForm = true;

            // The mult choice dialog appears only when the active form has more than one instance,
            // that is when the first and last mult numbers differ.
            if (printMults)
            {
                long multFirst = this.FormModel.GetFirstMultNo(WinSkattMain.Instance.ActiveForm.FormNo);
                long multLast = this.FormModel.GetLastMultNo(WinSkattMain.Instance.ActiveForm.FormNo);

                if (multFirst != multLast)
                {
                    CoreSharedResources.Dialogs.PrintMultDlg printDlg = new CoreSharedResources.Dialogs.PrintMultDlg();
                    printDlg.SetNames(ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(WinSkattMain.Instance.ActiveForm.FormNo)));
                    // The dialog is owned by the most recently opened owned window, if there is
                    // one, so it stacks above any open child window.
                    if (ApplicationRoot.MainWindow.OwnedWindows.Count == 0)
                        printDlg.Owner = ApplicationRoot.MainWindow;
                    else
                        printDlg.Owner = ApplicationRoot.MainWindow.OwnedWindows[ApplicationRoot.MainWindow.OwnedWindows.Count - 1];
                    printDlg.ShowDialog();
                    // The user's choice is read from a static field on the dialog after ShowDialog
                    // returns; PrintNone aborts printing entirely.
                    if (CoreSharedResources.Dialogs.PrintMultDlg.printChoice == (int)CoreSharedResources.Dialogs.PrintMultDlg.PrintChoice.PrintNone)
                    {
                        return;
                    }

                    // PrintAll collects every instance and turns off the single-form path. Any
                    // other choice falls through and prints only the active instance.
                    if (CoreSharedResources.Dialogs.PrintMultDlg.printChoice == (int)CoreSharedResources.Dialogs.PrintMultDlg.PrintChoice.PrintAll)
                    {
                        for (long mult = WinSkattMain.Instance.ActiveForm.GetFirstMultNoInForm(ActiveForm.FormNo); mult != 0; mult = ActiveForm.GetNextMultNoInForm(ActiveForm.FormNo, mult))
                        {
                            formArray.Add(WinSkattMain.Instance.FormModel.GetForm(ActiveForm.FormNo, mult));
                        }
                        printForm = false;
                    }
                }
            }

            Form f = null;
            if (printForm)
            {
                // The active form is preprocessed before its model form is fetched, so the printed
                // form reflects that processing.
                this.ActiveForm.PreProcessForm();
                f = WinSkattMain.Instance.FormModel.GetForm(ActiveForm.FormNo, ActiveForm.MultNo);

                for (int i = 0; i < f.PageList.Count; i++)
                {
                    page.Add((Page)f.PageList[i]);
                }

                // For a single-page print, the form's pages are temporarily replaced by the
                // requested page alone, and NoOfPages is increased by one as that page is added.
                // The original pages are restored after printing.
                if (currentPage != 0)
                {
                    Page p = f.GetPage(currentPage);
                    f.DeletePages();
                    f.PageList.Add(p);
                    f.NoOfPages = f.NoOfPages + 1;
                }
                formArray.Add(f);
            }

            long serie = ApplicationInfo.FormInfo.GetSerie(ActiveForm.FormNo);
            // When temporary forms are requested, the first form in the list whose number matches
            // one of the two checked values is replaced in place by a newly created form. A
            // matching worksheet is set up for it, processed and cleaned. The break ends the scan
            // after the first replacement.
            if (useTemporaryForms)
            {
                for (int i = 0; i < formArray.Count; i++)
                {
                    if (formArray[i].FormNo == 102)
                    {

                        Form tmpForm = WinSkattMain.Instance.CreateForm(103, 1);
                        WinSkattFormWorksheet tmpFormWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(103000, 1));
                        tmpFormWorksheet.PreProcessForm();
                        tmpFormWorksheet.PostProcessForm();
                        WinSkattFormWorksheet.CleanTemporary(tmpFormWorksheet);
                        formArray.RemoveAt(i);

                        // Inserting at the same index keeps the print order of the remaining forms
                        // unchanged.
                        formArray.Insert(i, tmpForm);
                        break;
                    }

                    if (formArray[i].FormNo == 205)
                    {
                        Form tmpForm = WinSkattMain.Instance.CreateForm(211, formArray[i].MultNo);
                        // This worksheet is built from the new form's first page number and mult.
                        // It is preprocessed only, unlike the branch above, which also
                        // postprocesses.
                        WinSkattFormWorksheet tmpFormWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(tmpForm.GetFirstPageNo(), tmpForm.MultNo));
                        tmpFormWorksheet.PreProcessForm();
                        WinSkattFormWorksheet.CleanTemporary(tmpFormWorksheet);
                        formArray.RemoveAt(i);

                        formArray.Insert(i, tmpForm);
                        break;
                    }
                }
            }

            PrintForms(formArray, printToPaper, showDialog, CoreMain.MainCore.showDebugInfo);
            formArray.Clear();

            // Puts back the pages that were saved before printing, raising NoOfPages once for each
            // page added.
            if (printForm)
            {
                f.DeletePages();
                for (int i = 0; i < page.Count; ++i)
                {
                    f.PageList.Add(page[i]);
                    f.NoOfPages = f.NoOfPages + 1;
                }
                page.Clear();
            }
        }

        /// <summary>
        /// Sets the static printChoice on XpsPrintHelper to a fixed value before each print, then
        /// hands the forms to the instance's Print method.
        /// </summary>
        public void PrintForms(List<Form> forms, bool printToPaper = true, bool showDialog = true, bool isDebugInfoRequired = false)
        {
            XpsPrintHelper.printChoice = 3;
            Instance.Print(forms, printToPaper, showDialog, isDebugInfoRequired);
        }

        /// <summary>
        /// Restores saved values to the active form. Only works if active form is of same type as tmpForm.
        /// </summary>
        /// <param name="tmpForm">The form with the old values</param>
        public void Restore(Form tmpForm)
        {
            // The template resource key is the worksheet name followed by "_1". Control names
            // inside the template are built from that key plus "_" and a control number.
            string canvasName = (ApplicationInfo.FormInfo.GetWorksheetName(tmpForm.FormNo) + "_1");
            ControlTemplate worksheet = (ControlTemplate)this.MainWindow.FindResource(canvasName);
            Canvas viewContent = worksheet.LoadContent() as Canvas;

            List<int> ctrlNo = new List<int>();

            QuickMessage.ReturnValue result = QuickMessage.Show("", "", QuickMessage.Type.YesNo, QuickMessage.Image.QUESTION, false);
            if (result == QuickMessage.ReturnValue.No)
            {
                ctrlNo.Clear();
                return;
            }

            // For each collected control number, the value is read from the matching control in a
            // fresh copy of the template. It is then written to the active form under a control
            // number made from the saved form's first page number.
            for (Int32 i = 0; i < ctrlNo.Count; i++)
            {
                object realCntrl = viewContent.FindName(canvasName + "_" + ctrlNo[i].ToString());
                Object value = Page.GetValue(realCntrl);

                ActiveForm.SetField(MainForm.MakeControlNo((tmpForm.PageList[0] as Page).PageNo, ctrlNo[i]), value);
            }
            ctrlNo.Clear();
            // Controls are refreshed once, after all fields have been set.
            ActiveForm.UpdateCtrls();
        }

        /// <summary>
        /// Returns false and warns the user when the internal backup folder setting is missing,
        /// empty or not reachable on disk.
        /// </summary>
        private bool HasInternBackupPath()
        {
            bool suc = true;
            ModifyRegistry reg = new ModifyRegistry();
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            string bakInternKey = "backupintern";
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupintern";
            if (reg.Read(bakInternKey) == null || reg.Read(bakInternKey).Length == 0)
            {
                // The warning is marshalled to the main window's dispatcher so it can be shown
                // even when this check runs off the UI thread.
                this.MainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
                {
                    QuickMessage.Show("Det finns ingen sökväg till mappen för Intern Säkerhetskopiering. \nGå till Verktyg / Mappinställningar och registrera en sökväg.", "Säkerhetskopiering", QuickMessage.Type.OK, QuickMessage.Image.WARNING, false);
                });
                suc = false;
            }
            else if (!Directory.Exists(reg.Read(bakInternKey)))
            {
                this.MainWindow.Dispatcher.Invoke((System.Windows.Forms.MethodInvoker)delegate()
                {
                    QuickMessage.Show("Mappen som är angiven för Intern Säkerhetskopiering går ej att nå. Kontrollera dina inställningar genom att \ngå till Verktyg / Mappinställningar och registrera/kontrollera sökvägen.", "Säkerhetskopiering", QuickMessage.Type.OK, QuickMessage.Image.WARNING, false);
                });
                suc = false;
            }
            return suc;
        }

        /// <summary>
        /// Replaces the internal backup timer with a new one using the interval from the registry
        /// setting. If the setting is "Ingen kopiering", nothing happens and any existing timer is
        /// left as it is.
        /// </summary>
        public void NewInternTimer()
        {
            ModifyRegistry reg = GetRegistry();
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";
            if (reg.Read("timeIntervalIntern") == "Ingen kopiering")
            {
                return;
            }
            double interval = Constants.GetInternInterval(reg.Read("timeIntervalIntern"));
            // The old timer's handler is detached and the timer is stopped before the field is
            // reassigned, so the abandoned timer cannot set the flag again.
            if (timerIntern != null)
            {
                timerIntern.Elapsed -= new System.Timers.ElapsedEventHandler(InternTimer);
                timerIntern.Enabled = false;
                timerIntern.Stop();
            }
            timerIntern = new System.Timers.Timer(interval);
            timerIntern.Elapsed += new System.Timers.ElapsedEventHandler(InternTimer);
            timerIntern.Enabled = true;
        }

        /// <summary>
        /// Ribbon handler that pauses both backup timers while the scheduled-backup dialog is open
        /// and passes it the file extension and registry locations it works with.
        /// </summary>
        public void SchemalagdBackup(object sender, System.Windows.RoutedEventArgs e)
        {
            PauseTimer();
            PauseTimerExtern();
            ScheduledBackupDlg schemaDialog = new ScheduledBackupDlg();
            schemaDialog.ProgramExtension = ".dek3";
            schemaDialog.RegDataPath = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
            schemaDialog.SavePath = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
            schemaDialog.ShowDialog();
            ModifyRegistry reg = GetRegistry();
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";

            // Timers restart only if one of the two backup-on-close settings is "1". Otherwise
            // they stay paused after the dialog closes.
            if (reg.Read("backupFileOnClose") == "1" || reg.Read("backupAllFilesOnClose") == "1")
            StartTimer();
        }

        /// <summary>
        /// Same replacement steps as NewInternTimer, for the external timer. In addition, it stores
        /// the time of the next external backup in the registry.
        /// </summary>
        public void NewExternTimer()
        {
            ModifyRegistry reg = GetRegistry();
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";
            if (reg.Read("timeIntervalExtern") == "Ingen kopiering")
            {
                return;
            }

            double interval = Constants.GetExternInterval(reg.Read("timeIntervalExtern"));

            if (timerExtern != null)
            {
                timerExtern.Elapsed -= new System.Timers.ElapsedEventHandler(ExternTimer);
                timerExtern.Enabled = false;
                timerExtern.Stop();
            }
            timerExtern = new System.Timers.Timer(interval);
            timerExtern.Elapsed += new System.Timers.ElapsedEventHandler(ExternTimer);
            timerExtern.Enabled = true;
            SetNewExternalTime();
        }

        /// <summary>
        /// Resumes both timers from the current registry intervals, creating a timer when its field
        /// is null. An existing timer whose setting is "Ingen kopiering" is left in whatever state
        /// it was in.
        /// </summary>
        public void StartTimer()
        {
            ModifyRegistry reg = GetRegistry();
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";

            if (timerIntern != null)
            {
                if (reg.Read("timeIntervalIntern") != "Ingen kopiering")
                {
                    double interval = Constants.GetInternInterval(reg.Read("timeIntervalIntern"));
                    timerIntern.Enabled = true;
                    // Setting Interval on an enabled System.Timers.Timer restarts its countdown,
                    // so a resumed timer waits a full interval before it fires.
                    timerIntern.Interval = interval;
                }
            }
            else
            {
                NewInternTimer();
            }

            if (timerExtern != null)
            {
                if (reg.Read("timeIntervalExtern") != "Ingen kopiering")
                {
                    double interval = Constants.GetExternInterval(reg.Read("timeIntervalExtern"));
                    timerExtern.Enabled = true;
                    timerExtern.Interval = interval;
                }
            }
            else
            {
                NewExternTimer();
            }
        }

        /// <summary>
        /// Disposes and clears the timer or timers named by val: "intern", "extern", or an empty
        /// string for both. After this, StartTimer builds new timers.
        /// </summary>
        public void KillTimer(string val)
            {
                if (val == "intern" || val.Length == 0)
                {
                    if (timerIntern != null)
                    {
                        timerIntern.Close();
                        timerIntern.Dispose();
                        timerIntern = null;
                    }
                }
                if (val == "extern" || val.Length == 0)
                {
                    if (timerExtern != null)
                    {
                        timerExtern.Close();
                        timerExtern.Dispose();
                        timerExtern = null;
                    }
                }
            }

        /// <summary>
        /// Stops the internal timer without disposing it, so StartTimer can enable it again.
        /// </summary>
        public void PauseTimer()
        {
            if (timerIntern != null)
            {
                timerIntern.Stop();
            }
        }

        public void PauseTimerExtern()
        {
            if (timerExtern != null)
            {
                timerExtern.Stop();
            }
        }
        
        /// <summary>
        /// Runs on a thread-pool thread; it only raises the flag and does no UI work.
        /// </summary>
        private void InternTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            saveInternBackup = true;
        }

        private void ExternTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            saveExternBackup = true;
        }

        /// <summary>
        /// Writes the next external backup time to the registry: 8 hours ahead for Fem, 1 day for
        /// Tva and 2 days for En. Any other interval value leaves the default DateTime, and that is
        /// what gets written.
        /// </summary>
        public void SetNewExternalTime()
        {
            ModifyRegistry reg = new ModifyRegistry();
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\externinterval";
            DateTime nextExtBackup = new DateTime();
            if (BasInfo.ScheduledBackupIntervalExtern == (int)ScheduledBackupDlg.Intervall.Fem)
            {
                nextExtBackup = DateTime.Now.AddHours(8);
            }
            if (BasInfo.ScheduledBackupIntervalExtern == (int)ScheduledBackupDlg.Intervall.Tva)
            {
                nextExtBackup = DateTime.Now.AddDays(1);
            }
            if (BasInfo.ScheduledBackupIntervalExtern == (int)ScheduledBackupDlg.Intervall.En)
            {
                nextExtBackup = DateTime.Now.AddDays(2);
            }
            // The time is stored as text in the current culture's default DateTime format.
            reg.Write("externinterval", nextExtBackup.ToString());
        }

        /// <summary>
        /// Serializes the current save list to a .dek3 file in the temporary directory and returns
        /// its path. A document named ...\abc.dek3 becomes &lt;temp&gt;\abc.dek3. An unnamed
        /// document uses the name GetFileName builds from the registry file-name type, or "Företag"
        /// if that name is empty.
        /// </summary>
        public string SaveTempFile(bool showLoadingDialog)
        {
            List<Object> save = GetSaveList(showLoadingDialog);

            ModifyRegistry reg = new ModifyRegistry();
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
            string tempFilePath = this.GetTemporaryFileDirectory();
            string fName = "";

            if (this.FileName.Length == 0)
            {
                reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\filNamn\filNamnTyp";
                fName = WinSkattMain.Instance.GetFileName(reg.Read("filNamnTyp"));

                if (fName.Length == 0)
                    tempFilePath = tempFilePath + "\\Företag";
                else
                {
                    // Characters that are not allowed in file names are removed before the
                    // generated name is used as a path segment.
                    fName = ReplaceInvalidCharsFilename(fName);
                    tempFilePath = tempFilePath + "\\" + fName;
                }
            }
            else
            {
                string[] values = this.FileName.Split(new Char[] {'\\'});
                // Only the last path segment is kept, and its .dek3 extension is removed before
                // being added back below, so the extension is never doubled.
                tempFilePath = tempFilePath + "\\" + values[values.Length - 1].Replace(".dek3", "");
            }

            tempFilePath += ".dek3";

            FileSerializer.Serialize(tempFilePath, save);

            return tempFilePath;
        }

        /// <summary>
        /// Removes every character that Path.GetInvalidFileNameChars reports, using a regex
        /// character class built from those characters in escaped form. For example, on Windows
        /// "a:b?c" becomes "abc". The regex is built again on each call.
        /// </summary>
        public static string ReplaceInvalidCharsFilename(string fileName)
        {
            string invalidChars =
                 string.Format("[{0}]",
                 Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars())));

            Regex reg = new Regex(invalidChars,
                RegexOptions.Compiled 
                | RegexOptions.CultureInvariant
                | RegexOptions.Singleline);

            return reg.Replace(fileName, "");
        }

        /// <summary>
        /// Ribbon handler for USB backup. If the document is unsaved or dirty and contains forms,
        /// the user must agree to save first, and declining cancels the backup.
        /// </summary>
        public void BackupToUSB(object sender, System.Windows.RoutedEventArgs e)
        {
            bool containForms = this.FormModel.Formlist.Count > 0;

            if (this.FileName.Length == 0 || IsDirty)
            {
                if (containForms)
                {
                    QuickMessage.ReturnValue result = QuickMessage.Show("Aktuell fil måste sparas innan den kan säkerhetskopieras. Vill du göra det nu?", "Säkerhetskopiering",
                        QuickMessage.Type.YesNo, QuickMessage.Image.QUESTION, false);
                    if (result == QuickMessage.ReturnValue.Yes)
                    {
                        this.Save(result, null, false);
                    }
                    if (result == QuickMessage.ReturnValue.No)
                    {
                        return;
                    }
                }
            }

            BackupToCDandUSBDlg bDlg = new BackupToCDandUSBDlg(false);

            // With no forms loaded, the save question is skipped and the dialog opens with the
            // new-copy button disabled.
            if (!containForms)
            {
                bDlg.btnNewCopy.IsEnabled = false;
            }
            else
            {
                bDlg.btnNewCopy.IsEnabled = true;
            }

            bDlg.ShowDialog();
        }

        /// <summary>
        /// Kopiera alla filer i textrutan 'Mapp för automatisk säkerhetskopiering'  
        /// till en ny mapp som anges under 'Backup av alla filer till ny Mapp'.
        /// </summary>
        public static void BackupAllFiles()
        {
            // Copies each .dek3 file from the data folder into the external backup-all folder,
            // overwriting files already there.
            ModifyRegistry reg = new ModifyRegistry();
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
            string dataDir = reg.Read("data");

            reg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\backupextern";
            string backupExtDir = reg.Read("backupexternall");
            try
            {
                // Both paths must be non-empty and different. If a registry value is null, the
                // Length check throws inside the try and the user sees the error message.
                if (dataDir.Length > 0 && backupExtDir.Length > 0 && dataDir != backupExtDir)
                {
                    if (!Directory.Exists(backupExtDir))
                    {
                        Directory.CreateDirectory(backupExtDir);
                    }

                    DirectoryInfo source = new DirectoryInfo(dataDir);

                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

                    foreach (string filePath in Directory.GetFiles(dataDir))
                    {
                        if (filePath.EndsWith(".dek3"))
                        {
                            FileInfo fileInfoSource = new FileInfo(filePath);
                            // The destination is the source path with the data folder prefix
                            // replaced: D:\Data\a.dek3 with backup folder E:\Bak becomes
                            // E:\Bak\a.dek3.
                            FileInfo fileInfoDest = new FileInfo(filePath.Replace(dataDir, backupExtDir));
                            File.Copy(fileInfoSource.FullName, fileInfoDest.FullName, true);
                        }
                    }

                    System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);

                    QuickMessage.Show("Alla deklarationsfiler i mappen:\n" + dataDir + "\nHar kopierats till:\n" + backupExtDir + ".", "Säkerhetskopiering",
                      QuickMessage.Type.OK, QuickMessage.Image.CHECK, false);
                }
                else
                {
                    QuickMessage.Show("Kontrollera att både mapp som ska sparas samt den mapp som säkerhetskopiorna ska sparas till är angivna!", "Säkerhetskopiering",
                        QuickMessage.Type.OK, QuickMessage.Image.INFO, false);
                }
            }
            catch (Exception)
            {
                QuickMessage.Show("Ett fel inträffade. Var god kontrollera att både mapp som ska sparas samt den mapp som säkerhetskopiorna ska sparas till är angivna!", "Säkerhetskopiering",
                    QuickMessage.Type.OK, QuickMessage.Image.ERROR, false);
            }
        }

        /// <summary>
        /// Returns the active form's canvas and its control, hyperlink and button control lists, in
        /// that order.
        /// </summary>
        public override System.Collections.Generic.List<object> GetDebugInfoVariables()
        {
            List<object> list = new List<object>();
            list.Add(ActiveForm.Canvas);
            list.Add(ActiveForm.CtrlList);
            list.Add(ActiveForm.HyperlinkCtrlList);
            list.Add(ActiveForm.ButtonCtrlList);
            return list;
        }

        public void UpdateTabItemToWorksheetStatus(Form aForm)
        {
            UpdateTabItemToWorksheetStatus(aForm.FormNo, aForm.MultNo);
        }
        /// <summary>
        /// Only FORMS-series forms update their tab, using the "form_tab" type; tabs of other
        /// series are left unchanged.
        /// </summary>
        public override void UpdateTabItemToWorksheetStatus(long formNo, long multNo)
        {
            string typString = "";

            FormInfo.Serie formSerie = (FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(formNo);

            if (formSerie == FormInfo.Serie.FORMS)
                typString = "form_tab";
            else
                return;

            base.UpdateTabItemToWorksheetStatus(formNo, multNo, typString);
        }

        public override Canvas GetCurrentCanvas()
        {
            // Returns null when no form is active.
            if (ActiveForm != null)
                return ((CoreMainForm.MainForm)ActiveForm).Canvas;
         
            return null;
        }

        /// <summary>
        /// True only for FORMS-series forms; every other series returns false.
        /// </summary>
        public override bool CanvasContainPathParam(long formNo)
        {
            FormInfo.Serie formSerie = (FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(formNo);
            
            switch (formSerie)
            {
                case FormInfo.Serie.FORMS:
                    return true;
                default:
                    return false;
            }
        }
            
        /// <summary>
        /// Builds a file name from the basic info according to fileType "0" to "5". Any other type
        /// returns an empty string. Person number "123456-7890" gives "12345678" for type "0", the
        /// first eight digits without the dash, and "1234567890" for type "1". Type "3" gives the
        /// custom number with a leading space, or "Kundnummer" when there is none.
        /// </summary>
        public override string GetFileName(string fileType)
        {
            string custNo = "";
            string name = "";
            string personNo = "";
            string personNoShort = "";

            string fileName = "";

            if (BasInfo.CustomNo.Length != 0)
            {
                custNo = " " + BasInfo.CustomNo;
            }
            else 
            {
                // Without a custom number, the customer part becomes a single space if a name or
                // person number exists, and an empty string otherwise.
                if (fileType != "3")
                {
                    if (BasInfo.Name.Length == 0 && BasInfo.PersonNo.Length == 0)
                    {
                        custNo = "";
                    }
                    else 
                    {
                        custNo = " ";
                    }
                }
                else
                {
                    custNo = "Kundnummer";
                }
            }
            

            if (BasInfo.Name.Length != 0)
            {                
                name = " " + BasInfo.Name;
            }

            if (BasInfo.PersonNo.Length != 0)
            {
                personNo = BasInfo.PersonNo.Replace("-", "");
                // Shorter person numbers are used whole, so Substring never goes past the end.
                if (personNo.Length > 7)
                {
                    personNoShort = personNo.Substring(0, 8);
                }
                else
                {
                    personNoShort = personNo;
                }
                // From here on, personNo keeps its dash and gets a leading space, so the types
                // that use it strip or trim it as they need.
                personNo = " " + BasInfo.PersonNo;
            }
      
            switch (fileType)
            {
                case "0":
                    fileName = personNoShort;
                    break;
                case "1":
                    fileName = personNo.Trim().Replace("-", "");
                    break;
                case "2":
                    // Type "2" puts a fixed prefix before the digits of the person number, with
                    // the dash removed.
                    fileName = "2013" + personNo.Replace("-", "");
                    break;
                case "3":
                    fileName = custNo;
                    break;
                case "4":
                    fileName = personNo.Trim() + name + custNo + " tax 2013";
                    break;
                case "5":
                    fileName = name.Trim() + personNo + custNo + " tax 2013";
                    break;
                default:
                    break;
            }

            return fileName;
        }

        public override void SetupWebBrowserBackgroundBrush(TabControl tabControl)
        {
            // A fixed opaque grey that does not follow theme changes.
            tabControl.Background = new SolidColorBrush(Color.FromArgb(255, 126, 126, 126));
        }

        public override void SetupWorksheetBackgroundBrush(ScrollViewer scrollViewer)
        {
            // A resource reference follows the ribbon theme's window background and updates when
            // the theme changes.
            scrollViewer.SetResourceReference(Control.BackgroundProperty, RibbonCommonDictionary.WindowBackgroundBrushKey);
        }

        public override void SetupWorksheetBorderBrush(TabControl tabControl)
        {
            tabControl.SetResourceReference(Control.BackgroundProperty, RibbonCommonDictionary.WindowBackgroundBrushKey);
        }

        public override void SetupMainTabCtrlBrush(TabControl tabControl)
        {
            tabControl.Background = new SolidColorBrush(Color.FromArgb(255, 126, 126, 126));
            // Tag keeps the assigned brush so it can be found again later.
            tabControl.Tag = tabControl.Background;
        }

        /// <summary>
        /// Expands one step size into an array with one entry per control number, then calls the
        /// array overload.
        /// </summary>
        public void InitializePopupMenu(int stepsize, long controlNoEnd, string[] items, params long[] controlNoList)
        {
            long[] stepSizeArray = new long[controlNoList.Length];

            for (int i = 0; i < stepSizeArray.Length; ++i)
            {
                stepSizeArray[i] = stepsize;
            }

            InitializePopupMenu(stepSizeArray, controlNoEnd, items, controlNoList);
        }

        /// <summary>
        /// For FORMS-series worksheets, stores the menu settings in the first of three free
        /// popup-menu slots. If all three are already in use, nothing is stored, but the menu is
        /// still set up on the active form.
        /// </summary>
        public void InitializePopupMenu(long[] stepSizeArray, long controlNoEnd, string[] items, params long[] controlNoList)
        {
            Form tmpForm = this.FormModel.GetForm(this.ActiveForm.FormNo, this.ActiveForm.MultNo);
            if (tmpForm.SerieNo == (long)FormInfo.Serie.FORMS)
            {
                WinSkattFormWorksheet formWorksheet = ActiveForm as WinSkattFormWorksheet;
                if (!formWorksheet.PopupMenu1Used)
                {
                    formWorksheet.PopupMenu1Elements = controlNoList;
                    formWorksheet.PopupMenu1StepSize = stepSizeArray;
                    formWorksheet.PopupMenu1EndElement = controlNoEnd;
                    formWorksheet.PopupMenu1Used = true;
                }
                else if (!formWorksheet.PopupMenu2Used)
                {
                    formWorksheet.PopupMenu2Elements = controlNoList;
                    formWorksheet.PopupMenu2StepSize = stepSizeArray;
                    formWorksheet.PopupMenu2EndElement = controlNoEnd;
                    formWorksheet.PopupMenu2Used = true;
                }
                else if (!formWorksheet.PopupMenu3Used)
                {
                    formWorksheet.PopupMenu3Elements = controlNoList;
                    formWorksheet.PopupMenu3StepSize = stepSizeArray;
                    formWorksheet.PopupMenu3EndElement = controlNoEnd;
                    formWorksheet.PopupMenu3Used = true;
                }
            }

            ActiveForm.InitializePopupMenu(stepSizeArray, controlNoEnd, items, controlNoList);
        }

        /// <summary>
        /// Stores the appearance first, because UpdateZoom and the window refresh that follow both
        /// depend on the current status.
        /// </summary>
        public override void SetWorksheetAppearanceStatus(WorksheetAppearanceEnum appearance)
        {
            WorksheetAppearance = appearance;
            UpdateZoom();
            WinSkatt.WinSkattMainWindow.WorksheetAppearance_UpdateFromCurrentStatus();
        }

        /// <summary>
        /// Breaks text into lines of at most maxCountLine characters by inserting newlines;
        /// existing newlines reset the count. With "abcdef" and maxCountLine 3 the result is
        /// "abc\ndef". Because text.Length is read on every pass, characters moved by an insert are
        /// still checked.
        /// </summary>
        public string GetFormattedComment(string text, int maxCountLine)
        {
            int count = -1;
            for (int i = 0; i < text.Length; ++i)
            {
                count++;
                if (text[i] == '\n')
                {
                    count = -1;
                }
                else if (count == maxCountLine)
                {
                    // After the insert, position i holds the new newline, so the next character
                    // counts as position 0 of the new line.
                    text = text.Insert(i, "\n");
                    count = -1;
                }
            }
            return text;
        }

        /// <summary>
        /// GetFirstMultNo returns 0 when the form has no instances, so any other value means the
        /// form exists.
        /// </summary>
        public bool HasForm(long formNo)
        {
            long mult = FormModel.GetFirstMultNo(formNo);
            return !(mult == 0);
        }

        public override void OpenBerakningshjalp(TextBox target)
        {
            WinSkattDialogs.Berakningshjalp.Open(target);
        }

        /// <summary>
        /// Registers the ribbon window as the main window for the bot manager, the application root
        /// and this instance, before the application tables are built and the content folder is
        /// resolved.
        /// </summary>
        public void SetRibbonWindow(RibbonWindow aMainWindow)
        {
            CoreBotManager.CoreBotManager.MainWindow = aMainWindow;
            ApplicationRoot.MainWindow = aMainWindow;
            this.SetMainWindow(aMainWindow);
            InitApplicationTables();
            _contentDir = GetContentFolder;
        }
    }
}
