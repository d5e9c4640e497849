/*
 * Keeps checkbox fields 204000010 and 204000011 in step with the application-wide
 * IsDubblaTaxeringsAr flag. On open, all three states of the flag are shown: true marks 010, false
 * marks 011 and null clears both. Clicking either box calls ToggleCheckBoxStatusX on the pair and
 * then passes both field values to DubblaTaxeringsYear.
 */
using System.Collections.Generic;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using WorksheetInit;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    // IC K3U, KU3
    public class P_3SU_1 : WinSkattFormWorksheet
    {
        public P_3SU_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                // No stored answer yet, so neither box is marked.
                this.SetField(204000010, null);
                this.SetField(204000011, null);
            }
            else
            {
                bool? isDubblaTaxeringsAr = WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr;
                if (isDubblaTaxeringsAr.GetValueOrDefault() && isDubblaTaxeringsAr.HasValue)
                {
                    this.SetField(204000011, null);
                    this.SetField(204000010, "X");
                }
                else
                {
                    this.SetField(204000011, "X");
                    this.SetField(204000010, null);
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
                case 204000011:
                case 204000010:
                    {
                        this.ToggleCheckBoxStatusX(controlNo, 204000010, 204000011);
                        // Both values are read after the toggle, so DubblaTaxeringsYear sees the
                        // updated pair.
                        this.DubblaTaxeringsYear(this.GetXField(204000010), this.GetXField(204000011));
                        break;
                    }
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-click is handled as a button click on the same control; choice is not used.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
