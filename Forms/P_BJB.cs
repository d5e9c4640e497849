/*
 * Recalculates a two-page stock valuation worksheet that is stored as numbered fields. On each
 * page, each row's result field is set to the product of its two input fields. The results are
 * then summed into a page total, and the total is scaled by a percentage field into a final value.
 * SumAll runs page 1 and then page 2. The pages use separate field ranges (5300005xx to 5300008xx,
 * and 530005xxx), so neither page reads what the other writes. If a page's percentage is under its
 * minimum, the user gets a warning and the stored percentage is raised to that minimum.
 */
using System;

namespace Forms
{ // Framework Namespace

using CommonWinSkattFunctions;

/// <summary>
/// Worksheet base for this form. P_BJB_1 derives from it and calls Updatepage1 on its own, which is
/// why the page methods are public rather than private.
/// </summary>
public class P_BJB : WinSkattFormWorksheet
{ // class


/// <summary>
/// Default construktor
/// </summary>
public P_BJB (long pageNo, long multNo ) : base(pageNo, multNo)
{ // Begin constructor

} // End constructor

//************************************
// SumAll()
//************************************
/// <summary>
/// Calculates all sum- and "gul" fields on form P_BJB.
/// </summary>
//************************************
public override void SumAll()
{ // SumAll

// Page 1 runs first, so its warning dialog, if any, appears before the page 2 warning.
Updatepage1();

Updatepage2();   

} // SumAll

//************************************
// Updatepage1()
//************************************
/// <summary>
/// Calculates all sum- and "gul" fields on page 1 of form P_BJB.
/// </summary>
//************************************
public void Updatepage1()
{

// Each row writes input times input into its result field. For example, 530000501 = 4 and
// 530000502 = 250 give 530000503 = 1000. All products must be written before the sums below,
// because the sums read these result fields.
SetField(530000503, GetField(530000501) * GetField(530000502));

SetField(530000513, GetField(530000511) * GetField(530000512));
SetField(530000523, GetField(530000521) * GetField(530000522));
SetField(530000533, GetField(530000531) * GetField(530000532));
SetField(530000543, GetField(530000541) * GetField(530000542));
SetField(530000553, GetField(530000551) * GetField(530000552));
SetField(530000557, GetField(530000555) * GetField(530000556));
SetField(530000563, GetField(530000561) * GetField(530000562));
SetField(530000573, GetField(530000571) * GetField(530000572));
SetField(530000583, GetField(530000581) * GetField(530000582));
SetField(530000593, GetField(530000591) * GetField(530000592));
SetField(530000598, GetField(530000596) * GetField(530000597));
SetField(530000603, GetField(530000601) * GetField(530000602));
SetField(530000613, GetField(530000611) * GetField(530000612));
SetField(530000623, GetField(530000621) * GetField(530000622));
SetField(530000628, GetField(530000626) * GetField(530000627));
SetField(530000633, GetField(530000631) * GetField(530000632));

SetField(530000663, GetField(530000661) * GetField(530000662));
SetField(530000673, GetField(530000671) * GetField(530000672));
SetField(530000683, GetField(530000681) * GetField(530000682));
SetField(530000693, GetField(530000691) * GetField(530000692));
SetField(530000703, GetField(530000701) * GetField(530000702));
SetField(530000708, GetField(530000706) * GetField(530000707));
SetField(530000713, GetField(530000711) * GetField(530000712));
SetField(530000723, GetField(530000721) * GetField(530000722));
SetField(530000733, GetField(530000731) * GetField(530000732));
SetField(530000743, GetField(530000741) * GetField(530000742));
SetField(530000748, GetField(530000746) * GetField(530000747));
SetField(530000753, GetField(530000751) * GetField(530000752));
SetField(530000758, GetField(530000756) * GetField(530000757));
SetField(530000773, GetField(530000760) * GetField(530000761));
SetField(530000777, GetField(530000775) * GetField(530000776));
SetField(530000781, GetField(530000779) * GetField(530000780));
SetField(530000785, GetField(530000783) * GetField(530000784));
SetField(530000793, GetField(530000791) * GetField(530000792));
SetField(530000798, GetField(530000796) * GetField(530000797));

// Collects the page total across the four SumFields calls below.
Double pageTotal=0;


// The total field is zeroed before summing and then overwritten by the final SetField of the
// total.
SetZeroField(530000800);
// The four id lists must name every result field written above. A new row whose result id is left
// out of these lists is calculated but never counted in the total.
pageTotal = SumFields(new long[]{530000503,530000513,530000523,530000533,530000543,530000553,530000557});
pageTotal = pageTotal + SumFields(new long[]{530000563,530000573,530000583,530000593,530000598,530000603,530000613,530000623, 530000628, 530000633});
pageTotal = pageTotal + SumFields(new long[]{530000663,530000673,530000683,530000693,530000703,530000708,530000713,530000723, 530000733});
pageTotal = pageTotal + SumFields(new long[]{530000743,530000748,530000753,530000758,530000773,530000777,530000781,530000785,530000793, 530000798});
// The summed total is passed through CTMath.PosValue before it is stored in 530000800.
SetField(530000800, CoreCommonTypes.CTMath.PosValue(pageTotal));


// Percentage rule for page 1: 85 or more is used as entered. For example, 85 or 100 passes, while
// 84, 0 or any negative number takes the else branch.
if(GetField(530000801) >= 85)
{
// Reads 530000800 back after it has just been set, so this step must stay after the total is
// stored.
SetField(530000802, GetField(530000800) * (GetField(530000801) / 100));
}

else
{
// The warning is shown modally on every recalculation that finds the percentage under 85.
CoreSharedResources.Dialogs.QuickMessage.Show("Lager får ej värderas till lägre än 85% för inkurans!", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
// Overwrites the user's entry in the form itself, so later recalculations pass the check without
// warning again. An entry of 60 becomes 85.
SetField(530000801, 85);

// Same formula as the passing branch, but now with the forced value of 85.
SetField(530000802, GetField(530000800) * (GetField(530000801) / 100));
}

}//Updatepage1

//************************************
// Updatepage2()
//************************************
/// <summary>
/// Calculates all sum- and "gul" fields on page 2 of form P_BJB.
/// </summary>
//************************************
public void Updatepage2()
{
// Page 2 repeats the page 1 pattern in the 530005xxx range: each result field is the product of
// the two inputs before it.
SetField(530005023, GetField(530005021) * GetField(530005022));
SetField(530005033, GetField(530005031) * GetField(530005032));
SetField(530005043, GetField(530005041) * GetField(530005042));
SetField(530005053, GetField(530005051) * GetField(530005052));
SetField(530005063, GetField(530005061) * GetField(530005062));
SetField(530005073, GetField(530005071) * GetField(530005072));
SetField(530005083, GetField(530005081) * GetField(530005082));
SetField(530005093, GetField(530005091) * GetField(530005092));
SetField(530005103, GetField(530005101) * GetField(530005102));
SetField(530005113, GetField(530005111) * GetField(530005112));
SetField(530005123, GetField(530005121) * GetField(530005122));
SetField(530005128, GetField(530005126) * GetField(530005127));
SetField(530005133, GetField(530005131) * GetField(530005132));
SetField(530005143, GetField(530005141) * GetField(530005142));
SetField(530005148, GetField(530005146) * GetField(530005147));
SetField(530005153, GetField(530005151) * GetField(530005152));
SetField(530005163, GetField(530005161) * GetField(530005162));
SetField(530005173, GetField(530005171) * GetField(530005172));
SetField(530005178, GetField(530005176) * GetField(530005177));
SetField(530005183, GetField(530005181) * GetField(530005182));
SetField(530005193, GetField(530005191) * GetField(530005192));
SetField(530005203, GetField(530005201) * GetField(530005202));
SetField(530005208, GetField(530005206) * GetField(530005207));
SetField(530005213, GetField(530005211) * GetField(530005212));
SetField(530005223, GetField(530005221) * GetField(530005222));
SetField(530005233, GetField(530005231) * GetField(530005232));
SetField(530005238, GetField(530005236) * GetField(530005237));
SetField(530005243, GetField(530005241) * GetField(530005242));
SetField(530005253, GetField(530005251) * GetField(530005252));
SetField(530005263, GetField(530005261) * GetField(530005262));
SetField(530005268, GetField(530005266) * GetField(530005267));
SetField(530005273, GetField(530005271) * GetField(530005272));
SetField(530005283, GetField(530005281) * GetField(530005282));
SetField(530005293, GetField(530005291) * GetField(530005292));
SetField(530005298, GetField(530005296) * GetField(530005297));
SetField(530005303, GetField(530005301) * GetField(530005302));
SetField(530005313, GetField(530005311) * GetField(530005312));
SetField(530005318, GetField(530005316) * GetField(530005317));
SetField(530005323, GetField(530005321) * GetField(530005322));


// Page 2 total. Unlike page 1, the total field is not zeroed before summing.
Double pageTotal=0;


// The four lists together must cover every result id written above, or that row drops out of
// 530005800.
pageTotal = SumFields(new long[]{530005023,530005033,530005043,530005053,530005063,530005073,530005083,530005093,530005103,530005113,530005123,  530005128});
pageTotal = pageTotal + SumFields(new long[]{530005133,530005143,530005148,530005153,530005163,530005173,530005178,530005183,530005193,530005203,  530005208});
pageTotal = pageTotal + SumFields(new long[]{530005213,530005223,530005233,530005238,530005243,530005253,530005263,530005268,530005273,530005283, 530005293,530005298});
pageTotal = pageTotal + SumFields(new long[]{530005303,530005313,530005318,530005323});
SetField(530005800, CoreCommonTypes.CTMath.PosValue(pageTotal));


// Page 2 uses a minimum of 97 rather than 85, so an entry of 90 is accepted on page 1 but rejected
// here.
if(GetField(530005801) >= 97)
{
SetField(530005802, GetField(530005800) * (GetField(530005801) / 100));
}

else
{
CoreSharedResources.Dialogs.QuickMessage.Show("Lager får ej värderas till lägre än 97% för inkurans!", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);

// Forces the stored percentage to 97, so for example 50 becomes 97 before the final value is
// computed.
SetField(530005801, 97);

SetField(530005802, GetField(530005800) * (GetField(530005801) / 100));
}

} // Updatepage2

} // class

} // Framework namespace
