/*
 * Drives recalculation of the P_UTDELUTRYMME2 page: SumAll runs on pre-processing and after each
 * change to a listed input field. Edits to other controls leave the computed fields untouched.
 */
using CoreFormModel;
using CoreCommonTypes;
using System;
using CoreSharedResources.Dialogs;

namespace Forms
{
  public class P_UTDELUTRYMME2_1 : P_UTDELUTRYMME2
  {
    public P_UTDELUTRYMME2_1(long pageNo, long multNo) :
            base(pageNo, multNo)
    {
    }

    public override int PreProcessForm()
    {
      base.PreProcessForm();
	  SumAll();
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
	  
	  switch (controlNo)		
	  {
	    case 784000021:
            case 784000020:
			case 784000023:
			case 784000050:
			case 784000051:
			case 784000070:
            case 784000071:
            case 784000081:
            case 784000082:
				SumAll();
				break;

            case 784000022:
				if(GetField(784000022) < GetField(784000021))
				{
					// The warning does not block the edit; SumAll still runs with the entered
					// values.
					QuickMessage.Show("Totala antalet andelar kan inte vara mindre än dina andelar.", "Fel", QuickMessage.Type.OK, QuickMessage.Image.WARNING);
				}
				SumAll();
				break;

            case 784000061:
				// Marking the field user-changed stops SumAll from resetting it to 784000021 on
				// later runs.
				SetUserChangedField(784000061, true);
				SumAll();
				break;

            case 784000062:
				SetUserChangedField(784000062, true);
				SumAll();
				break;
			
			default:
			break;
	  }

      return 0;
    }

    public override int ProcessRightMouseButtonDown( long controlNo, long choice ) {
      // A right-click is handled exactly like a button click on the same control.
      ProcessButtonClicked( controlNo );
      return 0;
    }
  }
}
