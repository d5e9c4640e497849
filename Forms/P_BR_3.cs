using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_3 : P_BR
   {
      /// <summary>
      /// P_BR_3 Constructor
      /// </summary>
      public P_BR_3(long pageNo, long multNo)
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
               SetCheckBoxStatus(586010925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586010925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586010925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage3();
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
            case 586010003:
            case 586010004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586010003, 586010004 });
               UpdatePage3();
               break;
            case 586010010:
            case 586010011:
            case 586010013:
            case 586010014:
            case 586010015:
            case 586010016:
            case 586010017:
            case 586010018:
            case 586010019:
            case 586010020:
            case 586010021:
            case 586010022:
            case 586010023:
            case 586010024:
            case 586010025:
               UpdatePage3();
               break;
            case 586010036:
            case 586010050:
            case 586010051:
            case 586010053:
            case 586010054:
            case 586010056:
            case 586010057:
            case 586010058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586010925:
               UpdatePage3();
               break;
            case 586010045:
            case 586010046:
            case 586010047:
            case 586010048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586010045, 586010046, 586010047,
                                                               586010048});
               UpdatePage3();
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
