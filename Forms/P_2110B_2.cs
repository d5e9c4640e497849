using System;
using System.Windows.Controls;
using CoreFormModel;           // Must be added manually.CoreFormModel
using CoreMainForm;            // Must be added manually.CoreMainForm
using CoreTableModel;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
   public class P_2110B_2 : WinSkattFormWorksheet      // FormEventNo: 1821, Created 2011-01-31 14:38 
   {                                                // Component: ES_B

       public P_2110B_2(long pageNo, long multNo) : base(pageNo, multNo) {}         

       public override Int32 PreProcessForm()
       {
        
          base.PreProcessForm();
                              
          // Totals are recalculated before the page is shown so stored inputs appear with current
          // results.
          SumAll();

          return 0;
       }


       public override Int32 PostProcessForm()
       {
          base.PostProcessForm();

          return 0;
       }

       public override Int32 ProcessControl(long controlNo)
       {  
          base.ProcessControl(controlNo);                   // Set Modified flag and handle old and new events

          switch (controlNo)        
          {

             case 208005001: // Antal bilar, averages of formBil/email 130321
             case 208005010: // Maximala körgivande belopp   formBil/email 130321
             case 208005011: // Minimivärde på bilar   formBil/email 130321
             case 208005014: // Antal bilar    formBil/email 130321
             case 208005020: // Maximala körgivande belopp
             case 208005021: // Minimivärde på bilar
             case 208005024: // Antal bilar
             case 208005030: // Medeltal antal bilar
             case 208005031: // Högsta körgivande ersättning bil
             case 208005033: // mindre kostnad, cyklar mm.
             case 208005034: // Kostnader för schablonmässiga nedsättningar
             case 208005040: // Medeltal antal bilar
             case 208005041: // Högsta körgivande värde bil
             case 208005043: // Mindre kostnader, cyklar mm.
             case 208005044: // Kostnader för Schablonmässiga nedsättningar
                {
                   // Every input that feeds the chain triggers a full recalculation, because each
                   // derived column depends on earlier ones.
                   SumAll();
                   break;
                }
          }

          return 0;                                          
       }

       public override Int32 ProcessRightMouseButtonDown(long controlNo, long choice)
       {
          base.ProcessButtonClicked(controlNo);                                   

          switch (controlNo)                                    
          {
          }

          return 0;                                          
       }

       /// <summary>
       /// Results are written in dependency order; reordering these lines would read stale values
       /// from earlier fields.
       /// </summary>
       public override void SumAll()
       {
          SetField(208005012, GetField(208005001) - GetField(208005010) - GetField(208005011)); // Kolumn 4

          // A zero count leaves the column 4 value undivided instead of dividing by zero, so
          // column 5 then equals column 4.
          if (GetField(208005014) != 0)
             SetField(208005013, GetField(208005012) / GetField(208005014)); // Kolumn 5
          else
             SetField(208005013, GetField(208005012));

          // The second row starts from the first row's column 4 result (208005012), so it must be
          // computed after line 82 has set that field.
          SetField(208005022, GetField(208005012) - GetField(208005020) - GetField(208005021)); // Kolumn 4

          if (GetField(208005024) != 0)
             SetField(208005023, GetField(208005022) / GetField(208005024)); // Kolumn 5
          else
             SetField(208005023, GetField(208005022));

          // Column 7 copies column 5, so the per-car average must already be set above before
          // columns 8 and 10 are derived from it.
          SetField(208005030, GetField(208005013)); // Kolumn 7
          // Column 8 is the average times the highest amount; with an average of 2 and 5000 in
          // column 8's input the result is 10000.
          SetField(208005032, GetField(208005030) * GetField(208005031)); // Kolumn 8
          // Column 10 adds the two cost fields to column 8, so it must run after column 8 is
          // stored.
          SetField(208005035, GetField(208005032) + GetField(208005033) + GetField(208005034)); //Kolumn 10
          SetField(208005040, GetField(208005023)); // Kolumn 7
          SetField(208005042, GetField(208005040) * GetField(208005041)); // Kolumn 8
          SetField(208005045, GetField(208005042) + GetField(208005043) + GetField(208005044)); //Kolumn 10
       }
    }
} 
