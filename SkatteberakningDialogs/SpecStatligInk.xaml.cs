/*
 * Dialog that shows four figures read from one of two forms, chosen by the calculation type, and
 * puts the sum of the second and fourth into a fifth box. The caller constructs it with a window
 * to centre on and calls Initialize to fill the boxes before showing it. Closing through OK or
 * Avbryt sets the shared static Cancel flag, which the caller can read afterwards. WindowClosed
 * undoes both the textbox event wiring from SetupEvents and the zoom manager registration made in
 * the constructor.
 */
namespace SkatteberakningDialogs
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using CoreCommonTypes;
	using CommonWinSkattFunctions;

	public partial class SpecStatligInk : System.Windows.Window
	{
        /// <summary>
        /// Static, so every instance shares it and it holds only the outcome of the most recently
        /// closed dialog; Ok and Avbryt set it just before Close.
        /// </summary>
        public static bool Cancel = false;

        public SpecStatligInk(Window tmpWindow)
        {
            this.InitializeComponent();
            // Positions the dialog around the centre of the passed window, shifted up and left by
            // fixed amounts; it reads that window's ActualHeight and ActualWidth, so that window
            // must already have been laid out.
            this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 112.5;
            this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 257.5;
            // This registration is paired with Deinitialize in WindowClosed.
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }
        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is TestSkatteBerakning itself when it owns no windows, otherwise its last
            // owned window, so this dialog stays above the most recently opened one in that chain.
            if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
            }
            else
            {
                Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }
        private void WindowClosed(object sender, EventArgs e)
        {
            // Undoes the wiring done by SetupEvents, box by box, for all five boxes.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        public void Initialize(int typeOfBerakning)
        {
            this.SetupEvents();

            // Type 1 reads form 931 and type 2 reads form 933, each only when that form exists;
            // any other type, or a missing form, leaves Text1 to Text4 with whatever text they
            // already hold.
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030001, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030002, 1), true);
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030003, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030004, 1));
                    }
                    break;
                case 2:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030001, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030002, 1), true);
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030003, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030004, 1));
                    }
                    break;
                default:
                    break;
            }

            Ok_Button.Focus();

            // Runs for every type, so Text5 is always Text2 plus Text4 as currently shown, e.g.
            // 1200 and 300 give 1500; unfilled boxes count as whatever StringToDouble makes of
            // their text.
            Text5.Text = WinSkattForm.FormatInput(FormatString.StringToDouble(Text2.Text) + FormatString.StringToDouble(Text4.Text), true);
        }

        /// <summary>
        /// The boxes show figures the calculation itself produces, so nothing is written back; the
        /// caller sums the calculation again after OK.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
        }

        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Cancel is set before Close so that a caller showing the dialog modally can read it
            // once the dialog has returned.
            Cancel = true;
            Close();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }
	}
}
