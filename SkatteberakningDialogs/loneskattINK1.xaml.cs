/*
 * A modal dialog that edits four values of a tax calculation, reading them from form 931 or 933
 * depending on the calculation type and writing them back field by field. The first call to
 * Initialize loads the boxes, wires textbox events and snapshots the texts. Each later edit that
 * changes a value is pushed to the form through ProcessDialog, the sum is recomputed and the boxes
 * are reloaded. On cancel, WindowClosed restores the snapshot and pushes it back, so the four
 * fields return to their opening values, while OK keeps the edits already written.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using WinSkattForm = CommonWinSkattFunctions.WinSkattForm;

namespace SkatteberakningDialogs
{
    public partial class LoneskattINK1
    {
        /// <summary>
        /// Static, so it is shared by all instances and keeps the last button pressed after the
        /// window has closed. The constructor clears it, so closing the window without a button
        /// keeps the edits.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// Holds the numeric value each box had when it got keyboard focus, so TextBox_LostFocus
        /// can skip recalculation when the value did not change.
        /// </summary>
        Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();
        /// <summary>
        /// Decides whether Text2 to Text4 are editable; Text1 is never enabled or disabled by this
        /// dialog.
        /// </summary>
        bool enableControls;

        /// <summary>
        /// Stores the texts of Text1 to Text4, in that order, as first loaded. WindowClosed reads
        /// indexes 0 to 3 on cancel, so Initialize must have run before the window closes with
        /// Cancel set.
        /// </summary>
        List<string> added = new List<string>();
        /// <summary>
        /// Stays true until the first Initialize, which wires the textbox events and takes the
        /// snapshot. It is set back to true on close and after base data is accepted.
        /// </summary>
        bool AddDefaultValues = true;

        public LoneskattINK1(Window tmpWindow)
        {
            InitializeComponent();
            Cancel = false;

            /* Get values from parent window */
            /************************************/
            Top = (tmpWindow.Top + (tmpWindow.ActualHeight / 2.0)) - 117.5;
            Left = (tmpWindow.Left + (tmpWindow.ActualWidth / 2.0)) - 186;
            /************************************/

            //Window zoom
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        } // WindowLoaded

        void WindowInitialized(object sender, EventArgs e)
        {
            // With no owned windows, the calculation window becomes the owner; otherwise the last
            // window in its OwnedWindows list does, so this dialog stacks above that one.
            if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
            }
            else
            {
                Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[
                    WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }//WindowInitialized

        void WindowClosed(object sender, EventArgs e)
        {
            // Undoes SetupEvents for each box, which is why the next Initialize after a close must
            // wire the events again.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            
            // Edits were already written to the form on each LostFocus, so cancelling puts the
            // snapshot texts back, writes them to the form and recomputes the sum.
            if (Cancel)
            {
                Text1.Text = added[0];
                Text2.Text = added[1];
                Text3.Text = added[2];
                Text4.Text = added[3];
                ProcessDialog((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
                SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
            }
            // Clearing the snapshot and resetting the flag make the next Initialize take a fresh
            // snapshot and wire the events again.
            added.Clear();
            AddDefaultValues = true;

            //Window zoom
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        public void Initialize(int typeOfBerakning, bool controlsToEnable)
        {
            if (AddDefaultValues) SetupEvents();
            // Captured before the flag is cleared below, so SetupControls moves focus only on the
            // first call.
            bool firstInitialize = AddDefaultValues;

            enableControls = controlsToEnable;
            switch (typeOfBerakning)
            {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Fysiker:
                    // If the form does not exist, the boxes keep the text they already had;
                    // calculation types other than these two load nothing.
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010005, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010006, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010007, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010011, 1));
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.FysikerNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010005, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010006, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010007, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010011, 1));
                    }
                    break;
            }

            if (AddDefaultValues)
            {
                added.Add(Text1.Text);
                added.Add(Text2.Text);
                added.Add(Text3.Text);
                added.Add(Text4.Text);
                AddDefaultValues = false;
            }

            SetupControls(firstInitialize);
        }

        void SetupControls(bool setFocus)
        {
            Text2.IsEnabled = enableControls;
            Text3.IsEnabled = enableControls;
            Text4.IsEnabled = enableControls;

            // Focus is placed only on the first Initialize; after an edit it stays where the user
            // moved it.
            if (!setFocus)
                return;
            if (enableControls)
                Text2.Focus();
            else
                Ok_Button.Focus();
        }

        /// <summary>
        /// Mirrors Initialize: each box is parsed with StringToDouble and written to the same field
        /// it was read from. Other calculation types write nothing.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Fysiker:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(931010005, CoreCommonTypes.FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010006, CoreCommonTypes.FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010007, CoreCommonTypes.FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010011, CoreCommonTypes.FormatString.StringToDouble(Text4.Text), 1);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.FysikerNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(933010005, CoreCommonTypes.FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010006, CoreCommonTypes.FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010007, CoreCommonTypes.FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010011, CoreCommonTypes.FormatString.StringToDouble(Text4.Text), 1);
                    }
                    break;
            }
        }

        void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
        }

        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null) return;

            switch (e.Key)
            {
                // Moving focus away makes the box lose focus, which starts the recalculation in
                // TextBox_LostFocus; Handled stops the key's default action.
                case Key.Return:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                case Key.Up:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children,
                        FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case Key.Down:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        } // TextBox_KeyDown

        void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Returns early when the value recorded at focus and the current text parse to the
            // same number. A box with no recorded value always goes on to recalculate.
            if (tb == null || (oldValues.TryGetValue(tb, out double old) && old == CoreCommonTypes.FormatString.StringToDouble(tb.Text))) return;
            // Order matters: the fields are written before the sum is recomputed, and Initialize
            // then reloads the boxes from the form. Because the flag is already false, it neither
            // wires the events again nor retakes the snapshot.
            ProcessDialog((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
            SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
            Initialize((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning, enableControls);
        } // TextBox_LostFocus

        void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null) return;
            oldValues[tb] = CoreCommonTypes.FormatString.StringToDouble(tb.Text);
        } // TextBox_GotKeyboardFocus

        void Grunddata_Click(object sender, RoutedEventArgs e)
        {
            Grunddata DgNyINK;
            DgNyINK = new Grunddata(this);
            DgNyINK.Initialize((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning);
            DgNyINK.ShowDialog();

            // Grunddata.Cancel is a static field read after ShowDialog returns.
            if (!Grunddata.Cancel)
            {
                DgNyINK.ProcessDialog();
                SkatteberakningMain.Skatteberakning.Instance.SumCurrentBerakning(false);
                // The base data was accepted, so the snapshot is cleared and AddDefaultValues set,
                // and the Initialize call below refills it from the reloaded boxes.
                added.Clear();
                AddDefaultValues = true;
                Initialize((int)SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning, enableControls);
            }
            DgNyINK = null;
        }

        void Avbryt(object sender, RoutedEventArgs e)
        {
            // Set before Close so that WindowClosed sees it and restores the snapshot.
            Cancel = true;
            Close();
        }

        void Ok(object sender, RoutedEventArgs e)
        {
            // With Cancel false, WindowClosed leaves the edits already written to the form as they
            // are.
            Cancel = false;
            Close();
        }
    }
}
