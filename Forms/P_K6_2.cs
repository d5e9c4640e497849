/*
 * Handles the second page of a form derived from P_K6. On each load it copies the person number
 * from the basic info into 195005005. It enables three hyperlink buttons only when the main form
 * is 102, then runs SumAll. Date fields are validated on change, and a set of other fields
 * triggers UpdatePage2(false). All three buttons open form 102 at the same target field.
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
    public class P_K6_2 : P_K6
    {
        public P_K6_2(long pageNo, long multNo) : base(pageNo, multNo) {}
        
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            
			// The person number is written on every load, so any edit to 195005005 is replaced the
			// next time the page opens.
			SetField(195005005, WinSkattMain.Instance.BasInfo.PersonNo);

			if (GetMainForm() == 102)
			{
				EnableControls(true, 195005900, 195005901, 195005902);
                SetHyperlinkText(195005900, "65");
                SetHyperlinkText(195005901, "65");
                SetHyperlinkText(195005902, "65");
			}
			else
			{
				EnableControls(false, 195005900, 195005901, 195005902);
			}
            
            SumAll();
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
                // These four controls only have their date checked. They trigger no recalculation.
                case 195005011:
                case 195005012:
                case 195005023:
                case 195005024:
                    CheckDate(controlNo);
                	break;
                // Changes to these fields refresh the page through UpdatePage2 with false. The
                // effect of that flag is decided in the base class.
                case 195005013:
                case 195005014:
                case 195005016:
                case 195005025:
                case 195005026:
                case 195005050:
                case 195005061:
                	UpdatePage2(false);
                    break;

                default: break;
			}
            
            return ErrCode.OK;
        }

		public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
            	case 195005900:
            	case 195005901:
            	case 195005902:
                    // All three buttons lead to the same place: form 102 at the field for control
                    // 102000047.
                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(102000047), 1);
                    break;
			}
			return ErrCode.OK;
		}
	}
}
