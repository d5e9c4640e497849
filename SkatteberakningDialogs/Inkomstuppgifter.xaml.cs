/*
 * WPF dialog that shows seven income amounts read from page 1 of form 931 or 933, chosen by the
 * calculation type, and writes edits straight back to that form. Initialize loads the boxes and,
 * on its first call after the dialog opens, saves a copy of their text in added. When a box loses
 * focus with a changed numeric value, ProcessDialog writes all seven values, Skatteberakning
 * recomputes its sums and Initialize reloads the boxes. Avbryt and Ok set the static Cancel flag
 * before closing. WindowClosed uses that flag to restore the saved copy and write it back, so
 * cancelling undoes edits already pushed into the form.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormMode;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using CoreUtilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattDialogs;
using WinSkattInfo;
using WinSkattMainClass;

using SkatteberakningMain;


namespace SkatteberakningDialogs
{
    public partial class Inkomstuppgifter : Window
    {
        /// <summary>
        /// Static, so every instance shares it. The constructor resets it, and the two buttons set
        /// it just before Close so WindowClosed can tell which one closed the window. Closing any
        /// other way keeps the value it already had, which is false after construction.
        /// </summary>
        public static Boolean Cancel = false;
        public Boolean EnableControlsDialog;
        /// <summary>
        /// Numeric value each box held when it got keyboard focus; on focus loss it is compared
        /// with the current value so an unchanged box skips recomputation.
        /// </summary>
        private Dictionary<TextBox, Double> oldValues = new Dictionary<TextBox, Double>();
        /// <summary>
        /// Copy of the seven box texts in Text1 to Text7 order, taken on the first Initialize; on
        /// cancel, WindowClosed restores the boxes from it by index.
        /// </summary>
        private List<String> added = new List<String>();
        /// <summary>
        /// Stays true until the copy is taken; EnableControls also uses it so that initial focus is
        /// set only on that first call.
        /// </summary>
        Boolean AddDefaultValues = true;

        public Inkomstuppgifter(Window tmpWindow)
        {            
            InitializeComponent();
            Cancel = false;
            // Centres a 315 by 323 dialog on the calling window. For example, with Top 100 and
            // ActualHeight 600 the dialog's Top is 100 + 300 - 161.5 = 238.5.
            Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - (323.000 / 2);
            Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - (315.000 / 2);

            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        #region Window Functions
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // Puts the dialog on top of the most recently owned window of the calculation window,
            // so it sits above any dialog already open there; when none is open, the calculation
            // window itself becomes the owner.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count > 0)
            {
                Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
            else
            {
                Owner = WinSkattMain.Instance.TestSkatteBerakning;
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Removes the handlers that SetupEvents attached to each box.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);

            // The copy must hold seven entries, which it does once Initialize has run. The
            // restored text is written back to the form and the sums are recomputed, which undoes
            // edits that focus loss already committed.
            if (Cancel == true)
            {
                Text1.Text = added[0];
                Text2.Text = added[1];
                Text3.Text = added[2];
                Text4.Text = added[3];
                Text5.Text = added[4];
                Text6.Text = added[5];
                Text7.Text = added[6];

                ProcessDialog((Int32)Skatteberakning.Instance.typeOfBerakning);
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }


            // Reset so that the next Initialize after the dialog reopens takes a fresh copy.
            added.Clear();
            AddDefaultValues = true;
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion

        #region Initialize (functions)
        public void Initialize(Int32 typeOfBerakning, Boolean enableControls)
        {
            // SetupEvents runs on every call, including the reloads triggered from
            // TextBox_LostFocus.
            SetupEvents();
            EnableControlsDialog = enableControls;
            EnableControls();
            // Only types 1 and 2 load values; any other type, or a missing form, leaves the boxes
            // with their current text. Text6 and Text7 are formatted with an extra true argument
            // that the other five boxes do not get.
            switch (typeOfBerakning)
            {
                case 1: // Preliminärskattberäkning
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(931,1))
                        {
                            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015006,1,null));
                            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015009,1,null));
                            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015013, 1, null));
                            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015014, 1, null));
                            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015015, 1, null));
                            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015016, 1, null), true);
                            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931015017, 1, null), true);
                        }
                        break;
                    }
                case 2: // Deklarationsberäkning för brf
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(933,1))
                        {
                            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015006, 1, null));
                            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015009, 1, null));
                            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015013, 1, null));
                            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015014, 1, null));
                            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015015, 1, null));
                            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015016, 1, null), true);
                            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933015017, 1, null), true);
                        }
                        break;
                    }
            }

            // Runs once per opening. Later calls from TextBox_LostFocus find the flag false and
            // keep the existing copy, so cancel returns to the values shown when the dialog first
            // loaded.
            if (AddDefaultValues)
            {
                added.Add(Text1.Text);
                added.Add(Text2.Text);
                added.Add(Text3.Text);
                added.Add(Text4.Text);
                added.Add(Text5.Text);
                added.Add(Text6.Text);
                added.Add(Text7.Text);

                AddDefaultValues = false;
            }
        }

        private void EnableControls()
        {
            // Only Text1 to Text4 and Text7 follow the flag; Text5 and Text6 keep the enabled
            // state the XAML gives them.
            Text1.IsEnabled = EnableControlsDialog;
            Text2.IsEnabled = EnableControlsDialog;
            Text3.IsEnabled = EnableControlsDialog;
            Text4.IsEnabled = EnableControlsDialog;
            Text7.IsEnabled = EnableControlsDialog;

            // After the first Initialize this returns early, so a reload after an edit does not
            // pull focus back to Text1 or the OK button.
            if (!AddDefaultValues)
                return;
            if (EnableControlsDialog)
                Text1.Focus();
            else
                Ok_Button.Focus();
        }

        #endregion

        #region Process dialog (functions)

        /// <summary>
        /// Writes the boxes to the same page 1 fields that Initialize reads, in the same order,
        /// each parsed with StringToDouble. The two field lists must stay in step, or a box would
        /// load from one field and save to another. Other types, or a missing form, write nothing.
        /// </summary>
        public void ProcessDialog(Int32 typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case 1: // Preliminärskattberäkning
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(931,1))
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931015006, FormatString.StringToDouble(Text1.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015009, FormatString.StringToDouble(Text2.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015013, FormatString.StringToDouble(Text3.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015014, FormatString.StringToDouble(Text4.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015015, FormatString.StringToDouble(Text5.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015016, FormatString.StringToDouble(Text6.Text), 1);
                            WinSkattMain.Instance.AnyForm.SetField(931015017, FormatString.StringToDouble(Text7.Text), 1);
                        }
                        break;
                    }
                case 2: // Deklarationsberäkning för brf
                    {
                         if (WinSkattMain.Instance.AnyForm.FormExist(933,1))
                         {
                             WinSkattMain.Instance.AnyForm.SetField(933015006, FormatString.StringToDouble(Text1.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015009, FormatString.StringToDouble(Text2.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015013, FormatString.StringToDouble(Text3.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015014, FormatString.StringToDouble(Text4.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015015, FormatString.StringToDouble(Text5.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015016, FormatString.StringToDouble(Text6.Text), 1);
                             WinSkattMain.Instance.AnyForm.SetField(933015017, FormatString.StringToDouble(Text7.Text), 1);
                         }
                         break;
                    }
            }
        }

        #endregion

        #region Events handling

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox TB = sender as TextBox;

            if (TB == null) return;
            switch (e.Key)
            {
                case Key.Return:
                    // Return moves to the next control in LayoutRoot, and Up and Down use the
                    // limited variant backwards or forwards. Marking the event handled stops the
                    // text box from also processing the key; other keys pass through unchanged.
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

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox EB = sender as TextBox;

            if (EB == null) return;
            // Stored as a parsed number, so texts that parse to the same value count as unchanged;
            // for example, entering with 0 and leaving with 0 skips recomputation.
            oldValues[EB] = FormatString.StringToDouble(EB.Text);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox EB = sender as TextBox;

            // Goes on when the parsed value differs from the one stored at focus, or when none was
            // stored. It then writes all seven boxes, recomputes the sums and reloads the boxes so
            // they show the form's values after recalculation.
            if ((EB == null) || (oldValues.TryGetValue(EB, out Double old) && old == FormatString.StringToDouble(EB.Text))) return;
            ProcessDialog((Int32)Skatteberakning.Instance.typeOfBerakning);
            Skatteberakning.Instance.SumCurrentBerakning(false);
            Initialize((int)Skatteberakning.Instance.typeOfBerakning, EnableControlsDialog);
        }
        #endregion

        #region Button handling functions
        private void SpecTjanst_Click(Object sender, RoutedEventArgs e)
        {
            // Opens a modal child dialog for the current calculation type and passes this dialog
            // as its window; execution waits here until the child closes.
            SpecTjanstForeAvdrag tmpSpecTjanstForeAvdrag = new SpecTjanstForeAvdrag(this);
            tmpSpecTjanstForeAvdrag.Initialize((Int32)Skatteberakning.Instance.typeOfBerakning);

            tmpSpecTjanstForeAvdrag.ShowDialog();
            tmpSpecTjanstForeAvdrag = null;
        }

        private void SpecKapital_Click(Object sender, RoutedEventArgs e)
        {
            // Same as above, except that this constructor takes no window argument.
            SpecfranINK1Kapital tmpSpecKapital = new SpecfranINK1Kapital();
            tmpSpecKapital.Initialize((Int32)Skatteberakning.Instance.typeOfBerakning);

            tmpSpecKapital.ShowDialog();
            tmpSpecKapital = null;
        }

        private void Avbryt(Object sender, RoutedEventArgs e)
        {
            // Set before Close because WindowClosed reads the flag while the window is closing.
            Cancel = true;
            Close();
        }

        private void Ok(Object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }
        #endregion     
    }
}
