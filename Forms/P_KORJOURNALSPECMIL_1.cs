/*
 * Worksheet form page built around control 865000004: pre-processing turns that control on, and
 * each time it is processed its field value for this page's MultNo is passed to
 * WinSkattForm.UpdateBilBilagor.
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
	public class P_KORJOURNALSPECMIL_1: WinSkattFormWorksheet
	{
		public P_KORJOURNALSPECMIL_1(Int64 pageNo, Int64 multNo)
			:base(pageNo,  multNo)
		{
		}

		public override Int32 PreProcessForm()
		{
			base.PreProcessForm();
			// Enabling the control here, during pre-processing, lets it take input and reach the
			// ProcessControl case below.
			EnableControl(865000004, true);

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
			switch (controlNo)
			{
				case 865000004:

					WinSkattForm.UpdateBilBilagor(GetXField(controlNo, this.MultNo));
				    break;
				default:
					break;
			}
			return 0;
		}
		public override Int32 ProcessLeftButtonClicked(Int64 controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);
			return 0;
		}
		/// <summary>
		/// Because this override is empty, calling SumAll on this page runs no summing at all, not
		/// even the base class's.
		/// </summary>
		public override void SumAll()
		{
		}
	}
}
