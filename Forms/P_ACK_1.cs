/*
 * Lays out a worksheet for a tax calculation on accumulated income. PreProcessForm clears the
 * page's controls, fills in name and person number, and, when instance 1 of form 900 exists, reads
 * its fields to write labelled rows: year counts, yearly incomes with their sum and average, a
 * threshold increase, an annual amount, a computation base and the resulting tax. Every row goes
 * through SetRow, which writes a label to control n and a value to control n + offset and returns
 * n + 10. The running number n is therefore the only layout state, and each row that is skipped or
 * added moves every row below it. ProcessButtonClicked closes the dialog or prints this form.
 */
using System.Collections.Generic;
using WinSkattMainClass;
using CoreCommonTypes;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows;
using CoreFormModel;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// Controls numbered 9560000xx belong to this page; values numbered 900xxxxxx are read from
    /// instance 1 of form 900 via GetField(id, 1).
    /// </summary>
    public class P_ACK_1 : WinSkattFormWorksheet
    {
        public P_ACK_1(long pageNo, long multNo)
            :
            base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Calls the base first, then ResetFields, then writes the header fields, so every run
        /// starts from a blank page.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Needed because rows are conditional: a run that writes fewer rows than an earlier
            // one would otherwise leave the earlier labels and values in place.
            ResetFields();

            SetField(956000001, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
            SetField(956000002, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            TextBox tb = new TextBox();
            // Without form 900 only the name and person number are shown and every row stays
            // blank.
            if (FormExist(900, 1))
            {
                SetField(956000011, GetField(900000048, 1));

                // The first row's label is control 956000020; offset 1 puts its value in
                // 956000021, the same pairing that ResetFields clears.
                long n = 956000020;
                int offset = 1;

                // Fördelningsår bakåt
                if (GetField(900000046, 1) != 0)
                {
                    // SetRow writes an empty label, so the bold caption is written afterwards at n
                    // - 10. Example: n = 956000020 writes the value to 956000021 and returns
                    // 956000030, and the caption then goes into 956000020.
                    n = SetRow(n, "", GetField(900000046, 1), offset);
                    tb = GetControlObject(n - 10) as TextBox;
                    tb.FontWeight = FontWeights.Bold;
                    SetField(n - 10, "Antal fördelningsår bakåt:");
                }

                // Fördelningsår framåt
                if (GetField(900000047, 1) != 0)
                {
                    n = SetRow(n, "", GetField(900000047, 1), offset);
                    tb = GetControlObject(n - 10) as TextBox;
                    tb.FontWeight = FontWeights.Bold;
                    SetField(n - 10, "Antal framtida fördelningsår:");
                }
                // Always leaves one blank row, even when both year rows were skipped.
                n += 10;

                //Fördelningsbelopp
                if (GetField(900000048, 1) != 0)
                {
                    if (GetField(900000046, 1) != 0 ||
                        GetField(900000047, 1) != 0)
                    {
                        // The annual amount is field 900000048 divided by CTMath.MinValue(10, back
                        // + forward). The same divisor is used again for the average income and
                        // for the computation base.
                        n = SetRow(n, "", GetField(900000048, 1) / CTMath.MinValue(10, GetField(900000046, 1) + GetField(900000047, 1)), offset);
                        tb = GetControlObject(n - 10) as TextBox;
                        tb.FontWeight = FontWeights.Bold;
                        SetField(n - 10, "Årsbelopp:");
                    }
                }
                n += 10;
                // The income section appears only when at least one of the nine earlier-year
                // fields 900000037..900000045 is nonzero. The current-year field 900005002 alone
                // does not bring it up.
                if (GetField(900000037, 1) != 0 ||
                    GetField(900000038, 1) != 0 ||
                    GetField(900000039, 1) != 0 ||
                    GetField(900000040, 1) != 0 ||
                    GetField(900000041, 1) != 0 ||
                    GetField(900000042, 1) != 0 ||
                    GetField(900000043, 1) != 0 ||
                    GetField(900000044, 1) != 0 ||
                    GetField(900000045, 1) != 0)
                {
                    SetField(n, "Beskattningsbar förvärvsinkomst:");
                    tb = GetControlObject(n) as TextBox;
                    tb.FontWeight = FontWeights.Bold;
                    n += 10;
                    double d = 0;
                    double sum = 0;
                    // Stays 0 unless one of the branches below sets it, and is added into the
                    // computation base z.
                    long taxDiff = 0;
                    if ((d = GetField(900005002, 1)) != 0)
                    {
                        // The current-year row is field 900005002 minus the distribution amount
                        // 900000048. That difference, not d, is what is added to the sum.
                        n = SetRow(n, "Tax 2013 (fördelningsbelopp ej medräknat)", GetField(900005002, 1) - GetField(900000048, 1), offset);
                        sum += GetField(900005002, 1) - GetField(900000048, 1);
                    }
                    // The blank row after the current-year row is added even when that row was
                    // skipped.
                    n += 10;
                    if ((d = GetField(900000045, 1)) != 0)
                    {
                        // The label year is 2013 minus k. Fields 900000045 down to 900000037
                        // become rows labelled 2012 down to 2004, each written and summed only
                        // when nonzero.
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 1), GetField(900000045, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000044, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 2), GetField(900000044, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000043, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 3), GetField(900000043, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000042, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 4), GetField(900000042, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000041, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 5), GetField(900000041, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000040, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 6), GetField(900000040, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000039, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 7), GetField(900000039, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000038, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 8), GetField(900000038, 1), offset);
                        sum += d;
                    }
                    if ((d = GetField(900000037, 1)) != 0)
                    {
                        n = SetRow(n, "Tax " + FormatString.LongToString(FormatString.StringToLong("2013") - 9), GetField(900000037, 1), offset);
                        sum += d;
                    }
                    // The sum covers only the rows shown above, because zero fields add nothing to
                    // it.
                    n = SetRow(n, "", sum, offset);
                    tb = GetControlObject(n - 10) as TextBox;
                    tb.FontWeight = FontWeights.Bold;
                    SetField(n - 10, "Summa:");

                    n += 10;

                    // Medelinkomst
                    double yearsBack = GetField(900000046, 1);
                    double yearsForward = GetField(900000047, 1);
                    if (yearsBack != 0 || yearsForward != 0)
                    {
                        // The average is the sum divided by the same divisor as the annual amount,
                        // and it is shown only when there is at least one distribution year.
                        n = SetRow(n, "", sum / CTMath.MinValue(10, GetField(900000046, 1) + GetField(900000047, 1)), offset);
                        tb = GetControlObject(n - 10) as TextBox;
                        tb.FontWeight = FontWeights.Bold;
                        SetField(n - 10, "Genomsnittsinkomst:");
                    }

                    // With only backward years, the increase is field 900010007 minus one of
                    // 900010001..900010004, chosen by the year count in pairs: 9-10, 7-8, 5-6 and
                    // 3-4. For 1 or 2 years the increase is 0. Any other count leaves taxDiff at 0.
                    if (yearsBack != 0 && yearsForward == 0)
                    {
                        if (yearsBack == 3 || yearsBack == 4)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010004, 1);
                        }
                        else if (yearsBack == 5 || yearsBack == 6)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010003, 1);
                        }
                        else if (yearsBack == 7 || yearsBack == 8)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010002, 1);
                        }
                        else if (yearsBack == 9 || yearsBack == 10)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010001, 1);
                        }
                        else if (yearsBack == 1 || yearsBack == 2)
                        {
                            taxDiff = 0;
                        }
                        n = SetRow(n, "", taxDiff, offset);
                        tb = GetControlObject(n - 10) as TextBox;
                        tb.FontWeight = FontWeights.Bold;
                        SetField(n - 10, "Skiktgränsökning:");
                    }
                    else if (yearsBack == 0 && yearsForward != 0)
                    {
                        // With only forward years the increase is always 0. SetShowZero is set on
                        // the value control (n - 10 + offset) so that this zero is marked to be
                        // shown.
                        n = SetRow(n, "", 0, offset);
                        SetShowZero(true, n - 10 + offset);
                        tb = GetControlObject(n - 10) as TextBox;
                        tb.FontWeight = FontWeights.Bold;
                        SetField(n - 10, "Skiktgränsökning:");
                    }

                    // With years in both directions the pair is chosen by back minus forward.
                    // Example: back 8 and forward 3 give 5, so taxDiff = 900010007 - 900010003;
                    // back 4 and forward 2 give 2, so taxDiff = 0.
                    if (yearsBack != 0 && yearsForward != 0)
                    {
                        if (yearsBack - yearsForward == 3 || yearsBack - yearsForward == 4)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010004, 1);
                        }
                        else if (yearsBack - yearsForward == 5 || yearsBack - yearsForward == 6)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010003, 1);
                        }
                        else if (yearsBack - yearsForward == 7 || yearsBack - yearsForward == 8)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010002, 1);
                        }
                        else if (yearsBack - yearsForward == 9 || yearsBack - yearsForward == 10)
                        {
                            taxDiff = (long)GetField(900010007, 1) - (long)GetField(900010001, 1);
                        }
                        else if (yearsBack - yearsForward == 1 || yearsBack - yearsForward == 2)
                        {
                            taxDiff = 0;
                        }
                        else if (yearsBack - yearsForward <= 0)
                        {
                            taxDiff = 0;
                        }

                        n = SetRow(n, "", taxDiff, offset);
                        tb = GetControlObject(n - 10) as TextBox;
                        tb.FontWeight = FontWeights.Bold;
                        SetField(n - 10, "Skiktgränsökning:");
                    }

                    //Årsbelopp
                    if (GetField(900000048, 1) != 0)
                    {
                        if (GetField(900000046, 1) != 0 ||
                            GetField(900000047, 1) != 0)
                        {
                            // The annual amount row appears a second time here, with the same
                            // formula as the earlier one, so that it sits just above the
                            // computation base that adds it in.
                            n = SetRow(n, "", GetField(900000048, 1) / CTMath.MinValue(10, GetField(900000046, 1) + GetField(900000047, 1)), offset);
                            tb = GetControlObject(n - 10) as TextBox;
                            tb.FontWeight = FontWeights.Bold;
                            SetField(n - 10, "Årsbelopp:");
                        }
                    }

                    //Beräkningsunderlag
                    if (GetField(900000048, 1) != 0)
                    {
                        if (GetField(900000046, 1) != 0 ||
                            GetField(900000047, 1) != 0)
                        {
                            // The computation base z is average income + taxDiff + annual amount.
                            // Example: with a divisor of 4, sum 800000, taxDiff 10000 and
                            // 900000048 = 200000, z = 200000 + 10000 + 50000 = 260000.
                            double z = sum / CTMath.MinValue(10, GetField(900000046, 1) + GetField(900000047, 1)) + taxDiff +
                                        GetField(900000048, 1) / CTMath.MinValue(10, GetField(900000046, 1) + GetField(900000047, 1));

                            n = SetRow(n, "", z, offset);
                            tb = GetControlObject(n - 10) as TextBox;
                            tb.FontWeight = FontWeights.Bold;
                            SetField(n - 10, "Beräkningsunderlag:");

                            n += 10;

                            //Skatt per fördelningsår
                            SetField(n, "Skatt per fördelningsår:");
                            tb = GetControlObject(n) as TextBox;
                            tb.FontWeight = FontWeights.Bold;
                            n += 10;

                            // The label shows the rounded z and the threshold field 900010007. The
                            // value is 0.2 × (z − 900010007) passed through CTMath.PosValue and is
                            // not rounded.
                            n = SetRow(n, "20% av (" + FormatString.DoubleToString(CTMath.Round(z)) + " - " + FormatString.DoubleToString(GetField(900010007, 1)) + ")", CTMath.PosValue(0.2 * (z - GetField(900010007, 1))), offset);

                            n += 10;
                            SetField(n, "Total skatt på ackumulerad inkomst:");
                            tb = GetControlObject(n) as TextBox;
                            tb.FontWeight = FontWeights.Bold;
                            n += 10;
                            // The label multiplies the rounded per-year tax by back + forward. The
                            // value multiplies the unrounded per-year tax by the same count,
                            // without the cap of 10 used in the divisors.
                            n = SetRow(n, FormatString.DoubleToString(CTMath.PosValue(CTMath.Round(0.2 * (z - GetField(900010007, 1))))) + " x " + FormatString.DoubleToString(GetField(900000046, 1) + GetField(900000047, 1)), CTMath.PosValue(0.2 * (z - GetField(900010007, 1))) * (GetField(900000046, 1) + GetField(900000047, 1)), offset);
                            n += 10;
                            // Writes the sentence and the amount on two consecutive label
                            // controls, with no value controls, and only when 900005008 +
                            // 900005085 is nonzero.
                            if (GetField(900005008, 1) + GetField(900005085, 1) != 0)
                            {
                                SetField(n, "Om särskild skatteberäkning inte gjorts skulle din statliga skatt ha blivit ");
                                n += 10;
                                SetField(n, FormatString.DoubleToString(GetField(900005008, 1) + GetField(900005085, 1)) + " kr");
                                n += 10;
                            }
                        }
                    }
                }
                    // Sits outside the income section, so the message is written at the current n
                    // whenever form 900 exists and 900005085 is nonzero, even when no income rows
                    // were shown.
                    if (GetField(900005085, 1) != 0)
                    {
                        SetField(n, "Ackumulerad inkomst har sänkt din statliga inkomstskatt med " + FormatString.DoubleToString(GetField(900005085, 1)) + " kr");
                    }
                
            }
            // Returns 0 on every path, including when form 900 does not exist.
            return 0;
        }

        /// <summary>
        /// Only delegates to the base and returns 0.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Only delegates to the base and returns 0; no control on this page gets its own handling.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            return 0;
        }

        /// <summary>
        /// The base handler runs first. Control numbers other than the two cases do nothing more.
        /// </summary>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);

            // The list is built on every click but is used only by the print case.
            List<Form> formsToPrint = new List<Form>();

            switch(controlNo)
            {
                case 956000500:
                    {
                        // Control 956000500 closes the dialog that holds this page's Canvas.
                        CloseDialog(Canvas);
                        break;
                    }
                case 956000501:
                    {
                        // Looks up this page's form by FormNo and MultNo so that the print call
                        // gets a list holding only this form.
                        Form theForm = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo);
                        formsToPrint.Add(theForm);
                        WinSkattMainClass.WinSkattMain.Instance.Print(formsToPrint, true, true, false);
                        break;
                    }
            }
            return 0;
        }

        /// <summary>
        /// Blanks the header text fields, zeroes 956000011, and clears both the label and the value
        /// of every row.
        /// </summary>
        private void ResetFields()
        {
            SetField(956000001, "");

            SetField(956000002, "");

            SetField(956000011, 0);

            SetField(956000330, "");

            SetField(956000340, "");

            // Covers 31 rows, 956000020 through 956000320 in steps of 10, clearing each label and
            // its value at id + 1. Rows that PreProcessForm writes start clean only while they
            // stay inside this range.
            for (long id = 956000020; id <= 956000320; id += 10)
            {
                SetField(id, "");
                SetField(id + 1, 0);
            }
        }

        /// <summary>
        /// Writes the label to cNo and the value to cNo + offset, then returns the next row's
        /// number. Assigning to cNo has no effect on the caller beyond the returned value, so
        /// callers must store it back into n.
        /// </summary>
        private long SetRow(long cNo, string text, double value, int offset)
        {
            SetField(cNo, text);
            SetField(cNo + offset, value);
            return cNo += 10;
        }
    }
}
