/*
 * Declares P_LONFAAB as a common WinSkattFormWorksheet type and eleven page classes, P_LONFAAB_1
 * to P_LONFAAB_11, that derive from it. Each page passes pageNo and multNo unchanged to the base
 * constructor. Its overrides call the base method and return 0 whatever the base returned, so any
 * behaviour lives in WinSkattFormWorksheet.
 */
using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// Adds no members of its own, giving the numbered pages one shared type below
	/// WinSkattFormWorksheet.
	/// </summary>
	public class P_LONFAAB : WinSkattFormWorksheet
	{
		public P_LONFAAB(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
	}

	/// <summary>
	/// First page of the group; every override defers to the base and reports 0.
	/// </summary>
	public class P_LONFAAB_1 : P_LONFAAB
	{
		public P_LONFAAB_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		/// <summary>
		/// Runs the base preparation, and the base's return value is discarded.
		/// </summary>
		public override int PreProcessForm()
		{
			base.PreProcessForm();
			return 0;
		}

		/// <summary>
		/// Runs the base finishing step and reports 0 however the base ended.
		/// </summary>
		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Second page, built the same way as P_LONFAAB_1.
	/// </summary>
	public class P_LONFAAB_2 : P_LONFAAB
	{
		public P_LONFAAB_2(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Third page, with the same pass-through overrides.
	/// </summary>
	public class P_LONFAAB_3 : P_LONFAAB
	{
		public P_LONFAAB_3(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Fourth page, with the same pass-through overrides.
	/// </summary>
	public class P_LONFAAB_4 : P_LONFAAB
	{
		public P_LONFAAB_4(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Fifth page, built like the others.
	/// </summary>
	public class P_LONFAAB_5 : P_LONFAAB
	{
		public P_LONFAAB_5(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Sixth page, built like the others.
	/// </summary>
	public class P_LONFAAB_6 : P_LONFAAB
	{
		public P_LONFAAB_6(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Seventh page, built like the others.
	/// </summary>
	public class P_LONFAAB_7 : P_LONFAAB
	{
		public P_LONFAAB_7(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Eighth page, built like the others.
	/// </summary>
	public class P_LONFAAB_8 : P_LONFAAB
	{
		public P_LONFAAB_8(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Ninth page, built like the others.
	/// </summary>
	public class P_LONFAAB_9 : P_LONFAAB
	{
		public P_LONFAAB_9(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Tenth page, built like the others.
	/// </summary>
	public class P_LONFAAB_10 : P_LONFAAB
	{
		public P_LONFAAB_10(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}

	/// <summary>
	/// Eleventh and last page of the group, with the same pass-through overrides.
	/// </summary>
	public class P_LONFAAB_11 : P_LONFAAB
	{
		public P_LONFAAB_11(long pageNo, long multNo) : base(pageNo, multNo)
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

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}
}
