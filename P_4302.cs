/*
 * SumAll totals three amount fields into 411000024 and refreshes the person number and both
 * telephone numbers from the shared BasInfo on each run. Pre- and post-processing only call the
 * base class.
 */
using CoreCommonTypes;
using CoreFormModel;
using CommonWinSkattFunctions;
using SkatteberakningMain;

public class P_4302 : WinSkattFormWorksheet
{
	public P_4302(long pageNo, long multNo)
		: base(pageNo, multNo)
	{
	}
	public override int PreProcessForm()
	{
		base.PreProcessForm();
		return 0;
	}
	public override int PostProcessForm()
	{
		base.PostProcessForm();
		return 0;
	}
    public override void SumAll()
    {
        SetField(411000024, GetField(411000022) + GetField(411000023) + GetField(411000029));
        SetField(411005001, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
        SetField(411005075, WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNo);
        SetField(411005076, WinSkattMainClass.WinSkattMain.Instance.BasInfo.TelephoneNoArb);
    }
}
