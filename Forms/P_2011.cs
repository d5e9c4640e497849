using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// The four pages of form 2011 (form 360, pages 360000 to 360015). No file names a field of
	/// form 360, so the pages run the worksheet's own steps.
	/// </summary>
	public class P_2011_1 : WinSkattFormWorksheet
	{
		public P_2011_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}

	public class P_2011_2 : WinSkattFormWorksheet
	{
		public P_2011_2(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}

	public class P_2011_3 : WinSkattFormWorksheet
	{
		public P_2011_3(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}

	public class P_2011_4 : WinSkattFormWorksheet
	{
		public P_2011_4(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}
}
