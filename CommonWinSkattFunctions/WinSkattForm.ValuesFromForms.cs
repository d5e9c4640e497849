/*
 * Fills one summary form, chosen by a page number, with values copied and combined from a linked
 * source return, or else runs a set of helper routines that gather the values another way.
 * GetValuesFromForms switches on the page: pages 1 and 2 fill forms 900 and 910 from form 102,
 * pages 3 and 4 fill 905 and 915 from form 135, and pages 5 and 6 fill 920 and 925 from form 190.
 * Each branch acts only when its target form exists. It takes the direct copy path only when a
 * text field of the target holds INK1, INK2 or INK3 and the source form exists; otherwise it calls
 * a fixed sequence of helpers with a code string for that page. All reads and writes go through
 * GetField, GetXField and SetField by numeric field id, and some later formulas read fields this
 * method has just set, so the order of the writes matters.
 */
namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : CoreMainForm.MainForm
    {

        /// <summary>
        /// Takes the page to fill and returns nothing; its only effect is on the target form's
        /// fields. On the direct path each page reads its source form at multiple 1, the second
        /// argument of GetField, while form 535 is walked across all of its multiples. Pages that
        /// pair up (1 and 2, 3 and 4, 5 and 6) follow the same steps into different target field
        /// families, with a few differences in the formulas of pages 1 and 2.
        /// </summary>
        public void GetValuesFromForms(long pageNo)
        {
            double totalfmb;
            // Accumulates with +=, so each branch resets it to 0 before summing into it.
            double l4301fmb;
            // Loop state for walking form 535: the form id, the current multiple number (0 ends
            // the walk) and the field id being read on that multiple.
            long frmCount, multNo, fieldprefix;

            //1407 vbl
            double tmp1407;

            // Only pages 1 to 6 have a case; any other page number matches none and leaves every
            // form unchanged.
            switch (pageNo)
            {
                case 1:
                    // Page 1 does nothing unless form 900 exists. The direct copy below needs text
                    // field 900010037 to equal "INK1" exactly and form 102 to exist; any other
                    // text, including an empty one, sends the page to the helper sequence in the
                    // else branch.
                    if (this.FormExist(900))
                    {
                        //BLINK1
                        if (this.GetXField(900010037) == "INK1" && FormExist(102))
                        {
                            //Om 4.1 överförts från 4.3 NY ska bara Exportsärskilt avdrag kunna fyllas i
                            //om 4.1 fyllts i manuellt ska all uppgifter fyllas i
                            totalfmb = 0;
                            // Starts the total at zero before the 535 loop or the fallback adds
                            // into it.
                            l4301fmb = 0;

                            //Summera ev bidrag i inkomstdeklarationen INK2S
                            if (FormModel.IsLinkedTo(535, this.GetFirstMultNoInForm(535), 102))
                            {
                                frmCount = 535;
                                // The first multiple number starts the walk; if it is 0 the while
                                // loop below never runs and the total stays 0.
                                multNo = this.GetFirstMultNoInForm(frmCount);

                                while (multNo != 0)
                                {
                                    // Visits every third field id from 535000004 to 535000025,
                                    // eight fields per multiple (…004, 007, 010, 013, 016, 019,
                                    // 022, 025). A value is added only when it is below 1000, so
                                    // zero and negative values count too. Example: values 400,
                                    // 1500 and 999 on one multiple add 1399.
                                    for (fieldprefix = 535000004; fieldprefix <= 535000025; fieldprefix = fieldprefix + 3)
                                    {
                                        //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                        if (this.GetField(fieldprefix, multNo) < 1000)
                                        {
                                            l4301fmb += this.GetField(fieldprefix, multNo);
                                        }
                                    }
                                    // Moves to the next multiple; the walk stops once the returned
                                    // number is 0.
                                    multNo = this.GetNextMultNoInForm(frmCount, multNo);
                                }
                            }
                            else
                            {
                                // Fallback when the first 535 multiple is not linked to 102: the
                                // same under-1000 rule is applied to three fields of form 102, but
                                // only when 102 is the main form; otherwise the total stays 0.
                                if (GetMainForm() == 102)
                                {
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102000027, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102000027, 1);
                                    }
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102005028, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102005028, 1);
                                    }
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102005029, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102005029, 1);
                                    }
                                }
                            }

                            // When field 900000141 holds 1, field 900000124 keeps its current
                            // value. Otherwise it is overwritten with the sum from form 535, or
                            // from return 102 when form 535 is not linked.
                            if (this.GetField(900000141, 1) != 1)
                            {
                                this.SetField(900000124, l4301fmb);
                            }

                            // Every copy from form 102 below runs only when 102 is the main form;
                            // if it is not, page 1 writes at most 900000124 above.
                            if (GetMainForm() == 102)
                            {
                                this.SetField(900000093, false); // Inga brister i deklarationen konstaterade
                                // The two fixed strings go into 900000112 and 900000113 only while
                                // 900000112 is empty, so a value already entered there is kept,
                                // together with whatever 900000113 holds.
                                if (this.GetXField(900000112).Length == 0)
                                {
                                    this.SetField(900000112, "20031210");
                                    this.SetField(900000113, "20040312");
                                }


                                //Om INK2SN är vald ska underlaget för avkastningsskatt hämtas här
                                if (IsLinked(102, 266) || IsLinked(102, 265))
                                {
                                    this.SetField(900005034, this.GetField(102000908, 1));
                                }

                                // Adds 102000706 and 102000723 and passes the sum through
                                // CTMath.RoundDown with a first argument of 1 before storing it.
                                this.SetField(900000027, CoreCommonTypes.CTMath.RoundDown(1, this.GetField(102000706, 1) + this.GetField(102000723, 1)));

                                //Om INK2S är vald ska lämnade ev investeringsavdrag hämtas här
                                if (IsLinked(102, 535))
                                {
                                    this.SetField(900005032, this.GetField(102000925, 1));
                                }

                                this.SetField(900000010, this.GetField(102000029, 1));
                                // The same GetOneOfTwoValues pair (102000020/102000021) also feeds
                                // 900010103 and the total built below.
                                this.SetField(900000012, GetOneOfTwoValues(102000020, 102000021, 1));

                                this.SetField(900000017, this.GetField(102000960, 1));

                                // This reuses l4301fmb as a fresh total. The sum has
                                // already been written to 900000124 above, so this reset must come
                                // after that write.
                                l4301fmb = 0;
                                //lägg in sparat värde 4301
                                l4301fmb = this.GetOneOfTwoValues(102000010, 102000011, 1);
                                // Builds the total from seven parts in a fixed order: six
                                // GetOneOfTwoValues pairs and field 102000029. Lines writing
                                // 900010101 to 900010107 store the same seven parts one by one in
                                // this order, so those fields add up to 900000135.
                                l4301fmb += this.GetOneOfTwoValues(102000012, 102000013, 1);
                                l4301fmb += this.GetOneOfTwoValues(102000020, 102000021, 1);
                                l4301fmb += this.GetOneOfTwoValues(102000022, 102000023, 1);
                                l4301fmb += this.GetOneOfTwoValues(102000024, 102000025, 1);
                                l4301fmb += this.GetOneOfTwoValues(Tp.F102F000027, Tp.F102F000028, 1);
                                l4301fmb += this.GetField(102000029, 1);

                                // The total goes to 900000135, and the raw fields 102000014, 016,
                                // 017 and 018 are stored unchanged; the formula for 900000158
                                // below instead uses 102000014 and 102000018 only above 10000 and
                                // 5000.
                                this.SetField(900000135, l4301fmb);
                                this.SetField(900000136, this.GetField(102000014, 1));
                                this.SetField(900000137, this.GetField(102000016, 1));
                                this.SetField(900000138, this.GetField(102000017, 1));
                                this.SetField(900000139, this.GetField(102000018, 1));

                                // 900000018 holds the sum of 102005028 and 102005029, while
                                // 900000021 holds 102005029 alone.
                                this.SetField(900000018, this.GetField(102005028, 1) + this.GetField(102005029, 1));
                                this.SetField(900000019, this.GetField(102005034, 1) + this.GetField(102005035, 1));
                                this.SetField(900000021, this.GetField(102005029, 1));
                                // The difference 102005039 minus 102005040 goes through
                                // CTMath.PosValue before it is stored.
                                this.SetField(900000106, CoreCommonTypes.CTMath.PosValue(this.GetField(102005039, 1) - this.GetField(102005040, 1)));
                                this.SetField(900000020, this.GetField(102005080, 1) + this.GetOneOfTwoValues(102000032, 102000033, 1));

                                // Each part of the 900000135 total is stored on its own, in the
                                // same order as the summing lines above.
                                this.SetField(900010101, GetOneOfTwoValues(102000010, 102000011, 1));
                                this.SetField(900010102, GetOneOfTwoValues(102000012, 102000013, 1));
                                this.SetField(900010103, GetOneOfTwoValues(102000020, 102000021, 1));
                                this.SetField(900010104, GetOneOfTwoValues(102000022, 102000023, 1));
                                this.SetField(900010105, GetOneOfTwoValues(102000024, 102000025, 1));
                                this.SetField(900010106, GetOneOfTwoValues(Tp.F102F000027, Tp.F102F000028, 1));
                                this.SetField(900010107, this.GetField(102000029, 1));

                                // Adds 102000049 scaled by the fixed factor 0.7333333333333333 to
                                // 102000961; for example 3000 in 102000049 adds about 2200.
                                this.SetField(900000022, this.GetField(102000961, 1) + this.GetField(102000049, 1) * 0.7333333333333333);
                                this.SetField(900000100, this.GetOneOfTwoValues(102000022, 102000023, 1));
                                this.SetField(900000061, CoreCommonTypes.CTMath.PosValue(this.GetField(102005043, 1)));
                                this.SetField(900000074, CoreCommonTypes.CTMath.PosValue(this.GetField(102005058, 1)));

                                // Sums two SumSpecialFieldsOnAllMultiples calls, one over a range
                                // of form 187 and one over a range of form 196, both with 102 as
                                // the first argument. The formulas for 900000158 and 900000126
                                // read 900000071 back, so this write has to stay above them.
                                this.SetField(900000071, SumSpecialFieldsOnAllMultiples(102, 187, 187000023, 187005072, "", 0) + SumSpecialFieldsOnAllMultiples(102, 196, 196000011, 196000048, "", 0));
                                // 900000034 gets the same sum as 900000071. The formula after it
                                // for 900000158 adds four 102 fields and two GetOneOfTwoValues
                                // pairs reduced by 102000946 and 102000947. It then subtracts the
                                // parts of 102000014 above 10000 and 102000018 above 5000, plus
                                // 102000016, 102000017, the 032/033 pair, 102005080, 900000120 and
                                // the smaller of 900000071 and 102005028 + 102005029.
                                this.SetField(900000034, SumSpecialFieldsOnAllMultiples(102, 187, 187000023, 187005072, "", 0) + SumSpecialFieldsOnAllMultiples(102, 196, 196000011, 196000048, "", 0));

                                //Beräkning enligt ny inkomstskatt berörda lagändringar 2007/12/01 oavsett skogskontovariant
                                this.SetField(900000158, CoreCommonTypes.CTMath.PosValue(this.GetField(102005028, 1) + this.GetField(102005029, 1) + this.GetField(102000929, 1) + this.GetField(102000928, 1) + CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000027, 102000028, 1) - this.GetField(102000946, 1)) + CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000024, 102000025, 1) - this.GetField(102000947, 1)) - CoreCommonTypes.CTMath.MaxValue(0, this.GetField(102000014, 1) - 10000) - this.GetField(102000016, 1) - this.GetField(102000017, 1) - CoreCommonTypes.CTMath.MaxValue(0, this.GetField(102000018, 1) - 5000) - GetOneOfTwoValues(102000032, 102000033, 1) - (this.GetField(102005080, 1) + this.GetField(900000120, 1) + CoreCommonTypes.CTMath.MinValue(this.GetField(900000071, 1), this.GetField(102005028, 1) + this.GetField(102005029, 1)))));

                                //Ur overfl
                                var paid_deficit = CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000010, 102000011, 1) - this.GetField(102000981, 1));
                                // paid_deficit is the 010/011 value less 102000981, and
                                // not_paid_deficit is 102000016 + 102000018 less the 012/013 value
                                // and 5000, each passed through PosValue. Example: 8000 and 2000
                                // give 6000; 3000 + 4000 − 1000 − 5000 gives 1000.
                                var not_paid_deficit = CoreCommonTypes.CTMath.PosValue(this.GetField(102000016, 1) + this.GetField(102000018, 1) - this.GetOneOfTwoValues(102000012, 102000013, 1) - 5000);
                                // Stores the first amount less the second, through PosValue; with
                                // the example above 6000 − 1000 writes 5000 to 900000123.
                                this.SetField(900000123, CoreCommonTypes.CTMath.PosValue(paid_deficit - not_paid_deficit));

                                // Keeps the 102000981 value that was subtracted in paid_deficit.
                                this.SetField(900000169, this.GetField(102000981, 1));
                                //Beräkning enligt ny inkomstskatt berörda lagändringar 2007/12/01 oavsett skogskontovariant
                                this.SetField(900000126, CoreCommonTypes.CTMath.MaxValue(this.GetField(102005028, 1) + this.GetField(102005029, 1), this.GetField(900000071, 1)) + CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000027, 102000028, 1)));

                                // Straight copies from form 102 into the 900 family, one field
                                // each.
                                this.SetField(900000025, this.GetField(102005042, 1));
                                this.SetField(900000052, this.GetField(102000080, 1));
                                this.SetField(900000082, this.GetField(102000083, 1));
                                this.SetField(900000054, this.GetField(102000089, 1));
                                this.SetField(900000051, this.GetField(102005125, 1));
                                this.SetField(900000055, this.GetField(102005120, 1));
                                this.SetField(900000056, this.GetField(102005123, 1));
                                this.SetField(900000073, this.GetField(102005129, 1));
                                this.SetField(900000072, this.GetField(102005132, 1));
                                this.SetField(900000171, this.GetField(102005134, 1));
                                this.SetField(900000170, this.GetField(102005136, 1));
                                // Defaults before the checkbox logic: 900000132 is 0 and 900000107
                                // is 1 unless a branch below changes them.
                                this.SetField(900000132, 0);
                                this.SetField(900000107, 1);

                                // When 102000092 is nonzero it is the amount for 900000132, copied
                                // only if 102000035 is "X", and 102000931 alone decides 900000107.
                                // Example: 500 with both boxes "X" gives 900000132 = 500 and
                                // 900000107 = 0.
                                if (this.GetField(102000092, 1) != 0)
                                {
                                    if (this.GetXField(102000035, 1) == "X")
                                    {
                                        this.SetField(900000132, this.GetField(102000092, 1));
                                    }

                                    if (this.GetXField(102000931, 1) == "X")
                                    {
                                        this.SetField(900000107, 0);
                                    }
                                    else
                                    {
                                        this.SetField(900000107, 1);
                                    }
                                }
                                else
                                {
                                    // With 102000092 at zero, box 102000930 picks 102000080 as the
                                    // amount and sets 900000107 to 1.
                                    if (this.GetXField(102000930, 1) == "X")
                                    {
                                        if (this.GetXField(102000035, 1) == "X")
                                        {
                                            this.SetField(900000132, this.GetField(102000080, 1));
                                        }

                                        this.SetField(900000107, 1);
                                    }

                                    // This test runs after the 930 test, so when both boxes hold
                                    // "X" the amount becomes 102000083 and 900000107 ends at 0.
                                    // With neither box ticked, the defaults of 0 and 1 stay.
                                    if (this.GetXField(102000931, 1) == "X")
                                    {
                                        if (this.GetXField(102000035, 1) == "X")
                                        {
                                            this.SetField(900000132, this.GetField(102000083, 1));
                                        }

                                        this.SetField(900000107, 0);
                                    }
                                }


                                // The same pair of values also feeds the 900000135 total and
                                // 900010106.
                                this.SetField(900000024, GetOneOfTwoValues(Tp.F102F000027, Tp.F102F000028, 1));
                                this.SetField(900000026, this.GetField(102005041, 1));

                                // Adds 102005059 to the value of the 102000091/102000063 pair.
                                this.SetField(900000060, this.GetOneOfTwoValues(102000091, 102000063, 1) + this.GetField(102005059, 1));
                                this.SetField(900000095, GetOneOfTwoValues(102000061, 102000062, 1));

                                // 900000028 holds the first two parts of the 900000135 total added
                                // together.
                                this.SetField(900000028, GetOneOfTwoValues(102000010, 102000011, 1) + GetOneOfTwoValues(102000012, 102000013, 1));
                                this.SetField(900000035, this.GetField(102005110, 1));
                                this.SetField(900000036, this.GetField(102005111, 1));

                                // Copies 900000148 to 900000157 from form 102, one pair or single
                                // field each; none of them is combined with another.
                                this.SetField(900000148, GetOneOfTwoValues(102000040, 102000041, 1));
                                this.SetField(900000149, this.GetField(102000046, 1));
                                this.SetField(900000150, GetOneOfTwoValues(102000050, 102000051, 1));
                                this.SetField(900000151, this.GetField(102000056, 1));
                                this.SetField(900000152, GetOneOfTwoValues(102000042, 102000043, 1));
                                this.SetField(900000153, GetOneOfTwoValues(102000057, 102000058, 1));
                                this.SetField(900000154, this.GetField(102005070, 1));
                                this.SetField(900000155, this.GetField(102005071, 1));
                                this.SetField(900000156, GetOneOfTwoValues(102000047, 102000048, 1));
                                this.SetField(900000157, GetOneOfTwoValues(102000064, 102000065, 1));

                                // 102000049 is stored raw here, while 900000022 above uses it
                                // scaled.
                                this.SetField(900000172, this.GetField(102000049, 1));
                                this.SetField(900000173, this.GetField(102000052, 1));
                                this.SetField(900000174, this.GetField(102000066, 1));
                                this.SetField(900000175, this.GetField(102000067, 1));

                                // 102000998 is copied as it is.
                                this.SetField(900000159, this.GetField(102000998, 1));
                                // Values below 2000 are stored as 0, others unchanged: 1500 writes
                                // 0, 2500 writes 2500. Exactly 2000 is kept.
                                if (this.GetField(102000044, 1) < 2000)
                                    this.SetField(900010109, 0);
                                else
                                    this.SetField(900010109, this.GetField(102000044, 1));
                            }
                        }
                        else
                        {
                            // Helper path for page 1: InitializeValues is called first, then five
                            // GetValuesFrom… routines, all given the code "SB"; page 2 runs the
                            // same sequence with "SBNE".
                            InitializeValues("SB");
                            GetValuesFrom4301("SB");
                            GetValuesFrom4302("SB");
                            GetValuesFrom4620("SB");
                            GetValuesFrom4314toSB("SB");
                            GetValuesFrom4314NYtoSB("SB");
                        }
                    }
                    // Page 1 ends here whichever path ran, or at once when form 900 is missing.
                    break;

                case 2:
                    // Page 2 follows page 1's steps into the 910 family: form 910 must exist,
                    // 910010037 must equal "INK1" and form 102 must exist for the direct copy.
                    if (this.FormExist(910))
                    {
                        //BLINK1
                        if (this.GetXField(910010037) == "INK1" && FormExist(102))
                        {
                            //Om 4.1 överförts från 4.3 NY ska bara Exportsärskilt avdrag kunna fyllas i
                            //om 4.1 fyllts i manuellt ska all uppgifter fyllas i
                            totalfmb = 0;
                            // Reset before summing, as on page 1.
                            l4301fmb = 0;

                            //Summera ev bidrag i inkomstdeklarationen INK2S
                            if (FormModel.IsLinkedTo(535, this.GetFirstMultNoInForm(535), 102))
                            {
                                frmCount = 535;
                                multNo = this.GetFirstMultNoInForm(frmCount);

                                while (multNo != 0)
                                {
                                    // Same eight-field walk as page 1: every third id from
                                    // 535000004 to 535000025 on each multiple, adding only values
                                    // under 1000.
                                    for (fieldprefix = 535000004; fieldprefix <= 535000025; fieldprefix = fieldprefix + 3)
                                    {
                                        //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                        if (this.GetField(fieldprefix, multNo) < 1000)
                                        {
                                            l4301fmb += this.GetField(fieldprefix, multNo);
                                        }
                                    }
                                    // Stops when the next multiple number is 0.
                                    multNo = this.GetNextMultNoInForm(frmCount, multNo);
                                }
                            }
                            else
                            {
                                // Same fallback to three form 102 fields as on page 1, again only
                                // when 102 is the main form.
                                if (GetMainForm() == 102)
                                {
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102000027, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102000027, 1);
                                    }
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102005028, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102005028, 1);
                                    }
                                    //Endast rättighetsvärden skall lyftas in i inkomstdeklarationen
                                    if (this.GetField(102005029, 1) < 1000)
                                    {
                                        l4301fmb += this.GetField(102005029, 1);
                                    }
                                }
                            }

                            // When field 910000141 holds 1, field 910000124 keeps its current
                            // value. Otherwise it is overwritten with the sum from form 535, or
                            // from return 102 when form 535 is not linked.
                            if (this.GetField(910000141, 1) != 1)
                            {
                                this.SetField(910000124, l4301fmb);
                            }

                            // As on page 1, the copies below need 102 as the main form.
                            if (GetMainForm() == 102)
                            {
                                this.SetField(910000093, false); // Inga brister i deklarationen konstaterade
                                // The fixed strings are written only while 910000112 is empty.
                                if (this.GetXField(910000112).Length == 0)
                                {
                                    this.SetField(910000112, "20031210");
                                    this.SetField(910000113, "20040312");
                                }


                                //Om INK2SN är vald ska underlaget för avkastningsskatt hämtas här
                                if (IsLinked(102, 266) || IsLinked(102, 265))
                                {
                                    this.SetField(910005034, this.GetField(102000908, 1));
                                }

                                // Same rounding of 102000706 + 102000723 as page 1, into
                                // 910000027.
                                this.SetField(910000027, CoreCommonTypes.CTMath.RoundDown(1, this.GetField(102000706, 1) + this.GetField(102000723, 1)));

                                //Om INK2S är vald ska lämnade ev investeringsavdrag hämtas här
                                if (IsLinked(102, 535))
                                {
                                    this.SetField(910005032, this.GetField(102000925, 1));
                                }

                                this.SetField(910000010, this.GetField(102000029, 1));
                                this.SetField(910000012, GetOneOfTwoValues(102000020, 102000021, 1));

                                // tmpTot4298_1409 is fixed at 0 here and is one of the two inputs
                                // to lss_1409.
                                double tmpTot4298_1409 = 0;

                                double l4299_tmp = this.GetField(102000014, 1);
                                // period_1409 is the part of 102000014 above 10000; for 14000 it
                                // is 4000, and for 9000 the difference −1000 goes through PosValue
                                // and MaxValue with 0.
                                double period_1409 = CoreCommonTypes.CTMath.MaxValue(0, CoreCommonTypes.CTMath.PosValue(l4299_tmp - 10000));
                                // lss_1409 is the smaller of tmpTot4298_1409 and period_1409; with
                                // period_1409 at 4000 and tmpTot4298_1409 at 0 it is 0.
                                double lss_1409 = CoreCommonTypes.CTMath.MinValue(tmpTot4298_1409, period_1409);

                                // 910000017 is 102000960 plus lss_1409, where page 1 copies
                                // 102000960 alone.
                                this.SetField(910000017, this.GetField(102000960, 1) + lss_1409);

                                // Page 2 keeps this total in its own variable, so l4301fmb here
                                // only feeds 910000124.
                                double tmpl4301 = 0;
                                //lägg in sparat värde 4301
                                tmpl4301 = GetOneOfTwoValues(102000010, 102000011, 1);
                                tmpl4301 += GetOneOfTwoValues(102000012, 102000013, 1);
                                tmpl4301 += GetOneOfTwoValues(102000020, 102000021, 1);
                                tmpl4301 += GetOneOfTwoValues(102000022, 102000023, 1);
                                tmpl4301 += GetOneOfTwoValues(102000024, 102000025, 1);
                                tmpl4301 += GetOneOfTwoValues(102000027, 102000028, 1);
                                tmpl4301 += this.GetField(102000029, 1);

                                // The seven-part total goes to 910000135 and the four raw fields
                                // to 910000136–139, as on page 1.
                                this.SetField(910000135, tmpl4301);
                                this.SetField(910000136, this.GetField(102000014, 1));
                                this.SetField(910000137, this.GetField(102000016, 1));
                                this.SetField(910000138, this.GetField(102000017, 1));
                                this.SetField(910000139, this.GetField(102000018, 1));

                                // Sums and the PosValue difference from form 102, as for the
                                // matching 900 fields.
                                this.SetField(910000018, this.GetField(102005028, 1) + this.GetField(102005029, 1));
                                this.SetField(910000019, this.GetField(102005034, 1) + this.GetField(102005035, 1));
                                this.SetField(910000106, CoreCommonTypes.CTMath.PosValue(this.GetField(102005039, 1) - this.GetField(102005040, 1)));
                                this.SetField(910000020, this.GetField(102005080, 1) + this.GetOneOfTwoValues(102000032, 102000033, 1));

                                // Stores the seven parts one by one in the same order as tmpl4301,
                                // so they add up to 910000135.
                                this.SetField(910010101, GetOneOfTwoValues(102000010, 102000011, 1));
                                this.SetField(910010102, GetOneOfTwoValues(102000012, 102000013, 1));
                                this.SetField(910010103, GetOneOfTwoValues(102000020, 102000021, 1));
                                this.SetField(910010104, GetOneOfTwoValues(102000022, 102000023, 1));
                                this.SetField(910010105, GetOneOfTwoValues(102000024, 102000025, 1));
                                this.SetField(910010106, GetOneOfTwoValues(102000027, 102000028, 1));
                                this.SetField(910010107, this.GetField(102000029, 1));

                                // Same scaled sum as page 1: 102000961 plus 102000049 times
                                // 0.7333333333333333.
                                this.SetField(910000022, this.GetField(102000961, 1) + this.GetField(102000049, 1) * 0.7333333333333333);
                                this.SetField(910000100, this.GetOneOfTwoValues(102000022, 102000023, 1));
                                this.SetField(910000061, CoreCommonTypes.CTMath.PosValue(this.GetField(102005043, 1)));
                                this.SetField(910000074, CoreCommonTypes.CTMath.PosValue(this.GetField(102005058, 1)));

                                // Same two SumSpecialFieldsOnAllMultiples calls as page 1;
                                // 910000071 must be written before the formulas for 910000158 and
                                // 910000126 read it.
                                this.SetField(910000071, SumSpecialFieldsOnAllMultiples(102, 187, 187000023, 187005072, "", 0) + SumSpecialFieldsOnAllMultiples(102, 196, 196000011, 196000048, "", 0));
                                // The 910000158 formula after this line is shorter than page 1's:
                                // it adds 102005028, 102005029 and 102000928, subtracts the same
                                // threshold parts, single fields and pair, and subtracts 910000071
                                // in full rather than the smaller of it and 102005028 + 102005029.
                                this.SetField(910000034, SumSpecialFieldsOnAllMultiples(102, 187, 187000023, 187005072, "", 0) + SumSpecialFieldsOnAllMultiples(102, 196, 196000011, 196000048, "", 0));

                                //Beräkning enligt ny inkomstskatt berörda lagändringar 2007/12/01 oavsett skogskontovariant
                                this.SetField(910000158, CoreCommonTypes.CTMath.PosValue(
                                                            this.GetField(102005028, 1) +
                                                            this.GetField(102005029, 1) +
                                                            this.GetField(102000928, 1) -

                                                        //ny lagstiftning 2014-03-04
                                                        CoreCommonTypes.CTMath.MaxValue(0, this.GetField(102000014, 1) - 10000) - this.GetField(102000016, 1) - this.GetField(102000017, 1) -

                                                        CoreCommonTypes.CTMath.MaxValue(0, this.GetField(102000018, 1) - 5000) -

                                                        GetOneOfTwoValues(102000032, 102000033, 1) -
                                                        (this.GetField(102005080, 1) +
                                                        this.GetField(910000120, 1) +

                                                        this.GetField(910000071, 1)
                                                        )


                                                        ));


                                // Unlike page 1, the second amount has no 102000018 term, and the
                                // difference is passed to RoundDown with 100. Example: 8000 − 2000
                                // = 6000, and 3000 − 1000 − 5000 through PosValue gives 0, so
                                // RoundDown receives 6000.
                                var val = CoreCommonTypes.CTMath.RoundDown(100, CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000010, 102000011, 1) - this.GetField(102000981, 1)) - CoreCommonTypes.CTMath.PosValue(this.GetField(102000016, 1) - this.GetOneOfTwoValues(102000012, 102000013, 1) - 5000));

                                // val goes through PosValue before it is stored.
                                this.SetField(910000123, CoreCommonTypes.CTMath.PosValue(val));

                                // Keeps the 102000981 value that the val formula subtracts.
                                this.SetField(910000169, this.GetField(102000981, 1));
                                //Beräkning enligt ny inkomstskatt berörda lagändringar 2007/12/01 oavsett skogskontovariant
                                this.SetField(910000126, CoreCommonTypes.CTMath.MaxValue(this.GetField(102005028, 1) + this.GetField(102005029, 1), this.GetField(910000071, 1)) + CoreCommonTypes.CTMath.PosValue(this.GetOneOfTwoValues(102000027, 102000028, 1)));

                                // Straight copies from form 102 into the 910 family.
                                this.SetField(910000025, this.GetField(102005042, 1));
                                this.SetField(910000052, this.GetField(102000080, 1));
                                this.SetField(910000082, this.GetField(102000083, 1));
                                this.SetField(910000054, this.GetField(102000089, 1));
                                this.SetField(910000051, this.GetField(102005125, 1));
                                this.SetField(910000055, this.GetField(102005120, 1));
                                this.SetField(910000056, this.GetField(102005123, 1));
                                this.SetField(910000073, this.GetField(102005129, 1));
                                this.SetField(910000072, this.GetField(102005132, 1));
                                this.SetField(910000171, this.GetField(102005134, 1));
                                this.SetField(910000170, this.GetField(102005136, 1));
                                // Defaults before the checkbox logic, as on page 1.
                                this.SetField(910000132, 0);
                                this.SetField(910000107, 1);

                                // Same rules as page 1: a nonzero 102000092 becomes the amount
                                // when 102000035 is "X", and 102000931 alone decides 910000107.
                                if (this.GetField(102000092, 1) != 0)
                                {
                                    if (this.GetXField(102000035, 1) == "X")
                                    {
                                        this.SetField(910000132, this.GetField(102000092, 1));
                                    }

                                    if (this.GetXField(102000931, 1) == "X")
                                    {
                                        this.SetField(910000107, 0);
                                    }
                                    else
                                    {
                                        this.SetField(910000107, 1);
                                    }
                                }
                                else
                                {
                                    if (this.GetXField(102000930, 1) == "X")
                                    {
                                        if (this.GetXField(102000035, 1) == "X")
                                        {
                                            this.SetField(910000132, this.GetField(102000080, 1));
                                        }

                                        this.SetField(910000107, 1);
                                    }

                                    // Runs after the 930 test, so 931 wins when both are ticked,
                                    // leaving 102000083 and 0.
                                    if (this.GetXField(102000931, 1) == "X")
                                    {
                                        if (this.GetXField(102000035, 1) == "X")
                                        {
                                            this.SetField(910000132, this.GetField(102000083, 1));
                                        }

                                        this.SetField(910000107, 0);
                                    }
                                }

                                // Same pair as the sixth part of the 910000135 total.
                                this.SetField(910000024, GetOneOfTwoValues(Tp.F102F000027, Tp.F102F000028, 1));
                                this.SetField(910000026, this.GetField(102005041, 1));

                                // 910000060 is the 091/063 pair plus 102005059.
                                this.SetField(910000060, this.GetOneOfTwoValues(102000091, 102000063, 1) + this.GetField(102005059, 1));
                                this.SetField(910000095, GetOneOfTwoValues(102000061, 102000062, 1));

                                // First two parts of the 910000135 total added together.
                                this.SetField(910000028, GetOneOfTwoValues(102000010, 102000011, 1) + GetOneOfTwoValues(102000012, 102000013, 1));
                                this.SetField(910000035, this.GetField(102005110, 1));
                                this.SetField(910000036, this.GetField(102005111, 1));

                                // One-to-one copies into 910000148–157.
                                this.SetField(910000148, GetOneOfTwoValues(102000040, 102000041, 1));
                                this.SetField(910000149, this.GetField(102000046, 1));
                                this.SetField(910000150, GetOneOfTwoValues(102000050, 102000051, 1));
                                this.SetField(910000151, this.GetField(102000056, 1));
                                this.SetField(910000152, GetOneOfTwoValues(102000042, 102000043, 1));
                                this.SetField(910000153, GetOneOfTwoValues(102000057, 102000058, 1));
                                this.SetField(910000154, this.GetField(102005070, 1));
                                this.SetField(910000155, this.GetField(102005071, 1));
                                this.SetField(910000156, GetOneOfTwoValues(102000047, 102000048, 1));
                                this.SetField(910000157, GetOneOfTwoValues(102000064, 102000065, 1));

                                // Raw copies of 102000049, 052, 066 and 067.
                                this.SetField(910000172, this.GetField(102000049, 1));
                                this.SetField(910000173, this.GetField(102000052, 1));
                                this.SetField(910000174, this.GetField(102000066, 1));
                                this.SetField(910000175, this.GetField(102000067, 1));

                                this.SetField(910000159, this.GetField(102000998, 1));
                                // Same threshold as page 1: below 2000 gives 0, otherwise the
                                // value is kept.
                                if (this.GetField(102000044, 1) < 2000)
                                    this.SetField(910010109, 0);
                                else
                                    this.SetField(910010109, this.GetField(102000044, 1));
                            }
                        }
                        else
                        {
                            // Helper path for page 2: the page 1 sequence with the code "SBNE".
                            InitializeValues("SBNE");

                            GetValuesFrom4301("SBNE");
                            GetValuesFrom4302("SBNE");
                            GetValuesFrom4620("SBNE");

                            GetValuesFrom4314toSB("SBNE");
                            GetValuesFrom4314NYtoSB("SBNE");
                        }
                    }
                    // End of page 2.
                    break;

                case 3:
                    // Page 3 acts only when form 905 exists. The direct copy needs 905010003 to be
                    // "INK2" and form 135 to exist; otherwise two GetBS… helpers run with "BS".
                    if (this.FormExist(905))
                    {
                        //BLINK2
                        if (this.GetXField(905010003) == "INK2" && FormExist(135)) //RC:s Systemet
                        {
                            // Zeroes 905000012 and 905000011 on each direct copy; nothing on this
                            // path writes them later.
                            this.SetField(905000012, 0);
                            this.SetField(905000011, 0);

                            // The difference 135000021 − 135000031 is clamped at zero before it is
                            // stored: 500 − 800 writes 0, and 800 − 500 writes 300.
                            tmp1407 = this.GetField(135000021, 1) - this.GetField(135000031, 1);
                            if (tmp1407 < 0)
                                tmp1407 = 0;
                            this.SetField(905000020, tmp1407);

                            // Note the crossed order: 135000023 goes to 905000003 and 135000024 to
                            // 905000002.
                            this.SetField(905000003, this.GetField(135000023, 1));
                            this.SetField(905000002, this.GetField(135000024, 1));

                            // The sign of 135000012 − 135000013 picks the helper: a negative
                            // result goes through RoundUp and any other through RoundDown, both
                            // with 10. Example: 1200 − 1450 = −250 takes RoundUp.
                            tmp1407 = this.GetField(135000012, 1) - this.GetField(135000013, 1);
                            if (tmp1407 < 0)
                                this.SetField(905000001, CoreCommonTypes.CTMath.RoundUp(10, tmp1407));
                            else
                                this.SetField(905000001, CoreCommonTypes.CTMath.RoundDown(10, tmp1407));

                            // One-to-one copies from form 135; the target ids (040–049) do not
                            // follow the order of the source ids.
                            this.SetField(905000040, this.GetField(135000072, 1));
                            this.SetField(905000041, this.GetField(135000074, 1));
                            this.SetField(905000042, this.GetField(135000064, 1));
                            this.SetField(905000049, this.GetField(135000065, 1));
                            this.SetField(905000043, this.GetField(135000052, 1));
                            this.SetField(905000044, this.GetField(135000062, 1));
                            this.SetField(905000045, this.GetField(135000077, 1));
                            this.SetField(905000046, this.GetField(135000082, 1));

                            this.SetField(905000047, this.GetField(135000086, 1));
                            this.SetField(905000048, this.GetField(135000088, 1));

                            // 135000027 and 135000028 go to 905000009 and 905000010.
                            this.SetField(905000009, this.GetField(135000027, 1));
                            this.SetField(905000010, this.GetField(135000028, 1));
                        }
                        else
                        {
                            // GetBSValuesFromForms runs before GetBSValuesFrom4313NY, both with
                            // "BS"; page 4 uses "BSNY".
                            GetBSValuesFromForms("BS");
                            GetBSValuesFrom4313NY("BS");
                        }
                    }
                    break;

                case 4:
                    // Page 4 repeats page 3 for the 915 family, gated on form 915 and the "INK2"
                    // text in 915010003.
                    if (this.FormExist(915))
                    {
                        //BLINK2SN
                        if (this.GetXField(915010003) == "INK2" && FormExist(135)) //RC:s Systemet
                        {
                            var textVersion = this.GetXField(135000007);
                            // Zeroes 915000012 and 915000011, as page 3 does for 905.
                            this.SetField(915000012, 0);
                            this.SetField(915000011, 0);

                            // Clamped difference of 135000021 and 135000031, as on page 3.
                            tmp1407 = this.GetField(135000021, 1) - this.GetField(135000031, 1);
                            if (tmp1407 < 0)
                                tmp1407 = 0;
                            this.SetField(915000020, tmp1407);

                            this.SetField(915000003, this.GetField(135000023, 1));
                            this.SetField(915000002, this.GetField(135000024, 1));

                            // Same sign-based choice between RoundUp and RoundDown with 10.
                            tmp1407 = this.GetField(135000012, 1) - this.GetField(135000013, 1);
                            if (tmp1407 < 0)
                                this.SetField(915000001, CoreCommonTypes.CTMath.RoundUp(10, tmp1407));
                            else
                                this.SetField(915000001, CoreCommonTypes.CTMath.RoundDown(10, tmp1407));

                            // Same one-to-one copies as page 3, into 915 ids.
                            this.SetField(915000040, this.GetField(135000072, 1));
                            this.SetField(915000041, this.GetField(135000074, 1));
                            this.SetField(915000042, this.GetField(135000064, 1));
                            this.SetField(915000049, this.GetField(135000065, 1));
                            this.SetField(915000043, this.GetField(135000052, 1));
                            this.SetField(915000044, this.GetField(135000062, 1));
                            this.SetField(915000045, this.GetField(135000077, 1));
                            this.SetField(915000046, this.GetField(135000082, 1));

                            this.SetField(915000047, this.GetField(135000086, 1));
                            this.SetField(915000048, this.GetField(135000088, 1));

                            // 135000027 and 135000028 go to 915000009 and 915000010.
                            this.SetField(915000009, this.GetField(135000027, 1));
                            this.SetField(915000010, this.GetField(135000028, 1));
                        }
                        else
                        {
                            // Helper path for page 4 with "BSNY".
                            GetBSValuesFromForms("BSNY");
                            GetBSValuesFrom4313NY("BSNY");
                        }
                    }
                    break;

                case 5:
                    //Tex om fel blankett fylles i
                    //BLINK3
                    if (this.FormExist(920))
                    {
                        // Page 5 acts only when form 920 exists; the direct copy needs 920010003
                        // to be "INK3" and form 190 to exist.
                        if (this.GetXField(920010003) == "INK3" && FormExist(190)) //RC:s Systemet
                        {
                            // Text read from 190000010; its first four characters decide which
                            // target field gets the clamped difference below.
                            var taxYear = this.GetXField(190000010);
                            // Both candidate fields are zeroed first, so after the year test
                            // exactly one of them holds the difference and the other is 0.
                            this.SetField(920000012, 0);
                            this.SetField(920000020, 0);

                            // 190000036 − 190000043, clamped at zero like the page 3 difference.
                            tmp1407 = this.GetField(190000036, 1) - this.GetField(190000043, 1);
                            if (tmp1407 < 0)
                                tmp1407 = 0;

                            // An empty text skips the parse and selects 920000020. A non-empty
                            // text needs at least four characters, since Substring(0, 4) throws
                            // otherwise. Example: a text starting "1996" parses to 1996, which is
                            // below 1997, so 920000012 gets the value; "1997" or later goes to
                            // 920000020.
                            if (taxYear.Length != 0 && CoreCommonTypes.FormatString.StringToLong(taxYear.Substring(0, 4)) < 1997)
                                this.SetField(920000012, tmp1407);
                            else
                                this.SetField(920000020, tmp1407);

                            // 190000039 goes to 920000002 and 190000037 to 920000003.
                            this.SetField(920000002, this.GetField(190000039, 1));
                            this.SetField(920000003, this.GetField(190000037, 1));

                            this.SetField(920000001, this.GetField(190000031, 1));

                            // One-to-one copies from form 190 into the 920 fields 040–049.
                            this.SetField(920000040, this.GetField(190000150, 1));
                            this.SetField(920000041, this.GetField(190000160, 1));
                            this.SetField(920000042, this.GetField(190000146, 1));
                            this.SetField(920000049, this.GetField(190000147, 1));
                            this.SetField(920000043, this.GetField(190000140, 1));
                            this.SetField(920000044, this.GetField(190000144, 1));
                            this.SetField(920000045, this.GetField(190000094, 1));
                            this.SetField(920000046, this.GetField(190000104, 1));
                            this.SetField(920000047, this.GetField(190000112, 1));
                            this.SetField(920000048, this.GetField(190000170, 1));

                            // 190000041 and 190000042 go to 920000009 and 920000010.
                            this.SetField(920000009, this.GetField(190000041, 1));
                            this.SetField(920000010, this.GetField(190000042, 1));
                        }
                        else
                        {
                            // Helper path for page 5: three routines in a fixed order, all with
                            // "SS"; page 6 uses "SSNY".
                            GetValuesFrom4620toSS("SS");
                            GetValuesFrom4313toSS("SS");
                            GetValuesFrom4313NYtoSS("SS");
                        }
                    }
                    break;

                case 6:
                    // Page 6 repeats page 5 for the 925 family, gated on form 925 and the "INK3"
                    // text in 925010003.
                    if (this.FormExist(925))
                    {
                        if (this.GetXField(925010003) == "INK3" && FormExist(190)) //RC:s Systemet
                        {
                            // Same four-character year test as page 5, selecting 925000012 or
                            // 925000020.
                            var taxYear = this.GetXField(190000010);
                            this.SetField(925000012, 0);
                            this.SetField(925000020, 0);

                            // Clamped difference of 190000036 and 190000043.
                            tmp1407 = this.GetField(190000036, 1) - this.GetField(190000043, 1);
                            if (tmp1407 < 0)
                                tmp1407 = 0;

                            // An empty text, or a year of 1997 or later, sends the value to
                            // 925000020.
                            if (taxYear.Length != 0 && CoreCommonTypes.FormatString.StringToLong(taxYear.Substring(0, 4)) < 1997)
                                this.SetField(925000012, tmp1407);
                            else
                                this.SetField(925000020, tmp1407);

                            this.SetField(925000002, this.GetField(190000039, 1));
                            this.SetField(925000003, this.GetField(190000037, 1));

                            this.SetField(925000001, this.GetField(190000031, 1));

                            // Same one-to-one copies as page 5, into 925 ids.
                            this.SetField(925000040, this.GetField(190000150, 1));
                            this.SetField(925000041, this.GetField(190000160, 1));
                            this.SetField(925000042, this.GetField(190000146, 1));
                            this.SetField(925000049, this.GetField(190000147, 1));
                            this.SetField(925000043, this.GetField(190000140, 1));
                            this.SetField(925000044, this.GetField(190000144, 1));
                            this.SetField(925000045, this.GetField(190000094, 1));
                            this.SetField(925000046, this.GetField(190000104, 1));
                            this.SetField(925000047, this.GetField(190000112, 1));
                            this.SetField(925000048, this.GetField(190000170, 1));

                            this.SetField(925000009, this.GetField(190000041, 1));
                            this.SetField(925000010, this.GetField(190000042, 1));
                        }
                        else
                        {
                            // Helper path for page 6 with "SSNY".
                            GetValuesFrom4620toSS("SSNY");
                            GetValuesFrom4313toSS("SSNY");
                            GetValuesFrom4313NYtoSS("SSNY");
                        }
                    }
                    // End of the last page; nothing runs after the switch.
                    break;
            }

        }

    }
}
