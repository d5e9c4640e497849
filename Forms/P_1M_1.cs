/*
 * Recalculates the page on pre-processing by running the base preparation first, then the P_1M
 * field copying in SumAll.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;

namespace Forms
{
    public class P_1M_1 : P_1M
    {
        public P_1M_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            SumAll();
            return 0;
        }

    }
}
