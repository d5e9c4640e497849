
/*
 * Handles the P_BJA page whose controls use ids 630040xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630040009 from the start year; then come the base preparation and
 * UpdatePage9. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_9 : P_BJA {
    public P_BJA_9(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630040009,false); // Uppskov från 104:9-21?
                EnableControl(630040009,false); // Disable
                }
            else 
                EnableControl(630040009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage9();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630040002: UpdateVerksamhet(controlNo); break;
        case 630040003: 
        case 630040004: ToggleCheckBoxStatusX(controlNo,new long[] { 630040003,630040004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630040009:
        case 630040010:
        case 630040011:
        case 630040012:
        case 630040013:
        case 630040014:
        case 630040015:
        case 630040017:
        case 630040018:
        case 630040019:
        case 630040020:
        case 630040021:
        case 630040022:
        case 630040023:
        case 630040024:
        case 630040025: UpdatePage9();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
