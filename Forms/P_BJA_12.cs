
/*
 * Handles the P_BJA page whose controls use ids 630055xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630055009 from the start year; then come the base preparation and
 * UpdatePage12. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_12 : P_BJA {
    public P_BJA_12(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630055009,false); // Uppskov från 104:9-21?
                EnableControl(630055009,false); // Disable
                }
            else 
                EnableControl(630055009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage12();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630055002: UpdateVerksamhet(controlNo); break;
        case 630055003: 
        case 630055004: ToggleCheckBoxStatusX(controlNo,new long[] { 630055003,630055004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630055009:
        case 630055010:
        case 630055011:
        case 630055012:
        case 630055013:
        case 630055014:
        case 630055015:
        case 630055017:
        case 630055018:
        case 630055019:
        case 630055020:
        case 630055021:
        case 630055022:
        case 630055023:
        case 630055024:
        case 630055025: UpdatePage12();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
