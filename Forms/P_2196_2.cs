/*
 * Second page of the P_2196 worksheet. Leaving one of its input fields reruns only the page-2
 * calculation and then asks the warning manager to refresh warnings for this form, entity and
 * page. Opening the page does no recalculation of its own.
 */
using CoreMainForm;

namespace Forms
{
    public class P_2196_2 : P_2196
    {
        public P_2196_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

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
                case 184005010:
                case 184005011:
                case 184005012:
                case 184005013:
                case 184005014:
                case 184005015:

                case 184005020:
                case 184005021:
                case 184005023:

                case 184005030:
                case 184005031:
                case 184005033:

                case 184005040:
                case 184005041:

                case 184005051:

                case 184005060:
                case 184005061:
                case 184005062:

                    // 184005062 is listed because UpdatePage2 caps it at 184005060 + 184005061, so
                    // re-entering it applies the cap at once. Page 1 is not recalculated from
                    // here.
                    UpdatePage2();
                    CoreWarningManager.WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                    break;
            }
            return 0;
        }
    }
}
