/*
 * Checks entries on a single form page. The person number, year, percent and date fields go
 * through the base class checks, and field 352000013 is kept equal to the product of 352000011 and
 * 352000012.
 */
using CoreMainForm;
using CoreTableModel;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources.Dialogs;

namespace Forms
{
	/// <summary>
	/// Summary description for P_18B_1.
	/// </summary>
	public class P_18B_1: CommonWinSkattFunctions.WinSkattFormWorksheet
	{
		public P_18B_1(long pageNo, long multNo) : base(pageNo,multNo)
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

			switch (controlNo)
			{
				case 352000005:
						CheckPersonNumber(controlNo);
					break;

				case 352000010:
						CheckYear(controlNo);
					break;

				case 352000011:
				case 352000012:
				case 352000013:
						// Editing either factor or the product itself recalculates the product, so
						// a value typed into 352000013 is replaced.
						SetField(352000013,GetField(352000011)*GetField(352000012));
					break;

				case 352000018:
						CheckPercent(controlNo);
						// The percent is truncated to a whole number before the test. For example,
						// 12.5 becomes 12, which is not a multiple of 5, so the alert appears. The
						// alert is the only effect: the entered value is left in the field.
						long proc = (long)GetField(352000018);
						if (!((proc <= 30) && (proc % 5 == 0)))
						{
							QuickMessage.Show("Tillåtna procentsatser är: 0,5,10,15,20,25,30.",QuickMessage.Image.Alert);
						}
					break;

				case 352000020:
						CheckDate(controlNo);
					break;

				default:
					break;
			}

			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
				default:
					break;
			}

			return 0;
		}	
	}
}
