
/*
 * Handles the P_BJA page whose controls use ids 630035xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630035009 from the start year; then come the base preparation and
 * UpdatePage8. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_8 : P_BJA {
    public P_BJA_8(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630035009,false); // Uppskov från 104:9-21?
                EnableControl(630035009,false); // Disable
                }
            else 
                EnableControl(630035009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage8();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630035002: UpdateVerksamhet(controlNo); break;
        case 630035003: 
        case 630035004: ToggleCheckBoxStatusX(controlNo,new long[] { 630035003,630035004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630035009:
        case 630035010:
        case 630035011:
        case 630035012:
        case 630035013:
        case 630035014:
        case 630035015:
        case 630035016:
        case 630035017:
        case 630035018:
        case 630035019:
        case 630035020:
        case 630035021:
        case 630035022:
        case 630035023:
        case 630035024:
        case 630035025: UpdatePage8();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
