/*
 * Worksheet page class that adds no behaviour of its own: each override only calls into the base
 * worksheet and returns 0.
 */
using System.Windows;
using WorksheetInit;
using CoreInfo;
using CoreFormModel;

namespace Forms
{
    public class P_BSNYD_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
    {        
        public P_BSNYD_1(long pageNo, long multNo)
            : base(pageNo, multNo)
	    {                        
	    }


        public override int PreProcessForm()
        {
            base.PreProcessForm();
      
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

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-click is handled as a plain button click on the same control; the choice
            // argument is ignored.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
	}
}
