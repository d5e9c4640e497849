/*
 * Handles the first page of a form built on P_K2. PreProcessForm unlocks 240000062 and runs the
 * inherited UpdatePage1. ProcessControl validates the listed dates, keeps 240000053 and 240000054
 * exclusive and checks the country code in 240000092. It reruns UpdatePage1 whenever one of its
 * inputs changes, refreshing the derived sale and gain fields and the lock on 240000004.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;

namespace Forms
{
    public class P_K2_1 : P_K2
    {
        public P_K2_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The unlock happens on every preprocess, before UpdatePage1 computes the sum that
            // reads this field.
            SetReadOnlyOnControl(240000062, false);//Försäljningsintäkter ska vara öppet för redigering
            UpdatePage1();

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
                case 240000005:

                case 240000024:
                case 240000051:
                case 240000052:
                case 240000059:
                case 240000060:
                case 240000090:
                    {
                        CheckDate(controlNo);
                        break;
                    }

                case 240000053:

                case 240000054:
                    {
                        ToggleCheckBoxStatusX(controlNo, 240000053, 240000054);
                        break;
                    }

                // These are exactly the input fields UpdatePage1 reads, so its derived values and
                // the read-only state of 240000004 refresh after each edit.
                case 240000034:

                case 240000061:
                case 240000062:
                case 240000065:
                case 240000080:
                case 240000081:
                case 240000085:
                case 240000086:
                    {
                        UpdatePage1();
                        break;
                    }

                case 240000092:
                    {
                        CheckCountryCodeEES(controlNo);
                        break;
                    }
            }
            return 0;
        }

        /// <summary>
        /// A right-click is handled as a plain button click; choice is ignored.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
