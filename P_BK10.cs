/*
 * Shared base for both worksheet pages. UpdatePage2 recomputes page 2 from its own inputs and from
 * page-1 fields 620000208 and 620000170, so either page can call it after an edit.
 */
using CommonWinSkattFunctions;
using WinSkattDialogs;
using CoreCommonTypes;
using CoreFormModel;

public class P_BK10: WinSkattFormWorksheet
{
	public P_BK10(long pageNo, long multNo) : base (pageNo, multNo){}
		
	/// <summary>
	/// Runs three identical blocks. Each takes a difference of three fields, copies it into a
	/// second field and scales it by a share, which is used only when its numerator is at most a
	/// positive denominator. For example, 001 = 50000, 002 = 10000 and 003 = 5000 give 010 = 35000,
	/// and a share of 1/2 gives 014 = 17500. Unlike page 1, the differences do not go through
	/// PosValue, so they can be negative.
	/// </summary>
	public void UpdatePage2()
	{
		SetField(620005010, GetField(620005001) - GetField(620005002) - GetField(620005003));
		SetField(620005050, GetField(620000208));
		SetField(620005011, GetField(620005010));

		// When the share is invalid or the denominator is zero, 620005014 is set to zero. The same
		// holds for 620005034 and 620005074.
		if (GetField(620005012) <= GetField(620005013) && GetField(620005013) > 0)
		{
			SetField(620005014, GetField(620005011) * (GetField(620005012) * 1.0 / GetField(620005013) * 1.0));
		}
		else
		{
			SetField(620005014, 0);
		}
		SetField(620005051, GetField(620005014));
		SetField(620005030, GetField(620005021) - GetField(620005022) - GetField(620005023));
		SetField(620005031, GetField(620005030));
		if (GetField(620005032) <= GetField(620005033) && GetField(620005033) > 0)
		{
			SetField(620005034, GetField(620005031) * (GetField(620005032) * 1.0 / GetField(620005033) * 1.0));
		}
		else
		{
			SetField(620005034, 0);
		}
		SetField(620005052, GetField(620005034));
		SetField(620005070, GetField(620005061) - GetField(620005062) - GetField(620005063));
		SetField(620005071, GetField(620005070));
		
		if (GetField(620005072) <= GetField(620005073) && GetField(620005073) > 0)
		{
			SetField(620005074, GetField(620005071) * (GetField(620005072) * 1.0 / GetField(620005073) * 1.0));
		}
		else
		{
			SetField(620005074, 0);
		}
		SetField(620005054, GetField(620005074));
		// The total is set only after all four of its parts have been written above.
		SetField(620005053, GetField(620005050) + GetField(620005051) + GetField(620005052) + GetField(620005054));
		// These last four fields are text copies made with GetXField, not numbers.
		SetField(620005080, GetXField(620000170));
		SetField(620005081, GetXField(620005018));
		SetField(620005082, GetXField(620005038));
		SetField(620005083, GetXField(620005078));
	}
}
