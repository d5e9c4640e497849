/*
 * Keeps one page of a 15-row table up to date: each row is seven consecutive controls starting at
 * 548000008, plus one date control from 548000160 to 548000174. PreProcessForm pulls values from
 * BAAB, totals the page and attaches popup menus. ProcessControl then routes each edited control
 * to its row: it applies ditto copying or a date check, then recalculates that row, refreshes a
 * column total when one is asked for, and finally reruns SumAll. The first control of each row has
 * a context menu; choosing it writes -1 into the field and reprocesses it. Control 548000905 is a
 * link that opens form 547.
 */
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
	public class P_BAAHB_1 : P_BAAHB 
	{
	public P_BAAHB_1(long pageNo,long multNo):base(pageNo,multNo){
	}
	
	public override int PreProcessForm()
	{
		base.PreProcessForm();
		// Fetching from BAAB comes before SumAll so the first totals already include the fetched
		// values.
		GetValuesFromBAAB();
		SumAll();

		SetHyperlinkText(548000905,"BAAb");
		FormModel.GetForm(FormNo,MultNo);

		// Steps of 7 from 548000011 to 548000109 reach the first control of each of the 15 rows,
		// the same controls handled in ProcessRightMouseButtonDown and
		// ProcessDynamicContextPopUpMenuItems.
		for(long i=548000011;i<=548000109;i+=7) 
			InitializePopupMenu(i);
		return 0;
	}

	public override int PostProcessForm()
	{
		base.PostProcessForm();
		return 0;
	}

	public override int ProcessControl(long controlNo)
	{
		base.ProcessControl(controlNo);

		// This first pass only cleans up the raw input; the row recalculation in the second switch
		// then works on the corrected value.
		switch(controlNo){
		case 548000016:
		case 548000023:
		case 548000030:
		case 548000037:
		case 548000044:
		case 548000051:
		case 548000058:
		case 548000065:
		case 548000072:
		case 548000079:
		case 548000086:
		case 548000093:
		case 548000100:
		case 548000107:
			// Typing " or + into the second control of rows 1 to 14 copies the same column from
			// the row above, seven controls back. For example, " in 548000023 takes the text of
			// 548000016.
			if( controlNo>548000000+7 && (GetXField(controlNo)=="\"" || GetXField(controlNo)=="+") )
				SetField(controlNo,GetXField(controlNo-7));
			break;
		case 548000160:
		case 548000161:
		case 548000162:
		case 548000163:
		case 548000164:
		case 548000165:
		case 548000166:
		case 548000167:
		case 548000168:
		case 548000169:
		case 548000170:
		case 548000171:
		case 548000172:
		case 548000173:
		case 548000174:
			CheckDate(controlNo);
			break;
		}
		
		// Each row has a last control at 14 + 7k, for k from 0 to 14. Editing controls 1, 2 or 3
		// of the row, or its date, first calls GetAverageValue on those four controls. Example for
		// row 0: 548000009 calls GetAverageValue(548000008, 548000009, 548000160, 548000010), then
		// ProcessOneRowPage1(548000014).
		switch(controlNo){
		case 548000008:
		case 548000009:
		case 548000010:
		case 548000160:
			GetAverageValue(548000008,548000009,548000160,548000010);
			ProcessOneRowPage1(548000000+14);
			break;
		// Controls 4, 6 and 7 of a row only rerun the row calculation. Control 5 (for example
		// 548000012) has no case here.
		case 548000011:
		case 548000013:
		case 548000014:
			ProcessOneRowPage1(548000000+14);
			break;
		case 548000015:
		case 548000016:
		case 548000017:
		case 548000161:
			GetAverageValue(548000015,548000016,548000161,548000017);
			ProcessOneRowPage1(548000000+21);
			break;
		case 548000018:
		case 548000020:
		case 548000021:
			ProcessOneRowPage1(548000000+21);
			break;
		case 548000022:
		case 548000023:
		case 548000024:
		case 548000162:
			GetAverageValue(548000022,548000023,548000162,548000024);
			ProcessOneRowPage1(548000000+28);
			break;
		case 548000025:
		case 548000027:
		case 548000028:
			ProcessOneRowPage1(548000000+28);
			break;
		case 548000029:
		case 548000030:
		case 548000031:
		case 548000163:
			GetAverageValue(548000029,548000030,548000163,548000031);
			ProcessOneRowPage1(548000000+35);
			break;
		case 548000032:
		case 548000034:
		case 548000035:
			ProcessOneRowPage1(548000000+35);
			break;
		case 548000036:
		case 548000037:
		case 548000038:
		case 548000164:
			GetAverageValue(548000036,548000037,548000164,548000038);
			ProcessOneRowPage1(548000000+42);
			break;
		case 548000039:
		case 548000041:
		case 548000042:
			ProcessOneRowPage1(548000000+42);
			break;
		case 548000043:
		case 548000044:
		case 548000045:
		case 548000165:
			GetAverageValue(548000043,548000044,548000165,548000045);
			ProcessOneRowPage1(548000000+49);
			break;
		case 548000046:
		case 548000048:
		case 548000049:
			ProcessOneRowPage1(548000000+49);
			break;
		case 548000050:
		case 548000051:
		case 548000052:
		case 548000166:
			GetAverageValue(548000050,548000051,548000166,548000052);
			ProcessOneRowPage1(548000000+56);
			break;
		case 548000053:
		case 548000055:
		case 548000056:
			ProcessOneRowPage1(548000000+56);
			break;
		case 548000057:
		case 548000058:
		case 548000059:
		case 548000167:
			GetAverageValue(548000057,548000058,548000167,548000059);
			ProcessOneRowPage1(548000000+63);
			break;
		case 548000060:
		case 548000062:
		case 548000063:
			ProcessOneRowPage1(548000000+63);
			break;
		case 548000064:
		case 548000065:
		case 548000066:
		case 548000168:
			GetAverageValue(548000064,548000065,548000168,548000066);
			ProcessOneRowPage1(548000000+70);
			break;
		case 548000067:
		case 548000069:
		case 548000070:
			ProcessOneRowPage1(548000000+70);
			break;
		case 548000071:
		case 548000072:
		case 548000073:
		case 548000169:
			GetAverageValue(548000071,548000072,548000169,548000073);
			ProcessOneRowPage1(548000000+77);
			break;
		case 548000074:
		case 548000076:
		case 548000077:
			ProcessOneRowPage1(548000000+77);
			break;
		case 548000078:
		case 548000079:
		case 548000080:
		case 548000170:
			GetAverageValue(548000078,548000079,548000170,548000080);
			ProcessOneRowPage1(548000000+84);
			break;
		case 548000081:
		case 548000083:
		case 548000084:
			ProcessOneRowPage1(548000000+84);
			break;
		case 548000085:
		case 548000086:
		case 548000087:
		case 548000171:
			GetAverageValue(548000085,548000086,548000171,548000087);
			ProcessOneRowPage1(548000000+91);
			break;
		case 548000088:
		case 548000090:
		case 548000091:
			ProcessOneRowPage1(548000000+91);
			break;
		case 548000092:
		case 548000093:
		case 548000094:
		case 548000172:
			GetAverageValue(548000092,548000093,548000172,548000094);
			ProcessOneRowPage1(548000000+98);
			break;
		case 548000095:
		case 548000097:
		case 548000098:
			ProcessOneRowPage1(548000000+98);
			break;
		case 548000099:
		case 548000100:
		case 548000101:
		case 548000173:
			GetAverageValue(548000099,548000100,548000173,548000101);
			ProcessOneRowPage1(548000000+105);
			break;
		case 548000102:
		case 548000104:
		case 548000105:
			ProcessOneRowPage1(548000000+105);
			break;
		case 548000106:
		case 548000107:
		case 548000108:
		case 548000174:
			GetAverageValue(548000106,548000107,548000174,548000108);
			ProcessOneRowPage1(548000000+112);
			break;
		case 548000109:
		case 548000111:
		case 548000112:
			ProcessOneRowPage1(548000000+112);
			break;
		// The GetLoopValues ranges step by 7 through one column. The 153, 154, 200 and 201 results
		// cover rows 0 to 8; for example, 13 to 69 is nine rows. The 442 to 445 results cover rows
		// 9 to 14.
		case 548000153:
			SetField(548000153,GetLoopValues(548000013,548000069,7));
			break;
		case 548000154:
			SetField(548000154,GetLoopValues(548000014,548000070,7));
			break;
		case 548000200:
			SetField(548000200,GetLoopValues(548000010,548000066,7));
			break;
		case 548000201:
			SetField(548000201,GetLoopValues(548000011,548000067,7));
			break;
		case 548000445:
			SetField(548000445,GetLoopValues(548000077,548000112,7));
			break;
		case 548000442:
			SetField(548000442,GetLoopValues(548000073,548000108,7));
			break;
		case 548000443:
			SetField(548000443,GetLoopValues(548000074,548000109,7));
			break;
		case 548000444:
			SetField(548000444,GetLoopValues(548000076,548000111,7));
			break;
		}
		
		// Runs after every edit, including ones no case matched, so page totals always follow the
		// row updates above.
		SumAll();
		return 0;
	}

	public override int ProcessLeftButtonClicked(long controlNo)
	{
		base.ProcessLeftButtonClicked(controlNo);

		// Hyperlink to form BAAB
		// This hyperlink opens form BAAB and positions the focus in the first empty field on form BAAB.
		if (controlNo == 548000905)
		{
			long controlNoToShow = 0;
			long linkTo = 547;

			// By default the link goes to a new, empty copy of form 547. If a copy of 547 is
			// already linked to this form, that copy is used instead.
			long linkToMultNo = GetFirstFreeMultNoInForm(linkTo);
			Form thisForm = FormModel.GetForm(FormNo,MultNo);
			Form newForm = FormModel.GetFirstFormLinkedToForm(linkTo, thisForm);

			if (newForm != null) 
				linkToMultNo = newForm.MultNo;

			switch(controlNo)
			{
				// Only one link exists, so focus always goes to control 547000008, converted to a
				// field number for ShowForm.
				case 548000905: //BAAHB->BAAB
					controlNoToShow = 547000008;
					break;
			}

			//Öppna ny flik eller fokusera på den som redan finns framme
			WinSkattMain.Instance.ShowForm(linkTo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), linkToMultNo);
		}
		
		return 0;
	}

	public override int ProcessRightMouseButtonDown(long controlNo, long choice)
	{
		// Runs the normal click handling before the menu choice is applied.
		ProcessButtonClicked(controlNo);
		switch(controlNo){
		case 548000011:
		case 548000018:
		case 548000025:
		case 548000032:
		case 548000039:
		case 548000046:
		case 548000053:
		case 548000060:
		case 548000067:
		case 548000074:
		case 548000081:
		case 548000088:
		case 548000095:
		case 548000102:
		case 548000109:
			// These controls offer only one menu entry, so choice is ignored. Writing -1 and
			// calling ProcessControl reruns the row and page totals for that control.
			SetField(controlNo,-1);
			ProcessControl(controlNo);
			break;
		default:		
			// Right-clicks on any other control go to the shared worksheet handler.
			WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo,choice,this);
			break;		
		}
		return 0;
	}

	public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
	{
		string[] returnStrings=null;
		switch(controlNo){
		case 548000011:
		case 548000018:
		case 548000025:
		case 548000032:
		case 548000039:
		case 548000046:
		case 548000053:
		case 548000060:
		case 548000067:
		case 548000074:
		case 548000081:
		case 548000088:
		case 548000095:
		case 548000102:
		case 548000109:
			// The single entry's text depends on whether the user has changed the field. Both
			// texts lead to the same reset in ProcessRightMouseButtonDown.
			if( IsUserChangedField(controlNo) )
			{
				returnStrings=new string[]{"Koppla på automatiken igen"};
			}else{
				returnStrings=new string[]{"Automatiken är påslagen..."};
			}
			break;
		}	
		// Stays null for controls that have no dynamic menu.
		return returnStrings;
	}
	}

}
