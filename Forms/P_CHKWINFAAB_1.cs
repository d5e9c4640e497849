/*
 * Worksheet form page with no behaviour of its own: its pre- and post-processing hooks only run
 * the WinSkattFormWorksheet versions and then report 0.
 */
using System;
using CommonWinSkattFunctions;
using CoreDataBase;
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using CoreTableModel;
using CoreUtilities;
using CoreWarningManager;

namespace Forms
{
	public class P_CHKWINFAAB_1: WinSkattFormWorksheet
	{
		public P_CHKWINFAAB_1(Int64 pageNo, Int64 multNo)
			:base(pageNo,  multNo)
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
