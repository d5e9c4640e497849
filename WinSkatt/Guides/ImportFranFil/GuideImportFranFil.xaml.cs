/*
 * Drives a WPF wizard window that lists the saved files of one extension from a folder so that one
 * can be picked for import. OppnaFile runs when the window loads and again after a folder is
 * chosen. It reads the folder from a registry value, deserializes each matching file into
 * FileCollection and restores the last saved column sort. Selecting a row imports that file
 * through WinSkattMain to fill a second list with its forms. Finish copies the row's path into
 * openPath. OppnaFile reads regKeyInne, regKeySettings and extensionInne during loading, so they
 * need values before the window is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Wizard;
using Microsoft.Win32;
using CoreInfo;
using CorePrintEngine;
using CoreUtilities;
using WinSkattDialogs;
using WinSkattMainClass;
using LoadingDlg = CoreSharedResources.Dialogs.LoadingDlg;
using QuickMessage = CoreSharedResources.Dialogs.QuickMessage;
using FileSerializer = CoreFileSerializer.FileSerializer;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;

namespace WinSkatt.Guides.ImportFranFil
{
  /// <summary>
  /// Interaction logic for GuideImportFranFil.xaml
  /// </summary>
  public partial class GuideImportFranFil : RibbonWindow
  {
    /// <summary>
    /// Backing list for FileListViewInnevarande. OppnaFile clears and refills it, but attaches it
    /// as ItemsSource only when at least one file was found.
    /// </summary>
    private ObservableCollection<FileList> FileCollection = new ObservableCollection<FileList>();
    /// <summary>
    /// Row whose file was last imported into the form list. File_Finish does nothing while it is
    /// null.
    /// </summary>
    private FileList FileListSelectedRow = null;

    /// <summary>
    /// Direction of the current sort, restored from the registry on load and flipped by repeated
    /// header clicks.
    /// </summary>
    private ListSortDirection lastDirection;

    /// <summary>
    /// OppnaFile sets oppna to true on every call and File_Cancel clears it. OppnaFile also clears
    /// oppnaEgen.
    /// </summary>
    public bool oppna { get; set; }
    public bool oppnaEgen { get; set; }
    public bool oppnaAvancerat { get; set; }
    public bool oppnaEgenOK { get; set; }

    /// <summary>
    /// Filled by File_Finish with the full path of the chosen file.
    /// </summary>
    public string openPath = "";
    /// <summary>
    /// When non-empty, only files whose personal number equals this value are listed.
    /// </summary>
    public string importedPnoBLA = "";
    private List<Blankett> BlankettCollection = new List<Blankett>();
    private string dataFolder = "";

    string _filterString = "";
    public string FilterString
    {
        get { return _filterString; }
        set { _filterString = value; }
    }

    /// <summary>
    /// Default view over FileCollection, captured in OppnaFile. The search box does nothing until
    /// this view exists.
    /// </summary>
    public ICollectionView _fileListViewCollection;
    public GuideImportFranFil()
    {
        InitializeComponent();
    }
    
    /// <summary>
    /// Only these headers react to clicks. They are also used as SortDescription property names, so
    /// each must match a FileList property.
    /// </summary>
    ArrayList headerArray = new ArrayList() { "Företag", "Filnamn", "Orgnr", "Kundnr", "Fildatum" };
    /// <summary>
    /// Column sorted now and the column sorted before it. Sort uses the pair to move the arrow
    /// template from the old header to the new one.
    /// </summary>
    private GridViewColumn headerClicked = null;
    private GridViewColumn lastHeaderClicked = null;

    /// <summary>
    /// Total file count and listed-file count from the last non-empty load. Together with the path
    /// tooltip they let OppnaFile skip rescanning an unchanged folder.
    /// </summary>
    int fileCountFolderInnevarande = 0;
    int fileCountBokslutsFilerInnevarande = 0;
    public string regKeyInne = "";
    public string regKeySettings = "";
    public string extensionInne = "";
    /// <summary>
    /// Registers the window with the shared dialog manager, then loads the saved default folder.
    /// </summary>
    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
      CoreSharedResources.Dialogs.CoreDialogFunctions.DialogInitializeManager.Add(this);

      OppnaFile();
    }

    /// <summary>
    /// Focuses the search box and shows the window modally, so this call returns only after the
    /// wizard closes.
    /// </summary>
    public void InitGuide(RoutedEventArgs e)
    {
      tBoxSok.Focus();
      ShowDialog();
    }

    /// <summary>
    /// Builds a six-column report from the rows in the list's default view, so the current search
    /// filter and sort order carry into the printout. Each row becomes one string numbered from 1,
    /// with its cells joined by "¤" in column order.
    /// </summary>
    private void SkrivUt(object sender, RoutedEventArgs e)
    {
      Report printDialog = new Report();
      printDialog.UserData = new List<string>();
      printDialog.Columns = new List<Column>();

      Column col1 = new Column();
      col1.Bredd = 30;
      col1.Rubrik = "Rad";
      printDialog.Columns.Add(col1);

      Column col2 = new Column();
      col2.Bredd = 190;
      col2.Rubrik = "Namn";
      printDialog.Columns.Add(col2);

      Column col3 = new Column();
      col3.Bredd = 190;
      col3.Rubrik = "Filnamn";
      printDialog.Columns.Add(col3);

      Column col4 = new Column();
      col4.Bredd = 85;
      col4.Rubrik = "Orgnr";
      printDialog.Columns.Add(col4);

      Column col5 = new Column();
      col5.Bredd = 65;
      col5.Rubrik = "Kundnr";
      printDialog.Columns.Add(col5);

      Column col6 = new Column();
      col6.Bredd = 75;
      col6.Rubrik = "Fildatum";
      printDialog.Columns.Add(col6);

          // Nothing is previewed when the list has never been filled.
          ListView v = FileListViewInnevarande;
          if (v.ItemsSource == null)
            return;

          ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(v.ItemsSource);
          if (dataView == null)
            return;

          int counter = 0;

          foreach (FileList item in dataView)
          {
              string rowStr = "";

              rowStr = (counter + 1).ToString() +
                "¤" + item.Företag +
                "¤" + item.Filnamn +
                "¤" + item.Orgnr +
                "¤" + item.Kundnr +
                "¤" + item.Fildatum;

              printDialog.UserData.Add(rowStr);

              counter++;
          }

      PreviewDialog.printDialogUserData = printDialog;
      PreviewDialog.Show("LISTA");
    }

    /// <summary>
    /// Opens a folder for this session only. The dialog starts at the saved folder, but unlike
    /// AndraStandardPlats the choice is not written back to the registry.
    /// </summary>
    private void OppnaAnnan(object s, RoutedEventArgs e)
    {
      FolderBrowserDialog fbd = new FolderBrowserDialog();
      ModifyRegistry reg = new ModifyRegistry();
      reg.BaseRegistryKey = Registry.CurrentUser;
      reg.SubKey = regKeyInne;

      string data = reg.Read("data");
      if (data != null && data.Length > 0)
        fbd.SelectedPath = data;
      else
        fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

      if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        data = fbd.SelectedPath;

        OppnaFile(data);
        e.Handled = true;
      }
    }

    /// <summary>
    /// Writes the chosen folder to the "data" value under regKeyInne before loading it, so later
    /// OppnaFile calls without a path use the new folder.
    /// </summary>
    private void AndraStandardPlats(object s, RoutedEventArgs e)
    {
      FolderBrowserDialog fbd = new FolderBrowserDialog();

      fbd.Description = "Markera den mapp du vill öppna filer från";

      ModifyRegistry modReg = new ModifyRegistry();
      modReg.BaseRegistryKey = Registry.CurrentUser;
      modReg.SubKey = regKeyInne;
      string data = modReg.Read("data");

      if (data != null && data.Length > 0)
        fbd.SelectedPath = data;
      else
        fbd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

      if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        data = fbd.SelectedPath;

        modReg.SubKey = regKeyInne;
        modReg.Write("data", data);

        OppnaFile(data);
      }
      e.Handled = true;
    }

    /// <summary>
    /// Rebuilds the file list from a folder, then either restores the saved sort and enables Finish
    /// or warns and returns to Page1 when no file is listed.
    /// </summary>
    public void OppnaFile(string pathTofiles = "")
    {
      Mouse.SetCursor(Cursors.Wait);
      oppna = true;
      oppnaEgen = false;

      ModifyRegistry reg = new ModifyRegistry();
      reg.BaseRegistryKey = Registry.CurrentUser;
      reg.SubKey = regKeyInne;
      dataFolder = reg.Read("data");
      string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      string extension = extensionInne;

      // A saved folder that is missing or no longer exists falls back to the personal folder, and
      // an explicit path overrides both.
      if (dataFolder == "" || dataFolder == null || !Directory.Exists(dataFolder))
        dataFolder = personalFolder;
      
      if (pathTofiles.Length > 0)
        dataFolder = pathTofiles;

      DirectoryInfo di = new DirectoryInfo(dataFolder);
      FileInfo[] infoFiles = di.GetFiles();

      //Lagg till info i filelista
      List<object> fileContent = null;

      // Skips the rebuild when the folder path, its total file count and the listed count all
      // match the last load. For example, reopening the same folder of 12 files with 4 listed only
      // shows the labels again.
      if (infoFiles.Length == fileCountFolderInnevarande &&
          fileCountBokslutsFilerInnevarande == FileCollection.Count &&
          (tBlockSokvag.ToolTip as string) == dataFolder)
      {
        tBlockSokvag.Visibility = Visibility.Visible;
        tBlockAntal.Visibility = Visibility.Visible;
        Mouse.SetCursor(Cursors.Arrow);
      return;
      }

      FileCollection.Clear();

      // The progress dialog appears only for folders with five or more files, and it advances once
      // per file, matching or not.
      if (infoFiles.Length >= 5)
        LoadingDlg.Open(infoFiles.Length, false);

      int rowcount = 0;
      foreach (var item in infoFiles)
      {
        rowcount++;
        string filePathname = item.DirectoryName + @"\" + item.Name;

        // EndsWith here is a case-sensitive comparison, so a file is read only when its name ends
        // in exactly the extension text.
        if (item.Name.EndsWith(extension))
        {
          // Element 0 holds the header list. Files with a _programVersion entry are read by entry
          // name; others are read from positions 1, 2 and 3 as number, name and customer number.
          // Any file that throws while being read is left out with no message.
          try
          {
            fileContent = FileSerializer.Deserialize(filePathname, false, false);
            var arrFileContent = fileContent[0] as List<object>;

            if (BasInfo.GetValueByName("_programVersion", arrFileContent) != null)
            {
              string personNo = BasInfo.GetValueByName("_personNo", arrFileContent);
              string name = BasInfo.GetValueByName("_name", arrFileContent);
              string customNo = BasInfo.GetValueByName("_customNo", arrFileContent);

              // A non-empty importedPnoBLA limits the list to files with that personal number;
              // otherwise every readable file is added.
              if (importedPnoBLA != "")
              {
                if (importedPnoBLA == personNo)
                {
                  FileCollection.Add(new FileList()
                  {
                    Företag = name,
                    Filnamn = item.Name,
                    Orgnr = personNo,
                    Kundnr = customNo,
                    Fildatum = item.LastWriteTime.Date.ToShortDateString(),
                    FilePath = filePathname
                  });
                }
              }
              else
              {
                FileCollection.Add(new FileList()
                {
                  Företag = name,
                  Filnamn = item.Name,
                  Orgnr = personNo,
                  Kundnr = customNo,
                  Fildatum = item.LastWriteTime.Date.ToShortDateString(),
                  FilePath = filePathname
                });
              }
            }

            else
            {
              if (importedPnoBLA != "")
              {
                if (importedPnoBLA == arrFileContent[1].ToString())
                {
                  FileCollection.Add(new FileList()
                  {
                    Företag = arrFileContent[2].ToString(),
                    Filnamn = item.Name,
                    Orgnr = arrFileContent[1].ToString(),
                    Kundnr = arrFileContent[3].ToString(),
                    Fildatum = item.LastWriteTime.Date.ToShortDateString(),
                    FilePath = filePathname
                  });
                }
              }
              else
              {
                FileCollection.Add(new FileList()
                {
                  Företag = arrFileContent[2].ToString(),
                  Filnamn = item.Name,
                  Orgnr = arrFileContent[1].ToString(),
                  Kundnr = arrFileContent[3].ToString(),
                  Fildatum = item.LastWriteTime.Date.ToShortDateString(),
                  FilePath = filePathname
                });
              }
            }
          }
          catch { }

          if (LoadingDlg.IsOpen())
            LoadingDlg.SetText(item.Name);
        }

        if(LoadingDlg.IsOpen())
          LoadingDlg.SetCurrentElement(rowcount);
      }

      // Paths over 55 characters show only their last 55 characters after "...", so a 70-character
      // path loses its first 15. The tooltip keeps the full path and serves as the folder check
      // for the skip test above.
      if (dataFolder.Length > 55)
      {
        tBlockSokvag.Text = "..." + dataFolder.Substring(dataFolder.Length - 55);
        tBlockSokvag.ToolTip = dataFolder;
      }
      else
      {
        tBlockSokvag.Text = dataFolder;
        tBlockSokvag.ToolTip = dataFolder;
      }

      tBlockSokvag.Visibility = Visibility.Visible;

      tBlockAntal.Text = FileCollection.Count.ToString();
      tBlockAntal.Visibility = Visibility.Visible;

      #region Fixa listvy

      if (FileCollection.Count > 0)
      {
        // Clearing ItemsSource before reassigning makes the ListView rebind to the same collection
        // instance.
        FileListViewInnevarande.ItemsSource = null;
        FileListViewInnevarande.ItemsSource = FileCollection;
        _fileListViewCollection = CollectionViewSource.GetDefaultView(FileListViewInnevarande.ItemsSource);

        FileListViewInnevarande.SelectedIndex = 0;

        // The counts are stored only when files were listed, so an empty folder is rescanned on
        // every call.
        fileCountFolderInnevarande = infoFiles.Length;
        fileCountBokslutsFilerInnevarande = FileCollection.Count;

        // Företag starts with the up arrow. A previously sorted header other than Företag loses
        // its arrow.
        Företag.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
        if (lastHeaderClicked != null)
        {
            if (lastHeaderClicked.Header.ToString() != "Företag")
                lastHeaderClicked.HeaderTemplate = null;
            lastHeaderClicked = headerClicked;
        }

        reg.SubKey = regKeySettings;
        // The saved sort has the form "<column>-<Direction>", for example "Filnamn-Descending". A
        // missing value, or one without "-", falls back to ascending by Företag.
        string savedColumnSort = reg.Read("OpenFileSavedColumn");
        if (savedColumnSort == null || !savedColumnSort.Contains("-"))
          savedColumnSort = "Företag-Ascending";
        string col2Sort = savedColumnSort.Split('-')[0];
        ListSortDirection wayToSort = ListSortDirection.Ascending;
        if (savedColumnSort.Split('-')[1] == "Descending")
          wayToSort = ListSortDirection.Descending;
        lastDirection = wayToSort;
        Sort(col2Sort, wayToSort);

        wizard.ButtonContainer.FinishButton.IsEnabled = true;
      }
      else
      {
        // With nothing listed, the wizard goes back to Page1 and Finish stays disabled until a
        // folder yields files.
        QuickMessage.Show("Vald mapp innehåller inga filer. Välj en annan mapp!", "Filer saknas i mappen!",
        QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");

        //Go to file
        WizardCommands.GoToPage.Execute("Page1", wizard);
        wizard.ButtonContainer.FinishButton.IsEnabled = false;
      }

      if (LoadingDlg.IsOpen())
        LoadingDlg.ForceClose();
      Mouse.SetCursor(Cursors.Arrow);
      #endregion Fixa listvy
    }

    /// <summary>
    /// Each edit replaces the filter with one for the new text, and an empty box removes filtering.
    /// </summary>
    public void tBoxSokChanged(object sender, TextChangedEventArgs e)
    {
        TextBox tBox =sender as TextBox;
        if(tBox == null || _fileListViewCollection == null) return;
        _filterString = tBox.Text;
        if (_filterString.Length > 0)
        {
            _fileListViewCollection.Filter = new Predicate<Object>(AllFilter);
            (_fileListViewCollection as CollectionView).Refresh();
        }
        else
            _fileListViewCollection.Filter = null;
    }

    /// <summary>
    /// Case-insensitive substring match over all five visible columns; a row is kept when any
    /// column contains the search text.
    /// </summary>
    private bool AllFilter(object item)
    {
        FileList si = item as FileList;
            return (si.Företag as string).ToLower().Contains(FilterString.ToLower()) || (si.Filnamn as string).ToLower().Contains(FilterString.ToLower()) ||
                   (si.Orgnr as string).ToLower().Contains(FilterString.ToLower()) || (si.Kundnr as string).ToLower().Contains(FilterString.ToLower()) ||
                   (si.Fildatum as string).ToLower().Contains(FilterString.ToLower())
                   ;

    }

    /// <summary>
    /// Imports the selected file and, when the import reports success, lists every form in
    /// parse_info[1] whose series is FORMS. The names of multiple forms get " multipel ", the
    /// multiple number and the text from P_BILAGEHANTERARE appended. A failed import leaves the
    /// previous form list in place.
    /// </summary>
    private void FileListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ListView v = sender as ListView;
      if (v != null)
      {
        FileListSelectedRow = v.SelectedItem as FileList;

        if (FileListSelectedRow != null)
        {
          Mouse.SetCursor(Cursors.Wait);

          List<object> parse_info = new List<object>();
          bool isValid = WinSkattMain.Instance.ImportFile(FileListSelectedRow.FilePath, ref parse_info);
          if (isValid)
          {
            FileListViewBlanketter.ItemsSource = null;
            BlankettCollection.Clear();

            CoreFormModel.FormModel formModel = parse_info[1] as CoreFormModel.FormModel;
            for (int i = 0; i < formModel.Formlist.Count; i++)
            {
              CoreFormModel.Form form = formModel.Formlist[i] as CoreFormModel.Form;
              FormInformation.FormInfo.Serie serie = (FormInformation.FormInfo.Serie)(int)CoreInfo.ApplicationInfo.FormInfo.GetSerie(form.FormNo);
              if (serie == FormInformation.FormInfo.Serie.FORMS)
              {
                string multpltext = P_BILAGEHANTERARE.GetNameFromForm(form.FormNo, form.MultNo, formModel);
                
                Blankett b = new Blankett();
                b.BlankettNamn = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo));
                if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(form.FormNo))
                  b.BlankettNamn = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo)) + " multipel " + form.MultNo + multpltext;
                b.formNo = form.FormNo;
                b.multNo = form.MultNo;
                BlankettCollection.Add(b);
              }
            }

            // An empty result leaves ItemsSource null, so the previous file's forms are not shown.
            if (BlankettCollection.Count > 0)
            {
              FileListViewBlanketter.ItemsSource = BlankettCollection;
            }
            FileListViewBlanketter.SelectedItems.Clear();
        }

          Mouse.SetCursor(Cursors.Arrow);
        }//if != null
      }
    }

    /// <summary>
    /// Clearing oppna tells the caller that no file was chosen.
    /// </summary>
    private void File_Cancel(object s, RoutedEventArgs e)
    {
      oppna = false;
    }

    /// <summary>
    /// Re-reads the current selection before use, because FileListSelectedRow only shows that some
    /// row was selected earlier. openPath is set only when the finish text contains "Importera",
    /// and the wizard moves to finishPage2 before finishing.
    /// </summary>
    private void File_Finish(object s, RoutedEventArgs e)
    {
      if (FileListSelectedRow != null)
      {
        FileListSelectedRow = FileListViewInnevarande.SelectedItem as FileList;

        if (wizard.FinishButtonText.Contains("Importera"))
          openPath = FileListSelectedRow.FilePath;

        WizardCommands.GoToPage.Execute("finishPage2", wizard);

        wizard.ExecuteFinish();
      }
    }
    
    #region Sorting Column Header
    /// <summary>
    /// A different column sorts descending first, and clicking the same column again flips the
    /// direction: Orgnr gives Descending, then Orgnr again gives Ascending.
    /// </summary>
    private void GridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
    {
      GridViewColumnHeader column = (e.OriginalSource as GridViewColumnHeader);
      if (column != null && column.Column != null)
      {
        headerClicked = column.Column;
        string columnToSort = headerClicked.Header.ToString();
        if (headerClicked != null && headerArray.IndexOf(columnToSort, 0) > -1)
        {
          ListSortDirection direction;

          if (headerClicked != lastHeaderClicked)
            direction = ListSortDirection.Descending;
          else if (lastDirection == ListSortDirection.Descending)
            direction = ListSortDirection.Ascending;
          else
            direction = ListSortDirection.Descending;

          Sort(columnToSort, direction);

          lastHeaderClicked = headerClicked;
          lastDirection = direction;
        }
      }
    }

    /// <summary>
    /// Finds the grid column with the matching header, moves the arrow template to it and saves the
    /// choice. It then replaces any earlier sort description with one on the matching FileList
    /// property and selects the first row.
    /// </summary>
    private void Sort(string columnToSort, ListSortDirection direction)
    {
      ListView v = null;
      v = FileListViewInnevarande;

      if (v.ItemsSource == null)
        return;
      ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(v.ItemsSource);
      
      if (dataView == null)
        return;

      GridView gridView = FindName("FileGridView") as GridView;
      for (int i = 0; i < gridView.Columns.Count; i++)
      {
        GridViewColumn column = gridView.Columns[i];
        if (column.Header.ToString() == columnToSort)
        {
          // lastHeaderClicked is seeded only when no header has been sorted yet, so the first sort
          // has no older arrow to clear.
          if (headerClicked == null)
            lastHeaderClicked = column;
          headerClicked = column;
          break;
        }
      }

      if (direction == ListSortDirection.Ascending)
        headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
      else
        headerClicked.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

      // Remove arrow from previously sorted header 
      if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
      {
        lastHeaderClicked.HeaderTemplate = null;
      }

      // Företag gets its arrow directly during loading, outside the header pair, so it is cleared
      // separately whenever another column is sorted.
      if (Företag.HeaderTemplate != null)
      {
        if (headerClicked.Header.ToString() != "Företag")
        {
          Företag.HeaderTemplate = null;
        }
      }
      
      string wayToSortColumn = "";
      if (direction == ListSortDirection.Ascending)
        wayToSortColumn = "Ascending";
      else
        wayToSortColumn = "Descending";

      ModifyRegistry reg = new ModifyRegistry();
      reg.BaseRegistryKey = Registry.CurrentUser;
      reg.SubKey = regKeySettings;
      // Uses the "<column>-<Ascending|Descending>" format that OppnaFile parses on the next load.
      reg.Write("OpenFileSavedColumn", columnToSort + "-" + wayToSortColumn);

      dataView.SortDescriptions.Clear();
      SortDescription sd = new SortDescription(columnToSort, direction);
      dataView.SortDescriptions.Add(sd);
      dataView.Refresh();

      v.SelectedIndex = 0;
    }
    #endregion
  }

  /// <summary>
  /// One form in the form list: its display name plus its form and multiple numbers.
  /// </summary>
  public class Blankett
  {
    public string blankettNamn;

    public long formNo;
    public long multNo;

    public string BlankettNamn
    {
      get { return blankettNamn; }
      set { blankettNamn = value; }
    }
  }

  /// <summary>
  /// One row of the file list. Its property names are used as sort keys through the header texts.
  /// </summary>
  public class FileList
  {
    public string foretag;
    public string filnamn;
    public string orgnr;
    public string kundnr;
    public string fildatum;
    public string filepath;
    public string namn;
    public string Företag
    {
      get { return foretag; }
      set { foretag = value; }
    }
    public string Filnamn
    {
      get { return filnamn; }
      set { filnamn = value; }
    }
    public string Orgnr
    {
      get { return orgnr; }
      set { orgnr = value; }
    }
    public string Kundnr
    {
      get { return kundnr; }
      set { kundnr = value; }
    }
    public string Fildatum
    {
      get { return fildatum; }
      set { fildatum = value; }
    }
    public string FilePath
    {
      get { return filepath; }
      set { filepath = value; }
    }
    public string Namn
    {
      get { return namn; }
      set { namn = value; }
    }
  }
}
