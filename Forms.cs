/*
 * Three form worksheets each recompute derived fields from edited cells, always calling the base
 * handler first. P_BPN_1 totals two columns of amounts, optionally imported by summing every
 * instance of forms 187 and 196. It copies one of two totals into 650000025 depending on checkbox
 * 650000023, and derives capped page-2 values from it. P_BPBF_1 nets additions against deductions
 * into two result fields and re-sums form 135 when either result changes. P_BAT_1 keeps a running
 * ledger in rows of ten controls, and MakeK4FromBAT rebuilds every form 225 instance from the sale
 * rows of the ledger.
 */
using System;using System.Globalization;using System.Collections.Generic;using System.Linq;using System.Windows;using Control=System.Windows.Controls.Control;using CheckBox=System.Windows.Controls.CheckBox;using CoreCommonTypes;using CoreFormModel;using CoreUtilities;using WinSkattMainClass; using CoreMainForm;using CoreSharedResources.Dialogs;using CommonWinSkattFunctions;namespace Forms{public class P_BPN_1:WinSkattFormWorksheet{public P_BPN_1(long pageNo,long multNo):base(pageNo,multNo){}
/// <summary>
/// Imports run before summing, so the totals already include the imported values.
/// </summary>
public override int PreProcessForm(){base.PreProcessForm();GetValueFromNForms();SumAll();return 0;}
public override int PostProcessForm(){base.PostProcessForm();return 0;}
/// <summary>
/// An edited amount recomputes its column subtotal (9, 10, 20 or 21), then the grand total (11 or
/// 22), then field 25, then page 2. A subtotal typed directly is overwritten by the same
/// recomputation. The checkboxes 50 and 51 are flagged as user-changed so that SumAll can zero
/// their imported cells once.
/// </summary>
public override int ProcessControl(long controlNo){base.ProcessControl(controlNo);switch(controlNo){case 650000050:case 650000051:SetUserChangedField(controlNo,true);GetValueFromNForms();SumAll();break;case 650000023:case 650000024:ToggleCheckBoxStatusX(controlNo,650000023,650000024);if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000001:case 650000003:case 650000005:case 650000007:case 650000009:SetField(650000009,CTMath.PosValue(SumFields(650000001,650000003,650000005,650000007)));SetField(650000011,CTMath.PosValue(SumFields(650000009,650000010)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000002:case 650000004:case 650000006:case 650000008:case 650000010:SetField(650000010,CTMath.PosValue(SumFields(650000002,650000004,650000006,650000008)));SetField(650000011,CTMath.PosValue(SumFields(650000009,650000010)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000011:if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000012:case 650000014:case 650000016:case 650000018:case 650000020:SetField(650000020,CTMath.PosValue(SumFields(650000012,650000014,650000016,650000018)));SetField(650000022,CTMath.PosValue(SumFields(650000020,650000021)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000013:case 650000015:case 650000017:case 650000019:case 650000021:SetField(650000021,CTMath.PosValue(SumFields(650000013,650000015,650000017,650000019)));SetField(650000022,CTMath.PosValue(SumFields(650000020,650000021)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000022:SetField(650000022,CTMath.PosValue(SumFields(650000020,650000021)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();break;case 650000025:if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
// When box 142 is set, linked forms 187 and 196 are re-summed.
Updatepage2();break;case 650000132:case 650000133:case 650000134:case 650000135:case 650000136:case 650000139:case 650000140:case 650000141:case 650000150:case 650000151:Updatepage2();break;case 650000142:if(IsXSet(controlNo)){SumLinkedForms(187,650,false);SumLinkedForms(196,650,false);}
break;}
return 0;}
/// <summary>
/// The right-click choice is ignored; only the clicked control is passed on.
/// </summary>
public override int ProcessRightMouseButtonDown(long controlNo,long choice){ProcessButtonClicked(controlNo);return 0;}
/// <summary>
/// While an import box is set, its four imported cells are made read-only so typing cannot replace
/// the imported sums.
/// </summary>
public override void SumAll(){if(IsXSet(650000050)){SetReadOnlyOnControls(true,true,650000001,650000003,650000005,650000007);}
else{SetReadOnlyOnControls(false,false,650000001,650000003,650000005,650000007);}
if(IsXSet(650000051)){SetReadOnlyOnControls(true,true,650000002,650000004,650000006,650000008);}
else{SetReadOnlyOnControls(false,false,650000002,650000004,650000006,650000008);}
// Runs only right after the user clears box 50. Imported cells are zeroed, and cells 12 to 18 are
// zeroed unless the user typed them. The flag is then cleared so this happens once per uncheck.
if(!IsXSet(650000050)&&IsUserChangedField(650000050)){SetZeroField(650000001,650000003,650000005,650000007);if(!IsUserChangedField(650000012)){SetZeroField(650000012);}
if(!IsUserChangedField(650000014)){SetZeroField(650000014);}
if(!IsUserChangedField(650000016)){SetZeroField(650000016);}
if(!IsUserChangedField(650000018)){SetZeroField(650000018);}
SetUserChangedField(650000050,false);}
// Box 51 mirrors the block above for the other column, and also zeroes subtotal 10, which the
// lines below recompute.
if(!IsXSet(650000051)&&IsUserChangedField(650000051)){if(!IsUserChangedField(650000013)){SetZeroField(650000013);}
if(!IsUserChangedField(650000015)){SetZeroField(650000015);}
if(!IsUserChangedField(650000017)){SetZeroField(650000017);}
if(!IsUserChangedField(650000019)){SetZeroField(650000019);}
SetZeroField(650000002,650000004,650000006,650000008,650000010);SetUserChangedField(650000051,false);}
// Subtotals are computed before the totals that read them, and field 25 is computed last.
SetField(650000009,CTMath.PosValue(SumFields(650000001,650000003,650000005,650000007)));SetField(650000010,CTMath.PosValue(SumFields(650000002,650000004,650000006,650000008)));SetField(650000011,CTMath.PosValue(SumFields(650000009,650000010)));SetField(650000020,CTMath.PosValue(SumFields(650000012,650000014,650000016,650000018)));SetField(650000021,CTMath.PosValue(SumFields(650000013,650000015,650000017,650000019)));SetField(650000022,CTMath.PosValue(SumFields(650000020,650000021)));if(GetXField(650000023)=="X"){SetField(650000025,GetField(650000011));}
else{SetField(650000025,GetField(650000022));}
Updatepage2();}
/// <summary>
/// Each instance of form 187 or 196 is visited from the first mult number through
/// GetNextMultNoInForm until it returns 0. For example, two 187 instances holding 300 and 200 in
/// 187005075 put 500 in 650000001. With a box unset, that column's cells are left as they are.
/// </summary>
public void GetValueFromNForms(){double k=0,ai=0,aq=0,au=0,ax=0,ba=0,bd=0,bg=0;if(IsXSet(650000050)){for(long i1=GetFirstMultNoInForm(187);i1!=0;i1=GetNextMultNoInForm(187,i1)){k+=GetField(187005075,i1);aq+=GetField(187005071,i1);ax+=GetField(187005062,i1);bd+=GetField(187005063,i1);}
SetField(650000001,k);SetField(650000003,aq);SetField(650000005,ax);SetField(650000007,bd);}
if(IsXSet(650000051)){for(long i1=GetFirstMultNoInForm(196);i1!=0;i1=GetNextMultNoInForm(196,i1)){ai+=GetField(196000049,i1);au+=GetField(196000047,i1);ba+=GetField(196000026,i1);bg+=GetField(196000027,i1);}
SetField(650000002,ai);SetField(650000004,au);SetField(650000006,ba);SetField(650000008,bg);}}
/// <summary>
/// The old value of 139 is kept to detect a change. Field 132 is reset to min(12000, field 25)
/// unless the user entered a value from 0 up to that limit. For example, with field 25 = 8000 and a
/// typed 9000, it is reset to 8000 and the user-changed flag is cleared.
/// </summary>
public void Updatepage2(){var belopp=GetField(650000139);if(!IsUserChangedField(650000132)||GetField(650000132)<0||GetField(650000132)>CTMath.MinValue(12000,GetField(650000025))){SetField(650000132,CTMath.MinValue(CTMath.PosValue(12000),GetField(650000025)));SetUserChangedField(650000132,false);}
// Field 134 is 35% of field 133, capped at 440000: 2000000 gives 700000, which is capped to
// 440000. Field 135 is min(132 + 134, 25), and 139 is min(141 + 136, 135). For example, 50000
// against a 135 of 30000 gives 139 = 30000, and 140 holds PosValue of 50000 − 30000. The linked
// forms are re-summed only when 139 changed and box 142 is set.
SetField(650000133,GetField(650000025));SetField(650000134,CTMath.MinValue(GetField(650000133)*0.35,440000.0));SetField(650000135,CTMath.MinValue(SumFields(650000132,650000134),GetField(650000025)));SetField(650000139,CTMath.MinValue(GetField(650000141)+GetField(650000136),GetField(650000135)));SetField(650000150,GetField(650000141)+GetField(650000136));SetField(650000151,GetField(650000135));SetField(650000140,CTMath.PosValue(GetField(650000150)-GetField(650000151)));if(belopp!=GetField(650000139)&&IsXSet(650000142)){SumLinkedForms(187,650,false);SumLinkedForms(196,650,false);}}}
public class P_BPBF_1:WinSkattFormWorksheet{public P_BPBF_1(long pageNo,long multNo):base(pageNo,multNo){}
public override int PreProcessForm(){base.PreProcessForm();return 0;}
public override int PostProcessForm(){base.PostProcessForm();return 0;}
/// <summary>
/// Any edit to an input cell recomputes the result fields.
/// </summary>
public override int ProcessControl(long controlNo){base.ProcessControl(controlNo);switch(controlNo){case 604000020:case 604000021:case 604000022:case 604000023:case 604000024:case 604000025:case 604000027:SumAll();break;}
return 0;}
public override int ProcessRightMouseButtonDown(long controlNo,long choice){ProcessButtonClicked(controlNo);return 0;}
/// <summary>
/// The result is y = (20 + 21 + 25 + 27) − (22 + 23 + 24). For example, 500 − 800 = −300, and y is
/// split through PosValue into 30 and AbsNegValue into 31. Form 135 is re-summed only if either
/// result differs from its prior value.
/// </summary>
public override void SumAll(){var narTot=GetField(604000030);var uniTot=GetField(604000031);double am=SumFields(604000020,604000021,604000025,604000027);double y=am-SumFields(604000022,604000023,604000024);SetField(604000030,CTMath.PosValue(y));SetField(604000031,CTMath.AbsNegValue(y));if(GetField(604000030)!=narTot||GetField(604000031)!=uniTot){SumLinkedForms(135,604,false);}}}
public class P_BAT_1:WinSkattFormWorksheet{public P_BAT_1(long pageNo,long multNo):base(pageNo,multNo){}
/// <summary>
/// An empty 272000005 is filled with a fixed default.
/// </summary>
public override int PreProcessForm(){base.PreProcessForm();if(!IsAnythingInField(272000005)){SetField(272000005,"2012");}
return 0;}
public override int PostProcessForm(){base.PostProcessForm();return 0;}
/// <summary>
/// For fields 10 to 227, the last digit selects the column: 0 checks the date, 1 normalises and
/// validates the action, and the others recompute from that row's seventh-offset control onward.
/// For example, digit 2 adds 5 to reach it.
/// </summary>
public override int ProcessControl(long controlNo){base.ProcessControl(controlNo);long fieldNo=CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);if(fieldNo>=10&&fieldNo<=227){switch(fieldNo%10){case 0:CheckDate(controlNo);break;case 1:if(GetXField(controlNo).ToUpper(CultureInfo.InvariantCulture)=="FÖ"){SetField(controlNo,"Förs");}
if(!ValidAction(GetXField(controlNo))){QuickMessage.Show("Felaktig händelse",QuickMessage.Image.Warning);}
break;case 2:ProcessOneRow(controlNo+5);break;case 3:ProcessOneRow(controlNo+4);break;case 4:ProcessOneRow(controlNo+3);break;case 6:ProcessOneRow(controlNo+1);break;case 7:ProcessOneRow(controlNo);break;}}
// Form 270 is re-summed after every control edit when it exists.
if(FormExist(270)){SumLinkedForms(270,272,false);}
return 0;}
/// <summary>
/// Controls other than 0 are also forwarded to the external handler with this form.
/// </summary>
public override int ProcessRightMouseButtonDown(long controlNo,long choice){ProcessButtonClicked(controlNo);switch(controlNo){case 0:break;default:ProcessRightMouseButtonDown_External(controlNo,choice,this);break;}
return 0;}
/// <summary>
/// A row ending at control c reads the previous row's running number at c − 14 and running amount
/// at c − 11. The first row, ending at 272000017, has no previous row. After the changed row, every
/// later row is recomputed in steps of ten, so the running totals chain forward; the loop stops
/// before 272000227, which the final block handles.
/// </summary>
public void ProcessOneRow(long controlNo){double lastTotalNo=0;double lastTotalKr=0;const long FIRST_CONTROL=272000017;const long LAST_CONTROL=272000227;if(controlNo>FIRST_CONTROL){lastTotalNo=GetField(controlNo-14);lastTotalKr=GetField(controlNo-11);}
UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);if(controlNo<LAST_CONTROL){controlNo+=10;for(;controlNo<LAST_CONTROL;controlNo+=10){lastTotalNo=GetField(controlNo-14);lastTotalKr=GetField(controlNo-11);UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);}}
if(controlNo==LAST_CONTROL){lastTotalNo=GetField(controlNo-14);lastTotalKr=GetField(controlNo-11);UpdateOneRow(controlNo,lastTotalNo,lastTotalKr);}}
/// <summary>
/// A row counts as a sale when its action is a sale form or blank, its change at c − 5 is negative,
/// and the previous running number is positive. The opening row never counts.
/// </summary>
public bool IsSold(long controlNo,double lastTotalNo){if(controlNo==272000017){return false;}
string bl=GetXField(controlNo-6).ToUpper(CultureInfo.InvariantCulture);if(bl=="FÖRS"||bl=="FÖ"||bl=="F"||bl.Length==0){if(GetField(controlNo-5)<0&&lastTotalNo>0){return true;}}
return false;}
/// <summary>
/// The opening row takes its totals from its own cells. Its average is amount / number, or 0 when
/// the number is not positive, which avoids a division by zero.
/// </summary>
public void UpdateOneRow(long controlNo,double lastTotalNo,double lastTotalKr){if(controlNo==272000017){lastTotalNo=GetField(controlNo-4);lastTotalKr=GetField(controlNo-3);SetField(controlNo-1,CTMath.PosValue(lastTotalKr));if(GetField(controlNo-4)>0){SetField(controlNo,CTMath.PosValue(GetField(controlNo-1)/GetField(controlNo-4)));}
else{SetField(controlNo,0);}
return;}
// Other rows update only when the date, action or change cell holds something. For a sale, the row
// amount is replaced by the prior average times the change. For example, a prior 100 units with
// 5000 and a change of −40 give RoundDown(−2000), which leaves 3000 over 60 units for an average
// of 50.
if(IsAnythingInFields(GetMultNo(),controlNo-7,controlNo-6,controlNo-5)){SetField(controlNo-4,CTMath.PosValue(lastTotalNo+GetField(controlNo-5)));if(IsSold(controlNo,lastTotalNo)){SetField(controlNo-3,CTMath.RoundDown(lastTotalKr/lastTotalNo*GetField(controlNo-5)));}
SetField(controlNo-1,CTMath.PosValue(lastTotalKr+GetField(controlNo-3)));if(GetField(controlNo-4)>0){SetField(controlNo,CTMath.PosValue(GetField(controlNo-1)/GetField(controlNo-4)));}
else{SetField(controlNo,0);}}}
/// <summary>
/// The match ignores case, and blank is accepted.
/// </summary>
public bool ValidAction(string s){s=s.ToUpper(CultureInfo.InvariantCulture);if(s=="KÖP"||s=="K"||s=="FÖRS"||s=="F"||s=="FÖ"){return true;}
if(s=="IB"||s=="SPLIT"||s=="S"||s=="N"||s=="F"||s=="OS"||s.Length==0){return true;}
return false;}
/// <summary>
/// All form 225 instances are deleted from the last one down, with tab items removed only above
/// instance 1, and then instance 1 is recreated. Ledger rows start at 272000020, which skips the
/// opening row.
/// </summary>
public override void MakeK4FromBAT(){long multNo=WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(225);for(;multNo!=0;multNo=WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(225)){WinSkattMain.Instance.DeleteForm(225,multNo);if(multNo>1){WinSkattMain.Instance.DeleteTabItemToWorksheet(225,multNo);}}
// Each sale row dated within the year writes seven K4 controls: the absolute change, 272000004,
// the +5 value, the absolute amount, and the gain or loss. For example, +5 = 12000 with an amount
// of −9000 gives a result of 3000 in the gain cell and 0 in the loss cell.
multNo=1;WinSkattMain.Instance.CreateForm(225,multNo,false);const long FIRST_CONTROL_IN_FORM_K4=225000008;const long LAST_CONTROL_IN_FORM_K4=225000064;long controlNoK4=FIRST_CONTROL_IN_FORM_K4;const long FIRST_CONTROL_BAT=272000020;const long LAST_CONTROL_BAT=272000220;long rows=0;for(long storage272MultNo=GetFirstMultNoInForm(272);storage272MultNo!=0;storage272MultNo=GetNextMultNoInForm(272,storage272MultNo)){for(long controlNo=FIRST_CONTROL_BAT;controlNo<LAST_CONTROL_BAT;controlNo+=10){if(WinSkattMain.IsWitinRakenYear(GetXField(controlNo,storage272MultNo))){var action=GetXField(controlNo+1,storage272MultNo).ToUpper(CultureInfo.InvariantCulture);if(action=="FÖRS"||action=="F"||action=="FÖ"){var lonena=GetField(controlNo+5,storage272MultNo);var resultatet=lonena-Math.Abs(GetField(controlNo+4,storage272MultNo));SetField(controlNoK4,Math.Abs(GetField(controlNo+2,storage272MultNo)),multNo);SetField(controlNoK4+1,GetXField(272000004,storage272MultNo),multNo);SetField(controlNoK4+2,lonena,multNo);SetField(controlNoK4+3,Math.Abs(GetField(controlNo+4,storage272MultNo)),multNo);SetField(controlNoK4+5,resultatet>0?Math.Abs(resultatet):0,multNo);SetField(controlNoK4+6,resultatet<0?Math.Abs(resultatet):0,multNo);if(resultatet==0){SetField(controlNoK4+5,0,multNo);SetField(controlNoK4+6,0,multNo);}
// The date cell index comes from the K4 field number / 7 − 1 + 225000160. When the line at
// 225000064 is filled, a new instance and tab are created, stamped with today's date, and writing
// restarts at 225000008.
var fieldNoK4=CoreMainForm.MainForm.ControlNoToFieldNo(controlNoK4);long innerFieldNoK4=(Math.Abs(fieldNoK4/7)-1)+225000160;SetField(innerFieldNoK4,CoreCommonTypes.Date.DateWithHyphen(GetXField(controlNo,storage272MultNo)),multNo);rows++;if(controlNoK4==LAST_CONTROL_IN_FORM_K4){controlNoK4=FIRST_CONTROL_IN_FORM_K4;multNo=multNo+1;WinSkattMain.Instance.CreateForm(225,multNo);WinSkattMain.Instance.CreateTabItemToWorksheet(225,multNo);SetField(225000004,DateTime.Now.ToShortDateString(),multNo);rows=0;}
else{controlNoK4+=7;}}}}}}}}
