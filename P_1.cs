/*
 * Recalculates a two-page worksheet for form 102 by pulling values from linked multiples of other
 * forms into its fields. Each pulled field is locked read-only while a link supplies it and
 * unlocked when none does. SumAll drives the pass in a fixed order: SetValuesFromBUF_Forms,
 * GetFastighetValuesFromFR, UpdatePage1, the BasInfo fields, then UpdatePage2. UpdatePage1 runs
 * the GetValuesFrom methods before its pair checks and sums, because those read the fields the
 * fetchers write, and it ends with SetSumTjanst and SetSumKapital. Both pages then hand off to the
 * Skatteberakning calculation, and a changed total reruns form 660's worksheet.
 */
namespace GaltaTra
{
    /// <summary>
    /// Worksheet for form 102. All shared state lives in form fields reached through the base
    /// class's GetField and SetField, so the methods exchange data only by field number, and the
    /// order in which they are called decides which value a field ends up with.
    /// </summary>
    public class P_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
    {
        public P_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Rebuilds page 1. It fetches linked values first, then applies the pair rule to several
        /// field groups, then folds everything into the totals through SetSumTjanst and
        /// SetSumKapital, and finally refreshes or triggers the tax calculation.
        /// </summary>
        public void UpdatePage1()
        {
            // Runs first because it may write 102000709, which is read later in the sum written to
            // 102000717, and its lock on 102000014 is replaced by the check further down.
            GetValuesFromSumBilagor();

            // Both the per-form sums and the combined total below depend on forms 235 and 220, so
            // nothing in this block touches the fields when neither form is linked.
            if (IsLinked(102L, 235L) || IsLinked(102L, 220L))
            {
                // When IsPensionarGamlaSystemet holds, each form's sum goes to its own field
                // (102000701 or 102000702), and those fields feed the pension total further down.
                // Otherwise the two sums are merged into 102000028, which is locked.
                if (IsPensionarGamlaSystemet(""))
                {
                    if (IsLinked(102L, 235L))
                    {
                        double sum235 = SumFieldsOnAllConnectedMultiples(102L, 235L, new long[] { 235000022L });
                        SetField(102000701L, sum235);
                    }
                    if (IsLinked(102L, 220L))
                    {
                        double sum220 = SumFieldsOnAllConnectedMultiples(102L, 220L, new long[] { 220000028L });
                        SetField(102000702L, sum220);
                    }
                }
                else
                {
                    SetReadOnlyOnControl(102000028L, true, true);
                    // Both sums are added even if only one of the two forms is linked, so the
                    // total relies on SumFieldsOnAllConnectedMultiples for the unlinked form.
                    double total = SumFieldsOnAllConnectedMultiples(102L, 235L, new long[] { 235000022L });
                    total += SumFieldsOnAllConnectedMultiples(102L, 220L, new long[] { 220000028L });
                    SetField(102000028L, total);
                }
                // These two fields are filled whichever branch ran above, and both are part of the
                // sum written to 102000717 further down.
                if (IsLinked(102L, 235L))
                {
                    SetField(102000715L, SumFieldsOnAllConnectedMultiples(102L, 235L, new long[] { 235000033L }));
                }
                if (IsLinked(102L, 220L))
                {
                    SetField(102000716L, SumFieldsOnAllConnectedMultiples(102L, 220L, new long[] { 220000035L }));
                }
            }

            // The fetchers must run in this order and before the sums below.
            // GetValuesFrom2191_2192 writes 102000730, 102000731 and 102000732, which the interest
            // and pair sums read, and the FR, RU and Brn fetchers write the fields 102000907,
            // 102000908 and 102000917.
            GetValuesFromK13andK10andN3AAndK10A();
            GetValuesFromKL();
            GetValuesFromK4K12();
            GetValuesFromK15A_K15B();
            GetValuesFromK7_K8_K2();
            GetValuesFromK2_K5_K6();
            GetValuesFromRU();
            GetValuesFrom2191_2192();
            // GetValuesFromRU and GetValuesFromFR write the same three fields. Skipping FR
            // whenever RU is connected gives RU's values precedence, and GetValuesFromBrn runs
            // afterwards because it may add onto those fields.
            if (!RUisConnected())
            {
                GetValuesFromFR();
            }
            GetValuesFromBrn();

            // The field is unlocked first, so it is locked again only when the link check below
            // passes. Without a link, the user's entry is kept and stays editable.
            SetReadOnlyOnControl(102000046L, false);
            // Only the first multiple of form 110 is tested for a link to this page's multiple,
            // but the sum then covers all connected multiples of both fields.
            long firstMult110 = GetFirstMultNoInForm(110L);
            if (firstMult110 != 0L && FormModel.IsLinkedTo(110L, firstMult110, 102L, GetMultNo()))
            {
                SetField(102000046L, SumFieldsOnAllConnectedMultiples(102L, 110L, new long[] { 110000033L, 110000042L }));
                SetReadOnlyOnControl(102000046L, true, true);
            }

            // Field 102000014 is locked when any of these X boxes is marked or any of these
            // amounts is nonzero. Because this check always sets the lock one way or the other, it
            // replaces the lock that GetValuesFromSumBilagor put on the same field.
            if (GetXField(102000918L) == "X" || GetXField(102000919L) == "X" ||
                GetField(102000036L) != 0d || GetField(102000037L) != 0d ||
                GetXField(102000920L) == "X" || GetXField(102000921L) == "X" ||
                GetField(102000038L) != 0d || GetField(102000039L) != 0d ||
                GetField(102000136L) != 0d || GetField(102000137L) != 0d || GetField(102000138L) != 0d)
            {
                SetReadOnlyOnControl(102000014L, true, true);
            }
            else
            {
                SetReadOnlyOnControl(102000014L, false);
            }

            // 102000708 collects four fields. 102000998 is then filled with multiple 1's 102000708
            // value, which equals the value just written when this worksheet is multiple 1.
            double value = GetField(102000034L) + GetField(102000706L) + GetField(102000722L) + GetField(102000723L);
            SetField(102000708L, value);
            SetField(102000998L, GetField(102000708L, 1L));

            // 102000712 is subtracted from the other six fields before PosValue is applied. The
            // same result is written to both 102000717 and 102000017, and SetSumTjanst later
            // deducts 102000017.
            value = CoreCommonTypes.CTMath.PosValue(GetField(102000709L) + GetField(102000710L) + GetField(102000711L) +
                                                   GetField(102000714L) + GetField(102000715L) + GetField(102000716L) -
                                                   GetField(102000712L));
            SetField(102000717L, value);
            SetField(102000017L, value);

            // When form 535 is linked, 102000699 holds the pension sum GetValuesFromKL just pulled
            // from it. Otherwise the value entered in 102000024 is the starting point.
            double pensionBase;
            if (IsLinked(102L, 535L))
            {
                pensionBase = GetField(102000699L);
            }
            else
            {
                pensionBase = GetField(102000024L);
            }
            value = pensionBase + GetField(102000700L) + GetField(102000701L) + GetField(102000702L);
            // Pair rule: the derived field 102000025 holds the total only when it differs from
            // 102000024, and zero otherwise. With 102000024 = 100000, no 535 link and the three
            // additions at zero, the value equals 100000, so 102000025 becomes 0. With 102000701 =
            // 20000 it becomes 120000.
            if (value != GetField(102000024L))
            {
                SetField(102000025L, value);
            }
            else
            {
                SetField(102000025L, 0);
            }

            double interestIncome;
            // When FR or RU is connected, 102000907 replaces 102000940 and 102000040 in the
            // interest sum. The FR, RU and Brn fetchers wrote 102000907 earlier in this pass.
            if (FRisConnected() || RUisConnected())
            {
                interestIncome = GetField(102000902L) + GetField(102000904L) + GetField(102000932L) + GetField(102000906L) +
                                 GetField(102000907L) + GetField(102000909L) + GetField(102000730L);
            }
            else
            {
                interestIncome = GetField(102000902L) + GetField(102000904L) + GetField(102000932L) + GetField(102000906L) +
                                 GetField(102000940L) + GetField(102000040L) + GetField(102000909L) + GetField(102000730L);
            }
            // Compared with multiple 1's 102000040. When the sum adds nothing to that entered
            // value, 102000041 is cleared so that only the entered field carries the amount.
            if (interestIncome == GetField(102000040L, 1L))
            {
                interestIncome = 0d;
            }
            SetField(102000041L, interestIncome);

            double interestExpense;
            // The FR or RU variant uses 102000917, which those fetchers supplied, in place of
            // 102000050 and 102000948.
            if (FRisConnected() || RUisConnected())
            {
                interestExpense = GetField(102000912L) + GetField(102000917L) + GetField(102000922L) + GetField(102000933L) +
                                  GetField(102000731L);
            }
            else
            {
                interestExpense = GetField(102000912L) + GetField(102000050L) + GetField(102000948L) + GetField(102000922L) +
                                  GetField(102000933L) + GetField(102000731L);
            }
            // Same pair rule as above, against multiple 1's 102000050.
            if (interestExpense == GetField(102000050L, 1L))
            {
                interestExpense = 0d;
            }
            SetField(102000051L, interestExpense);

            // Pair rule for 102000042 and 102000043. For example, 102000042 = 1000 with 102000952
            // = 500 gives 1500, which differs from 1000, so 102000043 = 1500. With every addition
            // at zero, 102000043 = 0.
            value = GetField(102000042L) + GetField(102000952L) + GetField(102000953L) + GetField(102000954L) +
                    GetField(102000956L) + GetField(102000957L) + GetField(102000958L) + GetField(102000935L);
            if (value != GetField(102000042L))
            {
                SetField(102000043L, value);
            }
            else
            {
                SetField(102000043L, 0);
            }

            // Same pair rule for 102000047 and 102000048. This sum includes 102000939 from
            // GetValuesFromK2_K5_K6 and 102000732 from GetValuesFrom2191_2192.
            value = GetField(102000047L) + GetField(102000959L) + GetField(102000962L) + GetField(102000963L) +
                    GetField(102000964L) + GetField(102000965L) + GetField(102000966L) + GetField(102000939L) +
                    GetField(102000732L);
            if (value != GetField(102000047L))
            {
                SetField(102000048L, value);
            }
            else
            {
                SetField(102000048L, 0);
            }

            // Same pair rule for 102000057 and 102000058. This sum includes 102000978, written
            // when form 227 is linked.
            value = GetField(102000057L) + GetField(102000967L) + GetField(102000968L) + GetField(102000969L) +
                    GetField(102000970L) + GetField(102000978L) + GetField(102000936L);
            if (value != GetField(102000057L))
            {
                SetField(102000058L, value);
            }
            else
            {
                SetField(102000058L, 0);
            }

            // Same pair rule for 102000064 and 102000065. This sum includes loss fields written by
            // the K4, K12, K15A/K15B and 207 fetchers.
            value = GetField(102000064L) + GetField(102000979L) + GetField(102000982L) + GetField(102000983L) +
                    GetField(102000984L) + GetField(102000985L) + GetField(102000986L) + GetField(102000987L) +
                    GetField(102000937L);
            if (value != GetField(102000064L))
            {
                SetField(102000065L, value);
            }
            else
            {
                SetField(102000065L, 0);
            }

            // The two totals must come last, because they read the pair fields and locked sums
            // written above.
            SetSumTjanst();
            SetSumKapital();

            // Called with this worksheet, its Canvas, and the page object looked up by this
            // worksheet's FormNo, MultNo and PageNo, before the hand-off to the tax calculation.
            WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.Setup(this, Canvas,
                WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo).GetPage(PageNo), false);

            // While the Skatteberakning dialog is open, the calculation is only flagged for update
            // and the method ends. Otherwise it is rebuilt directly, and only if form 900 multiple
            // 1 exists.
            if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
                return;
            }
            if (FormExist(900L, 1L))
            {
                SkatteberakningMain.Skatteberakning.CreateBerakning(102L);
            }
        }

        /// <summary>
        /// Rebuilds page 2 from links to forms 595, 187, 196 and 194. It reruns SetSumKapital when
        /// the page-2 values it reads change, reruns form 660 when 102005080 changes, and fills two
        /// fields from GetNedsEgenAvgSB.
        /// </summary>
        public void UpdatePage2()
        {
            double sum = 0d;
            double linkedSum5080 = 0d;
            // Captured before anything on this page is recalculated, so it can be compared at the
            // end to decide whether form 660 needs a rerun.
            double previousValue5080 = GetField(102005080L);

            // Defaults to unlocked. The branches below lock fields again only when their source
            // form is linked.
            SetReadOnlyOnControl(102005901L, false);
            SetReadOnlyOnControls(false, false, new long[] { 102005070L, 102005071L });

            // GetLinkValue fills both fields from form 595 while the link exists. Without the
            // link, the fields are unlocked and keep their current values.
            if (IsLinked(102L, 595L))
            {
                SetReadOnlyOnControls(true, true, new long[] { 102005041L, 102005059L });
                SetField(102005041L, GetLinkValue(102L, 595L, 595000047L));
                SetField(102005059L, GetLinkValue(102L, 595L, 595000055L));
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 102005041L, 102005059L });
            }

            long firstMult187 = GetFirstMultNoInForm(187L);
            // The link test covers only the first multiple of form 187, against multiple 1 of form
            // 102.
            if (firstMult187 != 0L && FormModel.IsLinkedTo(187L, firstMult187, 102L, 1L))
            {
                // All four fields are zeroed before two of them are filled, so the pair that
                // 187000023 does not select stays zero. For example, with 187000023 unmarked,
                // 102005028 and 102005032 receive 187005075 and 187005076, and 102005034 and
                // 102005037 stay 0.
                SetField(102005028L, 0);
                SetField(102005032L, 0);
                SetField(102005034L, 0);
                SetField(102005037L, 0);
                SetReadOnlyOnControls(true, true, new long[] { 102005028L, 102005032L, 102005034L, 102005037L });
                if (!IsXSet(187000023L))
                {
                    SetField(102005028L, GetField(187005075L));
                    SetField(102005032L, GetField(187005076L));
                }
                else
                {
                    SetField(102005034L, GetField(187005075L));
                    SetField(102005037L, GetField(187005076L));
                }
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 102005028L, 102005032L, 102005034L, 102005037L });
            }

            long firstMult196 = GetFirstMultNoInForm(196L);
            if (firstMult196 != 0L && FormModel.IsLinkedTo(196L, firstMult196, 102L, 1L))
            {
                SetReadOnlyOnControls(true, true, new long[] { 102005029L, 102005033L, 102005035L, 102005038L });
                // The first two calls pass an empty string and 0 as extra arguments, and the last
                // two use the overload without them. That is the only difference between the two
                // pairs for each source field.
                SetField(102005029L, SumSpecialFieldsOnAllMultiples(102L, 196L, 196000011L, 196000049L, "", 0L));
                SetField(102005033L, SumSpecialFieldsOnAllMultiples(102L, 196L, 196000011L, 196000054L, "", 0L));
                SetField(102005035L, SumSpecialFieldsOnAllMultiples(102L, 196L, 196000011L, 196000049L));
                SetField(102005038L, SumSpecialFieldsOnAllMultiples(102L, 196L, 196000011L, 196000054L));
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 102005029L, 102005033L, 102005035L, 102005038L });
            }

            // Because && binds tighter than ||, this reads as (187 linked) or (196 linked), each
            // test guarded by its first multiple being nonzero.
            if (firstMult187 != 0L && FormModel.IsLinkedTo(187L, firstMult187, 102L, 1L) ||
                firstMult196 != 0L && FormModel.IsLinkedTo(196L, firstMult196, 102L, 1L))
            {
                SetReadOnlyOnControls(true, true, new long[] { 102005042L, 102005043L, 102005058L, 102005070L, 102005071L, 102005080L });

                // Each target adds form 187's connected sum to form 196's connected sum, so one
                // form's contribution still counts when only the other form is linked.
                SetField(102005042L, SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005062L }) +
                                     SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196000026L }));

                // linkedSum5080 starts at zero, and each form adds to it only when its first
                // multiple is linked. If neither form adds anything, 102005080 is written as 0.
                if (FormModel.IsLinkedTo(187L, firstMult187, 102L, 1L))
                {
                    linkedSum5080 = SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005073L });
                }
                if (FormModel.IsLinkedTo(196L, firstMult196, 102L, 1L))
                {
                    linkedSum5080 += SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196000057L });
                }
                SetField(102005080L, linkedSum5080);

                sum = SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005060L });
                sum += SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196010049L });
                SetField(102005043L, sum);

                sum = SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005061L });
                sum += SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196010050L });
                SetField(102005058L, sum);

                double total049 = 0d;
                double total100 = 0d;
                long formNo194 = 194L;
                bool anyLinked194 = false;
                bool showZero049 = false;
                bool showZero100 = false;
                // Walks every multiple of form 194. GetNextMultNoInForm returning 0 ends the walk,
                // and GetFirstMultNoInForm returning 0 skips it entirely.
                for (long mult194 = GetFirstMultNoInForm(formNo194); mult194 != 0L; mult194 = GetNextMultNoInForm(formNo194, mult194))
                {
                    if (FormModel.IsLinkedTo(formNo194, mult194, 102L, 1L))
                    {
                        anyLinked194 = true;
                        total049 += GetField(194000049L, mult194);
                        total100 += GetField(194000100L, mult194);
                        // The show-zero flags latch: once any linked multiple reports show-zero
                        // for its field, later multiples no longer change the flag.
                        if (!showZero049)
                        {
                            showZero049 = IsShowZero(194000049L, mult194);
                        }
                        if (!showZero100)
                        {
                            showZero100 = IsShowZero(194000100L, mult194);
                        }
                    }
                }

                // Applied even when no 194 multiple is linked, in which case both flags stay
                // false.
                SetShowZero(showZero049, new long[] { 102005110L });
                SetShowZero(showZero100, new long[] { 102005111L });

                // The two 194 targets are locked and overwritten only when at least one multiple
                // was linked. Otherwise they stay editable with their current values.
                if (anyLinked194)
                {
                    SetReadOnlyOnControls(true, true, new long[] { 102005110L, 102005111L });
                    SetField(102005110L, total049);
                    SetField(102005111L, total100);
                }
                else
                {
                    SetReadOnlyOnControls(false, false, new long[] { 102005110L, 102005111L });
                }

                SetField(102005070L, SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005040L }) +
                                     SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196000033L }));
                SetField(102005071L, SumFieldsOnAllConnectedMultiples(102L, 187L, new long[] { 187005041L }) +
                                     SumFieldsOnAllConnectedMultiples(102L, 196L, new long[] { 196000034L }));
                // SetSumKapital already ran from UpdatePage1 before 102005070 and 102005071 were
                // refreshed here, so it is rerun to pick up the new values.
                SetSumKapital();
            }
            else
            {
                // When neither 187 nor 196 is linked, the sourced fields are unlocked and keep
                // whatever they hold.
                SetReadOnlyOnControls(false, false, new long[] { 102005042L, 102005043L, 102005058L, 102005080L, 102005110L, 102005111L });
            }

            // Form 660's worksheet is rebuilt only when 102005080 actually changed in this pass
            // and form 660 exists. The new worksheet gets PreProcessForm before SumAll.
            if (previousValue5080 != GetField(102005080L) && FormExist(660L, 0L))
            {
                CoreFormModel.Form form660 = FormModel.GetForm(660L, 1L);
                CommonWinSkattFunctions.WinSkattFormWorksheet worksheet =
                    (CommonWinSkattFunctions.WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(form660.GetFirstPageNo(), form660.MultNo);
                ((CoreMainForm.FormControlEvent)worksheet).PreProcessForm();
                worksheet.SumAll();
            }

            // Same hand-off to the tax calculation as at the end of UpdatePage1, without the early
            // return because more work follows.
            if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
            }
            else if (FormExist(900L, 1L))
            {
                SkatteberakningMain.Skatteberakning.CreateBerakning(102L);
            }

            // These defaults stay in place when form 900 multiple 1 is missing, because
            // GetNedsEgenAvgSB then leaves its ref arguments untouched. In that case 102005109 and
            // 102005107 both receive 0.
            double regionalNeds = 0d;
            double nedsMedelAlders = 0d;
            bool delagareHB_EnkeltBolag = false;
            GetNedsEgenAvgSB(ref regionalNeds, ref nedsMedelAlders, ref delagareHB_EnkeltBolag);
            if (delagareHB_EnkeltBolag)
            {
                SetField(102005109L, nedsMedelAlders);
            }
            else
            {
                SetField(102005109L, 0);
            }

            // 102005109 shows zero when form 900 exists and 900000178 is 0. Note that
            // GetNedsEgenAvgSB derives delagareHB_EnkeltBolag from multiple 1 of the same field.
            if (FormExist(900L, 1L) && GetField(900000178L) == 0d)
            {
                SetShowZero(true, new long[] { 102005109L });
            }
            else
            {
                SetShowZero(false, new long[] { 102005109L });
            }
            SetField(102005107L, regionalNeds);
        }

        /// <summary>
        /// Returns true when any multiple of form 205 is linked to form 102 multiple 1, or to any
        /// multiple of form 227. The 227 loop is nested inside the 205 loop, so it is false
        /// whenever form 205 has no multiples. Neither loop exits early, but the result is
        /// unchanged by that.
        /// </summary>
        public bool K10IsConnected()
        {
            bool connected = false;
            for (long mult205 = GetFirstMultNoInForm(205L); mult205 != 0L; mult205 = GetNextMultNoInForm(205L, mult205))
            {
                if (FormModel.IsLinkedTo(205L, mult205, 102L, 1L))
                {
                    connected = true;
                }
                for (long mult227 = GetFirstMultNoInForm(227L); mult227 != 0L; mult227 = GetNextMultNoInForm(227L, mult227))
                {
                    if (FormModel.IsLinkedTo(205L, mult205, 227L, mult227))
                    {
                        connected = true;
                    }
                }
            }
            return connected;
        }

        /// <summary>
        /// Same shape as K10IsConnected for forms 206 and 225, except the direct link is tested
        /// against this worksheet's own multiple rather than multiple 1.
        /// </summary>
        public bool K12IsConnected()
        {
            bool connected = false;
            for (long mult206 = GetFirstMultNoInForm(206L); mult206 != 0L; mult206 = GetNextMultNoInForm(206L, mult206))
            {
                if (FormModel.IsLinkedTo(206L, mult206, 102L, GetMultNo()))
                {
                    connected = true;
                }
                for (long mult225 = GetFirstMultNoInForm(225L); mult225 != 0L; mult225 = GetNextMultNoInForm(225L, mult225))
                {
                    if (FormModel.IsLinkedTo(206L, mult206, 225L, mult225))
                    {
                        connected = true;
                    }
                }
            }
            return connected;
        }

        /// <summary>
        /// Stops at the first multiple of form 265 linked to this worksheet's multiple, and returns
        /// false when none is linked or the form has no multiples.
        /// </summary>
        public bool FRisConnected()
        {
            for (long mult = GetFirstMultNoInForm(265L); mult != 0L; mult = GetNextMultNoInForm(265L, mult))
            {
                if (FormModel.IsLinkedTo(265L, mult, 102L, GetMultNo()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as FRisConnected, applied to form 266.
        /// </summary>
        public bool RUisConnected()
        {
            for (long mult = GetFirstMultNoInForm(266L); mult != 0L; mult = GetNextMultNoInForm(266L, mult))
            {
                if (FormModel.IsLinkedTo(266L, mult, 102L, GetMultNo()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test applied to form 198, but against form 102 multiple 1 rather than this
        /// worksheet's multiple.
        /// </summary>
        public bool Is2191Connected()
        {
            for (long mult = GetFirstMultNoInForm(198L); mult != 0L; mult = GetNextMultNoInForm(198L, mult))
            {
                if (FormModel.IsLinkedTo(198L, mult, 102L, 1L))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test applied to form 199, against form 102 multiple 1.
        /// </summary>
        public bool Is2192Connected()
        {
            for (long mult = GetFirstMultNoInForm(199L); mult != 0L; mult = GetNextMultNoInForm(199L, mult))
            {
                if (FormModel.IsLinkedTo(199L, mult, 102L, 1L))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums fields from every multiple of forms 198 and 199 linked to form 102 multiple 1. Each
        /// target is written only when at least one multiple of its form was linked, so entered
        /// values survive when there is no link. The fields written here feed the interest and pair
        /// sums in UpdatePage1.
        /// </summary>
        public void GetValuesFrom2191_2192()
        {
            double sum154 = 0d;
            double sum155 = 0d;
            double sum163 = 0d;
            bool linked2191 = false;
            bool linked2192 = false;

            for (long mult = GetFirstMultNoInForm(198L); mult != 0L; mult = GetNextMultNoInForm(198L, mult))
            {
                if (FormModel.IsLinkedTo(198L, mult, 102L, 1L))
                {
                    sum154 += GetField(198000154L, mult);
                    sum155 += GetField(198000155L, mult);
                    linked2191 = true;
                }
            }

            for (long mult = GetFirstMultNoInForm(199L); mult != 0L; mult = GetNextMultNoInForm(199L, mult))
            {
                if (FormModel.IsLinkedTo(199L, mult, 102L, 1L))
                {
                    sum163 += GetField(199000163L, mult);
                    linked2192 = true;
                }
            }

            // Form 199 alone drives 102000732. For example, two linked multiples with 199000163 =
            // 300 and 700 give 1000.
            if (linked2192)
            {
                SetField(102000732L, sum163);
            }
            if (linked2191)
            {
                SetField(102000730L, sum154);
                SetField(102000731L, sum155);
            }
        }

        public void GetValuesFromSumBilagor()
        {
            double sumTo016 = 0d;
            double sumTo709 = 0d;
            double sumTo018 = 0d;
            double sumTo014 = 0d;
            bool noneTo016 = true;
            bool noneTo709 = true;
            bool noneTo018 = true;
            bool noneTo014 = true;

            // Each multiple of form 540 adds its 540000077 to exactly one total, chosen by the
            // first marked box in the order 540000008, 011, 014, 017. A multiple with none of
            // these boxes marked adds nothing.
            for (long mult = GetFirstMultNoInForm(540L); mult != 0L; mult = GetNextMultNoInForm(540L, mult))
            {
                if (IsXSet(540000008L, mult))
                {
                    sumTo016 += GetField(540000077L, mult);
                    noneTo016 = false;
                }
                else if (IsXSet(540000011L, mult))
                {
                    sumTo709 += GetField(540000077L, mult);
                    noneTo709 = false;
                }
                else if (IsXSet(540000014L, mult))
                {
                    sumTo018 += GetField(540000077L, mult);
                    noneTo018 = false;
                }
                else if (IsXSet(540000017L, mult))
                {
                    sumTo014 += GetField(540000077L, mult);
                    noneTo014 = false;
                }
            }

            // Multiples of form 542 pick a target with one row box (542000090, 091, 092 or 095)
            // and a column box: 542000093 selects field 542000078 and 542000094 selects 542000079.
            // The first matching pair wins, so each multiple adds at most one value. For example,
            // 091 and 094 marked add 542000079 to sumTo709.
            for (long mult = GetFirstMultNoInForm(542L); mult != 0L; mult = GetNextMultNoInForm(542L, mult))
            {
                if (IsXSet(542000090L, mult) && IsXSet(542000093L, mult))
                {
                    sumTo016 += GetField(542000078L, mult);
                    noneTo016 = false;
                }
                else if (IsXSet(542000090L, mult) && IsXSet(542000094L, mult))
                {
                    sumTo016 += GetField(542000079L, mult);
                    noneTo016 = false;
                }
                else if (IsXSet(542000091L, mult) && IsXSet(542000093L, mult))
                {
                    sumTo709 += GetField(542000078L, mult);
                    noneTo709 = false;
                }
                else if (IsXSet(542000091L, mult) && IsXSet(542000094L, mult))
                {
                    sumTo709 += GetField(542000079L, mult);
                    noneTo709 = false;
                }
                else if (IsXSet(542000092L, mult) && IsXSet(542000093L, mult))
                {
                    sumTo018 += GetField(542000078L, mult);
                    noneTo018 = false;
                }
                else if (IsXSet(542000092L, mult) && IsXSet(542000094L, mult))
                {
                    sumTo018 += GetField(542000079L, mult);
                    noneTo018 = false;
                }
                else if (IsXSet(542000095L, mult) && IsXSet(542000093L, mult))
                {
                    sumTo014 += GetField(542000078L, mult);
                    noneTo014 = false;
                }
                else if (IsXSet(542000095L, mult) && IsXSet(542000094L, mult))
                {
                    sumTo014 += GetField(542000079L, mult);
                    noneTo014 = false;
                }
            }

            // A target is written only when at least one multiple contributed to it. Otherwise the
            // value already in the field is kept.
            if (!noneTo014)
            {
                SetField(102000014L, sumTo014);
            }
            if (!noneTo016)
            {
                SetField(102000016L, sumTo016);
            }
            if (!noneTo018)
            {
                SetField(102000018L, sumTo018);
            }
            if (!noneTo709)
            {
                SetField(102000709L, sumTo709);
            }

            SetReadOnlyOnControl(102000014L, noneTo014, noneTo014);
            // 102000016 and 102000018 are locked while some multiple supplies them and unlocked
            // otherwise. The lock on 102000014 is replaced by the later check in UpdatePage1.
            SetReadOnlyOnControl(102000016L, !noneTo016, !noneTo016);
            SetReadOnlyOnControl(102000018L, !noneTo018, !noneTo018);
        }

        public void GetValuesFromK4K12()
        {
            // The K12 link counts either as form 206 linked to this form directly, or as a
            // multiple of 206 linked to any multiple of form 225.
            bool linkedK12 = NofLinkes(102L, 206L) > 0L;
            bool linkedK12ViaK4 = false;
            double salesWithX = 0d;
            double salesWithoutX = 0d;
            double lossWithX = 0d;
            double lossWithoutX = 0d;
            double gains036 = 0d;
            double gains039 = 0d;

            for (long mult225 = GetFirstMultNoInForm(225L); mult225 != 0L; mult225 = GetNextMultNoInForm(225L, mult225))
            {
                for (long mult206 = GetFirstMultNoInForm(206L); mult206 != 0L; mult206 = GetNextMultNoInForm(206L, mult206))
                {
                    if (FormModel.IsLinkedTo(206L, mult206, 225L, mult225))
                    {
                        linkedK12ViaK4 = true;
                    }
                }
            }

            if (linkedK12 || linkedK12ViaK4)
            {
                // 102000906 adds two totals. The first is the directly connected 206 sums of
                // 206000016 and 206005023. The second covers each 225 multiple linked to form 102
                // multiple 1, summing the same two fields over the 206 multiples under that 225
                // multiple as father.
                double total = SumFieldsOnAllConnectedMultiples(102L, 206L, new long[] { 206000016L }) +
                               SumFieldsOnAllConnectedMultiples(102L, 206L, new long[] { 206005023L });
                double viaK4 = 0d;
                for (long mult225 = GetFirstMultNoInForm(225L); mult225 != 0L; mult225 = GetNextMultNoInForm(225L, mult225))
                {
                    if (FormModel.IsLinkedTo(225L, mult225, 102L, 1L))
                    {
                        viaK4 += SumFieldsOnAllConnectedMultiplesFatherMultNo(mult225, 225L, 206L, new long[] { 206000016L }) +
                                 SumFieldsOnAllConnectedMultiplesFatherMultNo(mult225, 225L, 206L, new long[] { 206005023L });
                    }
                }
                total += viaK4;
                SetField(102000906L, total);
            }

            if (K12IsConnected())
            {
                for (long mult206 = GetFirstMultNoInForm(206L); mult206 != 0L; mult206 = GetNextMultNoInForm(206L, mult206))
                {
                    // A 206 multiple counts if it is linked to form 102 multiple 1, or to the
                    // first multiple of form 225. The first-multiple guard stops the second test
                    // when form 225 has none.
                    if (FormModel.IsLinkedTo(206L, mult206, 102L, 1L) ||
                        GetFirstMultNoInForm(225L) != 0L && FormModel.IsLinkedTo(206L, mult206, 225L, GetFirstMultNoInForm(225L)))
                    {
                        // A positive 206005046 takes precedence, and 206005044 is used only when
                        // 206005046 is not positive. The box 206005038 then picks the X or non-X
                        // bucket. The long casts drop fractions toward zero, so 1234.9 counts as
                        // 1234.
                        if (GetField(206005046L, mult206) > 0d)
                        {
                            if (IsXSet(206005038L, mult206))
                            {
                                salesWithX += (long)GetField(206005046L, mult206);
                            }
                            else
                            {
                                salesWithoutX += (long)GetField(206005046L, mult206);
                            }
                        }
                        else if (GetField(206005044L, mult206) > 0d)
                        {
                            if (IsXSet(206005038L, mult206))
                            {
                                lossWithX += (long)GetField(206005044L, mult206);
                            }
                            else
                            {
                                lossWithoutX += (long)GetField(206005044L, mult206);
                            }
                        }
                        // Added for every counted multiple, independently of the branch above.
                        gains036 += (long)CoreCommonTypes.CTMath.PosValue(GetField(206000036L, mult206));
                        gains039 += (long)CoreCommonTypes.CTMath.PosValue(GetField(206000039L, mult206));
                    }
                }

                // The first character of 206000004 decides which targets receive the two
                // positive-part totals. For example, with gains036 = 500 and lossWithoutX = 200,
                // code "7…" puts 700 in 102000964 and lossWithX alone in 102000957. Any other code
                // adds the 500 to 102000957 instead.
                string code = GetXField(206000004L);
                if (code.StartsWith("7"))
                {
                    SetField(102000957L, lossWithX);
                    SetField(102000964L, gains036 + lossWithoutX);
                    SetField(102000970L, salesWithX);
                    SetField(102000985L, gains039 + salesWithoutX);
                }
                else
                {
                    SetField(102000957L, gains036 + lossWithX);
                    SetField(102000964L, lossWithoutX);
                    SetField(102000970L, gains039 + salesWithX);
                    SetField(102000985L, salesWithoutX);
                }
            }

            // All six targets are overwritten only while form 225 has at least one link, and
            // 102000953 combines two source fields.
            bool linkedK4 = NofLinkes(102L, 225L) > 0L;
            if (linkedK4)
            {
                SetField(102000953L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225000210L, 225000322L }));
                SetField(102000968L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225000211L }));
                SetField(102000904L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225005266L }));
                SetField(102000912L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225005267L }));
                SetField(102000962L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225005420L }));
                SetField(102000982L, SumFieldsOnAllConnectedMultiples(102L, 225L, new long[] { 225005423L }));
            }
        }

        public void GetValuesFromK15A_K15B()
        {
            // Once either form 120 or form 210 is linked, all four targets are written, so the
            // unlinked form's targets take whatever its connected sum returns. Form 210's loss
            // combines 210000037 and 210000021.
            if (IsLinked(102L, 120L) || IsLinked(102L, 210L))
            {
                double gain120 = SumFieldsOnAllConnectedMultiples(102L, 120L, new long[] { 120000030L });
                double loss120 = SumFieldsOnAllConnectedMultiples(102L, 120L, new long[] { 120000031L });
                double gain210 = SumFieldsOnAllConnectedMultiples(102L, 210L, new long[] { 210000036L });
                double loss210 = SumFieldsOnAllConnectedMultiples(102L, 210L, new long[] { 210000037L, 210000021L });
                SetField(102000965L, gain120);
                SetField(102000966L, gain210);
                SetField(102000986L, loss120);
                SetField(102000987L, loss210);
            }
        }

        public void GetValuesFromK7_K8_K2()
        {
            bool linked115or245 = IsLinked(102L, 115L) || IsLinked(102L, 245L);
            double sum240 = 0d;

            if (IsLinked(102L, 240L))
            {
                // Only 240 multiples linked to form 102 multiple 1 with 240005050 unmarked and
                // 240005051 marked add 240005032. GetValuesFromK2_K5_K6 handles the other box
                // combinations.
                for (long mult = GetFirstMultNoInForm(240L); mult != 0L; mult = GetNextMultNoInForm(240L, mult))
                {
                    if (FormModel.IsLinkedTo(240L, mult, 102L, 1L) && !IsXSet(240005050L, mult) && IsXSet(240005051L, mult))
                    {
                        sum240 += GetField(240005032L, mult);
                    }
                }
            }

            // 102000052 is locked and rewritten whenever any of forms 115, 245 or 240 is linked.
            // 102000067 is handled only when 115 or 245 is linked, so with form 240 alone it is
            // unlocked and keeps its value.
            if (linked115or245 || IsLinked(102L, 240L))
            {
                SetReadOnlyOnControl(102000052L, true, true);
                if (linked115or245)
                {
                    SetReadOnlyOnControl(102000067L, true, true);
                }
                else
                {
                    SetReadOnlyOnControl(102000067L, false);
                }

                double gain115 = SumFieldsOnAllConnectedMultiples(102L, 115L, new long[] { 115000022L });
                double loss115 = SumFieldsOnAllConnectedMultiples(102L, 115L, new long[] { 115000063L });
                double gain245 = SumFieldsOnAllConnectedMultiples(102L, 245L, new long[] { 245000045L });
                double loss245 = SumFieldsOnAllConnectedMultiples(102L, 245L, new long[] { 245000048L });
                // For example, gain115 = 1000, gain245 = 0 and sum240 = 400 give 102000052 = 1400,
                // which SetSumKapital later weights by 0.9.
                SetField(102000052L, gain115 + gain245 + sum240);
                if (linked115or245)
                {
                    SetField(102000067L, loss115 + loss245);
                }
            }
            else
            {
                SetReadOnlyOnControl(102000052L, false);
            }
        }

        /// <summary>
        /// Splits linked 240, 180 and 195 multiples by their X boxes into gain and loss totals. It
        /// writes three fields when any of the three forms is linked and otherwise unlocks the two
        /// locked fields.
        /// </summary>
        public void GetValuesFromK2_K5_K6()
        {
            bool linked240 = IsLinked(102L, 240L);
            bool linked180 = IsLinked(102L, 180L);
            bool linked195 = IsLinked(102L, 195L);
            double gain180 = 0d;
            double gain195 = 0d;
            double loss180 = 0d;
            double loss195 = 0d;
            double gain240 = 0d;
            double other240 = 0d;

            if (linked240)
            {
                for (long mult = GetFirstMultNoInForm(240L); mult != 0L; mult = GetNextMultNoInForm(240L, mult))
                {
                    if (FormModel.IsLinkedTo(240L, mult, 102L, 1L))
                    {
                        // With both 240 boxes unmarked, three fields are added to the gain. With
                        // only 240005050 marked, 240005032 goes to other240. With 240005051
                        // marked, this method adds nothing, because that case feeds sum240 in
                        // GetValuesFromK7_K8_K2.
                        if (!IsXSet(240005050L, mult) && !IsXSet(240005051L, mult))
                        {
                            gain240 += GetField(240005025L, mult) + GetField(240005032L, mult) + GetField(240005010L, mult);
                        }
                        if (IsXSet(240005050L, mult) && !IsXSet(240005051L, mult))
                        {
                            other240 += GetField(240005032L, mult);
                        }
                    }
                }
            }

            if (linked180)
            {
                for (long mult = GetFirstMultNoInForm(180L); mult != 0L; mult = GetNextMultNoInForm(180L, mult))
                {
                    if (FormModel.IsLinkedTo(180L, mult, 102L, 1L))
                    {
                        // Neither box marked takes the gain and loss pair 180000070 and 180000071.
                        // Otherwise 180000045 takes precedence over 180000046, and the marked box
                        // selects a single gain field with no loss.
                        if (!IsXSet(180000045L, mult) && !IsXSet(180000046L, mult))
                        {
                            gain180 += GetField(180000070L, mult);
                            loss180 += GetField(180000071L, mult);
                        }
                        else if (IsXSet(180000045L, mult))
                        {
                            gain180 += GetField(180005067L, mult);
                        }
                        else if (IsXSet(180000046L, mult))
                        {
                            gain180 += GetField(180005076L, mult);
                        }
                    }
                }
            }

            if (linked195)
            {
                for (long mult = GetFirstMultNoInForm(195L); mult != 0L; mult = GetNextMultNoInForm(195L, mult))
                {
                    if (FormModel.IsLinkedTo(195L, mult, 102L, 1L))
                    {
                        // Same selection as for form 180, applied to form 195's boxes and fields.
                        if (!IsXSet(195000046L, mult) && !IsXSet(195000047L, mult))
                        {
                            gain195 += GetField(195000062L, mult);
                            loss195 += GetField(195000063L, mult);
                        }
                        else if (IsXSet(195000046L, mult))
                        {
                            gain195 += GetField(195005062L, mult);
                        }
                        else if (IsXSet(195000047L, mult))
                        {
                            gain195 += GetField(195005068L, mult);
                        }
                    }
                }
            }

            // All three targets are written once any of the three forms is linked. 102000939
            // becomes 0 if form 240 is not linked, and it feeds the pair sum for 102000048 in
            // UpdatePage1.
            if (linked180 || linked195 || linked240)
            {
                SetReadOnlyOnControls(true, true, new long[] { 102000049L, 102000066L });
                SetField(102000049L, gain180 + gain195 + gain240);
                SetField(102000066L, loss180 + loss195);
                SetField(102000939L, other240);
                return;
            }
            SetReadOnlyOnControls(false, false, new long[] { 102000049L, 102000066L });
        }

        /// <summary>
        /// Called from UpdatePage1 only when RU is not connected. It rewrites the three fields that
        /// GetValuesFromBrn may then add onto, and 102000908 combines two connected sums of form
        /// 265.
        /// </summary>
        public void GetValuesFromFR()
        {
            if (FRisConnected())
            {
                SetField(102000908L, SumFieldsOnAllConnectedMultiples(102L, 265L, new long[] { 265005198L }) +
                                     SumFieldsOnAllConnectedMultiples(102L, 265L, new long[] { 265000131L }));
                SetField(102000907L, GetLinkValue(102L, 265L, 265000130L) + GetLinkValue(102L, 265L, 265005197L));
                SetField(102000917L, GetLinkValue(102L, 265L, 265010086L));
            }
        }

        /// <summary>
        /// Rewrites the same three fields from form 266 link values. UpdatePage1 runs it before
        /// GetValuesFromBrn, which may add onto them.
        /// </summary>
        public void GetValuesFromRU()
        {
            if (RUisConnected())
            {
                SetField(102000908L, GetLinkValue(102L, 266L, 266000192L) + GetLinkValue(102L, 266L, 266005493L));
                SetField(102000907L, GetLinkValue(102L, 266L, 266000191L) + GetLinkValue(102L, 266L, 266005492L));
                SetField(102000917L, GetLinkValue(102L, 266L, 266000391L));
            }
        }

        /// <summary>
        /// Sets the three fields from form 589 link values when any 589 multiple is linked to this
        /// worksheet's multiple, and otherwise leaves them alone.
        /// </summary>
        public void GetValuesFromBrn()
        {
            bool linked589 = false;
            for (long mult = GetFirstMultNoInForm(589L); mult != 0L; mult = GetNextMultNoInForm(589L, mult))
            {
                if (FormModel.IsLinkedTo(589L, mult, 102L, GetMultNo()))
                {
                    linked589 = true;
                }
            }

            if (linked589)
            {
                // With FR or RU connected, form 589's values are added to what GetValuesFromFR or
                // GetValuesFromRU just wrote. This does not build up across passes because
                // UpdatePage1 rewrites those fields before calling this method.
                if (FRisConnected() || RUisConnected())
                {
                    SetField(102000908L, GetField(102000908L) + GetLinkValue(102L, 589L, 589000152L) + GetLinkValue(102L, 589L, 589000052L));
                    SetField(102000907L, GetField(102000907L) + GetLinkValue(102L, 589L, 589000151L));
                    SetField(102000917L, GetField(102000917L) + GetLinkValue(102L, 589L, 589000201L));
                    return;
                }
                SetField(102000908L, GetLinkValue(102L, 589L, 589000152L) + GetLinkValue(102L, 589L, 589000052L));
                SetField(102000907L, GetLinkValue(102L, 589L, 589000151L));
                SetField(102000917L, GetLinkValue(102L, 589L, 589000201L));
            }
        }

        /// <summary>
        /// Fills fields from the linked form 535 and locks six of them. Without the link, those six
        /// are unlocked and keep their values.
        /// </summary>
        public void GetValuesFromKL()
        {
            if (IsLinked(102L, 535L))
            {
                SetReadOnlyOnControls(true, true, new long[] { 102000011L, 102000013L, 102000021L, 102000023L, 102000928L, 102000925L });
                SetShowZero(false, new long[] { 102000928L });

                // Field 535000033 minus 535000028 and 535000031, cleared when it equals the
                // entered 102000010. For example, 300000 − 20000 − 5000 = 275000. If 102000010
                // already holds 275000, 102000011 becomes 0, so the amount is not carried twice.
                double salary = GetLinkValue(102L, 535L, 535000033L) - GetLinkValue(102L, 535L, 535000028L) - GetLinkValue(102L, 535L, 535000031L);
                if (salary == GetField(102000010L))
                {
                    salary = 0d;
                }
                SetField(102000011L, salary);

                // The same two fields that were subtracted above are added here, and the total is
                // compared with 102000012 under the same pair rule.
                double benefits = GetLinkValue(102L, 535L, 535000028L) + GetLinkValue(102L, 535L, 535000031L);
                if (benefits == GetField(102000012L))
                {
                    benefits = 0d;
                }
                SetField(102000013L, benefits);

                double value021 = GetLinkValue(102L, 535L, 535000038L) + GetLinkValue(102L, 535L, 535000041L) +
                                  GetLinkValue(102L, 535L, 535000081L) + GetLinkValue(102L, 535L, 535000084L);
                if (value021 == GetField(102000020L))
                {
                    value021 = 0d;
                }
                SetField(102000021L, value021);

                double value023 = GetLinkValue(102L, 535L, 535000044L) + GetLinkValue(102L, 535L, 535000047L) +
                                  GetLinkValue(102L, 535L, 535000087L) + GetLinkValue(102L, 535L, 535000090L);
                if (value023 == GetField(102000022L))
                {
                    value023 = 0d;
                }
                SetField(102000023L, value023);

                // 102000699 is what UpdatePage1 uses as the pension base when form 535 is linked.
                double pension = GetLinkValue(102L, 535L, 535000056L) + GetLinkValue(102L, 535L, 535000059L);
                SetField(102000699L, pension);
                SetField(102000925L, GetLinkValue(102L, 535L, 535000053L) + GetLinkValue(102L, 535L, 535000065L) + GetLinkValue(102L, 535L, 535000034L));
                SetField(102000928L, GetLinkValue(102L, 535L, 535000200L));

                double unmarkedPension = 0d;
                double markedBenefits = 0d;
                // Per linked multiple, the pension fields count when their boxes 535000161 and
                // 535000162 are not X, while the benefit fields count only when 535000128 and
                // 535000131 are X.
                for (long mult = GetFirstMultNoInForm(535L); mult != 0L; mult = GetNextMultNoInForm(535L, mult))
                {
                    if (FormModel.IsLinkedTo(535L, mult, 102L, GetMultNo()))
                    {
                        if (GetXField(535000161L, mult) != "X")
                        {
                            unmarkedPension += GetField(535000056L, mult);
                        }
                        if (GetXField(535000162L, mult) != "X")
                        {
                            unmarkedPension += GetField(535000059L, mult);
                        }
                        if (GetXField(535000128L, mult) == "X")
                        {
                            markedBenefits += GetField(535000028L, mult);
                        }
                        if (GetXField(535000131L, mult) == "X")
                        {
                            markedBenefits += GetField(535000031L, mult);
                        }
                    }
                }
                SetField(102000947L, unmarkedPension);
                SetField(102000929L, markedBenefits);
                return;
            }
            SetReadOnlyOnControls(false, false, new long[] { 102000011L, 102000013L, 102000021L, 102000023L, 102000928L, 102000925L });
        }

        /// <summary>
        /// Collects values from forms 227, 205 and 207 into dividend, gain, loss and service
        /// fields. The 227 loop has to run first, because its linked227 flag decides whether the
        /// 205 loop adds its gain and extra service.
        /// </summary>
        public void GetValuesFromK13andK10andN3AAndK10A()
        {
            bool linked227 = false;
            bool linked205 = false;
            bool linked207 = false;
            double service227 = 0d;
            double capital227 = 0d;
            double loss227 = 0d;

            for (long mult227 = GetFirstMultNoInForm(227L); mult227 != 0L; mult227 = GetNextMultNoInForm(227L, mult227))
            {
                // A 227 multiple counts when linked to form 102 multiple 1 or to the first
                // multiple of form 225.
                if (FormModel.IsLinkedTo(227L, mult227, 102L, 1L) || FormModel.IsLinkedTo(227L, mult227, 225L, GetFirstMultNoInForm(225L)))
                {
                    linked227 = true;
                    // MinValue caps the positive part of 227000022 at 5460000, so an entry of
                    // 6000000 contributes 5460000. 227000027 adds two thirds of its value, so
                    // 30000 adds 20000.
                    service227 += CoreCommonTypes.CTMath.MinValue(5460000d, CoreCommonTypes.CTMath.PosValue(GetField(227000022L, mult227))) +
                                  GetField(227005029L, mult227) + GetField(227005042L, mult227);
                    // 227005028 is split in two: PosValue of it goes to capital227 and AbsNegValue
                    // of it goes to loss227.
                    capital227 += GetField(227000031L, mult227) + CoreCommonTypes.CTMath.PosValue(GetField(227005028L, mult227));
                    loss227 += CoreCommonTypes.CTMath.AbsNegValue(GetField(227005028L, mult227));
                    capital227 += GetField(227005041L, mult227);
                    service227 += GetField(227000027L, mult227) * 2d / 3d;
                }
            }

            double serviceSimplified = 0d;
            double serviceMain = 0d;
            double service205 = 0d;
            double dividendSimplified = 0d;
            double dividendMain = 0d;
            double dividend205 = 0d;
            double extraService205 = 0d;
            double gain205 = 0d;
            double loss205 = 0d;

            for (long mult205 = GetFirstMultNoInForm(205L); mult205 != 0L; mult205 = GetNextMultNoInForm(205L, mult205))
            {
                // A 205 multiple counts when linked to this worksheet's multiple, to form 102
                // multiple 1, or to the first multiple of form 225 or form 227.
                if (FormModel.IsLinkedTo(205L, mult205, 102L, GetMultNo()) || FormModel.IsLinkedTo(205L, mult205, 102L, 1L) ||
                    FormModel.IsLinkedTo(205L, mult205, 225L, GetFirstMultNoInForm(225L)) ||
                    FormModel.IsLinkedTo(205L, mult205, 227L, GetFirstMultNoInForm(227L)))
                {
                    linked205 = true;
                    // These four are read fresh for each multiple. Only service205 and dividend205
                    // accumulate, through the choice below.
                    serviceSimplified = GetField(205000022L, mult205);
                    serviceMain = GetField(205005052L, mult205);
                    dividendSimplified = GetField(205000035L, mult205);
                    dividendMain = GetField(205005064L, mult205);
                    if (!linked227)
                    {
                        gain205 += (long)CoreCommonTypes.CTMath.PosValue(GetField(205010042L, mult205));
                    }
                    loss205 += (long)CoreCommonTypes.CTMath.PosValue(GetField(205010014L, mult205));
                    if (!linked227)
                    {
                        extraService205 += GetField(205010024L, mult205);
                    }

                    // 205000007 selects the simplified pair and 205000008 the main pair. 205005007
                    // selects whichever pair has the larger dividend, with ties going to
                    // simplified, and no box marked falls back to simplified. For example,
                    // 205005007 with dividends 50000 and 80000 picks main.
                    if (IsXSet(205000007L, mult205))
                    {
                        service205 += serviceSimplified;
                        dividend205 += dividendSimplified;
                    }
                    else if (IsXSet(205000008L, mult205))
                    {
                        service205 += serviceMain;
                        dividend205 += dividendMain;
                    }
                    else if (IsXSet(205005007L, mult205))
                    {
                        if (dividendSimplified >= dividendMain)
                        {
                            service205 += serviceSimplified;
                            dividend205 += dividendSimplified;
                        }
                        else
                        {
                            service205 += serviceMain;
                            dividend205 += dividendMain;
                        }
                    }
                    else
                    {
                        service205 += serviceSimplified;
                        dividend205 += dividendSimplified;
                    }
                }
                // Written after every multiple, whether linked or not, so the last write holds the
                // full totals. The fields are untouched when form 205 has no multiples.
                SetField(102000902L, dividend205);
                SetField(102000954L, gain205);
                SetField(102000969L, loss205);
            }

            double service207 = 0d;
            double dividend207 = 0d;
            double loss207 = 0d;
            double gain207 = 0d;
            for (long mult207 = GetFirstMultNoInForm(207L); mult207 != 0L; mult207 = GetNextMultNoInForm(207L, mult207))
            {
                // A 207 multiple counts when linked to this worksheet's multiple, or to the first
                // multiple of form 225 when one exists.
                if (FormModel.IsLinkedTo(207L, mult207, 102L, GetMultNo()) ||
                    GetFirstMultNoInForm(225L) != 0L && FormModel.IsLinkedTo(207L, mult207, 225L, GetFirstMultNoInForm(225L)))
                {
                    linked207 = true;
                    service207 += GetField(207000022L, mult207) + GetField(207005024L, mult207);
                    dividend207 += GetField(207000033L, mult207);
                    loss207 += GetField(207005013L, mult207);
                    gain207 += GetField(207005042L, mult207);
                    // Running totals are written after each linked multiple, so the last linked
                    // multiple leaves the full sums.
                    SetField(102000909L, dividend207);
                    SetField(102000956L, gain207);
                    SetField(102000984L, loss207);
                }
            }

            if (linked227)
            {
                SetField(102000958L, capital227);
                SetField(102000978L, loss227);
            }

            // 102000029 is locked and overwritten with the combined service total once any of the
            // three forms counted a multiple. Otherwise it is unlocked and keeps its value.
            // SetSumTjanst adds it.
            if (linked227 || linked205 || linked207)
            {
                SetField(102000029L, service227 + service205 + extraService205 + service207);
                SetReadOnlyOnControl(102000029L, true, true);
                return;
            }
            SetReadOnlyOnControl(102000029L, false);
        }

        /// <summary>
        /// Distributes form 265 amounts into 102000080, 102000083 and 102000089 by their X boxes.
        /// It does nothing at all when any 560 multiple is linked to this worksheet's multiple.
        /// </summary>
        public void GetFastighetValuesFromFR()
        {
            double sumTo083 = 0d;
            double sumTo080 = 0d;
            double sumTo089 = 0d;
            bool linked560 = false;

            for (long mult560 = GetFirstMultNoInForm(560L); mult560 != 0L; mult560 = GetNextMultNoInForm(560L, mult560))
            {
                if (FormModel.IsLinkedTo(560L, mult560, 102L, GetMultNo()))
                {
                    linked560 = true;
                }
            }

            if (linked560)
            {
                return;
            }

            bool foundMarked = false;
            long markedIndex = 0L;
            long markedMult = 0L;

            for (long mult = GetFirstMultNoInForm(265L); mult != 0L; mult = GetNextMultNoInForm(265L, mult))
            {
                if (!FormModel.IsLinkedTo(265L, mult, 102L, 1L))
                {
                    continue;
                }

                // For each linked 265 multiple, any marked box among the nine zeroes four fields
                // and locks three. Because this is decided per multiple, a later multiple can
                // unlock what an earlier one locked. The sums written at the end set the final
                // lock.
                if (IsXSet(265000700L, mult) || IsXSet(265000701L, mult) || IsXSet(265000702L, mult) ||
                    IsXSet(265000704L, mult) || IsXSet(265000705L, mult) || IsXSet(265000706L, mult) ||
                    IsXSet(265000708L, mult) || IsXSet(265000709L, mult) || IsXSet(265000710L, mult))
                {
                    SetZeroField(new long[] { 102000080L, 102000083L, 102000092L, 102000089L });
                    SetReadOnlyOnControls(true, true, new long[] { 102000080L, 102000083L, 102000089L });
                }
                else
                {
                    SetReadOnlyOnControls(false, false, new long[] { 102000080L, 102000083L, 102000089L });
                }

                // Three slots, holding 265000916, 917 and 918, are each routed by their own three
                // boxes. The first box goes to 080, the second to 083 and the third to 089, and
                // the first marked box wins within a slot.
                if (IsXSet(265000700L, mult))
                {
                    sumTo080 += GetField(265000916L, mult);
                    // Only the first two boxes of a slot honor the marker 265000703, 707 or 711.
                    // The first marked slot found records its index and multiple for 102000092.
                    // The 930 and 931 pair is set on every marked hit, so the last hit decides
                    // which of the two holds X.
                    if (IsXSet(265000703L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 1L;
                            markedMult = mult;
                        }
                        SetField(102000930L, "X");
                        SetField(102000931L, null);
                    }
                }
                else if (IsXSet(265000701L, mult))
                {
                    sumTo083 += GetField(265000916L, mult);
                    if (IsXSet(265000703L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 1L;
                            markedMult = mult;
                        }
                        SetField(102000930L, null);
                        SetField(102000931L, "X");
                    }
                }
                else if (IsXSet(265000702L, mult))
                {
                    sumTo089 += GetField(265000916L, mult);
                }

                if (IsXSet(265000704L, mult))
                {
                    sumTo080 += GetField(265000917L, mult);
                    if (IsXSet(265000707L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 2L;
                            markedMult = mult;
                        }
                        SetField(102000930L, "X");
                        SetField(102000931L, null);
                    }
                }
                else if (IsXSet(265000705L, mult))
                {
                    sumTo083 += GetField(265000917L, mult);
                    if (IsXSet(265000707L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 2L;
                            markedMult = mult;
                        }
                        SetField(102000930L, null);
                        SetField(102000931L, "X");
                    }
                }
                else if (IsXSet(265000706L, mult))
                {
                    sumTo089 += GetField(265000917L, mult);
                }

                if (IsXSet(265000708L, mult))
                {
                    sumTo080 += GetField(265000918L, mult);
                    if (IsXSet(265000711L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 3L;
                            markedMult = mult;
                        }
                        SetField(102000930L, "X");
                        SetField(102000931L, null);
                    }
                }
                else if (IsXSet(265000709L, mult))
                {
                    sumTo083 += GetField(265000918L, mult);
                    if (IsXSet(265000711L, mult))
                    {
                        if (!foundMarked)
                        {
                            foundMarked = true;
                            markedIndex = 3L;
                            markedMult = mult;
                        }
                        SetField(102000930L, null);
                        SetField(102000931L, "X");
                    }
                }
                else if (IsXSet(265000710L, mult))
                {
                    sumTo089 += GetField(265000918L, mult);
                }
            }

            // 102000092 copies the slot field of the first marked hit. For example, a marked
            // second slot on multiple 3 copies 265000917 from multiple 3.
            if (foundMarked)
            {
                if (markedIndex == 1L)
                {
                    SetField(102000092L, GetField(265000916L, markedMult));
                }
                else if (markedIndex == 2L)
                {
                    SetField(102000092L, GetField(265000917L, markedMult));
                }
                else if (markedIndex == 3L)
                {
                    SetField(102000092L, GetField(265000918L, markedMult));
                }
            }

            // Each target is locked and written only when its sum is positive. A zero or negative
            // sum unlocks the field and leaves its current value, which is zero if a marked box
            // cleared it above.
            if (sumTo080 > 0d)
            {
                SetReadOnlyOnControl(102000080L, true, true);
                SetField(102000080L, sumTo080);
            }
            else
            {
                SetReadOnlyOnControl(102000080L, false);
            }

            if (sumTo083 > 0d)
            {
                SetReadOnlyOnControl(102000083L, true, true);
                SetField(102000083L, sumTo083);
            }
            else
            {
                SetReadOnlyOnControl(102000083L, false);
            }

            if (sumTo089 > 0d)
            {
                SetReadOnlyOnControl(102000089L, true, true);
                SetField(102000089L, sumTo089);
                return;
            }
            SetReadOnlyOnControl(102000089L, false);
        }

        /// <summary>
        /// Reads three values from form 900 multiple 1 into the ref arguments. When that form is
        /// missing, the arguments keep the values the caller passed in.
        /// </summary>
        public void GetNedsEgenAvgSB(ref double regionalNeds, ref double nedsMedelAlders, ref bool delagareHB_EnkeltBolag)
        {
            if (FormExist(900L, 1L))
            {
                regionalNeds = GetField(900005135L, 1L);
                nedsMedelAlders = GetOneOfTwoValues(900005130L, 900000179L, 1L);
                // The flag is the negation of DoubleToBool applied to 900000178.
                delagareHB_EnkeltBolag = !CoreCommonTypes.FormatString.DoubleToBool(GetField(900000178L, 1L));
            }
        }

        /// <summary>
        /// Builds the total in 102000960 and 102000955 from the page-1 pairs and locked fields,
        /// reading each through multiple 1 or GetOneOfTwoValues. It reruns form 660 when the stored
        /// total changed.
        /// </summary>
        public void SetSumTjanst()
        {
            // Read before the new total is written, so the comparison at the end detects a change.
            double previousTotal = GetField(102000960L, 1L);
            double total = GetOneOfTwoValues(102000010L, 102000011L);
            total += GetOneOfTwoValues(102000012L, 102000013L);
            // Only the part of 102000014 above 10000 is deducted. With 12000 the term is
            // MaxValue(0, 2000); with 8000 it is MaxValue(0, −2000). The same applies to 102000018
            // above 5000.
            total -= CoreCommonTypes.CTMath.MaxValue(0d, GetField(102000014L, 1L) - 10000d);
            total -= GetField(102000016L, 1L);
            total -= GetField(102000017L, 1L);
            total -= CoreCommonTypes.CTMath.MaxValue(0d, GetField(102000018L, 1L) - 5000d);
            total += GetOneOfTwoValues(102000020L, 102000021L);
            total += GetOneOfTwoValues(102000022L, 102000023L);
            total += GetOneOfTwoValues(102000024L, 102000025L);
            // 102000028 is the merged sum that UpdatePage1 writes when the
            // IsPensionarGamlaSystemet branch is not taken.
            total += GetOneOfTwoValues(102000027L, 102000028L);
            total += GetField(102000029L, 1L);
            SetField(102000960L, CoreCommonTypes.CTMath.PosValue(total));
            SetField(102000955L, CoreCommonTypes.CTMath.PosValue(total));

            // Same form 660 rerun as in UpdatePage2, triggered here by a change in 102000960.
            if (previousTotal != GetField(102000960L, 1L) && FormExist(660L, 0L))
            {
                CoreFormModel.Form form660 = FormModel.GetForm(660L, 1L);
                CommonWinSkattFunctions.WinSkattFormWorksheet worksheet =
                    (CommonWinSkattFunctions.WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(form660.GetFirstPageNo(), form660.MultNo);
                ((CoreMainForm.FormControlEvent)worksheet).PreProcessForm();
                worksheet.SumAll();
            }
        }

        /// <summary>
        /// Weights the page-1 capital fields and the page-2 fields 102005070 and 102005071 into
        /// 102000961 without clamping. It runs from UpdatePage1, and again from UpdatePage2 when
        /// forms 187 or 196 are linked.
        /// </summary>
        public void SetSumKapital()
        {
            double total = 0d;
            total += GetOneOfTwoValues(102000040L, 102000041L, 1L);
            total += GetField(102000046L, 1L);
            total += GetOneOfTwoValues(102000047L, 102000048L, 1L);
            // Weights applied: 102000052 is added at 0.9, and the 102000064/065 pair, 102000066
            // and 102000067 are subtracted at 0.7, 0.5 and 0.63. For example, 102000066 = 1000
            // subtracts 500.
            total += GetField(102000052L, 1L) * 0.9;
            total -= GetOneOfTwoValues(102000050L, 102000051L, 1L);
            // Only the part of 102000056 above 1000 is subtracted, through MaxValue with 0.
            total -= CoreCommonTypes.CTMath.MaxValue(0d, GetField(102000056L, 1L) - 1000d);
            total -= GetOneOfTwoValues(102000064L, 102000065L, 1L) * 0.7;
            total -= GetField(102000066L, 1L) * 0.5;
            total -= GetField(102000067L, 1L) * 0.63;

            double netResult = GetOneOfTwoValues(102000042L, 102000043L, 1L) - GetOneOfTwoValues(102000057L, 102000058L, 1L);
            // A positive net of the two pairs is added in full. A zero or negative net is added at
            // 0.7, so −10000 lowers the total by 7000.
            if (netResult > 0d)
            {
                total += netResult;
            }
            else
            {
                total += netResult * 0.7;
            }
            total += GetField(102005070L, 1L);
            total -= GetField(102005071L, 1L);
            SetField(102000961L, total);
        }

        /// <summary>
        /// Entry point for a full recalculation. SetValuesFromBUF_Forms and
        /// GetFastighetValuesFromFR fill fields before UpdatePage1 reads them, and page 2 runs last
        /// because it reruns SetSumKapital with its own values.
        /// </summary>
        public override void SumAll()
        {
            SetValuesFromBUF_Forms(102L);
            GetFastighetValuesFromFR();
            UpdatePage1();
            // 102005151 is filled from BasInfo.TelephoneNoArb only when that string is non-empty
            // and the field is empty, so an existing entry is never overwritten.
            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNoArb.Length != 0 && EmptyField(102005151L, GetMultNo()))
            {
                SetField(102005151L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNoArb);
            }
            // Unlike 102005151, 102005006 is overwritten from BasInfo.PersonNo on every pass.
            SetField(102005006L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
            UpdatePage2();
        }
    }
}
