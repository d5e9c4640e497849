/*
 * Handles the fields in the 196010xxx range. On load, P_N3A_3 writes the person number and decides
 * which fields are editable from 196010037, 196000903 and 196000940. Most edits rerun
 * CalculateIngangsvardeHB and then CalculateNettoIntakten(true), and the 196010048–196010051 group
 * also runs CalculateExpMedel. Two right-click entries copy values from the 196005xxx fields.
 */
using CoreMainForm;
using WinSkattMainClass;

namespace Forms
{
    public class P_N3A_3 : P_N3A
    {
        public P_N3A_3(long pageNo, long multNo) : base(pageNo, multNo)
        {

        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The BasInfo person number replaces the field's content on each load.
            SetField(196010010, WinSkattMain.Instance.BasInfo.PersonNo);
            // 196010044, 196010045, 196010049 and 196010050 are editable only while 196010037 is
            // X; otherwise both flags are passed as true. This is decided at load, and
            // ProcessControl for 196010037 does not change it.
            if (IsXSet(196010037))
            {
                SetReadOnlyOnControls(false, false, 196010044, 196010045, 196010049, 196010050);
            }
            else
            {
                SetReadOnlyOnControls(true, true, 196010044, 196010045, 196010049, 196010050);
            }
            InitializePopupMenu(196010020);
            InitializePopupMenu(196010021);
            // 196010023 and 196010025 are locked when 196000903 is X and 196000940 holds text;
            // both of those are P_N3A_1 fields.
            if (IsXSet(196000903) && GetXField(196000940).Length > 0)
            {
                SetReadOnlyOnControls(true, true, 196010023, 196010025);
            }
            else
            {
                SetReadOnlyOnControls(false, false, 196010023, 196010025);
            }
        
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
                case 196010020:
                case 196010021:
                case 196010022:
                case 196010023:
                case 196010024:
                case 196010025:
                case 196010027:
                case 196010028:
                case 196010029:
                case 196010030:
                case 196010031:
                case 196010033:
                case 196010034:
                case 196010035:
                case 196010036:
                case 196010037:
                case 196010044:
                case 196010045:
                case 196010046:
                    // CalculateIngangsvardeHB runs before CalculateNettoIntakten(true), the same
                    // order P_N3A_1 uses for 196010023.
                    CalculateIngangsvardeHB();
                    CalculateNettoIntakten(true);
                    break;
                case 196010048:
                    CalculateIngangsvardeHB();
                    // For 196010048, CalculateExpMedel runs between the other two calculations.
                    CalculateExpMedel();
                    CalculateNettoIntakten(true);
                    break;
                case 196010049:
                case 196010050:
                case 196010051:
                    CalculateExpMedel();
                    CalculateNettoIntakten(true);
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {

                case 196010020:
                    // Right-click fills 196010020 from 196005019 and 196010021 from 196005020,
                    // then processes the control like a typed edit.
                    SetField(controlNo, GetField(196005019));
                    ProcessControl(controlNo);
                    break;
                case 196010021:
                    SetField(controlNo, GetField(196005020));
                    ProcessControl(controlNo);
                    break;
            }

            return 0;
        }
    }
}
