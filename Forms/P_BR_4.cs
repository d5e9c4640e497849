using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_4 : P_BR
   {
      /// <summary>
      /// P_BR_4 Constructor
      /// </summary>
      public P_BR_4(long pageNo, long multNo)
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
               SetCheckBoxStatus(586015925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586015925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586015925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage4();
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
            case 586015003:
            case 586015004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586015003, 586015004 });
               UpdatePage4();
               break;
            case 586015010:
            case 586015011:
            case 586015013:
            case 586015014:
            case 586015015:
            case 586015016:
            case 586015017:
            case 586015018:
            case 586015019:
            case 586015020:
            case 586015021:
            case 586015022:
            case 586015023:
            case 586015024:
            case 586015025:
               UpdatePage4();
               break;
            case 586015036:
            case 586015050:
            case 586015051:
            case 586015053:
            case 586015054:
            case 586015056:
            case 586015057:
            case 586015058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586015925:
               UpdatePage4();
               break;
            case 586015045:
            case 586015046:
            case 586015047:
            case 586015048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586015045, 586015046, 586015047,
                                                               586015048});
               UpdatePage4();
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
