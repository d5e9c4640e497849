using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;
using WinSkatt.Guides.Oppna;

namespace WinSkatt.Guides.TaBort
{
    /// <summary>
    /// Guide for removing saved declaration files, opened by the main window's "Ta bort". It lists
    /// the declaration files (.dek3) of the data folder as the open guide does, the user marks the
    /// ones to remove, and after a confirmation they are deleted. The file that is open is not
    /// listed.
    /// </summary>
    public partial class GuideTaBort : RibbonWindow
    {
        private const string regKeyDataFolder = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
        private const string extension = ".dek3";

        private ObservableCollection<FileList> FileCollection = new ObservableCollection<FileList>();
        private ICollectionView _fileListViewCollection;
        private string dataFolder = "";

        /// <summary>
        /// The files that were removed, after the guide has closed.
        /// </summary>
        public List<string> removedFiles = new List<string>();

        public GuideTaBort()
        {
            InitializeComponent();
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralGuideFunctions.DialogInitializeManager.Add(this);
            LoadFiles();
        }

        /// <summary>
        /// Reads the data folder (from the registry, else Documents) and lists each declaration
        /// file with the company, number and customer number saved in it. Files that cannot be
        /// read as declarations are left out.
        /// </summary>
        private void LoadFiles()
        {
            CoreUtilities.ModifyRegistry modRegEdit = new CoreUtilities.ModifyRegistry();
            modRegEdit.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modRegEdit.SubKey = regKeyDataFolder;
            dataFolder = modRegEdit.Read("data");
            if (dataFolder == null || dataFolder.Length == 0 || !Directory.Exists(dataFolder))
                dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            FileCollection.Clear();
            string openFile = WinSkattMain.Instance.FileName;
            foreach (FileInfo file in new DirectoryInfo(dataFolder).GetFiles("*" + extension))
            {
                if (openFile != null && string.Equals(Path.GetFullPath(file.FullName), openFile.Length != 0 ? Path.GetFullPath(openFile) : "", StringComparison.OrdinalIgnoreCase))
                    continue;

                try
                {
                    List<object> fileDocument = CoreFileSerializer.FileSerializer.Deserialize(file.FullName, false, true);
                    List<object> basInfo = fileDocument != null ? fileDocument[0] as List<object> : null;
                    if (basInfo == null)
                        continue;

                    FileCollection.Add(new FileList()
                    {
                        Företag = CoreInfo.BasInfo.GetValueByName("_name", basInfo),
                        Filnamn = file.Name,
                        Orgnr = CoreInfo.BasInfo.GetValueByName("_personNo", basInfo),
                        Kundnr = CoreInfo.BasInfo.GetValueByName("_customNo", basInfo),
                        Fildatum = file.LastWriteTime.Date.ToShortDateString(),
                        FilePath = file.FullName
                    });
                }
                catch (Exception ex)
                {
                    WinSkattMain.LogException(ex);
                }
            }

            FileListView.ItemsSource = FileCollection;
            _fileListViewCollection = CollectionViewSource.GetDefaultView(FileListView.ItemsSource);
            tBlockSokvag.Text = dataFolder;
            tBlockSokvag.ToolTip = dataFolder;
            tBlockAntal.Text = FileCollection.Count.ToString();
            wizard.ButtonContainer.FinishButton.IsEnabled = false;
        }

        private void FileListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            wizard.ButtonContainer.FinishButton.IsEnabled = FileListView.SelectedItems.Count != 0;
        }

        private void tBoxSokChanged(object sender, TextChangedEventArgs e)
        {
            if (_fileListViewCollection == null)
                return;

            string filter = tBoxSok.Text.ToLower();
            if (filter.Length == 0)
            {
                _fileListViewCollection.Filter = null;
            }
            else
            {
                _fileListViewCollection.Filter = item =>
                {
                    FileList file = item as FileList;
                    return (file.Företag ?? "").ToLower().Contains(filter) || file.Filnamn.ToLower().Contains(filter) ||
                        (file.Orgnr ?? "").ToLower().Contains(filter) || (file.Kundnr ?? "").ToLower().Contains(filter);
                };
            }
            _fileListViewCollection.Refresh();
        }

        private void File_Cancel(object sender, RoutedEventArgs e)
        {
            removedFiles.Clear();
        }

        /// <summary>
        /// Asks once for all marked files; on Ja they are deleted, on Nej the guide closes with
        /// nothing removed. A file that cannot be deleted is named in a message and the others are
        /// still removed.
        /// </summary>
        private void File_Finish(object sender, RoutedEventArgs e)
        {
            List<FileList> selected = new List<FileList>();
            foreach (object item in FileListView.SelectedItems)
                selected.Add(item as FileList);
            if (selected.Count == 0)
                return;

            string question = selected.Count == 1
                ? "Vill du ta bort filen " + selected[0].Filnamn + "?"
                : "Vill du ta bort de " + selected.Count.ToString() + " markerade filerna?";
            if (QuickMessage.Show(question, "Ta bort", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "") != QuickMessage.ReturnValue.Yes)
            {
                return;
            }

            foreach (FileList file in selected)
            {
                try
                {
                    File.Delete(file.FilePath);
                    removedFiles.Add(file.FilePath);
                }
                catch (Exception ex)
                {
                    WinSkattMain.LogException(ex);
                    QuickMessage.Show("Filen " + file.Filnamn + " kunde inte tas bort.", "Ta bort", QuickMessage.Type.OK, QuickMessage.Image.Error, false, "");
                }
            }
        }
    }
}
