/*
 * Rebuilds the ribbon's context area whenever a form is shown: UpdateGUI chooses a ribbon tab,
 * loads one or more panel templates by resource key through GetPanel, swaps them into the context
 * stack panel with AddContextPanel, and then turns named buttons on or off depending on the form
 * number and on data such as existing forms, registry values and the SruKontroll table. After the
 * form-specific part, shared rules hide the create and delete buttons for some forms. For any
 * non-zero form, the navigation panes are collapsed and the left bar's minimized state is restored
 * from the registry. The tree views are then walked recursively so that the leaf whose Tag matches
 * the form's worksheet name becomes selected. Within each case the panel is loaded before any
 * button is toggled, because AddContextPanel clears the stack panel's children first.
 */
using CommonWinSkattFunctions;
using CoreMain;
using CoreTableModel;
using System.Collections.Generic;
using System.Windows.Controls;
using WinSkattEventManager;
using System.Data;
using Microsoft.Win32;
using CoreUtilities;
using System.Windows;
using CoreInfo;
using WinSkattSelvato;
using CoreConversionManager;
using CoreCommonTypes;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        #region Public methods
        /// <summary>
        /// Funktionen sköter uppdatering av alla kontroller i applikationsfönstret (förutom den första ribbonmenyn och statusbaren).
        /// </summary>
        public override void UpdateGUI(long formNo, long multNo)
        {
            // The scale slider is shown first for every form number, including 0, before any
            // case-specific work runs.
            ShowScaleSlider(true);
            // Most cases follow the same order: focus a ribbon tab, replace the context panel with
            // the loaded template, set its label, then adjust individual buttons. The checks after
            // the switch run for every case and can override visibility set here.
            switch (formNo)
            {
                // Form number 0 is the desktop, the only case that empties the context panel
                // without loading a new one and that resets the ribbon and navigation bar through
                // UpdateGUIDefault.
                case 0:
                    // Skrivbordet
                    ResetContextPanel();
                    // standard
                    UpdateGUIDefault();
                    break;

                case 1:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_BILAGEHANTERARE_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbContextImportSIE2", true);
                    break;

                case 354:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_2150_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                case 125: // Blankett Reko
                case 142:
                case 143:
                    SetFocusOnPanel("rtReko");
                    AddContextPanel(GetPanel(new string[] { "rsp_Reko_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    if (formNo == 125)
                    {
                        UpdateContextPanelButtonVisibility("rbRestoreUserinfo", true);
                    }
                    break;

                case 205:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_2" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbPreliminarSkatt2", true);
                    // The button is looked up again after being made visible so its label can be
                    // overwritten with fixed text.
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button3 = GetContextPanelItem("rbPreliminarSkatt2") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                    button3.Label = "Prel. skatt tax 2013";
                    UpdateContextPanelButtonVisibility("rbInkomstDeklarationK10", true);
                    // The rbfoab button is hidden when ForetagListSELVATO is empty. Otherwise its
                    // visibility is left as the freshly loaded panel defines it.
                    if (Instance.ForetagListSELVATO.Count == 0)
                    {
                        UpdateContextPanelButtonVisibility("rbfoab", false);
                    }
                    break;

                case 225:
                case 546:
                case 547:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_3" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // These three forms share one panel template, but only form 225 shows its
                    // extra buttons. Forms 546 and 547 explicitly hide four of them instead.
                    switch (formNo)
                    {
                        case 225:
                            // The value is read from the current user's registry hive under the
                            // given subkey. Only a non-empty result shows rbpofok4gen1, and any
                            // empty string returned hides it.
                            string filePath = new ModifyRegistry() { BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser, SubKey = @"Software\Programgruppen\winport2013\mappar\program" }.Read("");
                            // endast om PO Fok finns
                            if (filePath != "")
                            {
                                UpdateContextPanelButtonVisibility("rbpofok4gen1", true);
                            }
                            else
                            {
                                UpdateContextPanelButtonVisibility("rbpofok4gen1", false);
                            }
                            UpdateContextPanelButtonVisibility("rbpofo", true);
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK4", true);
                            UpdateContextPanelButtonVisibility("rbbat", true);
                            UpdateContextPanelButtonVisibility("rbK4Datum", true);
                            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button01 = GetContextPanelItem("rbK4Datum") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                            // rbK4Datum is visible but enabled only when some instance of form 228
                            // is linked to this form instance, as decided by IsConnectedTo2198.
                            button01.IsEnabled = IsConnectedTo2198(formNo, multNo);
                            UpdateContextPanelButtonVisibility("rbtotal", true);
                            break;

                        default:
                            UpdateContextPanelButtonVisibility("rbpofok4gen1", false);
                            UpdateContextPanelButtonVisibility("rbpofo", false);
                            UpdateContextPanelButtonVisibility("rbbat", false);
                            UpdateContextPanelButtonVisibility("rbK4Datum", false);
                            break;
                    }
                    break;

                // Form 545 reuses the same panel as 225 but hides the four form-225-specific
                // buttons.
                case 545:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_3" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbpofo", false);
                    UpdateContextPanelButtonVisibility("rbbat", false);
                    UpdateContextPanelButtonVisibility("rbK4Datum", false);
                    UpdateContextPanelButtonVisibility("rbpofok4gen1", false);
                    break;

                case 102:
                case 135:
                case 140:
                case 190:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // import av SIE-fil
                    if (!Instance.AnyForm.FormExist(203, 1) && !Instance.AnyForm.FormExist(604, Instance.AnyForm.GetFirstMultNoInForm(604)))
                    {
                        UpdateContextPanelButtonVisibility("rbContextImportSIE", true);
                    }
                    else
                    {
                        UpdateContextPanelButtonVisibility("rbContextImportSIE", false);
                    }
                    UpdateContextPanelButtonVisibility("rbGetAdress", true);
                    // Within this group, the buttons below depend on the exact form: 102 adds two
                    // buttons, and 135, 190 and 140 each add a different declaration button. All
                    // four forms get rbGetAdress and rbPreliminarSkatt.
                    if (formNo == 102)
                    {
                        UpdateContextPanelButtonVisibility("rbJobbSkatteAvdrag", true);
                        UpdateContextPanelButtonVisibility("rbInkomstDeklarationInk1", true);
                    }
                    UpdateContextPanelButtonVisibility("rbPreliminarSkatt", true);
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button1 = GetContextPanelItem("rbPreliminarSkatt") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                    button1.Label = "Prel. skatt tax 2013";
                    if (formNo == 135)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration", true);
                    }
                    else if (formNo == 190)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration2", true);
                    }
                    else if (formNo == 140)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklarationInk4", true);
                    }
                    break;

                case 136:
                case 141:
                case 187:
                case 188:
                case 191:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);

                    // Decides whether rbSruKontroll is shown by scanning every row of the
                    // SruKontroll table for one whose column 6 and column 7, compared as text,
                    // equal formNo and multNo. For example, formNo 136 and multNo 2 match a row
                    // holding "136" and "2". An empty table leaves the flag false.
                    bool blankettExist = false;
                    DataTable sruInfo = TableModel.GetTable("SruKontroll");
                    for (int x = 0; x < sruInfo.Rows.Count; x++)
                    {
                        DataRow row = sruInfo.Rows[x];
                        if (row[6].ToString() == formNo.ToString() && row[7].ToString() == multNo.ToString())
                        {
                            blankettExist = true;
                            // The first matching row is enough, so the scan stops there.
                            break;
                        }
                    }
                    // The two arrays are paired by position: SIE import is always shown for these
                    // forms, while rbSruKontroll follows the scan result.
                    UpdateContextPanelButtonsVisibility(new string[] { "rbContextImportSIE", "rbSruKontroll" }, new bool[] { true, blankettExist });
                    if (formNo == 136)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration", true);
                    }
                    else if (formNo == 191)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration2", true);
                    }
                    if (formNo == 187)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklarationNE", true);
                        UpdateContextPanelButtonVisibility("rbPreliminarSkatt", true);
                        ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button0 = GetContextPanelItem("rbPreliminarSkatt") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                        button0.Label = "Prel. skatt tax 2013";
                    }
                    if (formNo == 141)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklarationInk4", true);
                    }
                    break;

                case 137:
                case 185:
                case 585:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbContextImportSIE", true);
                    if (formNo == 137)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration", true);
                        // On form 137, rbHamtaVardenFranBilaga is shown only when
                        // GetTypeOfDeclaration returns P1 and is hidden for any other declaration
                        // type.
                        if (GetTypeOfDeclaration() == DeclarationType.P1)
                        {
                            UpdateContextPanelButtonVisibility("rbHamtaVardenFranBilaga", true);
                        }
                        else
                        {
                            UpdateContextPanelButtonVisibility("rbHamtaVardenFranBilaga", false);
                        }
                    }
                    break;

                case 196: // N3A blankett INK3B N3A
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);

                    UpdateContextPanelButtonVisibility("rbPreliminarSkatt", true);
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button2 = GetContextPanelItem("rbPreliminarSkatt") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                    button2.Label = "Prel. skatt tax 2013";

                    UpdateContextPanelButtonVisibility("rbInkomstDeklarationN3A", true);
                    UpdateContextPanelButtonVisibility("rbGetValuesFromHB", true);
                    break;

                case 750:
                    SetFocusOnPanel("rtVärdepapper");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_Vardepapper" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                case 771:
                    SetFocusOnPanel("rtSelvato");
                    AddContextPanel(GetPanel(new string[] { "rsp_FORETAGSLISTA_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                case 772:
                case 775:
                case 785:
                    SetFocusOnPanel("rtSelvato");
                    AddContextPanel(GetPanel(new string[] { "rsp_UTD_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // Form 785 swaps the print button for rbGoToUTD2006. Forms 772 and 775 may
                    // instead show rbGoToUTD2005, depending on the active company's year.
                    if (formNo == 785)
                    {
                        UpdateContextPanelButtonVisibility("rbUTDSkrivUt", false);
                        UpdateContextPanelButtonVisibility("rbGoToUTD2006", true);
                    }
                    else
                    {
                        // With no active company, rbGoToUTD2005 keeps the visibility the loaded
                        // panel gave it.
                        if (ActiveForetagSELVATO != null)
                        {
                            // visa knapp för UTD2005.
                            bool is2005 = false;
                            // The year comes from the manual income-year text when ManuellIngang
                            // is set, and otherwise from the first four characters of
                            // KopDatumAktier. For example, "20050312" gives 2005, which is below
                            // 2006, so the button is shown.
                            int year = 0;
                            if (ActiveForetagSELVATO.ManuellIngang)
                            {
                                if (int.TryParse(ActiveForetagSELVATO.ManuellIngangInkomstAr, out year))
                                {
                                    if (year < 2006)
                                    {
                                        is2005 = true;
                                    }
                                }
                            }
                            else
                            {
                                // The length check keeps Substring from throwing on values shorter
                                // than four characters. Text that does not parse as an integer
                                // leaves is2005 false and the button hidden.
                                if (ActiveForetagSELVATO.KopDatumAktier.Length >= 4 && int.TryParse(ActiveForetagSELVATO.KopDatumAktier.Substring(0, 4), out year))
                                {
                                    if (year < 2006)
                                    {
                                        is2005 = true;
                                    }
                                }
                            }

                            UpdateContextPanelButtonVisibility("rbGoToUTD2005", is2005);
                        }
                    }

                    break;

                case 770:
                case 774:
                case 780:
                case 784:
                    SetFocusOnPanel("rtSelvato");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);

                    switch (formNo)
                    {
                        case 784:
                            // On form 784, rbGetValuesFromK10 appears only for a P1 declaration
                            // when form 205 with multiple number 0 exists. The other three forms
                            // in this group keep the panel's defaults.
                            if (GetTypeOfDeclaration() == DeclarationType.P1 && AnyForm.FormExist(205, 0))
                            {
                                UpdateContextPanelButtonVisibility("rbGetValuesFromK10", true);
                            }
                            else
                            {
                                UpdateContextPanelButtonVisibility("rbGetValuesFromK10", false);
                            }
                            break;
                        default: break;
                    }
                    break;

                case 265:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbHamtaVardenFranBilaga", true);
                    UpdateContextPanelButtonVisibility("rbShowList", true);
                    break;

                case 700:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                case 145:
                case 209:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbInkomstDeklarationInk4", true);
                    break;

                case 380:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbGetAdress", true);
                    break;

                case 409:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // The button to fetch values from INK2 appears only when form 135 instance 1
                    // exists. Otherwise it is left as loaded, with no explicit hide.
                    if (AnyForm.FormExist(135, 1))
                    {
                        UpdateContextPanelButtonVisibility("rbGetValuesFromINK2", true);
                    }
                    break;

                case 410:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // Same rule as above, but it checks form 102 instance 1 for the INK1 button.
                    if (AnyForm.FormExist(102, 1))
                    {
                        UpdateContextPanelButtonVisibility("rbGetValuesFromINK1", true);
                    }
                    break;

                case 586:
                case 630:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    UpdateContextPanelButtonVisibility("rbChangeStartYear", true);
                    break;

                case 778:
                    SetFocusOnPanel("rtSelvato");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    // Form 778 hides the create button and shows a button for going to UTD
                    // instead.
                    UpdateContextPanelButtonVisibility("rbSkapaNy", false);
                    UpdateContextPanelButtonVisibility("rbGoToUTD", true);
                    break;

                case 800:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_SRUKONTROLL_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                case 801:
                    SetFocusOnPanel("rtBasuppgifter");
                    AddContextPanel(GetPanel(new string[] { "rsp_ANTECKNINGAR_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    break;

                // Any form number not listed above gets the general forms panel. A few specific
                // numbers then get one extra button each, chosen by the nested switch.
                default:
                    SetFocusOnPanel("rtBlanketter");
                    AddContextPanel(GetPanel(new string[] { "rsp_Forms_contextPanel_1" }));
                    UpdateContextPanelLabel(formNo, multNo);
                    if (formNo == 202 || formNo == 204 || formNo == 203)
                    {
                        UpdateContextPanelButtonVisibility("rbInkomstDeklaration2", true);
                    }
                    switch (formNo)
                    {
                        case 110:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklaration2199", true);
                            break;
                        case 115:
                            UpdateContextPanelButtonVisibility("rbForsaljningK7", true);
                            break;
                        case 120:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK15A", true);
                            break;
                        case 180:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK5", true);
                            break;
                        case 186:
                            UpdateContextPanelButtonVisibility("rbOvertagande", true);
                            break;
                        case 189:
                            UpdateContextPanelButtonVisibility("rbSkogs", true);
                            break;
                        case 195:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK6", true);
                            break;
                        case 197:
                            UpdateContextPanelButtonVisibility("rbAndelIHandelsbolag", true);
                            break;
                        case 206:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK12", true);
                            break;
                        case 210:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK15B", true);
                            break;
                        case 220:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationT2", true);
                            break;
                        case 227:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK13", true);
                            break;
                        case 235:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationT1", true);
                            break;
                        case 240:
                            UpdateContextPanelButtonVisibility("rbInkomstDeklarationK2", true);
                            break;
                        case 245:
                            UpdateContextPanelButtonVisibility("rbForsaljningK8", true);
                            break;
                        case 266:
                            // rbGetFR is shown for form 266 only when form 265 exists at its first
                            // multiple number.
                            if (AnyForm.FormExist(265, AnyForm.GetFirstMultNoInForm(265)))
                            {
                                UpdateContextPanelButtonVisibility("rbGetFR", true);
                            }
                            break;
                        case 802:
                            // Form 802 hides SIE import and create-new on the general panel.
                            UpdateContextPanelButtonVisibility("rbContextImportSIE", false);
                            UpdateContextPanelButtonVisibility("rbSkapaNy", false);
                            break;
                    }
                    break;
            }

            // kolla om ska vara kvar ny knappen
            if (!ApplicationInfo.FormInfo.IsMultiple(formNo) && ApplicationInfo.FormInfo.GetSerie(formNo) == 1)
            {
                // The create buttons are removed for forms that are not multiple and whose serie
                // is 1. This runs after the switch, so it applies regardless of what a case set.
                UpdateContextPanelButtonVisibility("rbSkapaNy", false);
                UpdateContextPanelButtonVisibility("rbSkapaNy3", false);
            }

            if (ApplicationInfo.FormInfo.IsMainForm(formNo))
            {
                // Main forms never keep the delete button, whatever their case enabled.
                UpdateContextPanelButtonVisibility("rbTaBort", false);
            }

            // The numbered group presenter is made visible for every form, including the desktop.
            GroupPresenter grpRP = MainWindow.FindName("GroupPresenter") as GroupPresenter;
            grpRP.Visibility = Visibility.Visible;


            // Only a real form, not the desktop, changes the navigation layout: both navigation
            // panes are collapsed, and the right bar is shown minimized.
            if (formNo != 0)
            {
                // Aktivera expander
                ActiproSoftware.Windows.Controls.Navigation.NavigationPane naviPaneArbetsgang = MainWindow.FindName("nnpArbetsgang") as ActiproSoftware.Windows.Controls.Navigation.NavigationPane;
                naviPaneArbetsgang.Visibility = Visibility.Collapsed;
                ActiproSoftware.Windows.Controls.Navigation.NavigationPane naviPaneShortCut = MainWindow.FindName("nnpShortCut") as ActiproSoftware.Windows.Controls.Navigation.NavigationPane;
                naviPaneShortCut.Visibility = Visibility.Collapsed;

                ActiproSoftware.Windows.Controls.Navigation.NavigationBar nnbRight = MainWindow.FindName("nnbRight") as ActiproSoftware.Windows.Controls.Navigation.NavigationBar;
                nnbRight.Visibility = Visibility.Visible;
                nnbRight.IsMinimized = true;

                ActiproSoftware.Windows.Controls.Navigation.NavigationBar nnbLeft = MainWindow.FindName("nnbLeft") as ActiproSoftware.Windows.Controls.Navigation.NavigationBar;
                ModifyRegistry regUser = GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
                string expanderState = regUser.Read("snabbStartExpanded");
                // A stored value of exactly "0" minimizes the left bar. Any other value, including
                // whatever Read returns for a missing entry, leaves it expanded.
                nnbLeft.IsMinimized = expanderState == "0" ? true : false;
                // The flag is set only after the left bar's minimized state has been applied from
                // the registry.
                updateExpander = true;
                SetAppButtonControls(true);
            }

            // Runs for every form. For form 0 the call returns immediately, so no tree selection
            // changes.
            UpdateTreeViewItemSelected(formNo);

            (WinSkattEventManager.WinSkattEventManager.Instance as WinSkattEventManager.WinSkattEventManager).UpdateUndoRedoButtons();
        }

        /// <summary>
        /// Walks every instance of form 228 in the order given by GetFirstMultNoInForm and
        /// GetNextMultNoInForm, treating multiple number 0 as the end. It returns true at the first
        /// instance that FormModel reports as linked to the given form instance. With no instances,
        /// the loop never runs and the result is false.
        /// </summary>
        public bool IsConnectedTo2198(long formNo, long multNo)
        {
            // Only the form number is fixed here. The instance numbers come from AnyForm.
            long formNo2198 = 228;

            long multNo2198 = AnyForm.GetFirstMultNoInForm(formNo2198);
            while (multNo2198 != 0)
            {
                if (FormModel.IsLinkedTo(formNo2198, multNo2198, formNo, multNo))
                {
                    return true;
                }
                // Advancing before the next test makes the loop end once the next-number call
                // yields 0.
                multNo2198 = AnyForm.GetNextMultNoInForm(formNo2198, multNo2198);
            }

            return false;
        }

        /// <summary>
        /// Funktionen tar bort allt i kontextmenyn.
        /// </summary>
        public void ResetContextPanel()
        {
            // This is the same stack panel that AddContextPanel fills, so clearing it removes
            // every loaded context panel.
            ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel sp = MainWindow.FindName("rspContextPanel") as ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
            sp.Children.Clear();
        }

        /// <summary>
        /// Funktionen återställer synligheten för komponenterna i GUI.
        /// </summary>
        public void UpdateGUIDefault()
        {
            // Brings back the desktop layout: the ribbon is expanded, the scale slider and
            // application button controls are enabled, the left bar's padding is zeroed and the
            // group presenter is shown. Unlike the non-zero branch of UpdateGUI, it does not touch
            // the navigation panes or the registry.
            ActiproSoftware.Windows.Controls.Ribbon.Ribbon rbMenuItems = MainWindow.FindName("ribbonPanel") as ActiproSoftware.Windows.Controls.Ribbon.Ribbon;
            rbMenuItems.IsMinimized = false;

            ShowScaleSlider(true);
            SetAppButtonControls(true);

            // Återställa NavigationBaren
            ActiproSoftware.Windows.Controls.Navigation.NavigationBar nnbMenuItems = MainWindow.FindName("nnbLeft") as ActiproSoftware.Windows.Controls.Navigation.NavigationBar;
            nnbMenuItems.Padding = new Thickness(0, 0, 0, 0);
            // Visa grupp presenter (den numrerade listan)
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.GroupPresenter grpRP = MainWindow.FindName("GroupPresenter") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.GroupPresenter;
            grpRP.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Chooses which tree to synchronize from the left bar's selected index: 1 means tvContent1
        /// and 2 means tvContent2. Any other index, or formNo 0, leaves both trees untouched.
        /// </summary>
        public void UpdateTreeViewItemSelected(long formNo)
        {
            if (formNo == 0) return;

            ActiproSoftware.Windows.Controls.Navigation.NavigationBar nnbMenuItems = MainWindow.FindName("nnbLeft") as ActiproSoftware.Windows.Controls.Navigation.NavigationBar;
            if (nnbMenuItems.SelectedIndex == 1)
            {
                TreeView tvContent1 = MainWindow.FindName("tvContent1") as TreeView;
                UpdateTreeViewItemSelected(formNo, tvContent1);
            }
            else if (nnbMenuItems.SelectedIndex == 2)
            {
                TreeView tvContent2 = MainWindow.FindName("tvContent2") as TreeView;
                UpdateTreeViewItemSelected(formNo, tvContent2);
            }
        }

        /// <summary>
        /// Each top-level item is handed to the item overload, which only examines that item's
        /// children. A top-level item is therefore never selected or deselected itself.
        /// </summary>
        public void UpdateTreeViewItemSelected(long formNo, TreeView treeView)
        {
            foreach (TreeViewItem item in treeView.Items)
            {
                UpdateTreeViewItemSelected(formNo, item);
            }
        }

        /// <summary>
        /// Recurses depth-first. Items with children are descended into but never have their own
        /// selection changed. Only leaf items are compared against the form.
        /// </summary>
        public void UpdateTreeViewItemSelected(long formNo, TreeViewItem treeViewItem1)
        {
            foreach (TreeViewItem childItem in treeViewItem1.Items)
            {
                if (childItem.Items.Count > 0)
                {
                    UpdateTreeViewItemSelected(formNo, childItem);
                }
                else
                {
                    UpdateItemSelected(formNo, childItem);
                }
            }
        }
        /// <summary>
        /// A leaf is selected when its Tag text equals the worksheet name for the form and
        /// deselected otherwise. Leaves with a null Tag keep their current selection state.
        /// </summary>
        public static void UpdateItemSelected(long formNo, TreeViewItem treeViewItem)
        {
            if (treeViewItem.Tag != null)
            {
                if (treeViewItem.Tag.ToString() == CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo))
                {
                    treeViewItem.IsSelected = true;
                }
                else
                {
                    treeViewItem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Funktionen hämtar in en kontextmeny med kontroller från en specifik fil denna fil innehåller alla kontroller till menyerna.
        /// </summary>
        /// <param name="ctrlList">Listan med vilka namn panelen skall ha.</param>
        /// <returns>Nu skapad kontextmeny med kontroller.</returns>
        public List<object> GetPanel(string[] ctrlList)
        {
            // Each key is looked up as a ControlTemplate in the main window's resources, and the
            // results are returned in key order. Templates whose root is not exactly WrapPanel are
            // skipped, so a subclass of WrapPanel would not be included.
            ControlTemplate t = null;
            List<object> result = new List<object>();

            foreach (string wndName in ctrlList)
            {
                t = MainWindow.FindResource(wndName) as ControlTemplate;
                object w = new object();
                // The content is loaded once here only to test its root type. On a match, it is
                // loaded again, and that second instance is the one added to the result.
                w = t.LoadContent();
                if (w.GetType() == typeof(WrapPanel))
                {
                    WrapPanel wp = new WrapPanel();
                    wp = t.LoadContent() as WrapPanel;
                    result.Add(wp);
                }
            }

            return result;
        }

        /// <summary>
        /// Funktionen lägger till en panel i kontexten.
        /// </summary>
        /// <param name="panels">Listan med panelerna.</param>
        public void AddContextPanel(List<object> panels)
        {
            // Clearing before adding means the context area always holds only the panels passed
            // in, never a mix with the previous form's panels.
            ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel sp = MainWindow.FindName("rspContextPanel") as ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
            sp.Children.Clear();

            foreach (object o in panels)
            {
                // Only exact WrapPanel instances are added as children, in list order. Any other
                // objects in the list are ignored.
                if (o.GetType() == typeof(WrapPanel))
                {
                    WrapPanel wpItem = o as WrapPanel;
                    sp.Children.Add(wpItem);
                }
            }
        }

        /// <summary>
        /// Funktionen uppdaterar rubriken för kontextmenyn.
        /// </summary>
        /// <param name="label">Den nya rubriken.</param>
        public void UpdateContextPanelLabel(string label)
        {
            // The label is applied only while an active form exists and its FormNo is 1. In every
            // other state, including no active form, the group's label stays unchanged.
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Group rg = MainWindow.FindName("rgContextPanel") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Group;
            if (ActiveForm != null)
            {
                if (ActiveForm.FormNo == 1)
                {
                    rg.Label = label;
                }
            }
        }
        #endregion
    }
}
