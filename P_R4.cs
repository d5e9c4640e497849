/*
 * Holds the calculations shared by both P_R4 pages. SumAll, which each page runs when it opens,
 * recomputes page 1 and then page 2. UpdatePage2 nets nine added fields against thirteen
 * subtracted ones into a positive/negative pair and re-sums form 209 when it exists. UpdatePage1
 * builds the totals 141000048 and 141000088 and colours both red when they differ.
 */
#region

using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreMainForm;
using WinSkattInfo;
using WinSkattMainClass;

#endregion

/// <summary>
///     FenraRex
/// </summary>
public class P_R4 : WinSkattFormWorksheet
{
    public P_R4(long pageNo,
        long multNo) : base(pageNo,
                            multNo)
    {
    }

    public override void SumAll()
    {
        UpdatePage1();
        UpdatePage2();
    }

    public void UpdatePage2()
    {
        double f_50 = SumFields(141005030,
                                141005031,
                                141005033,
                                141005034,
                                141005041,
                                141005043,
                                141005045,
                                141005047,
                                141005050);

        // For example, f_50 = 1 000 against deductions of 1 200 gives f_51 = −200. That value is
        // written through PosValue into 141005052 and through AbsNegValue into 141005053.
        double f_51 = f_50 -
                      SumFields(141005032,
                                141005035,
                                141005036,
                                141005037,
                                141005038,
                                141005039,
                                141005040,
                                141005042,
                                141005044,
                                141005046,
                                141005048,
                                141005049,
                                141005051);

        SetField(141005052,
                 CTMath.PosValue(f_51));

        SetField(141005053,
                 CTMath.AbsNegValue(f_51));

        if (FormExist(209))
        {
            SumLinkedForms(209,
                           141,
                           false);
        }
    }

    public void UpdatePage1()
    {
        // 141000048 adds two field ranges read by GetLoopValues. 141000088 includes 141000054, so
        // 141000054 must be set before 141000088 is computed.
        SetField(141000048,
                 GetLoopValues(141000030,
                               141000038, 1) +
                 GetLoopValues(141000040,
                               141000047, 1));

        // For example, 100 + 200 + 300 − 50 gives 550 in 141000054.
        SetField(141000054,
                 SumFields(141000050,
                           141000051,
                           141000052) -
                 GetField(141000053));

        SetField(141000088,
                 SumFields(141000054,
                           141000060,
                           141000061,
                           141000070,
                           141000071,
                           141000072) +
                 GetLoopValues(141000080,
                               141000087, 1));

        var totalsBrush = new System.Windows.Media.SolidColorBrush();

        // The two totals are compared exactly, and any difference turns both red. Equal totals get
        // an opaque grey with alpha 255 and RGB 103, 103, 103.
        if (GetField(141000048) != GetField(141000088))
        {
            totalsBrush = System.Windows.Media.Brushes.Red;
        }
        else
        {
            totalsBrush = new System.Windows.Media.SolidColorBrush(
                System.Windows.Media.Color.FromArgb(
                    255,
                    103,
                    103,
                    103));
        }
        
        
        SetControlForegroundBrush(141000048,
                                  totalsBrush);
        SetControlForegroundBrush(141000088,
                                  totalsBrush);
    }
}
