/*
 * Worksheet form that works out three results from numbered fields. ProcessControl sends each
 * changed input control to the update method that reads it, and SumAll runs all three methods.
 * Each method writes its own block of field numbers (710000016–26, 33–44 and 53–55), so the three
 * do not depend on each other. PreProcessForm makes sure one of the two option boxes
 * 710000014/710000015 is marked before any calculation runs.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Forms
{
    public class P_BDF_1 : WinSkattFormWorksheet
    {
        //************************************************************************
        public P_BDF_1(long pageNo, long multNo) :
        base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            // PreProcessForm
            base.PreProcessForm();

            // If neither of the paired boxes is marked, 710000015 is marked. This gives
            // UpdateMetod1 a branch to take when it sets 710000016.
            if ((this.GetXField(710000014) != "X") && (this.GetXField(710000015) != "X"))
                SetField(710000015, "X");

            return 0;
        }

        public override int PostProcessForm()
        {
            // I slutet på PostProcessForm
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // I början på ProcessControl
            base.ProcessControl(controlNo);

            // Controls not listed here trigger no recalculation beyond what the base call does.
            switch (controlNo)
            {
                case 710000010:
                case 710000011:
                case 710000012:
                case 710000013:
                case 710000020:
                case 710000021:
                    UpdateMetod1();
                    break;
                case 710000014:
                case 710000015:
                    // The pair is passed to ToggleCheckBoxStatusX before recalculating, so the box
                    // states are settled before UpdateMetod1 reads them.
                    ToggleCheckBoxStatusX(controlNo, new long[]{710000014,710000015});
                    UpdateMetod1();
                    break;
                case 710000030:
                case 710000031:
                case 710000032:
                case 710000035:
                case 710000037:
                case 710000038:
                    UpdateMetod2();
                    break;
                case 710000050:
                case 710000051:
                case 710000052:
                    UpdateMetod3();
                    break;
                default:
                    break;
            }


            return 0;
        }

        /// <summary>
        /// The right-click is forwarded to the base ProcessButtonClicked, and the choice argument
        /// is not used.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            //:M The following is an automatically generated M section
            base.ProcessButtonClicked(controlNo);

            //:S:END
            return 0;
        }

        /// <summary>
        /// The order does not matter, because the three methods read and write separate field
        /// ranges.
        /// </summary>
        public override void SumAll()
        {
            UpdateMetod1();
            UpdateMetod2();
            UpdateMetod3();
        }

        public void UpdateMetod1()
        {
            this.SetField(710000017,this.GetField(710000011));
            this.SetField(710000018, this.GetField(710000010));

            // With 710000014 marked, 16 = 12 + 13. With 710000015 marked, 16 = 12 alone. If
            // neither is marked, 16 keeps its earlier value.
            if (GetXField(710000014) == "X")
                SetField(710000016, this.GetField(710000012) + this.GetField(710000013));
            else if (GetXField(710000015) == "X")
                SetField(710000016, this.GetField(710000012));
            
            // Proportional share: 19 = 16 / 17 * 18, dividing first. For example, 1000 / 500 * 300
            // = 600. When 17 is zero or negative, the division is skipped and 19 keeps its earlier
            // value.
            if (this.GetField(710000017) > 0)
                this.SetField(710000019, this.GetField(710000016) / this.GetField(710000017) * this.GetField(710000018));

            SetField(710000022, this.GetField(710000020));
            SetField(710000023, this.GetField(710000021));
            SetField(710000024, this.GetField(710000019));

            // Second stage with the same pattern: 25 = 22 / 23 * 24, where 24 is the first-stage
            // result copied from 19. It is skipped when 23 is not positive.
            if (this.GetField(710000023) > 0)
                this.SetField(710000025, this.GetField(710000022) / this.GetField(710000023) * this.GetField(710000024));

            SetField(710000026, this.GetField(710000025));
        }

        public void UpdateMetod2()
        {
            this.SetField(710000042,this.GetField(710000030));
            this.SetField(710000033, this.GetField(710000031) - this.GetField(710000032));
            this.SetField(710000034, this.GetField(710000033));           
            // 710000035 is used as a percentage: it is divided by 100 before it multiplies
            // 710000034.
            this.SetField(710000036, this.GetField(710000034) * (this.GetField(710000035) / 100));
            this.SetField(710000039, this.GetField(710000037) + this.GetField(710000038));
            this.SetField(710000040, this.GetField(710000038));
            this.SetField(710000041, this.GetField(710000039));

            // 43 = 38 / (37 + 38) * 30, through the copies in 40, 41 and 42. It is skipped unless
            // 41 is positive, which leaves 43 and 44 at their earlier values.
            if (this.GetField(710000041) > 0)
                this.SetField(710000043, this.GetField(710000040) / this.GetField(710000041) * this.GetField(710000042));

            SetField(710000044, this.GetField(710000043));
        }

        public void UpdateMetod3()
        {
            this.SetField(710000053,this.GetField(710000052));
            this.SetField(710000054, this.GetField(710000053));
            this.SetField(710000055, this.GetField(710000054));

            // Warns when 50 exceeds a tenth of 51. For example, 51 = 1000000 and 50 = 150000
            // warns, because 150000 > 100000. The warnings do not stop the calculation, and both
            // may appear.
            if (GetField(710000050) > (GetField(710000051) * 0.1))
                QuickMessage.Show("Metod 3 får inte användas när priset på den avyttrade delen överstiger 10% av fastighetens totala taxeringsvärde.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.WARNING, false);
            // 54 holds 52, copied through 53.
            if (GetField(710000054) > GetField(710000050))
                QuickMessage.Show("Omkostnadsbeloppet får inte vara större än priset på den avyttrade delen.", "FenraRex 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.WARNING, false);
        }


    }
}
