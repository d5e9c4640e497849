/*
 * Recalculates a ten-row worksheet in which each row has two inputs and two result fields,
 * numbered 1990000R1 to 1990000R4 with R from 3 to 12, so the first row uses 199000031 to
 * 199000034 and the last uses 199000121 to 199000124. When either input of a row changes,
 * ProcessControl nets that row and writes its two result fields, then calls SumAll. SumAll totals
 * the ten gain fields into 199000153 and writes the part above 50000 into 199000163. Form 102 is
 * updated only when that excess value changes. A left click on control 199000900 opens form 102.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;

namespace Forms
{
    /// <summary>
    /// Capital-gains worksheet. Each row nets field x1 against x2 into either a gain (x3) or a loss
    /// (x4), then sums the gains above a 50000 threshold.
    /// </summary>
    public class P_2192_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Holds no state of its own, and pageNo and multNo are passed straight to the base
        /// worksheet.
        /// </summary>
        public P_2192_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Runs after the base pre-processing and passes the fixed field number 199000010 to
            // SetBeskattningsAr. The method always returns 0.
            SetBeskattningsAr(199000010);

            return 0;
        }

        public override int PostProcessForm()
        {
            // Adds nothing beyond the base post-processing and always returns 0.
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // The base handling runs before any row is recomputed, so the row logic below sees
            // whatever the base step left in the fields.
            base.ProcessControl(controlNo);

            // Each row pair follows the same rule: a positive difference goes to the gain column,
            // and zero or a negative difference goes to the loss column as an absolute value. For
            // example, 120000 minus 150000 gives gain 0 and loss 30000. Exactly one of the two
            // columns is nonzero unless the difference is 0.
            double difference = 0;
            
            // Each pair of case labels covers both inputs of one row, so editing either input
            // recomputes the whole row. Any control that is not one of these twenty inputs falls
            // through with no effect.
            switch (controlNo)
            {
                case 199000031:
                case 199000032:
                    {
                        // The difference is the first input minus the second. For example, 150000
                        // minus 120000 gives 30000, which goes to the gain field 199000033.
                        difference = GetField(199000031) - GetField(199000032);
                        if (difference > 0)
                        {
                            SetField(199000033, difference);
                            SetField(199000034, 0);
                        }
                        else
                        {
                            SetField(199000033, 0);
                            // This branch also handles a difference of exactly 0, so both result
                            // fields of the row end up as 0.
                            SetField(199000034, CTMath.AbsValue(difference));
                        }
                        // Totals are recomputed after every row edit so the threshold result stays
                        // current.
                        SumAll();
                    } 
                    break;
                case 199000041:
                case 199000042:
                    {
                        // Follows the same netting rule as the first row, using fields 199000041
                        // to 199000044.
                        difference = GetField(199000041) - GetField(199000042);
                        if (difference > 0)
                        {
                            SetField(199000043, difference);
                            SetField(199000044, 0);
                        }
                        else
                        {
                            SetField(199000043, 0);
                            SetField(199000044, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    }
                    break;
                case 199000051:
                case 199000052:
                    {
                        // Same rule for fields 199000051 to 199000054. For example, 10000 minus
                        // 10000 writes 0 to both 199000053 and 199000054.
                        difference = GetField(199000051) - GetField(199000052);
                        if (difference > 0)
                        {
                            SetField(199000053, difference);
                            SetField(199000054, 0);
                        }
                        else
                        {
                            SetField(199000053, 0);
                            SetField(199000054, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    }
                    break;
                case 199000061:
                case 199000062:
                    {
                        difference = GetField(199000061) - GetField(199000062);
                        if (difference > 0)
                        {
                            SetField(199000063, difference);
                            SetField(199000064, 0);
                        }
                        else
                        {
                            SetField(199000063, 0);
                            SetField(199000064, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000071:
                case 199000072:
                    {
                        difference = GetField(199000071) - GetField(199000072);
                        if (difference > 0)
                        {
                            SetField(199000073, difference);
                            SetField(199000074, 0);
                        }
                        else
                        {
                            SetField(199000073, 0);
                            SetField(199000074, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000081:
                case 199000082:
                    {
                        // Same rule for fields 199000081 to 199000084. Only the gain field
                        // 199000083 feeds the total in SumAll.
                        difference = GetField(199000081) - GetField(199000082);
                        if (difference > 0)
                        {
                            SetField(199000083, difference);
                            SetField(199000084, 0);
                        }
                        else
                        {
                            SetField(199000083, 0);
                            SetField(199000084, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000091:
                case 199000092:
                    {
                        difference = GetField(199000091) - GetField(199000092);
                        if (difference > 0)
                        {
                            SetField(199000093, difference);
                            SetField(199000094, 0);
                        }
                        else
                        {
                            SetField(199000093, 0);
                            SetField(199000094, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000101:
                case 199000102:
                    {
                        difference = GetField(199000101) - GetField(199000102);
                        if (difference > 0)
                        {
                            SetField(199000103, difference);
                            SetField(199000104, 0);
                        }
                        else
                        {
                            SetField(199000103, 0);
                            SetField(199000104, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000111:
                case 199000112:
                    {
                        difference = GetField(199000111) - GetField(199000112);
                        if (difference > 0)
                        {
                            SetField(199000113, difference);
                            SetField(199000114, 0);
                        }
                        else
                        {
                            SetField(199000113, 0);
                            SetField(199000114, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;
                case 199000121:
                case 199000122:
                    {
                        // This is the last row. Its gain field 199000123 is the final term in the
                        // SumFields call.
                        difference = GetField(199000121) - GetField(199000122);
                        if (difference > 0)
                        {
                            SetField(199000123, difference);
                            SetField(199000124, 0);
                        }
                        else
                        {
                            SetField(199000123, 0);
                            SetField(199000124, CTMath.AbsValue(difference));
                        }
                        SumAll();
                    } 
                    break;    
            }

            // Returns 0 whether or not the control matched a row.
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is not used, and every right-button press goes to
            // ProcessButtonClicked with only the control number.
            ProcessButtonClicked(controlNo);

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            // Only control 199000900 is handled here. A click on any other control does nothing
            // and returns 0.
            switch (controlNo)
            {
                case 199000900:
                    {
                        // Opens form 102 at the field that corresponds to control 102000047.
                        WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, CoreMainForm.MainForm.ControlNoToFieldNo(102000047), 1);
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Sums only the gain columns (losses are not subtracted), then takes the part above 50000.
        /// For example, gains of 80000 give 30000 in 199000163. A total at or below 50000 gives 0.
        /// </summary>
        public override void SumAll()
        {
			/* Beräknad realisationsvinstskatt (18 %) - Skatt på realisationsvinst > 50 000 kr */
			
            double lastValue = GetField(199000163);	// Beräknad realisationsvinstskatt (18 %)
            // Loss fields are not among the summed fields, so a row with a loss adds 0. For
            // example, gains of 30000 and 40000 plus a loss of 25000 in a third row give 70000
            // here, and the excess becomes 20000.
            SetField(199000153, SumFields(
                199000033, 199000043, 199000053, 199000063, 199000073, 199000083,
                199000093, 199000103, 199000113, 199000123));	// Skatt på realisationsvinst > 50000 kr
            // The boundary is inclusive. A total of exactly 50000 gives an excess of 0, and 50001
            // gives 1.
            if (GetField(199000153) <= 50000)
            {
                SetField(199000163, 0);
            }
            else
            {
                SetField(199000163, GetField(199000153) - 50000);
            }
            // lastValue was read before 199000153 and 199000163 were rewritten, so this compares
            // the old excess with the new one. If the total changes but stays at or below 50000,
            // for example from 30000 to 40000, the excess stays 0 and form 102 is not updated.
            if (lastValue != GetField(199000163))
            {
                // Pushes the change to form 102. Skipping linked updates when nothing changed
                // avoids needless recalculation chains.
                SumLinkedForms(102, 199, false);
            }
        }
    }
}
