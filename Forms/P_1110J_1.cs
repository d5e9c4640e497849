/*
 * Keeps a worksheet of twenty depreciation rows in step with the form's accounting period. Each
 * row is an eight-field block whose later slots hold acquisition date or year, rate, cost,
 * revaluation, prior depreciation, this year's depreciation and residual value. Editing any of
 * them recomputes that row's depreciation through SetThisYearsAvskr, scaled by GetDayFactor, then
 * its residual and the column totals. The linked summary forms are re-summed only when the
 * depreciation, residual or accumulated totals change. PreProcessForm first sets the period field,
 * from linked forms or application data, and then recalculates every row through UpdatePage.
 */
using System;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;

using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Drawing;

using CoreCommonTypes;
using CoreConversionManager;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CommonWinSkattFunctions;
using CorePrintEngine;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;

using WinSkattMainClass;

namespace Forms
{
    public class P_1110J_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Instance number of form 188 found by IsConnectedToNEA; UpdateRakenForInk1 reads it only
        /// after that call has returned true in the same pass.
        /// </summary>
        private long multNoNEA;
        /// <summary>
        /// Lets the summary future-date warning in GetDayFactor appear at most once per UpdatePage
        /// run; UpdatePage clears it after its loop.
        /// </summary>
        private bool WarningShowed;
        /// <summary>
        /// True outside UpdatePage, so a single row edit gets the per-row warning; UpdatePage sets
        /// it false during its loop so the one summary warning is used instead.
        /// </summary>
        private bool showNormalWarning = true;

        public P_1110J_1(long pageNo, long multNo) : base(pageNo, multNo)
        {

        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Period text as it was before this method sets it, so UpdatePage can tell whether it
            // changed.
            string old = GetXField(510000006);
            
            // On main form 102 the period is derived from linked forms and left editable;
            // otherwise it is copied from application data and locked.
            if (GetMainForm() == 102)
            {
                UpdateRakenForInk1();
                SetReadOnlyOnControl(510000006, false, false);
            }
            else
            {
                SetField(510000006, WinSkattMain.Instance.AppData.RakenAr);
                SetReadOnlyOnControl(510000006, true, true);
            }

          
            // Unchanged period gives allowLess true, keeping any depreciation the user entered
            // below the computed amount; a changed period recomputes every row from scratch.
            UpdatePage(old == GetXField(510000006));

            // Control visibility and enabling are only touched when IsFarProcess is false.
            if (!base.IsFarProcess)
            {
                // Controls 510000889 and 510000890 are enabled only on main form 102 with a link
                // to form 187 or 188, while textbox 510000183 follows the link test alone,
                // whatever the main form.
                if(!(GetMainForm() == 102 && (IsLinked(187, 510) || IsLinked(188, 510))))
                {
                    EnableControls(false, new long[] { 510000889, 510000890 });
                }
                else
                {
                    EnableControls(true, new long[] { 510000889, 510000890 });
                }

                TextBox tb = GetControlObject(510000183) as TextBox;
                if(IsLinked(187, 510) || IsLinked(188, 510))
                {
                    tb.Visibility = Visibility.Visible;
                }
                else
                {
                    tb.Visibility = Visibility.Collapsed;
                }
            }
            
            return 0;
        }
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

            // The column comes from fieldNo % 8, but neighbours are addressed by controlNo
            // offsets, so control and field numbers must share the same offsets within a row.
            // Example: field 13 gives 5 (cost), field 16 gives 0 (this year's depreciation).
            if (fieldNo <= 169L && fieldNo >= 10L)
            {
                // Totals saved before the edit so linked forms are re-summed only when one of them
                // actually changes.
                double savedThisYearsAvskr = GetField(510000173);
                double savedRestvarde = GetField(510000174);
                double savedAckAvskr = GetField(510000181);
                long column = fieldNo % 8;
                if (column <= 7 && column >= 0)
                {
                    switch (column)
                    {
                        case 0:
                            // A direct edit of this year's depreciation: allowLess true keeps an
                            // amount typed below the computed one, and the residual beside it
                            // becomes cost plus revaluation minus prior and this year's
                            // depreciation.
                            SetThisYearsAvskr(controlNo - 3, true);
                            SetField(controlNo + 1, CTMath.PosValue(GetField(controlNo - 3) + GetField(controlNo - 2) - GetField(controlNo - 1) - GetField(controlNo)));
                            break;
                        case 3: //Anskaffningsår
                            // The date or year is validated and normalised before GetDayFactor
                            // reads it through SetThisYearsAvskr.
                            CheckDateOrYear(controlNo);
                            SetThisYearsAvskr(controlNo + 2);
                            SetField(controlNo + 6, CTMath.PosValue(GetField(controlNo + 2) + GetField(controlNo + 3) - GetField(controlNo + 4) - GetField(controlNo + 5)));
                            break;
                        case 4: //Avskrivningsprocent
                            SetThisYearsAvskr(controlNo + 1);
                            SetField(controlNo + 5, CTMath.PosValue(GetField(controlNo + 1) + GetField(controlNo + 2) - GetField(controlNo + 3) - GetField(controlNo + 4)));
                            break;
                        case 5: //Anskaffningsutgift 
                            SetThisYearsAvskr(controlNo);
                            SetField(controlNo + 4, CTMath.PosValue(GetField(controlNo) + GetField(controlNo + 1) - GetField(controlNo + 2) - GetField(controlNo + 3)));
                            break;
                        case 6://Omvärderingsbelopp
                            SetThisYearsAvskr(controlNo - 1);
                            SetField(controlNo + 3, CTMath.PosValue(GetField(controlNo - 1) + GetField(controlNo) - GetField(controlNo + 1) - GetField(controlNo + 2)));
                            break;
                        case 7://Tidigare års avskrivningar
                            // Only a warning: the value is kept and the row is still recalculated.
                            if(GetField(controlNo) > GetField(controlNo-1) + GetField(controlNo-2))
                            {
                                QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", QuickMessage.Image.Warning);
                            }
                            SetThisYearsAvskr(controlNo - 2);
                            SetField(controlNo + 2, CTMath.PosValue(GetField(controlNo - 2) + GetField(controlNo - 1) - GetField(controlNo) - GetField(controlNo + 1)));
                            break;
                        default:
                            break;
                    }
                }
                
                // Column totals, each gathered by GetLoopValues with a step of 8 across the rows,
                // e.g. 510000013 to 510000165 is the cost column; 510000181 is prior plus this
                // year's depreciation.
                SetField(510000170, GetLoopValues(510000013, 510000165, 8));
                SetField(510000171, GetLoopValues(510000014, 510000166, 8));
                SetField(510000172, GetLoopValues(510000015, 510000167, 8));
                SetField(510000173, GetLoopValues(510000016, 510000168, 8));
                SetField(510000174, GetLoopValues(510000017, 510000169, 8));
                SetField(510000181, GetField(510000172) + GetField(510000173));
                if (savedThisYearsAvskr != GetField(510000173) || savedRestvarde != GetField(510000174) || savedAckAvskr != GetField(510000181))
                {
                    // Form 202 is re-summed only when no form 137 exists; forms 187 and 188 are
                    // each re-summed when present.
                    if (FormExist(137))
                    {
                        SumLinkedForms(137, 510);
                    }else if(FormExist(202))
                    {
                        SumLinkedForms(202, 510);
                    }
                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 510);
                    }
                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 510);
                    }
                } 
            }

                // Runs for every control, including row fields already handled above.
                switch (controlNo)
            {
                case 510000006:
                    CheckRYear(controlNo);
                    // A period edit recomputes all rows with allowLess false, replacing any
                    // user-lowered depreciation.
                    UpdatePage(false);
                    break;
                case 510000183:
                    CheckPercent(controlNo);
                    break;
            }

            return 0;
        }

       
        /// <summary>
        /// An empty field is left alone. Text longer than four characters must pass
        /// Date.ValidateDate or is warned about and cleared; a valid date not already ten
        /// characters long is rewritten through Date.DateWithHyphen. Exactly four characters go to
        /// CheckYear; fewer are warned about and cleared.
        /// </summary>
        public void CheckDateOrYear(long controlNo)
        {
            long multNo = GetMultNo();
         
            string s = GetXField(controlNo, multNo);
            if (IsAnythingInField(controlNo, multNo))
            {
                if (s.Length > 4)
                {
                    if (!Date.ValidateDate(GetXField(controlNo, multNo)))
                    {
                        QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD).", QuickMessage.Image.Warning);
                        SetField(controlNo, "", multNo);                        
                    }else if(s.Length != 10)
                    {
                        SetField(controlNo, Date.DateWithHyphen(s));
                    }
                }
                else
                {
                    if (s.Length < 4)
                    {
                        QuickMessage.Show("Felaktigt format (ÅÅÅÅ).", QuickMessage.Image.Warning);
                        SetField(controlNo, "", multNo);
                    }
                    else
                    {
                        CheckYear(controlNo);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the multiplier applied to a row's rate. An empty period counts as a calendar
        /// year, otherwise IsKalendarYear decides. Period text is read as start in characters 0 to
        /// 7 and end in characters 9 to 16, so a non-empty period needs at least 17 characters.
        /// </summary>
        public double GetDayFactor(long controlNo)
        {
            string s = GetXField(510000006);
            bool isKalY;
            if (s.Length == 0)
            {
                isKalY = true;
            }
            else
            {
                isKalY = IsKalendarYear(s);
            }
                // Only a full eight-digit date, after hyphens are removed, can get a partial-year
                // factor; a bare year falls through to the whole-period value at the end.
                if (IsDate(controlNo))
                {
                    string an = GetXField(controlNo).Replace("-", "");
                    bool allowDate = true;
                    // For a calendar year the factor runs from the acquisition month and day to
                    // year-end of this fixed reference year; a date in a later year is rejected
                    // with a warning.
                    string refYear = "2012";
                    string anAY = an.Substring(0, 4);
                    string anPDate = an.Substring(4, 4);
                    string fromDate = refYear + anPDate;
                    string toDate = refYear + "1231";
                    if(isKalY && FormatString.StringToDouble(anAY) > FormatString.StringToDouble(refYear))
                    {
                        QuickMessage.Show("Det angivna datumet gäller för ett kommande kalenderår", QuickMessage.Image.Warning);
                        allowDate = false;
                    }
                    if (s.Length != 0)
                    {
                        // Outside UpdatePage a date after period end is rejected with a per-row
                        // warning. During UpdatePage only the summary message below is shown and
                        // allowDate stays true, but such a date still fails the range check
                        // further down and gets the whole-period value.
                        if (allowDate && showNormalWarning && !isKalY && (FormatString.StringToDouble(an) > FormatString.StringToDouble(GetXField(510000006).Substring(9, 8))))
                        {
                            QuickMessage.Show("Det angivna datumet gäller för ett kommande räkenskapsår", QuickMessage.Image.Warning);
                            allowDate = false;
                        }
                    }
                    if (s.Length != 0 && !WarningShowed && !showNormalWarning && !isKalY && (FormatString.StringToDouble(an) > FormatString.StringToDouble(GetXField(510000006).Substring(9, 8))))
                    {
                        QuickMessage.Show("Ett eller flera anskaffningsdatum på blankett 1110J gäller för kommande räkenskapsår", QuickMessage.Image.Warning);
                        WarningShowed = true;
                    }
                    if (allowDate)
                    {
                        // Calendar year with acquisition in the reference year gives the span from
                        // that date to year-end; a fiscal period with the date inside it, ends
                        // inclusive, gives the span from the date to period end. Comparisons are
                        // numeric on the YYYYMMDD digits.
                        if (isKalY && anAY == refYear)
                        {
                            return Date.GetExactAccountYearLength(fromDate, toDate, false);
                        }

                        if (!isKalY && FormatString.StringToDouble(an) >= FormatString.StringToDouble(GetXField(510000006).Substring(0, 8)) && FormatString.StringToDouble(an) <= FormatString.StringToDouble(GetXField(510000006).Substring(9, 8)))
                        {
                            return Date.GetExactAccountYearLength(an, GetXField(510000006).Substring(9, 8), false);
                        }
                    }
                }
            
            // Any other case (bare year, rejected date, date outside the period) gets 1 for a
            // calendar year, or GetExactAccountYearLength of the whole period.
            if (isKalY)
            {
                return 1;
            }
            else
            {
                return Date.GetExactAccountYearLength((GetXField(510000006)), false);
            }
        }
        /// <summary>
        /// True whenever eight characters remain after removing hyphens; the digits themselves are
        /// not checked here.
        /// </summary>
        public bool IsDate(long controlNo)
        {
            string an = GetXField(controlNo).Replace("-", "");
            if (an.Length == 8)
            {
                return true;
            }
            else { return false; }
            
        }
        /// <summary>
        /// controlNo is the row's cost field: rate at minus 1, acquisition date at minus 2,
        /// revaluation at plus 1, prior depreciation at plus 2, result written at plus 3. Example:
        /// cost 100000, revaluation 20000, rate 25, factor 1 gives base 120000 and 30000 before
        /// CTMath.RoundAvskr; that amount is then passed with the base less prior depreciation to
        /// CTMath.MinValue.
        /// </summary>
        public void SetThisYearsAvskr(long controlNo, bool allowLess = false)
        {
            double fromRate = GetField(controlNo - 1) / 100;

            double fromFactor = fromRate * GetDayFactor(controlNo-2);
             //Anskaffninsgsutgift + omvardering
            double calculationBase = GetField(controlNo) + GetField(controlNo + 1);
            //Tidigare års avskrivningar
            double adjustedCalculationBase = CTMath.PosValue(calculationBase - GetField(controlNo + 2));
            //Avskrivning procentsats * avskrivningsunderlag
            double avskr = CTMath.RoundAvskr(calculationBase * fromFactor);

            // With allowLess, a stored amount below the computed one is left as it is.
            if (allowLess && GetField(controlNo + 3) < avskr)
            {
                SetField(controlNo + 3, GetField(controlNo + 3));
            }
            else
            {
                SetField(controlNo + 3, CTMath.MinValue(avskr, adjustedCalculationBase));
            }
        }
        /// <summary>
        /// Rows start at 510000010 and step by 8 while below 510000163, giving twenty rows (10, 18,
        /// ... 162); i+3 is cost and i+7 residual. The warning flags are reset after the loop so
        /// the next single edit warns normally. Unlike ProcessControl, totals are rewritten without
        /// re-summing linked forms.
        /// </summary>
        public void UpdatePage(bool allowLess = true)
        {
            long startControl = 510000010;
            long endControl = 510000163;
            showNormalWarning = false;
            for (long i = startControl; i < endControl; i = i + 8)
            {
                SetThisYearsAvskr(i + 3, allowLess);
                SetField(i + 7, CTMath.PosValue(GetField(i + 3) + GetField(i + 4) - GetField(i + 5) - GetField(i + 6)));
            }
            showNormalWarning = true;
            WarningShowed = false;
            SetField(510000170, GetLoopValues(510000013, 510000165, 8));
            SetField(510000171, GetLoopValues(510000014, 510000166, 8));
            SetField(510000172, GetLoopValues(510000015, 510000167, 8));
            SetField(510000173, GetLoopValues(510000016, 510000168, 8));
            SetField(510000174, GetLoopValues(510000017, 510000169, 8));
            SetField(510000181, GetField(510000172) + GetField(510000173));
        }
        /// <summary>
        /// Checks only the first instance of form 187.
        /// </summary>
        private bool IsConnectedToNE()
        {
            return FormModel.IsLinkedTo(FormNo, GetMultNo(), 187L, GetFirstMultNoInForm(187L));
        }
        /// <summary>
        /// Scans every instance of form 188 and stops at the first linked one, recording it in
        /// multNoNEA.
        /// </summary>
        private bool IsConnectedToNEA()
        {
            bool retVal = false;
            long neaForm = 188L;
            long multNo = GetFirstMultNoInForm(neaForm);

            while (multNo != 0L)
            {
                if (FormModel.IsLinkedTo(FormNo, GetMultNo(), neaForm, multNo))
                {
                    retVal = true;
                    multNoNEA = multNo;
                    break;
                }
                else
                {
                    multNo = GetNextMultNoInForm(neaForm, multNo);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Skipped once the user has edited the period. When linked, the hard-coded default is
        /// replaced by start and end from 187000012/13 if 187000010 is not set, then from
        /// 188000012/13 likewise, so form 188 wins when both apply. Hyphens are stripped and the
        /// parts joined with "-" in the layout GetDayFactor reads. Unlinked, the default is
        /// replaced by the application's RakenAr when that is non-empty.
        /// </summary>
        private void UpdateRakenForInk1()
        {
            if (!IsUserChangedField(510000006))
            {
                bool isConnectedToNE = IsConnectedToNE();
                bool isConnectedToNEA = IsConnectedToNEA();

                if (isConnectedToNE || isConnectedToNEA)
                {
                    string period = "20120101-20121231";
                    if (isConnectedToNE
                        && !IsXSet(187000010, GetFirstMultNoInForm(187L)))
                    {
                        long multNoNE = GetFirstMultNoInForm(187L);
                        string nefrender = GetXField(187000012, multNoNE).Replace("-", "");
                        string netomd = GetXField(187000013, multNoNE).Replace("-", "");
                        period = nefrender + "-" + netomd;
                    }
                    if (isConnectedToNEA
                        && !IsXSet(188000010, multNoNEA))
                    {
                        string neafrender = GetXField(188000012, multNoNEA).Replace("-", "");
                        string neatomd = GetXField(188000013, multNoNEA).Replace("-", "");
                        period = neafrender + "-" + neatomd;
                    }
                    if (period.Length != 1)
                    {
                        SetField(510000006, period);
                    }
                }
                else
                {
                    SetField(510000006, "20120101-20121231");
                    if (WinSkattMain.Instance.AppData.RakenAr != "")
                    {
                        SetField(510000006, WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
        }
}
