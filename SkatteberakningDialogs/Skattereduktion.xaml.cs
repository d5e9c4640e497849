/*
 * Implements a modal WPF dialog that loads a set of tax-reduction amounts from one of two forms
 * into 26 textboxes, lets the user edit them and writes them back when asked. Initialize picks the
 * form from its argument (1 uses the FormExist(931, 1) form, 2 the FormExist(933, 1) form), fills
 * the textboxes and then runs CalculateSum. CalculateSum hands out the remaining tax in Text25 to
 * seven reduction rows in a fixed order and fills the used amounts and both totals. ProcessDialog
 * writes the textboxes back to the same form, and several buttons open sub-dialogs that save,
 * recalculate and reload. Callers read the static Cancel flag after ShowDialog returns to learn
 * whether OK was pressed.
 */
#pragma warning disable 1591

namespace SkatteberakningDialogs {
    
    
    /// <summary>
    /// Skattereduktion
    /// </summary>
    public partial class Skattereduktion : System.Windows.Window {
        
        #region Fields
        
        /// <summary>
        /// Static and shared by every instance. Callers read it after ShowDialog returns. The
        /// constructor sets it to true; only the OK handler sets it to false.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// Selects which form Initialize reads and ProcessDialog writes: 1 and 2 are the handled
        /// cases, and any other value loads nothing and stores nothing. It is also passed on to the
        /// sub-dialogs and reused when Initialize is called again after one of them.
        /// </summary>
        private int berakning;
        /// <summary>
        /// Set by Initialize from a field equal to 1, and only when the selected form exists;
        /// otherwise it keeps its previous value. Kapital_Click and Pensionsavgift_Click pass it to
        /// their sub-dialogs.
        /// </summary>
        private bool IsAuto;
        
        #endregion
        
        #region Constructor
            
        /// <summary>
        /// Builds the window and places it relative to tmpWindow, or centres it on screen when
        /// tmpWindow is null. Initialize must be called after construction and before ShowDialog;
        /// the constructor does not load any values.
        /// </summary>
        public Skattereduktion(System.Windows.Window tmpWindow)
        {
            // Reset here so a dialog closed any way other than the OK button leaves Cancel true.
            // The flag is static, so this also overwrites the result of any earlier
            // Skattereduktion dialog.
            Skattereduktion.Cancel = true;
            this.InitializeComponent();

            if (tmpWindow != null)
            {
                // Fixed offsets are subtracted from the parent's centre point; for example a
                // parent with Top 100 and ActualHeight 800 gives Top = 100 + 400 - 218 = 282.
                this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 218;
                this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 312;
            }
            else
            {
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }

            // Paired with DialogZoomManager.Deinitialize in WindowClosed; both calls pass this
            // window.
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }
        #endregion
        
        /// <summary>
        /// Registers the window with DialogInitializeManager once it has loaded.
        /// </summary>
        private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Sets the Owner before the window is shown. It uses TestSkatteBerakning when that window
        /// exists, and the main window otherwise. If the chosen window already owns other windows,
        /// the dialog is parented to the most recently added one, so nested dialogs stack on top of
        /// each other.
        /// </summary>
        private void WindowInitialized(object sender, System.EventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
                }
                else
                {
                    // Count - 1 is the last entry of OwnedWindows; the else branch runs only when
                    // Count is above zero, so the index is valid.
                    this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
                }
            }
            else
            {
                if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
                }
                else
                {
                    this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
                }
            }
        }

        /// <summary>
        /// Undoes SetupEvents for all 26 textboxes and releases the zoom manager registration made
        /// in the constructor. Text17 is included here and in SetupEvents, even though Initialize
        /// and ProcessDialog never read or write it.
        /// </summary>
        private void WindowClosed(object sender, System.EventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text13);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text14);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text15);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text19);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text20);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text21);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text22);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text23);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text24);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text25);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text26);
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Loads the dialog for calculation type 1 or 2 and must be called before ShowDialog. The
        /// click handlers call it again to reload after a sub-dialog has changed the data. Each
        /// textbox receives a field from the selected form, formatted with FormatInput(..., true).
        /// The textboxes that CalculateSum fills (Text3, Text6, Text9, Text12, Text15, Text18) are
        /// not loaded from the form.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            this.SetupEvents();
            
            this.berakning = typeOfBerakning;
            // Any value other than 1 or 2 skips loading. berakning still keeps that value, and
            // CalculateSum still runs on whatever the textboxes already hold.
            switch (typeOfBerakning)
            {
                case 1:
                    {
                        // When the form is missing, no textbox and not IsAuto is changed, so the
                        // dialog shows empty boxes on the first call.
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                        {
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020043), true);
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020042), true);
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020080), true);
                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020002), true);
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020033), true);
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020034), true);
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020048), true);
                            this.Text11.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020049), true);
                            this.Text13.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020022), true);
                            this.Text14.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020026), true);
                            this.Text16.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020055), true);
                            this.Text19.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020081), true);
                            this.Text20.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020082), true);
                            // Text21, Text22 and Text23 are loaded here but are replaced by
                            // CalculateSum at the end of Initialize, so the stored values are only
                            // shown until that recalculation.
                            this.Text21.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020083), true);
                            this.Text22.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020084), true);
                            this.Text23.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020085), true);
                            this.Text24.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020030), true);
                            this.Text25.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020031), true);
                            this.Text26.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931020032), true);
                            // IsAuto for type 1 comes from field 900010111. Type 2 reads a
                            // different field, 910010111.
                            this.IsAuto = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(900010111) == 1);
                        }
                        break;
                    }

                case 2:
                    {
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                        {
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020043), true);
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020042), true);
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020080), true);
                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020002), true);
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020033), true);
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020034), true);
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020048), true);
                            this.Text11.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020049), true);
                            this.Text13.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020022), true);
                            this.Text14.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020026), true);
                            this.Text16.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020055), true);
                            this.Text19.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020081), true);
                            this.Text20.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020082), true);
                            this.Text21.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020083), true);
                            this.Text22.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020084), true);
                            this.Text23.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020085), true);
                            this.Text24.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020030), true);
                            this.Text25.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020031), true);
                            this.Text26.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933020032), true);
                            this.IsAuto = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010111) == 1);
                        }
                        break;
                    }
            }

            // The recalculation has to come after loading so the used amounts and totals match the
            // loaded inputs. Focus is then put on OK so that Return closes the dialog.
            this.CalculateSum();
            Ok_Button.Focus();
        }

        /// <summary>
        /// Allocates the tax in Text25 across seven requested reductions in order: Text2, Text5,
        /// Text8, Text11, Text14, Text16, Text20. Each row's used amount goes to Text3, Text6,
        /// Text9, Text12, Text15, Text18 and Text21 in turn. The method only writes textboxes and
        /// does not touch the form. Text22 receives the total requested and Text23 the total used.
        /// </summary>
        private void CalculateSum()
        {
            double anvant;
            // kvarSkatt is the remaining tax still available for reductions, and it is reduced
            // after each row.
            double kvarSkatt = CoreCommonTypes.FormatString.StringToDouble(this.Text25.Text);
            // Text22 is the sum of the seven requested amounts. It is computed before any
            // allocation, so it does not depend on Text25.
            double _Summa = CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text11.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text16.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text20.Text);
            this.Text22.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(_Summa);

            // The first row takes MinValue(requested, remainder). For example, with Text25 = 1000
            // and Text2 = 600, Text3 becomes MinValue(600, 1000) = 600, leaving 400 for the next
            // row. This step passes kvarSkatt directly, while the later steps wrap the remainder
            // in PosValue.
            this.Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text2.Text), kvarSkatt));
            // The used amount is read back from the formatted textbox, so whatever FormatInput
            // displays is what gets subtracted from the remainder.
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text3.Text);
            kvarSkatt = kvarSkatt - anvant;
            // Continuing the example with Text5 = 300: Text6 = MinValue(300, PosValue(400)) = 300,
            // leaving 100. With Text8 = 500, Text9 = MinValue(500, PosValue(100)) = 100, leaving 0
            // for the remaining rows.
            this.Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text5.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text6.Text);
            kvarSkatt = kvarSkatt - anvant;
            this.Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text8.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text9.Text);
            kvarSkatt = kvarSkatt - anvant;
            this.Text12.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text11.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text12.Text);
            kvarSkatt = kvarSkatt - anvant;
            this.Text15.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text14.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text15.Text);
            kvarSkatt = kvarSkatt - anvant;
            this.Text18.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text16.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text18.Text);
            kvarSkatt = kvarSkatt - anvant;
            this.Text21.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.MinValue(CoreCommonTypes.FormatString.StringToDouble(Text20.Text), CoreCommonTypes.CTMath.PosValue(kvarSkatt)));
            anvant = CoreCommonTypes.FormatString.StringToDouble(Text21.Text);

            // Text23 is the total actually used, the sum of the seven allocated amounts, read back
            // from their textboxes.
            _Summa = CoreCommonTypes.FormatString.StringToDouble(this.Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text6.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text15.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text18.Text) + CoreCommonTypes.FormatString.StringToDouble(this.Text21.Text);
            this.Text23.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(_Summa);
        }

        /// <summary>
        /// Writes the textboxes back to the form selected by berakning, parsing each one with
        /// StringToDouble. It does nothing when berakning is not 1 or 2 or when the form is
        /// missing. The per-row used amounts Text3 through Text18 are not stored; Text21, Text22
        /// and Text23 are.
        /// </summary>
        public void ProcessDialog()
        {
            switch (this.berakning)
            {
                case 1:
                    {
                        // The form is checked again here because it may have been removed since
                        // Initialize ran.
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020043, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020042, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020080, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020002, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020033, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020034, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020048, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020049, CoreCommonTypes.FormatString.StringToDouble(this.Text11.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020022, CoreCommonTypes.FormatString.StringToDouble(this.Text13.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020026, CoreCommonTypes.FormatString.StringToDouble(this.Text14.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020055, CoreCommonTypes.FormatString.StringToDouble(this.Text16.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020081, CoreCommonTypes.FormatString.StringToDouble(this.Text19.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020082, CoreCommonTypes.FormatString.StringToDouble(this.Text20.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020083, CoreCommonTypes.FormatString.StringToDouble(this.Text21.Text));
                            // Text22 and Text23 hold the totals computed by CalculateSum, so the
                            // stored totals reflect the most recent recalculation.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020084, CoreCommonTypes.FormatString.StringToDouble(this.Text22.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020085, CoreCommonTypes.FormatString.StringToDouble(this.Text23.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020030, CoreCommonTypes.FormatString.StringToDouble(this.Text24.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020031, CoreCommonTypes.FormatString.StringToDouble(this.Text25.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931020032, CoreCommonTypes.FormatString.StringToDouble(this.Text26.Text));
                        }
                        break;
                    }

                case 2:
                    {
                        if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020043, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020042, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020080, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020002, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020033, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020034, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020048, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020049, CoreCommonTypes.FormatString.StringToDouble(this.Text11.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020022, CoreCommonTypes.FormatString.StringToDouble(this.Text13.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020026, CoreCommonTypes.FormatString.StringToDouble(this.Text14.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020055, CoreCommonTypes.FormatString.StringToDouble(this.Text16.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020081, CoreCommonTypes.FormatString.StringToDouble(this.Text19.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020082, CoreCommonTypes.FormatString.StringToDouble(this.Text20.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020083, CoreCommonTypes.FormatString.StringToDouble(this.Text21.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020084, CoreCommonTypes.FormatString.StringToDouble(this.Text22.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020085, CoreCommonTypes.FormatString.StringToDouble(this.Text23.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020030, CoreCommonTypes.FormatString.StringToDouble(this.Text24.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020031, CoreCommonTypes.FormatString.StringToDouble(this.Text25.Text));
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933020032, CoreCommonTypes.FormatString.StringToDouble(this.Text26.Text));
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Hooks the shared textbox event handling from AnyForm onto all 26 textboxes. WindowClosed
        /// clears the same set. Initialize calls this each time it runs, including the reloads
        /// after sub-dialogs.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text13);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text14);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text15);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text19);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text20);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text21);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text22);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text23);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text24);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text25);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text26);
        }

        /// <summary>
        /// Gives keyboard navigation between the inputs. Return and Down move forward and Up moves
        /// back, all through LayoutRoot.Children. Setting e.Handled stops the TextBox from also
        /// processing the key.
        /// </summary>
        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            System.Windows.Controls.TextBox tmpBox = sender as System.Windows.Controls.TextBox;
            // Keys raised by anything other than a TextBox are left alone.
            if (tmpBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    // Return uses FocusNextCtrl, while the arrow keys use FocusNextCtrl_Limited.
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Up:
                    // Up passes FocusNavigationDirection.Previous. Down calls the same method
                    // without a direction argument to move forward.
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, System.Windows.Input.FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case System.Windows.Input.Key.Down:
                   WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Opens the RotochRut specification, but only when form 102 exists; otherwise it shows a
        /// message instead. Nothing in this dialog is saved or reloaded afterwards.
        /// </summary>
        private void Husavdrag_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(102, 1))
            {
                WinSkattDialogs.RotochRut.Open(true);
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Specifikationen kan bara visas om man har blanketten Inkomstdeklaration 1.");
            }
        }

        /// <summary>
        /// Shows SpecKapital modally with IsAuto and berakning. Unlike the Pensionsavgift,
        /// Sjoinkomst and Fastighetsavgift buttons, it does not check a Cancel flag and does not
        /// save, recalculate or reload.
        /// </summary>
        private void Kapital_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SpecKapital Spec = new SpecKapital(this);
            Spec.Initialize(this.IsAuto, this.berakning);
            Spec.ShowDialog();
            Spec = null;
        }

        /// <summary>
        /// Same guard on form 102 as Husavdrag_Click, opening JobbSkatteAvdrag instead; nothing is
        /// saved or reloaded here either.
        /// </summary>
        private void Jobbskatteavdrag_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(102, 1))
            {
                WinSkattDialogs.JobbSkatteAvdrag.Open(true);
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Specifikationen kan bara visas om man har blanketten Inkomstdeklaration 1.");
            }
        }

        /// <summary>
        /// Opens the Pensionsavgift sub-dialog modally. When it is confirmed, the handler saves
        /// this dialog's current values, recalculates and reloads.
        /// </summary>
        private void Pensionsavgift_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Pensionsavgift Spec = new Pensionsavgift(this);
            Spec.Initialize(this.IsAuto, this.berakning);
            Spec.ShowDialog();
            // Pensionsavgift.Cancel is static and is read right after ShowDialog returns.
            // ProcessDialog runs first, so edits typed into this dialog are written to the form
            // before the recalculation; without it, the reload at the end would replace them with
            // the stored values.
            if (!Pensionsavgift.Cancel)
            {
                this.ProcessDialog();

                // Uses the existing Skatteberakning instance when there is one; otherwise it calls
                // CreateBerakning(102).
                if (SkatteberakningMain.Skatteberakning.Instance != null)
                {
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                }
                else
                {
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                }

                // Reloads the textboxes from the form so they show the values after the
                // recalculation. This also calls SetupEvents and CalculateSum again.
                this.Initialize(this.berakning);
            }

            Spec = null;
        }

        /// <summary>
        /// Follows the same confirm, save, recalculate and reload sequence as Pensionsavgift_Click,
        /// using the SjoInkomst sub-dialog and its static Cancel flag. SjoInkomst.Initialize
        /// receives only berakning.
        /// </summary>
        private void Sjoinkomst_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SjoInkomst Spec = new SjoInkomst(this);
            Spec.Initialize(this.berakning);
            Spec.ShowDialog();
            if (!SjoInkomst.Cancel)
            {
                this.ProcessDialog();

                if (SkatteberakningMain.Skatteberakning.Instance != null)
                {
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                }
                else
                {
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                }

                this.Initialize(this.berakning);
            }

            Spec = null;
        }

        /// <summary>
        /// Follows the same sequence with the BegrforFastighetsavgifdt sub-dialog, which receives
        /// only berakning. On cancel, this dialog's edits stay in the textboxes and are not
        /// written.
        /// </summary>
        private void Fastighetsavgift_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BegrforFastighetsavgifdt Spec = new BegrforFastighetsavgifdt(this);
            Spec.Initialize(this.berakning);
            Spec.ShowDialog();
            if (!BegrforFastighetsavgifdt.Cancel)
            {
                this.ProcessDialog();

                if (SkatteberakningMain.Skatteberakning.Instance != null)
                {
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                }
                else
                {
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                }

                this.Initialize(this.berakning);
            }

            Spec = null;
        }

        /// <summary>
        /// Sets Cancel to true explicitly, so the result does not depend on the reset done in the
        /// constructor. The dialog itself does not save anything; callers decide what to do from
        /// the flag.
        /// </summary>
        private void Avbryt(object sender, System.Windows.RoutedEventArgs e)
        {
            Skattereduktion.Cancel = true;
            this.Close();
        }

        /// <summary>
        /// This is the only place Cancel becomes false. The textboxes are not saved here, so the
        /// caller is expected to call ProcessDialog on this instance after ShowDialog returns with
        /// Cancel false.
        /// </summary>
        private void Ok(object sender, System.Windows.RoutedEventArgs e)
        {
            Skattereduktion.Cancel = false;
            this.Close();
        }
    }
}
