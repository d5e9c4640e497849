/*
 * Fills a worksheet page for the active SELVATO company with the SelvatoUtdelningsBerakning rows
 * that run from an entry year up to 2012. PreProcessForm calls WinSkattSelvato.Sum, may put the
 * company name into control 772000001 and then calls InitializeDataGrid. That method takes the
 * entry year from the first qualifying row of the date-sorted SelvatoForandring table, or from the
 * manual entry setting, and filters a copy of the table by year. It also fills fields 772000002
 * and 772000003 from the 2012 row. A change on control 772000004 reruns the whole pre-process
 * pass, and two public flags record how far form processing has got.
 */
namespace Forms
{
    using System;
    using System.Data;
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using CoreConversionManager;
    using CoreFileSerializer;
    using CoreFormModel;
    using CoreInfo;
    using CoreMain;
    using CoreTableModel;
    using System.Windows;
    using WinSkattMainClass;
    using System.Windows.Controls;
    using System.Windows.Input;
    using WinSkattSelvato;

    /// <summary>
    /// Worksheet page listing the active company's dividend-calculation rows by year. Both grids
    /// show the same filtered copy of the SelvatoUtdelningsBerakning table.
    /// </summary>
    public class P_UTD_1 : WinSkattFormWorksheet
    {
        #region Variables and Properties

        private DataGrid dataGrid1;
        private DataGrid dataGrid2;
        private DataTable dataTable1;
        private DataTable dataTable2;
        private DataRowView dataGrid1_SavedCurrentItem;
        private DataRowView dataGrid2_SavedCurrentItem;

        // ControlPanel postProcessStarted
        public bool postProcessStarted = false;
        /// <summary>
        /// Stays false from the start of PreProcessForm until the end of it, so code outside this
        /// class can tell whether a full pre-process pass has finished.
        /// </summary>
        public bool preProcessDone = false;

        public DataRowView DataGrid1_SavedCurrentItem
        {
            get { return this.dataGrid1_SavedCurrentItem; }
            set { this.dataGrid1_SavedCurrentItem = value; }
        }

        public DataRowView DataGrid2_SavedCurrentItem
        {
            get { return this.dataGrid2_SavedCurrentItem; }
            set { this.dataGrid2_SavedCurrentItem = value; }
        }

        public DataGrid DataGrid1
        {
            get { return this.dataGrid1; }
            set { this.dataGrid1 = value; }
        }

        public DataGrid DataGrid2
        {
            get { return this.dataGrid2; }
            set { this.dataGrid2 = value; }
        }

        public DataTable DataTable1
        {
            get { return this.dataTable1; }
            set { this.dataTable1 = value; }
        }

        public DataTable DataTable2
        {
            get { return this.dataTable2; }
            set { this.dataTable2 = value; }
        }

        public bool DataGridTextBoxCallbackEnabled = true;
        #endregion Variables and Properties

        #region Constructors
        public P_UTD_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion Constructors

        #region Form Events
        /// <summary>
        /// PreProcessForm
        /// </summary>
        /// <returns></returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Cleared before any work, so the flag reads false for the whole pass, including
            // passes started again from ProcessControl.
            this.preProcessDone = false;

            // The wait cursor is shown while the tables are summed and filtered; the arrow cursor
            // is set back just before the pass ends.
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

            // Runs before the grids are built, so the grids and fields show the tables as they
            // stand after this call.
            WinSkattSelvato.Sum();
            this.postProcessStarted = false;

            // The cursor and flag handling still runs when IsFarProcess is set; only the work on
            // controls and grids is skipped.
            if (!this.IsFarProcess)
            {
                TextBlock companyNameText;
                companyNameText = this.GetControlObject(772000001, null) as TextBlock;
                // The name is written only when this page's MultNo matches the active company's.
                // Otherwise control 772000001 keeps whatever text it already had.
                if (WinSkattMain.Instance.ActiveForetagSELVATO != null && this.MultNo == WinSkattMain.Instance.ActiveForetagSELVATO.MultNo)
                {
                    companyNameText.Text = WinSkattMain.Instance.ActiveForetagSELVATO.Namn;
                }

                // The grids are bound first, and only then are the canvas and both grids laid out.
                this.InitializeDataGrid();
                this.Canvas.UpdateLayout();
                this.UpdateContextPanels();
                this.DataGrid1.UpdateLayout();
                this.DataGrid2.UpdateLayout();
            }

            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
            this.preProcessDone = true;
            return 0;
        }

        /// <summary>
        /// PostProcessForm
        /// </summary>
        /// <returns></returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            this.postProcessStarted = true;

            return 0;
        }
        #endregion Form Events

        #region Control Events
        /// <summary>
        /// ProcessControl
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // A change on control 772000004 sums again and repeats the whole pre-process pass,
                // which rebinds both grids to a new filtered copy.
                case 772000004:
                    WinSkattSelvato.Sum();
                    this.PreProcessForm();
                    break;
            }

            return 0;
        }

        /// <summary>
        /// ProcessButtonClicked
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);

        
            return 0;
        }
        #endregion Control Events

        #region UI Functions
        /// <summary>
        /// UpdateContextPanels
        /// </summary>
        public void UpdateContextPanels()
        {
        }

        public void ChangedRow()
        {
        }

        /// <summary>
        /// Looks up both grids on the canvas by name and binds them to a year-filtered copy of
        /// SelvatoUtdelningsBerakning. PreProcessForm relies on DataGrid1 and DataGrid2 being set
        /// after this call.
        /// </summary>
        public void InitializeDataGrid()
        {

            this.DataGrid1 = this.Canvas.FindName("DataGrid1") as DataGrid;
            // DataGrid1 is looked up before the company check, so it is set on every path through
            // this method.
            this.DataGrid1.UpdateLayout();
 

            // With no active company, DataGrid2 is still looked up so that PreProcessForm's later
            // DataGrid2.UpdateLayout has a grid to call. Both grids then keep whatever DataContext
            // they already had.
            if (WinSkattMain.Instance.ActiveForetagSELVATO == null)
            {
                this.DataGrid2 = this.Canvas.FindName("DataGrid2") as DataGrid;
                return;
            }

            // Sortera faabforandring pŒ datum f—rst
            DataTable selvatoForandringSorted = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
            // Sorting the DefaultView and calling ToTable gives a sorted copy. The order of the
            // stored SelvatoForandring table is left as it was.
            DataView dv = selvatoForandringSorted.DefaultView;
            dv.Sort = "Datum ASC";
            selvatoForandringSorted = dv.ToTable();

            string date = "";
            
            // VŠlj fŒab fšrsta rad finns Datum(Œr fšr fšrsta ŒterstŒende ingŒng)
            for (int i = 0; i < selvatoForandringSorted.Rows.Count; i++)
            {
                DataRow selvatoForandring = selvatoForandringSorted.Rows[i];
                // Column 2 holds the date text and column 3 is read as a double. In date order,
                // the first row with a date and a column 3 value above 0 gives the year.
                if (selvatoForandring[2].ToString() != "" && (double) selvatoForandring[3] > 0)
                {
                    date = selvatoForandring[2].ToString();                    
                    break;
                }
            }

            // Dashes are removed from the date before it is converted to a year string. If no row
            // qualified, date is still the empty string at this point.
            date = CoreCommonTypes.Date.ConvertDateToYear(date.Replace("-", ""));

            DataTable tabUtdBer = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");
            // Copying and then clearing keeps the columns but drops every row, so ImportRow below
            // gets a matching schema and the stored table is left untouched.
            DataTable tabUtdBerTemp = tabUtdBer.Copy();
            tabUtdBerTemp.Clear();
            
            int ingAr = 0;
            // A manual entry year replaces the year found in SelvatoForandring.
            if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang)
            {
                date = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
            }
               
            // If the year does not parse, no rows are imported. Both grids then show an empty
            // table, and fields 772000002 and 772000003 keep their previous values.
            if(int.TryParse(date, out ingAr)) {
                ingAr = (int) CTMath.MaxValue(ingAr, 2006);
                // Example: a parsed year of 2010 that CTMath.MaxValue leaves unchanged becomes
                // 2011, so only the 2011 and 2012 rows are copied. A year of 2008 is not shifted.
                if(ingAr >= 2009)
                {
                    ingAr = ingAr + 1;
                }
                for (int i = 0; i < tabUtdBer.Rows.Count; i++)
                {
                    DataRow selvatoBer = tabUtdBer.Rows[i];
                    int ar = 0;
                    // Rows whose column 1 is not a whole number are skipped.
                    if (selvatoBer[1] != null && int.TryParse(selvatoBer[1].ToString(), out ar))
                    {
                        // The year range is inclusive at both ends, so the 2012 row is always kept
                        // when ingAr is 2012 or lower.
                        if (ar >= ingAr && ar <= int.Parse("2012"))
                        {
                            tabUtdBerTemp.ImportRow(selvatoBer);
                            if (ar == int.Parse("2012"))
                            {
                                // Only the 2012 row feeds these two fields, from its columns 8 and
                                // 11. If there is no such row, the fields are not written.
                                SetField(772000002, (double)selvatoBer[8]);
                                SetField(772000003, (double)selvatoBer[11]);
                            }
                        }
                    }
                    // This runs on every pass of the loop, so the imported rows end up marked
                    // Unchanged.
                    tabUtdBerTemp.AcceptChanges();
                }  
            }         
           
            // Both grids take the same table instance as their DataContext, with single selection
            // and no row selected.
            this.DataGrid1.DataContext = tabUtdBerTemp;
            this.DataGrid1.SelectionMode = DataGridSelectionMode.Single;
            this.DataGrid1.SelectedItem = null;
            this.DataGrid1.UpdateLayout();

            this.DataGrid2 = this.Canvas.FindName("DataGrid2") as DataGrid;
            this.DataGrid2.UpdateLayout();
            this.DataGrid2.DataContext = tabUtdBerTemp;
            this.DataGrid2.SelectionMode = DataGridSelectionMode.Single;
            this.DataGrid2.SelectedItem = null;
            this.DataGrid2.UpdateLayout();
           
            this.UpdateCtrls();   
        }

        /// <summary>
        /// Takes both grids off their data. DataGrid1 and DataGrid2 must already have been set by
        /// InitializeDataGrid before this is called.
        /// </summary>
        public void Reinitialize()
        {
           
            this.DataGrid1.DataContext = null;
            this.DataGrid1.UpdateLayout();
         
            this.DataGrid1.UpdateLayout();
            

            this.DataGrid2.DataContext = null;
            this.DataGrid2.UpdateLayout();
        
            this.DataGrid2.UpdateLayout();
        }

        #endregion UI Functions
    }
}
