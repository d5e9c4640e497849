
/*
 * Handles the P_BJA page whose controls use ids 630025xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630025009 from the start year; then come the base preparation and
 * UpdatePage6. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_6 : P_BJA {
    public P_BJA_6(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630025009,false); // Uppskov från 104:9-21?
                EnableControl(630025009,false); // Disable
                }
            else 
                EnableControl(630025009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage6();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630025002: UpdateVerksamhet(controlNo); break;
        case 630025003: 
        case 630025004: ToggleCheckBoxStatusX(controlNo,new long[] { 630025003,630025004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630025009:
        case 630025010:
        case 630025011:
        case 630025012:
        case 630025013:
        case 630025014:
        case 630025015:
        case 630025016:
        case 630025017:
        case 630025018:
        case 630025019:
        case 630025020:
        case 630025021:
        case 630025022:
        case 630025023:
        case 630025024:
        case 630025025: UpdatePage6();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
