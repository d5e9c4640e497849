/*
 * First page of the P_2196 worksheet. On open it sets the year-length factor used by UpdatePage1
 * and recalculates page 1. When one of its input fields is left, it caps 184000055 at 184000053
 * and then recalculates both pages through SumAll.
 */
using CoreMainForm;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;
using CoreFormModel;

namespace Forms
{
    public class P_2196_1 : P_2196
    {
        public P_2196_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The factor stays 1 when form 187 has no entity. It must be set before UpdatePage1,
            // because 184000050 and 184000051 are multiplied by it.
            rYearLength = 1;

            long firstMultNoInNE = GetFirstMultNoInForm(187);
            if (firstMultNoInNE != 0)
            {
                rYearLength = RYearLengthExact(187000012, 187000013, firstMultNoInNE);
            }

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
                case 184000010:
                case 184000011:
                case 184000012:
                case 184000013:
                case 184000014:
                case 184000015:
                case 184000016:
                case 184000019:

                case 184000020:
                case 184000021:
                case 184000023:

                case 184000030:
                case 184000031:
                case 184000033:

                case 184000040:
                case 184000041:

                case 184000050:
                case 184000051:
                case 184000052:
                case 184000055:

                    // Example: if 184000053 is 20000 and the user enters 25000, a message is shown
                    // and the field is reset to 20000, so 184000056 becomes 20000 − 184000054 −
                    // 20000.
                    if (controlNo == 184000055 && GetField(184000055) > GetField(184000053))
                    {
                        QuickMessage.Show("Utnyttjat fördelningsbelopp överstiger det framräknade värdet vid punkt 15A", QuickMessage.Image.Information);
                        SetField(184000055, GetField(184000053));
                    }

                    // rYearLength is not recomputed here; the value from the last PreProcessForm
                    // is used.
                    SumAll();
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
