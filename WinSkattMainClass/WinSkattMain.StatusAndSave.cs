/*
 * Tracks the declaration's work status and keeps it matched across the application data, a ribbon
 * popup button with six status radio buttons, and, when a database connection exists, a database
 * row. StatusInitialized reads AppData.Status into the radio buttons; Status_Changed writes the
 * chosen code back, stamps today's date and calls UpdateDBStatus. Ctrl plus arrow keys cycle
 * through sub-tabs and form tabs in ChangeFlik. Save writes the declaration as a .dek3 file
 * through GetSaveList and FileSerializer, with FileSerializerProgressChanged moving the loading
 * dialog that Save opens, and LogException records failures with nested inner exceptions.
 * LoadSruIndelning fills the SruIndelning table from an encrypted XML template, and GetKontoSru1
 * then looks up an SRU code for an account in that table.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using System.Linq;

using PopupButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;

using WSI = WinSkattInfo;

using CoreInfo;
using CoreUtilities;
using CoreFileSerializer;
using CoreConversionManager;
using CoreMainForm;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using System.Windows.Media.Animation;
using System.Collections.Concurrent;
using System.Windows.Documents;
using System.Printing;
using System.Data;
using CoreBotManager;
using WinSkattDialogs;

namespace WinSkattMainClass
{
    public partial class WinSkattMain
    {
        /// <summary>
        /// Turns the status code string in AppData.Status into UI state: exactly one of the six
        /// radio buttons is checked, and the popup button label is set to that button's text.
        /// Not-started ("32") and any unrecognised or null code share the same result: the first
        /// button is checked, an italic prompt label is shown instead of a button caption, and no
        /// error is raised.
        /// </summary>
        public void StatusInitialized(object sender, EventArgs e)
        {
            // Grundvärde för statusen: 32 = Ej Påbörjad

            string status = Instance.AppData.Status;
            // Filled by the switch and written to the popup button once after it, so every branch
            // needs to assign it.
            string label = "";

            // The controls are looked up by name in the main window; a renamed or missing element
            // makes FindName return null, and the first IsChecked assignment below then throws.
            RadioButton EjPaBorjad = (RadioButton)MainWindow.FindName("rpbEjPaBorjad");
            RadioButton PaBorjad = (RadioButton)MainWindow.FindName("rpbPaBorjad");
            RadioButton Inlamnad = (RadioButton)MainWindow.FindName("rpbInlamnad");
            RadioButton InlamnadSKV = (RadioButton)MainWindow.FindName("rpbInlamnadSKV");
            RadioButton Underskriven = (RadioButton)MainWindow.FindName("rpbUnderskriven");
            RadioButton HosKlient = (RadioButton)MainWindow.FindName("rpbHosklient");
            PopupButton StatusPopupButton = (PopupButton)MainWindow.FindName("rpbStatusPopupButton");

            // Codes map to buttons as "0" Påbörjad, "1" Inlämnad, "8" InlämnadSKV, "4"
            // Underskriven and "2" Hos klient; the same code-to-button pairs are used in
            // Status_Changed and UpdateDBStatus, so all three must change together.
            switch (status)
            {
                case "32":
                    EjPaBorjad.IsChecked = true;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = false;
                    label = "Ändra här...   ";
                    StatusPopupButton.FontStyle = FontStyles.Italic;
                    break;
                case "0":
                    EjPaBorjad.IsChecked = false;
                    PaBorjad.IsChecked = true;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = false;
                    // Every status other than not-started shows the radio button's own Content
                    // text in the popup, so the label follows whatever caption the XAML gives the
                    // button.
                    label = PaBorjad.Content.ToString();
                    StatusPopupButton.FontStyle = FontStyles.Normal;
                    break;
                case "1":
                    EjPaBorjad.IsChecked = false;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = true;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = false;
                    label = Inlamnad.Content.ToString();
                    StatusPopupButton.FontStyle = FontStyles.Normal;
                    break;
                case "8":
                    EjPaBorjad.IsChecked = false;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = true;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = false;
                    label = InlamnadSKV.Content.ToString();
                    StatusPopupButton.FontStyle = FontStyles.Normal;
                    break;
                case "4":
                    EjPaBorjad.IsChecked = false;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = true;
                    HosKlient.IsChecked = false;
                    label = Underskriven.Content.ToString();
                    StatusPopupButton.FontStyle = FontStyles.Normal;
                    break;
                case "2":
                    EjPaBorjad.IsChecked = false;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = true;
                    label = HosKlient.Content.ToString();
                    StatusPopupButton.FontStyle = FontStyles.Normal;
                    break;
                // Catches null, an empty string and any code not listed above, so a file with an
                // unknown status opens as not started rather than failing.
                default:
                    EjPaBorjad.IsChecked = true;
                    PaBorjad.IsChecked = false;
                    Inlamnad.IsChecked = false;
                    InlamnadSKV.IsChecked = false;
                    Underskriven.IsChecked = false;
                    HosKlient.IsChecked = false;
                    label = "Ändra här...   ";
                    StatusPopupButton.FontStyle = FontStyles.Italic;
                    break;
            }
            StatusPopupButton.Label = label;
        }

        /// <summary>
        /// Writes a status code and its date into the database row for the current person number.
        /// It does nothing unless AppData.NotWK is set and a row exists. The date goes into the one
        /// date column that matches the code; for "32" or any other unlisted code only the Status
        /// column changes and the date is dropped.
        /// </summary>
        private void UpdateDBStatus(string status, string date)
        {
            if (Instance.AppData.NotWK)
            {
                DataRow appData = null;
                // The row is found by person number together with the fixed key "winskatt"; a null
                // result means there is no database record for this person, and the whole update
                // is skipped.
                appData = CoreDataBase.DataBase.GetAppData(Instance.BasInfo.PersonNo, "winskatt");
                if (appData != null)
                {
                    appData["Status"] = status;
                    if (status == "0")
                    {
                        appData["DatumPaborjad"] = date;
                    }
                    else if (status == "1")
                    {
                        appData["DatumFardig"] = date;
                    }
                    else if (status == "8")
                    {
                        appData["DatumLamnadTillSKM"] = date;
                    }
                    else if (status == "4")
                    {
                        appData["DatumUnderskriven"] = date;
                    }
                    else if (status == "2")
                    {
                        appData["DatumHosKlient"] = date;
                    }
                    // Changes to the DataRow stay local until SetAppData is called here, so this
                    // call must come after all column assignments.
                    CoreDataBase.DataBase.SetAppData(appData);
                }
            }
        }

        /// <summary>
        /// Handles a click on one of the status radio buttons. The sender is matched against each
        /// named button to pick the status code, which is stored in AppData together with today's
        /// date in its own date field. The database is updated only when a generic connection is
        /// available, and dependent forms are recalculated before the document is marked as
        /// changed.
        /// </summary>
        public void Status_Changed(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Senders that are not radio buttons are ignored without error.
            if (rb == null)
            {
                return;
            }

            // Read before the branches so the clicked button's caption can become the popup label
            // later.
            string label = rb.Content.ToString();
            PopupButton StatusPopupButton = (PopupButton)MainWindow.FindName("rpbStatusPopupButton");
            // Database availability is tested once per click from the connection object, and the
            // result controls the UpdateDBStatus calls in each branch.
            bool onLineDB = false;
            if (CoreDataBase.DataBase.GetGenericConnection(CoreDataBase.DataBase.GetDataBaseType()) != null)
            {
                onLineDB = true;
            }

            if (rb == (RadioButton)MainWindow.FindName("rpbEjPaBorjad"))
            {
                // Not-started stores no date in AppData; the date passed to UpdateDBStatus is also
                // dropped there, because UpdateDBStatus has no date column for "32".
                Instance.AppData.Status = "32";
                if (onLineDB)
                {
                    // ToShortDateString formats the date with the current culture, so the stored
                    // text depends on the machine's regional settings.
                    UpdateDBStatus("32", DateTime.Today.Date.ToShortDateString());
                }
                
                StatusPopupButton.FontStyle = FontStyles.Italic;
                // For not-started the prompt text and italic style are set here, and the block
                // below skips it, so the caption of this radio button is never shown.
                StatusPopupButton.Label = "Ändra här";
            }
            else if (rb == (RadioButton)MainWindow.FindName("rpbPaBorjad"))
            {
                Instance.AppData.Status = "0";
                Instance.AppData.DatumPoborjad = DateTime.Today.Date.ToShortDateString();
                if (onLineDB)
                {
                    UpdateDBStatus("0", DateTime.Today.Date.ToShortDateString());
                }
            }
            else if (rb == (RadioButton)MainWindow.FindName("rpbInlamnad"))
            {
                Instance.AppData.Status = "1";
                Instance.AppData.DatumFardig = DateTime.Today.Date.ToShortDateString();
                if (onLineDB)
                {
                    UpdateDBStatus("1", DateTime.Today.Date.ToShortDateString());
                }
            }
            else if (rb == (RadioButton)MainWindow.FindName("rpbInlamnadSKV"))
            {
                Instance.AppData.Status = "8";
                Instance.AppData.DatumTillSKM = DateTime.Today.Date.ToShortDateString();
                if (onLineDB)
                {
                    UpdateDBStatus("8", DateTime.Today.Date.ToShortDateString());
                }
            }
            else if (rb == (RadioButton)MainWindow.FindName("rpbUnderskriven"))
            {
                Instance.AppData.Status = "4";
                Instance.AppData.DatumUnderskriven = DateTime.Today.Date.ToShortDateString();
                if (onLineDB)
                {
                    UpdateDBStatus("4", DateTime.Today.Date.ToShortDateString());
                }
            }
            else if (rb == (RadioButton)MainWindow.FindName("rpbHosklient"))
            {
                Instance.AppData.Status = "2";
                Instance.AppData.DatumHosKlient = DateTime.Today.Date.ToShortDateString();
                if (onLineDB)
                {
                    UpdateDBStatus("2", DateTime.Today.Date.ToShortDateString());
                }
            }

            // Any non-prompt status gets normal style and the caption of the clicked button,
            // matching what StatusInitialized shows when the file is reopened.
            if (Instance.AppData.Status != "32")
            {
                StatusPopupButton.FontStyle = FontStyles.Normal;
                StatusPopupButton.Label = label;
            }

            WinSkattGeneralFormWorksheet formworksheet;
            // Only when form (3, 1) exists is the worksheet for template 3000 created and
            // preprocessed, so values that depend on the status are recalculated; if the active
            // page is 1000, its declaration check list is rebuilt as well.
            if (Instance.AnyForm.FormExist(3, 1))
            {
                formworksheet = Instance.CreateTemplateForm(3000, 1) as WinSkattGeneralFormWorksheet;
                formworksheet.FarPreProcessForm();

                if (Instance.ActiveForm != null && Instance.ActiveForm.PageNo == 1000)
                {
                    GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().PopulateDeklarationskontroll();
                }
            }
            // A status change is unsaved data, so the document is marked dirty even when the
            // database was already updated.
            IsDirty = true;

        }

        /// <summary>
        /// Keyboard handler for tab navigation that acts only while a Ctrl key is held. Ctrl+Up and
        /// Ctrl+Down move through the TabControl that contains the current sub-tab; Ctrl+Left and
        /// Ctrl+Right move through the outer "form_tab" control and open the matching form through
        /// ShowForm. Each handled arrow sets e.Handled so the key does not also reach the focused
        /// control.
        /// </summary>
        public void ChangeFlik(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
            {
                switch (e.Key)
                {
                    case System.Windows.Input.Key.Up:
                        {
                            TabItem subTabI = Instance.GetSubTabItem();
                            if (subTabI != null)
                            {
                                TabControl parentsTabCtrl = subTabI.Parent as TabControl;
                                if (parentsTabCtrl != null)
                                {
                                    // Moves forward with wrap-around: with 4 tabs and index 3
                                    // selected, the next index is 0. Collapsed tabs are not
                                    // checked in this direction.
                                    int index = parentsTabCtrl.SelectedIndex;
                                    int count = parentsTabCtrl.Items.Count;
                                    if (index < count - 1)
                                    {
                                        index += 1;
                                    }
                                    else
                                    {
                                        index = 0;
                                    }
                                    parentsTabCtrl.SelectedIndex = index;
                                    parentsTabCtrl.UpdateLayout();
                                }
                            }
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Input.Key.Down:
                        {
                            TabItem subTabI = Instance.GetSubTabItem();
                            if (subTabI != null)
                            {
                                TabControl parentsTabCtrl = subTabI.Parent as TabControl;
                                if (parentsTabCtrl != null)
                                {
                                    // Moves backward with wrap-around: index 0 goes to the last
                                    // tab.
                                    int index = parentsTabCtrl.SelectedIndex;
                                    if (index > 0)
                                    {
                                        index -= 1;
                                    }
                                    else
                                    {
                                        index = parentsTabCtrl.Items.Count - 1;
                                    }
                                    TabItem nextTabI = parentsTabCtrl.Items[index] as TabItem;
                                    // A collapsed target is checked only once here; in that case
                                    // the selection jumps to the last tab instead of searching
                                    // further.
                                    if (nextTabI.Visibility == Visibility.Collapsed)
                                    {
                                        index = parentsTabCtrl.Items.Count - 1;
                                    }
                                    parentsTabCtrl.SelectedIndex = index;
                                    parentsTabCtrl.UpdateLayout();
                                }
                            }
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Input.Key.Left:
                        {
                            TabControl activeTabCtrl = Instance.GetActiveTabCtrl();
                            // Only the outer form tab control named "form_tab" responds; for any
                            // other active tab control the key is still marked handled but nothing
                            // moves.
                            if (activeTabCtrl != null && activeTabCtrl.Name == "form_tab")
                            {
                                // Steps back one tab, wrapping from 0 to the last tab, and then
                                // keeps stepping back past collapsed tabs until a visible one is
                                // reached. Example: with 5 tabs, index 1 selected and tab 0
                                // collapsed, the search goes 0, then 4, and stops at 4 if it is
                                // visible.
                                int index = activeTabCtrl.SelectedIndex;
                                if (index > 0)
                                {
                                    index -= 1;
                                }
                                else
                                {
                                    index = activeTabCtrl.Items.Count - 1;
                                }
                                TabItem nextTabI = activeTabCtrl.Items[index] as TabItem;
                                if (nextTabI.Visibility == Visibility.Collapsed)
                                {
                                    while (nextTabI.Visibility == Visibility.Collapsed)
                                    {
                                        if (index > 0)
                                        {
                                            index -= 1;
                                        }
                                        else
                                        {
                                            index = activeTabCtrl.Items.Count - 1;
                                        }
                                        nextTabI = activeTabCtrl.Items[index] as TabItem;
                                    }
                                }

                                // A form tab may hold an inner TabControl of pages. The form
                                // number is taken from the first inner tab's Tag, or, when there
                                // are several inner tabs, from the selected one, so the chosen
                                // page is kept when moving between forms.
                                TabControl innerCtrl = nextTabI.Content as TabControl;
                                long formNo = 0;

                                if (innerCtrl != null)
                                {
                                    // The inner tab Tag must be a boxed long; any other type makes
                                    // this unboxing cast throw.
                                    formNo = (long)((TabItem)innerCtrl.Items[0]).Tag;
                                    if (innerCtrl.Items.Count > 1)
                                    {
                                        foreach (TabItem ti in innerCtrl.Items)
                                        {
                                            if (ti.IsSelected)
                                            {
                                                formNo = (long)ti.Tag;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The worksheet number comes from the outer tab's Name and the
                                // last argument from its Tag, so both must be set on every form
                                // tab for this call to work.
                                Instance.ShowForm(ApplicationInfo.FormInfo.GetWorksheetNo(nextTabI.Name), formNo, 0, (long)nextTabI.Tag);
                            }
                            e.Handled = true;
                        }
                        break;
                    case System.Windows.Input.Key.Right:
                        {
                            TabControl activeTabCtrl = Instance.GetActiveTabCtrl();
                            if (activeTabCtrl != null && activeTabCtrl.Name == "form_tab")
                            {
                                // Mirror of Ctrl+Left: steps forward with wrap from the last tab
                                // to 0, skips collapsed tabs, and then resolves the form number
                                // the same way. Example: with 3 tabs and index 2 selected, the
                                // next index is 0.
                                int index = activeTabCtrl.SelectedIndex;
                                int count = activeTabCtrl.Items.Count;
                                if (index < count - 1)
                                {
                                    index += 1;
                                }
                                else
                                {
                                    index = 0;
                                }
                                TabItem nextTabI = activeTabCtrl.Items[index] as TabItem;
                                if (nextTabI.Visibility == Visibility.Collapsed)
                                {
                                    while (nextTabI.Visibility == Visibility.Collapsed)
                                    {
                                        if (index < count - 1)
                                        {
                                            index += 1;
                                        }
                                        else
                                        {
                                            index = 0;
                                        }
                                        nextTabI = activeTabCtrl.Items[index] as TabItem;
                                    }
                                }

                                TabControl innerCtrl = nextTabI.Content as TabControl;
                                long formNo = 0;

                                if (innerCtrl != null)
                                {
                                    formNo = (long)((TabItem)innerCtrl.Items[0]).Tag;
                                    if (innerCtrl.Items.Count > 1)
                                    {
                                        foreach (TabItem ti in innerCtrl.Items)
                                        {
                                            if (ti.IsSelected)
                                            {
                                                formNo = (long)ti.Tag;
                                                break;
                                            }
                                        }
                                    }
                                }
                                Instance.ShowForm(ApplicationInfo.FormInfo.GetWorksheetNo(nextTabI.Name), formNo, 0, (long)nextTabI.Tag);
                            }
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Saves the open declaration. A file dialog is shown when there is no file name yet or
        /// when saveAs is true; otherwise the file is written to the existing FileName. Both paths
        /// run TryAddLimitedVersion first, set the program version and SRU export flag, build the
        /// save list, serialize it, register the file in the registry file list and clear IsDirty.
        /// Known file-system errors become user messages; any other exception is logged to
        /// ErrorLog.txt.
        /// </summary>
        public void Save(object sender, RoutedEventArgs e, bool saveAs)
        {
            string dirName = "";
            // Before anything else, the folder of an already named file is checked. A plain save
            // stops here with a message; Save As goes on, so the user can pick another location.
            if (FileName != "")
            {
                dirName = Path.GetDirectoryName(FileName);
                if (!pathExists(dirName))
                {
                    QuickMessage.Show("Lagringen misslyckades. Mappen/enheten " + dirName + " är ej tillgänglig eller full.", "Fel!", QuickMessage.Type.OkOnly, QuickMessage.Image.Error, false);
                    if (!saveAs)
                    {
                        return;
                    }
                }
            }
            try
            {
                // The dialog path is taken for a first save, with FileName still empty, and for
                // every Save As.
                if (FileName.Length == 0 || saveAs)
                {

                    System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                    ModifyRegistry rgy = new ModifyRegistry();
                    rgy.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                    rgy.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                    // The data folder stored in the registry becomes the dialog's start folder; if
                    // it does not exist, the user is told and My Documents is used instead.
                    string path = rgy.Read("data");
                    if (!pathExists(path))
                    {
                        QuickMessage.Show("Lagringen misslyckades. Mappen/enheten " + path + " är ej tillgänglig eller full.", "Fel!", QuickMessage.Type.OkOnly, QuickMessage.Image.Error, false);
                        path = null;
                    }

                    string MyDocPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.RestoreDirectory = true;

                    if (path != null && path.Length > 0 && Directory.Exists(path))
                    {
                        saveFileDialog.InitialDirectory = path;
                    }
                    else
                    {
                        saveFileDialog.InitialDirectory = MyDocPath;
                    }

                    saveFileDialog.Filter = "Deklarationsfiler (*.dek3)|*.dek3|Alla filer (*.*)|*.*";
                    saveFileDialog.DefaultExt = ".dek3";
                    saveFileDialog.FilterIndex = 1;
                    // A new file gets a suggested name built from the file name type stored in the
                    // registry, with invalid characters replaced; if GetFileName returns nothing,
                    // the fixed name "Företag" is suggested. An existing file suggests its current
                    // name.
                    if (FileName.Length == 0)
                    {
                        rgy.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";
                        string filenameFilmask = Instance.GetFileName(rgy.Read("filNamnTyp"));
                        if (filenameFilmask.Length == 0)
                        {
                            // Företag placeholder om metaden inte funkar
                            saveFileDialog.FileName = "Företag";
                        }
                        else
                        {
                            filenameFilmask = ReplaceInvalidCharsFilename(filenameFilmask);
                            saveFileDialog.FileName = filenameFilmask;
                        }
                    }
                    else
                    {
                        saveFileDialog.FileName = Path.GetFileName(Instance.FileName);
                    }

                    // If the dialog is cancelled, nothing is written and IsDirty keeps its value.
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // A false result from TryAddLimitedVersion cancels the save before the
                        // loading dialog opens, so there is nothing to close on this path.
                        if (!TryAddLimitedVersion())
                        {
                            return;
                        }

                        BasInfo.ProgramVersion = "2013.5.107";
                        // The loading dialog gets (4 + table count) * 2 steps; with 6 tables that
                        // is 20. FileSerializerProgressChanged fills the upper half of this range
                        // during serialization.
                        LoadingDlg.Open((4 + Instance.TableModel.TableList.Count) * 2, false, "Sparar...");
                        AppData.ContainsFormForExportSRU = false;
                        // ContainsFormForExportSRU is reset and then set to true as soon as the
                        // first form passes OkToExportViaSRUELDA; the flag is stored with the file
                        // because it is set before the save list is built.
                        if (Instance.FormModel.Formlist.Count > 0)
                        {
                            for (int i = 0; i < Instance.FormModel.Formlist.Count; i++)
                            {
                                CoreFormModel.Form form = Instance.FormModel.Formlist[i] as CoreFormModel.Form;
                                if (OkToExportViaSRUELDA(form.FormNo))
                                {
                                    AppData.ContainsFormForExportSRU = true;
                                    break;
                                }
                            }
                        }

                        SaveList = GetSaveList(true);
                        // FileName changes before serialization, so if Serialize throws, the catch
                        // block runs with FileName already holding the new path and IsDirty
                        // unchanged.
                        FileName = saveFileDialog.FileName;
                        // lägg till filkänlig ifall den inte finns
                        if (!FileName.EndsWith(".dek3"))
                        {
                            FileName += ".dek3";
                        }
                        FileSerializer.Serialize(FileName, SaveList);
                        LoadingDlg.ForceClose();

                        // Registrera det aktiva programmet och aktuell deklaration
                        ModifyRegistry registry = new ModifyRegistry();
                        registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filLista";
                        registry.SetFileName(FileName);

                        SetFileList();
                        IsDirty = false;

                        // The title shows the part after the last backslash, for example
                        // "Firma.dek3" from a full path ending in that name.
                        string[] FileNameArr = FileName.Split('\\');
                        string fileName = FileNameArr[FileNameArr.Length - 1];
                        UpdateApplicationTitle(fileName);

                        // The file path is recorded in the database only for a valid person number
                        // and when NotWK is set, and only on the dialog path; plain saves to an
                        // existing name leave the database entry as it is.
                        if (AnyForm.ValidatePersonNumber(BasInfo.PersonNo) && AppData.NotWK)
                        {
                            CoreDataBase.DataBase.SetFileNameToDataBase(FileName, BasInfo.PersonNo, "winskatt");
                        }
                    }
                }
                else
                {
                    // Plain save to the known FileName; it repeats the dialog path's steps except
                    // for choosing a name, updating the title and writing the path to the
                    // database.
                    if (!TryAddLimitedVersion())
                    {
                        return;
                    }

                    BasInfo.ProgramVersion = "2013.5.107";
                    LoadingDlg.Open((4 + Instance.TableModel.TableList.Count) * 2, false, "Sparar...");
                    AppData.ContainsFormForExportSRU = false;
                    if (Instance.FormModel.Formlist.Count > 0)
                    {
                        for (int i = 0; i < Instance.FormModel.Formlist.Count; i++)
                        {
                            CoreFormModel.Form form = Instance.FormModel.Formlist[i] as CoreFormModel.Form;
                            if (OkToExportViaSRUELDA(form.FormNo))
                            {
                                AppData.ContainsFormForExportSRU = true;
                                break;
                            }
                        }
                    }

                    SaveList = GetSaveList(true);
                    FileSerializer.Serialize(FileName, SaveList);
                    LoadingDlg.ForceClose();

                    // Registrera det aktiva programmet och aktuell deklaration
                    ModifyRegistry registry = new ModifyRegistry();
                    registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filLista";
                    registry.SetFileName(FileName);

                    SetFileList();
                    IsDirty = false;
                }
                // Callers may pass null for e when saving from code, so Handled is set only when
                // there is an event.
                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch (Exception exe)
            {
                string excType = exe.GetType().ToString();
                // Exception types are compared by exact type, not by inheritance, so for example a
                // FileNotFoundException falls through to the logged generic message. The "Ping"
                // test catches exception types whose name contains that text.
                if (excType == new UnauthorizedAccessException().GetType().ToString())
                {
                    QuickMessage.Show("Du saknar antingen skrivrättigheter till din dokumentmapp eller så är den skrivskyddad. Filen kan inte sparas.", "Fel!", QuickMessage.Type.OkOnly, QuickMessage.Image.Error, false);
                }
                else if (exe.GetType() == typeof(IOException) || exe.GetType() == typeof(System.IO.DirectoryNotFoundException) || excType.Contains("Ping"))
                {
                    // dirName is empty when the document had no file name before this save, so the
                    // message then names no folder.
                    QuickMessage.Show("Lagringen misslyckades. Mappen/enheten " + dirName + " är ej tillgänglig eller full.", "Fel!", QuickMessage.Type.OkOnly, QuickMessage.Image.Error, false);
                }
                else
                {
                    LogException(exe);
                    QuickMessage.Show("Något gick fel vid sparning av filen, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel!", QuickMessage.Type.OkOnly, QuickMessage.Image.Error, false);
                }
                // Closes the loading dialog on every error path, since an exception can be raised
                // while it is open.
                LoadingDlg.ForceClose();
            }
        }

        /// <summary>
        /// Returns the recovery file name chosen in the backup dialog, or an empty string when no
        /// internal backup path exists. The dialog is shown only if it finished initializing and
        /// was not cancelled, but its recoverFileName is returned in either case.
        /// </summary>
        public string InternExternBackup()
        {
            bool internBackup = true;
            if (HasInternBackupPath())
            {
                InternExternBackupDlg BackupDlg = new InternExternBackupDlg(internBackup, true);

                if (BackupDlg.IsInitialized && !BackupDlg.Cancel)
                {
                    BackupDlg.ShowDialog();
                }
                return BackupDlg.recoverFileName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Appends one line to Log.txt in the data folder read from the registry; opening the
        /// StreamWriter in append mode creates the file if it is missing.
        /// </summary>
        public static void LogText(string text)
        {
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            string path = registry.Read("data");
            StreamWriter ErrorLogWriter = new StreamWriter(path + "\\Log.txt", true);
            ErrorLogWriter.WriteLine(text);
            ErrorLogWriter.Close();
        }
        /// <summary>
        /// Appends an exception report to ErrorLog.txt in the registry's data folder. The static
        /// exceptionLevel counts how deep the current call is: level 0 writes a header with a blank
        /// line, the time and the program version, and each nested inner exception is indented by
        /// one more tab. The counter is decremented at the end, so the next top-level call writes a
        /// new header.
        /// </summary>
        public static void LogException(Exception e)
        {
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            string path = registry.Read("data");
            StreamWriter ErrorLogWriter = new StreamWriter(path + "\\ErrorLog.txt", true);
            if (exceptionLevel == 0)
            {
                ErrorLogWriter.WriteLine("");
                ErrorLogWriter.WriteLine(DateTime.Now.ToString());
                ErrorLogWriter.WriteLine("Programversion: BL Skatt 2013.5.107");
            }

            exceptionLevel += 1;
            // Indentation is level minus one tabs: the outer exception has none, its inner
            // exception one, and so on.
            string tmpTabString = new string('\t', exceptionLevel - 1);
            ErrorLogWriter.WriteLine(tmpTabString + "*** Exception Level {0} ***************************************", exceptionLevel);
            ErrorLogWriter.WriteLine(tmpTabString + "ExceptionType: " + e.GetType().Name.ToString());
            ErrorLogWriter.WriteLine(tmpTabString + "HelpLine: " + e.HelpLink);
            ErrorLogWriter.WriteLine(tmpTabString + "Message: " + e.Message);
            ErrorLogWriter.WriteLine(tmpTabString + "Source: " + e.Source);
            ErrorLogWriter.WriteLine(tmpTabString + "StackTrace: " + e.StackTrace);
            ErrorLogWriter.WriteLine(tmpTabString + "TargetSite: " + e.TargetSite);
            ErrorLogWriter.WriteLine(tmpTabString + "Data:");
            // Each entry of the exception's Data dictionary is written as key and value on its own
            // line.
            foreach (DictionaryEntry de in e.Data)
            {
                ErrorLogWriter.WriteLine(tmpTabString + "\t{0} : {1}", de.Key, de.Value);
            }

            // Stäng filen innan inre undantag loggas till samma fil
            ErrorLogWriter.Close();

            // Inner exceptions are logged by recursion. The loop steps to the next inner exception
            // only when exceptionLevel is above 1, that is, inside a nested call; at the top level
            // it stops after one call, because that call already logs further down. Example chain
            // A to B to C: A is written at level 1, B at level 2 and C at level 3, each once.
            Exception inner = e.InnerException;
            while (inner != null)
            {
                LogException(inner);
                if (exceptionLevel > 1)
                {
                    inner = inner.InnerException;
                }
                else
                {
                    inner = null;
                }
            }
            exceptionLevel -= 1;
        }

        /// <summary>
        /// Moves the loading dialog during file serialization. For saves, progress from 0 to 1 is
        /// mapped onto the upper half of the range Save opened; with 6 tables the base is 10, and
        /// progress 0.5 gives 10 + 5 = 15. For loads, progress is scaled to 0 to 100, so 0.42 gives
        /// step 42. Nothing happens when the dialog is closed or the type contains neither "Save"
        /// nor "Load".
        /// </summary>
        public override void FileSerializerProgressChanged(double progress, string type)
        {
            if (LoadingDlg.IsOpen())
            {
                if (type.Contains("Save"))
                {
                    int pointSaved = 4 + Instance.TableModel.TableList.Count;
                    double maxToScale = ((double)(4 + Instance.TableModel.TableList.Count));
                    double scaledProgress = progress * maxToScale;

                    LoadingDlg.SetCurrentElement(pointSaved + (int)scaledProgress);
                }
                else if (type.Contains("Load"))
                {
                    double pointLoaded = 0;
                    double maxToScale = 100;
                    double scaledProgress = progress * maxToScale;
                    LoadingDlg.SetCurrentElement((int)(pointLoaded + scaledProgress));
                }
            }
        }

        /// <summary>
        /// Gives the base class the registry key under the program's settings folder.
        /// </summary>
        public override ModifyRegistry GetRegistryForSkickaKrashfil()
        {
            return Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
        }

        /// <summary>
        /// Passes the call to the WinSkatt conversion manager singleton; the as-cast yields null if
        /// that singleton is another conversion manager type, and the call then throws.
        /// </summary>
        public override List<object> GetSaveList(bool showLoadingDialog = false)
        {
            return (WinSkattConversionManager.WinSkattConversionManager.Instance as WinSkattConversionManager.WinSkattConversionManager).GetSaveList(showLoadingDialog);
        }

        /// <summary>
        /// Same delegation as GetSaveList, turning loaded values back into application data.
        /// </summary>
        public override List<object> GetLoadList(List<object> values, bool openToApplication = true)
        {
            return (WinSkattConversionManager.WinSkattConversionManager.Instance as WinSkattConversionManager.WinSkattConversionManager).GetLoadList(values, openToApplication);
        }

        // ta bort tempfolder
        public void DeleteTempFolder()
        {
            try
            {
                string tempPath = GetTemporaryFileDirectory();
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the full path of the SRU template for the current main form number. The form
        /// numbers 102, 135, 190 and 140 each select one file, and 102 also depends on
        /// IsForenklatArsbokslut. For "SRU" with any other main form number, the result is only the
        /// template folder with a trailing backslash; for any malltyp other than "SRU" it is just
        /// ApplicationPath. LoadSruIndelning rejects both, because neither names an existing file.
        /// </summary>
        public string GetPathToMall(string malltyp)
        {
            // Mallen för SRU standard finns som ett xml-dokument i Winskatts Resources.

            // Mallens filnamn är: {Tjänst} + " " + {Formulärets namn}
            // T ex för enskild firma blir det: SRU Enskild firma NE.pg1 
            // och för Aktiebolag: SRU Aktiebolag mfl INK2.pg1

            string mall = ApplicationPath;
            string newFile = "";

            if (malltyp == "SRU")
            {
                mall += "\\Resources\\XML\\Konto SRU\\";

                if (AnyForm.GetMainForm() == 102)
                {
                    if (AppData.IsForenklatArsbokslut)
                    {
                        newFile = "SRU Förenklad K1 NE.pg1";
                    }
                    else
                    {
                        newFile = "SRU Enskild firma NE.pg1";
                    }
                    mall += newFile;
                }
                else if (AnyForm.GetMainForm() == 135)
                {
                    newFile = "SRU Aktiebolag mfl INK2.pg1";
                    mall += newFile;
                }
                else if (AnyForm.GetMainForm() == 190)
                {
                    newFile = "SRU Stiftelser Ideell förening mfl INK3.pg1";
                    mall += newFile;
                }
                else if (AnyForm.GetMainForm() == 140)
                {
                    newFile = "SRU Handelsbolag INK4.pg1";
                    mall += newFile;
                }
            }
            return mall;
        }
        /// <summary>
        /// Replaces the contents of the SruIndelning table with rows read from an encrypted XML
        /// template. An empty path means the template for the current main form is used. Nothing
        /// changes when the path is null or names no existing file. Column 0 of each new row gets a
        /// running row number, and every child element named "ColumnN" is written into table column
        /// N.
        /// </summary>
        public void LoadSruIndelning(string path)
        {
            if(path == "")
            {
                path = GetPathToMall("SRU");
            }
            
            if (path != null && File.Exists(path))
            {
                SruIndelning = TableModel.GetTable("SruIndelning");
                SruIndelning.Rows.Clear();

                DataRow dr = null;
                int columnMax = 0;

                // The file is decrypted first. The XmlResolver of both reader and document is set
                // to null so that external entities or DTDs in the file are not resolved.
                XmlTextReader reader = new XmlTextReader(FileUtilities.DecryptFile(path));
                reader.XmlResolver = null;
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(reader);
                reader.Close();
                // Load the XML document.
                XmlElement rootElement = document.DocumentElement;

                XmlNodeList nodeLst;
                int i = 1;
                // Counts how many column element names exist by probing Column1, Column2 and so on
                // until one is missing anywhere in the document. Example: if Column1 to Column3
                // occur but Column4 does not, columnMax is 3, and a Column5 would not be counted.
                do
                {
                    nodeLst = rootElement.GetElementsByTagName("Column" + i.ToString());
                    if (nodeLst.Count == 0)
                    {
                        break;
                    }
                    i++;
                    columnMax++;
                } while (nodeLst.Count > 0);
                int columnCount = SruIndelning.Columns.Count; 

                XmlNodeList nodes = rootElement.GetElementsByTagName("Row");
                int rowMax = nodes.Count;

                XmlNode xmlNode;

                int rowCounter = 0;

                int columnIndex = 0;

                int newRowsCounter = 1;

                // rowCounter walks the Row elements on its own: the inner loop skips Row elements
                // without child nodes and adds one table row for the first Row that has children.
                // Because rowCounter can move ahead of r, the last passes of the outer loop may
                // find no node and do nothing.
                for (int r = 0; r < rowMax; r++)
                {
                    xmlNode = nodes.Item(rowCounter);
                    if (xmlNode != null)
                    {
                        XPathNavigator rootNavigator = xmlNode.CreateNavigator();
                        XmlNodeList xmlColumnNodeLst = xmlNode.ChildNodes;


                        while (true)
                        {
                            xmlNode = nodes.Item(rowCounter);
                            if (xmlNode == null)
                            {
                                break;
                            }
                            xmlColumnNodeLst = xmlNode.ChildNodes;

                            if (xmlColumnNodeLst.Count > 0)
                            {
                                int columnMaxLocal = xmlColumnNodeLst.Count;

                                dr = SruIndelning.NewRow();

                                // Lägger till rows i SruIndelning baserat på Xml:n
                                for (int c = 0; c <= columnMax; c++)
                                {
                                    if (c == 0)
                                    {
                                        // The row number starts at 1 and counts only added rows,
                                        // so skipped empty Row elements leave no gaps.
                                        dr[0] = newRowsCounter.ToString();
                                    }
                                    else if (c <= xmlColumnNodeLst.Count)
                                    {
                                        // Remove(0, 6) strips the six letters of "Column" from the
                                        // child's name to get the target column. Example: a child
                                        // named Column2 holding " 3000-3999 " stores "3000-3999"
                                        // in dr[2]. A name that does not end in a number makes
                                        // int.Parse throw, and a number beyond the table's columns
                                        // makes the DataRow indexer throw.
                                        columnIndex = int.Parse(xmlNode.ChildNodes.Item(c - 1).Name.Remove(0, 6));
                                        dr[columnIndex] = xmlColumnNodeLst.Item(c - 1).InnerXml.Trim();
                                    }
                                }


                                SruIndelning.Rows.Add(dr);

                                newRowsCounter++;

                                // Leaves the inner loop after one row is added; the outer loop
                                // then advances rowCounter past the Row just read.
                                break;
                            }
                            rowCounter++;
                        }
                        rowCounter++;
                    }
                }

                TableModel.SetTable("SruIndelning", SruIndelning);
                // The template's file name without extension is stored in AppData, so the choice
                // of template is kept with the declaration.
                AppData.SruIndelningMall = Path.GetFileNameWithoutExtension(path); //lägg till sru-mallen som string

            }
        }

        /// <summary>
        /// Looks up the SRU code for an account in column 2 of the first SruIndelning row whose
        /// column 1 matches. Column 1 holds either one account or a range written as "min-max". An
        /// empty account or any table name other than "SruIndelning" gives an empty result, and so
        /// does an account that matches no row.
        /// </summary>
        public string GetKontoSru1(string konto, string tableName)
        {
            string SRU1SEL = "";
            if (konto == "")
            {
                return SRU1SEL;
            }

            switch (tableName)
            {
                case "SruIndelning":
                    {
                        DataTable mallSruRangeTable = TableModel.GetTable("SruIndelning");
                        for (int r = 0; r < mallSruRangeTable.Rows.Count; r++)
                        {
                            DataRow dr = mallSruRangeTable.Rows[r];
                            string rad = dr[1].ToString();
                            // For a range row both ends are parsed as integers, so a non-numeric
                            // end throws here; whether the account lies in the range is then
                            // decided by AccountTester.IsAccountInAccounts using the full range
                            // text.
                            if (rad.Contains("-"))
                            {
                                string[] rowRanges = rad.Split('-');
                                int minKonto = int.Parse(rowRanges[0]);
                                int maxKonto = int.Parse(rowRanges[1]);

                                //*** ny metod för test av konto
                                bool isInIntervall = WinSkattMain.AccountTester.IsAccountInAccounts(konto, dr[1].ToString());

                                if (isInIntervall)
                                {
                                    SRU1SEL = dr[2].ToString();
                                    return SRU1SEL;
                                }
                            }
                            else
                            {
                                // Single-account rows need an exact string match, so "3010"
                                // matches only a row holding "3010"; LoadSruIndelning trims stored
                                // values, which keeps stray spaces from stopping a match.
                                if (rad == konto)
                                {
                                    SRU1SEL = dr[2].ToString();
                                    return SRU1SEL;
                                }
                            }
                        }
                    }
                    break;
            }

            return SRU1SEL;
        }
    }
}
