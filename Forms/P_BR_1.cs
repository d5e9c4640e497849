using System.Windows.Controls;

namespace Forms
{
   //**************************************************************************
   // To get the tool to handle updates of year and entity correctly, only use 
   // SetCheckBoxStatus(), UpdateColorOnPage() and EnableOnPage() functions
   // otherwise the functions might not work as in all cases whan a year is 
   // "turned off," the setglob functions are called before the visual update is
   // done in the FenraRex2010tax.dll module!
   //
   // The functions ToggleCheckBoxStatusX and EnableOnPageX can be used everywhere 
   // as they are not affectd by the problem with *setglob* and the update time.
   //
   // Use PreProcessForm() to make sure the correct "add more" checkbox is enabled 
   // when jumping into the middle of a filling process. In PreProcessForm() you can 
   // read the filled SRU fil to know which checkbox should be enabled. 
   //**************************************************************************

   /// <summary>
   /// Huvudblanketten
   /// </summary>
   public class P_BR_1 : P_BR
   {
      /// <summary>
      /// P_BR_1 Constructor
      /// </summary>
      public P_BR_1(long pageNo, long multNo)
         : base(pageNo, multNo)
      {
      }

      
      /// <summary>
      /// When a form is loaded it should be checked so controls follow the stored information.
      /// </summary>
      public override int PreProcessForm()
      {
         // The year check runs only when IsFarProcess is false; page one has no switch checkbox to
         // lock, so the start year is read but not compared here.
         if(!IsFarProcess)
         {
            long startYear = 0;
            SetStartYear(ref startYear);
         }
         // The base pre-processing runs before the name is written so the name is not overwritten
         // by what the base step restores.
         base.PreProcessForm();
         // The company name is copied from the shared basic information every time the page loads,
         // so a changed name shows on the next load.
         base.SetField(586000001L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
         // Recalculation comes last so it works on the stored values and the name already set.
         UpdatePage1();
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
         // The base handler always runs first, whatever the control, so the page logic below sees
         // the updated value.
         base.ProcessControl(controlNo);
         switch(controlNo)
         {
            case 586000003:
            case 586000004:
               // These two boxes are rival choices: ticking one clears the other before the page
               // is recalculated.
               ToggleCheckBoxStatusX(controlNo, new long[2] { 586000003, 586000004 });
               UpdatePage1();
               break;
            case 586000005:
            case 586000010:
            case 586000011:
            case 586000013:
            case 586000014:
            case 586000015:
            case 586000016:
            case 586000017:
            case 586000018:
            case 586000019:
            case 586000020:
            case 586000021:
            case 586000022:
               UpdatePage1();
               break;
            case 586000030:
            case 586000032:
               UpdatePage1();
               break;
            case 586000045:
            case 586000046:
            case 586000047:
            case 586000048:
               // Only one of these four boxes may be ticked; the clicked box stays and the other
               // three are cleared.
               ToggleCheckBoxStatusX(controlNo, new long[4] { 586000045, 586000046, 586000047, 586000048 });
               UpdatePage1();
               break;
            case 586000050:
            case 586000051:
            case 586000053:
            case 586000054:
            case 586000056:
            case 586000057:
            case 586000058:
               UpdatePage1();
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
