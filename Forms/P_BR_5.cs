using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_5 : P_BR
   {
      /// <summary>
      /// P_BR_5 Constructor
      /// </summary>
      public P_BR_5(long pageNo, long multNo)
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
               SetCheckBoxStatus(586020925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586020925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586020925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage5();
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
            case 586020003:
            case 586020004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586020003, 586020004 });
               UpdatePage5();
               break;
            case 586020010:
            case 586020011:
            case 586020013:
            case 586020014:
            case 586020015:
            case 586020016:
            case 586020017:
            case 586020018:
            case 586020019:
            case 586020020:
            case 586020021:
            case 586020022:
            case 586020023:
            case 586020024:
            case 586020025:
               UpdatePage5();
               break;
            case 586020036:
            case 586020050:
            case 586020051:
            case 586020053:
            case 586020054:
            case 586020056:
            case 586020057:
            case 586020058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586020925:
               UpdatePage5();
               break;
            case 586020045:
            case 586020046:
            case 586020047:
            case 586020048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586020045, 586020046, 586020047,
                                                               586020048});
               UpdatePage5();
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
