
/*
 * Handles the P_BJA page whose controls use ids 630060xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630060009 from the start year; then come the base preparation and
 * UpdatePage13. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_13 : P_BJA {
    public P_BJA_13(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630060009,false); // Uppskov från 104:9-21?
                EnableControl(630060009,false); // Disable
                }
            else 
                EnableControl(630060009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage13();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630060002: UpdateVerksamhet(controlNo); break;
        case 630060003: 
        case 630060004: ToggleCheckBoxStatusX(controlNo,new long[] { 630060003,630060004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630060009:
        case 630060010:
        case 630060011:
        case 630060012:
        case 630060013:
        case 630060014:
        case 630060015:
        case 630060017:
        case 630060018:
        case 630060019:
        case 630060020:
        case 630060021:
        case 630060022:
        case 630060023:
        case 630060024:
        case 630060025: UpdatePage13();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
