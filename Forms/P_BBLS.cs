using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// Pages of BBLS, "Latent skatteskuld" (form 660, pages 660000 and 660005). The main form
	/// rebuilds page 1 and calls PreProcessForm and SumAll on it when 102005080 or 102000960
	/// changes. No file names a field of form 660, so the pages run the worksheet's own steps.
	/// </summary>
	public class P_BBLS_1 : WinSkattFormWorksheet
	{
		public P_BBLS_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}

	public class P_BBLS_2 : WinSkattFormWorksheet
	{
		public P_BBLS_2(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
	}
}
