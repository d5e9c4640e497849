using CoreMain;
using CoreCommonTypes;
using CoreUtilities;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CommonWinSkattFunctions;
using WinSkattInfo;
using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// A "worksheet" type form.
    /// <para>
    /// 1. Always inherits the class WinSkattFunctions.WinSkattFormWorksheet.
    /// </para>
    /// </summary>
    public class P_4DU_1 : WinSkattFormWorksheet // Name of form. Clone this class to create new forms.
    {
        /// <summary>
        /// Meta.
        /// </summary>
        public P_4DU_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Is always fired before the form is loaded. (Optional: You don't have to overload the method.)
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PreProcessForm()
        {
            // Enable the use of the base form's preprocess method, which sets variable for use in the
            //  ProcessControl method call below:
            base.PreProcessForm();
            // The person number is copied from BasInfo each time the form is preprocessed, so any
            // edit to this field is replaced on the next load.
            SetField(145000002, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
            // SumAll runs before the boxes are set; it does not read 145000013 or 145000014, so
            // the order of these two steps has no effect on the totals.
            SumAll();
            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                // With no value known for IsDubblaTaxeringsAr, both boxes are cleared so that
                // neither choice is shown as made.
                SetField(145000013, null);
                SetField(145000014, null);
            }
            else 
            {
                // Both operands test the same property, so this is true only when
                // IsDubblaTaxeringsAr is true.
                if ((WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true) && (WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true))
                {
                    SetField(145000014, null);
                    SetField(145000013, "X");
                }
                else 
                {
                    // Only one of the two boxes is ever marked; this branch covers a value of
                    // false, which puts the mark on the second box.
                    SetField(145000014, "X");
                    SetField(145000013, null);
                }
            }
            return 0;
        }

        /// <summary>
        /// Is always fired after form is loaded. (Optional: You don't have to overload the method.)/// 
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PostProcessForm()
        {
            // Enable the use of the base form's postprocess method:
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Fires always when a value changes in a control.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessControl(long controlNo)
        {
            // Enable the use of the base form's processControl method:
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 145000003:
                    base.CheckDate(controlNo);
                    break;
                case 145000013:
                case 145000014:
                    // The two boxes act as an exclusive pair; a change to either one is passed to
                    // the base toggle with both control numbers.
                    base.ToggleCheckBoxStatusX(controlNo, 145000013, 145000014);
                    break;
                case 145000040:
                case 145000050:
                case 145000060:
                case 145000070:
                case 145000080:
                case 145000090:
                case 145000100:
                case 145000110:
                case 145000120:
                case 145000130:
                case 145000140:
                case 145000150:
                case 145000160:
                case 145000170:
                case 145000180:
                case 145000190:
                case 145000200:
                case 145000210:
                case 145000220:
                case 145000230:
                case 145000240:
                case 145000250:
                case 145000260:
                    // Each row's person number control is validated and no totals are recomputed,
                    // since no sum reads these controls.
                    CheckPersonNumber(controlNo, 0);
                    break;
                default:
                    // Any control not listed above triggers a full recompute, including the ones
                    // covered by the sums.
                    SumAll();
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Fires when the right mouse button is pressed.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }

            return 0;
        }

        /// <summary>
        /// Row-field calculations.
        /// </summary>
        /// <returns>void</returns>
        public override void SumAll() // Exempel på en instansmetod
        {
            if (FormExist(209, 1))
            {
                // This runs only when form 209 exists on multiple 1; otherwise 145000021 keeps its
                // last value. Example: 50000 in 209000060 and 12000 in 209000061 give 38000.
                SetField(145000021, GetField(209000060, 1) - GetField(209000061, 1));
            }

            double fieldSumPositive = 0;
            double fieldSumNegative = 0;

            // Form 140 multiples linked to this form are included along with this form's own rows.
            // Column 1 of each row is summed here and column 2 is subtracted after it; the row
            // numbers step by 10 from 145000041 to 145000261.
            fieldSumPositive = SumFieldsOnAllConnectedMultiples(140, 145, new long[] {145000041, 145000051, 145000061, 145000071, 145000081, 145000091, 145000101, 145000111, 145000121, 145000131, 145000141, 145000151, 145000161, 145000171, 145000181, 145000191, 145000201, 145000211, 145000221, 145000231, 145000241, 145000251, 145000261});
            fieldSumNegative = SumFieldsOnAllConnectedMultiples(140, 145, new long[] {145000042, 145000052, 145000062, 145000072, 145000082, 145000092, 145000102, 145000112, 145000122, 145000132, 145000142, 145000152, 145000162, 145000172, 145000182, 145000192, 145000202, 145000212, 145000222, 145000232, 145000242, 145000252, 145000262});
            SetField(145000031, fieldSumPositive - fieldSumNegative);

            // The three columns below are summed on this multiple only, not across linked forms,
            // unlike the net total above.
            SetField(145000363, SumFields(new long[] {145000043, 145000053, 145000063, 145000073, 145000083, 145000093, 145000103, 145000113, 145000123, 145000133, 145000143, 145000153, 145000163, 145000173, 145000183, 145000193, 145000203, 145000213, 145000223, 145000233, 145000243, 145000253, 145000263}));
            SetField(145000364, SumFields(new long[] {145000044, 145000054, 145000064, 145000074, 145000084, 145000094, 145000104, 145000114, 145000124, 145000134, 145000144, 145000154, 145000164, 145000174, 145000184, 145000194, 145000204, 145000214, 145000224, 145000234, 145000244, 145000254, 145000264}));
            SetField(145000365, SumFields(new long[] {145000045, 145000055, 145000065, 145000075, 145000085, 145000095, 145000105, 145000115, 145000125, 145000135, 145000145, 145000155, 145000165, 145000175, 145000185, 145000195, 145000205, 145000215, 145000225, 145000235, 145000245, 145000255, 145000265}));

            // This has to come after every SetField so the warning system sees the final values.
            CoreWarningManager.WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo); // Provides information to the Information AND warning system on how the current form is currently doing with checks.
        }
    }
}
