/*
 * P_R3 holds the shared calculations for the R3 pages. SumAll builds two totals over the 191000xxx
 * fields and colours them to show whether they agree. UpdatePage2 recomputes two results from the
 * 191005xxx fields and updates linked forms only when the split second result changed. UpdatePFond
 * can warn about 191005069.
 */
using CoreFormModel;
using System.Windows.Media;
using CoreMainForm;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using WinSkattInfo;



public class P_R3 : WinSkattFormWorksheet
{
    public P_R3(long pageNo, long multNo) : base(pageNo, multNo)
    {
        
    }

    public override void SumAll()
    {
        // 191000040 adds the GetLoopValues totals for 191000020–191000025 and 191000030–191000034.
        // 191000090 adds five single fields plus the GetLoopValues total for 191000080–191000084.
        SetField(191000040, GetLoopValues(191000020, 191000025, 1) +
                                     GetLoopValues(191000030, 191000034, 1));
        SetField(191000090, GetField(191000050) + GetField(191000060) + 
                                     GetField(191000061) + GetField(191000070) + 
                                     GetField(191000071) + GetLoopValues(191000080, 191000084, 1));
        SolidColorBrush totalsBrush = null;
        // Both totals get the same brush: red when they differ, opaque grey (103, 103, 103) when
        // they are equal. A mismatch is therefore shown on both fields at once.
        if (GetField(191000040) != GetField(191000090))
        {
            totalsBrush = Brushes.Red;
        }
        else
        {
            totalsBrush = new SolidColorBrush(Color.FromArgb(255, 103, 103, 103));
        }
        SetControlForegroundBrush(191000040, totalsBrush);
        SetControlForegroundBrush(191000090, totalsBrush);
    }
    
    public void UpdatePage2()
    {
        // The old values are read before recomputing, so the linked-form update below can be
        // skipped when neither changed.
        var oldSummaSvinarBokfSkatt = GetField(191005080);
        var oldSummaUnderskottPFond = GetField(191005081);

        // The first result, written to 191005049, adds and subtracts the 191005020–191005045
        // inputs. It plays no part in the change check.
        var newResultat = GetField(191005020) + GetField(191005044) + GetField(191005045) +
                          GetLoopValues(191005023, 191005024, 1) - GetLoopValues(191005025, 191005029, 1) + 
                          GetField(191005030) - GetField(191005031) +
                          GetField(191005032) - GetField(191005033) +
                          GetField(191005034) - GetField(191005035) - GetField(191005036) +
                          GetField(191005037) - GetField(191005038) + GetField(191005039) -
                          GetField(191005040) + GetField(191005041) - GetField(191005042) -
                          GetField(191005043);
        SetField(191005049, newResultat);
        // The second result is split: 191005080 gets CTMath.PosValue and 191005081 gets
        // CTMath.AbsNegValue of the same figure.
        newResultat = GetLoopValues(191005074, 191005075, 1) +
                      GetLoopValues(191005053, 191005054, 1) - GetLoopValues(191005055, 191005059, 1) +
                      GetField(191005060) - GetField(191005061) + GetField(191005062) -
                      GetField(191005063) + GetField(191005064) -
                      GetField(191005065) - GetField(191005066) +
                      GetField(191005067) - GetField(191005068) + GetField(191005069) -
                      GetField(191005070) + GetField(191005071) - GetField(191005072);
        SetField(191005080, CTMath.PosValue(newResultat));
        SetField(191005081, CTMath.AbsNegValue(newResultat));

        // SumLinkedForms(202, 191) runs only when 191005080 or 191005081 changed; a change in
        // 191005049 alone does not trigger it.
        if (oldSummaSvinarBokfSkatt != GetField(191005080) || 
            oldSummaUnderskottPFond != GetField(191005081))
        {
            SumLinkedForms(202, 191);
        }
    }

    /// <summary>
    /// With the default quiet = true the method does nothing. Only a call with quiet false shows
    /// the warning, and only when 191005069 is above 0. 191005069 also feeds the second result in
    /// UpdatePage2.
    /// </summary>
    public void UpdatePFond(bool quiet = true)
    {
        var pfondAterfor = GetField(191005069);

        if (!quiet)
        {
            if (pfondAterfor > 0)
            {
                QuickMessage.Show("Återföringen av periodiseringfonden överstiger summan av ingångsvärden.",
                    QuickMessage.Image.Warning);
            }
        }


    }

}
