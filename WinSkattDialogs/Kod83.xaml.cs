using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using CoreMainForm;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for Kod83.xaml
    /// </summary>
    public partial class Kod83 : Window
    {
        /// <summary>
        /// Static, so its value is shared by every instance and outlives the dialog; Ok sets it to
        /// false and Avbryt to true, so a caller can read it after Open returns to learn how the
        /// dialog was closed.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// The sender's text as a long, captured in TextBox_GotKeyboardFocus; ProcessDialog
        /// compares against it to skip recomputing when the value did not change.
        /// </summary>
        private long oldValue;

        public Kod83()
        {
            InitializeComponent();

            // Paired with the Deinitialize call in WindowClosed.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The dialog's owner becomes the main window, or the main window's most recently added
            // owned window when one is open, so this dialog sits above the latest open dialog.
            if(WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Removes the handlers attached to the same nine text boxes in SetupEvents.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);

            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open(bool K12IsConnected)
        {
            // Initialize has to run before ShowDialog, because ShowDialog blocks until the window
            // is closed.
            Kod83 win = new Kod83();

            win.Initialize(K12IsConnected);
            win.ShowDialog();
            win = null;
        }

        private void Initialize(bool K12IsConnected)
        {
            // Handlers are attached first and the fields are loaded second.
            SetupEvents();
            PreProcessDialog(K12IsConnected);
        }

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
        }        

        private void PreProcessDialog(bool K12IsConnected)
        {
            // Each IsLinked check that is true disables a text box and makes it unfocusable, so it
            // cannot be edited and keyboard navigation skips it.
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 225))
            {
                Text3.IsEnabled = false;
                Text3.Focusable = false;
            }
            // Text4 is locked either by a direct IsLinked(102, 207) or when both IsLinked(102,
            // 225) and IsLinked(225, 207) are true.
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 207) || (WinSkattMain.Instance.ActiveForm.IsLinked(102, 225) && WinSkattMain.Instance.ActiveForm.IsLinked(225, 207)))
            {
                Text4.IsEnabled = false;
                Text4.Focusable = false;
            }
            // Text5 is locked by the caller's flag rather than by an IsLinked check.
            if (K12IsConnected) 
            {
                Text5.IsEnabled = false;
                Text5.Focusable = false;
            }
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 120))
            {
                Text6.IsEnabled = false;
                Text6.Focusable = false;
            }
            if (WinSkattMain.Instance.ActiveForm.IsLinked(102, 210))
            {
                Text7.IsEnabled = false;
                Text7.Focusable = false;
            }

            // Box1 is loaded from the show-zero state of field 102000065, and PostProcessDialog
            // writes it back there.
            Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsShowZero(102000065);

            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000064));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000979));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000982));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000984));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000985));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000986));
            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000987));
            Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000937));

            // Text8 starts as the sum of the same eight fields shown in Text1–Text7 and Text9.
            // PostProcessDialog never writes Text8 back to a field.
            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.SumFieldsMultNo(1, new long[] { 102000064, 102000979, 102000982, 102000984, 102000985, 102000986, 102000987, 102000937 }));
        }
        
        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            TextBox sTxtBox = sender as TextBox;

            // Nothing happens if the sender is not a TextBox, or if its whole-number value equals
            // the one captured when it gained focus.
            if (sTxtBox == null || oldValue == sTxtBox.Text.StringToLong())
                return;

            switch (sTxtBox.Name) 
            {
                // The stacked labels fall through to one shared branch. Only a sender named
                // Text2–Text7 or Text9 recomputes the sum, and any other sender leaves Text8
                // unchanged.
                case "Text2":
                case "Text3":
                case "Text4":
                case "Text5":
                case "Text6":
                case "Text7":

                case "Text9":
                    // Example: Text1 = 100, Text2 = 50 and the rest 0 gives SUM = 150, which is
                    // shown formatted in Text8.
                    double SUM = Text1.Text.StringToDouble() + Text2.Text.StringToDouble() + Text3.Text.StringToDouble() + Text4.Text.StringToDouble() + 
                                 Text5.Text.StringToDouble() + Text6.Text.StringToDouble() + Text7.Text.StringToDouble() + 
                                 Text9.Text.StringToDouble();
                    Text8.Text = WinSkattForm.FormatInput(SUM);
                    break;
            }
        }
        
        private void PostProcessDialog()
        {
            // The show-zero flag is written before any field value is set.
            if (Box1.IsChecked.Value)
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(true, 102000065);
            }
            else 
            {
                WinSkattMain.Instance.ActiveForm.SetShowZero(false, 102000065);
            }

            // Each editable box, disabled ones included, is parsed and stored in the field it was
            // loaded from in PreProcessDialog.
            WinSkattMain.Instance.ActiveForm.SetField(102000064, Text1.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000979, Text2.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000982, Text3.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000984, Text4.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000985, Text5.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000986, Text6.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000987, Text7.Text.StringToDouble());
            WinSkattMain.Instance.ActiveForm.SetField(102000937, Text9.Text.StringToDouble());

            // The sum is recomputed from the text boxes, not taken from Text8.
            double sum = Text1.Text.StringToDouble() + Text2.Text.StringToDouble() + Text3.Text.StringToDouble() + Text4.Text.StringToDouble() +
                         Text5.Text.StringToDouble() + Text6.Text.StringToDouble() + Text7.Text.StringToDouble() +
                         Text9.Text.StringToDouble();

            // Field 102000065 gets the sum only when it differs from the value read back by
            // GetField(102000064, 1). Otherwise it gets 0. Example: a read-back of 100 with a sum
            // of 150 stores 150, and a read-back of 100 with a sum of 100 stores 0.
            if (WinSkattMain.Instance.ActiveForm.GetField(102000064, 1) != sum)            
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000065, sum);
            }
            else
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000065, 0);
            }
        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox sTxtBox = sender as TextBox;

            if (sTxtBox == null)
                return;

            // Any other key falls through to the TextBox's normal handling.
            switch (e.Key)
            {
                case Key.Return:
                    // Enter moves focus to the next control in LayoutRoot, and setting Handled
                    // stops the TextBox from also processing the key.
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    // Up moves to the previous control and Down to the next, both through the
                    // limited focus helper.
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox sTxtBox = sender as TextBox;

            if (sTxtBox == null)
                return;

            // Recorded on every focus gain, so the comparison in ProcessDialog is always against
            // the value the box held when the user entered it.
            oldValue = sTxtBox.Text.StringToLong();
        }
        
        private void Ok(object sender, RoutedEventArgs e)
        {
            // The values are saved before the window closes, and only on this path. Avbryt closes
            // without writing anything.
            PostProcessDialog();
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closing here skips PostProcessDialog, so changes made in the dialog are discarded.
            Cancel = true;
            Close();
        }
    }
}
