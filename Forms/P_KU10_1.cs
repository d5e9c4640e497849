/*
 * Worksheet page that adds one check to the base behavior: CheckPersonNumber on a single control.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreInfo;
using System.Windows.Automation;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_KU10_1 : WinSkattFormWorksheet 
{
	    public P_KU10_1 ( long pageNo, long multNo ) : base( pageNo, multNo ){}
	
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

		    switch ( controlNo ) 
				    {
				    // Only this control is checked; every other control gets just the base
				    // handling.
				    case 424000007:
					    CheckPersonNumber ( controlNo, 0 );
					    break;
				    default:
					    break;
				    }
		
		    return 0;
	    }

        /// <summary>
        /// Skips the base right-click handler, so inherited row insert and delete are not reached,
        /// and every control returns 0.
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
