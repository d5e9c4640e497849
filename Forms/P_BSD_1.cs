/*
 * Worksheet page with no rules of its own; each lifecycle override just calls the base
 * implementation.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreInfo;
using System.Windows.Automation;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_BSD_1 : WinSkattFormWorksheet 
{
	    public P_BSD_1 ( long pageNo, long multNo ) : base( pageNo, multNo ){}

        public override int PreProcessForm () 
	    {
            base.PreProcessForm();

            return 0;
        }

        public override int PostProcessForm () 
	    {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl ( long controlNo ) 
	    {
            base.ProcessControl ( controlNo );

		    return 0;
	    }

        /// <summary>
        /// Does not call the base right-click handler, so the inherited row insert/delete handling
        /// is skipped and 0 is returned for every control.
        /// </summary>
        public override int ProcessRightMouseButtonDown ( long controlNo, long choice ) 
	    {
            ProcessButtonClicked ( controlNo );

		    switch ( controlNo ) 
				    {
				    default:
					    break;
				    }			
				
		    return 0;
	    }

	}
}
