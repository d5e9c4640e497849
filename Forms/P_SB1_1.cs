/*
 * Totals 23 amount fields of one worksheet into 540000075 and fills 540000077 through SetAndel
 * from that total and the percent field 540000076. ProcessControl runs SumAll when any of those
 * amounts, the total, the percent or field 540000077 changes. It also treats the check boxes
 * 540000008, 540000011, 540000014 and 540000017 as one group. Field 540000077 can be marked as
 * changed by the user: a right click clears that mark and recalculates the field, and the popup
 * menu text shows which state the field is in. When 540000077 moves, SumAll runs a template copy
 * of form 102 instance 1 so that form's totals follow.
 */
using CoreMainForm;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// Formulär 25/9_04, B3 Näringsbetingat kapitalunderlag
    /// </summary>
    public class P_SB1_1 : WinSkattFormWorksheet
    {
        public P_SB1_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {

        }
        // PreProcessForm     

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The popup for 540000077 is set up before SumAll, so the menu is in place when the
            // field first gets its value.
            InitializePopupMenu(540000077);
            SumAll();
            return 0;
        }
        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }
        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {

                // These are the 23 amount fields that SumAll adds up, every third control from
                // 540000007 to 540000073.
                case 540000007 + 0:
                case 540000007 + 3:
                case 540000007 + 6:
                case 540000007 + 9:
                case 540000007 + 12:
                case 540000007 + 15:
                case 540000007 + 18:
                case 540000007 + 21:
                case 540000007 + 24:
                case 540000034:
                case 540000037:
                case 540000040:
                case 540000043:
                case 540000046:
                case 540000058:
                case 540000061:
                case 540000064:
                case 540000049:
                case 540000052:
                case 540000055:
                case 540000067:
                case 540000070:
                case 540000073:
                    SumAll();
                    break;
                case 540000008:
                case 540000011:
                case 540000014:
                case 540000017:
                    // The four check boxes are toggled as one group through ToggleCheckBoxStatus,
                    // and no totals are recomputed for them.
                    ToggleCheckBoxStatus(controlNo, 540000008, 540000011, 540000014, 540000017);
                    break;
                // Controls 540000075 and 540000077 also trigger SumAll, so a change to the total
                // or to the share field is followed by recalculation.
                case 540000067 + 8:
                case 540000067 + 10:
                    SumAll();
                    break;
                case 540000067 + 9:
                    // The percent field 540000076 is validated through CheckPercent before it is
                    // used in the SetAndel call inside SumAll.
                    CheckPercent(540000077 - 1, 0);
                    SumAll();
                    break;
                default:
                    break;
            }
            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 540000077:
                    // A right click on 540000077 clears its user-changed mark and then refills it
                    // from 540000075 and 540000076 right away.
                    SetUserChangedField(controlNo, false);
                    SetAndel(540000077, 540000075, 540000076, GetMultNo());
                    break;
                default:
                    {
                        ProcessRightMouseButtonDown_External(controlNo, choice, this);
                        break;
                    }
            }
            return 0;
        }

        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            string[] results = null;
            switch (controlNo)
            {
                case 540000077:
                    {
                        // The single menu line offers to turn the automatic calculation back on
                        // while the field is user-changed; otherwise it only reports that the
                        // automatic calculation is on.
                        if (IsUserChangedField(controlNo))
                        {
                            results = new string[1];
                            results[0] = "Koppla på automatiken igen";
                        }
                        else
                        {
                            // Även om det inte gör något, visa något i popupen
                            results = new string[1];
                            results[0] = "Automatiken är påslagen...";
                        }
                        break;
                    }
            }
            return results;
        }

        public override void SumAll()
        {
            // The old value of 540000077 is kept so that form 102 is rebuilt only when this field
            // actually changes.
            double oldOmkostnadante = GetField(540000077);
            // Adds the same 23 fields that trigger SumAll in ProcessControl, every third control
            // from 540000007 to 540000073, into 540000075.
            SetField(540000075, SumFields(540000007,540000010,540000013,540000016,540000019,540000022,540000025,540000028,540000031,540000034,540000037,540000040, 540000043, 540000046, 540000049, 540000052, 540000055, 540000058, 540000061, 540000064, 540000067, 540000070, 540000073));
            SetAndel(540000077, 540000075, 540000076, GetMultNo());
            if (oldOmkostnadante != GetField(540000077))
            {
                if (FormExist(102, 0))
                {
                    Form Ekv = FormModel.GetForm(102, 1);
                    // A template form is built from the first page of form 102 instance 1. Running
                    // its PreProcessForm and then its SumAll recomputes that form without showing
                    // it.
                    WinSkattFormWorksheet TemplateFormSumAll = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(Ekv.GetFirstPageNo(), Ekv.MultNo);
                    TemplateFormSumAll.PreProcessForm();
                    TemplateFormSumAll.SumAll();
                }
            }
        }
    }
}
