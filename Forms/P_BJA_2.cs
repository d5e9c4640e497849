
/*
 * Handles the P_BJA page whose controls use ids 630005xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630005009 from the start year; then come the base preparation and
 * UpdatePage2. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_2 : P_BJA {
    public P_BJA_2(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630005009,false); // Uppskov från 104:9-21?
                EnableControl(630005009,false); // Disable
                }
            else 
                EnableControl(630005009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage2();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630005002: UpdateVerksamhet(controlNo); break;
        case 630005003: 
        case 630005004: ToggleCheckBoxStatusX(controlNo,new long[] { 630005003,630005004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630005009:
        case 630005010:
        case 630005011:
        case 630005012:
        case 630005013:
        case 630005014:
        case 630005015:
        case 630005016:
        case 630005017:
        case 630005018:
        case 630005019:
        case 630005020:
        case 630005021:
        case 630005022:
        case 630005023:
        case 630005024:
        case 630005025: UpdatePage2();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
