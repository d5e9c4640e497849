/*
 * Fills and totals one sheet of form 545. The sheet has rows of seven fields starting at
 * 545000008, plus one extra row at 545000184, and a block of eight-field entries starting at
 * 545005001 that hold an id, a date, an action text and amounts. ProcessOneRowPage1 and
 * UpdateSumFields split each row's difference into two columns and refresh the column totals
 * 545000200, 545000201, 545000153 and 545000154. SumAll builds summary fields from those totals
 * and from sums that GetValuesFromBAAB and GetValuesFromBAR collect from linked sheets of forms
 * 547 and 546. GetAverageValue and UpdateAnskaffVarde match rows against entries by id, date and
 * amount, and UpdateIB seeds the first entry from the previous sheet of the form.
 */
using System;
using System.Windows;
using System.Globalization;

using Microsoft.Win32;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using CommonWinSkattFunctions;

using CoreMainForm;
using CoreEventManager;
using CoreConversionManager;
using CoreCommonTypes;
using CoreSharedResources;
using CoreFileSerializer;
using CoreDataBase;
using CoreFormMode;
using CorePrintEngine;
using CoreWarningManager;

using CoreFormModel;
using CoreTableModel;


public class P_BAA : WinSkattFormWorksheet {
	public P_BAA( long pageNo, long multNo ) : base( pageNo, multNo ){
	}

	// ===================================================================
	// Functions specific to P_BAA_C started
	// ===================================================================
	public bool GetAverageValue( long noFld, long idFld, long dateFld, long fsgFld,
		long fieldNoToSet=0 ) {		
		bool found=false;
		// Entries are eight fields wide, and blockFirstFldNo points seven past an entry's start,
		// so offsets -7, -6, -4 and -2 read the entry's id, date, amount and taken-over value.
		// Starting at 545005008 and stopping before 545005216 visits 26 entries.
		long blockFirstFldNo=545005008; // First field number in the first loop
		long blockLastFldNo=545005216; // First field number after the last loop
		double value=GetField( noFld );
		string id=GetXField( idFld );
		string date=GetXField( dateFld );

		// With no target given, the result goes to the field right after fsgFld.
		if ( fieldNoToSet==0 ) {
			fieldNoToSet=fsgFld+1;
		}

		// If correct field contents
		if ((value!=0) && (id.Length!=0)&&(date.Length!=0)) {
			while (blockFirstFldNo<blockLastFldNo) {
				// A match needs the same id and date and a negative stored amount whose size
				// equals value, so 5000 matches -5000. The loop does not stop on a match, so the
				// last matching entry decides the written value, which is never below 20% of
				// fsgFld.
				if ((GetXField(blockFirstFldNo-7)==id)&&
					(GetXField(blockFirstFldNo-6)==date)&&
					(GetField(blockFirstFldNo-4)<0)&&
					(CTMath.AbsValue(GetField(blockFirstFldNo-4))==value)){
					found=true;
					SetField(fieldNoToSet, CTMath.MaxValue(CTMath.AbsValue(GetField(blockFirstFldNo-2)),GetField(fsgFld)*0.2));
				}
				blockFirstFldNo=blockFirstFldNo+8;
			}
		}
		return found;
	}
	   
	/// <summary>
	/// Walks every sheet of form 547 and adds fields 547000153 and 547000154 from those linked to
	/// this sheet. The sums go to 545000310 and 545000311, and SetZeroField is called on both when
	/// no sheet was linked.
	/// </summary>
	public void GetValuesFromBAAB( ) {
		long multNo=0;
		double summa=0;
		double netUt=0;
		bool valueFound=false;

		multNo=GetFirstMultNoInForm(547);
		while (multNo!=0) {
			if (FormModel.IsLinkedTo(547,multNo,545,GetMultNo())) {
				valueFound=true;				
				summa=summa+GetField(547000153, multNo);
				netUt=netUt+GetField(547000154, multNo);
			}
			multNo=GetNextMultNoInForm(547,multNo);
		}
		SetField(545000310, summa);
		SetField(545000311, netUt);
		if (!valueFound) {
			SetZeroField(545000310, 545000311);
		}
	}
	   
	/// <summary>
	/// Same pattern for form 546, writing into 545000312 and 545000313.
	/// </summary>
	public void GetValuesFromBAR( ) {
		long multNo=0;
		double summa=0;
		double netUt=0;  
		bool valueFound=false;

		multNo=GetFirstMultNoInForm(546);
		while (multNo!=0) {
			if (FormModel.IsLinkedTo(546,multNo,545,GetMultNo())) {
				valueFound=true;				
				summa=summa+GetField(546000265, multNo);
				netUt=netUt+GetField(546000266, multNo);
			}
			multNo=GetNextMultNoInForm(546,multNo);
		}
		SetField(545000312, summa);
		SetField(545000313, netUt);
		if (!valueFound) {
			SetZeroField(545000312, 545000313);
		}
	}
	// ==================================================================
	// Functions specific to P_BAA_C ended
	// ==================================================================
	public void ProcessOneRowPage1( long controlNo ) {

		// controlNo is a row's last field: controlNo-4 and controlNo-3 are the inputs, and
		// controlNo-1 and controlNo are the outputs. A negative controlNo-3 loses its user-changed
		// flag, so the floor below replaces it.
		if ( GetField( controlNo - 3 ) < 0 ) {
			SetUserChangedField( controlNo - 3, false );
		}

		// A zero counts as user-entered only when IsShowZero holds for it.
		if ( GetField( controlNo - 3 ) == 0 ) {
			if ( IsShowZero( controlNo - 3 ) ) {
				SetUserChangedField( controlNo - 3, true );
			} else {
				SetUserChangedField( controlNo - 3, false );
			}				
		}
			     
		// Unless the user set it, controlNo-3 becomes the larger of itself and 20% of controlNo-4;
		// 1000 and 150 give 200.
		if ( !IsUserChangedField( controlNo - 3 ) ) {
			SetField( controlNo - 3, CTMath.MaxValue( GetField( controlNo - 3 ), GetField( controlNo - 4 ) * 0.2 ) );
		}
     
		// The difference is split by PosValue and AbsNegValue, each rounded down, between
		// controlNo-1 and controlNo.
		double result = GetField( controlNo - 4 ) - GetField( controlNo - 3 );
		SetField( controlNo - 1, CTMath.RoundDown( CTMath.PosValue( result ) ) );
		SetField( controlNo + 0, CTMath.RoundDown( CTMath.AbsNegValue( result ) ) );
		// Each total adds one column over the 20 rows from 545000010 to 545000143 at stride 7,
		// plus the same column of the extra row at 545000186.
		SetField( 545000200, GetLoopValues( 545000010 , 545000143 , 7 ) + GetField( 545000186 ) );
		SetField( 545000201, GetLoopValues( 545000011 , 545000144 , 7 ) + GetField( 545000187 ) );
		SetField( 545000153, GetLoopValues( 545000013 , 545000146 , 7 ) + GetField( 545000189 ) );
		SetField( 545000154, GetLoopValues( 545000014 , 545000147 , 7 ) + GetField( 545000190 ) );
	}

	public override void SumAll() {
		// Entry values are kept so that a change in 545000340 or 545000341 can be detected at the
		// end.
		double summaVarde=GetField(545000340);
		double summaNetAvsk=GetField(545000341);

		SetField(545000200, GetLoopValues( 545000010 , 545000143 , 7 ) + GetField( 545000186 ) );
		SetField(545000201, GetLoopValues( 545000011 , 545000144 , 7 ) + GetField( 545000187 ) );
		SetField(545000153, GetLoopValues( 545000013 , 545000146 , 7 ) + GetField( 545000189 ) );
		SetField(545000154, GetLoopValues( 545000014 , 545000147 , 7 ) + GetField( 545000190 ) );

		SetField(545000242,(CTMath.PosValue(GetField(545000153))+GetField(545000300)+GetField(545000302)+GetField(545000310)+GetField(545000312)));
		SetField(545000243,(CTMath.PosValue(GetField(545000154))+GetField(545000301)+GetField(545000311)+GetField(545000313)));
		// When linked to sheet 1 of form 137 or 203, 545000244 is computed and locked. If both
		// links exist, the form 203 branch runs last and its value stays; with neither link the
		// field is unlocked.
		if (FormModel.IsLinkedTo(545,GetMultNo(),137,1)) {
			SetReadOnlyOnControl( 545000244, true );
			// For form 137, 545000242 is reduced by 545000302 and shifted by 137000033 minus
			// 137000032 before taking the minimum.
			SetField(545000244,(double)CTMath.PosValue(CTMath.MinValue(GetField(545000243)+GetField(545000241),GetField(545000242)-GetField(545000302)+GetField(137000033)-GetField(137000032))));
			SumLinkedForms(137,545,false);
		}
		if (FormModel.IsLinkedTo(545,GetMultNo(),203,1)) {	
			SetReadOnlyOnControl( 545000244, true );
			SetField(545000244,(double)CTMath.PosValue(CTMath.MinValue(GetField(545000243)+GetField(545000241),GetField(545000242))));
			SumLinkedForms(203,545,false);
		}
		if (!FormModel.IsLinkedTo(545,GetMultNo(),137,1)&&!FormModel.IsLinkedTo(545,GetMultNo(),203,1)) {
			SetReadOnlyOnControl( 545000244, false, false );
		}		
		SetField(545000340,(double)(SumFields(545000310,
											  545000312,
											  545000300,
											  545000302,
											  545000153)));
		SetField(545000341,(double)(SumFields(545000311,
											  545000313,
											  545000301,
											  545000154)));
		
		SetField(545000245, (double)(CTMath.PosValue(GetField(545000241)+GetField(545000243)-GetField(545000244))));
		
		// For finding differences.
		if (summaVarde!=GetField(545000340)||summaNetAvsk!=GetField(545000341)) {
			// This call runs on any change in the two sums, whether or not a link to form 137
			// exists.
			SumLinkedForms(137,545,false);
		}
	}

	// Method to update fields on the page with incorrect amortperiod and original value.
	public void UpdateAnskaffVarde() {
		// Row cursor: value at +0 and id at +1. first_Row_BAAAvsk holds each row's date, starting
		// at 545000160 and advancing one per row.
		long first_Row_BAA=545000008;
		long first_Row_BAAC=545005001;
		long first_Row_BAAAvsk=545000160;
		double anskaffPeriod=0;
		double anskaffVarde=0;
		string originalID;
		string originalDatum;
		string action;

		// Rows step by 7 up to 545000141, then jump 43 to the extra row at 545000184, which gives
		// 21 rows.
		while (first_Row_BAA<545000185) {
			first_Row_BAAC=545005001;
			anskaffVarde=GetField(first_Row_BAA);
			string id=GetXField(first_Row_BAA+1);
			string date=GetXField(first_Row_BAAAvsk);

			// Scans 27 entries from 545005001 at stride 8: +0 id, +1 date, +2 action, +3 amount,
			// +5 the value taken over.
			while (first_Row_BAAC<545005210 ) {
				anskaffPeriod=GetField(first_Row_BAAC+3);
				originalID=GetXField(first_Row_BAAC);
				originalDatum=GetXField(first_Row_BAAC+1);
				action=GetXField(first_Row_BAAC+2);

				// Invariant-culture upper-casing lets "förs" match too. The row's +3 field gets
				// the larger of the entry's +5 amount and 20% of the row's +2 field, and a later
				// match overwrites an earlier one.
				if (action.ToUpper(CultureInfo.InvariantCulture)=="FÖRS" && anskaffVarde==CTMath.AbsValue(anskaffPeriod) && id==originalID && date==originalDatum) {
					SetField(first_Row_BAA+3,CTMath.MaxValue(CTMath.AbsValue(GetField(first_Row_BAAC+5)), GetField(first_Row_BAA+2)*0.2));					
				}
				first_Row_BAAC+=8;
			}
			
			first_Row_BAAAvsk++;
			if (first_Row_BAA<545000141) {
				first_Row_BAA+=7;
			}
			else {
				first_Row_BAA+=43;
			}
		}
		// The +3 fields may have changed, so differences and totals are derived again.
		UpdateSumFields();
	}

	// Updates first the difference fields of each row and of the total row.
	// After that updates the row total fields.
	public void UpdateSumFields() {
		double diff=0;

		// For a row whose field i is nonzero, a positive i minus i+1 goes to i+3; otherwise its
		// size goes to i+4, and the other output is zeroed. For example, 1000 and 200 give 800 and
		// 0. Rows with a zero i keep their old outputs.
		for (long i=545000010;i<=545000143;i+=7 ) {
			diff=0;
			if (GetField(i)!=0) {
				diff=GetField(i)-GetField(i+1);
				if (diff>0) {
					SetField(i+3,CTMath.AbsValue(diff));
					SetField(i+4,0);
				}
				else {
					SetField(i+4,CTMath.AbsValue(diff));
					SetField(i+3,0);
				}
			}			
		}
		diff=0;
		// The extra row is always written: a zero 545000186 leaves diff at 0, which clears both
		// 545000189 and 545000190.
		if (GetField(545000186)!=0) {
			diff=GetField(545000186)-GetField(545000187);
		}
		if (diff>0) {
			SetField(545000189,CTMath.AbsValue(diff));
			SetField(545000190,0);
		}
		else {
			SetField(545000190,CTMath.AbsValue(diff));
			SetField(545000189,0);
		}		

		SetField(545000200, GetLoopValues( 545000010 , 545000143 , 7 ) + GetField( 545000186 ) );
		SetField(545000201, GetLoopValues( 545000011 , 545000144 , 7 ) + GetField( 545000187 ) );
		SetField(545000153, GetLoopValues( 545000013 , 545000146 , 7 ) + GetField( 545000189 ) );
		SetField(545000154, GetLoopValues( 545000014 , 545000147 , 7 ) + GetField( 545000190 ) );
	}

	// ==========================
	// Methods for updating P_BAA_C fields 
	// ==========================

	public void UpdateIB() {
		bool ibmultfound=false;
		long ibfldno=0;
		long thismultno=GetMultNo();
		long prevmultno=GetPrevMultNoInForm(545,thismultno);
		
		// Nothing happens without an earlier sheet of form 545.
		if (prevmultno!=0) {
			ibfldno=545005209;
			// Searches back from the entry at 545005209 for the last non-empty id on the previous
			// sheet; the +8 below undoes the step taken after the hit.
			while (!ibmultfound&&ibfldno>545005001) {
				if (GetXField(ibfldno,prevmultno).Length!=0) {
					ibmultfound=true;
				}
				ibfldno-=8;				
			}
			ibfldno+=8;
			// Data is carried over only if that id equals this sheet's first id. Its id, its date
			// and the fields at +4 and +6 go into the first entry, which is marked IB.
			if (FormatString.DoubleToBool(CTMath.PosValue(ibfldno))&&GetXField(ibfldno,prevmultno).Length!=0&&
				GetXField(ibfldno,prevmultno)==GetXField(545005001,thismultno)) {
				SetField(545005001, GetXField(ibfldno,prevmultno));
				SetField(545005002, GetXField(ibfldno+1,prevmultno));
				SetField(545005003,"IB");
				SetField(545005004,GetField(ibfldno+4,prevmultno));
				SetField(545005006,GetField(ibfldno+6,prevmultno));
			}
		}
	}
}
