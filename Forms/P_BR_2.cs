using System.Windows.Controls;

namespace Forms
{
   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_2 : P_BR
   {
      /// <summary>
      /// P_BR_2 Constructor
      /// </summary>
      public P_BR_2(long pageNo, long multNo)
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
               SetCheckBoxStatus(586005925, false);
               // The box is cleared before it is disabled, so a stored tick cannot remain on a
               // locked control.
               EnableControl(586005925, false);
            }
            else
            {
               // Any other year gets the switch back, so a page locked earlier is unlocked once
               // the start year moves.
               EnableControl(586005925, true);
            }
         }

         // The base pre-processing runs after the lock, so it sees the switch already cleared.
         base.PreProcessForm();
         UpdatePage2();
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
            case 586005003:
            case 586005004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586005003, 586005004 });
               UpdatePage2();
               break;
            case 586005010:
            case 586005011:
            case 586005013:
            case 586005014:
            case 586005015:
            case 586005016:
            case 586005017:
            case 586005018:
            case 586005019:
            case 586005020:
            case 586005021:
            case 586005022:
            case 586005023:
            case 586005024:
            case 586005025:
               UpdatePage2();
               break;
            case 586005036:
            case 586005050:
            case 586005051:
            case 586005053:
            case 586005054:
            case 586005056:
            case 586005057:
            case 586005058:
            // Changing the year switch recalculates the page, since its values depend on whether
            // the year is on.
            case 586005925:
               UpdatePage2();
               break;
            case 586005045:
            case 586005046:
            case 586005047:
            case 586005048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586005045, 586005046, 586005047,
                                                               586005048});
               UpdatePage2();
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
