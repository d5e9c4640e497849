/*
 * A dialog that shows sixteen values read from one of two forms in the shared WinSkattMain form
 * model, chosen by the calculation type passed to Initialize. The constructor centres the window
 * on the window it is given, the Initialized handler makes the dialog owned by the test
 * calculation window or its last owned window, and Initialize then registers the text boxes and
 * fills them. Enter, Up and Down in a text box move focus between controls. Closing through the
 * buttons records the choice in the static Cancel flag, and WindowClosed removes the text box
 * registrations that SetupEvents added.
 */
#region Using Directives
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
#endregion
using Microsoft.Win32;
using System.Printing;

using WinSkattDialogs;
using CommonWinSkattFunctions;
using CoreFormModel;
using WinSkattMainClass;
namespace SkatteberakningDialogs
{
    public partial class SpecTjanstForeAvdrag : Window
    {
        #region Class Methods
        /// <summary>
        /// Static, so one value is shared by every instance and remains after the window closes.
        /// Avbryt sets it to true and Ok to false. Closing the window any other way leaves the
        /// value from the previous close unchanged.
        /// </summary>
        public static bool Cancel = false;
        #endregion

        #region Constructor
        /// <summary>
        /// The window is placed relative to tmpWindow, which is used only for its position and
        /// size; ownership is set separately in WindowInitialized.
        /// </summary>
        public SpecTjanstForeAvdrag(Window tmpWindow)
        {
            InitializeComponent();

            // The constants are halved by integer division (488/2 = 244, 448/2 = 224) and
            // subtracted from half the source window's size. Example: Top 100 and ActualHeight 800
            // give 100 + (400 - 244) = 256.
            this.Top = tmpWindow.Top + ((tmpWindow.ActualHeight / 2) - (488 / 2));
            this.Left = tmpWindow.Left + ((tmpWindow.ActualWidth / 2) - (448 / 2));

            // Registers this window with the zoom manager singleton; WindowClosed calls
            // Deinitialize with the same window to undo this.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }
        #endregion

        #region WinForm Functions
        #region Control functions
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Adds the window to the dialog initialize manager once its content has loaded.
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }
        private void WindowInitialized(object sender, EventArgs e)
        {
            // With no owned windows the test calculation window becomes the owner. Otherwise the
            // last entry in its OwnedWindows collection is used, so the dialog is owned by a
            // window that is itself owned by it.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
            else
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
        }
        private void WindowClosed(object sender, EventArgs e)
        {
            // Each of the sixteen boxes is passed to ClearDialogTextboxEvents, mirroring the
            // SetupDialogTextboxEvents calls in SetupEvents. A text box added to one list needs
            // adding to the other.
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

            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion
        #endregion

        #region Skatteverket Functions
        #region Initialize
        /// <summary>
        /// typeOfBerakning selects the source form: 1 reads form 931 and 2 reads form 933. Any
        /// other value, or a form for which FormExist returns false, leaves the boxes with their
        /// initial text, but SetupEvents has still run.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            // Runs before any Text property is assigned below, and regardless of which case
            // matches.
            SetupEvents();

            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Field ids in this case start with 931, matching the form number passed
                        // to FormExist, followed by the same six-digit suffix used in case 2. Each
                        // GetField result goes through FormatInput before being shown.
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025301, 1, null));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025302, 1, null));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025303, 1, null));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025304, 1, null));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025305, 1, null));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025306, 1, null));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025307, 1, null));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025308, 1, null));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025040, 1, null));
                        // The boxes do not follow the suffix order: Text10 takes suffix 025017 and
                        // Text14 takes 025018, while Text9, Text11 to Text13, Text15 and Text16
                        // use 025040 to 025045.
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025017, 1, null));
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025041, 1, null));
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025042, 1, null));
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025043, 1, null));
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025018, 1, null));
                        Text15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025044, 1, null));
                        Text16.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931025045, 1, null));
                    }
                    break;
                case 2:
                    // Same layout as case 1 with 933 as the form number and id prefix, so Text1
                    // shows 933025301 where case 1 shows 931025301.
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025301, 1, null));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025302, 1, null));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025303, 1, null));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025304, 1, null));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025305, 1, null));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025306, 1, null));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025307, 1, null));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025308, 1, null));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025040, 1, null));
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025017, 1, null));
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025041, 1, null));
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025042, 1, null));
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025043, 1, null));
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025018, 1, null));
                        Text15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025044, 1, null));
                        Text16.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933025045, 1, null));
                    }
                    break;
            }

            // Focus goes to the OK button after the boxes are filled, in every case including
            // unmatched types.
            Ok_Button.Focus();
        }
        #endregion

        #region Process Dialog
        public void ProcessDialog(int typeOfBerakning)
        {
        }
        #endregion

        #region Events
        /// <summary>
        /// Passes each of the sixteen text boxes to SetupDialogTextboxEvents on the shared form
        /// model.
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
        }
        #endregion
        #endregion
        #region KeyDown
        /// <summary>
        /// Senders that are not TextBox instances are ignored. Keys other than Enter, Up and Down
        /// are not handled here and keep their default behaviour.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tmpTextBox;
            tmpTextBox = sender as TextBox;
            if (tmpTextBox == null)
                return;
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter moves focus to the next control among LayoutRoot's children; setting
                    // Handled stops the key from being processed further.
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    // Up uses the limited variant with the Previous direction, and Down uses it
                    // with its default direction.
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }
        #endregion

        #region Button Clicked
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Set before Close so the flag already holds the result when the window closes.
            Cancel = true;
            this.Close();
        }
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Ok clears Cancel before closing; this file makes no other change to the form values.
            Cancel = false;
            this.Close();
        }
        #endregion
    }
}
