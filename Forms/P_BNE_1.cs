/*
 * Maintains the totals of a worksheet and lets the user edit eight text blocks through hyperlinks.
 * Opening the form runs SumAll and labels the links. Edits to the listed inputs rerun SumAll,
 * which builds group subtotals, combines them into a net figure and then calls SumLinkedForms for
 * forms 187 and 188 when they exist. Clicking a link opens RedigeraText and refreshes the controls
 * unless that dialog was cancelled.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattDialogs;

namespace Forms
{
	public class P_BNE_1 : WinSkattFormWorksheet
	{
		public P_BNE_1(long pageNo, long multNo) : base (pageNo, multNo){}
		
		public override int PreProcessForm()
		{
			base.PreProcessForm();
			SumAll();
			SetHyperlinkText(647000900, "Redigera text");
			SetHyperlinkText(647000901, "Redigera text");
			SetHyperlinkText(647000902, "Redigera text");
			SetHyperlinkText(647000903, "Redigera text");
			SetHyperlinkText(647000904, "Redigera text");
			SetHyperlinkText(647000905, "Redigera text");
			SetHyperlinkText(647000906, "Redigera text");
			SetHyperlinkText(647000907, "Redigera text");
			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			int result = base.ProcessControl(controlNo);

			// Edits in the range 647000175 to 647000188 rerun SumAll and return the base result,
			// skipping the switch below, which returns 0.
			if (controlNo >= 647000175 && controlNo <= 647000188)
			{
				SumAll();
				return result;
			}
			
			switch (controlNo)
			{
				case 647000010:
				case 647000011:
				case 647000012:
				case 647000013:
				case 647000014:
				case 647000015:
				case 647000020:
				case 647000021:
				case 647000022:
				case 647000023:
				case 647000030:
				case 647000031:
				case 647000032:
				case 647000033:
				case 647000040:
				case 647000041:
				case 647000042:
				case 647000060:
				case 647000061:
				case 647000062:
				case 647000063:
				case 647000064:
				case 647000065:
				case 647000066:
				case 647000080:
				case 647000081:
				case 647000082:
				case 647000083:
				case 647000084:
				case 647000085:
				case 647000086:
				case 647000087:
				case 647000088:
				case 647000089:
				case 647000090:
				case 647000091:
				case 647000092:
				case 647000093:
				case 647000094:
				case 647000095:
				case 647000100:
				case 647000101:
				case 647000102:
				case 647000103:
				case 647000104:
				case 647000105:
				case 647000106:
				case 647000110:
				case 647000111:
				case 647000112:
				case 647000150:
				case 647000151:
				case 647000155:
				case 647000156:
				case 647000160:
				case 647000161:
				case 647000165:
				case 647000170:
				case 647000171:
				case 647000172:
				case 647000190:
				case 647000191:
				case 647000192:
				case 647000193:
				case 647000194:
				case 647000195:
					SumAll();
					break;
			}			

			return 0;
		}

		/// <summary>
		/// Each of 647000900 to 647000907 opens RedigeraText for its own control number.
		/// UpdateCtrls runs only when RedigeraText.Cancel is false, so a cancelled edit leaves the
		/// display untouched.
		/// </summary>
		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			switch (controlNo)
			{
				case 647000900:
				case 647000901:
				case 647000902:
				case 647000903:
				case 647000904:
				case 647000905:
				case 647000906:
				case 647000907:
					RedigeraText.Open(controlNo);
					if (!RedigeraText.Cancel)  
					{
						UpdateCtrls();
					}
				 break;
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			ProcessButtonClicked(controlNo);

			return 0;
		}
		
		/// <summary>
		/// The subtotals are set before 647000070 and 647000120, which read them back with
		/// GetField, so the order matters. 647000070 is the sum of the four group subtotals minus
		/// 647000069, and 647000120 subtracts 647000097, 647000108 and 647000114 from it. For
		/// example, 070 = 500 with those three at 100, 50 and 25 gives 325. Some inputs that
		/// trigger SumAll, such as 647000012 and 647000014, are not part of any sum here.
		/// </summary>
		public override void SumAll()
		{
			SetField(647000018, SumFields(647000010, 647000011, 647000013, 647000015));
			SetField(647000025, SumFields(647000020, 647000021, 647000023));
			SetField(647000035, SumFields(647000030, 647000031, 647000033));
			SetField(647000045, SumFields(647000040, 647000042));
			SetField(647000069, SumFields(647000060, 647000061, 647000062, 647000064, 647000066));
			SetField(647000070, SumFields(647000018, 647000025, 647000035, 647000045) - GetField(647000069));
			SetField(647000097, SumFields(647000080, 647000081, 647000082, 647000083, 647000084, 647000085, 647000086, 647000087, 647000088, 647000089, 647000090, 647000091, 647000092, 647000093, 647000095));
			SetField(647000108, SumFields(647000100, 647000101, 647000102, 647000103, 647000104, 647000106));
			SetField(647000114, SumFields(647000110, 647000112));
			SetField(647000120, GetField(647000070) - SumFields(647000097, 647000108, 647000114));

			// Linked forms are summed only when FormExist reports them, and only after this form's
			// own totals are final.
			if (FormExist(187, 0))
				SumLinkedForms(187, 647);

			if (FormExist(188, 0))
				SumLinkedForms(188, 647);
		}
	}
}
