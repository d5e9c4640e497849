using System;

using CoreMainForm;
using CoreFormModel;

namespace Forms
{
	/// <summary>
	/// Second page of the same form. Its fields sit 5000 above page 1's and use the page 2 percent.
	/// </summary>
	public class P_BN6_2 : P_BN6
	{
		public P_BN6_2(Int64 pageNo, Int64 multNo) : base(pageNo, multNo)
		{
		}
		
		public override int PreProcessForm()
		{
			base.PreProcessForm();

			GetValuesFromFN6();	// Update from FN6
			SumAll();
			
			// Set links
			base.SetHyperlinkText(585005901, "BRE");
			base.SetHyperlinkText(585005902, "FN6");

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
				case 585005018:
					// Editing field 18 sets 17 to twice it and then 18 back to half of that. This
					// leaves 18 unchanged while keeping the pair consistent.
					ConstMultiply(585005017, 585005018, 2);
					ConstMultiply(585005018, 585005017, 0.5);
					SumAll();
					break;
				case 585005017:
					ConstMultiply(585005018, 585005017, 0.5);
					SumAll();
					break;
				case 585005005:
				case 585005006:
				case 585005007:
				case 585005008:
				case 585005009:
				case 585005010:
				case 585005011:
				case 585005012:
				case 585005013:
				case 585005014:
				case 585005015:
				case 585005019:
				case 585005020:
				case 585005021:
				case 585005022:
				case 585005023:
				case 585005024:
				case 585005025:
				case 585005026:
				case 585005027:
				case 585005028:
				case 585005030:
				case 585005031:
				case 585005032:
				case 585005033:
				case 585005034:
				case 585005040:
				case 585005041:
					SumAll();
					break;
				case 585005055:
					SumAll();
					UpdateFieldsOnFN6();
					SumLinkedForms(585, 590, false);
					break;
				case 585005043:
				case 585005056:
					SumAll();
					break;
				default:
					break;
			}

			return 0;
		}
	
		public override int ProcessLeftButtonClicked(Int64 controlNo)
		{
			
			base.ProcessLeftButtonClicked(controlNo);
			
			switch(controlNo)
			{
				case 585005901:
				case 585005902:
					// get info about the form we need to get to
					String _mFormLink = base.GetHyperlinkText(controlNo);
					Int64 _mToControl = 0;
					Int64 _mToFormNo = 0;
					
					// Both links open the target form at its first field, 185000001 for BRE and
					// 590000001 for FN6.
					if (controlNo == 585005901)
						_mToControl = 185000001;
					else
						_mToControl = 590000001;
					
					_mToFormNo = GetFormNoFromHyperlinkText(_mFormLink);
					
					Int64 _mToMultNo = GetFirstFreeMultNoInForm(_mToFormNo);
					
					Form _mFromForm = FormModel.GetForm(this.FormNo, this.MultNo);
					
					Boolean _mHasForm = FormExist(_mToFormNo);
					
					// Set toMultNo whether form exists or not
					if(_mHasForm && CoreInfo.ApplicationInfo.FormInfo.IsMainForm(_mToFormNo) == false)
					{
						// if there is an associated form to go to, always load it. otherwise load it with the correct multNo
						// (for example, if moving from ink2R to ink3 the correct one to move to should be ink13)
						if (FormModel.GetFirstFormLinkedToForm(_mToFormNo, _mFromForm) != null) 
							_mToMultNo = FormModel.GetFirstFormLinkedToForm(_mToFormNo, _mFromForm).MultNo;
						else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(_mToFormNo) && _mToMultNo > 1)
							_mToMultNo = GetFirstMultNoInForm(_mToFormNo);
					}
					// Call ShowForm
					WinSkattMainClass.WinSkattMain.Instance.ShowForm(_mToFormNo, 0, MainForm.ControlNoToFieldNo(_mToControl), _mToMultNo);
					
					break;
				default:
					break;
			}
			return 0;
		}
	}
}
