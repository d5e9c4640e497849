/*
 * Worksheet form that fills one field from the shared basic info unless the user has edited it,
 * validates date-type controls as they change, and treats right-clicks as button clicks.
 */
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    public class P_4305_1 : WinSkattFormWorksheet
    {
        public P_4305_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Only a field the user has not overwritten is refilled, so a manual entry survives
            // each PreProcessForm run.
            if (!IsUserChangedField(400000006))
            {
                SetField(400000006, WinSkattMain.Instance.BasInfo.TelephoneNoArb);
            }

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
                // Three controls go through date validation and one through CheckMYearShort; any
                // other control gets only the base handling.
                case 400000001:
                case 400000011:
                case 400000012:
                    CheckDate(controlNo);
                    break;
                case 400000009:
                    CheckMYearShort(controlNo);
                    break;
                default:
                    break;
            }
                

            return 0;
        }

        /// <summary>
        /// The choice argument is not used, so a right-click on any control acts as a click on it.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }

    }
}
