
/*
 * Handles the P_BJA page whose controls use ids 630075xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630075009 from the start year; then come the base preparation and
 * UpdatePage16. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_16 : P_BJA {
    public P_BJA_16(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630075009,false); // Uppskov från 104:9-21?
                EnableControl(630075009,false); // Disable
                }
            else 
                EnableControl(630075009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage16();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630075002: UpdateVerksamhet(controlNo); break;
        case 630075003: 
        case 630075004: ToggleCheckBoxStatusX(controlNo,new long[] { 630075003,630075004}); break;
        // Ids 009 to 025 recalculate the page, except 016; 028 recalculates it too. Ids not listed
        // get only the base handling.
        case 630075009:
        case 630075010:
        case 630075011:
        case 630075012:
        case 630075013:
        case 630075014:
        case 630075015:
        case 630075017:
        case 630075018:
        case 630075019:
        case 630075020:
        case 630075021:
        case 630075022:
        case 630075023:
        case 630075024:
        case 630075025:
        case 630075028: UpdatePage16();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
