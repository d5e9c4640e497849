/*
 * Drives a depreciation worksheet of 20 asset rows, each seven fields wide from field 17: offset 1
 * is the date, offset 2 the depreciation base (Underlag), offset 3 earlier years' depreciation,
 * offset 4 this year's depreciation, and offsets 5 and 6 are derived from them. PreProcessForm
 * settles the accounting period in field 515000006 and then recalculates every row through
 * UpdatePage. ProcessControl recalculates only the edited row, rebuilds the column totals in
 * 515000170–174 and re-sums linked forms when those totals move. SetThisYearsAvskr computes a
 * row's amount from base, rate and the GetDayFactor period fraction, and SetCalculateRow derives
 * the row's last two fields.
 */
using CoreCommonTypes;

namespace Forms
{
    /// <summary>
    /// Class for the form 1110R_1, in Skatt 2013 tax.
    /// </summary>
    public partial class P_1110R_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
    {
        /// <summary>
        /// A variable that keeps track if the normal warning for dates should be displayed
        /// </summary>
        private bool showNormalWarning = true;
        /// <summary>
        /// A variable that keeps track if we should show the new warning of being a næsta år
        /// </summary>
        private bool WarningShowed = false;

        /// <summary>
        /// Keeping track of what mult_no the NEA form has
        /// </summary>
        long multNoNEA;

        /// <summary>
        /// Constructor the the class.
        /// </summary>
        /// <param name="pageNo">int: The pageNo, 0-41 for regular forms. 1xxx for letters, 25xxx for unknown forms.</param>
        /// <param name="multNo">int: The multiplenumber of form, used when a form can exist several times.</param>
        public P_1110R_1(long pageNo, long multNo)
            : base(pageNo, multNo) { }

        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll before view() for each form.
        /// </summary>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The period is captured before it may be rewritten, so that UpdatePage below can tell
            // whether it changed.
            string oldRaken = GetXField(515000006);
            // Only under main form 102 can the period come from linked NE/NEA forms and be edited
            // by the user; otherwise it is forced from application data and locked.
            if (GetMainForm() == 102)
            {
                UpdateRakenForInk1();
                //make the field writeable for main form form 2300
                SetReadOnlyOnControl(515000006, false, false);
            }
            else
            {
                SetField(515000006, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
                //make the field readonly for all other forms then 2300
                SetReadOnlyOnControl(515000006, true, true);
            }

            // allowLess is true only when the period is unchanged, so lowered this-year amounts
            // the user typed survive; a new period recalculates every row from scratch.
            UpdatePage(oldRaken == GetXField(515000006));

            if (!IsFarProcess)
            {
                // Controls 889/890 are enabled only under main form 102 with a link to form 187 or
                // 188.
                if (GetMainForm() != 102 || (!IsLinked(187, 515) && !IsLinked(188, 515)))
                {
                    EnableControls(false, new long[] { 515000889,515000890 });
                }
                else
                {
                    EnableControls(true, new long[] { 515000889, 515000890 });
                }

                System.Windows.Controls.TextBox tbWarning = GetControlObject(515000183) as System.Windows.Controls.TextBox;
                if (IsLinked(187, 515) || IsLinked(188, 515))
                {
                    tbWarning.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    tbWarning.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            return 0;
        }


        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll before exit() for each form.
        /// </summary>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll on any event in the form (i.e. Changed a value, Pressed a button .ect.).
        /// </summary>
        /// <param name="controlNo">The id of the control throwing the event. (I.e. 58001005 is column A on the first row on page 1 in form 58)</param>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            double rate;
            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

            // Fields 17–156 are the row area, and fieldNo % 7 identifies the column: in the first
            // row 18 % 7 = 4 (date), 19 % 7 = 5 (base), 20 % 7 = 6 (earlier years), 21 % 7 = 0
            // (this year).
            if (fieldNo <= 156 && fieldNo >= 17)
            {
                // The three totals are snapshotted so the linked forms are re-summed only when one
                // of them actually changes.
                double orgAnskrest = GetField(515000173);
                double orgAvyrest = GetField(515000172);
                double orgRedovisatAvYear = GetField(515000174);

                // The rate field holds a percentage, so 30 becomes 0.30.
                rate = GetField(515000012) / 100;


                long column = fieldNo % 7;
                if (column <= 6 && column >= 0)
                {
                    switch ((int)column)
                    {
                        case 4: //Datum Column
                            if (IsDate(controlNo))
                            {
                                CheckDate(controlNo);
                            }
                            else
                            {
                                CheckYear(controlNo);
                            }
                            // Each case shifts controlNo back or forward to the row's base field,
                            // because SetThisYearsAvskr and SetCalculateRow address the other
                            // fields relative to the base.
                            SetThisYearsAvskr(controlNo + 1, rate);
                            SetCalculateRow(controlNo + 1);
                            break;
                        case 5: //Underlag Column
                            SetThisYearsAvskr(controlNo, rate);
                            SetCalculateRow(controlNo);
                            break;
                        case 6:
                            // Only warns; the row is still recalculated with the larger
                            // earlier-years value.
                            if (GetField(controlNo) > GetField(controlNo-1))
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                            }
                            SetThisYearsAvskr(controlNo - 1, rate);
                            SetCalculateRow(controlNo - 1);
                            break;
                        case 0:
                            // allowLess lets a this-year value the user lowered stand, while a
                            // higher value is still capped at the computed amount.
                            SetThisYearsAvskr(controlNo - 2, rate, true);
                            SetCalculateRow(controlNo - 2);
                            break;
                        default:
                            break;
                    }
                }
                // Totals run over the same column in each of the 20 rows, stepping 7 from row one
                // to row twenty: 170 from the base column (19–152), 171 earlier years, 172 this
                // year, 173 offset 5, 174 offset 6.
                SetField(515000170, GetLoopValues(515000019, 515000152, 7));
                SetField(515000171, GetLoopValues(515000020, 515000153, 7));
                SetField(515000172, GetLoopValues(515000021, 515000154, 7));
                SetField(515000173, GetLoopValues(515000022, 515000155, 7));
                SetField(515000174, GetLoopValues(515000023, 515000156, 7));


                if (orgAnskrest != GetField(515000173) || orgAvyrest != GetField(515000172) || orgRedovisatAvYear != GetField(515000174))
                {
                    // Forms 137 and 202 are alternatives, so 202 is summed only when 137 is
                    // absent; 187 and 188 are each summed independently.
                    if (FormExist(137))
                    {
                        SumLinkedForms(137, 515, false);
                    }
                    else if (FormExist(202))
                    {
                        SumLinkedForms(202, 515, false);
                    }

                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 515, false);
                    }

                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 515, false);
                    }
                }
            }


            switch (controlNo)
            {
                case 515000006:
                    // A new period or a new rate changes every row's amount, so the whole page is
                    // recalculated without keeping lowered values.
                    CheckRYear(controlNo);
                    UpdatePage(false);
                    break;
                case 515000012:
                    UpdatePage(false);
                    break;
                case 515000183:
                    CheckPercent(controlNo);
                    break;
            }



            return 0;
        }

        /// <summary>
        /// Gets the day factor, that is needed for calculating the number of full year the calculated period equals to.
        /// </summary>
        /// <param name="controlNo">controlNo with day in the form Year-Mont-Day</param>
        /// <returns></returns>
        public double GetDayFactor(long controlNo)
        {
            // The period is expected as "YYYYMMDD-YYYYMMDD", so Substring(0, 8) is its start and
            // Substring(9, 8) its end; an empty period is treated as a calendar year.
            string praxisDate = GetXField(515000006);
            bool isKalenderYear = false;

            if (praxisDate.Length == 0)
            {
                isKalenderYear = true;
            }
            else
            {

                isKalenderYear = IsKalendarYear(praxisDate);
            }

            // A full date yields a fraction from that date to the period end; a year-only entry or
            // a rejected date falls through to the whole-period factor below.
            if (IsDate(controlNo))
            {
                bool inserted = true;
                string dateFull = GetXField(controlNo).Replace("-", "").Replace("-", "");
                // In calendar-year mode the date is compared against and moved into 2012, e.g.
                // "2012-07-01" gives fromDate 20120701 and kalenderEnd 20121231.
                string refYear = "2012";
                string yearInput = dateFull.Substring(0, 4);
                string monthDayInput = dateFull.Substring(4, 4);
                string fromDate = refYear + monthDayInput;
                string kalenderEnd = refYear + "1231";


                //For kalenderår that are an other year then 2012 should give an faulty message
                if (isKalenderYear && FormatString.StringToDouble(yearInput) > FormatString.StringToDouble(refYear))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Det angivna datumet gäller för ett kommande kalenderår", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    inserted = false;
                }

                //For Opraxis, kalenderår much later then the praxis should give an warning
                if (praxisDate.Length != 0 && inserted && showNormalWarning && !isKalenderYear && FormatString.StringToDouble(dateFull) > FormatString.StringToDouble(GetXField(515000006).Substring(9, 8)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Det angivna datumet gäller för ett kommande räkenskapsår", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    inserted = false;
                }

                // During UpdatePage a single summary warning is shown per pass, tracked by
                // WarningShowed; unlike the warnings above it does not reject the date.
                if (praxisDate.Length != 0 && !WarningShowed && !showNormalWarning && !isKalenderYear && FormatString.StringToDouble(dateFull) > FormatString.StringToDouble(GetXField(515000006).Substring(9, 8)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Ett eller flera anskaffningsdatum på blankett 1110R gäller för kommande räkenskapsår", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    WarningShowed = true;
                }

                if (inserted)
                {
                    if (isKalenderYear && (yearInput == refYear))
                    {
                        return Date.GetExactAccountYearLength(fromDate, kalenderEnd);
                    }

                    // A date before the period start, or after its end while the summary warning
                    // applies, also falls through to the whole-period factor.
                    if (!isKalenderYear && FormatString.StringToDouble(dateFull) >= FormatString.StringToDouble(GetXField(515000006).Substring(0, 8)) && FormatString.StringToDouble(dateFull) <= FormatString.StringToDouble(GetXField(515000006).Substring(9, 8)))
                    {
                        return Date.GetExactAccountYearLength(dateFull, GetXField(515000006).Substring(9, 8));
                    }
                }



            }

            if (isKalenderYear)
            {
                return 1;
            }

            // For a broken financial year the factor covers the entire period string in 515000006.
            return Date.GetExactAccountYearLength(GetXField(515000006));
        }

        /// <summary>
        /// True only for an eight-digit date once hyphens are stripped: "2012-07-01" becomes
        /// "20120701" (true), while "2012" stays four characters and is handled as a year.
        /// </summary>
        public bool IsDate(long controlNo)
        {
            string checkDays = GetXField(controlNo).Replace("-", "");
            if (checkDays.Length == 8)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// controlNo is a row's base field; offset 3 receives earlier years plus this year, capped
        /// by CTMath.MinValue against the base, and offset 4 receives the base minus that through
        /// CTMath.PosValue.
        /// </summary>
        public void SetCalculateRow(long controlNo)
        {

            // A negative base skips both the cap and PosValue, so offset 4 can go negative.
            if (GetField(controlNo) < 0)
            {
                SetField(controlNo + 3, GetField(controlNo + 1) + GetField(controlNo + 2));
                SetField(controlNo + 4, GetField(controlNo) - GetField(controlNo + 3));
            }


            else
            {
                SetField(controlNo + 3, CTMath.MinValue(GetField(controlNo), GetField(controlNo + 1) + GetField(controlNo + 2)));
                SetField(controlNo + 4, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 3)));
            }
        }

        /// <summary>
        /// controlNo is the base field, controlNo + 1 earlier years, controlNo + 2 the result, and
        /// controlNo - 1 the date that drives GetDayFactor.
        /// </summary>
        public void SetThisYearsAvskr(long controlNo, double rate, bool allowLess = false)
        {
            // avIBU is the base still left to write off; e.g. base 100000 with 20000 already
            // written off leaves 80000.
            double avIBU = CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1));
            // With rate 0.30 and factor 1 the raw amount is 30000 before RoundAvskr, and
            // CTMath.MinValue then compares it against avIBU.
            double tempAvskr = CTMath.RoundAvskr(GetField(controlNo) * rate * GetDayFactor(controlNo - 1));
            // In this branch the field is left as the user typed it.
            if (allowLess && GetField(controlNo + 2) < tempAvskr)
            {
                SetField(controlNo + 2, GetField(controlNo + 2));
            }
            else
            {
            SetField(controlNo + 2, CTMath.MinValue(tempAvskr, avIBU));
        }
        }

        /// <summary>
        /// Rows start at 17, 24, … 150; the loop stops before 151, so all 20 rows are visited, and
        /// controNo + 2 is each row's base field.
        /// </summary>
        public void UpdatePage(bool allowLess = true)
        {
            long controNo = 515000017;
            long maxControlNo = 515000151;
            double rate = GetField(515000012) / 100;
            // Clearing showNormalWarning turns GetDayFactor's per-date warning into a single
            // summary warning for the whole pass; both flags are reset afterwards for the next
            // single edit.
            showNormalWarning = false;
            for (; controNo < maxControlNo; controNo += 7)
            {
                SetThisYearsAvskr(controNo + 2, rate, allowLess);
                SetCalculateRow(controNo + 2);
            }
            showNormalWarning = true;
            WarningShowed = false;

            SetField(515000170, GetLoopValues(515000019, 515000152, 7));
            SetField(515000171, GetLoopValues(515000020, 515000153, 7));
            SetField(515000172, GetLoopValues(515000021, 515000154, 7));
            SetField(515000173, GetLoopValues(515000022, 515000155, 7));
            SetField(515000174, GetLoopValues(515000023, 515000156, 7));

        }

        /// <summary>
        /// Checks the link only against the first instance of form 187.
        /// </summary>
        private bool IsConnectedToNE()
        {
            return FormModel.IsLinkedTo(FormNo, GetMultNo(), 187, GetFirstMultNoInForm(187));
        }
        /// <summary>
        /// Walks every instance of form 188 until GetNextMultNoInForm returns 0; the first linked
        /// instance is stored in multNoNEA for UpdateRakenForInk1.
        /// </summary>
        private bool IsConnectedToNEA()
        {
            bool linked = false;
            long formNo = 188;
            long multNo = GetFirstMultNoInForm(formNo);
            while (multNo != 0)
            {
                if (FormModel.IsLinkedTo(FormNo, GetMultNo(), formNo, multNo))
                {
                    linked = true;
                    multNoNEA = multNo;
                    break;
                }
                multNo = GetNextMultNoInForm(formNo, multNo);
            }
            return linked;
        }
        private void UpdateRakenForInk1()
        {
            // A period the user typed is never overwritten.
            if (!IsUserChangedField(515000006))
            {
                bool NEConnetcted = IsConnectedToNE();
                bool NEAConnetcted = IsConnectedToNEA();

                if (NEConnetcted || NEAConnetcted)
                {
                    string rakenAr = "20120101-20121231";

                    // NEA is applied after NE, so when both are linked and usable the NEA dates
                    // win.
                    if (NEConnetcted)
                    {
                        // Dates are taken from the linked form only when its field 10 is not set;
                        // otherwise the default period remains.
                        if (!IsXSet(187000010, GetFirstMultNoInForm(187)))
                        {
                            long mult_noNE = GetFirstMultNoInForm(187);

                            string startDate = GetXField(187000012, mult_noNE).Replace("-", "");
                            string endDate = GetXField(187000013, mult_noNE).Replace("-", "");
                            rakenAr = startDate + "-" + endDate;
                        }
                    }
                    if (NEAConnetcted)
                    {
                        if (!IsXSet(188000010, multNoNEA))
                        {
                            string startDate = GetXField(188000012, multNoNEA).Replace("-","");
                            string endDate = GetXField(188000013, multNoNEA).Replace("-","");
                            rakenAr = startDate + "-" + endDate;
                        }
                    }

                    // Blank start and end dates would produce just "-", which is not written,
                    // leaving the field's current value.
                    if (rakenAr.Length != 1)//if the fields in the ne or nea form was blank (length zero) the raken period would be '-'
                    {
                        SetField(515000006, rakenAr);
                    }
                }
                else//if not either or, set it to the year from 2300form as default
                {
                    // The default period is written first and then replaced by the application
                    // period whenever that is non-empty.
                    SetField(515000006, "20120101-20121231");
                    if (WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr.Length != 0)
                    {
                        SetField(515000006, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
    }
}
