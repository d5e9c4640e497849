
/*
 * Handles the P_BJA page whose controls use ids 630045xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630045009 from the start year; then come the base preparation and
 * UpdatePage10. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_10 : P_BJA {
    public P_BJA_10(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630045009,false); // Uppskov från 104:9-21?
                EnableControl(630045009,false); // Disable
                }
            else 
                EnableControl(630045009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage10();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630045002: UpdateVerksamhet(controlNo); break;
        case 630045003: 
        case 630045004: ToggleCheckBoxStatusX(controlNo,new long[] { 630045003,630045004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630045009:
        case 630045010:
        case 630045011:
        case 630045012:
        case 630045013:
        case 630045014:
        case 630045015:
        case 630045017:
        case 630045018:
        case 630045019:
        case 630045020:
        case 630045021:
        case 630045022:
        case 630045023:
        case 630045024:
        case 630045025: UpdatePage10();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
