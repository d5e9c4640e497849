
/*
 * Handles the P_BJA page whose controls use ids 630030xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630030009 from the start year; then come the base preparation and
 * UpdatePage7. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_7 : P_BJA {
    public P_BJA_7(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630030009,false); // Uppskov från 104:9-21?
                EnableControl(630030009,false); // Disable
                }
            else 
                EnableControl(630030009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage7();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630030002: UpdateVerksamhet(controlNo); break;
        case 630030003: 
        case 630030004: ToggleCheckBoxStatusX(controlNo,new long[] { 630030003,630030004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630030009:
        case 630030010:
        case 630030011:
        case 630030012:
        case 630030013:
        case 630030014:
        case 630030015:
        case 630030016:
        case 630030017:
        case 630030018:
        case 630030019:
        case 630030020:
        case 630030021:
        case 630030022:
        case 630030023:
        case 630030024:
        case 630030025: UpdatePage7();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
