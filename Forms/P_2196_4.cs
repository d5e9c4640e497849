/*
 * Fourth page of the P_2196 worksheet with no calculations of its own. Opening, closing and
 * leaving fields only call the base handlers, and a right-click is only forwarded to
 * ProcessButtonClicked.
 */
using CoreMainForm;

namespace Forms
{
    public class P_2196_4 : P_2196
    {
        public P_2196_4(long pageNo, long multNo)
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
