/*
 * Declares five worksheet page classes, P_SSNYD_1 to P_SSNYD_5, that match each other except for
 * their names. Each one passes its page and multiple numbers to WinSkattFormWorksheet, runs the
 * base pre-processing, post-processing and control processing unchanged, and sends right clicks to
 * ProcessButtonClicked. Every override returns 0 whatever the base returns, so a caller cannot get
 * a base status through these pages.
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
	/// Worksheet page with no logic of its own; each override calls the base and then returns 0
	/// whatever the base returned.
	/// </summary>
	public class P_SSNYD_1 : WinSkattFormWorksheet
	{
		/// <summary>
		/// Page and multiple numbers go to the base worksheet unchanged.
		/// </summary>
		public P_SSNYD_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		//---------------------------------------------------------------------------
		public override int PreProcessForm()
		{
 
			// Returning 0 after this call means any non-zero status from the base pre-processing
			// is dropped.
			base.PreProcessForm();
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int PostProcessForm()
		{
			
			// The base post-processing runs in full before the fixed 0 is returned.
			base.PostProcessForm();
			return 0;
		}

		//---------------------------------------------------------------------------
		public override int ProcessControl(long controlNo)
		{
			
			// The control number goes to the base unchanged; this page handles no control in a
			// special way.
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// Right clicks are routed to the ordinary button click handler, so a right click and a
			// left click do the same thing; the choice argument is never used.
			ProcessButtonClicked( controlNo);
			// This local is never read.
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSNYD_2 : WinSkattFormWorksheet
	{
		/// <summary>
		/// The class stores nothing of its own, so pageNo and multNo reach the base exactly as
		/// given.
		/// </summary>
		public P_SSNYD_2(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		//---------------------------------------------------------------------------
		public override int PreProcessForm()
		{
 
			// The base pre-processing still runs for this page before 0 is returned.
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
			
			// Every control on this page is handled only by the base worksheet logic.
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// The choice argument is dropped, so every right-click menu choice ends in the same
			// button click handling for controlNo.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSNYD_3 : WinSkattFormWorksheet
	{
		/// <summary>
		/// The constructor has the same shape as the other pages, and the base receives both
		/// numbers untouched.
		/// </summary>
		public P_SSNYD_3(long pageNo, long multNo)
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
			
			// The status from the base is not passed on; the caller always gets 0.
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			// A right click on any control acts as a button click on that control.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSNYD_4 : WinSkattFormWorksheet
	{
		/// <summary>
		/// The constructor does nothing beyond the base constructor.
		/// </summary>
		public P_SSNYD_4(long pageNo, long multNo)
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
			
			// This override changes nothing about control handling except the return value.
			base.ProcessControl(controlNo);
			return 0;
		}
		//---------------------------------------------------------------------------
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
	//---------------------------------------------------------------------------
	public class P_SSNYD_5 : WinSkattFormWorksheet
	{
		/// <summary>
		/// This is the last of the five pages, and it adds nothing to the pattern of the others.
		/// </summary>
		public P_SSNYD_5(long pageNo, long multNo)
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
			// The right click goes through ProcessButtonClicked, so anything that method does for
			// a left click happens here too.
			ProcessButtonClicked( controlNo);
			
			
			return 0;
		}
	}
}
