/*
 * Handles the fields in the 196005xxx range. On load, P_N3A_2 writes the person number, sets up
 * popup menus and runs SumAll. Each edit is routed to SumAll, CalculateFordelningsUnderlagRF2 or
 * CalculatePavarkarIngangsvardet, depending on the control. Two copy links are kept: 196005040
 * takes 196005025, and 196005031 takes 196005029 whenever the listed controls are edited. P_N3A_1
 * and P_N3A_3 read several of these fields as limits or as suggested values.
 */
using CoreMainForm;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;

namespace Forms
{
    public class P_N3A_2 : P_N3A
    {
        public P_N3A_2(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The person number from BasInfo is written on each load and replaces whatever the
            // field held.
            SetField(196005010, WinSkattMain.Instance.BasInfo.PersonNo);
            // These popup menus are for the three controls handled in ProcessRightMouseButtonDown.
            InitializePopupMenu(196005028);
            InitializePopupMenu(196005030);
            InitializePopupMenu(196005040);
            SumAll();
            
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 196005019:
                case 196005020:
                case 196005021:
                case 196005022:                
                case 196005025:
                    // An edit to 196005025 is copied into 196005040 before summing; the
                    // right-click entry on 196005040 writes the same copy.
                    if (controlNo == 196005025)
                    {
                        SetField(196005040, GetField(196005025));
                    }
                    SumAll();
                    break;
                case 196005026:
                case 196005028:
                case 196005029:
                    // 196005031 is overwritten with 196005029 when any of these three fields is
                    // edited, not only 196005029.
                    SetField(196005031, GetField(196005029));
                    SumAll();
                    break;
                case 196005030:
                case 196005031:
                case 196005032:
                case 196005033:
                case 196005034:
                case 196005035:
                    SumAll();
                    break;
                case 196005036:
                case 196005037:
                case 196005038:
                case 196005039:
                case 196005040:
                case 196005041:
                case 196005042:
                    // These controls skip SumAll; only CalculateFordelningsUnderlagRF2 runs.
                    CalculateFordelningsUnderlagRF2();
                    break;
                case 196005050:
                    // The warning leaves the value unchanged, and CalculatePavarkarIngangsvardet
                    // runs either way.
                    if (GetField(196005050) > GetField(196005049))
                    {
                        QuickMessage.Show("Beloppet överstiger punkt 60", QuickMessage.Image.Warning);
                    }
                    CalculatePavarkarIngangsvardet();
                    break;
                case 196005052:
                    // The two checks exclude each other. Exceeding 196005051 warns first.
                    // Otherwise the sum of 196005053 and 196005051 is checked against 196005019;
                    // for example, 30000 + 25000 against 50000 warns.
                    if (controlNo == 196005052 && GetField(196005052) > GetField(196005051))
                    {
                        QuickMessage.Show("Beloppet överstiger punkt 62", QuickMessage.Image.Warning);                        
                    }
                    else if ((GetField(196005053) + GetField(196005051)) > GetField(196005019))
                    {
                        QuickMessage.Show("Beloppen i punkt 60 och punkt 62 överstiger punkt 33", QuickMessage.Image.Warning);    
                    }
                    CalculatePavarkarIngangsvardet();
                    break;
                case 196005045:
                case 196005046:
                case 196005047:
                case 196005048:
                case 196005049:
                case 196005051:
                case 196005053:
                case 196005054:
                case 196005055:
                case 196005056:
                case 196005057:
                case 196005058:
                    CalculatePavarkarIngangsvardet();
                    break;
            }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 196005028:
                case 196005030:
                    SetUserChangedField(controlNo, false);
                    ProcessControl(controlNo);
                    break;
                case 196005040:
                    // Resets 196005040 to 196005025, the same copy an edit to 196005025 makes.
                    SetField(controlNo, GetField(196005025));
                    ProcessControl(controlNo);
                    break;
            }

            return 0;
        }
    }
}
