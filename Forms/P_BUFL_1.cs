/*
 * Drives a worksheet form (570) whose rows each hold a value, a percent, a derived amount = value
 * × percent / 100, and a checked year. Every amount feeds the total 570000076. PreProcessForm
 * labels the hyperlink 570000900 after the main form and replays ProcessControl on each row so
 * amounts and the total are current on opening. ProcessLeftButtonClicked uses that hyperlink to
 * open a form and choose which of its instances to show.
 */
using CoreMain;
using CoreCommonTypes;
using CoreMainForm;
using CoreFormModel;
using WinSkattInfo;
using WinSkattDialogs;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreInfo;

namespace Forms {
    public class P_BUFL_1 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_BUFL_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();

            long mainFormNo = GetMainForm();
            // Only main forms 102, 135, 190 and 140 get a link label. For any other main form the
            // link control is disabled, so the click handler never sees it.
            switch (mainFormNo) {
                case 102:
                    base.SetHyperlinkText(570000900, "INK1");
                    break;
                case 135:
                    base.SetHyperlinkText(570000900, "INK2");
                    break;
                case 190:
                    base.SetHyperlinkText(570000900, "INK3");
                    break;
                case 140:
                    base.SetHyperlinkText(570000900, "INK4");
                    break;
                default:
                    base.EnableControl(570000900, false);
                    break;
            }

            // The first control of each of the twelve rows, spaced six apart, plus the extra row
            // at 082. Replaying them recomputes each row's amount and runs SumAll.
            ProcessControl(570000006);
            ProcessControl(570000012);
            ProcessControl(570000018);
            ProcessControl(570000024);
            ProcessControl(570000030);
            ProcessControl(570000036);
            ProcessControl(570000042);
            ProcessControl(570000048);
            ProcessControl(570000054);
            ProcessControl(570000060);
            ProcessControl(570000066);
            ProcessControl(570000072);
            ProcessControl(570000082);

            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);

            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

            // fieldNo % 6 picks the role of the control within its row. Column 0 is the value, 1
            // the percent, 3 the amount and 5 the year; columns 2 and 4 need no action.
            if ((fieldNo > 3) && fieldNo < 76) {
                long column = fieldNo % 6;
                if (column <= 5 && column >= 0) {
                    switch ((int)column) {
                        case 0:
                            // Amount = value × percent / 100, stored three controls after the
                            // value. For example, 2000 and 25 give 500.
                            SetField(controlNo + 3, GetField(controlNo) * GetField(controlNo + 1) / 100);
                            SumAll();
                            break;
                        case 1:
                            CheckPercent(controlNo);
                            // After CheckPercent runs, the value one control back and this percent
                            // give the amount two controls ahead.
                            SetField(controlNo + 2, GetField(controlNo - 1) * GetField(controlNo) / 100);
                            SumAll();
                            break;
                        case 3:
                            SumAll();
                            break;
                        case 5:
                            CheckYear(controlNo, GetMultNo());
                            break;
                    }
                }
            }

            switch (controlNo) {
                // The extra row 082–085 uses the same offsets: percent at +1 and amount at +3 from
                // the value.
                case 570000082:
                    SetField(controlNo + 3, GetField(controlNo) * GetField(controlNo + 1) / 100);
                    SumAll();
                    break;
                case 570000083:
                    CheckPercent(controlNo);
                    SetField(controlNo + 2, GetField(controlNo - 1) * GetField(controlNo) / 100);
                    SumAll();
                    break;
                case 570000085:
                    SumAll();
                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo) {
            base.ProcessLeftButtonClicked(controlNo);

            if (controlNo == 570000900) {
                string hyperlinkText = GetHyperlinkText(controlNo);
                long controlNoToShow = 0;
                switch (GetMainForm()) {
                    case 102:
                        // Keeps only the last character of the label, for example "INK2" becomes
                        // "2". controlNoToShow is the first control of that main form.
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 102000001;
                        break;
                    case 135:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 135000001;
                        break;
                    case 190:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 190000001;
                        break;
                    case 140:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 140000001;
                        break;
                }
                long formNo = GetFormNoFromHyperlinkText(hyperlinkText);

                // Defaults to the first free instance number. This is replaced below when the
                // target already exists and is not a main form.
                long multNo = base.GetFirstFreeMultNoInForm(formNo);

                CoreFormModel.Form form = FormModel.GetForm(base.FormNo, base.MultNo);
                bool formExist = base.FormExist(formNo);
                if (formExist && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(formNo)) {
                    // Prefers the instance linked to this worksheet. Otherwise, for a form
                    // allowing several instances, it falls back to the first one rather than a new
                    // free slot.
                    if ((object)FormModel.GetFirstFormLinkedToForm(formNo, form) != null) {
                        multNo = FormModel.GetFirstFormLinkedToForm(formNo, form).MultNo;
                    } else {
                        if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1) {
                            multNo = base.GetFirstMultNoInForm(formNo);
                        }
                    }
                }
                WinSkattMain.Instance.ShowForm(formNo, 0, CoreMainForm.MainForm.ControlNoToFieldNo(controlNoToShow), multNo);
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            return 0;
        }

        public override void SumAll() {
            // The total sums the amount fields 009…075 (step 6) plus 085. Linked forms are summed
            // again only when that total actually changes.
            double oldValue25 = base.GetField(570000076);

            base.SetField(570000076, base.SumFields(570000009, 570000015, 570000021, 570000027, 570000033, 570000039, 570000045, 570000051, 570000057, 570000063, 570000069, 570000075, 570000085));

            if (oldValue25 != base.GetField(570000076)) {
                SumLinkedForms(GetMainForm(), 570, false);
            }
            return;
        }
    }
}
