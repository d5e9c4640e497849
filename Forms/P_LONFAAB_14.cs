/*
 * P_LONFAAB page that inherits all handling from P_LONFAAB and changes only what a right mouse
 * button press on a control does.
 */
using System;
using CoreMainForm;
using CoreEventManager;
using System.Windows.Forms;

namespace Forms
{
	public class P_LONFAAB_14: P_LONFAAB
	{
		public P_LONFAAB_14(long pageNo, long multNo)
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

		public override Int32 ProcessControl(Int64 controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}
		public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
		{
			// Sends the press to the base button-click handling with only controlNo; choice is not
			// passed on, and 0 is returned whatever the base reports.
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}
}
