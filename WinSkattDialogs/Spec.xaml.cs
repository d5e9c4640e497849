/*
 * Runs a modal dialog that loads eight values from a stored form, derives eleven more from them,
 * and writes the inputs and two totals back when the user confirms. Open builds the window, hooks
 * the shared text box events, loads values, then blocks in ShowDialog. While it is open, focus and
 * lost-focus handlers work as a pair: oldValue is captured when a box gains focus, and the full
 * recomputation runs only if that box's value differs. The form number passed to Open selects the
 * 410 or 418 field identifiers, and the same choice is used again on save. Ok writes back and
 * closes, Avbryt only closes, and the static Cancel flag reports which one ran.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using CoreCommonTypes;
using CommonWinSkattFunctions;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for Spec.xaml
    /// </summary>
    public partial class Spec : Window
    {
        /// <summary>
        /// Static, so every Spec instance shares it; callers read it after Open returns. Closing
        /// the window any way other than Ok or Avbryt leaves it at whatever value the previous
        /// dialog set.
        /// </summary>
        public static bool Cancel;

        /// <summary>
        /// Holds the focused box's value as a long, set in TextBox_GotKeyboardFocus and compared in
        /// ProcessDialog.
        /// </summary>
        private long oldValue;                  // For use by Tabbing

        /// <summary>
        /// Saved by PreProcessDialog so PostProcessDialog writes to the same set of field
        /// identifiers that were read.
        /// </summary>
        private long FormNo;

        public Spec()
        {
            InitializeComponent();

            // Paired with Deinitialize in WindowClosed; the zoom manager is a singleton, so each
            // registration needs its matching removal.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);     // This handels scaling of the whole dialog
        }

        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Runs after the visual tree is loaded, which is later than the constructor and
            // Initialize.
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        void WindowInitialized(object sender, EventArgs e)
        {
        }

        void WindowClosed(object sender, EventArgs e)
        {
            // These are the same nineteen boxes that SetupEvents registers. Adding a box to one
            // list without the other leaves events attached or unbalanced.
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
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text19);

            // Undoes the zoom registration made in the constructor.
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Blocking entry point. It returns only after the dialog closes, so Cancel and the form
        /// fields are final at that point.
        /// </summary>
        public static void Open(long formNo)
        {
            Spec d = new Spec();
            // Events and owner are set before ShowDialog because ShowDialog does not return until
            // the window closes.
            d.Initialize(formNo);

            d.ShowDialog();
            d = null;
        }

        /// <summary>
        /// SetupEvents runs first, so the shared text box handling is in place before
        /// PreProcessDialog fills in the values.
        /// </summary>
        private void Initialize(long formNo)
        {
            SetupEvents();
            PreProcessDialog(formNo);
        }

        /// <summary>
        /// Attaches the shared text box behaviour to all nineteen boxes, computed ones included,
        /// and picks the window owner.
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
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text19);

            // With no owned windows, the main window becomes the owner. Otherwise the last entry
            // in OwnedWindows is used, so the dialog stacks on top of the most recently added
            // owned window.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        /// <summary>
        /// Any formNo other than 410 falls to the 418 branch. If the chosen form does not exist,
        /// every box keeps its XAML default text.
        /// </summary>
        public void PreProcessDialog(long formNo)
        {
            FormNo = formNo;

            if (formNo == 410)
            {
                // Instance 1 of the form is the one read here, and it is the instance whose
                // existence PostProcessDialog checks again.
                if (WinSkattMain.Instance.AnyForm.FormExist(410, 1))
                {
                    // Text1, 2, 5, 6, 8, 12, 14 and 16 are the inputs, mapped to field suffixes
                    // 5920 through 5927 in that order. The 418 branch and PostProcessDialog use
                    // the same mapping.
                    Text1.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005920, 1)));
                    Text2.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005921, 1)));
                    Text5.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005922, 1)));
                    Text6.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005923, 1)));
                    Text8.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005924, 1)));
                    Text12.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005925, 1)));
                    Text14.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005926, 1)));
                    Text16.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(410005927, 1)));

                    // Each derived value is read back from the formatted text of an earlier box,
                    // so the order matters. Text3 must come before Text4, Text4 before Text10 and
                    // Text18, and Text7, 9 and 10 before Text11. Text13, 15, 17 and 18 must come
                    // before Text19. Any rounding done by FormatInput carries into later steps.
                    Text3.Text = WinSkattForm.FormatInput(Text1.Text.StringToDouble() - Text2.Text.StringToDouble()); 
                    // A difference of zero or more is copied unchanged. A negative one is scaled
                    // by 0.7. For example, Text1 1000 and Text2 1500 give Text3 -500, and then
                    // Text4 -350 before formatting.
                    if (Text3.Text.StringToDouble() >= 0)
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble());
                    }
                    else
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble() * 0.7);
                    }
                    // Scales by 22/30. For example, Text6 30 gives Text7 22, and Text6 45 gives
                    // 33.
                    Text7.Text = WinSkattForm.FormatInput((Text6.Text.StringToDouble() * 22) / 30.0, true);
                    Text9.Text = WinSkattForm.FormatInput(Text8.Text.StringToDouble() * 0.9, true);
                    // Text10 and Text18 are both derived from the same Text4 value, through
                    // PosValue and AbsNegValue. They feed the two separate sums, Text11 and
                    // Text19.
                    Text10.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().PosValue());
                    // Text11 is the first of the two totals that PostProcessDialog stores, under
                    // suffix 5074.
                    Text11.Text = WinSkattForm.FormatInput(Text5.Text.StringToDouble() + Text7.Text.StringToDouble() + Text9.Text.StringToDouble() + Text10.Text.StringToDouble(), true); 
                    Text13.Text = WinSkattForm.FormatInput(Text12.Text.StringToDouble() * 0.7, true);
                    Text15.Text = WinSkattForm.FormatInput(Text14.Text.StringToDouble() * 0.5, true);
                    Text17.Text = WinSkattForm.FormatInput(Text16.Text.StringToDouble() * 0.63, true);
                    Text18.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().AbsNegValue());
                    // Text19 is the second stored total, under suffix 5077.
                    Text19.Text = WinSkattForm.FormatInput(Text13.Text.StringToDouble() + Text15.Text.StringToDouble() + Text17.Text.StringToDouble() + Text18.Text.StringToDouble());
                }
            }
            else
            {
                // Same computation as the 410 branch. Only the form number and field identifiers
                // differ, so a change to one formula must be made here, in the 410 branch and in
                // ProcessDialog.
                if (WinSkattMain.Instance.AnyForm.FormExist(418, 1))
                {
                    Text1.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005920, 1)));
                    Text2.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005921, 1)));
                    Text5.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005922, 1)));
                    Text6.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005923, 1)));
                    Text8.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005924, 1)));
                    Text12.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005925, 1)));
                    Text14.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005926, 1)));
                    Text16.Text = WinSkattForm.FormatInput((WinSkattMain.Instance.AnyForm.GetField(418005927, 1)));

                    Text3.Text = WinSkattForm.FormatInput(Text1.Text.StringToDouble() - Text2.Text.StringToDouble());
                    if (Text3.Text.StringToDouble() >= 0)
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble());
                    }
                    else
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble() * 0.7);
                    }
                    Text7.Text = WinSkattForm.FormatInput((Text6.Text.StringToDouble() * 22) / 30.0, true);
                    Text9.Text = WinSkattForm.FormatInput(Text8.Text.StringToDouble() * 0.9, true);
                    Text10.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().PosValue());
                    Text11.Text = WinSkattForm.FormatInput(Text5.Text.StringToDouble() + Text7.Text.StringToDouble() + Text9.Text.StringToDouble() + Text10.Text.StringToDouble(), true);
                    Text13.Text = WinSkattForm.FormatInput(Text12.Text.StringToDouble() * 0.7, true);
                    Text15.Text = WinSkattForm.FormatInput(Text14.Text.StringToDouble() * 0.5, true);
                    Text17.Text = WinSkattForm.FormatInput(Text16.Text.StringToDouble() * 0.63, true);
                    Text18.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().AbsNegValue());
                    Text19.Text = WinSkattForm.FormatInput(Text13.Text.StringToDouble() + Text15.Text.StringToDouble() + Text17.Text.StringToDouble() + Text18.Text.StringToDouble());
                }
            }
        }

        /// <summary>
        /// Recomputes all derived boxes from the current inputs. Senders that are not TextBoxes are
        /// ignored.
        /// </summary>
        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }
            // Both sides are compared as longs, using the value captured when the box got focus.
            // An unchanged entry skips the recomputation.
            if (oldValue == tb.Text.StringToLong())       // Not changed. Do nothing
            {
                return;
            }

            // Only the eight input boxes trigger recomputation. Edits typed into a derived box are
            // left alone and are overwritten the next time an input changes.
            switch (tb.Name)
            {
                case "Text1":
                case "Text2":
                case "Text5":
                case "Text6":
                case "Text8":
                case "Text12":
                case "Text14":
                case "Text16":
                    // Same chain as in PreProcessDialog, run on the values currently in the boxes
                    // rather than on values read from the form.
                    Text3.Text = WinSkattForm.FormatInput(Text1.Text.StringToDouble() - Text2.Text.StringToDouble());
                    if (Text3.Text.StringToDouble() >= 0)
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble());
                    }
                    else
                    {
                        Text4.Text = WinSkattForm.FormatInput(Text3.Text.StringToDouble() * 0.7);
                    }
                    Text7.Text = WinSkattForm.FormatInput((Text6.Text.StringToDouble() * 22) / 30.0, true);
                    Text9.Text = WinSkattForm.FormatInput(Text8.Text.StringToDouble() * 0.9, true);
                    Text10.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().PosValue());
                    Text11.Text = WinSkattForm.FormatInput(Text5.Text.StringToDouble() + Text7.Text.StringToDouble() + Text9.Text.StringToDouble() + Text10.Text.StringToDouble(), true);
                    Text13.Text = WinSkattForm.FormatInput(Text12.Text.StringToDouble() * 0.7, true);
                    Text15.Text = WinSkattForm.FormatInput(Text14.Text.StringToDouble() * 0.5, true);
                    Text17.Text = WinSkattForm.FormatInput(Text16.Text.StringToDouble() * 0.63, true);
                    Text18.Text = WinSkattForm.FormatInput((Text4.Text).StringToDouble().AbsNegValue());
                    Text19.Text = WinSkattForm.FormatInput(Text13.Text.StringToDouble() + Text15.Text.StringToDouble() + Text17.Text.StringToDouble() + Text18.Text.StringToDouble());
                    break;
            }
        }

        /// <summary>
        /// Runs only from Ok. It saves the eight inputs and the two totals; the other derived boxes
        /// are not stored and are rebuilt on the next open.
        /// </summary>
        public void PostProcessDialog()
        {
            // Uses FormNo from PreProcessDialog, so any value other than 410 writes to the 418
            // fields.
            if (FormNo == 410)
            {
                // The existence check uses AnyForm, while the writes below go to ActiveForm.
                if (WinSkattMain.Instance.AnyForm.FormExist(410, 1))
                {
                    // The values are written in the same input order and with the same suffixes
                    // 5920 through 5927 that PreProcessDialog read.
                    WinSkattMain.Instance.ActiveForm.SetField(410005920, Text1.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005921, Text2.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005922, Text5.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005923, Text6.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005924, Text8.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005925, Text12.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005926, Text14.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005927, Text16.Text.StringToDouble());

                    // The two totals go to suffixes 5074 and 5077, which are identifiers outside
                    // the 5920 to 5927 range the dialog reads.
                    WinSkattMain.Instance.ActiveForm.SetField(410005074, Text11.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(410005077, Text19.Text.StringToDouble());
                }
            }
            else
            {
                // Mirrors the 410 branch field for field, using 418 identifiers.
                if (WinSkattMain.Instance.AnyForm.FormExist(418, 1))
                {
                    WinSkattMain.Instance.ActiveForm.SetField(418005920, Text1.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005921, Text2.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005922, Text5.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005923, Text6.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005924, Text8.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005925, Text12.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005926, Text14.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005927, Text16.Text.StringToDouble());
                    
                    WinSkattMain.Instance.ActiveForm.SetField(418005074, Text11.Text.StringToDouble());
                    WinSkattMain.Instance.ActiveForm.SetField(418005077, Text19.Text.StringToDouble());
                }
            }
        }

        #region TextBox key handler
        /// <summary>
        /// Arrow and Return keys move focus among the children of LayoutRoot. Setting Handled stops
        /// the text box from also acting on the key.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Down:
                    // Down and Up use the limited focus helper, while Return uses the unlimited
                    // one, so the two kinds of keys can move focus differently.
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                // Right is listed but does nothing and is not marked handled, so the text box
                // keeps its usual caret movement.
                case Key.Right:
                    break;
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Records the value at the moment of focus, so ProcessDialog can tell whether the user
        /// changed it.
        /// </summary>
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }
            // Parsed as a long, the same way ProcessDialog parses the value it compares against.
            oldValue = tb.Text.StringToLong();
        }
        #endregion

        /// <summary>
        /// Saves before closing. After Close, Open's ShowDialog returns to the caller with Cancel
        /// set to false.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            PostProcessDialog();
            Cancel = false;
            Close();
        }

        /// <summary>
        /// Closes without calling PostProcessDialog, so nothing typed in the dialog reaches the
        /// form.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }
    }
}
