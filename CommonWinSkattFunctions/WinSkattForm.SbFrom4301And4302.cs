/*
 * Copies and combines values from the source forms 415 and 411 into a set of target fields. When
 * type is "SB" it uses target ids in the 900… range, and for any other type it uses ids in the
 * 910… range. InitializeValues resets target fields to 0, and one field to 7, depending on which
 * of forms 410, 411, 412 and 415 exist, plus form 418 outside "SB". GetValuesFrom4301 and
 * GetValuesFrom4302 fill target fields only when their source form exists and the selector text
 * field 900010037 or 910010037 equals "4301" or "4302". The three methods share state only through
 * GetField, SetField, GetXField and FormExist. Many ids reset by InitializeValues are also written
 * by the other two methods, so calling it after them replaces their results with the reset values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using CoreInfo;
using CoreUtilities;
using CoreMainForm;
using CoreConversionManager;
using CoreCommonTypes;
using CoreSharedResources;
using CoreBotManager;
using CoreDataBase;
using CorePrintEngine;
using CoreWarningManager;
using CoreEventManager;

namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : CoreMainForm.MainForm
    {
        #region INITIALIZE INCOME TAX
        /// <summary>
        /// Initializes the values.
        /// </summary>
        /// <param name="type">Type.</param>
        public void InitializeValues(String type)
        {
            // Only the exact string "SB" selects the 900… ids; anything else, including null,
            // takes the else branch, because string == compares values and does not throw on null.
            if (type == "SB")
            {
                // The form checks are independent ifs, not else-if, so when several forms exist
                // every matching block runs. Ids such as 900000018 and 900000020 can be written
                // twice, but always with the same value, so the order of the blocks does not
                // change the outcome.
                if (FormExist(415, 1) || FormExist(411, 1) || FormExist(412, 1))
                    SetField(900000032, 0, 1);
                // Either form 411 or form 412 clears these six fields, so form 412 alone triggers
                // both this block and the next one.
                if (FormExist(411, 1) || FormExist(412, 1))
                {
                    SetField(900000020, 0, 1);
                    SetField(900000022, 0, 1);
                    SetField(900000069, 0, 1);
                    SetField(900000052, 0, 1);
                    SetField(900000055, 0, 1);
                    SetField(900000056, 0, 1);
                }
                if (FormExist(412, 1))
                {
                    SetField(900000018, 0, 1);
                    SetField(900000033, 0, 1);
                    SetField(900000025, 0, 1);
                    SetField(900000026, 0, 1);
                    SetField(900000035, 0, 1);
                    SetField(900000036, 0, 1);
                }
                // In the "SB" branch only form 410 triggers this large reset; the else branch also
                // accepts form 418.
                if (FormExist(410, 1))
                {
                    SetField(900000018, 0, 1);
                    SetField(900000019, 0, 1);
                    SetField(900000020, 0, 1);
                    SetField(900000035, 0, 1);
                    SetField(900000036, 0, 1);
                    SetField(900000052, 0, 1);
                    SetField(900000082, 0, 1);
                    SetField(900000054, 0, 1);
                    SetField(900000051, 0, 1);
                    SetField(900000055, 0, 1);
                    SetField(900000056, 0, 1);
                    SetField(900000073, 0, 1);
                    SetField(900000072, 0, 1);
                    SetField(900000171, 0, 1);
                    SetField(900000170, 0, 1);
                    SetField(900000024, 0, 1);
                    SetField(900000071, 0, 1);
                    SetField(900000025, 0, 1);
                    SetField(900000026, 0, 1);
                    // This is the only field in the block reset to 7 instead of 0.
                    SetField(900000049, 7, 1);
                    SetField(900000106, 0, 1);
                    SetField(900000022, 0, 1);
                    SetField(900000061, 0, 1);
                    SetField(900000074, 0, 1);
                    SetField(900000060, 0, 1);
                    SetField(900000095, 0, 1);
                    SetField(900000123, 0, 1);
                    SetField(900000126, 0, 1);
                    SetField(900000135, 0, 1);
                    SetField(900000136, 0, 1);
                    SetField(900000137, 0, 1);
                    SetField(900000138, 0, 1);
                    SetField(900000139, 0, 1);
                    SetField(900000017, 0, 1);
                    SetField(900000118, 0, 1);
                    SetField(900000148, 0, 1);
                    SetField(900000149, 0, 1);
                    SetField(900000172, 0, 1);
                    SetField(900000173, 0, 1);
                    SetField(900000150, 0, 1);
                    SetField(900000151, 0, 1);
                    SetField(900000157, 0, 1);
                    SetField(900000174, 0, 1);
                    SetField(900000175, 0, 1);
                    SetField(900000152, 0, 1);
                    SetField(900000153, 0, 1);
                    SetField(900000156, 0, 1);
                    SetField(900000158, 0, 1);
                    SetField(900005019, 0, 1);
                    SetField(900010006, 0, 1);
                }
            }
            else
            {
                // Mirrors the "SB" branch field for field, writing the 910… counterpart of each
                // id.
                if (FormExist(415, 1) || FormExist(411, 1) || FormExist(412, 1))
                    SetField(910000032, 0, 1);
                if (FormExist(411, 1) || FormExist(412, 1))
                {
                    SetField(910000020, 0, 1);
                    SetField(910000022, 0, 1);
                    SetField(910000069, 0, 1);
                    SetField(910000052, 0, 1);
                    SetField(910000055, 0, 1);
                    SetField(910000056, 0, 1);
                }
                if (FormExist(412, 1))
                {
                    SetField(910000018, 0, 1);
                    SetField(910000033, 0, 1);
                    SetField(910000025, 0, 1);
                    SetField(910000026, 0, 1);
                    SetField(910000035, 0, 1);
                    SetField(910000036, 0, 1);
                }
                // Unlike the "SB" branch, form 418 also triggers this reset, so the two branches
                // can reset different sets of fields for the same forms.
                if (FormExist(410, 1) || FormExist(418, 1))
                {
                    SetField(910000018, 0, 1);
                    SetField(910000019, 0, 1);
                    SetField(910000020, 0, 1);
                    SetField(910000035, 0, 1);
                    SetField(910000036, 0, 1);
                    SetField(910000052, 0, 1);
                    SetField(910000082, 0, 1);
                    SetField(910000054, 0, 1);
                    SetField(910000051, 0, 1);
                    SetField(910000055, 0, 1);
                    SetField(910000056, 0, 1);
                    SetField(910000073, 0, 1);
                    SetField(910000072, 0, 1);
                    SetField(910000171, 0, 1);
                    SetField(910000170, 0, 1);
                    SetField(910000024, 0, 1);
                    SetField(910000071, 0, 1);
                    SetField(910000025, 0, 1);
                    SetField(910000026, 0, 1);
                    // Same exception as in the "SB" branch: this field gets 7 rather than 0.
                    SetField(910000049, 7, 1);
                    SetField(910000106, 0, 1);
                    SetField(910000022, 0, 1);
                    SetField(910000061, 0, 1);
                    SetField(910000074, 0, 1);
                    SetField(910000060, 0, 1);
                    SetField(910000095, 0, 1);
                    SetField(910000123, 0, 1);
                    SetField(910000126, 0, 1);
                    SetField(910000135, 0, 1);
                    SetField(910000136, 0, 1);
                    SetField(910000137, 0, 1);
                    SetField(910000138, 0, 1);
                    SetField(910000139, 0, 1);
                    SetField(910000017, 0, 1);
                    SetField(910000118, 0, 1);
                    SetField(910000148, 0, 1);
                    SetField(910000149, 0, 1);
                    SetField(910000172, 0, 1);
                    SetField(910000173, 0, 1);
                    SetField(910000150, 0, 1);
                    SetField(910000151, 0, 1);
                    SetField(910000157, 0, 1);
                    SetField(910000174, 0, 1);
                    SetField(910000175, 0, 1);
                    SetField(910000152, 0, 1);
                    SetField(910000153, 0, 1);
                    SetField(910000156, 0, 1);
                    SetField(910000158, 0, 1);
                    SetField(910005019, 0, 1);
                    SetField(910010006, 0, 1);
                }
            }
        }
        #endregion

        #region GET INFO FROM FORMS
        /// <summary>
        /// Form4301.
        /// </summary>
        /// <param name="type">Type.</param>

        public void GetValuesFrom4301(String type)
        {
            // Both conditions must hold. If form 415 is absent or the selector holds any other
            // text, nothing is written and the target fields keep whatever they held before.
            if (type == "SB")
            {
                if (FormExist(415, 1) && GetXField(900010037, 1) == "4301")
                {
                    SetField(900005019, GetField(415000012, 1), 1);
                    // Adds eight source fields with no clamping, so negative inputs can make this
                    // total negative.
                    SetField(900000017, GetField(415000013, 1) + GetField(415000014, 1) + GetField(415000026, 1) +
                        GetField(415000027, 1) + GetField(415000030, 1) + GetField(415000031, 1) + GetField(415000034, 1) +
                        GetField(415000035, 1), 1);
                    // Uses only four of the eight fields above (013, 026, 030, 034) and passes
                    // their sum through CTMath.PosValue. This value can therefore differ from
                    // 900000017 both by the omitted fields 014, 027, 031 and 035 and by how that
                    // function treats the sum.
                    SetField(900000123, CTMath.PosValue(GetField(415000013, 1) + GetField(415000026, 1) +
                        GetField(415000030, 1) + GetField(415000034, 1)), 1);
                }
            }
            else
            {
                // Same logic with selector 910010037 and 910… targets; the 415… source ids are
                // identical in both branches.
                if (FormExist(415, 1) && GetXField(910010037, 1) == "4301")
                {
                    SetField(910005019, GetField(415000012, 1), 1);
                    SetField(910000017, GetField(415000013, 1) + GetField(415000014, 1) + GetField(415000026, 1) +
                        GetField(415000027, 1) + GetField(415000030, 1) + GetField(415000031, 1) + GetField(415000034, 1) +
                        GetField(415000035, 1), 1);
                    SetField(910000123, CTMath.PosValue(GetField(415000013, 1) + GetField(415000026, 1) +
                        GetField(415000030, 1) + GetField(415000034, 1)), 1);
                }
            }
        }

        /// <summary>
        /// Form4302.
        /// </summary>
        /// <param name="type">Type.</param>
        public void GetValuesFrom4302(String type)
        {
            // Running subtotal shared by two target fields below; each branch assigns it before
            // reading it.
            double placeHolder;
            if (type == "SB")
            {
                // Runs only when form 411 exists and the selector text is "4302"; otherwise no
                // field is written and earlier values stay.
                if (FormExist(411, 1) && GetXField(900010037, 1) == "4302")
                {
                    // First half of the subtotal: source fields 010, 011, 012, 014 and 015.
                    placeHolder = GetField(411000010, 1) + GetField(411000011, 1) + GetField(411000014, 1) + GetField(411000012, 1) +
                                  GetField(411000015, 1);
                    // Set between the two subtotal steps but independent of placeHolder. Example:
                    // if 411000013 = 500 and 411000050 = 1000, then 1000 * 0.3 = 300 goes to
                    // CTMath.RoundDown and its result is added to 500.
                    SetField(900005019, GetField(411000013, 1) + CTMath.RoundDown(GetField(411000050, 1) * 0.3), 1);
                    // Adds five more fields, so placeHolder holds the sum of ten source fields
                    // before it is read.
                    placeHolder += GetField(411000022, 1) + GetField(411000023, 1) +
                                   GetField(411000027, 1) + GetField(411000029, 1) + GetField(411000028, 1);
                    // Gross total of placeHolder plus 035, 036 and 037, with no deductions and no
                    // clamping.
                    SetField(900000135, placeHolder + GetField(411000035, 1) + GetField(411000036, 1) + GetField(411000037, 1), 1);
                    // Starts from the same gross as 900000135, then subtracts deductions and
                    // passes the result through PosValue. 411000041 and 411000042 are subtracted
                    // in full. 411000040 and 411000043 are first reduced by 10000 and 5000 and
                    // passed through PosValue. Example: 040 = 12000 gives PosValue(2000), and 043
                    // = 4000 gives PosValue(-1000).
                    SetField(900000017, CTMath.PosValue(placeHolder + GetField(411000035, 1) + GetField(411000036, 1) + GetField(411000037, 1)
                        - CTMath.PosValue(GetField(411000040, 1) - 10000) - GetField(411000041, 1) - GetField(411000042, 1) - CTMath.PosValue(GetField(411000043, 1) - 5000)), 1);
                    // Uses six of placeHolder's ten inputs, leaving out 011, 014, 023 and 029.
                    SetField(900000123, CTMath.PosValue(GetField(411000010, 1) + GetField(411000012, 1) + GetField(411000015, 1) + GetField(411000022, 1) + GetField(411000027, 1) +
                        GetField(411000028, 1)), 1);
                    SetField(900000024, GetField(411000035, 1), 1);
                    // Combines 411000035 with 411005005, while 900000024 above receives 411000035
                    // alone.
                    SetField(900000126, GetField(411000035, 1) + GetField(411005005, 1), 1);
                    SetField(900000010, GetField(411000036, 1), 1);
                    SetField(900000020, GetField(411000045, 1) + GetField(411005020, 1), 1);
                    // Example: 411000057 = 150 gives 150 / 60 = 2.5, since GetField values are
                    // doubles here. That goes to CTMath.RoundDown before being added to 050 and
                    // 051.
                    SetField(900000148, GetField(411000050, 1) + GetField(411000051, 1) + CTMath.RoundDown(GetField(411000057, 1) / 60), 1);
                    SetField(900000149, GetField(411000052, 1), 1);
                    SetField(900000152, GetField(411000053, 1), 1);
                    SetField(900000150, GetField(411000054, 1), 1);
                    SetField(900000151, GetField(411000055, 1), 1);
                    SetField(900000153, GetField(411000056, 1), 1);
                    // Net value: adds 050 through 053 and subtracts 054 and 056 in full. 055 is
                    // subtracted only as PosValue(055 - 1000); for example, 055 = 1500 gives
                    // PosValue(500). The three subtracted inputs are also copied individually into
                    // 900000150, 900000151 and 900000153 above.
                    SetField(900000022, GetField(411000050, 1) + GetField(411000051, 1) + GetField(411000052, 1) + GetField(411000053, 1) - GetField(411000054, 1)
                        - CTMath.PosValue(GetField(411000055, 1) - 1000) - GetField(411000056, 1), 1);
                    SetField(900000082, GetField(411000071, 1), 1);
                    SetField(900000052, GetField(411000070, 1), 1);
                    SetField(900000054, GetField(411000072, 1), 1);
                    // Sums two source fields, 411005024 and 411005025, into one target.
                    SetField(900000055, GetField(411005024, 1) + GetField(411005025, 1), 1);
                    SetField(900000056, GetField(411005026, 1), 1);
                    SetField(900000072, GetField(411005028, 1), 1);
                    SetField(900000171, GetField(411005029, 1), 1);
                    SetField(900000170, GetField(411005030, 1), 1);
                    SetField(900000073, GetField(411005027, 1), 1);
                    SetField(900000072, GetField(411005028, 1), 1);
                    SetField(900000136, GetField(411000040, 1), 1);
                    SetField(900000137, GetField(411000041, 1), 1);
                    SetField(900000138, GetField(411000042, 1), 1);
                    SetField(900000139, GetField(411000043, 1), 1);
                    // The value comes from 411000066 or 411005014, as chosen by GetOneOfTwoValues.
                    SetField(900000060, GetOneOfTwoValues(411000066, 411005014, 1), 1);
                    SetField(900000095, GetField(411000065, 1), 1);
                    SetField(900000018, GetField(411005005, 1), 1);
                    SetField(900000019, GetField(411005007, 1), 1);
                    SetField(900000025, GetField(411005008, 1), 1);
                    SetField(900000026, GetField(411005009, 1), 1);
                    SetField(900000061, GetField(411005010, 1), 1);
                    SetField(900000074, GetField(411005011, 1), 1);
                    SetField(900000071, GetField(411005006, 1), 1);
                    // 411005037 takes precedence. If it is nonzero, flag 900000116 becomes 1 and
                    // 900000118 takes its amount; otherwise a nonzero 411005038 sets the flag to 0
                    // and supplies the amount. If both are zero, neither 900000116 nor 900000118
                    // is written here, so both keep their earlier values.
                    if (GetField(411005037, 1) != 0)
                    {
                        SetField(900000116, 1, 1);
                        SetField(900000118, GetField(411005037, 1), 1);
                    }
                    else if (GetField(411005038, 1) != 0)
                    {
                        SetField(900000116, 0, 1);
                        SetField(900000118, GetField(411005038, 1), 1);
                    }

                    // Starts from 010 plus 022, adds 411005005, then subtracts all four of 040 to
                    // 043 in full, plus 045 and 411005006, and passes the result through PosValue.
                    // This differs from 900000017, which subtracts only the parts of 040 and 043
                    // above 10000 and 5000.
                    SetField(900000158, CTMath.PosValue(GetField(411000010, 1) + GetField(411000022, 1) - GetField(411000040, 1) - GetField(411000041, 1) - GetField(411000042, 1) -
                        GetField(411000043, 1) - GetField(411000045, 1) + GetField(411005005, 1) - GetField(411005006, 1)), 1);
                    // Threshold: anything below 2000, including negatives, is stored as 0, and
                    // anything else is copied unchanged. For example, 1999 becomes 0, while 2000
                    // stays 2000.
                    if (GetField(411005032, 1) < 2000)
                        SetField(900010109, 0, 1);
                    else
                        SetField(900010109, GetField(411005032, 1), 1);
                }
            }
            else
            {
                // Same formulas as the "SB" branch, reading the identical 411… source ids, but
                // with selector 910010037 and 910… targets. A formula change in one branch leaves
                // the other branch as it was.
                if (FormExist(411, 1) && GetXField(910010037, 1) == "4302")
                {
                    placeHolder = GetField(411000010, 1) + GetField(411000011, 1) + GetField(411000014, 1) + GetField(411000012, 1) +
                                  GetField(411000015, 1);
                    SetField(910005019, GetField(411000013, 1) + CTMath.RoundDown(GetField(411000050, 1) * 0.3), 1);
                    placeHolder += GetField(411000022, 1) + GetField(411000023, 1) +
                                   GetField(411000027, 1) + GetField(411000029, 1) + GetField(411000028, 1);
                    SetField(910000135, placeHolder + GetField(411000035, 1) + GetField(411000036, 1) + GetField(411000037, 1), 1);
                    // Same deduction rule as the "SB" branch: only the parts of 040 above 10000
                    // and of 043 above 5000 go through PosValue and are subtracted.
                    SetField(910000017, CTMath.PosValue(placeHolder + GetField(411000035, 1) + GetField(411000036, 1) + GetField(411000037, 1)
                        - CTMath.PosValue(GetField(411000040, 1) - 10000) - GetField(411000041, 1) - GetField(411000042, 1) - CTMath.PosValue(GetField(411000043, 1) - 5000)), 1);
                    SetField(910000123, CTMath.PosValue(GetField(411000010, 1) + GetField(411000012, 1) + GetField(411000015, 1) + GetField(411000022, 1) + GetField(411000027, 1) +
                        GetField(411000028, 1)), 1);
                    SetField(910000024, GetField(411000035, 1), 1);
                    SetField(910000126, GetField(411000035, 1) + GetField(411005005, 1), 1);
                    SetField(910000010, GetField(411000036, 1), 1);
                    SetField(910000020, GetField(411000045, 1) + GetField(411005020, 1), 1);
                    // Same as the "SB" branch: 411000057 is divided by 60 as a double and passed
                    // to RoundDown before being added.
                    SetField(910000148, GetField(411000050, 1) + GetField(411000051, 1) + CTMath.RoundDown(GetField(411000057, 1) / 60), 1);
                    SetField(910000149, GetField(411000052, 1), 1);
                    SetField(910000152, GetField(411000053, 1), 1);
                    SetField(910000150, GetField(411000054, 1), 1);
                    SetField(910000151, GetField(411000055, 1), 1);
                    SetField(910000153, GetField(411000056, 1), 1);
                    SetField(910000022, GetField(411000050, 1) + GetField(411000051, 1) + GetField(411000052, 1) + GetField(411000053, 1) - GetField(411000054, 1)
                        - CTMath.PosValue(GetField(411000055, 1) - 1000) - GetField(411000056, 1), 1);
                    SetField(910000082, GetField(411000071, 1), 1);
                    SetField(910000052, GetField(411000070, 1), 1);
                    SetField(910000054, GetField(411000072, 1), 1);
                    SetField(910000055, GetField(411005024, 1) + GetField(411005025, 1), 1);
                    SetField(910000056, GetField(411005026, 1), 1);
                    SetField(910000072, GetField(411005028, 1), 1);
                    SetField(910000171, GetField(411005029, 1), 1);
                    SetField(910000170, GetField(411005030, 1), 1);
                    SetField(910000073, GetField(411005027, 1), 1);
                    SetField(910000072, GetField(411005028, 1), 1);
                    SetField(910000136, GetField(411000040, 1), 1);
                    SetField(910000137, GetField(411000041, 1), 1);
                    SetField(910000138, GetField(411000042, 1), 1);
                    SetField(910000139, GetField(411000043, 1), 1);
                    SetField(910000060, GetOneOfTwoValues(411000066, 411005014, 1), 1);
                    SetField(910000095, GetField(411000065, 1), 1);
                    SetField(910000018, GetField(411005005, 1), 1);
                    SetField(910000019, GetField(411005007, 1), 1);
                    SetField(910000025, GetField(411005008, 1), 1);
                    SetField(910000026, GetField(411005009, 1), 1);
                    SetField(910000061, GetField(411005010, 1), 1);
                    SetField(910000074, GetField(411005011, 1), 1);
                    SetField(910000071, GetField(411005006, 1), 1);
                    // Same precedence as the "SB" branch: 411005037 wins over 411005038, and when
                    // both are zero the flag and amount are not written.
                    if (GetField(411005037, 1) != 0)
                    {
                        SetField(910000116, 1, 1);
                        SetField(910000118, GetField(411005037, 1), 1);
                    }
                    else if (GetField(411005038, 1) != 0)
                    {
                        SetField(910000116, 0, 1);
                        SetField(910000118, GetField(411005038, 1), 1);
                    }

                    // Same mix as the "SB" branch: full subtraction of 040 to 043, 045 and
                    // 411005006, then PosValue.
                    SetField(910000158, CTMath.PosValue(GetField(411000010, 1) + GetField(411000022, 1) - GetField(411000040, 1) - GetField(411000041, 1) - GetField(411000042, 1) -
                        GetField(411000043, 1) - GetField(411000045, 1) + GetField(411005005, 1) - GetField(411005006, 1)), 1);
                    // Same 2000 threshold: lower values, including negatives, store 0 in
                    // 910010109, and others are copied unchanged.
                    if (GetField(411005032, 1) < 2000)
                        SetField(910010109, 0, 1);
                    else
                        SetField(910010109, GetField(411005032, 1), 1);
                }
            }
        }
        #endregion    
    }
}
