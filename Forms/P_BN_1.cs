/*
 * Computes a chain of totals on this worksheet and re-sums linked forms when its final result
 * changes. PreProcessForm copies the year, name and person number from WinSkattMain and runs
 * SumAll once, and ProcessControl reruns SumAll for most edits. SumAll derives each total from
 * earlier ones in a fixed order. Fields 661000059 and 661000095 stay automatic until the user
 * overrides them; a right-click stores -1, which SumAll takes as the signal to restore the
 * automatic value.
 */
using WinSkattMainClass;
using CoreImportExport;
using WinSkattDecl;
using CoreFormModel;
using Forms;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;

namespace Forms
{
	public class P_BN_1 : WinSkattFormWorksheet
	{
           
        public P_BN_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        /// <summary>
        /// The popup menus registered here belong to the two fields that switch between automatic
        /// and user-entered values.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            SetField(661000015L, WinSkattMain.Instance.AppData.RakenAr);
            SetField(661000001L, WinSkattMain.Instance.BasInfo.Name);
            SetField(661000002L, WinSkattMain.Instance.BasInfo.PersonNo);
            
            SumAll();
           
            InitializePopupMenu(661000059L);
            InitializePopupMenu(661000095L);

            return 0;
        }
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                // After ToggleCheckBoxStatusX, a marked 661000010 sets 661000094 to 25 and a
                // marked 661000011 sets it to 20; if both read as marked, 20 wins, and with
                // neither the field keeps its value. SumAll is not called in this case, so N3A is
                // re-summed directly.
                case 661000010L:
                case 661000011L:
                    ToggleCheckBoxStatusX(controlNo, new long[] { 661000010L, 661000011L });
                    if (IsXSet(661000010L))
                        SetField(661000094L, 25d);
                    if (IsXSet(661000011L))
                        SetField(661000094L, 20d);
                    SetDefaultEgenavgiftsProcentOneFieldPassiv(661000002L, 661000011L, 661000094L, false);
                    SumLinkedForms((long)BalansEnum.LinkedForms.kN3A, (long)EnumFormCode.FormCode.kP_BN, false);
                    break;
                case 661000900L:
                    SetDefaultEgenavgiftsProcentOneFieldPassiv(661000002L, 661000011L, 661000094L, false);
                    SumLinkedForms((long)BalansEnum.LinkedForms.kN3A, (long)EnumFormCode.FormCode.kP_BN, false);
                    break;
                // These are inputs and results of SumAll, so any change recomputes the whole
                // chain.
                case 661000020L:
                case 661000023L:
                case 661000026L:
                case 661000029L:
                case 661000032L:
                case 661000035L:
                case 661000038L:
                case 661000041L:
                case 661000044L:
                case 661000047L:
                case 661000050L:
                case 661000052L:
                case 661000053L:
                case 661000054L:
                case 661000056L:
                case 661000059L:
                case 661000062L:
                case 661000065L:
                case 661000068L:
                case 661000071L:
                case 661000074L:
                case 661000080L:
                case 661000083L:
                case 661000086L:
                case 661000089L:
                case 661000092L:
                case 661000098L:
                case 661000101L:
                    SumAll();
                    break;

                case 661000094L:
                    CheckPercent(661000094L, 0);
                    SumAll();
                    break;

                // With 661000092 at 100000 and 661000010 marked the limit is 25000, so 26000 shows
                // the 25 % message; the message only warns, the value is kept and SumAll still
                // runs.
                case 661000095L:
                   if (IsXSet(661000010L) && GetField(661000095L) > CTMath.Round(GetField(661000092L) * 0.25))
                        QuickMessage.Show("Avsättningen överstiger 25 % av underlaget",
                            QuickMessage.Image.Stop);
                    else if (IsXSet(661000011L) && GetField(661000095L) > CTMath.Round(GetField(661000092L) * 0.20))
                        QuickMessage.Show("Avsättningen överstiger 20 % av underlaget",
                            QuickMessage.Image.Stop);
                    SumAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Writing -1 makes SumAll see a negative value, clear the user-changed flag and restore
        /// the automatic value.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 661000059L:
                case 661000095L:
                    SetField(controlNo, -1);
                    ProcessControl(controlNo);
                    break;
            }
            return 0;
        }
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            string[] popUpMenuItems = null;

            switch (controlNo)
            {
                case 661000059L:
                case 661000095L:
                    if (IsUserChangedField(controlNo))
                        popUpMenuItems = new string[] { "Koppla på automatiken igen" };
                    else
                        popUpMenuItems = new string[] { "Automatiken är påslagen..." };
                    break;
            }
            return (popUpMenuItems);
        }

        /// <summary>
        /// The previous 661000101 is kept so that linked forms are re-summed only when the final
        /// result moves.
        /// </summary>
        public override void SumAll()
        {
           double beforeCalcR008 = GetField(661000101L);

           SetField(661000054L, SumFields(661000020L, 661000023L) - SumFields(661000026L, 661000029L, 661000032L, 661000035L, 661000038L, 661000041L, 661000044L, 661000047L, 661000050L));
            // Only when 661000052 holds text is it parsed as a percentage and applied to 661000054
            // to give 661000053; otherwise 661000053 keeps its value.
            if (IsAnythingInField(661000052L, 0))
                ConstMultiply(661000053L, 661000054L, FormatString.StringToDouble(GetXField(661000052L)) / 100);

            // Each step reads the field set by the one before, so this order must be kept.
            SetField(661000071L, SumFields(661000053L, 661000068L) - SumFields(661000062L, 661000065L));
            SetField(661000080L, SumFields(661000071L, 661000074L));
            SetField(661000086L, SumFields(661000080L, 661000083L));
            // The automatic value is 661000056 times 0.2426 before RoundDown, e.g. 10000 gives
            // 2426; a negative value such as the right-click -1 also forces this recalculation and
            // clears the user flag.
            if (!IsUserChangedField(661000059L))
                SetField(661000059L, CTMath.RoundDown(1, GetField(661000056L) * 0.2426));
            if (!IsUserChangedField(661000059L) || NegativeField(661000059L))
            {
                SetField(661000059L, CTMath.RoundDown(1, GetField(661000056L) * 0.2426));
                SetUserChangedField(661000059L, false);
            }

            SetField(661000092L, SumFields(661000086L, 661000089L) - SumFields(661000056L, 661000059L));
            // A negative 661000094 or 661000095 returns that field to automatic; while 661000095
            // holds a user value, 661000094 is zeroed.
            if (GetField(661000094L) < 0)
                SetUserChangedField(661000094L, false);
            if (NegativeField(661000095L))
                SetUserChangedField(661000095L, false);
            if (IsUserChangedField(661000095L))
                SetField(661000094L, 0d);

            // The automatic amount starts at 0 and is computed only when 661000092 exceeds 1000:
            // 200000 at 25 % gives 50000, while 800 leaves 0.
            if (!IsUserChangedField(661000095L))
            {
                SetField(661000095L, 0d);
                if (GetField(661000092L) > 1000)
                {
                    ConstMultiply(661000095L, 661000092L, GetField(661000094L) / 100);
                }
                SetUserChangedField(661000095L, false);
            }
            SetDefaultEgenavgiftsProcentOneFieldPassiv(661000002L, 661000011L, 661000094L, false);
            SetField(661000101L, SumFields(661000092L, 661000098L) - GetField(661000095L));

            if (beforeCalcR008 != GetField(661000101L))
            {
                SumLinkedForms((long)BalansEnum.LinkedForms.kN3A, (long)EnumFormCode.FormCode.kP_BN, false);
                SumLinkedForms((long)BalansEnum.LinkedForms.kNE_KT_BOSKATT, (long)EnumFormCode.FormCode.kP_BN, false);
            }
            
        }
	}
}
