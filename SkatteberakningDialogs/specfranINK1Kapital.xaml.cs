/*
 * Shows a WPF dialog of 24 numeric text boxes that mirror fields of form 931 or form 933,
 * depending on the calculation type passed in. Initialize hooks the shared text box handlers and
 * copies formatted field values into the boxes. ProcessDialog parses the boxes back to numbers and
 * writes them to the same fields, and WindowClosed unhooks the handlers again. The static Cancel
 * flag carries the user's choice out of the modal dialog. From here a nested Skattereduktion
 * dialog can be opened; when it is accepted, this dialog's values are stored, the calculation is
 * summed again and the boxes are reloaded. A separate button prints form 987 through a temporary
 * form instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using SkatteberakningMain;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;

namespace SkatteberakningDialogs
{
    /// <summary>
    /// Interaction logic for SpecfranINK1Kapital.xaml
    /// </summary>
    public partial class SpecfranINK1Kapital : System.Windows.Window
    {
        /// <summary>
        /// This is static, so it is shared by every instance. The caller reads it after ShowDialog
        /// returns, the same way Skattereduktion.Cancel is read below. The constructor sets it to
        /// true and OK to false, so closing the window any other way counts as Avbryt.
        /// </summary>
        public static Boolean Cancel;

        /// <summary>
        /// Cancel is reset to true on every construction, so a value left over from an earlier
        /// instance of the shared flag never leaks into this one. The zoom manager registration
        /// made here is undone in WindowClosed, so the two calls must stay paired.
        /// </summary>
        public SpecfranINK1Kapital()
        {
            this.InitializeComponent();
            Cancel = true;
            DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Registers the window with DialogInitializeManager once WPF has finished loading it,
        /// which is later than the constructor and the Initialized event.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Chooses the owner before the window is shown. If the TestSkatteBerakning window owns no
        /// windows yet, it becomes the owner. Otherwise the last entry of its OwnedWindows
        /// collection is used, so this dialog sits above a dialog that is already open over that
        /// window. For example, with two owned windows the owner is OwnedWindows[1].
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning;
            else
                this.Owner = WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
        }

        /// <summary>
        /// Runs on every close path (Ok, Avbryt or the window's close box). It removes the handlers
        /// that SetupEvents attached to all 24 text boxes, including Text21, and then releases the
        /// zoom registration made in the constructor. Any text box added to SetupEvents needs a
        /// matching line here.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text13);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text14);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text15);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text19);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text20);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text21);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text22);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text23);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text24);
            DialogZoomManager.Instance.Deinitialize(this);
        }
        /// <summary>
        /// Call this after construction and before ShowDialog. Skattereduktion_Click also calls it
        /// to refresh the boxes after a recalculation. Handlers are attached first, so they are in
        /// place before the boxes are filled.
        /// </summary>
        public void Initialize(Int32 typeOfBerakning)
        {
            SetupEvents();

            // Only the two listed calculation types fill the boxes. For any other value the text
            // boxes keep whatever the XAML gives them.
            switch (typeOfBerakning)
            {
                case (Int32)Skatteberakning.TypeOfBerakning.Fysiker:
                    // If form 931 instance 1 does not exist, nothing is read and the boxes stay
                    // unchanged. Each field id starts with the form number. Text1 to Text4 read
                    // the ids ending 024 to 027, and Text5 to Text20 read the ids ending 005 to
                    // 020, so Text9 shows field 931030009.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030024, 1), true);
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030025, 1), true);
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030026, 1), true);
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030027, 1), true);
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030005, 1), true);
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030006, 1), true);
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030007, 1), true);
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030008, 1), true);
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030009, 1), true);
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030010, 1), true);
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030011, 1), true);
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030012, 1), true);
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030013, 1), true);
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030014, 1), true);
                        Text15.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030015, 1), true);
                        Text16.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030016, 1), true);
                        Text17.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030017, 1), true);
                        Text18.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030018, 1), true);
                        Text19.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030019, 1), true);
                        Text20.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030020, 1), true);
                        // Text22, Text23 and Text24 read the ids ending 021, 022 and 023, one step
                        // behind their box numbers. Text21 is kept for a separate field.
                        Text22.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030021, 1), true);
                        Text23.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030022, 1), true);
                        Text24.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030023, 1), true);
                        // Text21 shows the field ending 100. ProcessDialog writes no value back
                        // from Text21, so edits made in that box are not stored by this dialog.
                        Text21.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931030100, 1), true);
                    }
                    break;

                // Same box-to-field layout as the Fysiker case, but on form 933. Keep both cases
                // in step when a box or field changes.
                case (Int32)Skatteberakning.TypeOfBerakning.FysikerNY:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        Text1.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030024, 1), true);
                        Text2.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030025, 1), true);
                        Text3.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030026, 1), true);
                        Text4.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030027, 1), true);
                        Text5.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030005, 1), true);
                        Text6.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030006, 1), true);
                        Text7.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030007, 1), true);
                        Text8.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030008, 1), true);
                        Text9.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030009, 1), true);
                        Text10.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030010, 1), true);
                        Text11.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030011, 1), true);
                        Text12.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030012, 1), true);
                        Text13.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030013, 1), true);
                        Text14.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030014, 1), true);
                        Text15.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030015, 1), true);
                        Text16.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030016, 1), true);
                        Text17.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030017, 1), true);
                        Text18.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030018, 1), true);
                        Text19.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030019, 1), true);
                        Text20.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030020, 1), true);
                        Text22.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030021, 1), true);
                        Text23.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030022, 1), true);
                        Text24.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030023, 1), true);
                        Text21.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933030100, 1), true);
                    }
                    break;
            }
            // Leaves keyboard focus on the OK button after the boxes are filled, so Enter or Space
            // confirms the dialog without moving through the fields.
            Ok_Button.Focus();
        }

        /// <summary>
        /// Reverse of Initialize: each box's text is converted with FormatString.StringToDouble and
        /// written to the same field id that Initialize read it from. Within this class it is
        /// called only from Skattereduktion_Click; Ok and Avbryt only set Cancel and close the
        /// window.
        /// </summary>
        public void ProcessDialog(Int32 typeOfBerakning)
        {
            // Calculation types other than Fysiker and FysikerNY write nothing. When the form does
            // not exist, the box contents are silently dropped.
            switch (typeOfBerakning)
            {
                case (Int32)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Fysiker:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Field ids must match the Initialize mapping exactly. Otherwise a value
                        // read from one field is saved into another. For example, Text1 goes back
                        // to 931030024 and Text5 goes back to 931030005.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030024, FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030025, FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030026, FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030027, FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030005, FormatString.StringToDouble(Text5.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030006, FormatString.StringToDouble(Text6.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030007, FormatString.StringToDouble(Text7.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030008, FormatString.StringToDouble(Text8.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030009, FormatString.StringToDouble(Text9.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030010, FormatString.StringToDouble(Text10.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030011, FormatString.StringToDouble(Text11.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030012, FormatString.StringToDouble(Text12.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030013, FormatString.StringToDouble(Text13.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030014, FormatString.StringToDouble(Text14.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030015, FormatString.StringToDouble(Text15.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030016, FormatString.StringToDouble(Text16.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030017, FormatString.StringToDouble(Text17.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030018, FormatString.StringToDouble(Text18.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030019, FormatString.StringToDouble(Text19.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030020, FormatString.StringToDouble(Text20.Text), 1);
                        // The shifted mapping mirrors Initialize: Text22 goes to the field ending
                        // 021, Text23 to 022 and Text24 to 023. No call here writes the field
                        // ending 100.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030021, FormatString.StringToDouble(Text22.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030022, FormatString.StringToDouble(Text23.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931030023, FormatString.StringToDouble(Text24.Text), 1);
                    }
                    break;

                // Form 933 counterpart of the case above, with the same 23 box-to-field pairs.
                case (Int32)SkatteberakningMain.Skatteberakning.TypeOfBerakning.FysikerNY:
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030024, FormatString.StringToDouble(Text1.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030025, FormatString.StringToDouble(Text2.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030026, FormatString.StringToDouble(Text3.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030027, FormatString.StringToDouble(Text4.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030005, FormatString.StringToDouble(Text5.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030006, FormatString.StringToDouble(Text6.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030007, FormatString.StringToDouble(Text7.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030008, FormatString.StringToDouble(Text8.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030009, FormatString.StringToDouble(Text9.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030010, FormatString.StringToDouble(Text10.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030011, FormatString.StringToDouble(Text11.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030012, FormatString.StringToDouble(Text12.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030013, FormatString.StringToDouble(Text13.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030014, FormatString.StringToDouble(Text14.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030015, FormatString.StringToDouble(Text15.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030016, FormatString.StringToDouble(Text16.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030017, FormatString.StringToDouble(Text17.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030018, FormatString.StringToDouble(Text18.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030019, FormatString.StringToDouble(Text19.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030020, FormatString.StringToDouble(Text20.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030021, FormatString.StringToDouble(Text22.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030022, FormatString.StringToDouble(Text23.Text), 1);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933030023, FormatString.StringToDouble(Text24.Text), 1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Attaches the shared dialog text box handlers to all 24 boxes. This includes Text21, even
        /// though its value is never written back. WindowClosed removes the same set.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text10);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text13);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text14);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text15);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text19);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text20);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text21);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text22);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text23);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text24);
        }

        /// <summary>
        /// Prints form 987 instance 1. The form is created, and a worksheet is built from its
        /// template using the form's first page number and multiple number. The worksheet is
        /// preprocessed, the form is printed and then deleted again. The early return ignores any
        /// sender that is not a Button.
        /// </summary>
        private void Utskrift_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
                return;

            List<Form> formList = new List<Form>();
            WinSkattMainClass.WinSkattMain.Instance.CreateForm(987, 1);
            Form form = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(987, 1);
            // The direct cast throws InvalidCastException if CreateTemplateForm returns any type
            // other than WinSkattFormWorksheet.
            WinSkattFormWorksheet worksheet = (WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
            // PreProcessForm has to run before the form is added to the list and printed.
            worksheet.PreProcessForm();
            formList.Add(form);
            // The form is deleted only after Print returns. If Print throws, DeleteForm is not
            // reached and form 987 instance 1 remains.
            WinSkattMainClass.WinSkattMain.Instance.Print(formList, true, true, false);
            WinSkattMainClass.WinSkattMain.Instance.DeleteForm(987, 1);
        }

        /// <summary>
        /// Opens the Skattereduktion dialog with this window passed to its constructor, and reads
        /// that dialog's static Cancel after ShowDialog returns. The calculation type comes from
        /// Skatteberakning.Instance.typeOfBerakning, not from the argument the caller gave
        /// Initialize.
        /// </summary>
        private void Skattereduktion_Click(object sender, RoutedEventArgs e)
        {
            Skattereduktion dialog = new Skattereduktion(this);
            dialog.Initialize((Int32)Skatteberakning.Instance.typeOfBerakning);
            dialog.ShowDialog();

            // Order matters when the nested dialog is accepted. ProcessDialog first stores this
            // dialog's current box values, so SumCurrentBerakning includes them. Initialize then
            // reloads the boxes so they show the recalculated fields. These writes stay in the
            // forms even if this dialog is later closed with Avbryt.
            if (!Skattereduktion.Cancel)
            {
                ProcessDialog((Int32)Skatteberakning.Instance.typeOfBerakning);
                Skatteberakning.Instance.SumCurrentBerakning(false);
                Initialize((Int32)Skatteberakning.Instance.typeOfBerakning);
            }

            dialog = null;
        }

        /// <summary>
        /// Sets Cancel explicitly, so an Avbryt after an accepted Skattereduktion still reports
        /// cancellation. Close then triggers WindowClosed.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }

        /// <summary>
        /// Only marks the dialog as accepted before closing. The boxes are not saved here, so the
        /// code that shows the dialog has to act on Cancel being false.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }
    }
}
