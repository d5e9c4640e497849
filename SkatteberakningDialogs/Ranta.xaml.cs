/*
 * Loads a set of dates, percentages and two calculation-mode checkboxes from one form in the
 * shared AnyForm store into a WPF dialog, lets the user edit them, and can write them back. The
 * calculation type passed to Initialize selects the form and fills the boxes, and ProcessDialog
 * with the same type saves the boxes into that form. Initialize must run before the dialog is
 * used, because it also wires the AnyForm text-box events that WindowClosed removes again. The
 * zoom manager registration made in the constructor is released on close, and the initialize
 * manager receives the window on load. Date boxes are checked when they lose focus, and a valid
 * Beslutsdatum fills in Betalningsdag. ProcessDialog saves whatever the boxes hold without looking
 * at Cancel, so whether to save is left to the code that reads that flag.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;
using CoreFormModel;

namespace SkatteberakningDialogs
{
    public partial class Ranta : Window
    {
        /// <summary>
        /// This flag is static, so all Ranta instances share it. Callers read it after the dialog
        /// closes. The constructor sets it to true and OK to false, so closing the window any
        /// other way counts as Avbryt.
        /// </summary>
        public static bool Cancel = false;

        #region functions

        /// <summary>
        /// Creating the dialog marks it as cancelled until Ok runs, places it relative to tmpWindow
        /// and registers it with the zoom manager. It loads no data; filling the boxes is
        /// Initialize's job.
        /// </summary>
        public Ranta(Window tmpWindow)
        {
            InitializeComponent();
            // Resetting here matters because Cancel is static and may still hold false from an
            // earlier Ranta dialog that was confirmed with Ok.
            Cancel = true;

            // Uses tmpWindow's current position and ActualHeight, so tmpWindow must already be
            // laid out for this to land where expected. For example, a tmpWindow at Top 100 with
            // ActualHeight 600 gives 100 + 300 - 142.5 = 257.5.
            this.Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 142.5;
            // Same pattern horizontally: a tmpWindow at Left 50 with ActualWidth 800 gives 50 +
            // 400 - 232 = 218.
            this.Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 232;

            // This registration is undone by Deinitialize in WindowClosed.
            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Runs on the Loaded event and hands the finished window to the dialog initialize manager.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            WinSkattDialogs.GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Picks the owner when the window is initialized. If TestSkatteBerakning owns no windows
        /// yet it becomes the owner itself; otherwise the owner is the last entry in its
        /// OwnedWindows collection, so this dialog chains onto a window TestSkatteBerakning already
        /// owns.
        /// </summary>
        private void WindowInitialized(object sender, System.EventArgs e)
        {
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.TestSkatteBerakning;
            }
            else
            {
                // Count - 1 is a valid index here because the zero case is taken by the branch
                // above. With three owned windows this picks index 2.
                Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
            }
        }

        /// <summary>
        /// Removes the AnyForm event hookups from the same seven text boxes that SetupEvents wired,
        /// then releases the zoom registration made in the constructor. A box added to SetupEvents
        /// needs a matching clear here.
        /// </summary>
        private void WindowClosed(object sender, System.EventArgs e)
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(BasrantaDatum);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(BasrantaAndrad);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Beslutsdatum);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Betalningsdag);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Intaksranta);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(BasrantaProcent);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(BasrantaAndradProcent);

            WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Fills the boxes from the form selected by typeOfBerakning. Types 3 to 6 read forms 935,
        /// 937, 939 and 941, and types 1 and 2 read forms 931 and 933; every field id used starts
        /// with the number passed to FormExist. If the form does not exist, or the type is not 1 to
        /// 6, the boxes keep their XAML contents and only the clean-up after the switch runs.
        /// </summary>
        public void Initialize(int typeOfBerakning)
        {
            // The three parts are shared by every date conversion below and overwritten by each
            // SplitDates call, so none of them carries meaning from one field to the next.
            string year = "";
            string month = "";
            string day = "";

            // Events are wired before any box is filled; WindowClosed clears them for the same
            // seven boxes.
            SetupEvents();

            switch (typeOfBerakning)
            {
                case 3: // 3.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(935))
                    {
                        // Each checkbox is checked only when its stored field equals exactly 1;
                        // any other value, 0 included, leaves it unchecked. The two are read
                        // independently, so both or neither can end up checked if the stored
                        // values say so.
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(935005112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(935005111) == 1;
                        // Date fields are read as text with GetXField. A value exactly eight
                        // characters long is split by Date.SplitDates and rejoined with hyphens,
                        // so a stored YYYYMMDD string appears as YYYY-MM-DD; a value of any other
                        // length, such as an empty string or "0", is shown unchanged.
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(935005001);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        // Percent fields are read as numbers with GetField and turned into display
                        // text by WinSkattForm.FormatInput.
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(935005002));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(935005003);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(935005004));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(935005005);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(935005006);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        // Intaksranta is the only box that passes true as the second FormatInput
                        // argument.
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(935005007), true);
                    }
                    break;
                // Same sequence as case 3, against form 937 and its 937005xxx ids.
                case 4: // 4. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(937))
                    {
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(937005112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(937005111) == 1;
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(937005001);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(937005002));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(937005003);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(937005004));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(937005005);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(937005006);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(937005007), true);
                    }
                    break;
                // Same sequence as case 3, against form 939 and its 939005xxx ids.
                case 5: // 5. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(939))
                    {
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(939005112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(939005111) == 1;
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(939005001);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(939005002));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(939005003);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(939005004));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(939005005);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(939005006);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(939005007), true);
                    }
                    break;
                // Same sequence as case 3, against form 941 and its 941005xxx ids.
                case 6: // 6. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(941))
                    {
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(941005112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(941005111) == 1;
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(941005001);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(941005002));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(941005003);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(941005004));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(941005005);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(941005006);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(941005007), true);
                    }
                    break;
                // Types 1 and 2 use a different id layout: the checkboxes are 025112 and 025111,
                // the four dates 025010 to 025013, the two percentages 025015 and 025016, and the
                // rate 025014. The numeric order of these ids does not follow the order in which
                // the boxes are filled.
                case 1: // 1.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931))
                    {
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025111) == 1;
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(931025010);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025015));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(931025011);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025016));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(931025012);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(931025013);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(931025014), true);
                        // Only types 1 and 2 relabel IR, and only when their form exists; for the
                        // other types the label keeps the text the XAML gives it.
                        IR.Text = "Intäktsränta/kostnadsränta";
                    }
                    break;
                case 2: // 2.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933))
                    {
                        BeraknasAuto.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025112) == 1;
                        BeraknasManuellt.IsChecked = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025111) == 1;
                        BasrantaDatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(933025010);
                        if (BasrantaDatum.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaDatum.Text, ref year, ref month, ref day);
                            BasrantaDatum.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025015));
                        BasrantaAndrad.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(933025011);
                        if (BasrantaAndrad.Text.Length == 8)
                        {
                            Date.SplitDates(BasrantaAndrad.Text, ref year, ref month, ref day);
                            BasrantaAndrad.Text = year + "-" + month + "-" + day;
                        }
                        BasrantaAndradProcent.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025016));
                        Beslutsdatum.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(933025012);
                        if (Beslutsdatum.Text.Length == 8)
                        {
                            Date.SplitDates(Beslutsdatum.Text, ref year, ref month, ref day);
                            Beslutsdatum.Text = year + "-" + month + "-" + day;
                        }
                        Betalningsdag.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(933025013);
                        if (Betalningsdag.Text.Length == 8)
                        {
                            Date.SplitDates(Betalningsdag.Text, ref year, ref month, ref day);
                            Betalningsdag.Text = year + "-" + month + "-" + day;
                        }
                        Intaksranta.Text = WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(933025014), true);
                        IR.Text = "Intäktsränta/kostnadsränta";
                    }
                    break;
            }

            // Runs after every type, and also when no form was found: a date box holding just "0"
            // is shown empty. Only the four date boxes are checked here; percentage boxes keep
            // what FormatInput produced.
            if (BasrantaDatum.Text == "0")
            {
                BasrantaDatum.Text = "";
            }
            if (BasrantaAndrad.Text == "0")
            {
                BasrantaAndrad.Text = "";
            }
            if (Beslutsdatum.Text == "0")
            {
                Beslutsdatum.Text = "";
            }
            if (Betalningsdag.Text == "0")
            {
                Betalningsdag.Text = "";
            }
            // Intaksranta is filled but cannot be edited, yet ProcessDialog still parses its text
            // and writes it back to the form.
            Intaksranta.IsEnabled = false;
            // Focus starts on the first date box whatever the type.
            BasrantaDatum.Focus();
        }

        /// <summary>
        /// Writes the boxes back into the form chosen by typeOfBerakning, using the same field ids
        /// that Initialize read from, so the two switches must be changed together. Nothing is
        /// written when the form does not exist or the type is not 1 to 6.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            switch (typeOfBerakning)
            {
                case 3: // 3.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(935))
                    {
                        // GetValueOrDefault() is true only for a checked box, so an unchecked or
                        // indeterminate (null) box stores 0 and a checked one stores 1, matching
                        // the == 1 test in Initialize.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        // Date boxes are stored as their text as it stands, with hyphens if
                        // Initialize or the user put them there, while the percentages and the
                        // rate are parsed with FormatString.StringToDouble before storing.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005001, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005002, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005003, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005004, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005005, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005006, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(935005007, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
                // Same writes as case 3, against form 937.
                case 4: // 4. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(937))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005001, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005002, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005003, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005004, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005005, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005006, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(937005007, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
                // Same writes as case 3, against form 939.
                case 5: // 5. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(939))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005001, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005002, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005003, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005004, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005005, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005006, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(939005007, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
                // Same writes as case 3, against form 941.
                case 6: // 6. 
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(941))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005001, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005002, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005003, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005004, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005005, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005006, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(941005007, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
                // Types 1 and 2 write to the 025xxx ids that Initialize read, each box going back
                // to the id it came from.
                case 1: // 1.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(931))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025010, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025015, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025011, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025016, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025012, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025013, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(931025014, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
                case 2: // 2.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(933))
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025112, (BeraknasAuto.IsChecked.GetValueOrDefault() && BeraknasAuto.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025111, (BeraknasManuellt.IsChecked.GetValueOrDefault() && BeraknasManuellt.IsChecked != null) ? 1 : 0);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025010, BasrantaDatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025015, FormatString.StringToDouble(BasrantaProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025011, BasrantaAndrad.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025016, FormatString.StringToDouble(BasrantaAndradProcent.Text));
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025012, Beslutsdatum.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025013, Betalningsdag.Text);
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(933025014, FormatString.StringToDouble(Intaksranta.Text));
                    }
                    break;
            }
        }

        #endregion functions

        #region private

        /// <summary>
        /// Hooks the AnyForm dialog text-box handling onto each of the seven text boxes. Initialize
        /// calls this first, and WindowClosed undoes it for the same list.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(BasrantaDatum);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(BasrantaAndrad);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Beslutsdatum);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Betalningsdag);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Intaksranta);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(BasrantaProcent);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(BasrantaAndradProcent);
        }

        /// <summary>
        /// Keyboard navigation for the text boxes. Enter moves to the next control among
        /// LayoutRoot's children. Up calls the limited variant with Previous, and Down calls it
        /// with its default direction. Each of these keys sets e.Handled, so the text box does not
        /// process it further. Any other key falls through untouched, and a sender that is not a
        /// TextBox is ignored.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox currentTextBox = sender as TextBox;
            if (currentTextBox == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Enter:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    WinSkattDialogs.GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Validates a date box when it loses focus, and an empty box is left alone. For
        /// Beslutsdatum, an invalid value empties both it and Betalningsdag, and a valid one
        /// recomputes Betalningsdag, replacing whatever was there. Any other box routed to this
        /// handler is only emptied when its value is invalid.
        /// </summary>
        private void Ranta_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox checkDate = sender as TextBox;

            if (checkDate == null)
            {
                return;
            }

            // The box is identified by comparing Name strings rather than by reference.
            if (checkDate.Name == Beslutsdatum.Name)
            {
                if (checkDate.Text.Length != 0)//om knappen beslutsdatum är icke tom. så ska funktionen utföras.
                {
                    if (!Date.ValidateDate(checkDate.Text))
                    {
                        // Betalningsdag is cleared together with Beslutsdatum, so no payment day
                        // is left beside a decision date that was rejected.
                        QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD).", QuickMessage.Image.Error);
                        Betalningsdag.Text = "";
                        Beslutsdatum.Text = "";
                    }
                    else
                    {
                        // Hyphens are removed first, so a typed YYYYMMDD value and a YYYY-MM-DD
                        // value filled in by Initialize are split the same way. Each part is then
                        // converted to a long for GetFirstPayDate.
                        long year = FormatString.StringToLong(Date.ConvertDateToYear(Beslutsdatum.Text.Replace("-", "")));
                        long month = FormatString.StringToLong(Date.ConvertDateToMonth(Beslutsdatum.Text.Replace("-", "")));
                        long day = FormatString.StringToLong(Date.ConvertDateToDay(Beslutsdatum.Text.Replace("-", "")));
                        // Betalningsdag takes the text returned by GetFirstPayDate, overwriting
                        // any value the user entered there.
                        Betalningsdag.Text = WinSkattForm.GetFirstPayDate(year, month, day);
                    }
                }
            }
            else
            {
                // Boxes other than Beslutsdatum get only the validity check, with no effect on any
                // other box.
                if (checkDate.Text.Length != 0)
                {
                    if (!Date.ValidateDate(checkDate.Text))
                    {
                        QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD).", QuickMessage.Image.Error);
                        checkDate.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Avbryt and Ok differ only in the Cancel value left behind when the window closes;
        /// neither of them writes to the form.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Set again even though the constructor already set it, because the flag is static and
            // shared by every Ranta instance.
            Cancel = true;
            Close();
        }

        /// <summary>
        /// This is the only handler that leaves Cancel false. Saving the boxes is done by
        /// ProcessDialog, not here.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            Close();
        }

        #endregion private
    }
}
