/*
 * Computes depreciation figures for form 526 and keeps its accounting-year field 526000006 in step
 * with linked forms. Three parts work together: a residual-value calculation (010–016), a five-row
 * schedule (base controls 020, 030, 040, 050, 060) whose percentages fall by 20 per row, and the
 * lowest allowed residual value in 526000083. PreProcessForm sets the year, recalculates through
 * SumAll and takes a snapshot of 104, 114 and 013. ProcessControl sends each changed control to
 * its recalculation, then sums linked forms 187 and 188 only when a snapshotted field moved.
 * ProcessRow ends by calling SetLowestValue, so every row recalculation also refreshes 083.
 */
using System;
using System.Linq;
using CoreMain;
using CoreCommonTypes;
using CoreUtilities;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CommonWinSkattFunctions;
using WinSkattInfo;
using WinSkattMainClass;

namespace Forms
{
    public class P_1200F_1 : WinSkattFormWorksheet // Name of form.
    {
        /// <summary>
        /// Set by IsConnectedToNEA to the first linked multiple of form 188, then read by
        /// UpdateRakenForInk1; it is only meaningful after IsConnectedToNEA has returned true.
        /// </summary>
        private long multNoNEA = 0;
        /// <summary>
        /// Snapshot of 104, 114 and 013 from the last load or processed change, used to detect real
        /// changes in ProcessControl.
        /// </summary>
        private double last104 = 0;
        private double last114 = 0;
        private double last013 = 0;

        /// <summary>
        /// Meta.
        /// </summary>
        public P_1200F_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        #region Eventhandlers

        /// <summary>
        /// Is always fired before the form is loaded. (Optional: You don't have to overload the method.)
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PreProcessForm()
        {
            // Enable the use of the base form's preprocess method, which sets variable for use in the
            //  ProcessControl method call below:
            base.PreProcessForm();
            
            // Under main form 102 the year comes from linked NE/NEA forms and stays editable;
            // otherwise it is copied from application data and locked.
            if (GetMainForm() == 102)
            {
                // Leta efter NE och NEA med olika rak år och ändra RakenAr på blankett för det senast medskickade (dvs blankett som är ej readonly)
                UpdateRakenForInk1();

                SetReadOnlyOnControl(526000006, false, false);
            }
            else
            {
                SetField(526000006, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
                SetReadOnlyOnControl(526000006, true, true);
            }
            // Runs after the year is set because the percentages and the 016 factor depend on the
            // year's length.
            SumAll();

            // The snapshot is taken after SumAll, so the first edit pushes totals to linked forms
            // only when it actually changes one of these fields.
            last104 = GetField(526000104);
            last114 = GetField(526000114);
            last013 = GetField(526000013);

            // The menu for 084 gets its items from ProcessDynamicContextPopUpMenuItems and its
            // action from ProcessRightMouseButtonDown.
            InitializePopupMenu(526000084);

            return 0;
        }

        /// <summary>
        /// Is always fired after form is loaded. (Optional: You don't have to overload the method.)
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PostProcessForm()
        {
            // Enable the use of the base form's postprocess method:
            base.PostProcessForm();

            return 0;
        }
        
        /// <summary>
        /// Fires always when a value changes in a control.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessControl(long controlNo)
        {
            // Enable the use of the base form's processControl method:
            base.ProcessControl(controlNo);

            // These values are the ones recorded after the previous processed change, so that
            // NE/NEA totals are pushed only when 526000104, 526000114 or 526000013 actually changed.
            double old104 = last104;
            double old114 = last114;
            double old013 = last013;

            switch (controlNo)
            {
                case 526000006:
                    CheckRYear(controlNo);
                    SumAll();
                    break;
                case 526000010:
                case 526000011:
                    // 011 also feeds the first schedule row's input 020, which is recomputed at
                    // once and locked while 011 is non-zero.
                    SetField(526000020, GetField(526000011)); // sätt i raden för ack avskrivning här
                    ProcessRow(526000020);
                    if (GetField(526000011) == 0)
                    {
                        SetReadOnlyOnControl(526000020, false);
                    }
                    else
                    {
                        SetReadOnlyOnControl(526000020, true, true);
                    }

                    // 015 = 010 + 011 − 012 − 013 − 014, floored at zero; for example 100000 +
                    // 20000 − 10000 − 0 − 0 gives 110000.
                    SetField(526000015, CTMath.PosValue(GetField(526000010) + GetField(526000011) - GetField(526000012) - GetField(526000013) - GetField(526000014)));

                    string rakenAr = GetXField(526000006);
                    double avdrarsfactor = 1.0;
                    // Only a 17-character period such as "20120101-20121231" is passed to
                    // GetExactAccountYearLength; anything else keeps the factor at 1.
                    if (rakenAr.Length == 17) // Undvik att köra i beräkningsmotorn
                    {
                        avdrarsfactor = CoreCommonTypes.Date.GetExactAccountYearLength(rakenAr);
                    }
                    // The constant is 1 − 0.30 × factor, so a factor of 1 gives 0.70.
                    ConstMultiply(526000016, 526000015, 1 - (0.30 * avdrarsfactor));
                    SetLowestValue();

                    break;
                case 526000012:
                case 526000013:
                case 526000014:
                    SetField(526000015, CTMath.PosValue(GetField(526000010) + GetField(526000011) - GetField(526000012) - GetField(526000013) - GetField(526000014)));

                    // Same 015/016 recalculation as the 010/011 case, repeated here because these
                    // controls also drive 021.
                    rakenAr = GetXField(526000006);
                    avdrarsfactor = 1.0;
                    if (rakenAr.Length == 17) // Undvik att köra i beräkningsmotorn
                    {
                        avdrarsfactor = CoreCommonTypes.Date.GetExactAccountYearLength(rakenAr);
                    }
                    ConstMultiply(526000016, 526000015, 1 - (0.30 * avdrarsfactor));
                    SetLowestValue();
                    
                    if (GetField(526000012) == 0 && GetField(526000014) == 0)
                    {
                        SetReadOnlyOnControl(526000021, false);
                    }
                    else
                    {
                        SetReadOnlyOnControl(526000021, true, true);
                    }

                    // The sum of 012 and 014 on this multiple becomes the first row's deduction,
                    // and row 020 is then recomputed.
                    SetField(526000021, GetField(526000012, MultNo) + GetField(526000014, MultNo), MultNo);
                    ProcessRow(526000020);
                    break;
                case 526000017:
                    SetLowestValue();
                    break;
                case 526000020:
                case 526000021:
                case 526000022:
                case 526000023:
                case 526000024:
                    ProcessRow(526000020);
                    break;
                case 526000030:
                case 526000031:
                case 526000032:
                case 526000034:
                    ProcessRow(526000030);
                    break;
                case 526000040:
                case 526000041:
                case 526000042:
                case 526000044:
                    ProcessRow(526000040);
                    break;
                case 526000050:
                case 526000051:
                case 526000052:
                case 526000054:
                    ProcessRow(526000050);
                    break;
                case 526000060:
                case 526000061:
                case 526000062:
                case 526000064:
                    ProcessRow(526000060);
                    break;
                case 526000033:
                    // A changed percentage cascades down the rows, each 20 lower and floored at 0;
                    // for example 033 = 50 gives 043 = 30, 053 = 10 and 063 = 0.
                    SetField(526000043, CTMath.PosValue(GetField(526000033) - 20));
                    SetField(526000053, CTMath.PosValue(GetField(526000043) - 20));
                    SetField(526000063, CTMath.PosValue(GetField(526000053) - 20));
                    ProcessRow(526000030);
                    ProcessRow(526000040);
                    ProcessRow(526000050);
                    ProcessRow(526000060);
                    break;
                case 526000043:
                    SetField(526000053, CTMath.PosValue(GetField(526000043) - 20));
                    SetField(526000063, CTMath.PosValue(GetField(526000053) - 20));
                    ProcessRow(526000040);
                    ProcessRow(526000050);
                    ProcessRow(526000060);
                    break;
                case 526000053:
                    SetField(526000063, CTMath.PosValue(GetField(526000053) - 20));
                    ProcessRow(526000050);
                    ProcessRow(526000060);
                    break;
                case 526000063:
                    ProcessRow(526000060);
                    break;
                case 526000084:
                    // A value below the minimum only raises a warning; it is still copied into
                    // 104.
                    if (GetField(526000084) < GetField(526000083))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Angivet skattemässigt restvärde understiger lägsta tillåtna skattemässiga restvärde.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                    }
                    SetField(526000104, GetField(526000084));
                    // 114 = 094 − 104, floored at zero.
                    SetField(526000114, CTMath.PosValue(GetField(526000094) - GetField(526000104)));
                    break;
                case 526000094:
                case 526000104:
                    SetField(526000114, CTMath.PosValue(GetField(526000094) - GetField(526000104)));
                    break;
                case 526000154:
                case 526000164:
                    // Unlike the other differences, 174 is not floored and may be negative.
                    SetField(526000174, GetField(526000154) - GetField(526000164));
                    break;
                default:
                    break;
            }

            // Compares against values from before this change; the switch above may have changed
            // any of the three fields.
            if (old104 != GetField(526000104) || old114 != GetField(526000114) || old013 != GetField(526000013))
            {
                if (FormExist(187))
                {
                    SumLinkedForms(187, 526);
                }
                if (FormExist(188))
                {
                    SumLinkedForms(188, 526);
                }
            }

            // Refreshes the snapshot so the next change is compared with the current state.
            last104 = GetField(526000104);
            last114 = GetField(526000114);
            last013 = GetField(526000013);
            
            return 0;
        }
        
        /// <summary>
        /// Fires when the right mouse button is pressed.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The only handled choice resets 084 to the lowest allowed value and recomputes 104
            // and 114 as ProcessControl does. The snapshot is left untouched here, so the next
            // ProcessControl call sees the difference and sums the linked forms.
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 526000084:
                    SetField(526000084, GetField(526000083));
                    SetField(526000104, GetField(526000084));
                    SetField(526000114, CTMath.PosValue(GetField(526000094) - GetField(526000104)));
                    
                    break;
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Handles single ("minus") right click on a control.
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo) // Single minus click
        {
            // Null is returned for every control except 084.
            string[] popUpMenuItems = null;

            switch (controlNo)
            {
                case 526000084:
                    // The label shows the current 083 value with thousand separators, which is the
                    // value the right-click handler applies.
                    popUpMenuItems = new string[] { "Hämta lägsta tillåtna värde (" + CoreCommonTypes.FormatString.ThousandSeparator(GetField(526000083).ToString()) + ")" };
                    break;
            }

            return popUpMenuItems;
        }

        #endregion Eventhandlers

        /// <summary>
        /// Works on offsets from a row's base control: base+2 = base − (base+1), floored at zero,
        /// and base+4 comes from base+2 with the constant (base+3)/100. For row 020: 022 = 020 −
        /// 021, then 024 from 022 × 023/100. 074 is then rebuilt from 024, 034, …, 064 in steps of
        /// 10.
        /// </summary>
        public void ProcessRow(long controlNo)
        {
            SetField(controlNo + 2, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1)));
            ConstMultiply(controlNo + 4, controlNo + 2, (GetField(controlNo + 3) / 100));

            SetField(526000074, GetLoopValues(526000024, 526000064, 10));
            
            SetLowestValue();
        }

        /// <summary>
        /// Writes the lowest allowed residual value to 083 and compares it with 016 and the
        /// schedule total 074.
        /// </summary>
        public void SetLowestValue()
        {
            double belopp = 0;
            double field016 = GetField(526000016);
            double field074 = GetField(526000074);

            // With 017 checked, the result is 016 alone; a zero 016 with non-zero 010 is shown as
            // an explicit 0.
            if (IsXSet(526000017))
            {
                belopp = field016;
                if ((field016 == 0) && (GetField(526000010) != 0))
                {
                    belopp = 0;
                    SetShowZero(true, 526000083);
                }
            }
            else
            {
                // Otherwise the smaller of 016 and 074 is taken; for example 016 = 77000 and 074 =
                // 60000 give 60000. A zero in either forces 0, shown explicitly.
                if ( ( field016 >= 0 ) && ( field074 >= 0 ) ) // Då är field016 = 0 om 1400 eller 1100 inte ekryssad
                {
                    belopp = CTMath.MinValue(field016, field074);
                }
                if ((field016 == 0) || (field074 == 0))
                {
                    belopp = 0;
                    SetShowZero(true, 526000083);
                }
            }
            // If either value is negative and neither is zero, belopp keeps its initial 0.
            SetField(526000083, belopp);
        }

        public override void SumAll()
        {
            string rakenAr = GetXField(526000006);
            double avdrarsfactor = CoreCommonTypes.Date.GetExactAccountYearLength(rakenAr);
            // The factor is reset to 1 only when the year field is empty and IsKalendarYear is
            // false for it; the length lookup still runs first on the empty string.
            if (IsKalendarYear(rakenAr) == false && rakenAr.Length == 0)
            {
                avdrarsfactor = 1;
            }

            // The first percentage is 100 − 20 × factor; with factor 1 the rows get 80, 60, 40, 20
            // and 0.
            SetField(526000023, 100 - (20 * avdrarsfactor));
            SetField(526000033, CTMath.PosValue(GetField(526000023) - 20));
            SetField(526000043, CTMath.PosValue(GetField(526000033) - 20));
            SetField(526000053, CTMath.PosValue(GetField(526000043) - 20));
            SetField(526000063, CTMath.PosValue(GetField(526000053) - 20));

            ConstMultiply(526000016, 526000015, 1 - (0.30 * avdrarsfactor));
            // Rows run top to bottom; each ProcessRow call rebuilds 074, so the total is complete
            // only after row 060.
            ProcessRow(526000020);
            ProcessRow(526000030);
            ProcessRow(526000040);
            ProcessRow(526000050);
            ProcessRow(526000060);
        }

        private bool IsConnectedToNE()
        {
            // Only the first multiple of form 187 is checked for a link.
            return FormModel.IsLinkedTo(FormNo, MultNo, 187, GetFirstMultNoInForm(187));
        }

        private bool IsConnectedToNEA()
        {
            // Tillåter flera NEA
            long formToLook = 188;
            long multNoToLook = GetFirstMultNoInForm(formToLook);
            bool connected = false;

            // Walks the multiples of form 188 until GetNextMultNoInForm returns 0, stopping at the
            // first linked one.
            while (multNoToLook != 0)
            {
                if (FormModel.IsLinkedTo(FormNo, MultNo, formToLook, multNoToLook))
                {
                    connected = true;
                    this.multNoNEA = multNoToLook;
                    break;
                }

                multNoToLook = GetNextMultNoInForm(formToLook, multNoToLook);
            }

            return connected;
        }

        private void UpdateRakenForInk1()
        {
            // A year the user typed is never overwritten.
            if (!IsUserChangedField(526000006))
            {
                bool connectedToNE = IsConnectedToNE();
                bool connectedToNEA = IsConnectedToNEA();

                if (connectedToNE || connectedToNEA)
                {
                    // Fallback period, used when no linked form supplies dates.
                    string toFill = "20120101-20121231";

                    // NE dates are used when 187000010 is not X-set; NEA is checked afterwards, so
                    // its dates win when both apply.
                    if (connectedToNE && !IsXSet(187000010, GetFirstMultNoInForm(187)))
                    {
                        long firstMultNo = GetFirstMultNoInForm(187);
                        // Dashes are stripped from each date before joining them with "-", which
                        // gives the 17-character form that ProcessControl checks for.
                        string from = GetXField(187000012, firstMultNo).Replace("-", "");
                        string to = GetXField(187000013, firstMultNo).Replace("-", "");

                        toFill = from + "-" + to;
                    }

                    if (connectedToNEA && !IsXSet(188000010, multNoNEA))
                    {
                        string from = GetXField(188000012, multNoNEA).Replace("-", "");
                        string to = GetXField(188000013, multNoNEA).Replace("-", "");

                        toFill = from + "-" + to;
                    }
                    
                    if (toFill.Length > 1)
                    {
                        SetField(526000006, toFill);
                    }
                }
                else
                {
                    // Without links the fixed period is written first and replaced by the
                    // application's year when that is non-empty.
                    SetField(526000006, "20120101-20121231");
                    if (WinSkattMain.Instance.AppData.RakenAr.Length > 0)
                    {
                        SetField(526000006, WinSkattMain.Instance.AppData.RakenAr);
                    }
                }
            }
        }
    }
}
