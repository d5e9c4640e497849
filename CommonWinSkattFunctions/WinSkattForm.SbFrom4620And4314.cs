/*
 * Copies and combines numeric fields from form 412 or form 410 into one of two parallel sets of
 * target fields. The type argument picks the set: "SB" writes the fields numbered 900xxxxxx, and
 * any other value writes the matching 910xxxxxx fields. Each method first checks FormExist for its
 * source form. It also checks that a selector field holds "4620" or "4314", and writes nothing
 * when either check fails. Both branches of each method repeat the same mapping, so a change to
 * one must be made to the other as well.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CoreMainForm;
using CoreFormModel;
using CoreEventManager;
using CoreCommonTypes;

using CoreFileSerializer;
using CoreImportExport;
using CorePrintEngine;
namespace CommonWinSkattFunctions
{
	public partial class WinSkattForm : MainForm
	{
		/// <summary>
		/// Runs the form 412 mapping only when the selector field holds "4620". Besides one-to-one
		/// copies, it writes three combined values and one value scaled by 0.3.
		/// </summary>
		public void GetValuesFrom4620(string type)
		{
			// This is only read inside the branches. It collects 412005046 plus 412005052 (for
			// example 1000 + 500 = 1500) before the pension check can zero it.
			double taxebleforBT = 0;

			// The comparison is exact and case-sensitive. Null or any other text takes the else
			// branch and writes the 910 fields.
			if (type == "SB")
			{
				if (FormExist(412, 1))
				{
					
					if (GetXField(900010037, 1) == "4620")
					{
						SetField(900000018, GetField(412005036, 1));
						SetField(900000025, GetField(412005040, 1));
						SetField(900000035, GetField(412005037, 1));
						SetField(900000036, GetField(412005038, 1));
						SetField(900000032, GetField(412005045, 1));

						// Field 412005061 is multiplied by 0.3 and passed to CTMath.RoundDown; for
						// 1000 the product is 300.
						SetField(900000069, CTMath.RoundDown(GetField(412005061, 1) * 0.3));

						// Adds four source fields and subtracts 412005057. The result is written
						// as is, without the CTMath.PosValue call used for 900000123.
						SetField(900000017, GetField(412005046, 1) + GetField(412005047, 1)+GetField(412005052,1)+GetField(412005053,1)-GetField(412005057,1));
						taxebleforBT =GetField(412005046, 1)+ GetField(412005052, 1);
						// When IsPensionar returns true, 900000123 receives CTMath.PosValue(0)
						// instead of the sum, whatever the source fields hold.
						if (IsPensionar("")) 
						{
							taxebleforBT = 0;
						}
						SetField(900000123,CTMath.PosValue(taxebleforBT));
						
					
						// 412005036 is also written to 900000018 above, so both targets get the
						// same value.
						SetField(900000126, GetField(412005036, 1));
						SetField(900000020, GetField(412005060, 1));
						// Uses 412005061 again, this time unscaled, plus 412005062 minus
						// 412005063. The 0.3 share written above goes to a separate field.
						SetField(900000022, GetField(412005061, 1)+GetField(412005062,1)-GetField(412005063, 1));
						SetField(900000026, GetField(412005039, 1));
					}
					
					
				}
			}
			else
			{
				// Mirrors the SB branch, with each target number moved from the 900 range to the
				// 910 range and 910010037 as the selector field.
				if (FormExist(412, 1))
				{

					if (GetXField(910010037, 1) == "4620")
					{

						SetField(910000018, GetField(412005036, 1));
						SetField(910000025, GetField(412005040, 1));
						SetField(910000035, GetField(412005037, 1));
						SetField(910000036, GetField(412005038, 1));
						SetField(910000032, GetField(412005045, 1));

						SetField(910000069, CTMath.RoundDown(GetField(412005061, 1) * 0.3));

						SetField(910000017, GetField(412005046, 1) + GetField(412005047, 1) + GetField(412005052, 1)+GetField(412005053,1)-GetField(412005057,1));
						taxebleforBT = GetField(412005046, 1) + GetField(412005052, 1);
						if (IsPensionar(""))
						{
							taxebleforBT = 0;
						}
						SetField(910000123, CTMath.PosValue(taxebleforBT));
						SetField(910000126, GetField(412005036, 1));
						

						SetField(910000020, GetField(412005060, 1));
						SetField(910000022, GetField(412005061, 1)+GetField(412005062,1)-GetField(412005063, 1));
						SetField(910000026, GetField(412005039, 1));
					}
				}
			}
		}
		/// <summary>
		/// Runs the form 410 mapping only when the selector field holds "4314". Besides copies, it
		/// derives several totals with fixed deductions and sets four fields from two day counts.
		/// </summary>
		public void GetValuesFrom4314toSB(string type)
		{
			if (type == "SB")
			{
				if (FormExist(410, 1))
				{
					if (GetXField(900010037, 1) == "4314")
					{


						// Takes 1.67 percent of 410005072, so 100000 gives 1670. It is computed
						// once so that 900000022 and 900000148 use the same value.
						double taxevarde = GetField(410005072, 1) * 1.67 / 100;
						
						SetField(900000018, GetField(410000020, 1) + GetField(410000021, 1));
						SetField(900000019, GetField(410000023, 1) + GetField(410000024, 1));
						SetField(900000020, GetField(410000080, 1) + GetField(410005060, 1));
						SetField(900000106, CTMath.PosValue(GetField(410000040, 1) - GetField(410000041, 1)));
						// Adds five inputs, including taxevarde. It then subtracts 410005075,
						// 410005077, and 410005076 minus 1000 passed through CTMath.PosValue.
						SetField(900000022, GetField(410005070, 1) + GetField(410005071, 1) + taxevarde + GetField(410005073,1) +GetField(410005074,1) -GetField(410005075,1)-CTMath.PosValue(GetField(410005076, 1)-1000)-GetField(410005077,1));
						SetField(900000024, GetField(410005040, 1) + GetField(410000130, 1));
						SetField(900000071, GetField(410000022, 1));
						SetField(900000025, GetField(410000025, 1));
						SetField(900000026, GetField(410000026, 1));
						// The emptiness test goes through AnyForm on the shared WinSkattMain
						// instance rather than through this form. When it reports 410000061 empty,
						// 900000049 is not written and keeps whatever it held.
						if (! WinSkattMainClass.WinSkattMain.Instance.AnyForm.EmptyField(410000061, 1))
							SetField(900000049, GetField(410000061, 1));
						SetField(900000052, GetField(410005197, 1));
						SetField(900000082, GetField(410005198, 1));
						SetField(900000054, GetField(410005199, 1));
						SetField(900000051, GetField(410005192, 1));
						SetField(900000055, GetField(410005190, 1));
						SetField(900000056, GetField(410005191, 1));
						SetField(900000073, GetField(410005193, 1));
						SetField(900000072, GetField(410005194, 1));
						SetField(900000171, GetField(410005195, 1));
						SetField(900000170, GetField(410005196, 1));
						SetField(900000035, GetField(410000070, 1));
						SetField(900000036, GetField(410000071, 1));
						SetField(900000061, GetField(410000027, 1));
						SetField(900000074, GetField(410000028, 1));
						SetField(900000060, GetField(410000029, 1) + GetField(410005211, 1));
						SetField(900000095, GetField(410005210, 1));
						SetField(900000123, GetField(410000101, 1) + GetField(410000112,1));
						SetField(900000126, GetField(410000020, 1) + GetField(410000021, 1));

						// Adds 410000131 to SumFieldsMultNo over eleven listed fields. 410000101
						// also feeds 900000123 above, so it reaches both targets.
						SetField(900000135, GetField(410000131, 1) + SumFieldsMultNo(1, 410000101, 410000102, 410000103, 410000104, 410000105, 410000115, 410000118, 410000119,410005040,410005041,410005042));
						SetField(900000136, GetField(410005050, 1));
						SetField(900000137, GetField(410005051, 1));
						SetField(900000138, GetField(410005052, 1));
						SetField(900000139, GetField(410005053, 1));
						// Reads back 900000135 to 900000139, which are written just above, so
						// those writes must stay before this line. 900000136 and 900000139 have
						// 10000 and 5000 taken off through CTMath.PosValue before they are
						// subtracted.
						SetField(900000017,CTMath.PosValue(GetField(900000135,1) - CTMath.PosValue(GetField(900000136,1)-10000) - GetField(900000137, 1) - GetField(900000138, 1) - CTMath.PosValue(GetField(900000139, 1) - 5000)));
						// Two day counts, 410005080 and 410005081, drive four target fields. When
						// both counts are zero, the fallback sets 900000115 to 0 and 900000116 to
						// 1, and clears 900000117 and 900000118.
						if (GetField(410005080, 1) != 0 || GetField(410005081, 1) != 0)
						{
							// The larger count wins, and 900000116 records which one: 1 for
							// 410005080, 0 for 410005081. A tie goes to 410005081. For example,
							// counts of 200 and 100 give 115=1, 116=1, 117=0 and 118=200.
							if (GetField(410005080, 1) > GetField(410005081, 1))
							{
								SetField(900000115, 1);
								SetField(900000116, 1);
								// At 365 or more, only 900000117 is set to 1. 900000118 is not
								// written in that case and keeps its earlier value.
								if (GetField(410005080, 1) >= 365)
									SetField(900000117, 1);
								else
								{
									SetField(900000117, 0);
									SetField(900000118, GetField(410005080, 1));
								}
							}
							else
							{
								SetField(900000115, 1);
								SetField(900000116, 0);
								// Uses the same threshold for the second count. For example,
								// counts of 100 and 400 give 115=1, 116=0 and 117=1, and leave 118
								// untouched.
								if (GetField(410005081, 1) >= 365)
									SetField(900000117, 1);
								else
								{
									SetField(900000117, 0);
									SetField(900000118, GetField(410005081, 1));
								}
							}
						}
						else
						{
							SetField(900000115, 0);
							SetField(900000116, 1);
							SetField(900000117, 0);
							SetField(900000118, 0);

						}
						// Holds the first three terms of 900000022, the same sum that includes
						// taxevarde, without the later additions and deductions.
						SetField(900000148, GetField(410005070, 1) + GetField(410005071, 1) + taxevarde);
						SetField(900000149, GetField(410005073, 1));
						SetField(900000172, GetField(410005923, 1));
						SetField(900000173, GetField(410005924, 1));
						SetField(900000150, GetField(410005075, 1));
						SetField(900000151, GetField(410005076, 1));
						SetField(900000157, GetField(410005925, 1));
						SetField(900000174, GetField(410005926, 1));
						SetField(900000175, GetField(410005927, 1));
						SetField(900000152, GetField(410005920, 1));
						SetField(900000153, GetField(410005921, 1));
						SetField(900000156, GetField(410005922, 1));
						// Computes a total directly from source fields instead of reading back
						// target fields. It uses CTMath.MaxValue(0, ...) with the same 10000 and
						// 5000 offsets as the 900000017 line, then subtracts 410000022, 410000080
						// and 410005060. The whole result goes through CTMath.PosValue.
						SetField(900000158, CTMath.PosValue(GetField(410000020, 1) + GetField(410000021, 1)-GetField(410000022,1)-GetField(410000080,1) +GetField(410000101,1)
							+ GetField(410000112,1)-
							CTMath.MaxValue(0,GetField(410005050, 1) - 10000) - GetField(410005051, 1) - GetField(410005052, 1)
							- CTMath.MaxValue(0, GetField(410005053, 1) - 5000)-GetField(410005060,1)));
						// 410000106 reaches two targets: it is added to 410000042 here and copied
						// alone to 900010006.
						SetField(900005019, GetField(410000042, 1) + GetField(410000106, 1));
						SetField(900010006, GetField(410000106, 1));
						
						
					}
				}
			}
			else
			{
				// Applies the same mapping as the SB branch to the 910 field numbers, with
				// 910010037 as the selector field.
				if (FormExist(410, 1))
				{
					if (GetXField(910010037, 1) == "4314")
					{


						double taxevarde = GetField(410005072, 1) * 1.67 / 100;
						
						SetField(910000018, GetField(410000020, 1) + GetField(410000021, 1));
						SetField(910000019, GetField(410000023, 1) + GetField(410000024, 1));
						SetField(910000020, GetField(410000080, 1) + GetField(410005060, 1));
						SetField(910000106, CTMath.PosValue(GetField(410000040, 1) - GetField(410000041, 1)));
						SetField(910000022, GetField(410005070, 1) + GetField(410005071, 1) + taxevarde + GetField(410005073, 1) + GetField(410005074, 1) - GetField(410005075, 1) - CTMath.PosValue(GetField(410005076, 1) - 1000) - GetField(410005077, 1));
						SetField(910000024, GetField(410005040, 1) + GetField(410000130, 1));
						SetField(910000071, GetField(410000022, 1));
						SetField(910000025, GetField(410000025, 1));
						SetField(910000026, GetField(410000026, 1));
						if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.EmptyField(410000061, 1))
							SetField(910000049, GetField(410000061, 1));
						SetField(910000052, GetField(410005197, 1));
						SetField(910000082, GetField(410005198, 1));
						SetField(910000054, GetField(410005199, 1));
						SetField(910000051, GetField(410005192, 1));
						SetField(910000055, GetField(410005190, 1));
						SetField(910000056, GetField(410005191, 1));
						SetField(910000073, GetField(410005193, 1));
						SetField(910000072, GetField(410005194, 1));
						SetField(910000171, GetField(410005195, 1));
						SetField(910000170, GetField(410005196, 1));
						SetField(910000035, GetField(410000070, 1));
						SetField(910000036, GetField(410000071, 1));
						SetField(910000061, GetField(410000027, 1));
						SetField(910000074, GetField(410000028, 1));
						SetField(910000060, GetField(410000029, 1) + GetField(410005211, 1));
						SetField(910000095, GetField(410005210, 1));
						SetField(910000123, GetField(410000101, 1) + GetField(410000112, 1));
						SetField(910000126, GetField(410000020, 1) + GetField(410000021, 1));

						SetField(910000135, GetField(410000131, 1) + SumFieldsMultNo(1, 410000101, 410000102, 410000103, 410000104, 410000105, 410000115, 410000118, 410000119, 410005040, 410005041, 410005042));
						SetField(910000136, GetField(410005050, 1));
						SetField(910000137, GetField(410005051, 1));
						SetField(910000138, GetField(410005052, 1));
						SetField(910000139, GetField(410005053, 1));

						// Reads back 910000135 to 910000139, so the writes just above must stay
						// before this line.
						SetField(910000017, CTMath.PosValue(GetField(910000135, 1) - CTMath.PosValue(GetField(910000136, 1) - 10000) - GetField(910000137, 1) - GetField(910000138, 1) - CTMath.PosValue(GetField(910000139, 1) - 5000)));
						if (GetField(410005080, 1) != 0 || GetField(410005081, 1) != 0)
						{
							if (GetField(410005080, 1) > GetField(410005081, 1))
							{
								SetField(910000115, 1);
								SetField(910000116, 1);
								// For these 910 fields, the day-count rules match the SB branch:
								// at 365 or more, 910000118 is left unwritten.
								if (GetField(410005080, 1) >= 365)
									SetField(910000117, 1);
								else
								{
									SetField(910000117, 0);
									SetField(910000118, GetField(410005080, 1));
								}
							}
							else
							{
								SetField(910000115, 1);
								SetField(910000116, 0);
								if (GetField(410005081, 1) >= 365)
									SetField(910000117, 1);
								else
								{
									SetField(910000117, 0);
									SetField(910000118, GetField(410005081, 1));
								}
							}
						}
						else
						{
							SetField(910000115, 0);
							SetField(910000116, 1);
							SetField(910000117, 0);
							SetField(910000118, 0);

						}
						SetField(910000148, GetField(410005070, 1) + GetField(410005071, 1) + taxevarde);
						SetField(910000149, GetField(410005073, 1));
						SetField(910000172, GetField(410005923, 1));
						SetField(910000173, GetField(410005924, 1));
						SetField(910000150, GetField(410005075, 1));
						SetField(910000151, GetField(410005076, 1));
						SetField(910000157, GetField(410005925, 1));
						SetField(910000174, GetField(410005926, 1));
						SetField(910000175, GetField(410005927, 1));
						SetField(910000152, GetField(410005920, 1));
						SetField(910000153, GetField(410005921, 1));
						SetField(910000156, GetField(410005922, 1));
						// Mirrors the SB total, using the same source fields and the same 10000
						// and 5000 offsets.
						SetField(910000158, CTMath.PosValue(GetField(410000020, 1) + GetField(410000021, 1) - GetField(410000022, 1) - GetField(410000080, 1) + GetField(410000101, 1)
							+ GetField(410000112, 1) -
							CTMath.MaxValue(0, GetField(410005050, 1) - 10000) - GetField(410005051, 1) - GetField(410005052, 1)
							- CTMath.MaxValue(0, GetField(410005053, 1) - 5000) - GetField(410005060, 1)));
						SetField(910005019, GetField(410000042, 1) + GetField(410000106, 1));
						SetField(910010006, GetField(410000106, 1));
					}
				}
			}
		}
	}
}
