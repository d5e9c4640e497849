/*
 * Worksheet form class whose lifecycle and event overrides only call the matching
 * WinSkattFormWorksheet method and return 0, adding no behaviour of their own.
 */
using CoreCommonTypes;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
    public class P_SHNE_1 : WinSkattFormWorksheet
    {
        #region PreProcess...

        public P_SHNE_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }
        
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            return 0;
        }
        #endregion PreProcess...

        public override int PostProcessForm()
        {
        	base.PostProcessForm();
        	
            return 0;
        }
        #region Kommunikation - Events och Ui

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
        	// A right-click is routed to the base button-click handler with the same control
        	// number; the choice argument is not used.
        	base.ProcessButtonClicked(controlNo);
            return 0;
        }
        #endregion Kommunikation - Events och Ui
    }
}
