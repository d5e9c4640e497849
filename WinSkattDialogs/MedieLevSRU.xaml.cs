/*
 * A modal dialog that lets the user view and edit thirteen text fields and keeps them in the
 * current user's registry. Open builds the window, wires the text box events and fills each box
 * from its registry value before the dialog is shown. Ok writes every box back to the same keys
 * and sets the shared Cancel flag to false, while Avbryt only sets it to true. WindowClosed undoes
 * the event and zoom setup done at start. A lookup fills the town from the postal code, and a
 * button copies general user information from another registry key into most of the fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreFormModel;
using CoreConversionManager;
using CoreMain;
using CoreUtilities;
using CoreCommonTypes;
using WinSkattMainClass;
using Microsoft.Win32;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for MedieLevSRU.xaml
    /// </summary>
    public partial class MedieLevSRU : Window
    {
        #region Variables
        /// <summary>
        /// Static, so all instances share it, and callers read it after Open returns to learn
        /// whether the user pressed Ok (false) or Avbryt (true).
        /// </summary>
        static public bool Cancel;
        #endregion

        #region Constructors
        public MedieLevSRU()
        {
            InitializeComponent();
            // Paired with the Deinitialize call in WindowClosed.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }
        #endregion

        #region Events
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            //Event Part, StartInitialize
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
            //Event End
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            //Event Part, WindowInitialized
            if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                // With no owned windows the main window itself becomes the owner.
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow; //sätt owner
            }
            else
            {
                // Otherwise the dialog is owned by the most recently added owned window, so it
                // stacks above whichever dialog is already open.
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1]; //sätt owner
            }
            //Event End
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Undoes the wiring done in SetupEvents for each of the thirteen boxes, so the list
            // here must match that one.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text13);
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion

        #region Static functions

        static public void Open()
        {
            // Initialize must run before ShowDialog so the events are wired and the boxes hold the
            // stored values when the window appears.
            MedieLevSRU dialog = new MedieLevSRU();
            dialog.Initialize();
            // Blocks until the window closes, so the registry has been written by then if Ok was
            // pressed.
            dialog.ShowDialog();
            dialog = null;
        }

        private void Initialize()
        {
            //Event Part, FormInitialized
            this.SetupEvents();
            // Runs after SetupEvents, so any handlers wired there also see the stored text being
            // assigned.
            this.PreProcessDialog();
        }

        #endregion

        #region Functions
        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text13);
        }

        /// <summary>
        /// Sets the subkey on the shared reader and returns its value, or an empty string when Read
        /// gives null, so a missing value shows as an empty box rather than null.
        /// </summary>
        private string GetRegValue(ModifyRegistry reg, string subkey, string key)
        {
            reg.SubKey = subkey;
            if (reg.Read(key) == null)
            {
                return "";
            }
            else
            {
                return reg.Read(key);
            }
        }

        /// <summary>
        /// Reuses the same reader object, so the subkey must be set before every write; the value
        /// is stored as given, empty strings included.
        /// </summary>
        private void SetRegValue(ModifyRegistry reg, string subkey, string key, string value)
        {
            reg.SubKey = subkey;
            reg.Write(key, value);
        }

        /// <summary>
        /// Each box has its own subkey under one common base path and its own value name; Text13
        /// instead comes from a separate path with an empty value name. These paths and names must
        /// stay identical to those in PostProcessDialog, or saved values will not load again.
        /// </summary>
        private void PreProcessDialog()
        {
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Registry.CurrentUser;

            Text1.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\organisationsnummer", "organisationsnummer");
            Text2.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\foretag", "foretag");
            Text3.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\gatuadress", "gata");
            Text4.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postnummer", "postnr");
            Text5.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postort", "ort");
            Text6.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\avdelning", "avdelning");
            Text7.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\namn", "namn");
            Text8.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\email", "epost");
            Text9.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\telefon", "telefon");
            Text10.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\fax", "fax");
            Text11.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\enhet", "enhet");
            Text12.Text = GetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\bibliotekEtjanst", "bibliotekEtjanst");
            Text13.Text = GetRegValue(registry, @"Software\BL\winsystem\internet\skatteverketAdress", "");
        }

        /// <summary>
        /// Called only from Ok, so edits are written only when the user confirms and nothing is
        /// saved on Avbryt.
        /// </summary>
        private void PostProcessDialog()
        {
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Registry.CurrentUser;

            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\organisationsnummer", "organisationsnummer", Text1.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\foretag", "foretag", Text2.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\gatuadress", "gata", Text3.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postnummer", "postnr", Text4.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\postort", "ort", Text5.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\avdelning", "avdelning", Text6.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\namn", "namn", Text7.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\email", "epost", Text8.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\telefon", "telefon", Text9.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\fax", "fax", Text10.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\enhet", "enhet", Text11.Text);
            SetRegValue(registry, @"Software\BL\BL Skatt\BL Skatt tax 2013\basuppgifterSRU\bibliotekEtjanst", "bibliotekEtjanst", Text12.Text);
            SetRegValue(registry, @"Software\BL\winsystem\internet\skatteverketAdress", "", Text13.Text);
        }
        #endregion

        #region UI Events
        /// <summary>
        /// Return jumps to the next control and Up or Down move backward or forward within a
        /// limited set of controls; marking these keys handled keeps the text box from also acting
        /// on them.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;

            if (currentTextBox == null)
                return;

            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                case Key.Up:
                    //Förra kontrollen från denna
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case Key.Down:                    
                    //Nästa kontroll från denna
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                // Right is listed but left unhandled, so the text box keeps its normal caret
                // movement, as with any other key.
                case Key.Right:
                    break;
  
            }
        }

        /// <summary>
        /// Looks up the town for the postal code and formats the code. The lookup uses the text
        /// with spaces removed, so "123 45" and "12345" both query "12345". The answer comes from a
        /// spreadsheet in the application's resources and always replaces Text5 when the box is not
        /// empty.
        /// </summary>
        private void Text4_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            string postnrPath =  WinSkattMain.Instance.ApplicationPath;
            postnrPath += @"\Resources\Other\postnr.xls";
            if (currentTextBox.Text.Length != 0)
            {
                Text5.Text = Date.GetPostAdress(currentTextBox.Text.Replace(" ", ""), postnrPath);
            }
            // Only exactly five characters get a space inserted after the third, for example
            // "12345" becomes "123 45". Text that already holds the space is six characters long,
            // so leaving the box again does not add a second space.
            if (currentTextBox.Text.Length == 5)
            {
                currentTextBox.Text = currentTextBox.Text.Insert(3, " ");
            }
        }

        private void btn_annan_media_Click(object sender, RoutedEventArgs e)
        {
            // The browser opens at the path already in Text11, and the box changes only when the
            // user confirms with OK.
            System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.SelectedPath = Text11.Text;
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Text11.Text = folder.SelectedPath;
            } 
        }

        private void btn_mapp_etjanst_Click(object sender, RoutedEventArgs e)
        {
            // Works the same way for Text12: it opens at the current path and replaces it only on
            // OK.
            System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.SelectedPath = Text12.Text;
            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Text12.Text = folder.SelectedPath;
            }        
        }

        /// <summary>
        /// Overwrites the company, address, postal code, town, name, email, phone and fax boxes
        /// with the general user information, using an empty string for any missing value. Text1,
        /// Text6, Text11, Text12 and Text13 keep their contents, and nothing is saved until Ok.
        /// </summary>
        private void btn_anvinfo_Click(object sender, RoutedEventArgs e)
        {
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Registry.CurrentUser;

            Text2.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "foretagsnamn");
            Text3.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "adress");
            // Setting the text here does not format the code, because that happens only in
            // Text4_LostFocus when the box loses focus.
            Text4.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "postnr");
            Text5.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "ort");
            Text7.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "namn");
            Text8.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "epost");
            Text9.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "telefon");
            Text10.Text = GetRegValue(registry, @"Software\BL\winsystem\anvandarinfogenerell", "fax");
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Saves before closing, so the registry holds the new values by the time Open returns.
            PostProcessDialog();
            Cancel = false;
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without writing, so every edit made in the dialog is lost and the stored
            // values stay as they were.
            Cancel = true;
            this.Close();
        }
        #endregion
    }
}
