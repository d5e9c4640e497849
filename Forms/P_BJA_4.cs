
/*
 * Handles the P_BJA page whose controls use ids 630015xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630015009 from the start year; then come the base preparation and
 * UpdatePage4. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_4 : P_BJA {
    public P_BJA_4(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630015009,false); // Uppskov från 104:9-21?
                EnableControl(630015009,false); // Disable
                }
            else 
                EnableControl(630015009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage4();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630015002: UpdateVerksamhet(controlNo); break;
        case 630015003: 
        case 630015004: ToggleCheckBoxStatusX(controlNo,new long[] { 630015003,630015004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630015009:
        case 630015010:
        case 630015011:
        case 630015012:
        case 630015013:
        case 630015014:
        case 630015015:
        case 630015016:
        case 630015017:
        case 630015018:
        case 630015019:
        case 630015020:
        case 630015021:
        case 630015022:
        case 630015023:
        case 630015024:
        case 630015025: UpdatePage4();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
