/*
 * Shared base for the two P_BN6 pages, holding the calculations for both the 585000xxx and
 * 585005xxx field sets. Values flow in from linked form 590 multiples through GetValuesFromFN6 and
 * are totalled by SumAll, which also sums into form 185 when it exists. They flow back out through
 * UpdateFieldsOnFN6. A 590 multiple counts only if FormModel links it to this page's multiple
 * number.
 */
using System;

using CoreFormModel;

public class P_BN6 : CommonWinSkattFunctions.WinSkattFormWorksheet
{
	public P_BN6(Int64 pageNo, Int64 multNo) : base(pageNo, multNo)
	{
	}

	#region Methods used to get values from FN6

	public void GetValuesFromFN6()
	{

		// Both sums start at zero, so with no linked 590 multiple, field 21 in each set is
		// overwritten with 0.
		Double _mRevenue = 0;
		Double _mRevenue9 = 0;

		// For all added forms
		for (Int64 _ii = base.GetFirstMultNoInForm(590); _ii != 0 ; _ii = GetNextMultNoInForm(590, _ii))
		{
			// Check if current multiple of FN6 is linked to this form
			if (FormModel.IsLinkedTo(590, _ii, 585, GetMultNo()))
			{
				// Form 590 field 40 feeds the 585000xxx set, and field 45 feeds the 585005xxx set.
				_mRevenue += GetField(590000040, _ii);
				_mRevenue9 += GetField(590000045, _ii);
			}
		}

		// Insert values in fields
		SetField(585000021, _mRevenue);
		SetField(585005021, _mRevenue9);

		SumAll();
	}
	
	#endregion

	/// <summary>
	/// In each set, revenue fields total into 24 and costs into 41; 43 is 24 minus 41, and 56 is 43
	/// scaled by the percentage in 55. For example, 24=500000, 41=200000 and 55=25 give 43=300000
	/// and 56=75000.
	/// </summary>
	public override void SumAll()
	{
		// Intäkter
		SetField(585000024, SumFields(new Int64[] { 585000005, 585000006, 585000008, 585000010, 585000011, 585000012, 585000013, 585000014, 585000015, 585000018, 585000007, 585000019, 585000020, 585000022, 585000021, 585000009, 585000023 }));
		
		// Summa kostnader och investeringar
		SetField(585000041, SumFields(new Int64[] { 585000025, 585000026, 585000027, 585000028, 585000030, 585000031, 585000032, 585000033, 585000034, 585000040 }));
		
		// Redovisad inkomst
		SetField(585000043, GetField(585000024) - GetField(585000041));
		// Summa avdragen för ej avdragsgill del av bilkostnaderna
		ConstMultiply(585000056, 585000043, GetField(585000055) / 100);
		
		// Intäkter
		SetField(585005024, SumFields(new Int64[] { 585005005, 585005006, 585005008, 585005010, 585005011, 585005012, 585005013, 585005014, 585005015, 585005018, 585005007, 585005019, 585005020, 585005022, 585005021, 585005009, 585005023 }));
		
		// Summa kostnader och investeringar
		SetField(585005041, SumFields(new Int64[] { 585005025, 585005026, 585005027, 585005028, 585005030, 585005031, 585005032, 585005033, 585005034, 585005040 }));
		
		// Redovisad inkomst
		SetField(585005043, GetField(585005024) - GetField(585005041));
		// Summa avdragen för ej avdragsgill del av bilkostnaderna
		ConstMultiply(585005056, 585005043, GetField(585005055) / 100);
		
		// Sum BRE
		if (FormExist(185))
			SumLinkedForms(185, 585, false);
	}

	#region Methods used to perform co- and sub-calculations for FN6

	/// <summary>
	/// For each linked 590 multiple, this copies each set's field-55 percentage into 41 and 46
	/// there, then writes percentage shares of the base fields: 110-112 and 120-126 use 41, while
	/// 113-115 and 127-129 use 46. The copies come first because the products read them back from
	/// that multiple.
	/// </summary>
	public void UpdateFieldsOnFN6()
	{
		for (Int64 _ii = base.GetFirstMultNoInForm(590); _ii != 0 ; _ii = GetNextMultNoInForm(590, _ii))
		{
			if (FormModel.IsLinkedTo(590, _ii, 585, GetMultNo()))
			{
				// Set output values for XML files
				SetField(590000041, GetField(585000055), _ii);
				SetField(590000046, GetField(585005055), _ii);			

				// Update egenavgifter for currently visible form
				SetField(590000110, GetField(590000010, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000111, GetField(590000011, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000112, GetField(590000012, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000113, GetField(590000013, _ii) * (GetField(590000046, _ii) / 100), _ii);
				SetField(590000114, GetField(590000014, _ii) * (GetField(590000046, _ii) / 100), _ii);
				SetField(590000115, GetField(590000015, _ii) * (GetField(590000046, _ii) / 100), _ii);

				// Update other fields for currently visible form
				SetField(590000120, GetField(590000020, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000122, GetField(590000022, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000123, GetField(590000023, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000124, GetField(590000024, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000125, GetField(590000025, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000126, GetField(590000026, _ii) * (GetField(590000041, _ii) / 100), _ii);
				SetField(590000127, GetField(590000027, _ii) * (GetField(590000046, _ii) / 100), _ii);
				SetField(590000128, GetField(590000028, _ii) * (GetField(590000046, _ii) / 100), _ii);
				SetField(590000129, GetField(590000029, _ii) * (GetField(590000046, _ii) / 100), _ii);

				// Sum linked forms
				SumLinkedForms(585, 590, true);
			}
		}
	}

	#endregion
}
