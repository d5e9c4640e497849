/*
 * Shows a per-year calculation table for the active company in two data grids on one worksheet
 * page. PreProcessForm runs WinSkattSelvato.Sum, puts the company name in the header and calls
 * InitializeDataGrid. That method picks a starting income year from the company's change rows,
 * copies calculation rows from that year through 2013 into a new table and binds both grids to it.
 * Control 775000004 re-runs the sum and the whole preparation, and the public flags let other code
 * tell whether preparation has finished and whether post-processing has begun.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CoreCommonTypes;
using CoreFormMode;
using CoreFormModel;
using CoreMain;
using CoreUtilities;
using CoreWarningManager;
using CoreBotManager;
using CorePrintEngine;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreSharedResources;

namespace Forms
{
  public class P_UTD2_1 : WinSkattFormWorksheet
  {
    private DataGrid dataGrid1;
    private DataGrid dataGrid2;
    private DataTable dataTable1;
    private DataTable dataTable2;

    private DataRowView dataGrid1_SavedCurrentItem;
    private DataRowView dataGrid2_SavedCurrentItem;
    public bool DataGridTextBoxCallbackEnabled = true;

    /// <summary>
    /// postProcessStarted is reset by each PreProcessForm and set by PostProcessForm;
    /// preProcessDone is false while PreProcessForm runs and true once it returns.
    /// </summary>
    public bool postProcessStarted = false;
    public bool preProcessDone = false;

    public P_UTD2_1(long pageNo, long multNo)
      : base(pageNo, multNo)
    {
    }
    public override int PreProcessForm()
    {
      base.PreProcessForm();

      preProcessDone = false;
      System.Windows.Input.Mouse.SetCursor(Cursors.Wait);
      WinSkattSelvato.WinSkattSelvato.Sum();

      postProcessStarted = false;
      // The header and grids are only touched when IsFarProcess is false; otherwise only the sum
      // runs.
      if (!IsFarProcess)
      {
        TextBlock companyNameText = GetControlObject(775000001, null) as TextBlock;
        // The name is set only when the active company is the one this page belongs to, matched by
        // MultNo; otherwise the TextBlock keeps its text.
        if (WinSkattMain.Instance.ActiveForetagSELVATO != null && MultNo == WinSkattMain.Instance.ActiveForetagSELVATO.MultNo) companyNameText.Text = WinSkattMain.Instance.ActiveForetagSELVATO.Namn;
        
        InitializeDataGrid();
        Canvas.UpdateLayout();
        UpdateContextPanels();
      
        // DataGrid1 and DataGrid2 are looked up inside InitializeDataGrid, so these layout calls
        // must come after it.
        DataGrid1.UpdateLayout();
        DataGrid2.UpdateLayout();
      }

      System.Windows.Input.Mouse.SetCursor(Cursors.Arrow);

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
      base.ProcessControl(controlNo);

      switch (controlNo)
      {
        case 775000004:
          WinSkattSelvato.WinSkattSelvato.Sum();
          // Re-runs the whole preparation after summing, which calls Sum again and rebinds both
          // grids.
          PreProcessForm();
          break;

        default:
          break;
      }

      return 0;
    }

    public override int ProcessButtonClicked(long controlNo)
    {
      base.ProcessButtonClicked(controlNo);

      return 0;
    }

    public void UpdateContextPanels()
    {
    }

    public void ChangedRow()
    {
    }

    public void InitializeDataGrid()
    {
      DataGrid1 = Canvas.FindName("DataGrid1") as DataGrid;
      DataGrid1.UpdateLayout();

      // Without an active company both grids are unbound, and DataGrid2 is looked up here because
      // the normal path below is skipped.
      if (WinSkattMain.Instance.ActiveForetagSELVATO == null)
      {
        DataGrid1.DataContext = null;
        DataGrid2 = Canvas.FindName("DataGrid2") as DataGrid;
        DataGrid2.DataContext = null;
        UpdateCtrls();
        return;
      }

      DataTable dt =  WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
      System.Data.DataView defaultView = dt.DefaultView;
      // Sorting by Datum before the scan makes the first qualifying row the earliest one, where a
      // row qualifies when column 2 is non-empty and column 3 is above 0.
      defaultView.Sort = "Datum ASC";
      dt = defaultView.ToTable();
      string ingangInkomstAr = "";
      for (int i = 0; i < dt.Rows.Count; i++)
      {
          System.Data.DataRow dr = dt.Rows[i];
          if (dr[2].ToString() != "" && (double)dr[3] > 0)
          {
              ingangInkomstAr = dr[2].ToString();
              break;
          }
      }
      ingangInkomstAr = Date.ConvertDateToYear(ingangInkomstAr.Replace("-", ""));
      DataTable tableSelvato = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");
      // Copy followed by Clear keeps the column layout of SelvatoUtdelningsBerakning with no rows,
      // so the grids show an empty table when no start year parses.
      DataTable table = tableSelvato.Copy();
      table.Clear();
      int startYear = 0;
      // A manual start year replaces the one derived from the dates.
      if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang) ingangInkomstAr = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
      if (int.TryParse(ingangInkomstAr, out startYear))
      {
          // The start year is raised to at least 2006 and moved one year later from 2009 on: 2003
          // becomes 2006, 2008 stays 2008 and 2010 becomes 2011.
          startYear = (int)CTMath.MaxValue(startYear, 2006);
          if (startYear >= 2009) startYear = startYear + 1;
          for (int i = 0; i < tableSelvato.Rows.Count; i++)
          {
              System.Data.DataRow dr = tableSelvato.Rows[i];
              int year = 0;
              // Rows whose column 1 parses as a year from startYear to 2013 are copied, and the
              // 2013 row also supplies columns 8 and 11 for fields 775000002 and 775000003.
              if (dr[1] != null && (int.TryParse(dr[1].ToString(), out year) && year >= startYear && year <= int.Parse("2013")))
              {
                  table.ImportRow(dr);
                  if (year == int.Parse("2013"))
                  {
                      SetField(775000002, (double)dr[8]);
                      SetField(775000003, (double)dr[11]);
                  }
              }
              table.AcceptChanges();
          }
      }

      // Both grids share the same table, each in single selection with nothing selected.
      DataGrid1.DataContext = table;
        DataGrid1.SelectionMode = DataGridSelectionMode.Single;
      DataGrid1.SelectedItem = null;
      DataGrid1.UpdateLayout();

      DataGrid2 = Canvas.FindName("DataGrid2") as DataGrid;
      DataGrid2.UpdateLayout();
      DataGrid2.DataContext = table;
        DataGrid2.SelectionMode = DataGridSelectionMode.Single;
      DataGrid2.SelectedItem = null;
      DataGrid2.UpdateLayout();

      UpdateCtrls();
    }

    /// <summary>
    /// Unbinds both grids without rebuilding the table, using the grid references that
    /// InitializeDataGrid sets.
    /// </summary>
    public void Reinitialize()
    {
      DataGrid1.DataContext = null;
      DataGrid1.UpdateLayout();
      DataGrid1.UpdateLayout();

      DataGrid2.DataContext = null;
      DataGrid2.UpdateLayout();
      DataGrid2.UpdateLayout();
    }

    public DataRowView DataGrid1_SavedCurrentItem
    {
      get
      {
        return dataGrid1_SavedCurrentItem;
      }
      set
      {
        dataGrid1_SavedCurrentItem = value;
      }
    }

    public DataRowView DataGrid2_SavedCurrentItem
    {
      get
      {
        return dataGrid2_SavedCurrentItem;
      }
      set
      {
        dataGrid2_SavedCurrentItem = value;
      }
    }
    public DataGrid DataGrid1
    {
      get
      {
        return dataGrid1;
      }
      set
      {
        dataGrid1 = value;
      }
    }
    public DataGrid DataGrid2
    {
      get
      {
        return dataGrid2;
      }
      set
      {
        dataGrid2 = value;
      }
    }
    public DataTable DataTable1
    {
      get
      {
        return dataTable1;
      }
      set
      {
        dataTable1 = value;
      }
    }
    public DataTable DataTable2
    {
      get
      {
        return dataTable2;
      }
      set
      {
        dataTable2 = value;
      }
    }
  }
}
