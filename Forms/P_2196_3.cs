/*
 * Third page of the P_2196 worksheet, with three identical blocks of fields starting at 184010010,
 * 184010040 and 184010070. Leaving any input of a block recalculates only that block through
 * CalcFastighet. CalcFastighet derives five result fields at fixed offsets from the block's first
 * field.
 */
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;

namespace Forms
{
    public class P_2196_3 : P_2196
    {
        public P_2196_3(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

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
            switch (controlNo)
            {
                case 184010010:
                case 184010011:
                case 184010013:
                case 184010014:
                case 184010015:
                case 184010017:
                case 184010018:
                case 184010020:
                case 184010021:
                case 184010022:
                case 184010024:
                case 184010025:
                case 184010026:

                    // The cases are the block's input offsets 0, 1, 3, 4, 5, 7, 8, 10, 11, 12, 14,
                    // 15 and 16. Offsets 2, 6, 9, 13 and 17 are results, so they are written, not
                    // watched.
                    CalcFastighet(184010010);
                    break;

                case 184010040:
                case 184010041:
                case 184010043:
                case 184010044:
                case 184010045:
                case 184010047:
                case 184010048:
                case 184010050:
                case 184010051:
                case 184010052:
                case 184010054:
                case 184010055:
                case 184010056:
                    CalcFastighet(184010040);
                    break;

                case 184010070:
                case 184010071:
                case 184010073:
                case 184010074:
                case 184010075:
                case 184010077:
                case 184010078:
                case 184010080:
                case 184010081:
                case 184010082:
                case 184010084:
                case 184010085:
                case 184010086:
                    CalcFastighet(184010070);
                    break;
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Steps run in chain order because results feed later steps: offset 2 goes into 6, 9 into
        /// 13, and 13 into 17. Reordering them would read stale values.
        /// </summary>
        public void CalcFastighet(long controlNo)
        {
            // Offset 8 is read as text and divided by 100 below, so it is entered as a percentage;
            // the other values come from GetField.
            double NivaFactor = FormatString.StringToDouble(GetXField(controlNo + 8));

            SetField(controlNo + 2, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1)));
            SetField(controlNo + 6, CTMath.PosValue(GetField(controlNo + 2) + GetField(controlNo + 3) - GetField(controlNo + 4) - GetField(controlNo + 5)));

            // Example: offset 7 = 200000 and offset 8 = "75" give RoundDown(200000 × 0.75) =
            // 150000 at offset 9.
            SetField(controlNo + 9, CTMath.RoundDown(GetField(controlNo + 7) * (NivaFactor / 100)));

            SetField(controlNo + 13, CTMath.PosValue(GetField(controlNo + 9) - GetField(controlNo + 10) + GetField(controlNo + 11) - GetField(controlNo + 12)));

            SetField(controlNo + 17, CTMath.PosValue(GetField(controlNo + 13) + GetField(controlNo + 14) - GetField(controlNo + 15) - GetField(controlNo + 16)));
        }
    }
}
