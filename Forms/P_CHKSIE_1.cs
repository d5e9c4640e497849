using System;
using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// SIE check page (form 802): WinSkattMain fills its rows (802000015 to 802000185, four
	/// columns each) after a SIE import. Like the other check page, P_CHKWINFAAB_1, it only runs
	/// the standard worksheet steps.
	/// </summary>
	public class P_CHKSIE_1 : WinSkattFormWorksheet
	{
		public P_CHKSIE_1(Int64 pageNo, Int64 multNo)
			: base(pageNo, multNo)
		{
		}

		public override Int32 PreProcessForm()
		{
			base.PreProcessForm();
			return 0;
		}

		public override Int32 PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}
	}
}
