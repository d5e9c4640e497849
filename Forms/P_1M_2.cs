/*
 * Does the same pre-processing as P_1M_1: base preparation first, then SumAll copies the shared
 * fields.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;

namespace Forms
{
   public class P_1M_2 : P_1M
	{
		public P_1M_2(long pageNo, long multNo)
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
