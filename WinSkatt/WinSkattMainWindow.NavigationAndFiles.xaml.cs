/*
 * Handles the main window's navigation, file and backup commands by forwarding almost all of them
 * to the shared WinSkattMain singleton, then resetting this window's navigation panels. Form
 * buttons and tree items take a form number from the sender and ask the singleton to show it.
 * Opening a file, finishing the new-declaration guide and importing SRU data each end the same
 * way: the event and warning managers are reinitialized, the application GUI and menus are
 * rebuilt, and a first form is shown. The singleton's updateExpander flag decides whether
 * visibility changes of the quick-start expander are written to the settings key. That stored
 * value then decides whether the left bar starts minimized after a file loads.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.TextFormatting;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;
using WinSkatt.Guides.Oppna;
using WinSkatt.Guides.TaBort;
using WinSkattMainClass;
using CoreConversionManager;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;
using CoreFormModel;
using CoreFileSerializer;
using CoreImportExport;
using CoreBotManager;

namespace WinSkatt
{
    /// <summary>
    /// Interaction logic for WinSkattMainWindow.xaml
    /// </summary>
    public partial class WinSkattMainWindow : RibbonWindow
    {

        //**********************************
        private void Previous(Object sender, RoutedEventArgs e)
        {
            // Previous and Next only forward to the event manager singleton, so any change to how
            // stepping between forms works belongs there, not in this window.
            WinSkattEventManager.WinSkattEventManager.Instance.PreviousForm();
        }
        
        private void Next(Object sender, RoutedEventArgs e)
        {
            WinSkattEventManager.WinSkattEventManager.Instance.NextForm();
        }

        private void InitUids() 
        {        }

        /// <summary>
        /// Sets the left bar's title from the selected pane index (0, 1 or 2). For panes 1 and 2 it
        /// also re-selects the tree item of the current FormNo, so the tree that becomes visible
        /// matches the form in view. Any other index leaves the title unchanged, and the layout is
        /// refreshed in every case.
        /// </summary>
        private void LeftNavBarSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NavigationBar n = sender as NavigationBar;
            if (n.SelectedIndex == 0)
            {
                nnbLeft.Title = "Snabbstart";
            }
            else if (n.SelectedIndex == 1)
            {
                nnbLeft.Title = "Arbetsgång";
                WinSkattMain.Instance.UpdateTreeViewItemSelected(WinSkattMain.Instance.FormNo);
            }
            else if (n.SelectedIndex == 2)
            {
                nnbLeft.Title = "Genvägar";
                WinSkattMain.Instance.UpdateTreeViewItemSelected(WinSkattMain.Instance.FormNo);
            }
            nnbLeft.UpdateLayout();
        }
        
        /// <summary>
        /// Stores the expander's visibility as "1" or "0", but only while updateExpander is true.
        /// In this file that flag is set after a new file, an opened file or an SRU import is
        /// ready, and cleared on Close and on a cancelled new guide. Visibility changes while it is
        /// false are therefore not recorded.
        /// </summary>
        private void SnabbstartExpander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!WinSkattMain.Instance.updateExpander)
                return;

            ActiproSoftware.Windows.Controls.AnimatedExpander n = sender as ActiproSoftware.Windows.Controls.AnimatedExpander;
            CoreUtilities.ModifyRegistry m = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
            // Open and ImportSRU read this value back, and only the exact string "0" makes them
            // minimize the left bar.
            if (n.IsVisible)
                m.Write("snabbStartExpanded", "1");
            else
                m.Write("snabbStartExpanded", "0");
        }


        /// <summary>
        /// Opens a new tax calculation window on mouse down in the right bar instead of letting the
        /// bar show its popup. The popup is turned off first. Nothing is opened while the singleton
        /// reports SkatteberakningDialogOpen.
        /// </summary>
        private void RightNavBar_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            NavigationBar nb = sender as NavigationBar;
            nb.IsPopupEnabled = false;

            if (!WinSkattMain.Instance.SkatteberakningDialogOpen)
            {                
                // A result of 0 from GetMainForm is replaced by one of the fallbacks below.
                long mainFormNo = WinSkattMain.Instance.AnyForm.GetMainForm();
                //A-K Tax
                bool isA = WinSkattMain.Instance.AnyForm.FormExist(410, 1);
                bool isK = WinSkattMain.Instance.AnyForm.FormExist(411, 1);
                bool isBK = WinSkattMain.Instance.AnyForm.FormExist(415, 1);
                //N Tax
                bool isN = WinSkattMain.Instance.AnyForm.FormExist(409, 1);
                //N4 Tax
                bool isN4 = WinSkattMain.Instance.AnyForm.FormExist(418, 1);
                //T Tax
                bool isT = WinSkattMain.Instance.AnyForm.FormExist(413,1);


                // The fallback applies only when mainFormNo is 0. If any of forms 410, 411, 415 or
                // 418 exists at multiplication 1, it uses 102; otherwise, if 409 or 413 exists, it
                // uses 409; with none of them, 0 is passed on. Example: 0 with both 411 and 409
                // present becomes 102, because the first branch is tested first.
                if ((isA || isK || isBK || isN4) && mainFormNo == 0)
                    mainFormNo = 102;
                else if ((isN || isT) && mainFormNo == 0)
                    mainFormNo = 409;


                // Each press replaces TestSkatteBerakning with a new instance, initializes it for
                // the chosen form number, shows it and then sets IsOtherWindowOpen to true.
                WinSkattMain.Instance.TestSkatteBerakning = new SkatteberakningMain.Skatteberakning();
                WinSkattMain.Instance.TestSkatteBerakning.Initialize(mainFormNo);
                WinSkattMain.Instance.TestSkatteBerakning.Show();
                WinSkattMain.Instance.IsOtherWindowOpen = true;
            }
        }

        /// <summary>
        /// Shows the sender's form at its first multiplication number, and a GetFirstMultNo result
        /// of 0 is treated as 1. The form is only switched when it differs from the active one, so
        /// clicking the current form does nothing. The event is marked handled so the routed event
        /// stops here for both menu and navigation callers.
        /// </summary>
        public void ShowForm(object sender, RoutedEventArgs e) //Används både från meny och navigeringsfönster
        {
            //hämta formulärnr
            long formNo = WinSkattMain.Instance.ExtractFormNoFromSender(sender);

            //hämta första multiplicationsnr, om detta formulär förekommer flera gånger
            long multNo = WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo) == 0 ? 1 : WinSkattMain.Instance.FormModel.GetFirstMultNo(formNo);

            // With no active form the comparison uses 0, so any nonzero form number is shown.
            long activeFormNo = WinSkattMain.Instance.ActiveForm != null ? WinSkattMain.Instance.ActiveForm.FormNo : 0;

            if (formNo != activeFormNo) //om det inte redan är valt
                WinSkattMain.Instance.ShowForm(formNo, multNo);

            e.Handled = true;
        }

        /// <summary>
        /// Opens the sender's form as a dialog, always at multiplication 1, whether or not it is
        /// already open.
        /// </summary>
        public void ShowDialog(object sender, RoutedEventArgs e) //Används både från meny och navigeringsfönster
        {
            //hämta formulärnr
            long formNo = WinSkattMain.Instance.ExtractFormNoFromSender(sender);
            WinSkattMain.Instance.ShowDialog(formNo, 1);

            e.Handled = true;
        }

        /// <summary>
        /// Tree-view variant: it compares against the singleton's FormNo rather than ActiveForm and
        /// always uses multiplication 1. It leaves e.Handled unset, so the routed event keeps
        /// bubbling to parent elements.
        /// </summary>
        public void TreeViewItem_ShowForm(object sender, RoutedEventArgs e)
        {
            //hämta formulärnr
            long formNo = WinSkattMain.Instance.ExtractFormNoFromSender(sender);

            if (formNo != WinSkattMain.Instance.FormNo)
                WinSkattMain.Instance.ShowForm(formNo, 1);
        }

        public void SetFocusOnPanel(object sender, RoutedEventArgs e)
        {
            TreeViewItem t = sender as TreeViewItem;
            // The tree item's Tag text is the panel identifier. The sender must be a TreeViewItem
            // with a non-null Tag.
            WinSkattMainClass.WinSkattMain.Instance.SetFocusOnPanel(t.Tag.ToString());
        }

        private void OpenFormManager(object sender, RoutedEventArgs e)
        {

            WinSkattMainClass.WinSkattMain.Instance.CreateFormManager();
            // The null check lets this handler also be called directly from code with a null event
            // argument.
            if (e != null)
                e.Handled = true;
        }

        /// <summary>
        /// Runs the new-declaration guide, but only after the current document has been closed; if
        /// Close returns false the guide never opens. When the guide finishes, this method either
        /// imports last year's file or creates the starting forms the guide selected. It then
        /// starts timers, reinitializes the trackers, rebuilds the GUI and menus and shows a first
        /// form.
        /// </summary>
        private void OnGuideNyClick(object sender, RoutedEventArgs e)
        {
            if (!WinSkattMainClass.WinSkattMain.Instance.Close("", true, false, null))
            {
                return;
            }

            //Save Dirty
            bool dirty = CoreMain.MainCore.IsDirty;
            // The flag is cleared before the guide and only checked after it has finished, where
            // true shows form 800 instead of form 1.
            WinSkattMainClass.WinSkattMain.Instance.showCHKSRU = false;

            // _wgNy is a field, so the guide instance stays reachable after ShowDialog returns,
            // and its results (finished, isOpenedLastYear, the checkboxes, the SIE selections) are
            // read from it below.
            _wgNy = new WinSkatt.Guides.Ny.GuideNy(this);
            WinSkattMainClass.WinSkattMain.Instance.ThemeManager.SetTheme(_wgNy);
            _wgNy.initGuide();

            _wgNy.OkToLoadPageImportSie = false;

            //Visa guiden
            _wgNy.ShowDialog();

            //Restora Dirty
            if (_wgNy.finished)
            {
                // The dirty flag captured before the guide is written back, so after the guide the
                // flag matches the state it had before, whatever happened in between.
                WinSkattMainClass.WinSkattMain.Instance.IsDirty = dirty;

                if (_wgNy.isOpenedLastYear) //Importera Föregående år.
                {
                    // On this path the import takes over the rest of the setup: none of the form
                    // creation, timers, tracker or menu rebuilding below runs here.
                    this.ImportWSGen1Click(sender, e);
                }
                else
                {
                    // From here on, expander visibility changes are written to the settings.
                    WinSkattMainClass.WinSkattMain.Instance.updateExpander = true;

                    //sätt info
                    _wgNy.SetFTGInfo();

                    // Merge case: form 135 is created with a GUI form and field 135000906 set to
                    // 1, and form 604 is created with a GUI form. Forms 137 and 136 are removed if
                    // present. None of the checkbox-driven forms in the else branch are created on
                    // this path.
                    if (_wgNy.isBPBF) //BP Sammanslagning
                    {
                        //berörda formulär
                        WinSkattMainClass.WinSkattMain.Instance.CreateForm(135, 1);
                        WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(135, 0, 0, 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(135000906, 1, 1);
                        WinSkattMainClass.WinSkattMain.Instance.CreateForm(604, 1);
                        WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(604, 0, 0, 1);
                        //ta bort blanketter som ska bortses
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(137, 1))
                        {
                            // The form is deleted from the model and its worksheet tab removed
                            // together, so the tabs do not keep a form the model no longer holds.
                            WinSkattMainClass.WinSkattMain.Instance.FormModel.DeleteForm(137, 1);
                            WinSkattMainClass.WinSkattMain.Instance.DeleteTabItemToWorksheet(137, 1);
                        }
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(136, 1))
                        {
                            WinSkattMainClass.WinSkattMain.Instance.FormModel.DeleteForm(136, 1);
                            WinSkattMainClass.WinSkattMain.Instance.DeleteTabItemToWorksheet(136, 1);
                        }
                    }
                    else
                    {
                        //Blanketter
                        if ((_wgNy.GuideSieImportSelectedRow != null && _wgNy.sieKontoImport != null) ||
                            (_wgNy.GuideSieImportSelectedRow != null && _wgNy.isFysiker && _wgNy.isDelagareEnskild))
                        {
                            // SIE import runs when a row was selected in the guide and either
                            // account data was loaded or both isFysiker and isDelagareEnskild are
                            // set. No declaration-type forms are then created in this chain, but
                            // the checkbox forms below still are, because they are separate ifs.
                            WinSkattMainClass.WinSkattMain.Instance.SIE_FileImport(_wgNy);
                        }
                        else if (WinSkattMainClass.WinSkattMain.GetTypeOfDeclaration(WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMainClass.WinSkattMain.DeclarationType.P1 ||
                            _wgNy.isFysiker)
                        {
                            // isFysiker gives form 102 even when the declaration type is P2, P3 or
                            // P4, because this branch is tested first. GetTypeOfDeclaration is
                            // evaluated again for each later branch, and a type outside P1 to P4
                            // creates nothing here.
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(102, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(102, 0, 0, 1);
                        }
                        else if (WinSkattMainClass.WinSkattMain.GetTypeOfDeclaration(WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMainClass.WinSkattMain.DeclarationType.P2)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(135, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(135, 0, 0, 1);

                            // The follow-up forms of P2, P3 and P4 are only created in the model,
                            // without a GUI form, unlike the first form of each group.
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(137, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(136, 1);
                        }
                        else if (WinSkattMainClass.WinSkattMain.GetTypeOfDeclaration(WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMainClass.WinSkattMain.DeclarationType.P3)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(190, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(190, 0, 0, 1);

                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(202, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(191, 1);
                        }
                        else if (WinSkattMainClass.WinSkattMain.GetTypeOfDeclaration(WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMainClass.WinSkattMain.DeclarationType.P4)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(140, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(140, 0, 0, 1);

                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(209, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(141, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(145, 1);
                        }
                        //M1/M2/M3
                        if (_wgNy.cB_Moms.IsChecked == true)
                        {
                            // Each checkbox adds one form with a GUI form, independently of the
                            // others and of the declaration type. IsChecked is compared with true,
                            // so an unset (null) state counts as unchecked.
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(194, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(194, 0, 0, 1);
                        }
                        //K7
                        if (_wgNy.cB_K7.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(115, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(115, 0, 0, 1);
                        }
                        //K8
                        if (_wgNy.cB_K8.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(245, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(245, 0, 0, 1);
                        }
                        //BAA
                        if (_wgNy.cB_BAA.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(545, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(545, 0, 0, 1);
                        }
                        //N3B
                        if (_wgNy.cB_N3B.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(197, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(197, 0, 0, 1);
                        }
                        if (_wgNy.cB_N4.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(250, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(250, 0, 0, 1);
                        }
                        if (_wgNy.cB_N7.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(186, 1);
                            WinSkattMainClass.WinSkattMain.Instance.CreateGUIForm(186, 0, 0, 1);
                        }
                    }
                    //Nulla initial loggning
                    WinSkattMain.Instance.NewInternTimer();
                    WinSkattMain.Instance.NewExternTimer();

                    // IsInFile is set before the trackers are reinitialized. The same Initialize,
                    // ReInitialize, InitApplicationGUI, InitApplicationMenu, SetApplicationMenu
                    // order is used when Open and ImportSRU finish loading.
                    CoreMain.MainCore.IsInFile = true;
                    WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                    WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();

                    WinSkattMain.Instance.InitApplicationGUI();
                    WinSkattMain.Instance.InitApplicationMenu();
                    WinSkattMain.Instance.SetApplicationMenu();

                    // Form 800 wins when showCHKSRU was set during the guide. Otherwise form 1 is
                    // shown only when neither an SIE row nor account data exists; after an SIE
                    // import, or when only an SIE row is set, no form is shown from here.
                    if (WinSkattMain.Instance.showCHKSRU)
                    {
                        WinSkattMain.Instance.ShowForm(800, 1);
                    }
                    else if (_wgNy.GuideSieImportSelectedRow == null && _wgNy.sieKontoImport == null)
                    {//visa omslsutningsformen när man är klar med guiden. Ska bortses från om KU Page finns med och om SIE-import görs.
                        WinSkattMain.Instance.ShowForm(1, 1);
                    }

                    WinSkattMain.Instance.UpdateFootNoteText();
                }
            }
            else
            {
                WinSkattMain.Instance.updateExpander = false;

                // For a cancelled guide, the left bar is expanded again only when neither the
                // singleton nor ApplicationRoot holds a file name.
                if (WinSkattMain.Instance.FileName == "" && ApplicationRoot.FileName == "")
                {
                    nnbLeft.IsMinimized = false;
                }
            }
            if (e != null)
                e.Handled = true;
        }

        private void Calc(object sender, RoutedEventArgs e)
        {
            // Launches the calculator as a separate process; nothing waits for it or tracks it.
            System.Diagnostics.Process.Start("calc.exe");
        }

        private void GuideInstallningar(object sender, RoutedEventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.GuideInstallningar(sender, e);
        }

        /// <summary>
        /// Opens a declaration from a hyperlink or ribbon button, and the sender's Tag selects the
        /// mode. "Open" and "OpenPrev" go through the singleton's Open, "OpenAdvanced" runs the
        /// GuideOppna dialog, and any other tag leads to a direct reopen of a path. After a
        /// successful open the panels are reset and the trackers, GUI and menus rebuilt. After a
        /// failure, timers are recreated if a file was loaded before the call.
        /// </summary>
        private void Open(object sender, RoutedEventArgs e)
        {
            bool thisYear = false;
            bool oppnaSenast = false;
            string fileName = "";
            bool oppnaok = false;

            //Om vi inte redan var i läge att göra en fil, så döljs den.
            bool wasInFile = CoreMain.MainCore.IsInFile;

            //Förhindra att metoden kallas upprepande på grund av dubbelklick. Detta händer dock i vissa fall.
            const double millisecondsDelay = 500; // Min time between invocations
            TimeSpan delay = TimeSpan.FromMilliseconds(millisecondsDelay);
            // Calls that arrive within 500 ms of the last stamp are ignored; for example, a second
            // click 200 ms after a completed open returns here. LastInvoked is written only at the
            // end of the method, so the interval counts from the last call that reached that
            // point.
            if ((DateTime.Now - LastInvoked) <= delay) return;
            // Sender types are compared exactly, so a subclass of Hyperlink or of the ribbon
            // Button matches neither branch.
            if (sender.GetType() == typeof(Hyperlink))
            {

                Hyperlink l = sender as Hyperlink;
                // The three mode words pass through unchanged as fileName and are decoded below.
                // Any other tag is a value name in the file-list registry key whose stored path is
                // reopened.
                if (l.Tag.ToString() == "Open" || l.Tag.ToString() == "OpenPrev" || l.Tag.ToString() == "OpenAdvanced")
                {
                    fileName = l.Tag.ToString();
                }
                else
                {
                    string valueName = l.Tag.ToString();
                    ModifyRegistry regKey = new ModifyRegistry();
                    regKey.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\filLista";
                    string filename = regKey.Read(valueName);

                    // For a missing file, answering Yes writes null to the value. With any answer
                    // the file list is refreshed and the method returns without opening anything.
                    if (!File.Exists(filename))
                    {
                        string st = "Filen hittades ej. Vill du ta bort genvägen?";
                        QuickMessage.ReturnValue res = QuickMessage.Show(st, st, QuickMessage.Type.YesNoCancel, QuickMessage.Image.WARNING, false, "");
                        if (res == QuickMessage.ReturnValue.Yes)
                        {
                            regKey.Write(valueName, null);
                        }
                        WinSkattMain.Instance.SetFileList();
                        return;
                    }

                    else if (WinSkattMain.Instance.FileName == filename)
                    {
                        // Reopening the file that is already loaded is refused with a warning,
                        // comparing against the untrimmed registry value.
                        string st = "Filen är redan öppnad.";
                        QuickMessage.Show(st, st, QuickMessage.Type.OK, QuickMessage.Image.WARNING, false, "");
                        return;
                    }

                    // Trimming happens only after the existence and already-open checks, which
                    // both use the raw string.
                    fileName = filename.Trim();
                }
            }
            else if (sender.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button b = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                // A ribbon button's trimmed Tag is either a mode word or a path that is reopened
                // directly.
                fileName = b.Tag.ToString().Trim();
            }

            if (fileName == "Open")
            {
                // Open and OpenPrev return when CanQuit reports false, and otherwise hand the
                // original sender and event to the singleton's Open, whose result decides the
                // setup below.
                if (WinSkattMain.Instance.CanQuit() == false)
                {
                    return;
                }

                thisYear = true;
                oppnaok = WinSkattMain.Instance.Open(sender, e);
            }
            else if (fileName == "OpenPrev")
            {
                if (WinSkattMain.Instance.CanQuit() == false)
                {
                    return;
                }

                thisYear = false;
                oppnaok = WinSkattMain.Instance.Open(sender, e);
            }
            else if (fileName == "OpenAdvanced")
            {
                // OpenAdvanced only records thisYear here; its CanQuit check and dialog follow in
                // the next block. Any tag that is not a mode word marks the path for a direct
                // reopen.
                thisYear = true;
            }
            else
            {
                oppnaSenast = true;
            }

            if (oppnaSenast == false && fileName == "OpenAdvanced")
            {
                // The advanced open gives GuideOppna two folder keys, a settings key and the
                // extensions .dek3 and .dek2 before InitGuide runs it. A document is only rebuilt
                // when the guide reports oppna with a non-empty openPath.
                if (WinSkattMain.Instance.CanQuit() == false)
                {
                    return;
                }

                //Visa filöppnardialogen
                wgOppna = new GuideOppna();
                wgOppna.Icon = new BitmapImage(new Uri("pack://application:,,,/FenraRex.ico", UriKind.RelativeOrAbsolute));
                ThemeManager.SetTheme(wgOppna, _selectedTheme);
                wgOppna.regKeyInne = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
                wgOppna.regKeyFore = @"Software\BL\BL Skatt\BL Skatt tax 2012\mappar\data";
                wgOppna.regKeySettings = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar";
                wgOppna.extensionInne = ".dek3";
                wgOppna.extensionFore = ".dek2";

                wgOppna.ShowPrevious(false);

                wgOppna.InitGuide(thisYear, e);
                if (wgOppna.oppna && wgOppna.openPath != "")
                {
                    // Any nonzero return from ReCreateDocument counts as a successful open and 0
                    // as failure, the same test used for the recent-file branch and in
                    // RecoverCopy.
                    if (WinSkattMain.Instance.ReCreateDocument(wgOppna.openPath, true) != 0)
                    {
                        oppnaok = true;
                    }
                    else
                    {
                        oppnaok = false;
                    }
                }

            }
            else if (oppnaSenast)
            {
                if (WinSkattMain.Instance.CanQuit() == false)
                {
                    return;
                }

                // A recent or button-supplied path also has to pass CanQuit before the current
                // document is replaced.
                if (WinSkattMain.Instance.ReCreateDocument(fileName, true) != 0)
                {
                    oppnaok = true;
                }
                else
                {
                    oppnaok = false;
                }
            }

            //Visa eller dölj dock fönster, efter att filen har öppnats eller skapats beroende på om användaren redan var i fil eller inte.
            if (oppnaok)
            {
                // On success the workflow and shortcut panes are hidden and the right bar is shown
                // minimized. The left bar is minimized only when the stored expander value is
                // exactly "0"; any other value leaves it expanded.
                nnpArbetsgang.Visibility = Visibility.Collapsed;
                nnpShortCut.Visibility = Visibility.Collapsed;
                nnbRight.Visibility = Visibility.Visible;
                nnbRight.IsMinimized = true;

                CoreUtilities.ModifyRegistry regKey = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
                nnbLeft.IsMinimized = (regKey.Read("snabbStartExpanded") == "0" ? true : false);

                //Skapa spårningar
                WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();
                // StatusInitialized and UpdateGUI(0, 0) run after the trackers and before the GUI
                // and menus are rebuilt; ImportSRU uses the same order without StatusInitialized.
                WinSkattMain.Instance.StatusInitialized(null, null);
                WinSkattMain.Instance.UpdateGUI(0, 0);

                //Skapa arbetsgången och menyer osv
                WinSkattMain.Instance.InitApplicationGUI();
                WinSkattMain.Instance.InitApplicationMenu();
                WinSkattMain.Instance.SetApplicationMenu();

                // SRU grouping is reloaded with an empty argument, then the silent bot instance is
                // set up from GetRegistryForSkickaKrashfil.
                WinSkattMain.Instance.LoadSruIndelning("");
                CoreBotManager.CoreBotManager.SilentInstance.SetupSilent(CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil());
                //Göm arbetsgången och visa dokumentet.
                WinSkattMain.Instance.updateExpander = true;
                // updateExpander is enabled just before form 1 is shown, so expander changes from
                // here on are stored.
                WinSkattMain.Instance.ShowForm(1, 1);

                //Efter att jag uppdaterat GUIt så ska det inte finnas någon smutsig flagga igen
                WinSkattMain.Instance.IsDirty = false;
            }
            else
            {
                //Om inte filen öppnas men det var ok innan för skapande av fil så skapa intern/extern timer osv.
                if (wasInFile)
                {
                    // If nothing was loaded before this call, nothing is restored, and IsInFile
                    // keeps whatever value the failed attempt left.
                    WinSkattMain.Instance.NewInternTimer();
                    WinSkattMain.Instance.NewExternTimer();
                    CoreMain.MainCore.IsInFile = true;
                }
            }

            //Förhindra att Open metoden upprepande kallas.
            LastInvoked = DateTime.Now;
        }

        private void OnGuideSIEClick(object sender, RoutedEventArgs e)
        {
            // SIE import is refused when form 203 exists, or when form 604 exists at its first
            // multiplication number; otherwise the singleton runs its own SIE guide.
            if (WinSkattMain.Instance.AnyForm.FormExist(203, 1) || (WinSkattMain.Instance.AnyForm.FormExist(604, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(604))))
            {
                QuickMessage.Show("SIE-import är inte tillåtet i denna deklaration.", "SIE", QuickMessage.Type.OK, QuickMessage.Image.ERROR, false, "");
                return;
            }
            WinSkattMainClass.WinSkattMain.Instance.OnGuideSIEClick(sender, e);
        }


        /// <summary>
        /// Loads another file into the session while keeping the current file name: FileName is
        /// read before ReCreateDocument and written back afterwards. Menus are reset and rebuilt,
        /// the dirty flag is cleared and the trackers reinitialized whether or not loading worked,
        /// and form 1 is shown only on a nonzero result. As a static method it touches only the
        /// singletons, not this window's panels.
        /// </summary>
        public static void RecoverCopy(string fileName)
        {
            string fileNameBackup = WinSkattMain.Instance.FileName;
            long success = WinSkattMainClass.WinSkattMain.Instance.ReCreateDocument(fileName, false);
            WinSkattMainClass.WinSkattMain.Instance.FileName = fileNameBackup;
            WinSkattMainClass.WinSkattMain.Instance.ResetMenu();
            WinSkattMainClass.WinSkattMain.Instance.InitApplicationMenu();
            WinSkattMainClass.WinSkattMain.Instance.SetApplicationMenu();
            WinSkattMainClass.WinSkattMain.Instance.IsDirty = false;
            WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
            WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();
            if (success != 0)
            {
                WinSkattMainClass.WinSkattMain.Instance.ShowForm(1, 1);
            }
        }

        public void Close(object sender, RoutedEventArgs e)
        {
            bool closed = WinSkattMainClass.WinSkattMain.Instance.Close("", true, false, null);
            // Only a confirmed close stops storing expander changes and expands the left bar; when
            // the close is refused, nothing in the window changes.
            if (closed)
            {
                WinSkattMain.Instance.updateExpander = false;
                nnbLeft.IsMinimized = false;
            }
        }

        public void Remove(object sender, RoutedEventArgs e)
        {
            GuideTaBort m_wgTaBort = new GuideTaBort();
            ThemeManager.SetTheme(m_wgTaBort, _selectedTheme);
            // The removal guide is modal and uses the window's selected theme; nothing in the
            // window is refreshed after it closes.
            m_wgTaBort.ShowDialog();
            e.Handled = true;
        }

        private void OnThemeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The window is re-themed from _selectedTheme, not from the combo box, so that field
            // must already hold the new choice when this handler runs.
            ThemeManager.SetTheme(this, _selectedTheme);
            e.Handled = true;
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.Save(sender, e, false);
        }
                
        private void NewRakenskapsarClicked(object sender, RoutedEventArgs e)
        {
        }

        private void InternExternBackup(object sender, RoutedEventArgs e)
        {
            // An empty string means there is nothing to restore and ends the handler silently.
            // Otherwise the user must answer Yes before RecoverCopy replaces the open document.
            string filnamn = WinSkattMain.Instance.InternExternBackup();
            if (filnamn.Length != 0)
            {
                string st = "Din nu öppnade fil kommer att ersättas av en säkerhetskopia. Vill du fortsätta?";
                QuickMessage.ReturnValue res = QuickMessage.Show(st, "Säkerhetskopiering", QuickMessage.Type.YesNo, QuickMessage.Image.ASK, false, "");
                if (res == QuickMessage.ReturnValue.Yes)
                {
                    RecoverCopy(filnamn);
                }
            }
        }

        private void USBBackup(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.BackupToUSB(sender, e);
        }

        private void SchemalagdBackup(object sender, RoutedEventArgs e)
        {
            if (WinSkattMain.Instance.IsDirty)
            {
                // Unsaved changes are saved first, with 1 as the sender argument, so the scheduled
                // backup starts from the current data.
                WinSkattMain.Instance.Save(1, null, false);
            }
            WinSkattMain.Instance.SchemalagdBackup(sender, e);
        }

        private void ImportSRU(object sender, RoutedEventArgs e)
        {
            // Before importing, a backup is saved when any forms are loaded, and the current
            // document is closed. A refused close marks the event handled and stops the import.
            if (WinSkattMain.Instance.FormModel.Formlist.Count > 0)
            {
                WinSkattMain.Instance.SaveBackupOnExit();
            }

            if (!WinSkattMain.Instance.Close("", true, false, null))
            {
                if (e != null)
                    e.Handled = true;
                return;
            }

            if (WinSkattMain.Instance.ImportSRU(e))
            {
                // A successful import sets up the window the same way as after Open, including the
                // "0" rule for the left bar.
                nnpArbetsgang.Visibility = Visibility.Collapsed;
                nnpShortCut.Visibility = Visibility.Collapsed;
                nnbRight.Visibility = Visibility.Visible;
                nnbRight.IsMinimized = true;

                CoreUtilities.ModifyRegistry regKey = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
                nnbLeft.IsMinimized = (regKey.Read("snabbStartExpanded") == "0" ? true : false);

                WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();

                WinSkattMain.Instance.UpdateGUI(0, 0);

                //Skapa arbetsgången och menyer osv
                WinSkattMain.Instance.InitApplicationGUI();
                WinSkattMain.Instance.InitApplicationMenu();
                WinSkattMain.Instance.SetApplicationMenu();
                WinSkattMain.Instance.ShowForm(1, 1);

                CoreBotManager.CoreBotManager.SilentInstance.SetupSilent(CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil());

                // Unlike Open, the document is marked dirty after the import, and updateExpander
                // is enabled only after form 1 has been shown.
                WinSkattMain.Instance.IsDirty = true;
                WinSkattMain.Instance.updateExpander = true;
            }

        }

        private void ImportSELVATO(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.ImportSELVATO();
        }

        private void ImportFranAnnanDeklaration(object sender, RoutedEventArgs e)
        {
            // Both import handlers forward directly to the singleton; this one passes the event
            // arguments, ImportSELVATO passes none.
            WinSkattMain.Instance.ImportFranAnnanDeklaration(e);
        }
    }
}
