namespace WinSkattDialogs
{
  /// <summary>
  /// Interaction logic for SELVATO47Loneunderlag.xaml
  /// </summary>
  public partial class SELVATO47Loneunderlag
  {
    #region Properties

    /// <summary>
    /// True if dialog is cancelled.
    /// </summary>
    public static bool Cancel;

    /// <summary>
    /// What is the tax year of the form.
    /// </summary>
    public static int KalenderAr;

    /// <summary>
    /// The application reference number (MultNo).
    /// </summary>
    public static long Mult;

    #endregion

    #region Event Handling

    /// <summary>
    /// Initializes a new instance of <see cref="SELVATO47Loneunderlag"/> dialog class.
    /// </summary>
    public SELVATO47Loneunderlag()
    {
      InitializeComponent();

      // Setup the dialog zooming functions
      GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
    }

    /// <summary>
    /// Called when loading the window.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // Add a reference of the loaded dialog to the initialize manager.
      GeneralDialogFunctions.DialogInitializeManager.Add(this);
    }

    /// <summary>
    /// Called when the window is initialized.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void WindowInitialized(object sender, System.EventArgs e)
    {
      // If no other dialogs are created, this dialogs owner is set to MainWindow.
      if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
        Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
      else // If other dialogs exist, this dialogs owner is set the last created dialog.
        Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
    }

    /// <summary>
    /// Called when the window is closed.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void WindowClosed(object sender, System.EventArgs e)
    {
      // Unsubscribe textbox events.
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
      // This list must match the boxes set up in SetupEvents, so every subscribed box is released
      // when the window closes.
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text13);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text14);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text15);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text20);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text21);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text22);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text23);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text25);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text39);

      // Unsubscribe zoom event
      GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
    }

    /// <summary>
    /// Opens the dialog.
    /// </summary>
    public static void Open(int kalenderAr)
    {
      // The static KalenderAr and Mult are assigned after construction but before Initialize,
      // because PreProcessDialog reads both. If neither GuideSelvato nor ActiveForetagSELVATO is set,
      // Mult keeps the value from the previous opening.
      SELVATO47Loneunderlag dialog = new SELVATO47Loneunderlag();
      KalenderAr = kalenderAr;

      if (WinSkattMainClass.WinSkattMain.Instance.GuideSelvato != null)
        Mult = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.ftgMultNo;
      else if (WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO != null)
        Mult = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

      // ShowDialog blocks until the dialog closes, so Cancel holds this dialog's result by the
      // time Open returns.
      dialog.Initialize();
      dialog.ShowDialog();
      dialog = null;
    }

    /// <summary>
    /// Initializes the dialog.
    /// </summary>
    private void Initialize()
    {
      this.SetupEvents();
      this.PreProcessDialog();
    }

    #endregion

    #region Local Functions

    /// <summary>
    /// Initializes all textbox events.
    /// </summary>
    private void SetupEvents()
    {
      // Each box listed here also needs a matching entry in WindowClosed.
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text13);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text14);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text15);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text20);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text21);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text22);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text23);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text25);
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text39);
    }

    /// <summary>
    /// Sets the given form field to a textblock.
    /// </summary>
    /// <param name="tb">Textblock (form field).</param>
    /// <param name="field">Value for the form field.</param>
    private void setField(System.Windows.Controls.TextBlock tb, long field)
    {
      // A zero field is shown as an empty box instead of "0".
      tb.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(field, Mult) == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(field, Mult).ToString());
    }

    /// <summary>
    /// Sets the given form field to a textbox.
    /// </summary>
    /// <param name="tb">Textbox (form field).</param>
    /// <param name="field">Value for the form field.</param>
    private void setField(System.Windows.Controls.TextBox tb, long field)
    {
      tb.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(field, Mult) == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(field, Mult).ToString());
    }

    /// <summary>
    /// Sets the given form field as type string to a textbox.
    /// </summary>
    /// <param name="tb">Textbox (form field).</param>
    /// <param name="field">Value for the form field.</param>
    private void setXField(System.Windows.Controls.TextBox tb, long field)
    {
      // A text field whose content is "0" is shown empty, the same way numeric zero is.
      tb.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(field, Mult) == "0" ? "" : WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(field, Mult);
    }

    /// <summary>
    /// Set one textbox to an another textbox.
    /// </summary>
    /// <param name="tb">Textbox that will be set.</param>
    /// <param name="tb2">Value of this textbox.</param>
    private void setField(System.Windows.Controls.TextBox tb, System.Windows.Controls.TextBox tb2)
    {
      tb.Text = tb2.Text;
    }

    /// <summary>
    /// Sets the given form field with a textbox value.
    /// </summary>
    /// <param name="field">Form field that will be set.</param>
    /// <param name="tb">Textbox value.</param>
    private void setField(long field, System.Windows.Controls.TextBox tb)
    {
      // An empty box is stored as "0", matching setField's display of 0 as an empty box, so a
      // round trip keeps the value.
      WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(field, tb.Text == "" ? "0" : tb.Text, Mult);
    }

    /// <summary>
    /// Gets the value of the textbox (double).
    /// </summary>
    /// <param name="tb">Textbox that will take the value.</param>
    /// <returns>The value of the textbox (double).</returns>
    private double getField(System.Windows.Controls.TextBox tb)
    {
      double field = 0;
      double.TryParse(tb.Text, out field);
      // An empty box and unparsable text both give 0, since TryParse sets the out value to 0 when
      // it fails.
      return tb.Text != "" ? field : 0;
    }

    /// <summary>
    /// Gets the value of the textblock (double).
    /// </summary>
    /// <param name="tb">Textblock that will take the value.</param>
    /// <returns>The value of the textblock (double).</returns>
    private double getField(System.Windows.Controls.TextBlock tb)
    {
      double field = 0;
      double.TryParse(tb.Text, out field);
      return tb.Text != "" ? field : 0;
    }

    /// <summary>
    /// Gets the value of the given form field.
    /// </summary>
    /// <param name="field">Form field that will take the value.</param>
    /// <returns>The value of the field (double).</returns>
    private double getField(long field)
    {
      return WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(field, Mult);
    }

    /// <summary>
    /// Pre process dialog will initially set values to the form and calculate 
    /// the result when loading or updating the dialog.
    /// </summary>
    private void PreProcessDialog()
    {
      this.Title = "Löneunderlagsregel, löner under kalenderåret " + KalenderAr.ToString();
      this.tbRub1.Text = "För andelar ägda under hela " + KalenderAr.ToString();
      this.tbRub2.Text = "Kontant ersättning till samtliga anställda i företaget under " + KalenderAr.ToString();
      this.tbRub3.Text = "Ägda andelar under hela " + KalenderAr.ToString();
      this.tbRub4.Text = "Aktieägarens lönebaserade utrymme för andelar ägda under hela " + KalenderAr.ToString() + ":";
      this.btnRub1.Content = "Aktieägarens lönebaserade utrymme för andelar förvärvade under " + KalenderAr.ToString();

      // The Simulering button is shown only for 2012.
      if (KalenderAr != int.Parse("2012"))
        this.btnSimulering.Visibility = System.Windows.Visibility.Collapsed;

      // Only 2011 and 2012 are handled. For any other year the boxes stay empty and nothing is
      // saved.
      if (KalenderAr == 2011)
      {
        // 2011 ---------------------------------------------------------
        Cb1.IsChecked = this.getField(774090150) == 1;
        Cb2.IsChecked = this.getField(774090151) == 1;

        setXField(this.Text7, 774090152);
        setField(this.Text15, 774090053);

        setField(this.Text16, 774090009);
        setField(this.Text17, 774090010);
        setField(this.Text8, 774090039);

        setField(this.Text1, 774090001);
        setField(this.Text12, 774090007);
        // Text13 is derived from the Text1 + Text12 sum and is never saved by PostProcessDialog.
        // It is rebuilt from the form on every pass.
        double sumText1Text12 = getField(this.Text1) + getField(this.Text12);
        this.Text13.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        double text13Value = getField(this.Text13);
        // Each year branch sets its own fixed display value here, 312600 for 2011 and 327600 for
        // 2012.
        Value_1.Text = "312600";
        Value_5.Text = Text13.Text;
        setField(this.Text9, 774090040);
        setField(this.Text11, 774090041);
        // The border colour is set only when the Text1 + Text12 sum is positive. Orange-red means
        // Text8 is below the smaller of Text9 and Text11, and green means it meets that level.
        if (text13Value > 0)
        {
          if (getField(this.Text8) < CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)))
            this.Text8.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
          else
            this.Text8.BorderBrush = System.Windows.Media.Brushes.LightGreen;
        }

        // Text14 only mirrors Text1 for display, and it is not saved back.
        setField(this.Text14, this.Text1);
        setField(this.Text16, 774090009);
        setField(this.Text17, 774090010);
        setField(this.Text18, 774090011);
        setField(this.Text2, 774090002);

        double pct = 25;
        double pct2 = 25;

        setField(this.Value_2, 774090054);
        setField(this.Value_3, 774090055);
        Value_4.Text = "3126000";

        // Allowance = 25% of Value_2, plus 25% of the part of Value_3 above the fixed Value_4
        // amount, passed through PosValue and rounded to whole units. For example, with Value_2 =
        // 400000 and Value_3 = 4000000: 100000 + 0.25 × (4000000 − 3126000) = 100000 + 218500 =
        // 318500.
        sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(this.Value_2) * (pct / 100) + (pct2) / 100 * CoreCommonTypes.CTMath.PosValue((getField(this.Value_3) - (System.Int32.Parse(this.Value_4.Text)))));
        this.Text25.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        // Text20 mirrors the computed Text25. Text25 itself is saved to field 774090014 in
        // PostProcessDialog.
        setField(this.Text20, this.Text25);
        setField(this.Text21, 774090015);
        setField(this.Text22, 774090016);
        setField(this.Text23, 774090017);

        // Text22 is the divisor below, so a zero value skips the calculation and Text23 keeps the
        // stored field value. The share is also computed only when Text8 reaches the smaller of
        // Text9 and Text11, or when Cb1 is checked.
        if (getField(this.Text22) != 0)
          if (getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true)
          {
            // Scales the allowance by the ownership fraction Text21/Text22. For example, 318500 ×
            // (50 / 100) = 159250, rounded to whole units.
            sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(this.Text20) * (getField(this.Text21) / getField(this.Text22)));
            this.Text23.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
          }

        // Clear Text40 first, so that a stale amount is not kept when the conditions below fail.
        // The empty box is then written as 0 into field 774090138.
        this.Text40.Text = "";
        // Field 774090137 is the divisor, so zero skips the calculation, and the same salary
        // condition as for Text23 applies.
        if (getField(774090137) != 0)
          if (getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true)
          {
            sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(774090135) * (getField(774090136) / getField(774090137)));
            this.Text40.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
          }
        // PreProcessDialog also writes to the form here, so loading the dialog alone updates field
        // 774090138.
        setField(774090138, this.Text40);
        // Text39 = field 774090019 plus the acquired-shares amount in Text40. For example, 159250
        // + 20000 = 179250, shown with thousand separators.
        sumText1Text12 = getField(774090019) + getField(this.Text40);
        this.Text39.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
      }
      else if (KalenderAr == 2012)
      {
        // 2012 ---------------------------------------------------------
        Cb1.IsChecked = this.getField(774095150) == 1;
        Cb2.IsChecked = this.getField(774095151) == 1;

        setXField(this.Text7, 774095152);
        setField(this.Text15, 774095053);

        setField(this.Text16, 774095009);
        setField(this.Text17, 774095010);
        setField(this.Text8, 774095039);

        setField(this.Text1, 774095001);
        setField(this.Text12, 774095007);
        double sumText1Text12 = getField(this.Text1) + getField(this.Text12);
        this.Text13.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        double text13Value = getField(this.Text13);
        Value_1.Text = "327600";
        Value_5.Text = Text13.Text;
        setField(this.Text9, 774095040);
        setField(this.Text11, 774095041);
        if (text13Value > 0)
        {
          if (getField(this.Text8) < CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)))
            this.Text8.BorderBrush = System.Windows.Media.Brushes.OrangeRed;
          else
            this.Text8.BorderBrush = System.Windows.Media.Brushes.LightGreen;
        }

        setField(this.Text14, this.Text1);
        setField(this.Text16, 774095009);
        setField(this.Text17, 774095010);
        setField(this.Text18, 774095011);
        setField(this.Text2, 774095002);

        double pct = 25;
        double pct2 = 25;

        setField(this.Value_2, 774095054);
        setField(this.Value_3, 774095055);
        Value_4.Text = "3276000";

        // Same formula as for 2011, with only the Value_4 amount changed. With Value_2 = 400000
        // and Value_3 = 4000000: 100000 + 0.25 × (4000000 − 3276000) = 281000.
        sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(this.Value_2) * (pct / 100) + (pct2) / 100 * CoreCommonTypes.CTMath.PosValue((getField(this.Value_3) - (System.Int32.Parse(this.Value_4.Text)))));
        this.Text25.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        setField(this.Text20, this.Text25);
        setField(this.Text21, 774095015);
        setField(this.Text22, 774095016);
        setField(this.Text23, 774095017);

        if (getField(this.Text22) != 0)
          if (getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true)
          {
            sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(this.Text20) * (getField(this.Text21) / getField(this.Text22)));
            this.Text23.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
          }

        // Cleared for the same reason as in the 2011 branch; the empty box is saved as 0 into
        // 774095138.
        this.Text40.Text = "";
        if (getField(774095137) != 0)
          if (getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true)
          {
            sumText1Text12 = CoreCommonTypes.CTMath.RoundDecimals(0, getField(774095135) * (getField(774095136) / getField(774095137)));
            this.Text40.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
          }
        setField(774095138, this.Text40);
        sumText1Text12 = getField(774095019) + getField(this.Text40);
        this.Text39.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
      }
    }

    /// <summary>
    /// Post process dialog takes the values in textboxes and checkboxes and sets 
    /// the form fields when saving.
    /// </summary>
    private void PostProcessDialog()
    {
      if (KalenderAr == 2011)
      {
        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(774090150, Cb1.IsChecked == true ? 1 : 0, Mult);
        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(774090151, Cb2.IsChecked == true ? 1 : 0, Mult);

        setField(774090152, this.Text7);

        setField(774090001, this.Text1);
        setField(774090002, this.Text2);
        setField(774090039, this.Text8);
        setField(774090040, this.Text9);
        setField(774090041, this.Text11);
        setField(774090007, this.Text12);
        setField(774090009, this.Text16);
        setField(774090010, this.Text17);
        setField(774090011, this.Text18);
        // Text25 holds a computed value, so saving it stores the latest calculation result and not
        // user input.
        setField(774090014, this.Text25);
        setField(774090015, this.Text21);
        setField(774090016, this.Text22);
        setField(774090017, this.Text23);
        setField(774090053, this.Text15);
      }
      else if (KalenderAr == 2012)
      {
        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(774095150, Cb1.IsChecked == true ? 1 : 0, Mult);
        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(774095151, Cb2.IsChecked == true ? 1 : 0, Mult);

        setField(774095152, this.Text7);

        setField(774095001, this.Text1);
        setField(774095002, this.Text2);
        setField(774095039, this.Text8);
        setField(774095040, this.Text9);
        setField(774095041, this.Text11);
        setField(774095007, this.Text12);
        setField(774095009, this.Text16);
        setField(774095010, this.Text17);
        setField(774095011, this.Text18);
        setField(774095014, this.Text25);
        setField(774095015, this.Text21);
        setField(774095016, this.Text22);
        setField(774095017, this.Text23);
        setField(774095053, this.Text15);
      }
    }

    /// <summary>
    /// Process the textbox which is selected and update the dialog.
    /// </summary>
    /// <param name="tb">Textbox that will be processed.</param>
    private void ProcessField(System.Windows.Controls.TextBox tb)
    {
      // Save the dialog values to the form first, then let Sum recalculate the dependent fields,
      // then reload. Reversing this order would show totals that do not yet reflect the edit just
      // made.
      this.PostProcessDialog();
      WinSkattSelvato.WinSkattSelvato.Sum();
      this.PreProcessDialog();
    }

    #endregion

    #region Dialog Events

    /// <summary>
    /// Process textboxes/dialog when focus on textbox is lost.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void ProcessDialog(object sender, System.Windows.RoutedEventArgs e)
    {
      // LostFocus is attached only to boxes and checkboxes, so checkboxes end here, because
      // Cb_Click already processes them.
      System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
      if (tb == null)
        return;

      // Every focus loss saves and recalculates the whole dialog, not just this box.
      ProcessField(tb);

      // Reset the selection of a non-empty textbox.
      if (tb.Text != "")
        try { tb.Select(0, 0); }
        catch (System.NullReferenceException) { e.Handled = true; }
    }

    /// <summary>
    /// Handles the KeyDown event for the Text control - decides which ctrl to focus next using <see cref="GeneralDialogFunctions.FocusNextCtrl"/>
    /// and <see cref="GeneralDialogFunctions.FocusNextCtrl_Limited"/>.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e"><see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
    private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
      if (textBox == null)
        return;

      switch (e.Key)
      {
        // Return, Up and Down move focus between controls and are marked handled, so the box does
        // not act on them itself. Other keys pass through.
        case System.Windows.Input.Key.Return:
          GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
          e.Handled = true;
          break;
        case System.Windows.Input.Key.Up:
          GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, System.Windows.Input.FocusNavigationDirection.Previous);
          e.Handled = true;
          break;
        case System.Windows.Input.Key.Down:
          GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
          e.Handled = true;
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Called when the user hits the OK button.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void Ok(object sender, System.Windows.RoutedEventArgs e)
    {
      // OK saves the current values before closing. Avbryt closes without saving, although values
      // already written by earlier focus changes stay in the form.
      this.PostProcessDialog();
      Cancel = false;
      this.Close();
    }

    /// <summary>
    /// Called when the user hits the Cancel button.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void Avbryt(object sender, System.Windows.RoutedEventArgs e)
    {
      Cancel = true;
      this.Close();
    }

    /// <summary>
    /// Called when the user hits the Simulering button.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void ShowSimulering(object sender, System.Windows.RoutedEventArgs e)
    {
      SELVATO48Simulering.Open(KalenderAr);

      // Reload only when the simulated values were accepted; otherwise the dialog keeps what it
      // shows.
      if (SELVATO48Simulering.UseSimulated)
        this.PreProcessDialog();
    }

    /// <summary>
    /// Called when the user hits the Tillkommande inkomst button.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void ShowAktieLone(object sender, System.Windows.RoutedEventArgs e)
    {
      SELVATO47ALoneunderlag.Open(KalenderAr);

      // Ej cancel.
      if (!SELVATO47ALoneunderlag.Cancel)
      {
        if (KalenderAr == 2011)
        {
          double sumText1Text12 = 0;

          // Recomputes only the acquired-shares part and its total, using the same conditions as
          // PreProcessDialog, without a full save and reload.
          this.Text40.Text = "";
          if (getField(774090137) != 0)
            if ((getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true))
            {
              sumText1Text12 = getField(774090135) * (getField(774090136) / getField(774090137));
              this.Text40.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
            }

          // The result is written to field 774090138, so the next PreProcessDialog sees it.
          setField(774090138, this.Text40);
          sumText1Text12 = getField(774090019) + getField(this.Text40);
          this.Text39.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        }
        else if (KalenderAr == 2012)
        {
          // 2012 ---------------------------------------------------------
          double sumText1Text12 = 0;

          this.Text40.Text = "";
          if (getField(774095137) != 0)
            if ((getField(this.Text8) >= CoreCommonTypes.CTMath.MinValue(getField(this.Text9), getField(this.Text11)) || Cb1.IsChecked == true))
            {
              sumText1Text12 = getField(774095135) * (getField(774095136) / getField(774095137));
              this.Text40.Text = sumText1Text12 == 0 ? "" : sumText1Text12.ToString();
            }

          setField(774095138, this.Text40);
          sumText1Text12 = getField(774095019) + getField(this.Text40);
          this.Text39.Text = sumText1Text12 == 0 ? "" : CoreCommonTypes.FormatString.ThousandSeparator(sumText1Text12.ToString());
        }
      }
    }

    /// <summary>
    /// On the click of a checkbox.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event args for the event.</param>
    private void Cb_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;

      // Cb1 and Cb2 are mutually exclusive: checking one clears the other. Unchecking leaves the
      // other checkbox unchanged.
      if (cb.Name == "Cb1" && Cb1.IsChecked == true)
        Cb2.IsChecked = false;
      if (cb.Name == "Cb2" && Cb2.IsChecked == true)
        Cb1.IsChecked = false;

      // Same save, Sum, reload order as ProcessField, so the checkbox choice takes effect in the
      // totals at once.
      this.PostProcessDialog();
      WinSkattSelvato.WinSkattSelvato.Sum();
      this.PreProcessDialog();
    }

    #endregion
  }
}
