/*
 * Shows the "SruKontroll" table as an account grid with an account, a balance and two SRU codes
 * per row, puts a suggested SRU1 and SRU2 next to each row, and can push the rows of one form into
 * that form through a temporary SIE file. PreProcessForm binds the grid and adds and fills the two
 * suggestion columns, and PostProcessForm removes them and writes the table back.
 * InitializeDataGrid sets MyMainDataGrid and MyMainDataTable, and every other method reads them,
 * so it has to run before anything else. The two converters flag cells where a suggestion exists
 * but the row's own code is empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.Generic;
using System.IO;
using CoreCommonTypes;
using CoreConversionManager;
using CoreInfo;
using CoreSharedResources;
using CoreFormModel;
using CoreFormMode;
using CorePrintEngine;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
#region P_SRUKONTROLL_1

    /// <summary>
    /// Worksheet page for the SRU check. Row columns used by index: 0 row number, 1 account, 2
    /// name, 3 balance, 4 and 5 SRU1 and SRU2, 6 and 7 form and multiple number, 8 and 9 the
    /// suggested codes written by CreateNewRow and the copy methods.
    /// </summary>
    public class P_SRUKONTROLL_1 : WinSkattGeneralFormWorksheet
    {

#region Variables
        /// <summary>
        /// Set to true by PostProcessForm. PreProcessForm resets it to false.
        /// </summary>
        public bool postProcessStarted;
        /// <summary>
        /// Is false for the whole of PreProcessForm and becomes true only on its last step, so
        /// other code can tell whether setup has finished.
        /// </summary>
        public bool preProcessDone;

        /// <summary>
        /// Set by InitializeDataGrid from the canvas element named "dataGrid", and null before
        /// that.
        /// </summary>
        private DataGrid myMainDataGrid;
        /// <summary>
        /// The shared "SruKontroll" table. While the page is open it has two extra string columns
        /// at its end, and those columns are removed again in PostProcessForm.
        /// </summary>
        private DataTable myMainDataTable;
        /// <summary>
        /// Holds the first grid row after PreProcessForm selects index 0, and stays null if that
        /// item is not a DataRowView.
        /// </summary>
        private DataRowView myMainDataGrid_SavedCurrentItem;

        /// <summary>
        /// ChangedRow sets this to false while it moves keyboard focus through the grid and sets it
        /// back to true afterwards.
        /// </summary>
        public bool DataGridTextBoxCallbackEnabled = true;
#endregion

#region Construction
        /// <summary>
        /// Passes the page and multiple numbers straight to the base worksheet.
        /// </summary>
        public P_SRUKONTROLL_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }
#endregion


#region PreProcess & PostProcess

        /// <summary>
        /// The order matters: the grid and table are bound first, then selection, sums, a blank row
        /// when the table is empty, the suggestions and the column layout follow.
        /// </summary>
        public override int PreProcessForm() {
            base.PreProcessForm();
            preProcessDone = false;
            postProcessStarted = false;

            // Must come first because every later step reads MyMainDataGrid or MyMainDataTable.
            InitializeDataGrid();

            // The canvas layout is updated before the selection is set, so the grid's items exist
            // when index 0 is selected.
            Canvas.UpdateLayout();
            MyMainDataGrid.SelectedIndex = 0;
            if (MyMainDataGrid.SelectedItem != null && MyMainDataGrid.SelectedItem.GetType() == typeof(DataRowView)) {
                MyMainDataGrid_SavedCurrentItem = (DataRowView)MyMainDataGrid.SelectedItem;
            }

            UpdateContextPanels();

            // Marks the three sum fields that SumRows fills.
            SetShowZero(true, new long[] {800000001, 800000002, 800000003});
            SumRows();

            // An empty table gets one blank row numbered 1, so the grid always has a row to type
            // into.
            if (MyMainDataTable.Rows.Count == 0) {
                CreateNewRow();
            }

            // Passing -1 fills the suggestion columns of every row.
            UpdateSRURapportValues(-1);
            UpdateColumnVisibility();
            MyMainDataGrid.UpdateLayout();
            preProcessDone = true;
            return 0;
        }

        /// <summary>
        /// Undoes the changes PreProcessForm made to the shared table and renumbers its rows before
        /// storing it again.
        /// </summary>
        public override int PostProcessForm() {
            base.PostProcessForm();
            postProcessStarted = true;

            // Column indices handed to TableModel.TrimTable for the "SruKontroll" table. Index 1
            // is not in the list.
            List<int> columnList = new List<int>();
            columnList.Add(0);
            columnList.Add(2);
            columnList.Add(3);
            columnList.Add(4);
            columnList.Add(5);
            columnList.Add(6);
            columnList.Add(7);
            // Removes the two columns at the end of the table, which are SuggestedSRU1 and
            // SuggestedSRU2 when InitializeDataGrid added them last.
            MyMainDataTable.Columns.RemoveAt(MyMainDataTable.Columns.Count - 1);
            MyMainDataTable.Columns.RemoveAt(MyMainDataTable.Columns.Count - 1);

            TableModel.TrimTable(WinSkattMain.Instance.TableModel.GetTable("SruKontroll"), columnList);
            columnList.Clear();

            DataTable srukontroll = WinSkattMain.Instance.TableModel.GetTable("SruKontroll");
            // Rows are renumbered 1..n in their current order. AcceptChanges then leaves each row
            // unchanged in state after the number is written.
            for (int i = 0; i < srukontroll.Rows.Count; i++) {
                srukontroll.Rows[i][0] = i + 1;
                srukontroll.Rows[i].AcceptChanges();
            }
            WinSkattMain.Instance.TableModel.SetTable("SruKontroll", srukontroll);

            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            return 0;
        }

        public override int ProcessButtonClicked(long controlNo) {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
#endregion

#region Code

        /// <summary>
        /// Writes three sums to fields 800000001, 800000002 and 800000003, rounded to two decimals,
        /// and refreshes the controls. Example: accounts 1510 with 100, 3010 with -40 and 9000 with
        /// 5 give a total of 65, 100 for the 1000-299999 range and -40 for the 3000-899999 range.
        /// </summary>
        public void SumRows() {
            double totalSum = 0;
            double balanceSheetSum = 0;
            double incomeStatementSum = 0;
            double rowBalance = 0;

            for (int i = 0, iCount = MyMainDataTable.Rows.Count; i < iCount; i++) {
                DataRow row = MyMainDataTable.Rows[i];
                // Rows without an account number are skipped completely. For a row with an
                // account, an empty balance counts as 0, because rowBalance is reset to 0 after every
                // row.
                if (row[1].ToString() != "") {
                    long account = Int64.Parse(row[1].ToString());
                    if (row[3].ToString() != "") {
                        rowBalance = CTMath.RoundDecimals(2, Double.Parse(row[3].ToString()));
                    }
                    // The total adds up every account row. The balance-sheet total adds only
                    // accounts in 1000-299999, and the income-statement total adds only accounts in
                    // 3000-899999. A row can count toward both the total and one of the
                    // ranges.
                    totalSum += rowBalance;
                    if (WinSkattMain.AccountTester.IsAccountInAccounts(row[1].ToString(), "1000-299999")) {
                        balanceSheetSum += rowBalance;
                    }
                    if (WinSkattMain.AccountTester.IsAccountInAccounts(row[1].ToString(), "3000-899999")) {
                        incomeStatementSum += rowBalance;
                    }
                    rowBalance = 0;
                }
            }
            // Each balance is already rounded when it is read, and the sums are rounded again to
            // two decimals here.
            SetField(800000001, CTMath.RoundDecimals(2, totalSum));
            SetField(800000002, CTMath.RoundDecimals(2, balanceSheetSum));
            SetField(800000003, CTMath.RoundDecimals(2, incomeStatementSum));
            UpdateCtrls();
        }

        /// <summary>
        /// Only refreshes the column layout and the context panel buttons. No values are
        /// recomputed.
        /// </summary>
        public void SRURapport() {
            UpdateColumnVisibility();
            UpdateContextPanels();
        }

        /// <summary>
        /// Fills the last two columns of one row with the codes from GetKontoSru1 and GetKontoSru2
        /// under "SruIndelning". Rows without an account are left untouched.
        /// </summary>
        private void UpdateSRURapportValuesOfRow(int row) {
            if (MyMainDataTable.Rows[row][1].ToString() != "") {
                string accountNr = MyMainDataTable.Rows[row][1].ToString();

                string proposedSRU1 = WinSkattMain.Instance.GetKontoSru1(accountNr, "SruIndelning");
                // A "0" from the lookup is stored as an empty string, so an account with no
                // suggestion shows a blank cell.
                if (proposedSRU1 == "0") { proposedSRU1 = ""; }
                string proposedSRU2 = WinSkattMain.Instance.GetKontoSru2(accountNr, "SruIndelning");
                if (proposedSRU2 == "0") { proposedSRU2 = ""; }

                MyMainDataTable.Rows[row][MyMainDataTable.Columns.Count - 2] = proposedSRU1;
                MyMainDataTable.Rows[row][MyMainDataTable.Columns.Count - 1] = proposedSRU2;
                // AcceptChanges keeps filling in the suggestions from counting as a pending change
                // on the row.
                MyMainDataTable.Rows[row].AcceptChanges();
            }
        }

        /// <summary>
        /// A row index of 0 or more updates that row only. Any negative value updates all rows.
        /// </summary>
        private void UpdateSRURapportValues(int row) {
            if (row > -1) {
                UpdateSRURapportValuesOfRow(row);
            } else {
                for (int i = 0; i < MyMainDataTable.Rows.Count; i++) {
                    UpdateSRURapportValuesOfRow(i);
                }
            }
        }

        /// <summary>
        /// Copies the suggested codes in columns 8 and 9 of the grid's current row into its SRU1
        /// and SRU2 columns. When no row is current, it warns and changes nothing.
        /// </summary>
        public void UseCurrentRowsSRURapport() {
            DataRowView choosenRow = (DataRowView)MyMainDataGrid.CurrentItem;
            if (choosenRow == null) {
                QuickMessage.Show("Ingen rad är vald!", "Välj en rad", QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
                return;
            }
            else {
                DataRow row = choosenRow.Row;
                row[4] = row[8];
                row[5] = row[9];
            }
        }

        /// <summary>
        /// After the user confirms, every row's SRU1 and SRU2 are overwritten with its suggestions,
        /// including blank suggestions. A second question decides whether the form is also updated
        /// at once.
        /// </summary>
        public void UseAllSRURapports() {
            QuickMessage.ReturnValue answer = QuickMessage.Show("Är du säker att du vill ändra SRU1 och SRU2 till föreslagen SRU1 och SRU2 på alla rader?", "", QuickMessage.Type.YesNo, QuickMessage.Image.Info, false, "");
            if (answer == QuickMessage.ReturnValue.Yes) {
                // Rows without an account have empty suggestions, so this copy clears their codes.
                for (int i = 0; i < MyMainDataTable.Rows.Count; i++) {
                    DataRow row = MyMainDataTable.Rows[i];
                    row[4] = row[8];
                    row[5] = row[9];
                }

                answer = QuickMessage.Show("Vill du uppdatera blankett?", "", QuickMessage.Type.YesNo, QuickMessage.Image.Info, false, "");
                if (answer == QuickMessage.ReturnValue.Yes) {
                    SruKontrollUpdateForm();
                }
            }
        }

        /// <summary>
        /// Exports the rows whose form and multiple numbers (columns 6 and 7) match fields
        /// 800000004 and 800000005 as a SIE file, clears the target form, imports the file into it
        /// and then shows the form. Nothing happens unless the user confirms the overwrite.
        /// </summary>
        public void SruKontrollUpdateForm() {

            QuickMessage.ReturnValue answerUpdateForm = QuickMessage.ReturnValue.Yes;
            // When field 800000004 holds 188, the question also names the number from field
            // 800000005. For any other value, only the form name is shown.
            if ((long)GetField(800000004, null) != 188) {
                answerUpdateForm = QuickMessage.Show("Vill du skriva över befintlig " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName((long)GetField(800000004, null))) + "? Annars avbryts uppdateringen.", "", QuickMessage.Type.YesNo, QuickMessage.Image.Info, false, "");
            } else {
                answerUpdateForm = QuickMessage.Show("Vill du skriva över befintlig " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName((long)GetField(800000004, null))) + " nummer " + GetField(800000005, null).ToString() + "? Annars avbryts uppdateringen.", "", QuickMessage.Type.YesNo, QuickMessage.Image.Info, false, "");
            }
            if (answerUpdateForm == QuickMessage.ReturnValue.Yes) {
                ModifyRegistry generalDataReg = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data");
                generalDataReg = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\sie");
                // The folder read from the "sie" value is where the temporary import file is
                // written.
                string sieDir = generalDataReg.Read("sie");
                // Code page 437 is the PC8 character set that the "#FORMAT PC8" header declares.
                // Passing false makes the writer replace any earlier temporary file.
                StreamWriter writer = new StreamWriter(sieDir + @"\tmpFenraRex.pg", false, System.Text.Encoding.GetEncoding(437));
                writer.WriteLine("#FLAGGA 0");
                writer.WriteLine("#PROGRAM \"Programgruppen: Northwind Tax\" \"Northwind Tax 2013.5.107\"");
                writer.WriteLine("#FORMAT PC8");
                // The generation date is today's short date with its dashes removed, so the result
                // depends on the current culture's date format.
                writer.WriteLine("#GEN " + DateTime.Now.ToShortDateString().Replace("-", ""));

                long formno = (long)GetField(800000004, null);
                long multno = (long)GetField(800000005, null);
                DataRow row = null;
                for (int i = 0, iCount = MyMainDataTable.Rows.Count; i < iCount; i++) {
                    row = MyMainDataTable.Rows[i];
                    // Column 6 and 7 values are compared as strings with the two field values, so
                    // only rows created for this form and multiple are written.
                    if (formno.ToString() == row[6].ToString() && multno.ToString() == row[7].ToString()) {
                        // Each matching row becomes one #KONTO line, with the account name in
                        // quotes.
                        writer.WriteLine("#KONTO " + row[1].ToString() + "   \"" + row[2].ToString() + "\"");
                        if (row[4].ToString() != "") {
                            writer.WriteLine("#SRU " + row[1].ToString() + " " + row[4].ToString());
                        }
                        // The SRU2 line is written only when SRU2 is set and column 6 is not "0".
                        if (row[5].ToString() != "" && row[6].ToString() != "0") {
                            writer.WriteLine("#SRU " + row[1].ToString() + " " + row[5].ToString());
                        }
                        // Accounts that IsAccountRR accepts get a #RES line for the current year.
                        // All others get a closing balance (#UB) line. Spaces from the thousand
                        // separators are removed from the balance first.
                        if (WinSkattMain.AccountTester.IsAccountRR(row[1].ToString())) {
                            writer.WriteLine("#RES 0 " + row[1].ToString() + " " + FormatString.ComToDecOrDecToCom(row[3].ToString().Replace(" ", "")));
                        } else {
                            writer.WriteLine("#UB 0 " + row[1].ToString() + " " + FormatString.ComToDecOrDecToCom(row[3].ToString().Replace(" ", "")));
                        }
                    }
                }
                // The writer has to be closed before the parser opens the same file.
                writer.Close();
                writer = null;

                CoreImportExport.SIE.SieImport sieImport = new CoreImportExport.SIE.SieImport();
                CoreImportExport.SIE.SieParser sieParser = new CoreImportExport.SIE.SieParser(sieImport, sieDir + @"\tmpFenraRex.pg", true);
                // Compile parses the file. If it fails, nothing is cleared or imported and the
                // form is not shown.
                if (sieParser.Compile(false)) {
                    if (!sieParser.CancelImport && FormModel.GetForm(formno, multno) != null) {
                        // Clears the target form before the import so that values from earlier
                        // imports do not stay. Forms 141, 136 and 191 have two pages cleared, and
                        // forms 187 and 188 have a fixed set of fields set to 0 for this multiple.
                        switch (formno) {
                            case 141:
                                FormModel.GetForm(formno, multno).GetPage(141000).ClearFields();
                                FormModel.GetForm(formno, multno).GetPage(141005).ClearFields();
                                break;
                            case 136:
                                FormModel.GetForm(formno, multno).GetPage(136000).ClearFields();
                                FormModel.GetForm(formno, multno).GetPage(136005).ClearFields();
                                break;
                            case 191:
                                FormModel.GetForm(formno, multno).GetPage(191000).ClearFields();
                                FormModel.GetForm(formno, multno).GetPage(191005).ClearFields();
                                break;
                            case 187:
                                WinSkattMain.Instance.AnyForm.SetField(187000030, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000031, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000032, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000033, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000034, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000040, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000041, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000042, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000043, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000050, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000051, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000052, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000053, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000060, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000061, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000062, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000063, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000070, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000080, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000090, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000100, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000101, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000102, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000103, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000110, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(187000111, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(187000120, 0d, multno);
                                break;
                            case 188:
                                WinSkattMain.Instance.AnyForm.SetField(188000030, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000031, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000032, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000033, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000034, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000040, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000041, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000042, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000043, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000050, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000051, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000052, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000053, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000060, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000061, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000062, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000063, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000070, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000080, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000090, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000100, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000101, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000102, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000103, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000110, 0d, multno);
                                WinSkattMain.Instance.AnyForm.SetField(188000111, 0d, multno);

                                WinSkattMain.Instance.AnyForm.SetField(188000120, 0d, multno);
                                break;
                        }
                        string formName = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formno));
                        // The import goes ahead only when both the import array for the form's
                        // visual name and the data list are built. If either fails, the form has
                        // already been cleared but gets no values.
                        if (WinSkattMain.Instance.CreateImportArray(sieImport, formName, ApplicationRoot.ApplicationPath)) {
                            if (sieImport.CreateDataList()) {
                                sieImport.multNo = multno;
                                WinSkattMain.Instance.ImportValues(sieImport, formno, multno);
                                // After an import into form 141, a negative value in field
                                // 141000052 is raised to 0.
                                switch (formno) {
                                    case 141:
                                        if (WinSkattMain.Instance.AnyForm.GetField(141000052, multno, null) < 0) {
                                            WinSkattMain.Instance.AnyForm.SetField(141000052, 0, multno);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // This runs whenever Compile succeeded, even if the import was cancelled or
                    // the form was not found.
                    WinSkattMain.Instance.ShowForm(formno, multno);
                }
            }
        }

        public void PrintSRURapport() {
            QuickMessage.Show("This is not yet implemented.", "", QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
        }

        /// <summary>
        /// Appends a blank row numbered one higher than the last row's column 0, or numbered 1 in
        /// an empty table. Its form and multiple columns come from fields 800000004 and 800000005,
        /// so SruKontrollUpdateForm exports it with this form. Example: when the last row holds 7,
        /// the new row gets 8.
        /// </summary>
        public void CreateNewRow() {
            if (MyMainDataTable.Rows.Count > 0) {
                DataRow newRow = MyMainDataTable.NewRow();
                newRow[0] = long.Parse(MyMainDataTable.Rows[MyMainDataTable.Rows.Count - 1][0].ToString()) + 1;
                newRow[1] = "";
                newRow[2] = "";
                // The balance uses a comma as its decimal separator, in the same text form as the
                // other balances in column 3.
                newRow[3] = "0,00";
                newRow[4] = "";
                newRow[5] = "";
                newRow[6] = GetField(800000004, null).ToString();
                newRow[7] = GetField(800000005, null).ToString();
                newRow[8] = "";
                newRow[9] = "";
                MyMainDataTable.Rows.Add(newRow);
            } else {
                DataRow newRow = MyMainDataTable.NewRow();
                newRow[0] = 1;
                newRow[1] = "";
                newRow[2] = "";
                newRow[3] = "0,00";
                newRow[4] = "";
                newRow[5] = "";
                newRow[6] = GetField(800000004, null).ToString();
                newRow[7] = GetField(800000005, null).ToString();
                newRow[8] = "";
                newRow[9] = "";
                MyMainDataTable.Rows.Add(newRow);
            }

            // The new row is marked unchanged so that adding it does not show up as an edit.
            MyMainDataTable.Rows[MyMainDataTable.Rows.Count - 1].AcceptChanges();
        }

        /// <summary>
        /// Sorts the rows with an account by the account's text, keeps rows without an account at
        /// their old positions, renumbers all rows 1..n, restores the selected index and moves
        /// keyboard focus back into the selected row. Example: rows 2000, empty, 1000 become 1000,
        /// empty, 2000 and are numbered 1, 2, 3.
        /// </summary>
        public void ChangedRow() {
            if (MyMainDataTable == null || MyMainDataTable.Rows.Count == 0) { return; }
            // The copy keeps all row values while the grid's table is cleared and filled again, so
            // the grid stays bound to the same DataTable object.
            DataTable temporaryTable = MyMainDataTable.Copy();
            int selectedRowIndex = MyMainDataGrid.SelectedIndex;
            MyMainDataTable.Rows.Clear();

            List<DataRow> emptyRows = new List<DataRow>();
            List<int> emptyRowsInserTo = new List<int>();
            // Each row without an account is copied together with its original index so it can be
            // put back at the same position later.
            for (int i = 0; i < temporaryTable.Rows.Count; i++) {
                DataRow row = temporaryTable.Rows[i];
                if (row[1].ToString() == "") {
                    DataRow newRow = MyMainDataTable.NewRow();
                    for (int j = 0; j < row.ItemArray.Length; j++) {
                        newRow[j] = row[j];
                    }
                    emptyRows.Add(newRow);
                    emptyRowsInserTo.Add(i);
                }
            }

            for (int i = 0; i < temporaryTable.Rows.Count; i++) {
                DataRow row = temporaryTable.Rows[i];
                if (row[1].ToString() == "") {
                    // i is decremented after each removal so the row that moves into the freed
                    // index is also checked.
                    temporaryTable.Rows.RemoveAt(i);
                    i--;
                }
            }

            List<DataRow> list = new List<DataRow>();
            for (int i = 0; i < temporaryTable.Rows.Count; i++) {
                DataRow row = temporaryTable.Rows[i];
                list.Add(row);
            }
            // The sort compares the account numbers as strings and not as numbers, so "999" comes
            // after "1000".
            list.Sort((obj0, obj1) => {
                string compare0 = obj0[1].ToString();
                string compare1 = obj1[1].ToString();
                return compare0.CompareTo(compare1);
            });

            for (int i = 0; i < list.Count; i++) {
                DataRow newRow = MyMainDataTable.NewRow();
                for (int j = 0; j < list[i].ItemArray.Length; j++) {
                    newRow[j] = list[i][j];
                }
                MyMainDataTable.Rows.Add(newRow);
            }

            list.Clear();

            // Inserts the saved empty rows at their recorded indices. After each insert i restarts
            // at 0, so the lowest remaining index is always reached first. The bound i <= Count
            // lets a row go after the last one, and every saved row finds its place.
            for (int i = 0; i <= MyMainDataTable.Rows.Count; i++) {
                for (int j = 0; j < emptyRows.Count; j++) {
                    if (emptyRowsInserTo[j] == i) {
                        DataRow newRow = MyMainDataTable.NewRow();
                        for (int k = 0; k < emptyRows[j].ItemArray.Length; k++) {
                            newRow[k] = emptyRows[j][k];
                        }
                        MyMainDataTable.Rows.InsertAt(newRow, i);
                        emptyRows.RemoveAt(j);
                        emptyRowsInserTo.RemoveAt(j);
                        i = -1;
                        break;
                    }
                }
            }
            emptyRows.Clear();
            emptyRowsInserTo.Clear();

            // After renumbering, each row's column 0 minus 1 equals its index. The focus loop
            // below depends on this.
            for (int i = 0; i < MyMainDataTable.Rows.Count; i++) {
                MyMainDataTable.Rows[i][0] = i + 1;
                MyMainDataTable.Rows[i].AcceptChanges();
            }

            MyMainDataGrid.SelectedIndex = selectedRowIndex;
            MyMainDataGrid.UpdateLayout();

            // Focus is moved only when a row is selected and some element already has keyboard
            // focus.
            if (MyMainDataGrid.SelectedIndex == -1) {return;}
            if (System.Windows.Input.Keyboard.FocusedElement == null) { return; }

            // Turns the text-box callbacks off while focus passes through the grid cells, and
            // turns them back on at the end.
            DataGridTextBoxCallbackEnabled = false;
            System.Windows.Input.Keyboard.Focus(MyMainDataGrid);
            var TraverseDirection = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);

            // Focus is moved forward until a TextBox bound to the selected row is reached. Text
            // boxes passed on the way have their text selected. The loop also stops when focus
            // cannot move or returns to an element it has already visited.
            var visitedElements = new HashSet<System.Windows.IInputElement>();
            while (true) {
                if (!((System.Windows.UIElement)System.Windows.Input.Keyboard.FocusedElement).MoveFocus(TraverseDirection)
                    || !visitedElements.Add(System.Windows.Input.Keyboard.FocusedElement)) {
                    break;
                }

                if (System.Windows.Input.Keyboard.FocusedElement.GetType() == typeof(TextBox)) {
                    TextBox tb = (TextBox)(System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement);
                    // A text box belongs to the selected row when its parent Grid is bound to a
                    // row whose number minus 1 equals the selected index.
                    if (int.Parse(((tb.Parent as Grid).DataContext as DataRowView).Row[0].ToString()) - 1 == MyMainDataGrid.SelectedIndex) {
                        break;
                    }
                    tb.SelectAll();
                }
            }
            DataGridTextBoxCallbackEnabled = true;
        }

        /// <summary>
        /// Makes the two suggestion columns at the end of the grid visible and gives the first
        /// eight columns fixed pixel widths.
        /// </summary>
        public void UpdateColumnVisibility() {
            MyMainDataGrid.Columns[MyMainDataGrid.Columns.Count - 2].Visibility = System.Windows.Visibility.Visible;
            MyMainDataGrid.Columns[MyMainDataGrid.Columns.Count - 1].Visibility = System.Windows.Visibility.Visible;

            MyMainDataGrid.Columns[0].Width = 38;
            MyMainDataGrid.Columns[1].Width = 48;
            MyMainDataGrid.Columns[2].Width = 271;
            MyMainDataGrid.Columns[3].Width = 140;
            MyMainDataGrid.Columns[4].Width = 50;
            MyMainDataGrid.Columns[5].Width = 50;
            MyMainDataGrid.Columns[6].Width = 87;
            MyMainDataGrid.Columns[7].Width = 87;

            Canvas.UpdateLayout();
        }

        /// <summary>
        /// The "update row" button is shown only while the grid has a current item. The update-all
        /// and update-form buttons are always shown, and the print button is always hidden.
        /// </summary>
        public void UpdateContextPanels() {
            string[] button = new string[] { "rbSruKontrollUpdateAll", "rbSruKontrollUpdateRow", "rbSruKontrollUpdateForm", "rpbSruKontrollSkrivUt" };
            bool[] visible = new bool[] { true, false, true, false };
            WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(button, visible);
            if (MyMainDataGrid.CurrentItem != null) {
                button = new string[] { "rbSruKontrollUpdateAll", "rbSruKontrollUpdateRow", "rbSruKontrollUpdateForm", "rpbSruKontrollSkrivUt" };
                visible = new bool[] { true, true, true, false };
                WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(button, visible);
            }
        }

        /// <summary>
        /// Looks up the grid by name, takes the shared "SruKontroll" table, adds the two suggestion
        /// columns if they are missing, formats every balance with thousand separators and binds
        /// the table to the grid. The column checks stop the columns from being added twice if this
        /// runs again.
        /// </summary>
        public void InitializeDataGrid() {
            MyMainDataGrid = Canvas.FindName("dataGrid") as DataGrid;
            MyMainDataGrid.UpdateLayout();
            MyMainDataTable = WinSkattMain.Instance.TableModel.GetTable("SruKontroll");
            if (MyMainDataTable.Columns.IndexOf("SuggestedSRU1") == -1) {
                MyMainDataTable.Columns.Add("SuggestedSRU1", typeof(string));
            }
            if (MyMainDataTable.Columns.IndexOf("SuggestedSRU2") == -1) {
                MyMainDataTable.Columns.Add("SuggestedSRU2", typeof(string));
            }

            for (int i = 0; i < MyMainDataTable.Rows.Count; i++) {
                // Existing spaces are removed first so that a balance that is already formatted is
                // not separated again.
                MyMainDataTable.Rows[i][3] = CoreCommonTypes.FormatString.ThousandSeparator(MyMainDataTable.Rows[i][3].ToString().Replace(" ", ""));
            }

            MyMainDataGrid.DataContext = MyMainDataTable;
            // Single selection means the grid has at most one selected row, which is the one
            // UseCurrentRowsSRURapport works on.
            MyMainDataGrid.SelectionMode = DataGridSelectionMode.Single;
            MyMainDataGrid.UpdateLayout();
        }

        /// <summary>
        /// Finds the given row by reference and refreshes its suggested codes. A row that is not in
        /// the table changes nothing.
        /// </summary>
        public void UpdateRow(DataRow row) {
            for (int i = 0; i < MyMainDataTable.Rows.Count; i++) {
                if (Object.ReferenceEquals(MyMainDataTable.Rows[i], row)) {
                    UpdateSRURapportValuesOfRow(i);
                    MyMainDataTable.Rows[i].AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Setting the DataContext to null and back forces the grid to rebind to the same table and
        /// redraw every row.
        /// </summary>
        public void Reinitialize() {
            MyMainDataGrid.DataContext = null;
            MyMainDataGrid.UpdateLayout();
            MyMainDataGrid.DataContext = MyMainDataTable;
            MyMainDataGrid.UpdateLayout();
        }
        #endregion



#region Properties
        /// <summary>
        /// The grid item saved by PreProcessForm.
        /// </summary>
        public DataRowView MyMainDataGrid_SavedCurrentItem
        {
            get { return myMainDataGrid_SavedCurrentItem; }
            set { myMainDataGrid_SavedCurrentItem = value; }
        }

        /// <summary>
        /// Shared by every method of this page. It is null until InitializeDataGrid runs.
        /// </summary>
        public DataTable MyMainDataTable
        {
            get { return myMainDataTable; }
            set { myMainDataTable = value; }
        }

        public DataGrid MyMainDataGrid 
        {
            get { return myMainDataGrid; }
            set { myMainDataGrid = value; }
        }
#endregion
    }

#endregion

    #region Converters

    [ValueConversion(typeof(string), typeof(string))]
    public class IsSRUCodeMissingConverter1 : IMultiValueConverter {
        /// <summary>
        /// values[0] is the account and values[1] the current SRU1 code. The result is true only
        /// when GetKontoSru1 gives a non-empty suggestion and the current code is empty. Example: a
        /// suggestion of "7201" with an empty cell gives true.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string accountNr = (string)System.Convert.ChangeType(values[0], typeof(string));
            string currentSRU = (string)System.Convert.ChangeType(values[1], typeof(string));

            string proposedSRU = WinSkattMain.Instance.GetKontoSru1(accountNr, "SruIndelning");
            if (proposedSRU.Length != 0 && currentSRU.Length == 0) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// The binding works in one direction only, so converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }

    [ValueConversion(typeof(string), typeof(string))]
    public class IsSRUCodeMissingConverter2 : IMultiValueConverter {
        /// <summary>
        /// Same test as the first converter, but against SRU2 and the suggestion from GetKontoSru2.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            string accountNr = (string)System.Convert.ChangeType(values[0], typeof(string));
            string currentSRU = (string)System.Convert.ChangeType(values[1], typeof(string));

            string proposedSRU = WinSkattMain.Instance.GetKontoSru2(accountNr, "SruIndelning");
            if (proposedSRU.Length != 0 && currentSRU.Length == 0) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// One-way only, like the first converter.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotSupportedException();
        }
    }

    #endregion
}
