/*
 * Computes the rows of a worksheet whose control numbers carry the prefix 575. Each row multiplies
 * an amount by a percentage into a product field, and the products are summed into two totals.
 * PreProcessForm sets or disables two hyperlinks based on the current main form, then runs
 * ProcessControl on each row's amount field so every product and total is rebuilt when the form
 * opens. ProcessControl finds a field's role in its row from the field number's remainder and
 * reaches neighbouring fields by adding offsets to the control number. Clicking a hyperlink opens
 * the form that GetFormNoFromHyperlinkText derives from the link's text.
 */
using System.Windows;
using System.Windows.Controls ;
using WinSkattMainClass;

using CoreConversionManager;
using CoreFormModel;
using CoreEventManager;
using CoreTableModel;
using CorePrintEngine;
using CoreMainForm;
using CoreWarningManager;
using CoreSharedResources;
using CoreUtilities;
using CoreInfo;
using CoreCommonTypes;
using CoreDataBase;

using CommonWinSkattFunctions;

namespace Forms {
    public class P_BUFI_1 : WinSkattFormWorksheet {
        public P_BUFI_1(long pageNo, long multNo) : base(pageNo, multNo) { }

        public override int PreProcessForm() {
            base.PreProcessForm();

            // Only main forms 102, 135, 190 and 140 get hyperlink text; any other main form
            // disables both links.
            switch (GetMainForm()) {
                case 102:
                    SetHyperlinkText(575000900, "INK1");
                    SetHyperlinkText(575000901, "INK1");
                    break;

                case 135:
                    SetHyperlinkText(575000900, "INK2");
                    SetHyperlinkText(575000901, "INK2");
                    break;

                case 190:
                    SetHyperlinkText(575000900, "INK3");
                    SetHyperlinkText(575000901, "INK3");
                    break;

                case 140:
                    SetHyperlinkText(575000900, "INK4");
                    SetHyperlinkText(575000901, "INK4");
                    break;

                default:
                    EnableControl(575000900, false);
                    EnableControl(575000901, false);
                    break;
            }

            // Each call hits one row's amount field (6 to 72 in steps of 6, 80 to 120 in steps of
            // 10, and 202), which rewrites that row's product and the totals.
            ProcessControl(575000006);
            ProcessControl(575000012);
            ProcessControl(575000018);
            ProcessControl(575000024);
            ProcessControl(575000030);
            ProcessControl(575000036);
            ProcessControl(575000042);
            ProcessControl(575000048);
            ProcessControl(575000054);
            ProcessControl(575000060);
            ProcessControl(575000066);
            ProcessControl(575000072);
            ProcessControl(575000202);
            ProcessControl(575000080);
            ProcessControl(575000090);
            ProcessControl(575000100);
            ProcessControl(575000110);
            ProcessControl(575000120);

            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);

            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

            // Fields 4 to 75 form rows of six: year at 6n-1, amount at 6n, percent at 6n+1 and
            // product at 6n+3. For example, field 7 gives 7 % 6 = 1, so it is checked as a percent
            // and field 9 becomes field 6 * field 7 / 100; an amount of 2000 at 25 gives 500.
            if (fieldNo > 3 && fieldNo < 76) {
                switch (fieldNo % 6) {
                    case 0:
                        SetField(controlNo + 3, GetField(controlNo) * GetField(controlNo + 1) / 100.0);
                        break;

                    case 1:
                        CheckPercent(controlNo, 0);
                        SetField(controlNo + 2, GetField(controlNo - 1) * GetField(controlNo) / 100.0);
                        break;

                    // Field 6n+2 (for example 8) is not a factor, but editing it still rewrites
                    // product 6n+3 from that row's amount and percent.
                    case 2:
                        SetField(controlNo + 1, GetField(controlNo - 2) * GetField(controlNo - 1) / 100.0);
                        break;

                    case 5:
                        CheckYear(controlNo, GetMultNo());
                        break;
                }
            }

            // Fields 78 to 124 form rows of ten: year at 10n-1, amount at 10n, percent at 10n+1
            // and product at 10n+4. For example, field 81 sets field 84 to field 80 * field 81 /
            // 100.
            if (fieldNo > 77 && fieldNo < 125) {
                switch (fieldNo % 10) {
                    case 0:
                        SetField(controlNo + 4, GetField(controlNo) * GetField(controlNo + 1) / 100.0);
                        break;

                    case 1:
                        CheckPercent(controlNo, 0);
                        SetField(controlNo + 3, GetField(controlNo - 1) * GetField(controlNo) / 100.0);
                        break;

                    case 2:
                        SetField(controlNo + 2, GetField(controlNo - 2) * GetField(controlNo - 1) / 100.0);
                        break;

                    case 9:
                        CheckYear(controlNo, GetMultNo());
                        break;
                }
            }

            // Two standalone rows sit outside the blocks: 202 times 203 gives 205, and 222 times
            // 223 gives 225. Each result feeds one of the totals below.
            if (fieldNo == 202 || fieldNo == 203)
                SetField(575000205, GetField(575000202) * GetField(575000203) / 100.0);

            if (fieldNo == 222 || fieldNo == 223)
                SetField(575000225, GetField(575000222) * GetField(575000223) / 100.0);

            // The old totals are kept so that linked forms are re-summed only when a total
            // actually changes, not on every edit.
            double first = GetField(575000076);
            double second = GetField(575000126);

            // Total 76 adds the twelve six-field row products (9 to 75) plus 205. Total 126 adds
            // the five ten-field row products (84 to 124) plus 225.
            SetField(575000076, SumFields(575000009, 575000015, 575000021, 575000027, 575000033, 575000039, 575000045, 575000051, 575000057, 575000063, 575000069, 575000075, 575000205));

            SetField(575000126, SumFields(575000084, 575000094, 575000104, 575000114, 575000124, 575000225));

            if (first != GetField(575000076) || second != GetField(575000126)) {
                // Called with the current main form number and 575, the prefix of this worksheet's
                // control numbers.
                SumLinkedForms(GetMainForm(), 575, false);
            }            

            return 0;
        }

        /// <summary>
        /// Handles clicks on the two hyperlinks by opening the target form, preferring an instance
        /// already linked to this worksheet.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo) { 
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo) {
                case 575000900 :
                case 575000901 :
                    string hyperlinkText = GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;

                    // For the four known main forms, only the last character of the link text is
                    // kept and the focus target is that form's control such as 135000001.
                    // Otherwise the full text is used and controlNoToShow stays 0.
                    switch (GetMainForm()) {
                        case 102:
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
                    // Defaults to the first free instance number of the target form.
                    long multNo = GetFirstFreeMultNoInForm(formNo);

                    // FormNo and MultNo are this worksheet's own numbers, so form is the current
                    // worksheet, used to find instances linked to it.
                    Form form = FormModel.GetForm(FormNo, MultNo);
                    bool formExist = FormExist(formNo, 0);

                    // Main forms keep the free number. For other existing forms, an instance
                    // linked to this worksheet wins; failing that, a multiple form whose first
                    // free number is above 1 falls back to its first instance.
                    if (formExist && !ApplicationInfo.FormInfo.IsMainForm(formNo)) {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, form) != null) {
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, form).MultNo;
                        }
                        else {
                            if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1) {
                                multNo = GetFirstMultNoInForm(formNo);
                            }
                        }
                    }
                    // Opens the chosen instance with focus on the field converted from
                    // controlNoToShow.
                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            // Passes the control number to the base class's button-click handling.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
