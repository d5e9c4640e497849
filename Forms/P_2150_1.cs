/*
 * Keeps this worksheet's derived totals current. PreProcessForm writes a default into 354000009
 * when the three period fields are empty. When the accounting year's start and end fall in
 * different calendar years, it also fills the start and end fields. ProcessControl reruns SumAll
 * whenever a period field or one of the amount fields it lists changes. SumAll reads those amount
 * fields as three group sums and writes 354000044, 354000104 and 354000120. It computes and locks
 * 354000070 only while IsXSet reports 354000069 set. The Disable/Enable helpers lock or unlock the
 * amount fields SumAll reads (apart from 354000069) and a separate group 354000130–354000133.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattMainClass;
using CoreSharedResources.Dialogs;
using CoreFileSerializer;

namespace Forms
{
    public class P_2150_1 : WinSkattFormWorksheet 
    {
        public P_2150_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            
        }

        /// <summary>
        /// Runs the base preparation first and returns its status unchanged; the steps below only
        /// adjust field values on top of it.
        /// </summary>
        public override int PreProcessForm()
        {
            int returnStatus = base.PreProcessForm();

            // The default is written only when all three of 354000009, 354000012 and 354000013 are
            // empty, so a form with any of them already filled keeps its values when reopened.
            if (base.GetXField(354000009, null).Length == 0 && base.GetXField(354000012, null).Length == 0 && base.GetXField(354000013, null).Length == 0)
            {
                base.SetField(354000009, "2012"); //Redan drift = 2012 som standard            
            }
            GetValueFromForm(1);GetValueFromForm(2);

            string rakenAr = WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr;
            string startDate = ""; string endDate = "";
            // Both strings start empty because ref arguments must be assigned before the call;
            // SplitDates fills them from the accounting-year string.
            Date.SplitDates(rakenAr, ref startDate, ref endDate);

            // Only the year parts are compared: a period whose start and end lie in different
            // calendar years enters the block below, while a period inside one calendar year
            // leaves the period fields alone.
            long yearStartDate = FormatString.StringToLong(CoreCommonTypes.Date.GetYearFromFullDate(startDate));
            long yearEndDate = FormatString.StringToLong(CoreCommonTypes.Date.GetYearFromFullDate(endDate));

            if (yearStartDate != yearEndDate)
            {
                // Each write is guarded by IsUserChangedField, so a date the user typed is not
                // overwritten; 354000009 is cleared only together with the automatic start date.
                if (!base.IsUserChangedField(354000012))
                {
                    base.SetField(354000012, startDate);
                    base.SetField(354000009, ""); //borttag av redan i drift
                }

                if (!base.IsUserChangedField(354000013))
                {
                    base.SetField(354000013, endDate);
                }
            }

            // Runs last so the totals reflect the defaults written above.
            SumAll();
            return returnStatus;
        }

        /// <summary>
        /// Returns the base status; controls not listed here get only the base handling.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            int returnStatus = base.ProcessControl(controlNo);
            switch (controlNo)
            {
                // Both period fields share one block: CheckRYear receives the changed control and
                // 354000013, then totals are recomputed.
                case 354000012:

                case 354000013:
                    {
                        base.CheckRYear(controlNo, 354000013);
                        SumAll();
                        break;
                    }
                // Every field SumAll reads, including the flag 354000069, falls through to one
                // recalculation, so any edit to them immediately refreshes the totals.
                case 354000030:
                       
                case 354000031:
                    
                case 354000032:
                    
                case 354000033:
                    
                case 354000034:

                case 354000040:

                case 354000041:

                case 354000042:

                case 354000043:

                case 354000050:

                case 354000051:

                case 354000052:

                case 354000053:

                case 354000060:

                case 354000061:

                case 354000062:

                case 354000063:

                case 354000069:

                case 354000070:

                case 354000100:

                case 354000101:

                case 354000102:

                case 354000103:

                case 354000110:

                case 354000111:


                    {
                        SumAll();
                        break;
                    }

            }
            return returnStatus;
        }

        /// <summary>
        /// The base handler runs but its result is discarded; this override returns 0 regardless.
        /// </summary>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }

        public override void GetValueFromForm(long index)
        {
        }

        /// <summary>
        /// Two popup entries, in this order, for the context button.
        /// </summary>
        public override string[] GetContextButtonPopupItems()
        {
            return new string[2] {"värden från saldobalans.", "värden från bilagor avseende obeskattade reserver."};
        }

        public void GetFromValueFrom_NE_or_NEA()
        {
        }

        public void GetValuesFrom_U1_U234()
        {
        }

        /// <summary>
        /// Locks every amount field SumAll reads except 354000069, passing true for both flags;
        /// EnableFields_A reverses it for the same fields with false for both.
        /// </summary>
        public void DisableFields_A()
        {
            SetReadOnlyOnControl(354000030, true,true);
            SetReadOnlyOnControl(354000031, true,true);
            SetReadOnlyOnControl(354000032, true,true);
            SetReadOnlyOnControl(354000033, true,true);
            SetReadOnlyOnControl(354000034, true,true);
            SetReadOnlyOnControl(354000040, true,true);
            SetReadOnlyOnControl(354000041, true,true);
            SetReadOnlyOnControl(354000042, true,true);
            SetReadOnlyOnControl(354000043, true,true);
            SetReadOnlyOnControl(354000050, true,true);
            SetReadOnlyOnControl(354000051, true,true);
            SetReadOnlyOnControl(354000052, true,true);
            SetReadOnlyOnControl(354000053, true,true);
            SetReadOnlyOnControl(354000060, true,true);
            SetReadOnlyOnControl(354000061, true,true);
            SetReadOnlyOnControl(354000062, true,true);
            SetReadOnlyOnControl(354000063, true,true);            
            SetReadOnlyOnControl(354000070, true,true);
            SetReadOnlyOnControl(354000100, true,true);
            SetReadOnlyOnControl(354000101, true,true);
            SetReadOnlyOnControl(354000102, true,true);
            SetReadOnlyOnControl(354000103, true,true);
            SetReadOnlyOnControl(354000110, true,true);
            SetReadOnlyOnControl(354000111, true,true);            
        }

        public void EnableFields_A()
        {
            SetReadOnlyOnControl(354000030, false, false);
            SetReadOnlyOnControl(354000031, false, false);
            SetReadOnlyOnControl(354000032, false, false);
            SetReadOnlyOnControl(354000033, false, false);
            SetReadOnlyOnControl(354000034, false, false);
            SetReadOnlyOnControl(354000040, false, false);
            SetReadOnlyOnControl(354000041, false, false);
            SetReadOnlyOnControl(354000042, false, false);
            SetReadOnlyOnControl(354000043, false, false);
            SetReadOnlyOnControl(354000050, false, false);
            SetReadOnlyOnControl(354000051, false, false);
            SetReadOnlyOnControl(354000052, false, false);
            SetReadOnlyOnControl(354000053, false, false);
            SetReadOnlyOnControl(354000060, false, false);
            SetReadOnlyOnControl(354000061, false, false);
            SetReadOnlyOnControl(354000062, false, false);
            SetReadOnlyOnControl(354000063, false, false);
            SetReadOnlyOnControl(354000070, false, false);
            SetReadOnlyOnControl(354000100, false, false);
            SetReadOnlyOnControl(354000101, false, false);
            SetReadOnlyOnControl(354000102, false, false);
            SetReadOnlyOnControl(354000103, false, false);
            SetReadOnlyOnControl(354000110, false, false);
            SetReadOnlyOnControl(354000111, false, false);
        }

        /// <summary>
        /// Same pattern for 354000130–354000133, fields SumAll neither reads nor writes.
        /// </summary>
        public void DisableFields_B()
        {
            SetReadOnlyOnControl(354000130, true,true);
            SetReadOnlyOnControl(354000131, true,true);
            SetReadOnlyOnControl(354000132, true,true);
            SetReadOnlyOnControl(354000133, true,true);
        }

        public void EnableFields_B()
        {
            SetReadOnlyOnControl(354000130, false, false);
            SetReadOnlyOnControl(354000131, false, false);
            SetReadOnlyOnControl(354000132, false, false);
            SetReadOnlyOnControl(354000133, false, false);
        }

        /// <summary>
        /// Example: the nine fields in sumA total 10 000, the four in sumTKR total 3 000 and
        /// 354000069 is set; then 354000044 = 10 000, 354000070 = 7 000 and 354000104 = 7 000 + 3
        /// 000 = 10 000.
        /// </summary>
        public override void SumAll()
        {
            double sumA = SumFields(354000030, 354000031, 354000032, 354000033, 354000034,
                                    354000040, 354000041, 354000042, 354000043);
            SetField(354000044, sumA);

            double sumSEK_a = SumFields(354000050, 354000051, 354000052, 354000053);
            // sumSEK_b is the 0050 group minus the 0060 group, for example 8 000 − 2 500 = 5 500.
            double sumSEK_b = sumSEK_a - SumFields(354000060, 354000061, 354000062, 354000063);

            double sumTKR = SumFields(354000100, 354000101, 354000102,354000103);

            //Räkna fram underskott från handel med aktier
            if (IsXSet(354000069)) //Check if A1 is filled - vices versa for B1
            {
                // While the flag is set the field is locked and computed as sumA − sumTKR;
                // otherwise it is unlocked and SumAll leaves whatever value it holds.
                SetReadOnlyOnControl(354000070, true, true);
                SetField(354000070, sumA - sumTKR);
            }
            else
            {
                SetReadOnlyOnControl(354000070, false);
            }

            // 354000070 is read back after the branch, so this total uses either the computed or
            // the user's value.
            SetField(354000104, GetField(354000070) + sumTKR);

            // Example: sumSEK_b 5 500, 354000110 = 1 000 and 354000111 = 500 give 4 000.
            SetField(354000120, sumSEK_b - (GetField(354000110) + GetField(354000111)));

        }
    }

}
