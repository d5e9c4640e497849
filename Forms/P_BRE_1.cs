/*
 * Page-one form of the P_BRE family, which fills its fields from other forms and keeps its
 * computed fields current. PreProcessForm makes control 185000072 editable, pulls values through
 * the inherited fetch methods and GetValuesFromPage2, totals with SumAll, and sets the link texts
 * and popup menus. ProcessControl recomputes whatever depends on the edited field, then always
 * calls UpdatePage1 and GetValuesFromN1N2, even for controls with no case. The four links open
 * form 187 at a fixed control, on an instance chosen from what already exists. Right-clicks on the
 * two popup controls write -1 into the field and rerun ProcessControl.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Resources;

using CoreFileSerializer;
using CoreUtilities;
using CoreInfo;
using CoreMainForm;
using CoreWarningManager;
using CoreEventManager;
using CoreFormModel;
using CoreTableModel;
using CommonWinSkattFunctions;
using CoreDataBase;
using CoreCommonTypes;

namespace Forms
{
	public class P_BRE_1: P_BRE
	{
		public P_BRE_1(Int64 pageNo, Int64 multNo): base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{		
			base.PreProcessForm();

			SetReadOnlyOnControl(185000072, false);
		
			// The fetches run before GetValuesFromPage2 and SumAll, so the later steps read fields
			// that have just been refreshed.
			GetValuesFromFN6();
			GetValuesFromBN6();

			GetValuesFromPage2();
			SumAll();

			//Länk till FN6
			SetHyperlinkText(185000910, "R30");

			//Länk till BN6
			SetHyperlinkText(185000911, "R31");

			//Länk till Page2EU
			SetHyperlinkText(185000912, "R37");

			//Länk till Page2U
			SetHyperlinkText(185000913, "R36");

			// The item text for these menus comes from ProcessDynamicContextPopUpMenuItems, and a
			// right-click on them is handled in ProcessRightMouseButtonDown.
			InitializePopupMenu(185000050);
			InitializePopupMenu(185000051);

			return 0;
		}
		
		public override int PostProcessForm()
		{
			base.PostProcessForm();

			return 0;
		}
						
		public override int ProcessControl(Int64 controlNo)
		{
			base.ProcessControl(controlNo);

			switch(controlNo)
			{
				case 185000035:
					CheckPercent(controlNo);
					break;

				case 185000086:
				case 185000087:
				case 185000088:
					// Editing 085 does not reach this case; it has its own case, which ends in the
					// same formula. Example: 085=1000, 086=200, 087=1500 gives 1000+200-1500 =
					// -300, which is what CTMath.PosValue receives.
					SetField(185000088, CTMath.PosValue(GetField(185000085) + GetField(185000086) - GetField(185000087)));
					// Instance 1 of form 660 is rebuilt through CreateTemplateForm and run through
					// PreProcessForm and then SumAll.
					if (FormExist(660))
					{
						Form worksheetForm = FormModel.GetForm(660, 1);
						WinSkattFormWorksheet worksheet = (WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(worksheetForm.GetFirstPageNo(), worksheetForm.MultNo);
						worksheet.PreProcessForm();
						worksheet.SumAll();
					}
					break;

				case 185000901:
					ConstMultiply(185000003, 185000901, 0.5);
					// This part repeats case 185000903, so editing 901 also refreshes 085 and 088.
					// A zero in 903 clears 085 and skips the 030 multiplication.
					if(GetField(185000903) != 0)
					{
						ConstMultiply(185000030, 185000903, 0.737);
						SetField(185000085, GetField(185000903));
					}
					else
					{
						SetField(185000085, 0);
					}
					SetField(185000088, CTMath.PosValue(GetField(185000085) + GetField(185000086) - GetField(185000087)));
					break;

				case 185000903:
					if(GetField(185000903) != 0)
					{
						ConstMultiply(185000030, 185000903, 0.737);
						SetField(185000085, GetField(185000903));
					}
					else
					{
						SetField(185000085, 0);
					}
					SetField(185000088, CTMath.PosValue(GetField(185000085) + GetField(185000086) - GetField(185000087)));
					break;

				case 185000902:
					ConstMultiply(185000060, 185000902, 0.5);
					break;

				case 185000085:
					// This is the reverse of case 903: 085 is copied into 903, so the two stay
					// equal whichever one is edited. A zero only skips the multiplication and
					// clears nothing.
					SetField(185000903, GetField(185000085));
					if(GetField(185000085) != 0)
					{
						ConstMultiply(185000030, 185000903, 0.737);
					}
					SetField(185000088, CTMath.PosValue(GetField(185000085) + GetField(185000086) - GetField(185000087)));
					break;
			}

			UpdatePage1();

			GetValuesFromN1N2();

			return 0;
		}

		public override int ProcessLeftButtonClicked(Int64 controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			switch(controlNo)
			{
				//Länk till FN6
				case 185000910:
				//Länk till BN6
				case 185000911:
				//Länk till Page2EU
				case 185000912:
				//Länk till Page2U
				case 185000913:
					// The outer cases match the inner ones exactly, so destControlNo is always
					// replaced by one of the four targets.
					Int64 destControlNo = 0, destFormNo = 187;

					switch (controlNo)
					{
						case 185000910:
							destControlNo = 187005040;
							break;
						case 185000911:
							destControlNo = 187005041;
							break;
						case 185000912:
							destControlNo = 187005061;
							break;
						case 185000913:
							destControlNo = 187005060;
							break;
					}

					// The default is the first free instance. If form 187 exists and is not a main
					// form, a form linked to this one wins. Otherwise, for a multiple form whose
					// first free number is above 1 (for example 3), the first existing instance is
					// used.
					Int64 destMultNo = GetFirstFreeMultNoInForm(destFormNo);
					Form thisForm = FormModel.GetForm(FormNo, MultNo);
					bool destFormExist = FormExist(destFormNo);

					//Destination
					if (destFormExist == true && ApplicationInfo.FormInfo.IsMainForm(destFormNo) == false)
					{
						if(FormModel.GetFirstFormLinkedToForm(destFormNo, thisForm) != null)
						{
							destMultNo = FormModel.GetFirstFormLinkedToForm(destFormNo, thisForm).MultNo;
						}
						else if (ApplicationInfo.FormInfo.IsMultiple(destFormNo) == true && destMultNo > 1)
						{
							destMultNo = GetFirstMultNoInForm(destFormNo);
						}
					}

					// Page and field are both derived from the target control number.
					WinSkattMainClass.WinSkattMain.Instance.ShowForm(destFormNo, MainForm.ControlNoToPageNo(destControlNo), MainForm.ControlNoToFieldNo(destControlNo), destMultNo);
					break;
			}

			return 0;
		}
		
		public override int ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
		{
			// ProcessButtonClicked runs for every control before the switch.
			ProcessButtonClicked(controlNo);

			switch(controlNo)
			{
				case 185000050:
				case 185000051:
					// ProcessControl has no case for these controls, so this reaches the base
					// handling plus UpdatePage1 and GetValuesFromN1N2.
					SetField(controlNo, -1);
					ProcessControl(controlNo);
					break;

			}
			return 0;
		}
		
		/// <summary>
		/// ProcessDynamicContextPopUpMenuItems Overriden Method.
		/// </summary>
		public override string [] ProcessDynamicContextPopUpMenuItems(Int64 controlNo)
		{
			// Null is returned for every control other than the two popup controls.
			string [] items = null;

			switch(controlNo)
			{
				case 185000050:
				case 185000051:
					if (IsUserChangedField(controlNo))
						items = new string[] { "Koppla på automatiken igen" };
					else
						items = new string[] { "Automatiken är påslagen..." };
					break;
			}

			return items;
		}

		/// <summary>
		/// The rule for 005 and 062 depends on the two connection checks. If either check is true,
		/// they are sums: 012=400 and 026=700 give 1100. If both are false, 005 is MaxValue of 012
		/// and 026, and when 039 is set that result also goes through MinValue with 045:
		/// MinValue(MaxValue(400, 700), 500). 062 follows the same pattern with 015, 029 and 055,
		/// but only while 092 is not set.
		/// </summary>
		public void GetValuesFromPage2()
		{
			//Kolla även så att Page2EU inte är setta.
			if (!FN6ConnectedToBN6() && !FN6isConnectedToBRE())
			{
				//Page2U och Page2EU finns inte.
				if (!IsXSet(185005039))
				{
					if (IsXSet(185005035) == true)
					{
						// When 035 is set, the page-two fields 015 and 029 are zeroed here. 062 is
						// zeroed too unless 092 protects it, and only 005 keeps a computed value.
						SetField(185005015, 0);
						SetField(185005029, 0);
						if (!IsXSet(185000092))
						{
							SetField(185000062, 0);
						}
						SetField(185000005, CTMath.MaxValue(GetField(185005012), GetField(185005026)));
					}
					else
					{
						SetField(185000005, CTMath.MaxValue(GetField(185005012), GetField(185005026)));
						if (!IsXSet(185000092))
						{
							SetField(185000062, CTMath.MaxValue(GetField(185005015), GetField(185005029)));
						}
					}
				}
				else
				{
					if (IsXSet(185005035) == true)
					{
						SetField(185005015, 0);
						SetField(185005029, 0);
						if (!IsXSet(185000092))
						{
							SetField(185000062, 0);
						}
						SetField(185000005, CTMath.MinValue(CTMath.MaxValue(GetField(185005012), GetField(185005026)), GetField(185005045)));
					}
					else
					{
						SetField(185000005, CTMath.MinValue(CTMath.MaxValue(GetField(185005012), GetField(185005026)), GetField(185005045)));
						if (!IsXSet(185000092))
						{
							SetField(185000062, CTMath.MinValue(CTMath.MaxValue(GetField(185005015), GetField(185005029)), GetField(185005055)));
						}
					}
				}
			}
			else
			{
				SetField(185000005, (GetField(185005012) + GetField(185005026)));
				if (!IsXSet(185000092))
				{
					SetField(185000062, (GetField(185005015) + GetField(185005029)));
				}
			}
		}
	}
}
