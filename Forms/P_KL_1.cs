using System;
using CoreFormModel;           // Must be added manually.CoreFormModel
using CoreMainForm;                                  
using CoreTableModel;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreWarningManager;

namespace Forms
{
   public class P_KL_1 : WinSkattFormWorksheet      // FormEventNo: 238, Created 2010-10-14 09:23 
   {                                       // KL Kontrolluppgift Lön  // Component: P_ES_KL

      public P_KL_1(long pageNo, long multNo) : base(pageNo, multNo) {}         

      public override Int32 PreProcessForm()             // runs after form creation but before form is visible
      {
         base.PreProcessForm();

         // The taxation year is written into 535000035 before the form is shown.
         SetBeskattningsAr(535000035);                   // Changed from SetYear()  - for multiple years 2008,2009,2010,2011

         // 130224 Handle forms "Avdrag för resor m.m. görs på INK1"
         if ( (GetMainForm() == 102) || (GetMainForm() == 0) ) {
            EnableControls( true, new long[] { 535000901, 535000902, 535000905, 535000906 } );
            SetHyperlinkText( 535000901, "INK1" );
            SetHyperlinkText( 535000902, "INK1" );
            SetHyperlinkText( 535000905, "INK1" );
            SetHyperlinkText( 535000906, "Avdrag för resor m.m. görs på INK1" );
         }
         else {
            EnableControls( false, new long[] { 535000901, 535000902, 535000905, 535000906 } );
         }
         return 0;
      }

      public override Int32 PostProcessForm()
      {
         base.PostProcessForm();                         // Restore normal colors

         return 0;
      }

      public override Int32 ProcessControl( long controlNo )
      {
         base.ProcessControl( controlNo );               // Set Modified flag and handle old and new events

         switch( controlNo )
         {
            case 535000004: // Kontrolluppgift 0 Kalenderår
            case 535000005: // Kontrolluppgift 0 kolumn 2
            case 535000007: // Kontrolluppgift 1 Kalenderår
            case 535000008: // Kontrolluppgift 1 kolumn 2
            case 535000010: // Kontrolluppgift 2 Kalenderår
            case 535000011: // Kontrolluppgift 2 kolumn 2
            case 535000013: // Kontrolluppgift 3 Kalenderår
            case 535000014: // Kontrolluppgift 3 kolumn 2
            case 535000016: // Kontrolluppgift 4 Kalenderår
            case 535000017: // Kontrolluppgift 4 kolumn 2
           
            case 535000019: // Kontrolluppgift 5 Kalenderår
            case 535000020: // Kontrolluppgift 5 kolumn 2
            case 535000022: // Kontrolluppgift 6 Kalenderår
            case 535000023: // Kontrolluppgift 6 kolumn 2
            case 535000025: // Kontrolluppgift 7 Kalenderår
            case 535000026: // Kontrolluppgift 7 kolumn 2
            case 535000028: // Kontrolluppgift 8 Kalenderår
            case 535000029: // Kontrolluppgift 8 kolumn 2
            case 535000031: // Kontrolluppgift 9 Kalenderår
            case 535000032: // Kontrolluppgift 9 kolumn 2

            // Skipped 535000033, Summa av Antal Kontrolluppgiftslämnare 0-4, No change

            case 535000038: // Bruttobetalning till ej slutskattepliktiga, kod 10
            case 535000039: // Skattedragning, kod 10
            case 535000041: // Bruttobetalning till ej slutskattepliktiga, kod 11
            case 535000042: // Skattedragning, kod 11
            case 535000044: // Bruttobetalning till ej slutskattepliktiga, kod 12
            case 535000045: // Skattedragning, kod 12
            case 535000047: // Bruttobetalning till ej slutskattepliktiga
            case 535000048: // Skattedragning
            case 535000056: // Arbetsgivaravgifter, kod 50
            case 535000057: // Kvarstående källskatt
            case 535000059: // Arbetsgivaravgfiter, kod 51
            case 535000060: // Kvarstående källskatt

            case 535000081: // Kod 20
            case 535000082: // "
            case 535000084: // Kod 21
            case 535000085: // "
            case 535000087: // Kod 22
            case 535000088: // "
            case 535000090: // Kod 23
            case 535000091: // "

            case 535000104:
            case 535000107:
            case 535000110:
            case 535000113:
            case 535000116:
            case 535000119:
            case 535000122:
            case 535000125:
            case 535000161:
            case 535000162:
               {
                  SumAll();
                  break;
               }
         }

         // After any control change the main form 102 is summed again with this form's number,
         // when that form exists.
         if ( FormExist( 102, 0 ) )
            SumLinkedForms( 102, 535, false );

         return 0;
      }

      public override Int32 ProcessLeftButtonClicked( long controlNo )
      {
         base.ProcessButtonClicked( controlNo );                                   // call this first

         switch ( controlNo )                                 // controlNo is formNo#controlNo dependent on calling routine
         {
         // 130224 Information on other INK1 forms
         case 535000901: // "INK1"
         case 535000902: // "INK1"
         case 535000905: // "INK1"
         case 535000906: // "Avdrag för resor m.m. görs på INK1"
            {
               // Every link opens form 102 at the field for control 102000010.
               WinSkattMainClass.WinSkattMain.Instance.ShowForm( 102, 0, CoreMainForm.MainForm.ControlNoToFieldNo( 102000010 ), 1 );
               break;
            }
         }

         return 0;
      }


      public override void SumAll()
      {
         // Save current fic calc
         double fic = GetField( 535000066 );
         
         // Kolumn 0
         SetField( 535000064, SumFields( 535000056, 535000059 ) );         // Sum arbetsgivaravgifter
         // Total 1 is summed here, again after the column 1 sum at line 256 and again after row 52
         // at line 265, because it reads 535000033 and 535000052, which are only updated further
         // down; only the last result is the current one.
         SetField( 535000066, SumFields( 535000033, 535000052, 535000064 ) );      // SUM 1 Antal kontrolluppgiftslälnmare
         // The loop reads from 535000004 up to 535000025 in steps of 3 and passes the current mult
         // number and 535000104.
         SetField( 535000200, GetLoopValues( 535000004, 535000025, 3, GetMultNo(), 535000104 ) ); // kvarstående summa (grundfil endast)
         //////////
         // Kolumn 1
         SetField( 535000033, SumFields( 535000004, 535000007, 535000010, 535000013, 535000016, 535000019, 535000022, 535000025, 535000028, 535000031 ) );       // Summa 0-9
         SetField( 535000066, SumFields( 535000033, 535000052, 535000064 ) );      // SUM 1 Antal kontrolluppgiftslälnmare
         

         // Kolumn 2
         SetField( 535000034, SumFields( 535000005, 535000008, 535000011, 535000014, 535000017, 535000020, 535000023, 535000026, 535000029, 535000032 ) );       // Summa 0-9
         // Total 2 is also computed twice, because 535000053 and 535000065 are set after this
         // line; the value from line 271 is the one that holds.
         SetField( 535000067, SumFields( 535000034, 535000053, 535000065 ) );      // SUM 2 Summa skatteavdrag

         // Rad 52
         SetField( 535000052, SumFields( 535000038, 535000041, 535000044, 535000047, 535000081, 535000084, 535000087, 535000090 ) );
         SetField( 535000066, SumFields( 535000033, 535000052, 535000064 ) );      // SUM 1 Antal kontrolluppgiftslälnmare


         // Kolumn 2
         SetField( 535000065, SumFields( 535000057, 535000060 ) );          // Sum kvarstaende
         SetField( 535000053, SumFields( 535000039, 535000042, 535000045, 535000048, 535000082, 535000085, 535000088, 535000091 ) );
         SetField( 535000067, SumFields( 535000034, 535000053, 535000065 ) );      // SUM 2 Summa skatteavdrag


         // Recalc linked form 660


         if ( fic != GetField( 535000066 ) )
         {
            if ( FormExist( 660, 0 ) )
            {  
               // The linked form is fetched with mult number 1, while the existence check above
               // uses 0.
               Form form660 = FormModel.GetForm( 660, 1 );
               // A worksheet object is built for form 660's first page so its own preprocessing
               // and sums can be run from here.
               WinSkattFormWorksheet worksheet660 = (WinSkattFormWorksheet) WinSkattMain.Instance.CreateTemplateForm( form660.GetFirstPageNo(), form660.MultNo ); 
               // Preprocessing runs before the sums, so the linked worksheet has done its setup
               // before it recalculates.
               worksheet660.PreProcessForm();
               worksheet660.SumAll(); // recalc linked form !!!

            }
         }
      }
        

    }
}
