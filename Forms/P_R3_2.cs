/*
 * Extends P_R3 for fields 191005xxx. On open it writes the person number into 191005010 and runs
 * the inherited UpdatePage2. ProcessControl treats 191005007 and 191005008 as a toggled checkbox
 * pair and calls UpdatePage2 after edits to the listed fields, with 191005069 and 191005070 first
 * calling UpdatePFond(true). Right-clicks are forwarded as button clicks.
 */
using CoreCommonTypes;
using CoreMainForm;
using WorksheetInit;
using CommonWinSkattFunctions;

namespace Forms
{
    // IC J
    public class P_R3_2 : P_R3
    {
        public P_R3_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The person number is set on every open, before the inherited recalculation runs.
            SetField(191005010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
            UpdatePage2();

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
                case 191005007:
                case 191005008:
                    {
                        // Toggle only; no recalculation follows for this pair.
                        ToggleCheckBoxStatusX(controlNo, 191005007, 191005008);
                        break;
                    }
                case 191005071:
                case 191005072:
                case 191005074:
                case 191005075:
                case 191005020:
                case 191005023:
                case 191005024:
                case 191005025:
                case 191005026:
                case 191005027:
                case 191005028:
                case 191005029:
                case 191005030:
                case 191005031:
                case 191005032:
                case 191005033:
                case 191005034:
                case 191005035:
                case 191005036:
                case 191005037:
                case 191005038:
                case 191005039:
                case 191005040:
                case 191005041:
                case 191005042:
                case 191005043:
                case 191005044:
                case 191005045:
                case 191005053:
                case 191005054:
                case 191005055:
                case 191005056:
                case 191005057:
                case 191005058:
                case 191005059:
                case 191005060:
                case 191005061:
                case 191005062:
                case 191005063:
                case 191005064:
                case 191005065:
                case 191005066:
                case 191005067:
                case 191005068:
                case 191005069:
                case 191005070:
                    {
                        // For these two fields, UpdatePFond runs before UpdatePage2.
                        if (controlNo == 191005069 ||
                            controlNo == 191005070)
                        {
                            UpdatePFond(true);
                        }
                        UpdatePage2();
                        break;
                    }

                // Controls not listed get no handling beyond base.ProcessControl.
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // choice is ignored and the click is passed on as a plain button click.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
