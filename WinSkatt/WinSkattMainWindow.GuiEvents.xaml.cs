/*
 * Handles the main window's GUI events: ribbon buttons, window closing, tab selection, zoom
 * sliders and keyboard shortcuts. Almost every handler passes straight to the WinSkattMain
 * singleton, which holds the shared state (open forms, active form, dirty flag, timers, dialogs).
 * The window only chooses which call to make and in what order. Several handlers read and write
 * per-user registry settings through ModifyRegistry, whose SubKey is changed before each read or
 * write. Closing runs CanQuit, an optional backup of all files and Quit, and then WindowClosed
 * saves the window's placement and ends the process. Each key press passes through several
 * separate shortcut stages and then goes to two bot managers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;


using CoreFormModel;
using CoreTableModel;
using CoreMainForm;
using CoreMain;
using CoreEventManager;
using CoreSharedResources.Dialogs;
using CoreInfo;
using CoreUtilities;
using CommonWinSkattFunctions;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using Microsoft.Win32;
using CoreFileSerializer;
using CoreWarningManager;
using CoreConversionManager;

using WinSkattMainClass;
using WinSkattEventManager;
using WinSkattWarningManager;
using WinSkattDialogs;

using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using StackPanel = ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using TextBox = System.Windows.Controls.TextBox;
using EventManager = CoreEventManager.EventManager;

namespace WinSkatt
{
    /// <summary>
    /// Handles interaction logic for WinSkattMainWindow.xaml<br/>
    /// <br/>
    /// Main window for the application.<br/>
    /// <br/>
    /// <b>Events:</b><br/>
    /// WindowClosing()         :  handles all functions for closing the application<br/>
    /// PreviewKeyDown          :  keyboard shortcuts and forwarding keystrokes to the Bot manager.<br/>
    /// </summary>
    public partial class WinSkattMainWindow : RibbonWindow
    {
        #region GUI Events

        #region Export SRU
        /// <summary>
        /// Filexport av deklaration till SRU-fil.<br/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportSRU(object sender, RoutedEventArgs e)
        {
            // foundOkeForm records whether the open file holds any form approved for SRU export.
            // doIt decides whether the export dialog opens at all; it stays true unless such a
            // form is found.
            Boolean foundOkeForm = false;
            Boolean doIt = true;     // om alla formulär ska exporteras i detta formulärsätt

            int kollaFormList = WinSkattMain.Instance.FormModel.Formlist.Count;

            // The scan stops at the first form that OkToExportViaSRUELDA accepts. An empty form
            // list leaves foundOkeForm false, so the export goes ahead with no warning.
            for (int i = 0; i < kollaFormList; i++)
            {
                Form testform = WinSkattMain.Instance.FormModel.Formlist[i] as Form;

                if (WinSkattMain.Instance.OkToExportViaSRUELDA(testform.FormNo))
                {
                    foundOkeForm = true;
                    break;
                }
            }

            if (foundOkeForm)
            {
                doIt = false;
                // After the warning, doIt is set back to true only if the dialog returns btn3. Any
                // other return value ends the handler without exporting.
                QuickMessage.ReturnValue retur = QuickMessage.Show("Deklarationsfilen du har öppen innehåller blanketter godkända för export SRU, du bör stänga filen om du vill exportera den.\nSka du exportera andra filer kan du bortse från denna varning.\nVill du fortsätta, tryck OK, annars tryck Avbryt", "", QuickMessage.Type.btn1, QuickMessage.Image.warning, false, "");
                if (retur == QuickMessage.ReturnValue.btn3)
                {
                    doIt = true;
                }
            }


            if (doIt)
            {
                // kolla registret om det är första gången man gör detta efter installationen
                ModifyRegistry kollaRegSru = new ModifyRegistry();
                // The same ModifyRegistry object is reused for every key below. Each Read or Write
                // acts on whatever SubKey was assigned just before it, so the order of the SubKey
                // assignments matters.
                kollaRegSru.BaseRegistryKey = Registry.CurrentUser;
                kollaRegSru.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\basuppgifterSRU\\forstaSRUELDAversionen";

                string variabelFirstForetagSRU = kollaRegSru.Read("forstaSRUELDAversionen");

                // The first-time setup runs when the flag value is missing or equals "0". Any
                // other stored value, such as "1", skips straight to the export.
                if (variabelFirstForetagSRU == null || (variabelFirstForetagSRU != null && variabelFirstForetagSRU == "0"))
                {
                    QuickMessage.Show("Första gången du går in i filöverföringsdialogen måste BL Skatt kontrollera deklarationsfilerna för att se vilka som går att exportera via filöverföring\nDetta kan ta lite tid om du har många filer i din deklarationsmapp", "");

                    // The e-service folder is stored as the data folder plus a fixed subfolder. If
                    // the data value is missing, C# string concatenation treats null as empty, and
                    // only the subfolder part is written.
                    kollaRegSru.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                    string dataMapp = kollaRegSru.Read("data");

                    kollaRegSru.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\basuppgifterSRU\\bibliotekEtjanst";
                    kollaRegSru.Write("bibliotekEtjanst", dataMapp + "\\etjänst");

                    // This reads the default (unnamed) value of the key. It is written only when
                    // missing, so a value the user already has is kept.
                    kollaRegSru.SubKey = "Software\\BL\\winsystem\\internet\\skatteverketAdress";
                    string testReg = kollaRegSru.Read("");
                    if (testReg == null)
                    {
                        kollaRegSru.Write("", "http://www.skatteverket.se/foretagorganisationer/etjanster/filoverforing");
                    }

                    // The full check of the declaration files runs before the flag is set to "1".
                    // If the check does not finish, the flag is not written, and the setup runs
                    // again on the next export.
                    WinSkattMain.Instance.CheckExportSruElda(true);

                    kollaRegSru.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\basuppgifterSRU\\forstaSRUELDAversionen";
                    kollaRegSru.Write("forstaSRUELDAversionen", "1");
                }

                // The export dialog is reached whether or not the first-time setup ran, as long as
                // doIt is true.
                WinSkattMain.Instance.ExportSRU();
            }
        }
        #endregion

        #region Export Basuppgifter
        /// <summary>
        /// Starta exporten av alla basuppgifter.<br/>
        /// </summary> 
        /// <param name="sender"></param> 
        /// <param name="e"></param> 
        private void ExportAllBasuppgifter(object sender, RoutedEventArgs e)
        {
            // Delegates entirely to WinSkattMain, which owns the export logic.
            WinSkattMain.Instance.ExportAllBasuppgifter();
        }
        #endregion

        #region Import PG-files
        /// <summary>
        /// Sätter upp importen av gamla pg-filer.<br/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportWSGen1Click(Object sender, RoutedEventArgs e)
        {
            // The import starts only when CanQuit approves leaving the current state.
            // WindowClosing uses the same check before it lets the application close.
            if (!WinSkattMain.Instance.CanQuit())
            {
                return;
            }

            // import pg
            bool importok = WinSkattMain.Instance.ImportPG();

            // After a successful import, the application state is rebuilt in this sequence: new
            // timers, the IsInFile flag, the event and warning managers, the GUI and menus, and
            // the status. The last step shows form 1, multiple 1. If the import fails, none of
            // these steps run.
            if (importok)
            {
                // create new timers
                WinSkattMain.Instance.NewInternTimer();
                WinSkattMain.Instance.NewExternTimer();

                CoreMain.MainCore.IsInFile = true;

                WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();

                WinSkattMain.Instance.UpdateGUI(0, 0);
                WinSkattMain.Instance.InitApplicationGUI();

                WinSkattMain.Instance.InitApplicationMenu();
                WinSkattMain.Instance.SetApplicationMenu();

                WinSkattMain.Instance.StatusInitialized(null, null);

                WinSkattMain.Instance.ShowForm(1, 1);
            }

            // e is null when the handler is called from code rather than from a routed event.
            // Marking it handled stops the click from routing further.
            if (e != null)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Print Events
        /// <summary>
        /// prepares and sends current form to printer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewMouseLeftButtonDownTreeViewPrint(object sender, MouseButtonEventArgs e)
        {
            // Both print entry points, the tree view mouse-down and the ribbon command, call the
            // same static Print, so printing behaves the same from either one.
            WinSkattMain.Print();
        }
        private void Print(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Print();
        }
        #endregion

        #region Help functions
        
        private void Help(Object sender, RoutedEventArgs e)
        {
        }

        private void About(Object sender, RoutedEventArgs e)
        {
            // Opens the About dialog through its static Open method.
            WinSkattDialogs.About.Open();
        }

        #endregion

        #region Online options and files
        /// <summary>
        /// Opens the selected online guide.<br/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Guides(Object sender, RoutedEventArgs e)
        {
            // The ribbon Button's Tag selects the guide. Only the "gSRU" tag opens anything; any
            // other tag falls to default and does nothing.
            Button SelectedButton = sender as Button;

            switch (SelectedButton.Tag.ToString())
            {                                                                                             
                case "gSRU":
                    System.Diagnostics.Process.Start("http://guider.vendor.example/126.guide");
                    break;
                default:
                    break;
            }
        }

        private void Online(Object sender, RoutedEventArgs e)
        {
            // Each button is told apart by its Tag string, compared in order. Web tags are opened
            // with Process.Start, which hands the address to the shell's default handler. "Mail"
            // composes a MAPI mail, "Uppdatering" runs the version check, and "Manual" and
            // "Versionsnytt" open PDFs shipped under ApplicationPath\Resources\pdf. A tag that
            // matches no branch does nothing.
            Button SelectedButton = sender as Button;

            if (SelectedButton.Tag.ToString() == "BL")
            {               
                Process.Start("www.vendor.example/Go.do?path=/mypages");
            }
            else if (SelectedButton.Tag.ToString() == "TeamViewer")
            {
                Process.Start("www.teamviewer.com/download/teamViewerQS_sv.exe");
            }
            else if (SelectedButton.Tag.ToString() == "NTR")
            {
                Process.Start("http://eu.ntrsupport.com/web/sassig.asp?redir=0");
            }
            else if (SelectedButton.Tag.ToString() == "Mail")
            {
                // The mail goes to a single support recipient, with a fixed subject and an empty
                // body. The final argument is passed as null.
                List<string> recipients = new List<string>();
                recipients.Add("support@taxapp.example");
                CoreUtilities.MapiMail.Send("Supportfråga på BL Skatt 2013.5.107", "", recipients, null);
            }
            else if (SelectedButton.Tag.ToString() == "Faktabanken")
            {
                Process.Start("http://online.vendor.example/Go.do?path=/factspublic");
            }
            else if (SelectedButton.Tag.ToString() == "Uppdatering")
            {
                // Passes the running version string, where to read the newest version, and the
                // page to send the user to. The meaning of the trailing true lies in
                // CheckNewVersion.
                WinSkattMain.Instance.CheckNewVersion("2013.5.107", "http://www.devteam.example/skarp/WinSkattVersion.txt", "http://www.vendor.example/Go.do?path=/mypages", true);
            }
            else if (SelectedButton.Tag.ToString() == "Manual")
            {
                // The PDF is opened only if it exists, so a missing file is skipped silently with
                // no message.
                if (File.Exists(WinSkattMain.Instance.ApplicationPath + "\\Resources\\pdf\\manual.pdf"))
                {
                    Process.Start(WinSkattMain.Instance.ApplicationPath + "\\Resources\\pdf\\manual.pdf");
                }
            }
            else if (SelectedButton.Tag.ToString() == "Versionsnytt")
            {
                if (File.Exists(WinSkattMain.Instance.ApplicationPath + "\\Resources\\pdf\\versionsnytt.pdf"))
                {
                    Process.Start(WinSkattMain.Instance.ApplicationPath + "\\Resources\\pdf\\versionsnytt.pdf");
                }
            }
        }        
        #endregion

        private void Status(Object sender, RoutedEventArgs e)
        {
            // This handler does no work of its own. It only marks the routed event handled, so the
            // click does not bubble to parent elements.
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void Skatteberakning_Click(Object sender, RoutedEventArgs e)
        {
            // Nothing happens while the tax calculation window is already open, so a second
            // instance is never created on top of it.
            if (!WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                long mainFormNo = WinSkattMain.Instance.AnyForm.GetMainForm();

                bool Form201 = WinSkattMain.Instance.AnyForm.FormExist(410, 1);
                bool Form201BDAF = WinSkattMain.Instance.AnyForm.FormExist(411, 1);
                bool Form201BDEF = WinSkattMain.Instance.AnyForm.FormExist(415, 1);
                bool Form201KI1 = WinSkattMain.Instance.AnyForm.FormExist(409, 1);
                bool FormKIAF = WinSkattMain.Instance.AnyForm.FormExist(418, 1);
                bool Form201K4 = WinSkattMain.Instance.AnyForm.FormExist(413, 1);

                // A main form number of 0 is replaced from which forms exist. It becomes 102 if
                // any of forms 410, 411, 415 or 418 exists with multiple 1; otherwise it becomes
                // 409 if 409 or 413 exists. For example, main form 0 with only form 413 present
                // gives 409. A non-zero main form is never changed, and with none of these forms
                // present it stays 0.
                if (Form201 || Form201BDAF || Form201BDEF || FormKIAF)
                {
                    if (mainFormNo == 0)
                    {
                        mainFormNo = 102;
                    }
                }
                else if (Form201KI1 || Form201K4)
                {
                    if (mainFormNo == 0)
                    {
                        mainFormNo = 409;
                    }
                }

                // A new calculation window is created each time and stored on WinSkattMain, where
                // Ctrl+B later finds it to restore it from minimized. Show opens it without
                // blocking this window.
                WinSkattMain.Instance.TestSkatteBerakning = new SkatteberakningMain.Skatteberakning();

                WinSkattMain.Instance.TestSkatteBerakning.Initialize(mainFormNo);
                WinSkattMain.Instance.TestSkatteBerakning.Show();

                // Opening the calculation marks the file dirty, enables the application button
                // controls and records that another window is open, then starts the timers that
                // apply to a dirty file.
                WinSkattMain.Instance.IsDirty = true;
                WinSkattMain.Instance.SetAppButtonControls(true);
                WinSkattMain.Instance.IsOtherWindowOpen = true;

                WinSkattMain.Instance.SetInitialTimersIfDirty();

            }
        }

        private void Bil_Click(Object sender, ExecuteRoutedEventArgs e)
        {
            // With no active form, both numbers stay 0. The comparison below then always differs,
            // and the form is shown.
            Int64 activeFormNo = 0;
            Int64 activeMultNo = 0;

            if (WinSkattMain.Instance.ActiveForm != null)
            {
                activeFormNo = (Int64)WinSkattMain.Instance.ActiveForm.FormNo;
                activeMultNo = (Int64)((FormControlEvent)WinSkattMain.Instance.ActiveForm).MultNo;
            }
            Int64 SetMultNo = 1;
            Int64 setFormNo = 700;

            // Form 700 is shown at its first multiple if that form and multiple exist; otherwise
            // multiple 1 is used. For example, if the first multiple is 3 and it exists, the
            // target is 700/3.
            Int64 tempMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(setFormNo);

            if (WinSkattMain.Instance.AnyForm.FormExist(setFormNo, tempMultNo))
            {
                SetMultNo = tempMultNo;
            }
            // Navigation happens only when the target differs from the active form or multiple.
            // Clicking while 700/3 is already active does nothing.
            if (setFormNo != activeFormNo || SetMultNo != activeMultNo)
            {            
                    WinSkattMain.Instance.ShowForm(setFormNo, SetMultNo);
            }
        }
        private void Quit(object sender, RoutedEventArgs e)
        {
            // The expander update is turned off before closing, so it is off while Close raises
            // the window's Closing event.
            WinSkattMain.Instance.updateExpander = false;

            // Close win
            WinSkattMain.Instance.MainWindow.Close();
        }

        private void SaveAs(object sender, RoutedEventArgs e)
        {            
            // Same save path as a plain save, with the third argument set to true.
            WinSkattMain.Instance.Save(sender, e, true);
        }

        private void SendFile(Object sender, RoutedEventArgs e)
        {                        
            // Passes the product name, the registry key of the file name type, the declaration
            // file extension and the registry key of the data folder.
            WinSkattMain.Instance.SendFile("BL Skatt 2013.5.107", "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp", ".dek3","Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data");
        }
        //STANGNING
        private void WindowClosing(Object sender, CancelEventArgs e)
        {
            // Moving focus to the next element makes the field being edited lose focus before
            // CanQuit runs. With WPF's default LostFocus update for TextBox.Text, this commits a
            // pending edit before the quit check.
            WinSkattMain.Instance.updateExpander = false;

            if (Keyboard.FocusedElement != null)
            {
                if ((Keyboard.FocusedElement) is UIElement)
                {
                    (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }

            // Setting Cancel keeps the window open, so nothing after this point runs, neither the
            // backup nor Quit.
            if (!WinSkattMain.Instance.CanQuit())
            {
                e.Cancel = true;
                return;
            }

            ModifyRegistry regBackupBefStang = new ModifyRegistry();
            regBackupBefStang.BaseRegistryKey = Registry.CurrentUser;
            regBackupBefStang.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";

            // The backup prompt appears only when the closing setting is exactly "1". A missing
            // value or any other value skips it.
            if (regBackupBefStang.Read("backupAllFilesOnClose") != null && regBackupBefStang.Read("backupAllFilesOnClose") == "1")
            {
                regBackupBefStang.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                string dataMapp = regBackupBefStang.Read("data");

                regBackupBefStang.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";
                string backupMapp = regBackupBefStang.Read("backupexternall");

                // The message names the source and target folders read from the registry. btn1 is
                // the "Ja" answer in the message text, and only that answer starts the backup.
                QuickMessage.ReturnValue retur = QuickMessage.Show("\nVill du säkerhetskopiera alla filer i mappen: " + dataMapp + "\n\nTill mappen: " + backupMapp + "\n\nKlicka \"Ja\" för säkerhetskopiera alla, \"Nej\" för att avsluta utan att säkerhetskopiera.", "Säkerhetskopiera alla", QuickMessage.Type.btn2, QuickMessage.Image.infoOk, false, "");
                if (retur == QuickMessage.ReturnValue.btn1)
                {
                    WinSkattMain.BackupAllFiles();
                }
            }

            // Quit runs whether the user chose backup or not, as long as CanQuit allowed closing.
            WinSkattMain.Instance.Quit();
        }
        //RUN ONCE THIS CLASS IS CLOSED
        private void WindowClosed(object sender, EventArgs e)
        {
            // The window placement is saved first, because Environment.Exit ends the process at
            // once with exit code 0. This also ends any other windows or threads still running.
            GeneralDialogFunctions.UpdateWindowToRegistry(GeneralDialogFunctions.Registry.MAIN_WINDOW, this);
            Environment.Exit(0);
        }



        #region Selection Events
        /// <summary>
        /// Handles switching of tabs%context buttons 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so nested selectors inside the tab
            // control raise it here too. The checks below let through only a change whose first
            // added item is a TabItem named "FORM", compared ignoring case.
            TabControl currentTabControl = sender as TabControl;
            TabItem selectedTabItem = currentTabControl.SelectedItem as TabItem;

            bool correctItem = false;

            if (e.AddedItems.Count > 0)
            {
                // This is an exact type comparison, so a subclass of TabItem does not count as the
                // correct item.
                if (e.AddedItems[0].GetType() == typeof(TabItem))
                {
                    TabItem item = e.AddedItems[0] as TabItem;
                    if (item.Name.ToUpper() == "FORM".ToUpper())
                    {
                        correctItem = true;
                    }
                }
            }

            if (!correctItem)
            {
                return;
            }

            // Assert not null or don't do
            if (selectedTabItem != null)
            {
                // Forwarded only when the tab control has a selected TabItem.
                WinSkattMain.Instance.OnSelectionChanged(currentTabControl, e);
            }

            // Only the FORM tab change is marked handled. Every other selection change returns
            // early and keeps routing.
            e.Handled = true;
        }
        #endregion

        #region Zoom Events
        private void scaleSliderFormValueChanged(Object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // MainWindowLoaded keeps slider value changes raised before the window has loaded,
            // such as when initial values are applied, from reaching WinSkattMain.
            if (MainWindowLoaded)
            {
                WinSkattMain.Instance.ScaleSliderFormValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Unlike the form slider handler above, this one and the two below also mark the event
        /// handled, so the change does not route further.
        /// </summary>
        private void scaleSliderMenuValueChanged(Object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MainWindowLoaded)
            {
                WinSkattMain.Instance.ScaleSliderValueChanged(sender, e);
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }
        
        private void scaleSliderNavPaneValueChanged(Object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MainWindowLoaded)
            {
                WinSkattMain.Instance.ScaleSliderNavPaneValueChanged(sender, e);
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }
        
        private void scaleSliderDialogValueChanged(Object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MainWindowLoaded)
            {
                // The dialog zoom manager is told to update with no value passed; the new slider
                // value is not handed over here.
                WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.UpdateZoom();
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Keyboard Events
        /// <summary>
        /// Keyboard shortcuts are set here.<br/>
        /// <br/>
        /// Mostly uses keyboard modifier CTRL to apply states to a other event<br/>
        /// <br/>
        /// atm:<br/>
        /// NewForm: CTRL + G
        /// Calc: CTRL + K
        /// Skatteberakning: CTRL + B
        /// CheckSRU: CTRL + L
        /// Undo: CTRL + Z
        /// Redo: CTRL + Y
        /// It also runs the bot module<br/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void App_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Stage one, with Ctrl held: a ribbon context button whose Tag equals the key's enum
            // name is clicked, so Ctrl+R triggers a button tagged "R". Digit keys are named like
            // "D1". The stages in this method are not chained with else, and setting Handled does
            // not stop later stages, so one key can trigger several actions.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                //Menykontexten för garbage feltaggar
                var rspContextPanel = ((FrameworkElement)WinSkattMain.Instance.MainWindow).FindName("rspContextPanel") as StackPanel;

                // Only the first child of the context panel is searched, and it is treated as a
                // WrapPanel.
                if (rspContextPanel != null && rspContextPanel.Children.Count != 0)
                {
                    WrapPanel wrapPanel = rspContextPanel.Children[0] as WrapPanel;
                    for (int i = 0; i < wrapPanel.Children.Count; i++)
                    {
                        if (wrapPanel.Children[i].GetType() == typeof(Button))
                        {
                            Button tempButtonMenuContext = wrapPanel.Children[i] as Button;

                            if (tempButtonMenuContext.Visibility == Visibility.Visible && tempButtonMenuContext.Tag != null && tempButtonMenuContext.Tag.ToString() == ((Key)e.Key).ToString()) 
                            {
                                tempButtonMenuContext.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.User));
                                break;
                            }
                            // A Button has been handled whether or not it matched, so the
                            // PopupButton test is skipped for it.
                            continue;
                        }
                        if (wrapPanel.Children[i].GetType() == typeof(PopupButton))
                        {
                            PopupButton tempPopupMenuContext = wrapPanel.Children[i] as PopupButton;
                            if (tempPopupMenuContext.Visibility == Visibility.Visible && tempPopupMenuContext.PopupContent != null)
                            {
                                if (tempPopupMenuContext.PopupContent.GetType() == typeof(Menu))
                                {
                                    Menu PopupMenuTemp = (tempPopupMenuContext.PopupContent as Menu);
                                    Boolean KeyExecuteTempPopup = false;

                                    // Only the direct Button items of a popup Menu are searched;
                                    // nested menus are not. The first visible match is clicked.
                                    for (int j = 0; j < PopupMenuTemp.Items.Count; j++)
                                    {
                                        if (PopupMenuTemp.Items[j].GetType() == typeof(Button))
                                        {
                                            Button tempButtonMenuItem = PopupMenuTemp.Items[j] as Button;
                                            if (tempButtonMenuItem.Visibility == Visibility.Visible && tempButtonMenuItem.Tag != null)
                                            {
                                                string KeyTagUpdateInMenu = tempButtonMenuItem.Tag.ToString();
                                                if (KeyTagUpdateInMenu == ((Key)e.Key).ToString())
                                                {
                                                    tempButtonMenuItem.RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.User));
                                                    KeyExecuteTempPopup = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // A match inside the popup also ends the outer loop, so at
                                    // most one context command runs per key press.
                                    if (KeyExecuteTempPopup)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Ctrl and Shift held together, in any left/right combination: the Left and Right
            // arrows step to the previous or next form. The Ctrl stage below handles arrows only
            // without Shift, so these two never both act on the same arrow.
            if ((Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift)) || (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.RightShift)) || (Keyboard.IsKeyDown(Key.RightCtrl) && Keyboard.IsKeyDown(Key.RightShift)) || (Keyboard.IsKeyDown(Key.RightCtrl) && Keyboard.IsKeyDown(Key.LeftShift)))
            {
                switch (e.Key)
                {
                    case Key.Left:
                        if (EventManager.Instance != null)
                        {
                            EventManager.Instance.PreviousForm();
                        }
                        break;
                    case Key.Right:
                        if (EventManager.Instance != null)
                        {
                            EventManager.Instance.NextForm();
                        }
                        break;
                    default:
                        break;
                }
            }

            // The F-keys are tested by their physical state, not by e.Key, and in priority order
            // F2, F3, F4, F5. They act only on forms with SerieNo 1. The two flags passed to
            // AddElementToPopupMenuString are (false,false) for F2, (false,true) for F3 and
            // (true,false) for F4; F5 calls CreatePopupMenuString instead.
            if (Keyboard.IsKeyDown(Key.F2))
            {
                Form currentForm = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.FormNo, WinSkattMain.Instance.MultNo);
                if (currentForm != null)
                {
                    if ((int)currentForm.SerieNo == 1)
                    {
                        (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).AddElementToPopupMenuString(false, false);
                    }
                }
            }
            else if (Keyboard.IsKeyDown(Key.F3))
            {
                Form currentForm = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.FormNo, WinSkattMain.Instance.MultNo);
                if (currentForm != null)
                {
                    if ((int)currentForm.SerieNo == 1)
                    {
                        (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).AddElementToPopupMenuString(false, true);
                    }
                }
            }
            else if (Keyboard.IsKeyDown(Key.F4))
            {
                Form currentForm = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.FormNo, WinSkattMain.Instance.MultNo);
                if (currentForm != null)
                {
                    if ((int)currentForm.SerieNo == 1)
                    {
                        (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).AddElementToPopupMenuString(true, false);
                    }
                }
            }
            else if (Keyboard.IsKeyDown(Key.F5))
            {
                Form currentForm = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.FormNo, WinSkattMain.Instance.MultNo);
                if (currentForm != null)
                {
                    if ((int)currentForm.SerieNo == 1)
                    {
                        (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).CreatePopupMenuString();
                    }
                }
            }



            // Fixed Ctrl shortcuts. Some cases set Handled so the focused control never sees the
            // key; Undo, Redo, F11 and F12 leave it unhandled.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                switch (e.Key)
                {
                    case Key.G:
                        QuickCreateNewForm(null, null);
                        e.Handled = true;
                        break;
                    case Key.K:
                        Calc(null, null);
                        e.Handled = true;
                        break;
                    case Key.B: //Skatteberakning
                        // Ctrl+B restores a minimized calculation window. Otherwise it calls
                        // Skatteberakning_Click, which does nothing while the calculation window
                        // is marked open.
                        if (WinSkattMain.Instance.TestSkatteBerakning != null && WinSkattMain.Instance.TestSkatteBerakning.WindowState == WindowState.Minimized)
                        {
                            WinSkattMain.Instance.TestSkatteBerakning.WindowState = WindowState.Normal;
                        }
                        else
                        {
                            Skatteberakning_Click(null, null);
                        }
                        e.Handled = true;
                        break;
                    case Key.L:
                        // Ctrl+L re-runs the full SRU export check across the declaration files,
                        // but only after the user confirms with btn1.
                        QuickMessage.ReturnValue retur = QuickMessage.Show("Detta kan ta tid om du har väldigt många deklarationer.\nVill du ändå fortsätta?", "Kontrollera filer för SRU export", QuickMessage.Type.btn2, QuickMessage.Image.infoOk, false, "");
                        if (retur == QuickMessage.ReturnValue.btn1)
                        {
                            WinSkattMain.Instance.CheckExportSruElda(true);
                        }
                        e.Handled = true;
                        break;
                    case Key.I:
                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        {
                            e.Handled = true;
                        }
                        break;
                    case Key.Down:
                    case Key.Up:
                    case Key.Left:
                    case Key.Right:
                        // Ctrl plus an arrow without Shift changes tab through ChangeFlik.
                        if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
                        {
                            WinSkattMain.Instance.ChangeFlik(sender, e);
                            e.Handled = true;
                        }
                        break;
                    case Key.Z://Undo
                        // Undo and Redo leave Handled unset, so the keystroke also continues to
                        // the focused control.
                        if (EventManager.Instance != null)
                        {
                            EventManager.Instance.Undo();
                        }
                        break;
                    case Key.Y://Redo
                        if (EventManager.Instance != null)
                        {
                            EventManager.Instance.Redo();
                        }
                        break;
                    case Key.S:
                        // Ctrl+S saves and marks the key handled, so the focused control does not
                        // receive it.
                        Save(null, null);
                        e.Handled = true;
                        break;
                    case Key.F12:
                        // F12 toggles the debug display by passing the inverse of the current
                        // MainCore setting.
                        WinSkattMain.Instance.SetShowDebugInfo(!MainCore.showDebugInfo, true, null);
                        break;
                    case Key.F11:
                        //Här kan extra debug info slängas
                        if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                        {
                            System.Data.DataTable tempDataDebug;
                            tempDataDebug = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");
                            if (tempDataDebug != null)
                            {
                                tempDataDebug.WriteXml("c:\\utdberakning.xml");
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // Stage three runs only while a form is active. Up and Down move focus between fields
            // only when the focused element is exactly a TextBox. PageUp and PageDown scroll the
            // content of the selected inner tab.
            if (WinSkattMain.Instance.ActiveForm != null)
            {
                switch (e.Key)
                {
                    case Key.Down:
                        if (Keyboard.FocusedElement != null)
                        {
                            if (Keyboard.FocusedElement.GetType() == typeof(TextBox))
                            {
                                FocusNextCtrl(FocusNavigationDirection.Next);
                                e.Handled = true;
                            }
                        }
                        break;
                    case Key.Up:
                        if (Keyboard.FocusedElement != null)
                        {
                            if (Keyboard.FocusedElement.GetType() == typeof(TextBox))
                            {
                                FocusNextCtrl(FocusNavigationDirection.Previous);
                                e.Handled = true;
                            }
                        }
                        break;
                    case Key.PageUp:
                    case Key.PageDown:
                        TabItem tabItem = WinSkattMain.Instance.GetRootTabItem();
                        // The root tab's content is taken to be a TabControl, and its selected
                        // content is expected to be a ScrollViewer.
                        TabControl bladTabControl = ((tabItem as TabItem).Content as TabControl);

                        //Dela bladet, första formsetstaben
                        ScrollViewer scrollViewerExpanderBlad = (bladTabControl.SelectedContent as ScrollViewer);

                        if (scrollViewerExpanderBlad == null)
                        {
                            // This return leaves the whole method, so when the page has no
                            // ScrollViewer the bot managers below do not see this key.
                            return;
                        }

                        if (e.Key == Key.PageUp)
                        {
                            scrollViewerExpanderBlad.PageUp();
                        }
                        else
                        {
                            scrollViewerExpanderBlad.PageDown();
                        }
                        break;
                }
            }

            // Both bot managers receive every key press that reaches this point, the silent one
            // first, whether or not an earlier stage handled it.
            CoreBotManager.CoreBotManager.SilentInstance.HandleKeyboardEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleKeyboardEvent(e);
        }

        private void App_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Key releases are forwarded to the same two managers in the same order, so they see
            // both press and release.
            CoreBotManager.CoreBotManager.SilentInstance.HandleKeyboardEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleKeyboardEvent(e);
        }
        #endregion
        #endregion
    }
}
