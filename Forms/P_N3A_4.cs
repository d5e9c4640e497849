/*
 * Adds no behaviour of its own: every override calls its P_N3A base method and returns 0. Both
 * switch statements have no cases, so all handling comes from the base class.
 */
using CoreMainForm;

namespace Forms
{
    public class P_N3A_4 : P_N3A
    {
        public P_N3A_4(long pageNo, long multNo) : base(pageNo, multNo)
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
