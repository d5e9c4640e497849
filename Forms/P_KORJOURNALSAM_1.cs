/*
 * A worksheet page that enables control 860000004 when it is preprocessed. When that control is
 * processed, the page passes its field value for the current multiple to
 * WinSkattForm.UpdateBilBilagor. Right-clicks go to ProcessButtonClicked.
 */
using System.Windows.Controls;

using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CommonWinSkattFunctions;

namespace Forms 
{
	public class P_KORJOURNALSAM_1 : WinSkattFormWorksheet
	{
		#region private delegates, member data/methods
		#endregion
		#region public delegates, member data/methods
		#region construction, destruction, and initialization
		public P_KORJOURNALSAM_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
		#endregion
		public override int PreProcessForm()
		{	
			base.PreProcessForm();
			EnableControl(860000004, true);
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
				case 860000004:
					//Omdirigering av textfälten till "Andra bilagor"
					WinSkattForm.UpdateBilBilagor(GetXField(controlNo, MultNo));
					break;
			}		
			return 0;
		}
		/// <summary>
		/// The choice argument is ignored, so a right-click on any control is passed to
		/// ProcessButtonClicked for that same control.
		/// </summary>
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			ProcessButtonClicked(controlNo);
			return 0;
		}
		#endregion
	}
}
