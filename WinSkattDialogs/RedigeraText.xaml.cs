/*
 * Runs a modal dialog that shows and edits a group of up to fifteen field values on the active
 * form, where the group is chosen by a control number passed to Open. Open builds the window and
 * calls Initialize, which wires textbox events, collapses the textboxes the group does not use and
 * fills the visible ones and the heading through GetXField. Ok writes the boxes back through
 * SetField before closing, while Avbryt and closing the window any other way write nothing. The
 * static Cancel flag tells the two outcomes apart, and WindowClosed undoes the event wiring made
 * in SetupEvents and WindowInitialized.
 */
namespace WinSkattDialogs
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Media;
    using WinSkattMainClass;

    public partial class RedigeraText : Window
    {
        /// <summary>
        /// Static, so one value is shared by every instance; Open sets it to true before showing
        /// the dialog, and only Ok sets it back to false, so after Open returns it is false only
        /// when Ok closed the window.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Selects which group CollapseTextBoxes, GetTexts and SetTexts work on; it must be set
        /// before any of them run, because all three switch on it.
        /// </summary>
        private long ControlNo;

        #region Events and close and open methods
        public RedigeraText()
        {
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Picks the owner before the window is shown: the main window when it owns no windows,
        /// otherwise the most recently added owned window. That way this dialog stacks above a
        /// dialog that is already open instead of beside it.
        /// </summary>
        private void WindowInitialized(object sender, System.EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                /// Show on top of other dialogs
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }

            // The grid's Loaded handler resizes the window to fit its content; it is removed again
            // in WindowClosed so the closed window keeps no handler attached.
            LayoutRoot.Loaded += GridInitialized;
        }

        private void WindowClosed(object sender , System.EventArgs e)
        {
            // Each call undoes the SetupDialogTextboxEvents call for the same box, so the fifteen
            // calls here must stay paired with the fifteen in SetupEvents, including when a
            // textbox is added or removed.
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

            LayoutRoot.Loaded -= GridInitialized;
        }


        /// <summary>
        /// The dialog's only entry point: it builds the window, prepares it for the control number
        /// and blocks in ShowDialog until the window closes. An unknown control number matches no
        /// case, so every textbox stays visible, none is filled and Ok writes nothing back.
        /// </summary>
        public static void Open(long controlNo)
        {
            RedigeraText rt = new RedigeraText();
            rt.Initialize(controlNo);

            // Set before ShowDialog, so closing with the title bar button or any path other than
            // Ok leaves the result as cancelled.
            Cancel = true;
            rt.ShowDialog();
            rt = null;
            return;
        }

        /// <summary>
        /// The order matters: events are wired first, then ControlNo is stored, and only after that
        /// can CollapseTextBoxes and GetTexts choose their case.
        /// </summary>
        private void Initialize(long controlNo)
        {
            #region Setup events
            SetupEvents();
            #endregion

            ControlNo = controlNo;
            
            Text1.Focus();

            CollapseTextBoxes();
            GetTexts();

        }

        /// <summary>
        /// Gives all fifteen textboxes the shared dialog textbox behaviour, including boxes that
        /// CollapseTextBoxes hides afterwards.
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
        }
        #endregion

        /// <summary>
        /// Hides the textboxes that the current group does not use, counted from the end, so each
        /// group gets a run of boxes starting at Text1. The number left visible must match the
        /// number of boxes GetTexts fills and SetTexts reads for the same case. For example,
        /// 647000904 collapses Text6 to Text15, leaving five boxes for the five fields mapped in
        /// both other switches.
        /// </summary>
        private void CollapseTextBoxes()
        {
            switch (ControlNo)
            {
                case 647000900:
                    // First four textboxes shown
                    Text5.Visibility = Visibility.Collapsed;
                    Text6.Visibility = Visibility.Collapsed;
                    Text7.Visibility = Visibility.Collapsed;
                    Text8.Visibility = Visibility.Collapsed;
                    Text9.Visibility = Visibility.Collapsed;
                    Text10.Visibility = Visibility.Collapsed;
                    Text11.Visibility = Visibility.Collapsed;
                    Text12.Visibility = Visibility.Collapsed;
                    Text13.Visibility = Visibility.Collapsed;
                    Text14.Visibility = Visibility.Collapsed;
                    Text15.Visibility = Visibility.Collapsed;
                    break;
                // These two groups share one layout of three visible boxes, Text1 to Text3,
                // matching the three fields each maps in GetTexts.
                case 647000901:
                case 647000902:
                    Text4.Visibility = Visibility.Collapsed;
                    Text5.Visibility = Visibility.Collapsed;
                    Text6.Visibility = Visibility.Collapsed;
                    Text7.Visibility = Visibility.Collapsed;
                    Text8.Visibility = Visibility.Collapsed;
                    Text9.Visibility = Visibility.Collapsed;
                    Text10.Visibility = Visibility.Collapsed;
                    Text11.Visibility = Visibility.Collapsed;
                    Text12.Visibility = Visibility.Collapsed;
                    Text13.Visibility = Visibility.Collapsed;
                    Text14.Visibility = Visibility.Collapsed;
                    Text15.Visibility = Visibility.Collapsed;
                    break;
                case 647000903:
                case 647000907:
                    // First two textboxes shown
                    Text3.Visibility = Visibility.Collapsed;
                    Text4.Visibility = Visibility.Collapsed;
                    Text5.Visibility = Visibility.Collapsed;
                    Text6.Visibility = Visibility.Collapsed;
                    Text7.Visibility = Visibility.Collapsed;
                    Text8.Visibility = Visibility.Collapsed;
                    Text9.Visibility = Visibility.Collapsed;
                    Text10.Visibility = Visibility.Collapsed;
                    Text11.Visibility = Visibility.Collapsed;
                    Text12.Visibility = Visibility.Collapsed;
                    Text13.Visibility = Visibility.Collapsed;
                    Text14.Visibility = Visibility.Collapsed;
                    Text15.Visibility = Visibility.Collapsed;
                    break;
                case 647000904:
                    // First five textboxes shown
                    Text6.Visibility = Visibility.Collapsed;
                    Text7.Visibility = Visibility.Collapsed;
                    Text8.Visibility = Visibility.Collapsed;
                    Text9.Visibility = Visibility.Collapsed;
                    Text10.Visibility = Visibility.Collapsed;
                    Text11.Visibility = Visibility.Collapsed;
                    Text12.Visibility = Visibility.Collapsed;
                    Text13.Visibility = Visibility.Collapsed;
                    Text14.Visibility = Visibility.Collapsed;
                    Text15.Visibility = Visibility.Collapsed;
                    break;
                case 647000905:
                    // All textboxes shown
                    break;
                case 647000906:
                    // First six textboxes shown
                    Text7.Visibility = Visibility.Collapsed;
                    Text8.Visibility = Visibility.Collapsed;
                    Text9.Visibility = Visibility.Collapsed;
                    Text10.Visibility = Visibility.Collapsed;
                    Text11.Visibility = Visibility.Collapsed;
                    Text12.Visibility = Visibility.Collapsed;
                    Text13.Visibility = Visibility.Collapsed;
                    Text14.Visibility = Visibility.Collapsed;
                    Text15.Visibility = Visibility.Collapsed;
                    break;
            }
            
        }

        /// <summary>
        /// Writes the group's heading into Text0 and copies each mapped field from the active form
        /// into its textbox. The field number used for each box here must be the same one SetTexts
        /// writes to for that box, or edits would be saved to a different field than the one shown.
        /// </summary>
        private void GetTexts()
        {
            switch (ControlNo)
            {
                case 647000900:
                    Text0.Text = "R1 Försäljning och utfört arbete samt övriga momspliktiga intäkter";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000150);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000151);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000012);
                    Text4.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000014);
                    break;
                case 647000901:
                    Text0.Text = "R2 Momsfria intäkter";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000155);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000156);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000022);
                    break;
                case 647000902:
                    Text0.Text = "R3 Bil- och bostadsförmån";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000160);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000161);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000032);
                    break;
                case 647000903:
                    Text0.Text = "R4 Ränteintäkter m.m.";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000165);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000041);
                    break;
                case 647000904:
                    Text0.Text = "R5 Varor och legoarbeten";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000170);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000171);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000172);
                    Text4.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000063);
                    Text5.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000065);
                    break;
                // The only group that uses every textbox: fifteen fields, the last of which is not
                // numbered next to the fourteen before it.
                case 647000905:
                    Text0.Text = "R6 Övriga externa kostnader";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000175);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000176);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000177);
                    Text4.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000178);
                    Text5.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000179);
                    Text6.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000180);
                    Text7.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000181);
                    Text8.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000182);
                    Text9.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000183);
                    Text10.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000184);
                    Text11.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000185);
                    Text12.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000186);
                    Text13.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000187);
                    Text14.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000188);
                    Text15.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000094);
                    break;
                case 647000906:
                    Text0.Text = "R7 Anställd personal";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000190);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000191);
                    Text3.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000192);
                    Text4.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000193);
                    Text5.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000194);
                    Text6.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000105);
                    break;
                case 647000907:
                    Text0.Text = "R8 Räntekostnader m.m.";
                    Text1.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000195);
                    Text2.Text = WinSkattMain.Instance.ActiveForm.GetXField(647000111);
                    break;
            }
        }

        /// <summary>
        /// Mirrors GetTexts case by case, saving each visible textbox into the field it was loaded
        /// from. Collapsed boxes are not read, so their content never reaches the form.
        /// </summary>
        private void SetTexts()
        {
            switch (ControlNo)
            {
                case 647000900:
                    WinSkattMain.Instance.ActiveForm.SetField(647000150, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000151, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000012, Text3.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000014, Text4.Text);
                    break;
                case 647000901:
                    WinSkattMain.Instance.ActiveForm.SetField(647000155, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000156, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000022, Text3.Text);
                    break;
                case 647000902:
                    WinSkattMain.Instance.ActiveForm.SetField(647000160, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000161, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000032, Text3.Text);
                    break;
                case 647000903:
                    WinSkattMain.Instance.ActiveForm.SetField(647000165, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000041, Text2.Text);
                    break;
                case 647000904:
                    WinSkattMain.Instance.ActiveForm.SetField(647000170, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000171, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000172, Text3.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000063, Text4.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000065, Text5.Text);
                    break;
                case 647000905:
                    WinSkattMain.Instance.ActiveForm.SetField(647000175, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000176, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000177, Text3.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000178, Text4.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000179, Text5.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000180, Text6.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000181, Text7.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000182, Text8.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000183, Text9.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000184, Text10.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000185, Text11.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000186, Text12.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000187, Text13.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000188, Text14.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000094, Text15.Text);
                    break;
                case 647000906:
                    WinSkattMain.Instance.ActiveForm.SetField(647000190, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000191, Text2.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000192, Text3.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000193, Text4.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000194, Text5.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000105, Text6.Text);
                    break;
                case 647000907:
                    WinSkattMain.Instance.ActiveForm.SetField(647000195, Text1.Text);
                    WinSkattMain.Instance.ActiveForm.SetField(647000111, Text2.Text);
                    break;
            }
        }

        /// <summary>
        /// Update the canvas height, to match the grid height, on windows session canvas change.
        /// </summary>
        private void UpdateCanvas()
        {
            // The first layout pass brings ActualHeight and the grid's position up to date before
            // they are measured below.
            this.UpdateLayout();
            /// Code to ensure that the canvas is always the same size as its content, 
            /// plus appropriate dimensions for the title bar, borders and window width
            GeneralTransform gt = Stacker.TransformToAncestor(Redigera_Text);
            // Maps the grid's top-left corner into the canvas's coordinates, so offset.Y is the
            // space above the grid inside the canvas.
            Point offset = gt.Transform(new Point(0, 0));
            // The canvas is made as tall as the space above the grid plus the grid's own height
            // plus a fixed 36 more. For example, an offset of 40 and a grid height of 300 give 40
            // + 300 + 36 = 376.
            Redigera_Text.Height = offset.Y + LayoutRoot.ActualHeight + 36;
            // The height comes from the primary screen's bounds through Windows Forms, whichever
            // screen the owner window is on.
            double screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double windowHeight = this.Height + this.Width / 2;
            // Example: on a screen 1080 high, with a window Height of 400 and Width of 500,
            // windowHeight is 400 + 250 = 650, so Top becomes (1080 - 650) / 2 = 215.
            this.Top = (screenHeight - windowHeight) / 2;
            // A second layout pass applies the new canvas height and window position before the
            // dialog is drawn.
            this.UpdateLayout();
        }

        /// <summary>
        /// Update the canvas height, to match the grid height, on page change.
        /// </summary>
        private void GridInitialized(object sender, System.EventArgs e)
        {
            // Runs each time the grid's Loaded event is raised, which is hooked in
            // WindowInitialized after the boxes have already been collapsed and filled, so the
            // size it measures includes only the visible textboxes.
            UpdateCanvas();
        }

        /// <summary>
        /// Shortcuts for moving between textboxes
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys other than Enter, Up and Down are not handled here and reach the textbox as
            // usual.
            switch (e.Key)
            {
                case Key.Enter:
                    /// Move to next child when entering text data (selects next child which is a textbox)
                    /// NOTE: Will only focus on textboxes
                    GeneralDialogFunctions.FocusNextCtrl(this.LayoutRoot.Children);
                    // Marking the key handled stops it from being processed further once focus has
                    // moved on.
                    e.Handled = true;
                    break;
                case Key.Up:
                    /// < 0 arrow to move one child back (selects previous child which is a textbox)
                    /// NOTE: Will only focus on textboxes
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    /// > 1 arrow to move one child forward (selects next child which is a textbox)
                    /// NOTE: Will only focus on textboxes
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // The boxes are saved before Cancel is cleared and the window is closed, while the
            // textboxes still hold what the user typed.
            SetTexts();
            // Only this handler clears Cancel, so the value that Open's caller sees reports that
            // the edits were written.
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Nothing is written to the form on this path; the field values stay as GetTexts read
            // them.
            Cancel = true;
            Close();
        }
    }
}
