
/*
 * Handles the P_BJA page whose controls use ids 630080xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630080009 from the start year; then come the base preparation and
 * UpdatePage17. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_17 : P_BJA {
    public P_BJA_17(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630080009,false); // Uppskov från 104:9-21?
                EnableControl(630080009,false); // Disable
                }
            else 
                EnableControl(630080009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage17();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630080002: UpdateVerksamhet(controlNo); break;
        case 630080003: 
        case 630080004: ToggleCheckBoxStatusX(controlNo,new long[] { 630080003,630080004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630080009:
        case 630080010:
        case 630080011:
        case 630080012:
        case 630080013:
        case 630080014:
        case 630080015:
        case 630080017:
        case 630080018:
        case 630080019:
        case 630080020:
        case 630080021:
        case 630080022:
        case 630080023:
        case 630080024:
        case 630080025: UpdatePage17();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
