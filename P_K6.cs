/*
 * Worksheet form whose SumAll recomputes page one from its own inputs and, when linked, from
 * totals on form 181. It then calls UpdatePage2 with a flag saying whether page one's two
 * sign-split results moved. UpdatePage2 uses two checkbox fields to decide which page-two groups
 * are filled or zeroed. It may search the instances of form 240 for a matching text field, bounds
 * a user-entered amount with information messages, and re-sums form 102 when page two's final
 * field or page one changed. Page two reads page one's results, so SumAll must have set them
 * first.
 */
using System;
using CoreMainForm;
using CoreUtilities;
using System.Windows.Controls;
using CoreImportExport;
using CommonWinSkattFunctions;
using CoreDataBase;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattMainClass;
using CoreSharedResources.Dialogs;

public class P_K6 : WinSkattFormWorksheet
{
    public P_K6(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    public override void SumAll()
    {
        // Previous results are captured before recalculation so the change test below can compare
        // them.
        double oldQuota = GetField(195000062);
        double oldQuota2 = GetField(195000063);

        bool gainOrLossChanged = false;

        // While linked to form 181, two fields are summed over the connected instances of that
        // form and locked read-only; when unlinked, they are unlocked for manual entry.
        if (IsLinked(195, 181))
        {
            SetField(195000060, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 195, 181, new long[] { 181000262 }));
            SetField(195000061, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 195, 181, new long[] { 181005293 }));
            SetReadOnlyOnControls(true, true, new long[] { 195000060, 195000061 });
        }
        else
            SetReadOnlyOnControls(false, false, new long[] { 195000060, 195000061 });          

        // The starting value minus six deductions plus one addition; for example, 500000 - 120000
        // + 10000 = 390000 when the other deductions are zero.
        SetField(195000043, GetField(195000013)
                                        - SumFields(new long[] { 195000016, 195000015, 195000020, 195000060, 195000061, 195000025 }) + GetField(195000026));

        // Field 195000039 is used as a percentage, so 390000 at 50 gives 195000.
        SetField(195000044, GetField(195000043) * (GetField(195000039) / 100.0));

        // The sum of 195000044 and 195000027 is divided by sign between 195000062 and 195000063.
        SetField(195000062, CTMath.PosValue(GetField(195000044) + GetField(195000027)));
        SetField(195000063, CTMath.AbsNegValue(GetField(195000044) + GetField(195000027)));

        SetField(195000064, GetField(195000039));
        // The cap scales a fixed 1450000 by the same percentage, so 50 gives 725000.
        SetField(195000065, 1450000 * (GetField(195000064) / 100.0));

        if (oldQuota != GetField(195000062) || oldQuota2 != GetField(195000063))
        {
            gainOrLossChanged = true;
        }

        // The flag makes UpdatePage2 re-sum form 102 even when its own final field is unchanged.
        UpdatePage2(gainOrLossChanged);
        
    }

    public void UpdatePage2(bool updateInk1)
    {
        double oldValue = GetField(195005062);

        // The first group is zeroed when neither checkbox is set or 195000046 is set, so it is
        // filled only when 195000047 alone is set.
        if ((IsXSet(195000046) == false && IsXSet(195000047) == false) ||
            IsXSet(195000046) == true)
        {
            SetField(195005066, 0);
            SetField(195005067, 0);
            SetField(195005068, 0);
        }
        else
        {
            SetField(195005066, GetField(195000062));
            // This is the smaller of page one's positive result and the cap, and the next field is
            // the excess; for example, 900000 with a cap of 725000 gives 725000 and 175000.
            SetField(195005067, CTMath.MinValue(GetField(195000062), GetField(195000065)));
            SetField(195005068, GetField(195005066) - GetField(195005067));
        }

        // The second group is zeroed unless 195000046 is set and 195000047 is not.
        if ((IsXSet(195000046) == false && IsXSet(195000047) == false) ||
            IsXSet(195000047) == true)
        {
            SetZeroField(new long[] { 195005015, 195005017, 195005027, 195005051, 195005052, 195005056, 195005057, 195005060, 195005061, 195005062 });

        }
        else
        {
            SetField(195005015, GetField(195005013) + GetField(195005014));
            SetField(195005017, GetField(195005015) * GetField(195005016) / 100);
            SetField(195005027, GetField(195005025) * GetField(195005026) / 100);

            long k2MultNo = 0;
            bool k2Found = false;
            double k2Gain = 0;

            // Form 240 is searched only when 195005050 is checked; if form 240 has no instance it
            // is opened and k2Gain stays 0.
            if (IsXSet(195005050))
            {
                k2MultNo = GetFirstMultNoInForm(240);

                if (k2MultNo == 0)
                    WinSkattMain.Instance.ShowForm(240, 1);

                else
                {
                    // The instances of form 240 are walked in order until one's 240000034 matches
                    // this form's 195000006 after trimming; the first match supplies k2Gain.
                    do
                    {
                        if (GetXField(240000034, k2MultNo).Trim() == GetXField(195000006).Trim())
                        {
                            k2Gain = GetField(240000087, k2MultNo);
                            k2Found = true;
                            break;
                        }
                        else
                            k2MultNo = GetNextMultNoInForm(240, k2MultNo);

                    } while (k2MultNo != 0);
                }
            }


            // The largest of the two computed products and the value taken from form 240, which is
            // 0 without a match.
            double max = CTMath.MaxValue(CTMath.MaxValue(GetField(195005017), GetField(195005027)), k2Gain);

            // Only the first two deductions of page one are used here, and a negative product
            // clamps to 0.
            double red = CTMath.PosValue((GetField(195000013) - GetField(195000016) - GetField(195000015)) * (GetField(195000039) / 100.0));

            // The four fields are filled only when red exceeds max; for example, max 100000 and
            // red 150000 give 195005057 as page one's result minus 50000.
            if (max < red)
            {
                SetField(195005051, GetField(195000062));
                SetField(195005052, max);
                SetField(195005056, red);
                SetField(195005057, GetField(195005051) + GetField(195005052) - GetField(195005056));
            }
            else
            {
                SetField(195005051, 0);
                SetField(195005052, 0);
                SetField(195005056, 0);
                SetField(195005057, 0);
            }


            // The positive page-one result is copied here and becomes the base that 195005062 is
            // derived from.
            SetField(195005060, GetField(195000062));

            // A positive 195005057 is a third limit beside the cap and page one's result; an entry
            // above the smallest limit is reset to that limit after the message.
            if (GetField(195005057) > 0)
            {
                if (GetField(195005061) > CTMath.MinValue(CTMath.MinValue(GetField(195000065), GetField(195000062)), GetField(195005057)))
                {
                    QuickMessage.Show("Maximala uppskovsbeloppet är " + FormatString.DoubleToString(CTMath.MinValue(CTMath.MinValue(GetField(195000065), GetField(195000062)), GetField(195005057))) + " kr.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.INFORMATION);

                    SetField(195005061, CTMath.MinValue(CTMath.MinValue(GetField(195000065), GetField(195000062)), GetField(195005057)));
                }
            }
            else
            {
                // Without a positive 195005057, only the cap and page one's result bound the
                // entry.
                if (GetField(195005061) > CTMath.MinValue(GetField(195000065), GetField(195000062)))
                {
                    QuickMessage.Show("Maximala uppskovsbeloppet är " + FormatString.DoubleToString(CTMath.MinValue(GetField(195000065), GetField(195000062))) + " kr.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.INFORMATION);

                    SetField(195005061, CTMath.MinValue(GetField(195000065), GetField(195000062)));
                }

            }


            // Any positive entry under 50000 is cleared to 0 after the message, and 0 itself
            // passes.
            if (GetField(195005061) > 0 && GetField(195005061) < 50000)
            {
                QuickMessage.Show("Minimala uppskovsbeloppet är 50 000 kr.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.INFORMATION);
                SetField(195005061, 0);
            }



            // Comparing foundValue with 195005017 tells which field GetOneOfTwoValues returned,
            // and that field is then paired with 240000087 of the matched instance.
            double foundValue = GetOneOfTwoValues(195005017, 195005027);

            if (k2Found)
            {
                if (foundValue == GetField(195005017))
                    foundValue = GetOneOfTwoValues(195005017, 240000087, GetMultNo(), k2MultNo);
                else
                    foundValue = GetOneOfTwoValues(195005027, 240000087, GetMultNo(), k2MultNo);
            }
            else
            {
                // Without a match, foundValue becomes 195005017 if it equals it and 195005027
                // otherwise.
                if (foundValue == GetField(195005017))
                    foundValue = GetField(195005017);
                else
                    foundValue = GetField(195005027);
            }

            // The entry is cleared when 195005057 is under 50000 and foundValue is below the
            // unclamped page-one base times the percentage.
            if (GetField(195005061) > 0 && GetField(195005057) < 50000 && foundValue < ((GetField(195000013) - GetField(195000016)) * (GetField(195000039) / 100.0)))
            {
                QuickMessage.Show("Du har inget uppskovsbelopp att göra avdrag för.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.INFORMATION);
                SetField(195005061, 0);
            }


            // The final page-two field is the copied page-one result minus the accepted entry.
            SetField(195005062, GetField(195005060) - GetField(195005061));
            
        }
        
        // Form 102 is re-summed when the final field changed or the caller's flag is set; the
        // zeroed branch also reaches this test.
        if (oldValue != GetField(195005062) || updateInk1 == true)
        {
            SumLinkedForms(102, 195);
        }

    }
}
