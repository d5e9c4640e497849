using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// Form 18BE (form 353, page 353000). Form 3700 reads its fields 353000012, 353000013 and
	/// 353000018 from every copy; no file gives a rule for them, so the page runs the worksheet's
	/// own steps.
	/// </summary>
	public class P_18BE_1 : WinSkattFormWorksheet
	{
		public P_18BE_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}
}
