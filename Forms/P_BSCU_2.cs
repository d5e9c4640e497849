/*
 * Adds no field logic of its own. The preprocess, postprocess and control overrides call the base
 * and return 0. A right mouse button press is routed to the base ProcessButtonClicked, and its
 * choice argument is dropped.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreFormModel;

namespace Forms
{
    public class P_BSCU_2 : WinSkattFormWorksheet 
    {
        public P_BSCU_2(long pageNo, long multNo)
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
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
