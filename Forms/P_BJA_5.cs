
/*
 * Handles the P_BJA page whose controls use ids 630020xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630020009 from the start year; then come the base preparation and
 * UpdatePage5. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_5 : P_BJA {
    public P_BJA_5(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630020009,false); // Uppskov från 104:9-21?
                EnableControl(630020009,false); // Disable
                }
            else 
                EnableControl(630020009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage5();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630020002: UpdateVerksamhet(controlNo); break;
        case 630020003: 
        case 630020004: ToggleCheckBoxStatusX(controlNo,new long[] { 630020003,630020004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630020009:
        case 630020010:
        case 630020011:
        case 630020012:
        case 630020013:
        case 630020014:
        case 630020015:
        case 630020016:
        case 630020017:
        case 630020018:
        case 630020019:
        case 630020020:
        case 630020021:
        case 630020022:
        case 630020023:
        case 630020024:
        case 630020025: UpdatePage5();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
