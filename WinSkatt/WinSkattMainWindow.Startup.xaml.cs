/*
 * Builds and starts up the main ribbon window of a desktop tax application. The constructor does
 * the one-time process setup: it forces Swedish number formatting, caps animation frame rate,
 * validates the stored printer, prepares the temp folder, builds the UI and checks for updates. It
 * then registers a COM library and starts the event and warning managers. All of this runs only
 * while the static MainWindowLoaded flag is false, and WindowLoaded sets that flag once the window
 * is shown. WindowLoaded then closes the splash screen and either opens a file passed on the
 * command line or checks the data and SIE folders. Helpers read window geometry, zoom levels and
 * theme from the registry, and other registry checks report whether .NET 4.5 is installed and
 * whether a COM server is registered.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;
using CoreCommonTypes;
using System.IO;
using CoreBotManager;
using CoreConversionManager;
using CoreUtilities;
using System.Drawing;
using System.Windows.Controls;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Globalization;
using System.Threading;
using WinSkattWarningManager;
using WinSkattEventManager;
using CorePrintEngine;
using ActiproSoftware.Products.Ribbon;
using CoreImportExport;
using System.Windows.Interop;
using System.Printing;

namespace WinSkatt
{
    using System.Diagnostics;
    using System.Windows.Controls;
    using System.Windows.Media;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class WinSkattMainWindow
    {
        #region LastInvoked
        DateTime LastInvoked = DateTime.MinValue;
        #endregion

        #region Constructors
        /// <summary>
        /// The heavy setup inside the MainWindowLoaded guard must run only once per process,
        /// because WPF throws if OverrideMetadata is called twice for the same type. GUIInitializer
        /// still runs on every construction.
        /// </summary>
        public WinSkattMainWindow()
        {
            WinSkattWpfContent.Setup();

            // The culture is built with user overrides, so local settings can change the
            // separators. It is only installed on the thread when a separator differs from comma
            // or space, and it is then forced back. If both already match, the thread culture is
            // left unchanged.
            CultureInfo myCIintl = new CultureInfo("sv-se", true);
            if (myCIintl.NumberFormat.NumberDecimalSeparator != ",")
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = myCIintl;
                myCIintl.NumberFormat.NumberDecimalSeparator = ",";
            }

            if (myCIintl.NumberFormat.NumberGroupSeparator != " ")
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = myCIintl;
                myCIintl.NumberFormat.NumberGroupSeparator = " ";
            }

            if (!MainWindowLoaded)
            {
                int MaxFrameRate = 60;
                // WPF keeps the rendering tier in the high word of RenderCapability.Tier, so
                // shifting by 16 gives 0, 1 or 2. Tier 2 keeps 60 fps, tier 1 gets 30 and tier 0
                // gets 15.
                WinSkattMain.Instance.RenderingTier = (RenderCapability.Tier >> 16);

                if (WinSkattMain.Instance.RenderingTier == 1)
                    MaxFrameRate = 30;
                else if (WinSkattMain.Instance.RenderingTier == 0)
                    MaxFrameRate = 15;

                // This becomes the default frame rate for every Timeline in the process, so all
                // animations are throttled on weaker hardware.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = MaxFrameRate });
                
                WinSkattMain.Instance.ThemeManager = new WinSkattMain.CThemeManager();

                MainWindowLoaded = false;

                ModifyRegistry Reg = new ModifyRegistry();
                try
                {
                    PrintServer PrntServer = new PrintServer();

                    LocalPrintServer p = new LocalPrintServer();
                    // An empty string means no default printer. In that case the stored printer is
                    // neither seeded nor replaced below.
                    string StandardPrinter = p.DefaultPrintQueue != null && p.DefaultPrintQueue.FullName != null ? p.DefaultPrintQueue.FullName : "";
                    string PrinterRegistry = "";

                    Reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");

                    // On first run the stored printer starts as the current default printer.
                    if (Reg.Read("Skrivare") == null && StandardPrinter != "")
                        Reg.Write("Skrivare", StandardPrinter);

                    PrinterRegistry = Reg.Read("Skrivare") != null ? Reg.Read("Skrivare") : "";

                    bool PrinterExists = false;

                    // Both local queues and network connections are searched. A stored printer
                    // only counts as existing if its queue is available, known to the server and
                    // not in error.
                    System.Printing.PrintQueueCollection PrintQueues = PrntServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });

                    foreach (var PrintQueue in PrintQueues)
                    {
                        try
                        {
                            if (PrintQueue != null && !PrintQueue.IsNotAvailable && !PrintQueue.IsServerUnknown && !PrintQueue.IsInError)
                            {
                                if (PrintQueue.FullName == PrinterRegistry)
                                {
                                    PrinterExists = true;
                                    break;
                                }
                            }
                        }
                        catch { /* Gör inget */ }
                    }
                    
                    // The missing printer is replaced by the default printer, and the user is
                    // told. If there is no default printer the stale value stays in the registry.
                    if (!PrinterExists && StandardPrinter != "")
                    {
                        Reg.Write("Skrivare", StandardPrinter);
                        CoreSharedResources.Dialogs.QuickMessage.Show("Din valda skrivare för programmet saknas, ny skrivare för programmet är " + StandardPrinter);
                    }
                }
                catch (Exception Ex)
                {
                    WinSkattMain.LogException(Ex);
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel",
                        CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                }

                WinSkattMain.Instance.IsDotNetFrameWork45 = IsFrameWork45();

                // The temp folder is cleared first and then created again below, so files left
                // from an earlier session are gone.
                WinSkattMain.Instance.DeleteTempFolder();
                
                string TempFolder = WinSkattMain.Instance.GetTemporaryFileDirectory();

                try
                {
                    Directory.CreateDirectory(TempFolder);
                }
                catch (Exception Ex)
                {
                    string ProgramGroupPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create) + "\\Sollebex";

                    // Missing write access gets its own message that names the documents
                    // subfolder. Any other error gets a generic message.
                    if (Ex.GetType() == typeof(UnauthorizedAccessException))
                        CoreSharedResources.Dialogs.QuickMessage.Show("Kontrollera att du har skrivrättigheter för mappen:\n\n" + ProgramGroupPath + "\n\nProgrammet kommer att avslutas.", "Fel rättigheter",
                            CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                    else
                        CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid start av program. Kontakta programsupporten.", "Fel",
                            CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Error);

                    this.Close();
                }

                WinSkattMain.Instance.SetApplicationRoot(this);
                WinSkattMain.Instance.CheckForInternetConnection();
                WinSkattMain.Instance.SetRibbonWindow(this);

                // InitializeComponent has to run before InitApplicationScreen and InitGUI, because
                // those use named XAML elements such as ribbonPanel and the scale sliders.
                InitializeComponent();
                InitApplicationScreen();
                InitGUI();

                WinSkattMain.Instance.SetFileList();
                
                ApplicationRoot.AppData = WinSkattMain.Instance.AppData;
                ApplicationRoot.BasInfo = WinSkattMain.Instance.BasInfo;
                WinSkattMain.Instance.InitApplicationMenu();
                
                WinSkattMain.Instance.SetApplicationMenu();
                WinSkattMain.Instance.ShowScaleSlider(false);
                WinSkattMain.Instance.SplashScreen = App.splashScreen;
                WinSkattMain.Instance.CheckForInternetConnection();
                
                WinSkattMain.Instance.InitWebBrowser("http://online.taxapp.example");

                // A missing update setting is seeded as "0". The value "0" means the update check
                // is enabled.
                if (Reg.Read("checkforupdates") == null)
                    Reg.Write("checkforupdates", "0");

                if (Reg.Read("checkforupdates") == "0")
                {
                    long WebVersion = WinSkattMain.Instance.GetWebVersion("http://www.softwarehouse.example/skarp/WinSkattVersion.txt");

                    // The version is turned into a number by removing its dots, so "1.2.3" becomes
                    // 123, and this is compared with the number fetched from the web. The user is
                    // only asked to download when a newer version exists.
                    if (WinSkattMain.Instance.CheckIfNewVersionExist(long.Parse("2013.5.107".Replace(".", "")), WebVersion))
                    {
                        WinSkattDialogs.VersionDlg.ReturnValue Result = WinSkattDialogs.VersionDlg.Show();
                        if (Result == WinSkattDialogs.VersionDlg.ReturnValue.Yes)
                        {
                            WinSkattMain.Instance.GetNewVersion("http://www.publisher.example/Go.do?path=/mypages");
                        }
                    }
                }

                WinSkattMain.Instance.UpdateLimitedVersionUI();

                // This key is built directly on the current-user hive to read the installation
                // folder. The COM library in that folder is registered silently on every start.
                ModifyRegistry Reg2 = new ModifyRegistry();
                Reg2.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                Reg2.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\program";

                string ProgramPath = Reg2.Read("program");

                RegisterDLL(ProgramPath + "\\cdintf.dll");

                WinSkattMain.Instance.InitPrinterDriver();

                WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();
            }

            GUIInitializer.Instance.Initialize(ribbonPanel);
        }

        /// <summary>
        /// Event handler that passes the sender to the shared brush setup. A sender that is not a
        /// TabControl is passed on as null.
        /// </summary>
        public void SetupMainTabCtrlBrush(object sender, EventArgs e)
        {
            TabControl TabCtrl = sender as TabControl;
            WinSkattMain.Instance.SetupMainTabCtrlBrush(TabCtrl);
        }
        #endregion

        #region AmyuniRegistered
        /// <summary>
        /// Scans every CLSID whose key name contains a brace and reads the default value of its
        /// InprocServer32 subkey. It returns true as soon as that server path contains the given
        /// text; the match is case-sensitive and on a substring. The first exception ends the scan
        /// with false.
        /// </summary>
        public static bool IsAmyuniRegistered(string name)
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID");
            string[] sCLSiD = key.GetSubKeyNames();
            string CLSiD = "";

            for (int i = 0; i < sCLSiD.Length; i++)
            {
                CLSiD = sCLSiD[i];
                if (CLSiD.Contains("{"))
                {
                    try
                    {
                        Microsoft.Win32.RegistryKey key2 = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("CLSID\\" + CLSiD + "\\InprocServer32");
                        // CLSIDs without an in-process server have no InprocServer32 key and are
                        // skipped.
                        if (key2 == null)
                            continue;
                        string serverPath = key2.GetValue("", "").ToString();
                        if (serverPath.Contains(name))
                            return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return false;
        }
        #endregion

        #region IsFrameWork45
        /// <summary>
        /// Returns true whenever the .NET 4 Full setup key has a value named Release, whatever its
        /// kind. That value only exists from .NET 4.5 onward. A missing key gives false.
        /// </summary>
        public bool IsFrameWork45()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full");
            if (key == null)
                return false;
            string[] valueNames = key.GetValueNames();

            for (int i = 0; i < valueNames.Length; i++)
            {
                Microsoft.Win32.RegistryValueKind valueKind = key.GetValueKind(valueNames[i]);

                if (valueNames[i] == "Release" && valueKind == Microsoft.Win32.RegistryValueKind.DWord)
                {
                    int KeyValue = (int)key.GetValue(valueNames[i]);
                }

                if (valueNames[i] == "Release")
                    return true;
            }

            return false;
        }
        #endregion

        #region RegisterDLL

        /// <summary>
        /// Runs regsvr32 with /s so that no dialog appears, and quotes the path so spaces work. It
        /// blocks until registration ends. Failures to start the process are swallowed, and the
        /// exit code is not checked.
        /// </summary>
        public static void RegisterDLL(string filePath)
        {
            try
            {
                Process p = new Process();
                string arguments = @"/s " + "\"" + filePath + "\"";
                p.StartInfo.FileName = @"regsvr32.exe";
                p.StartInfo.Arguments = arguments;
                p.StartInfo.UseShellExecute = false;
                
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardOutput = true;
                
                p.Start();
                p.WaitForExit();
                p.Close();
            }
            catch { }
        }
        #endregion

        #region Window events
        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The save button on the quick access bar is handed to the shared core, so other code
            // can reach it.
            CoreMain.MainCore.ButtonSaveQAT = this.qatBtnSave;
            App.splashScreen.Close(TimeSpan.FromSeconds(0));
            // Setting the flag here stops a later WinSkattMainWindow construction from repeating
            // the one-time setup.
            MainWindowLoaded = true;

            if (App.StartupArgs.Length > 0)
            {
                // Only the first argument is used, and it is only opened if it contains ".dek3".
                // Any other argument means nothing is opened and the folder check is skipped.
                if (App.StartupArgs[0].Contains(".dek3"))
                    WinSkattMainClass.WinSkattMain.Instance.Open(App.StartupArgs[0]);
            }
            else
            {
                InitPaths();    
            }            
        }

        #endregion

        #region WindowInitialized
        /// <summary>
        /// Sets Arial as the default font for text elements, TextBlocks and ComboBoxes. These
        /// overrides throw if the handler runs a second time in the same process.
        /// </summary>
        void WindowInitialized(object sender, EventArgs e)
        {
            FontFamily DefaultFamily = new FontFamily("Arial");
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Documents.TextElement), new FrameworkPropertyMetadata(DefaultFamily));
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(DefaultFamily));            

            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(System.Windows.Controls.ComboBox), new FrameworkPropertyMetadata(DefaultFamily));
        }
        #endregion

        #region InitApplicationScreen
        private void InitApplicationScreen()
        {
            WinSkattMain.Instance.UpdateApplicationTitle("");
            WindowStyle = WindowStyle.SingleBorderWindow;

            // DLG5 holds five values joined by '_': left, top, width and height as fractions of
            // the primary screen, then a state where 2 means maximized. On a 1920×1080 screen,
            // 0.1, 0.1, 0.8, 0.8 and state 1 give Left 192, Top 108, Width 1536, Height 864 and a
            // normal window. Fewer than five parts throw.
            ModifyRegistry Reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            string ScreenStat;
            if (Reg.Read("DLG5") != null)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                ScreenStat = Reg.Read("DLG5");
                string[] ScreenValues = ScreenStat.Split('_');

                System.Drawing.Rectangle Rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
                double Width =  Rect.Width;
                double Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                this.Left = FormatString.StringToDouble(ScreenValues[0]) * Width;
                this.Top = FormatString.StringToDouble(ScreenValues[1]) * Height;
                this.Width = FormatString.StringToDouble(ScreenValues[2]) * Width;
                this.Height = FormatString.StringToDouble(ScreenValues[3]) * Height;
                if (FormatString.StringToDouble(ScreenValues[4]) == (double)2)
                    this.WindowState = WindowState.Maximized;
                else
                    this.WindowState = WindowState.Normal;
            }
            else
            {
                // Without saved geometry the window opens centred and maximized.
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                this.WindowState = WindowState.Maximized;
            }   
        }

        private void InitGUI()
        {
            ribbonPanel.IsMinimized = false;

            // These replace the ribbon and navigation control texts with Swedish strings. The {0}
            // placeholders are filled in by the control.
            SR.SetCustomString(SRName.ShowRibbonMinimizedButtonToolTip.ToString(), "Minimera menyflikarna");
            SR.SetCustomString(SRName.ShowRibbonQuickAccessButtonToolTip.ToString(), "Inställningar för genvägar och menyflikar");
            SR.SetCustomString(SRName.TABAbove.ToString(), "Visa ovanför menyflikarna");
            SR.SetCustomString(SRName.TABBelow.ToString(), "Visa nedanför menyflikarna");
            SR.SetCustomString(SRName.TABQABAbove.ToString(), "Visa genvägar ovanför menyflikarna");
            SR.SetCustomString(SRName.TABQABBelow.ToString(), "Visa genvägar nedanför menyflikarna");
            SR.SetCustomString(SRName.QQABContextMenuAdd.ToString(), "Lägg till genväg i Quick Access Toolbar");
            SR.SetCustomString(SRName.QQABContextMenuRemove.ToString(), "Ta bort genväg från Quick Access Toolbar");
            ActiproSoftware.Products.Navigation.SR.SetCustomString(ActiproSoftware.Products.Navigation.SRName.ExpandButtonAutomationExpandName.ToString(), "Expandera {0}");
            ActiproSoftware.Products.Navigation.SR.SetCustomString(ActiproSoftware.Products.Navigation.SRName.ExpandButtonAutomationCollapseName.ToString(), "Minimera {0}");
            ActiproSoftware.Products.Navigation.SR.SetCustomString(ActiproSoftware.Products.Navigation.SRName.ExpandButtonAutomationClickToExpand.ToString(), "Klicka för att expandera {0}");

            RestyleThemes();

            // Theme 0 is applied first so the window has a theme before the saved theme index is
            // read. SetTheme is then called again with the stored index.
            WinSkattMain.Instance.ThemeManager.CurrentTheme = 0;
            WinSkattMain.Instance.ThemeManager.SetTheme(this);

            ModifyRegistry Reg = WinSkattMain.GetRegistry();

            string ZoomMenu = Reg.Read("zoomMeny");
            string ZoomForm = Reg.Read("zoomBlankett");
            string ZoomRightPanel = Reg.Read("zoomHögerPanel");
            string ZoomLeftPanel = Reg.Read("zoomVänsterPanel");
            string ZoomDialog = Reg.Read("zoomDialog");
            string ZoomWidth = Reg.Read("zoomBredd");

            // Zoom values are parsed with the thread's current culture, which the constructor may
            // have set to Swedish. A missing or empty value leaves the slider at its XAML value,
            // and text that cannot be parsed throws.
            if (ZoomMenu != null && ZoomMenu.Length > 0)            
                scaleSliderMenu.Value = double.Parse(ZoomMenu);
            if (ZoomForm != null && ZoomForm.Length > 0)
                scaleSliderForm.Value = double.Parse(ZoomForm);
            if (ZoomRightPanel != null && ZoomRightPanel.Length > 0)
                scaleSliderRightNavPane.Value = double.Parse(ZoomRightPanel);
            if (ZoomLeftPanel != null && ZoomLeftPanel.Length > 0)
                scaleSliderLeftNavPane.Value = double.Parse(ZoomLeftPanel);
            if (ZoomDialog != null && ZoomDialog.Length > 0)
                scaleSliderGuideDialoger.Value = double.Parse(ZoomDialog);

            string CurrentTheme = Reg.Read("themeIndex");
            if (CurrentTheme != null && CurrentTheme != "")
                WinSkattMain.Instance.ThemeManager.CurrentTheme = int.Parse(CurrentTheme);

            WinSkattMain.Instance.ThemeManager.SetTheme(this);

            System.Data.IDbConnection Connection = CoreDataBase.DataBase.GetGenericConnection(CoreDataBase.DataBase.GetDataBaseType());
            // Without a database connection the export button for basic data is disabled. The
            // lookup expects that button to exist in the main window.
            if (Connection == null)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button Button = WinSkattMain.Instance.MainWindow.FindName("rbExportBasuppgifter") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                Button.IsEnabled = false;
            }
        }
        #endregion
        
        #region InitPaths
        /// <summary>
        /// Reads the data and SIE folders from their own registry keys. If either is missing or
        /// empty, it offers to open the folder settings guide. It then creates any folder that does
        /// not exist.
        /// </summary>
        private static void InitPaths()
        {
            ModifyRegistry Reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data");
            string DataFolder = Reg.Read("data");

            Reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\sie");
            string SIEFolder = Reg.Read("sie");

            if (DataFolder == null || SIEFolder == null || DataFolder.Length == 0 || SIEFolder.Length == 0)
            {
                QuickMessage.ReturnValue Result = QuickMessage.Show("Du har inte angett någon mapp för dina dokument, SIE eller Säkerhetskopiering. Om du vill ange, klicka på Verktygsikonen, välj Mappinställningar. Vill du göra det nu?", "Ange mappar", QuickMessage.Type.YesNo, QuickMessage.Image.Information);
                if (Result == QuickMessage.ReturnValue.Yes)
                {
                    Guides.VerktygInstallningar.GuideInstallningar Settings = new Guides.VerktygInstallningar.GuideInstallningar();
                    Settings.Show();
                }
            }

            // A null or empty path makes CreateDirectory throw, and every error here is swallowed,
            // so a bad folder setting never stops startup.
            try
            {
                if (!Directory.Exists(DataFolder))
                    Directory.CreateDirectory(DataFolder);

                if (!Directory.Exists(SIEFolder))
                    Directory.CreateDirectory(SIEFolder);
            }
            catch { ;}
        }
        #endregion
    }
}
