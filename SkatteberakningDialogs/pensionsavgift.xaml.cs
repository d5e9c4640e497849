/*
 * A WPF dialog that edits the fields of one instance of form 931 (when the calculation type is 1)
 * or form 933 (type 2), using ten numeric text boxes and one check box. The caller constructs it
 * and then calls Initialize, which loads the form fields into the controls. The first call also
 * hooks the text box events and snapshots the values shown. Each committed edit runs
 * ProcessDialog, recalculates through Skatteberakning, and then calls Initialize again to show the
 * results. On close, the static Cancel flag decides whether the snapshot is restored and written
 * back to the form.
 */
namespace SkatteberakningDialogs
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using WinSkattDialogs;
    using WinSkattMainClass;

    /// <summary>
    /// Interaction logic for Pensionsavgift.xaml
    /// </summary>
    public partial class Pensionsavgift : Window
    {
        /// <summary>
        /// Flag to determine pressed cancel button
        /// </summary>
        public static bool Cancel;

        /// <summary>
        /// The value each text box held when it got keyboard focus
        /// </summary>
        private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();

        /// <summary>
        /// Saves old Boolvalue
        /// </summary>
        private bool? OldBoolValue;

        /// <summary>
        /// Aktuell beräkning
        /// </summary>
        private int berakning;

        /// <summary>
        /// Remembered so that each re-Initialize after an edit passes the same enable state as the
        /// caller's first call.
        /// </summary>
        private bool controlsEnabled;

        // sparar gamla värden för att kunna ångra ändringar vid avbryt+
        private List<string> added = new List<string>();

        // anger om ursprungsvärden ska sparas
        private bool AddDefaultValues = true;

        /// <summary>
        /// Initializes a new instance of the Pensionsavgift class.
        /// Konstruktor
        /// </summary>
        /// <param name="tmpWindow">the parent window</param>
        public Pensionsavgift(Window tmpWindow)
        {
            // Cancel is static and shared by every instance, so each new dialog resets it before
            // the user can press either button.
            this.InitializeComponent();
            Cancel = false;
            if (tmpWindow != null)
            {
                // Offsets the top-left corner 166 units up and 325 units left of the parent's
                // centre. The dialog appears centred on the parent when its size is twice those
                // offsets.
                this.Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - 166;
                this.Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 325;
            }
            else
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // Paired with the Deinitialize call in WindowClosed.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// used to handle the different values
        /// </summary>
        public void ProcessDialog()
        {
            // Writes the controls back to the form chosen by berakning. Any other value, or a form
            // that does not exist for instance 1, writes nothing.
            switch (this.berakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Initialize shows field 2 plus field 13 in Text1 and shows field 13 alone
                        // in Text4, so subtracting Text4 here restores field 2. Example: field 2 =
                        // 1000 and field 13 = 200 show as Text1 = 1200 and Text4 = 200, which
                        // write back 1000. If the user changes Text1 to 1500, field 2 becomes
                        // 1300.
                        WinSkattMain.Instance.AnyForm.SetField(931000002, FormatString.StringToDouble(Text1.Text) - FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000003, FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000004, FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000013, FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000005, FormatString.StringToDouble(Text5.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000006, FormatString.StringToDouble(Text6.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000007, FormatString.StringToDouble(Text7.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000008, FormatString.StringToDouble(Text8.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000009, FormatString.StringToDouble(Text9.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931000010, FormatString.StringToDouble(Text10.Text), 1);
                        // The check box is stored as 1 or 0. An unchecked or indeterminate (null)
                        // box both write 0.
                        WinSkattMain.Instance.AnyForm.SetField(931000011, (Box1.IsChecked == true) ? 1 : 0, 1);
                    }

                    break;

                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        // Same mapping as the form 931 branch, including the Text1 minus Text4
                        // split, applied to form 933.
                        WinSkattMain.Instance.AnyForm.SetField(933000002, FormatString.StringToDouble(Text1.Text) - FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000003, FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000004, FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000013, FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000005, FormatString.StringToDouble(Text5.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000006, FormatString.StringToDouble(Text6.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000007, FormatString.StringToDouble(Text7.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000008, FormatString.StringToDouble(Text8.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000009, FormatString.StringToDouble(Text9.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000010, FormatString.StringToDouble(Text10.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933000011, (Box1.IsChecked == true) ? 1 : 0, 1);
                    }

                    break;

            }
        }

        /// <summary>
        /// Sätt upp alla TextBox Events
        /// </summary>
        private void SetupEvents()
        {
            // Only called on the first Initialize of a session, so the re-Initialize after every
            // edit does not attach the same events again. WindowClosed removes them.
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
        }

        /// <summary>
        /// Enable or disable the editable controls
        /// </summary>
        private void DisableEnableControls(bool setFocus)
        {
            // Only these four boxes follow controlsEnabled. The other six keep whatever state they
            // already have.
            this.Text1.IsEnabled = this.controlsEnabled;
            this.Text2.IsEnabled = this.controlsEnabled;
            this.Text6.IsEnabled = this.controlsEnabled;
            this.Text7.IsEnabled = this.controlsEnabled;
            // Focus is placed only on the first Initialize; after an edit it stays where the user
            // moved it.
            if (!setFocus)
            {
                return;
            }

            // Ok gets focus first, so a dialog with disabled boxes still has a focused control.
            // When editing is allowed, focus then moves on to Text1.
            this.Ok_Button.Focus();
            if (this.controlsEnabled)
            {
                this.Text1.Focus();
            }
        }

        /// <summary>
        /// Callback when the dialog is loaded
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Registers the loaded dialog with the shared initialize manager.
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Callback when the dialog is initialized
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is the last entry in the OwnedWindows of TestSkatteBerakning when that
            // window exists, otherwise of the main window. When that window owns nothing, it
            // becomes the owner itself.
            if (WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMain.Instance.MainWindow;
                }
                else
                {
                    this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
                }
            }
            else
            {
                if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
                }
                else
                {
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
                }
            }
        }

        /// <summary>
        /// Callback when dialog is closed
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void WindowClosed(object sender, EventArgs e)
        {
            // Undoes every SetupEvents registration so the form no longer handles these text boxes
            // after the window is gone.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text9);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text10);
            
            // Edits were already written to the form as they were committed, so cancelling has to
            // put the snapshot from the first Initialize back into the controls. It then writes
            // them through ProcessDialog and recalculates, which returns the form to its values at
            // opening.
            if (Cancel)
            {
                this.Text1.Text = this.added[0];
                this.Text2.Text = this.added[1];
                this.Text3.Text = this.added[2];
                this.Text4.Text = this.added[3];
                this.Text5.Text = this.added[4];
                this.Text6.Text = this.added[5];
                this.Text7.Text = this.added[6];
                this.Text8.Text = this.added[7];
                this.Text9.Text = this.added[8];
                this.Text10.Text = this.added[9];
                // Restoring the check box together with the texts keeps field 11 consistent with
                // the snapshot.
                this.Box1.IsChecked = this.OldBoolValue;

                this.ProcessDialog();
                if (SkatteberakningMain.Skatteberakning.Instance != null)
                {
                    SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                }
                else                           // 102 default
                { 
                    // Used when no calculation instance exists, creating calculation 102 rather
                    // than summing a current one.
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                }
            }
            
            // Clearing the snapshot and re-arming AddDefaultValues makes a later Initialize on
            // this instance take a fresh snapshot and hook the events again.
            added.Clear();
            this.AddDefaultValues = true;
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Initialize the dialog
        /// </summary>
        /// <param name="enableControls">Flag to determine if controls should be enabled</param>
        /// <param name="typeOfBerakning">The type of calculation</param>
        public void Initialize(bool enableControls, int typeOfBerakning)
        {
            bool firstInitialize = this.AddDefaultValues;
            if (this.AddDefaultValues)
            {
                this.SetupEvents();
            }

            // Stored for ProcessDialog and for the re-Initialize calls made by the event handlers.
            this.berakning = typeOfBerakning;
            this.controlsEnabled = enableControls;

            // A type other than 1 or 2, or a missing form, leaves the controls as they are.
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Text1 shows the sum of fields 2 and 13, while Text4 shows field 13 on
                        // its own. ProcessDialog undoes this split when writing back.
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000002, 1) + WinSkattMain.Instance.AnyForm.GetField(931000013, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000003, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000004, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000013, 1));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000005, 1));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000006, 1));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000007, 1));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000008, 1));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000009, 1));
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000010, 1));
                        // Only a field value of exactly 1 checks the box. Any other number,
                        // including 2 or a fraction, leaves it unchecked.
                        if (WinSkattMain.Instance.AnyForm.GetField(931000011, 1) == 1)
                        {
                            Box1.IsChecked = true;
                        }
                        else
                        {
                            Box1.IsChecked = false;
                        }
                    }

                    break;

                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        // Mirrors the form 931 branch for form 933, with the same sum shown in
                        // Text1.
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000002, 1) + WinSkattMain.Instance.AnyForm.GetField(933000013, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000003, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000004, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000013, 1));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000005, 1));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000006, 1));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000007, 1));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000008, 1));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000009, 1));
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000010, 1));
                        if (WinSkattMain.Instance.AnyForm.GetField(933000011, 1) == 1)
                        {
                            Box1.IsChecked = true;
                        }
                        else
                        {
                            Box1.IsChecked = false;
                        }
                    }

                    break;
            }

            // The snapshot is taken after the form values are loaded and only once per session. It
            // therefore holds what the dialog showed at opening, not the values after later edits.
            if (this.AddDefaultValues)
            {
                this.added.Add(this.Text1.Text);
                this.added.Add(this.Text2.Text);
                this.added.Add(this.Text3.Text);
                this.added.Add(this.Text4.Text);
                this.added.Add(this.Text5.Text);
                this.added.Add(this.Text6.Text);
                this.added.Add(this.Text7.Text);
                this.added.Add(this.Text8.Text);
                this.added.Add(this.Text9.Text);
                this.added.Add(this.Text10.Text);
                this.OldBoolValue = this.Box1.IsChecked;
                this.AddDefaultValues = false;
            }

            // Focus is set only on the first call, so refreshing after an edit does not pull focus
            // away from the box the user moved to.
            DisableEnableControls(firstInitialize);
            if (firstInitialize)
                GeneralDialogFunctions.SetFocusOnFirstOpenField(LayoutRoot.Children);
        }

        /// <summary>
        /// Callback when a text box loses focus
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Shared handler for all ten boxes.
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                double previous;
                // A box with no recorded entry value counts as changed. Otherwise the parsed
                // numbers are compared rather than the text, so a change that parses to the same
                // number does not trigger recalculation.
                if (!this.oldValues.TryGetValue(tb, out previous) || previous != FormatString.StringToDouble(tb.Text))
                {
                    // Writes every control, not only this box, to the form and then recalculates.
                    this.ProcessDialog();

                    if (SkatteberakningMain.Skatteberakning.Instance != null)
                    {
                        SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                    }
                    else  // 102 default
                    { 
                        SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                    }

                    // Reloads all controls from the form, so values that the recalculation changed
                    // appear at once. Because AddDefaultValues is already false, neither the
                    // snapshot nor the events are touched.
                    this.Initialize(controlsEnabled, berakning);
                }
            }
        }

        /// <summary>
        /// Handle event When the Box1 check box is clicked
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void Box1_Click(object sender, RoutedEventArgs e)
        {
            // Click is raised after the toggle, so IsChecked below already holds the new state.
            CheckBox tb = sender as CheckBox;
            if (tb == null)
            {
                return;
            }

            // Copy the stuff from 535 from the underlag to the privat pensionsavgift
            double aterstallningLigafall = 0;

            // Sums only when the box has just been unchecked and the first instance of form 535 is
            // linked to form 102, instance 1. In every other case Text2 is set to 0.
            if (!Box1.IsChecked.Value && WinSkattMain.Instance.AnyForm.FormModel.IsLinkedTo(535, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(535), 102, 1))
            {
                // Visits every instance of form 535, starting from the first and stopping when the
                // next number returned is 0.
                for (long multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(535); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(535, multNo))
                {
                    // Steps by 3 from field 4 to field 25, giving eight fields per instance: 4, 7,
                    // 10, 13, 16, 19, 22 and 25.
                    for (long i = 535000004; i <= 535000025; i += 3)
                    {
                        // Only values under 1000 are added, and negatives are included. Example:
                        // values 500, 1200 and 300 in one instance add 800.
                        if (WinSkattMain.Instance.AnyForm.GetField(i, multNo) < 1000)
                        {
                            aterstallningLigafall += WinSkattMain.Instance.AnyForm.GetField(i, multNo);
                        }
                    }
                }
            }

            // Overwrites Text2 whatever it held before. ProcessDialog then stores the new value in
            // field 3.
            Text2.Text = WinSkattForm.FormatInput(aterstallningLigafall);

            // The same commit sequence as a text box edit: write, recalculate, reload.
            this.ProcessDialog();

            if (SkatteberakningMain.Skatteberakning.Instance != null)
            {
                SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
            }
            else  // 102 default
            { 
                SkatteberakningMain.Skatteberakning.CreateBerakning(102);
            }

            this.Initialize(controlsEnabled, berakning);
        }

        /// <summary>
        /// Callback method when a key is pressed
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Key event arguments</param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            // Enter and the arrow keys move focus instead of editing. Leaving the box raises
            // LostFocus, which commits the value. Other keys reach the text box unchanged.
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    // Marking the key handled stops the box or its parents from acting on the same
                    // key as well.
                    e.Handled = true;
                    break;
                case Key.Up:
                    // Up uses the limited navigation in the previous direction, and Down uses its
                    // default direction.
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
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                // Overwrites any earlier entry for this box, so LostFocus always compares against
                // the value held when focus last arrived.
                this.oldValues[tb] = FormatString.StringToDouble(tb.Text);
            }
        }

        /// <summary>
        /// Avbrytknappen klickad
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Set before Close because WindowClosed, which runs during Close, reads this flag to
            // decide whether to restore the snapshot.
            Cancel = true;
            this.Close();
        }

        /// <summary>
        /// Okknappen klickad
        /// </summary>
        /// <param name="sender">Reference to the object that raised the event</param>
        /// <param name="e">Routed event arguments</param>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Closing through the window frame keeps the false set by the constructor.
            Cancel = false;
            // Edits are already in the form, so Ok only closes the window, and WindowClosed skips
            // the restore.
            this.Close();
        }
    }
}
