/*
 * Base for the 4314 worksheet pages. SumAll locks and fills two fields from form 910 or 900,
 * depending on the income year. It then rebuilds the row totals 140–190 from every instance of
 * forms 661, 662 and 414 that is linked to this page's multiple, locking the fields it fills and
 * unlocking them when no such form is linked. It finishes by refreshing the page-two debit and
 * credit totals through GetValuesToPage2FromForms, which the page-two subclass also calls on
 * display, and it flags the tax calculation dialog when that dialog is open.
 */
using System.Linq;
using CommonWinSkattFunctions;

namespace Forms
{
    public class P_4314 : WinSkattFormWorksheet
    {
        public P_4314(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        public override void SumAll()
        {

            #region Getting extra fields from L11

            // The year text is compared as a number: "2013" gives 2013 > 2012 and reads form 910's
            // fields, while "2012" or earlier reads the same field suffixes from form 900.
            if (CoreCommonTypes.FormatString.StringToLong(GetXField(410000001)) > CoreCommonTypes.FormatString.StringToLong("2012"))
            {
                // The two fields are copied and locked only when the source form exists and its
                // field 910010011 or 900010011 is 1; otherwise they are unlocked for manual entry
                // and keep whatever they hold.
                if (FormExist(910) && GetField(910010011) == 1)
                {
                    SetReadOnlyOnControls(true, true,
                                              410000049,
                                              410000050);

                    SetField(410000049, GetOneOfTwoValues(910005130, 910000179));
                    SetField(410000050, GetField(910005135));
                }
                else
                {
                    SetReadOnlyOnControls(false, false,
                                              410000049,
                                              410000050);
                }
            }
            else
            {
                if (FormExist(900) && GetField(900010011) == 1)
                {
                    SetReadOnlyOnControls(true, true,
                                              410000049,
                                              410000050);

                    SetField(410000049, GetOneOfTwoValues(900005130, 900000179));
                    SetField(410000050, GetField(900005135));
                }
                else
                {
                    SetReadOnlyOnControls(false, false,
                                              410000049,
                                              410000050);
                }
            }
            #endregion Getting extra fields from L11


            // Set the values for row 140 - 190
            if (IsLinked(410, 661) || IsLinked(410, 662) || IsLinked(410, 414))
            {
                // Totals start at zero on each call and the fields are overwritten afterwards, so
                // repeated calls rebuild the totals rather than add onto earlier results.
                double SumRow140 = 0;
                double SumRow142 = 0;
                double SumRow144 = 0;
                double SumRow152 = 0;
                double SumRow154 = 0;
                double SumRow170 = 0;
                double SumRow180 = 0;
                double SumRow170_2013 = 0;
                double SumRow1742013 = 0;

                if (IsLinked(410, 661))
                {
                    SetReadOnlyOnControls(true, true, 410000020, 410000021, 410000022, 410000023, 410000024, 410000025, 410000027, 410000028);
                    long formNo = 661;
                    // Instances are walked by multiple number, starting from the first and
                    // stopping when the next number is 0; only instances linked to this page's
                    // multiple are counted.
                    long mult = GetFirstMultNoInForm(formNo);
                    while (mult != 0)
                    {
                        if (FormModel.IsLinkedTo(661, mult, 410, GetMultNo()))
                        {
                            // The 010 and 011 flags choose between rows 140/142 and rows 152/154,
                            // and the 900 flag chooses within each pair. For example, 010 set, 900
                            // clear and an amount of 500 adds 500 to row 140, while with 900 set
                            // it would add 500 to row 142. An instance with neither flag still
                            // feeds rows 144 and 180.
                            if (IsXSet(661000010, mult) && !IsXSet(661000900, mult)) // 110-Q-ej signatur, personnumer finns
                                SumRow140 += CoreCommonTypes.CTMath.PosValue(GetField(661000101, mult));

                            if (IsXSet(661000010, mult) && IsXSet(661000900, mult)) // 110-PQ-ej signatur, ej personnummer
                                SumRow142 += CoreCommonTypes.CTMath.PosValue(GetField(661000101, mult));

                            if (IsXSet(661000011, mult) && !IsXSet(661000900, mult)) // 111-Q-ej signatur, personnumer finns
                                SumRow152 += CoreCommonTypes.CTMath.PosValue(GetField(661000101, mult));

                            if (IsXSet(661000011, mult) && IsXSet(661000900, mult)) // 111-PQ-ej signatur, ej personnummer
                                SumRow154 += CoreCommonTypes.CTMath.PosValue(GetField(661000101, mult));

                            SumRow144 += GetField(661000098, mult);   // sru sum 44a + 44b

                            SumRow180 += CoreCommonTypes.CTMath.AbsNegValue(GetField(661000089, mult));  /* -Restskatt*/
                        }
                        mult = GetNextMultNoInForm(formNo, mult);
                    }
                }
                else
                {
                    SetReadOnlyOnControls(false, false, 410000020, 410000021, 410000022, 410000023, 410000024, 410000025, 410000027, 410000028);
                }

                if (IsLinked(410, 662))
                {
                    // The 662 branch locks the same fields as 661 plus 070 and 071. If only 661 is
                    // linked, the else branch here unlocks only 070 and 071, so the shared fields
                    // stay locked.
                    SetReadOnlyOnControls(true, true, 410000020, 410000021, 410000022, 410000023, 410000024, 410000025, 410000027, 410000028, 410000070, 410000071);
                    long formNo = 662;
                    long mult = GetFirstMultNoInForm(formNo);
                    while (mult != 0)
                    {
                        if (FormModel.IsLinkedTo(662, mult, 410, GetMultNo()))
                        {
                            // Form 662 is classified exactly as 661, so both forms feed the same
                            // row totals; only 662 adds 662000051 to the 174 total.
                            if (IsXSet(662000010, mult) && !IsXSet(662000900, mult))
                                SumRow140 += CoreCommonTypes.CTMath.PosValue(GetField(662000101, mult));

                            if (IsXSet(662000010, mult) && IsXSet(662000900, mult))
                                SumRow142 += CoreCommonTypes.CTMath.PosValue(GetField(662000101, mult));

                            if (IsXSet(662000011, mult) && !IsXSet(662000900, mult))
                                SumRow152 += CoreCommonTypes.CTMath.PosValue(GetField(662000101, mult));

                            if (IsXSet(662000011, mult) && IsXSet(662000900, mult))
                                SumRow154 += CoreCommonTypes.CTMath.PosValue(GetField(662000101, mult));

                            SumRow144 += GetField(662000098, mult);   // sru sum 44a + 44b

                            SumRow180 += CoreCommonTypes.CTMath.AbsNegValue(GetField(662000089, mult));  /* -Restskatt*/

							// 20130613, adding additional row calculations
                            SumRow1742013 += GetField(662000051, mult);   // skatt bokförd i utländsk rörelse
                        }
                        mult = GetNextMultNoInForm(formNo, mult);
                    }
                }
                else if (IsLinked(410, 661))
                {
                    SetReadOnlyOnControls(false, false, 410000070, 410000071);
                }
                else
                {
                    SetReadOnlyOnControls(false, false, 410000020, 410000021, 410000022, 410000023, 410000024, 410000025, 410000027, 410000028, 410000070, 410000071);
                }

                if (IsLinked(410, 414))
                {
                    SetReadOnlyOnControls(true, true, 410000020, 410000021, 410000022, 410000023, 410000024);
                    long formNo = 414;
                    long mult = GetFirstMultNoInForm(formNo);
                    while (mult != 0)
                    {
                        // Form 414 uses two other flags: neither set goes to 140, only 901 goes to
                        // 142, only 900 goes to 152, and both go to 154. This branch locks only
                        // fields 020–024.
                        if (FormModel.IsLinkedTo(formNo, mult, 410, GetMultNo()))
                        {
                            if (!IsXSet(414000900, mult) && !IsXSet(414000901, mult)) // QR 140 row ej sign, ej personnummer
                                SumRow140 += CoreCommonTypes.CTMath.PosValue(GetField(414000035, mult));

                            if (!IsXSet(414000900, mult) && IsXSet(414000901, mult)) // PQ 142 row ej signatur
                                SumRow142 += CoreCommonTypes.CTMath.PosValue(GetField(414000035, mult));

                            if (IsXSet(414000900, mult) && !IsXSet(414000901, mult)) // QR 152 row ej sign
                                SumRow152 += CoreCommonTypes.CTMath.PosValue(GetField(414000035, mult));

                            if (IsXSet(414000900, mult) && IsXSet(414000901, mult))
                                SumRow154 += CoreCommonTypes.CTMath.PosValue(GetField(414000035, mult));

                            SumRow144 += GetField(414000012, mult);   // sru sum  
                        }
                        mult = GetNextMultNoInForm(formNo, mult);
                    }
                }
                else if (!IsLinked(410, 661) && !IsLinked(410, 662))
                {
                    SetReadOnlyOnControls(false, false, 410000020, 410000021, 410000022, 410000023, 410000024);
                }
                // Set the sum of the fields
                if (IsLinked(410, 662))
                {
                    SetField(410000070, SumRow170_2013);
                    SetField(410000071, SumRow1742013);
                }

                if (IsLinked(410, 661) || IsLinked(410, 662))
                {
                    SetField(410000025, SumRow152);
                    SetField(410000027, SumRow170);
                    SetField(410000028, SumRow180);
                }

                SetField(410000020, SumRow140);
                SetField(410000021, SumRow142);
                SetField(410000022, SumRow144);
                SetField(410000023, SumRow152);
                SetField(410000024, SumRow154);

            }
            else
            {
                // Unlock fields if no linked forms
                SetReadOnlyOnControls(false, false, 410000020, 410000021, 410000022, 410000023, 410000024, 410000025, 410000027, 410000028, 410000070, 410000071);
            }
            // Page-two totals are refreshed after the row totals on every call, whether or not any
            // form is linked.
            GetValuesToPage2FromForms();
            // The recalculation flag is set only while the dialog is open, so a closed dialog is
            // not asked to recompute.
            if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
            }
        }

        /// <summary>
        /// Reads field 074 of each linked 661 and 662 instance into two totals, with NegValue
        /// feeding the debit total and PosValue the credit total. The debit total is written
        /// through AbsValue to 410005071 and the credit total to 410005075. With neither form
        /// linked, both fields are left as they are.
        /// </summary>
        public void GetValuesToPage2FromForms()
        {
            if (IsLinked(410, 661) || IsLinked(410, 662))
            {
                double SumDebetRow410005071 = 0;
                double SumCreditRow410005075 = 0;

                if (IsLinked(410, 661))
                {
                    long formNo = 661;
                    long mult = GetFirstMultNoInForm(formNo);
                    while (mult != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, mult, 410, GetMultNo()))
                        {
                            SumDebetRow410005071 += CoreCommonTypes.CTMath.NegValue(GetField(661000074, mult));
                            SumCreditRow410005075 += CoreCommonTypes.CTMath.PosValue(GetField(661000074, mult));
                        }
                        mult = GetNextMultNoInForm(formNo, mult);
                    }
                }
                if (IsLinked(410, 662))
                {
                    long formNo = 662;
                    long mult = GetFirstMultNoInForm(formNo);
                    while (mult != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, mult, 410, GetMultNo()))
                        {
                            SumDebetRow410005071 += CoreCommonTypes.CTMath.NegValue(GetField(662000074, mult));
                            SumCreditRow410005075 += CoreCommonTypes.CTMath.PosValue(GetField(662000074, mult));
                        }
                        mult = GetNextMultNoInForm(formNo, mult);
                    }
                }
                // AbsValue is applied to the finished debit total, after every instance has been
                // added, rather than to each instance's value.
                SetField(410005071, CoreCommonTypes.CTMath.AbsValue(SumDebetRow410005071));
                SetField(410005075, SumCreditRow410005075);
            }

        }
    }
}
