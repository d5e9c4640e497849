/*
 * Calculates the values for two cars on one worksheet page, with every field of the second car
 * lying 42 numbers above the matching field of the first. Pre-processing sets a default checkbox
 * for each car and then runs SumAll, which calls UpdateCar for both cars. Control changes rerun
 * UpdateCar for the car they touch, and closing the list dialog without cancelling reruns it for
 * both. UpdateCar picks its constants from the second checkbox of the car's pair, reads the inputs
 * and writes each derived field. Later steps read those fields back with GetField, so the order of
 * its writes matters.
 */
using System;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreTableModel;
using CoreCommonTypes;

namespace Forms
{
    public class P_BBF_1 : WinSkattFormWorksheet
    {
        public P_BBF_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {

        }
        
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // When neither checkbox of a pair is set, the first one is ticked. UpdateCar switches
            // constants only when the second one is "X", so the car starts from the default set.
            if (EmptyField(700000007, GetMultNo()) && EmptyField(700000008, GetMultNo()))
            {
                SetField(700000007, "X");
            }
            if (EmptyField(700000049, GetMultNo()) && EmptyField(700000050, GetMultNo()))
            {
                SetField(700000049, "X");
            }

            // Runs after the defaults above, so both cars are calculated with a checkbox already
            // chosen.
            SumAll();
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

            // Control numbers from 700000001 to 700000041 belong to car 1, and the same numbers
            // plus 42 belong to car 2. Each case reruns UpdateCar only for the car whose input
            // changed.
            switch (controlNo)
            {
                case 700000001:
                    GetBilmodell(1);
                    UpdateCar(1);
                    break;
                case 700000007:
                case 700000008:
                    // The clicked control and its pair are handed over before recalculating,
                    // because UpdateCar reads 700000008 to choose its constants.
                    ToggleCheckBoxStatusX(controlNo, 700000007, 700000008);
                    UpdateCar(1);
                    break;
                case 700000003:
                case 700000005:
                case 700000026:
                case 700000029:
                case 700000032:
                case 700000035:
                case 700000038:
                case 700000041:
                    UpdateCar(1);
                    break;
                case 700000043:
                    GetBilmodell(2);
                    UpdateCar(2);
                    break;
                case 700000049:
                case 700000050:
                    ToggleCheckBoxStatusX(controlNo, 700000049, 700000050);
                    UpdateCar(2);
                    break;
                case 700000045:
                case 700000047:
                case 700000068:
                case 700000071:
                case 700000074:
                case 700000077:
                case 700000080:
                case 700000083:
                case 700000084:
                    UpdateCar(2);
                    break;

            }

            return 0;
        }
 
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);


            return 0;

        }


        public override int ProcessButtonClicked(long controlNo)
        {
            
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 700000001:
                case 700000043:

                    // Either car's button opens the same dialog. Unless it was cancelled, both
                    // cars are recalculated whichever button was clicked, and then UpdateCtrls
                    // runs.
                    WinSkattDialogs.Billista.Open(controlNo);
                    if (!WinSkattDialogs.Billista.Cancel)
                    {
                        UpdateCar(1);
                        UpdateCar(2);
                        UpdateCtrls();
                    }
                    break;

            }


            return 0;
        }


        public override void SumAll()
        {

            UpdateCar(1);
            UpdateCar(2);
        }

        public void GetBilmodell(int carCalculation)
        {
       
        }

        public void UpdateCar(int carCalculation)
        {

            const long Bil1Fl2_Datum = 700000002;
            // skift is added to every field number below: 0 for car 1 and 42 for car 2. Any other
            // carCalculation keeps 0 and the default constants, so it recalculates car 1's fields
            // even when 700000008 is ticked.
            int skift = 0;
            long ivPrisbasbelopp = 44000;
            long ar = FormatString.StringToLong("2013");
            double del = 0.0165;
            double del2 = 0.317;

            if (carCalculation == 1)
            {
                if (GetXField(700000008) == "X")
                {
                    ivPrisbasbelopp = 44500;
                    ar = FormatString.StringToLong("2013") + 1;
                    del = 0.0149;
                    del2 = 0.317;
                }
            }
            else if (carCalculation == 2)
            {
                skift = 42;
                if (GetXField(700000050) == "X")
                {
                    ivPrisbasbelopp = 44500;
                    ar = FormatString.StringToLong("2013") + 1;
                    del = 0.0149;
                    del2 = 0.317;
                }
            }
            // senaste is the last four characters of this text, or all of it when shorter, and "0"
            // when it is empty. For "03-2005" it is "2005".
            string modellText = GetXField(Bil1Fl2_Datum + skift, GetMultNo());
            string senaste = "0";
            int modellTextLength = modellText.Length;
            if(modellTextLength > 0)
            {
                senaste = modellText.Substring(Math.Max(0, modellTextLength - 4));
            }
            long senasteModellAr = FormatString.StringToLong(senaste);


            // With the default ivPrisbasbelopp of 44000, iv is 330000; with 44500 it is 333750.
            double iv = ivPrisbasbelopp * 7.5;
            // Field 006 mirrors input 005 so that it can be added into bilvarde below.
            SetField(700000006 + skift, GetField(700000005 + skift, GetMultNo()), GetMultNo());

            // Field 009 is rewritten only when 003 is non-zero. Otherwise it keeps what it held,
            // and that value is used as bestallningsvarde.
            if (GetField(700000003 + skift) != 0)
            {
                double bilvarde = GetField(700000003 + skift, GetMultNo()) + GetField(700000006 + skift, GetMultNo());
                // The floor applies only when both conditions hold. With the default constants, a
                // bilvarde under 176000 whose text ends in a number below 2008 is raised to
                // 176000.
                if (bilvarde < ivPrisbasbelopp * 4 && senasteModellAr < ar - 5)
                {
                    bilvarde = ivPrisbasbelopp * 4;
                }
                SetField(700000009 + skift, bilvarde);
            }
            Double bestallningsvarde = GetField(700000009 + skift, GetMultNo());
            // Shows del2 as a percentage, 31.7, and locks the field.
            SetField(700000085 + skift, del2 * 100);
            SetReadOnlyOnControl(700000085 + skift, true, true);
            // Beräkna förmånsvärde för bilen innevarande inkomstår
            SetField(700000012 + skift, ivPrisbasbelopp * del2, GetMultNo());
            

            // Worked example with the default constants and bestallningsvarde 400000: 012 = 13948,
            // 015 = 0.0165 × 0.75 × 400000 = 4950, 018 = 330000 × 0.09 = 29700 and 021 = 70000 ×
            // 0.20 = 14000, so forsteraHalv is 62598.
            if (bestallningsvarde > 0)
            {
                SetField(700000015 + skift, del * 0.75 * bestallningsvarde, GetMultNo());
                if (bestallningsvarde > iv)
                {
                    // The first expression reduces to iv × 0.09. The part up to iv is taken at 9%
                    // and only the excess at 20%.
                    SetField(700000018 + skift, ((bestallningsvarde - (bestallningsvarde - iv)) * 0.09), GetMultNo());
                    SetField(700000021 + skift, ((bestallningsvarde - iv) * 0.20), GetMultNo());
                }
                else
                {
                    SetField(700000018 + skift, (bestallningsvarde * 0.09), GetMultNo());
                    SetZeroField(700000021 + skift);
                }

                // forsteraHalv sums the four fields as written. Field 024 shows the same sum
                // passed through CTMath.RoundDown with 100, but the later steps use the unrounded
                // forsteraHalv.
                double forsteraHalv = GetField(700000012 + skift, GetMultNo()) + GetField(700000015 + skift, GetMultNo()) + GetField(700000018 + skift, GetMultNo()) + GetField(700000021 + skift, GetMultNo());
                SetField(700000024 + skift, CTMath.RoundDown(100, GetField(700000012 + skift, GetMultNo()) + GetField(700000015 + skift, GetMultNo()) + GetField(700000018 + skift, GetMultNo()) + GetField(700000021 + skift, GetMultNo())), GetMultNo());

                // Har körjournal förts? Minska med 25%
                if (GetField(700000026 + skift,GetMultNo()) >= 3000)
                {
                    // In the example, a value of 3000 or more in 026 gives 027 = 0.25 × 62598 =
                    // 15649.5.
                    SetField(700000027 + skift, 0.25 * forsteraHalv, GetMultNo());
                }
                else
                {
                    SetZeroField(700000027 + skift);
                }

                // Privat tillskott för året?
                SetZeroField(700000030 + skift);

                // Only values from 1 to 11 in 029 produce an amount. Because 030 was zeroed just
                // above, 0 or 12 and up leave it at zero. With 027 at zero and 029 = 3, the
                // example gives Round(62598) × 9 / 12 = 46948.5.
                if (GetField(700000029 + skift) > 0 && GetField(700000029 + skift) < 12)
                {
                    if (GetField(700000027 + skift) == 0)
                    {
                        SetField(700000030 + skift, CTMath.Round(forsteraHalv) * (12 - (GetField(700000029 + skift))) / 12);
                    }
                    else
                    {
                        SetField(700000030 + skift, CTMath.Round(forsteraHalv - GetField(700000027 + skift)) * (12 - (GetField(700000029 + skift))) / 12);
                    }
                }

                SetField(700000033 + skift, GetField(700000032 + skift, GetMultNo()), GetMultNo());
                SetField(700000036 + skift, GetField(700000035 + skift, GetMultNo()), GetMultNo());
                // Fields 033 and 036 copy their inputs, while 039 is input 038 raised by 20%.
                SetField(700000039 + skift, GetField(700000038 + skift, GetMultNo()) * 1.2, GetMultNo());

                // The car's result is forsteraHalv less 027 and 030, plus 033, less 036, plus 039
                // and less 041, passed through CTMath.RoundDown with 100.
                SetField(700000042 + skift, CTMath.RoundDown(100, forsteraHalv - GetField(700000027 + skift, GetMultNo()) - GetField(700000030 + skift, GetMultNo()) + GetField(700000033 + skift, GetMultNo()) - GetField(700000036 + skift, GetMultNo()) + GetField(700000039 + skift, GetMultNo()) - GetField(700000041 + skift, GetMultNo())), GetMultNo());

            }
            else
            {
                // Without a positive bestallningsvarde, every derived field from 015 to 042 is
                // zeroed, while 012 and 085 keep the values written above.
                SetZeroField(700000015 + skift);
                SetZeroField(700000018 + skift);
                SetZeroField(700000021 + skift);
                SetZeroField(700000024 + skift);
                SetZeroField(700000027 + skift);
                SetZeroField(700000030 + skift);
                SetZeroField(700000033 + skift);
                SetZeroField(700000036 + skift);
                SetZeroField(700000039 + skift);
                SetZeroField(700000042 + skift);
            }

        }
    }
}
