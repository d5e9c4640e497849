/*
 * Keeps a 27-row transaction ledger, each row eight controls wide, ending at controls 548005008
 * through 548005216. ProcessControl finds the column from the field number modulo 8, validates or
 * corrects the entry, and then calls ProcessOneRow with that row's last control. ProcessOneRow
 * carries a running count and amount down through all following rows that have the same
 * identifier, using UpdateOneRow for each row and IsSold to decide when the amount is derived from
 * the average. Right-clicking an action control offers six action codes, and choosing one writes
 * it and reprocesses the control.
 */
using System;
using CoreFormModel;
using CommonWinSkattFunctions;
using CoreDataBase;
using CoreCommonTypes;
using WinSkattMainClass;
using CoreMainForm;
using CoreConversionManager;
using CoreWarningManager;
using CoreInfo;
using CoreEventManager;
using CoreImportExport;
using CorePrintEngine;
using CoreUtilities;
using CoreSharedResources.Dialogs;



namespace Forms {
	
	public class P_BAAHB_2 : P_BAAHB 
	{
	public P_BAAHB_2(long pageNo,long multNo):base(pageNo,multNo){
	}

	
	public override int PreProcessForm()
	{
		base.PreProcessForm();
		long stepSize=-8;
		long controlNoEnd=27;
		string[] deletePopupChoises = ToArray(new string[]{"Infoga rad","Ta bort rad" });
		// Step -8 and end 27 go to the shared insert/delete row menu. The 27 matches the 27 type
		// controls set up below.
		InitializePopupMenu(stepSize,controlNoEnd,deletePopupChoises,new long[]{548005216,548005215,548005214,548005213,548005212,548005211,548005210,548005209});

		// 27 controls, one for the third column of each row, matching the cases in the two menu
		// methods below.
		for(long i=548005003;i<=548005211;i+=8) 
			InitializePopupMenu(i);
		return 0;
	}

	public override int PostProcessForm()
	{
		base.PostProcessForm();
		// UpdateAnskaffVarde runs only after the base post-processing has finished.
		UpdateAnskaffVarde();
		return 0;
	}

	public override int ProcessControl(long controlNo)
	{
		base.ProcessControl(controlNo);

		long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

		// Control 548005501 gets only base processing; none of the column logic below applies to
		// it.
		if (controlNo == 548005501)
			return 0;

		// The column decides the offset to the row's last control: column 4 adds 4, 5 adds 3, 6
		// adds 2, 7 adds 1, and 0 is the last control itself.
		switch(fieldNo%8){
		case 1:
			if( controlNo>548005000+8 && (GetXField(controlNo)=="\"" || GetXField(controlNo)=="+") )
				SetField(controlNo,GetXField(controlNo-8));
			break;
		case 2:
			CheckDate(controlNo);
			break;
		case 3:
			// Accepted codes are listed in ValidAction. A lone K is expanded to Köp, while other
			// valid codes are left as typed.
			if( !ValidAction(GetXField(controlNo)) )
			{
				QuickMessage.Show("Felaktig händelse",QuickMessage.Image.Warning);
			}else if( GetXField(controlNo).ToUpper(System.Globalization.CultureInfo.CurrentUICulture)=="K" )
			{
				SetField(controlNo,"Köp");
			}
			break;
		case 4:
			// Column 4 is the count change, and the action sits one control before it. Under Köp
			// the change is forced positive; under Förs it is forced negative.
			if( GetXField(controlNo-1).ToUpper(System.Globalization.CultureInfo.InvariantCulture)=="KÖP" && GetField(controlNo)<0 )
			{
				QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Warning);
				SetField(controlNo,CTMath.AbsValue(GetField(controlNo)));
			}
			if( GetXField(controlNo-1)=="Förs" || GetXField(controlNo-1)=="förs" || GetXField(controlNo-1)=="FÖRS" )
			{
				if( GetField(controlNo)>0 )
				{
					QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.",QuickMessage.Image.Warning);
					SetField(controlNo,-GetField(controlNo));
				}
			}
			
			// The row is recalculated after any sign correction, so the running totals see the
			// corrected value.
			ProcessOneRow(controlNo+4);
			break;
		case 5:
			ProcessOneRow(controlNo+3);
			break;
		case 6:
			// Column 6 is the amount, three controls after the action, with the same sign rules as
			// column 4.
			if( GetXField(controlNo-3).ToUpper(System.Globalization.CultureInfo.InvariantCulture)=="KÖP" && GetField(controlNo)<0 )
			{
				QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Warning);
				SetField(controlNo,CTMath.AbsValue(GetField(controlNo)));
			}
			if( GetXField(controlNo-3).ToUpper(System.Globalization.CultureInfo.InvariantCulture)=="FÖRS" && GetField(controlNo)>0 )
			{
				QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.",QuickMessage.Image.Warning);
				SetField(controlNo,-GetField(controlNo));
			}
			
			ProcessOneRow(controlNo+2);
			break;
		case 7:
			ProcessOneRow(controlNo+1);
			break;
		case 0:
			ProcessOneRow(controlNo);
			break;
		default:
			
			break;
		}
		
		return 0;
	}

	public override int ProcessRightMouseButtonDown(long controlNo, long choice)
	{
		// The action controls are the third control of each row, from 548005003 to 548005211 in
		// steps of 8.
		ProcessButtonClicked(controlNo);
		switch(controlNo){
		case 548005003:
		case 548005011:
		case 548005019:
		case 548005027:
		case 548005035:
		case 548005043:
		case 548005051:
		case 548005059:
		case 548005067:
		case 548005075:
		case 548005083:
		case 548005091:
		case 548005099:
		case 548005107:
		case 548005115:
		case 548005123:
		case 548005131:
		case 548005139:
		case 548005147:
		case 548005155:
		case 548005163:
		case 548005171:
		case 548005179:
		case 548005187:
		case 548005195:
		case 548005203:
		case 548005211:
			
			// Choices 1 to 6 follow the order of the menu texts in
			// ProcessDynamicContextPopUpMenuItems. Each one writes the code and then sends it
			// through ProcessControl's validation.
			switch(choice){
			case 1:
				SetField(controlNo,"IB");
				ProcessControl(controlNo);
				break;
			case 2:
				SetField(controlNo,"Köp");
				ProcessControl(controlNo);
				break;
			case 3:
				SetField(controlNo,"Förs");
				ProcessControl(controlNo);
				break;
			case 4:
				SetField(controlNo,"Split");
				ProcessControl(controlNo);
				break;
			case 5:
				SetField(controlNo,"N");
				ProcessControl(controlNo);
				break;
			case 6:
				SetField(controlNo,"F");
				ProcessControl(controlNo);
				break;
			default:
				break;
			}
			break;
		default:		
			WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo,choice,this);
			break;		
		}
		return 0;
	}

	public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
	{
		string[] returnStrings=null;
		switch(controlNo){
		case 548005003:
		case 548005011:
		case 548005019:
		case 548005027:
		case 548005035:
		case 548005043:
		case 548005051:
		case 548005059:
		case 548005067:
		case 548005075:
		case 548005083:
		case 548005091:
		case 548005099:
		case 548005107:
		case 548005115:
		case 548005123:
		case 548005131:
		case 548005139:
		case 548005147:
		case 548005155:
		case 548005163:
		case 548005171:
		case 548005179:
		case 548005187:
		case 548005195:
		case 548005203:
		case 548005211:
			returnStrings=new string[]{"IB - Ingående balans","Köp","Förs - Försäljning","Split","N - Nyemission","F - Fondemission"};
			break;
		}	
		return returnStrings;
	}
		
		#region Calculations
		

	/// <summary>
	/// Offsets from the row's last control R: R-7 is the identifier, R-5 the action, R-4 the count
	/// change, R-3 the running count, R-2 the amount, R-1 the running amount and R the average. The
	/// previous row's totals are at R-11 and R-9.
	/// </summary>
	public void ProcessOneRow(long controlNo){
		string oldSecurityId=GetXField(controlNo-7);
		double lastTotalNo=0,lastTotalKr=0;
		long firstRow=548005008,lastRow=548005216;
		// A row with an empty identifier is not calculated.
		if( oldSecurityId.Length>0 ){
			
			// Get last total if not first row
			if( controlNo>firstRow ){
				// The running totals continue from the row above only if that row has the same
				// identifier; otherwise they start from 0 and 0.
				string lastSecurityId=GetXField(controlNo-15);
				if( lastSecurityId==oldSecurityId ){
					lastTotalNo=GetField(controlNo-11);
					lastTotalKr=GetField(controlNo-9);
				}
			}
			
			// Update the rest of the 'old' rows (if there are any)
			UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);
			if( controlNo<lastRow ){
				controlNo+=8;
				string nextSecurityId=GetXField(controlNo-7);
				// Walks forward one row (8 controls) at a time, feeding each row the totals of the
				// row before. It stops at the first different identifier or at the last row.
				while( (nextSecurityId==oldSecurityId) && (controlNo<lastRow) ){
					lastTotalNo=GetField(controlNo-11);
					lastTotalKr=GetField(controlNo-9);
					UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);
					controlNo+=8;
					nextSecurityId=GetXField(controlNo-7);
				}
			}
			// The loop stops before updating the last row, so that row is updated here when it and
			// the row above share the identifier.
			if( (controlNo==lastRow) && (GetXField(controlNo-7)==oldSecurityId) && (GetXField(controlNo-15)==oldSecurityId) ){
				lastTotalNo=GetField(controlNo-11);
				lastTotalKr=GetField(controlNo-9);
				UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);
			}
		}
	}
		
	public bool IsSold(long controlNo,double lastTotalNo){
		string action=GetXField(controlNo-5).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
		// A row counts as a sale when its action is FÖRS, F or empty, the count change is negative
		// and the running count before it is positive. The last condition also keeps the division
		// in UpdateOneRow away from a zero count.
		if( action=="FÖRS" || action=="F" || action.Length==0 ){
			if( GetField(controlNo-4)<0 && lastTotalNo>0 ){
				return true;
			}
		}
		return false;
	}
	
	public void UpdateOneRow(long controlNo,double lastTotalNo,double lastTotalKr){
		SetField(controlNo-3,CTMath.PosValue(lastTotalNo+GetField(controlNo-4)));
		if( IsSold(controlNo,lastTotalNo) ){
			// For a sale, the amount is the previous average times the count change. Example: 5000
			// over 100 units, with a change of -40, gives 50 * -40 = -2000 before RoundDown.
			SetField(controlNo-2,CTMath.RoundDown((lastTotalKr/lastTotalNo)*GetField(controlNo-4)));
		}
		SetField(controlNo-1,CTMath.PosValue(lastTotalKr+GetField(controlNo-2)));
		// The average is set to 0 when the running count is not positive, so no division by zero
		// happens. In the example, 3000 / 60 = 50.
		if( GetField(controlNo-3)>0 ){
			SetField(controlNo,CTMath.PosValue(GetField(controlNo-1)/GetField(controlNo-3)));
		}else{
			SetField(controlNo,0);
		}
	}
	
	public static bool ValidAction(string s){
		// Matching ignores case, and an empty string is accepted.
		s=s.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
		if( s=="K" || s=="KÖP" || s=="F" || s=="FÖRS" ){
			return true;
		}else if( s=="IB" || s=="SPLIT" || s=="N" || s=="F" || s.Length==0 ){
			return true;
		}
		return false;
	}


		#endregion
	}
	
}
