using System.Linq;
using CommonWinSkattFunctions;

public class P_MOMS : WinSkattFormWorksheet
{
    public P_MOMS(long pageNo, long multNo)
        : base(pageNo, multNo)
    { }

    public override void SumAll()
    {
        // This value is read but never used.
        double Field194000049 = GetField(194000049);  //manually entered value in field 49

        SetField(194000048, (GetField(194005053))); // 48, copy from page 2
        // Field 049 is overwritten with 045+046+047+048, so anything typed there is replaced.
        SetField(194000049, (SumFields(194000045, 194000046, 194000047, 194000048))); // 48-49 , moms att betala
        // Summera som länkad blankett om blanketten är inläst, annars som huvudblankett
        SumLinkedForms(GetMainForm(), 194, false);

    }

    public void UpdatePage2()
    {
        // Page 2 totals go into 053, and SumAll then copies that value into field 048.
        SetField(194005053, SumFields(194005050, 194005051, 194005052));
        SumAll();
    }
}
