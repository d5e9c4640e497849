
/*
 * Handles the P_BJA page whose controls use ids 630070xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630070009 from the start year; then come the base preparation and
 * UpdatePage15. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_15 : P_BJA {
    public P_BJA_15(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630070009,false); // Uppskov från 104:9-21?
                EnableControl(630070009,false); // Disable
                }
            else 
                EnableControl(630070009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage15();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630070002: UpdateVerksamhet(controlNo); break;
        case 630070003: 
        case 630070004: ToggleCheckBoxStatusX(controlNo,new long[] { 630070003,630070004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630070009:
        case 630070010:
        case 630070011:
        case 630070012:
        case 630070013:
        case 630070014:
        case 630070015:
        case 630070017:
        case 630070018:
        case 630070019:
        case 630070020:
        case 630070021:
        case 630070022:
        case 630070023:
        case 630070024:
        case 630070025: UpdatePage15();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
