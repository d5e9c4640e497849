/*
 * Holds typed references to the main window's ribbon, navigation bars, tab controls and status
 * bar, and one method, HookUpLayoutEvents, that attaches the window's handler methods to them.
 * That method reads these fields, so every field it touches must point to a live control before it
 * runs. Many controls share one handler, such as ShowForm, Open, Online and TreeViewItem_ShowForm,
 * and such a handler can only tell its sources apart through the sender argument. The method only
 * adds subscriptions and removes none, so each extra call adds another copy of every handler.
 */
#region

using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Documents;
using ActiproShared = ActiproSoftware.Windows.Controls;
using Navigation = ActiproSoftware.Windows.Controls.Navigation;
using RibbonControls = ActiproSoftware.Windows.Controls.Ribbon.Controls;
using RibbonPrimitives = ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using WpfControls = System.Windows.Controls;
using WpfPrimitives = System.Windows.Controls.Primitives;

#endregion

namespace WinSkatt
{
    public partial class WinSkattMainWindow : RibbonWindow
    {
        #region Layout Elements

        /// <summary>
        /// Set to this at the start of HookUpLayoutEvents and keeps its default null until then;
        /// the window-level subscriptions there go through this field, so they reach the window
        /// itself.
        /// </summary>
        internal WinSkattMainWindow WinSkatt;
        internal WpfControls.Border ribbonBorder;
        internal WpfControls.Border TabContentInner;
        internal Ribbon ribbonPanel;

        /// <summary>
        /// HookUpLayoutEvents dereferences this button and most controls below without a null
        /// check. If one it uses is still null, a NullReferenceException stops the wiring partway,
        /// and every later subscription in that method is left undone.
        /// </summary>
        internal RibbonControls.Button rbNy;
        internal RibbonControls.Button rbOpen1;
        internal RibbonControls.Button rbOpen2;
        internal RibbonControls.Button rbImportWSGen1;
        internal RibbonControls.Button rbClose;
        internal RibbonControls.Button rbRemove;
        internal RibbonControls.Button rbSave;
        internal RibbonControls.Button rbSaveAs;
        internal RibbonControls.Button rbInternExternBackup;
        internal RibbonControls.Button rbUSBBackup;
        internal RibbonControls.Button rbSchemalagdBackup;
        internal RibbonControls.Button rbImportSIE;
        internal RibbonControls.Button rbImportSRU;
        internal RibbonControls.Button rbImportSELVATO;
        internal RibbonControls.Button rbImportFranFil;
        internal RibbonControls.Button rbExportSRU;
        internal RibbonControls.Button rbExportBasuppgifter;
        internal RibbonControls.Button rbSend;
        internal RibbonControls.Button rbPrint;
        internal RibbonControls.Button rbQuit;
        internal RibbonControls.Button qatBtnSave;
        internal RibbonControls.Button qatBtnPrint;
        internal RibbonControls.Button qatBtnCalc;
        internal RibbonControls.Button rbGuideInstallningar;

        internal WpfControls.ProgressBar BotManagerProgressBar;
        internal WpfControls.TextBlock BotManagerProgressBarText;

        internal RibbonControls.Tab rtBasuppgifter;
        internal RibbonControls.Group rgForetagsuppgifter;
        internal RibbonControls.Button rbForetagsuppgifter;
        internal RibbonControls.Group rgOvrigt;
        internal RibbonControls.Button rbAnteckningar;
        internal RibbonControls.Group rTabGroupInstallningar;
        /// <summary>
        /// A ComboBox raises SelectionChanged for selections made from code as well as by the user,
        /// but only after the handler is attached, so any selection set before HookUpLayoutEvents
        /// runs is not reported.
        /// </summary>
        internal WpfControls.ComboBox themeComboBox;

        internal RibbonControls.Tab rtBlanketter;
        internal RibbonControls.Group rgBlanketthanterare1;
        internal RibbonControls.Button rbBlanketthanterare1;
        internal RibbonControls.Group rgBlanketter;
        internal RibbonControls.PopupButton rpbForberedandeDeklaration;
        internal RibbonControls.Menu rmForberedandeDeklaration1;
        internal RibbonControls.PopupButton rbHuvudBlanketter;
        internal WpfControls.StackPanel rmHuvudBlanketter;
        internal RibbonControls.Menu rmHuvudBlanketter1;
        internal RibbonControls.Separator huvudSeparator1;
        internal RibbonControls.Menu rmHuvudBlanketter2;
        internal RibbonControls.Separator huvudSeparator2;
        internal RibbonControls.Menu rmHuvudBlanketter3;
        internal RibbonControls.Separator huvudSeparator3;
        internal RibbonControls.Menu rmHuvudBlanketter4;
        internal RibbonControls.PopupButton rpbKapital;
        internal RibbonControls.Menu rmKapital1;
        internal RibbonControls.Separator kapitalSeparator1;
        internal RibbonControls.Menu rmKapital2;
        internal RibbonControls.Separator kapitalSeparator2;
        internal RibbonControls.Menu rmKapital3;
        internal RibbonControls.Separator kapitalSeparator3;
        internal RibbonControls.Menu rmKapital4;
        internal RibbonControls.Separator kapitalSeparator4;
        internal RibbonControls.Menu rmKapital5;
        internal RibbonControls.Separator kapitalSeparator5;
        internal RibbonControls.Menu rmKapital6;
        internal RibbonControls.PopupButton rpbHjalpBlanketterKapital;
        internal RibbonControls.Menu rmKapital7;
        internal RibbonControls.PopupButton rpbNaringsverksamhet;
        internal RibbonControls.Menu rmNaringsverksamhet1;
        internal RibbonControls.Separator naringsSeparator1;
        internal RibbonControls.Menu rmNaringsverksamhet2;
        internal RibbonControls.Separator naringsSeparator2;
        internal RibbonControls.Menu rmNaringsverksamhet3;
        internal RibbonControls.Separator naringsSeparator3;
        internal RibbonControls.Menu rmNaringsverksamhet4;
        internal RibbonControls.Separator naringsSeparator4;
        internal RibbonControls.Menu rmNaringsverksamhet5;
        internal RibbonControls.PopupButton rpbHjalpBlanketter;
        internal RibbonControls.Menu rmNaringsverksamhet6;
        internal RibbonControls.PopupButton rpbTjanst;
        internal RibbonControls.Menu rmTjanst1;
        internal RibbonControls.PopupButton rpbAvskrivningsbilagor;
        internal RibbonControls.Menu rmAvskrivninsgbilagor1;
        internal RibbonControls.PopupButton rpbBerakningsbilagor;
        internal RibbonControls.Menu rmBerakningsbilagor1;
        internal RibbonControls.Separator berakningsSeparator1;
        internal RibbonControls.Menu rmBerakningsbilagor2;
        internal RibbonControls.Separator berakningsSeparator2;
        internal RibbonControls.Menu rmBerakningsbilagor3;
        internal RibbonControls.Separator berakningsSeparator3;
        internal RibbonControls.Menu rmBerakningsbilagor4;
        internal RibbonControls.Separator berakningsSeparator4;
        internal RibbonControls.Menu rmBerakningsbilagor5;
        internal RibbonControls.Separator berakningsSeparator5;
        internal RibbonControls.Menu rmBerakningsbilagor6;
        internal RibbonControls.Separator berakningsSeparator6;
        internal RibbonControls.Menu rmBerakningsbilagor7;
        internal RibbonControls.Menu rmBerakningsbilagor9;
        internal RibbonControls.Menu rmBerakningsbilagor8;
        internal RibbonControls.PopupButton rpbOvrigaBilagor;
        internal RibbonControls.Menu rmOvrigaBilagor1;
        internal RibbonControls.Separator ovrigaSeparator1;
        internal RibbonControls.Menu rmOvrigaBilagor2;
        internal RibbonControls.Separator ovrigaSeparator2;
        internal RibbonControls.Menu rmOvrigaBilagor3;
        internal RibbonControls.Separator ovrigaSeparator3;
        internal RibbonControls.Menu rmOvrigaBilagor4;
        internal RibbonControls.Separator ovrigaSeparator4;
        internal RibbonControls.Menu rmOvrigaBilagor5;
        internal RibbonControls.Separator ovrigaSeparator5;
        internal RibbonControls.Menu rmOvrigaBilagor6;
        internal RibbonControls.Separator ovrigaSeparator6;
        internal RibbonControls.Menu rmOvrigaBilagor7;
        internal RibbonControls.Group rgSamlingsbilagor;
        internal RibbonControls.PopupButton rpbPrelInkomstDekl;
        internal RibbonControls.Menu rmPrelimdeklabilagor1;
        internal RibbonControls.Separator premSeparator1;
        internal RibbonControls.Menu rmPrelimdeklabilagor2;
        internal RibbonControls.Separator premSeparator2;
        internal RibbonControls.Menu rmPrelimdeklabilagor3;
        internal RibbonControls.Separator premSeparator3;
        internal RibbonControls.Menu rmPrelimdeklabilagor4;

        internal RibbonControls.Tab rtBerakningar;
        internal RibbonControls.Group rgSkatteberakning;
        internal RibbonControls.Button rbSkatteberakning;
        internal RibbonControls.Group rgKontoberakning;
        internal RibbonControls.Button rbKontoberakning;
        internal RibbonControls.Group rgBil;
        internal RibbonControls.Button rbBil;

        /// <summary>
        /// The field name contains ä while its handler, rtVardepapper_PreviewMouseLeftButtonDown,
        /// uses a plain a, so a text search for one spelling misses the other.
        /// </summary>
        internal RibbonControls.Tab rtVärdepapper;
        internal RibbonControls.Group rgInnehav;
        internal RibbonControls.Button rbInnehav;
        internal RibbonControls.Group rgVardepapper;
        internal RibbonControls.PopupButton rbTransaktioner;
        internal RibbonControls.Menu rmVardepapperTransaktioner;
        internal RibbonControls.Button rpbAktiermmKop;
        internal RibbonControls.Button rbOptionerKop;
        internal RibbonControls.Button rbObligationerKop;

        internal RibbonControls.Tab rtSelvato;
        internal RibbonControls.Group rgFoab;
        internal RibbonControls.PopupButton Företagsuppgifter;
        internal RibbonControls.Menu rmSelvatoForetagsuppgifter;
        internal RibbonControls.Button rbNyttForetagSELVATO;
        internal RibbonControls.Button rbBasuppgifterSELVATO;
        internal RibbonControls.Group rgSelvatoBerakningar;
        internal RibbonControls.PopupButton rpbUtdelningSELVATO;
        internal RibbonControls.Menu rmSelvatoUtdelning;
        internal RibbonControls.Button rbUtdelningSELVATO;
        internal RibbonControls.Button rbAnskaffningSELVATO;
        internal RibbonControls.Button rbAnskaffningIndexSELVATO;
        internal RibbonControls.Button rbUttagnaUtdSELVATO;
        internal RibbonControls.Button rbLoneunderlagSELVATO;
        internal RibbonControls.Button rbBeskEgetKapSELVATO;
        internal RibbonControls.Button rbSubstansSELVATO;
        internal RibbonControls.Button rbIngaendeVardenSELVATO;
        internal RibbonControls.PopupButton rpbKapitalvinstSELVATO;
        internal RibbonControls.Menu rmSelvatoKapital;
        internal RibbonControls.Button rbKapitalSELVATO;
        internal RibbonControls.PopupButton rpbFramtidaBerakningSELVATO;
        internal RibbonControls.Menu rmSelvatoFRamtida;
        internal RibbonControls.Button rbUtdelningFramtidaSELVATO;
        internal RibbonControls.Button rbKapitalvinstFramtidaSELVATO;
        internal RibbonControls.Group rgSelvatoSimulering;
        internal RibbonControls.PopupButton EnkelSimulering;
        internal RibbonControls.Menu rmSelvatoSimulering1;

        internal RibbonControls.Tab rtReko;
        internal RibbonControls.Group rgReko;
        internal RibbonControls.Button rbReko;
        internal RibbonControls.Button rbCheckList;
        internal RibbonControls.Group rgUserInfo;
        internal RibbonControls.Button rbUserInfo;

        internal RibbonControls.Tab rtHjalp;
        internal RibbonControls.Group rgHjalp;
        internal RibbonControls.Button rbManual;
        internal RibbonControls.Button rbVersionsnytt;
        internal RibbonControls.PopupButton rbPdfBöcker;
        internal WpfControls.Image imgBook1;
        internal WpfControls.Image imgBook2;
        internal RibbonControls.Button rbMailSupport;
        internal RibbonControls.PopupButton rbFjarrhjalp;
        internal RibbonControls.Button rbFjarrhjalp1;
        internal RibbonControls.Button rbFjarrhjalp2;
        internal RibbonControls.PopupButton rbGuides;
        internal RibbonControls.Button rbGuide;
        internal RibbonControls.Button rbAbout;
        internal RibbonControls.Group rgOnline;
        internal RibbonControls.Button rbBlInfo;
        internal RibbonControls.Button rbFaktabanken;
        internal RibbonControls.Button rbUpdates;

        internal RibbonPrimitives.GroupPresenter GroupPresenter;
        internal RibbonControls.Group rgContextPanel;
        internal RibbonControls.StackPanel rspContextPanel;
        internal RibbonControls.Button rbPrevious;
        internal RibbonControls.Button rbNext;

        internal WpfControls.Grid mainGrid;
        internal Navigation.NavigationBar nnbLeft;
        internal Navigation.NavigationPane nnpSnabbstart;
        internal ActiproShared.AnimatedExpander nnpSnabbstartExpander;
        internal Hyperlink hlRecentFile1;
        internal Hyperlink hlRecentFile2;
        internal Hyperlink hlRecentFile3;
        internal Hyperlink hlRecentFile4;
        internal Hyperlink hlNy;
        internal Hyperlink hlOpen;
        internal Hyperlink hlImportWSGen1;
        internal Hyperlink hlImportSIE;
        internal WpfControls.Image imgStartBook1;
        internal WpfControls.Image imgStartBook2;
        internal Navigation.NavigationPane nnpArbetsgang;
        internal ActiproShared.AnimatedExpander nnpArbetsgangExpander;
        internal ActiproShared.ImageTextInfo nnpArbetsgangHeader;
        /// <summary>
        /// Fifteen items in this tree send a preview left press to TreeViewItem_ShowForm and
        /// tviPrint has a handler of its own; TreeViewItem_ShowForm knows which item was pressed
        /// only from the sender.
        /// </summary>
        internal WpfControls.TreeView tvContent1;
        internal WpfControls.TreeViewItem tviBasuppg;
        internal WpfControls.TreeViewItem tviArsbokslut;
        internal WpfControls.TreeViewItem tviMallbokslut;
        internal WpfControls.TreeViewItem tviKontoSaldoReg;
        internal WpfControls.TreeViewItem tviAnlReg;
        internal WpfControls.TreeViewItem tviBilagor;
        internal WpfControls.TreeViewItem tviVerifikat;
        internal WpfControls.TreeViewItem tviArsredovising;
        internal WpfControls.TreeViewItem tviMallAR;
        internal WpfControls.TreeViewItem tviPersonforteckning;
        internal WpfControls.TreeViewItem tviOrtdatum;
        internal WpfControls.TreeViewItem tviOversiktRB;
        internal WpfControls.TreeViewItem tviForvaltning;
        internal WpfControls.TreeViewItem tviNoter;
        internal WpfControls.TreeViewItem tviFastintyg;
        internal WpfControls.TreeViewItem tviRevberattelse;
        internal WpfControls.TreeViewItem tviArsstammo;
        internal WpfControls.TreeViewItem tviPrint;
        internal Navigation.NavigationPane nnpShortCut;
        /// <summary>
        /// Eighteen of these twenty-one shortcut items use TreeViewItem_ShowForm on a preview left
        /// press; items 6, 10 and 11 use SetFocusOnPanel on Selected instead.
        /// </summary>
        internal WpfControls.TreeView tvContent2;
        internal WpfControls.TreeViewItem tviShortCut1;
        internal WpfControls.TreeViewItem tviShortCut2;
        internal WpfControls.TreeViewItem tviShortCut3;
        internal WpfControls.TreeViewItem tviShortCut4;
        internal WpfControls.TreeViewItem tviShortCut5;
        internal WpfControls.TreeViewItem tviShortCut6;
        internal WpfControls.TreeViewItem tviShortCut7;
        internal WpfControls.TreeViewItem tviShortCut8;
        internal WpfControls.TreeViewItem tviShortCut9;
        internal WpfControls.TreeViewItem tviShortCut10;
        internal WpfControls.TreeViewItem tviShortCut11;
        internal WpfControls.TreeViewItem tviShortCut12;
        internal WpfControls.TreeViewItem tviShortCut13;
        internal WpfControls.TreeViewItem tviShortCut14;
        internal WpfControls.TreeViewItem tviShortCut15;
        internal WpfControls.TreeViewItem tviShortCut16;
        internal WpfControls.TreeViewItem tviShortCut17;
        internal WpfControls.TreeViewItem tviShortCut18;
        internal WpfControls.TreeViewItem tviShortCut19;
        internal WpfControls.TreeViewItem tviShortCut20;
        internal WpfControls.TreeViewItem tviShortCut21;

        internal WpfControls.Grid tabGrid;
        internal WpfControls.TabControl mainTabCtrl;
        internal WpfControls.TabItem START;
        internal WpfControls.TabControl start_tab;
        internal WpfControls.TabItem StartPage;
        internal WpfControls.TabItem GENERAL;
        internal WpfControls.TabControl general_tab;
        internal WpfControls.TabItem FORM;
        internal WpfControls.TabControl form_tab;
        internal WpfControls.TabItem OVRIGA;
        internal WpfControls.TabControl ovriga_tab;
        /// <summary>
        /// Its PreviewMouseDown tunnels, so RightNavBar_PreviewMouseDown sees a press of any mouse
        /// button anywhere in the bar before the bar's content does, and setting Handled there
        /// would keep the press from that content.
        /// </summary>
        internal Navigation.NavigationBar nnbRight;

        internal WpfControls.TextBlock companyNameAndRakenArText;
        internal WpfPrimitives.StatusBarItem sbiDatabase;
        internal RibbonControls.PopupButton rpbStatusPopupButton;
        internal WpfControls.RadioButton rpbEjPaBorjad;
        internal WpfControls.RadioButton rpbPaBorjad;
        internal WpfControls.RadioButton rpbInlamnad;
        internal WpfControls.RadioButton rpbHosklient;
        internal WpfControls.RadioButton rpbUnderskriven;
        internal WpfControls.RadioButton rpbInlamnadSKV;
        internal WpfControls.TextBlock bokslutbasmallText;
        internal WpfControls.TextBlock arsredovisningbasmallText;
        internal WpfControls.TextBlock SB_Output;
        internal WpfControls.Slider scaleSliderGuideDialoger;
        internal WpfControls.Slider scaleSliderMenu;
        internal WpfControls.Slider scaleSliderRightNavPane;
        internal WpfControls.Slider scaleSliderLeftNavPane;
        internal WpfPrimitives.StatusBarItem sbiZoom;
        internal WpfControls.TextBlock tbScaleSliderInfoText;
        internal WpfControls.TextBlock tbScaleSliderPercentText;
        internal WpfPrimitives.RepeatButton scaleSliderFormZoomInButton;
        internal WpfControls.Slider scaleSliderForm;
        internal WpfPrimitives.RepeatButton scaleSliderFormZoomOutButton;
        internal RibbonControls.PopupButton rpbWorksheetAppearancePopupButton;
        internal WpfControls.RadioButton rpbWorksheetAppearanceRadioButton_Bredd;
        internal WpfControls.RadioButton rpbWorksheetAppearanceRadioButton_Center;
        internal WpfControls.RadioButton rpbWorksheetAppearanceRadioButton_Vänster;
        internal WpfControls.RadioButton rpbWorksheetAppearanceRadioButton_Höger;

        #endregion

        #region Layout Event Wiring

        /// <summary>
        /// Four subscriptions here are to Initialized: the window, mainTabCtrl and the two
        /// status-bar popup buttons. That event is raised once, when an element ends
        /// initialization, so each of those handlers only runs if this method is called before that
        /// point for its element.
        /// </summary>
        private void HookUpLayoutEvents()
        {
            // Window
            WinSkatt = this;
            // Loaded follows Initialized once the window has been laid out; Closing comes before
            // Closed and can still cancel the close through its CancelEventArgs, while Closed
            // cannot.
            WinSkatt.Initialized += WindowInitialized;
            WinSkatt.Loaded += WindowLoaded;
            WinSkatt.Closing += WindowClosing;
            WinSkatt.Closed += WindowClosed;
            // The Preview events tunnel from the window down to the element under the pointer or
            // with focus. These App_ handlers therefore see every mouse press, release, wheel turn
            // and key event in the window before any child control does, and setting Handled there
            // would hide that input from all controls.
            WinSkatt.PreviewMouseDown += App_PreviewMouseDown;
            WinSkatt.PreviewMouseUp += App_PreviewMouseUp;
            WinSkatt.PreviewMouseWheel += App_PreviewMouseScroll;
            WinSkatt.PreviewKeyDown += App_PreviewKeyDown;
            WinSkatt.PreviewKeyUp += App_PreviewKeyUp;
            // Unlike the Preview events above, MouseMove bubbles, so App_MouseMove only gets moves
            // that no child control has marked handled.
            WinSkatt.MouseMove += App_MouseMove;

            // Ribbon and application menu
            ribbonPanel.IsMinimizedChanged += IsMinimizedChanged;
            // rbNy and hlNy share OnGuideNyClick, and rbImportWSGen1 and hlImportWSGen1 share
            // ImportWSGen1Click, so these handlers receive either a ribbon Button or a Hyperlink
            // as sender and cannot assume one type.
            rbNy.Click += OnGuideNyClick;
            rbOpen1.Click += Open;
            rbOpen2.Click += Open;
            rbImportWSGen1.Click += ImportWSGen1Click;
            // The parameterless Window.Close() cannot convert to a Click handler, so the Close
            // bound here is an overload that takes sender and RoutedEventArgs, not the window's
            // own Close.
            rbClose.Click += Close;
            rbRemove.Click += Remove;
            // Save and Print are also attached to qatBtnSave and qatBtnPrint below, so the
            // application menu entry and the quick access toolbar button run the same code.
            rbSave.Click += Save;
            rbSaveAs.Click += SaveAs;
            rbInternExternBackup.Click += InternExternBackup;
            rbUSBBackup.Click += USBBackup;
            rbSchemalagdBackup.Click += SchemalagdBackup;
            // hlImportSIE in the left pane shares OnGuideSIEClick with this button, so both entry
            // points reach the same SIE import.
            rbImportSIE.Click += OnGuideSIEClick;
            rbImportSRU.Click += ImportSRU;
            rbImportSELVATO.Click += ImportSELVATO;
            rbImportFranFil.Click += ImportFranAnnanDeklaration;
            rbExportSRU.Click += ExportSRU;
            rbExportBasuppgifter.Click += ExportAllBasuppgifter;
            rbSend.Click += SendFile;
            rbPrint.Click += Print;
            rbQuit.Click += Quit;

            // Quick access toolbar
            qatBtnSave.Click += Save;
            qatBtnPrint.Click += Print;
            qatBtnCalc.Click += Calc;
            rbGuideInstallningar.Click += GuideInstallningar;

            // Basuppgifter
            rbForetagsuppgifter.Click += ShowDialog;
            // ShowForm is attached to six buttons: rbAnteckningar, rbKontoberakning, rbInnehav,
            // rbTransaktioner, rbReko and rbUserInfo. Which form it shows can only come from the
            // sender.
            rbAnteckningar.Click += ShowForm;
            themeComboBox.SelectionChanged += OnThemeComboBoxSelectionChanged;

            // Blanketter
            rbBlanketthanterare1.Click += OpenFormManager;

            // Berakningar
            rbSkatteberakning.Click += Skatteberakning_Click;
            rbKontoberakning.Click += ShowForm;
            rbBil.Click += Bil_Click;

            // Vardepapper
            rtVärdepapper.PreviewMouseLeftButtonDown += rtVardepapper_PreviewMouseLeftButtonDown;
            // The tab-level PreviewMouseLeftButtonDown subscribed just above tunnels, so it runs
            // for any left press whose route passes through rtVärdepapper. It runs before elements
            // inside the tab, such as these buttons, receive the press, and it can stop them with
            // Handled.
            rbInnehav.Click += ShowForm;
            rbTransaktioner.Click += ShowForm;
            rpbAktiermmKop.Click += ClickedValjBefintligt;

            // SELVATO
            rbNyttForetagSELVATO.Click += ClickedNewForetagSELVATO;
            rbBasuppgifterSELVATO.Click += ClickedBasuppgifterSELVATO;
            // Eleven SELVATO buttons share ShowFormSelvato, which has to select the calculation from the
            // sender.
            rbUtdelningSELVATO.Click += ShowFormSelvato;
            rbAnskaffningSELVATO.Click += ShowFormSelvato;
            rbAnskaffningIndexSELVATO.Click += ShowFormSelvato;
            rbUttagnaUtdSELVATO.Click += ShowFormSelvato;
            rbLoneunderlagSELVATO.Click += ShowFormSelvato;
            rbBeskEgetKapSELVATO.Click += ShowFormSelvato;
            rbSubstansSELVATO.Click += ShowFormSelvato;
            rbIngaendeVardenSELVATO.Click += ShowFormSelvato;
            rbKapitalSELVATO.Click += ShowFormSelvato;
            rbUtdelningFramtidaSELVATO.Click += ShowFormSelvato;
            rbKapitalvinstFramtidaSELVATO.Click += ShowFormSelvato;

            // Reko
            rbReko.Click += ShowForm;
            rbCheckList.Click += ShowChecklist;
            rbUserInfo.Click += ShowForm;

            // Hjalp
            rbManual.Click += Online;
            // Online serves eight Help-tab buttons: rbManual, rbVersionsnytt, rbMailSupport,
            // rbFjarrhjalp1, rbFjarrhjalp2, rbBlInfo, rbFaktabanken and rbUpdates. It has only the
            // sender to decide what to open.
            rbVersionsnytt.Click += Online;
            // An Image has no Click event, so ShowBook is a mouse-button handler on
            // MouseLeftButtonDown, which fires on the press and not the release. It is shared by
            // imgBook1, imgBook2 and the two start-pane images below.
            imgBook1.MouseLeftButtonDown += ShowBook;
            imgBook2.MouseLeftButtonDown += ShowBook;
            rbMailSupport.Click += Online;
            rbFjarrhjalp1.Click += Online;
            rbFjarrhjalp2.Click += Online;
            rbGuide.Click += Guides;
            rbAbout.Click += About;
            rbBlInfo.Click += Online;
            rbFaktabanken.Click += Online;
            rbUpdates.Click += Online;

            // Context panel
            rbPrevious.Click += Previous;
            rbNext.Click += Next;

            // Left navigation bar
            nnbLeft.SelectionChanged += LeftNavBarSelectionChanged;
            // IsVisibleChanged fires whenever the expander's effective visibility changes. That
            // covers its own Visibility, an ancestor such as its navigation pane being shown or
            // collapsed, and the expander entering or leaving the visual tree.
            nnpSnabbstartExpander.IsVisibleChanged += SnabbstartExpander_IsVisibleChanged;
            // With rbOpen1, rbOpen2 and hlOpen, seven controls reach Open: the four recent-file
            // links and hlOpen are Hyperlinks and the other two are ribbon Buttons, so Open
            // receives either type as sender.
            hlRecentFile1.Click += Open;
            hlRecentFile2.Click += Open;
            hlRecentFile3.Click += Open;
            hlRecentFile4.Click += Open;
            hlNy.Click += OnGuideNyClick;
            hlOpen.Click += Open;
            hlImportWSGen1.Click += ImportWSGen1Click;
            hlImportSIE.Click += OnGuideSIEClick;
            imgStartBook1.MouseLeftButtonDown += ShowBook;
            imgStartBook2.MouseLeftButtonDown += ShowBook;

            // These Preview handlers tunnel, so each runs before the TreeViewItem's own mouse-down
            // selection logic, and also when the item is already selected. If an item has child
            // items, a press on a child first passes through its parent's handler.
            tviBasuppg.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviMallbokslut.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviKontoSaldoReg.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviAnlReg.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviBilagor.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviVerifikat.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviMallAR.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviPersonforteckning.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviOrtdatum.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviOversiktRB.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviForvaltning.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviNoter.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviFastintyg.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviRevberattelse.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviArsstammo.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviPrint.PreviewMouseLeftButtonDown += PreviewMouseLeftButtonDownTreeViewPrint;

            tviShortCut1.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut2.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut3.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut4.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut5.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            // Selected is raised only when IsSelected turns true, whether by mouse, keyboard or
            // code, so clicking an already selected item does not raise it again. As a bubbling
            // event it also arrives here from any child item that becomes selected.
            tviShortCut6.Selected += SetFocusOnPanel;
            tviShortCut7.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut8.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut9.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut10.Selected += SetFocusOnPanel;
            tviShortCut11.Selected += SetFocusOnPanel;
            tviShortCut12.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut13.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut14.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut15.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut16.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut17.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut18.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut19.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut20.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;
            tviShortCut21.PreviewMouseLeftButtonDown += TreeViewItem_ShowForm;

            // Tabs
            tabGrid.MouseRightButtonDown += WinSkatt_MouseRightButtonDown;
            // Like the window's Initialized handler, SetupMainTabCtrlBrush runs at most once for
            // this tab control, and only if this line executes before the control finishes
            // initializing.
            mainTabCtrl.Initialized += SetupMainTabCtrlBrush;
            // SelectionChanged bubbles, so OnSelectionChanged also receives it from any Selector
            // nested inside mainTabCtrl, such as an inner TabControl, with that control as
            // e.OriginalSource.
            mainTabCtrl.SelectionChanged += OnSelectionChanged;

            // Right navigation bar
            nnbRight.PreviewMouseDown += RightNavBar_PreviewMouseDown;

            // Status bar
            rpbStatusPopupButton.Initialized += SatusInitialized;
            // These six radio buttons use Click, so Status_Changed runs when one is clicked or
            // activated by keyboard, but not when IsChecked is set from code.
            rpbEjPaBorjad.Click += Status_Changed;
            rpbPaBorjad.Click += Status_Changed;
            rpbInlamnad.Click += Status_Changed;
            rpbHosklient.Click += Status_Changed;
            rpbUnderskriven.Click += Status_Changed;
            rpbInlamnadSKV.Click += Status_Changed;

            // ValueChanged carries the old and new values in
            // RoutedPropertyChangedEventArgs<double>. It is raised when Value is set from code or
            // coerced by a new Minimum or Maximum, as well as on dragging.
            scaleSliderGuideDialoger.ValueChanged += scaleSliderDialogValueChanged;
            scaleSliderMenu.ValueChanged += scaleSliderMenuValueChanged;
            // The right and left navigation-pane sliders share scaleSliderNavPaneValueChanged, and
            // only the sender tells them apart.
            scaleSliderRightNavPane.ValueChanged += scaleSliderNavPaneValueChanged;
            scaleSliderLeftNavPane.ValueChanged += scaleSliderNavPaneValueChanged;
            scaleSliderForm.ValueChanged += scaleSliderFormValueChanged;

            rpbWorksheetAppearancePopupButton.Initialized += WorksheetAppearanceInitialized;
            // These radio buttons use Checked rather than Click, so WorksheetAppearance_Changed
            // also runs when a button is checked from code. It runs once per change, for the newly
            // checked button, because the Unchecked event of the one that loses the check is not
            // subscribed.
            rpbWorksheetAppearanceRadioButton_Bredd.Checked += WorksheetAppearance_Changed;
            rpbWorksheetAppearanceRadioButton_Center.Checked += WorksheetAppearance_Changed;
            rpbWorksheetAppearanceRadioButton_Vänster.Checked += WorksheetAppearance_Changed;
            rpbWorksheetAppearanceRadioButton_Höger.Checked += WorksheetAppearance_Changed;
        }

        #endregion

    }
}
