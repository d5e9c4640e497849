using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_6 : P_BR
   {
      /// <summary>
      /// P_BR_6 Constructor
      /// </summary>
      public P_BR_6(long pageNo, long multNo)
         : base(pageNo, multNo)
      {
      }


      /// <summary>
      /// When a form is loaded it should be checked so controls follow the stored information.
      /// </summary>
      public override int PreProcessForm()
      {
         if(!IsFarProcess)
         {
            long startYear = 0;
            SetStartYear(ref startYear);
            // When this page's year is the start year, the year switch is forced off and locked,
            // so the first year can never be switched on here.
            if(startYear == base.PageNo)
            {
               // Don't allow this page to be enabled!!!!!!
               SetCheckBoxStatus(586025925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586025925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586025925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage6();
         return 0;
      }


      /// <summary>
      /// Used when a form is closing.
      /// </summary>
      public override int PostProcessForm()
      {
         base.PostProcessForm();
         return 0;
      }


      /// <summary>
      /// Called when a control on the form has been changed or clicked.
      /// </summary>
      public override int ProcessControl(long controlNo)
      {
         base.ProcessControl(controlNo);
         switch(controlNo)
         {
            case 586025003:
            case 586025004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586025003, 586025004 });
               UpdatePage6();
               break;
            case 586025010:
            case 586025011:
            case 586025013:
            case 586025014:
            case 586025015:
            case 586025016:
            case 586025017:
            case 586025018:
            case 586025019:
            case 586025020:
            case 586025021:
            case 586025022:
            case 586025023:
            case 586025024:
            case 586025025:
               UpdatePage6();
               break;
            case 586025036:
            case 586025050:
            case 586025051:
            case 586025053:
            case 586025054:
            case 586025056:
            case 586025057:
            case 586025058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586025925:
               UpdatePage6();
               break;
            case 586025045:
            case 586025046:
            case 586025047:
            case 586025048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586025045, 586025046, 586025047,
                                                               586025048});
               UpdatePage6();
               break;
            default:
               break;
         }
         return 0;
      }


      /// <summary>
      /// Called when a right mouse button click has been performed on a form.
      /// </summary>
      public override int ProcessRightMouseButtonDown(long controlNo, long choice)
      {
         // A right click is handled like a plain button click; the choice argument is not used.
         base.ProcessButtonClicked(controlNo);
         return 0;
      }
   }
}
