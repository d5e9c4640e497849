/*
 * Recalculates this worksheet whenever a control changes. ProcessControl turns the control number
 * into a field number and checks it against three field ranges. For those ranges it picks the
 * column from fieldNo % 7, recomputes the row's summary cell from neighbouring controls by fixed
 * offsets, refreshes the column and grand totals, and returns early. Any other control goes
 * through two switches in turn: the first handles the checkbox pair and the allocation lines, the
 * second recomputes grand totals and two small balance lines. Warnings only inform and leave the
 * value in place, except a withdrawal above the balance, which is reset to zero.
 */
using System.Windows.Controls;
using System.Windows;
using CoreMain;
using CoreDataBase;
using CoreFormModel;
using CoreSharedResources;
using CommonWinSkattFunctions;
using CoreSharedResources.Dialogs;


namespace Forms {
	/// <summary>
	/// Worksheet page whose calculations all live in ProcessControl; the pre- and post-processing
	/// hooks only defer to the base class and report 0.
	/// </summary>
	public class P_BSK_1 : WinSkattFormWorksheet {

		/// <summary>
		/// pageNo and multNo are handed unchanged to the base worksheet constructor.
		/// </summary>
		public P_BSK_1(long pageNo, long multNo) : base(pageNo, multNo) {
		}
		public override int PreProcessForm() {
			base.PreProcessForm();
			return 0;
		}
		public override int PostProcessForm() {
			base.PostProcessForm();
			return 0;
		}
		/// <summary>
		/// Runs after the base handling of the same control, so the base class has already
		/// processed the value before these recalculations read it. Every path returns 0.
		/// </summary>
		public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
			// The range tests below use this field number, while every GetField and SetField call
			// uses control numbers. The row offsets such as controlNo + 4 therefore assume that
			// the controls of one row are numbered consecutively.
			long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

            // First table, made of two rows of seven fields (27–33 and 34–40). Here fieldNo % 7 ==
            // 0 is the year column; 1 to 5 are opening balance, allocated, withdrawn, closing
            // during the year and the row summary; 6 is a field with no calculation.
            if (fieldNo >= 27 && fieldNo <= 40) {
                // Shown on every edit in this range whenever 555000008 holds anything, before the
                // column is processed; it does not stop the calculation.
                if (IsAnythingInField(555000008)) {
                    QuickMessage.Show("Skogskonto ej markerad.", QuickMessage.Image.Info);
                }
                // The same arithmetic appears in every case, only with a different base offset.
                // For each row, summary = opening + allocated − withdrawn + closing during the
                // year. For example, 100000 + 20000 − 5000 + 0 gives 115000.
                switch (fieldNo % 7) {
                    //Årtal senaste schablonavsättning
                    case 0:
                        // Validates the year entry through the base helper; the second argument is
                        // passed as 0.
                        CheckYear(controlNo, 0);
                        break;
                    //Utgående behållning föregående år
                    case 1:
                        // Opening balance is the row's first amount cell, so the summary sits four
                        // controls to the right.
                        SetField(controlNo + 4, GetField(controlNo) + GetField(controlNo + 1) - GetField(controlNo + 2) + GetField(controlNo + 3));
                        // Column total for this column, followed by the summary-column total
                        // (555000070) and the grand total (555000072). They are refreshed here
                        // because the early return skips the later switch that would otherwise
                        // recompute them.
                        SetField(555000095, GetField(555000029) + GetField(555000036) + GetLoopValues(555000044, 555000066, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Avsatt under året
                    case 2:
                        SetField(controlNo + 3, GetField(controlNo - 1) + GetField(controlNo) - GetField(controlNo + 1) + GetField(controlNo + 2));
                        SetField(555000096, GetField(555000030) + GetField(555000037) + GetLoopValues(555000045, 555000066, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Uttag under året
                    case 3:
                        // The minimum check runs on the value as entered, before any reset below,
                        // so a reset to 0 does not trigger a second warning in the same call. An
                        // empty or zero withdrawal also triggers this warning.
                        if (GetField(controlNo) < 1000) {
                            QuickMessage.Show("Uttaget ska uppgå till minst 1000 kr.", QuickMessage.Image.Info);
                        }
                        // Withdrawal is compared with allocated + opening + closing during the
                        // year. For example, with 10000 opening, 2000 allocated, 0 closing and a
                        // 15000 withdrawal, 15000 > 12000, so the withdrawal becomes 0 and the
                        // summary below becomes 12000.
                        if (GetField(controlNo) > GetField(controlNo - 1) + GetField(controlNo - 2) + GetField(controlNo + 1)) {
                            QuickMessage.Show("Uttaget överstiger behållningen.", QuickMessage.Image.Info);
                            SetField(controlNo, 0);
                        }
                        // Recomputed after the possible reset so that the summary reflects the
                        // value actually kept.
                        SetField(controlNo + 2, GetField(controlNo - 2) + GetField(controlNo - 1) - GetField(controlNo) + GetField(controlNo + 1));
                        SetField(555000097, GetField(555000031) + GetField(555000038) + GetLoopValues(555000046, 555000067, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Utgående behållning under året
                    case 4:
                        SetField(controlNo + 1, GetField(controlNo - 3) + GetField(controlNo - 2) - GetField(controlNo - 1) + GetField(controlNo));
                        SetField(555000098, GetField(555000032) + GetField(555000039) + GetLoopValues(555000047, 555000068, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Summa outnyttjat underlag
                    case 5:
                        // The edited cell is itself the summary, so any manual entry is
                        // overwritten with the computed value.
                        SetField(controlNo, GetField(controlNo - 4) + GetField(controlNo - 3) - GetField(controlNo - 2) + GetField(controlNo - 1));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    // The column with no calculation still counts as handled, so the early return
                    // below applies to it too.
                    case 6:
                        break;
                }
                // Returning here keeps the later switches from also reacting to these controls.
                return 0;
            }

            // Second part of the same table, made of four rows of seven (42–48 up to 63–69). The
            // layout shifts by one, so the year column is fieldNo % 7 == 1 and the column with no
            // calculation is 0. The row and total formulas are the same as above.
            if (fieldNo >= 42 && fieldNo <= 69) {
                if (IsAnythingInField(555000008)) {
                    QuickMessage.Show("Skogskonto ej markerad.", QuickMessage.Image.Info);
                }
                switch (fieldNo % 7) {
                    //Årtal senaste schablonavsättning
                    case 1:
                        CheckYear(controlNo, 0);
                        break;
                    //Utgående behållning föregående år
                    case 2:
                        SetField(controlNo + 4, GetField(controlNo) + GetField(controlNo + 1) - GetField(controlNo + 2) + GetField(controlNo + 3));
                        SetField(555000095, GetField(555000029) + GetField(555000036) + GetLoopValues(555000044, 555000066, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Avsatt under året
                    case 3:
                        SetField(controlNo + 3, GetField(controlNo - 1) + GetField(controlNo) - GetField(controlNo + 1) + GetField(controlNo + 2));
                        SetField(555000096, GetField(555000030) + GetField(555000037) + GetLoopValues(555000045, 555000066, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Uttag under året
                    case 4:
                        if (GetField(controlNo) < 1000) {
                            QuickMessage.Show("Uttaget ska uppgå till minst 1000 kr.", QuickMessage.Image.Info);
                        }
                        if (GetField(controlNo) > GetField(controlNo - 1) + GetField(controlNo - 2) + GetField(controlNo + 1)) {
                            QuickMessage.Show("Uttaget överstiger behållningen.", QuickMessage.Image.Info);
                            SetField(controlNo, 0);
                        }
                        SetField(controlNo + 2, GetField(controlNo - 2) + GetField(controlNo - 1) - GetField(controlNo) + GetField(controlNo + 1));
                        SetField(555000097, GetField(555000031) + GetField(555000038) + GetLoopValues(555000046, 555000067, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Utgående behållning under året
                    case 5:
                        SetField(controlNo + 1, GetField(controlNo - 3) + GetField(controlNo - 2) - GetField(controlNo - 1) + GetField(controlNo));
                        SetField(555000098, GetField(555000032) + GetField(555000039) + GetLoopValues(555000047, 555000068, 7));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    //Summa outnyttjat underlag
                    case 6:
                        SetField(controlNo, GetField(controlNo - 4) + GetField(controlNo - 3) - GetField(controlNo - 2) + GetField(controlNo - 1));
                        SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                        SetField(555000072, GetField(555000070) + GetField(555000071));
                        break;
                    case 0:
                        break;
                }
                return 0;
            }

            // Second table, made of two rows (75–81 and 82–88). The year column is fieldNo % 7 ==
            // 6 and 5 is the column with no calculation. The column totals here add only the two
            // rows, and the summaries feed 555000089 and 555000091 instead of 555000070 and
            // 555000072.
            if (fieldNo >= 75 && fieldNo <= 88) {
                // Shown whenever 555000007 holds anything, before the column is processed; the
                // calculation runs regardless.
                if (IsAnythingInField(555000007)) {
                    QuickMessage.Show("Skogsskadekonto ej markerad.", QuickMessage.Image.Info);
                }
                switch (fieldNo % 7) {
                    //Årtal senaste schablonavsättning
                    case 6:
                        CheckYear(controlNo, 0);
                        break;
                    //Utgående behållning föregående år
                    case 0:
                        SetField(controlNo + 4, GetField(controlNo) + GetField(controlNo + 1) - GetField(controlNo + 2) + GetField(controlNo + 3));
                        // Column total of the two opening-balance cells (77 and 84); the other
                        // cases fill 555000101 to 555000103 the same way for their own columns.
                        SetField(555000100, GetField(555000077) + GetField(555000084));
                        SetField(555000089, GetField(555000081) + GetField(555000088));
                        SetField(555000091, GetField(555000089) + GetField(555000090));
                        break;
                    //Avsatt under året
                    case 1:
                        SetField(controlNo + 3, GetField(controlNo - 1) + GetField(controlNo) - GetField(controlNo + 1) + GetField(controlNo + 2));
                        SetField(555000101, GetField(555000078) + GetField(555000085));
                        SetField(555000089, GetField(555000081) + GetField(555000088));
                        SetField(555000091, GetField(555000089) + GetField(555000090));
                        break;
                    //Uttag under året
                    case 2:
                        if (GetField(controlNo) < 1000) {
                            QuickMessage.Show("Uttaget ska uppgå till minst 1000 kr.", QuickMessage.Image.Info);
                        }
                        if (GetField(controlNo) > GetField(controlNo - 1) + GetField(controlNo - 2) + GetField(controlNo + 1)) {
                            QuickMessage.Show("Uttaget överstiger behållningen.", QuickMessage.Image.Info);
                            SetField(controlNo, 0);
                        }
                        SetField(controlNo + 2, GetField(controlNo - 2) + GetField(controlNo - 1) - GetField(controlNo) + GetField(controlNo + 1));
                        SetField(555000102, GetField(555000079) + GetField(555000086));
                        SetField(555000089, GetField(555000081) + GetField(555000088));
                        SetField(555000091, GetField(555000089) + GetField(555000090));
                        break;
                    //Utgående behållning under året
                    case 3:
                        SetField(controlNo + 1, GetField(controlNo - 3) + GetField(controlNo - 2) - GetField(controlNo - 1) + GetField(controlNo));
                        SetField(555000103, GetField(555000080) + GetField(555000087));
                        SetField(555000089, GetField(555000081) + GetField(555000088));
                        SetField(555000091, GetField(555000089) + GetField(555000090));
                        break;
                    //Summa outnyttjat underlag
                    case 4:
                        SetField(controlNo, GetField(controlNo - 4) + GetField(controlNo - 3) - GetField(controlNo - 2) + GetField(controlNo - 1));
                        SetField(555000089, GetField(555000081) + GetField(555000088));
                        SetField(555000091, GetField(555000089) + GetField(555000090));
                        break;
                    case 5:
                        break;
                }
                return 0;
            }
            // Reached only for controls outside the three table ranges. Control numbers not listed
            // fall through to the second switch.
            switch (controlNo) {
                    //Markering inrapporterade avsättningar
                case 555000007:
                // The two checkboxes pick which set of rates fills the allocation lines. If
                // 555000007 has content it takes precedence over 555000008; if neither has content
                // nothing is recalculated.
                case 555000008: {
                    // Runs before the branches, so they read the checkbox state this call leaves
                    // behind.
                    ToggleCheckBoxStatusX(controlNo, 555000007, 555000008);
                    // In this branch the 555000012/16/20 column is cleared, and the
                    // 555000011/15/19 column is filled at 0.60 from 555000010 and at 0.40 from
                    // 555000014 and 555000018.
                    if (IsAnythingInField(555000007)) {
                        SetZeroField(555000012, 555000016, 555000020);
                        ConstMultiply(555000011, 555000010, 0.60);
                        ConstMultiply(555000015, 555000014, 0.40);
                        ConstMultiply(555000019, 555000018, 0.40);
                        // The total adds both columns. One of the two was just zeroed, so the sum
                        // comes from the active column only.
                        SetField(555000022, SumFields(555000011, 555000012, 555000015, 555000016, 555000019, 555000020));
                        // The minimum warning is shown only when the checkbox itself was clicked
                        // and the total is non-empty. For example, with 555000007 a total of 4000
                        // warns because it is below 5000.
                        if (controlNo == 555000007) {
                            if (IsAnythingInField(555000022)) {
                                if (GetField(555000022) < 5000) {
                                    QuickMessage.Show("Minsta tillåtna avsättning för skogskonto är 5000 kr.", QuickMessage.Image.Info);
                                }

                            }
                        }
                    }
                    else if (IsAnythingInField(555000008)) {
                        // Mirror of the branch above: the 0.60/0.40 column is cleared, and the
                        // other column gets 0.80 from 555000010 and 0.50 from 555000014 and
                        // 555000018.
                        SetZeroField(555000011, 555000015, 555000019);
                        ConstMultiply(555000012, 555000010, 0.80);
                        ConstMultiply(555000016, 555000014, 0.50);
                        ConstMultiply(555000020, 555000018, 0.50);
                        SetField(555000022, SumFields(555000011, 555000012, 555000015, 555000016, 555000019, 555000020));
                        if (controlNo == 555000008) {
                            if (IsAnythingInField(555000022)) {
                                // The threshold in this branch is 50000. A total of 30000 warns
                                // after 555000008 is clicked.
                                if (GetField(555000022) < 50000) {
                                    QuickMessage.Show("Minsta tillåtna avsättning för skogskadeskonto är 50000 kr.", QuickMessage.Image.Info);
                                }

                            }
                        }
                    }
                    break;
                }
                // Editing a base amount, a computed allocation or the total reruns the same
                // calculation. Any manual entry in the computed cells or in 555000022 is therefore
                // replaced.
                case 555000010:
                case 555000011:
                case 555000012:
                case 555000014:
                case 555000015:
                case 555000016:
                case 555000018:
                case 555000019:
                case 555000020:
                case 555000022:
                    if (IsAnythingInField(555000007)) {
                        SetZeroField(555000012, 555000016, 555000020);
                        ConstMultiply(555000011, 555000010, 0.60);
                        ConstMultiply(555000015, 555000014, 0.40);
                        ConstMultiply(555000019, 555000018, 0.40);
                        SetField(555000022, SumFields(555000011, 555000012, 555000015, 555000016, 555000019, 555000020));
                        if (controlNo == 555000007) {
                            if (IsAnythingInField(555000022)) {
                                if (GetField(555000022) < 5000) {
                                    QuickMessage.Show("Minsta tillåtna avsättning för skogskonto är 5000 kr.", QuickMessage.Image.Info);
                                }

                            }
                        }
                    }
                    else if (IsAnythingInField(555000008)) {
                        SetZeroField(555000011, 555000015, 555000019);
                        ConstMultiply(555000012, 555000010, 0.80);
                        ConstMultiply(555000016, 555000014, 0.50);
                        ConstMultiply(555000020, 555000018, 0.50);
                        SetField(555000022, SumFields(555000011, 555000012, 555000015, 555000016, 555000019, 555000020));
                        if (controlNo == 555000008) {
                            if (IsAnythingInField(555000022)) {
                                if (GetField(555000022) < 50000) {
                                    QuickMessage.Show("Minsta tillåtna avsättning för skogskadeskonto är 50000 kr.", QuickMessage.Image.Info);
                                }

                            }
                        }
                    }      
                    break;
                // Deposit line, checked against the total in 555000022 and against the minimum for
                // whichever checkbox is active.
                case 555000024:
                    // Only a warning: a deposit above the total is kept as entered.
                    if (GetField(555000024) > GetField(555000022)) {
                        QuickMessage.Show("Insättningen överstiger summan ovan.", QuickMessage.Image.Info);
                    }
                    // The 5000 and 50000 minimums apply only when the deposit is non-empty, so an
                    // empty deposit gives no minimum warning.
                    if (IsAnythingInField(555000007)) {
                        if (IsAnythingInField(555000024)) {
                            if (GetField(555000024) < 5000) {
                                QuickMessage.Show("Minsta tillåtna avsättning för skogskonto är 5000 kr.", QuickMessage.Image.Info);
                            }
                        }
                    }
                    else if (IsAnythingInField(555000008) && IsAnythingInField(555000024)) {
                        if (GetField(555000024) < 50000) {
                            QuickMessage.Show("Minsta tillåtna avsättning för skogskadeskonto är 50000 kr.", QuickMessage.Image.Info);
                        }
                    }
                    break;

            }

            // Runs for every control that did not return early, including those already handled in
            // the first switch. It has no effect unless the control is one of the total or balance
            // cells listed here.
            switch (controlNo) {
                case 555000070:
                case 555000071:
                case 555000072:
                    // Editing any cell of the first table's total group recomputes 555000070 from
                    // the summary cells and then 555000072 from it. This order is required because
                    // 555000072 reads the new 555000070; a manual value in either cell is
                    // overwritten.
                    SetField(555000070, GetField(555000033) + GetField(555000040) + GetLoopValues(555000048, 555000069, 7));
                    SetField(555000072, GetField(555000070) + GetField(555000071));
                    break;
                case 555000089:
                case 555000090:
                case 555000091:
                    SetField(555000089, GetField(555000081) + GetField(555000088));
                    SetField(555000091, GetField(555000089) + GetField(555000090));
                    break;
                // Small balance line: 555000107 = 555000104 + 555000105 − 555000106. For example,
                // 5000 + 2000 − 1000 gives 6000. The line below does the same for 555000110 to
                // 555000113.
                case 555000104:
                case 555000105:
                case 555000106:
                    SetField(555000107, GetField(555000104) + GetField(555000105) - GetField(555000106));
                    break;
                case 555000110:
                case 555000111:
                case 555000112:
                    SetField(555000113, GetField(555000110) + GetField(555000111) - GetField(555000112));
                    break;

            }
			return 0;
		}
        /// <summary>
        /// The choice argument is ignored; a right click on a control is handled the same way as a
        /// button click on it.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            return 0;
            
        }
	}
}
