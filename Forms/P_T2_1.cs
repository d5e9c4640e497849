/*
 * Worksheet form that keeps a chain of derived fields current through SumAll. SumAll runs on every
 * PreProcessForm and whenever one of its listed input controls changes. It splits differences by
 * sign, applies a threshold and a percentage, and pushes totals to linked form 102 only when its
 * two final result fields changed. When the main form is 102, two hyperlink controls are enabled,
 * and a left click on either opens form 102 at a fixed field.
 */
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;

namespace Forms
{
    public class P_T2_1 : WinSkattFormWorksheet
    {
        public P_T2_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The two hyperlink controls are enabled only when the main form is 102; otherwise
            // they are disabled.
            if (this.GetMainForm() == 102)
            {
                EnableControls(true, new long[] { 220000901, 220000902 });
                SetHyperlinkText(220000901, "19");
                SetHyperlinkText(220000902, "09");
            }
            else
                EnableControls(false, new long[] { 220000901, 220000902 });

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
                    case 220000011:
                    case 220000016:
                    case 220000019:
                    case 220000023:
                    case 220000025:
                    case 220000027:
                    case 220000033:
                        SumAll();
                        break;
                    case 220000070:
                        {
                            CheckPercent(220000070);
                            // A negative percentage drops the user-changed flag, so the field no
                            // longer counts as user-entered when SumAll runs.
                            if (GetField(220000070) < 0)
                                SetUserChangedField(220000070, false);

                            SumAll();
                        }
                        break;
                    default:
                        
                        break;
                }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            if (controlNo == 220000901 || controlNo == 220000902)
            {
                // Each hyperlink maps to its own control on form 102, which is converted to a
                // field number before ShowForm opens that form.
                long controlNoToShow = 0;
                if (controlNo == 220000901)
                    controlNoToShow = 102000027;
                else
                    controlNoToShow = 102000017;

                WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(controlNoToShow), 1);
            }

            return 0;
        }

        public override void SumAll()
        {
            // The two final result fields are read before recalculation so the end of SumAll can
            // tell whether anything changed.
            double angivetAterforingAvTidigarePreImport = GetField(220000028);
            double angivetAterforingAvTidigare = GetField(220000035);
            // The difference is divided between 220000020 and 220000021 by CTMath.PosValue and
            // CTMath.AbsNegValue.
            double summaFaststigningLista06Till09 = GetField(220000011) - SumFields(new long[] { 220000016, 220000019 });
            
            SetField(220000020, CTMath.PosValue(summaFaststigningLista06Till09));
            SetField(220000021, CTMath.AbsNegValue(summaFaststigningLista06Till09));
            SetField(220000031, GetField(220000020));
            SetField(220000024, CTMath.PosValue(GetField(220000031) - GetField(220000023)));
            SetField(220000032, GetField(220000024));

            // Whether 220000032 displays zero follows whether 220000024 is zero.
            if (GetField(220000024) != 0.0)
                SetShowZero(false, new long[] { 220000032 });
            else
                SetShowZero(true, new long[] { 220000032 });


            double faststigningSummaPre = GetField(220000032) + GetField(220000025) - GetField(220000033);
            // Totals under 1000 clear 220000034 to null instead of storing the amount; for
            // example, 999.5 leaves it empty while 1000 is kept.
            if (faststigningSummaPre < 1000.0)
                SetField(220000034, null);
            else
                SetField(220000034, faststigningSummaPre);

            this.SetDefaultEgenavgiftsProcentAktiv(220000070, true);

            // If the stored 220000027 exceeds 220000034 in magnitude, the user flag is dropped so
            // the next step recomputes it.
            if (CTMath.AbsValue(GetField(220000027)) > CTMath.AbsValue(GetField(220000034)))
                SetUserChangedField(220000027, false);

            // Unless the user set it, 220000027 is passed to ConstMultiply with 220000034 and the
            // percentage divided by 100, so 25 in 220000070 gives a factor of 0.25.
            if (!IsUserChangedField(220000027))
                ConstMultiply(220000027, 220000034, GetField(220000070) / 100);

            // The remainder after 220000027 is divided by sign between 220000028 and 220000035.
            SetField(220000028, CTMath.PosValue(faststigningSummaPre - GetField(220000027)));
            SetField(220000035, CTMath.AbsNegValue(faststigningSummaPre - GetField(220000027)));

            // Linked forms are re-summed only when either result differs from its value before
            // this run.
            if (angivetAterforingAvTidigarePreImport != GetField(220000028) ||
                angivetAterforingAvTidigare != GetField(220000035))
                SumLinkedForms(102, 220);
        }

       
    }
}
