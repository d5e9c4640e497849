/*
 * Worksheet form of five rows, each computing a result from three inputs. SumAll runs on every
 * PreProcessForm and whenever one of the fifteen input controls changes. PreProcessForm also
 * copies the personal number from the shared basic info into the form each time it runs.
 */
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;

namespace Forms
{
    public class P_T2_2 : WinSkattFormWorksheet
    {
        public P_T2_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {

        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // This is written unconditionally, so any edit of this field is overwritten on every
            // PreProcessForm.
            SetField(220005001, WinSkattMain.Instance.BasInfo.PersonNo);

            SumAll();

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
                // The fifteen inputs are the controls ending in 0, 1 and 2 within each of the five
                // rows; the result controls ending in 3 are not listed.
                case 220005010:
                case 220005011:
                case 220005012:
                case 220005020:
                case 220005021:
                case 220005022:
                case 220005030:
                case 220005031:
                case 220005032:
                case 220005040:
                case 220005041:
                case 220005042:
                case 220005050:
                case 220005051:
                case 220005052:
                        SumAll();
                        break;                   

                default:

                    break;
            }
            
            return 0;
        }

        /// <summary>
        /// Right-clicks are forwarded to the button-click handler, and the choice argument is
        /// unused.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }

        public override void SumAll()
        {

            // Each row passes the first input minus the other two to CTMath.AbsNegValue; for
            // example, 100 - 30 - 90 passes -20.
            SetField(220005013, CTMath.AbsNegValue(GetField(220005010) - GetField(220005011) - GetField(220005012)));
            SetField(220005023, CTMath.AbsNegValue(GetField(220005020) - GetField(220005021) - GetField(220005022)));
            SetField(220005033, CTMath.AbsNegValue(GetField(220005030) - GetField(220005031) - GetField(220005032)));
            SetField(220005043, CTMath.AbsNegValue(GetField(220005040) - GetField(220005041) - GetField(220005042)));
            SetField(220005053, CTMath.AbsNegValue(GetField(220005050) - GetField(220005051) - GetField(220005052)));
            
        }
    }
}
