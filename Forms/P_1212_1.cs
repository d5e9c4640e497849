/*
 * Maintains worksheet 1212, a grid of 19 depreciation rows of seven fields each, starting at field
 * 505000010, with per-row sums in 505000160–505000178 and five totals. PreProcessForm first
 * settles the account-year field 505000006. On main form 102 it may take it from linked forms 187
 * or 188; otherwise it copies AppData.RakenAr. SumAll then recomputes every row from that year.
 * ProcessControl recomputes only the edited row and refreshes the totals. When the totals moved,
 * it re-sums existing forms 187 and 188. SetThisYearsAvskr is the row calculation shared by both
 * paths, and IsConnectedToNEA leaves the matched instance in multNoNEA for UpdateRakenForInk1.
 */
using System;
using System.Linq;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using System.Windows.Controls;
using WinSkattMainClass;

namespace Forms
{
    public class P_1212_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Instance number of the first linked form-188 instance; written only by IsConnectedToNEA
        /// and read by UpdateRakenForInk1 right after that call, so it is meaningful only when that
        /// call returned true.
        /// </summary>
        private long multNoNEA;

        public P_1212_1(long pageNo, long multNo)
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

            // On main form 102 the account year is derived from linked forms and stays editable;
            // on any other main form it mirrors AppData.RakenAr and is locked.
            if (GetMainForm() == 102)
            {
                UpdateRakenForInk1();
                SetReadOnlyOnControl(505000006, false, false);
            }
            else
            {
                SetField(505000006, WinSkattMain.Instance.AppData.RakenAr);
                SetReadOnlyOnControl(505000006, true, true);
            }

            // Runs after the account year is settled, because every row's depreciation uses that
            // year's length factor.
            SumAll();

            // dont disable controls on farprocess, the whole page will get disabled after preprocess
            if (!IsFarProcess)
            {
                // enable sum-controls if 1212 is linked to NE:s and/or NEA:s
                if (GetMainForm() == 102 &&
                    (IsLinked(187, 505) ||
                     IsLinked(188, 505)))
                {
                    EnableControls(true, 505000889, 505000890); // enable ANSKREST og AVYTREST
                }
                else
                {
                    EnableControls(false, 505000889, 505000890); // disable ANSKREST og AVYTREST
                }

                // visa nollställningsknapp for if this form is linked to NE og NEA
                TextBox resetButton = (GetControlObject(505000183, null) as TextBox);
                // Visibility depends only on the links, whereas enabling the sum controls above
                // also requires main form 102.
                if (IsLinked(187, 505) || IsLinked(188, 505))
                {
                    resetButton.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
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

            // Fields 10–142 span the 19 rows, the last running from 136 to 142. The three totals
            // are read first so that linked forms are re-summed only on a real change.
            if (fieldNo <= 142 && fieldNo >= 10)
            {
                double orgAnskrest = GetField(505000145, null);
                double orgAvyrest = GetField(505000146, null);
                double orgAvtremanad = GetField(505000179);

                // Every row starts at a field with remainder 3, so the remainder names the column:
                // 4 date, 5 percent, 6 base, 0 earlier years' depreciation, 1 this year, 2
                // remaining. Edits in columns 2 and 3 only refresh the totals.
                long column = fieldNo % 7;

                if (column <= 6 && column >= 0)
                {
                    switch (column)
                    {
                        case 4: // datum
                            CheckYear(controlNo);
                            // The entry is compared numerically with 1990. A later year only warns
                            // and changes nothing.
                            if (FormatString.StringToDouble(GetXField(controlNo)) > FormatString.StringToDouble("1990"))
                            {
                                QuickMessage.Show("Bilaga 1212 beräknar avskrivningar före 1 juli 1990.\nÅret du angav är efter 1990.", QuickMessage.Image.Warning);
                            }

                            break;

                        case 5: // nr
                            SetThisYearsAvskr(controlNo + 1);

                            // The percent field of row k is 12+7k, so (14+7k)/7−2 gives k; for
                            // example field 19 gives row 1.
                            long sumRow0 = ((fieldNo + 2) / 7) - 2;
                            SetField(505000160 + sumRow0, GetField(controlNo + 2) + GetField(controlNo + 3));
                            SetField(controlNo + 4, CTMath.PosValue(GetField(controlNo + 1) - GetField(controlNo + 2) - GetField(controlNo + 3)));

                            break;

                        case 6: // forgpost
                            SetThisYearsAvskr(controlNo);

                            // The base field of row k is 13+7k, so (14+7k)/7−2 gives k again.
                            long sumRow1 = ((fieldNo + 1) / 7) - 2;
                            SetField(505000160 + sumRow1, GetField(controlNo + 1) + GetField(controlNo + 2));
                            SetField(controlNo + 3, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1) - GetField(controlNo + 2)));
                            break;

                        case 0:
                            // Only warns; the row is still recalculated below.
                            if (GetField(controlNo) > GetField(controlNo - 1))
                            {
                                QuickMessage.Show("Tidigare års avskrivningar är större än avskrivningsunderlaget", QuickMessage.Image.Warning);
                            }

                            SetThisYearsAvskr(controlNo - 1);

                            // Earlier depreciation of row k sits in field 14+7k; for example field
                            // 21 gives 3−2 = row 1.
                            long sumRow = (fieldNo / 7) - 2;
                            SetField(505000160 + sumRow, GetField(controlNo) + GetField(controlNo + 1));
                            SetField(controlNo + 2, CTMath.PosValue(GetField(controlNo - 1) - GetField(controlNo) - GetField(controlNo + 1)));
                            break;

                        case 1:
                            // A typed current-year amount is kept when it is at most the computed
                            // maximum, and lowered to it otherwise. For example, base 10000, 25
                            // percent, factor 1.0 and earlier 2000 give MinValue(RoundAvskr(2500),
                            // 8000), so an entry of 4000 is replaced while 1500 stays.
                            double restAtt = GetField(controlNo);

                            double okande = 1.0;
                            // With no account year the factor stays 1.0, and no calendar-year
                            // check is made here, unlike SetThisYearsAvskr.
                            if (GetXField(505000006, null) != "")
                            {
                                okande = Date.GetExactAccountYearLength(GetXField(505000006, null));
                            }

                            double procent = GetField(controlNo - 3) / 100.0 * okande;
                            double remainingBase = CTMath.PosValue(GetField(controlNo - 2) - GetField(controlNo - 1));
                            double avskr = CTMath.MinValue(CTMath.RoundAvskr(GetField(controlNo - 2) * procent), remainingBase);

                            if (restAtt > avskr)
                            {
                                SetField(controlNo, avskr);
                            }

                            long sumRow2 = ((fieldNo - 1) / 7) - 2;
                            SetField(505000160 + sumRow2, GetField(controlNo - 1) + GetField(controlNo));
                            SetField(controlNo + 1, CTMath.PosValue(GetField(controlNo - 2) - GetField(controlNo - 1) - GetField(controlNo)));
                            break;
                    }
                }

                // summan
                SetField(505000143, GetLoopValues(505000013, 505000139, 7));
                SetField(505000144, GetLoopValues(505000014, 505000140, 7));
                SetField(505000145, GetLoopValues(505000015, 505000141, 7));
                SetField(505000146, GetLoopValues(505000016, 505000142, 7));
                SetField(505000179, GetLoopValues(505000160, 505000178, 1));

                // Forms 187 and 188 are re-summed only if one of the three snapshotted totals
                // differs after the refresh.
                if (orgAnskrest != GetField(505000145) ||
                    orgAvyrest != GetField(505000146) ||
                    orgAvtremanad != GetField(505000179))
                {
                    if (FormExist(187))
                    {
                        SumLinkedForms(187, 505, false);
                    }

                    if (FormExist(188))
                    {
                        SumLinkedForms(188, 505, false);
                    }
                }
            }

            switch (controlNo)
            {
                // Field 6 lies outside the row range, so only this switch handles it. A new
                // account year changes every row's factor, hence SumAll.
                case 505000006:
                    CheckRYear(controlNo); // Raken&aring;r och multform
                    SumAll();
                    break;
                                
                case 505000183:
                    CheckPercent(controlNo);
                    break;
            }

            return (0);
        }

        /// <summary>
        /// Writes this year's depreciation for the row whose base is controlNo. The amount is the
        /// percent at controlNo−1 times the year-length factor, limited by base minus earlier
        /// depreciation (controlNo+1), and is stored in controlNo+2.
        /// </summary>
        public void SetThisYearsAvskr(long controlNo)
        {
            double procent;

            if (GetXField(505000006, null).Length != 0)
            {
                procent = GetField(controlNo - 1) / 100.0 * Date.GetExactAccountYearLength(GetXField(505000006, null));
            }
            else
            {
                // With no account year, the factor comes from the same default period string that
                // UpdateRakenForInk1 writes.
                procent = GetField(controlNo - 1) / 100.0 * Date.GetExactAccountYearLength("20120101-20121231");
            }
            
            // A calendar account year replaces the factor computed above with the plain percent.
            if (IsKalendarYear(GetXField(505000006, null)))
            {
                procent = GetField(controlNo - 1) / 100.0; // aktuellt ar/heltal
            }

            double remainingBase = CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1));

            // sätter honom
            SetField(controlNo + 2, CTMath.MinValue(CTMath.RoundAvskr(GetField(controlNo) * procent), remainingBase));
        }

        /// <summary>
        /// recalculates every row and sums the page
        /// </summary>
        public override void SumAll()
        {
            long first = 505000010;
            long last = 505000137;
            int row = 0;

            // f runs 505000010, 505000017, …, 505000136 (19 rows). row advances in step, so
            // 505000160+row is that row's sum field.
            for (; first < last; first += 7)
            {
                SetThisYearsAvskr(first + 3);

                SetField(505000160 + row, GetField(first + 4) + GetField(first + 5));
                SetField(first + 6, CTMath.PosValue(GetField(first + 3) - GetField(first + 4) - GetField(first + 5)));

                row++;
            }

            // summor
            SetField(505000143, GetLoopValues(505000013, 505000139, 7));
            SetField(505000144, GetLoopValues(505000014, 505000140, 7));
            SetField(505000145, GetLoopValues(505000015, 505000141, 7));
            SetField(505000146, GetLoopValues(505000016, 505000142, 7));
            SetField(505000179, GetLoopValues(505000160, 505000178, 1));
        }

        private bool IsConnectedToNE()
        {
            // Only the first instance of form 187 is checked.
            return FormModel.IsLinkedTo(FormNo, GetMultNo(), 187, GetFirstMultNoInForm(187));
        }

        private bool IsConnectedToNEA()
        {
            // Walks the form-188 instances until GetNextMultNoInForm yields 0 and stops at the
            // first linked one. If none is linked, multNoNEA keeps its old value, but the result
            // is false.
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
            if (!IsUserChangedField(505000006))
            {

                bool connectedToNE = IsConnectedToNE();
                bool connectedToNEA = IsConnectedToNEA();

                if (connectedToNE || connectedToNEA)
                {
                    // default
                    string rakenar = "20120101-20121231";

                    // The 187 instance's dates are used only while its field 187000010 is unset.
                    // Dashes are stripped so the result has the start-dash-end form.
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

                    // The concatenation always contains the dash, so a length of 1 means both
                    // dates were empty. The field is then left unchanged.
                    if (rakenar.Length > 1)
                    {
                        SetField(505000006, rakenar);
                    }
                }
                else
                {
                    // Without links, the default is written first and then replaced by
                    // AppData.RakenAr when that is non-empty.
                    SetField(505000006, "20120101-20121231");

                    // overskriv med ArsRaken om den används
                    if (WinSkattMain.Instance.AppData.RakenAr.Length != 0)
                    {
                        SetField(505000006, WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
    }
}
