/*
 * Creates the tax calculation window, either shown to the user or built off screen to compute sums
 * and printable calculations. Open runs Initialize before showing the window; Initialize picks the
 * owner window, loads the print-preview setting from the registry, hides the controls of the other
 * return kinds according to formNo and selects the older or newer tab by the year of the active
 * preliminary form. SumAll and both CreateBerakning overloads build windows that this code never
 * shows; they fill the lists and calculation type, pull values from the forms and call Sum per
 * tab. After that off-screen work they reset the shared dialog flags in WinSkattMain and re-enable
 * popups on the main window's right navigation bar.
 */
using System;
using GaltaTra;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Navigation;
using CoreFormModel;
using CoreMain;
using CoreUtilities;
using Microsoft.Win32;
using WinSkattMainClass;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using Color = System.Windows.Media.Color;
using TextBlock = System.Windows.Controls.TextBlock;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning
    {
        /// <summary>
        /// Shows a calculation window for formNo; Initialize runs first so the window appears with
        /// its owner, tab selection and preview boxes already set.
        /// </summary>
        public static void Open(long formNo)
        {
            var form = new Skatteberakning();
            form.Initialize(formNo);
            form.Show();
            form = null;
        }

        /// <summary>
        /// Recomputes every calculation tab whose source form exists and whose skip field is not 1,
        /// using one window instance that is never shown; sumDialogs true calls the one-argument
        /// Sum, false passes 2.
        /// </summary>
        public static void SumAll(bool sumDialogs = false)
        {
            var form = new Skatteberakning();
            // Saves the shared typeOfdebitering, because each block below overwrites it; it is
            // restored before returning.
            var debitering = typeOfdebitering;
            string xField;

            // Form 905 feeds the BS tab, with value set 3 pulled from the forms.
            if (WinSkattMain.Instance.AnyForm.FormExist(905, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(905010003, 1);
                // An X field containing INK2 selects Debitering2012 and anything else selects
                // Debitering2013; the choice applies to the Sum call in this block.
                if (xField.Contains("INK2"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                // A value of 1 skips this tab; any other value, 0 included, pulls the form values
                // and sums.
                if (WinSkattMain.Instance.AnyForm.GetField(905000026, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(3);
                    if (sumDialogs)
                        form.Sum("BS");
                    else
                        form.Sum("BS", 2);
                }
            }
            // Form 915 feeds BSNY with value set 4, chosen the same way as for 905.
            if (WinSkattMain.Instance.AnyForm.FormExist(915, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(915010003, 1);
                if (xField.Contains("INK2"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                if (WinSkattMain.Instance.AnyForm.GetField(915000026, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(4);
                    if (sumDialogs)
                        form.Sum("BSNY");
                    else
                        form.Sum("BSNY", 2);
                }
            }
            // Form 920 feeds SS with value set 5; here the X field is tested for INK3.
            if (WinSkattMain.Instance.AnyForm.FormExist(920, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(920010003, 1);
                if (xField.Contains("INK3"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                if (WinSkattMain.Instance.AnyForm.GetField(920000026, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(5);
                    if (sumDialogs)
                        form.Sum("SS");
                    else
                        form.Sum("SS", 2);
                }
            }
            // Form 925 feeds SSNY with value set 6, also tested for INK3.
            if (WinSkattMain.Instance.AnyForm.FormExist(925, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(925010003, 1);
                if (xField.Contains("INK3"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                if (WinSkattMain.Instance.AnyForm.GetField(925000026, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(6);
                    if (sumDialogs)
                        form.Sum("SSNY");
                    else
                        form.Sum("SSNY", 2);
                }
            }
            // Form 900 feeds SB with value set 1; unlike the other forms, its X field is 900010037
            // and its skip field 900010111, and the test is for INK1.
            if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(900010037, 1);
                if (xField.Contains("INK1"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                if (WinSkattMain.Instance.AnyForm.GetField(900010111, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(1);
                    if (sumDialogs)
                        form.Sum("SB");
                    else
                        form.Sum("SB", 2);
                }
            }
            // Form 910 feeds SBNY with value set 2, using the same field layout as form 900.
            if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
            {
                xField = WinSkattMain.Instance.AnyForm.GetXField(910010037, 1);
                if (xField.Contains("INK1"))
                    typeOfdebitering = DebiteringsForteckning.Debitering2012;
                else
                    typeOfdebitering = DebiteringsForteckning.Debitering2013;

                if (WinSkattMain.Instance.AnyForm.GetField(910010111, 1) != 1)
                {
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(2);
                    if (sumDialogs)
                        form.Sum("SBNY");
                    else
                        form.Sum("SBNY", 2);
                }
            }
            // Forms 370 and 375 leave typeOfdebitering alone, pull no form values and ignore
            // sumDialogs; SH is summed with 2, SHNY with 0.
            if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(370000005, 1) != 1)
                {
                    form.Sum("SH", 2);
                }
            }
            if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(375000005, 1) != 1)
                {
                    form.Sum("SHNY", 0);
                }
            }
            // Restores the value saved at entry, so calling SumAll leaves typeOfdebitering
            // unchanged.
            typeOfdebitering = debitering;
            WinSkattMain.Instance.IsOtherWindowOpen = false;
            // Relies on the main window holding a NavigationBar named nnbRight.
            var navbar = WinSkattMain.Instance.MainWindow.FindName("nnbRight") as NavigationBar;
            navbar.IsPopupEnabled = true;
            WinSkattMain.Instance.SkatteberakningDialogOpen = false;
            form = null;
        }

        /// <summary>
        /// Builds the calculation for formNo 102 (Fysiker, SB) or 140 (HB, SH) without showing the
        /// window; any other formNo skips the switch and only resets the shared flags.
        /// </summary>
        public static void CreateBerakning(long formNo)
        {
            var form = new Skatteberakning();
            long preliminarYear = 0;
            long sisteBeskattningsAr = 0;
            bool exist = false;
            switch (formNo)
            {
                case 102:
                    form.SetComboBoxItems("Fysiker");
                    form.typeOfBerakning = TypeOfBerakning.Fysiker;
                    // Fills preliminarYear, sisteBeskattningsAr and exist by reference; exist and
                    // preliminarYear then choose which update overload runs.
                    form.GetPreliminarYear(ref preliminarYear, ref sisteBeskattningsAr, ref exist);
                    // Sums once before the update, so the update works on computed values.
                    form.Sum("SB");

                    string xField = WinSkattMain.Instance.AnyForm.GetXField(900010037, 1);
                    // With exist true and year 2012, an X field containing INK1 passes false and
                    // one without it passes true; in all other cases the parameterless overload
                    // runs.
                    if (exist && preliminarYear == long.Parse("2012"))
                        form.UpdateForPD4XXX(xField.Contains("INK1") ? false : true);
                    else
                        form.UpdateForPD4XXX();
                    // Writes value set 1 into SB before the final sum.
                    WinSkattMain.Instance.AnyForm.SetValuesToSB(1);

                    // IsChecked is nullable; comparing with true treats an unset box like an
                    // unchecked one, which leads to the one-argument Sum.
                    if (form.Fysiker_Auto.IsChecked == true)
                    {
                        WinSkattMain.Instance.AnyForm.GetValuesFromForms(1);
                        form.Sum("SB", 2);
                    }
                    else
                    {
                        form.Sum("SB");
                    }
                    break;
                case 140:
                    form.SetComboBoxItems("Handelsbolag");
                    form.typeOfBerakning = TypeOfBerakning.Handelsbolag;
                    form.GetPreliminarYear(ref preliminarYear, ref sisteBeskattningsAr, ref exist);
                    form.Sum("SH");

                    // The HB path reads form 370's X field and tests it for INK4 instead of INK1.
                    string xField2 = WinSkattMain.Instance.AnyForm.GetXField(370000003, 1);
                    if (exist && preliminarYear == long.Parse("2012"))
                        form.UpdateForPD4313(xField2.Contains("INK4") ? false : true);
                    else
                        form.UpdateForPD4313();

                    // Sums again so SH reflects the values UpdateForPD4313 changed.
                    form.Sum("SH");
                    break;
            }

            WinSkattMain.Instance.IsOtherWindowOpen = false;
            var navbar = WinSkattMain.Instance.MainWindow.FindName("nnbRight") as NavigationBar;
            navbar.IsPopupEnabled = true;
            // The dialog-open flag is cleared only when Instance is null, so an open calculation
            // dialog keeps it set.
            if (Instance == null)
            {
                WinSkattMain.Instance.SkatteberakningDialogOpen = false;
            }
            form = null;
        }

        /// <summary>
        /// Builds the calculation that the print button named printButton prints (as
        /// Print_Clicked names it) without showing the dialog, as CreateBerakning(long) does: the
        /// return kind's lists, its type and the tab's sum; the preview reads the tab from it.
        /// </summary>
        public static Skatteberakning CreateBerakning(string printButton)
        {
            // kinds and sums are parallel arrays: the same index gives a print-button prefix and
            // its tab's sum name.
            string[] kinds = { "Fysiker", "AktieBolag", "Stiftelse", "HB" };
            string[] sums = { "SB", "BS", "SS", "SH" };
            // The prefix match ignores case, so a name starting with AktiebolagNY gives i = 1; a
            // name matching none of the prefixes gives -1, and kinds[i] then throws.
            int i = Array.FindIndex(kinds, k => printButton.StartsWith(k, StringComparison.OrdinalIgnoreCase));
            // This test is case-sensitive, unlike the prefix match above.
            bool ny = printButton.Contains("NY");
            var form = new Skatteberakning();
            form.SetComboBoxItems(kinds[i]);
            // The value is 2*i+1 for a tab without NY and 2*i+2 for a NY tab; for example HBNY
            // gives 2*3+2 = 8 and Fysiker gives 1.
            form.typeOfBerakning = (TypeOfBerakning)(2 * i + (ny ? 2 : 1));
            // The tab name is the base sum plus NY, for example BS becomes BSNY.
            form.Sum(sums[i] + (ny ? "NY" : ""));
            // The constructor marks the dialog open (WindowInitialized); no dialog is shown.
            WinSkattMain.Instance.SkatteberakningDialogOpen = false;
            return form;
        }

        /// <summary>
        /// Prepares the window for formNo before it is shown: worksheet layout, owner, preview
        /// checkboxes, visible tabs, selected tab and event wiring.
        /// </summary>
        public void Initialize(long formNo)
        {
            // Stays Normal unless the left pane is collapsed below; the stored value records which
            // layout to return to.
            lastWorsheetAppearance = MainCore.WorksheetAppearanceEnum.Normal;
            // The left pane is collapsed only when the active form is not form 1.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo != 1 &&
                WinSkattMain.Instance.WorksheetAppearance == MainCore.WorksheetAppearanceEnum.LeftPane)
            {
                lastWorsheetAppearance = WinSkattMain.Instance.WorksheetAppearance;
                WinSkattMain.Instance.SetWorksheetAppearanceStatus(MainCore.WorksheetAppearanceEnum.WindowsMode); //close the navigationbar 
            }

            // With no owned windows the main window becomes the owner; otherwise the most recently
            // owned window does, which places this window over the top one.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                Window wspCurrent = WinSkattMain.Instance.MainWindow;
                this.Owner = wspCurrent.OwnedWindows[wspCurrent.OwnedWindows.Count - 1];
            }

            #region Registry

            // A missing registry entry is first written as "0", so the read that follows always
            // finds a value.
            string value = "0";
            ModifyRegistry insReg =
                WinSkattMain.Instance.GetRegistry(
                    @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
            if (insReg.Read("ForhandsgranskaUtskriftSB") == null)
            {
                insReg.Write("ForhandsgranskaUtskriftSB", value);
            }

            value = insReg.Read("ForhandsgranskaUtskriftSB");
            // Any stored value other than "0" checks all eight preview boxes; every tab shares
            // this one setting.
            Fysiker_forhandsgranska.IsChecked = value == "0" ? false : true;
            FysikerNY_forhandsgranska.IsChecked = value == "0" ? false : true;
            AB_forhandsgranska.IsChecked = value == "0" ? false : true;
            AktiebolagNY_forhandsgranska.IsChecked = value == "0" ? false : true;
            HB_forhandsgranska.IsChecked = value == "0" ? false : true;
            HBNY_forhandsgranska.IsChecked = value == "0" ? false : true;
            Stiftelse_forhandsgranska.IsChecked = value == "0" ? false : true;
            StiftelseNY_forhandsgranska.IsChecked = value == "0" ? false : true;

            #endregion

            // The year picks the older or newer tab for each return kind; tab indices pair up as
            // Fysiker 0/1, Aktiebolag 2/3, Stiftelse 4/5 and HB 6/7.
            long year = GetYearFromActivePrelForm();
            switch (formNo)
            {
                #region MyRegion

                // Fysiker opens the newer tab only for 2013; the other return kinds below also
                // accept 2014.
                case 102:
                    Aktiebolag.Visibility = Visibility.Collapsed;
                    AktieBolag_NY.Visibility = Visibility.Collapsed;
                    SS.Visibility = Visibility.Collapsed;
                    Stiftelse_NY.Visibility = Visibility.Collapsed;
                    HB_Item.Visibility = Visibility.Collapsed;
                    HB_ItemNY.Visibility = Visibility.Collapsed;
                    SetupEvents("Fysiker");
                    SetComboBoxItems("Fysiker");
                    if (year == long.Parse("2013"))
                    {
                        tabControl.SelectedIndex = 1;
                        // ska ligga FysikerNY först
                        FysikerNY.Focus();
                    }
                    else
                    {
                        tabControl.SelectedIndex = 0;
                        // ska ligga Fysiker först
                        Fysiker.Focus();
                    }
                    break;
                case 135:
                    Fysiker.Visibility = Visibility.Collapsed;
                    FysikerNY.Visibility = Visibility.Collapsed;
                    SS.Visibility = Visibility.Collapsed;
                    Stiftelse_NY.Visibility = Visibility.Collapsed;
                    HB_Item.Visibility = Visibility.Collapsed;
                    HB_ItemNY.Visibility = Visibility.Collapsed;
                    SetupEvents("AktieBolag");
                    SetComboBoxItems("AktieBolag");
                    // For 2013 or 2014 the newer Aktiebolag tab (index 3) is selected; any other
                    // year selects index 2.
                    if (year == long.Parse("2013") || year == long.Parse("2014"))
                    {
                        tabControl.SelectedIndex = 3;
                        AktieBolag_NY.Focus();
                    }
                    else
                    {
                        tabControl.SelectedIndex = 2;
                        Aktiebolag.Focus();
                    }
                    break;
                case 190:
                    Aktiebolag.Visibility = Visibility.Collapsed;
                    AktieBolag_NY.Visibility = Visibility.Collapsed;
                    Fysiker.Visibility = Visibility.Collapsed;
                    FysikerNY.Visibility = Visibility.Collapsed;
                    HB_Item.Visibility = Visibility.Collapsed;
                    HB_ItemNY.Visibility = Visibility.Collapsed;
                    SetupEvents("Stiftelse");
                    SetComboBoxItems("Stiftelse");
                    if (year == long.Parse("2013") || year == long.Parse("2014"))
                    {
                        tabControl.SelectedIndex = 5;
                        Stiftelse_NY.Focus();
                    }
                    else
                    {
                        tabControl.SelectedIndex = 4;
                        SS.Focus();
                    }
                    break;
                case 140:
                    Aktiebolag.Visibility = Visibility.Collapsed;
                    AktieBolag_NY.Visibility = Visibility.Collapsed;
                    Fysiker.Visibility = Visibility.Collapsed;
                    FysikerNY.Visibility = Visibility.Collapsed;
                    SS.Visibility = Visibility.Collapsed;
                    Stiftelse_NY.Visibility = Visibility.Collapsed;
                    SetupEvents("HB");
                    SetComboBoxItems("HB");
                    if (year == long.Parse("2013") || year == long.Parse("2014"))
                    {
                        tabControl.SelectedIndex = 7;
                        HB_ItemNY.Focus();
                    }
                    else
                    {
                        tabControl.SelectedIndex = 6;
                        HB_Item.Focus();
                    }
                    break;
                // Form 409 hides Fysiker and then keeps only the return kind matching the
                // declaration type of the person number; in this case only 2013 selects the newer
                // tab.
                case 409:
                    Fysiker.Visibility = Visibility.Collapsed;
                    FysikerNY.Visibility = Visibility.Collapsed;
                    string personNo = WinSkattMain.Instance.BasInfo.PersonNo;
                    if (WinSkattMain.GetTypeOfDeclaration(personNo) == WinSkattMain.DeclarationType.P2)
                    {
                        SS.Visibility = Visibility.Collapsed;
                        Stiftelse_NY.Visibility = Visibility.Collapsed;
                        HB_Item.Visibility = Visibility.Collapsed;
                        HB_ItemNY.Visibility = Visibility.Collapsed;
                        SetupEvents("AktieBolag");
                        SetComboBoxItems("AktieBolag");
                        if (year == long.Parse("2013"))
                        {
                            tabControl.SelectedIndex = 3;
                            AktieBolag_NY.Focus();
                        }
                        else
                        {
                            tabControl.SelectedIndex = 2;
                            Aktiebolag.Focus();
                        }
                    }
                    else if (WinSkattMain.GetTypeOfDeclaration(personNo) == WinSkattMain.DeclarationType.P3)
                    {
                        Aktiebolag.Visibility = Visibility.Collapsed;
                        AktieBolag_NY.Visibility = Visibility.Collapsed;
                        HB_Item.Visibility = Visibility.Collapsed;
                        HB_ItemNY.Visibility = Visibility.Collapsed;
                        SetupEvents("Stiftelse");
                        SetComboBoxItems("Stiftelse");
                        if (year == long.Parse("2013"))
                        {
                            tabControl.SelectedIndex = 5;
                            Stiftelse_NY.Focus();
                        }
                        else
                        {
                            tabControl.SelectedIndex = 4;
                            SS.Focus();
                        }
                    }
                    else if (WinSkattMain.GetTypeOfDeclaration(personNo) == WinSkattMain.DeclarationType.P4)
                    {
                        Aktiebolag.Visibility = Visibility.Collapsed;
                        AktieBolag_NY.Visibility = Visibility.Collapsed;
                        SS.Visibility = Visibility.Collapsed;
                        Stiftelse_NY.Visibility = Visibility.Collapsed;
                        SetupEvents("HB");
                        SetComboBoxItems("HB");
                        if (year == long.Parse("2013"))
                        {
                            tabControl.SelectedIndex = 7;
                            HB_ItemNY.Focus();
                        }
                        else
                        {
                            tabControl.SelectedIndex = 6;
                            HB_Item.Focus();
                        }
                    }
                    else
                    {
                        // Any other declaration type keeps the Aktiebolag, Stiftelse and HB tabs
                        // and opens on Aktiebolag (index 2).
                        SetupEvents("AktieBolag");
                        SetupEvents("Stiftelse");
                        SetupEvents("HB");
                        SetComboBoxItems("Stiftelse");
                        SetComboBoxItems("HB");
                        SetComboBoxItems("AktieBolag");
                        tabControl.SelectedIndex = 2;
                        Aktiebolag.Focus();
                    }
                    break;

                #endregion

                // Unknown form numbers keep all four return kinds and open on the Fysiker tab.
                default:
                    tabControl.SelectedIndex = 0;
                    SetupEvents("AktieBolag");
                    SetupEvents("Stiftelse");
                    SetupEvents("Fysiker");
                    SetupEvents("HB");
                    SetComboBoxItems("Fysiker");
                    SetComboBoxItems("Stiftelse");
                    SetComboBoxItems("HB");
                    SetComboBoxItems("AktieBolag");
                    Fysiker.Focus();
                    break;
            }

            // Removing the handler before adding it keeps one subscription, even if Initialize
            // runs more than once on the same window.
            System.Windows.Media.CompositionTarget.Rendering -= Update_Rendering;
            System.Windows.Media.CompositionTarget.Rendering += Update_Rendering;
            
            // Runs last, after the tab selection and checkbox states are set.
            CheckRadionButtonStatus();
        }
    }
}
