/*
 * Worksheet page whose only behavior is to start a tax recalculation when one of the listed amount
 * fields changes. Both case groups, each marked by its own comment, are handled the same way.
 * While the tax-calculation dialog is open, a static flag is set for that dialog to act on;
 * otherwise Skatteberakning.SumAll runs at once.
 */
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using CoreDataBase;
using SkatteberakningMain;
using CoreMainForm;
using CoreInfo;

namespace Forms
{
	public class P_4313NY_7: WinSkattFormWorksheet
	{
		public P_4313NY_7(long pageNo, long multNo): base(pageNo, multNo) {}
		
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
                //Warning threshold
                case 417000022:
                case 417000030:
                case 417000040:
                case 417000050:
                case 417000060:
                case 417000070:
                case 417000080:
                case 417000090:
                case 417000100:
                case 417000110:
                case 417000120:
                case 417000130:
                case 417000140:
                case 417000150:
                case 417000160:
                case 417000170:
                case 417000180:
                case 417000190:
                case 417000200:
                case 417000210:
                case 417000220:
                case 417000230:
                case 417000240:
                case 417000250:
                case 417000260:
                case 417000270:
                case 417000280:
                case 417000290:
                    // Setting only the flag while the dialog is open leaves the summing to that
                    // dialog instead of recalculating underneath it.
                    if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll();
                    break;

                //Must be able to split
                case 417000092:
                case 417000102:
                case 417000112:
                case 417000122:
                case 417000132:
                case 417000142:
                case 417000152:
                case 417000162:
                case 417000172:
                case 417000182:
                case 417000192:
                case 417000202:
                case 417000212:
                case 417000292:
                    // Handled the same as the group above, so moving a control number from one
                    // group to the other changes nothing.
                    if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll();
                    break;
			}

			return 0;
		}

        /// <summary>
        /// Forwards to the base button-click handler; the switch lists no control, so nothing else
        /// happens.
        /// </summary>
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
