using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_8 : P_BR
   {
      /// <summary>
      /// P_BR_8 Constructor
      /// </summary>
      public P_BR_8(long pageNo, long multNo)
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
               SetCheckBoxStatus(586035925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586035925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586035925, true);
            }
         }


         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage8();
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
         switch (controlNo)
         {
            case 586035003:
            case 586035004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586035003, 586035004 });
               UpdatePage8();
               break;
            case 586035010:
            case 586035011:
            case 586035013:
            case 586035014:
            case 586035015:
            case 586035016:
            case 586035017:
            case 586035019:
            case 586035020:
            case 586035021:
            case 586035022:
            case 586035023:
            case 586035024:
            case 586035025:
               UpdatePage8();
               break;
            case 586035036:
            case 586035050:
            case 586035051:
            case 586035053:
            case 586035054:
            case 586035056:
            case 586035057:
            case 586035058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586035925:
               UpdatePage8();
               break;
            case 586035045:
            case 586035046:
            case 586035047:
            case 586035048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586035045, 586035046, 586035047,
                                                               586035048});
               UpdatePage8();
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
