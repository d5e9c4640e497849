/*
 * Shows a dialog of fourteen text boxes that edit percentage-related fields of one of two forms:
 * form 931 for calculation type 1 and form 933 for type 2. The caller builds it with a parent
 * window, calls Initialize with the type to fill the boxes, and after the dialog closes can call
 * ProcessDialog with the same type to write the box contents back as numbers. The static Cancel
 * flag starts as true and becomes false only when the dialog is closed through Ok. The button
 * handler can overwrite the seven even-numbered boxes with values from form 900 or 910, depending
 * on the type stored by Initialize.
 */
using System.Windows;
using System.Windows.Controls;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using System.Windows.Input;

namespace SkatteberakningDialogs
{
    /// <summary>
    /// Interaction logic for AndraProcent.xaml
    /// </summary>
    public partial class AndraProcent : Window
    {
        #region Variables

        /// <summary>
        /// Shared by every instance because it is static. Each constructor resets it to true, so
        /// after any close it holds the outcome of the most recently created dialog: false only if
        /// Ok closed it.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// Set by Initialize and read only by Button_Click. It stays 0 until Initialize runs, and
        /// Button_Click treats 0 the same as type 2.
        /// </summary>
        private int type;

        #endregion

        #region Public methods

        public AndraProcent( Window tmpWindow )
        {
            this.InitializeComponent();
            // Cancel is reset here so that closing the window any way other than Ok, including
            // with the title bar, leaves it true.
            AndraProcent.Cancel = true;
            
            // Insert code required on object creation below this point.
            this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 142;
            // The offsets are fixed rather than read from this window's own size. For example, a
            // parent with Top 100 and ActualHeight 600 puts this dialog's Top at 100 + 300 - 142 =
            // 258.
            this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 205.5;

            // Paired with the Deinitialize call in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after the constructor and Initialized have already run.
            DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, System.EventArgs e)
        {
            // The owner is chosen from the test calculation window when that window exists, and
            // otherwise from the main window.
            if (WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                // When the base window already owns windows, the last one in its OwnedWindows list
                // becomes the owner, so the dialog stacks on top of the most recently owned window
                // rather than on the base window.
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
        private void WindowClosed(object sender, System.EventArgs e)
        {
            // Clears the same thirteen boxes that SetupEvents registers, so every setup has a
            // matching clear. Text5 is skipped both here and in SetupEvents.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text9);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text10);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text11);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text12);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text13);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text14);

            // Undoes the constructor's DialogZoomManager.Initialize for this window.
            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Registers the textbox events, stores the type for Button_Click, then loads the fields
        /// into the boxes. For a type other than 1 or 2, or when the matching form does not exist,
        /// the boxes keep their XAML contents, but Text2 still gets focus.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            this.SetupEvents();

            type = typeOfBerakning;
            // Each form field number is the form number followed by 020 and a three-digit suffix.
            // Consecutive suffix pairs go to odd/even box pairs: Text1/Text2 take 016/017,
            // Text3/Text4 take 008/009, Text5/Text6 take 006/007, and so on down to Text13/Text14
            // with 012/013.
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931))
                    {
                        // Each value passes through FormatInput before it is shown. ProcessDialog
                        // reverses this with StringToDouble.
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020016, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020017, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020008, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020009, 1));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020006, 1));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020007, 1));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020004, 1));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020005, 1));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020014, 1));
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020015, 1));
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020010, 1));
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020011, 1));
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020012, 1));
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931020013, 1));
                    }
                    break;
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020016, 1));
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020017, 1));
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020008, 1));
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020009, 1));
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020006, 1));
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020007, 1));
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020004, 1));
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020005, 1));
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020014, 1));
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020015, 1));
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020010, 1));
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020011, 1));
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020012, 1));
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933020013, 1));
                    }
                    break;
            }
            // Focus goes to Text2, the first even-numbered box, which is also the first box that
            // Button_Click refills.
            Text2.Focus();
        }

        /// <summary>
        /// Uses the same field-to-box mapping as Initialize, in the reverse direction. It relies on
        /// its own argument rather than the stored type, so the caller must pass the value that was
        /// given to Initialize. It does not look at Cancel. Nothing is written when the form is
        /// missing or the type is neither 1 nor 2.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931))
                    {
                        // StringToDouble converts each box's text, and the result is written into
                        // the field with the same number that Initialize read for that box.
                        WinSkattMain.Instance.AnyForm.SetField(931020016, FormatString.StringToDouble(this.Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020017, FormatString.StringToDouble(this.Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020008, FormatString.StringToDouble(this.Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020009, FormatString.StringToDouble(this.Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020006, FormatString.StringToDouble(this.Text5.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020007, FormatString.StringToDouble(this.Text6.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020004, FormatString.StringToDouble(this.Text7.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020005, FormatString.StringToDouble(this.Text8.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020014, FormatString.StringToDouble(this.Text9.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020015, FormatString.StringToDouble(this.Text10.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020010, FormatString.StringToDouble(this.Text11.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020011, FormatString.StringToDouble(this.Text12.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020012, FormatString.StringToDouble(this.Text13.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931020013, FormatString.StringToDouble(this.Text14.Text), 1);
                    }
                    break;
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(933020016, FormatString.StringToDouble(this.Text1.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020017, FormatString.StringToDouble(this.Text2.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020008, FormatString.StringToDouble(this.Text3.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020009, FormatString.StringToDouble(this.Text4.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020006, FormatString.StringToDouble(this.Text5.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020007, FormatString.StringToDouble(this.Text6.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020004, FormatString.StringToDouble(this.Text7.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020005, FormatString.StringToDouble(this.Text8.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020014, FormatString.StringToDouble(this.Text9.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020015, FormatString.StringToDouble(this.Text10.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020010, FormatString.StringToDouble(this.Text11.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020011, FormatString.StringToDouble(this.Text12.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020012, FormatString.StringToDouble(this.Text13.Text), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933020013, FormatString.StringToDouble(this.Text14.Text), 1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called from Initialize. WindowClosed clears exactly these thirteen registrations when
        /// the window closes.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text6);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text7);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text8);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text9);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text10);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text11);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text12);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text13);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text14);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles only Enter, Up and Down from TextBox senders. Every other key, and any sender
        /// that is not a TextBox, falls through to the default handling.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tmpBox = sender as TextBox;
            if (tmpBox == null)
                return;
            switch (e.Key)
            {
                // Enter moves focus to the next control among LayoutRoot's children. Setting
                // Handled stops the key from also reaching the box.
                case Key.Enter:
                    FocusNextCtrl(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
                // Up and Down use the limited navigation helper; Up passes Previous explicitly,
                // and Down relies on the helper's default direction.
                case Key.Up:
                    FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Overwrites only the seven even-numbered boxes and leaves the odd-numbered ones as they
        /// are. Any stored type other than 1 reads form 910, so this includes type 2 and the value
        /// 0 when Initialize has not run. Unlike Initialize, it does not check FormExist first.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (type == 1)
            {
                // The source field suffixes are 095, 036, 035, 034, 033, 031 and 032 for Text2
                // through Text14. The else branch uses the same suffixes under form 910.
                Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010095, 1));
                Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010036, 1));
                Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010035, 1));
                Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010034, 1));
                Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010033, 1));
                Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010031, 1));
                Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900010032, 1));
            }
            else
            {
                Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010095, 1));
                Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010036, 1));
                Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010035, 1));
                Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010034, 1));
                Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010033, 1));
                Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010031, 1));
                Text14.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910010032, 1));
            }
        }

        /// <summary>
        /// Cancel is already true from the constructor, so setting it here only restates that
        /// outcome before closing.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            AndraProcent.Cancel = true;
            this.Close();
        }

        /// <summary>
        /// This is the only place Cancel becomes false. Close then raises WindowClosed, which
        /// clears the textbox events and deinitializes zoom.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            AndraProcent.Cancel = false;
            this.Close();
        }

        #endregion
    }
}
