/*
 * Helpers on the main tax form that read and write numbered fields through SetField, GetField and
 * GetXField, mostly on instance 1 or on a given multNo. Three groups of methods copy values from a
 * source form into a target form, but only when that source form exists and the target's selector
 * field already holds the source form's name. Further methods count or detect links between
 * instances of a father form and a child form, check a field's sign and compute a percentage
 * share. The rest work on a financial year stored as "YYYYMMDD-YYYYMMDD", read from
 * WinSkattMain.Instance.AppData.RakenAr or from two date fields, and set one of two flag fields to
 * "X" while clearing the other.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CoreCommonTypes;
using CoreEventManager;
using CoreFormModel;
using CoreMain;
using CoreMainForm;
using CoreTableModel;
using CoreWarningManager;
using CoreInfo;
using WinSkattMainClass;
using System.Printing;
using CorePrintEngine;

namespace CommonWinSkattFunctions {
	public partial class WinSkattForm : MainForm {
		#region BS-filen
		/// <summary>
		/// Copies form 413 (4313NY) values into the 915 fields when type is "BSNY", or into the 905
		/// fields otherwise. Nothing is copied unless form 413 exists and the target's selector
		/// field (…010003) reads exactly "4313NY". Only the "BSNY" branch also writes name and
		/// person number from BasInfo, and those two fields are set even when the 413 check fails.
		/// </summary>
		public void GetBSValuesFrom4313NY(string type) //"BSAB" eller "BSNY"
		{
			if (type == "BSNY") {
				SetField(915000013, WinSkattMain.Instance.BasInfo.Name, 1);
				SetField(915000014, WinSkattMain.Instance.BasInfo.PersonNo, 1);
				if (FormExist(413)) { // 4313NY
					if (GetXField(915010003, 1) == "4313NY") {
						// 413000022 is read as text and converted with StringToDouble, while every
						// other source is read numerically with GetField.
						SetField(915000021, FormatString.StringToDouble(GetXField(413000022, 1)), 1);
						SetField(915000001, GetField(413000030, 1), 1);
						SetField(915000002, GetField(413000034, 1), 1);
						SetField(915000003, GetField(413000033, 1), 1);
						SetField(915000020, GetField(413000032, 1), 1);
						SetField(915000040, GetField(413000057, 1), 1);
						SetField(915000041, GetField(413000058, 1), 1);
						SetField(915000042, GetField(413000059, 1), 1);
						SetField(915000049, GetField(413000052, 1), 1);
						SetField(915000043, GetField(413000050, 1), 1);
						SetField(915000044, GetField(413000051, 1), 1);
						SetField(915000047, GetField(413000055, 1), 1);
						SetField(915000045, GetField(413000053, 1), 1);
						SetField(915000046, GetField(413000054, 1), 1);
						SetField(915000048, GetField(413000056, 1), 1);
						SetField(915000015, GetField(413000035, 1), 1);
					}
				}
			}
			else {
				// Every type string other than "BSNY" lands here, not just "BSAB". This branch has
				// no name, person-number or …000021 copy.
				if (FormExist(413)) { // 4313NY
					if (GetXField(905010003, 1) == "4313NY") {

						SetField(905000001, GetField(413000030, 1), 1);
						SetField(905000002, GetField(413000034, 1), 1);
						SetField(905000003, GetField(413000033, 1), 1);
						SetField(905000020, GetField(413000032, 1), 1);
						SetField(905000040, GetField(413000057, 1), 1);
						SetField(905000041, GetField(413000058, 1), 1);
						SetField(905000042, GetField(413000059, 1), 1);
						SetField(905000049, GetField(413000052, 1), 1);
						SetField(905000043, GetField(413000050, 1), 1);
						SetField(905000044, GetField(413000051, 1), 1);
						SetField(905000047, GetField(413000055, 1), 1);
						SetField(905000045, GetField(413000053, 1), 1);
						SetField(905000046, GetField(413000054, 1), 1);
						SetField(905000048, GetField(413000056, 1), 1);
						SetField(905000015, GetField(413000035, 1), 1);
					}
				}

			}

		}
		#endregion

		#region Specialjordrbruksblanketten
		/// <summary>
		/// Copies from form 412 (4620) into the 925 fields for "SSNY" and the 920 fields otherwise,
		/// guarded by the selector field reading "4620".
		/// </summary>
		public void GetValuesFrom4620toSS(string type) //"SSAB" eller "SSNY"
		{
			if (type == "SSNY") {
				if (FormExist(412)) //4620
				{
					if (GetXField(925010003, 1) == "4620") {
						// All ten fields are zeroed before only four are refilled. Fields …006,
						// …005, …007, …004, …002 and …003 therefore end at zero instead of keeping
						// older values, and …015 is also forced to zero.
						SetField(925000001, 0, 1);
						SetField(925000020, 0, 1);
						SetField(925000009, 0, 1);
						SetField(925000010, 0, 1);
						SetField(925000006, 0, 1);
						SetField(925000005, 0, 1);
						SetField(925000007, 0, 1);
						SetField(925000004, 0, 1);
						SetField(925000002, 0, 1);
						SetField(925000003, 0, 1);

						SetField(925000001, GetField(412005036, 1), 1);
						SetField(925000009, GetField(412005037, 1), 1);
						SetField(925000010, GetField(412005038, 1), 1);
						SetField(925000020, GetField(412005039, 1), 1);
						SetField(925000015, 0, 1);
						
					}
				}
			}
			else {
				if (FormExist(412)) //4620
				{
					if (GetXField(920010003, 1) == "4620") {
						SetField(920000001, 0, 1);
						SetField(920000020, 0, 1);
						SetField(920000009, 0, 1);
						SetField(920000010, 0, 1);
						SetField(920000006, 0, 1);
						SetField(920000005, 0, 1);
						SetField(920000007, 0, 1);
						SetField(920000004, 0, 1);
						SetField(920000002, 0, 1);
						SetField(920000003, 0, 1);

						SetField(920000001, GetField(412005036, 1), 1);
						SetField(920000009, GetField(412005037, 1), 1);
						SetField(920000010, GetField(412005038, 1), 1);
						SetField(920000020, GetField(412005039, 1), 1);
						SetField(920000015, 0, 1);
					}

				}
			}
		}

		/// <summary>
		/// Same pattern as the 4313NY copy, but it reads form 409 and requires the selector to read
		/// "4313". It also copies 409000040/041 into …009/…010, which the 4313NY version does not.
		/// The …000021 field is set only in the "SSNY" branch.
		/// </summary>
		public void GetValuesFrom4313toSS(string type) //"SSAB" eller "SSNY"
		{
			if (type == "SSNY") {
				if (FormExist(409)) //4313
				{
					if (GetXField(925010003, 1) == "4313") {
						SetField(925000021, FormatString.StringToDouble(GetXField(409000022, 1)), 1);
						SetField(925000001, GetField(409000030, 1), 1);
						SetField(925000002, GetField(409000034, 1), 1);
						SetField(925000003, GetField(409000033, 1), 1);
						SetField(925000020, GetField(409000032, 1), 1);
						SetField(925000009, GetField(409000040, 1), 1);
						SetField(925000010, GetField(409000041, 1), 1);
						SetField(925000040, GetField(409000057, 1), 1);
						SetField(925000041, GetField(409000058, 1), 1);
						SetField(925000042, GetField(409000059, 1), 1);
						SetField(925000049, GetField(409000052, 1), 1);
						SetField(925000043, GetField(409000050, 1), 1);
						SetField(925000044, GetField(409000051, 1), 1);
						SetField(925000047, GetField(409000055, 1), 1);
						SetField(925000045, GetField(409000053, 1), 1);
						SetField(925000046, GetField(409000054, 1), 1);
						SetField(925000048, GetField(409000056, 1), 1);
						SetField(925000015, GetField(409000035, 1), 1);
					}
				}
			}
			else {
				if (FormExist(409)) //4313
				{
					if (GetXField(920010003, 1) == "4313") {
						SetField(920000001, GetField(409000030, 1), 1);
						SetField(920000002, GetField(409000034, 1), 1);
						SetField(920000003, GetField(409000033, 1), 1);
						SetField(920000020, GetField(409000032, 1), 1);
						SetField(920000009, GetField(409000040, 1), 1);
						SetField(920000010, GetField(409000041, 1), 1);
						SetField(920000040, GetField(409000057, 1), 1);
						SetField(920000041, GetField(409000058, 1), 1);
						SetField(920000042, GetField(409000059, 1), 1);
						SetField(920000049, GetField(409000052, 1), 1);
						SetField(920000043, GetField(409000050, 1), 1);
						SetField(920000044, GetField(409000051, 1), 1);
						SetField(920000047, GetField(409000055, 1), 1);
						SetField(920000045, GetField(409000053, 1), 1);
						SetField(920000046, GetField(409000054, 1), 1);
						SetField(920000048, GetField(409000056, 1), 1);
						SetField(920000015, GetField(409000035, 1), 1);
					}
				}
			}
		}

		/// <summary>
		/// Copies form 413 into the 925 or 920 fields under the selector "4313NY". The field map
		/// matches the 4313 variant except that …009 and …010 are left untouched.
		/// </summary>
		public void GetValuesFrom4313NYtoSS(string type) //"SSAB" eller "SSNY"
		{
			if (type == "SSNY") {
				if (FormExist(413)) {
					if (GetXField(925010003, 1) == "4313NY") {
						SetField(925000021, FormatString.StringToDouble(GetXField(413000022, 1)), 1);
						SetField(925000001, GetField(413000030, 1), 1);
						SetField(925000002, GetField(413000034, 1), 1);
						SetField(925000003, GetField(413000033, 1), 1);
						SetField(925000020, GetField(413000032, 1), 1);
						SetField(925000040, GetField(413000057, 1), 1);
						SetField(925000041, GetField(413000058, 1), 1);
						SetField(925000042, GetField(413000059, 1), 1);
						SetField(925000049, GetField(413000052, 1), 1);
						SetField(925000043, GetField(413000050, 1), 1);
						SetField(925000044, GetField(413000051, 1), 1);
						SetField(925000047, GetField(413000055, 1), 1);
						SetField(925000045, GetField(413000053, 1), 1);
						SetField(925000046, GetField(413000054, 1), 1);
						SetField(925000048, GetField(413000056, 1), 1);
						SetField(925000015, GetField(413000035, 1), 1);
					}
				}

			}
			else {
				if (FormExist(413)) {
					if (GetXField(920010003, 1) == "4313NY") {
						SetField(920000001, GetField(413000030, 1), 1);
						SetField(920000002, GetField(413000034, 1), 1);
						SetField(920000003, GetField(413000033, 1), 1);
						SetField(920000020, GetField(413000032, 1), 1);
						SetField(920000040, GetField(413000057, 1), 1);
						SetField(920000041, GetField(413000058, 1), 1);
						SetField(920000042, GetField(413000059, 1), 1);
						SetField(920000049, GetField(413000052, 1), 1);
						SetField(920000043, GetField(413000050, 1), 1);
						SetField(920000044, GetField(413000051, 1), 1);
						SetField(920000047, GetField(413000055, 1), 1);
						SetField(920000045, GetField(413000053, 1), 1);
						SetField(920000046, GetField(413000054, 1), 1);
						SetField(920000048, GetField(413000056, 1), 1);
						SetField(920000015, GetField(413000035, 1), 1);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// True only for strings longer than three characters whose first character is "5" and
		/// whose third is neither "0" nor "1". For example, "556123…" gives true because its third
		/// character is "6", while "5012…" gives false. A null pnr throws on Length.
		/// </summary>
		public static bool IsBolag(string pnr) {
			// Kolla starten och 3:e tecknet på om de stämmer överens med ett 10-siffers personnummer.
			if (pnr.Length > 3 && pnr.Substring(0, 1) == "5" && pnr.Substring(2, 1) != "0" && pnr.Substring(2, 1) != "1")
				return true;
			return false;
		}

		/// <summary>
		/// A multNo of 0 means the current instance from GetMultNo. Zero counts as non-negative, so
		/// it returns false. A non-numeric field shows a message and also returns false, so callers
		/// cannot tell that case from a positive value.
		/// </summary>
		public bool NegativeField(long ControlNo, long multNo = 0) {
			if (multNo == 0) {
				multNo = GetMultNo();
			}
			if (IsNumericFld(ControlNo, multNo))
			{
				if (GetField(ControlNo, multNo) >= 0)//positivt värde
					return false;
			}
			else
			{
				CoreSharedResources.Dialogs.QuickMessage.Show("NegativeField anropas med icke numerisk värde.",CoreSharedResources.Dialogs.QuickMessage.Image.UnSigned);
				return false;
			}
			return true; //negativt värde
		}

        /// <summary>
        /// Counts every (father instance, child instance) pair for which FormModel.IsLinkedTo
        /// holds. Instances are walked with GetFirst/GetNextMultNoInForm until 0 is returned. If
        /// either form has no instance, the result is 0.
        /// </summary>
        public long NofLinkes(long FatherFormNo, long ChildFormNo) {
	        long childMultno = GetFirstMultNoInForm(ChildFormNo);
	        long fatherMultno = GetFirstMultNoInForm(FatherFormNo);
	        long nofLinks = 0;
	        if (childMultno == 0 || fatherMultno == 0) {
	            return nofLinks;
	        }
	        while (fatherMultno != 0)
	        {
				// The child walk restarts for each father instance, so every pair is tested. For
				// example, 2 fathers and 3 children give 6 IsLinkedTo calls.
				childMultno = GetFirstMultNoInForm(ChildFormNo);
				while (childMultno != 0)
				{
                if (FormModel.IsLinkedTo(ChildFormNo, childMultno,FatherFormNo,fatherMultno)) {
						nofLinks++;
					}
					childMultno = GetNextMultNoInForm(ChildFormNo, childMultno);
				}
				fatherMultno = GetNextMultNoInForm(FatherFormNo, fatherMultno);
	        }
	        return nofLinks;
        }

        /// <summary>
        /// Same pair walk as NofLinkes, but it stops at the first linked pair and returns true.
        /// </summary>
        public bool IsLinked(long FatherFormNo, long ChildFormNo) {
	        long childMultno = GetFirstMultNoInForm(ChildFormNo);
	        long fatherMultno = GetFirstMultNoInForm(FatherFormNo);
	        if (childMultno == 0 || fatherMultno == 0) {
				return false;
	        }
	        while (fatherMultno != 0)
	        {
				childMultno = GetFirstMultNoInForm(ChildFormNo);
				while (childMultno != 0)
				{
					if (FormModel.IsLinkedTo(ChildFormNo, childMultno,FatherFormNo,fatherMultno)) {
						return true;
					}
					childMultno = GetNextMultNoInForm(ChildFormNo, childMultno);
				}
				fatherMultno = GetNextMultNoInForm(FatherFormNo, fatherMultno);
	        }
	        return false;
        }

		/// <summary>
		/// The year string comes from 135000007 or 190000010, depending on the main form. Any other
		/// main form leaves it empty, which skips the first test.
		/// </summary>
		public bool IsBrokenRYearOnIxteren() {
			bool isBrokenYear = false;
			string year = "";
			string brokenYearStart = "2012";
			switch (GetMainForm())
            {
	            case 135: {
		            year = GetXField(135000007);
		            break;
	            }
	            case 190: {
		            year = GetXField(190000010);
					break;
	            }
            }
			// Compares the fourth character of an 8-character value with the fourth of "2012". For
			// example, "20110701" gives 1 < 2, which is true, while "20130101" gives 3 < 2, which
			// is false. Values not exactly 8 characters long fall through to the 595 check.
			if (year.Length == 8 && FormatString.StringToDouble(year.Substring(3,1)) < FormatString.StringToDouble(brokenYearStart.Substring(3,1))) {
				isBrokenYear = true;
			}
			else {
				// When the main form's value does not qualify, field 595000007 is tested the same
				// way, provided a form 595 instance exists.
				long multNo595 = GetFirstMultNoInForm(595);
				if (FormExist(595, multNo595)) {
					string year595 = GetXField(595000007);
					if (year595.Length == 8 && FormatString.StringToDouble(year595.Substring(3,1)) < FormatString.StringToDouble(brokenYearStart.Substring(3,1))) {
						isBrokenYear = true;
					}
				}
			}
			return isBrokenYear;
        }

        /// <summary>
        /// When IsAnythingInFields reports content in the range, it joins the two field texts as
        /// "from-to" and passes that to Date.GetAccountYearLength. Otherwise it returns 1. A multNo
        /// of 0 again means the current instance.
        /// </summary>
        public double RYearLengthExact(long firstControlNo, long lastControlNo, long multNo = 0) {
	        if (multNo == 0) {
		        multNo = GetMultNo();
	        }
	        if (IsAnythingInFields(multNo, firstControlNo, lastControlNo)) {
		        return Date.GetAccountYearLength(GetXField(firstControlNo, multNo) + "-" + GetXField(lastControlNo, multNo));
		        
	        }
	        else
		        return 1;
        }

        /// <summary>
        /// Recomputes the share only while the user has not overridden the result field. For
        /// example, an underlag of 200000 and a percent of 25 give 200000*25/100 = 50000.
        /// </summary>
        public void SetAndel(long resultControlNo, long underlagControlNo, long percentControlNo, long multNo) {
	        if (!IsUserChangedField(resultControlNo,multNo)) {
		        SetField(resultControlNo, GetField(underlagControlNo,multNo)*GetField(percentControlNo, multNo) / 100, multNo);
		        // Clears the user-changed flag after the write, so the field stays eligible for
		        // recalculation on later calls.
		        SetUserChangedField(resultControlNo, multNo, false);
	        }
	        
        }

        /// <summary>
        /// Splits RakenAr into two dates and writes them into controlNo1/controlNo2. Nothing is
        /// written unless RakenAr has exactly 17 characters and both halves pass Date.ValidateDate.
        /// </summary>
        public void SetRYearFromBasUppg(long controlNo1, long controlNo2, long multNo) {
			long formNo = ControlNoToFormNo(controlNo1);
			string rakenAr = WinSkattMain.Instance.AppData.RakenAr;
			if (rakenAr.Length == 17) {
				string fromDate = "";
				string toDate = "";
				// Character 8 is the separator. For example, "20120101-20121231" yields "20120101"
				// and "20121231".
				fromDate = rakenAr.Substring(0,8);
				toDate = rakenAr.Substring(9,8);
				if (Date.ValidateDate(fromDate) && Date.ValidateDate(toDate)) {
					SetField(controlNo1, fromDate, multNo);
					SetField(controlNo2, toDate, multNo);
					// The flag pair sits at controlNo+7 on form 135 and at controlNo−2 on other
					// forms, with form 135 found from controlNo1. The first flag gets "X" only for
					// a period that starts on 0101, ends on 1231 and contains "2012" in both
					// dates; otherwise the second flag gets "X".
					if (formNo == 135) {
						if (fromDate.Substring(4,4) == "0101" && toDate.Substring(4, 4) == "1231" && fromDate.Contains("2012") && toDate.Contains("2012")) {
							SetField(controlNo1 + 7, "X", multNo);
							SetField(controlNo2 + 7, null, multNo);
						}
						else {
							SetField(controlNo1 + 7, null, multNo);
							SetField(controlNo2 + 7, "X", multNo);
						}
					}
					else {
						if (fromDate.Substring(4,4) == "0101" && toDate.Substring(4, 4) == "1231" && fromDate.Contains("2012") && toDate.Contains("2012")) {
							SetField(controlNo1 - 2, "X", multNo);
							SetField(controlNo2 - 2, null, multNo);
						}
						else {
							SetField(controlNo1 - 2, null, multNo);
							SetField(controlNo2 - 2, "X", multNo);
						}
					}
				}
			}
		}

        /// <summary>
        /// A non-empty argument replaces RakenAr. It returns true only for a valid 17-character
        /// "from-to" string meeting the same 0101/1231/"2012" rule as SetRYearFromBasUppg. Any
        /// other length or an invalid date gives false.
        /// </summary>
        public bool IsKalendarYear(string rakenYear = "") {
			string rakenAr = WinSkattMain.Instance.AppData.RakenAr;
	        if (rakenYear.Length != 0) {
		        rakenAr = rakenYear;
	        }
	        if (rakenAr.Length == 17) {
		        string fromDate = "";
		        string toDate = "";
		        fromDate = rakenAr.Substring(0,8);
		        toDate = rakenAr.Substring(9,8);
		        if (Date.ValidateDate(fromDate) && Date.ValidateDate(toDate)) {
			        if (fromDate.Substring(4,4) == "0101" && toDate.Substring(4, 4) == "1231" && fromDate.Contains("2012") && toDate.Contains("2012")) {
				        
				        return true;
			        }
			        else {
				        return false;
			        }
		        }
		        else {
					return false;
		        }
	        }
		    else {
				return false;
	        }
		    
        }

        public void SetIfKalenderAr(long controlNo1, long controlNo2, long multNo) {
			long formNo=ControlNoToFormNo(controlNo1);
	        // Dashes are stripped from both fields before joining. For example, "2012-01-01" and
	        // "2012-12-31" become "20120101-20121231", which is 17 characters.
	        string rakenAr = GetXField(controlNo1, multNo).Replace("-","") + "-" + GetXField(controlNo2, multNo).Replace("-","");
			if (rakenAr.Length == 17) {
				if (IsKalendarYear(rakenAr)) {
					SetField(controlNo1 - 2, "X", multNo);
					SetField(controlNo2 - 2, null, multNo);
				}
				else {
					SetField(controlNo1 - 2, null, multNo);
					SetField(controlNo2 - 2, "X", multNo);
				}
			}
			else {
				// Any joined string that is not 17 characters long, such as "-" from two empty
				// fields, defaults to marking the first flag.
				SetField(controlNo1 - 2, "X", multNo);
				SetField(controlNo2 - 2, null, multNo);
			}
		}
	}
}
