/*
 * Worksheet page that adds no calculations of its own: each override just defers to
 * WinSkattFormWorksheet, and a right-button press goes to the base as a plain button click,
 * ignoring choice.
 */
namespace Forms
{
	public class P_BSCU_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
	{
		public P_BSCU_1(System.Int64 pageNo, System.Int64 multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(System.Int64 controlNo)
		{
			base.ProcessControl(controlNo);
			
			return 0;
		}

		public override int ProcessRightMouseButtonDown(System.Int64 controlNo, System.Int64 choice)
		{
			base.ProcessButtonClicked(controlNo);
			
			return 0;
		}
	}
}
