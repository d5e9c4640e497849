/*
 * Computes derived values for the tax forms: depreciation totals that split table rows by whether
 * each row's date falls in the current taxation period, sums of fields across form instances
 * (multiples), often limited to those linked to a father-form instance, and copies of values from
 * one form into another. Every method reads and writes through the field accessors GetField,
 * GetXField and SetField, which take a control number and, where given, a multiple number.
 * Instances are walked with GetFirstMultNoInForm and GetNextMultNoInForm, and a multiple number of
 * 0 ends the walk. Period checks go through IsCurrentBeskattningsArBasUpg, which reads the period
 * string from the shared application data. Some methods open dialogs (message boxes, a multiple
 * picker, a file chooser) and store the results in fields.
 */
using System;
using System.Collections.Generic;

using CoreMainForm;

namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
    {
        
        #region Avskrivningar
        /// <summary>
        /// Walks 20 table rows of 8 control numbers each, starting at 510000011, so the last row
        /// starts at 510000011 + 19*8 = 510000163. For each row, the date at the row start decides
        /// where the two amounts at +2 and +3 go: into d2 when the date is in the current taxation
        /// period, otherwise into d1. d3 and d4 are read directly from two fixed fields. All four
        /// outputs are reset to 0 first, so the caller gets totals for this multiple alone and not
        /// added to earlier values.
        /// </summary>
        public void GetAvskrValues1110J(long multNo, ref double d1, ref double d2, ref double d3, ref double d4)
        {

            int index;
            bool isKalenderAr = false;
            d1 = 0;
            d2 = 0;
            d3 = 0;
            d4 = 0;
            string beskTaxAr = "";


            // The calendar-year flag is computed once, before the loop, and the same value is
            // passed to the period check for every row.
            if (IsKalendarYear(""))
            {
                isKalenderAr = true;
            }

            long startNo = 510000011;
            for (index = 1; index < 21; index++)
            {
                beskTaxAr = GetXField(startNo, multNo);
                // A bare four-character year "YYYY" is widened to "YYYY-01-01", the first day of
                // that year, so it passes the length-10 branch below.
                if (beskTaxAr.Length == 4) beskTaxAr = beskTaxAr + "-01-01";

                string comparedate = "";
                // A 10-character value is taken as yyyy-mm-dd and compacted to yyyymmdd by
                // skipping the separators at positions 4 and 7, so "YYYY-MM-DD" becomes
                // "YYYYMMDD". The period check compares plain digit strings numerically, so it
                // needs this form. Any other length gives an empty string.
                if (beskTaxAr.Length == 10)
                {
                    comparedate = beskTaxAr.Substring(0, 4) + beskTaxAr.Substring(5, 2) +
                                     beskTaxAr.Substring(8, 2);
                }
                else
                {
                    comparedate = "";
                }

                if (IsCurrentBeskattningsArBasUpg(comparedate, isKalenderAr))
                {
                    // Both amounts of a row in the current period are added to d2. A row outside
                    // the period adds the same two amounts to d1.
                    d2 = d2 + GetField(startNo + 2, multNo) + GetField(startNo + 3, multNo);
                }
                else
                {
                    d1 = d1 + GetField(startNo + 2, multNo) + GetField(startNo + 3, multNo);
                }
                // Row stride: 8 control numbers per row.
                startNo = startNo + 8;
            }
            // These two fixed fields lie past the last row at 510000163, so the loop never reads
            // them.
            d3 = GetField(510000172, multNo);
            d4 = GetField(510000173, multNo);

        }

        /// <summary>
        /// Same split as GetAvskrValues1110J, but rows are 7 wide, with the date at the row start
        /// and one amount at +1. The first row is 515000018 and the last is 515000018 + 19*7 =
        /// 515000151. Unlike GetAvskrValues1110J, the date is passed to the period check without
        /// reformatting.
        /// </summary>
        public void GetAvskrValues1110R(long multNo, ref double d1, ref double d2, ref double d3, ref double d4)
        {
            int index;
            bool isKalenderAr = false;
            d1 = 0;
            d2 = 0;
            d3 = 0;
            d4 = 0;

            // The row date is passed exactly as read. A row's date therefore counts only if it is
            // already in the digit-only form that the period check compares.
            if (IsKalendarYear(""))
            {
                isKalenderAr = true;
            }

            long startNo = 515000018;
            for (index = 1; index < 21; index++)
            {

                if (IsCurrentBeskattningsArBasUpg((GetXField(startNo, multNo)), isKalenderAr))
                {
                    d2 = d2 + GetField(startNo + 1, multNo);
                }
                else
                {
                    d1 = d1 + GetField(startNo + 1, multNo);
                }
                startNo = startNo + 7;
            }
            // Both fixed fields lie past the last row, which starts at 515000151 and ends at
            // 515000157.
            d3 = GetField(515000171, multNo);
            d4 = GetField(515000172, multNo);

        }

        /// <summary>
        /// Walks 22 rows of 10 control numbers each, starting at 525000102, so the last row starts
        /// at 525000102 + 21*10 = 525000312. Rows in the current period add the amount at +2 to d2
        /// and the amount at +3 to d5, kept apart. Other rows add the net difference (+2 minus +3)
        /// to d1. For example, a row outside the period with 1000 at +2 and 200 at +3 adds 800 to
        /// d1. d3 and d4 come from two fixed fields after the table, and all five outputs start at
        /// 0.
        /// </summary>
        public void GetAvskrValues1150(long multNo, ref double d1, ref double d2, ref double d3, ref double d4, ref double d5)
        {
            int index;
            bool isKalenderAr = false;
            
            d1 = 0;
            d2 = 0;
            d3 = 0;
            d4 = 0;
            d5 = 0;

            if (IsKalendarYear(""))
            {
                isKalenderAr = true;
            }

            long startNo = 525000102;
            for (index = 1; index < 23; index++)
            {

                // As in GetAvskrValues1110R, the date at the row start is passed without
                // reformatting.
                if (IsCurrentBeskattningsArBasUpg((GetXField(startNo, multNo)), isKalenderAr))
                {
                    d2 = d2 + GetField(startNo + 2, multNo);
                    d5 = d5 + GetField(startNo + 3, multNo);
                }
                else
                {
                    // Rows outside the period add the difference of the two amounts, not their
                    // sum. d5 only ever gets amounts from rows inside the period.
                    d1 = d1 + (GetField(startNo + 2, multNo) - GetField(startNo + 3, multNo));
                }
                startNo = startNo + 10;
            }
            d3 = GetField(525000324, multNo);
            d4 = GetField(525000325, multNo);

        }
        #endregion
        
        /// <summary>
        /// Asks the shared application data for the status of the context-popup button named
        /// contextPanelCtrl at index. The lookup uses the form number and multiple number that this
        /// form currently shows.
        /// </summary>
        public bool IsStatusChanged(string contextPanelCtrl, long index)
        {
            long multno = GetMultNo();
            long formno = GetFormNo();
            return WinSkattMainClass.WinSkattMain.Instance.AppData.GetContextPopupButtonStatus(formno, multno, contextPanelCtrl, index);

        }
          
        /// <summary>
        /// Decides whether a date belongs to the current taxation period, using RakenAr from the
        /// shared application data as the period string. If that string is longer than 16
        /// characters and the year is not a calendar year, characters 0–7 are the start and
        /// characters 9–16 the end, with character 8 skipped as a separator. The date then counts
        /// if it lies in that inclusive range. For example, with bounds that parse to 100 and 200,
        /// a date that parses to 150 returns true, and one that parses to 201 returns false.
        /// </summary>
        public static bool IsCurrentBeskattningsArBasUpg(string date, bool kalenderAr)
        {
            string currentYear;

            currentYear = CoreCommonTypes.Date.ConvertDateToYear(date);
            string BESKARBASUPG = WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr;
            string yrasTaxaningPeriodStart = "";
            string yrasTaxaningPeriodSlut = "";

            // In every other case the result is true only when the date's year, as
            // ConvertDateToYear gives it, equals the fixed year literal and kalenderAr is true. A
            // non-calendar year with a period string of 16 characters or fewer therefore always
            // returns false.
            if (BESKARBASUPG.Length > 16 && !kalenderAr)
            {
                yrasTaxaningPeriodStart = BESKARBASUPG.Substring(0, 8);
                yrasTaxaningPeriodSlut = BESKARBASUPG.Substring(9, 8);

                // The date and both bounds are parsed with StringToLong and compared as numbers.
                // This orders dates correctly only when the date uses the same digit-only yyyymmdd
                // layout as the bounds.
                if (CoreCommonTypes.FormatString.StringToLong(date) >= CoreCommonTypes.FormatString.StringToLong(yrasTaxaningPeriodStart) && CoreCommonTypes.FormatString.StringToLong(date) <= CoreCommonTypes.FormatString.StringToLong(yrasTaxaningPeriodSlut))
                {
                    return true;
                }
            }
            else if (currentYear == "2012")
            {
                if (kalenderAr == true)
                {
                    return true;
                }
            }
            return false;
        }
        #region Multifunktioner
        /// <summary>
        /// Adds the listed fields on one multiple. A control number that is not a numeric field is
        /// skipped, not treated as an error, and an empty list gives 0.
        /// </summary>
        public double SumFieldsMultNo(long multNo, params long[] controlNos)
        {
            double retVal;
            int index;

            retVal = 0;
            for (index = 0; index < controlNos.Length; index++)
            {
                if (IsNumericFld(controlNos[index], multNo))
                {
                    retVal += GetField(controlNos[index], multNo);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Summerar blankettfält på alla mult grenar beroende på fadersmultnummer, 
        /// t.e.x. sumFieldsOnAllConnectedMultiples(136, 137, 137004011, 137004021)
        /// </summary>
        /// <param name="FatherFormNo"></param>
        /// <param name="FormNo"></param>
        /// <param name="ControlNos"></param>
        /// <returns></returns>
        public double SumFieldsOnAllConnectedMultiples(long fatherFormNo, long formNo, params long[] controlNos)
        {
            // For each instance of the father form, walks every instance of the child form and
            // adds the listed numeric fields of the child instances linked to that father
            // instance. A child linked to more than one father instance is counted once per link.
            // Father instances for which GetForm returns null are skipped. Non-numeric control
            // numbers are silently ignored.
            double value = 0;
            long controlNo;
            
            long fatherMultNo = GetFirstMultNoInForm(fatherFormNo);
            while (fatherMultNo != 0)
            {
                CoreFormModel.Form fatherForm = FormModel.GetForm(fatherFormNo, fatherMultNo);
                if (fatherForm != null)
                {
                    long multNo = GetFirstMultNoInForm(formNo);
                    while (multNo != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, multNo, fatherFormNo, fatherMultNo))
                        {
                            for (int i = 0; i < controlNos.Length; i++)
                            {
                                controlNo = controlNos[i];
                                if (IsNumericFld(controlNo, multNo))
                                {
                                    value += GetField(controlNo, multNo);
                                }
                            }
                        }
                        multNo = GetNextMultNoInForm(formNo, multNo);
                    }
                }
                fatherMultNo = GetNextMultNoInForm(fatherFormNo, fatherMultNo);
            }

            return value;
        }
        /// <summary>
        /// Summerar blankettfält på alla mult grenar beroende på fadersmultnummer, 
        /// t.e.x. sumFieldsOnAllConnectedMultiples(51, kalkyl[], 1514)
        /// </summary>
        /// <param name="FatherFormNo"></param>
        /// <param name="FormNo"></param>
        /// <param name="ControlNos"></param>
        /// <returns></returns>
        public double SumFieldsOnAllConnectedMultiplesFatherMultNo(long fatherMultNo, long fatherFormNo, long formNo, params long[] controlNos)
        {
            double value = 0;
            long controlNo;
            
            // A fatherMultNo of 0 means "use the first father instance". If the father form has no
            // instances, nothing is summed and 0 is returned. Unlike
            // SumFieldsOnAllConnectedMultiples, only this one father instance is considered.
            if (fatherMultNo == 0)
            {
                fatherMultNo = GetFirstMultNoInForm(fatherFormNo);
            }
            if (fatherMultNo != 0)
            {

                CoreFormModel.Form fatherForm = FormModel.GetForm(fatherFormNo, fatherMultNo);
                if (fatherForm != null)
                {
                    long multNo = GetFirstMultNoInForm(formNo);
                    while (multNo != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, multNo, fatherFormNo, fatherMultNo))
                        {
                            for (int i = 0; i < controlNos.Length; i++)
                            {
                                controlNo = controlNos[i];
                                if (IsNumericFld(controlNo, multNo))
                                {
                                    value += GetField(controlNo, multNo);
                                }
                            }
                        }
                        multNo = GetNextMultNoInForm(formNo, multNo);
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Returns value of controlNo where checkControlNo has an X. Targets all multiple. 
        /// </summary>
        /// <param name="FatherFormNo"></param>
        /// <param name="FormNo"></param>
        /// <param name="checkControlNo"></param>
        /// <param name="ControlNo"></param>
        /// <returns></returns>
        public double SumSpecialFieldsOnAllMultiples(long fatherFormNo, long formNo, long CheckControlNo, long ControlNo)
        {
            // Adds ControlNo on every linked child instance whose CheckControlNo field holds
            // exactly "X", across all father instances. The first linked child whose ControlNo is
            // not numeric aborts the whole sum: a warning is shown and 0 is returned, dropping
            // anything already added.
            double value = 0;
            
            long fatherMultNo = GetFirstMultNoInForm(fatherFormNo);
            while (fatherMultNo != 0)
            {
                CoreFormModel.Form fatherForm = FormModel.GetForm(fatherFormNo, fatherMultNo);
                if (fatherForm != null)
                {
                    long multNo = GetFirstMultNoInForm(formNo);
                    while (multNo != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, multNo, fatherFormNo, fatherMultNo))
                        {
                            if (IsNumericFld(ControlNo, multNo))
                            {
                                // The test is an exact, case-sensitive match with "X", so an empty
                                // field or any other text skips that child.
                                if (GetXField(CheckControlNo, multNo) == "X") value += GetField(ControlNo, multNo);
                            }
                            else
                            {
                                // Error. cant sum values in string
                                CoreSharedResources.Dialogs.QuickMessage.Show("En eller fler av parametrarna till sumSpecialFieldsOnAllMultiples är icke numerisk.", CoreSharedResources.Dialogs.QuickMessage.Image.WARNING);
                                return 0;
                            }
                        }
                        multNo = GetNextMultNoInForm(formNo, multNo);
                    }
                }
                fatherMultNo = GetNextMultNoInForm(fatherFormNo, fatherMultNo);
            }

            return value;
        }
        /// <summary>
        /// returns value of controlNo where checkControlNo fullfills the condition. Targets all multiple.
        /// </summary>
        /// <param name="FatherFormNo"></param>
        /// <param name="FormNo"></param>
        /// <param name="checkControlNo"></param>
        /// <param name="ControlNo"></param>
        /// <param name="chkStr"></param>
        /// <param name="action">0 - empty, 1 - equal to chkStr, 2 - number greater, 4 - number less, 8 - empty or equal to chkStr, 10 - empty or number greater, 20 - empty or number less, 40 - number greater or equal, 80 - number less or equal, 800 - not empty</param>
        /// <returns></returns>
        public double SumSpecialFieldsOnAllMultiples(long fatherFormNo, long formNo, long CheckControlNo, long ControlNo, string chkStr, long action)
        {
            // Walks the instances the same way, but here CheckControlNo must be a text field, and
            // action chooses the test against chkStr. If a linked child has a numeric check field,
            // a warning is shown and 0 is returned. An action code not handled in the switch adds
            // nothing. ControlNo itself is not checked for being numeric here. Example: action 2
            // with chkStr "10" and check text "12" adds ControlNo, because 12 > 10.
            double value = 0;
            
            long fatherMultNo = GetFirstMultNoInForm(fatherFormNo);
            while (fatherMultNo != 0)
            {
                CoreFormModel.Form fatherForm = FormModel.GetForm(fatherFormNo, fatherMultNo);
                if (fatherForm != null)
                {
                    long multNo = GetFirstMultNoInForm(formNo);
                    while (multNo != 0)
                    {
                        if (FormModel.IsLinkedTo(formNo, multNo, fatherFormNo, fatherMultNo))
                        {
                            if (!IsNumericFld(CheckControlNo, multNo))
                            {
                                switch (action)
                                {
                                    case 0:     // = ""
                                        if (GetXField(CheckControlNo, multNo).Length == 0) value += GetField(ControlNo, multNo);
                                        break;
                                    case 1:     // = nn
                                        if (GetXField(CheckControlNo, multNo) == chkStr) value += GetField(ControlNo, multNo);
                                        break;
                                    case 2:     // > nn
                                        // Codes 2, 4, 40 and 80 need a non-empty check field, then
                                        // parse both texts with StringToDouble and compare. The
                                        // field is read again for each use, not cached.
                                        if (GetXField(CheckControlNo, multNo).Length != 0 && CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) > CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;
                                    case 4:     // < nn
                                        if (GetXField(CheckControlNo, multNo).Length != 0 && CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) < CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;
                                    case 40:     // >= nn
                                        if (GetXField(CheckControlNo, multNo).Length != 0 && CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) >= CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;
                                    case 80:     // <= nn
                                        if (GetXField(CheckControlNo, multNo).Length != 0 && CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) <= CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;
                                    case 800:     // != ""
                                        if (GetXField(CheckControlNo, multNo).Length != 0) value += GetField(ControlNo, multNo);
                                        break;
                                    case 8:     // "" eller =
                                        if (GetXField(CheckControlNo, multNo).Length == 0 || GetXField(CheckControlNo, multNo) == chkStr) value += GetField(ControlNo, multNo);
                                        break;
                                    case 10:     // "" eller >
                                        // For codes 10 and 20 an empty check field passes without
                                        // parsing. A non-empty one goes through the same numeric
                                        // comparison as codes 2 and 4.
                                        if (GetXField(CheckControlNo, multNo).Length == 0 || CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) > CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;
                                    case 20:     // "" eller <
                                        if (GetXField(CheckControlNo, multNo).Length == 0 || CoreCommonTypes.FormatString.StringToDouble(GetXField(CheckControlNo, multNo)) < CoreCommonTypes.FormatString.StringToDouble(chkStr)) value += GetField(ControlNo, multNo);
                                        break;

                                }
                            }
                            else
                            {
                                // Error. cant compare numeric buttons. Must be string.
                                CoreSharedResources.Dialogs.QuickMessage.Show("En eller fler av parametrarna till sumSpecialFieldsOnAllMultiples är numerisk.", CoreSharedResources.Dialogs.QuickMessage.Image.WARNING);
                                return 0;
                            }
                        }
                        multNo = GetNextMultNoInForm(formNo, multNo);
                    }
                }
                fatherMultNo = GetNextMultNoInForm(fatherFormNo, fatherMultNo);
            }

            return value;
        }

        /// <summary>
        /// Summerar blankettfält på alla förekomster av blanketten, 
        /// t.e.x. sumFieldsOnAllMultiples(136004731)
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public double SumFieldsOnAllMultiples(long controlNo)
        {
            // The form number is derived from the control number itself. The field is then summed
            // over every instance of that form, with no link filter and no numeric check. A form
            // with no instances gives 0.
            double value = 0;
            long formNo = ControlNoToFormNo(controlNo);
            long multNo = GetFirstMultNoInForm(formNo);
            while (multNo != 0)
            {
                value += GetField(controlNo, multNo);
                multNo = GetNextMultNoInForm(formNo, multNo);
            }

            return value;
        }
        /// <summary>
        /// Summerar blanketter, t.e.x. sumLinkedForms(137, 907, true).
        /// En 907:a kan summeras flera gånger. Raderar man 137 så finns inte 907: summeringarna kvar. Av den anledningen kommer denna funktion att köras varje gång 
        /// någon av blanketterna summeras eller döpas om
        /// </summary>
        /// <param name="fatherFormNo"></param>
        /// <param name="childFormNo"></param>
        /// <param name="sumChildForm"></param>
        public void SumLinkedForms(long fatherFormNo, long childFormNo, bool sumChildForm = false)
        {
            // With sumChildForm false, this form's current multiple is treated as a child
            // instance, and each father instance it is linked to is recalculated. With true, the
            // current multiple is treated as the father, and each linked child instance is
            // recalculated. Recalculation builds a temporary worksheet from the instance's first
            // page, runs FarPreProcessForm and then SumAll, and releases the worksheet last with
            // CleanTemporary. The instance walk uses the shared AnyForm, not this form.
            if (sumChildForm == false)
            {
                for (long fatherMultNo = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(fatherFormNo); fatherMultNo != 0; fatherMultNo = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(fatherFormNo, fatherMultNo))
                {
                    // The link is tested from this form's current multiple, as child, to each
                    // father instance.
                    if (FormModel.IsLinkedTo(childFormNo, GetMultNo(), fatherFormNo, fatherMultNo))
                    {
                        var fatherForm = FormModel.GetForm(fatherFormNo, fatherMultNo);
                        var sumWorksheet = WinSkattFormWorksheet.SetupTemporary(fatherForm.GetFirstPageNo(), fatherForm.MultNo);
                        sumWorksheet.FarPreProcessForm();
                        sumWorksheet.SumAll();
                        WinSkattFormWorksheet.CleanTemporary(sumWorksheet);
                    }
                }
            }
            else
            {
                for (long childMultNo = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(childFormNo); childMultNo != 0; childMultNo = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(childFormNo, childMultNo))
                {
                    // Here the roles are swapped: each child instance is tested against this
                    // form's current multiple as father.
                    if (FormModel.IsLinkedTo(childFormNo, childMultNo, fatherFormNo, GetMultNo()))
                    {
                        var childForm = FormModel.GetForm(childFormNo, childMultNo);
                        var sumWorksheet = WinSkattFormWorksheet.SetupTemporary(childForm.GetFirstPageNo(), childForm.MultNo);
                        sumWorksheet.FarPreProcessForm();
                        sumWorksheet.SumAll();
                        WinSkattFormWorksheet.CleanTemporary(sumWorksheet);
                    }
                }
            }
        }
        #endregion
        #region ReadWrite
        public void DubblaTaxeringsYear(string XFirst, string XSecond)
        {
            // Maps two check texts to a three-state flag. Both empty gives null, only the first
            // being "X" gives true, and only the second being "X" gives false. Any other
            // combination, such as both "X", leaves the flag unchanged.
            if (XFirst.Length == 0 && XSecond.Length == 0)
            {
                WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr = null;
            }
            else if (XFirst == "X" && XSecond.Length == 0)
            {
                WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr = true;
            }
            else if (XFirst.Length == 0 && XSecond == "X")
            {
                WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr = false;
            }
        }
        public void GetValuesFromNENEA()
        {
            #region Var
            
            // Copies values from one of two source forms, 187 or 188, into the 354000xxx fields.
            // When both forms exist, the user picks with a yes/no dialog, and yes means 187. When
            // only one exists, that one is used. When neither exists, KallaNo stays 0 and the
            // method returns without changes. Form 187 is always read at multiple 1, while form
            // 188 defaults to its first instance.
            long KallaNo = 0;
            long kalla800Form = 188;
            long kalla800Index = GetFirstMultNoInForm(kalla800Form);
            #endregion
            #region Frågor
            if (FormExist(187) && FormExist(188))
            {
                var result = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både en NE och en NEA. 2150 kan hämta från någon av dessa blanketter. Vill du hämta från NE?", System.String.Empty, CoreSharedResources.Dialogs.QuickMessage.Type.YESNO, CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION);
                if (result == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.YES)
                {
                    KallaNo = 187;
                }
                else
                {
                    KallaNo = 188;
                }
            }
            else if (FormExist(187) && !FormExist(188))
            {
                KallaNo = 187;
            }
            else if (!FormExist(187) && FormExist(188))
            {
                KallaNo = 188;
            }
            #endregion
            if (KallaNo == 0) return;
            #region Dialogs
            if (KallaNo == 188)
            {
                // The picker opens only when form 188 has a second instance. A cancelled picker
                // keeps the first instance.
                if (kalla800Form != 0 && GetNextMultNoInForm(kalla800Form, kalla800Index) != 0)
                {
                    WinSkattDialogs.AskForMultiple.Open(KallaNo, "Välj vilken NEA att hämta från");
                    if (!WinSkattDialogs.AskForMultiple.Cancel)
                    {
                        kalla800Index = WinSkattDialogs.AskForMultiple.GetMultNo();
                    }
                }
            }
            #endregion
            #region Set NE
            if (KallaNo == 187)
            {
                // If target 354000009 is empty and the source check 187000011 is not set,
                // 354000009 gets the fixed year literal and 354000012/013 are cleared. If the
                // check is set, 354000009 is cleared instead, and 012/013 are copied from the
                // source and flagged through SetUserChangedField. A non-empty 354000009 with the
                // check unset is left as it is.
                if (GetXField(354000009).Length == 0 && !IsXSet(187000011, 1))
                {
                    SetField(354000009, "2012");
                    SetField(354000012, "");
                    SetField(354000013, "");
                }

                if (IsXSet(187000011, 1))
                {
                    SetField(354000009, "");
                    SetField(354000012, GetXField(187000012, 1));
                    SetUserChangedField(354000012, true);
                    SetField(354000013, GetXField(187000013, 1));
                    SetUserChangedField(354000013, true);
                }

                // Each source field goes to the target with the same trailing digits, for example
                // 187000030 to 354000030. The copies do not depend on each other, so their order
                // does not matter.
                SetField(354000030,GetField(187000030, 1));
                SetField(354000031,GetField(187000031, 1));
                SetField(354000032,GetField(187000032, 1));
                SetField(354000033,GetField(187000033, 1));
                SetField(354000034,GetField(187000034, 1));
                SetField(354000040,GetField(187000040, 1));
                SetField(354000041,GetField(187000041, 1));
                SetField(354000042,GetField(187000042, 1));
                SetField(354000043,GetField(187000043, 1));
                SetField(354000050,GetField(187000050, 1));
                SetField(354000051,GetField(187000051, 1));
                SetField(354000052,GetField(187000052, 1));
                SetField(354000053,GetField(187000053, 1));
                SetField(354000060,GetField(187000060, 1));
                SetField(354000061,GetField(187000061, 1));
                SetField(354000062,GetField(187000062, 1));
                SetField(354000063,GetField(187000063, 1));
                SetField(354000070,GetField(187000070, 1));
                SetField(354000100,GetField(187000100, 1));
                SetField(354000101,GetField(187000101, 1));
                SetField(354000102,GetField(187000102, 1));
                SetField(354000103,GetField(187000103, 1));
                SetField(354000110,GetField(187000110, 1));
                SetField(354000111,GetField(187000111, 1));
            }
            #endregion
            #region Set NEA
            else
            {
                // Same logic as for form 187, but all reads use the chosen instance kalla800Index,
                // not multiple 1.
                if (GetXField(354000009).Length == 0 && !IsXSet(188000011, kalla800Index))
                {
                    SetField(354000009, "2012");
                    SetField(354000012, "");
                    SetField(354000013, "");
                }

                if (IsXSet(188000011, kalla800Index))
                {
                    SetField(354000009, "");
                    SetField(354000012, GetXField(188000012, kalla800Index));
                    SetUserChangedField(354000012, true);
                    SetField(354000013, GetXField(188000013, kalla800Index));
                    SetUserChangedField(354000013, true);
                }

                SetField(354000030,GetField(188000030, kalla800Index));
                SetField(354000031,GetField(188000031, kalla800Index));
                SetField(354000032,GetField(188000032, kalla800Index));
                SetField(354000033,GetField(188000033, kalla800Index));
                SetField(354000034,GetField(188000034, kalla800Index));
                SetField(354000040,GetField(188000040, kalla800Index));
                SetField(354000041,GetField(188000041, kalla800Index));
                SetField(354000042,GetField(188000042, kalla800Index));
                SetField(354000043,GetField(188000043, kalla800Index));
                SetField(354000050,GetField(188000050, kalla800Index));
                SetField(354000051,GetField(188000051, kalla800Index));
                SetField(354000052,GetField(188000052, kalla800Index));
                SetField(354000053,GetField(188000053, kalla800Index));
                SetField(354000060,GetField(188000060, kalla800Index));
                SetField(354000061,GetField(188000061, kalla800Index));
                SetField(354000062,GetField(188000062, kalla800Index));
                SetField(354000063,GetField(188000063, kalla800Index));
                SetField(354000070,GetField(188000070, kalla800Index));
                SetField(354000100,GetField(188000100, kalla800Index));
                SetField(354000101,GetField(188000101, kalla800Index));
                SetField(354000102,GetField(188000102, kalla800Index));
                SetField(354000103,GetField(188000103, kalla800Index));
                SetField(354000110,GetField(188000110, kalla800Index));
                SetField(354000111,GetField(188000111, kalla800Index));
            }
            #endregion
        }

        #endregion

        #region Name
        public void UpdateStatusOnDeklarationsKontroll()
        { 

            // Acts only when the active form is form 1. Builds the header text from the name, then
            // the personal number in parentheses, giving "Name (Number)". The number is appended
            // only when a name is present, so a number with no name gives empty text. The text is
            // written in Arial to the TextBlock named PersonText on this form's canvas.
            if(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.FormNo == 1)
            {
                string personTxt = "";
                if(WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name.Length != 0)
                {
                    personTxt += WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name;
                }
                if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo.Length != 0 && personTxt.Length != 0)
                {
                    personTxt += " (" + WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo + ")";
                }
                System.Windows.Controls.TextBlock  PersonText= this.Canvas.FindName("PersonText") as System.Windows.Controls.TextBlock;
                PersonText.FontFamily = new System.Windows.Media.FontFamily("Arial");
                PersonText.Text = personTxt;
            }
        }
        public bool DisableRakenField()
        {
            // Returns true as soon as any of forms 135, 190 and 140, checked in that order, has an
            // instance at multiple 1. Otherwise it returns false.
            List<long> Blanketter = new List<long>();
            Blanketter.Add(135);
            Blanketter.Add(190);
            Blanketter.Add(140);
            for (int i = 0; i < Blanketter.Count; i++)
            {
                if (FormModel.GetForm(Blanketter[i], 1) != null) { return true; }
            }
            return false;
        }
        
        public void GetValuesFromHB()
        {
            // Lets the user pick a file. The chooser starts in a folder read from a registry value
            // under the current user, and falls back to the personal documents folder when that
            // value is missing, empty or not an existing folder. On OK, the full path goes to
            // 196000942 and the text after the last backslash to 196000940 (so "C:\a\b.dek3" gives
            // "b.dek3"), and then GetIncomeFromHB runs. On cancel, both fields are cleared.
            CoreUtilities.ModifyRegistry modifyRegistry = new CoreUtilities.ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modifyRegistry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            string fileFilter = "Deklarationsfiler (*.dek3)|*.dek3|Alla filer (*.*)|*.*";
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            string path = modifyRegistry.Read("data");
            string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (path != null && path.Length > 0 && System.IO.Directory.Exists(path))
            {
                openFileDialog.InitialDirectory = path;
            }
            else
            {
                openFileDialog.InitialDirectory = myDocs;
            }
            openFileDialog.Filter = fileFilter;
            openFileDialog.FilterIndex = 1;
            // With RestoreDirectory set, the dialog puts the process's current directory back when
            // it closes.
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filePath = openFileDialog.FileName;
                SetField(196000942, filePath);
                string[] fileNameParts = filePath.Split('\\');
                string fileName = fileNameParts[fileNameParts.Length - 1];
                SetField(196000940, fileName);

                // GetIncomeFromHB runs only after both path fields have been set.
                GetIncomeFromHB();
            }
            else
            {
                SetField(196000940, "");
                SetField(196000942, "");
            }
        }

        public void GetValuesFromINK2()
        {
            // Copies fields from the 135000xxx range into the 409000xxx targets, one pair per
            // line. The trailing comments name each pair.
            SetField(409000030, GetField(135000012));  //4094030 Uthyrningsinkomster (belopp före schablonavdrag) - 1350012 Summa uthyrningsinkomster
            SetField(409000032, GetField(135000021));  //4094032 Schabloninkomster för privatbostadshus - 1350021 Schabloninkomst för privatbostadshus i 67-kommun
            SetField(409000033, GetField(135000023));  //4094033 Schabloninkomst för ny/påbyggd... - 1350023 Schabloninkomst för ny.påb. byggnaders vb i 67-kommun
            SetField(409000034, GetField(135000024));  //4094034 Schabloninkomst för övriga buildings - 1350024 Övriga uthyrda bostäder i 67-kommun
            // Characters 9–12 of 409000001 are read as a year, so that field must hold at least 13
            // characters. When they equal the fixed year literal, the two part-year targets are
            // set to null. Otherwise they are copied from 135000027 and 135000028.
            if (GetXField(409000001).Substring(9, 4) != "2013")
            {
                SetField(409000040, GetField(135000027));  //4094040 Uthyrning under del av år - belopp... - 194000027 Uthyrning under del av år - belopp...
                SetField(409000041, GetField(135000028));  //4094041 RP under del av år i 67-kommun - 194000028 RP under del av år i 67-kommun
            }
            else 
            {
                SetField(409000040, null);// rad 4.6 ej med
                SetField(409000041, null);  
            }
            // The remaining copies do not depend on that year test and always run.
            SetField(409000050,GetField(135000052)); // 135000052 Allmän pensionsavgift för helår
            SetField(409000051, GetField(135000062)); //135000062 Avgift enl. förordningen (1999:350) om avgift till premiepensionssystem m m
            SetField(409000052,GetField(135000065));//135000065 Övrig sjuk-/avgångsersättning till utlänning 
            SetField(409000053, GetField(135000077));//135000077 Summa allmänna avdrag
            SetField(409000054, GetField(135000082));//135000082 Summa näringsbetingade avdrag
            SetField(409000055, GetField(135000086));//135000086 Summa avdrag för egenavgifter
            SetField(409000056, GetField(135000088));//135000088 Summa kapitalförluster värdepapper
            SetField(409000057, GetField(135000072));//135000072 Italiensk växlingsskuld
            SetField(409000058, GetField(135000074));//135000074 Ingen beskattningsrätt
            SetField(409000059, GetField(135000064));//135000064 Redovisad kupongskatt
        }
        #endregion
    }
}
