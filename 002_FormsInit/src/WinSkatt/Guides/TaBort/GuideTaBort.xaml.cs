using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using CoreSharedResources.Dialogs;
using CoreUtilities;
using WinSkattMainClass;

namespace WinSkatt.Guides.TaBort
{
    /// <summary>
    /// "Ta bort" on the file menu: lists the returns (.dek3) of the data folder the open guide
    /// reads, and deletes the ones the user marks once he has confirmed it. The return that is
    /// open is not deleted.
    /// </summary>
    public partial class GuideTaBort : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        private const string regKeyInne = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
        private const string extensionInne = ".dek3";

        /// The folder the listed files are in.
        private string dataFolder = "";

        public GuideTaBort()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralGuideFunctions.DialogInitializeManager.Add(this);
            FillFileList();
        }

        /// <summary>
        /// The files of the data folder ("data" under the registry key; Documents when none is
        /// set), by name.
        /// </summary>
        private void FillFileList()
        {
            ModifyRegistry modRegEdit = new ModifyRegistry();
            modRegEdit.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modRegEdit.SubKey = regKeyInne;
            dataFolder = modRegEdit.Read("data");
            if (dataFolder == null || dataFolder == "")
                dataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            FileListBox.Items.Clear();
            if (!Directory.Exists(dataFolder))
                return;

            List<string> names = new List<string>();
            foreach (FileInfo file in new DirectoryInfo(dataFolder).GetFiles("*" + extensionInne))
                names.Add(file.Name);
            names.Sort(StringComparer.CurrentCultureIgnoreCase);
            foreach (string name in names)
                FileListBox.Items.Add(name);
        }

        private void TaBort(object sender, RoutedEventArgs e)
        {
            if (FileListBox.SelectedItems.Count == 0)
            {
                QuickMessage.Show("Markera de filer du vill ta bort.", "Ta bort", QuickMessage.Type.OK, QuickMessage.Image.Information);
                return;
            }

            if (QuickMessage.Show("Vill du ta bort " + FileListBox.SelectedItems.Count + " markerade fil(er)?", "Ta bort", QuickMessage.Type.YesNo, QuickMessage.Image.Question) != QuickMessage.ReturnValue.Yes)
                return;

            string openFile = WinSkattMain.Instance.FileName;
            foreach (object item in FileListBox.SelectedItems)
            {
                string path = Path.Combine(dataFolder, item.ToString());
                if (!string.IsNullOrEmpty(openFile) && string.Equals(Path.GetFullPath(path), Path.GetFullPath(openFile), StringComparison.OrdinalIgnoreCase))
                {
                    QuickMessage.Show("Filen " + item + " är öppen och tas inte bort. Stäng den först.", "Ta bort", QuickMessage.Type.OK, QuickMessage.Image.Warning);
                    continue;
                }
                try
                {
                    File.Delete(path);
                }
                catch (Exception ex)
                {
                    WinSkattMain.LogException(ex);
                    QuickMessage.Show("Filen " + item + " kunde inte tas bort.", "Ta bort", QuickMessage.Type.OK, QuickMessage.Image.Error);
                }
            }
            FillFileList();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
