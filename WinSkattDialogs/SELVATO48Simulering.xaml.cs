/*
 * A modal dialog that shows simulated amounts for calendar year 2011 or 2012. It reads fields
 * through AnyForm for the company number Mult and derives an extra amount from them. It writes its
 * four result boxes to a second group of fields. Open stores the year and company number in static
 * fields before Initialize runs, because PreProcessDialog reads them. Each text box event writes
 * the values, reruns WinSkattSelvato.Sum and then redisplays. Cancel and UseSimulated record which
 * button closed the dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CoreBotManager;
using CoreCommonTypes;
using CoreEventManager;
using CoreFileSerializer;
using CoreFormModel;
using CoreFormMode;
using CoreImportExport;
using CoreInfo;
using CoreSharedResources;
using CoreTableModel;
using CoreWarningManager;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using WinSkattSelvato;

namespace WinSkattDialogs
{
    public partial class SELVATO48Simulering : Window
    {
        /// <summary>
        /// Static, so the value is still there after ShowDialog returns and the dialog object is
        /// gone.
        /// </summary>
        public static bool Cancel;
        public static bool UseSimulated;
        /// <summary>
        /// Picks the block of field numbers, 774090xxx for 2011 or 774095xxx for 2012. Any other
        /// year leaves every box empty and writes nothing.
        /// </summary>
        public static int KalenderAr;
        /// <summary>
        /// Company number passed to every GetField and SetField call. If Open finds no guide and no
        /// active company, it keeps its value from the previous call.
        /// </summary>
        public static long Mult;

        public SELVATO48Simulering()
        {
            InitializeComponent();
            // Paired with Deinitialize in WindowClosed.
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {

            // Owns the dialog by the last window in the main window's OwnedWindows, so it sits
            // above a dialog that is already open. With none open, the main window is the owner.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count > 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Removes the handlers that SetupEvents attached to the same eight boxes.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);

            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);

            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open(int kalenderAr)
        {
            SELVATO48Simulering dialog = new SELVATO48Simulering();
            KalenderAr = kalenderAr;

            if (WinSkattMain.Instance.GuideSelvato != null)
                Mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                Mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

            // Must come after KalenderAr and Mult are set, since PreProcessDialog uses both to
            // fill the boxes.
            dialog.Initialize();

            // Blocks until the dialog closes. By then one of Ok, Avbryt or AnvandSimuleradeClick
            // has set Cancel and UseSimulated, unless the window was closed another way.
            dialog.ShowDialog();
            dialog = null;
        }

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
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
        }

        #region Get/Set Field

        private void setField(TextBlock tb, long field)
        {
            // A field whose string form is exactly "0" is shown as an empty box. Any other value
            // is shown with thousand separators. The field is read twice, once for the test and
            // once for the display.
            tb.Text = String.Compare(Convert.ToString(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null)), "0") == 0 ? "" : FormatString.ThousandSeparator(Convert.ToString(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null)));
        }

        private void setField(TextBox tb, long field)
        {
            tb.Text = String.Compare(Convert.ToString(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null)), "0") == 0 ? "" : FormatString.ThousandSeparator(Convert.ToString(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null)));
        }

        private void setFieldValue(TextBox tb, double value)
        {
            // Computed amounts follow the same rule: 0 shows as empty, anything else gets thousand
            // separators.
            tb.Text = value == 0 ? "" : FormatString.ThousandSeparator(Convert.ToString(value));
        }

        private void setField(TextBox tb, TextBox tb2)
        {
            tb.Text = tb2.Text;
        }

        private void setField(long field, TextBox tb)
        {
            // An empty box is stored as "0", the reverse of the display rule above.
            WinSkattMain.Instance.AnyForm.SetField(field, tb.Text == "" ? "0" : tb.Text, Mult);
        }

        private double getField(TextBox tb)
        {
            double res = 0;
            // If parsing fails, res stays 0, so text that does not parse counts as zero.
            System.Double.TryParse(tb.Text, out res);

            return (tb.Text == "") ? (0) : (res);
        }

        #endregion

        /// <summary>
        /// rg1 = field 001 - field 039 + field 007. Only when rg1 &gt; 0 is rg3 = (312600 +
        /// 0.05*rg1)/0.95, passed through CTMath.RoundUp and capped at 521000. The cap test uses
        /// the unrounded quotient. Example: rg1 = 4000000 gives 512600/0.95 ≈ 539579, so rg3 =
        /// 521000. When rg1 is 0 or less, rg3 stays 0.
        /// </summary>
        private void PreProcessDialog()
        {
            if (KalenderAr == 2011)
            {
                double rg2 = WinSkattMain.Instance.AnyForm.GetField(774090039, Mult, null);
                double rg1 = WinSkattMain.Instance.AnyForm.GetField(774090001, Mult, null) - WinSkattMain.Instance.AnyForm.GetField(774090039, Mult, null) + WinSkattMain.Instance.AnyForm.GetField(774090007, Mult, null);
                double rg3 = 0;

                if (rg1 > 0)
                {
                    var div = (312600 + 0.05 * rg1) / 0.95;
                    rg3 = div > 521000 ? 521000 : CTMath.RoundUp((312600 + 0.05 * rg1) / 0.95);
                }

                // Left column holds the simulated figures: field 001 - field 039 + rg3, then field
                // 007, their sum and rg3. The sum is parsed back from the boxes just filled.
                setFieldValue(Text1, WinSkattMain.Instance.AnyForm.GetField(774090001, Mult, null) - WinSkattMain.Instance.AnyForm.GetField(774090039, Mult, null) + rg3);
                setField(Text2, 774090007);
                setFieldValue(Text3, getField(Text1) + getField(Text2));
                setFieldValue(Text4, rg3);

                // Right column shows the current fields 001 and 007, their sum, and field 039.
                setField(Text5, 774090001);
                setField(Text6, 774090007);
                setFieldValue(Text7, getField(Text5) + getField(Text6));
                setField(Text8, 774090039);
            }
            else if (KalenderAr == 2012)
            {
                double rg2 = WinSkattMain.Instance.AnyForm.GetField(774095039, Mult, null);
                double rg1 = WinSkattMain.Instance.AnyForm.GetField(774095001, Mult, null) - WinSkattMain.Instance.AnyForm.GetField(774095039, Mult, null) + WinSkattMain.Instance.AnyForm.GetField(774095007, Mult, null);
                double rg3 = 0;

                if (rg1 > 0)
                {
                    var div = (327600 + 0.05 * rg1) / 0.95;
                    rg3 = div > 546000 ? 546000 : CTMath.RoundUp((327600 + 0.05 * rg1) / 0.95);
                }

                setFieldValue(Text1, WinSkattMain.Instance.AnyForm.GetField(774095001, Mult, null) - WinSkattMain.Instance.AnyForm.GetField(774095039, Mult, null) + rg3);
                setField(Text2, 774095007);
                setFieldValue(Text3, getField(Text1) + getField(Text2));
                setFieldValue(Text4, rg3);

                setField(Text5, 774095001);
                setField(Text6, 774095007);
                setFieldValue(Text7, getField(Text5) + getField(Text6));
                setField(Text8, 774095039);
            }
        }

        /// <summary>
        /// Stores the four left-column boxes in fields 062 to 065 of the year's block.
        /// </summary>
        private void PostProcessDialog()
        {
            if (KalenderAr == 2011)
            {
                WinSkattMain.Instance.AnyForm.SetField(774090062, getField(Text1), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774090063, getField(Text2), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774090064, getField(Text3), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774090065, getField(Text4), Mult);
            }
            else if (KalenderAr == 2012)
            {
                WinSkattMain.Instance.AnyForm.SetField(774095062, getField(Text1), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774095063, getField(Text2), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774095064, getField(Text3), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774095065, getField(Text4), Mult);
            }
        }

        /// <summary>
        /// Order matters: the values are written first so Sum works on them, and the boxes are
        /// refilled afterwards so they show the recomputed fields.
        /// </summary>
        private void ProcessField(TextBox tb)
        {
            PostProcessDialog();
            
            WinSkattSelvato.WinSkattSelvato.Sum();
            
            PreProcessDialog();
        }

        #region Events

        /// <summary>
        /// Any sender that is not a TextBox is ignored.
        /// </summary>
        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            TextBox tb_sender = sender as TextBox;

            if (tb_sender == null)
                return;

            ProcessField(tb_sender);

            if (tb_sender.Text != "")
            {
                try
                {
                    // Clears the selection and puts the caret at the start. A
                    // NullReferenceException here only marks the event as handled.
                    tb_sender.Select(0, 0);
                }
                catch (NullReferenceException)
                {
                    e.Handled = true;
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb_sender = sender as TextBox;

            if (tb_sender == null)
                return;

            // Return moves focus to the next control. Up and Down use the limited navigation in
            // the two directions. Marking the event handled keeps the box from also handling the
            // key itself.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Saves the results to fields 062 to 065, but leaves the source fields 001, 007 and 039
        /// unchanged.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            PostProcessDialog();
            Cancel = false;
            UseSimulated = false;
            this.Close();
        }

        /// <summary>
        /// Writes nothing here; values already written by earlier text box events remain.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            UseSimulated = false;
            this.Close();
        }

        private void AnvandSimuleradeClick(object sender, RoutedEventArgs e)
        {
            Cancel = false;
            UseSimulated = true;

            // Replaces the source fields with the simulated ones, so field 039 takes rg3 from
            // Text4. Recomputing afterwards derives rg1 and rg3 again from these new values.
            if (KalenderAr == 2011)
            {
                WinSkattMain.Instance.AnyForm.SetField(774090001, getField(Text1), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774090007, getField(Text2), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774090039, getField(Text4), Mult);
            }
            else if (KalenderAr == 2012)
            {
                WinSkattMain.Instance.AnyForm.SetField(774095001, getField(Text1), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774095007, getField(Text2), Mult);
                WinSkattMain.Instance.AnyForm.SetField(774095039, getField(Text4), Mult);
            }

            // Same write, Sum and refresh sequence as ProcessField, done just before closing.
            PostProcessDialog();

            WinSkattSelvato.WinSkattSelvato.Sum();

            PreProcessDialog();
            this.Close();
        }

        #endregion
    }
}
