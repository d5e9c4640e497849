/*
 * Modal dialog that edits seven amounts and two pairs of mutually exclusive check flags on the
 * active form. Open builds the window, hooks the shared textbox handlers, loads the current field
 * values and blocks in ShowDialog. Ok writes the controls back to the form and clears the static
 * Cancel flag. Avbryt only sets Cancel. In both cases, closing the window unhooks the textbox
 * handlers and detaches the zoom manager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Forms.Integration;
using WinSkattDialogs;
using System.Windows.Threading;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for ReseAvdrag.xaml
    /// </summary>
    public partial class ReseAvdrag : Window
    {
        /// <summary>
        /// Static, so it belongs to the class and not to one window; only Ok and Avbryt change it,
        /// and closing the window any other way leaves the value from the previous use.
        /// </summary>
        public static bool Cancel = false;

        /// <summary>
        /// InitializeComponent has to run first because it creates the named controls that the zoom
        /// manager and the later setup steps use.
        /// </summary>
        public ReseAvdrag()
        {
            InitializeComponent();

            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Registers the window with the shared dialog initializer once WPF has finished loading
        /// it.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }


        /// <summary>
        /// Attaches the dialog to the most recently owned window of the main window, so it stacks
        /// above any dialog that is already open, or to the main window itself when none is open.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {

            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }



        /// <summary>
        /// Undoes SetupEvents for the same seven textboxes and releases the zoom manager; both are
        /// tied to this window's lifetime.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            // Removes dialogtextbox events

            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);

            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }


        /// <summary>
        /// ShowDialog blocks until Ok, Avbryt or another close ends the dialog; by then any
        /// write-back has already happened.
        /// </summary>
        public static void Open()
        {
            ReseAvdrag _ReseAvdrag = new ReseAvdrag();

            _ReseAvdrag.Initialize();

            _ReseAvdrag.ShowDialog();

            _ReseAvdrag = null;
        }

        /// <summary>
        /// The handlers are hooked before the field values are copied into the textboxes.
        /// </summary>
        private void Initialize()
        {
            SetupEvents();

            PreProcessDialog();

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
        }
          
        
        /// <summary>
        /// Copies the form's values into the controls. If both flags of a pair are "X", the second
        /// one wins; if neither is set, the boxes keep their initial state.
        /// </summary>
        private void PreProcessDialog()
        {
            Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000036));
            Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000037));

            if (WinSkattMain.Instance.ActiveForm.GetXField(102000918) == "X")
            {
                Box1.IsChecked = true;
                Box2.IsChecked = false;
            }
            if (WinSkattMain.Instance.ActiveForm.GetXField(102000919) == "X")
            {
                Box1.IsChecked = false;
                Box2.IsChecked = true;
            }
            Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000038));
            Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000039));

            if (WinSkattMain.Instance.ActiveForm.GetXField(102000920) == "X")
            {
                Box3.IsChecked = true;
                Box4.IsChecked = false;
            }
            if (WinSkattMain.Instance.ActiveForm.GetXField(102000921) == "X")
            {
                Box3.IsChecked = false;
                Box4.IsChecked = true;
            }
            Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000136));
            Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000137));
            Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000138));
        }

        /// <summary>
        /// Converts each textbox with StringToDouble and writes the results back. For each pair, a
        /// checked box sets its own flag and clears the partner's, and an unchecked box clears only
        /// its own flag, so two unchecked boxes clear both flags.
        /// </summary>
        private void PostProcessDialog()
        {
            WinSkattMain.Instance.ActiveForm.SetField(102000036, FormatString.StringToDouble(Text1.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000037, FormatString.StringToDouble(Text2.Text));
            if ((bool)Box1.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000918, "X");
                WinSkattMain.Instance.ActiveForm.SetField(102000919, null);
            }
            else
                WinSkattMain.Instance.ActiveForm.SetField(102000918, null);
            if ((bool)Box2.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000918, null);
                WinSkattMain.Instance.ActiveForm.SetField(102000919, "X");
            }
            else
                WinSkattMain.Instance.ActiveForm.SetField(102000919, null);
            
            WinSkattMain.Instance.ActiveForm.SetField(102000038, FormatString.StringToDouble(Text3.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000039, FormatString.StringToDouble(Text4.Text));
            if ((bool)Box3.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000920, "X");
                WinSkattMain.Instance.ActiveForm.SetField(102000921, null);
            }
            else
                WinSkattMain.Instance.ActiveForm.SetField(102000920, null);
            if ((bool)Box4.IsChecked)
            {
                WinSkattMain.Instance.ActiveForm.SetField(102000920, null);
                WinSkattMain.Instance.ActiveForm.SetField(102000921, "X");
            }
            else
                WinSkattMain.Instance.ActiveForm.SetField(102000921, null);
            
            WinSkattMain.Instance.ActiveForm.SetField(102000136, FormatString.StringToDouble(Text5.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000137, FormatString.StringToDouble(Text6.Text));
            WinSkattMain.Instance.ActiveForm.SetField(102000138, FormatString.StringToDouble(Text7.Text));
        }



        /// <summary>
        /// Keeps each pair (Box1/Box2 and Box3/Box4) exclusive by unchecking the partner when one
        /// box is checked. Unchecking a box leaves its partner alone, so both boxes in a pair can
        /// end up empty.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox;

            checkbox = sender as CheckBox;
            if (checkbox == null) return;

            // Matches on the control's Name, so renaming a checkbox in the XAML silently disables
            // its pairing.
            switch (checkbox.Name)
            {
                case "Box1":
                    if ((bool)checkbox.IsChecked) Box2.IsChecked = false;
                    break;
                case "Box2":
                    if ((bool)checkbox.IsChecked) Box1.IsChecked = false;
                    break;
                case "Box3":
                    if ((bool)checkbox.IsChecked) Box4.IsChecked = false;
                    break;
                case "Box4":
                    if ((bool)checkbox.IsChecked) Box3.IsChecked = false;
                    break;
            }

        }



        /// <summary>
        /// Enter moves focus to the next control in LayoutRoot, while Up and Down use the limited
        /// navigation backwards and forwards. Marking these keys handled stops the textbox from
        /// processing them; all other keys pass through unchanged.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tbox;

            tbox = sender as TextBox;
            if (tbox == null) return;

            switch (e.Key)
            {
                case Key.Enter:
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


        /// <summary>
        /// Writes back before closing, so the form is updated by the time Open returns.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            PostProcessDialog();

            Cancel = false;
            Close();
        }

        /// <summary>
        /// Closes without calling PostProcessDialog, so edits made in the dialog are discarded.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }


    }
}
