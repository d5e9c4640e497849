/*
 * Shows ten property-tax base amounts taken from one of eight tax forms, lets the user edit them,
 * and can write them back to the same form fields. The constructor places the dialog over
 * tmpWindow and resets the static Cancel flag. WindowInitialized picks the owner window. The
 * caller then runs Initialize with a calculation type, which fills the boxes through
 * WinSkattMain.Instance.AnyForm and adjusts some labels. The OK and Avbryt buttons set Cancel and
 * close the window, and WindowClosed detaches the text box handlers and the zoom manager.
 * ProcessDialog, given the same type, converts each box back to a number and stores it with
 * SetField.
 */
using CoreCommonTypes;
using static WinSkattDialogs.GeneralDialogFunctions;
using CoreFormModel;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using System;
using System.Windows;
using System.Windows.Controls;
using Key = System.Windows.Input.Key;
namespace SkatteberakningDialogs
{
    public partial class Fastighetsskatt : Window
    {
        /// <summary>
        /// Shared by every instance and read by the caller after the dialog closes: true when
        /// closed with Avbryt, false with OK. Each new dialog starts with true, so closing
        /// through the window's own close box counts as Avbryt.
        /// </summary>
        public static bool Cancel;
        /// <summary>
        /// tmpWindow is used only for placement; the owner is chosen separately in
        /// WindowInitialized.
        /// </summary>
        public Fastighetsskatt(Window tmpWindow)
        {
            // Creates the named controls from the XAML. Every later use of Lokaler, Ok_Button,
            // LayoutRoot and the label blocks depends on this call having run first.
            InitializeComponent();
            // Cancel is static, so an earlier dialog closed with OK would otherwise leave it
            // false, and a close-box exit from this one would then read as OK.
            Cancel = true;
            // Centres the dialog on tmpWindow. The offsets are about half of the XAML size (508 /
            // 2 = 254, 388 / 2 = 194). For example, Top 100 and ActualHeight 800 give 100 + 400 -
            // 254.2 = 245.8.
            Top = tmpWindow.Top + tmpWindow.ActualHeight / 2 - 254.2;
            // The horizontal offset works the same way as the vertical one. For example, Left 50
            // and ActualWidth 1000 give 50 + 500 - 194.2 = 355.8. ActualWidth and ActualHeight are
            // measured sizes, so they only reflect the real window once tmpWindow has been laid
            // out.
            Left = tmpWindow.Left + tmpWindow.ActualWidth / 2 - 194.2;
            // Paired with Deinitialize in WindowClosed.
            DialogZoomManager.Instance.Initialize(this);
        }
        /// <summary>
        /// Runs once the window has been laid out, which is later than the constructor and
        /// WindowInitialized.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e) //Window_Loaded
        {
            // Registers this dialog instance with DialogInitializeManager at load time.
            DialogInitializeManager.Add(this);
        }
        /// <summary>
        /// Count - 1 selects the last entry of OwnedWindows. For example, with two owned windows,
        /// index 1 becomes the owner.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // Owns the dialog to the newest window already owned by TestSkatteBerakning, so a
            // dialog opened from another dialog stays above it. With no owned windows,
            // TestSkatteBerakning itself becomes the owner.
            if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.TestSkatteBerakning;
            else
                Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
        }
        /// <summary>
        /// Removes the handlers added in SetupEvents. This list must name the same ten text boxes,
        /// or handlers stay attached after the dialog closes.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            // The order of these calls does not matter, because each call only handles its own
            // box.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Lokaler);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Industrienhet);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Elproduktion);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Smahus_hel_avgift);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Smahus_halv_avgift);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Tomt_smahus);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Tomt_hyreshus);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Hyreshus_bostader_hel);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Hyreshus_bostager_halv);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Elproduktionsenhet);

            // Closed is raised however the window is closed (OK, Avbryt or the close box), so the
            // zoom manager is released on every exit path.
            DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Call after construction and before showing. typeOfBerakning picks which form, and which
        /// field ids on it, fill the ten boxes. Values 1 to 8 are handled. Any other value, or a
        /// form that does not exist, leaves every box empty and every label at its XAML default.
        /// ProcessDialog must be given the same typeOfBerakning so the values go back to the fields
        /// they came from.
        /// </summary>
        public void Initialize(bool enableControls, int typeOfBerakning)
        {
            // Set to true only in cases 2, 4, 6 and 8, and only when that form exists. It controls
            // the cap and percentage labels below.
            bool isKommunal = false;

            // When the boxes are read-only, focus goes to OK so Enter closes the dialog at once.
            if (enableControls)
                Smahus_hel_avgift.Focus();
            else
                Ok_Button.Focus();

            // Registers the shared text box handlers on all ten boxes and enables or disables them
            // together.
            SetupEvents(enableControls);

            // Types come in pairs of forms: 1/2 use 931/933, 3/4 use 935/937, 5/6 use 939/941 and
            // 7/8 use 370/375. In every pair, only the even type sets isKommunal. For example,
            // type 4 reads form 937, puts field 937000016 into Lokaler and turns on the municipal
            // labels.
            switch (typeOfBerakning)
            {
                // Each case reads ten fields from form instance 1. The field id starts with the
                // form number, so 935000016 belongs to form 935.
                case 3:
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        // Each stored value passes through FormatInput before it is shown.
                        // ProcessDialog converts the text back with StringToDouble, so whatever
                        // FormatInput produces must be text that StringToDouble accepts.
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000016, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000006, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000012, 1)).ToString();
                        // This is the box that Initialize focuses first when editing is enabled.
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000003, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000014, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000004, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000005, 1)).ToString();
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(935000008, 1)).ToString();
                    }

                    // Case 3 leaves isKommunal false, so the cap and percentage labels keep their
                    // XAML text.
                    break;

                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000016, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000006, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000012, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000003, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000014, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000004, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000005, 1)).ToString();
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(937000008, 1)).ToString();
                        // isKommunal is set inside the FormExist check. If form 937 is missing,
                        // the labels stay at their defaults even though type 4 is a municipal
                        // variant.
                        isKommunal = true;
                    }
                    break;

                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000016, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000006, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000012, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000003, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000014, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000004, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000005, 1)).ToString();
                        // Cases 5 and 6 read Elproduktionsenhet from the field ending in 001, not
                        // 008 as in cases 3 and 4. ProcessDialog writes back to the same 001
                        // field.
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(939000001, 1)).ToString();
                    }
                    // Like case 3, this odd type leaves isKommunal false.
                    break;

                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000016, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000006, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000012, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000003, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000014, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000004, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000005, 1)).ToString();
                        // This uses the same 001 field as case 5. ProcessDialog case 6 writes back
                        // to 941000001.
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(941000001, 1)).ToString();
                        isKommunal = true;
                    }

                    break;

                // Cases 1 and 2 relabel the Industrienhet and Elproduktionsenhet rows and drop "
                // fastigheter" from the Elproduktion label. This happens even when the form is
                // missing. Their field ids use the 010 block, for example 931010029.
                case 1:
                    Run_fastigheter.Text = "";
                    // The line break splits the label over two lines. The percentages shown here
                    // are display text only, and nothing in this dialog calculates with them.
                    Industri_Text.Text = "Industrienhet\nvärmekraftverk 0,5%";
                    Vatten_Text.Text = "Elproduktionsenhet\nvattenkraftverk 2,8%";
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // In forms 931 and 933 the field order differs from the 935 to 941 forms:
                        // Lokaler is 029 here but 016 there.
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010029, 1)).ToString();
                        // The suffixes 002 and 009 for the two småhus boxes are the same as in
                        // forms 935 to 941. The other eight boxes use the 018 to 031 range and 008
                        // in this form family.
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010028, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010031, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010030, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010018, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010019, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010020, 1)).ToString();
                        // Elproduktionsenhet uses suffix 008 here, the same as in forms 935 and
                        // 937.
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931010008, 1)).ToString();
                    }
                    break;

                case 2:
                    // Case 2 repeats case 1's label changes word for word. If the label text
                    // changes, both cases need the same edit.
                    Run_fastigheter.Text = "";
                    Industri_Text.Text = "Industrienhet\nvärmekraftverk 0,5%";
                    Vatten_Text.Text = "Elproduktionsenhet\nvattenkraftverk 2,8%";
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        // This reads the same suffixes as case 1, with 933 in place of 931. A
                        // change to one mapping must also be made in the other case and in both
                        // matching cases of ProcessDialog.
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010029, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010028, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010031, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010002, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010009, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010030, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010018, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010019, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010020, 1)).ToString();
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933010008, 1)).ToString();
                        isKommunal = true;
                    }
                    break;

                // Cases 7 and 8 use forms 370 and 375. These have their own id layout: the 060 to
                // 068 range, plus 170 for Tomt hyreshus.
                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
                    {
                        // Field layout in form 370: 060 to 064 are småhus hel, småhus halv, tomt
                        // småhus, hyreshus hel and hyreshus halv. Then 065 is Lokaler, 066 is
                        // Industrienhet, 067 is Elproduktionsenhet and 068 is Elproduktion. The
                        // ids are not in the order of the assignments here.
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000065, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000066, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000068, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000060, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000061, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000062, 1)).ToString();
                        // 170 is the one id outside the 060 to 068 run. ProcessDialog writes back
                        // to 370000170 as well.
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000170, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000063, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000064, 1)).ToString();
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(370000067, 1)).ToString();
                    }
                    break;
                // This case is case 7 with 375 in place of 370, and it also sets isKommunal.
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                    {
                        Lokaler.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000065, 1)).ToString();
                        Industrienhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000066, 1)).ToString();
                        Elproduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000068, 1)).ToString();
                        Smahus_hel_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000060, 1)).ToString();
                        Smahus_halv_avgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000061, 1)).ToString();
                        Tomt_smahus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000062, 1)).ToString();
                        Tomt_hyreshus.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000170, 1)).ToString();
                        Hyreshus_bostader_hel.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000063, 1)).ToString();
                        Hyreshus_bostager_halv.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000064, 1)).ToString();
                        Elproduktionsenhet.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000067, 1)).ToString();
                        isKommunal = true;
                    }
                    break;

            }

            // Only the municipal-fee variants get the cap notes and percentage labels. The
            // half-fee rows copy the full-fee text, so both rows always show the same cap.
            if (isKommunal)
            {
                // The cap amounts are fixed display strings. Nothing in this dialog checks entered
                // values against them.
                SmahusHelAvgiftText.Text = "(Max 943 200 i underlag per fastighet)";
                // The copy must come after the assignment above. If the order were swapped, the
                // half-fee row would receive the old XAML text.
                SmaHusHalvAvgiftText.Text = SmahusHelAvgiftText.Text;
                // These replace the hyreshus percentage labels, and the half rate shown is half of
                // the full rate.
                HyrresHusProcensHelText.Text = "Hyreshus bostäder hel avgift 0,3%";
                HyresHusHalvProcentText.Text = "Hyreshus bostäder halv avgift 0,15%";
                HyresHusHelAntalText.Text = "(Max 403 334 i underlag per lägenhet)";
                // This follows the same order rule as the småhus rows: set the full-fee text
                // first, then copy it.
                HyresHusHalvAntalText.Text = HyresHusHelAntalText.Text;
            }
        }

        /// <summary>
        /// Writes the box contents back to the form read in Initialize. The caller decides whether
        /// to call this, for example after checking Cancel. Each text is converted with
        /// StringToDouble before SetField. If the form does not exist, nothing is written.
        /// </summary>
        public void ProcessDialog(int typeOfBerakning)
        {
            // There is no default branch, so a typeOfBerakning outside 1 to 8 writes nothing. This
            // method does not look at Cancel, so calling it after Avbryt would still store the box
            // contents.
            switch (typeOfBerakning)
            {
                case 3:
                    // The form is checked again at write time, so a form removed after Initialize
                    // receives no writes.
                    if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                    {
                        // The field ids must match the reads in the same case of Initialize.
                        // Otherwise an edited value lands in a different field from the one it was
                        // loaded from.
                        WinSkattMain.Instance.AnyForm.SetField(935000016, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000006, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000012, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000003, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000014, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000004, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000005, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(935000008, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        // This break leaves the switch right away. The outer break below is
                        // reached only when the form does not exist.
                        break;
                    }
                    break;

                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(937000016, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000006, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000012, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000003, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000014, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000004, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(937000005, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        // This writes suffix 008 for form 937, matching Initialize case 4.
                        WinSkattMain.Instance.AnyForm.SetField(937000008, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;

                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(939000016, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000006, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000012, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000003, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000014, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000004, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(939000005, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        // Form 939 stores Elproduktionsenhet in field 001, matching the read in
                        // Initialize.
                        WinSkattMain.Instance.AnyForm.SetField(939000001, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;

                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(941000016, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000006, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000012, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000003, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000014, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000004, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(941000005, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        // Like form 939, form 941 keeps Elproduktionsenhet in 001, matching the
                        // read in Initialize case 6.
                        WinSkattMain.Instance.AnyForm.SetField(941000001, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;

                case 1:
                    if (WinSkattMain.Instance.AnyForm.FormExist(931, 1))
                    {
                        // This uses the 010-block ids from Initialize case 1, for example Lokaler
                        // at 029 and Elproduktionsenhet at 008.
                        WinSkattMain.Instance.AnyForm.SetField(931010029, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010028, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010031, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010030, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010018, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010019, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010020, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(931010008, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;

                case 2:
                    if (WinSkattMain.Instance.AnyForm.FormExist(933, 1))
                    {
                        // These mirror case 1 with form 933, matching Initialize case 2.
                        WinSkattMain.Instance.AnyForm.SetField(933010029, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010028, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010031, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010002, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010009, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010030, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010018, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010019, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010020, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(933010008, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;


                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
                    {
                        // The ids follow the form 370 layout described in Initialize case 7,
                        // including 170 for Tomt_hyreshus.
                        WinSkattMain.Instance.AnyForm.SetField(370000065, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000066, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000068, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000060, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000061, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000062, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000170, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000063, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000064, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(370000067, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                    {
                        // These mirror case 7 with form 375, matching Initialize case 8.
                        WinSkattMain.Instance.AnyForm.SetField(375000065, (Lokaler.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000066, (Industrienhet.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000068, (Elproduktion.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000060, (Smahus_hel_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000061, (Smahus_halv_avgift.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000062, (Tomt_smahus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000170, (Tomt_hyreshus.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000063, (Hyreshus_bostader_hel.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000064, (Hyreshus_bostager_halv.Text).StringToDouble(), 1);
                        WinSkattMain.Instance.AnyForm.SetField(375000067, (Elproduktionsenhet.Text).StringToDouble(), 1);
                        break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Attached as PreviewKeyDown, so it runs before the TextBox gets the key. Setting Handled
        /// keeps Enter and the arrow keys from reaching the box's own handling.
        /// </summary>
        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any other key is left unhandled, so digits and editing keys still reach the TextBox
            // as usual.
            switch (e.Key)
            {
                // Enter moves to the next control instead of activating the default OK button.
                case Key.Return:
                    // FocusNextCtrl comes from GeneralDialogFunctions through the using static
                    // import. It searches the children of LayoutRoot for the control to focus
                    // next.
                    FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                // Up and Down use the limited navigation helper. Up walks backwards through the
                // canvas children.
                case Key.Up:
                    // FocusNavigationDirection.Previous is passed explicitly here, because Down
                    // relies on the helper's default direction.
                    FocusNextCtrl_Limited(LayoutRoot.Children, System.Windows.Input.FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case Key.Down:
                    // No direction is given, so the helper's default direction applies and focus
                    // moves forward.
                    FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Every box added here must also be cleared in WindowClosed. IsEnabled is set after the
        /// handlers are attached, so read-only mode still has them registered and still removes
        /// them on close.
        /// </summary>
        private void SetupEvents(bool enableControls)
        {
            // These handlers are registered through AnyForm, the same object that reads and writes
            // the form fields.
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Lokaler);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Industrienhet);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Elproduktion);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Smahus_hel_avgift);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Smahus_halv_avgift);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Tomt_smahus);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Tomt_hyreshus);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Hyreshus_bostader_hel);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Hyreshus_bostager_halv);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Elproduktionsenhet);

            // A disabled TextBox takes no keyboard focus or input, so TextBox_KeyDown never runs
            // for these boxes in read-only mode.
            Lokaler.IsEnabled = enableControls;
            Industrienhet.IsEnabled = enableControls;
            Elproduktion.IsEnabled = enableControls;
            Smahus_hel_avgift.IsEnabled = enableControls;
            Smahus_halv_avgift.IsEnabled = enableControls;
            Tomt_smahus.IsEnabled = enableControls;
            Tomt_hyreshus.IsEnabled = enableControls;
            Hyreshus_bostader_hel.IsEnabled = enableControls;
            Hyreshus_bostager_halv.IsEnabled = enableControls;
            Elproduktionsenhet.IsEnabled = enableControls;
        }

        //Avbryt
        private void Avbryt(object sender, RoutedEventArgs e) //Button_Click
        {
            // Cancel is set explicitly, so the result does not depend on the reset done in the
            // constructor.
            Cancel = true;
            // Close raises Closed, which runs WindowClosed. DialogResult is never set, so if the
            // dialog is shown with ShowDialog, it returns false for both buttons; only Cancel
            // tells OK and Avbryt apart.
            Close();
        }
        private void Ok(object sender, RoutedEventArgs e) //Button_Click
        {
            // Cancel is set before Close, so the new value is already in place when the Closed
            // handlers run and when the caller regains control.
            Cancel = false;
            Close();
        }
    }
}
