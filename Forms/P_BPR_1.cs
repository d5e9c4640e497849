/*
 * A worksheet form that fills defaults when it is prepared and recomputes dependent fields
 * whenever a control changes. PreProcessForm seeds fields 618000231 and 618000241 with 185 when
 * they are zero. It also copies the application's RakenAr year into 618000004 unless the user
 * changed that field. ProcessControl first handles a block of rows of ten fields, where an amount
 * is scaled by two percentages in turn and three column totals are refreshed. It then handles
 * single fields by control number.
 */
using System.Windows; 
using System.Windows.Controls; 
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreDataBase;
using CoreFileSerializer;
using CoreFormModel;
using CoreMainForm;
using CoreTableModel;
using CoreWarningManager;
using WinSkattMainClass;


namespace Forms
{
	public class P_BPR_1 : WinSkattFormWorksheet
	{
		public P_BPR_1(long pageNo, long multNo) : base (pageNo, multNo)
		{}
		
		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// Zero counts as unset, so any non-zero rate the user entered is kept on later calls.
			if( GetField(618000231) == 0 )
			{
				SetField(618000231, 185);
			}

			if( GetField(618000241) == 0 )
			{
				SetField(618000241, 185);
			}

			if(!IsUserChangedField(618000004))
                SetField(618000004, WinSkattMain.Instance.AppData.RakenAr);
			return 0;
		} // PreProcessForm
	    
		
		public override int PostProcessForm()
		{
			base.PostProcessForm();
			
			return 0;
		} // PostProcessForm
		
		
		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);

			long ctrlFieldNo = MainForm.ControlNoToFieldNo(controlNo);

		    // Fields 80 to 166 form rows whose last digit picks the column: 2 is an amount, 3 and
		    // 6 are percentages, 4 is the amount times the first percentage, and 5 is that result
		    // times the second. For example, changing 618000123 sets 124 from 122*123/100 and then
		    // 125 from 124*126/100. Each case recomputes only what depends on the changed column.
		    if (ctrlFieldNo >= 80 && ctrlFieldNo <= 166)
		    {
		        switch (ctrlFieldNo%10)
		        {
		            case 2:
		                ConstMultiply(controlNo + 2, controlNo, GetField(controlNo + 1)/100.0);
		                ConstMultiply(controlNo + 3, controlNo + 2, GetField(controlNo + 4) / 100.0);

		                // Each total is refreshed by GetLoopValues over rows 82, 92, … 162 in
		                // steps of 10.
		                SetField(618000170, GetLoopValues(618000082, 618000162, 10));
		                SetField(618000175, GetLoopValues(618000084, 618000164, 10));
		                SetField(618000180, GetLoopValues(618000085, 618000165, 10));
		                break;
		            case 3:
		                CheckPercent(controlNo, 0);
		                ConstMultiply(controlNo + 1, controlNo - 1, GetField(controlNo) /100.0);
		                ConstMultiply(controlNo + 2, controlNo + 1, GetField(controlNo + 3) / 100.0);

		                SetField(618000170, GetLoopValues(618000082, 618000162, 10));
		                SetField(618000175, GetLoopValues(618000084, 618000164, 10));
		                SetField(618000180, GetLoopValues(618000085, 618000165, 10));
		                break;
		            case 4:
		                // Column 4 is rebuilt from columns 2 and 3 even when it is the changed
		                // control itself.
		                ConstMultiply(controlNo, controlNo - 2, GetField(controlNo - 1)/100.0);
		                ConstMultiply(controlNo + 1, controlNo, GetField(controlNo + 2)/ 100.0);

		                SetField(618000170, GetLoopValues(618000082, 618000162, 10));
		                SetField(618000175, GetLoopValues(618000084, 618000164, 10));
		                SetField(618000180, GetLoopValues(618000085, 618000165, 10));
		                break;
        
		            case 6:
		                ConstMultiply(controlNo - 1, controlNo - 2, GetField(controlNo)/ 100.0);

		                SetField(618000170, GetLoopValues(618000082, 618000162, 10));
		                SetField(618000175, GetLoopValues(618000084, 618000164, 10));
		                SetField(618000180, GetLoopValues(618000085, 618000165, 10));
		                break;
		        }
		    }

			switch(controlNo)
			{
    			   case 618000003: CheckPersonNumber(controlNo); 					break;
				   case 618000170: SetField(618000170, GetLoopValues(618000082, 618000162, 10)); break;
				   case 618000175: SetField(618000175, GetLoopValues(618000084, 618000164, 10)); break;
				   case 618000180: SetField(618000180, GetLoopValues(618000085, 618000165, 10)); break;
                   
                   case 618000190:
                   case 618000191:
                   case 618000195: SetField(618000195, GetField(618000190)+GetField(618000191));
					break;

				   case 618000210:
				   case 618000211: ToggleCheckBoxStatusX(controlNo, new long[]{618000210, 618000211}); break;

				   case 618000230:
				   case 618000231:
				   // With the default rate of 185 from PreProcessForm, an amount of 1000 in
				   // 618000230 gives 1000*185/100 = 1850.
				   case 618000232: SetField(618000232, GetField(618000230)*GetField(618000231)/100); break;

    			   case 618000240:
				   case 618000241:
				   case 618000242: SetField(618000242, GetField(618000240)*GetField(618000241)/100); break;
			
			}
			return 0;
		} // ProcessControl
	   	
		/// <summary>
		/// The choice argument is ignored, and a right click is handled like a button click on the
		/// same control.
		/// </summary>
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			ProcessButtonClicked(controlNo);
			return 0;
		} // ProcessRightMouseButtonDown
	};
}
