/*
 * WPF dialog that shows and edits one stored amount for the chosen calculation type. After
 * construction, Initialize hooks the text box events, copies the amount from that type's form into
 * the text box, and shows a line with the smaller of two stored values when that value is nonzero.
 * ProcessDialog writes the edited text back to the same field for the same type. The text box
 * events are cleared when the window closes, and the window height is fitted to its content once
 * the layout root has loaded.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using WinSkattDialogs;
using CommonWinSkattFunctions;
using CoreFormModel;

namespace SkatteberakningDialogs
{
    /// <summary>
    /// Interaction logic for Inkomstskatt.xaml
    /// </summary>
    public partial class Inkomstskatt : Window
    {
        /// <summary>
        /// This is static, so it is shared by all instances and holds the outcome of the most
        /// recently closed dialog; it is false only after Ok.
        /// </summary>
        public static bool Cancel = false;

        public Inkomstskatt(Window tmpWindow)
        {
            InitializeComponent();
            // Starting at true makes any close other than Ok count as a cancel.
            Cancel = true;
            // Positions the dialog relative to the midpoint of the passed window using fixed
            // offsets.
            this.Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - 65;
            this.Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 158;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void WindowInitialized(object sender, System.EventArgs e)
        {
            // The owner is the calculation window itself, or the last window it already owns, so
            // this dialog stacks above any dialog already open.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
            else
                this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];

            // Height fitting waits for the layout root's Loaded event, because actual sizes are
            // only available after layout.
            LayoutRoot.Loaded += new RoutedEventHandler(GridInitialized);
        }

        private void WindowClosed(object sender, System.EventArgs e)
        {
            // This undoes the SetupDialogTextboxEvents call from Initialize and detaches the
            // Loaded handler added in WindowInitialized.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(InkomstSkatt);
            LayoutRoot.Loaded -= new RoutedEventHandler(GridInitialized);
        }

        /// <summary>
        /// For an unknown type or a missing form, the text box keeps its XAML text and no extra
        /// line is shown.
        /// </summary>
        public void Initialize(bool enableControls, int typeOfBerakning)
        {
            SetupEvents();

            double utlandskSkatt;
            double bomBelopp;
            // Only avrakning needs a starting value, because it is read after the switch even when
            // no case assigns it.
            double avrakning = 0;

            switch (typeOfBerakning)
            {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Aktiebolag:
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        InkomstSkatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000007, 1));
                        utlandskSkatt = WinSkattMain.Instance.AnyForm.GetField(905000114, 1);
                        bomBelopp = WinSkattMain.Instance.AnyForm.GetField(905005118, 1);
                        // The shown amount is the smaller of the two stored values; for example,
                        // 12000 and 8000 give 8000.
                        avrakning = CoreCommonTypes.CTMath.MinValue(utlandskSkatt, bomBelopp);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.AktiebolagNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        InkomstSkatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000007, 1));
                        utlandskSkatt = WinSkattMain.Instance.AnyForm.GetField(915000114, 1);
                        bomBelopp = WinSkattMain.Instance.AnyForm.GetField(915005118, 1);
                        avrakning = CoreCommonTypes.CTMath.MinValue(utlandskSkatt, bomBelopp);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Stiftelse:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        InkomstSkatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000007, 1));
                        utlandskSkatt = WinSkattMain.Instance.AnyForm.GetField(920000114, 1);
                        bomBelopp = WinSkattMain.Instance.AnyForm.GetField(920005118, 1);
                        avrakning = CoreCommonTypes.CTMath.MinValue(utlandskSkatt, bomBelopp);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.StiftelseNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        InkomstSkatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000007, 1));
                        utlandskSkatt = WinSkattMain.Instance.AnyForm.GetField(925000114, 1);
                        bomBelopp = WinSkattMain.Instance.AnyForm.GetField(925005118, 1);
                        avrakning = CoreCommonTypes.CTMath.MinValue(utlandskSkatt, bomBelopp);
                    }
                    break;
            }

            // A zero result leaves the line at its XAML visibility.
            if (avrakning != 0)
            {
                tbAvrakningInkomstskatt.Visibility = Visibility.Visible;
                tbAvrakningInkomstskatt.Text = "Avräkning av utländsk skatt har skett med: " + WinSkattForm.FormatInput(avrakning) + " Kr";
            }

            DisableEnableControls(enableControls);
        }

        /// <summary>
        /// The text is parsed with StringToDouble into the same field Initialize read for that
        /// type, and nothing is written when the form does not exist.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Aktiebolag:
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(935000007, CoreCommonTypes.FormatString.StringToDouble(InkomstSkatt.Text), 1);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.AktiebolagNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(937000007, CoreCommonTypes.FormatString.StringToDouble(InkomstSkatt.Text), 1);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Stiftelse:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(939000007, CoreCommonTypes.FormatString.StringToDouble(InkomstSkatt.Text), 1);
                    }
                    break;

                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.StiftelseNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(941000007, CoreCommonTypes.FormatString.StringToDouble(InkomstSkatt.Text), 1);
                    }
                    break;

                default:

                    break;
            }
        }

        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(InkomstSkatt);
        }

        private void DisableEnableControls(bool enableControls)
        {
            this.InkomstSkatt.IsEnabled = enableControls;
            // Focus moves to the text box when it is editable and to the Ok button otherwise.
            if (true == enableControls)
                this.InkomstSkatt.Focus();
            else
                this.Ok_Button.Focus();
        }

        private void UpdateCanvas()
        {
            this.UpdateLayout();
            // This finds how far Stacker sits below the window origin; the height is that offset
            // plus the root height plus 36, so an offset of 40 and a 120-high root give 196.
            GeneralTransform gt = Stacker.TransformToAncestor(InkomstSkattWindow);
            Point offset = gt.Transform(new Point(0, 0));
            InkomstSkattWindow.Height = offset.Y + LayoutRoot.ActualHeight + 36;
            // Layout is run again so the new height is applied at once.
            this.UpdateLayout();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            // Keys from senders that are not text boxes are left unhandled.
            if (textBox == null) return;

            switch (e.Key)
            {
                // Return, Up and Down move focus among the layout root's children and are marked
                // handled so the text box does not also process them.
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

        private void GridInitialized(object sender, System.EventArgs e)
        {
            UpdateCanvas();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Only this path clears Cancel before closing.
            Cancel = false;
            this.Close();
        }
    }
}
