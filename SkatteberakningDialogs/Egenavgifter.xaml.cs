/*
 * Dialog that edits four values of form 931 or form 933, the form being chosen by the calculation
 * type, and recalculates after each edit. Initialize copies the form fields into Text1 to Text4;
 * on its first call it also hooks the shared textbox events and takes a snapshot of the four
 * texts. When a box loses focus with a changed number, ProcessDialog writes all four boxes back,
 * Skatteberakning sums again and Initialize reads the new values. Because edits are written
 * straight away, a cancelled close makes WindowClosed restore the snapshot and recalculate. The
 * button opens SpecEgenavgifter and takes a new snapshot after an accepted change.
 */
namespace SkatteberakningDialogs
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using SkatteberakningMain;
    using WinSkattDialogs;
    using WinSkattMainClass;

    /// <summary>
    /// Interaction logic for Egenavgifter.xaml
    /// </summary>
    public partial class Egenavgifter : System.Windows.Window
    {
        /// <summary>
        /// Static, so every instance shares it. The constructor and Ok set it to false and Avbryt
        /// sets it to true; WindowClosed reads it. Closing the window any other way leaves it
        /// false, so that close behaves like OK.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// Keyed by textbox, this holds the number each box held when it last got keyboard focus.
        /// TextBox_LostFocus compares against it.
        /// </summary>
        private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();
        private bool enableControls;
        /// <summary>
        /// Holds the four box texts as they were when the snapshot was taken. WindowClosed writes
        /// them back on Cancel.
        /// </summary>
        private List<string> added = new List<string>();
        /// <summary>
        /// True until Initialize has set up events and taken the snapshot. It is set back to true
        /// on close and after an accepted SpecEgenavgifter change, so that the next Initialize does
        /// both steps again.
        /// </summary>
        private bool AddDefaultValues = true;

        public Egenavgifter(System.Windows.Window tmpWindow)
        {
            this.InitializeComponent();
            Cancel = false;

            // Places the dialog relative to the centre of tmpWindow, using tmpWindow's current
            // actual size.
            this.Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - 133.5;
            this.Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 197.5;

            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, System.EventArgs e)
        {
            // The owner is the test calculation window itself, or else the last entry in its
            // OwnedWindows, so the dialog belongs to the most recent window that window owns.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            // Undoes the SetupDialogTextboxEvents calls made by SetupEvents on every close,
            // whether the dialog was accepted or cancelled.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);

            // Edits were already written to the form when each box lost focus. Cancel therefore
            // puts the snapshot texts back, writes them through ProcessDialog and sums again. This
            // needs a previous Initialize, because added must hold four entries.
            if (Cancel)
            {
                this.Text1.Text = this.added[0];
                this.Text2.Text = this.added[1];
                this.Text3.Text = this.added[2];
                this.Text4.Text = this.added[3];

                this.ProcessDialog((int)Skatteberakning.Instance.typeOfBerakning);
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }

            // Resetting here means the next Initialize on this instance hooks events and takes a
            // new snapshot.
            this.added.Clear();
            this.AddDefaultValues = true;
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Reads fields 1, 4, 10 and 12 of form 931 or 933 (multiple 1) into the four boxes, with
        /// Text4 formatted using the extra true argument. Any other calculation type, or a form
        /// that does not exist, leaves the boxes unchanged. controlsToEnable decides whether Text2
        /// and Text3 can be edited.
        /// </summary>
        public void Initialize(int typeOfBerakning, bool controlsToEnable)
        {
            // Captured before the flag is cleared below, so focus is set only on the first call.
            // Re-reads after an edit leave focus where the user moved it.
            bool firstInitialize = this.AddDefaultValues;
            if (this.AddDefaultValues)
            {
                this.SetupEvents();
            }

            this.enableControls = controlsToEnable;

            switch (typeOfBerakning)
            {
                case (int)Skatteberakning.TypeOfBerakning.Fysiker:
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                        {
                            this.Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010001, 1));
                            this.Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010004, 1));
                            this.Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010010, 1));
                            this.Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010012, 1), true);
                        }
                    }

                    break;

                case (int)Skatteberakning.TypeOfBerakning.FysikerNY:
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                        {
                            this.Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010001, 1));
                            this.Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010004, 1));
                            this.Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010010, 1));
                            this.Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010012, 1), true);
                        }
                    }

                    break;
            }

            // The snapshot is taken after the boxes are filled, so it holds the form values as
            // they stood at the first call.
            if (this.AddDefaultValues)
            {
                this.added.Clear();

                this.added.Add(this.Text1.Text);
                this.added.Add(this.Text2.Text);
                this.added.Add(this.Text3.Text);
                this.added.Add(this.Text4.Text);

                this.AddDefaultValues = false;
            }

            this.SetupControls(firstInitialize);
        }

        private void SetupControls(bool setFocus)
        {
            // Only Text2 and Text3 follow enableControls; Text1 and Text4 keep their enabled state
            // from the layout.
            this.Text2.IsEnabled = this.enableControls;
            this.Text3.IsEnabled = this.enableControls;

            // Focus goes to the first editable box, or to OK when nothing can be edited, except
            // when re-reading after an edit, where focus stays where the user moved it.
            if (!setFocus)
            {
                return;
            }

            if (this.enableControls)
            {
                this.Text2.Focus();
            }
            else
            {
                this.Ok_Button.Focus();
            }
        }

        /// <summary>
        /// Writes all four boxes back to the form picked by typeOfBerakning, each text turned into
        /// a number by FormatString.StringToDouble. Nothing is written for other types or when that
        /// form does not exist.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case (int)Skatteberakning.TypeOfBerakning.Fysiker:
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931010001, FormatString.StringToDouble(this.Text1.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931010004, FormatString.StringToDouble(this.Text2.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931010010, FormatString.StringToDouble(this.Text3.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931010012, FormatString.StringToDouble(this.Text4.Text));
                        }
                    }

                    break;

                case (int)Skatteberakning.TypeOfBerakning.FysikerNY:
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933010001, FormatString.StringToDouble(this.Text1.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933010004, FormatString.StringToDouble(this.Text2.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933010010, FormatString.StringToDouble(this.Text3.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933010012, FormatString.StringToDouble(this.Text4.Text));
                        }
                    }

                    break;
            }
        }

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Return moves focus to the next control, while Up and Down move it back or forward
            // within LayoutRoot's children. Marking these keys handled stops any further handling
            // of them, and other keys pass through.
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // oldValues holds the number each box had when it got keyboard focus. If the numeric
            // value is unchanged, nothing is written and no recalculation runs.
            if (textBox == null || (this.oldValues.TryGetValue(textBox, out double old) && old == FormatString.StringToDouble(textBox.Text)))
            {
                // A box with no stored entry, such as one that never got keyboard focus, is always
                // processed. Example: a box that held 500 when focused and still reads 500 does
                // nothing, while changing it to 600 writes all four boxes.
                return;
            }

            this.ProcessDialog((int)Skatteberakning.Instance.typeOfBerakning);
            Skatteberakning.Instance.SumCurrentBerakning(false);
            // Because AddDefaultValues is false here, this re-read neither hooks events again nor
            // retakes the snapshot, so Cancel still returns to the values first shown.
            this.Initialize((int)Skatteberakning.Instance.typeOfBerakning, this.enableControls);
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Recorded on every focus gain, so the comparison in TextBox_LostFocus is always
            // against the value at the start of the current edit.
            this.oldValues[textBox] = FormatString.StringToDouble(textBox.Text);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SpecEgenavgifter specEgenavgifter = new SpecEgenavgifter();
            specEgenavgifter.Initialize((int)Skatteberakning.Instance.typeOfBerakning);

            specEgenavgifter.ShowDialog();

            // An accepted change is written and summed. Setting AddDefaultValues then makes
            // Initialize take a new snapshot, so a later Cancel of this dialog returns to the
            // values after the change rather than before it.
            if (!SpecEgenavgifter.Cancel)
            {
                specEgenavgifter.ProcessDialog();

                Skatteberakning.Instance.SumCurrentBerakning(false);
                this.AddDefaultValues = true;
                this.Initialize((int)Skatteberakning.Instance.typeOfBerakning, this.enableControls);
            }

            specEgenavgifter = null;
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Only the flag is set here; WindowClosed does the restoring when Close runs.
            Cancel = true;
            this.Close();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            this.Close();
        }
    }
}
