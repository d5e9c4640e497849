/*
 * Common base for the P_NORMALUTDFAAB_ page classes; it adds nothing to WinSkattFormWorksheet.
 */
using CommonWinSkattFunctions;

namespace Forms
{
	public class P_NORMALUTDFAAB: WinSkattFormWorksheet
	{
		public P_NORMALUTDFAAB(long pageNo, long multNo): base(pageNo, multNo) {}
    }
}
