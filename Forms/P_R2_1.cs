/*
 * Handles the first page of form 136 as a P_R2 subclass. When shown, it mirrors the
 * application-wide IsDubblaTaxeringsAr setting into the checkbox pair 136000050/136000051 and
 * recalculates through SumAll. Edits to that pair are made exclusive and passed to
 * DubblaTaxeringsYear, the listed amount controls trigger SumAll, and date control 136000052 goes
 * through CheckDate. Right clicks only run the base button handling.
 */
using System.Windows;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreInfo;
using WinSkattInfo;

namespace Forms
{
    public class P_R2_1 : P_R2
    {
        public P_R2_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Preprocesses the form.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The setting is a nullable bool with three states. Null clears both boxes, true
            // checks 136000050, and false checks 136000051, so this method leaves at most one box
            // checked.
            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(136000050, null);
                SetField(136000051, null);
            }
            else if (WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
            {
                SetField(136000051, null);
                SetField(136000050, "X");
            }
            else
            {
                SetField(136000051, "X");
                SetField(136000050, null);
            }

            // SumAll runs after the checkboxes are set, so the page is current when displayed.
            SumAll();
            return 0;
        }

        /// <summary>
        /// PostProcesses the form.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Processes the control.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 136000050:
                case 136000051:
                    // The toggle keeps the two boxes exclusive before both are read.
                    // DubblaTaxeringsYear receives them in the order 050 then 051, matching the
                    // true/false mapping in PreProcessForm.
                    ToggleCheckBoxStatusX(controlNo, 136000050, 136000051);
                    DubblaTaxeringsYear(GetXField(136000050), GetXField(136000051));
                    break;
                case 136000010:
                case 136000011:
                case 136000012:
                case 136000013:
                case 136000014:
                case 136000015:
                case 136000016:
                case 136000017:
                case 136000018:
                case 136000019:
                case 136000020:
                case 136000021:
                case 136000030:
                case 136000031:
                case 136000032:
                case 136000033:
                case 136000034:
                case 136000035:
                case 136000036:
                case 136000037:
                case 136000038:
                case 136000039:
                case 136000040:
                case 136000041:
                case 136000042:
                case 136000043:
                case 136000060:
                case 136000061:
                case 136000070:
                case 136000071:
                case 136000072:
                case 136000073:
                case 136000074:
                case 136000075:
                case 136000080:
                case 136000081:
                case 136000082:
                case 136000083:
                case 136000084:
                case 136000085:
                case 136000086:
                case 136000087:
                case 136000088:
                case 136000090:
                case 136000091:
                case 136000092:
                case 136000093:
                case 136000094:
                case 136000095:
                case 136000096:
                    // Every listed amount control triggers a full SumAll. A new input control on
                    // this page needs its number added here, or its edits will not recalculate.
                    SumAll();

                    break;
                case 136000052:
                    CheckDate(controlNo);

                    break;
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Processes the right mouse button down.
        /// </summary>
        /// <param name="controlNo">The control no.</param>
        /// <param name="choice">The choice: 1 - Show forms, 2 - Goto next form, 3 - Goto previous form</param>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // No popup menu is handled on this page, so only the base click handling runs.
            ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
