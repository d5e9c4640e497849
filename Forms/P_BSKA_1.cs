/*
 * Drives the first page of the P_BSKA worksheet. On load it presets checkboxes 970000057/970000058
 * from the main form number. It then moves any pending values in fields 970000081 and 970000083
 * into the first free year/value pair of a list and clears them. Control changes and the
 * right-click menu on 970000014 feed into the shared SumAll in P_BSKA, which also ends
 * PreProcessForm so computed fields are current right after loading.
 */
namespace Forms {
    public class P_BSKA_1 : P_BSKA {
        /* Constructors */
        public P_BSKA_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // Check mainform
            if (GetMainForm() == 102) {
                SetField(970000057, "X");
            }

            // Main form 135 or 140 selects 970000058 and blanks 970000057. Main form 102 marks
            // 970000057 instead, and other main forms leave both as they are.
            if (GetMainForm() == 135 || GetMainForm() == 140) {
                SetField(970000058, "X");
                SetField(970000057, "");
            }

            // The block only runs when a value is pending. Fields 970000081 and 970000083 are
            // zeroed at its end either way, so a value that finds no free slot is discarded.
            if (GetField(970000081) != 0 || GetField(970000083) != 0) {
                /* New insert fetches last retur (plantering) */
                bool found = false;
                bool secHa = false;
                // Value fields are the odd numbers 970000031..970000049, each preceded by its year
                // field, and a zero value marks a free slot.
                long i = 970000031;
                long max = 970000049;
                // A second value needs the pair after the free slot as well, so the search stops
                // at 970000047 to keep i + 2 within 970000049.
                if (GetField(970000083) != 0.0)
                {
                    max = 970000047;
                    secHa = true;
                }
                while (i <= max && !found)
                {
                    if (GetField(i) == 0)
                    {
                        // The year is "2012" parsed and decremented, so "2011". Example: with 31
                        // and 33 filled, 35 is free, so 34 = "2011" and 35 = field 81. With secHa,
                        // 36 = "2011" and 37 = field 83 negated.
                        SetField(i - 1, (CoreCommonTypes.FormatString.LongToString((CoreCommonTypes.FormatString.StringToLong("2012")-1))));
                        SetField(i, GetField(970000081));
                        if (secHa)
                        {
                            SetField(i + 1, (CoreCommonTypes.FormatString.LongToString((CoreCommonTypes.FormatString.StringToLong("2012") - 1))));
                            SetField(i + 2, GetField(970000083) *  (-1.0));
                        }
                        found = true;
                    }
                    i += 2;
                }

                if (!found)
                {
                    // Fallback pairs are 970000110/111 and 970000112/113. With secHa only 111 is
                    // tried, so that 112/113 take the second value.
                    i = 970000111;
                    max = 970000113;
                    if (secHa)
                    {
                        max = 970000111;
                    }
                    while (i <= max && !found)
                    {
                        if (GetField(i) == 0)
                        {
                            SetField(i - 1, (CoreCommonTypes.FormatString.LongToString((CoreCommonTypes.FormatString.StringToLong("2012") - 1))));
                            SetField(i, GetField(970000081));
                            if (secHa)
                            {
                                SetField(i + 1, (CoreCommonTypes.FormatString.LongToString((CoreCommonTypes.FormatString.StringToLong("2012") - 1))));
                                SetField(i + 2, GetField(970000083) * (-1.0));
                            }
                            found = true;
                        }
                        i += 2;
                    }
                }
                
                SetField(970000081, 0.0);
                SetField(970000083, 0.0);

            }

            // SumAll runs after the slot fill so the moved values are included in the list total
            // in 970000050.
            InitializePopupMenu(970000014);
            SumAll();
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            // Control numbers become offsets from 970000000. Offsets not listed get only the base
            // handling and no recalculation.
            switch ((int)controlNo - 970000000) {
                case 57:
                case 58:
                        // For each checkbox pair, the clicked control and both pair members go to
                        // ToggleCheckBoxStatusX before recalculating, since SumAll reads these
                        // checkboxes for rates and read-only states.
                        ToggleCheckBoxStatusX(controlNo, 970000057, 970000058);
                        SumAll();
                        break;
                case 5:
                case 6:
                        ToggleCheckBoxStatusX(controlNo, 970000005, 970000006);
                        SumAll();
                        break;
                case 22:
                case 23:
                        ToggleCheckBoxStatusX(controlNo, 970000022, 970000023);
                        SumAll();
                        break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 35:
                case 36:
                case 37:
                case 38:
                case 39:
                case 40:
                case 41:
                case 42:
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                        SumAll();
                    break;
                case 111:
                case 113:
                        SumAll();
                        break;
                case 141:
                case 143:
                case 145:
                case 147:
                case 149:
                case 151:
                case 153:
                case 155:
                case 157:
                case 159:
                case 161:
                case 163:
                        SumAll();
                        break;
            }    
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            // The menu built in P_BSKA for control 970000014 shows field 970000013's value.
            // Because choice is not inspected, any pick copies that value into 970000014, and
            // SumAll then recalculates.
            base.ProcessButtonClicked(controlNo);
            switch ((int)controlNo - 970000000) {
                case 14:
                        SetField(970000014, GetField(970000013));
                        SumAll();
                    break;
            }    
            return 0;
        }


    }
}
