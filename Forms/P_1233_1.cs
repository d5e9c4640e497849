/*
 * Maintains worksheet 1233, a grid of 20 depreciation rows of seven fields each, starting at field
 * 330000017. All rows share one percent in 330000012 and an account year in 330000006.
 * PreProcessForm settles the account year and then calls UpdatePage to recompute every row and
 * five column totals. ProcessControl recomputes only the edited row; if the tracked totals
 * changed, it re-sums form 137 or 202, then 187 and 188. Each current-year amount uses a day
 * factor from GetDayFactor, which can shorten the year to the part after an acquisition date. The
 * showNormalWarning and WarningShowed flags let an UpdatePage pass replace per-row date warnings
 * with one summary warning.
 */
using System;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using System.Windows.Controls;
using WinSkattMainClass;

namespace Forms
{
    public class P_1233_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Instance number of the first linked form-188 instance, set by IsConnectedToNEA and read
        /// by UpdateRakenForInk1 only when that call returned true.
        /// </summary>
        private long multNoNEA;
        /// <summary>
        /// Set once the summary date warning has been shown during an UpdatePage pass, and cleared
        /// when the pass ends.
        /// </summary>
        private bool WarningShowed;
        /// <summary>
        /// True outside UpdatePage, so GetDayFactor warns per edited date; UpdatePage clears it
        /// while it loops.
        /// </summary>
        private bool showNormalWarning = true;

        public P_1233_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// ASFactored.PreProcessForm / ASSamordnad.PreProcessForm.
        /// This function is called on every page after data import, but before the form is 
        /// showed to the user. It could be empty.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Captured before the account year can be rewritten, so that UpdatePage keeps lower
            // typed amounts only when the year is unchanged.
            string previousRakenarValue = GetXField(330000006, null);

            // On main form 102 the account year comes from linked forms and stays editable;
            // otherwise it mirrors AppData.RakenAr and is locked.
            if (GetMainForm() == 102)
            {
                UpdateRakenForInk1();
                SetReadOnlyOnControl(330000006, false, false);
            }
            else
            {                
                SetField(330000006, WinSkattMain.Instance.AppData.RakenAr);
                SetReadOnlyOnControl(330000006, true, true);
            }

            // An unchanged year passes allowLess true, keeping typed amounts below the computed
            // ones; a new year recomputes every row.
            UpdatePage(previousRakenarValue == GetXField(330000006, null));

            // dont disable controls on farprocess, the whole page will get disabled after preprocess
            if (!IsFarProcess)
            {
                // enable sum-controls if 1233 is linked to NE:s and/or NEA:s
                if (GetMainForm() == 102 &&
                    (IsLinked(187, 330) ||
                     IsLinked(188, 330)))
                {
                    EnableControls(true, 330000889, 330000890); // enable ANSKREST og AVYTREST
                }
                else
                {
                    EnableControls(false, 330000889, 330000890); // disable ANSKREST og AVYTREST
                }

                // visa nollställningsknapp for if this form is linked to NE og NEA
                TextBox resetButton = (GetControlObject(330000183, null) as TextBox);
                // Visibility depends only on the links, not on main form 102.
                if (IsLinked(187, 330) || IsLinked(188, 330))
                {
                    resetButton.Visibility = System.Windows.Visibility.Visible;
                } else {
                    resetButton.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            return (0);
        }

        /// <summary>
        /// AEFactored.PostProcessForm / ASFactored.PostProcessForm.
        /// This function is called after the user closes the form and the C# code is prepared 
        /// to send all changed values to the server. It could be empty.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return (0);
        }

        /// <summary>
        /// AEFactored.ProcessControl / ASFactored.ProcessControl.
        /// This function is called on every page and every time the user exits a control on the 
        /// form (or gets out of focus from the form). Note that parameter controlNo is a 15-digit 
        /// number containing both the control number and the page number for the control and the 
        /// form. It could be empty.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

            // Fields 17–156 cover the 20 rows, the last running from 150 to 156. The totals are
            // snapshotted before recalculation.
            if (fieldNo <= 156 && fieldNo >= 17)
            {
                double orgAnskrest = GetField(330000173, null);
                double orgAvyrest = GetField(330000172, null);
                double orgRedovisatAvYear = GetField(330000174, null);
                // One percent for the whole page, unlike the per-row percent on worksheet 1212.
                double procent = GetField(330000012, null) / 100.0;

                // Rows start at remainder 3, so column 4 is the date (f+1), 5 the base (f+2), 6
                // earlier depreciation (f+3), 0 this year (f+4), 1 the reduction and 2 the
                // remaining value.
                long column = fieldNo % 7;

                if (column <= 6 && column >= 0)
                {
                    switch (column)
                    {
                        case 4: // datum
                            // An eight-digit date gets the date check and anything else the year
                            // check. The row is recomputed either way, because the date drives the
                            // day factor.
                            if (IsDate(controlNo))
                            {
                                CheckDate(controlNo);
                            }
                            else
                            {
                                CheckYear(controlNo);
                            }

                            SetThisYearsAvskr(controlNo + 1, procent); // ny post

                            SetCalculateRow(controlNo + 1);

                            break;

                        case 5: // nr
                            SetThisYearsAvskr(controlNo, procent);
                            SetCalculateRow(controlNo);
                            break;

                        case 6: // forgpost
                            // Only warns; the row is still recalculated.
                            if (GetField(controlNo) > GetField(controlNo - 1))
                            {
                                QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", QuickMessage.Image.Warning);
                            }

                            SetThisYearsAvskr(controlNo - 1, procent);
                            SetCalculateRow(controlNo - 1);
                            break;

                        case 0:
                            // allowLess keeps a typed amount below the computed one. A higher one
                            // is replaced by the computed amount, limited by the remaining base.
                            SetThisYearsAvskr(controlNo - 2, procent, true);
                            SetCalculateRow(controlNo - 2);
                            break;
                    }
                }

                // summan
                SetField(330000170, GetLoopValues(330000019, 330000152, 7));
                SetField(330000171, GetLoopValues(330000020, 330000153, 7));
                SetField(330000172, GetLoopValues(330000021, 330000154, 7));
                SetField(330000173, GetLoopValues(330000022, 330000155, 7));
                SetField(330000174, GetLoopValues(330000023, 330000156, 7));


                if (orgAnskrest != GetField(330000173) ||
                    orgAvyrest != GetField(330000172) ||
                    orgRedovisatAvYear != GetField(330000174))
                {
                    // Only one of forms 137 and 202 is re-summed, with 137 taking precedence; 187
                    // and 188 are handled independently.
                    if (FormExist(137))
                    {
                        SumLinkedForms(137, 330, false);
                    }
                    else if (FormExist(202))
                    {
                        SumLinkedForms(202, 330, false);
                    }

                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 330, false);
                    }

                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 330, false);
                    }
                }
            }

            switch (controlNo)
            {
                // A new account year or percent affects every row, so UpdatePage(false) recomputes
                // all of them and overrides lower typed amounts.
                case 330000006:
                    CheckRYear(controlNo); // Raken&aring;r och multform
                    UpdatePage(false);
                    break;

                case 330000012:
                    UpdatePage(false);
                    break;
                                
                case 330000183:
                    CheckPercent(controlNo);
                    break;
            }

            return (0);
        }

        /// <summary>
        /// gets a factor based on the number of days in the account year
        /// </summary>
        public double GetDayFactor(long controlNo)
        {
            string accountYear = GetXField(330000006, null);
            bool isKalendarYear;

            // An empty account year is treated as a calendar year.
            if (accountYear.Length == 0)
            {
                isKalendarYear = true;
            }
            else
            {
                isKalendarYear = IsKalendarYear(accountYear);
            }

            if (IsDate(controlNo))
            {
                bool checkPass = true;

                string anskDate = GetXField(controlNo, null).Replace("-", "").Replace("-", "");

                // anta det aktuella aret for att verifiera datumet
                string year = "2012";

                // prefix is the year part and suffix the month and day. anskYear moves that month
                // and day into the fixed reference year above, and kalYear is that year's last
                // day.
                string prefix = anskDate.Substring(0, 4);
                string suffix = anskDate.Substring(4, 4);

                string anskYear = year + suffix;
                string kalYear = year + "1231";

                // A calendar-year date whose year lies after the reference year is warned about
                // and gets no partial-year factor.
                if (isKalendarYear && FormatString.StringToDouble(prefix) > FormatString.StringToDouble(year))
                {
                    QuickMessage.Show("Det angivna datumet gäller för ett kommande kalenderår", QuickMessage.Image.Warning);
                    checkPass = false;
                }

                if (accountYear.Length != 0)
                {
                    // Substring(9, 8) is the end date of a start-dash-end account year. A later
                    // acquisition date gets this warning only outside UpdatePage.
                    if (checkPass && showNormalWarning && !isKalendarYear && FormatString.StringToDouble(anskDate) > FormatString.StringToDouble(GetXField(330000006, null).Substring(9, 8)))
                    {
                        QuickMessage.Show("Det angivna datumet gäller för ett kommande räkenskapsår", QuickMessage.Image.Warning);
                        checkPass = false;
                    }
                }

                // During UpdatePage the same condition gives a single summary warning per pass,
                // guarded by WarningShowed.
                if (accountYear.Length != 0 && !WarningShowed && !showNormalWarning && !isKalendarYear && FormatString.StringToDouble(anskDate) > FormatString.StringToDouble(GetXField(330000006, null).Substring(9, 8)))
                {
                    QuickMessage.Show("Ett eller flera anskaffningsdatum på blankett 1233 gäller för kommande räkenskapsår", QuickMessage.Image.Warning);
                    WarningShowed = true;
                }

                if (checkPass)
                {
                    // Partial calendar year: the factor runs from the acquisition date to year
                    // end, but only when the date lies in the reference year.
                    if (isKalendarYear && prefix == year)
                    {
                        return Date.GetExactAccountYearLength(anskYear, kalYear);
                    }
                    else if (!isKalendarYear &&
                             FormatString.StringToDouble(anskDate) >= FormatString.StringToDouble(GetXField(330000006, null).Substring(0, 8)) &&
                             FormatString.StringToDouble(anskDate) <= FormatString.StringToDouble(GetXField(330000006, null).Substring(9, 8)))
                    {
                        return Date.GetExactAccountYearLength(anskDate, GetXField(330000006, null).Substring(9, 8));
                    }
                }
            }
                       
            // Missing dates, failed checks and dates outside the year fall through to a full-year
            // factor: 1.0 for a calendar year, otherwise the length factor of the whole account
            // year.
            if (isKalendarYear)
            {
                return (1.0); // aktuellt ar/heltal
            }
            else
            {                
                return Date.GetExactAccountYearLength(GetXField(330000006, null));
            }
        }

        /// <summary>
        /// check if a date is set in controlNO
        /// </summary>
        public bool IsDate(long controlNo)
        {
            // Dashes are removed before counting, so a date written with or without separators has
            // length 8, while a bare four-digit year does not.
            string field = GetXField(controlNo, null).Replace("-", "").Replace("-", "");

            if (field.Length == 8)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// sets the value of redovisat avskrivning for this year
        /// </summary>
        public void SetThisYearsAvskr(long controlNo, double v)
        {
            SetThisYearsAvskr(controlNo, v, false);
        }

        /// <summary>
        /// Writes RoundAvskr(base × v × day factor of the date at controlNo−1) into controlNo+2, as
        /// MinValue of that and base minus earlier depreciation (controlNo+1). For example, base
        /// 100000, v 0.3, factor 1.0 and earlier 80000 compare 30000 with 20000.
        /// </summary>
        public void SetThisYearsAvskr(long controlNo, double v, bool allowLess)
        {
            double restAtt = CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1));

            // sätter honom
            double avskr = CTMath.RoundAvskr(GetField(controlNo) * v * GetDayFactor(controlNo - 1));

            // With allowLess, a current value below the computed amount is left in place and the
            // row ends here.
            if (allowLess && GetField(controlNo + 2) < avskr)
            {
                SetField(controlNo + 2, GetField(controlNo + 2));
                return;
            }

            SetField(controlNo + 2, CTMath.MinValue(avskr, restAtt));
        }

        /// <summary>
        /// sets the value in the last row for an account row
        /// </summary>
        public void SetCalculateRow(long controlNo)
        {
            // A negative base gets the reduction as earlier plus this year, with the remainder as
            // base minus that, without PosValue.
            if (GetField(controlNo) < 0)
            {
                SetField(controlNo + 3, GetField(controlNo + 1) + GetField(controlNo + 2)); // minskande restvärde
                SetField(controlNo + 4, GetField(controlNo) - GetField(controlNo + 3)); // okvarstående restvärde
            }
            else
            {
                // Otherwise, for example, base 10000, earlier 7000 and this year 5000 give
                // MinValue(10000, 12000) as the reduction and PosValue(10000 minus it) as the
                // remainder.
                SetField(controlNo + 3, CTMath.MinValue(GetField(controlNo), GetField(controlNo + 1) + GetField(controlNo + 2)));// minskande restvärde
                SetField(controlNo + 4, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 3))); // okvarstående restvärde
            }
        }

        /// <summary>
        /// updates this form when it changes
        /// </summary>
        public void UpdatePage(bool allowLess = true)
        {
            long first = 330000017;
            long last = 330000151;
            double percent = GetField(330000012) / 100.0;

            // Switches GetDayFactor to the one-time summary warning for this pass.
            showNormalWarning = false;

            // f runs 330000017, 330000024, …, 330000150 (20 rows); f+2 is each row's base.
            for (; first < last; first += 7)
            {
                SetThisYearsAvskr(first + 2, percent, allowLess);
                SetCalculateRow(first + 2);
            }

            // Restoring both flags lets the next edit warn per date and the next pass warn once
            // again.
            showNormalWarning = true;
            WarningShowed = false;

            // summor
            SetField(330000170, GetLoopValues(330000019, 330000152, 7));
            SetField(330000171, GetLoopValues(330000020, 330000153, 7));
            SetField(330000172, GetLoopValues(330000021, 330000154, 7));
            SetField(330000173, GetLoopValues(330000022, 330000155, 7));
            SetField(330000174, GetLoopValues(330000023, 330000156, 7));
        }
         
        private bool IsConnectedToNE()
        {
            // Only the first instance of form 187 is checked.
            return FormModel.IsLinkedTo(FormNo, GetMultNo(), 187, GetFirstMultNoInForm(187));
        }

        private bool IsConnectedToNEA()
        {
            // Stops at the first linked form-188 instance and records it in multNoNEA; the walk
            // ends when GetNextMultNoInForm yields 0.
            bool isConnected = false;
            long currentForm = 188;
            long currentMultNo = GetFirstMultNoInForm(currentForm);

            while (currentMultNo != 0)
            {
                if (FormModel.IsLinkedTo(FormNo, GetMultNo(), currentForm, currentMultNo))
                {
                    isConnected = true;
                    multNoNEA = currentMultNo;
                    break;
                }

                currentMultNo = GetNextMultNoInForm(currentForm, currentMultNo);
            }
            
            return isConnected;
        }

        private void UpdateRakenForInk1()
        {
            // A value the user changed is never overwritten.
            if (!IsUserChangedField(330000006))
            {
                bool connectedToNE = IsConnectedToNE();
                bool connectedToNEA = IsConnectedToNEA();

                if (connectedToNE || connectedToNEA)
                {
                    // default
                    string rakenar = "20120101-20121231";

                    // Dates of the 187 instance are used only while its field 187000010 is unset;
                    // stripping dashes gives the start-dash-end form GetDayFactor slices.
                    if (connectedToNE && !IsXSet(187000010, GetFirstMultNoInForm(187)))
                    {
                        long currentMultNo = GetFirstMultNoInForm(187);
                        string date1 = GetXField(187000012, currentMultNo).Replace("-", "");
                        string date2 = GetXField(187000013, currentMultNo).Replace("-", "");

                        rakenar = date1 + "-" + date2;
                    }

                    // Runs after the 187 block, so a qualifying 188 instance wins when both apply.
                    if (connectedToNEA && !IsXSet(188000010, multNoNEA))
                    {
                        string date1 = GetXField(188000012, multNoNEA).Replace("-", "");
                        string date2 = GetXField(188000013, multNoNEA).Replace("-", "");

                        rakenar = date1 + "-" + date2;
                    }

                    // A length of 1 means both dates were empty (only the dash remains), and the
                    // field is then not written.
                    if (rakenar.Length > 1)
                    {
                        SetField(330000006, rakenar);
                    }
                }
                else
                {
                    // Without links, the default is written and then replaced by AppData.RakenAr
                    // when that is non-empty.
                    SetField(330000006, "20120101-20121231");

                    // overskriv med ArsRaken om den används
                    if (WinSkattMain.Instance.AppData.RakenAr.Length != 0)
                    {
                        SetField(330000006, WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
    }
}
