using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// BSU, "Sammanställning över uppskovsbelopp på aktier" (form 820, page 820000). K13 links to
	/// its field 820000002; no file gives a rule for its fields, so the page runs the worksheet's
	/// own steps.
	/// </summary>
	public class P_BSU_1 : WinSkattFormWorksheet
	{
		public P_BSU_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}
}
