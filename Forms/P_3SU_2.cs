/*
 * Does the same as P_3SU_1 on fields 204005xxx: it mirrors IsDubblaTaxeringsAr onto checkboxes
 * 204005010 and 204005011 and toggles them on click. It also writes the person number into
 * 204005020 on open. It keeps two row totals current, recomputing them after any control edit
 * except the checkboxes and percent field 204005060.
 */
using System.Collections.Generic;
using CoreFormModel;
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    // IC K3U, KU3
    public class P_3SU_2 : WinSkattFormWorksheet
    {
        public P_3SU_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The person number from BasInfo is written on every open, replacing any stored value.
            SetField(204005020, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                this.SetField(204005010, null);
                this.SetField(204005011, null);
            }
            else
            {
                bool? isDubblaTaxeringsAr = WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr;
                if (isDubblaTaxeringsAr.GetValueOrDefault() && isDubblaTaxeringsAr.HasValue)
                {
                    this.SetField(204005011, null);
                    this.SetField(204005010, "X");
                }
                else
                {
                    this.SetField(204005011, "X");
                    this.SetField(204005010, null);
                }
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
                case 204005010:
                case 204005011:
                    {
                        this.ToggleCheckBoxStatusX(controlNo, 204005010, 204005011);
                        this.DubblaTaxeringsYear(this.GetXField(204005010), this.GetXField(204005011));
                        break;
                    }

                case 204005060:
                    {
                        // Percent check only; the totals are not recomputed for this control.
                        CheckPercent(controlNo, 0);
                        break;
                    }
                default:
                    {
                        // Every control not handled above recomputes both totals.
                        UpdatePage2();
                        break;
                    }
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-click is forwarded as a button click; choice is ignored.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }

        /// <summary>
        /// Totals over consecutive fields with step 1: 077 from 070 to 076 and 087 from 080 to 086.
        /// </summary>
        public void UpdatePage2()
        {
            SetField(204005077, GetLoopValues(204005070, 204005076, 1));
            SetField(204005087, GetLoopValues(204005080, 204005086, 1));
        }
    }
}
