/*
 * Calculates a worksheet page of form 548. Each row has a base amount and a computed deduction,
 * which is the larger of a found value or the current value and 20 percent of the base.
 * GetAverageValue and UpdateAnskaffVarde search eight-field help rows, starting at 548005001, by
 * id and date to set a deduction. UpdateIB seeds the first help row from the previous instance of
 * this form. ProcessOneRowPage1 and UpdateSumFields split each row's base minus deduction into two
 * columns and refresh the totals. SumAll derives fields 548000242 to 548000253 from those totals
 * and from amounts that GetValuesFromBAAB copies from form 547.
 */
using System;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using System.Windows.Forms;
using CoreEventManager;
using CoreWarningManager;
using CoreConversionManager;
using CoreFormModel;
using System.Globalization;

public class P_BAAHB : WinSkattFormWorksheet
{
    #region Events
    public P_BAAHB(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }
    #endregion
    /// <summary>
    /// Returns true if any help row has the id and date read from idFld and dateFld and a negative
    /// value at its +3 field whose magnitude equals the amount at noFld. Each match overwrites
    /// fieldNoToSet, so the last matching row decides the result.
    /// </summary>
    public bool GetAverageValue(long noFld, long idFld, long dateFld, long fsgFld,
        long fieldNoToSet = 0)
    {
        bool result = false;
        long firstRow = 548005008;
        long lastRow = 548005216;
        double value = GetField(noFld);
        string id = GetXField(idFld);
        string date = GetXField(dateFld);

        // With no target given, the field right after fsgFld is written.
        if (fieldNoToSet == 0)
            fieldNoToSet = fsgFld + 1;

        // A zero amount or an empty id or date makes the method return false without scanning or
        // writing anything.
        if (value == 0 || id.Length == 0 || date.Length == 0)
            return result;

        // Help rows are 8 fields wide; the loop runs up to and including the row at 548005216.
        while (firstRow <= lastRow)
        {
            // Offsets from firstRow - 7 address help-row fields +0 (id), +1 (date) and +3
            // (amount). The first pass therefore checks 548005001 to 548005004.
            if (GetXField(firstRow - 7) == id && GetXField(firstRow - 6) == date &&
                GetField(firstRow - 4) < 0 && CTMath.AbsValue(GetField(firstRow - 4)) == value)
            {
                result = true;
                // The result is the larger of the row's +5 magnitude and 20 percent of fsgFld. For
                // example, with fsgFld 10000 and +5 at -1500, the target is set to max(1500, 2000)
                // = 2000.
                SetField(fieldNoToSet,
                    (CTMath.MaxValue(CTMath.AbsValue(GetField(firstRow - 2)),
                    GetField(fsgFld) * 0.20)));
            }
            firstRow += 8;
        }

        return result;
    }

    public void GetValuesFromBAAB()
    {
        // Only the first instance of form 547 is checked for a link to this instance. Once that
        // link holds, fields 153 and 154 are summed over every instance that GetNextMultNoInForm
        // walks until it returns 0.
        long baabMultNo = GetFirstMultNoInForm(547);

        double amount1 = 0;
        double amount2 = 0;

        if (FormModel.IsLinkedTo(547, baabMultNo, 548, GetMultNo()))
        {
            do
            {
                amount1 = amount1 + GetField(547000153, baabMultNo);
                amount2 = amount2 + GetField(547000154, baabMultNo);

                baabMultNo = GetNextMultNoInForm(547, baabMultNo);
            }
            while (baabMultNo != 0);

            SetField(548000310, amount1);
            SetField(548000311, amount2);
        }
        else
        {
            // Without a link, both copied totals are zeroed, so SumAll adds nothing from form 547.
            SetZeroField(new long[] { 548000310, 548000311 });
        }
    }

    /// <summary>
    /// controlNo is the fifth field of a first-section row. Relative to it, controlNo - 4 is the
    /// base, controlNo - 3 the deduction, and controlNo - 1 and controlNo receive the two halves of
    /// base minus deduction.
    /// </summary>
    public void ProcessOneRowPage1(long controlNo)
    {
        //INVESTERINGSAVDRAG   
        if (GetField(controlNo - 3) < 0)
        {
            // A negative deduction loses its user-changed mark, so it is recalculated below.
            SetUserChangedField(controlNo - 3, false);
        }
        if (GetField(controlNo - 3) == 0)
        {
            // A zero counts as a user entry only when IsShowZero accepts it. Otherwise the zero is
            // overwritten by the 20 percent floor.
            bool isValid = IsShowZero(controlNo - 3, 0);
            if (isValid)
            {
                SetUserChangedField(controlNo - 3, true);
            }
            else
            {
                SetUserChangedField(controlNo - 3, false);
            }
        }
        if (!IsUserChangedField(controlNo - 3))
        {
            // For example, with a base of 10000 and a deduction of 0 that is not user-changed, the
            // deduction becomes max(0, 2000) = 2000 and the difference is 8000.
            SetField(controlNo - 3, (CTMath.MaxValue(GetField(controlNo - 3),
                      (GetField(controlNo - 4) * 0.20))));
        }
        double difference = GetField(controlNo - 4) - GetField(controlNo - 3);
        // Both columns are derived from the same difference with RoundDown, so recalculating
        // replaces any earlier split.
        SetField(controlNo - 1, (CTMath.RoundDown(CTMath.PosValue(difference))));
        SetField(controlNo, (CTMath.RoundDown(CTMath.AbsNegValue(difference))));

        //Summera 
        SetField(548000200,
            GetLoopValues(548000010, 548000066, 7));
        SetField(548000201,
            GetLoopValues(548000011, 548000067, 7));
        SetField(548000153,
            GetLoopValues(548000013, 548000069, 7));
        SetField(548000154,
            GetLoopValues(548000014, 548000070, 7));

        SetField(548000442,
            GetLoopValues(548000073, 548000108, 7));
        SetField(548000443,
            GetLoopValues(548000074, 548000109, 7));
        SetField(548000444,
            GetLoopValues(548000076, 548000111, 7));
        SetField(548000445,
            GetLoopValues(548000077, 548000112, 7));
    }

    /// <summary>
    /// Snapshots five results first, so the linked form 197 is re-summed only when one of them
    /// actually changes.
    /// </summary>
    public override void SumAll()
    {
        double prevAnskaffning = GetField(548000444);
        double prevAterforing = GetField(548000445);
        double prevKorr = GetField(548000253);
        double prevKredit = GetField(548000251);
        double prevForandring = GetField(548000252);

        //Summera 
        SetField(548000200,
            GetLoopValues(548000010, 548000066, 7));
        SetField(548000201,
            GetLoopValues(548000011, 548000067, 7));
        SetField(548000153,
            GetLoopValues(548000013, 548000069, 7));
        SetField(548000154,
            GetLoopValues(548000014, 548000070, 7));

        SetField(548000442,
            GetLoopValues(548000073, 548000108, 7));
        SetField(548000443,
            GetLoopValues(548000074, 548000109, 7));
        SetField(548000444,
            GetLoopValues(548000076, 548000111, 7));
        SetField(548000445,
            GetLoopValues(548000077, 548000112, 7));


        // When all four section totals are zero, every derived field from 548000242 to 548000253
        // is zeroed instead.
        if (GetField(548000444) != 0 ||
            GetField(548000445) != 0 ||
            GetField(548000153) != 0 ||
            GetField(548000154) != 0)
        {
            // 548000242 adds the form 547 amount in 548000310 to the PosValue of the first
            // section's third total.
            SetField(548000242,
                (CTMath.PosValue(GetField(548000153))
                + GetField(548000310)));

            // 548000243 holds the amount by which 548000445 exceeds 548000444, and 0 otherwise.
            if ((GetField(548000444) -
                GetField(548000445)) < 0)
            {
                SetField(548000243,
                    (CTMath.AbsValue(GetField(548000444) -
                    GetField(548000445))));
            }
            else
            {
                SetField(548000243, (0));
            }
            // 548000241 is read here but never written by this class. 548000244 takes the smaller
            // of 548000241 + 548000243 and 548000242, and 548000245 and 548000250 hold what
            // remains on either side.
            SetField(548000244, (CTMath.PosValue(CTMath.MinValue(
                    GetField(548000243) +
                    GetField(548000241),
                    GetField(548000242)))));
            SetField(548000245, (CTMath.PosValue
                (GetField(548000241) +
                GetField(548000243) -
                GetField(548000244))));
            SetField(548000250, (CTMath.PosValue(
                GetField(548000242) -
                (GetField(548000241) +
                GetField(548000243)))));

            SetField(548000251, (CTMath.PosValue(
                GetField(548000154)) +
                GetField(548000311)));

            // When 548000251 exceeds 548000250, the shortfall goes to 548000252. For example, 1000
            // against 3000 gives 2000.
            if (GetField(548000250) -
                GetField(548000251) < 0)
            {
                SetField(548000252, (CTMath.AbsValue(
                    GetField(548000250) -
                    GetField(548000251))));
            }
            else
            {
                SetField(548000252, (0));
            }
            if (GetField(548000250) -
                GetField(548000251) < 0)
            {
                // 548000253 is 70 percent of the same shortfall, so 2000 gives 1400.
                SetField(548000253,
                    (CTMath.AbsValue(GetField(548000250) -
                    GetField(548000251)) * 0.7));
            }
            else
            {
                SetField(548000253, (0));
            }
        }
        else
        {
            SetField(548000242, 0);
            SetField(548000243, 0);
            SetField(548000244, 0);
            SetField(548000245, 0);
            SetField(548000250, 0);
            SetField(548000251, 0);
            SetField(548000252, 0);
            SetField(548000253, 0);
        }

        if (prevAnskaffning != GetField(548000444) ||
            prevAterforing != GetField(548000445) ||
            prevKredit != GetField(548000251) ||
            prevForandring != GetField(548000252) ||
            prevKorr != GetField(548000253))
        {
            SumLinkedForms(197, 548, false);
        }
    }

    /// <summary>
    /// Walks the nine first-section rows, which start 7 fields apart from 548000008, together with
    /// text fields 548000160 onward, one per row. Each row is matched against the 27 help rows from
    /// 548005001 to 548005209.
    /// </summary>
    public void UpdateAnskaffVarde()
    {
        long group1 = 548000008;
        long groupAvskr = 548005001;
        long extraRow = 548000160;
        long val = 0;
        long valAvskr = 0;
        while (group1 < 548000065)
        {
            groupAvskr = 548005001;
            val = (long)GetField(group1);
            string grupNameSM = GetXField(group1 + 1);
            string helpRowId;
            string extraRowNa = GetXField(extraRow);
            while (groupAvskr < 548005210)
            {
                valAvskr = (long)GetField(groupAvskr + 3);
                helpRowId = GetXField(groupAvskr);
                string helpRowDate = GetXField(groupAvskr + 1);
                string avsForm = GetXField(groupAvskr + 2);
                // A help row matches when its +2 text is FÖRS (compared in upper case), its +3
                // magnitude equals the row's truncated first field, and its id and date equal the
                // row's name and its extra-row text.
                if (avsForm.ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && val == CTMath.AbsValue(valAvskr) &&
                    grupNameSM == helpRowId && extraRowNa == helpRowDate)
                {
                    // The row's deduction field (group1 + 3) becomes the larger of the help row's
                    // +5 magnitude and 20 percent of the base at group1 + 2.
                    SetField(group1 + 3, (CTMath.MaxValue(CTMath.AbsValue(GetField(groupAvskr + 5)),
                        GetField(group1 + 2) * 0.20)));
                }
                groupAvskr = groupAvskr + 8;
            }
            extraRow++;
            group1 = group1 + 7;
        }
        // Row splits and totals are recalculated after the deductions change.
        UpdateSumFields();
    }

    public void UpdateIB()
    {
        bool rowFound = false;
        long rowNoIB = 0;
        long instanceMultNoIB = 0;
        long instanceMultNoSelf = GetMultNo();
        // A result of 0 means there is no previous instance, and nothing is copied.
        instanceMultNoIB = GetPrevMultNoInForm(548, instanceMultNoSelf);
        if (instanceMultNoIB != 0)
        {
            rowNoIB = 548005209;
            // Scans backward for the last help row with a non-empty id. The loop stops before
            // 548005001, so that row alone never counts as found.
            while (!rowFound && rowNoIB > 548005001)
            {
                if (GetXField(rowNoIB, instanceMultNoIB).Length != 0)
                {
                    rowFound = true;
                }
                rowNoIB = rowNoIB - 8;
            }
            // Adding 8 undoes the step taken after the match. A hit at 548005209 ends at 548005201
            // and returns to 548005209. With no hit, the scan ends at 548005009, which was already
            // seen empty, so nothing is copied.
            rowNoIB = rowNoIB + 8;
            if (CoreCommonTypes.FormatString.DoubleToBool(CTMath.PosValue(rowNoIB)))
            {
                // The copy happens only when that last id equals this instance's first help-row
                // id.
                if ((GetXField(rowNoIB, instanceMultNoIB).Length != 0) &&
                    GetXField(rowNoIB, instanceMultNoIB) == GetXField(548005001, instanceMultNoSelf))
                {
                    //set field from prev. help row 
                    SetField(548005001, (GetXField(rowNoIB, instanceMultNoIB)));
                    SetField(548005002, (GetXField(rowNoIB + 1, instanceMultNoIB)));
                    // The +2 field of the seeded row is marked IB, and the amounts at +4 and +6
                    // are carried over. The +3 and +5 fields are not written.
                    SetField(548005003, ("IB"));
                    SetField(548005004, (GetField(rowNoIB + 4, instanceMultNoIB)));
                    SetField(548005006, (GetField(rowNoIB + 6, instanceMultNoIB)));
                }
            }
        }
    }

    public void UpdateSumFields()
    {
        long i;
        long calc = 0;
        double origAnskaffningVarde = GetField(548000444);
        double origAterforingVarde = GetField(548000445);

        // Rows whose base field is zero keep their existing split. For example, a base of 10000
        // and a deduction of 2000 give 8000 in i + 3 and 0 in i + 4. Equal values zero both
        // fields.
        for (i = 548000010; i <= 548000066; i = i + 7)
        {
            calc = 0;
            if (GetField(i) != 0)
            {
                calc = (long)GetField(i) - (long)GetField(i + 1);
                if (calc > 0)
                {
                    SetField(i + 3, CTMath.AbsValue(calc));
                    SetField(i + 4, 0);
                }
                else
                {
                    SetField(i + 4, CTMath.AbsValue(calc));
                    SetField(i + 3, 0);
                }
            }
        }
        SetField(548000200,
            GetLoopValues(548000010, 548000066, 7));
        SetField(548000201,
            GetLoopValues(548000011, 548000067, 7));
        SetField(548000153,
            GetLoopValues(548000013, 548000069, 7));
        SetField(548000154,
            GetLoopValues(548000014, 548000070, 7));

        calc = 0;

        // The second section has six rows, from 548000073 to 548000108, and is split the same way.
        for (i = 548000073; i <= 548000108; i = i + 7)
        {
            calc = 0;
            if (GetField(i) != 0)
            {
                calc = (long)GetField(i) - (long)GetField(i + 1);
                if (calc > 0)
                {
                    SetField(i + 3, CTMath.AbsValue(calc));
                    SetField(i + 4, 0);
                }
                else
                {
                    SetField(i + 4, CTMath.AbsValue(calc));
                    SetField(i + 3, 0);
                }
            }
        }

        //Summera 
        SetField(548000442,
            GetLoopValues(548000073, 548000108, 7));
        SetField(548000443,
            GetLoopValues(548000074, 548000109, 7));
        SetField(548000444,
            GetLoopValues(548000076, 548000111, 7));
        SetField(548000445,
            GetLoopValues(548000077, 548000112, 7));

        //Sync with linked forms
        if (origAnskaffningVarde != GetField(548000444) ||
            origAterforingVarde != GetField(548000445))
        {
            SumLinkedForms(197, 548, false);
        }
    }
}
