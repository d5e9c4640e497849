/*
 * Keeps a worksheet page of form 265 in step: it fills share rows from the
 * WinSkattDialogs.Aktielista table, totals rows copied from every instance of form 613, and
 * recomputes the derived fields in SumAll. Choices read through
 * IsStatusChanged("rbHamtaVardenFranBilaga", n) gate the behaviour: index 3 allows the share
 * lookup, 4 stops the dividend fill, 1 allows the ConstMultiply step, and 2 zeroes and locks the
 * three field groups. All state lives in the form's fields, read and written by control number.
 * GetValueFromForm and GetValuesFromBFU both end in SumAll, which pushes changes on to form 102
 * and to every instance of form 266.
 */
using CoreCommonTypes;
using CoreFormModel;
using CommonWinSkattFunctions;

public class P_FR : WinSkattFormWorksheet
{

    public P_FR(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// The four labels are returned in a fixed order, so any caller that acts on a chosen entry by
    /// position depends on that order.
    /// </summary>
    public override string[] GetContextButtonPopupItems()
    {
        return new string[] { "Auto. prel.skatt", "Töm förmögenhet", "Använd aktielista", "Hämta ej utdelning" };
    }

    /// <summary>
    /// The index argument is not used; each change reruns the base class PreProcessForm and then
    /// the full recalculation.
    /// </summary>
    public override void GetValueFromForm(long index)
    {
        PreProcessForm();
        SumAll();
    }

    /// <summary>
    /// Fills a share row from the Aktielista table, and does nothing unless status 3 is set. A
    /// match in the table fills the row at once. A miss opens the dialog instead, but only when
    /// quiet is false and the row has no value at the ISIN offset. Rows above 265005199 keep their
    /// count at controlNo + 1, while rows below it keep their count at controlNo - 1. Neither
    /// branch runs for 265005199 itself, but the row still counts as found. The dialog branch
    /// repeats the same writes, so a change to one branch must be made in the other as well.
    /// </summary>
    public void GetAktiekurs(long controlNo, bool quiet = false)
    {
        if (IsStatusChanged("rbHamtaVardenFranBilaga", 3L))
        {
            // The ISIN field sits 304 controls after the designation field, except for 265005200
            // and 265005205, where it sits 302 after.
            int isinOffset = 304;
            if (controlNo == 265005200L || controlNo == 265005205L)
            {
                isinOffset = 302;
            }
            string designation = GetXField(controlNo);
            string isin = GetXField(controlNo + isinOffset);
            GetXField(controlNo);
            GetXField(controlNo + isinOffset);
            bool found = false;
            bool fetchDividend = IsStatusChanged("rbHamtaVardenFranBilaga", 4L) == false;
            bool calculateTax = IsStatusChanged("rbHamtaVardenFranBilaga", 1L);
            // A value longer than 18 characters that starts with '1' and has a dot at index 18 has
            // every dot turned into a space before the search.
            if (designation.Length > 18 && designation[0] == '1' && designation[18] == '.')
            {

                designation = designation.Replace(".", " ");

            }
            if (designation.Length > 0)
            {

                if (WinSkattDialogs.Aktielista.SearchDataTable(designation))
                {
                    SetField(controlNo, WinSkattDialogs.Aktielista.Beteckning);
                    if (controlNo > 265005199L)
                    {
                        // Field +2 becomes the Kurs string parsed to a double and multiplied by
                        // the count in field +1, then rounded down.
                        SetField(controlNo + 2, CTMath.RoundDown(GetField(controlNo + 1) * FormatString.StringToDouble(WinSkattDialogs.Aktielista.Kurs)));
                    }
                    else if (controlNo < 265005199L)
                    {
                        // For example, a count of 100 in field -1 and a Utdelning of 2.5 give 250
                        // in field +2. Because 250 is at least 200, ConstMultiply then runs on
                        // field +3 with field +2 and 0.3. A value of the user's own in field +2 is
                        // kept, but it still goes through the 200 test.
                        if (fetchDividend)
                        {
                            if (!IsUserChangedField(controlNo + 2))
                            {
                                SetField(controlNo + 2, CTMath.RoundDown(GetField(controlNo - 1) * FormatString.StringToDouble(WinSkattDialogs.Aktielista.Utdelning)));
                            }
                            if (calculateTax)
                            {
                                if (GetField(controlNo + 2) >= 200.0)
                                {
                                    ConstMultiply(controlNo + 3, controlNo + 2, 0.3);
                                }
                            }
                        }
                        SetField(controlNo + 1, WinSkattDialogs.Aktielista.Kurs);
                        // Field +4 is rounded down from the count times the Kurs that was just
                        // written to field +1. That write must come first, or the product would
                        // use the old value.
                        SetField(controlNo + 4, CTMath.RoundDown(GetField(controlNo - 1) * GetField(controlNo + 1)));
                        SetField(controlNo + isinOffset, WinSkattDialogs.Aktielista.ISIN);
                    }
                    found = true;
                }
                // The dialog is offered only when the search failed, quiet is false, and the ISIN
                // field is empty.
                if (!quiet && !found && isin.Length == 0)
                {
                    WinSkattDialogs.Aktielista.Open();
                    // On Cancel nothing is written.
                    if (!WinSkattDialogs.Aktielista.Cancel)
                    {
                        SetField(controlNo, WinSkattDialogs.Aktielista.Beteckning);
                        if (controlNo > 265005199L)
                        {
                            SetField(controlNo + 2, CTMath.RoundDown(GetField(controlNo + 1) * FormatString.StringToDouble(WinSkattDialogs.Aktielista.Kurs)));
                            return;
                        }
                        else if (controlNo < 265005199L)
                        {
                            if (fetchDividend)
                            {
                                if (!IsUserChangedField(controlNo + 2))
                                {
                                    SetField(controlNo + 2, CTMath.RoundDown(GetField(controlNo - 1) * FormatString.StringToDouble(WinSkattDialogs.Aktielista.Utdelning)));
                                }
                                if (calculateTax)
                                {
                                    if (GetField(controlNo + 2) >= 200.0)
                                    {
                                        ConstMultiply(controlNo + 3, controlNo + 2, 0.3);
                                    }
                                }
                            }
                            SetField(controlNo + 1, WinSkattDialogs.Aktielista.Kurs);
                            SetField(controlNo + 4, CTMath.RoundDown(GetField(controlNo - 1) * GetField(controlNo + 1)));
                            SetField(controlNo + isinOffset, WinSkattDialogs.Aktielista.ISIN);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Calls CheckDates before any test, then returns 0.0 when the control has content and its text
    /// passes IsSoldDuringThisYear. Every other case returns 1.0.
    /// </summary>
    public double GetLokalPeriodIndex(long ControlNo)
    {
        CheckDates(ControlNo);
        if (IsAnythingInField(ControlNo, 0L) && IsSoldDuringThisYear(GetXField(ControlNo)))
        {
            return 0.0;
        }
        else
        {
            return 1.0;
        }
    }

    /// <summary>
    /// Only the first instance of form 613 is checked for a link to this worksheet's instance. If
    /// it is linked, every instance is walked until GetNextMultNoInForm returns 0, and the
    /// GetLoopValues results for three column ranges, each stepped by 10, are added up. SumAll
    /// later adds the three totals to rows 265005197, 265005198 and 265005199.
    /// </summary>
    public void GetValuesFromBFU()
    {
        long multNo;
        double sumValue;
        double sumAssets;
        double sumDebts;
        multNo = GetFirstMultNoInForm(613);
        sumValue = 0.0;
        sumAssets = 0.0;
        sumDebts = 0.0;
        if (FormModel.IsLinkedTo(613, multNo, 265, GetMultNo()))
        {
            while (multNo != 0)
            {

                sumValue = sumValue + GetLoopValues(613000014L, 613000364L, 10, multNo);
                sumAssets = sumAssets + GetLoopValues(613000012L, 613000362L, 10, multNo);
                sumDebts = sumDebts + GetLoopValues(613000013L, 613000363L, 10, multNo);
                multNo = GetNextMultNoInForm(613, multNo);
            }
            SetField(265005234L, sumValue);
            SetField(265005233L, sumAssets);
            SetField(265005235L, sumDebts);
            // The label in 265005231 shows that the totals came from form 613. The else branch
            // clears the label and the totals, so old figures do not stay.
            SetField(265005231L, "Beräkning enligt BFU");
        }
        else
        {
            SetZeroField(265005233L, 265005234L, 265005235L);
            SetField(265005231L, "");
        }
        // SumAll must run here so that the new or zeroed totals reach the derived rows.
        SumAll();
    }

    public bool IsSoldDuringThisYear(string date)
    {
        bool result;
        string yearEnd;
        string datePart;
        result = false;
        // Only a 17 character value is read. Characters 9 to 16 are compared as a number with the
        // year end value, and any other length counts as not sold.
        if (date.Length == 17)
        {
            yearEnd = "20121231";
            // For example, if the eight characters at index 9 equal the year-end constant, the
            // strict less-than test returns false.
            datePart = date.Substring(9, 8);
            result = FormatString.StringToLong(datePart) < FormatString.StringToLong(yearEnd);
        }

        return result;
    }

    /// <summary>
    /// The four derived fields are saved before recalculation so that linked forms are updated only
    /// when one of them really changes. The writes depend on one another: 265005089 and 265005199
    /// must be set before 265005227 is summed. 265005227 feeds 265010110, which together with
    /// 265010105 gives the difference written to 265010106. Moving a line can therefore leave a
    /// total built from an old value.
    /// </summary>
    public override void SumAll()
    {
        long multNo;
        double SumExtraValue3;
        double SumExtraValue4;
        double SumExtraValue5;
        double SumExtraValue7;
        SumExtraValue3 = GetField(265000131L);
        SumExtraValue4 = GetField(265000130L);
        SumExtraValue5 = GetField(265010086L);
        SumExtraValue7 = GetField(265005198L);
        SetField(265000900L, SumFields(265000010L, 265000017L, 265000033L, 265000176L));
        SetField(265000901L, SumFields(265000024L, 265000031L));
        SetField(265005910L, SumFields(265005202L, 265005207L));
        SetField(265005911L, SumFields(265005221L, 265005226L));
        SetField(265010915L, SumFields(265010101L, 265010104L));
        // Each of the three values is passed through CTMath.PosValue before it is stored.
        SetField(265000130L, CTMath.PosValue((GetLoopValues(265000071L, 265000121L, 5L) + GetField(265000151L) + GetField(265000156L))));
        SetField(265000131L, CTMath.PosValue(GetLoopValues(265000072L, 265000122L, 5L)));
        SetField(265000132L, CTMath.PosValue(GetLoopValues(265000073L, 265000123L, 5L)));
        SetField(265000132L, SumFields(265000010L, 265000017L, 265000033L, 265000024L, 265000031L, 265000073L, 265000078L, 265000083L, 265000088L, 265000093L, 265000098L, 265000103L, 265000108L, 265000113L, 265000118L, 265000123L, 265000176L));
        SetField(265000903L, SumFields(265000073L, 265000078L, 265000083L, 265000088L, 265000093L, 265000098L, 265000103L, 265000108L, 265000113L, 265000118L, 265000123L));
        SetField(265005089L, GetField(265000132L));
        // Rows 265005233 to 265005235 hold the totals from form 613 written by GetValuesFromBFU,
        // and they are zero when no link exists.
        SetField(265005197L, GetLoopValues(265005004L, 265005194L, 10L) + GetField(265005233L));
        SetField(265005198L, GetLoopValues(265005005L, 265005195L, 10L) + GetField(265005234L));
        SetField(265005199L, GetLoopValues(265005006L, 265005196L, 10L) + GetField(265005235L));
        SetField(265005227L, SumFields(265005089L, 265005199L, 265005202L, 265005207L, 265005211L, 265005216L, 265005221L, 265005226L));
        SetField(265010086L, GetLoopValues(265010002L, 265010074L, 4L) + GetField(265010089L));
        SetField(265010087L, GetLoopValues(265010003L, 265010083L, 4L));
        SetField(265010110L, GetField(265005227L));
        SetField(265010105L, SumFields(265010087L, 265010091L, 265010101L, 265010104L));
        SetField(265010106L, (GetField(265010110L) - GetField(265010105L)));
        SetField(265010111L, GetField(265010110L));
        SetField(265010112L, GetField(265010105L));
        SetField(265010113L, GetField(265010106L));
        // Exact double comparison: any difference, however small, triggers SumLinkedForms(102,
        // 265).
        if (SumExtraValue3 != GetField(265000131L) || SumExtraValue4 != GetField(265000130L) || SumExtraValue5 != GetField(265010086L) || SumExtraValue7 != GetField(265005198L))
        {

            SumLinkedForms(102, 265);

        }
        // For each instance of form 266, a worksheet is built from its first page and instance
        // number, then preprocessed and summed, so that those forms take up the totals just
        // written here.
        if (FormExist(266))
        {
            multNo = GetFirstMultNoInForm(266);
            while (multNo != 0)
            {

                Form form = FormModel.GetForm(266, multNo);
                WinSkattFormWorksheet worksheet = (WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                worksheet.PreProcessForm();
                worksheet.SumAll();
                multNo = GetNextMultNoInForm(266, multNo);
            }
        }
    }

    /// <summary>
    /// Status 2 zeroes the whole first group and makes eleven controls read only, stepping 5 from
    /// 265000073 to 265000123. Otherwise each control in the group goes back through
    /// ProcessControl. The loop visits the same eleven controls, and they are made editable again
    /// afterwards.
    /// </summary>
    public void UpdateFormogenhet1()
    {
        if (IsStatusChanged("rbHamtaVardenFranBilaga", 2L))
        {
            SetZeroField(new long[] { 265000010, 265000017, 265000033, 265000166, 265000176, 265000024, 265000031, 265000073, 265000078, 265000083, 265000088, 265000093, 265000098, 265000103, 265000108, 265000113, 265000118, 265000123, 265000132 });
            SetReadOnlyOnControls(true, true, 265000073, 265000078, 265000083, 265000088, 265000093, 265000098, 265000103, 265000108, 265000113, 265000118, 265000123);
        }
        else
        {
            ProcessControl(265000010L);
            ProcessControl(265000017L);
            ProcessControl(265000033L);
            ProcessControl(265000166L);
            ProcessControl(265000176L);
            ProcessControl(265000024L);
            ProcessControl(265000031L);
            for (long control = 265000073L; control <= 265000123L; control += 5L)
            {

                ProcessControl(control);
            }
            ProcessControl(265000132L);
            // The controls made read only in the branch above are made editable again here.
            SetReadOnlyOnControls(false, false, 265000073, 265000078, 265000083, 265000088, 265000093, 265000098, 265000103, 265000108, 265000113, 265000118, 265000123);
        }
    }

    /// <summary>
    /// Status 2 zeroes the second group and disables it. Otherwise the row controls are
    /// reprocessed, the group is enabled again, and 265005089, 265005199 and 265005227 are left to
    /// SumAll.
    /// </summary>
    public void UpdateFormogenhet2()
    {
        if (IsStatusChanged("rbHamtaVardenFranBilaga", 2L))
        {
            SetZeroField(new long[] { 265005089, 265005006, 265005016, 265005026, 265005036, 265005046, 265005056, 265005066, 265005076, 265005086, 265005096, 265005106, 265005116, 265005126, 265005136, 265005146, 265005156, 265005166, 265005176, 265005186, 265005196, 265005235, 265005199, 265005202, 265005207, 265005211, 265005216, 265005221, 265005226, 265005227 });
            EnableControls(false, 265005089, 265005006, 265005016, 265005026, 265005036, 265005046, 265005056, 265005066, 265005076, 265005086, 265005096, 265005106, 265005116, 265005126, 265005136, 265005146, 265005156, 265005166, 265005176, 265005186, 265005196, 265005235, 265005199, 265005202, 265005207, 265005211, 265005216, 265005221, 265005226, 265005227);
        }
        else
        {
            for (long control = 265005006L; control <= 265005196L; control += 10L)
            {

                // For example, control 265005016 causes 265005011 to be reprocessed only when both
                // 265005011 and 265005013 are non-zero. 265005016 itself is always reprocessed.
                if (GetField(control - 5) != 0.0 && GetField(control - 3) != 0.0)
                {
                    ProcessControl(control - 5);
                }
                ProcessControl(control);
            }
            // The same pairing test, applied to the row built from 265005230 and 265005232.
            if (GetField(265005230L) != 0.0 && GetField(265005232L) != 0.0)
            {
                ProcessControl(265005230L);
            }
            ProcessControl(265005235L);
            ProcessControl(265005202L);
            ProcessControl(265005207L);
            ProcessControl(265005211L);
            ProcessControl(265005216L);
            ProcessControl(265005221L);
            ProcessControl(265005226L);

            EnableControls(true, 265005089, 265005006, 265005016, 265005026, 265005036, 265005046, 265005056, 265005066, 265005076, 265005086, 265005096, 265005106, 265005116, 265005126, 265005136, 265005146, 265005156, 265005166, 265005176, 265005186, 265005196, 265005235, 265005199, 265005202, 265005207, 265005211, 265005216, 265005221, 265005226, 265005227);
        }
    }

    /// <summary>
    /// Works like the previous method for the third group. The loop steps 4 from 265010003 to
    /// 265010091, which covers the same 23 row controls that the zeroing and enabling lists name.
    /// </summary>
    public void UpdateFormogenhet3()
    {
        if (IsStatusChanged("rbHamtaVardenFranBilaga", 2L))
        {
            SetZeroField(new long[] { 265010110, 265010003, 265010007, 265010011, 265010015, 265010019, 265010023, 265010027, 265010031, 265010035, 265010039, 265010043, 265010047, 265010051, 265010055, 265010059, 265010063, 265010067, 265010071, 265010075, 265010079, 265010083, 265010087, 265010091, 265010101, 265010104, 265010105, 265010106 });
            EnableControls(false, 265010110, 265010003, 265010007, 265010011, 265010015, 265010019, 265010023, 265010027, 265010031, 265010035, 265010039, 265010043, 265010047, 265010051, 265010055, 265010059, 265010063, 265010067, 265010071, 265010075, 265010079, 265010083, 265010087, 265010091, 265010101, 265010104, 265010105, 265010106);
        }
        else
        {
            ProcessControl(265010110L);
            for (long control = 265010003L; control <= 265010091L; control += 4L)
            {

                ProcessControl(control);
            }
            ProcessControl(265010101L);
            ProcessControl(265010104L);
            ProcessControl(265010105L);
            ProcessControl(265010106L);

            EnableControls(true, 265010110, 265010003, 265010007, 265010011, 265010015, 265010019, 265010023, 265010027, 265010031, 265010035, 265010039, 265010043, 265010047, 265010051, 265010055, 265010059, 265010063, 265010067, 265010071, 265010075, 265010079, 265010083, 265010087, 265010091, 265010101, 265010104, 265010105, 265010106);
        }
    }

    /// <summary>
    /// Recomputes three pairs of values, plus two pairs that are plain copies. For each pair, the
    /// plain share field always gets CTMath.PosValue of the GetAndel result. Its partner,
    /// 265000916, 917 or 918, is filled in this order. A positive override field (265000943, 944 or
    /// 945) wins. Otherwise, either of the first two X flags chooses the capped share, and the
    /// third flag chooses the plain share. When none of these apply, the field keeps the zero
    /// written by SetZeroField. Linked form 102 is summed only if one of the three partner values
    /// has changed.
    /// </summary>
    public void UpdateTaxValues()
    {
        double previousTax1;
        double previousTax2;
        double previousTax3;
        previousTax1 = GetField(265000916L);
        previousTax2 = GetField(265000917L);
        previousTax3 = GetField(265000918L);
        SetZeroField(265000010, 265000017, 265000033, 265000916, 265000917, 265000918);

        // The cap comes from fixed constants. 1.1375 × 6000 gives 6825, and 6825 / 0.0075 gives
        // 910000, before CTMath rounds them.
        double factor = CTMath.RoundDecimalsDown(4, 1.1375);
        double baseAmount = CTMath.Round((factor * 6000.0));
        double valueCap = CTMath.Round((baseAmount / 0.0075));
        double share1 = CTMath.GetAndel(GetField(265000007L), GetField(265000008L), GetField(265000009L));
        // The capped variant passes CTMath.MinValue of the first field and the cap to GetAndel in
        // place of the first field. The other two arguments are unchanged.
        double cappedShare1 = CTMath.GetAndel(CTMath.MinValue(GetField(265000007L), valueCap), GetField(265000008L), GetField(265000009L));
        double share2 = CTMath.GetAndel(GetField(265000014L), GetField(265000015L), GetField(265000016L));
        double cappedShare2 = CTMath.GetAndel(CTMath.MinValue(GetField(265000014L), valueCap), GetField(265000015L), GetField(265000016L));
        double share3 = CTMath.GetAndel(GetField(265000025L), GetField(265000026L), GetField(265000032L));
        double cappedShare3 = CTMath.GetAndel(CTMath.MinValue(GetField(265000025L), valueCap), GetField(265000026L), GetField(265000032L));
        if (GetField(265000943L) > 0.0)
        {
            SetField(265000916L, GetField(265000943L));
        }
        else
        {
            if (IsXSet(265000700L) || IsXSet(265000701L))
            {
                SetField(265000916L, CTMath.PosValue(cappedShare1));
            } else {
                if (IsXSet(265000702L))
                {
                    SetField(265000916L, CTMath.PosValue(share1));
                }

            }

        }
        SetField(265000010L, CTMath.PosValue(share1));
        if (GetField(265000944L) > 0.0)
        {
            SetField(265000917L, GetField(265000944L));
        }
        else
        {
            if (IsXSet(265000704L) || IsXSet(265000705L))
            {
                SetField(265000917L, CTMath.PosValue(cappedShare2));
            } else {
                if (IsXSet(265000706L))
                {
                    SetField(265000917L, CTMath.PosValue(share2));
                }

            }

        }
        SetField(265000017L, CTMath.PosValue(share2));
        if (GetField(265000945L) > 0.0)
        {
            SetField(265000918L, GetField(265000945L));
        }
        else
        {
            if (IsXSet(265000708L) || IsXSet(265000709L))
            {
                SetField(265000918L, CTMath.PosValue(cappedShare3));
            } else {
                if (IsXSet(265000710L))
                {
                    SetField(265000918L, CTMath.PosValue(share3));
                }

            }

        }
        SetField(265000033L, CTMath.PosValue(share3));
        // Status 2 clears the three share fields again after they have been computed, but
        // 265000916 to 265000918 keep their values.
        if (IsStatusChanged("rbHamtaVardenFranBilaga", 2L))
        {
            SetZeroField(265000010, 265000017, 265000033);
        }
        // 265000166 and 265000920 get the same value, and so do 265000176 and 265000990 below.
        SetField(265000166L, CTMath.PosValue(CTMath.GetAndel(GetField(265000163L), GetField(265000164L), GetField(265000165L))));
        SetField(265000920L, CTMath.PosValue(CTMath.GetAndel(GetField(265000163L), GetField(265000164L), GetField(265000165L))));
        SetField(265000176L, CTMath.PosValue(CTMath.GetAndel(GetField(265000173L), GetField(265000174L), GetField(265000175L))));
        SetField(265000990L, CTMath.PosValue(CTMath.GetAndel(GetField(265000173L), GetField(265000174L), GetField(265000175L))));
        if (previousTax1 != GetField(265000916L) || previousTax2 != GetField(265000917L) || previousTax3 != GetField(265000918L))
        {

            SumLinkedForms(102, 265);

        }
    }
}
