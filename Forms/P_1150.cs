/*
 * Recalculates two depreciation worksheet pages laid out as repeating rows of numeric fields.
 * P_1150_1 handles page 525000, with rows 10 fields apart, and P_1150_2 handles page 525005, with
 * rows 8 fields apart. The shared base class holds the full-page recomputation (UpdatePage,
 * UpdatePage2) and SetThisYearsAvskr, which limits a row's current-year amount to a cap built from
 * a percentage scaled by the accounting-period length in field 525000006. PreProcessForm
 * recomputes every row when a page opens, while ProcessControl recomputes only the edited row and
 * then rebuilds the column totals. When selected totals change, linked forms 137 or 202, 187 and
 * 188 are re-summed through SumLinkedForms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreMainForm;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using WorksheetInit;
using CommonWinSkattFunctions;
using CoreUtilities;
using WinSkattMainClass;

/// <summary>
/// Base for both pages, with no fields of its own. Every value lives in form fields addressed by
/// number, so a row is located by adding fixed offsets to its base field number.
/// </summary>
public class P_1150 : CommonWinSkattFunctions.WinSkattFormWorksheet
{
    public P_1150(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// Passes allowLess false, so the computed cap always replaces whatever current-year amount was
    /// there.
    /// </summary>
    public void SetThisYearsAvskr(long controlNo, double v)
    {
        SetThisYearsAvskr(controlNo, v, false);
    }

    /// <summary>
    /// Offsets from controlNo: controlNo is the depreciation base, controlNo + 1 the earlier
    /// depreciation and controlNo + 2 the current-year amount decided here. v is the rate as a
    /// fraction; for example, a percent field of 30 arrives as 0.3.
    /// </summary>
    public void SetThisYearsAvskr(long controlNo, double v, bool allowLess)
    {
        // Read before anything is written, so the existing entry can be compared with the cap or
        // written back unchanged.
        double currControlValue = GetField(controlNo + 2);
        // Remaining base is the depreciation base minus earlier depreciation, passed through
        // CTMath.PosValue, and it bounds the cap below.
        double avskrBasis = CTMath.PosValue(GetField(controlNo) -
            GetField(controlNo + 1));
        bool oldYear = false;
        // On the second page, PageNo is switched to 525000 while the period field 525000006 is
        // read, and restored after the scaling. This makes both pages read that field under page
        // 525000.
        if (PageNo == 525005)
        {
            PageNo = 525000;
            oldYear = true;
        }
        // The rate is multiplied by the account-year length derived from the period text. An empty
        // period field falls back to a fixed period string.
        if (GetXField(525000006).Length > 0)
        {
            v *= Date.GetExactAccountYearLength(GetXField(525000006));
        }
        else
        {
            v *= Date.GetExactAccountYearLength("20120101-20121231");
        }
        if (oldYear)
        {
            PageNo = 525005;
        }
        // The cap is RoundAvskr of the base times the scaled rate, combined through
        // CTMath.MinValue with the remaining base.
        double newControlValue = CTMath.MinValue(CTMath.RoundAvskr(GetField(controlNo) * v), avskrBasis);
        // Example: with allowLess true, an entry of 8000 under a cap of 10000 is kept, and an
        // entry of 12000 triggers the warning and is cut to 10000. With allowLess false, the field
        // becomes 10000 whatever was entered.
        if (currControlValue > newControlValue && allowLess)
        {
            QuickMessage.Show("Angiven avskrivning överstiger högsta tillåtna avskrivning.", QuickMessage.Image.Warning);
            SetField(controlNo + 2, newControlValue);
        }
        else
        {
            if (allowLess == false)
            {
                SetField(controlNo + 2, newControlValue);
            }
            else
            {
                // Writes the unchanged current value back, so a user entry at or below the cap
                // survives.
                SetField(controlNo + 2, currControlValue);
            }
        }
    }

    /// <summary>
    /// Recomputes every row of page 525000 and then all column totals. With allowLess true,
    /// current-year entries within their cap are kept; with false, each one is replaced by its cap.
    /// </summary>
    public void UpdatePage(bool allowLess = true)
    {
        // Row bases are 525000101, 111 and so on up to 311 (the loop stops below 312), which gives
        // 22 rows. In row r, r+5 = r+3 minus r+4, r+6 is earlier depreciation, r+7 the
        // current-year amount and r+8 the closing value.
        long valueField = 525000101;
        long finalField = 525000312;
        double avskrivningInPercent = GetField(525000100) / 100;
        for (; valueField < finalField; valueField += 10)
        {
            SetField(valueField + 5, CTMath.PosValue(GetField(valueField + 3) -
                GetField(valueField + 4)));
            // Must follow the write of r+5, because it reads r+5 and r+6 to decide r+7, and must
            // precede the closing value, which subtracts r+7.
            SetThisYearsAvskr(valueField + 5, avskrivningInPercent, allowLess);
            SetField(valueField + 8, CTMath.PosValue(GetField(valueField + 5) -
                GetField(valueField + 6) -
                GetField(valueField + 7)));
        }
        // Column totals use GetLoopValues over every 10th field: 321 covers column 4 through to
        // 326 for column 9. Each range ends at the last row's field, for example 314 = 311 + 3.
        SetField(525000321, GetLoopValues(525000104, 525000314, 10));
        SetField(525000322, GetLoopValues(525000105, 525000315, 10));
        SetField(525000323, GetLoopValues(525000106, 525000316, 10));
        SetField(525000324, GetLoopValues(525000107, 525000317, 10));
        SetField(525000325, GetLoopValues(525000108, 525000318, 10));
        SetField(525000326, GetLoopValues(525000109, 525000319, 10));
        // 327 adds the totals of columns 7 and 8.
        SetField(525000327, GetField(525000324) + GetField(525000325));
    }

    /// <summary>
    /// Same scheme as UpdatePage for page 525005, but rows are 8 fields wide and each row's base
    /// comes from ConstMultiply with factor 0.75 rather than from a subtraction.
    /// </summary>
    public void UpdatePage2(bool allowLess = true)
    {
        // Row bases are 525005010, 018 and so on up to 210 (26 rows). In row r: ConstMultiply(r+4,
        // r+3, 0.75) gives the base in r+4, r+5 is earlier depreciation, r+6 the current-year
        // amount and r+7 the closing value.
        long valueField = 525005010;
        long finalField = 525005211;
        // Percent field 525005008 divided by 100; for example, 25 gives 0.25.
        double avskrivningInPercent = GetField(525005008) / 100;
        for (; valueField < finalField; valueField += 8)
        {
            ConstMultiply(valueField + 4, valueField + 3, 0.75);
            // Called with r+4, SetThisYearsAvskr reads r+4 and r+5 and writes r+6, which matches
            // this layout.
            SetThisYearsAvskr(valueField + 4, avskrivningInPercent, allowLess);
            // The closing value subtracts from r+3, not from the 0.75 base in r+4.
            SetField(valueField + 7, CTMath.PosValue(GetField(valueField + 3) -
                GetField(valueField + 5) -
                GetField(valueField + 6)));
        }
        // Totals for row columns 3 to 7 go into 220 to 224, and 230 = 222 + 223.
        SetField(525005220, GetLoopValues(525005013, 525005213, 8));
        SetField(525005221, GetLoopValues(525005014, 525005214, 8));
        SetField(525005222, GetLoopValues(525005015, 525005215, 8));
        SetField(525005223, GetLoopValues(525005016, 525005216, 8));
        SetField(525005224, GetLoopValues(525005017, 525005217, 8));
        SetField(525005230, GetField(525005222) + GetField(525005223));
    }
}

namespace Forms
{
    // IC J1, J2, JQ, KQ
    public class P_1150_1 : P_1150
    {
        /// <summary>
        /// Mult number of the first form 188 instance found linked by IsConnectedToNEA. It is read
        /// only in UpdateRakenForInk1, after that call has set it.
        /// </summary>
        long multNoNEA;
        public P_1150_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Period text before any reset below. Comparing it afterwards decides whether
            // current-year entries are kept.
            string oldRaken = GetXField(525000006);
            // Under main form 102, the period is derived from linked forms and stays editable.
            // Otherwise it is forced to the application's RakenAr and locked.
            if (GetMainForm() == 102)
            {
                UpdateRakenForInk1();
                SetReadOnlyOnControl(525000006, false, false);
            }
            else
            {
                SetField(525000006, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
                SetReadOnlyOnControl(525000006, true, true);
            }
            // allowLess is true only when the period text is unchanged, so a new period resets
            // every current-year amount to its cap.
            UpdatePage(oldRaken == GetXField(525000006));

            // Control enabling and visibility are adjusted only when IsFarProcess is false.
            if (!IsFarProcess)
            {
                // Check if there are any links from form NE (K4)
                if (GetMainForm() != 102 || (IsLinked(187, 525) == false && IsLinked(188, 525) == false))
                {
                    // Controls 525000889 and 525000890 are enabled only for main form 102 with a
                    // link from form 187 or 188 to 525.
                    EnableControls(false, 525000889, 525000890);
                }
                else
                {
                    EnableControls(true, 525000889, 525000890);
                }
                // Field 525000010 is visible only while form 187 or 188 is linked, whatever the
                // main form.
                TextBox textbox = GetControlObject(525000010) as TextBox;
                if (IsLinked(187, 525) || IsLinked(188, 525))
                {
                    textbox.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    textbox.Visibility = System.Windows.Visibility.Collapsed;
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

            // Field numbers 101 to 319 cover all 22 rows, up to the last row's closing field 319.
            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
            if (fieldNo >= 101 && fieldNo <= 319)
            {
                // Totals as they were before this edit, compared below to decide whether linked
                // forms need re-summing.
                double innestaende = GetField(525000327);
                double afslt = GetField(525000325);
                double nytillkannv = GetField(525000326);
                double avskrivningInPercent = GetField(525000100) / 100;

                // Row bases end in 1, so index 2 is r+1, 4 is r+3, 5 is r+4, 7 is r+6 and 8 is
                // r+7. For example, field 245 gives index 5 in the row based at 241.
                long controlIndex = fieldNo % 10;
                switch (controlIndex)
                {
                    case 2: // Tidigare avskrivningar
                        {
                            CheckYear(controlNo);
                            break;
                        }
                    case 4: // Justering till
                        {
                            // Edited r+3: rebuild base r+5, reset r+7 to its cap (allowLess
                            // false), then recompute closing value r+8.
                            SetField(controlNo + 2,
                                CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1)));
                            SetThisYearsAvskr(controlNo + 2, avskrivningInPercent);
                            SetField(controlNo + 5,
                                CTMath.PosValue(GetField(controlNo + 2) -
                                GetField(controlNo + 3) -
                                GetField(controlNo + 4)));
                            break;
                        }
                    case 5: // Justering från
                        {
                            // Same recomputation as case 4, reached from r+4, so every offset is
                            // one lower.
                            SetField(controlNo + 1,
                                CTMath.PosValue(GetField(controlNo - 1) - GetField(controlNo)));
                            SetThisYearsAvskr(controlNo + 1, avskrivningInPercent);
                            SetField(controlNo + 4,
                                CTMath.PosValue(GetField(controlNo + 1) -
                                GetField(controlNo + 2) -
                                GetField(controlNo + 3)));
                            break;
                        }
                    case 7: // Af. av ny./om.
                        {
                            // Earlier depreciation above the base only warns. The row is still
                            // recomputed, and its current-year amount is reset to the cap.
                            if (GetField(controlNo) > GetField(controlNo - 1))
                            {
                                QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", QuickMessage.Image.Warning);
                            }
                            SetThisYearsAvskr(controlNo - 1, avskrivningInPercent);
                            SetField(controlNo + 2,
                                CTMath.PosValue(GetField(controlNo - 1) -
                                GetField(controlNo) -
                                GetField(controlNo + 1)));
                            break;
                        }
                    case 8: // Utangående bok.värde
                        {
                            // Editing the current-year amount itself passes allowLess true, so the
                            // entry stays unless it exceeds the cap.
                            SetThisYearsAvskr(controlNo - 2, avskrivningInPercent, true);
                            SetField(controlNo + 1,
                                CTMath.PosValue(GetField(controlNo - 2) -
                                GetField(controlNo - 1) -
                                GetField(controlNo)));
                            break;
                        }
                }

                // Totals are rebuilt after every row edit, in the same way as at the end of
                // UpdatePage.
                SetField(525000321, GetLoopValues(525000104, 525000314, 10));
                SetField(525000322, GetLoopValues(525000105, 525000315, 10));
                SetField(525000323, GetLoopValues(525000106, 525000316, 10));
                SetField(525000324, GetLoopValues(525000107, 525000317, 10));
                SetField(525000325, GetLoopValues(525000108, 525000318, 10));
                SetField(525000326, GetLoopValues(525000109, 525000319, 10));
                SetField(525000327, GetField(525000324) + GetField(525000325));

                // Linked forms are re-summed only when 327, 325 or 326 changed. Form 137 takes
                // precedence over 202, and 187 and 188 are each re-summed when they exist.
                if (innestaende != GetField(525000327) || afslt != GetField(525000325) || nytillkannv != GetField(525000326))
                {
                    if (FormExist(137))
                    {
                        // Main NE (K4) Förenklat förfarande is not linked with any specific owners now.
                        // Forms will be updated only in case when there are only one owner.
                        SumLinkedForms(137, 525, false);
                    }
                    else if (FormExist(202))
                    {
                        SumLinkedForms(202, 525, false);
                    }
                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 525, false);
                    }
                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 525, false);
                    }
                }
            }

            switch (controlNo)
            {
                case 525000006:
                    {
                        // The period feeds the rate scaling, so after the check every row is
                        // recomputed with caps replacing current-year entries.
                        CheckRYear(controlNo);
                        UpdatePage(false);
                        break;
                    }
                case 525000010: // B(30 %)
                    {
                        CheckPercent(controlNo, 0);
                        break;
                    }
                case 525000100: // ram.för.ök/neds.appl.36 §2 mom.1p
                    {
                        // A rate change forces the same full recompute with caps replacing
                        // entries.
                        UpdatePage(false);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return 0;
        }

        // Check if linked with NE
        private bool IsConnectedToNE()
        {
            // Only the first instance of form 187 is checked for a link.
            return FormModel.IsLinkedTo(FormNo, GetMultNo(), 187, GetFirstMultNoInForm(187));
        }

        /// <summary>
        /// Walks the instances of form 188 from GetFirstMultNoInForm through GetNextMultNoInForm
        /// until 0 is returned, stopping at the first one linked to this instance.
        /// </summary>
        private bool IsConnectedToNEA()
        {
            bool isConnected = false;
            long formNo = 188;
            long multNo = GetFirstMultNoInForm(formNo);
            while (multNo != 0)
            {
                if (FormModel.IsLinkedTo(FormNo, GetMultNo(), formNo, multNo))
                {
                    isConnected = true;
                    multNoNEA = multNo;
                    break;
                }
                multNo = GetNextMultNoInForm(formNo, multNo);
            }
            return isConnected;
        }

        private void UpdateRakenForInk1()
        {
            // Nothing happens once the user has edited 525000006, so a manually entered period is
            // never overwritten.
            if (IsUserChangedField(525000006) == false)
            {
                bool conNE = IsConnectedToNE();
                bool conNEA = IsConnectedToNEA();
                if (conNE || conNEA)
                {
                    // Starts from the fixed fallback period. A linked form whose field ...010 is
                    // not set replaces it with its two date fields, hyphens removed and joined
                    // with "-". When both forms are linked, form 188 wins because it is applied
                    // last.
                    string raken = "20120101-20121231";
                    if (conNE && IsXSet(187000010, GetFirstMultNoInForm(187)) == false)
                    {
                        long multNo2 = GetFirstMultNoInForm(187);
                        var firstDate = GetXField(187000012, multNo2).Replace("-", "");
                        var secondDate = GetXField(187000013, multNo2).Replace("-", "");
                        raken = firstDate + "-" + secondDate;
                    }
                    if (conNEA && IsXSet(188000010, multNoNEA) == false)
                    {
                        var firstDate = GetXField(188000012, multNoNEA).Replace("-", "");
                        var secondDate = GetXField(188000013, multNoNEA).Replace("-", "");
                        raken = firstDate + "-" + secondDate;
                    }
                    // If both dates are empty the result is only "-", length 1, and the field is
                    // left unchanged.
                    if (raken.Length > 1)
                    {
                        SetField(525000006, raken);
                    }
                }
                else
                {
                    // Without links, the fallback is written first and then replaced by RakenAr
                    // when that value is non-empty.
                    SetField(525000006, "20120101-20121231");
                    if (WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr.Length > 0)
                    {
                        SetField(525000006, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
    }

    // IC J1, J2, JQ, KQ
    public class P_1150_2 : P_1150
    {
        public P_1150_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Opening recomputes all rows but keeps current-year entries that are within their
            // cap.
            UpdatePage2(true);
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
            // Field numbers 10 to 217 span row bases 10 to 210 plus the last row's closing field
            // 217.
            if (fieldNo >= 10 && fieldNo <= 217)
            {
                double innestaende = GetField(525005223);
                double afslt = GetField(525005224);
                double nytillkannv = GetField(525005230);
                double avskrivningInPercent = GetField(525005008) / 100;

                // Row bases are 2 more than a multiple of 8, so index 3 is r+1, 5 is r+3, 7 is r+5
                // and 0 is r+6. For example, field 29 gives index 5 in the row based at 26.
                long controlIndex = fieldNo % 8;
                switch (controlIndex)
                {
                    case 3: // Tidigare avskrivningar
                        {
                            CheckYear(controlNo);
                            // The entered year is compared numerically with a fixed limit. A
                            // larger value gets a warning but is kept.
                            if (FormatString.StringToDouble(GetXField(controlNo)) > FormatString.StringToDouble("1990"))
                            {
                                QuickMessage.Show("Året du angav är efter 1990", 
                                                  QuickMessage.Image.Warning);
                            }
                            break;
                        }
                    case 5: // Basis Tidigare avskrivningar
                        {
                            // Edited r+3: rebuild the 0.75 base in r+4, reset r+6 to its cap, then
                            // recompute closing value r+7.
                            ConstMultiply(controlNo + 1, controlNo, 0.75);
                            SetThisYearsAvskr(controlNo + 1, avskrivningInPercent);
                            SetField(controlNo + 4,
                                CTMath.PosValue(GetField(controlNo) -
                                GetField(controlNo + 2) -
                                GetField(controlNo + 3)));
                            break;
                        }
                    case 7: // Af. ges.
                        {
                            if (GetField(controlNo) > GetField(controlNo - 1))
                            {
                                QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", 
                                                  QuickMessage.Image.Warning);
                            }
                            // Resets r+6 to its cap. The closing value uses controlNo - 2, which
                            // is r+3, not the reduced base.
                            SetThisYearsAvskr(controlNo - 1, avskrivningInPercent);
                            SetField(controlNo + 2,
                                CTMath.PosValue(GetField(controlNo - 2) -
                                GetField(controlNo) -
                                GetField(controlNo + 1)));
                            break;
                        }
                    case 0: // Utangående bok.värde

                        {
                            // Editing r+6 keeps the entry unless it exceeds the cap.
                            SetThisYearsAvskr(controlNo - 2, avskrivningInPercent, true);
                            SetField(controlNo + 1,
                                CTMath.PosValue(GetField(controlNo - 3) -
                                GetField(controlNo - 1) -
                                GetField(controlNo)));
                            break;
                        }
                }
                SetField(525005220, GetLoopValues(525005013, 525005213, 8));
                SetField(525005221, GetLoopValues(525005014, 525005214, 8));
                SetField(525005222, GetLoopValues(525005015, 525005215, 8));
                SetField(525005223, GetLoopValues(525005016, 525005216, 8));
                SetField(525005224, GetLoopValues(525005017, 525005217, 8));
                SetField(525005230, GetField(525005222) + GetField(525005223));

                // Change detection uses 223, 224 and 230. Linked forms are re-summed in the same
                // order as on page 525000.
                if (innestaende != GetField(525005223) || afslt != GetField(525005224) || nytillkannv != GetField(525005230))
                {
                    if (FormExist(137))
                    {
                        // Main NE (K4) Förenklat förfarande is not linked with any specific owners now.
                        // Forms will be updated only in case when there are only one owner.
                        SumLinkedForms(137, 525, false);
                    }
                    else if (FormExist(202))
                    {
                        SumLinkedForms(202, 525, false);
                    }
                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 525, false);
                    }
                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 525, false);
                    }
                }
            }

            switch (controlNo)
            {
                case 525005008: // Avskrivning i procent av avskrivningsunderlaget
                    {
                        // A rate change resets every current-year amount to its cap.
                        UpdatePage2(false);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return 0;
        }
    }
}
