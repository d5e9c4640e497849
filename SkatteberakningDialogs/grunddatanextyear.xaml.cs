/*
 * Edits the next-year base data of a tax calculation stored on one form instance. Initialize
 * copies that instance's numeric and flag fields into text boxes, radio buttons and check boxes,
 * and ProcessDialog writes them back, storing 1 for checked and 0 otherwise. The municipality,
 * parish and three tax rates come from the stored form, from the basic information via a
 * municipality tax table lookup, or from the municipality picker, and any rate change re-sums the
 * total tax box. The church fee is kept in a field apart from its box so membership can hide and
 * restore it. The static Cancel flag tells the caller whether Ok closed the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattDialogs;
using WinSkattMainClass;
using SkatteberakningDialogs;
using WinSkattInfo;

namespace SkatteberakningDialogs
{
  /// <summary>
  /// Interaction logic for GrunddataNextYear.xaml
  /// </summary>
  public partial class GrunddataNextYear : Window {
    /// <summary>
    /// Static, so it is shared by every instance and holds the outcome of the most recent dialog.
    /// The constructor sets it to true, and only the Ok handler sets it to false, so closing the
    /// window any other way reads as cancelled.
    /// </summary>
    public static bool Cancel;

    /// <summary>
    /// Calculation type handed to Initialize. It is only passed on to the waiting-days and sea
    /// income sub-dialogs.
    /// </summary>
    private int berakning;
    /// <summary>
    /// The value each tax box held when it got keyboard focus. TextBox_LostFocus compares against
    /// it to decide whether to reformat and recalculate.
    /// </summary>
    private System.Collections.Generic.Dictionary<TextBox, double> oldValues = new System.Collections.Generic.Dictionary<TextBox, double>();
    /// <summary>
    /// Church fee kept apart from the Kyrkoavgift box, because that box is blanked when membership
    /// is unchecked. Re-checking membership refills the box from this value, and ProcessDialog
    /// stores this value, not the box text, so the fee survives while membership is off.
    /// </summary>
    private double kyrkoavgiftSavedValue;

    // --------------------
    // Constructor
    // --------------------
    public GrunddataNextYear(Window tmpWindow) {
      InitializeComponent();
      Cancel = true;

      // Centrera dialogen i förhållande till huvudfönstret (WinSkatt)
      Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 350 / 2;
      // Centres on the given window using a fixed dialog size of 689 by 350. For example, a main
      // window at Left 100 with width 1200 gives 100 + 600 - 344.5 = 355.5.
      Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 689.0 / 2;

      // Paired with Deinitialize in WindowClosed; each dialog instance is registered with the zoom
      // manager for its whole lifetime.
      WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
    }

    // --------------------
    // Window_Loaded
    // --------------------
    void WindowLoaded(object sender, RoutedEventArgs e) {
      // Registration waits until Loaded, when the layout exists, rather than happening in the
      // constructor.
      WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
    }
    // --------------------
    // Window_Initialized
    // --------------------
    void WindowInitialized(object sender, EventArgs e) {
      // Owner is the test calculation window itself when it owns nothing yet. Otherwise it is its
      // most recently owned window, so this dialog stacks on top of whatever dialog is already
      // open.
      if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
        Owner = WinSkattMain.Instance.TestSkatteBerakning;
      else
        Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
    }

    // --------------------
    // Window_Closed
    // --------------------
    void WindowClosed(object sender, EventArgs e) {
      // Undoes SetupEvents for the same nine boxes; a box added to one list must be added to the
      // other.
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Forsamling);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(KommunKod);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Kommun);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Kommunalskatt);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Kyrkoavgift);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Begravningsavgift);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Totalskatt);

      WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
    }

    // --------------------
    // Initialize
    // --------------------
    public void Initialize(int typeOfBerakning) {
      // Text box events are hooked here, not in the constructor, so Initialize must run before the
      // dialog is shown for the boxes to get them.
      SetupEvents();

      berakning = typeOfBerakning;

      // Without the main-pension instance of the form, every control keeps its XAML default, but
      // the total is still calculated and focus is still set below.
      if (WinSkattMain.Instance.AnyForm.FormExist(FormId.Form_F100, InstansNr.Huvudpension)) {
        Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(F100Fields.kontant, InstansNr.Huvudpension));
        Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(F100InkomsterFieldsInfo.F100_exatAlderspensionHuvudPension, InstansNr.Huvudpension));

        // A flag field counts as checked only when it equals exactly 1; any other stored value
        // leaves the control unchecked.
        Radio7.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarFornatkomstSkrivetPaArbetsgivaren, InstansNr.Huvudpension) == 1;
        Radio8.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarSvenskForsakring, InstansNr.Huvudpension) == 1;
        Radio9.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarIngenErsattningForForlorad, InstansNr.Huvudpension) == 1;

        Radio11.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstVidSjukpenningArbetsersattningEllerAldersersattning, InstansNr.Huvudpension) == 1;
        Radio12.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarHelPension, InstansNr.Huvudpension) == 1;
        Radio13.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarEjDod, InstansNr.Huvudpension) == 1;

        Radio10.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstVidSjukpenningFolkpensionPGIEllerArbetsersattning, InstansNr.Huvudpension) == 1;
        Radio1.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstOmsorgOmBarn, InstansNr.Huvudpension) == 1;
        Radio2.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstVardbidragEttBarn, InstansNr.Huvudpension) == 1;
        Radio3.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstVardbidragTvaBarn, InstansNr.Huvudpension) == 1;
        Radio4.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstVardbidragTreEllerFlera, InstansNr.Huvudpension) == 1;
        Radio5.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstOvrigaKostnader, InstansNr.Huvudpension) == 1;
        Radio6.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.skattAvNormalinkomstOmkostnadsbelopp, InstansNr.Huvudpension) == 1;

        Box1.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.ovrigaHushall, InstansNr.Huvudpension) == 1;
        Box2.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.hushollarMedNystartadJordbruksFSB, InstansNr.Huvudpension) == 1;

        Radio0.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.ejAvslaOvrigaKostnader, InstansNr.Huvudpension) == 1;

        // Municipality code, municipality and parish are text fields, so they are read with
        // GetXField instead of GetField.
        KommunKod.Text = WinSkattMain.Instance.AnyForm.GetXField(F100Fields.kundKommunKodKR, InstansNr.Huvudpension);
        MedlemKyrkan.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.kundMedlemISvenskAKyrkan, InstansNr.Huvudpension) == 1;
        Kommun.Text = WinSkattMain.Instance.AnyForm.GetXField(F100Fields.kundKommunKR, InstansNr.Huvudpension);
        Forsamling.Text = WinSkattMain.Instance.AnyForm.GetXField(F100Fields.kundForsamlingKR, InstansNr.Huvudpension);
        // The stored church fee goes into the saved value rather than the box. Whether it is shown
        // is decided after membership is settled.
        kyrkoavgiftSavedValue = WinSkattMain.Instance.AnyForm.GetField(F100Fields.kundForsamlingsskattKR, InstansNr.Huvudpension);
        Kommunalskatt.Text = FormatValue(WinSkattMain.Instance.AnyForm.GetField(F100Fields.kundKommunalskattKR, InstansNr.Huvudpension));
        Begravningsavgift.Text = FormatValue(WinSkattMain.Instance.AnyForm.GetField(F100Fields.kundBegravningsavgiftKR, InstansNr.Huvudpension));
        EgnaSkatter.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.kundAndradeSkattesatser, InstansNr.Huvudpension) == 1;
        UpdateFromPrevYear.IsChecked = WinSkattMain.Instance.AnyForm.GetField(F100Fields.forutsattningarHamtaKundinfofranforraret, InstansNr.Huvudpension) == 1;

        // When the previous-year option is set, GetValuesFromBasInfo overwrites the municipality,
        // parish, membership and rates just read from the form. It also locks the location
        // controls so they stay in step with the basic information.
        if (UpdateFromPrevYear.IsChecked == true) {
          // Hämta värdena från BasInfo (Basinformation fliken)
          GetValuesFromBasInfo();

          KommunKod.IsEnabled = false;
          Kommun.IsEnabled = false;
          Forsamling.IsEnabled = false;
          ChooseKommun.IsEnabled = false;
          EgnaSkatter.IsEnabled = false;
        }
        else {
          KommunKod.IsEnabled = true;
          Kommun.IsEnabled = true;
          Forsamling.IsEnabled = true;
          ChooseKommun.IsEnabled = true;
          EgnaSkatter.IsEnabled = true;
        }

        // Evaluated after GetValuesFromBasInfo, which may have changed EgnaSkatter. The rate boxes
        // are editable only with own rates chosen and the previous-year option off.
        if (EgnaSkatter.IsChecked == true && UpdateFromPrevYear.IsChecked == false) {
          Kommunalskatt.IsEnabled = true;
          Kyrkoavgift.IsEnabled = true;
          Begravningsavgift.IsEnabled = true;
        }
        else {
          Kommunalskatt.IsEnabled = false;
          Kyrkoavgift.IsEnabled = false;
          Begravningsavgift.IsEnabled = false;
        }

        // Uses the membership state after any basic-information fetch, so a non-member always sees
        // an empty church fee box.
        if (MedlemKyrkan.IsChecked == true)
          Kyrkoavgift.Text = FormatValue(kyrkoavgiftSavedValue);
        else
          Kyrkoavgift.Text = "";
      }

      // Uträkning av totalskatt
      SpecKarensdagar.IsEnabled = Radio6.IsChecked.Value;
      // Sums whatever the three rate boxes now show, including XAML defaults when no form instance
      // exists.
      CalculateTotalSkatt();

      // Focus goes to the first amount box when location data is locked, otherwise to the
      // municipality code box.
      if (UpdateFromPrevYear.IsChecked.Value)
        Text1.Focus();
      else
        KommunKod.Focus();
    }


    // --------------------
    // ProcessDialog; Spara dialogens data
    // --------------------
    public void ProcessDialog() {
      // Mirror of Initialize. Nothing is stored when the main-pension instance is missing.
      if (WinSkattMain.Instance.AnyForm.FormExist(FormId.Form_F100, InstansNr.Huvudpension)) {
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kontant, FormatString.StringToDouble(Text1.Text), InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100InkomsterFieldsInfo.F100_exatAlderspensionHuvudPension, FormatString.StringToDouble(Text2.Text), InstansNr.Huvudpension);

        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarFornatkomstSkrivetPaArbetsgivaren, Radio7.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarSvenskForsakring, Radio8.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarIngenErsattningForForlorad, Radio9.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);

        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstVidSjukpenningArbetsersattningEllerAldersersattning, Radio11.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarHelPension, Radio12.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarEjDod, Radio13.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);

        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstVidSjukpenningFolkpensionPGIEllerArbetsersattning, Radio10.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstOmsorgOmBarn, Radio1.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstVardbidragEttBarn, Radio2.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstVardbidragTvaBarn, Radio3.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstVardbidragTreEllerFlera, Radio4.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstOvrigaKostnader, Radio5.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.skattAvNormalinkomstOmkostnadsbelopp, Radio6.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);

        WinSkattMain.Instance.AnyForm.SetField(F100Fields.ovrigaHushall, Box1.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.hushollarMedNystartadJordbruksFSB, Box2.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);

        // Checking Radio13 writes a fixed year into the basic information's death year. Unchecking
        // resets it to 0 only if it still holds that same year, so a different year set elsewhere
        // is left alone.
        if (Radio13.IsChecked == true)
          WinSkattMain.Instance.BasInfo.DodsAr = Double.Parse("2013"); 
        else if (WinSkattMain.Instance.BasInfo.DodsAr == Double.Parse("2013"))
          WinSkattMain.Instance.BasInfo.DodsAr = 0;

        WinSkattMain.Instance.AnyForm.SetField(F100Fields.ejAvslaOvrigaKostnader, Radio0.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundKommunKodKR, KommunKod.Text, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundMedlemISvenskAKyrkan, MedlemKyrkan.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundKommunKR, Kommun.Text, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundForsamlingKR, Forsamling.Text, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundKommunalskattKR, FormatString.StringToDouble(Kommunalskatt.Text), InstansNr.Huvudpension);
        // Writes the saved church fee, not the box text, so a non-member's fee stays stored while
        // its box is blank.
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundForsamlingsskattKR, kyrkoavgiftSavedValue, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundBegravningsavgiftKR, FormatString.StringToDouble(Begravningsavgift.Text), InstansNr.Huvudpension);
        // Stores the displayed total as it stands, which leaves out the church fee when membership
        // is unchecked.
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundTotalskattKR, FormatString.StringToDouble(Totalskatt.Text), InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.kundAndradeSkattesatser, EgnaSkatter.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
        WinSkattMain.Instance.AnyForm.SetField(F100Fields.forutsattningarHamtaKundinfofranforraret, UpdateFromPrevYear.IsChecked == true ? 1 : 0, InstansNr.Huvudpension);
      }
    }


    // Formaterar ett värde för att läggas ut i en textbox
    private string FormatValue(double value) {
      // Zero becomes an empty string so zero amounts show as blank boxes. Any other value is
      // formatted with three decimals, so 0 gives "" while 32.25 gets three decimal places.
      string retValue = "";

      if (value != 0) {
        retValue = FormatString.DoubleToString(value);
        retValue = FormatString.SetNoOfDecimals(retValue, 3);
      }

      return retValue;
    }

    // Sätter upp de event som ska finnas för textboxarna
    private void SetupEvents() {
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Forsamling);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(KommunKod);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Kommun);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Kommunalskatt);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Kyrkoavgift);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Begravningsavgift);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Totalskatt);
    }

    // ------------------------------------------------
    // Eftersom en grupp med Radiobuttons inte kan ha disablade buttons
    // måste denna funktion visa/dölja knappen SpecKarensdagar
    // ------------------------------------------------
    private void Radio_Clicked(object sender, RoutedEventArgs e) {
      RadioButton radio = sender as RadioButton;
      if (radio == null)
        return;

      // Radio0 to Radio5 and Radio6 share one group, so checking any of the first six turns
      // SpecKarensdagar off, and checking Radio6 turns it on. Radio7 to Radio13 do not affect it.
      switch (radio.Name) {
        case "Radio0":
        case "Radio1":
        case "Radio2":
        case "Radio3":
        case "Radio4":
        case "Radio5":
          SpecKarensdagar.IsEnabled = !radio.IsChecked.Value;
          break;
        case "Radio6":
          SpecKarensdagar.IsEnabled = radio.IsChecked.Value;
          break;
      }
    }

    // Hanterar pilar och [RETUR] i samtliga textboxar
    private void TextBox_KeyDown(object sender, KeyEventArgs e) {
      // Return moves to the next control among LayoutRoot's children; Up and Down use limited
      // navigation in either direction. Marking these keys handled stops the text box from
      // treating them itself. Right and any other key are left unhandled.
      TextBox textbox = sender as TextBox;
      if (textbox == null)
        return;

      switch (e.Key) {
        case Key.Return:
          GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
          e.Handled = true;
          break;
        case Key.Up:
          GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
          e.Handled = true;
          break;
        case Key.Down:
          GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
          e.Handled = true;
          break;
        case Key.Right:
          break;
      }
    }

    // Klick på knappen "Välj kommun..."
    private void ChooseKommun_Click(object sender, RoutedEventArgs e) {
      // The picker keeps its result in static members, read only when its own Cancel flag is
      // false.
      KommunSkatt.Open(true, "");
      if (!WinSkattDialogs.KommunSkatt.Cancel) {
        Kommun.Text = WinSkattDialogs.KommunSkatt.Kommun;
        Forsamling.Text = WinSkattDialogs.KommunSkatt.Forsamling;
        KommunKod.Text = WinSkattDialogs.KommunSkatt.LKFkod;

        // Municipal tax is the total rate minus church and burial fees, for example 33.5 - 1.0 -
        // 0.25 = 32.25. Here the difference goes through DoubleToString only, not FormatValue, and
        // the burial fee is copied as the picker's string.
        double skattesats = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.Skattesats);
        double kyrkoavgifttmp = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.KyrkoAvgift);
        double begravningsavgifttmp = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.Begravningsavgift);
        // Kommunalskatt = Skattesats - Kyrkoavgift - Begravningsavgift
        Kommunalskatt.Text = FormatString.DoubleToString(skattesats - kyrkoavgifttmp - begravningsavgifttmp);
        Begravningsavgift.Text = WinSkattDialogs.KommunSkatt.Begravningsavgift;
        // The church fee is saved even for non-members, so checking membership later shows it
        // without reopening the picker.
        kyrkoavgiftSavedValue = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.KyrkoAvgift);

        if (MedlemKyrkan.IsChecked.Value)
          Kyrkoavgift.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kyrkoavgiftSavedValue), 3);
        else
          Kyrkoavgift.Text = "";

        // Recalculated here because setting the boxes' text does not go through TextBox_LostFocus.
        CalculateTotalSkatt();
      }
    }

    // Klick på knappen "Specifika karensdagar"
    private void Karensdagar_Click(object sender, RoutedEventArgs e) {
      // Modal sub-dialog owned by this window. Only when it is not cancelled are its values
      // processed and the current calculation re-summed with SumCurrentBerakning(false).
      Karensdagar KarensdagarDlg = new Karensdagar(this);

      KarensdagarDlg.Initialize(berakning);
      KarensdagarDlg.ShowDialog();
      if (!Karensdagar.Cancel) {
        KarensdagarDlg.ProcessDialog(berakning);
        SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
      }
      KarensdagarDlg = null;
    }

    /// <summary>
    /// Same open, check Cancel, process and re-sum pattern as the waiting-days dialog, but its
    /// ProcessDialog takes no calculation type.
    /// </summary>
    private void Sjoinkomst_Click(object sender, RoutedEventArgs e) {
      SjoInkomst sjoinkomst = new SjoInkomst(this);

      sjoinkomst.Initialize(berakning);
      sjoinkomst.ShowDialog();

      if (!SjoInkomst.Cancel) {
        sjoinkomst.ProcessDialog();
        SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
      }

      sjoinkomst = null;
    }

    // LostFocus för de textboxar för skatter
    private void TextBox_LostFocus(object sender, RoutedEventArgs e) {
      TextBox textbox = sender as TextBox;
      if (textbox == null)
        return;
      // A box that never got keyboard focus has no entry and compares against 0.
      oldValues.TryGetValue(textbox, out double oldValue);

      // Leaves early only when the value is unchanged and non-zero. A zero value is always
      // reformatted, so a typed 0 is turned into a blank box.
      if (oldValue == FormatString.StringToDouble(textbox.Text) && FormatString.StringToDouble(textbox.Text) != 0)
        return;

      switch (textbox.Name) {
        case "Kommunalskatt":
        case "Begravningsavgift":
          // Reformats to three decimals and re-sums only if the reformatted value differs from the
          // value at focus. For example, 32.25 entered over 32.25 skips the total.
          textbox.Text = FormatValue(FormatString.StringToDouble(textbox.Text));
          if (oldValue != FormatString.StringToDouble(textbox.Text))
            CalculateTotalSkatt();
          break;
        case "Kyrkoavgift":
          // For a non-member, anything typed into the church fee box is discarded and the saved
          // fee is left untouched.
          if (!MedlemKyrkan.IsChecked.Value)
            textbox.Text = "";
          else {
            // The fee is limited to three decimals before it is saved, so the stored value matches
            // what the box shows.
            kyrkoavgiftSavedValue = FormatString.StringToDouble(FormatString.SetNoOfDecimals(textbox.Text, 3));
            textbox.Text = FormatValue(kyrkoavgiftSavedValue);
          }

          if (oldValue != FormatString.StringToDouble(textbox.Text))
            CalculateTotalSkatt();
          break;
      }
    }

    // GotKeyboardFocus för de textboxar för skatter
    private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
      TextBox textbox = sender as TextBox;
      if (textbox == null)
        return;

      // Taken on every focus, so the comparison in TextBox_LostFocus is always against the value
      // at the latest entry into the box.
      oldValues[textbox] = FormatString.StringToDouble(textbox.Text);
    }

    // Klick på kryssrutorna i dialogen
    private void CheckBox_Click(object sender, RoutedEventArgs e) {
      CheckBox checkbox = sender as CheckBox;
      if (checkbox == null)
        return;

      // Toggling membership only shows or hides the saved fee; the fee itself is kept for later.
      if (checkbox == MedlemKyrkan) {
        if (MedlemKyrkan.IsChecked == true)
          Kyrkoavgift.Text = FormatValue(kyrkoavgiftSavedValue);
        else
          Kyrkoavgift.Text = "";
        CalculateTotalSkatt();
      }
      else if (checkbox == EgnaSkatter) {
        // Own rates unlock the three rate boxes. Turning them off relocks the boxes and, with the
        // previous-year option set, refetches the table rates. Otherwise the boxes keep their
        // current values.
        if (EgnaSkatter.IsChecked == true) {
          Kommunalskatt.IsEnabled = true;
          Kyrkoavgift.IsEnabled = true;
          Begravningsavgift.IsEnabled = true;
        }
        else {
          if (UpdateFromPrevYear.IsChecked == true)
            GetValuesFromBasInfo();

          Kommunalskatt.IsEnabled = false;
          Kyrkoavgift.IsEnabled = false;
          Begravningsavgift.IsEnabled = false;
        }
      }
      else if (checkbox == UpdateFromPrevYear) {
        // Fetching from the basic information locks every location and rate control. Unchecking
        // unlocks the location controls and keeps the fetched values, and the rate boxes reopen
        // only if own rates are chosen.
        if (UpdateFromPrevYear.IsChecked == true) {
          GetValuesFromBasInfo();

          KommunKod.IsEnabled = false;
          Kommun.IsEnabled = false;
          Forsamling.IsEnabled = false;
          ChooseKommun.IsEnabled = false;
          EgnaSkatter.IsEnabled = false;
          Kommunalskatt.IsEnabled = false;
          Begravningsavgift.IsEnabled = false;
          Kyrkoavgift.IsEnabled = false;
        }
        else {
          KommunKod.IsEnabled = true;
          Kommun.IsEnabled = true;
          Forsamling.IsEnabled = true;
          ChooseKommun.IsEnabled = true;
          EgnaSkatter.IsEnabled = true;

          if (EgnaSkatter.IsChecked == true) {
            Kommunalskatt.IsEnabled = true;
            Begravningsavgift.IsEnabled = true;
            Kyrkoavgift.IsEnabled = true;
          }
        }
      }
    }

    // Skriver ut datan i textboxarna
    private void GetValuesFromBasInfo() {
      // These first values also act as the search keys for the tax table lookup below.
      Kommun.Text = WinSkattMain.Instance.AppData.Kommun;
      Forsamling.Text = WinSkattMain.Instance.AppData.Forsamling;
      MedlemKyrkan.IsChecked = WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan;

      string lkfKod = WinSkattMain.Instance.AppData.LkfKod;
      // The stored code is passed through CheckValidLkfKod before it is used as a search key.
      lkfKod = WinSkattMain.Instance.AnyForm.CheckValidLkfKod(lkfKod);

      // The own-rates choice is taken from the basic information only while the previous-year
      // option is set.
      if (UpdateFromPrevYear.IsChecked == true)
        EgnaSkatter.IsChecked = WinSkattMain.Instance.AppData.UseEgenKommunalSkatt;

      // The lookup result is left in KommunSkatt's static members. The municipality, parish and
      // code read back from them replace the values set above.
      WinSkattDialogs.KommunSkatt.SearchDataTable(Kommun.Text, "", lkfKod, true, true, false, true);

      KommunKod.Text = WinSkattDialogs.KommunSkatt.LKFkod;
      Kommun.Text = WinSkattDialogs.KommunSkatt.Kommun;
      Forsamling.Text = WinSkattDialogs.KommunSkatt.Forsamling;

      double skattesats = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.Skattesats);
      double kyrkoavgifttmp = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.KyrkoAvgift);
      double begravningsavgifttmp = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.Begravningsavgift);
      // Without own rates, the rates come from the table and municipal tax is derived as total
      // minus fees, for example 33.5 - 1.0 - 0.25 = 32.25. With own rates, all three are taken as
      // stored in the basic information.
      if (EgnaSkatter.IsChecked != true) {
        // Kommunalskatt = Skattesats - Kyrkoavgift - Begravningsavgift
        Kommunalskatt.Text = FormatValue(skattesats - kyrkoavgifttmp - begravningsavgifttmp);
        Begravningsavgift.Text = FormatValue(FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.Begravningsavgift));
        kyrkoavgiftSavedValue = FormatString.StringToDouble(WinSkattDialogs.KommunSkatt.KyrkoAvgift);
      }
      else {
        Kommunalskatt.Text = FormatValue(WinSkattMain.Instance.AppData.KommunSkatt);
        Begravningsavgift.Text = FormatValue(WinSkattMain.Instance.AppData.BegravningsSkatt);
        kyrkoavgiftSavedValue = WinSkattMain.Instance.AppData.ForsamlingsSkatt;
      }

      // Church fee display follows the membership just read, then the total is re-summed from the
      // refreshed boxes.
      if (MedlemKyrkan.IsChecked.Value == true)
        Kyrkoavgift.Text = FormatValue(kyrkoavgiftSavedValue);
      else
        Kyrkoavgift.Text = "";

      CalculateTotalSkatt();
    }

    // Uträkning av totalskatten
    private void CalculateTotalSkatt() {
      // Each box is limited to three decimals before parsing and summing, for example 32.25 + 0.25
      // + 1.0 = 33.5. A blank church fee box for a non-member leaves the fee out of the total, and
      // a zero total shows as a blank box through FormatValue.
      string kommunText = FormatString.SetNoOfDecimals(Kommunalskatt.Text, 3);
      string begravningsText = FormatString.SetNoOfDecimals(Begravningsavgift.Text, 3);
      string kyrkoavgiftText = FormatString.SetNoOfDecimals(Kyrkoavgift.Text, 3);
      double total = FormatString.StringToDouble(kommunText) + FormatString.StringToDouble(begravningsText) + FormatString.StringToDouble(kyrkoavgiftText);

      Totalskatt.Text = FormatValue(total);
    }

    // Avbryt knappen
    private void Avbryt(object sender, RoutedEventArgs e) {
      // Close raises WindowClosed, which unhooks the text box events and the zoom manager for both
      // buttons.
      Cancel = true;
      Close();
    }

    // Ok knappen
    private void Ok(object sender, RoutedEventArgs e) {
      // The only place Cancel becomes false, telling the caller it should store the dialog's data.
      Cancel = false;
      Close();
    }

    // Blankett och instans
    private static class FormId {
      /// <summary>
      /// Form identifier used by every FormExist, GetField and SetField call in this dialog.
      /// </summary>
      public const long Form_F100 = 933;
    }

    /// <summary>
    /// Instance number of that form that every read and write targets.
    /// </summary>
    private static class InstansNr {
      public const long Huvudpension = 1;
    }

    // Fält i blankett F100
    private static class F100Fields {
      public const long kontant = 933010014;
      public const long forutsattningarFornatkomstSkrivetPaArbetsgivaren = 933010114;
      public const long forutsattningarSvenskForsakring = 933010115;
      public const long forutsattningarIngenErsattningForForlorad = 933010117;
      public const long skattAvNormalinkomstVidSjukpenningArbetsersattningEllerAldersersattning = 933010118;
      public const long forutsattningarHelPension = 933010119;
      public const long forutsattningarEjDod = 933010120;
      public const long skattAvNormalinkomstVidSjukpenningFolkpensionPGIEllerArbetsersattning = 933010121;
      public const long skattAvNormalinkomstOmsorgOmBarn = 933010122;
      public const long skattAvNormalinkomstVardbidragEttBarn = 933010123;
      public const long skattAvNormalinkomstVardbidragTvaBarn = 933010124;
      public const long skattAvNormalinkomstVardbidragTreEllerFlera = 933010125;
      public const long skattAvNormalinkomstOvrigaKostnader = 933010126;
      public const long skattAvNormalinkomstOmkostnadsbelopp = 933010127;
      public const long ejAvslaOvrigaKostnader = 933010128;
      public const long kundKommunKodKR = 933010129;
      public const long kundMedlemISvenskAKyrkan = 933010130;
      public const long kundKommunKR = 933010131;
      public const long kundForsamlingKR = 933010132;
      public const long kundKommunalskattKR = 933010133;
      public const long kundForsamlingsskattKR = 933010134;
      public const long kundBegravningsavgiftKR = 933010135;
      public const long kundTotalskattKR = 933010136;
      public const long kundAndradeSkattesatser = 933010137;
      public const long forutsattningarHamtaKundinfofranforraret = 933010138;
      public const long hushollarMedNystartadJordbruksFSB = 933015202;
      public const long ovrigaHushall = 933015203;
    }

    /// <summary>
    /// Kept apart from the other field identifiers; it addresses the exact pension amount bound to
    /// Text2.
    /// </summary>
    private static class F100InkomsterFieldsInfo {
      public const long F100_exatAlderspensionHuvudPension = 933015038;
    }
  }
}
