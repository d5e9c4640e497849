using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_7 : P_BR
   {
      /// <summary>
      /// P_BR_7 Constructor
      /// </summary>
      public P_BR_7(long pageNo, long multNo)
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
               SetCheckBoxStatus(586030925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586030925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586030925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage7();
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
            case 586030003:
            case 586030004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586030003, 586030004 });
               UpdatePage7();
               break;
            case 586030010:
            case 586030011:
            case 586030013:
            case 586030014:
            case 586030015:
            case 586030016:
            case 586030017:
            case 586030018:
            case 586030019:
            case 586030020:
            case 586030021:
            case 586030022:
            case 586030023:
            case 586030024:
            case 586030025:
               UpdatePage7();
               break;
            case 586030036:
            case 586030050:
            case 586030051:
            case 586030053:
            case 586030054:
            case 586030056:
            case 586030057:
            case 586030058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586030925:
               UpdatePage7();
               break;
            case 586030045:
            case 586030046:
            case 586030047:
            case 586030048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586030045, 586030046, 586030047,
                                                               586030048});
               UpdatePage7();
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
