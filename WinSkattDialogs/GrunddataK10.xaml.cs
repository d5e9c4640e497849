/*
 * Modal WPF dialog that edits a set of amount and checkbox fields of the active form. Open builds
 * the window, registers the shared text-box events, copies the form fields into the controls and
 * shows it. Ok writes every control back through PostProcessDialog, while Avbryt closes without
 * writing; both record the choice in the static Cancel flag. While the dialog is open, its
 * handlers keep two dependent checkboxes consistent with two parent ones. They also reject amounts
 * above 4914000 or below zero when a text box loses focus. Closing removes the text-box events and
 * releases the zoom manager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Markup;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using ActiproSoftware.Windows.Controls.Ribbon;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    public partial class GrunddataK10 : Window
    {
        #region Public variables

        /// <summary>
        /// Set to true by Avbryt and false by Ok. Because ShowDialog blocks, a caller can read it
        /// after Open returns; closing the window any other way leaves the previous value.
        /// </summary>
        public static Boolean Cancel = false;

        #endregion
        #region Private variables

        /// <summary>
        /// Value of the focused text box, captured when it gains keyboard focus, so that
        /// TextBox_LostFocus validates only when the text has changed.
        /// </summary>
        private double oldValue;

        #endregion

        public GrunddataK10()
        {
            this.InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// The owner is the main window when it owns no windows. Otherwise it is the last entry in
        /// the main window's OwnedWindows collection, so this dialog sits over a dialog that is
        /// already open.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
        }
        
        /// <summary>
        /// Undoes the registrations from SetupEvents for the same seven text boxes; Text7 is
        /// neither registered nor written back.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Initialize must run before ShowDialog so the controls already hold the form values when
        /// the window appears.
        /// </summary>
        public static void Open()
        {
            GrunddataK10 popup = new GrunddataK10();

            popup.Initialize();

            popup.ShowDialog();

            popup = null;
        }

        void Initialize()
        {
            SetupEvents();

            PreProcessDialog();
        }

        void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
        }

        /// <summary>
        /// Copies the active form into the controls. Box3 and Box4 take their values from fields
        /// 205000007 and 205000008 only when both 205000920 and 205000921 are set. With only one of
        /// those set, the matching box is forced on and both stay disabled; for example, only
        /// 205000920 gives Box3 checked and Box4 unchecked. With neither set, both are cleared and
        /// disabled.
        /// </summary>
        void PreProcessDialog()
        {
            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205000015));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205000907));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205000905));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205000306));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205010902));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205010025));

            if (WinSkattMain.Instance.ActiveForm.IsXSet(205000920) && WinSkattMain.Instance.ActiveForm.IsXSet(205000921))
            {
                Box3.IsEnabled = true;
                Box4.IsEnabled = true;

                Box3.IsChecked = WinSkattMain.Instance.ActiveForm.IsXSet(205000007);
                Box4.IsChecked = WinSkattMain.Instance.ActiveForm.IsXSet(205000008);
            }
            else
            {
                Box3.IsEnabled = false;
                Box4.IsEnabled = false;

                Box3.IsChecked = false;
                Box4.IsChecked = false;
            }

            if (WinSkattMain.Instance.ActiveForm.IsXSet(205000920) && !WinSkattMain.Instance.ActiveForm.IsXSet(205000921))
            {
                Box3.IsChecked = true;
                Box4.IsChecked = false;
            }

            if (!WinSkattMain.Instance.ActiveForm.IsXSet(205000920) && WinSkattMain.Instance.ActiveForm.IsXSet(205000921))
            {
                Box3.IsChecked = false;
                Box4.IsChecked = true;
            }

            // Box1 and Box2 mirror the two fields that decided the Box3 and Box4 state above.
            Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsXSet(205000920);
            Box2.IsChecked = WinSkattMain.Instance.ActiveForm.IsXSet(205000921);
            Box5.IsChecked = WinSkattMain.Instance.ActiveForm.IsXSet(205000026);

            // Text7 only displays the same upper limit that TextBox_LostFocus enforces.
            Text7.Text = WinSkattForm.FormatInput(4914000);

            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(205000090));
        }

        /// <summary>
        /// Writes the controls back to the active form, parsing amounts with
        /// FormatString.StringToDouble; Box2 is written to two fields.
        /// </summary>
        void PostProcessDialog()
        {
            WinSkattMain.Instance.ActiveForm.SetField(205000015, FormatString.StringToDouble(Text1.Text));
            WinSkattMain.Instance.ActiveForm.SetField(205000907, FormatString.StringToDouble(Text2.Text));
            WinSkattMain.Instance.ActiveForm.SetField(205000905, FormatString.StringToDouble(Text3.Text));
            WinSkattMain.Instance.ActiveForm.SetField(205000306, FormatString.StringToDouble(Text4.Text));
            WinSkattMain.Instance.ActiveForm.SetField(205010902, FormatString.StringToDouble(Text5.Text));
            WinSkattMain.Instance.ActiveForm.SetField(205010025, FormatString.StringToDouble(Text6.Text));

            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205000920, Box1.IsChecked.Value);
            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205000921, Box2.IsChecked.Value);
            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205000007, Box3.IsChecked.Value);
            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205000008, Box4.IsChecked.Value);

            // Aktiviera X i underlagsblankett
            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205005007, Box2.IsChecked.Value);
            WinSkattMain.Instance.ActiveForm.SetCheckBoxStatus(205000026, Box5.IsChecked.Value);

            WinSkattMain.Instance.ActiveForm.SetField(205000090, FormatString.StringToDouble(Text8.Text));
        }

        /// <summary>
        /// Keeps Box3 and Box4 consistent with Box1 and Box2 by the rules PreProcessDialog uses,
        /// except that checking both parents clears both children instead of restoring the form
        /// values.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cbox = sender as CheckBox;

            if (cbox == null)
                return;

            switch (cbox.Name)
            {
                // Box1 and Box2 share the same logic. When both are checked, Box3 and Box4 are
                // enabled but unchecked so the user picks one. Otherwise both are disabled and the
                // box matching the single checked parent is set: Box2 alone checks Box4, and
                // neither parent leaves both clear.
                case "Box1":
                    if (Box1.IsChecked.Value && Box2.IsChecked.Value)
                    {
                        Box3.IsEnabled = true;
                        Box4.IsEnabled = true;
                        Box3.IsChecked = false;
                        Box4.IsChecked = false;
                    }
                    else
                    {
                        Box3.IsEnabled = false;
                        Box4.IsEnabled = false;
                        Box3.IsChecked = false;
                        Box4.IsChecked = false;
                    }

                    if (Box1.IsChecked.Value && !Box2.IsChecked.Value)
                        Box3.IsChecked = true;

                    if (!Box1.IsChecked.Value && Box2.IsChecked.Value)
                        Box4.IsChecked = true;

                    break;
                case "Box2":
                    if (Box1.IsChecked.Value && Box2.IsChecked.Value)
                    {
                        Box3.IsEnabled = true;
                        Box4.IsEnabled = true;
                        Box3.IsChecked = false;
                        Box4.IsChecked = false;
                    }
                    else
                    {
                        Box3.IsEnabled = false;
                        Box4.IsEnabled = false;
                        Box3.IsChecked = false;
                        Box4.IsChecked = false;
                    }

                    if (Box1.IsChecked.Value && !Box2.IsChecked.Value)
                        Box3.IsChecked = true;

                    if (!Box1.IsChecked.Value && Box2.IsChecked.Value)
                        Box4.IsChecked = true;

                    break;
                // Box3 and Box4 exclude each other: clicking either sets the other to the opposite
                // state, so unchecking one checks the other.
                case "Box3":
                    Box4.IsChecked = !cbox.IsChecked;
                    break;
                case "Box4":
                    Box3.IsChecked = !cbox.IsChecked;
                    break;
            }
        }

        /// <summary>
        /// Return moves focus to the next control in LayoutRoot, and Up and Down move backward and
        /// forward through the limited navigation. Marking the event handled keeps the text box
        /// from processing these keys itself.
        /// </summary>
        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox == null)
                return;

            switch (e.Key)
            {
                case Key.Return:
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

        //
        // Funktionen anropas när markören lämnar fältet
        //
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox == null)
                return;

            // Validation runs only when the value differs from the one captured on focus, so
            // leaving an untouched field never shows a message.
            if (oldValue != FormatString.StringToLong(textBox.Text))
            {
                // Example: 5000000 exceeds 4914000 and -1 is negative; either value shows a stop
                // message and empties the box.
                if (FormatString.StringToDouble(textBox.Text) > 4914000)
                {
                    QuickMessage.Show("Beloppet får ej överstiga " + 4914000 + " kr.", QuickMessage.Image.Stop);
                    textBox.Text = "";
                }
                else if (FormatString.StringToDouble(textBox.Text) < 0)
                {
                    QuickMessage.Show("Beloppet får ej vara negativt.", QuickMessage.Image.Stop);
                    textBox.Text = "";
                }
            }
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            if (textbox == null)
                return;

            oldValue = FormatString.StringToDouble(textbox.Text);

        }

        /// <summary>
        /// Ok writes the values back before closing; Avbryt skips that step, so the active form
        /// keeps its previous values.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            PostProcessDialog();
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
