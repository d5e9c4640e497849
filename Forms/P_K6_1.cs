/*
 * Handles one page of a form derived from P_K6 and routes control events to the shared summing in
 * the base class. PreProcessForm sets a default of 100 in 195000039 and recomputes. It enables two
 * hyperlink buttons only when the main form is 102, and those buttons jump to fixed fields in form
 * 102. ProcessControl validates percentages and keeps paired checkboxes mutually exclusive. It
 * reruns SumAll for the fields that feed it.
 */
using CoreFileSerializer;
using CoreBotManager;
using CoreConversionManager;
using CoreFormModel;
using CoreMainForm;
using CoreEventManager;
using CommonWinSkattFunctions;
using CorePrintEngine;
using WinSkattMainClass;
using CoreSharedResources;
using CoreWarningManager;

namespace Forms
{
    public class P_K6_1 : P_K6
    {
        public P_K6_1(long pageNo, long multNo) : base(pageNo, multNo) {}
        
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            
			// The default of 100 is set only when the field is empty, so an entered value survives
			// reopening the page.
			if (EmptyField(195000039, 0))
				SetField(195000039, 100);

            SumAll();

			// The hyperlink buttons navigate into form 102, so they are enabled only when that is
			// the main form.
			if (GetMainForm() == 102)
			{
				EnableControls(true, 195000921, 195000920);
                SetHyperlinkText(195000921, "65");
                SetHyperlinkText(195000920, "85");
			}
			else
			{
				EnableControls(false, 195000921, 195000920);
			}
			
            return ErrCode.OK;
		}
		
		public override int PostProcessForm()
        {
            base.PostProcessForm();
			return ErrCode.OK;
		}

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            
            switch (controlNo)
            {
				case 195000006: //0
                    // Tells the warning manager which form, copy and page are current, so that its
                    // warnings refer to this page.
                    CoreWarningManager.WarningManager.Instance.UpdateCurrentForm (FormNo, MultNo, PageNo); break;
            	case 195000009: //3
            	case 195000010: //4
                    ToggleCheckBoxStatusX(controlNo, 195000009, 195000010); break;
            	case 195000013: //7
            	case 195000015:
            	case 195000016:
            	case 195000020:
            	case 195000025: //10
            	case 195000026: //11
            	case 195000027: //12
                    SumAll(); break;
            	case 195000008:
            	case 195000039: //23
                    // The percentage is checked before SumAll, so the sums are computed from the
                    // checked value.
                    CheckPercent(controlNo); SumAll(); break;
            	case 195000052: //30
            	case 195000053: //31
                    ToggleCheckBoxStatusX(controlNo, 195000052, 195000053); break;
            	case 195000046: //36
            	case 195000047: //37
                    // This pair also changes totals on form 102, so after the local SumAll the
                    // values are pushed to linked forms through SumLinkedForms.
                    ToggleCheckBoxStatus(controlNo, 195000046, 195000047);
                    SumAll();
                    SumLinkedForms(102, 195, false);
                    break;
            	case 195000060: //51
            	case 195000061: //52
                    SumAll(); break;
            	
            	default: break;
			}
            
            return ErrCode.OK;
        }
        
		public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            long targetControlNo;
            switch (controlNo)
            {
                // Each button maps to a control number on form 102. That number is converted to a
                // field number so ShowForm can open the form at that field.
                case 195000920:
                case 195000921:
					targetControlNo = 0;

                    if (controlNo == 195000921)
                    {
						targetControlNo = 102000049;
					}
                    else
                    {
						targetControlNo = 102000066;
					}
                    
                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(targetControlNo), 1);
                    break;
            }
			return ErrCode.OK;
		}
	}
}
