/*
 * Imports SIE accounting files into the tax forms and builds the SRU control list that goes with
 * them. The two guide entry points, SIE_FileImport and OnGuideSIEClick, parse the file with
 * SieParser, choose a form number and hand the parsed SieImport to DoImport. After a successful
 * import they reload the SRU layout and then either open form 800 or show and recalculate the
 * chosen form. Which of these happens depends on showCHKSRU, shared state that ImportKontoValue
 * sets whenever an account's SRU code maps to no control point. ImportValues writes parsed values
 * into a template form, CreateArray loads a decrypted SRU mapping file into sieImport.sruArray,
 * and GetKontoSru2 and GetAccountInList look up single rows in the lookup tables.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using WinSkatt.Guides;
using WinSkatt.Guides.Ny;
using WinSkatt.Guides.SIE;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreCommonTypes;
using CoreEventManager;
using CoreMain;
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreFormModel;
using CorePrintEngine;
using WinSkattInfo;
using CoreInfo;
using CoreBotManager;
using CoreConversionManager;
using CoreImportExport.SIE;
using CoreWarningManager;
using CoreUtilities;
using System.IO;


namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        #region GetKontoSru
        /// <summary>
        /// Scans the SruIndelning rows in order and returns column 3, the SRU code, of the first
        /// row whose column 1 covers the account. Any other tableName, or no match, gives an empty
        /// string.
        /// </summary>
        public string GetKontoSru2(string konto, string tableName)
        {
            string returnSRU = "";
            // An empty account returns the empty string before any table is read.
            if (konto == "")
                return returnSRU;
            DataTable table;
            int i;
            DataRow row;


            switch (tableName)
            {
                case "SruIndelning":

                    table = TableModel.GetTable("SruIndelning");
                    for (i = 0; i < table.Rows.Count; i++)
                    {
                        row = table.Rows[i];
                        string[] sruRange;
                        string accountOrRange;
                        accountOrRange = row[1].ToString(); //konto/kontointervall

                        // A "from-to" interval is tested by AccountTester against the whole column
                        // text, while a single account needs exact string equality, so "01930"
                        // does not match "1930".
                        if (accountOrRange.Contains("-"))
                        {
                            sruRange = accountOrRange.Split('-');
                            int tempFrom = int.Parse(sruRange[0]);
                            int tempTo = int.Parse(sruRange[1]);


                            if (WinSkattMain.AccountTester.IsAccountInAccounts(konto, row[1].ToString()))
                            {
                                returnSRU = row[3].ToString();
                                return returnSRU;
                            }
                        }
                        else
                        {
                            if (accountOrRange == konto)
                            {
                                returnSRU = row[3].ToString();
                                return returnSRU;
                            }
                        }
                    }
                    break;
            }
            return returnSRU; //t ex "2.1.2"
        }
        #endregion GetKontoSru

        #region GetAccountInList
        /// <summary>
        /// Linear search that returns the first row whose key column text equals the account, or
        /// null when none does. In SruKontroll, column 0 holds the row id written by
        /// ImportKontoValue, so the account number is read from column 1; every other list is keyed
        /// on column 0.
        /// </summary>
        public DataRow GetAccountInList(string account, string list)
        {
            int nkindex = 0;

            if (list == "SruKontroll")
                nkindex = 1;

            DataTable accountList = TableModel.GetTable(list);

            int listrow = accountList.Rows.Count;

            for (int i = 0; i < accountList.Rows.Count; i++)
            {
                DataRow checkRow = accountList.Rows[i];
                // A DBNull cell turns into "" through ToString, so it can only match an empty
                // account string.
                if (checkRow[nkindex] != null && checkRow[nkindex].ToString() == account)
                    return checkRow;
            }

            return null;
        }
        #endregion

        #region Import_of_SIE_&_SIG
        /// <summary>
        /// Writes every data entry that has a nonzero control number into one worksheet created on
        /// demand. The new form temporarily becomes ActiveForm so that SetField and
        /// FarProcessControl act on it. If no entry has a control number, no form is created and
        /// nothing is written. Always returns 1.
        /// </summary>
        public int ImportValues(CoreImportExport.SIE.SieImport sieImport, long FormNo, long MultNo)
        {
            CommonWinSkattFunctions.WinSkattForm tempForm = null;
            CommonWinSkattFunctions.WinSkattFormWorksheet newForm = null;
            // Keeps the caller's active form so it can be restored once the import is done.
            tempForm = ActiveForm;
            for (int item = 0; item < sieImport.dataList.Count; item++)
            {
                CoreImportExport.SIE.Data sieData = sieImport.dataList[item] as CoreImportExport.SIE.Data;

                if (sieData.controlNo != 0) //sieImport sparas med endast relevanta Kontrollpunkter
                {
                    // Only the first relevant entry decides which page the template form is built
                    // from; all later entries are written into that same form.
                    if (newForm == null)
                    {
                        newForm = Instance.CreateTemplateForm(CoreMainForm.MainForm.ControlNoToPageNo(sieData.controlNo), MultNo) as CommonWinSkattFunctions.WinSkattFormWorksheet;

                        ActiveForm = newForm;
                    }

                    ActiveForm.SetField(sieData.controlNo, sieData.value, MultNo);

                    // Each field is processed right after it is set, so its dependent controls
                    // update in the order the entries arrive.
                    ActiveForm.FarProcessControl(sieData.controlNo);
                }
            }
            // The controls are refreshed once, after all fields have been written.
            if (newForm != null)
                newForm.UpdateCtrls();
            ActiveForm = tempForm;
            return 1; //true
        }

        /// <summary>
        /// importerar SIE-konton till konto och allmäntabellen
        /// </summary>
        public int ImportKontoValue(CoreImportExport.SIE.SieKontoImport sieKontoImport, CoreImportExport.SIE.SieImport sieImport)
        {
            // The check list and its flag are reset on every call, so afterwards they describe
            // only this import.
            _checkSRU.Clear();
            showCHKSRU = false;

            string checkText = "";

            DataTable table = TableModel.GetTable("SruKontroll");
            DataRow row;
            int i;

            //radera aktuell SRU-kontrollist
            for (i = 0; i < table.Rows.Count; i++)
            {
                row = table.Rows[i];

                // Only rows with the same form number and mult number are removed. The i-- makes
                // up for the shift after RemoveAt: if rows 2 and 3 both match, removing row 2
                // moves row 3 down to index 2, and the loop then visits index 2 again.
                if (row[6].ToString() == sieImport.formNo)
                {
                    if (row[7].ToString() == sieImport.multNo.ToString())
                    {
                        table.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
            for (i = 0; i < sieKontoImport.kontoList.Count; i++)
            {
                CoreImportExport.SIE.Konto sieKonto = sieKontoImport.kontoList[i] as CoreImportExport.SIE.Konto;
                // Accounts with a closing balance of zero get no control row.
                if (sieKonto.UB != 0)
                {
                    row = table.NewRow();

                    // Id ska ligga först för att kunna markera via radnr.
                    row[0] = table.Rows.Count + 1;
                    row[1] = sieKonto.kontoNo.ToString();
                    row[2] = sieKonto.kontoName;
                    // The format always gives at least one integer digit and exactly two decimals,
                    // e.g. 1234.5 becomes "1234.50" and -0.5 becomes "-0.50". The decimal
                    // separator follows the current culture.
                    row[3] = String.Format("{0:##########0.00}", sieKonto.UB);
                    row[4] = sieKonto.sruNo1.ToString();
                    row[5] = sieKonto.sruNo2.ToString();

                    //börja med att sätta sruKod till blankt
                    if (row[4].ToString() == "0") row[4] = "";
                    if (row[5].ToString() == "0") row[5] = "";
                    row[6] = sieImport.formNo;
                    row[7] = sieImport.multNo.ToString();

                    table.Rows.Add(row); //lagt till 9/2 2012
                    // Each row is committed as soon as it is added, so Rows.Count, which the next
                    // row's id is based on, already includes it.
                    table.AcceptChanges();


                    // Only sruNo1 is checked. An account whose code has no control number sets the
                    // flag that makes the entry points open the check form.
                    if (sieImport.SruNoToConrolNo(sieKonto.sruNo1) == 0)
                    {
                        showCHKSRU = true;

                        // The entry is built from the import name, account number, account name
                        // and balance, joined with "¤".
                        checkText = (sieKontoImport as CoreImportExport.SIE.SieImport).name + "¤" + sieKonto.kontoNo + "¤" + sieKonto.kontoName + "¤" + sieKonto.UB;
                        _checkSRU.Add(checkText);
                    }


                }
            }
            return 1; //true;
        }
        /// <summary>
        /// Creates the SRU array from file
        /// </summary>
        public static bool CreateArray(CoreImportExport.SIE.SieImport sieImport, string name, string applicationPath, string extension)
        {
            // The path is applicationPath + "\Resources\SRU\_" + name + extension; for name "X"
            // and ".pg1" that gives "...\Resources\SRU\_X.pg1". If the file is missing, the method
            // returns false and sruArray is left as it was.
            string importPath;
            bool createArray = false;

            importPath = applicationPath + @"\Resources\SRU\_" + name + extension;

            if (File.Exists(importPath))
            {
                if (sieImport.sruArray != null)
                    sieImport.sruArray = null;

                // Any earlier array is replaced, so the result holds only the lines of this file.
                sieImport.sruArray = new ArrayList();
                if (sieImport.sruArray != null)
                {
                    // The file is decrypted by FileUtilities and then read line by line.
                    StreamReader tr = new StreamReader(FileUtilities.DecryptFile(importPath));

                    String line = tr.ReadLine();
                    String controlText = line;
                    long controlNo = 0;
                    String[] controlLink = null;

                    while (line != null)
                    {
                        // Only non-empty lines that contain "=" are kept; every other line is
                        // dropped.
                        if (line.Length != 0 && line.Contains("="))
                        {
                            controlNo = 0;
                            controlText = line.Replace(";", "");
                            // The control name is the text after the first "="; semicolons are
                            // removed before this, and the text is then cut at ":", stripped of
                            // hyphens and trimmed. Example: "A=B_C:D;" gives "B_C".
                            controlText = controlText.Substring(controlText.IndexOf("=") + 1);

                            if (controlText.Contains(":"))
                                controlText = controlText.Substring(0, controlText.IndexOf(":"));

                            if (controlText.Contains("-"))
                                controlText = controlText.Replace("-", "");

                            controlText = controlText.Trim();
                            // The name is split at "_" into the parts GetControlNo resolves, e.g.
                            // "B_C" becomes ["B","C"].
                            controlLink = controlText.Split('_');

                            if (controlLink != null)
                                controlNo = Instance.AnyForm.GetControlNo(controlLink);

                            // Every occurrence of the extracted name in the original line is
                            // replaced with the control number, so with number 42, "A=B_C:D;" is
                            // stored as "A=42:D;".
                            line = line.Replace(controlText, controlNo.ToString());
                            sieImport.sruArray.Add(line);
                        }
                        line = tr.ReadLine();
                    }
                    tr.Close();
                    createArray = true;
                }
            }
            return createArray;
        }
        /// <summary>
        /// Creates the importarray
        /// </summary>
        public bool CreateImportArray(CoreImportExport.SIE.SieImport sieImport, string name, string applicationPath)
        {
            // Import arrays always use the ".pg1" extension.
            return CreateArray(sieImport, name, applicationPath, ".pg1");
        }
        #endregion Import_of_SIE_&_SIG

        #region SIE & Guide New
        /// <summary>
        /// Runs the SIE import chosen in the new-declaration guide and returns whether DoImport
        /// succeeded.
        /// </summary>
        public bool SIE_FileImport(WinSkatt.Guides.Ny.GuideNy guide)
        {
            WinSkatt.Guides.Ny.GuideSieImport guideSieImportSelectedRow = guide.GuideSieImportSelectedRow as WinSkatt.Guides.Ny.GuideSieImport;

            string filename = guideSieImportSelectedRow.FilePath;
            SieImport sieImport = new SieImport();
            SieParser sieParser = new SieParser(sieImport, filename, true);

            // The form is chosen in a fixed order: P3 on either org number gives 191, then P4
            // gives 141, then the guide's flag or P1 on the selected row takes the guide's own
            // form number, and anything else keeps 136.
            long selectedFormNo = 136;
            if (GetTypeOfDeclaration(guide.tBoxOrgnr.Text) == DeclarationType.P3 || GetTypeOfDeclaration(guideSieImportSelectedRow.Orgnr) == DeclarationType.P3)
            {
                selectedFormNo = 191;
            }
            else if (GetTypeOfDeclaration(guide.tBoxOrgnr.Text) == DeclarationType.P4 || GetTypeOfDeclaration(guideSieImportSelectedRow.Orgnr) == DeclarationType.P4)
            {
                selectedFormNo = 141;
            }
            else if (guide.isFysiker || GetTypeOfDeclaration(guideSieImportSelectedRow.Orgnr) == DeclarationType.P1)
            {
                selectedFormNo = guide.GetFormNo;
            }

            // GetValueOrDefault already yields false for an unset box, so a box counts only when
            // it is explicitly checked.
            bool choiceFullYearBalanceSheet = guide.cB_Arsbokslut.IsChecked.GetValueOrDefault() && guide.cB_Arsbokslut.IsChecked.HasValue; ;
            bool choiceBas96 = guide.cB_Bas96.IsChecked.GetValueOrDefault() && guide.cB_Bas96.IsChecked.HasValue; ;
            bool choiceBalansNingsrakning6 = guide.cB_BN6.IsChecked.GetValueOrDefault() && guide.cB_BN6.IsChecked.HasValue; ;
            bool choiceBalansNingsrakningGT6 = guide.cB_BNE.IsChecked.GetValueOrDefault() && guide.cB_BNE.IsChecked.HasValue; ;

            bool importSieWasExecuted = false;

            // If parsing fails or the user cancels, nothing is imported and the method returns
            // false.
            if (sieParser.Compile(false) && !sieParser.CancelImport)
            {
                if (guideSieImportSelectedRow.KontoplanTyp == "BAS96")
                {
                    QuickMessage.Show("Den fil du importerar verkar avse bas 96.\nDet kan också vara så att gamla konton som inte används längre ligger kvar i kontoplanen. Om så är fallet kan du bortse från denna varning.\nDe SRU-förslag som finns i SRU-kontrollen avser bas 2012", "BL Skatt 2013.5.107");
                }

                // The BAS96 argument comes from the selected row's chart-of-accounts type, not
                // from the checkbox.
                importSieWasExecuted = Instance.DoImport(sieImport, filename, selectedFormNo, choiceFullYearBalanceSheet, guideSieImportSelectedRow.KontoplanTyp == "BAS96", choiceBalansNingsrakning6, choiceBalansNingsrakningGT6);

                if (importSieWasExecuted)
                {
                    // Form 141 also gets form 145 created together with its GUI form.
                    if (selectedFormNo == 141)
                    {
                        CreateForm(145, 1);
                        CreateGUIForm(145, 0, 0, 1);

                    }
                    // The SRU layout is reloaded before the flag decides which form to show.
                    LoadSruIndelning("");

                    if (showCHKSRU)
                    {
                        // When some account lacks a usable SRU code, form 800 is created and given
                        // the selected form number and mult number in fields 800000004 and
                        // 800000005, instead of showing the imported form.
                        CreateForm(800, 1);

                        Instance.AnyForm.SetField(800000004, selectedFormNo, 1);
                        Instance.AnyForm.SetField(800000005, sieImport.multNo, 1);



                    }
                    else if (selectedFormNo != 0)
                    {
                        ShowForm(selectedFormNo, sieImport.multNo);
                        UpdateGUI(selectedFormNo, sieImport.multNo);

                        // Totals and controls are recalculated only if showing the form actually
                        // made it the active form.
                        if (Instance.ActiveForm != null && Instance.ActiveForm.FormNo == selectedFormNo)
                        {
                            (Instance.ActiveForm as WinSkattFormWorksheet).SumAll();
                            (Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
                        }
                    }
                }
            }

            return importSieWasExecuted;
        }

        #endregion


        /// <summary>
        /// Execute import of Import Guide
        /// </summary>
        public bool OnGuideSIEClick(object sender, RoutedEventArgs e)
        {
            wgSIE = new GuideSIE(Instance.MainWindow);
            Instance.ThemeManager.SetTheme(wgSIE);
            wgSIE.initGuide("ImportSIE");

            // The standard import setup runs with the click's own sender and arguments before the
            // dialog opens.
            wgSIE.SieImportStandard(sender, e);
            wgSIE.ShowDialog();

            if (wgSIE.finished && wgSIE.filNamn.Length != 0)
            {
                // The wait cursor stays until the timers and file state have been set below.
                Mouse.SetCursor(Cursors.Wait);
                string filename = wgSIE.filNamn;
                long selectedFormNo = wgSIE.GetFormNo;

                bool choiceFullYearBalanceSheet = wgSIE.cB_Arsbokslut.IsChecked.GetValueOrDefault() && wgSIE.cB_Arsbokslut.IsChecked.HasValue; ;
                bool choiceBas96 = wgSIE.cB_Bas96.IsChecked.GetValueOrDefault() && wgSIE.cB_Bas96.IsChecked.HasValue; ;
                bool choiceBalansNingsrakning6 = wgSIE.cB_BN6.IsChecked.GetValueOrDefault() && wgSIE.cB_BN6.IsChecked.HasValue; ;
                bool choiceBalansNingsrakningGT6 = wgSIE.cB_BNE.IsChecked.GetValueOrDefault() && wgSIE.cB_BNE.IsChecked.HasValue; ;

                SieImport sieImport = new SieImport();
                SieParser sieParser = new SieParser(sieImport, filename, true);

                bool importSieWasExecuted = false;

                if (sieParser.Compile(false) && !sieParser.CancelImport)
                {
                    if (wgSIE.selectedFileIsBas96)
                    {
                        QuickMessage.Show("Den fil du importerar verkar avse bas 96.\nDet kan också vara så att gamla konton som inte används längre ligger kvar i kontoplanen. Om så är fallet kan du bortse från denna varning.\nDe SRU-förslag som finns i SRU-kontrollen avser bas 2012", "BL Skatt 2013.5.107");
                    }




                    importSieWasExecuted = Instance.DoImport(sieImport, filename, selectedFormNo, choiceFullYearBalanceSheet, choiceBas96, choiceBalansNingsrakning6, choiceBalansNingsrakningGT6);

                    if (importSieWasExecuted)
                    {

                        // The simplified annual accounts flag is set only after a successful
                        // import, as the opposite of the full-year checkbox.
                        AppData.IsForenklatArsbokslut = !choiceFullYearBalanceSheet;

                        LoadSruIndelning("");

                        if (showCHKSRU)
                        {
                            // Unlike SIE_FileImport, the check form is shown with ShowForm rather
                            // than created with CreateForm.
                            ShowForm(800, 1);
                            Instance.AnyForm.SetField(800000004, selectedFormNo, 1);
                            Instance.AnyForm.SetField(800000005, sieImport.multNo, 1);


                        }
                        else if (selectedFormNo != 0)
                        {
                            ShowForm(selectedFormNo, sieImport.multNo);
                            UpdateGUI(selectedFormNo, sieImport.multNo);

                            if (Instance.ActiveForm != null && Instance.ActiveForm.FormNo == selectedFormNo)
                            {
                                (Instance.ActiveForm as WinSkattFormWorksheet).SumAll();
                                (Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
                            }

                        }
                    }
                }

                // The timers are restarted and IsInFile is set whether or not the import
                // succeeded.
                NewInternTimer();
                NewExternTimer();

                IsInFile = true;
                Mouse.SetCursor(Cursors.Arrow);
                return true;
            }
            else
            {
                // The arguments can be null when the method is called directly rather than from an
                // event, so the event is marked handled only when it exists.
                if (e != null)
                    e.Handled = true;
            }


            return false;
        }

    }
}
