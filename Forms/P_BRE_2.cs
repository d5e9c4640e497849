/*
 * Page-two form of the P_BRE family, which runs two computation chains on its fields.
 * PreProcessForm fetches values through GetValuesFromFN6 and GetValuesFromBN6, runs UpdatePage2
 * and sets one link text. In ProcessControl, an edited field enters its chain at its own step and
 * recomputes only the later steps. One chain runs 020 through 029 and the other 010 through 018.
 * When checkbox 035 is set, each chain's end field (029 or 015) is forced to zero. UpdatePage2
 * runs after every control, and the link opens form 590.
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
	public class P_BRE_2: P_BRE
	{
		public P_BRE_2(Int64 pageNo, Int64 multNo): base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{		
			base.PreProcessForm();
			GetValuesFromFN6();
			GetValuesFromBN6();
			UpdatePage2();

			//Länkar
			SetHyperlinkText(185005901, "FN6");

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
				case 185005001: //1
				case 185005002: //2
				case 185005003: //3
				case 185005004: //4
					// After toggling within the group, the first checked box in the order 001,
					// 002, 003, 004 sets the percent in 021. If none is checked, 021 keeps its
					// value.
					ToggleCheckBoxStatus(controlNo, new Int64 [] {185005001, 185005002, 185005003, 185005004});

					if (IsXSet(185005001))
						SetField(185005021, 54d);
					else if (IsXSet(185005002))
						SetField(185005021, 48d);
					else if (IsXSet(185005003))
						SetField(185005021, 64d);
					else if (IsXSet(185005004))
						SetField(185005021, 39d);

					// The percent is divided by 100, so 021=54 gives a factor of 0.54 in the call
					// on 022 and 020.
					ConstMultiply(185005022, 185005020, GetField(185005021) /100);
					// Here 026 = PosValue((022+024) - (023+025)). Example: 022=540, 024=60,
					// 023=100, 025=0 gives 500.
					SetField(185005026, CTMath.PosValue(SumFields(new Int64[]{185005022, 185005024}) 
																- SumFields(new Int64[]{185005023, 185005025})));

					// Field 029 is zero when 035 is set. Otherwise it is PosValue(026 + 027 - 028
					// - 032).
					if (IsXSet(185005035))
					{
						SetField(185005029, 0d);
					}
					else
					{
						SetField(185005029, CTMath.PosValue(GetField(185005026) 
																+ GetField(185005027) 
																- GetField(185005028) 
																- GetField(185005032)));
					}
					break;

				// Each later case is the tail of the one before, so editing 023 recomputes 026 and
				// 029 but never 022.
				case 185005020: //20
				case 185005021: //21
				case 185005022: //22
					ConstMultiply(185005022, 185005020, GetField(185005021) /100);
					SetField(185005026, CTMath.PosValue(SumFields(new Int64[]{185005022, 185005024})
																- SumFields(new Int64[]{185005023, 185005025})));

					if (IsXSet(185005035))
					{
						SetField(185005029, 0d);
					}
					else
					{
						SetField(185005029, CTMath.PosValue(GetField(185005026) 
																+ GetField(185005027) 
																- GetField(185005028) 
																- GetField(185005032)));
					}
					break;
				
				//23, 24, 25 och 26
				case 185005023:
				case 185005024:
				case 185005025:
				case 185005026:
					SetField(185005026, CTMath.PosValue(SumFields(new Int64[]{185005022, 185005024})
																- SumFields(new Int64[]{185005023, 185005025})));

					if (IsXSet(185005035))
					{
						SetField(185005029, 0d);
					}
					else
					{
						SetField(185005029, CTMath.PosValue(GetField(185005026) 
																+ GetField(185005027) 
																- GetField(185005028) 
																- GetField(185005032)));
					}
					break;

				//27, 28 och 29
				case 185005027:
				case 185005028:
				case 185005029:
					if (IsXSet(185005035))
					{
						SetField(185005029, 0d);
					}
					else
					{
						SetField(185005029, CTMath.PosValue(GetField(185005026) 
																+ GetField(185005027) 
																- GetField(185005028) 
																- GetField(185005032)));
					}
					break;

				//10, 11 och 12
				case 185005010:
				case 185005011:
				case 185005012:
					// Field 012 goes through PosValue, but 016 is a plain difference of 017 and
					// 018 with no PosValue applied.
					SetField(185005012, CTMath.PosValue(GetField(185005010) - GetField(185005011)));
					SetField(185005016, (GetField(185005017) - GetField(185005018)));

					if (IsXSet(185005035))
					{
						SetField(185005015, 0d);
					}
					else
					{
						// Example: 012=500, 013=50, 014=20, 016=30 gives 500+50-20-30 = 500.
						SetField(185005015, CTMath.PosValue(GetField(185005012) 
																+ GetField(185005013) 
																- GetField(185005014) 
																- GetField(185005016)));
					}
					break;
				
				//13 till 18
				case 185005013:
				case 185005014:
				case 185005015:
				case 185005016:
				case 185005017:
				case 185005018:
				
					SetField(185005016, (GetField(185005017) - GetField(185005018)));
					
					if (IsXSet(185005035))
					{
						SetField(185005015, 0d);
					}
					else
					{
						SetField(185005015, CTMath.PosValue(GetField(185005012) 
																+ GetField(185005013) 
																- GetField(185005014) 
																- GetField(185005016)));
					}
					break;


				//43
				case 185005043:
					SetUserChangedField(185005043, true);
					break;

				//53
				case 185005053:
					SetUserChangedField(185005053, true);
					break;

				//39
				case 185005039:
					// In P_BRE_1.GetValuesFromPage2, a set 039 selects the path where MinValue
					// with 045 and 055 is applied.
					SetUserChangedField(185005039, true);
					break;
			}

			// Runs for every control, including those with no case.
			UpdatePage2();

			return 0;
		}
		
		public override int ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
		{
			// Only ProcessButtonClicked is called here, and no field is changed.
			ProcessButtonClicked(controlNo);

			return 0;
		}
		
		public override int ProcessLeftButtonClicked(Int64 controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			switch(controlNo)
			{
				case 185005901:
					// The instance is chosen as in P_BRE_1. The page is passed as 0, and only the
					// field is derived from the control number.
					Int64 destControlNo = 590000001, destFormNo = 590;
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

					WinSkattMainClass.WinSkattMain.Instance.ShowForm(destFormNo, 0, MainForm.ControlNoToFieldNo(destControlNo), destMultNo);
					break;
			}

			return 0;
		}
	}
}
