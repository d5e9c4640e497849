/*
 * Worksheet page with three rows, starting at 208000001, 208000011 and 208000021, that each turn a
 * year into a multiplier and multiply an amount by it. When a year field is left, the year is
 * checked, a note is shown for years after 1990, and the multiplier from GetIndex table 3 is
 * written three fields further on. SumAll then multiplies each row's third and fourth fields into
 * its fifth and passes the row results to GetLoopValues for 208000065. Other amount fields, and
 * 208000035, only trigger SumAll, and opening the page runs SumAll as well.
 */
using CoreMainForm;
using CoreFormModel;
using CoreInfo;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;

namespace Forms
{
    /// <summary>
    /// Holds no state of its own; pageNo and multNo go straight to WinSkattFormWorksheet, and every
    /// value is read and written through GetField, GetXField and SetField.
    /// </summary>
    public class P_2110B_1 : WinSkattFormWorksheet
    {
        public P_2110B_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Runs after the base so the row products and 208000065 reflect the stored inputs
            // before the page is shown, not only after the user edits a field.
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
            switch (controlNo)
            {
                case 208000001:
                case 208000011:
                case 208000021:
                    // CheckYear runs before the value is read for the message and for the lookup.
                    CheckYear(controlNo);
                    // Both sides are parsed and compared as numbers. The message is informational
                    // only: processing continues and the multiplier is still written, and table 3
                    // gives 1 for any year from 1990 on.
                    if (FormatString.StringToLong(GetXField(controlNo)) > FormatString.StringToLong("1990"))
                    {
                        QuickMessage.Show("Årtal efter 1990.", QuickMessage.Image.Information);
                    }
                    // controlNo + 3 maps 208000001 to 208000004, 208000011 to 208000014 and
                    // 208000021 to 208000024, the multiplier field that SumAll reads. Example:
                    // 1975 stores 3.43, 1965 has no entry and gets 5.04 from the pre-1970
                    // fallback, and 1995 gets 1.
                    SetField(controlNo + 3, GetIndex(3, FormatString.StringToLong(GetXField(controlNo))));
                    // Must follow the SetField so the row product uses the new multiplier.
                    SumAll();
                    break;
                case 208000002:
                case 208000003:
                case 208000004:
                case 208000012:
                case 208000013:
                case 208000014:
                case 208000022:
                case 208000023:
                case 208000024:
                // 208000035 is the end argument of the GetLoopValues call in SumAll, so editing it
                // also refreshes 208000065.
                case 208000035:
                    SumAll();
                    break;
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Only forwards the click to ProcessButtonClicked; the switch gives no control extra
            // handling and the method always returns 0.
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Looks up a multiplier by table number (1 to 4) and year. Years earlier than a table's
        /// first entry get that entry's value. Years after a table's last entry, and table numbers
        /// outside 1 to 4, fall through to 1. This page calls it only with table 3.
        /// </summary>
        public static double GetIndex(int aTable, long year)
        {
            switch (aTable)
            {
                case 1:
                    switch (year)
                    {
                        case 1960: return 7.48;
                        case 1961: return 7.29;
                        case 1962: return 6.99;
                        case 1963: return 6.79;
                        case 1964: return 6.57;
                        case 1965: return 6.26;
                        case 1966: return 5.89;
                        case 1967: return 5.64;
                        case 1968: return 5.53;
                        case 1969: return 5.38;
                        case 1970: return 5.04;
                        case 1971: return 4.68;
                        case 1972: return 4.42;
                        case 1973: return 4.14;
                        case 1974: return 3.76;
                        case 1975: return 3.43;
                        case 1976: return 3.11;
                        case 1977: return 2.79;
                        case 1978: return 2.54;
                        case 1979: return 2.37;
                        case 1980: return 2.08;
                        case 1981: return 1.86;
                        case 1982: return 1.71;
                        case 1983: return 1.57;
                        case 1984: return 1.45;
                        case 1985: return 1.35;
                        case 1986: return 1.3;
                        case 1987: return 1.25;
                        case 1988: return 1.18;
                        case 1989: return 1.11;
                        case 1990: return 	1;
                        default: break;
                    }
                    break;
                case 2:
                    switch (year)
                    {
                        case 1952: return 4.5;
                        case 1953: return 4.43;
                        case 1954: return 4.4;
                        case 1955: return 4.26;
                        case 1956: return 4.08;
                        case 1957: return 3.91;
                        case 1958: return 3.73;
                        case 1959: return 3.71;
                        case 1960: return 3.57;
                        case 1961: return 3.48;
                        case 1962: return 3.34;
                        case 1963: return 3.24;
                        case 1964: return 3.13;
                        case 1965: return 2.98;
                        case 1966: return 2.81;
                        case 1967: return 2.69;
                        case 1968: return 2.64;
                        case 1969: return 2.57;
                        case 1970: return 2.4;
                        case 1971: return 2.23;
                        case 1972: return 2.11;
                        case 1973: return 1.98;
                        case 1974: return 1.79;
                        case 1975: return 1.63;
                        case 1976: return 1.48;
                        case 1977: return 1.33;
                        case 1978: return 1.21;
                        case 1979: return 1.13;
                        case 1980: return 1.18;
                        case 1981: return 1.11;
                        case 1982: return 1;
                        case 1983: return 1;
                        case 1984: return 1;
                        case 1985: return 1;
                        case 1986: return 1;
                        case 1987: return 1;
                        case 1988: return 1;
                        case 1989: return 1;
                        case 1990: return 1;
                        default: break;
                    }
                    break;
                // Table 3 stops at 1989, so 1990 and later get 1 from the last line rather than
                // from a case.
                case 3:
                    switch (year)
                    {
                        case 1970: return 5.04;
                        case 1971: return 4.68;
                        case 1972: return 4.42;
                        case 1973: return 4.14;
                        case 1974: return 3.76;
                        case 1975: return 3.43;
                        case 1976: return 3.11;
                        case 1977: return 2.79;
                        case 1978: return 2.54;
                        case 1979: return 2.37;
                        case 1980: return 2.08;
                        case 1981: return 1.86;
                        case 1982: return 1.71;
                        case 1983: return 1.57;
                        case 1984: return 1.45;
                        case 1985: return 1.35;
                        case 1986: return 1.3;
                        case 1987: return 1.25;
                        case 1988: return 1.18;
                        case 1989: return 1.11;
                        default: break;
                    }
                    break;
                case 4:
                    switch (year)
                    {
                        case 1975: return 1.57;
                        case 1976: return 1.45;
                        case 1977: return 1.35;
                        case 1978: return 1.3;
                        case 1979: return 1.25;
                        case 1980: return 1.18;
                        case 1981: return 1.11;
                        default: break;
                    }
                    break;
                default: break;
            }

            // Reached only when the year had no case in its table, because a matching case returns
            // directly. Example: table 2 with 1940 returns 4.5.
            if (aTable == 1 && year < 1960) return 7.48;
            if (aTable == 2 && year < 1952) return 4.5;
            if (aTable == 3 && year < 1970) return 5.04;
            if (aTable == 4 && year < 1975) return 1.57;

            // Default for later years and unknown table numbers, so a bad table number gives 1 and
            // never throws.
            return 1;
        }

        public override void SumAll()
        {
            // Each row computes field 5 = Round(field 3 × field 4). Example: 208000003 = 10000 and
            // 208000004 = 3.43 give Round(34300) in 208000005.
            SetField(208000005, CTMath.Round(GetField(208000003) * GetField(208000004)));
            SetField(208000015, CTMath.Round(GetField(208000013) * GetField(208000014)));
            SetField(208000025, CTMath.Round(GetField(208000023) * GetField(208000024)));
            // Runs after the three products so GetLoopValues reads the updated 208000005,
            // 208000015 and 208000025.
            SetField(208000065, GetLoopValues(208000005, 208000035, 10));
        }
    }
}
