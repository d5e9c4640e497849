/*
 * Base for the P_2196 pages. It holds the page-1 and page-2 calculations as chains of field reads
 * and writes, plus the year-length factor that page 1 multiplies in. SumAll runs page 1 before
 * page 2, and page 2 copies 184000019 from page 1, so both pages depend on page-1 input.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;

public class P_2196 : WinSkattFormWorksheet
{
    /// <summary>
    /// Only P_2196_1 assigns it. On any other page instance it stays 0, which makes 184000050 and
    /// 184000051 zero if UpdatePage1 runs there.
    /// </summary>
    public double rYearLength = 0;


    public P_2196(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    public override void SumAll()
    {
        UpdatePage1();
        UpdatePage2();
    }

    public void UpdatePage1()
    {
        // Example: 184000019 = 10000 gives RoundDown(7370) = 7370 in 184000017, which is then
        // subtracted in 184000018.
        SetField(184000017, CTMath.RoundDown(GetField(184000019) * 0.737));
        SetField(184000018, SumFields(
            184000010, 184000011, 184000012, 184000013, 184000014) -
            SumFields(184000015, 184000016, 184000017));

        SetField(184000022, GetField(184000021) - GetField(184000020));
        SetField(184000023, GetField(184000022));
        SetField(184000032, GetField(184000031) - GetField(184000030));
        SetField(184000033, GetField(184000032));

        double Underlag = SumFields(184000018, 184000023, 184000033, 184000041) - GetField(184000040);
        SetField(184000042, CTMath.PosValue(Underlag));
        SetField(184000043, CTMath.AbsNegValue(Underlag));
        // Underlag goes through CTMath.PosValue into 184000042 and through CTMath.AbsNegValue into
        // 184000043, and each part yields an amount only above 50000. Example: PosValue of 100000
        // with rYearLength 1 gives 7150 in 184000050, unrounded.
        if (CTMath.PosValue(Underlag) > 50000)
        {
            SetField(184000050, GetField(184000042) * rYearLength * 0.0715);
        }
        else
            SetField(184000050, 0);
        if (CTMath.AbsNegValue(Underlag) > 50000)
        {
            SetField(184000051, GetField(184000043) * rYearLength * 0.0265);
        }
        else
            SetField(184000051, 0);

        SetField(184000052, GetField(184000014));

        Underlag = GetField(184000050) - GetField(184000051) + GetField(184000052);
        SetField(184000053, CTMath.PosValue(Underlag));
        SetField(184000054, CTMath.AbsNegValue(Underlag));

        SetField(184000056, GetField(184000053) - GetField(184000054) - GetField(184000055));
    }

    public void UpdatePage2()
    {
        SetField(184005016, SumFields(184005010, 184005011, 184005012, 184005013) - SumFields(184005014, 184005015));
        SetField(184005022, GetField(184005021) - GetField(184005020));
        SetField(184005023, GetField(184005022));
        SetField(184005032, GetField(184005031) - GetField(184005030));
        SetField(184005033, GetField(184005032));

        SetField(184005042, SumFields(184005016, 184005023, 184005033, 184005041) - GetField(184005040));
        SetField(184005043, CTMath.RoundDown(GetField(184005042) * 1.3569));

        SetField(184005050, GetField(184005043));
        SetField(184005051, GetField(184000019));

        double Underlag = GetField(184005050) - GetField(184005051);
        SetField(184005052, CTMath.PosValue(Underlag));
        SetField(184005053, CTMath.AbsNegValue(Underlag));

        SetField(184005060, GetField(184005051));
        Underlag = GetField(184005060) + GetField(184005061);
        // Caps the entered 184005062 at 184005060 + 184005061. Example: 5000 available and 8000
        // entered leaves 5000, so 184005063 becomes 0.
        SetField(184005062, CTMath.MinValue(Underlag, GetField(184005062)));
        SetField(184005063, GetField(184005060) + GetField(184005061) - GetField(184005062));
    }
}
