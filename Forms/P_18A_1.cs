/*
 * Worksheet page that validates a few entry fields and keeps C.P_18A_1_9 equal to C.P_18A_1_7
 * times C.P_18A_1_8 until the user types over it.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreInfo;
using System.Windows.Automation;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_18A_1 : WinSkattFormWorksheet 
{
	    public P_18A_1 ( long pageNo, long multNo ) : base( pageNo, multNo ){}
	
	    public override int PreProcessForm () 
	    {
            base.PreProcessForm();	
	
		    // Fills in the computed product as soon as the page opens.
		    SumAll();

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
				    case C.P_18A_1_3:
				    case C.P_18A_1_12:
					    CheckPersonNumber ( controlNo, 0 );
					    break;
				    case C.P_18A_1_9:
					    // Marks the product as user-entered, so the SumAll call at the end of this
					    // method stops overwriting it.
					    SetUserChangedField ( C.P_18A_1_9, true );
					    break;
				    case C.P_18A_1_10:
					    CheckDate ( controlNo, 0 );
					    break;
				    case C.P_18A_1_6:
					    CheckYear ( controlNo, 0 );
						break;
				    default:
					    break;
				    }
		
            SumAll();
		    return 0;
	    }

        /// <summary>
        /// Skips the base handler, so no rows are inserted or deleted and no re-sum runs; it
        /// returns 0.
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


	    public override void SumAll()
        {
            if ( !IsUserChangedField ( C.P_18A_1_9 ) )
 			    {
				    // For example, 3 and 250 give 750.
				    SetField ( C.P_18A_1_9, GetField ( C.P_18A_1_7 ) * GetField ( C.P_18A_1_8 ) );
				    // Clears the flag after the program's own write, so later recalculations still
				    // apply.
				    SetUserChangedField ( C.P_18A_1_9, false );
			    }
            }
    } 
} 
