using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_9 : P_BR
   {
      /// <summary>
      /// P_BR_9 Constructor
      /// </summary>
      public P_BR_9(long pageNo, long multNo)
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
               SetCheckBoxStatus(586040925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586040925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586040925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage9();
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
            case 586040003:
            case 586040004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586040003, 586040004 });
               UpdatePage9();
               break;
            case 586040010:
            case 586040011:
            case 586040013:
            case 586040014:
            case 586040015:
            case 586040016:
            case 586040017:
            case 586040019:
            case 586040020:
            case 586040021:
            case 586040022:
            case 586040023:
            case 586040024:
            case 586040025:
               UpdatePage9();
               break;
            case 586040036:
            case 586040050:
            case 586040051:
            case 586040053:
            case 586040054:
            case 586040056:
            case 586040057:
            case 586040058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586040925:
               UpdatePage9();
               break;
            case 586040045:
            case 586040046:
            case 586040047:
            case 586040048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586040045, 586040046, 586040047,
                                                               586040048});
               UpdatePage9();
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
