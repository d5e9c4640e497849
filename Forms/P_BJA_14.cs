
/*
 * Handles the P_BJA page whose controls use ids 630065xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630065009 from the start year; then come the base preparation and
 * UpdatePage14. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_14 : P_BJA {
    public P_BJA_14(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630065009,false); // Uppskov från 104:9-21?
                EnableControl(630065009,false); // Disable
                }
            else 
                EnableControl(630065009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage14();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630065002: UpdateVerksamhet(controlNo); break;
        case 630065003: 
        case 630065004: ToggleCheckBoxStatusX(controlNo,new long[] { 630065003,630065004}); break;
        // Ids 009 to 025 recalculate the page, except 016. Ids not listed get only the base
        // handling.
        case 630065009:
        case 630065010:
        case 630065011:
        case 630065012:
        case 630065013:
        case 630065014:
        case 630065015:
        case 630065017:
        case 630065018:
        case 630065019:
        case 630065020:
        case 630065021:
        case 630065022:
        case 630065023:
        case 630065024:
        case 630065025: UpdatePage14();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
