/*
 * Worksheet form that fills two fields with defaults during pre-processing and handles clicks on
 * eleven pairs of numbered controls. Pre-processing puts today's date and a name from the
 * application data into fields that are empty and not changed by the user. Control processing
 * passes each control in a pair to ToggleCheckBoxStatusX, along with both ids of that pair.
 * PreProcessForm, PostProcessForm and ProcessControl run the base-class step first, and a
 * right-click is routed to ProcessButtonClicked for the same control.
 */
using System;
using System.Windows.Forms;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreFormMode;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using CoreUtilities;


using WinSkattInfo;
using WinSkattMainClass;

namespace Forms
{
    public class P_CHECKLISTAINK4_1 : WinSkattFormWorksheet
    {
        // ---------------------------------------------------------------
        
        public P_CHECKLISTAINK4_1(Int64 pageNo, Int64 multNo)
          : base(pageNo, multNo)
        {
        }
        
        // ---------------------------------------------------------------
        
        public override Int32 PreProcessForm()
        {
            base.PreProcessForm();
            // The default is written only when field 147000021 is empty and IsUserChangedField
            // reports no user change, so running this pass again leaves an existing value alone.
            if (!IsUserChangedField(147000021) && EmptyField(147000021))
            {
                // ToShortDateString formats with the current culture, so the stored text depends
                // on the machine's regional settings.
                SetField(147000021, System.DateTime.Today.Date.ToShortDateString());
            }
            if (!IsUserChangedField(147000020) && EmptyField(147000020))
            {
                // Same guard as above; the value is read from the shared application data
                // singleton at the time the form is pre-processed.
                SetField(147000020, WinSkattMain.Instance.AppData.HandlaggareNamn);
            }           
            return 0;
        }
        
        // ---------------------------------------------------------------
        
        public override Int32 PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        // ---------------------------------------------------------------------
       
       // ------------------------------------------
        public override Int32 ProcessControl(Int64 controlNo)
        {
            base.ProcessControl(controlNo);

            // Each case passes the clicked control and both ids of its pair to
            // ToggleCheckBoxStatusX, so the helper gets the same pair whichever of the two was
            // clicked. Control ids outside these pairs get only the base processing.
            switch (controlNo)
            {
                case 147000031:
                case 147000032:
                    ToggleCheckBoxStatusX(controlNo, 147000031, 147000032);
                    break;
                // This pair joins 147000001 with 147000042 instead of following the ...1/...2
                // numbering of the other pairs, so both ids must stay listed in the cases and in
                // the call.
                case 147000001:
                case 147000042:
                    ToggleCheckBoxStatusX(controlNo, 147000001, 147000042);
                    break;
                case 147000051:
                case 147000052:
                    ToggleCheckBoxStatusX(controlNo, 147000051, 147000052);
                    break;
                case 147000061:
                case 147000062:
                    ToggleCheckBoxStatusX(controlNo, 147000061, 147000062);
                    break;
                case 147000071:
                case 147000072:
                    ToggleCheckBoxStatusX(controlNo, 147000071, 147000072);
                    break;
                case 147000081:
                case 147000082:
                    ToggleCheckBoxStatusX(controlNo, 147000081, 147000082);
                    break;
                case 147000091:
                case 147000092:
                    ToggleCheckBoxStatusX(controlNo, 147000091, 147000092);
                    break;
                case 147000101:
                case 147000102:
                    ToggleCheckBoxStatusX(controlNo, 147000101, 147000102);
                    break;
                case 147000111:
                case 147000112:
                    ToggleCheckBoxStatusX(controlNo,147000111, 147000112);
                    break;
                case 147000121:
                case 147000122:
                    ToggleCheckBoxStatusX(controlNo, 147000121, 147000122);
                    break;
                case 147000131:
                case 147000132:
                    ToggleCheckBoxStatusX(controlNo,147000131, 147000132);
                    break;
                    
            }
            return 0;
        }
         //---------------------------------------------------------------------------
        public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
        {
            // The choice argument is not used, and the base implementation is not called here; a
            // right-click is handled exactly as ProcessButtonClicked handles that control.
            ProcessButtonClicked(controlNo);
            return 0;
        }
 //--------------------------------------------------------
    }
}
