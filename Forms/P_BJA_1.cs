
/*
 * Handles the P_BJA page whose controls use ids 630000xxx. Unless IsFarProcess is set it calls
 * SetStartYear before the base preparation, and then totals the page with SumAll; control changes
 * get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_1 : P_BJA {
    public P_BJA_1(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
        }
        base.PreProcessForm();
        SumAll();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630000002: UpdateVerksamhet(controlNo); break;
        case 630000003:
        // Both ids of the pair are passed, so the helper gets the same pair whichever of the two
        // was clicked.
        case 630000004: ToggleCheckBoxStatusX(controlNo,new long[] { 630000003,630000004}); break;
        // Ids 010 to 023 re-sum the page, except 018 and 022, which get only base handling.
        case 630000010:
        case 630000011:
        case 630000012:
        case 630000013:
        case 630000014:
        case 630000015:
        case 630000016:
        case 630000017:
        case 630000019:
        case 630000020:
        case 630000021:
        case 630000023: SumAll();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
