/*
 * Lets the user view and edit one calculation variant's figures, kept in the shared form store
 * behind WinSkattMain.Instance.AnyForm, through 27 text boxes and two check boxes. Initialize
 * loads the controls from 931-series field numbers when the calculation type is 1, or 933-series
 * numbers when it is 2. ProcessDialog writes them back under the same mapping. Whenever a text box
 * loses focus with a changed value, the dialog writes everything, asks Skatteberakning to
 * recalculate and reloads, so the store stays current while the window is open. The first load
 * records seven values, and Avbryt restores and writes back only those on close.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SkatteberakningDialogs;
using SkatteberakningMain;
using WinSkattMainClass;

namespace SkatteberakningDialogs
{
    public partial class SpecEgenavgifter
    {
        /// <summary>
        /// Rollback snapshot in fixed order: Text17, Text18, Text21, Text22, Text23, then Box1 and
        /// Box2 as "1" or "0". WindowClosed reads indexes 0 to 6 in this same order when Cancel is
        /// set, so the two lists must stay in step.
        /// </summary>
        private readonly List<string> added = new List<string>();
        /// <summary>
        /// Static, so one flag is shared by every instance. Avbryt sets it and Ok clears it before
        /// closing, and WindowClosed reads it. The constructor clears it, so closing the window any
        /// other way keeps the edits.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// True until Initialize records the snapshot. WindowClosed, Grunddata_Click and
        /// AndraProcent_Click set it back to true so the next Initialize takes a fresh one.
        /// Initialize also reads it to move focus to Ok only on that first load.
        /// </summary>
        private bool AddDefaultValues = true;
        /// <summary>
        /// Numeric value of each text box when it gained keyboard focus, so that TextBox_LostFocus
        /// can skip the recalculation when nothing changed.
        /// </summary>
        private Dictionary<global::System.Windows.Controls.TextBox, double> oldValues = new Dictionary<global::System.Windows.Controls.TextBox, double>();
        /// <summary>
        /// Stored by Initialize and reused by ProcessDialog and the sub-dialogs. 1 selects the 931
        /// fields and 2 the 933 fields; any other value makes both load and save skip every field.
        /// </summary>
        private int typeBerakning;

        /// <summary>
        /// Clearing the shared Cancel flag here means a flag left set by an earlier instance cannot
        /// make this window roll back on close.
        /// </summary>
        public SpecEgenavgifter()
        {
            InitializeComponent();
            Cancel = false;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Does nothing; sizing happens in GridInitialized once LayoutRoot has been laid out.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Parents the window to the newest window owned by the test calculation window when one
        /// exists, otherwise by the main window, so it stays above the dialog that opened it.
        /// Example: if the main window owns two windows, Owner becomes OwnedWindows[1]; if it owns
        /// none, the main window itself is the owner.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0
                            ? WinSkattMain.Instance.MainWindow
                            : WinSkattMain.Instance.MainWindow.OwnedWindows[
                                WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
            else
            {
                Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0
                            ? WinSkattMain.Instance.TestSkatteBerakning
                            : WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[
                                WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }

            // Sizing is tied to LayoutRoot's Loaded event because UpdateCanvas needs measured
            // heights; WindowClosed removes this handler again.
            LayoutRoot.Loaded += GridInitialized;
        }

        /// <summary>
        /// Runs on every way of closing. It first detaches the per-box handlers that SetupEvents
        /// attached. Only when Avbryt set Cancel does it put the seven snapshot values back into
        /// their controls, write the whole dialog to the store again and recalculate. Other boxes
        /// keep their current text, so their edits, already saved by TextBox_LostFocus, remain.
        /// Reading added[0] to added[6] requires that Initialize took the snapshot before a
        /// cancelled close.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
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
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text19);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text20);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text21);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text22);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text23);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text24);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text25);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text26);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text27);

            LayoutRoot.Loaded -= GridInitialized;

            if (Cancel)
            {
                Text17.Text = added[0];
                Text18.Text = added[1];
                Text21.Text = added[2];
                Text22.Text = added[3];
                Text23.Text = added[4];
                // Check states come back from the strings "1" and "0"; any string other than "1"
                // leaves the box unchecked.
                Box1.IsChecked = added[5] == "1";
                Box2.IsChecked = added[6] == "1";

                // ProcessDialog writes every control, not just the restored ones, into whichever
                // form typeBerakning selects.
                ProcessDialog();
                if (Skatteberakning.Instance != null)
                {
                    Skatteberakning.Instance.SumCurrentBerakning(false);
                }
            }

            // Reset so that a later Initialize on this instance records a new snapshot.
            added.Clear();
            AddDefaultValues = true;
        }

        /// <summary>
        /// Loads the stored values for the given type into the controls, sets the visibility of
        /// Vuxen and Stödområde, enables or disables Text21 from Box2 and, on first load, records
        /// the snapshot. It also runs after every recalculation to show the computed results, which
        /// is why the snapshot and the focus move are guarded by AddDefaultValues.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            SetupEvents();
            // Captured before the snapshot step clears AddDefaultValues, so the final focus step
            // can still tell whether this was the first load.
            bool firstInitialize = AddDefaultValues;

            typeBerakning = typeOfBerakning;

            // Both cases apply the same mapping, to form 931 or form 933; a field number is the
            // form number followed by six digits. For example, 931005029 and 933005029 both feed
            // Text1.
            switch (typeBerakning)
            {
                case 1:
                    // If form 931 does not exist, nothing is loaded and every box keeps its
                    // previous text.
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Vuxen is shown only when field 931010121 is 1 and the person is neither
                        // IsUngdom nor IsPensionar. Visibility.Hidden still keeps its layout
                        // space.
                        if (WinSkattMain.Instance.AnyForm.GetField(931010121) == 1 &&
                            !WinSkattMain.Instance.AnyForm.IsUngdom() && !WinSkattMain.Instance.AnyForm.IsPensionar())
                        {
                            Vuxen.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Vuxen.Visibility = Visibility.Hidden;
                        }

                        // When field 931010115 is not 1, Stödområde is hidden and fields 931005040
                        // and 931005041 are zeroed first. Text22 and Text23 below then load 0
                        // rather than an older amount.
                        if (WinSkattMain.Instance.AnyForm.GetField(931010115) == 1)
                        {
                            Stödområde.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Stödområde.Visibility = Visibility.Hidden;
                            WinSkattMain.Instance.AnyForm.SetField(931005040, 0);
                            WinSkattMain.Instance.AnyForm.SetField(931005041, 0);
                        }

                        // Under IsUngdom these eight boxes are not loaded and keep whatever text
                        // they had. ProcessDialog uses the same guard, so that text is not written
                        // back.
                        if (!WinSkattMain.Instance.AnyForm.IsUngdom())
                        {
                            Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005029));
                            Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005008));
                            Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005006));
                            Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005004));
                            Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005014));
                            Text11.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005010));
                            Text13.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005012));
                            Text15.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005022));
                        }

                        Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005003));
                        Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005009));
                        Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005007));
                        Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005005));
                        Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005015));
                        Text12.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005011));
                        Text14.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005013));
                        Text27.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005017), true);
                        Text24.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005018), true);

                        Box1.IsChecked = WinSkattMain.Instance.AnyForm.GetField(931005201) == 1;
                        Box2.IsChecked = WinSkattMain.Instance.AnyForm.GetField(931005202) == 1;

                        Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005024), true);
                        Text18.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005025), true);
                        Text19.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005026), true);
                        // Text20 and Text26 are loaded through CTMath.PosValue, while
                        // ProcessDialog stores their text without that step.
                        Text20.Text =
                            CommonWinSkattFunctions.WinSkattForm.FormatInput(
                                CoreCommonTypes.CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(931005027)), true);
                        Text21.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005028));
                        Text22.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005040), true);
                        Text23.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005041), true);
                        Text25.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005042), true);
                        Text16.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931005023));

                        Text26.Text =
                            CommonWinSkattFunctions.WinSkattForm.FormatInput(
                                CoreCommonTypes.CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(931005050)), true);
                    }
                    break;
                // Mirrors case 1 field for field with 933 numbers; a change to one branch needs
                // the same change in the other, both here and in ProcessDialog.
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        if (WinSkattMain.Instance.AnyForm.GetField(933010121) == 1 &&
                            !WinSkattMain.Instance.AnyForm.IsUngdom() && !WinSkattMain.Instance.AnyForm.IsPensionar())
                        {
                            Vuxen.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Vuxen.Visibility = Visibility.Hidden;
                        }

                        if (WinSkattMain.Instance.AnyForm.GetField(933010115) == 1)
                        {
                            Stödområde.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            Stödområde.Visibility = Visibility.Hidden;
                            WinSkattMain.Instance.AnyForm.SetField(933005040, 0);
                            WinSkattMain.Instance.AnyForm.SetField(933005041, 0);
                        }

                        if (!WinSkattMain.Instance.AnyForm.IsUngdom())
                        {
                            Text1.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005029));
                            Text3.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005008));
                            Text5.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005006));
                            Text7.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005004));
                            Text9.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005014));
                            Text11.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005010));
                            Text13.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005012));
                            Text15.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005022));
                        }

                        Text2.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005003));
                        Text4.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005009));
                        Text6.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005007));
                        Text8.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005005));
                        Text10.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005015));
                        Text12.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005011));
                        Text14.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005013));
                        Text27.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005017), true);
                        Text24.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005018), true);

                        Box1.IsChecked = WinSkattMain.Instance.AnyForm.GetField(933005201) == 1;
                        Box2.IsChecked = WinSkattMain.Instance.AnyForm.GetField(933005202) == 1;

                        Text17.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005024), true);
                        Text18.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005025), true);
                        Text19.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005026), true);
                        Text20.Text =
                            CommonWinSkattFunctions.WinSkattForm.FormatInput(
                                CoreCommonTypes.CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(933005027)), true);
                        Text21.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005028));
                        Text22.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005040), true);
                        Text23.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005041), true);
                        Text25.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005042), true);
                        Text16.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933005023));

                        Text26.Text =
                            CommonWinSkattFunctions.WinSkattForm.FormatInput(
                                CoreCommonTypes.CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(933005050)), true);
                    }
                    break;
            }

            // IsChecked is a nullable bool. False clears and disables Text21, while both true and
            // null enable it, because !null is null and null == true is false. CheckBox_Click
            // tests != true, which treats null as unchecked instead.
            if (!Box2.IsChecked == true)
            {
                Text21.Text = "";
                Text21.IsEnabled = false;
            }
            else
            {
                Text21.IsEnabled = true;
            }

            // Runs after the loads and the Text21 clearing above, so index 2 holds an empty string
            // whenever Box2 is unchecked.
            if (AddDefaultValues == true)
            {
                added.Add(Text17.Text);
                added.Add(Text18.Text);
                added.Add(Text21.Text);
                added.Add(Text22.Text);
                added.Add(Text23.Text);
                added.Add(Box1.IsChecked == true ? "1" : "0");
                added.Add(Box2.IsChecked == true ? "1" : "0");
                AddDefaultValues = false;
            }


            // After an edit, focus stays where the user moved it.
            if (firstInitialize)
                Ok_Button.Focus();
        }

        /// <summary>
        /// Writes every control back to the form chosen by typeBerakning, parsing text with
        /// FormatString.StringToDouble and storing check boxes as 1 or 0. Callers follow it with
        /// SumCurrentBerakning and usually Initialize, so recalculated fields appear in the boxes.
        /// It writes nothing if the form does not exist or the type is neither 1 nor 2.
        /// </summary>
        public void ProcessDialog()
        {
            switch (typeBerakning)
            {
                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // Same IsUngdom guard as in Initialize, so the eight boxes that were not
                        // loaded are not stored.
                        if (!WinSkattMain.Instance.AnyForm.IsUngdom())
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931005029, CoreCommonTypes.FormatString.StringToDouble(Text1.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005008, CoreCommonTypes.FormatString.StringToDouble(Text3.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005006, CoreCommonTypes.FormatString.StringToDouble(Text5.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005004, CoreCommonTypes.FormatString.StringToDouble(Text7.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005014, CoreCommonTypes.FormatString.StringToDouble(Text9.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005010, CoreCommonTypes.FormatString.StringToDouble(Text11.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005012, CoreCommonTypes.FormatString.StringToDouble(Text13.Text));
                            WinSkattMain.Instance.AnyForm.SetField(931005022, CoreCommonTypes.FormatString.StringToDouble(Text15.Text));
                        }

                        WinSkattMain.Instance.AnyForm.SetField(931005003, CoreCommonTypes.FormatString.StringToDouble(Text2.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005009, CoreCommonTypes.FormatString.StringToDouble(Text4.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005007, CoreCommonTypes.FormatString.StringToDouble(Text6.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005005, CoreCommonTypes.FormatString.StringToDouble(Text8.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005015, CoreCommonTypes.FormatString.StringToDouble(Text10.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005011, CoreCommonTypes.FormatString.StringToDouble(Text12.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005013, CoreCommonTypes.FormatString.StringToDouble(Text14.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005017, CoreCommonTypes.FormatString.StringToDouble(Text27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005018, CoreCommonTypes.FormatString.StringToDouble(Text24.Text));

                        WinSkattMain.Instance.AnyForm.SetField(931005201, Box1.IsChecked == true ? 1 : 0);
                        WinSkattMain.Instance.AnyForm.SetField(931005202, Box2.IsChecked == true ? 1 : 0);

                        WinSkattMain.Instance.AnyForm.SetField(931005024, CoreCommonTypes.FormatString.StringToDouble(Text17.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005025, CoreCommonTypes.FormatString.StringToDouble(Text18.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005026, CoreCommonTypes.FormatString.StringToDouble(Text19.Text));

                        // A checked Box2 forces 931005027 to 0 whatever Text20 holds. Because
                        // CheckBox_Click keeps the boxes opposite, Text20 is stored only while
                        // Box1 is checked, which is also the only state in which CheckBox_Click
                        // leaves Text20's text alone.
                        if (Box2.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931005027, 0);
                        }
                        else
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931005027, CoreCommonTypes.FormatString.StringToDouble(Text20.Text));
                        }

                        // A checked Box1 stores 0 in 931005028. Otherwise the parsed Text21 goes
                        // to CTMath.MinValue together with the constant 10000 before storing. With
                        // the boxes kept opposite, this branch reads Text21 only while Box2 is
                        // checked, which is when Text21 is enabled.
                        if (Box1.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931005028, 0);
                        }
                        else
                        {
                            WinSkattMain.Instance.AnyForm.SetField(931005028,
                                                                   CoreCommonTypes.CTMath.MinValue(10000,
                                                                                  CoreCommonTypes.FormatString.StringToDouble(Text21.Text)));
                        }

                        // Stored even while Stödområde is hidden; in that state Initialize has
                        // already zeroed these fields and loaded the zeros into Text22 and Text23.
                        WinSkattMain.Instance.AnyForm.SetField(931005040, CoreCommonTypes.FormatString.StringToDouble(Text22.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005041, CoreCommonTypes.FormatString.StringToDouble(Text23.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005042, CoreCommonTypes.FormatString.StringToDouble(Text25.Text));
                        WinSkattMain.Instance.AnyForm.SetField(931005023, CoreCommonTypes.FormatString.StringToDouble(Text16.Text));

                        WinSkattMain.Instance.AnyForm.SetField(931005050, CoreCommonTypes.FormatString.StringToDouble(Text26.Text));
                    }
                    break;
                // Same mapping as case 1, applied to the 933 fields.
                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        if (!WinSkattMain.Instance.AnyForm.IsUngdom())
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933005029, CoreCommonTypes.FormatString.StringToDouble(Text1.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005008, CoreCommonTypes.FormatString.StringToDouble(Text3.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005006, CoreCommonTypes.FormatString.StringToDouble(Text5.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005004, CoreCommonTypes.FormatString.StringToDouble(Text7.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005014, CoreCommonTypes.FormatString.StringToDouble(Text9.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005010, CoreCommonTypes.FormatString.StringToDouble(Text11.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005012, CoreCommonTypes.FormatString.StringToDouble(Text13.Text));
                            WinSkattMain.Instance.AnyForm.SetField(933005022, CoreCommonTypes.FormatString.StringToDouble(Text15.Text));
                        }

                        WinSkattMain.Instance.AnyForm.SetField(933005003, CoreCommonTypes.FormatString.StringToDouble(Text2.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005009, CoreCommonTypes.FormatString.StringToDouble(Text4.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005007, CoreCommonTypes.FormatString.StringToDouble(Text6.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005005, CoreCommonTypes.FormatString.StringToDouble(Text8.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005015, CoreCommonTypes.FormatString.StringToDouble(Text10.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005011, CoreCommonTypes.FormatString.StringToDouble(Text12.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005013, CoreCommonTypes.FormatString.StringToDouble(Text14.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005017, CoreCommonTypes.FormatString.StringToDouble(Text27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005018, CoreCommonTypes.FormatString.StringToDouble(Text24.Text));


                        WinSkattMain.Instance.AnyForm.SetField(933005201, Box1.IsChecked == true ? 1 : 0);
                        WinSkattMain.Instance.AnyForm.SetField(933005202, Box2.IsChecked == true ? 1 : 0);


                        WinSkattMain.Instance.AnyForm.SetField(933005024, CoreCommonTypes.FormatString.StringToDouble(Text17.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005025, CoreCommonTypes.FormatString.StringToDouble(Text18.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005026, CoreCommonTypes.FormatString.StringToDouble(Text19.Text));

                        if (Box2.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933005027, 0);
                        }
                        else
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933005027, CoreCommonTypes.FormatString.StringToDouble(Text20.Text));
                        }

                        if (Box1.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933005028, 0);
                        }
                        else
                        {
                            WinSkattMain.Instance.AnyForm.SetField(933005028,
                                                                   CoreCommonTypes.CTMath.MinValue(10000,
                                                                                  CoreCommonTypes.FormatString.StringToDouble(Text21.Text)));
                        }

                        WinSkattMain.Instance.AnyForm.SetField(933005040, CoreCommonTypes.FormatString.StringToDouble(Text22.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005041, CoreCommonTypes.FormatString.StringToDouble(Text23.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005042, CoreCommonTypes.FormatString.StringToDouble(Text25.Text));
                        WinSkattMain.Instance.AnyForm.SetField(933005023, CoreCommonTypes.FormatString.StringToDouble(Text16.Text));

                        WinSkattMain.Instance.AnyForm.SetField(933005050, CoreCommonTypes.FormatString.StringToDouble(Text26.Text));
                    }
                    break;
            }
        }

        /// <summary>
        /// Attaches the shared AnyForm text box behaviour to all 27 boxes. WindowClosed detaches
        /// the same list with ClearDialogTextboxEvents, so a box added to one list belongs in the
        /// other.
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
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text19);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text20);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text21);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text22);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text23);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text24);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text25);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text26);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text27);
        }

        /// <summary>
        /// Sizes the window to its content and places it vertically. UpdateLayout runs first so
        /// that ActualHeight and the transform reflect the current controls. The height then
        /// becomes Stacker's offset inside Window, plus LayoutRoot's height, plus 26.
        /// </summary>
        private void UpdateCanvas()
        {
            UpdateLayout();
            var pointToWindow =
                Stacker.TransformToAncestor(Window).Transform(new Point(0.0, 0.0));
            Window.Height = pointToWindow.Y + LayoutRoot.ActualHeight + 26;

            // The height comes from the primary screen through Windows Forms, whichever screen the
            // window is on.
            var screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // Top starts at 8 and is replaced only when the screen is taller than the window; the
            // centring uses Height plus half of Width. Example: screen 1080, Height 600, Width 400
            // gives total 800 and Top (1080 - 800) / 2 = 140.
            var total = Height + Width / 2;

            Top = 8;
            if (screenHeight > Height)
            {
                Top = (screenHeight - total) / 2;
            }

            // Lays out again so that the new height and position take effect.
            UpdateLayout();
        }

        /// <summary>
        /// Return and Down move focus to the next control in LayoutRoot, and Up to the previous
        /// one, through GeneralDialogFunctions. Marking these keys handled stops the text box from
        /// also processing them; all other keys pass through.
        /// </summary>
        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var tb = sender as global::System.Windows.Controls.TextBox;

            if (tb == null)
            {
                return;
            }

            switch (e.Key)
            {
                case System.Windows.Input.Key.Return:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                case System.Windows.Input.Key.Up:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children,
                                                                                 System.Windows.Input.
                                                                                     FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case System.Windows.Input.Key.Down:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Drives the live recalculation. It returns early when the box has a recorded focus value
        /// equal to its current text read with StringToLong; a box with no recorded value always
        /// counts as changed. Example: focused at 1500 and left at 1500, it returns; left at 1600,
        /// it goes on. Nothing is written while Skatteberakning.Instance is null.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as global::System.Windows.Controls.TextBox;

            if (tb == null || (oldValues.TryGetValue(tb, out double old) && old == CoreCommonTypes.FormatString.StringToLong(tb.Text)))
            {
                return;
            }

            if (Skatteberakning.Instance != null)
            {
                // Order matters: write the boxes to the store, recalculate, then reload so the
                // derived boxes show new results. AddDefaultValues is false by now, so the reload
                // keeps the snapshot and does not move focus.
                ProcessDialog();
                Skatteberakning.Instance.SumCurrentBerakning(false);
                Initialize(typeBerakning);
            }
        }

        /// <summary>
        /// Records the parsed value on every keyboard focus, overwriting any earlier entry for that
        /// box.
        /// </summary>
        private void TextBox_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            var tb = sender as global::System.Windows.Controls.TextBox;

            if (tb == null)
            {
                return;
            }

            oldValues[tb] = CoreCommonTypes.FormatString.StringToDouble(tb.Text);
        }

        /// <summary>
        /// Keeps Box1 and Box2 opposite: clicking one sets the other to its negation. Text21 is
        /// then enabled only while Box2 is checked and emptied otherwise, and Text20 is emptied
        /// when Box1 is not checked. This handler writes nothing to the form fields; the new states
        /// are stored by the next ProcessDialog.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var ckb = sender as global::System.Windows.Controls.CheckBox;

            if (ckb == null)
            {
                return;
            }

            if (ckb == Box1)
            {
                Box2.IsChecked = !ckb.IsChecked;
            }
            else
            {
                Box1.IsChecked = !ckb.IsChecked;
            }

            if (Box2.IsChecked != true)
            {
                Text21.Text = "";
                Text21.IsEnabled = false;
            }
            else
            {
                Text21.IsEnabled = true;
            }

            if (Box1.IsChecked != true)
            {
                Text20.Text = "";
            }

            // Only when the active form shows page 102005 is it refreshed, with PreProcessForm and
            // then UpdateCtrls; Ok does the same before closing.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.PageNo == 102005)
            {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }

        /// <summary>
        /// Type 2 goes to GrunddataNextYear instead. For other types the Grunddata dialog runs
        /// modally, and nothing changes if its own Cancel flag is set. Otherwise the snapshot is
        /// discarded first. The reload after dlg.ProcessDialog and the recalculation then records
        /// the new values as the Avbryt baseline and moves focus to Ok. UpdateCanvas then refits
        /// the window.
        /// </summary>
        private void Grunddata_Click(object sender, RoutedEventArgs e)
        {
            if (typeBerakning == 2)
            {
                OpenNewGrunddataDialog();
                return;
            }

            var dlg = new Grunddata(this);
            dlg.Initialize(typeBerakning);
            dlg.ShowDialog();

            if (Grunddata.Cancel) return;

            added.Clear();
            AddDefaultValues = true;

            dlg.ProcessDialog();

            if (Skatteberakning.Instance != null)
            {
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }
            Initialize(typeBerakning);

            UpdateCanvas();
        }

        /// <summary>
        /// Same sequence for GrunddataNextYear, but the snapshot is kept. A later Avbryt therefore
        /// still restores the seven values recorded before this dialog, and the reload does not
        /// move focus.
        /// </summary>
        private void OpenNewGrunddataDialog()
        {
            var dlg = new GrunddataNextYear(this);
            dlg.Initialize(typeBerakning);
            dlg.ShowDialog();

            if (GrunddataNextYear.Cancel) return;

            dlg.ProcessDialog();

            if (Skatteberakning.Instance != null)
            {
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }
            Initialize(typeBerakning);

            UpdateCanvas();
        }

        /// <summary>
        /// Works like Grunddata_Click, including the snapshot reset, but passes typeBerakning to
        /// dlg.ProcessDialog and does not call UpdateCanvas.
        /// </summary>
        private void AndraProcent_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new AndraProcent(this);
            dlg.Initialize(typeBerakning);
            dlg.ShowDialog();

            if (AndraProcent.Cancel) return;

            added.Clear();
            AddDefaultValues = true;

            dlg.ProcessDialog(typeBerakning);

            if (Skatteberakning.Instance != null)
            {
                Skatteberakning.Instance.SumCurrentBerakning(false);
            }
            Initialize(typeBerakning);
        }

        /// <summary>
        /// The shared flag is set before Close so that WindowClosed, which runs during Close,
        /// restores the snapshot.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }

        /// <summary>
        /// Ok does not call ProcessDialog; saving relies on TextBox_LostFocus having written each
        /// edited box. Clearing Cancel makes WindowClosed keep the current values.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.PageNo == 102005)
            {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }

            Cancel = false;
            Close();
        }

        /// <summary>
        /// Handles LayoutRoot's Loaded event; sizing waits until then because ActualHeight is 0
        /// before the first layout.
        /// </summary>
        private void GridInitialized(object sender, EventArgs e)
        {
            UpdateCanvas();
        }
    }
}
