/*
 * Handles the second page of a P_K2 form. PreProcessForm copies the personal number from BasInfo,
 * labels three link controls and runs the inherited SumAll. ProcessControl recomputes after edits
 * and validates 240005009 as a percent together with the multiple number. For 240005032, 240005010
 * and the 240005050/240005051 pair it also calls SumLinkedForms for form 102. The inherited SumAll
 * itself makes that call when 240005025 changes.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreFormModel;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_K2_2 : P_K2
    {
        public P_K2_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            SetField(240005005, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            SetHyperlinkText(240005900, "65");
            SetHyperlinkText(240005901, "65");
            SetHyperlinkText(240005902, "65");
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
                case 240005003:

                case 240005002:

                case 240005007:

                case 240005020:
    
                case 240005021:
             
                case 240005031:
                    {
                        // Marking 240005021 user-changed keeps the inherited SumAll from
                        // overwriting it with the computed amount, unless the typed value exceeds
                        // the smaller of 240005020 and 240005008.
                        if (controlNo == 240005021)
                        {
                            SetUserChangedField(240005021, true);
                        }
                        SumAll();

                        break;
                    }

                // 240005010 decides whether the inherited SumAll computes or zeroes the section
                // fields, so linked form 102 is summed again right after.
                case 240005032:

                case 240005010:
                    {
                        SumAll();
                        SumLinkedForms(102, 240, false);
                        break;
                    }

                case 240005009:
                    {
                        CheckPercent(controlNo, GetMultNo());
                        SumAll();
                        break;
                    }

                // The pair is kept exclusive before form 102 is summed again, so the linked totals
                // see the final checkbox state.
                case 240005050:

                case 240005051:
                    {
                        ToggleCheckBoxStatus(controlNo, 240005050, 240005051);
                        SumLinkedForms(102, 240, false);
                        break;
                    }
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        { 
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {

                // All three links open form 102 at the field mapped from control 102000047; the
                // base status is ignored and 0 returned.
                case 240005900:
                case 240005901:
                case 240005902:
                    {
                        WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, 
                            CoreMainForm.MainForm.ControlNoToFieldNo(102000047), 1);
                        break;
                    }
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
