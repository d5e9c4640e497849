/*
 * Worksheet page for form 585, built on P_BN6, which holds the shared sums; this page works on the
 * 585000xxx fields. On open it pulls totals from linked form 590 multiples, recomputes, and sets
 * two hyperlinks. Clicking a hyperlink opens the target form at a chosen multiple number. Field
 * edits go through ProcessControl, which reruns SumAll; for field 55 it also pushes values out to
 * linked 590 forms.
 */
using System;

using CoreMainForm;
using CoreFormModel;

namespace Forms
{
	public class P_BN6_1 : P_BN6
	{
		public P_BN6_1(Int64 pageNo, Int64 multNo) : base(pageNo, multNo)
		{
		}
		
		public override int PreProcessForm()
		{
			base.PreProcessForm();

			GetValuesFromFN6();	// Update from FN6
			SumAll();
			
			// Set links
			base.SetHyperlinkText(585000901, "BRE");
			base.SetHyperlinkText(585000902, "FN6");
			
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
				case 585000002:
					SetField(585005002, GetXField(585000002));
					break;
				// Editing 18 derives 17 from it with factor 2, and editing 17 derives 18 with
				// factor 0.5, so whichever field the user changes drives its partner.
				case 585000018:
					ConstMultiply(585000017, 585000018, 2);
					SumAll();
					break;
				case 585000017:
					ConstMultiply(585000018, 585000017, 0.5);
					SumAll();
					break;
				// SumAll runs first so field 56 reflects the new 55. The percentage is then copied
				// to the linked form 590 multiples, and their totals are summed back.
				case 585000055:
					SumAll();
					UpdateFieldsOnFN6();
					SumLinkedForms(585, 590, false);
					break;
				case 585000020:
				case 585000021:
				case 585000022:
				case 585000023:
				case 585000024:
				case 585000025:
				case 585000026:
				case 585000027:
				case 585000028:
				case 585000030:
				case 585000031:
				case 585000032:
				case 585000033:
				case 585000034:
				case 585000040:
				case 585000041:
				case 585000043:
				case 585000056:
					SumAll();
					break;
				case 585000005:
				case 585000006:
				case 585000007:
				case 585000008:
				case 585000009:
				case 585000010:
				case 585000011:
				case 585000012:
				case 585000013:
				case 585000014:
				case 585000015:
				case 585000019:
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
				case 585000901:
				case 585000902:
					// get info about the form we need to get to
					String _mFormLink = base.GetHyperlinkText(controlNo);
					Int64 _mToControl = 0;
					Int64 _mToFormNo = 0;
					
					// Control 901 carries the BRE link and lands on control 185000001; 902 carries
					// FN6 and lands on 590000001.
					if (controlNo == 585000901)
						_mToControl = 185000001;
					else
						_mToControl = 590000001;
					
					_mToFormNo = GetFormNoFromHyperlinkText(_mFormLink);
					
					// The first free multiple is the default target. It is replaced only when the
					// target exists and is not a main form: a linked multiple wins, otherwise a
					// multiple form drops to its first multiple when the free number is above 1.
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
