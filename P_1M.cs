/*
 * Fills this form's fields from the first instance of form 102 and from instance 1 of form 900.
 * SumAll copies text fields with GetXField, numeric fields with GetField, and paired sources
 * through GetOneOfTwoValues into 103-numbered targets. It does this only when the form 102
 * instance exists. It then calls GetNedsEgenAvgSB, whose ref outputs set the two reduction fields
 * 103005107 and 103005109. When form 102 is absent, nothing is written and earlier values stay.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;

public class P_1M : WinSkattFormWorksheet
{
	public P_1M(long pageNo, long multNo)
		: base(pageNo, multNo)
	{
	}

	public override void SumAll()
	{
		// Här lägger vi in namn, personnummer och företagsnummer i blanketten
		long multNo_P_1 = GetFirstMultNoInForm(102);
		// Only the first instance of form 102 is read; FormExist covers the case where no instance
		// is found.
		if (FormExist(102, multNo_P_1))
		{
			// Targets mostly share the source's trailing digits (102000001 into 103000001), but
			// not all: 103000034 reads 102000720, for example. Check each pair when adding fields.
			SetField(103000001, GetXField(102000001, multNo_P_1));
			SetField(103000002, GetXField(102000002, multNo_P_1));
			SetField(103000003, GetXField(102000003, multNo_P_1));
			SetField(103000006, GetXField(102000006, multNo_P_1));		
			SetField(103000007, GetXField(102000007, multNo_P_1));		
			SetField(103000008, GetXField(102000008, multNo_P_1));		
			SetField(103000009, GetXField(102000009, multNo_P_1));		
			SetField(103000060, GetXField(102000060, multNo_P_1));		
			SetField(103000200, GetXField(102000200, multNo_P_1));		
			// Each call merges two source fields into one target, which usually takes the second
			// id's suffix. 103000063 is an exception, pairing 102000091 with 102000063.
			SetField(103000011, GetOneOfTwoValues(102000010, 102000011, multNo_P_1));	
			SetField(103000013, GetOneOfTwoValues(102000012, 102000013, multNo_P_1));	
			SetField(103000021, GetOneOfTwoValues(102000020, 102000021, multNo_P_1));	
			SetField(103000023, GetOneOfTwoValues(102000022, 102000023, multNo_P_1));	
			SetField(103000025, GetOneOfTwoValues(102000024, 102000025, multNo_P_1));	
			SetField(103000028, GetOneOfTwoValues(102000027, 102000028, multNo_P_1));	
			SetField(103000029, GetField(102000029, multNo_P_1));	
			SetField(103000014, GetField(102000014, multNo_P_1));	
			SetField(103000016, GetField(102000016, multNo_P_1));	
			SetField(103000017, GetField(102000017, multNo_P_1));
			SetField(103000018, GetField(102000018, multNo_P_1));
			SetField(103000033, GetOneOfTwoValues(102000032, 102000033, multNo_P_1));
			SetField(103000034, GetField(102000720, multNo_P_1));
			
			SetField(103000041, GetOneOfTwoValues(102000040, 102000041, multNo_P_1));
			SetField(103000046, GetField(102000046, multNo_P_1));
			SetField(103000051, GetOneOfTwoValues(102000050, 102000051, multNo_P_1));
			SetField(103000056, GetField(102000056, multNo_P_1));
			
			SetField(103000049, GetField(102000049, multNo_P_1));
			SetField(103000052, GetField(102000052, multNo_P_1));
			SetField(103000066, GetField(102000066, multNo_P_1));

			SetField(103000067, GetField(102000067, multNo_P_1));
			SetField(103000043, GetOneOfTwoValues(102000042, 102000043, multNo_P_1));
			SetField(103000048, GetOneOfTwoValues(102000047, 102000048, multNo_P_1));
			SetField(103000051, GetOneOfTwoValues(102000050, 102000051, multNo_P_1));
			
			SetField(103000058, GetOneOfTwoValues(102000057, 102000058, multNo_P_1));
			SetField(103000065, GetOneOfTwoValues(102000064, 102000065, multNo_P_1));
			SetField(103000062, GetOneOfTwoValues(102000061, 102000062, multNo_P_1));
			SetField(103000063, GetOneOfTwoValues(102000091, 102000063, multNo_P_1));
			SetField(103000081, GetField(102000080, multNo_P_1));
			SetField(103000084, GetField(102000083, multNo_P_1));
			SetField(103000090, GetField(102000089, multNo_P_1));
			
			// These values are copied as text through GetXField, not as numbers.
			SetField(103000098, GetXField(102000098, multNo_P_1));
			SetField(103000099, GetXField(102000099, multNo_P_1));
			SetField(103000100, GetXField(102000100, multNo_P_1));
			SetField(103000101, GetXField(102000101, multNo_P_1));
			SetField(103000102, GetXField(102000102, multNo_P_1));
			SetField(103000103, GetXField(102000103, multNo_P_1));
			SetField(103000104, GetXField(102000104, multNo_P_1));
			SetField(103000105, GetXField(102000105, multNo_P_1));
			SetField(103000106, GetXField(102000106, multNo_P_1));
			
			SetField(103000044, GetField(102000044, multNo_P_1));
			
			//lagerbeskattat pris
			SetField(103005006, GetXField(102005006, multNo_P_1));
			SetField(103005125, GetField(102005125, multNo_P_1));
			
			SetField(103005028, GetField(102005028, multNo_P_1));
			SetField(103005029, GetField(102005029, multNo_P_1));
			SetField(103005032, GetField(102005032, multNo_P_1));
			SetField(103005033, GetField(102005033, multNo_P_1));
			SetField(103005034, GetField(102005034, multNo_P_1));
			SetField(103005035, GetField(102005035, multNo_P_1));
			SetField(103005037, GetField(102005037, multNo_P_1));
			SetField(103005038, GetField(102005038, multNo_P_1));
			SetField(103005039, GetField(102005039, multNo_P_1));
			SetField(103005040, GetField(102005040, multNo_P_1));
			SetField(103005041, GetField(102005041, multNo_P_1));
			SetField(103005042, GetField(102005042, multNo_P_1));
			SetField(103005043, GetField(102005043, multNo_P_1));
			SetField(103005058, GetField(102005058, multNo_P_1));
			SetField(103005059, GetField(102005059, multNo_P_1));
			SetField(103005070, GetField(102005070, multNo_P_1));
			SetField(103005071, GetField(102005071, multNo_P_1));
			SetField(103005080, GetField(102005080, multNo_P_1));
			SetField(103005110, GetField(102005110, multNo_P_1));
			SetField(103005111, GetField(102005111, multNo_P_1));
			// From here, several targets sit one above their source id: 102005120 into 103005121,
			// 102005123 into 103005124, 102005129 into 103005130, 102005132 into 103005133 and
			// 102005134 into 103005135.
			SetField(103005121, GetField(102005120, multNo_P_1));
			SetField(103005124, GetField(102005123, multNo_P_1));
			SetField(103005130, GetField(102005129, multNo_P_1));
			SetField(103005133, GetField(102005132, multNo_P_1));
			SetField(103005135, GetField(102005134, multNo_P_1));
			SetField(103005136, GetField(102005136, multNo_P_1));
			
			SetField(103005140, GetXField(102005140, multNo_P_1));
			SetField(103005150, GetXField(102005150, multNo_P_1));
			SetField(103005151, GetXField(102005151, multNo_P_1));
			
			SetField(103005081, GetXField(102005081, multNo_P_1));
			SetField(103005090, GetXField(102005090, multNo_P_1));
			SetField(103005091, GetXField(102005091, multNo_P_1));
			SetField(103005092, GetXField(102005092, multNo_P_1));
			SetField(103005093, GetXField(102005093, multNo_P_1));

			// These start at zero and false, so that without form 900 instance 1 both 103005109
			// and 103005107 end up as 0.
			double regionalNeds = 0;
			double nedsMedelAlders = 0;
			bool delagareHB_EnkeltBolag = false;
			// Values come from instance 1 of form 900 and default to zero when it is absent.
			GetNedsEgenAvgSB(ref regionalNeds, ref nedsMedelAlders, ref  delagareHB_EnkeltBolag);
			// Unless the flag is set, 103005109 is cleared to 0 rather than left with its previous
			// value.
			if( delagareHB_EnkeltBolag )
			{
				SetField(103005109, nedsMedelAlders);
			}
			else
			{
				SetField(103005109, 0);			
			}
			// This field is written unconditionally, taking whatever regionalNeds holds, which is
			// zero when form 900 is missing.
			SetField(103005107, regionalNeds);
		}
	}

	/// <summary>
	/// The ref arguments are left untouched when instance 1 of form 900 does not exist, so callers'
	/// initial values stand.
	/// </summary>
	public void GetNedsEgenAvgSB(ref double regionalNeds, ref double nedsMedelAlders, ref bool delagareHB_EnkeltBolag)
	{
		// Always reads instance 1 of form 900, unlike SumAll, which looks up the first instance of
		// form 102.
		long neringMultNo = 1;
		if ( FormExist(900, neringMultNo) )
		{
			regionalNeds = GetField(900005135,neringMultNo);
			// Takes whichever of the two reduction bases applies, read from instance 1 only.
			nedsMedelAlders = GetOneOfTwoValues(900005130, 900000179, neringMultNo); // Allmänna löneunderlaget regionalt eller medelantal anställda
			// The flag is the negation of DoubleToBool on 900000178, so it is true when that field
			// converts to false.
			delagareHB_EnkeltBolag = !FormatString.DoubleToBool(GetField(900000178,neringMultNo));
		}
	}

}
