/*
 * A WPF dialog that shows three amounts, lets the user edit them, and writes them back into one of
 * eight forms chosen by a calculation type number. Initialize is called after construction: it
 * hooks up the text box events, loads the three fields through GetField, and on its first call
 * keeps the loaded texts as a snapshot. Whenever a box loses focus with a changed number,
 * ProcessDialog stores all three boxes into the same form and SumCurrentBerakning(false)
 * recalculates, so edits take effect while the dialog is still open. On close, the static Cancel
 * flag decides whether the snapshot is written back, undoing those saves, before the snapshot is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using SkatteberakningMain;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattDialogs;
using WinSkattMainClass;

namespace SkatteberakningDialogs
{
    public partial class Komplpetteringsbetalning : Window
    {
        /// <summary>
        /// Static, so one flag is shared by every instance of this dialog. The constructor resets
        /// it, Avbryt sets it to true and Ok sets it to false, and WindowClosed reads it to choose
        /// between keeping and undoing the edits.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Holds the number each box showed when it last got keyboard focus. TextBox_LostFocus
        /// compares against it to decide whether anything needs saving, and each new focus
        /// overwrites the entry.
        /// </summary>
        private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();


        /// <summary>
        /// Snapshot of the three texts as loaded, always in the order KompSenast1, KompSenast2,
        /// SalodoPaSkattekonto. WindowClosed reads it back by index 0, 1 and 2, so a cancel relies
        /// on Initialize having filled it.
        /// </summary>
        private readonly List<string> added = new List<string>();
        /// <summary>
        /// Stays true until the first Initialize call takes the snapshot, so later calls cannot
        /// overwrite the values a cancel restores. WindowClosed sets it back to true together with
        /// clearing the list.
        /// </summary>
        private bool AddDefaultValues = true;
        /// <summary>
        /// The type passed to Initialize, kept so that the focus handler and WindowClosed write to
        /// the same form the values were read from.
        /// </summary>
        private int berakning;

        public Komplpetteringsbetalning(Window tmpWindow)
        {
            InitializeComponent();
            Cancel = false;
            // Places the top-left corner at fixed offsets from the centre of the passed window.
            // For example, with tmpWindow.Top 100 and ActualHeight 600, Top becomes 100 + 300 -
            // 83.5 = 316.5.
            Top = tmpWindow.Top + tmpWindow.ActualHeight/2 - 83.5;
            Left = tmpWindow.Left + tmpWindow.ActualWidth/2 - 167;

            // Paired with Deinitialize in WindowClosed.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // Owns the dialog to TestSkatteBerakning when that window owns nothing, otherwise to
            // the last entry of its OwnedWindows collection, so the dialog stacks on the most
            // recent owned window.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.TestSkatteBerakning;
            }
            else
            {
                Owner =
                    WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[
                        WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }


        private void WindowClosed(object sender, EventArgs e)
        {
            // Detaches the handlers that Initialize attached. This runs before the restore below,
            // so setting Text there happens with those handlers already removed.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(KompSenast1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(KompSenast2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(SalodoPaSkattekonto);
            // Cancel path: puts the snapshot texts back into the boxes and saves them, which
            // overwrites anything TextBox_LostFocus stored during the session. For example, if
            // KompSenast1 was loaded as 500, changed to 700 and saved on leaving the box,
            // cancelling writes 500 back and sums again.
            if (Cancel)
            {
                KompSenast1.Text = added[0];
                KompSenast2.Text = added[1];
                SalodoPaSkattekonto.Text = added[2];

                ProcessDialog(berakning);
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }

            // Clearing here and setting the flag back to true means a later Initialize takes a
            // fresh snapshot.
            added.Clear();
            AddDefaultValues = true;
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Fills the three boxes from the form that belongs to typeOfBerakning, accepting values 1
        /// to 8. A type outside that range, or a form for which FormExist returns false, leaves the
        /// boxes as they were, and that text still goes into the snapshot.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(KompSenast1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(KompSenast2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SalodoPaSkattekonto);
            
            berakning = typeOfBerakning;

            // Each case checks one form number and reads three field ids that begin with that
            // number. In cases 1 and 2 the ids run downward (026, 025, 024), and in the other
            // cases they run upward. ProcessDialog uses the same pairings, so both switches must
            // change together.
            switch (typeOfBerakning)
            {
                case 3:
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(935015022, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(935015023, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(935015028, 1));
                    }
                    break;
                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(937015022, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(937015023, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(937015028, 1));
                    }
                    break;
                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(939015022, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(939015023, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(939015028, 1));
                    }
                    break;
                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(941015022, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(941015023, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(941015028, 1));
                    }
                    break;
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(931010026, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(931010025, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(931010024, 1));
                    }
                    break;
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(933010026, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(933010025, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(933010024, 1));
                    }
                    break;
                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(370000034, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(370000036, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(370000038, 1));
                    }
                    break;
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                    {
                        KompSenast1.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(375000034, 1));
                        KompSenast2.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(375000036, 1));
                        SalodoPaSkattekonto.Text =
                            WinSkattForm.FormatInput(
                                WinSkattMain.Instance.AnyForm.GetField(375000038, 1));
                    }
                    break;
            }

            // Only the first call records the snapshot. Because it is taken after the switch, it
            // holds the formatted values read from the form.
            if (AddDefaultValues)
            {
                added.Add(KompSenast1.Text);
                added.Add(KompSenast2.Text);
                added.Add(SalodoPaSkattekonto.Text);
                AddDefaultValues = false;
            }

            KompSenast1.Focus();
        }

        /// <summary>
        /// Writes all three boxes, parsed with StringToDouble, into the same field ids Initialize
        /// read for this type. It does nothing for a type outside 1 to 8 or a missing form, and the
        /// caller has to run SumCurrentBerakning itself.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case 3:
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(935015022, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935015023, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935015028, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(937015022, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937015023, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937015028, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(939015022, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939015023, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939015028, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(941015022, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941015023, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941015028, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(931010026, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010025, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010024, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(933010026, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010025, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010024, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(370000034, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000036, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000038, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(375000034, KompSenast1.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000036, KompSenast2.Text.StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000038, SalodoPaSkattekonto.Text.StringToDouble(), 1);
                    }
                    break;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // A missing previous value, from a box that never got keyboard focus, fails
            // TryGetValue, so the save goes ahead.
            var tmpBox = sender as TextBox;
            // The box's value was captured on GotKeyboardFocus. Comparing the parsed numbers means
            // reformatting without changing the number, for example "1000" versus "1 000", does
            // not trigger a save and re-sum. The comparison is exact double equality.
            if (tmpBox == null || (oldValues.TryGetValue(tmpBox, out double old) && old == tmpBox.Text.StringToDouble())) return;
            // Saves all three boxes, not only the sender, and then recalculates.
            ProcessDialog(berakning);
            Skatteberakning.Instance.SumCurrentBerakning(false);
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var tmpBox = sender as TextBox;
            if (tmpBox == null)
            {
                return;
            }
            // Records the number rather than the text, so the comparison in TextBox_LostFocus
            // ignores formatting.
            oldValues[tmpBox] = tmpBox.Text.StringToDouble();
        }

        /// <summary>
        /// Return and Down move forward through the controls in LayoutRoot, and Up moves back. Up
        /// and Down use the limited variant. Setting Handled keeps the text box from also acting on
        /// these keys itself.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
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
            }
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Cancel has no explicit DialogResult. It goes through WindowClosed, which restores
            // the snapshot. Closing with the title bar button leaves the static flag false, as the
            // constructor set it.
            Cancel = true;
            Close();
        }

        /// <summary>
        /// Does not save anything itself, because values were already written as each box lost
        /// focus. Clearing the flag makes WindowClosed keep them.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }
    }
}
