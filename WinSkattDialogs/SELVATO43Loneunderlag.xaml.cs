/*
 * A WPF dialog that shows one calendar year's wage-base figures for a company, lets the user edit
 * some of them, and writes the edits back to numeric field ids through
 * WinSkattMain.Instance.AnyForm, keyed by the static Mult number. Open stores the year and Mult in
 * static fields, then Initialize wires the text box events and PreProcessDialog fills every box
 * for years 2005 to 2010. Each time ProcessDialog runs for a text box, the box values are written
 * back, WinSkattSelvato.Sum recalculates, and the boxes are reloaded, so computed boxes follow the
 * edit. Ok writes back once more and clears Cancel, while Avbryt only sets Cancel, and
 * WindowClosed undoes the event wiring and zoom registration.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using WinSkattMainClass;
using CoreCommonTypes;

namespace WinSkattDialogs
{
    public partial class SELVATO43Loneunderlag: System.Windows.Window
    {
        /// <summary>
        /// Read by the caller after Open returns. Ok sets it false and Avbryt sets it true; closing
        /// the window any other way leaves the value from the previous dialog, because WindowClosed
        /// does not touch it.
        /// </summary>
        public static bool Cancel = false;
        /// <summary>
        /// Chooses which block of field ids PreProcessDialog and PostProcessDialog use. Only 2005
        /// to 2010 match a branch; for any other year only the title is set and no field is read or
        /// written.
        /// </summary>
        public static int KalenderAr = 0;
        /// <summary>
        /// Passed with every GetField and SetField call in this class. It is static, so it must be
        /// set before Initialize, and a later Open can overwrite it for every instance.
        /// </summary>
        public static long Mult = 0;

        /// <summary>
        /// Registers with the zoom manager right after the XAML tree is built; WindowClosed calls
        /// Deinitialize on the same instance to undo it.
        /// </summary>
        public SELVATO43Loneunderlag()
        {
            InitializeComponent();
            GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Hands the loaded window to DialogInitializeManager; this runs after Open has already
        /// filled the boxes through Initialize.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Stacks the dialog on the most recently opened window of the main window. For example, if
        /// the main window already owns one dialog A, A becomes the owner; with no owned windows
        /// the main window itself is the owner.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        /// <summary>
        /// Clears handlers on the same 20 text boxes that SetupEvents wires, so the two lists must
        /// be edited together. Deinitialize pairs with the Initialize call in the constructor.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text13);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text14);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text15);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text17);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text24);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text19);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text20);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text21);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text22);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text23);
            GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }
        /// <summary>
        /// Sets the static KalenderAr and Mult before Initialize, because PreProcessDialog reads
        /// both to choose fields. If neither GuideSelvato nor ActiveForetagSELVATO is set, Mult keeps the
        /// value from the previous call. ShowDialog blocks until the window closes, after which the
        /// caller can read Cancel.
        /// </summary>
        public static void Open(int kalenderAr)
        {
            // Constructing the window first is fine because the constructor does not read
            // KalenderAr or Mult; only Initialize does.
            SELVATO43Loneunderlag dialog = new SELVATO43Loneunderlag();
            KalenderAr = kalenderAr;
            if (WinSkattMain.Instance.GuideSelvato != null)
                Mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                Mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;
            // Must run after KalenderAr and Mult are assigned, since the first PreProcessDialog
            // call reads them to pick field ids.
            dialog.Initialize();
            dialog.ShowDialog();
            dialog = null;
        }

        /// <summary>
        /// Events are wired before PreProcessDialog writes the first values into the boxes.
        /// </summary>
        private void Initialize()
        {
            SetupEvents();
            PreProcessDialog();
        }

        /// <summary>
        /// Any text box added to the window needs a line here and the matching clear line in
        /// WindowClosed.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text13);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text14);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text15);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text16);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text17);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text18);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text24);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text19);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text20);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text21);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text22);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text23);
        }

        /// <summary>
        /// Reads the field by id and Mult and shows it with thousand separators; a value whose text
        /// is "0" is shown as an empty block instead.
        /// </summary>
        private void setField(TextBlock tb, long field)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(field, Mult, null).ToString() == "0")
                tb.Text = "";
            else
                tb.Text = FormatString.ThousandSeparator(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null).ToString());
        }
        /// <summary>
        /// Same display rule as the TextBlock overload. With round set, the shown value goes
        /// through CTMath.RoundDecimals with 0 decimals; the blank-on-zero test uses the value
        /// before rounding.
        /// </summary>
        private void setField(TextBox tb, long field, bool round = false)
        {
            double value = WinSkattMain.Instance.AnyForm.GetField(field, Mult, null);

            if (value.ToString() == "0")
                tb.Text = "";
            else if (round)
                tb.Text = FormatString.ThousandSeparator(CTMath.RoundDecimals(0, WinSkattMain.Instance.AnyForm.GetField(field, Mult, null)).ToString());
            else
                tb.Text = FormatString.ThousandSeparator(WinSkattMain.Instance.AnyForm.GetField(field, Mult, null).ToString());
        }
        /// <summary>
        /// Copies the displayed text unchanged, separators included, so the target mirrors the
        /// source box exactly.
        /// </summary>
        private void setField(TextBox tb, TextBox tb2)
        {
            tb.Text = tb2.Text;
        }
        /// <summary>
        /// Writes a box back to its field id. An empty box is stored as "0"; any other text,
        /// including thousand separators from the display, is passed to SetField as a string.
        /// </summary>
        private void setField(long field, TextBox tb)
        {
            WinSkattMain.Instance.AnyForm.SetField(field, (tb.Text == "")?"0":tb.Text, Mult);
        }
        /// <summary>
        /// Returns 0 for an empty box or text that does not parse. double.TryParse with default
        /// styles uses the current culture and accepts its group separator, which lets formatted
        /// display text be read back as a number.
        /// </summary>
        private double getField(TextBox tb)
        {
            double value = 0;
            double.TryParse(tb.Text, out value);
            if (tb.Text != "")
                return value;
            else
                return 0;
        }

        /// <summary>
        /// Fills every box for the year in KalenderAr. Each year's branch follows the same steps
        /// with its own field ids and constants: load stored fields, compute L1, check the wage
        /// requirement, load L2 to L6, compute the F-tax rule into Text19, and possibly recompute
        /// Text23. The ids in each year's branch share one prefix, and the last three digits pair
        /// with the same box in every year. The method is called again after every edit, so each
        /// step must be able to overwrite what the previous run displayed.
        /// </summary>
        private void PreProcessDialog()
        {
            double l1, l2, l5;
            double summa, sats1, sats2;

            Title = "Löneunderlagsregel under kalenderåret " + KalenderAr.ToString();
            if (KalenderAr == 2005)
            {
                // Fält som har motsvarighet i aktuell förra periodens skattedeklaration
                setField(Text15, 774060007);
                setField(Text16, 774060009);
                setField(Text17, 774060010);
                setField(Text8, 774060039);
                // L1
                setField(Text1, 774060001);
                setField(Text12, 774060007);
                // L1 is the sum of the two loaded boxes. For example, 300,000 in Text1 and 50,000
                // in Text12 gives 350,000 in Text13; a zero sum leaves Text13 empty.
                l1 = getField(Text1) + getField(Text12);
                Text13.Text = (l1.ToString() == "0") ? "" : FormatString.ThousandSeparator(l1.ToString());
                // l1 is read back from Text13's formatted text, so the requirement check below
                // sees the same number the user sees.
                l1 = getField(Text13);
                // A fixed constant for the year, displayed as plain digits without separators;
                // Value_3 then mirrors Text13.
                Value_1.Text = 259800.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774060040, true);
                // A
                setField(Text11, 774060041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    // Checked only when L1 is positive. Text8 gets an orange-red border when it is
                    // below the smaller of Text9 and Text11, and a light-green border otherwise.
                    // When L1 is zero or negative the border keeps whatever an earlier run set.
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                // Text15 now takes Text12's text, which was loaded from the same field id, so it
                // shows the same value as the first load.
                setField(Text15, Text12);
                setField(Text16, 774060009);
                setField(Text17, 774060010);
                setField(Text18, 774060011);
                // L3
                setField(Text2, 774060002);
                // L4
                setField(Text24, 774060003);
                // L5
                setField(Text4, 774060012);
                // L6 (vanlig skatteplikt)
                setField(Text5, 774060013);
                // F-skatt
                sats1 = 20.0;
                sats2 = 30.0;
                // Both labels show stored fields directly; only the ids change between years.
                setField(Label1, 774060054);
                setField(Label2, 774060055);
                // The displayed threshold is the same constant that the next line subtracts from
                // Text5, and it is ten times Value_1 here.
                Value_2.Text = 2598000.ToString();
                // Applies sats1 percent to all of Text5, adds sats2 percent of the part above the
                // threshold as CTMath.PosValue returns it, and rounds to 0 decimals. For example,
                // with Text5 = 3,000,000 the first term is 600,000 and the excess 402,000 at 30
                // percent adds 120,600, giving 720,600 if PosValue passes a positive difference
                // unchanged.
                l2 = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 2598000)));
                // A zero result is shown as empty. PostProcessDialog stores this computed text in
                // field 014, even though Text19 is never loaded from a field.
                Text19.Text = (l2.ToString() == "0") ? "" : FormatString.ThousandSeparator(l2.ToString());
                // Text20 mirrors Text19 and is not written back; Text23's calculation below reads
                // it.
                setField(Text20, Text19);
                setField(Text21, 774060015);
                setField(Text22, 774060016);
                // Text23 first shows its stored field rounded to whole units; the block below may
                // replace it.
                setField(Text23, 774060017, true);
                // The Text22 test keeps the division below away from a zero divisor. The second
                // test is the same requirement check that gives Text8 its green border, but it
                // runs even when L1 is not positive.
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    // Scales Text20 by the ratio Text21 / Text22 and rounds. For example, Text20 =
                    // 720,600 with Text21 = 40 and Text22 = 100 gives 288,240.
                    l5 = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    // Unlike the other computed boxes, this value is shown without thousand
                    // separators.
                    Text23.Text = (l5.ToString() == "0") ? "" : l5.ToString();
                }
            }
            else if (KalenderAr == 2006)
            {
                // Runs the same sequence as 2005 with this year's ids and constants. L5 is hidden
                // and the two rates are equal.
                setField(Text15, 774065007);
                setField(Text16, 774065009);
                setField(Text17, 774065010);
                setField(Text8, 774065039);
                // L1
                setField(Text1, 774065001);
                setField(Text12, 774065007);
                summa = getField(Text1) + getField(Text12);
                Text13.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                l1 = getField(Text13);
                Value_1.Text = 267000.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774065040, true);
                // A
                setField(Text11, 774065041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                setField(Text15, Text12);
                setField(Text16, 774065009);
                setField(Text17, 774065010);
                setField(Text18, 774065011);
                // L3
                setField(Text2, 774065002);
                // L4
                setField(Text24, 774065003);
                // Ej tillämpbart
                Text4.Text = "";
                // L5 does not apply from this year on: the box is blanked and hidden together with
                // its two companion elements, and PostProcessDialog does not write field 012 for
                // this year.
                Text4.Visibility = Visibility.Hidden;
                IBB10.Visibility = Visibility.Hidden;
                NegSign10IBB.Visibility = Visibility.Hidden;
                // L6 (vanlig skatteplikt)
                setField(Text5, 774065013);
                // F-skatt
                sats1 = 25.0;
                // With equal rates the rule reduces to 25 percent of Text5 plus 25 percent of the
                // part above the threshold.
                sats2 = 25.0;
                setField(Label1, 774065054);
                setField(Label2, 774065055);
                Value_2.Text = 2670000.ToString();
                // For example, Text5 = 3,000,000 gives 750,000, plus 25 percent of the 330,000
                // above 2,670,000, which adds 82,500 if PosValue passes it unchanged, for a total
                // of 832,500.
                summa = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 2670000)));
                Text19.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                setField(Text20, Text19);
                setField(Text21, 774065015);
                setField(Text22, 774065016);
                setField(Text23, 774065017, true);
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    summa = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    Text23.Text = (summa.ToString() == "0") ? "" : summa.ToString();
                }
            }
            else if (KalenderAr == 2007)
            {
                // Fält som har motsvarighet i aktuell förra periodens skattedeklaration
                setField(Text15, 774070007);
                // The 2007 branch repeats the 2006 steps and rates, with this year's ids and
                // constants only.
                setField(Text16, 774070009);
                setField(Text17, 774070010);
                setField(Text8, 774070039);
                // L1
                setField(Text1, 774070001);
                setField(Text12, 774070007);
                summa = getField(Text1) + getField(Text12);
                Text13.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                l1 = getField(Text13);
                Value_1.Text = 275400.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774070040, true);
                // A
                setField(Text11, 774070041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                setField(Text15, Text12);
                setField(Text16, 774070009);
                setField(Text17, 774070010);
                setField(Text18, 774070011);
                // L3
                setField(Text2, 774070002);
                // L4
                setField(Text24, 774070003);
                // Ej tillämpbart
                Text4.Text = "";
                // Same hiding of L5 as in 2006; Text4 stays blank, so its text is never sent to
                // SetField for this year.
                Text4.Visibility = Visibility.Hidden;
                IBB10.Visibility = Visibility.Hidden;
                NegSign10IBB.Visibility = Visibility.Hidden;
                // L6 (vanlig skatteplikt)
                setField(Text5, 774070013);
                // Regelns två delar för F-skatt
                sats1 = 25.0;
                sats2 = 25.0;
                setField(Label1, 774070054);
                setField(Label2, 774070055);
                Value_2.Text = 2754000.ToString();
                // Same rule as 2006 with this year's threshold. For example, Text5 = 2,754,000
                // gives exactly 688,500, because nothing lies above the threshold.
                summa = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 2754000)));
                Text19.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                setField(Text20, Text19);
                setField(Text21, 774070015);
                setField(Text22, 774070016);
                setField(Text23, 774070017, true);
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    summa = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    Text23.Text = (summa.ToString() == "0") ? "" : summa.ToString();
                }
            }
            else if (KalenderAr == 2008)
            {
                // Fält som har motsvarighet i aktuell förra periodens skattedeklaration
                setField(Text15, 774075007);
                // From 2008 on, the branch also sets TB15IBB's caption; the 2005 to 2007 branches
                // leave that text alone.
                setField(Text16, 774075009);
                setField(Text17, 774075010);
                // Only the 2008 to 2010 branches assign this caption.
                TB15IBB.Text = "Lönekrav alternativ 1 = 10 inkomstbasbelopp";
                setField(Text8, 774075039);
                // L1
                setField(Text1, 774075001);
                setField(Text12, 774075007);
                summa = getField(Text1) + getField(Text12);
                Text13.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                l1 = getField(Text13);
                Value_1.Text = 288000.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774075040, true);
                // A
                setField(Text11, 774075041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                setField(Text15, Text12);
                setField(Text16, 774075009);
                setField(Text17, 774075010);
                setField(Text18, 774075011);
                // L3
                setField(Text2, 774075002);
                // L4
                setField(Text24, 774075003);
                // Ej tillämpbart
                Text4.Text = "";
                Text4.Visibility = Visibility.Hidden;
                IBB10.Visibility = Visibility.Hidden;
                NegSign10IBB.Visibility = Visibility.Hidden;
                // L6 (vanlig skatteplikt)
                setField(Text5, 774075013);
                // Regelns två delar för F-skatt
                sats1 = 25.0;
                sats2 = 25.0;
                setField(Label1, 774075054);
                setField(Label2, 774075055);
                Value_2.Text = 2880000.ToString();
                // Same rule with the 2008 threshold. For example, Text5 = 2,000,000 lies below
                // 2,880,000, so only the first term applies and gives 500,000 if PosValue turns
                // the negative excess into zero.
                summa = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 2880000)));
                Text19.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                setField(Text20, Text19);
                setField(Text21, 774075015);
                setField(Text22, 774075016);
                setField(Text23, 774075017, true);
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    summa = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    Text23.Text = (summa.ToString() == "0") ? "" : summa.ToString();
                }
            }
            else if (KalenderAr == 2009)
            {
                // Fält som har motsvarighet i aktuell förra periodens skattedeklaration
                setField(Text15, 774080007);
                // The 2009 branch matches 2008 apart from its ids and constants.
                setField(Text16, 774080009);
                setField(Text17, 774080010);
                TB15IBB.Text = "Lönekrav alternativ 1 = 10 inkomstbasbelopp";
                setField(Text8, 774080039);
                // L1
                setField(Text1, 774080001);
                setField(Text12, 774080007);
                summa = getField(Text1) + getField(Text12);
                Text13.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                l1 = getField(Text13);
                Value_1.Text = 305400.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774080040, true);
                // A
                setField(Text11, 774080041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                setField(Text15, Text12);
                setField(Text16, 774080009);
                setField(Text17, 774080010);
                setField(Text18, 774080011);
                // L3
                setField(Text2, 774080002);
                // L4
                setField(Text24, 774080003);
                // Ej tillämpbart
                Text4.Text = "";
                Text4.Visibility = Visibility.Hidden;
                IBB10.Visibility = Visibility.Hidden;
                NegSign10IBB.Visibility = Visibility.Hidden;
                // L6 (vanlig skatteplikt)
                setField(Text5, 774080013);
                // Regelns två delar för F-skatt
                sats1 = 25.0;
                sats2 = 25.0;
                setField(Label1, 774080054);
                setField(Label2, 774080055);
                Value_2.Text = 3054000.ToString();
                // Same rule with the 2009 threshold of 3,054,000.
                summa = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 3054000)));
                Text19.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                setField(Text20, Text19);
                setField(Text21, 774080015);
                setField(Text22, 774080016);
                setField(Text23, 774080017, true);
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    summa = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    Text23.Text = (summa.ToString() == "0") ? "" : summa.ToString();
                }
            }
            else if (KalenderAr == 2010)
            {
                // Fält som har motsvarighet i aktuell förra periodens skattedeklaration
                setField(Text15, 774085007);
                // The 2010 branch matches 2008 apart from its ids and constants.
                setField(Text16, 774085009);
                setField(Text17, 774085010);
                TB15IBB.Text = "Lönekrav alternativ 1 = 10 inkomstbasbelopp";
                setField(Text8, 774085039);
                // L1
                setField(Text1, 774085001);
                setField(Text12, 774085007);
                summa = getField(Text1) + getField(Text12);
                Text13.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                l1 = getField(Text13);
                Value_1.Text = 306600.ToString();
                Value_3.Text = Text13.Text;
                // O
                setField(Text9, 774085040, true);
                // A
                setField(Text11, 774085041);
                // Lönekravet uppfyllt?
                if (l1 > 0)
                {
                    if (getField(Text8) < CTMath.MinValue(getField(Text9), getField(Text11)))
                        Text8.BorderBrush = Brushes.OrangeRed;
                    else
                        Text8.BorderBrush = Brushes.LightGreen;
                }
                // L2
                setField(Text14, Text1);
                setField(Text15, Text12);
                setField(Text16, 774085009);
                setField(Text17, 774085010);
                setField(Text18, 774085011);
                // L3
                setField(Text2, 774085002);
                // L4
                setField(Text24, 774085003);
                // Ej tillämpbart
                Text4.Text = "";
                Text4.Visibility = Visibility.Hidden;
                IBB10.Visibility = Visibility.Hidden;
                NegSign10IBB.Visibility = Visibility.Hidden;
                // L6 (vanlig skatteplikt)
                setField(Text5, 774085013);
                // Regelns två delar för F-skatt
                sats1 = 25.0;
                sats2 = 25.0;
                setField(Label1, 774085054);
                setField(Label2, 774085055);
                Value_2.Text = 3066000.ToString();
                // Same rule with the 2010 threshold of 3,066,000.
                summa = CTMath.RoundDecimals(0, (getField(Text5) * (sats1 / 100.0)) + ((sats2 / 100.0) * CTMath.PosValue(getField(Text5) - 3066000)));
                Text19.Text = (summa.ToString() == "0") ? "" : FormatString.ThousandSeparator(summa.ToString());
                setField(Text20, Text19);
                setField(Text21, 774085015);
                setField(Text22, 774085016);
                setField(Text23, 774085017, true);
                if (getField(Text22) != 0 && getField(Text8) >= CTMath.MinValue(getField(Text9), getField(Text11)))
                {
                    summa = CTMath.RoundDecimals(0, getField(Text20) * (getField(Text21) / getField(Text22)));
                    Text23.Text = (summa.ToString() == "0") ? "" : summa.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the user-facing boxes back to the year's field ids. Mirror and derived boxes
        /// (Text13, Text14, Text15, Text20) are not written, and Text12 alone feeds field 007.
        /// Years outside 2005 to 2010 match no block, so nothing is written.
        /// </summary>
        private void PostProcessDialog()
        {
            if (KalenderAr == 2005)
            {
                setField(774060001, Text1);
                setField(774060002, Text2);
                setField(774060003, Text24);
                // Only the 2005 block writes L5; later years hide Text4 and skip this field.
                setField(774060012, Text4);
                setField(774060013, Text5);
                setField(774060039, Text8);
                setField(774060040, Text9);
                setField(774060041, Text11);
                setField(774060007, Text12);
                setField(774060009, Text16);
                setField(774060010, Text17);
                setField(774060011, Text18);
                // Stores the F-tax result that PreProcessDialog computed, taken from its formatted
                // display text.
                setField(774060014, Text19);
                setField(774060015, Text21);
                setField(774060016, Text22);
                // Text23 holds either the stored value or the ratio result from PreProcessDialog,
                // whichever was displayed last.
                setField(774060017, Text23);
            }
            // The year blocks are separate if statements rather than an else chain; KalenderAr
            // matches at most one of them, so the result is the same.
            if (KalenderAr == 2006)
            {
                setField(774065001, Text1);
                setField(774065002, Text2);
                setField(774065003, Text24);
                setField(774065013, Text5);
                setField(774065039, Text8);
                setField(774065040, Text9);
                setField(774065041, Text11);
                setField(774065007, Text12);
                setField(774065009, Text16);
                setField(774065010, Text17);
                setField(774065011, Text18);
                setField(774065014, Text19);
                setField(774065015, Text21);
                setField(774065016, Text22);
                setField(774065017, Text23);
            }
            if (KalenderAr == 2007)
            {
                setField(774070001, Text1);
                setField(774070002, Text2);
                setField(774070003, Text24);
                setField(774070013, Text5);
                setField(774070039, Text8);
                setField(774070040, Text9);
                setField(774070041, Text11);
                setField(774070007, Text12);
                setField(774070009, Text16);
                setField(774070010, Text17);
                setField(774070011, Text18);
                setField(774070014, Text19);
                setField(774070015, Text21);
                setField(774070016, Text22);
                setField(774070017, Text23);
            }
            if (KalenderAr == 2008)
            {
                setField(774075001, Text1);
                setField(774075002, Text2);
                setField(774075003, Text24);
                setField(774075013, Text5);
                setField(774075039, Text8);
                setField(774075040, Text9);
                setField(774075041, Text11);
                setField(774075007, Text12);
                setField(774075009, Text16);
                setField(774075010, Text17);
                setField(774075011, Text18);
                setField(774075014, Text19);
                setField(774075015, Text21);
                setField(774075016, Text22);
                setField(774075017, Text23);
            }
            if (KalenderAr == 2009)
            {
                setField(774080001, Text1);
                setField(774080002, Text2);
                setField(774080003, Text24);
                setField(774080013, Text5);
                setField(774080039, Text8);
                setField(774080040, Text9);
                setField(774080041, Text11);
                setField(774080007, Text12);
                setField(774080009, Text16);
                setField(774080010, Text17);
                setField(774080011, Text18);
                setField(774080014, Text19);
                setField(774080015, Text21);
                setField(774080016, Text22);
                setField(774080017, Text23);
            }
            if (KalenderAr == 2010)
            {
                setField(774085001, Text1);
                setField(774085002, Text2);
                setField(774085003, Text24);
                setField(774085013, Text5);
                setField(774085039, Text8);
                setField(774085040, Text9);
                setField(774085041, Text11);
                setField(774085007, Text12);
                setField(774085009, Text16);
                setField(774085010, Text17);
                setField(774085011, Text18);
                setField(774085014, Text19);
                setField(774085015, Text21);
                setField(774085016, Text22);
                setField(774085017, Text23);
            }
        }
        
        private void ProcessField(TextBox tb)
        {
            // Edits must be stored before Sum runs, or the recalculation would use the old values.
            PostProcessDialog();
            // Call Sum
            WinSkattSelvato.WinSkattSelvato.Sum();
            // Reloads every box, including the one just edited, so it now shows the stored,
            // formatted value and the recomputed derived boxes.
            PreProcessDialog();
        }

        private void ProcessDialog(object sender, RoutedEventArgs e)
        {
            // Events from anything other than a TextBox are ignored.
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;
            ProcessField(tb);
            // After the reload the caret goes to the start of a non-empty box. A
            // NullReferenceException during Select is swallowed, and the event is then marked
            // handled.
            if (tb.Text != "")
            {
                try
                {
                    tb.Select(0, 0);
                }
                catch (NullReferenceException)
                {
                    e.Handled = true;
                }
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;
            // Return moves focus to the next control among LayoutRoot's children. Down and Up use
            // the limited variant, forward and backward. Marking these handled stops the TextBox
            // from also processing the key; all other keys pass through.
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Writes the current boxes back before closing; unlike ProcessField, no Sum or reload
            // follows here.
            PostProcessDialog();
            Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without writing the boxes. Values already stored by earlier ProcessDialog
            // runs stay in the fields.
            Cancel = true;
            Close();
        }
    }
}
