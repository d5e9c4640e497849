/*
 * Keeps the subtotal and total fields of form 589 in step with its six-row input columns. Each
 * column is six input fields spaced 5 apart, and each subtotal feeds a paired total: 051+151 goes
 * to 210, 052+152 to 212, and 101+201 to 211. ProcessControl recomputes only the column that the
 * edited control belongs to, while SumAll recomputes every column. Both take a snapshot of four
 * subtotals first and sum the main form again only when one of them has changed.
 */
using System.Windows.Controls;
using CoreEventManager;
using CoreMainForm;
using CoreCommonTypes;
using CoreMain;
using CoreWarningManager;
using CoreUtilities;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using CoreImportExport;
using CommonWinSkattFunctions;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattDialogs;

namespace Forms {
    public class P_BRN_1 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_BRN_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();

            // Runs before SumAll, so the sums are computed after the base setup and after this
            // call.
            SetBeskattningsAr(589000005, false);
            SumAll();

            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);

            // Snapshot for the change check below. Only 151, 152, 201 and 052 are watched, so a
            // change to 051 or 101 alone does not trigger linked summing.
            double oldValue35 = base.GetField(589000151);
            double oldValue36 = base.GetField(589000152);
            double oldValue39 = base.GetField(589000201);
            double oldValue32 = base.GetField(589000052);

            long repNo;
            repNo = 589000011;
            // Steps repNo through 011, 016, …, 036 while it does not pass controlNo. For control
            // 589000021 it tests 011, then 016, then matches at 021. For 589000013 it tests 011
            // and stops at 016 without a match, so unrelated controls never trigger this column.
            for (; (controlNo >= repNo) && (controlNo <= 589000036) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000051, base.SumFields(589000011, 589000016, 589000021, 589000026, 589000031, 589000036));
                    // Uses the current 151, which is recomputed only when its own column (111–136)
                    // is edited.
                    base.SetField(589000210, base.GetField(589000051) + base.GetField(589000151));
                }
            }

            repNo = 589000012;
            for (; (controlNo >= repNo) && (controlNo <= 589000037) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000052, base.SumFields(589000012, 589000017, 589000022, 589000027, 589000032, 589000037));
                    base.SetField(589000212, base.GetField(589000052) + base.GetField(589000152));
                }
            }

            repNo = 589000061;
            for (; (controlNo >= repNo) && (controlNo <= 589000086) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000101, base.SumFields(589000061, 589000066, 589000071, 589000076, 589000081, 589000086));
                    base.SetField(589000211, base.GetField(589000101) + base.GetField(589000201));
                }
            }

            repNo = 589000111;
            for (; (controlNo >= repNo) && (controlNo <= 589000136) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000151, base.SumFields(589000111, 589000116, 589000121, 589000126, 589000131, 589000136));
                    base.SetField(589000210, base.GetField(589000051) + base.GetField(589000151));
                }
            }

            repNo = 589000112;
            for (; (controlNo >= repNo) && (controlNo <= 589000137) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000152, base.SumFields(589000112, 589000117, 589000122, 589000127, 589000132, 589000137));
                    base.SetField(589000212, base.GetField(589000052) + base.GetField(589000152));
                }
            }

            repNo = 589000161;
            for (; (controlNo >= repNo) && (controlNo <= 589000186) ; repNo += 5) {
                if (controlNo == repNo) {
                    base.SetField(589000201, base.SumFields(589000161, 589000166, 589000171, 589000176, 589000181, 589000186));
                    base.SetField(589000211, base.GetField(589000101) + base.GetField(589000201));
                }
            }

            // Exact double comparison, so any change to one of the four snapshotted subtotals sums
            // the main form again.
            if (oldValue35 != base.GetField(589000151) ||
                oldValue36 != base.GetField(589000152) ||
                oldValue39 != base.GetField(589000201) ||
                oldValue32 != base.GetField(589000052)) {
                // The linked main form (the program's declaration) is summed again from form 589.
                SumLinkedForms(GetMainForm(), 589, false);
            }
            return 0;
        }

        /// <summary>
        /// Right-click is routed to the same handler as a button click, and choice is ignored.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            return 0;
        }

        /// <summary>
        /// Recomputes every column regardless of which field changed. PreProcessForm calls it when
        /// the form opens.
        /// </summary>
        public override void SumAll() {
            double oldValue35 = base.GetField(589000151);
            double oldValue36 = base.GetField(589000152);
            double oldValue39 = base.GetField(589000201);
            double oldValue32 = base.GetField(589000052);

            base.SetField(589000051, base.SumFields(589000011, 589000016, 589000021, 589000026, 589000031, 589000036));
            // 210 is computed here with the old 151 and then overwritten at the later 210 step
            // once 151 is refreshed. The same holds for 212 and 211, so the final totals all
            // reflect the new subtotals.
            base.SetField(589000210, base.GetField(589000051) + base.GetField(589000151));

            base.SetField(589000052, base.SumFields(589000012, 589000017, 589000022, 589000027, 589000032, 589000037));
            base.SetField(589000212, base.GetField(589000052) + base.GetField(589000152));

            base.SetField(589000101, base.SumFields(589000061, 589000066, 589000071, 589000076, 589000081, 589000086));
            base.SetField(589000211, base.GetField(589000101) + base.GetField(589000201));

            base.SetField(589000151, base.SumFields(589000111, 589000116, 589000121, 589000126, 589000131, 589000136));
            base.SetField(589000210, base.GetField(589000051) + base.GetField(589000151));

            base.SetField(589000152, base.SumFields(589000112, 589000117, 589000122, 589000127, 589000132, 589000137));
            base.SetField(589000212, base.GetField(589000052) + base.GetField(589000152));

            base.SetField(589000201, base.SumFields(589000161, 589000166, 589000171, 589000176, 589000181, 589000186));
            base.SetField(589000211, base.GetField(589000101) + base.GetField(589000201));

            if (oldValue35 != base.GetField(589000151) ||
                oldValue36 != base.GetField(589000152) ||
                oldValue39 != base.GetField(589000201) ||
                oldValue32 != base.GetField(589000052)) {
                SumLinkedForms(GetMainForm(), 589, false);
            }
            return;
        }
    }
}
