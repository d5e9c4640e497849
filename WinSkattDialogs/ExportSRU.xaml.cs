/*
 * Lists the .dek3 declaration files in the data folder stored in the current user's registry, lets
 * the user filter and mark them, and writes the marked ones into BLANKETTER.SRU plus an INFO.SRU
 * header file. The target is either a new time-stamped file-transfer folder or a removable drive.
 * SRULista loads each readable file through WinSkattMain into fullDataTable, optionally first
 * copying status fields from the database into the files; SorteraUt then copies the rows that pass
 * the status, SRU, export-state and date filters into currentTable, which the list shows. The
 * export mark in column 5 is kept in both tables, and rows are matched through the file-name
 * primary key. DoExportSRU exports the marked rows of currentTable and stamps the export date, and
 * optionally the status, into the list, into each file (keeping its modification time) and, when
 * connected, into the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;

using System.Diagnostics;
using System.Windows.Media.Animation;

using CoreDataBase;
using WinSkattInfo;
using WinSkattExportSRU;
using CoreMainForm;
using CoreFormModel;
using DocumentSettings;
using CoreInfo;
using CoreTableModel;
using System.Printing;
using CorePrintEngine;
using CoreSharedResources.Dialogs;
using System.Windows.Controls.Primitives;
using CoreUtilities;
using WinSkattMainClass;
using DeklarationObjects = P_BILAGEHANTERARE.DeklarationObjects;
using WinSkattSelvato;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CoreTableModel;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for ExportSRU.xaml
    /// </summary>
    public partial class ExportSRU : Window
    {
        /// <summary>
        /// Holds every loaded declaration file, one row each, keyed on the file-name column. It is
        /// rebuilt by SRULista and never filtered, so marks and export results are mirrored into it
        /// to survive a later refilter.
        /// </summary>
        DataTable fullDataTable = null;
        /// <summary>
        /// Filtered copy built by SorteraUt from fullDataTable, holding the rows the list shows and
        /// the rows DoExportSRU exports. It is null until SorteraUt has run, and the marking and
        /// counting helpers read it directly, so Initialize must call SorteraUt before the user can
        /// interact.
        /// </summary>
        DataTable currentTable = null;
        /// <summary>
        /// Set to true by Avbryt and to false by Ok just before closing; being static, it reflects
        /// whichever dialog instance closed last.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Set in Initialize from whether a generic database connection is returned; it gates both
        /// the status refresh offered by SRULista and the database update in
        /// SetStatusAndDateExported.
        /// </summary>
        bool dbConnected = false;

        public ExportSRU()
        {
            InitializeComponent();
            // Registered with the zoom manager here and removed again in WindowClosed, so each
            // construction must be paired with a close.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // Parents the dialog to the most recently owned window of the main window, or to the
            // main window itself when it owns none, so it stacks above a dialog that is already
            // open.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Undoes the zoom registration made in the constructor.
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open()
        {
            ExportSRU dialog = new ExportSRU();
            // Initialize must run before ShowDialog because it builds the tables the list binds to
            // and applies the first filter.
            dialog.Initialize();
            dialog.ShowDialog();
            dialog = null;
        }

        private void Initialize()
        {
            // Reset before the check so that a failed lookup leaves the database features off.
            dbConnected = false;
            if (DataBase.GetGenericConnection(DataBase.GetDataBaseType()) != null)
                dbConnected = true;

            // Passing true offers the database status refresh; SRULista drops that request when no
            // connection exists.
            SRULista(true);
            SetSokvag();
            // The date range starts one year back from today, so with the default rule the first
            // view lists files changed within the last year.
            DatumFran.Text = DateTime.Now.AddYears(-1).ToShortDateString();
            DatumTill.Text = DateTime.Now.ToShortDateString();
            ComboBox_Urval.SelectedIndex = 0;
            ComboBox_SorteraUt.SelectedIndex = 0;
            // Applies the filters right away so the list binds to currentTable rather than the
            // unfiltered fullDataTable that SRULista bound.
            SorteraUt(DatumFran.Text, DatumTill.Text);
        }

        /// <summary>
        /// Reads a string value under HKEY_CURRENT_USER through ModifyRegistry and returns an empty
        /// string when the value is absent. Callers can therefore test with != "" or Length, and
        /// never need to handle null.
        /// </summary>
        private string GetRegValue(string subKey, string key)
        {
            ModifyRegistry ModReg = new ModifyRegistry();
            ModReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            ModReg.SubKey = subKey;
            if (ModReg.Read(key) == null)
                return "";
            else
                return ModReg.Read(key);
        }

        /// <summary>
        /// Writes a string value under HKEY_CURRENT_USER through ModifyRegistry; used to store the
        /// data folder chosen in Btn_bladdra_Clicked.
        /// </summary>
        private void SetRegValue(string subKey, string key, string value)
        {
            ModifyRegistry ModReg = new ModifyRegistry();
            ModReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            ModReg.SubKey = subKey;
            ModReg.Write(key, value);
        }

        private void SetSokvag()
        {
            string datakatalog = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data", "data");
            // Paths longer than 55 characters are cut from the left: a 70-character path shows as
            // "..." plus its last 55 characters, 58 in all. In both cases the tooltip carries the
            // full path.
            if (datakatalog.Length > 55)
            {
                tb_sokvag.Text = "..." + datakatalog.Substring(datakatalog.Length - 55);
                tb_sokvag.ToolTip = datakatalog;
            }
            else
            {
                tb_sokvag.Text = datakatalog;
                tb_sokvag.ToolTip = datakatalog;
            }
        }

        /// <summary>
        /// Marks a declaration file as delivered via SRU with today's date; when setTillSKM is true
        /// it also sets status "8" and the date handed to the tax agency. The file is loaded,
        /// changed and saved, then its last-write time is put back, so neither the Ändrad column
        /// nor the date filter moves because of the export. Any exception is caught and ignored, so
        /// a failure here does not stop the export loop that calls it.
        /// </summary>
        private void SetStatusAndDateExported(string fileName, bool setTillSKM)
        {
            try
            {
                BasInfo basInfo = new BasInfo();
                FormModel formmodel = new FormModel();
                WinSkattAppData winSkattAppData = new WinSkattAppData();
                WinSkattDocSettings winskattDocSettings = new WinSkattDocSettings();
                TableModel tablemodel = new TableModel();
                List<ForetagSELVATO> ForetagSELVATOList = new List<ForetagSELVATO>();
                List<DeklarationObjects> deklarationObjects = new List<DeklarationObjects>();

                // A false return means the file could not be read; nothing is then saved or sent
                // to the database.
                if (WinSkattMain.Instance.GetObjectsFromFile(fileName, ref basInfo, ref formmodel, ref winSkattAppData, ref winskattDocSettings, ref tablemodel, ref ForetagSELVATOList, ref deklarationObjects))
                {
                    FileInfo fi = new FileInfo(fileName);
                    // Captured before saving so the modification time can be restored afterwards.
                    DateTime lastedited = fi.LastWriteTime;

                    if (setTillSKM)
                    {
                        winSkattAppData.Status = "8"; // lämnad till SKM
                        winSkattAppData.DatumTillSKM = DateTime.Today.Date.ToShortDateString();
                    }
                    winSkattAppData.SRULamnad = true;
                    winSkattAppData.DatumSRULamnad = DateTime.Today.Date.ToShortDateString();

                    WinSkattMain.Instance.SaveObjectsToFile(fileName, basInfo, formmodel, winSkattAppData, winskattDocSettings, tablemodel, ForetagSELVATOList, deklarationObjects);

                    fi.LastWriteTime = lastedited;

                    if (dbConnected)
                    {
                        // Only files flagged NotWK get the database update, and only when an
                        // app-data row of type "winskatt" exists for the person number; otherwise
                        // only the file changes.
                        if (winSkattAppData.NotWK)
                        {
                            DataRow appDataRow = null;
                            appDataRow = DataBase.GetAppData(basInfo.PersonNo, "winskatt");
                            if (appDataRow != null)
                            {
                                if (setTillSKM)
                                {
                                    appDataRow["Status"] = "8"; // lämnad till SKM
                                    appDataRow["DatumLamnadTillSKM"] = DateTime.Today.Date.ToShortDateString();
                                }
                                appDataRow["SRULamnad"] = true;
                                appDataRow["DatumSRULamnad"] = DateTime.Today.Date.ToShortDateString();

                                DataBase.SetAppData(appDataRow);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds fullDataTable from every .dek3 file in the registry data folder and binds it to
        /// the list unfiltered; callers that want the filters must call SorteraUt afterwards, as
        /// Initialize does. When askStatus is true and a connection exists, the user may choose to
        /// copy status and date fields from the database into each file first. Files that fail to
        /// load are skipped and never appear.
        /// </summary>
        private void SRULista(bool askStatus = false)
        {
            bool doUpdateBasedOnDb = false;

            // Only ask for info from server if there is a connection available

            if (askStatus && !dbConnected)
                askStatus = false;

            // The question is asked once for the whole folder; only an OK answer turns on the
            // refresh for every file.
            if (askStatus)
            {
                QuickMessage.ReturnValue answer = QuickMessage.Show("Vill du uppdatera filerna med status från BL Klient, detta alternativ kan ta tid om du har många klienter?", "BL Skatt 2013.5.107", QuickMessage.Type.OkAvbryt, QuickMessage.Image.Question, false, "NEJ");
                if (answer == QuickMessage.ReturnValue.OK)
                    doUpdateBasedOnDb = true;
            }

            fullDataTable = new DataTable("SRU");
            // Column order matters: the rest of the class addresses columns by index, with 2 for
            // status, 3 for changed date, 4 for export date, 5 for the export mark, 6 for
            // LamnasViaSRU, 7 for ContainsExportForms, 8 for file name and 9 for row number. The
            // two arrays must stay the same length and aligned.
            string[] sArray = new string[] { "Orgnr", "Namn", "Status", "Ändrad", "Exporterad", "Exporteras", "LamnasViaSRU", "ContainsExportForms", "FilNamn", "Rad" };
            Type[] columnsTypes = new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(bool), typeof(bool), typeof(bool), typeof(string), typeof(int) };
            for (int i = 0; i < columnsTypes.Length; i++)
            {
                fullDataTable.Columns.Add(sArray[i], columnsTypes[i]);
            }

            // The file-name column is the primary key, so Rows.Find with column 8 maps a list or
            // currentTable row back to its row here. The names come from a single folder, so each
            // is unique.
            fullDataTable.PrimaryKey = new DataColumn[] { fullDataTable.Columns[8] };
            fullDataTable.AcceptChanges();

            // Parallel lists with one entry per loaded file at the same index in each; they are
            // turned into table rows after the scan.
            List<string> SRUOrgList = new List<string>();
            List<string> SRUNamnList = new List<string>();
            List<string> SRUStatusList = new List<string>();
            List<string> SRUAndradlist = new List<string>();
            List<string> SRUExporterad = new List<string>();
            List<bool> SRUExporteras = new List<bool>();
            List<bool> SRULamnas = new List<bool>();
            List<bool> SRUVisa = new List<bool>();
            List<string> SRUFilname = new List<string>();

            try
            {
                string sokvag = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data", "data");
                // A missing folder raises DirectoryNotFoundException, an IOException. The catch
                // below shows that exception's text and leaves the table with no rows.
                string[] filePaths = Directory.GetFiles(sokvag);

                int templateInfoCounter = 0;
                // The progress dialog is sized to every file in the folder, including files
                // without the .dek3 extension.
                if (doUpdateBasedOnDb)
                    LoadingDlg.Open(filePaths.Length, false, "Uppdaterar filer med status...");
                else
                    LoadingDlg.Open(filePaths.Length, false, "Skapar upp lista med filer...");
                foreach (string fileName in filePaths)
                {
                    // The extension check is case-sensitive, so a file ending in ".DEK3" is
                    // skipped.
                    if (fileName.EndsWith(".dek3"))
                    {
                        FileInfo fi = new FileInfo(fileName);
                        BasInfo basInfo = new BasInfo();
                        FormModel formmodel = new FormModel();
                        WinSkattAppData winSkattAppData = new WinSkattAppData();
                        WinSkattDocSettings winskattDocSettings = new WinSkattDocSettings();
                        TableModel tablemodel = new TableModel();
                        List<ForetagSELVATO> ForetagSELVATOList = new List<ForetagSELVATO>();
                        List<DeklarationObjects> deklarationObjects = new List<DeklarationObjects>();
                        try
                        {
                            // A load that returns false or throws skips the file entirely.
                            if (!WinSkattMain.Instance.GetObjectsFromFile(fileName, ref basInfo, ref formmodel, ref winSkattAppData, ref winskattDocSettings, ref tablemodel, ref ForetagSELVATOList, ref deklarationObjects))
                                continue;
                        }
                        catch
                        {
                            continue;
                        }

                        // An empty status is shown as "Ej Påbörjad" directly; any other code goes
                        // through GetStatus, so for example "1" becomes "Klar".
                        string myStatus = (winSkattAppData.Status == "") ? "Ej Påbörjad" : GetStatus(winSkattAppData.Status);
                        string dateExported = Date.DateWithHyphen(winSkattAppData.DatumSRULamnad);
                        bool lamnas = winSkattAppData.LamnasViaSRU;
                        bool visa = winSkattAppData.ContainsFormForExportSRU;

                        if (doUpdateBasedOnDb)
                        {
                            // Database values override the file only for NotWK files that have a
                            // "winskatt" app-data row. The file is then re-saved with the fetched
                            // status and dates, and its write time is put back so Ändrad still
                            // reflects the user's last edit.
                            if (winSkattAppData.NotWK && DataBase.AppDataExist(basInfo.PersonNo, "winskatt"))
                            {
                                DataRow appDataRow = DataBase.GetAppData(basInfo.PersonNo, "winskatt");
                                if (appDataRow != null)
                                {
                                    // Update data
                                    myStatus = GetStatus(appDataRow["Status"].ToString());
                                    winSkattAppData.Status = appDataRow["Status"].ToString();
                                    // Taken as the database returns it, without going through
                                    // Date.DateWithHyphen as the file value does.
                                    dateExported = appDataRow["DatumSRULamnad"].ToString();
                                    winSkattAppData.DatumSRULamnad = dateExported;
                                    winSkattAppData.DatumPoborjad = appDataRow["DatumPaborjad"].ToString();
                                    winSkattAppData.DatumFardig = appDataRow["DatumFardig"].ToString();
                                    winSkattAppData.DatumHosKlient = appDataRow["DatumHosKlient"].ToString();
                                    winSkattAppData.DatumUnderskriven = appDataRow["DatumUnderskriven"].ToString();
                                    winSkattAppData.DatumTillSKM = appDataRow["DatumLamnadTillSKM"].ToString();
                                    winSkattAppData.DatumAnstandEnligtPlan = appDataRow["AnstandsDatumEnligtPlan"].ToString();
                                    winSkattAppData.DatumAnstandIndividuellt = appDataRow["AnstandsDatumIndividuellt"].ToString();

                                    // Save file
                                    DateTime lastedited = fi.LastWriteTime;
                                    WinSkattMain.Instance.SaveObjectsToFile(fileName, basInfo, formmodel, winSkattAppData, winskattDocSettings, tablemodel, ForetagSELVATOList, deklarationObjects);
                                    fi.LastWriteTime = lastedited;
                                }
                            }
                        }
                        LoadingDlg.SetCurrentElement(templateInfoCounter);
                        // GetObjectsFromFile receives these by ref and could replace them, so a
                        // null result drops the file from the lists.
                        if (basInfo != null && winSkattAppData != null)
                        {
                            SRUOrgList.Add(basInfo.PersonNo);
                            SRUNamnList.Add(basInfo.Name);
                            SRUStatusList.Add(myStatus);
                            // Read after any database re-save; that re-save restored the write
                            // time, so the shown date does not change.
                            SRUAndradlist.Add(File.GetLastWriteTime(fileName).ToShortDateString());
                            SRUExporterad.Add(dateExported);

                            // Every file starts unmarked for export.
                            SRUExporteras.Add(false);
                            SRULamnas.Add(lamnas);
                            SRUVisa.Add(visa);
                            SRUFilname.Add(fi.Name);
                        }
                    }
                }
                LoadingDlg.ForceClose();
            }
            catch (IOException ex)
            {
                QuickMessage.Show(ex.ToString());
            }

            if (SRUOrgList != null)
            {
                for (int i = 0; i < SRUNamnList.Count; i++)
                {
                    // Rows are added when the organisation number is null or non-empty, so files
                    // with an empty number are left out. Column 9 gets the 1-based position in the
                    // scan, and SorteraUt renumbers it later.
                    if (SRUOrgList[i] == null || SRUOrgList[i] != "")
                    {
                        DataRow toAdd = fullDataTable.NewRow();
                        toAdd[0] = SRUOrgList[i];
                        toAdd[1] = SRUNamnList[i];
                        toAdd[2] = SRUStatusList[i];
                        toAdd[3] = SRUAndradlist[i];
                        toAdd[4] = SRUExporterad[i];
                        toAdd[5] = SRUExporteras[i];
                        toAdd[6] = SRULamnas[i];
                        toAdd[7] = SRUVisa[i];
                        toAdd[8] = SRUFilname[i];
                        toAdd[9] = i + 1;
                        fullDataTable.Rows.Add(toAdd);
                    }
                }

                SRUOrgList.Clear();
                SRUNamnList.Clear();
                SRUStatusList.Clear();
                SRUAndradlist.Clear();
                SRUExporterad.Clear();
                SRUExporteras.Clear();
                SRULamnas.Clear();
                SRUVisa.Clear();
                SRUFilname.Clear();

                // Shows every loaded file until SorteraUt replaces the binding with currentTable.
                SRUList.DataContext = fullDataTable;
                SRUList.UpdateLayout();
            }
        }

        /// <summary>
        /// Converts in both directions: a numeric code gives its label and a label gives its code.
        /// For example, "8" gives "Lämnad till SKV" and "Underskriven" gives "4". Anything else,
        /// including an empty string or "Ej Påbörjad" with a capital P, falls through to "Ej
        /// påbörjad". No label is numeric, so trying the codes first cannot shadow a label.
        /// </summary>
        private string GetStatus(string status)
        {
            if (status == "32")
                return "Ej påbörjad";
            else if (status == "0")
                return "Påbörjad";
            else if (status == "1")
                return "Klar";
            else if (status == "8")
                return "Lämnad till SKV";
            else if (status == "4")
                return "Underskriven";
            else if (status == "2")
                return "Hos klient";

            // Reverse direction: a displayed label back to its status code.
            if (status == "Ej påbörjad")
                return "32";
            else if (status == "Påbörjad")
                return "0";
            else if (status == "Klar")
                return "1";
            else if (status == "Lämnad till SKV")
                return "8";
            else if (status == "Underskriven")
                return "4";
            else if (status == "Hos klient")
                return "2";
            else
                return "Ej påbörjad";
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Removes the menu once it closes, so the next right-click starts without a stale
            // menu.
            SRUCanvas.ContextMenu = null;
        }

        /// <summary>
        /// Counts marked rows in currentTable only, so marks on rows hidden by the filter are not
        /// counted. DoExportSRU parses tb_antal_mark to decide whether anything is marked and to
        /// size its progress dialog.
        /// </summary>
        private void UpdateSelectedCount()
        {
            int currentCount = 0;
            for (int i = 0; i < currentTable.Rows.Count; i++)
            {
                DataRow dr = currentTable.Rows[i];
                if ((bool)dr[5])
                    currentCount += 1;
            }
            tb_antal_mark.Text = currentCount.ToString();
        }

        /// <summary>
        /// Dispatches on the menu item's header text, so renaming a header in the markup stops its
        /// action. The single-row actions set the list row and its fullDataTable counterpart, found
        /// by file name. The all-row actions go through MarkAll and act on the visible rows only.
        /// </summary>
        private void Mark(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            DataRowView drView = (DataRowView)SRUList.SelectedItem;
            DataRow dr_orginal = fullDataTable.Rows.Find(drView[8]);
            if (menuItem.Header.ToString() == "Markera")
            {
                drView[5] = true;
                dr_orginal[5] = true;
                UpdateSelectedCount();
            }
            if (menuItem.Header.ToString() == "Markera alla")
            {
                MarkAll(true);
            }
            if (menuItem.Header.ToString() == "Avmarkera")
            {
                drView[5] = false;
                dr_orginal[5] = false;
                UpdateSelectedCount();
            }
            if (menuItem.Header.ToString() == "Avmarkera alla")
            {
                MarkAll(false);
            }

            // The menu is dropped after every action, as in ContextMenu_Closed.
            SRUCanvas.ContextMenu = null;
        }

        /// <summary>
        /// Sets or clears the mark on every row of currentTable and on its counterpart in
        /// fullDataTable. The count is then written directly: the number of visible rows when
        /// marking, zero when clearing. Rows outside the current filter keep whatever mark they
        /// have in fullDataTable.
        /// </summary>
        private void MarkAll(bool mark)
        {
            int currentCount = 0;
            for (int i = 0; i < currentTable.Rows.Count; i++)
            {
                DataRow dr = currentTable.Rows[i];
                DataRow dr_orginal = fullDataTable.Rows.Find(dr[8]);
                if (mark)
                {
                    dr[5] = true;
                    dr_orginal[5] = true;
                    currentCount += 1;
                }
                else
                {
                    dr[5] = false;
                    dr_orginal[5] = false;
                }
            }
            tb_antal_mark.Text = currentCount.ToString();
            // Rebinding makes the list pick up the changed marks.
            SRUList.DataContext = currentTable;
            SRUList.UpdateLayout();
        }

        /// <summary>
        /// Sorts the list on a header click, except for the checkbox header column. The last
        /// clicked column and its direction are stored on WinSkattMain.Instance rather than on this
        /// dialog, so they outlive it. Clicking "Namn" first sorts descending, a second click sorts
        /// ascending and a third sorts descending again; switching to another column starts
        /// descending.
        /// </summary>
        private void SortByColumn(Object sender, RoutedEventArgs e)
        {
            if (!(e.OriginalSource is GridViewColumnHeader))
                return;

            GridViewColumn column = (e.OriginalSource as GridViewColumnHeader).Column;

            if (column.Header.GetType() == typeof(CheckBox))
                return;

            if (WinSkattMain.Instance.column_LastClicked != null)
                WinSkattMain.Instance.column_LastClicked.HeaderTemplate = null;

            if (column != WinSkattMain.Instance.column_LastClicked)
            {
                WinSkattMain.Instance.column_LastSortDirection = ListSortDirection.Descending;
            }
            else
            {
                if (WinSkattMain.Instance.column_LastSortDirection == ListSortDirection.Ascending)
                    WinSkattMain.Instance.column_LastSortDirection = ListSortDirection.Descending;
                else
                    WinSkattMain.Instance.column_LastSortDirection = ListSortDirection.Ascending;
            }

            Sort(column, WinSkattMain.Instance.column_LastSortDirection);

            WinSkattMain.Instance.column_LastClicked = column;
        }

        /// <summary>
        /// Sorts the list's default collection view by the property named by the header text, so
        /// headers must match DataTable column names such as "Namn" or "Status". It then walks the
        /// view's source collection and writes a running number into column 9 of each matching
        /// currentTable row.
        /// </summary>
        public void Sort(GridViewColumn columnToSort, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(SRUList.ItemsSource);
            dataView.SortDescriptions.Clear();

            SortDescription sd = new SortDescription(columnToSort.Header.ToString(), direction);
            dataView.SortDescriptions.Add(sd);
            dataView.Refresh();
            // Selects the first row of the newly sorted view.
            SRUList.SelectedIndex = 0;

            // Uppdatera raderna
            int radnummer = 1;
            foreach (object item in dataView.SourceCollection)
            {
                DataRowView drView = item as DataRowView;
                DataRow dr_temp = drView.Row;

                for (int i = 0; i < currentTable.Rows.Count; i++)
                {
                    DataRow dr_orginal = currentTable.Rows[i];
                    if (dr_orginal[8] == dr_temp[8])
                    {
                        dr_orginal[9] = radnummer;
                    }
                }
                radnummer += 1;
            }
            SRUList.UpdateLayout();
        }

        #region Print
        /// <summary>
        /// Builds a five-column report from the list's current view, in view order, and hands it to
        /// PreviewDialog through its static printDialogUserData. The column widths and headings are
        /// set before the ItemsSource check, but nothing is shown when the list has no source.
        /// </summary>
        private void Btn_skrivut_Clicked(object sender, RoutedEventArgs e)
        {
            Report report = new Report();
            report.UserData = new List<string>();
            report.Columns = new List<Column>();

            Column column = new Column();
            column.Bredd = 30;
            column.Rubrik = "Rad";
            report.Columns.Add(column);

            column = new Column();
            column.Bredd = 90;
            column.Rubrik = "Orgnr";
            report.Columns.Add(column);

            column = new Column();
            column.Bredd = 230;
            column.Rubrik = "Namn";
            report.Columns.Add(column);

            column = new Column();
            column.Bredd = 110;
            column.Rubrik = "Status";
            report.Columns.Add(column);

            column = new Column();
            column.Bredd = 90;
            column.Rubrik = "Exporterad";
            report.Columns.Add(column);

            if (SRUList.ItemsSource == null)
                return;

            ICollectionView dataView = CollectionViewSource.GetDefaultView(SRUList.ItemsSource);
            if (dataView == null)
                return;

            int radnummer = 0;
            // Only rows that pass the current filter are in the view, so only those are printed.
            foreach (DataRowView drView in dataView)
            {
                string rowText = "";
                // Fields are joined with '¤' and the row number is the position in the view, not
                // column 9. The third row, for instance, becomes "3¤" + organisation number + "¤"
                // + name + "¤" + status + "¤" + export date. The Ändrad column is not printed.
                rowText = ((radnummer + 1).ToString() + "¤" + drView[0].ToString() + "¤" + drView[1].ToString() + "¤" + drView[2].ToString() + "¤" + drView[4].ToString());

                report.UserData.Add(rowText);
                radnummer += 1;
            }
            PreviewDialog.printDialogUserData = report;
            PreviewDialog.Show("LISTA");
        }
        #endregion Print.

        private void btnGuide_Clicked(object sender, RoutedEventArgs e)
        {
            // Opens the guide page through the shell's default handler.
            System.Diagnostics.Process.Start("http://guides.example/126.guide");
        }

        private void Button_MedieLev_Clicked(object sender, RoutedEventArgs e)
        {
            // MedieLevSRU edits the media-supplier details that DoExportSRU reads from the
            // registry. The main document's dirty flag is saved and restored around it, so any
            // change that dialog makes to IsDirty is undone.
            bool currentDirtyState = WinSkattMain.Instance.IsDirty;
            MedieLevSRU.Open();
            WinSkattMain.Instance.IsDirty = currentDirtyState;
        }

        private void Button_ViaFiloverforing_Clicked(object sender, RoutedEventArgs e)
        {
            // true selects the file-transfer route to a new folder for the e-service.
            DoExportSRU(true);
        }

        private void Button_MobiltMedia_Clicked(object sender, RoutedEventArgs e)
        {
            // false selects the removable-media route.
            DoExportSRU(false);
        }

        /// <summary>
        /// Requires a positive count in tb_antal_mark and four mandatory supplier fields from the
        /// registry: organisation number, company, postal code and city. It opens BLANKETTER.SRU at
        /// the chosen target and appends each marked row of currentTable through WinSkattExportSRU.
        /// It then closes that file with a "#FIL_SLUT" line and writes INFO.SRU in the same folder.
        /// Each successfully exported declaration gets its export date, and optionally its status,
        /// in the list, in fullDataTable and through SetStatusAndDateExported.
        /// </summary>
        private void DoExportSRU(bool isEtjanst)
        {
            if (tb_antal_mark.Text != "" && int.Parse(tb_antal_mark.Text) > 0)
            {
                string orgnr = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\organisationsnummer", "organisationsnummer");
                string foretag = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\foretag", "foretag");
                // Spaces are removed from the postal code before it is checked or written.
                string postnr = (GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postnummer", "postnr")).Replace(" ", "");
                string postort = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postort", "ort");
                string gatuadress = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\gatuadress", "gata");
                string avdelning = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\avdelning", "avdelning");
                string namn_sru_fil = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\namn", "namn");
                string epost = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\email", "epost");
                string telefon = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\telefon", "telefon");
                string fax = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\fax", "fax");

                StreamWriter writer = null;
                string enhet = "";
                bool okToWrite = true;

                // Hämta sökväg till alla som ska överföras och deklarationsmapp
                string datakatalog = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data", "data");


                // Any empty mandatory field skips the whole export and shows the message asking
                // for the media-supplier details.
                if (orgnr != "" && foretag != "" && postnr != "" && postort != "")
                {
                    if (isEtjanst)
                    {
                        // Läs katalog för filöverföring samt skapa mappen om den inte existerar
                        enhet = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\bibliotekEtjanst", "bibliotekEtjanst");

                        // Each run gets a fresh folder under the configured base folder, named
                        // from the current time with colons removed, so a time written as hh:mm:ss
                        // contributes hhmmss. The exact name follows the current culture's
                        // DateTime format, and the whole path is lower-cased.
                        DateTime moment = DateTime.Now;
                        string filestamp = moment.ToString();
                        filestamp = filestamp.Replace(":", "");
                        enhet = enhet + "\\Filöverföring " + filestamp;
                        enhet = enhet.ToLower();
                        if (!Directory.Exists(enhet))
                        {
                            Directory.CreateDirectory(enhet);

                            // Checked again after creation; if the folder is still missing, the
                            // export stops before any file is written.
                            if (!Directory.Exists(enhet))
                            {
                                QuickMessage.Show("Biblioteket " + enhet + " existerar inte");
                                return;
                            }
                        }

                        // skapa nu filerna i önskat bibliotek
                        try
                        {
                            // The false argument overwrites rather than appends, although the
                            // folder is new on this route.
                            writer = new StreamWriter(enhet + @"\BLANKETTER.SRU", false, System.Text.Encoding.GetEncoding("ISO8859-1"));
                        }
                        catch (Exception ex)
                        {
                            WinSkattMain.LogException(ex);
                            QuickMessage.Show("BL Skatt misslyckades att skriva till exportfilen, loggfil över felet har skapats. Kontakta programvaruleverantören");
                            // With okToWrite false the export loop is skipped and writer stays
                            // null.
                            okToWrite = false;
                        }
                    }
                    else
                    {
                        // Läs mobilt media
                        enhet = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\enhet", "enhet");

                        // kontrollera att enheten finns
                        DriveInfo[] drives = System.IO.DriveInfo.GetDrives();

                        bool driveExists = false;
                        // The drive test only asks whether the configured path starts with a drive
                        // root name such as "E:\"; the comparison is case-sensitive and does not
                        // check that the folder itself exists.
                        foreach (System.IO.DriveInfo drive in drives)
                        {
                            if (enhet.StartsWith(drive.Name))
                            {
                                driveExists = true;
                                break;
                            }
                        }

                        if (!driveExists)
                        {
                            QuickMessage.Show("Enheten " + enhet + " existerar inte");
                            return;
                        }

                        // kontrollera om exportfilen finns
                        if (File.Exists(enhet + @"\BLANKETTER.SRU"))
                        {
                            // Only BLANKETTER.SRU is deleted here; INFO.SRU is overwritten later
                            // when it is reopened without append.
                            QuickMessage.ReturnValue answer = QuickMessage.Show("Enheten innehåller redan exportfilerna blanketter.sru och info.sru. Dessa kommer raderas och ersättas med nya. Vill du fortsätta?", "", QuickMessage.Type.OkAvbryt);
                            if (answer == QuickMessage.ReturnValue.OK)
                                File.Delete(enhet + @"\BLANKETTER.SRU");
                            else
                                return;
                        }

                        // skapa nu filerna i önskat på enheten
                        try
                        {
                            // As in the file-transfer branch, BLANKETTER.SRU on removable media
                            // is written with ISO8859-1.
                            writer = new StreamWriter(enhet + @"\BLANKETTER.SRU", false, System.Text.Encoding.GetEncoding("ISO8859-1"));
                        }
                        catch (Exception ex)
                        {
                            WinSkattMain.LogException(ex);
                            QuickMessage.Show("BL Skatt misslyckades att skriva till exportfilen, loggfil över felet har skapats. Kontakta programvaruleverantören");
                            okToWrite = false;
                        }
                    }

                    if (okToWrite)
                    {
                        // Stega igenom hela listan för de som ska överföras
                        LoadingDlg.Open(int.Parse(tb_antal_mark.Text), false, "Skapar exportfiler...");
                        int itemsCounter = 1;
                        for (int i = 0; i < currentTable.Rows.Count; i++)
                        {
                            DataRow dr = currentTable.Rows[i];
                            if ((bool)dr[5])
                            {
                                LoadingDlg.SetCurrentElement(i);
                                LoadingDlg.SetText("Behandlar fil " + itemsCounter.ToString() + " av " + tb_antal_mark.Text);

                                string currentActiveFile = WinSkattMain.Instance.FileName;
                                // A declaration open in the main window is skipped with a warning,
                                // compared as plain strings against the data folder plus file
                                // name; the other marked rows still export. A skipped row does not
                                // advance itemsCounter.
                                if (currentActiveFile == datakatalog + @"\" + dr[8].ToString())
                                {
                                    QuickMessage.Show("Du har deklarationen " + dr[8].ToString() + " som är markerad för export öppen i BL Skatt, vänligen stäng den öppna filen innan du ska exportera den via SRU.\nDenna fil kommer ej att exporteras, övriga markerade för export kommer dock att exporteras korrekt.", QuickMessage.Image.Warning);
                                    continue;
                                }

                                // Skapa temporära klasser
                                BasInfo basInfo = new BasInfo();
                                FormModel formmodel = new FormModel();
                                WinSkattAppData winSkattAppData = new WinSkattAppData();
                                WinSkattDocSettings winskattDocSettings = new WinSkattDocSettings();
                                TableModel tablemodel = new TableModel();
                                List<ForetagSELVATO> ForetagSELVATOList = new List<ForetagSELVATO>();
                                List<DeklarationObjects> deklarationObjects = new List<DeklarationObjects>();

                                // Each file is loaded into fresh objects, and a failed load skips
                                // the row without a message.
                                if (WinSkattMain.Instance.GetObjectsFromFile(datakatalog + @"\" + dr[8].ToString(), ref basInfo, ref formmodel, ref winSkattAppData, ref winskattDocSettings, ref tablemodel, ref ForetagSELVATOList, ref deklarationObjects))
                                {
                                    if (writer != null)
                                    {
                                        // Every exporter appends to the same shared writer, so all
                                        // declarations end up in one BLANKETTER.SRU. SetInfo1 and
                                        // SetInfo2 pass the supplier details from the registry.
                                        WinSkattExportSRU.WinSkattExportSRU exportSRU = new WinSkattExportSRU.WinSkattExportSRU(writer, enhet, datakatalog + @"\" + dr[8].ToString(), isEtjanst, formmodel, basInfo);
                                        exportSRU.SetInfo1(orgnr, foretag, gatuadress, postnr, postort);
                                        exportSRU.SetInfo2(avdelning, namn_sru_fil, epost, telefon, fax);

                                        // Only when DoExport reports success does the row get
                                        // today's date in column 4. With cb_satt_status checked it
                                        // also gets the label "Lämnad till SKV" in column 2,
                                        // matching the status "8" written into the file.
                                        if (exportSRU.DoExport(isEtjanst))
                                        {
                                            dr[4] = DateTime.Today.Date.ToShortDateString();
                                            if ((bool)cb_satt_status.IsChecked)
                                            {
                                                SetStatusAndDateExported(datakatalog + @"\" + dr[8].ToString(), true);
                                                dr[2] = "Lämnad till SKV";
                                            }
                                            else
                                            {
                                                SetStatusAndDateExported(datakatalog + @"\" + dr[8].ToString(), false);
                                            }

                                            // update the orginial data
                                            for (int orgCounter = 0; orgCounter < fullDataTable.Rows.Count; orgCounter++)
                                            {
                                                DataRow dr_orginal = fullDataTable.Rows[orgCounter];
                                                if (dr_orginal[0].ToString() == dr[0].ToString() && dr_orginal[1].ToString() == dr[1].ToString() && dr_orginal[8].ToString() == dr[8].ToString())
                                                {
                                                    dr_orginal[4] = dr[4].ToString();
                                                    dr_orginal[2] = dr[2].ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                                itemsCounter += 1;
                            }
                        }
                        LoadingDlg.ForceClose();
                        // Clearing all visible marks also resets tb_antal_mark to zero, so a
                        // second click does not re-export.
                        MarkAll(false);
                    }

                    // The end marker goes through a second exporter that wraps the same writer,
                    // whenever BLANKETTER.SRU exists at the target.
                    if (File.Exists(enhet + @"\BLANKETTER.SRU"))
                    {
                        WinSkattExportSRU.WinSkattExportSRU exportSRU2 = new WinSkattExportSRU.WinSkattExportSRU(writer);
                        exportSRU2.WriteStr("#FIL_SLUT");
                    }
                    // BLANKETTER.SRU must be closed here because the writer variable is reused for
                    // INFO.SRU.
                    if (writer != null)
                        writer.Close();

                    try
                    {
                        // INFO.SRU is written with windows-1252, while BLANKETTER.SRU uses
                        // ISO8859-1 on both routes.
                        writer = new StreamWriter(enhet + @"\INFO.SRU", false, System.Text.Encoding.GetEncoding("windows-1252"));
                    }
                    catch (Exception ex2)
                    {
                        WinSkattMain.LogException(ex2);
                        QuickMessage.Show("BL Skatt misslyckades att skriva till exportfilen, loggfil över felet har skapats. Kontakta programvaruleverantören");
                        okToWrite = false;
                    }

                    if (okToWrite)
                    {
                        WinSkattExportSRU.WinSkattExportSRU exportSRU = new WinSkattExportSRU.WinSkattExportSRU(writer);
                        exportSRU.SetInfo1(orgnr, foretag, gatuadress, postnr, postort);
                        exportSRU.SetInfo2(avdelning, namn_sru_fil, epost, telefon, fax);
                        // INFO.SRU is built only from the supplier details, so it is written even
                        // when no declaration exported successfully.
                        exportSRU.CreateInfoSru();

                        if (writer != null)
                            writer.Close();

                        if (isEtjanst)
                        {
                            // OK opens the tax agency page through Button_OverforSKV_Clicked;
                            // passing nulls works because that handler ignores its arguments.
                            QuickMessage.ReturnValue answer = QuickMessage.Show("Exportfilerna BLANKETTER.SRU och INFO.SRU är nu skapade.\nUnder din deklarationsmapp finns en mapp etjänst, under denna ligger mappar för filöverföring där filerna är sparade.\nVill du gå till Skatteverkets E-tjänstsida nu?", "Exportfiler skapade", QuickMessage.Type.OkAvbryt);
                            if (answer == QuickMessage.ReturnValue.OK)
                                Button_OverforSKV_Clicked(null, null);
                        }
                        else
                        {
                            QuickMessage.Show("Exportfilerna BLANKETTER.SRU och INFO.SRU är nu skapade till mobilt media: " + enhet, "Exportfiler skapade", QuickMessage.Type.OK);
                        }
                    }
                }
                else
                {
                    QuickMessage.Show("Alla obligatoriska uppgifter är inte ifyllda. Fyll i uppgifter för medieleverantör.", QuickMessage.Image.Error);
                    return;
                }
            }
            else
            {
                QuickMessage.Show("Du har inga filer markerade för export", QuickMessage.Image.Error);
            }
        }

        private void Button_OverforSKV_Clicked(object sender, RoutedEventArgs e)
        {
            // Reads the default value of the key. A missing value comes back as an empty string,
            // and then nothing is opened.
            string adress = GetRegValue(@"Software\BL\winsystem\internet\skatteverketAdress", "");
            if (!string.IsNullOrEmpty(adress))
            {
                System.Diagnostics.Process.Start(adress);
            }
        }

        private void Btn_bladdra_Clicked(object sender, RoutedEventArgs e)
        {
            // A Windows Forms folder browser; its starting folder is the current data folder.
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

            string sokvag = GetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data", "data");
            if (sokvag != null)
                dlg.SelectedPath = sokvag;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen folder becomes the new data folder for listing and for export.
                SetRegValue(@"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data", "data", dlg.SelectedPath);
                SetSokvag();
                // Reloads without the database prompt and binds the unfiltered table.
                SRULista();
            }
        }

        private void MouseLeftButtonDown_DoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles the selected row's mark, both in the list row and in
            // fullDataTable, then recounts the visible marks.
            if (e.ClickCount == 2)
            {
                DataRowView drView = (DataRowView)SRUList.SelectedItem;
                DataRow dr_orginal = fullDataTable.Rows.Find(drView[8]);
                if ((bool)drView[5])
                {
                    drView[5] = false;
                    dr_orginal[5] = false;
                }
                else
                {
                    drView[5] = true;
                    dr_orginal[5] = true;
                }
                UpdateSelectedCount();
            }
        }

        /// <summary>
        /// The checkbox named cb_header marks or clears all visible rows through MarkAll. A row
        /// checkbox's DataContext is its DataRowView, and the row's current column-5 value is
        /// copied to the fullDataTable row found by file name, then the count is updated.
        /// </summary>
        private void Cb_Clicked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb.Name != null && cb.Name == "cb_header")
            {
                MarkAll((bool)cb.IsChecked);
            }
            else
            {
                DataRowView drView = cb.DataContext as DataRowView;
                DataRow dr_orginal = fullDataTable.Rows.Find(drView[8]);
                if ((bool)drView[5])
                {
                    dr_orginal[5] = true;
                }
                else
                {
                    dr_orginal[5] = false;
                }
                UpdateSelectedCount();
            }
        }

        private void Urval_cb_clicked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // cb_klara and cb_underskrivna exclude each other: checking one clears the other, and
            // unchecking changes nothing else. Every click refilters.
            if (cb.Name == "cb_klara")
            {
                if ((bool)cb.IsChecked)
                {
                    if ((bool)cb_underskrivna.IsChecked)
                        cb_underskrivna.IsChecked = false;
                }
            }
            else
            {
                if ((bool)cb.IsChecked)
                {
                    if ((bool)cb_klara.IsChecked)
                        cb_klara.IsChecked = false;
                }
            }
            SorteraUt(DatumFran.Text, DatumTill.Text);
        }

        private void SorteraUt_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Selection events can arrive before SRULista has built the table, for example while
            // the markup loads; this guard prevents filtering a missing table.
            if (fullDataTable == null)
                return;
            SorteraUt(DatumFran.Text, DatumTill.Text);
        }

        private void Datum_Changed(object sender, SelectionChangedEventArgs e)
        {
            if (fullDataTable == null)
                return;
            SorteraUt(DatumFran.Text, DatumTill.Text);
        }

        /// <summary>
        /// Rebuilds currentTable from fullDataTable. A row is kept only if it passes the status
        /// checkboxes, the Urval combo, the export-state rule and the date range. Imported rows
        /// keep their marks. The header checkbox is left checked only if every shown row is marked,
        /// including when no row passes.
        /// </summary>
        private void SorteraUt(string datumFran, string datumTill)
        {
            if (fullDataTable == null)
                return;

            // Clone copies the schema and primary key but no rows.
            currentTable = fullDataTable.Clone();
            cb_header.IsChecked = true;

            var valdaUrval = ComboBox_Urval.SelectedItem;
            int urvalindex = ComboBox_Urval.SelectedIndex;
            bool klaraUrval = (bool)cb_klara.IsChecked;
            bool underskrivnaUrval = (bool)cb_underskrivna.IsChecked;
            ComboBoxItem cbi = ComboBox_SorteraUt.SelectedItem as ComboBoxItem;
            // The rule is matched on the combo item's text, so changing those texts in the markup
            // changes the filtering; text that matches no rule leaves every row out.
            String selectedRuleSort = cbi.Content.ToString();

            for (int i = 0; i < fullDataTable.Rows.Count; i++)
            {
                bool hamtaFil = false;
                bool okToHamtaOchExportera = true;
                DataRow dr_temp = fullDataTable.Rows[i];

                // cb_klara keeps rows labelled Klar, Underskriven, Lämnad till SKV or Hos klient.
                // Otherwise cb_underskrivna keeps only Underskriven, and with neither checked
                // every status passes.
                if (klaraUrval)
                {
                    okToHamtaOchExportera = false;
                    if (dr_temp[2].ToString() == "Klar" || dr_temp[2].ToString() == "Underskriven" || dr_temp[2].ToString() == "Lämnad till SKV" || dr_temp[2].ToString() == "Hos klient")
                        okToHamtaOchExportera = true;
                }
                else
                {
                    if (underskrivnaUrval)
                    {
                        if (dr_temp[2].ToString() != "Underskriven")
                            okToHamtaOchExportera = false;
                    }
                }

                // Index 1 of the Urval combo keeps only files flagged to be filed via SRU.
                if (urvalindex == 1)
                {
                    if (!(bool)dr_temp[6])
                        okToHamtaOchExportera = false;
                }

                // The rules in turn: "Alla exporterbara" keeps files containing an exportable
                // form, and "Exporterade" keeps files with an export date. "Ej exporterade" keeps
                // exportable files without one, and "Inga blanketter för export" keeps files with
                // no exportable form.
                if (selectedRuleSort == "Alla exporterbara")
                {
                    if ((bool)dr_temp[7])
                        hamtaFil = true;
                }
                else
                {
                    if (selectedRuleSort == "Exporterade")
                    {
                        if (dr_temp[4].ToString() != "")
                            hamtaFil = true;
                    }
                    else
                    {
                        if (selectedRuleSort == "Ej exporterade")
                        {
                            if (dr_temp[4].ToString() == "" && (bool)dr_temp[7])
                                hamtaFil = true;
                        }
                        else
                        {
                            if (selectedRuleSort == "Inga blanketter för export")
                            {
                                if (!(bool)dr_temp[7])
                                    hamtaFil = true;
                            }
                        }
                    }
                }

                long datumFranLong = 0;
                long datumTillLong = 0;
                // Dates are compared as numbers once hyphens are removed, which orders correctly
                // for year-month-day text: yyyy-MM-dd becomes the number yyyyMMdd. A bound that
                // does not parse stays 0.
                long.TryParse(datumFran.Replace("-", ""), out datumFranLong);
                long.TryParse(datumTill.Replace("-", ""), out datumTillLong);
                string dr_temp_kollatDatum = dr_temp[3].ToString().Replace("-", "");
                // Under the "Exporterade" rule the range applies to the export date; every other
                // rule uses the changed date.
                if (selectedRuleSort == "Exporterade")
                    dr_temp_kollatDatum = dr_temp[4].ToString().Replace("-", "");

                if (okToHamtaOchExportera)
                {
                    if (hamtaFil)
                    {
                        // int.Parse runs only for rows that passed the other filters; under
                        // "Exporterade" those rows have a non-empty export date.
                        if (datumFranLong <= int.Parse(dr_temp_kollatDatum) && datumTillLong >= int.Parse(dr_temp_kollatDatum))
                        {
                            if (!(bool)dr_temp[5])
                                cb_header.IsChecked = false;
                            currentTable.ImportRow(dr_temp);
                        }
                    }
                }
            }
            // Renumbers the shown rows 1, 2, 3… in filter order so the Rad column has no gaps.
            for (int rad = 0; rad < currentTable.Rows.Count; rad++)
            {
                DataRow dr = currentTable.Rows[rad];
                dr[9] = rad + 1;
            }

            UpdateSelectedCount();

            SRUList.DataContext = currentTable;
            SRUList.UpdateLayout();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            DataRowView drView = (DataRowView)SRUList.SelectedItem;

            // If any visible row is still marked, asks once whether to leave without exporting.
            // Avbryt keeps the dialog open, and any other answer breaks out and closes it.
            for (int i = 0; i < currentTable.Rows.Count; i++)
            {
                DataRow dr = currentTable.Rows[i];
                if ((bool)dr[5])
                {
                    QuickMessage.ReturnValue answer = QuickMessage.Show("Vill du verkligen lämna dialogen utan att göra exporten?", "", QuickMessage.Type.OkAvbryt, QuickMessage.Image.Question, false, "NEJ");
                    if (answer != QuickMessage.ReturnValue.Avbryt)
                        break;
                    else
                        return;
                }
            }

            // A close through Ok reports no cancellation, even when marked rows were left
            // unexported.
            Cancel = false;
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Reports cancellation through the static flag and closes without any check for marked
            // rows.
            Cancel = true;
            this.Close();
        }
    }
}
