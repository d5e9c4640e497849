/*
 * WPF dialog that shows a breakdown of a capital amount taken from form 931 or 933. When the total
 * is negative, it also shows 30% of the first 100000 and 21% of the rest. The constructor places
 * the window and starts zooming, WindowInitialized picks the owner, and the caller then runs
 * Initialize to fill the six text boxes. Textbox events are set up in Initialize and cleared in
 * WindowClosed. The static Cancel records which button closed the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CommonWinSkattFunctions;
using WinSkattDialogs;
using static WinSkattDialogs.GeneralDialogFunctions;

using CoreCommonTypes;
using WinSkattMainClass;

namespace SkatteberakningDialogs
{
    public partial class SpecKapital : System.Windows.Window
    {
        /// <summary>
        /// Static, so it is shared by all instances and keeps the result of whichever dialog closed
        /// last.
        /// </summary>
        public static bool Cancel = false;

        public SpecKapital(Window tmpWindow)
        {
            InitializeComponent();
            if (tmpWindow != null)
            {
                // Placed relative to the centre of the given window, moved up 140 and left 201.
                // With no window, the dialog is centred on the screen.
                this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 140;
                this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 201;
            }
            else
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            
            // Paired with Deinitialize in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
        }

        //-************************************************************************
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is the last window owned by the main window, or the main window itself if
            // it owns none. When TestSkatteBerakning is set, the same rule is applied to that
            // window instead.
            if (WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                    this.Owner = WinSkattMain.Instance.MainWindow;
                else
                    this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
            else
            {
                if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
                else
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Undoes the SetupEvents calls made in Initialize for all six boxes.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);

            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// typeOfBerakning 1 reads form 931 and 2 reads form 933. Any other value, or a missing
        /// form, leaves the boxes empty; only the events are set up and the focus moved.
        /// </summary>
        public void Initialize(bool enableControls, int typeOfBerakning)
        {
            SetupEvents();
            switch (typeOfBerakning)
            {
                case 1:
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                        {
                            double tmpKapital = 0.0;
                            // With controls disabled, the total is the sum of the two shown parts,
                            // each parsed back from its formatted text. Otherwise the total comes
                            // straight from field 931015017, and Text1 and Text2 stay empty.
                            if (enableControls == false)
                            {
                                Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030100, 1), true);
                                Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931030021, 1) - WinSkattMain.Instance.AnyForm.GetField(931030022, 1), true);
                                tmpKapital = Text1.Text.StringToLong() + Text2.Text.StringToLong();
                            }
                            else
                                tmpKapital = WinSkattMain.Instance.AnyForm.GetField(931015017, 1);
                            Text3.Text = WinSkattForm.FormatInput(tmpKapital, true);
                            // Only a negative total fills the lower boxes. For example, −150000
                            // gives 30% of 100000 = 30000 and 21% of 50000 = 10500, and their sum
                            // goes in Text6.
                            if (tmpKapital < 0)
                            {
                                Text4.Text = WinSkattForm.FormatInput(CTMath.MinValue(CTMath.AbsValue(tmpKapital), 100000) * 0.3, true);
                                Text5.Text = WinSkattForm.FormatInput(CTMath.PosValue((CTMath.AbsValue(tmpKapital) - 100000) * 0.21), true);
                                tmpKapital = Text4.Text.StringToLong() + Text5.Text.StringToLong();
                                Text6.Text = WinSkattForm.FormatInput(tmpKapital, true);
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        // Same steps as case 1, using the fields of form 933.
                        if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                        {
                            double tmpKapital = 0.0;
                            if (enableControls == false)
                            {
                                Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030100, 1), true);
                                Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933030021, 1) - WinSkattMain.Instance.AnyForm.GetField(933030022, 1), true);
                                tmpKapital = Text1.Text.StringToLong() + Text2.Text.StringToLong();
                            }
                            else
                                tmpKapital = WinSkattMain.Instance.AnyForm.GetField(933015017, 1);
                            Text3.Text = WinSkattForm.FormatInput(tmpKapital, true);
                            if (tmpKapital < 0)
                            {
                                Text4.Text = WinSkattForm.FormatInput(CTMath.MinValue(CTMath.AbsValue(tmpKapital), 100000) * 0.3, true);
                                Text5.Text = WinSkattForm.FormatInput(CTMath.PosValue((CTMath.AbsValue(tmpKapital) - 100000) * 0.21), true);
                                tmpKapital = Text4.Text.StringToLong() + Text5.Text.StringToLong();
                                Text6.Text = WinSkattForm.FormatInput(tmpKapital, true);
                            }
                        }
                    }
                    break;
            }
            // OK gets the focus whichever branch ran.
            Ok_Button.Focus();
        }

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text6);
        }

        /// <summary>
        /// Return moves the focus to the next control, and Up and Down move within limits. Setting
        /// Handled stops the text box from also handling the key. Senders that are not TextBoxes
        /// are ignored.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textSender = sender as TextBox;
            if (textSender == null)
                return;
            switch (e.Key)
            {
                case Key.Return:
                    {
                        GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                        e.Handled = true;
                    }
                    break;
                case Key.Up:
                    {
                        GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    {
                        GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                        e.Handled = true;
                    }
                    break;
                default:
                    break;
            }
        }

        //-************************************************************************
        // S Event
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Cancel is set before Close, so it is already set when the dialog's closing handlers
            // run.
            Cancel = true;
            Close();
        }

        // S Event
        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }

    }
}
