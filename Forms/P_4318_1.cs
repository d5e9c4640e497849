/*
 * Prepares this form page. On preprocessing it puts today's short date into 335000001 and a fixed
 * value into 335000002, each only when the field is empty. It overwrites name and person number
 * from BasInfo, builds one address string, copies the phone number only into an empty field, and
 * runs SumAll. ProcessControl sends each changed control to a date or person-number check, a
 * checkbox toggle, a recomputation of 335000035 as 335000010 plus 335000011, or SumAll. SumAll,
 * when 335000900 is set, locks both amounts and fills them from form 900 if it exists.
 */
using System;
using System.Windows;
using WorksheetInit;
using CoreInfo;
using CoreFormModel;

namespace Forms
{
	public class P_4318_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
	{        
		public P_4318_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{                        
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// Inrapporteringsdatum
			if (!IsAnythingInField(335000001)) 
			{
				SetField(335000001, DateTime.Now.ToShortDateString());
			}
			if (!IsAnythingInField(335000002))
			{
				SetField(335000002, "2012");
			}
			// Skattskyldig
			SetField(335000004, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
			SetField(335000005, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
			// Adress
			if(WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress.Length > 0)
			{
				// With street S, zip Z and city C the field becomes "S, Z C"; without a street it
				// is "Z C".
				SetField(335000006, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
			}
			else
			{
				SetField(335000006, WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
			}
			// Telefon
			if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNo.Length > 0 && GetXField(335000007).Length == 0)
			{
				SetField(335000007, WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNo);
			}

			// Summering
			SumAll();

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

			switch(controlNo)
			{
				case 335000001:
					CheckDate(controlNo);
					break;
				case 335000005:
					CheckPersonNumber(controlNo);
					break;
				case 335000016:
				case 335000022:
					ToggleCheckBoxStatusX(controlNo, controlNo);
					break;
				case 335000010:
				case 335000011:
				case 335000035:
					// Listing 335000035 itself means a typed total is replaced at once by the sum.
					SetField(335000035,SumFields(335000010, 335000011));
					break;
				case 335000900:
					SumAll();
					break;
			}

			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

			return 0;
		}

		public override void SumAll()
		{
			// Unlocking first makes the amounts editable again when 335000900 is cleared.
			base.SetReadOnlyOnControls(false,false,335000010,335000011);
			if(IsXSet(335000900))
			{
				base.SetReadOnlyOnControls(true,true,335000010,335000011);
				if(FormExist(900, 1))
				{
					SetField(335000010, GetField(900005033, 1));
					SetField(335000011, GetField(900005035, 1));
					SetField(335000035, SumFields(335000010, 335000011));
				}
				else if(FormExist(905,1))
				{
					SetField(335000035, SumFields(335000010, 335000011));
				}
			}
		}
	}
}
