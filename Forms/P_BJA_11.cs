
/*
 * Handles the P_BJA page whose controls use ids 630050xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630050009 from the start year; then come the base preparation and
 * UpdatePage11. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_11 : P_BJA {
    public P_BJA_11(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630050009,false); // Uppskov från 104:9-21?
                EnableControl(630050009,false); // Disable
                }
            else 
                EnableControl(630050009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage11();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630050002: UpdateVerksamhet(controlNo); break;
        case 630050003: 
        case 630050004: ToggleCheckBoxStatusX(controlNo,new long[] { 630050003,630050004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630050009:
        case 630050010:
        case 630050011:
        case 630050012:
        case 630050013:
        case 630050014:
        case 630050015:
        case 630050017:
        case 630050018:
        case 630050019:
        case 630050020:
        case 630050021:
        case 630050022:
        case 630050023:
        case 630050024:
        case 630050025: UpdatePage11();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
