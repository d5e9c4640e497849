
/*
 * Handles the P_BJA page whose controls use ids 630085xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630085009 from the start year; then come the base preparation and
 * UpdatePage18. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_18 : P_BJA {
    public P_BJA_18(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630085009,false); // Uppskov från 104:9-21?
                EnableControl(630085009,false); // Disable
                }
            else 
                EnableControl(630085009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage18();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630085002: UpdateVerksamhet(controlNo); break;
        case 630085003: 
        case 630085004: ToggleCheckBoxStatusX(controlNo,new long[] { 630085003,630085004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630085009:
        case 630085010:
        case 630085011:
        case 630085012:
        case 630085013:
        case 630085014:
        case 630085015:
        case 630085017:
        case 630085018:
        case 630085019:
        case 630085020:
        case 630085021:
        case 630085022:
        case 630085023:
        case 630085024:
        case 630085025: UpdatePage18();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
