/*
 * Computes the P_R2 worksheet totals. SumAll adds two groups of page 1 fields into 136000048 and
 * 136000098 and colours both red when they differ. It then runs UpdatePage2, which nets the page 2
 * additions against the subtractions, carries the result forward, and finally calls
 * SumLinkedForms.
 */
using System.Windows.Media;
using CoreCommonTypes;
using CoreEventManager;
using CoreFormModel;
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreUtilities;
using CoreWarningManager;

public class P_R2 : WinSkattFormWorksheet
{
    public P_R2(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    public override void SumAll()
    {
        SetField(136000048,
            SumFields(136000010, 136000011, 136000012, 136000013, 136000014, 136000015, 136000016, 136000017, 136000018, 136000019, 136000020, 136000021,
                                 136000030, 136000031, 136000032, 136000033, 136000034, 136000035, 136000036, 136000037, 136000038, 136000039, 136000040, 136000041,
                                 136000042, 136000043));
        SetField(136000098, SumFields(136000060, 136000061, 136000070, 136000071, 136000072, 136000073, 136000074, 136000075, 136000080, 136000081, 136000082, 136000083,
                                                            136000084, 136000085, 136000086, 136000087, 136000088, 136000090, 136000091, 136000092, 136000093, 136000094, 136000095, 136000096));

        //Om summorna skiljer sig markeras båda med röd text
        SolidColorBrush totalsBrush = null;
        // Equal totals get an opaque grey brush with RGB 103, 103, 103 instead of red, so fixing a
        // mismatch restores the normal colour on the next SumAll.
        if (GetField(136000098) != GetField(136000048))
        {
            totalsBrush = Brushes.Red;
        }
        else
        {
            totalsBrush = new SolidColorBrush(Color.FromArgb(255, 103, 103, 103));
        }
        SetControlForegroundBrush(136000048, totalsBrush);
        SetControlForegroundBrush(136000098, totalsBrush);

        UpdatePage2();
    }

    public void UpdatePage2()
    {
        // Example: seven added fields totalling 800 and eleven subtracted fields totalling 300
        // give 500, which is also copied to 136005035 as the first term of the next sum.
        SetField(136005029, SumFields(136005010, 136005011, 136005013, 136005014, 136005022, 136005024, 136005026) - SumFields(136005012, 136005015, 136005016, 136005017, 136005018, 136005019, 136005020, 136005021, 136005023, 136005025, 136005027));
        SetField(136005035, GetField(136005029));
        double summa = SumFields(136005035, 136005040, 136005043, 136005046, 136005047, 136005049, 136005051) - SumFields(136005041, 136005042, 136005044, 136005045, 136005048, 136005050, 136005052, 136005053);
        // Both fields come from the same net amount, through CTMath.PosValue and
        // CTMath.AbsNegValue respectively.
        SetField(136005055, CTMath.PosValue(summa));
        SetField(136005056, CTMath.AbsNegValue(summa));

        #region Summa i Deklaration 75
        // Runs last, after this page's totals are written, so anything it reads from this form
        // sees the updated values.
        SumLinkedForms(137, 136, false);
        #endregion
    }

}
