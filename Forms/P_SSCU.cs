/*
 * Three worksheet pages of one form behave identically: each class passes its page and multiple
 * numbers straight to WinSkattFormWorksheet, forwards pre-processing, post-processing and
 * per-control processing to the base class, and returns 0 whatever the base returned. A right
 * mouse button press on a control gets the same handling as a button click on that control, in
 * place of the base class's right-click handling.
 */
using System.Data.SqlClient;

using CommonWinSkattFunctions;


using WinSkattMainClass;
using WinSkattDialogs;

using CoreMainForm;
using CoreUtilities;


namespace Forms
{
	/// <summary>
	/// First page; the second and third classes below repeat this code line for line, so a change
	/// meant for every page has to be made in all three.
	/// </summary>
	public class P_SSCU_1 : WinSkattFormWorksheet
	{
		public P_SSCU_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		//---------------------------------------------------------------------------
		public override int PreProcessForm()
		{
 
			// The base work still runs, but its return value is dropped and the caller sees 0.
			base.PreProcessForm();
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int PostProcessForm()
		{
			
			base.PostProcessForm();
			return 0;
		}

		//---------------------------------------------------------------------------
		public override int ProcessControl(long controlNo)
		{
			
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// The base right-click handler is not called here, so only the click handling runs,
			// and it receives just the control number.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSCU_2 : WinSkattFormWorksheet
	{
		public P_SSCU_2(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		//---------------------------------------------------------------------------
		public override int PreProcessForm()
		{
 
			base.PreProcessForm();
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int PostProcessForm()
		{
			
			base.PostProcessForm();
			return 0;
		}

		//---------------------------------------------------------------------------
		public override int ProcessControl(long controlNo)
		{
			
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// Same routing as the first page: a right-click on controlNo is handled as a click on
			// it.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSCU_3 : WinSkattFormWorksheet
	{
		public P_SSCU_3(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		//---------------------------------------------------------------------------
		public override int PreProcessForm()
		{
 
			base.PreProcessForm();
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int PostProcessForm()
		{
			
			base.PostProcessForm();
			return 0;
		}

		//---------------------------------------------------------------------------
		public override int ProcessControl(long controlNo)
		{
			
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// As on the other two pages, a right-click becomes a click on the same control.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
}
