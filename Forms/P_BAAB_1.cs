/*
 * Runs a page of seven-control rows: twenty rows start at control 547000008, and one extra row
 * sits at 547000184..547000190. Each row also has a date control in 547000160..547000180. Each
 * processed control first gets the base handling and then row work: a ditto mark (" or +) copies
 * the value from the row above, dates are checked, and the changed row is recomputed through
 * GetAverageValue and ProcessOneRowPage1. After every change SumAll rebuilds four column totals,
 * and it calls SumLinkedForms when the totals in 547000153 or 547000154 move. The fourth control
 * of each row has a context menu whose single item writes -1 into it and reprocesses it.
 */
namespace Forms
{
    /// <summary>
    /// Row k of the main grid (k = 0..19) holds controls 547000008+7k to 547000014+7k, and its date
    /// control is 547000160+k. The extra row uses 547000184..547000190 with date 547000180, so its
    /// offsets do not follow the grid's step of 7.
    /// </summary>
    public class P_BAAB_1 : P_BAAB
    {
        public P_BAAB_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Recomputes the totals before the context menus are set up, so the total fields match the
        /// stored row values as soon as the form opens.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            this.SumAll();

            // Context menu
            this.InitializePopupMenu(547000187);

            // Registers a menu on the fourth control of each of the twenty grid rows (547000011,
            // 547000018, ... 547000144). These are the same controls that
            // ProcessRightMouseButtonDown and ProcessDynamicContextPopUpMenuItems handle, together
            // with 547000187 registered above.
            long i = 547000011;
            while (i <= 547000144)
            {
                this.InitializePopupMenu(i);
                i += 7;
            }

            return 0;
        }

        /// <summary>
        /// Adds nothing to the base post-processing and reports 0.
        /// </summary>
        public override int PostProcessForm()
        {
			base.PostProcessForm();
			return 0;
        }

        /// <summary>
        /// Runs in two passes. The first switch rewrites the edited field itself (ditto copy or
        /// date check), and the second switch recomputes the row that contains the control. SumAll
        /// runs at the end for every control, including those outside both switches.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                // These are the second control of each grid row. Typing " or + copies the value
                // from the same column one row up, 7 controls back. For example, 547000023 takes
                // the value of 547000016, and the first listed control, 547000016, takes it from
                // 547000009 in row 0.
                case 547000016L:
                case 547000023L:
                case 547000030L:
                case 547000037L:
                case 547000044L:
                case 547000051L:
                case 547000058L:
                case 547000065L:
                case 547000072L:
                case 547000079L:
                case 547000086L:
                case 547000093L:
                case 547000100L:
                case 547000107L:
                case 547000114L:
                case 547000121L:
                case 547000128L:
                case 547000135L:
                case 547000142L:
                    if (controlNo > 547000009 && ((base.GetXField(controlNo, null) == "\"") || (base.GetXField(controlNo, null) == "+")))
                    {
                        base.SetField(controlNo, base.GetXField(controlNo - 7L, null));
                    }
                    break;
                // One date control per row: 547000160 belongs to row 0, 547000179 to row 19 and
                // 547000180 to the extra row.
                case 547000160L:
                case 547000161L:
                case 547000162L:
                case 547000163L:
                case 547000164L:
                case 547000165L:
                case 547000166L:
                case 547000167L:
                case 547000168L:
                case 547000169L:
                case 547000170L:
                case 547000171L:
                case 547000172L:
                case 547000173L:
                case 547000174L:
                case 547000175L:
                case 547000176L:
                case 547000177L:
                case 547000178L:
                case 547000179L:
                case 547000180L:
                    base.CheckDate(controlNo, 0L);
                    break;
                // The extra row's second control copies from 547000142, the second control of the
                // last grid row. The value 7 controls back would be the date control 547000178, so
                // the source is named directly.
                case 547000185L:
                    if ((base.GetXField(controlNo, null) == "\"") || (base.GetXField(controlNo, null) == "+"))
                    {
                        base.SetField(controlNo, base.GetXField(547000142, null));
                    }
                    break;
                default:
                    break;
            }

            // Limits the work to controls 547000008..547000201, so the offset cast to int below
            // stays in 0..193.
            if (controlNo <= 547000201)
            {
                if (controlNo >= 547000008)
                {
                    // Offsets 0..139 fall in the grid: row k covers offsets 7k..7k+6, and its date
                    // control is offset 152+k. For example, control 547000024 gives offset 16,
                    // which is row 2. That row calls GetAverageValue with 547000022, 547000023,
                    // 547000162 and 547000024, then ProcessOneRowPage1 with 547000028, the row's
                    // last control.
                    switch ((int)(controlNo - 547000008))
                    {
                        // A change to one of the row's first three controls or to its date reruns
                        // GetAverageValue on exactly those controls before the row itself is
                        // processed.
                        case 0:
                        case 1:
                        case 2:
                        case 152:
                            this.GetAverageValue(547000008L, 547000009L, 547000160L, 547000010L, 0L);
                            this.ProcessOneRowPage1(547000014L);
                            break;
                        // Offsets 3, 5 and 6 of a row are not passed to GetAverageValue, so only
                        // the row is reprocessed. Offset 4 of each row, such as control 547000012,
                        // is not listed, so an edit there reaches SumAll but no row recomputation.
                        case 3:
                        case 5:
                        case 6:
                            this.ProcessOneRowPage1(547000014L);
                            break;
                        case 7:
                        case 8:
                        case 9:
                        case 153:
                            this.GetAverageValue(547000015L, 547000016L, 547000161L, 547000017L, 0L);
                            this.ProcessOneRowPage1(547000021L);
                            break;
                        case 10:
                        case 12:
                        case 13:
                            this.ProcessOneRowPage1(547000021L);
                            break;
                        case 14:
                        case 15:
                        case 16:
                        case 154:
                            this.GetAverageValue(547000022L, 547000023L, 547000162L, 547000024L, 0L);
                            this.ProcessOneRowPage1(547000028L);
                            break;
                        case 17:
                        case 19:
                        case 20:
                            this.ProcessOneRowPage1(547000028L);
                            break;
                        case 21:
                        case 22:
                        case 23:
                        case 155:
                            this.GetAverageValue(547000029L, 547000030L, 547000163L, 547000031L, 0L);
                            this.ProcessOneRowPage1(547000035L);
                            break;
                        case 24:
                        case 26:
                        case 27:
                            this.ProcessOneRowPage1(547000035L);
                            break;
                        case 28:
                        case 29:
                        case 30:
                        case 156:
                            this.GetAverageValue(547000036L, 547000037L, 547000164L, 547000038L, 0L);
                            this.ProcessOneRowPage1(547000042L);
                            break;
                        case 31:
                        case 33:
                        case 34:
                            this.ProcessOneRowPage1(547000042L);
                            break;
                        case 35:
                        case 36:
                        case 37:
                        case 157:
                            this.GetAverageValue(547000043L, 547000044L, 547000165L, 547000045L, 0L);
                            this.ProcessOneRowPage1(547000049L);
                            break;
                        case 38:
                        case 40:
                        case 41:
                            this.ProcessOneRowPage1(547000049L);
                            break;
                        case 42:
                        case 43:
                        case 44:
                        case 158:
                            this.GetAverageValue(547000050L, 547000051L, 547000166L, 547000052L, 0L);
                            this.ProcessOneRowPage1(547000056L);
                            break;
                        case 45:
                        case 47:
                        case 48:
                            this.ProcessOneRowPage1(547000056L);
                            break;
                        case 49:
                        case 50:
                        case 51:
                        case 159:
                            this.GetAverageValue(547000057L, 547000058L, 547000167L, 547000059L, 0L);
                            this.ProcessOneRowPage1(547000063L);
                            break;
                        case 52:
                        case 54:
                        case 55:
                            this.ProcessOneRowPage1(547000063L);
                            break;
                        case 56:
                        case 57:
                        case 58:
                        case 160:
                            this.GetAverageValue(547000064L, 547000065L, 547000168L, 547000066L, 0L);
                            this.ProcessOneRowPage1(547000070L);
                            break;
                        case 59:
                        case 61:
                        case 62:
                            this.ProcessOneRowPage1(547000070L);
                            break;
                        case 63:
                        case 64:
                        case 65:
                        case 161:
                            this.GetAverageValue(547000071L, 547000072L, 547000169L, 547000073L, 0L);
                            this.ProcessOneRowPage1(547000077L);
                            break;
                        case 66:
                        case 68:
                        case 69:
                            this.ProcessOneRowPage1(547000077L);
                            break;
                        case 70:
                        case 71:
                        case 72:
                        case 162:
                            this.GetAverageValue(547000078L, 547000079L, 547000170L, 547000080L, 0L);
                            this.ProcessOneRowPage1(547000084L);
                            break;
                        case 73:
                        case 75:
                        case 76:
                            this.ProcessOneRowPage1(547000084L);
                            break;
                        case 77:
                        case 78:
                        case 79:
                        case 163:
                            this.GetAverageValue(547000085L, 547000086L, 547000171L, 547000087L, 0L);
                            this.ProcessOneRowPage1(547000091L);
                            break;
                        case 80:
                        case 82:
                        case 83:
                            this.ProcessOneRowPage1(547000091L);
                            break;
                        case 84:
                        case 85:
                        case 86:
                        case 164:
                            this.GetAverageValue(547000092L, 547000093L, 547000172L, 547000094L, 0L);
                            this.ProcessOneRowPage1(547000098L);
                            break;
                        case 87:
                        case 89:
                        case 90:
                            this.ProcessOneRowPage1(547000098L);
                            break;
                        case 91:
                        case 92:
                        case 93:
                        case 165:
                            this.GetAverageValue(547000099L, 547000100L, 547000173L, 547000101L, 0L);
                            this.ProcessOneRowPage1(547000105L);
                            break;
                        case 94:
                        case 96:
                        case 97:
                            this.ProcessOneRowPage1(547000105L);
                            break;
                        case 98:
                        case 99:
                        case 100:
                        case 166:
                            this.GetAverageValue(547000106L, 547000107L, 547000174L, 547000108L, 0L);
                            this.ProcessOneRowPage1(547000112L);
                            break;
                        case 101:
                        case 103:
                        case 104:
                            this.ProcessOneRowPage1(547000112L);
                            break;
                        case 105:
                        case 106:
                        case 107:
                        case 167:
                            this.GetAverageValue(547000113L, 547000114L, 547000175L, 547000115L, 0L);
                            this.ProcessOneRowPage1(547000119L);
                            break;
                        case 108:
                        case 110:
                        case 111:
                            this.ProcessOneRowPage1(547000119L);
                            break;
                        case 112:
                        case 113:
                        case 114:
                        case 168:
                            this.GetAverageValue(547000120L, 547000121L, 547000176L, 547000122L, 0L);
                            this.ProcessOneRowPage1(547000126L);
                            break;
                        case 115:
                        case 117:
                        case 118:
                            this.ProcessOneRowPage1(547000126L);
                            break;
                        case 119:
                        case 120:
                        case 121:
                        case 169:
                            this.GetAverageValue(547000127L, 547000128L, 547000177L, 547000129L, 0L);
                            this.ProcessOneRowPage1(547000133L);
                            break;
                        case 122:
                        case 124:
                        case 125:
                            this.ProcessOneRowPage1(547000133L);
                            break;
                        case 126:
                        case 127:
                        case 128:
                        case 170:
                            this.GetAverageValue(547000134L, 547000135L, 547000178L, 547000136L, 0L);
                            this.ProcessOneRowPage1(547000140L);
                            break;
                        case 129:
                        case 131:
                        case 132:
                            this.ProcessOneRowPage1(547000140L);
                            break;
                        case 133:
                        case 134:
                        case 135:
                        case 171:
                            this.GetAverageValue(547000141L, 547000142L, 547000179L, 547000143L, 0L);
                            this.ProcessOneRowPage1(547000147L);
                            break;
                        case 136:
                        case 138:
                        case 139:
                            this.ProcessOneRowPage1(547000147L);
                            break;
                        // The extra row: offset 172 is its date control 547000180, and offsets
                        // 176..178 are its first three controls, 547000184..547000186. It is
                        // handled with the same pattern as the grid rows and ends at 547000190.
                        case 172:
                        case 176:
                        case 177:
                        case 178:
                            this.GetAverageValue(547000184L, 547000185L, 547000180L, 547000186L, 0L);
                            this.ProcessOneRowPage1(547000190L);
                            break;
                        case 179:
                        case 181:
                        case 182:
                            this.ProcessOneRowPage1(547000190L);
                            break;
                        // Processing a total control itself rebuilds it with the same formula that
                        // SumAll uses. Offset 192 is 547000200, 193 is 547000201, 145 is 547000153
                        // and 146 is 547000154.
                        case 192:
                            base.SetField(547000200L, this.GetLoopValues(547000010L, 547000143L, 7L) + base.GetField(547000186L));
                            break;
                        case 193:
                            base.SetField(547000201L, this.GetLoopValues(547000011L, 547000144L, 7L) + base.GetField(547000187L));
                            break;
                        case 145:
                            base.SetField(547000153L, this.GetLoopValues(547000013L, 547000146L, 7L) + base.GetField(547000189L));
                            break;
                        case 146:
                            base.SetField(547000154L, this.GetLoopValues(547000014L, 547000147L, 7L) + base.GetField(547000190L));
                            break;
                        default:
                            break;
                    }
                }
            }
            // Runs after every control so the four totals, and any linked-form update they
            // trigger, follow each edit.
            this.SumAll();
            return 0;
        }

        /// <summary>
        /// Starts by calling the base ProcessButtonClicked, not a base right-button handler.
        /// Controls without their own menu are passed on to the shared worksheet handler.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 547000011L:
                case 547000018L:
                case 547000025L:
                case 547000032L:
                case 547000039L:
                case 547000046L:
                case 547000053L:
                case 547000060L:
                case 547000067L:
                case 547000074L:
                case 547000081L:
                case 547000088L:
                case 547000095L:
                case 547000102L:
                case 547000109L:
                case 547000116L:
                case 547000123L:
                case 547000130L:
                case 547000137L:
                case 547000144L:
                case 547000187L:
                    // Choice 1 is the single item that ProcessDynamicContextPopUpMenuItems
                    // supplies for these controls, whatever its text. The field is set to -1 and
                    // then pushed through ProcessControl, so the row and the totals are
                    // recalculated straight away.
                    if (choice == 1L)
                    {
                        base.SetField(controlNo, -1);
                        this.ProcessControl(controlNo);
                    }
                    break;
                default:
                    CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    break;
            }
            return 0;
        }

		/// <summary>
		/// Builds a one-item menu for the same 21 fourth-column controls and returns null for any
		/// other control. When IsUserChangedField reports a user edit, the item offers to switch
		/// the automatic calculation back on. Otherwise it only states that the automatic
		/// calculation is on. Choosing either item sends choice 1.
		/// </summary>
		public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
		{
			string[] popUpItems = null;
            switch (controlNo)
            {
                case 547000011L:
                case 547000018L:
                case 547000025L:
                case 547000032L:
                case 547000039L:
                case 547000046L:
                case 547000053L:
                case 547000060L:
                case 547000067L:
                case 547000074L:
                case 547000081L:
                case 547000088L:
                case 547000095L:
                case 547000102L:
                case 547000109L:
                case 547000116L:
                case 547000123L:
                case 547000130L:
                case 547000137L:
                case 547000144L:
                case 547000187L:
                    if (this.IsUserChangedField(controlNo))
                    {
                        popUpItems = new string[]
                        {
                            "Koppla på automatiken igen"
                        };
                    }
                    else
                    {
                        popUpItems = new string[]
                        {
                            "Automatiken är påslagen..."
                        };
                    }
                    break;
                default:
                    break;
            }
			return popUpItems;
		}

        /// <summary>
        /// Rebuilds four column totals and triggers the linked-form summary only when one of the
        /// two totals held in 547000153 and 547000154 actually changes.
        /// </summary>
        public override void SumAll()
        {
            // Takes the old values before they are overwritten, so the comparison below can detect
            // a change.
            double prevInvestment = base.GetField(547000153L);
            double prevProfit = base.GetField(547000154L);

            // Each total combines one grid column, stepping 7 across rows 0..19, with the matching
            // extra-row control added on top. For example, 547000200 draws on 547000010,
            // 547000017, ... 547000143 and then adds 547000186. Likewise, 547000153 uses column
            // offset 5 (547000013..547000146) plus 547000189.
            base.SetField(547000200L, this.GetLoopValues(547000010L, 547000143L, 7L) + base.GetField(547000186L));
            base.SetField(547000201L, this.GetLoopValues(547000011L, 547000144L, 7L) + base.GetField(547000187L));
            base.SetField(547000153L, this.GetLoopValues(547000013L, 547000146L, 7L) + base.GetField(547000189L));
            base.SetField(547000154L, this.GetLoopValues(547000014L, 547000147L, 7L) + base.GetField(547000190L));

            // if the values (investment & profit) are different from previous - summarize linked forms
            if ((prevInvestment != base.GetField(547000153L)) || (prevProfit != base.GetField(547000154L)))
            {
                // Runs only when a double comparison shows a change in 547000153 or 547000154.
                // Edits that leave both totals unchanged therefore do not touch the linked forms.
                this.SumLinkedForms(548L, 547L, false);
            }
        }
    }
}
