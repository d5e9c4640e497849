/*
 * Handles events for a second page in the 265 control range. Its upper part is a grid where the
 * last digit of a field number up to 196 picks the column's behaviour. Edits in the grid call
 * GetAktiekurs, multiply a row's first and third fields into a later field, or fill a 30 percent
 * share; a few controls outside the grid get the same lookup or only a recount. PreProcessForm
 * flags two fields as user-changed and calls GetValuesFromBFU before enabling the INK1 and BFU
 * links. Link clicks resolve the target form from the link text and choose which of its instances
 * to open.
 */
using System.Windows;
using PNContent = System.Windows.Documents.TextElementCollection<System.Windows.Documents.Block>;
using CoreBotManager;
using CoreInfo;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattDialogs;

namespace Forms
{
    public class P_FR_2 : P_FR
    {
        public P_FR_2(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            ProcessControl(265005195);

            UpdateFormogenhet2();

            // IsUserChangedField reads this same flag, and ProcessControl checks it before filling
            // a field automatically.
            SetUserChangedField(265005009, true); // Dessa ska ej ändras.
            SetUserChangedField(265005010, true);

            GetValuesFromBFU();

            // As on the first page, the links are enabled only when form 102 or 0 is the main
            // form.
            if(GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 265005901, 265005905);
                SetHyperlinkText(265005901, "INK1");
                SetHyperlinkText(265005905, "BFU");
            }
            else
            {
                EnableControls(false, 265005901, 265005905);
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

            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

            // fieldNo % 10 selects the grid column. Handled endings return 1 and skip the switch
            // below, while endings 0, 7, 8 and 9 fall through to it.
            if(fieldNo <= 196)
            {
                switch(fieldNo % 10)
                {
                    // Endings 1 and 3 both write the control five above the ending-1 control,
                    // assuming the controls in a row are numbered like their fields. The value
                    // written is the product of the ending-1 and ending-3 fields, so editing
                    // either one keeps it current; for example, 100 and 25 give 2500.
                    case 1:
                        // Here and for ending 2, GetAktiekurs always receives the ending-2
                        // control.
                        GetAktiekurs(controlNo + 1);
                        SetField(controlNo + 5, GetField(controlNo) * GetField(controlNo + 2));
                        SumAll();
                        return 1;

                    case 2:
                        GetAktiekurs(controlNo);
                        SumAll();
                        return 1;

                    case 3:
                        SetField(controlNo + 3, GetField(controlNo - 2) * GetField(controlNo));
                        SumAll();
                        return 1;

                    case 4:
                        // Applies the same 30 percent rule as the first page: only after
                        // IsStatusChanged is true, only from 200 upward, and only if the next
                        // control was not edited by the user.
                        if(IsStatusChanged("rbHamtaVardenFranBilaga", 1))
                        if(GetField(controlNo) >= 200 && !IsUserChangedField(controlNo + 1))
                        {
                            SetField(controlNo + 1, CTMath.RoundDown(GetField(controlNo) * 0.30));
                        }
                        SumAll();
                        return 1;

                    case 5:
                    case 6:
                        SumAll();
                        return 1;
                }
            }

            switch(controlNo)
            {   
                // Outside the grid, 265005200/265005201 and 265005205/265005206 form pairs, and
                // GetAktiekurs always gets the first control of each pair.
                case 265005200:
                case 265005205:

                    GetAktiekurs(controlNo);
                    SumAll();

                    break;

                case 265005201:
                case 265005206:
                    
                    GetAktiekurs(controlNo - 1);
                    SumAll();

                    break;

                case 265005202:
                case 265005207:
                case 265005211:
                case 265005216:
                case 265005221:
                case 265005226:
                case 265005227:
                case 265005233:
                case 265005234:
                case 265005235:

                    SumAll();

                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            if(controlNo == 265005901 || controlNo == 265005905)
            {
                string hyperLinkText = GetHyperlinkText(controlNo);
                long controlNumberToOpen = 0;

                // The INK1 link is resolved through the text P_1 rather than its shown text. The
                // BFU link uses the text set in PreProcessForm.
                if(controlNo == 265005901)
                {
                    hyperLinkText = "P_1";
                }

                long formToOpen = GetFormNoFromHyperlinkText(hyperLinkText);

                long nextMultNo = GetFirstFreeMultNoInForm(formToOpen);

                Form f = FormModel.GetForm(FormNo, MultNo);

                bool exisistForm = FormExist(formToOpen);

                // Letar upp aktuell form, öppnar.
                if(exisistForm && !ApplicationInfo.FormInfo.IsMainForm(formToOpen))
                {
                    // Chooses the instance the same way as the RU link on the first page.
                    if(FormModel.GetFirstFormLinkedToForm(formToOpen, f) != null)
                    {
                        nextMultNo = FormModel.GetFirstFormLinkedToForm(formToOpen, f).MultNo;
                    }
                    else if(ApplicationInfo.FormInfo.IsMultiple(formToOpen) && nextMultNo > 1)
                    {
                        nextMultNo = GetFirstMultNoInForm(formToOpen);
                    }
                }

                WinSkattMainClass.WinSkattMain.Instance.ShowForm(formToOpen, 0, MainForm.ControlNoToFieldNo(controlNumberToOpen), nextMultNo);
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // P_FR_2 does not override ProcessButtonClicked, so this call runs the inherited
            // handler.
            ProcessButtonClicked(controlNo);
            CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);

            SetupInfogaTaBortPopupMenu(265, 265005);

            return 0;
        }
    }
}
