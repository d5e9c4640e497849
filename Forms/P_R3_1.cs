/*
 * On load, P_R3_1 mirrors the application-wide IsDubblaTaxeringsAr setting into the checkbox pair
 * 191000013/191000014, then recomputes totals through the inherited SumAll. Edits to the amount
 * fields rerun SumAll. Edits to the checkbox pair toggle it and pass both X states to
 * DubblaTaxeringsYear.
 */
using CoreMainForm;
using CoreSharedResources;
using CommonWinSkattFunctions;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;
using WinSkattInfo;

namespace Forms
{
    public class P_R3_1 : P_R3
    {
        public P_R3_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The nullable setting has three states: null clears both boxes, true marks 191000013
            // with X and false marks 191000014. At most one box is set after load, and any state
            // stored on the page is replaced.
            if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(191000013, null);
                SetField(191000014, null);
            }
            else
            {
                if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
                {
                    SetField(191000014, null);
                    SetField(191000013, "X");
                }
                else
                {
                    SetField(191000014, "X");
                    SetField(191000013, null);
                }
            }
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
                case 191000012:
                    CheckDate(controlNo);
                    break;
                case 191000013:
                case 191000014:
                    // The toggle comes first, so DubblaTaxeringsYear receives the pair as it
                    // stands after the click.
                    ToggleCheckBoxStatusX(controlNo, 191000013, 191000014);
                    DubblaTaxeringsYear(GetXField(191000013), GetXField(191000014));
                    break;
                case 191000020:
                case 191000021:
                case 191000022:
                case 191000023:
                case 191000024:
                case 191000025:
                case 191000030:
                case 191000031:
                case 191000032:
                case 191000033:
                case 191000034:
                case 191000050:
                case 191000060:
                case 191000061:
                case 191000070:
                case 191000071:
                case 191000080:
                case 191000081:
                case 191000082:
                case 191000083:
                case 191000084:
                    // Each listed control feeds one of the two totals in P_R3.SumAll, which also
                    // recolours both totals.
                    SumAll();
                    break;

            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {

            }

            return 0;
        }
    }
}
