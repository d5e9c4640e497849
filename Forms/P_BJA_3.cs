
/*
 * Handles the P_BJA page whose controls use ids 630010xxx. Unless IsFarProcess is set, opening the
 * page sets check box 630010009 from the start year; then come the base preparation and
 * UpdatePage3. Control changes get base handling first, then one action chosen by id.
 */
namespace Forms{
public class P_BJA_3 : P_BJA {
    public P_BJA_3(long pageNo, long multNo) : base(pageNo, multNo) {}

    public override int PreProcessForm() {
        if(!IsFarProcess) {
            long year=0;
            SetStartYear(ref year);
            // SetStartYear returns year through its ref argument. When year equals PageNo the box
            // is unticked before it is disabled; otherwise it is enabled again.
            if (year==PageNo) {
                SetCheckBoxStatus(630010009,false); // Uppskov från 104:9-21?
                EnableControl(630010009,false); // Disable
                }
            else 
                EnableControl(630010009,true); // Enable
        }
        base.PreProcessForm();
        UpdatePage3();
        return 0;
    }
    public override int PostProcessForm() {
        base.PostProcessForm();
        return 0;
    }
    public override int ProcessControl(long controlNo) {
        base.ProcessControl(controlNo);
        switch (controlNo) {
        case 630010002: UpdateVerksamhet(controlNo); break;
        case 630010003: 
        case 630010004: ToggleCheckBoxStatusX(controlNo,new long[] { 630010003,630010004}); break;
        // Every id from 009 through 025 recalculates the page, 016 included. Ids not listed get
        // only the base handling.
        case 630010009:
        case 630010010:
        case 630010011:
        case 630010012:
        case 630010013:
        case 630010014:
        case 630010015:
        case 630010016:
        case 630010017:
        case 630010018:
        case 630010019:
        case 630010020:
        case 630010021:
        case 630010022:
        case 630010023:
        case 630010024:
        case 630010025: UpdatePage3();break;
        }
        return 0;
    }
    public override int ProcessRightMouseButtonDown(long controlNo,long choice) {
        ProcessButtonClicked(controlNo);
        return 0;
    }
  }
}
