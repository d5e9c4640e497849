/*
 * Page class with no behavior of its own. Preprocess, postprocess and control handling each call
 * the base and then return 0, whatever the base returned.
 */
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using CoreDataBase;
using SkatteberakningMain;
using CoreMainForm;

namespace Forms
{
	public class P_NORMALUTDFAAB_3: P_NORMALUTDFAAB
	{
		public P_NORMALUTDFAAB_3(long pageNo, long multNo): base(pageNo, multNo) {}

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

        /// <summary>
        /// Sends the control number to the base button-click handler; no control gets its own
        /// right-click handling.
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
