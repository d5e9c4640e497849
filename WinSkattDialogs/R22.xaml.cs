/*
 * A WPF modal dialog that loads a set of numeric, text and checkbox values from the active form,
 * recomputes the derived amounts as the user edits, and writes everything back to the form only
 * when Ok is pressed. PreProcessDialog fills the text boxes and checkboxes from form fields.
 * ProcessDialog then keeps a chain of derived values current: Text1 and Text2 give Text3, Text4,
 * Text5 and the rate in milavdrag give Text6, Text6 minus Text7 gives Text8, and Text3, Text8,
 * Text9, Text10, Text12, Text14 and Text16 add up to Text17. PostProcessDialog saves the values
 * and the total to the form. Print instead copies the same values into a temporary form, prints it
 * and deletes it, leaving the active form unchanged.
 */
using static WinSkattDialogs.GeneralDialogFunctions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// R22
    /// </summary>
    public partial class R22 : Window
    {
        /// <summary>
        /// Result flag that callers can read after Open returns. It is static, so it is shared by
        /// every instance, and only Ok (false) and Avbryt (true) assign it.
        /// </summary>
        public static bool Cancel;

        /// <summary>
        /// Integer value of the focused text box, taken when it gains keyboard focus. ProcessDialog
        /// compares it with the box's current text so that it recomputes only when the value has
        /// changed.
        /// </summary>
        private long oldValue;

        /// <summary>
        /// Rate used as the multiplier in the Text6 formula. PreProcessDialog and the Box1–Box3
        /// handlers overwrite it. If no box is checked on load, the initial 18.5 stays in effect.
        /// </summary>
        private double milavdrag = 18.5;

        /// <summary>
        /// The dialog is created and made zoom-aware here. Fields are filled later, in Initialize,
        /// which Open calls before showing the window.
        /// </summary>
        public R22()
        {
            InitializeComponent();

            // Registered with the zoom manager for the window's lifetime; WindowClosed makes the
            // matching Deinitialize call.
            DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Once the window has loaded, it is handed to the shared dialog initialisation manager.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Chooses the owner window so that this dialog opens over whatever window is currently on
        /// top of the main window.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // With no owned windows, the main window becomes the owner directly.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                // Otherwise the most recently added owned window becomes the owner, so a dialog
                // opened from another dialog stacks above it.
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        /// <summary>
        /// Undoes the registrations made during setup: the per-textbox events from SetupEvents and
        /// the zoom registration from the constructor. It runs however the window is closed.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            // Removes the shared text box handlers added in SetupEvents. Each of Text1–Text17 is
            // handled, matching the setup list one for one.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text10);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text13);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text14);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text15);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);

            // Pairs with the Initialize call in the constructor.
            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Entry point for showing the dialog. It creates an instance, fills it from the active
        /// form, and blocks until the user closes it. Callers learn the outcome from the static
        /// Cancel flag.
        /// </summary>
        public static void Open()
        {
            var dialog = new R22();
            // Must run before ShowDialog so that the boxes hold form values and have their
            // handlers attached when the user first sees them.
            dialog.Initialize();

            // ShowDialog is modal and does not return until the window closes through Ok, Avbryt
            // or any other way.
            dialog.ShowDialog();

            dialog = null;
        }

        /// <summary>
        /// Handlers are attached first, then the boxes are filled. Setting Text during
        /// PreProcessDialog therefore happens with the shared handlers already in place.
        /// </summary>
        private void Initialize()
        {
            SetupEvents();
            PreProcessDialog();
        }

        /// <summary>
        /// Attaches the shared text box behaviour from AnyForm to every one of the 17 text boxes.
        /// WindowClosed removes the same set.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text10);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text13);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text14);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text15);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
        }

        // Alla textboxar som används för input/output definieras här nedan
        private void PreProcessDialog()
        {
            // Each numeric field is read from the active form and formatted for display. Later
            // derived values are computed from these display strings, so the reading order
            // matters: Text3 needs Text1 and Text2, Text6 needs Text4, Text5 and milavdrag, Text8
            // needs Text6 and Text7, and Text17 needs all of its summands.
            Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005918, null));                                                                                                                                              // inkomstaret
            Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005919, null));                                                                                                                                              // antal ar
            // When both inputs are filled, Text3 is derived and locked. Otherwise it is read from
            // its own stored field and left editable.
            if (Text2.Text.Length != 0 && Text1.Text.Length != 0)
            {
                // Text3 is the product Text1 × Text2 passed through CTMath.RoundUp with 1 as its
                // first argument. For example, 2 and 1.5 give a product of 3, and that product is
                // what RoundUp receives.
                Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.RoundUp(1, CoreCommonTypes.FormatString.StringToDouble(Text1.Text) * CoreCommonTypes.FormatString.StringToDouble(Text2.Text)));                                           // period i ar
                Text3.IsEnabled = false;
                Text3.Focusable = false;
            }
            else
            {
                // Without both inputs, the previously saved value of this field is shown and the
                // user may type it directly.
                Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005920, null));                                                                                                                                          // period i ar
                Text3.IsEnabled = true;
                Text3.Focusable = true;
            }
            Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005921, null));                                                                                                                                              // lakarens milersattning
            Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005922, null));                                                                                                                                              // antal resor per ar
            // Each of the three rate flags is checked in turn and each overwrites milavdrag. If
            // the form has several flags set, the last match wins: Box3's 9.50 beats Box2's 6.50,
            // which beats Box1's 18.50. All matching boxes still show as checked.
            if (WinSkattMain.Instance.ActiveForm.IsXSet(187005923, 1))                                                                                                      // utnyttjad fortagen milavdrag 18.50 kronor?
            {
                Box1.IsChecked = true;
                milavdrag = 18.50;
            }
            else
            {
                Box1.IsChecked = false;
            }
            if (WinSkattMain.Instance.ActiveForm.IsXSet(187005924, 1))                                                                                                      // utnyttjad milavdrag 6,50 kronor?
            {
                Box2.IsChecked = true;
                milavdrag = 6.50;
            }
            else
            {
                Box2.IsChecked = false;
            }
            if (WinSkattMain.Instance.ActiveForm.IsXSet(187005925, 1))                                                                                                      // utnyttjad milavdrag 9,50 kronor?
            {
                Box3.IsChecked = true;
                milavdrag = 9.50;
            }
            else
            {
                Box3.IsChecked = false;
            }
            // Box4 decides whether Text7 holds a stored, user-editable amount or the fixed 10 000
            // that is shown read-only.
            if (WinSkattMain.Instance.ActiveForm.IsXSet(187005929, 1))                                                                                                      // Schablonberakning ska utnyttjas
            {
                Box4.IsChecked = true;
                Text7.IsEnabled = true;
                Text7.Focusable = true;
                Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005927, null));                                                                                                                                          // Avrundning ska enligt schablon gora till 10 000 kronor
            }
            else
            {
                Box4.IsChecked = false;
                Text7.IsEnabled = false;
                Text7.Focusable = false;
                // With Box4 unchecked, Text7 is always reset to 10 000 on load, whatever value was
                // stored for it.
                Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(10000d);
            }
            // Text4 × 2 × Text5 / 10 × milavdrag. For example, with Text4 = 50, Text5 = 4 and
            // milavdrag = 18.5: 50 × 2 × 4 = 400, 400 / 10 = 40, and 40 × 18.5 = 740.
            Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.FormatString.StringToDouble(Text4.Text) * 2 * CoreCommonTypes.FormatString.StringToDouble(Text5.Text) / 10 * milavdrag);                                                                                          // Belopp enligt schablon 
            // Text6 minus Text7, passed through CTMath.PosValue. For example, 12 000 − 10 000
            // gives 2 000 as PosValue's input.
            Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                                                   // Dina bilkostnader med skattefri ersattning
            Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005930, null));                                                                                                                                              // Kvittningsbelopp
            Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005931, null));                                                                                                                                          // Ersattning fran kommunen
            // The free-text fields Text11, Text13 and Text15 are read with GetXField and shown as
            // raw strings, without FormatInput. They are never parsed as numbers or added into
            // Text17.
            Text11.Text = WinSkattMain.Instance.ActiveForm.GetXField(187005932, null);                                                                                                                                                                                              // Ev. annan ersattning
            Text12.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005933, null));                                                                                                                                              // Belopp
            Text13.Text = WinSkattMain.Instance.ActiveForm.GetXField(187005934, null);                                                                                                                                                                                              // Ev. annan ersattning
            Text14.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005935, null));                                                                                                                                              // Belopp
            Text15.Text = WinSkattMain.Instance.ActiveForm.GetXField(187005936, null);                                                                                                                                                                                              // Ev. annan ersattning
            Text16.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(187005937, null));                                                                                                                                              // Belopp
            // The total is built from the formatted strings already in the boxes, not from the raw
            // field values. For example, Text3 = 3, Text9 = 1 000, Text10 = 500, Text16 = 200 and
            // the others 0 give 1 703 before PosValue.
            Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text)));            // A. Totalt under blanketten
        }

        /// <summary>
        /// Shared handler for text boxes and checkboxes. Whichever of the two casts succeeds
        /// decides which switch runs; for any other sender type both casts are null and nothing
        /// happens. Each case recomputes only the values downstream of the control that changed.
        /// </summary>
        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as TextBox;
            var cb = sender as CheckBox;

            // Recomputation is skipped when the box's integer value equals the one captured on
            // focus. A sender whose name matches no case is ignored.
            if (ctrl != null && oldValue != CoreCommonTypes.FormatString.StringToLong(ctrl.Text))
            {
                switch (ctrl.Name)
                {
                    // A change to either factor re-derives Text3 when both are present. If either
                    // is empty, Text3 is unlocked for manual entry and keeps its current text.
                    case "Text1":
                    case "Text2":
                        if (Text1.Text.Length != 0 && Text2.Text.Length != 0)
                        {
                            Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.RoundUp(1, CoreCommonTypes.FormatString.StringToDouble(Text1.Text) * CoreCommonTypes.FormatString.StringToDouble(Text2.Text)));                                       // period i ar
                            Text3.IsEnabled = false;
                            Text3.Focusable = false;
                        }
                        else
                        {
                            // Text3 is not cleared here; the user can now overwrite the previously
                            // derived value.
                            Text3.IsEnabled = true;
                            Text3.Focusable = true;
                        }
                        break;

                    // A change to either input recomputes the whole chain below it: Text6, then
                    // Text8 from the new Text6, then Text17 from the new Text8. This order is
                    // required because each step reads the text written by the step before.
                    case "Text4":
                    case "Text5":
                        Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.FormatString.StringToDouble(Text4.Text) * 2 * CoreCommonTypes.FormatString.StringToDouble(Text5.Text) / 10 * milavdrag, true);                                               // Belopp enligt schablon
                        Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                            // Dina bilkostnader med skattefri ersattning
                        Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        break;

                    // Text6 and Text7 only feed Text8, so Text8 and then Text17 are recomputed.
                    case "Text6":
                    case "Text7":
                        Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                            // Dina bilkostnader med skattefri ersattning
                        Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        break;

                    // These are direct summands of Text17, so only the total needs updating.
                    case "Text3":
                    case "Text8":
                    case "Text9":
                    case "Text10":
                    case "Text12":
                    case "Text14":
                    case "Text16":
                        Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        break;
                }
            }

            // Checking Box1, Box2 or Box3 makes it the only one checked, sets its rate and
            // recomputes Text6, Text8 and Text17. Unchecking one of them changes neither milavdrag
            // nor any amount.
            if (cb != null)
            {
                switch (cb.Name)
                {
                    case "Box1":
                        if (Box1.IsChecked.Value)                                                                                                                               // utnyttjad fortagen milavdrag 18.50 kronor?
                        {
                            // Clearing the other two boxes keeps the three rates mutually
                            // exclusive in the UI, which PostProcessDialog and Print rely on to
                            // write a single flag.
                            Box2.IsChecked = false;
                            Box3.IsChecked = false;
                            milavdrag = 18.50;
                            // Same formula as in PreProcessDialog, now using the newly set rate.
                            // For example, with Text4 = 50 and Text5 = 4, switching to 6.50 gives
                            // 40 × 6.5 = 260.
                            Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.FormatString.StringToDouble(Text4.Text) * 2 * CoreCommonTypes.FormatString.StringToDouble(Text5.Text) / 10 * milavdrag, true);                                       // Belopp enligt schablon
                            Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                    // Dina bilkostnader med skattefri ersattning
                            Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        }
                        break;

                    case "Box2":
                        if (Box2.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 6,50 kronor?
                        {
                            Box1.IsChecked = false;
                            Box3.IsChecked = false;
                            milavdrag = 6.50;
                            Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.FormatString.StringToDouble(Text4.Text) * 2 * CoreCommonTypes.FormatString.StringToDouble(Text5.Text) / 10 * milavdrag, true);                                       // Belopp enligt schablon
                            Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                    // Dina bilkostnader med skattefri ersattning
                            Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        }
                        break;

                    case "Box3":
                        if (Box3.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 9,50 kronor?
                        {
                            Box1.IsChecked = false;
                            Box2.IsChecked = false;
                            milavdrag = 9.50;
                            Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.FormatString.StringToDouble(Text4.Text) * 2 * CoreCommonTypes.FormatString.StringToDouble(Text5.Text) / 10 * milavdrag, true);                                       // Belopp enligt schablon
                            Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                    // Dina bilkostnader med skattefri ersattning
                            Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        }
                        break;

                    // Checking Box4 only unlocks Text7 and keeps its current value. Unchecking it
                    // forces the 10 000 value back and recomputes Text8 and the total.
                    case "Box4":
                        if (Box4.IsChecked.Value)                                                                                                                               // Schablonberakning ska utnyttjas
                        {
                            Text7.IsEnabled = true;
                            Text7.Focusable = true;
                        }
                        else
                        {
                            Text7.IsEnabled = false;
                            Text7.Focusable = false;
                            // For example, with Text6 = 740 the next step computes 740 − 10 000 =
                            // −9 260 as PosValue's input.
                            Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(10000d);                                                                                      // Avrundning ska enligt schablon gora till 10 000 kronor
                            Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text6.Text) - CoreCommonTypes.FormatString.StringToDouble(Text7.Text)));                                    // Dina bilkostnader med skattefri ersattning
                            Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(CoreCommonTypes.CTMath.PosValue(CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text))); // A. Totalt under blanketten
                        }
                        break;
                }
            }
        }

        // Skaver till formularvariablerna nedan
        private void PostProcessDialog()
        {
            // Runs only from Ok. Each box's text is parsed back to a number and stored in the same
            // field PreProcessDialog read it from. Text6, Text8 and the total have no load
            // counterpart because they are always recomputed.
            WinSkattMain.Instance.ActiveForm.SetField(187005918, CoreCommonTypes.FormatString.StringToDouble(Text1.Text));                                                                                      // inkomstaret
            WinSkattMain.Instance.ActiveForm.SetField(187005919, CoreCommonTypes.FormatString.StringToDouble(Text2.Text));                                                                                      // antal ar
            WinSkattMain.Instance.ActiveForm.SetField(187005920, CoreCommonTypes.FormatString.StringToDouble(Text3.Text));                                                                                      // period i ar

            WinSkattMain.Instance.ActiveForm.SetField(187005921, CoreCommonTypes.FormatString.StringToDouble(Text4.Text));                                                                                      // lakarens milersattning
            WinSkattMain.Instance.ActiveForm.SetField(187005922, CoreCommonTypes.FormatString.StringToDouble(Text5.Text));                                                                                      // antal resor per ar

            // Each rate box writes its own flag. A checked box also clears the other two flags.
            // Because the blocks run in order, if several boxes were checked the later block's
            // writes win. For example, with Box1 and Box2 both checked, only the Box2 flag ends up
            // set.
            if (Box1.IsChecked.Value)                                                                                                                               // utnyttjad fortagen milavdrag 18.50 kronor?
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005923, true);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005924, false);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005925, false);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005923, false);
            }
            if (Box2.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 6.50 kronor?
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005923, false);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005924, true);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005925, false);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005924, false);
            }
            if (Box3.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 9.50 kronor?
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005923, false);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005924, false);
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005925, true);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005925, false);
            }

            // The derived amounts are stored as they currently appear, so any value the user typed
            // into a derived box is saved as shown.
            WinSkattMain.Instance.ActiveForm.SetField(187005926, CoreCommonTypes.FormatString.StringToDouble(Text6.Text));                                                                                      // Belopp enligt schablon
            WinSkattMain.Instance.ActiveForm.SetField(187005927, CoreCommonTypes.FormatString.StringToDouble(Text7.Text));                                                                                      // Avrundning ska enligt schablon gora till 10 000 kronor
            WinSkattMain.Instance.ActiveForm.SetField(187005928, CoreCommonTypes.FormatString.StringToDouble(Text8.Text));                                                                                      // Dina bilkostnader med skattefri ersattning
            if (Box4.IsChecked.Value)                                                                                                                               // Schablonberakning ska utnyttjas
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005929, true);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(187005929, false);
            }
            WinSkattMain.Instance.ActiveForm.SetField(187005930, CoreCommonTypes.FormatString.StringToDouble(Text9.Text));                                                                                      // Kvittningsbelopp
            WinSkattMain.Instance.ActiveForm.SetField(187005931, CoreCommonTypes.FormatString.StringToDouble(Text10.Text));                                                                                     // Ersattning fran kommunen
            // The three free-text fields are stored as raw strings, mirroring how they were loaded
            // with GetXField.
            WinSkattMain.Instance.ActiveForm.SetField(187005932, Text11.Text);                                                                                                                                  // Ev. annan ersattning
            WinSkattMain.Instance.ActiveForm.SetField(187005933, CoreCommonTypes.FormatString.StringToDouble(Text12.Text));                                                                                     // Belopp
            WinSkattMain.Instance.ActiveForm.SetField(187005934, Text13.Text);                                                                                                                                  // Ev. annan ersattning
            WinSkattMain.Instance.ActiveForm.SetField(187005935, CoreCommonTypes.FormatString.StringToDouble(Text14.Text));                                                                                     // Belopp
            WinSkattMain.Instance.ActiveForm.SetField(187005936, Text15.Text);                                                                                                                                  // Ev. annan ersattning
            WinSkattMain.Instance.ActiveForm.SetField(187005937, CoreCommonTypes.FormatString.StringToDouble(Text16.Text));                                                                                     // Belopp

            // The total is recomputed from the box texts here rather than parsed from Text17, so
            // it reflects the current summands even if Text17 was not refreshed.
            var total = CoreCommonTypes.FormatString.StringToDouble(Text3.Text) + CoreCommonTypes.FormatString.StringToDouble(Text8.Text) + CoreCommonTypes.FormatString.StringToDouble(Text9.Text) + CoreCommonTypes.FormatString.StringToDouble(Text10.Text) + CoreCommonTypes.FormatString.StringToDouble(Text12.Text) + CoreCommonTypes.FormatString.StringToDouble(Text14.Text) + CoreCommonTypes.FormatString.StringToDouble(Text16.Text);
            WinSkattMain.Instance.ActiveForm.SetField(187005938, CoreCommonTypes.CTMath.PosValue(total), 1);                                                                                                      // A. Totalt under blanketten

            // The same total is also written to a second field, with the same trailing argument 1
            // as the first write.
            WinSkattMain.Instance.ActiveForm.SetField(187005030, CoreCommonTypes.CTMath.PosValue(total), 1);                                                                                                      // A. Totalt under blanketten (Ska skrivas till slutlig motruta i blankett)
        }

        // Hanterar navigeringen i dialogrutan
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only text boxes take part in the custom key navigation; any other sender is ignored.
            var ctrl = sender as TextBox;

            if (ctrl == null)
            {
                return;
            }

            // Keys other than Return, Up and Down are left unhandled and keep their default
            // behaviour.
            switch (e.Key)
            {
                // Return moves focus to the next control in LayoutRoot. Marking the event handled
                // stops the text box from processing the key itself.
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                // Up and Down use the limited focus helper, Up moving backward and Down forward.
                // Both are marked handled so the default arrow handling does not also run.
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        // Hanterar det som ska gora nar textboxen tar emot fokus
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var ctrl = sender as TextBox;

            if (ctrl == null)
            {
                return;
            }

            // Records the value on entry so that ProcessDialog can tell whether the text changed
            // while the box had focus. The comparison is made on the integer value from
            // StringToLong.
            oldValue = CoreCommonTypes.FormatString.StringToLong(ctrl.Text);
        }

        /// <summary>
        /// Saving has to happen before Close: the values are read from the controls, and Cancel is
        /// cleared so the caller treats the dialog as confirmed.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Writes every control value back to the active form; nothing is saved until this
            // runs.
            PostProcessDialog();

            Cancel = false;
            Close();
        }

        /// <summary>
        /// Prints the current dialog values without saving them to the active form. A form of type
        /// 192 is created, filled from the controls and the person's basic info, printed, then
        /// deleted.
        /// </summary>
        private void Print(object sender, RoutedEventArgs e)
        {
            var usedForms = new List<CoreFormModel.Form>();
            // CreateForm must come first so that GetForm and the AnyForm.SetField calls with
            // multiplicity 1 find the new form.
            WinSkattMain.Instance.CreateForm(192, 1);
            var newForm = WinSkattMain.Instance.FormModel.GetForm(192, 1);

            WinSkattMain.Instance.AnyForm.SetField(192000001, WinSkattMain.Instance.BasInfo.Name, 1);                                                                                                                                                                                       // Namn
            WinSkattMain.Instance.AnyForm.SetField(192000002, WinSkattMain.Instance.BasInfo.PersonNo, 1);                                                                                                                                                                                   // Personnummer
            WinSkattMain.Instance.AnyForm.SetField(192000010, CoreCommonTypes.FormatString.StringToDouble(Text1.Text), 1);                                                                                                                                                                  // inkomstaret
            WinSkattMain.Instance.AnyForm.SetField(192000011, CoreCommonTypes.FormatString.StringToDouble(Text2.Text), 1);                                                                                                                                                                  // antal ar
            WinSkattMain.Instance.AnyForm.SetField(192000012, CoreCommonTypes.FormatString.StringToDouble(Text3.Text), 1);                                                                                                                                                                  // period i ar
            WinSkattMain.Instance.AnyForm.SetField(192000013, CoreCommonTypes.FormatString.StringToDouble(Text4.Text), 1);                                                                                                                                                                  // lakarens milersattning
            WinSkattMain.Instance.AnyForm.SetField(192000014, CoreCommonTypes.FormatString.StringToDouble(Text5.Text), 1);                                                                                                                                                                  // antal resor per ar
            // The three rate markers are written as "X" or an empty string, one block per checked
            // box. If no rate box is checked, none of the three fields is written.
            if (Box1.IsChecked.Value)                                                                                                                               // utnyttjad fortagen milavdrag 18.50 kronor?
            {
                WinSkattMain.Instance.AnyForm.SetField(192000015, "X", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000016, "", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000017, "", 1);
            }
            if (Box2.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 6.50 kronor?
            {
                WinSkattMain.Instance.AnyForm.SetField(192000015, "", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000016, "X", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000017, "", 1);
            }
            if (Box3.IsChecked.Value)                                                                                                                               // utnyttjad milavdrag 9.50 kronor?
            {
                WinSkattMain.Instance.AnyForm.SetField(192000015, "", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000016, "", 1);
                WinSkattMain.Instance.AnyForm.SetField(192000017, "X", 1);
            }
            WinSkattMain.Instance.AnyForm.SetField(192000018, CoreCommonTypes.FormatString.StringToDouble(Text6.Text), 1);                                                                                                                                                                  // Belopp enligt schablon
            WinSkattMain.Instance.AnyForm.SetField(192000019, CoreCommonTypes.FormatString.StringToDouble(Text7.Text), 1);                                                                                                                                                                  // Avrundning ska enligt schablon gora till 10 000 kronor
            WinSkattMain.Instance.AnyForm.SetField(192000020, CoreCommonTypes.FormatString.StringToDouble(Text8.Text), 1);                                                                                                                                                                  // Dina bilkostnader med skattefri ersattning
            // The Box4 marker is written only when the box is checked; nothing is written for it
            // otherwise.
            if (Box4.IsChecked.Value)                                                                                                                               // Schablonberakning ska utnyttjas
            {
                WinSkattMain.Instance.AnyForm.SetField(192000021, "X", 1);
            }
            WinSkattMain.Instance.AnyForm.SetField(192000022, CoreCommonTypes.FormatString.StringToDouble(Text9.Text), 1);                                                                                                                                                                  // Kvittningsbelopp
            WinSkattMain.Instance.AnyForm.SetField(192000023, CoreCommonTypes.FormatString.StringToDouble(Text10.Text), 1);                                                                                                                                                                 // Ersattning fran kommunen
            WinSkattMain.Instance.AnyForm.SetField(192000024, Text11.Text, 1);                                                                                                                                                                                                              // Ev. annan ersattning
            WinSkattMain.Instance.AnyForm.SetField(192000025, CoreCommonTypes.FormatString.StringToDouble(Text12.Text), 1);                                                                                                                                                                 // Belopp
            WinSkattMain.Instance.AnyForm.SetField(192000026, Text13.Text, 1);                                                                                                                                                                                                              // Ev. annan ersattning
            WinSkattMain.Instance.AnyForm.SetField(192000027, CoreCommonTypes.FormatString.StringToDouble(Text14.Text), 1);                                                                                                                                                                 // Belopp
            WinSkattMain.Instance.AnyForm.SetField(192000028, Text15.Text, 1);                                                                                                                                                                                                              // Ev. annan ersattning
            WinSkattMain.Instance.AnyForm.SetField(192000029, CoreCommonTypes.FormatString.StringToDouble(Text16.Text), 1);                                                                                                                                                                 // Belopp
            WinSkattMain.Instance.AnyForm.SetField(192000030, CoreCommonTypes.FormatString.StringToDouble(Text17.Text), 1);                                                                                                                                                                 // A. Totalt under blanketten

            // A template form is built from the new form's first page and multiplicity, and
            // UpdateCtrls is called on it before the form is added to the print list.
            var tempForm = (CommonWinSkattFunctions.WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(newForm.GetFirstPageNo(), newForm.MultNo);
            tempForm.UpdateCtrls();
            usedForms.Add(newForm);
            // The list holds only the newly created form, so only that form is printed.
            WinSkattMain.Instance.Print(usedForms, true, true, false);

            // Removes the temporary form once printing returns, so the Print action leaves no
            // extra form in the model.
            WinSkattMain.Instance.DeleteForm(192, 1);
        }

        /// <summary>
        /// Sets Cancel to true before closing and skips PostProcessDialog, so no edits reach the
        /// active form.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }
    }
}
