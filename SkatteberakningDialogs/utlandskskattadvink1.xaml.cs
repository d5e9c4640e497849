/*
 * A WPF dialog that loads ten numeric text boxes and two radio buttons from the shared AnyForm
 * field store, lets the user edit them, and can write them back. The constructor sets the static
 * Cancel flag to true, places the window relative to the window it is given, and registers it with
 * the zoom manager. WindowInitialized then picks an owner. The caller runs Initialize to attach
 * text box events and fill the controls, and reads Cancel after the window closes. ProcessDialog
 * copies the controls back into the same field ids that Initialize read, so the two methods must
 * keep an identical control-to-field mapping.
 */
namespace SkatteberakningDialogs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for UtlandskskattAdvINK1.xaml
    /// </summary>
    public partial class UtlandskskattAdvINK1 : Window
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this dialog. The constructor sets it
        /// to true, and only the OK handler clears it. Closing the window any other way leaves it
        /// true.
        /// </summary>
        public static bool Cancel;

        /// <summary>
        /// Cancel is set before InitializeComponent, so it is already true if construction fails
        /// partway or the window is closed without a button. The position uses tmpWindow's
        /// ActualHeight and ActualWidth, so tmpWindow must already be laid out for the offsets to
        /// be meaningful.
        /// </summary>
        public UtlandskskattAdvINK1(Window tmpWindow)
        {
            Cancel = true;
            this.InitializeComponent();

            // For example, with tmpWindow.Top = 100 and ActualHeight = 600, Top becomes 100 + 300
            // - 246 = 154. With Left = 50 and ActualWidth = 800, Left becomes 50 + 400 - 198 =
            // 252.
            this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 246;
            this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 198;

            // This registration is paired with the Deinitialize call in WindowClosed. Any new
            // close path has to keep that pairing.
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The dialog is added to the shared initialize manager only once the window has
            // loaded, not in the constructor.
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            // The owner is chosen when the Initialized event fires, before this dialog is shown.
            // If TestSkatteBerakning owns no windows, it becomes the owner. Otherwise the last
            // entry in its OwnedWindows does, so the dialog stacks on whichever owned window is
            // last in that collection.
            if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
            else
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
        }

        /// <summary>
        /// This undoes the per-box setup done by SetupEvents and the zoom registration made in the
        /// constructor. It runs however the window closes, whether through OK, Avbryt or the title
        /// bar.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            // The ten calls mirror SetupEvents one for one. A text box added there needs a
            // matching call here.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Text10);
            
            // The zoom manager is released after the text box events are cleared, which reverses
            // the order of setup.
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Text box events are attached first, then the controls are filled from the store. Focus
        /// goes to Text1 in every case, including when nothing was loaded. If typeOfBerakning is
        /// neither 1 nor 2, or the checked form does not exist, the boxes and radios keep whatever
        /// values they already had.
        /// </summary>
        public void Initialize(int typeOfBerakning, int typeOfDebitering)
        {
            SetupEvents();
            // Each case chooses between two parallel sets of field ids. The title is changed only
            // in the first branch of each case. Otherwise it stays as it was.
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // In case 1, the first set of ids is used only when typeOfDebitering is 1.
                        // Every other value falls through to the else branch.
                        if (typeOfDebitering == 1)
                        {
                            this.Title = "Avräkning utländsk skatt PD 4314";

                            // The boxes are not mapped to the field ids in ascending order. Text3
                            // reads the ...131 id and Text8 reads the ...130 id, while the others
                            // run ...122 to ...129. ProcessDialog repeats exactly this pairing.
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025122, 1, null));
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025123, 1, null));
                            this.Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025131, 1, null));
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025124, 1, null));

                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025125, 1, null));
                            this.Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025126, 1, null));
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025127, 1, null));
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025130, 1, null));
                            this.Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025128, 1, null));
                            // Text10 is the only box that passes true as the second argument to
                            // FormatInput. It is formatted differently from the other nine.
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025129, 1, null), true);
                            // A radio button is checked only when its stored field equals exactly
                            // 1. Any other stored value leaves it unchecked.
                            this.Radio1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025401, 1, null) == 1) ? true : false;
                            this.Radio2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025402, 1, null) == 1) ? true : false;
                        }
                        else
                        {
                            // This is the fallback set for case 1. The layout of boxes to ids is
                            // the same as above, using the ...022 to ...031 ids and ...101/...102
                            // for the radios.
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025022, 1, null));
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025023, 1, null));
                            this.Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025031, 1, null));
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025024, 1, null));

                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025025, 1, null));
                            this.Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025026, 1, null));
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025027, 1, null));
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025030, 1, null));
                            this.Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025028, 1, null));
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025029, 1, null), true);
                            this.Radio1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025101, 1, null) == 1) ? true : false;
                            this.Radio2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025102, 1, null) == 1) ? true : false;
                        }
                    }
                    break;
                // Case 2 checks a different form. Here the first set of ids is chosen when
                // typeOfDebitering is 2, not 1, so the same typeOfDebitering value can pick
                // different branches in the two cases.
                case 2:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        if (typeOfDebitering == 2)
                        {
                            this.Title = "Avräkning utländsk skatt PD 4314";
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025122, 1, null));
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025123, 1, null));
                            this.Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025131, 1, null));
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025124, 1, null));

                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025125, 1, null));
                            this.Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025126, 1, null));
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025127, 1, null));
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025130, 1, null));
                            this.Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025128, 1, null));
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025129, 1, null), true);
                            this.Radio1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025401, 1, null) == 1) ? true : false;
                            this.Radio2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025402, 1, null) == 1) ? true : false;
                        }
                        else
                        {
                            // This is the fallback set for case 2, with the same box-to-id pairing
                            // as in case 1.
                            this.Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025022, 1, null));
                            this.Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025023, 1, null));
                            this.Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025031, 1, null));
                            this.Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025024, 1, null));

                            this.Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025025, 1, null));
                            this.Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025026, 1, null));
                            this.Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025027, 1, null));
                            this.Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025030, 1, null));
                            this.Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025028, 1, null));
                            this.Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025029, 1, null), true);
                            this.Radio1.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025101, 1, null) == 1) ? true : false;
                            this.Radio2.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025102, 1, null) == 1) ? true : false;
                        }
                    }
                    break;
            }

            // The call runs after the switch, so focus is requested even when no fields were
            // loaded.
            this.Text1.Focus();
        }

        /// <summary>
        /// This method is the write-back counterpart of Initialize. It uses the same switch, the
        /// same FormExist checks and the same branch conditions, so a dialog opened with a given
        /// pair of arguments writes back to the ids it read. It does not check Cancel itself, and
        /// it writes nothing when typeOfBerakning is neither 1 nor 2 or the form does not exist.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning, int typeOfDebitering)
        {
            switch (typeOfBerakning)
            {
                case 1:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        if (typeOfDebitering == 1)
                        {
                            // Each box's text is converted with StringToDouble before it is
                            // stored, so the store receives numbers rather than the formatted text
                            // shown in the box.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025122, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025123, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025131, CoreCommonTypes.FormatString.StringToDouble(this.Text3.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025124, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text), 1);

                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025125, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025126, CoreCommonTypes.FormatString.StringToDouble(this.Text6.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025127, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025130, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025128, CoreCommonTypes.FormatString.StringToDouble(this.Text9.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025129, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text), 1);
                            // The radio is stored as 1 only when IsChecked is exactly true. A
                            // false or null (indeterminate) state is stored as 0.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025401, this.Radio1.IsChecked == true ? 1 : 0, 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025402, this.Radio2.IsChecked == true ? 1 : 0, 1);
                        }
                        else
                        {
                            // This branch writes to the same fallback ids that Initialize read for
                            // case 1, keeping the Text3 and Text8 pairing out of sequence.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025022, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025023, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025031, CoreCommonTypes.FormatString.StringToDouble(this.Text3.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025024, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text), 1);

                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025025, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025026, CoreCommonTypes.FormatString.StringToDouble(this.Text6.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025027, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025030, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025028, CoreCommonTypes.FormatString.StringToDouble(this.Text9.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025029, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025101, this.Radio1.IsChecked == true ? 1 : 0, 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025102, this.Radio2.IsChecked == true ? 1 : 0, 1);
                        }
                    }
                    break;
                case 2:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        // The condition matches Initialize's case 2 (typeOfDebitering == 2), so
                        // values return to the set they were read from.
                        if (typeOfDebitering == 2)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025122, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025123, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025131, CoreCommonTypes.FormatString.StringToDouble(this.Text3.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025124, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text), 1);

                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025125, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025126, CoreCommonTypes.FormatString.StringToDouble(this.Text6.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025127, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025130, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025128, CoreCommonTypes.FormatString.StringToDouble(this.Text9.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025129, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025401, this.Radio1.IsChecked == true ? 1 : 0, 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025402, this.Radio2.IsChecked == true ? 1 : 0, 1);
                        }
                        else
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025022, CoreCommonTypes.FormatString.StringToDouble(this.Text1.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025023, CoreCommonTypes.FormatString.StringToDouble(this.Text2.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025031, CoreCommonTypes.FormatString.StringToDouble(this.Text3.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025024, CoreCommonTypes.FormatString.StringToDouble(this.Text4.Text), 1);

                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025025, CoreCommonTypes.FormatString.StringToDouble(this.Text5.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025026, CoreCommonTypes.FormatString.StringToDouble(this.Text6.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025027, CoreCommonTypes.FormatString.StringToDouble(this.Text7.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025030, CoreCommonTypes.FormatString.StringToDouble(this.Text8.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025028, CoreCommonTypes.FormatString.StringToDouble(this.Text9.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025029, CoreCommonTypes.FormatString.StringToDouble(this.Text10.Text), 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025101, this.Radio1.IsChecked == true ? 1 : 0, 1);
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025102, this.Radio2.IsChecked == true ? 1 : 0, 1);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Initialize calls this method, and WindowClosed releases each box with
        /// ClearDialogTextboxEvents. The list of ten boxes must stay identical in both places.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Text10);
        }

        /// <summary>
        /// This handler is shared by the text boxes. It swallows the Return, Down and Up keys so
        /// that they move focus among LayoutRoot's children instead of reaching the text box.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // If the event comes from anything other than a TextBox, it returns without handling
            // the event, so the key is left to normal processing.
            TextBox tmpTextBox = sender as TextBox;
            if (tmpTextBox == null)
                return;

            switch (e.Key)
            {
                // Return moves to the next control through FocusNextCtrl.
                case Key.Return:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
                // Down and Up go through the _Limited variant. Up passes Previous to move
                // backward, while Down relies on the method's default direction.
                case Key.Down:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                // All other keys are left unhandled and reach the text box as typed input.
                default:
                    break;
            }
        }

        /// <summary>
        /// Cancel is set again here because the flag is static and shared. This keeps the result
        /// true for this button no matter what earlier code left in it.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
            return;
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before Close, so it already reads false while the Closed
            // handlers run and when the caller checks it after the window closes.
            Cancel = false;
            this.Close();
            return;
        }
    }
}
