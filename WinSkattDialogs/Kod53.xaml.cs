/*
 * Modal dialog that edits a group of fields on the active form, shows their total, and writes them
 * back only when OK is pressed. Open builds an instance, Initialize wires the textbox events and
 * PreProcessDialog fills the boxes, then ShowDialog blocks until Ok or Avbryt sets the static
 * Cancel flag and closes. Which boxes are visible depends on the FR/RU connection flags, and
 * linked values are disabled. While the dialog is open, focus and edit handlers keep Text5 equal
 * to the sum of the other boxes. Once LayoutRoot has loaded, the window height is fitted to its
 * content.
 */
namespace WinSkattDialogs
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using CoreCommonTypes;
	using CommonWinSkattFunctions;
	
	
	public partial class Kod53 : System.Windows.Window 
	{
        /// <summary>
        /// Number in the box that last got keyboard focus, captured in TextBox_GotKeyboardFocus;
        /// ProcessDialog compares against it to skip recalculation when nothing changed.
        /// </summary>
        private long oldValue;

        public Kod53()
        {
            this.InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is the main window when it owns no windows, otherwise its newest owned
            // window, so the dialog stacks on top of any open dialog.
            if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }

            // Sizing waits until LayoutRoot has loaded because UpdateCanvas reads its
            // ActualHeight; WindowClosed detaches this handler again.
            this.LayoutRoot.Loaded += GridInitialized;
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            this.LayoutRoot.Loaded -= GridInitialized;
        }

        /// <summary>
        /// Shared by all instances; it holds the outcome of the last closed dialog and is set just
        /// before Close.
        /// </summary>
        public static bool Cancel = false;
        public static void Open(bool FRIsConnected, bool RUIsConnected, bool Is2191Connected)
        {
            Kod53 tmpInstance = new Kod53();
            tmpInstance.Initialize(FRIsConnected, RUIsConnected, Is2191Connected);
            // ShowDialog blocks until Ok or Avbryt closes the window, so Open returns only after
            // PostProcessDialog has either run or been skipped.
            tmpInstance.ShowDialog();
            tmpInstance = null;
        }

        private void Initialize(bool FRIsConnected, bool RUIsConnected, bool Is2191Connected)
        {
            this.SetupEvents();
            this.PreProcessDialog(FRIsConnected, RUIsConnected, Is2191Connected);
        }

        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
        }

        private void PreProcessDialog(bool FRIsConnected, bool RUIsConnected, bool Is2191Connected)
        {
            // Text1, Text3, Text4 and Text6 are loaded from their fields first; the branch below
            // then overrides some of them by connection state.
            Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000917));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000912));
            Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000050));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000731));

            // With FR or RU connected, Text1 and Text2 are zeroed and hidden and only Text3 shows;
            // otherwise Text3 is zeroed and hidden and Text2 is loaded from field 102000948.
            // Zeroing the hidden boxes keeps them out of the total.
            if (FRIsConnected || RUIsConnected)
            {
                Text1.Text = "0";
                Text2.Text = "0";
                Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000917));
                Lab1.Visibility = Visibility.Collapsed;
                Lab2.Visibility = Visibility.Collapsed;
                Lab3.Visibility = Visibility.Visible;
                Text1.Visibility = Visibility.Collapsed;
                Text2.Visibility = Visibility.Collapsed;
                Text3.Visibility = Visibility.Visible;
            }
            else
            {
                Lab1.Visibility = Visibility.Visible;
                Lab2.Visibility = Visibility.Visible;
                Lab3.Visibility = Visibility.Collapsed;
                Text1.Visibility = Visibility.Visible;
                Text2.Visibility = Visibility.Visible;
                Text3.Visibility = Visibility.Collapsed;
                Text3.Text = "0";
                Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.GetField(102000948));
            }

            // A link on form 102 with id 225 locks Text4, and Is2191Connected locks Text6, so the
            // user cannot edit those values here.
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsLinked(102, 225))
            {
                Text4.Focusable = false;
                Text4.IsEnabled = false;
            }
            if (Is2191Connected)
            {
                Text6.Focusable = false;
                Text6.IsEnabled = false;
            }

            Box1.IsChecked = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.IsShowZero(102000051);

            // Initial total. For example, when not connected, with Text1 100, Text2 50, Text4 20,
            // Text6 30 and Text3 forced to 0, the total is 200.
            long tmpValue = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text6.Text);
            Text5.Text = WinSkattForm.FormatInput(tmpValue);
        }

        private void UpdateCanvas()
        {
            // The first UpdateLayout makes ActualHeight and the transform current. Window.Height
            // then becomes Stacker's offset inside Window plus LayoutRoot's height plus a fixed
            // margin, and the second UpdateLayout applies that height.
            this.UpdateLayout();
            GeneralTransform transform = Stacker.TransformToAncestor(Window);
            Point topLeft = transform.Transform(new Point(0, 0));
            Window.Height = topLeft.Y + LayoutRoot.ActualHeight + 36.0;
            this.UpdateLayout();
        }

        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;

            // Returns for a sender that is not a TextBox, or when the number equals the one
            // captured at focus; e.g. focusing Text4 at 20 and leaving it at 20 does nothing.
            if (tmpTextBox == null ||
                this.oldValue == FormatString.StringToLong(tmpTextBox.Text))
            {
                return;
            }

            long tmpValue;
            // Only Text2, Text4 and Text6 trigger a new total; changing Text4 from 20 to 25 raises
            // Text5 by 5. Edits in any other box leave Text5 as it is.
            switch (tmpTextBox.Name)
            {
                case "Text2":
                case "Text4":
                case "Text6":
                    tmpValue = FormatString.StringToLong(Text1.Text) + FormatString.StringToLong(Text2.Text) + FormatString.StringToLong(Text3.Text) + FormatString.StringToLong(Text4.Text) + FormatString.StringToLong(Text6.Text);
                    Text5.Text = WinSkattForm.FormatInput(tmpValue);
                    break;
                default:
                    break;
            }
        }

        private void PostProcessDialog()
        {
            // Stores the checkbox as the show-zero flag of field 102000051, then writes Text3,
            // Text4, Text2 and Text6 back as doubles; Text1 and Text5 are not written. Only Ok
            // calls this, so Avbryt discards every edit.
            if (Box1.IsChecked.Value)
            {
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetShowZero(true, new long[] { 102000051 });
            }
            else
            {
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetShowZero(false, new long[] { 102000051 });
            }
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000917, FormatString.StringToDouble(Text3.Text));
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000912, FormatString.StringToDouble(Text4.Text));
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000948, FormatString.StringToDouble(Text2.Text));
            WinSkattMainClass.WinSkattMain.Instance.ActiveForm.SetField(102000731, FormatString.StringToDouble(Text6.Text));
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;

            if (tmpTextBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                // Return moves focus to the next control in Stacker; Up and Down use the limited
                // variant, with Up going in the previous direction. Marking each key handled stops
                // further processing of it.
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(this.Stacker.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.Stacker.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.Stacker.Children);
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tmpTextBox = sender as TextBox;

            if (tmpTextBox == null)
            {
                return;
            }

            // Records the starting value that ProcessDialog later compares against.
            this.oldValue = FormatString.StringToLong(tmpTextBox.Text);
        }

        private void GridInitialized(object sender, EventArgs e)
        {
            this.UpdateCanvas();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // PostProcessDialog runs before Close, while the boxes still hold the user's values.
            this.PostProcessDialog();
            Cancel = false;
            this.Close();
        }
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }
	}
}
