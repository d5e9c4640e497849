using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;

namespace Forms
{
    public class P_UTD2005_1 : WinSkattFormWorksheet
    {
        private System.Windows.Controls.DataGrid dataGrid1;
        private System.Data.DataTable dataTable1;
        private System.Data.DataRowView dataGrid1_SavedCurrentItem;

        public bool DataGridTextBoxCallbackEnabled = true;

        /// <summary>
        /// PreProcessForm sets this to false and PostProcessForm sets it to true, so it shows
        /// whether the post step has run since the last pre step.
        /// </summary>
        public bool postProcessStarted;
        public bool preProcessDone = false;

        public P_UTD2005_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Recalculates the data and, on the normal path, fills the grid. The wait cursor set here
        /// is put back to the arrow at the end.
        /// </summary>
        public override int PreProcessForm()
        {
            // PreProcessForm
            base.PreProcessForm();

            // preProcessDone is false for the whole rebuild and becomes true only after the grid
            // is bound.
            preProcessDone = false;

            // Mouse Wait
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

            // Recalculate all sheets
            WinSkattSelvato.WinSkattSelvato.Sum();

            postProcessStarted = false;

            // When IsFarProcess is true, only the recalculation, the cursor changes and the flag
            // updates run. The title and grid are left as they are.
            if (this.IsFarProcess == false)
            {

                // Update title content
                TextBlock txtTitelSELVATO = (this.GetControlObject(785000001) as TextBlock);
                // The title changes only when an active company exists and its MultNo matches this
                // form's. Otherwise it keeps its earlier text.
                if (WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO != null)
                    if (this.MultNo == WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.MultNo)
                        txtTitelSELVATO.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.Namn;

                InitializeDataGrid();

                // Update this form
                this.Canvas.UpdateLayout();

                // Update context panels
                UpdateContextPanels();
                DataGrid1.UpdateLayout();
            }

            // Mouse Arrow
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
            
            // Set flags
            preProcessDone = true;

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            postProcessStarted = true;

            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // ProcessControl
            // Perform NA updates
            base.ProcessControl(controlNo);

            return 0;
        }

        public override int ProcessButtonClicked(long controlNo)
        {
            //:M The following is an automatically generated M section
            base.ProcessButtonClicked(controlNo);

            //:S:END
            return 0;
        }

        public void UpdateContextPanels()
        {
        }

        public void ChangedRow()
        {
        }

        /// <summary>
        /// Builds the grid's rows. It finds a starting year from the change table, copies the
        /// dividend rows from that year up to 2005 into a separate table, adjusts columns 4 and 23
        /// of that copy, and binds the copy to the grid.
        /// </summary>
        public void InitializeDataGrid()
        {
            DataGrid1 = this.Canvas.FindName("DataGrid1") as System.Windows.Controls.DataGrid;
            DataGrid1.UpdateLayout();

            System.Data.DataTable selvatoTable = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
            System.Data.DataView view = selvatoTable.DefaultView;

            // Sorting by Datum and copying with ToTable makes the loop below find the earliest
            // qualifying date.
            view.Sort = "Datum ASC";
            selvatoTable = view.ToTable();
            string ingangInkomstAr = "";

            for (int i = 0; i < selvatoTable.Rows.Count; i++)
            {
                System.Data.DataRow rowX = selvatoTable.Rows[i];
                // The start is the first row that has a non-empty column 2 and a positive column
                // 3. If there is no such row, the empty string is passed on.
                if ((rowX[2].ToString() != "") && ((double)rowX[3] > 0))
                {
                    ingangInkomstAr = rowX[2].ToString();
                    break;
                }
            }

            // Hyphens are removed before ConvertDateToYear is called.
            ingangInkomstAr = CoreCommonTypes.Date.ConvertDateToYear(ingangInkomstAr.Replace("-",""));

            System.Data.DataTable utdTable = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");
            System.Data.DataTable filtered = utdTable.Copy();
            filtered.Clear();

            int ingAr = 0;

            // A manual start year replaces the one found from the change table.
            if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang == true)
                ingangInkomstAr = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;

            // If the year does not parse, filtered stays empty and the grid shows no rows.
            if (int.TryParse(ingangInkomstAr, out ingAr))
            {
                // The start year is raised to at least 1991. For example, 1988 becomes 1991.
                ingAr = (int)CTMath.MaxValue(ingAr, 1991);

                // Copy followed by Clear keeps the schema but no rows. Rows whose column 1 year
                // lies from ingAr to 2005 inclusive are imported, so utdTable itself is not
                // changed.
                for (int i = 0; i < utdTable.Rows.Count; i++)
                {
                    System.Data.DataRow row = utdTable.Rows[i];
                    int year = 0;
                    if ((row[1] != null) && (int.TryParse(row[1].ToString(), out year)) && (year >= ingAr) && (year <= 2005))
                        filtered.ImportRow(row);
                    filtered.AcceptChanges();
                }

                // Starts at index 1, so the first filtered row is left as it is. Each later row
                // adds its own column 2 to its column 4.
                for (int i = 1; i < filtered.Rows.Count; i++)
                {
                    System.Data.DataRow row = filtered.Rows[i];
                    int year = 0;
                    if ((row[1] != null) && (int.TryParse(row[1].ToString(), out year)))
                    {
                        row[4] = (double)row[2] + (double)row[4];

                        // Column 23 is set to 0 for years before 1994. For 1994–1996 it is set to
                        // 0 when col3 + col23 < col20; for example, 100 + 50 < 200 gives 0. From
                        // 1997 on it is kept.
                        if (year == 1991)
                            row[23] = 0;
                        else if (year < 1994)
                            row[23] = 0;
                        else if ((year < 1997) && ((double)row[3] + (double)row[23] < (double)row[20]))
                            row[23] = 0;
                    }
                    filtered.AcceptChanges();
                }
            }

            // The grid shows the filtered copy, with single selection and nothing selected.
            DataGrid1.DataContext = filtered;
            DataGrid1.SelectionMode = DataGridSelectionMode.Single;
            DataGrid1.SelectedItem = null;
            DataGrid1.UpdateLayout();
            UpdateCtrls();
        }

        /// <summary>
        /// Unbinds the grid's data so it shows no rows until it is bound again.
        /// </summary>
        public void Reinitialize()
        {
            DataGrid1.DataContext = null;
            DataGrid1.UpdateLayout();
            DataGrid1.UpdateLayout();
        }

        public System.Data.DataRowView DataGrid1_SavedCurrentItem { get => dataGrid1_SavedCurrentItem; set => dataGrid1_SavedCurrentItem = value; }
        public DataGrid DataGrid1 { get => dataGrid1; set => dataGrid1 = value; }
        public System.Data.DataTable DataTable1 { get => dataTable1; set => dataTable1 = value; }
    }
}
