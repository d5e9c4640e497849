/*
 * Keeps derived values of a worksheet in step with its asset rows and its transaction rows, all
 * addressed by numeric field ids through the inherited GetField, GetXField and SetField calls.
 * Asset rows sit seven ids apart and transaction rows eight apart. UpdateAnskaffVarde and
 * GetAverageValue match transactions to an asset by id, date and amount, and copy a value into the
 * asset row that is never below 20 percent of the row's amount. UpdateSumFields splits each row's
 * difference into a positive or a negative column and refreshes four totals. UpdateIB carries a
 * transaction row over from the previous multiple of form 547.
 */
using System;
 using System.Globalization;
 using System.Linq;
 using CommonWinSkattFunctions;
using CoreCommonTypes;

/// <summary>
/// Class to control special behavior for BAAB
/// </summary>
public class P_BAAB : WinSkattFormWorksheet
{
    public P_BAAB(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// controlNo is the last of a row's fields: controlNo-4 is the base amount, controlNo-3 the
    /// accumulated value, and controlNo-1 and controlNo receive the two sides of their difference.
    /// </summary>
    public void ProcessOneRowPage1(long controlNo)
    {
        // Ingen ackumulerad avskrivning
        if (GetField(controlNo - 3) < 0)
        {
            // A negative entry counts as not set by the user, so the 20 percent default below
            // replaces it.
            SetUserChangedField(controlNo - 3, false);
        }

        // Ingen ackumulerad avskrivning
        if (GetField(controlNo - 3) == 0)
        {
            // A zero that IsShowZero reports counts as a user choice and is kept; any other zero
            // is overwritten by the default.
            if (IsShowZero(controlNo - 3))
            {
                SetUserChangedField(controlNo - 3, true);
            }
            else
            {
                SetUserChangedField(controlNo - 3, false);
            }
        }

        // Du ska ha 20% ackumulerad avskrivning som standard
        if (!IsUserChangedField(controlNo - 3))
        {
            // Example: base 10000 and an unmarked value of 500 give max(500, 2000) = 2000; a
            // user-marked value is left alone even when it is lower.
            SetField(controlNo - 3, CTMath.MaxValue(GetField(controlNo - 3), GetField(controlNo - 4) * 0.2));
        }

        // Continuing the example, 10000 - 2000 = 8000; PosValue of it goes to controlNo-1 and
        // AbsNegValue to controlNo, each rounded down and cast to long.
        double okadAvskrivning = GetField(controlNo - 4) - GetField(controlNo - 3);

        // Omvärderingsdifferens
        SetField(controlNo - 1, (long)CTMath.RoundDown(CTMath.PosValue(okadAvskrivning)));

        // Outnyttjade avskrivningar fst
        SetField(controlNo, (long)CTMath.RoundDown(CTMath.AbsNegValue(okadAvskrivning)));

        // Avyttring
        SetField(547000200, (GetLoopValues(547000010, 547000143, 7) + GetField(547000186)));

        // Förändringar
        SetField(547000201, (GetLoopValues(547000011, 547000144, 7) + GetField(547000187)));

        // Uttag fsg, inv/mask
        SetField(547000153, (GetLoopValues(547000013, 547000146, 7) + GetField(547000189)));
        // These four totals are the same ones UpdateSumFields writes last, recomputed so they
        // include the row just changed.
        SetField(547000154, (GetLoopValues(547000014, 547000147, 7) + GetField(547000190)));
    }

    public bool GetAverageValue(long noFld, long idFld, long dateFld, long fsgFld, long fieldNoToSet = 0)
    {
        // Retur ska retureras bokfört värde redan avskrivet så det avskrivs inte en gång till
        bool returFound = false;

        // transRow points at the last field of each eight-field transaction row, so the scan reads
        // -7 as id, -6 as date, -4 as amount and -2 as the value copied; rows run from 547005008
        // to 547005216, 27 in all.
        long transRow = 547005008;
        long maxRow = 547005216;
        double gvAnskaffningsvarde = GetField(noFld);
        string gvTillgangsId = GetXField(idFld);
        string gvAnskaffningsdatumFst = GetXField(dateFld);

        if (fieldNoToSet == 0)
        {
            fieldNoToSet = fsgFld + 1;
        }
        
        // A zero value or an empty id or date cannot identify a row, so nothing is written and
        // false is returned.
        if (gvAnskaffningsvarde == 0 || gvTillgangsId.Length == 0 || gvAnskaffningsdatumFst.Length == 0)
        {
            return returFound;
        }
        while (transRow <= maxRow)
        {
            // Retur
            if (GetXField(transRow - 7) == gvTillgangsId && GetXField(transRow - 6) == gvAnskaffningsdatumFst
                && GetField(transRow - 4) < 0 && CTMath.AbsValue(GetField(transRow - 4)) == gvAnskaffningsvarde)
            {
                returFound = true;
                // The scan does not stop at a hit, so the last matching row decides. Example: row
                // value -3000 and fsgFld 10000 give max(3000, 2000) = 3000.
                SetField(fieldNoToSet, Math.Max(CTMath.AbsValue(GetField(transRow - 2)), GetField(fsgFld) * 0.2));
            }
            
            transRow = transRow + 8;
            
        }
        return returFound;
    } 

    public void UpdateAnskaffVarde()
    {
        long minRow = 547000008;
        long minAschRow = 547005001;
        long anskDatRow = 547000160;
        double anskaffningsVarde = 0;
        double anskaff = 0;
        // minRow steps by 7 from 547000008 to 547000141 (20 rows), then jumps by 43 to 547000184
        // for one last row; the next jump to 547000227 ends the loop.
        while (minRow < 547000185)
        {
            // Reset so each asset row scans all 27 transaction rows from 547005001 to 547005209.
            minAschRow = 547005001;
            anskaffningsVarde = GetField(minRow);
            string gvAnskIdVal = GetXField(minRow + 1);
            string transIdVal;
            // anskDatRow steps once per asset row and holds that row's date, so the rows and dates
            // must stay in the same order.
            string gvAnskDatVal = GetXField(anskDatRow);

            while (minAschRow < 547005210)
            {
                anskaff = GetField(minAschRow + 3);
                transIdVal = GetXField(minAschRow);
                string transDatVal = GetXField(minAschRow + 1);
                string atgardskod = GetXField(minAschRow + 2);
                // The action code is upper-cased with the invariant culture, so FÖRS matches in
                // any letter case.
                if (atgardskod.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "FÖRS"
                && anskaffningsVarde == CTMath.AbsValue(anskaff) && gvAnskIdVal == transIdVal && gvAnskDatVal == transDatVal)
                {
                    // minRow+2 and minRow+3 are the pair UpdateSumFields subtracts, so the value
                    // set here feeds its split; the last matching transaction wins.
                    SetField(minRow + 3, CTMath.MaxValue(CTMath.AbsValue(GetField(minAschRow + 5)), GetField(minRow + 2) * 0.2));
                }
                minAschRow = minAschRow + 8;
            }

            anskDatRow = anskDatRow + 1;

            if (minRow < 547000141)
            {
                minRow = minRow + 7;
            }
            else
            {
                minRow = minRow + 43;
            }
        }
        // Runs after all rows are updated so the split columns and totals include the new values.
        UpdateSumFields();
    }

    /// <summary>
    /// Update the balance values
    /// </summary>
    public void UpdateIB()
    {
        bool gvDbIBFoundFlag = false;
        long lastActRow = 0;
        long previousMultNo = 0;
        long multNo = GetMultNo();
        previousMultNo = GetPrevMultNoInForm(547, multNo);

        // A previous multiple of 0 is taken to mean there is none, and nothing is copied.
        if (previousMultNo != 0)
        {
            // Find last actionrow
            lastActRow = 547005209;
            // Scans backwards in steps of 8 for the last nonempty id in the previous multiple; the
            // condition stops before 547005001, so the lowest row checked is 547005009.
            while (!gvDbIBFoundFlag
                   && lastActRow > 547005001)
            {
                if (GetXField(lastActRow, previousMultNo).Length != 0)
                {
                    gvDbIBFoundFlag = true;
                }
                lastActRow = lastActRow - 8;
            }

            // The loop subtracts 8 once more after a hit, so adding 8 back lands on the row found;
            // with no hit it lands on 547005009, which was empty, so the checks below fail.
            lastActRow = lastActRow + 8;

            // If detailfound in lastactRow.
            if (FormatString.DoubleToBool(CTMath.PosValue(lastActRow))
                && GetXField(lastActRow, previousMultNo).Length != 0
                && GetXField(lastActRow, previousMultNo) == GetXField(547005001, multNo))
            {
                // Copies only into a multiple whose first row already holds the same id; fields +4
                // and +6 copied here are the ones GetAverageValue reads at transRow-4 and
                // transRow-2.
                SetField(547005001, GetXField(lastActRow, previousMultNo));
                SetField(547005002, GetXField(lastActRow + 1, previousMultNo));
                SetField(547005003, "IB");
                SetField(547005004, GetField(lastActRow + 4, previousMultNo));
                SetField(547005006, GetField(lastActRow + 6, previousMultNo));
            }
        }
    }

    public void UpdateSumFields()
    {
        double diff = 0;
        // For each of the 20 rows with a nonzero first field, a positive difference goes to
        // gvIdx2+3 and a negative one's size to gvIdx2+4, with the other column zeroed; rows with
        // a zero first field keep their old split. Example: 10000 and 2000 give 8000 and 0.
        for (long gvIdx2 = 547000010; gvIdx2 <= 547000143; gvIdx2 = gvIdx2 + 7)
        {
            diff = 0;
            if (GetField(gvIdx2) != 0)
            {
                diff = GetField(gvIdx2) - GetField(gvIdx2 + 1);
                if (diff > 0)
                {
                    SetField(gvIdx2 + 3, CTMath.AbsValue(diff));
                    SetField(gvIdx2 + 4, 0);
                }
                else
                {
                    SetField(gvIdx2 + 4, CTMath.AbsValue(diff));
                    SetField(gvIdx2 + 3, 0);
                }
            }
        }
        // bil 1000
        diff = 0;
        if (GetField(547000186) != 0)
        {
            diff = GetField(547000186) - GetField(547000187);
        }
        // Unlike the loop rows, this row is always written: when 547000186 is zero, diff stays 0
        // and both 547000189 and 547000190 are set to 0.
        if (diff > 0)
        {
            SetField(547000189, CTMath.AbsValue(diff));
            SetField(547000190, 0);
        }
        else
        {
            SetField(547000190, CTMath.AbsValue(diff));
            SetField(547000189, 0);
        }
        // Sum for uttag,inventarier/maskiner-inkomstaretProd
        SetField(547000200, (GetLoopValues(547000010, 547000143, 7) + GetField(547000186)));
        // Sum for avdrag,inventarier/maskiner-inkomstaretProd
        SetField(547000201, (GetLoopValues(547000011, 547000144, 7) + GetField(547000187)));
        // Sum for uttag,fastighet/stadigvarandeForbattringsutgifter(fsg)-inkomstaretProd
        SetField(547000153, (GetLoopValues(547000013, 547000146, 7) + GetField(547000189)));
        // Sum for avdrag,fastighet/fsg-inkomstaretProd
        SetField(547000154, (GetLoopValues(547000014, 547000147, 7) + GetField(547000190)));
    }
}
