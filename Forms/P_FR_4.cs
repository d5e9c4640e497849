/*
 * Builds page 4 of form 265 from fields on pages 1 to 3, summed over every form 265 copy connected
 * to main form 102. UpdatePage4 does all the work, both on load and after an edit to column 5 or 6
 * of a row. It rewrites column 4 of each row, then the three plus sums, the three minus sums and
 * the three totals. Rows sit ten fields apart, so each column is summed by GetLoopValues with a
 * step of 10.
 */
using System.Windows;
using PNContent = System.Windows.Documents.TextElementCollection<System.Windows.Documents.Block>;
using CoreBotManager;
using CoreInfo;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattDialogs;

namespace Forms
{
    /// <summary>
    /// Summary page: carries totals from pages 1 to 3 of all form 265 copies linked to main form
    /// 102.
    /// </summary>
    public class P_FR_4 : P_FR
    {
        public P_FR_4(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            UpdatePage4();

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

            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

            // Only the hand-entered columns 5 and 6 of each row trigger a recompute; column 4 is
            // always filled by UpdatePage4.
            switch(controlNo)
            {   
                case 265015005:
                case 265015006:

                case 265015015:
                case 265015016:

                case 265015025:
                case 265015026:

                case 265015035:

                case 265015045:
                case 265015046:

                case 265015055:
                case 265015056:

                case 265015065:
                case 265015066:

                case 265015075:
                case 265015076:

                case 265015085:
                case 265015086:

                case 265015095:
                case 265015096:

                case 265015115:
                case 265015116:

                case 265015125:
                case 265015126:

                case 265015135:
                case 265015136:

                case 265015145:
                case 265015146:

                    // Every listed edit reruns the whole page, not just its own row.
                    UpdatePage4();
                    break;
            }

            return 0;
        }
        #region Button clicked

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            return 0;
        }

        #endregion

        public void GetValuesFromBarn()
        {
        }

        public void GetValuesFromMaka()
        {
        }

        /// <summary>
        /// Column 4 rows are overwritten on every call, so hand edits there are lost.
        /// </summary>
        public void UpdatePage4()
        {
            // I tabellen

            SetField(265015004, SumFieldsOnAllConnectedMultiples(102, 265, 265000900));
            SetField(265015014, SumFieldsOnAllConnectedMultiples(102, 265, 265000901));
            SetField(265015024, SumFieldsOnAllConnectedMultiples(102, 265, 265000902));
            SetField(265015044, SumFieldsOnAllConnectedMultiples(102, 265, 265000903));
            // Rows from 265015054 on take page 2 totals; the four rows above take page 1 fields
            // 265000900 to 265000903.
            SetField(265015054, SumFieldsOnAllConnectedMultiples(102, 265, 265005199));
            SetField(265015064, SumFieldsOnAllConnectedMultiples(102, 265, 265005910));
            SetField(265015074, SumFieldsOnAllConnectedMultiples(102, 265, 265005211));
            SetField(265015084, SumFieldsOnAllConnectedMultiples(102, 265, 265005216));
            SetField(265015094, SumFieldsOnAllConnectedMultiples(102, 265, 265005911));

            {
                double varde1 = 0;

                // Each call adds one field across all connected copies. The two reductions are
                // summed again in the next block for their own row.
                double olsSkogsavdrag = SumFieldsOnAllConnectedMultiples(102, 265, 265010087);
                double olsSkogsavdragPPI_3a = SumFieldsOnAllConnectedMultiples(102, 265, 265010079);
                double olsSkogsavdragPPI_3d = SumFieldsOnAllConnectedMultiples(102, 265, 265010083);

                // Net amount: the 265010087 total less the 265010079 and 265010083 totals, which
                // are shown on their own in the next row. For example 5 000 − (1 000 + 500) gives
                // 3 500.
                varde1 = (olsSkogsavdrag) - (olsSkogsavdragPPI_3a + olsSkogsavdragPPI_3d);

                SetField(265015114, varde1);
            }

            {
                double varde1 = 0;

                double olsREDUCERING = SumFieldsOnAllConnectedMultiples(102, 265, 265010079);
                double olsREDUCERING2 = SumFieldsOnAllConnectedMultiples(102, 265, 265010083);

                // This row holds exactly the two amounts subtracted in the row above, so the two
                // rows together add back to the 265010087 total. With the example above, 3 500 + 1
                // 500 gives 5 000.
                varde1 = (olsREDUCERING + olsREDUCERING2);

                SetField(265015124, varde1);
            }

            // The last two minus rows take page 3 fields 265010091 and 265010915.
            SetField(265015134, SumFieldsOnAllConnectedMultiples(102, 265, 265010091));
            SetField(265015144, SumFieldsOnAllConnectedMultiples(102, 265, 265010915));

            // The pull from the other two sources runs before the row sums, so it would be
            // included in them.
            if(IsXSet(265015901))
            {
                GetValuesFromMaka();
            }

            if(IsXSet(265015902))
            {
                GetValuesFromBarn();
            }
            
            // +
            SetField(265015104, GetLoopValues(265015004, 265015094, 10));
            SetField(265015105, GetLoopValues(265015005, 265015095, 10));
            SetField(265015106, GetLoopValues(265015006, 265015096, 10));

            // -
            SetField(265015154, GetLoopValues(265015114, 265015144, 10));
            SetField(265015155, GetLoopValues(265015115, 265015145, 10));
            SetField(265015156, GetLoopValues(265015116, 265015146, 10));

            // Totalt
            SetField(265015164, (GetField(265015104) - GetField(265015154)));
            SetField(265015165, (GetField(265015105) - GetField(265015155)));
            SetField(265015166, (GetField(265015106) - GetField(265015156)));
        }
    }
}
