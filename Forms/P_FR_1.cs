/*
 * Handles events for the first page of the controls numbered from 265000000. It recalculates
 * derived fields when controls change, opens linked forms from hyperlinks and opens a dialog for
 * three Småhus buttons. PreProcessForm primes the page by running the same update steps a user
 * edit would trigger. Each handler starts by calling a base-class handler. Every branch of
 * ProcessControl ends with SumAll, after any derived values are written, so totals see the fresh
 * inputs. The checkbox groups and the dialog work on the same control numbers, and both lead to
 * UpdateTaxValues and SumAll.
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
    public class P_FR_1 : P_FR
    {
        public P_FR_1(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            UpdateFormogenhet1();
            SetBeskattningsAr(265000004, false);

            // Runs the change handler for the first column-2 row as if that control had just been
            // edited, so its 30 percent share and control 265000121 get filled in.
            ProcessControl(265000071);

            // Tax values are updated before SumAll so that the totals include them.
            UpdateTaxValues();

            SumAll();

            // Form 102 is the form the INK1 links open in ProcessLeftButtonClicked. The links are
            // enabled only when form 102 or 0 is the main form, and disabled otherwise.
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 265000910, 265000911);
                SetHyperlinkText(265000910, "INK1");
                SetHyperlinkText(265000911, "INK1");
            }
            else
            {
                EnableControls(false, 265000910, 265000911);
            }

            // The RU link is set whatever the main form is; clicking it opens form 266 in
            // ProcessLeftButtonClicked.
            SetHyperlinkText(265000912, "RU");

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // Base handling runs first, and the switch only adds page-specific recalculation.
            // Control numbers that match no case just return 0.
            base.ProcessControl(controlNo);

            switch(controlNo)
            {
                #region Textfält

                // Plain input fields: any change refreshes tax values and then totals.
                case 265000007:
                case 265000008:
                case 265000009:
                case 265000010:
                case 265000014:
                case 265000015:
                case 265000016:
                case 265000017:
                case 265000025:
                case 265000026:
                case 265000032:
                case 265000033:
                case 265000163:
                case 265000164:
                case 265000165:
                case 265000173:
                case 265000174:
                case 265000175:
                    UpdateTaxValues();
                    SumAll();
                    break;

                #endregion

                #region Kolumn 1

                // Whichever of the six inputs changed, both results are recomputed from their own
                // three inputs. 265000024 comes from 265000021 to 265000023, and 265000031 from
                // 265000028 to 265000030.
                case 265000021:
                case 265000022:
                case 265000023:
                case 265000028:
                case 265000029:
                case 265000030:
                    SetField(265000024, CTMath.PosValue(CTMath.GetAndel(GetField(265000021), GetField(265000022), 
                        GetField(265000023))));
                    SetField(265000031, CTMath.PosValue(CTMath.GetAndel(GetField(265000028), GetField(265000029),
                        GetField(265000030))));

                    SumAll();
                    break;

                #endregion

                #region Kolumn 2

                // First control of each row, spaced five apart. The control after it gets 30
                // percent of the value, rounded down. Because the ifs are nested, the value and
                // user-change checks only run when IsStatusChanged returns true. Example: 1000
                // gives 300, while 199, or a next control already edited by the user, leaves it
                // untouched.
                case 265000071:
                case 265000076:
                case 265000081:
                case 265000086:
                case 265000091:
                case 265000096:
                case 265000101:
                case 265000106:
                case 265000111:
                case 265000116:
                    if (IsStatusChanged("rbHamtaVardenFranBilaga", 1))
                    if (GetField(controlNo) >= 200 && !IsUserChangedField(controlNo + 1))
                    {
                        SetField(controlNo + 1, CTMath.RoundDown(GetField(controlNo) * 0.30));
                    }

                    // Control 265000121 is refreshed here too, as 1.67 percent of 265000119
                    // rounded down; for example, 10000 gives 167.
                    SetField(265000121, CTMath.RoundDown(GetField(265000119) * 0.0167));
                    SumAll();
                    break;

                #endregion

                #region Förändringstabellen

                // Uses the same derivation as column 2, so editing 265000119 directly also
                // refreshes 265000121.
                case 265000119:

                    SetField(265000121, CTMath.RoundDown(GetField(265000119) * 0.0167));
                    SumAll();
                    break;

                #endregion

                // These controls only feed totals. They include the 30 percent controls and
                // 265000121 when the user edits them directly.
                case 265000072:
                case 265000073:
                case 265000077:
                case 265000078:
                case 265000082:
                case 265000083:
                case 265000087:
                case 265000088:
                case 265000092:
                case 265000093:
                case 265000097:
                case 265000098:
                case 265000102:
                case 265000103:
                case 265000107:
                case 265000108:
                case 265000112:
                case 265000113:
                case 265000117:
                case 265000118:
                case 265000121:
                case 265000122:
                case 265000123:
                case 265000130:
                case 265000131:
                case 265000132:
                case 265000151:
                case 265000156:
                    SumAll();
                    break;

                #region Godkända byggnadsdag- eller byggnadsrabattsavdrag.

                // Each row of three checkboxes is passed to ToggleCheckBoxStatus together with the
                // clicked control. Tax values and totals are then recalculated.
                case 265000700:
                case 265000701:
                case 265000702:

                    ToggleCheckBoxStatus(controlNo, 265000700, 265000701, 265000702);

                    UpdateTaxValues();
                    SumAll();
                    break;

                case 265000704:
                case 265000705:
                case 265000706:

                    ToggleCheckBoxStatus(controlNo, 265000704, 265000705, 265000706);

                    UpdateTaxValues();
                    SumAll();
                    break;

                case 265000708:
                case 265000709:
                case 265000710:

                    ToggleCheckBoxStatus(controlNo, 265000708, 265000709, 265000710);

                    UpdateTaxValues();
                    SumAll();
                    break;

                // A fourth group cuts across the rows, made of the last checkbox of each.
                // ProcessButtonClicked passes these same controls as checkBox4 to checkBox6.
                case 265000703:
                case 265000707:
                case 265000711:

                    ToggleCheckBoxStatus(controlNo, 265000703, 265000707, 265000711);

                    UpdateTaxValues();
                    SumAll();
                    break;

                #endregion
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Both INK1 links open form 102 at the field mapped from control 102000010, with
            // multiple number 1.
            if(controlNo == 265000910 || controlNo == 265000911)
            {
                WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(102000010), 1); // INK1
            }
            else if(controlNo == 265000912)
            {
                string hyperLinkText = GetHyperlinkText(controlNo);
                long formToOpen = 266;
                // The default target is the first free multiple number of form 266.
                long nextMultNo = GetFirstFreeMultNoInForm(formToOpen);

                Form f = FormModel.GetForm(FormNo, MultNo);

                bool exisistForm = FormExist(formToOpen);

                // For an existing form that is not a main form, the instance linked to this page
                // is preferred. Failing that, a form that allows multiples and whose first free
                // number is above 1 falls back to its first number. In every other case the first
                // free number is kept.
                if(exisistForm && !ApplicationInfo.FormInfo.IsMainForm(formToOpen))
                {
                    if(FormModel.GetFirstFormLinkedToForm(formToOpen, f) != null)
                    {
                        nextMultNo = FormModel.GetFirstFormLinkedToForm(formToOpen, f).MultNo;
                    }
                    else if(ApplicationInfo.FormInfo.IsMultiple(formToOpen) && nextMultNo > 1)
                    {
                        nextMultNo = GetFirstMultNoInForm(formToOpen);
                    }
                }

                WinSkattMainClass.WinSkattMain.Instance.ShowForm(formToOpen, nextMultNo);
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Runs the base button handler, then the shared worksheet handler, and finally calls
            // SetupInfogaTaBortPopupMenu with 265 and 265000.
            base.ProcessButtonClicked(controlNo);
            CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);

            SetupInfogaTaBortPopupMenu(265, 265000);

            return 0;
        }

        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);

            // All six checkbox numbers and the info control stay 0 unless one of the three buttons
            // matched, and they are only used inside that case.
            long checkBox1 = 0;
            long checkBox2 = 0;
            long checkBox3 = 0;
            long checkBox4 = 0;
            long checkBox5 = 0;
            long checkBox6 = 0;

            long pbSmahusTomt = 0;

            switch (controlNo)
            {
                // Each button passes its own row of three checkboxes, then its own cross-row
                // checkbox, then the other two cross-row checkboxes. For example, 265000971 gives
                // 704, 705, 706, then 707, then 703 and 711.
                case 265000970: // Småhus
                case 265000971:
                case 265000972:
                    {
                        if(controlNo == 265000970)
                        {
                            checkBox1 = 265000700;
                            checkBox2 = 265000701;
                            checkBox3 = 265000702;
                            checkBox4 = 265000703;
                            checkBox5 = 265000707;
                            checkBox6 = 265000711;

                            // Info
                            pbSmahusTomt = 265000943; 
                        }
                        else if(controlNo == 265000971)
                        {
                            checkBox1 = 265000704;
                            checkBox2 = 265000705;
                            checkBox3 = 265000706;
                            checkBox4 = 265000707;
                            checkBox5 = 265000703;
                            checkBox6 = 265000711;

                            // Info
                            pbSmahusTomt = 265000944;
                        }
                        else if(controlNo == 265000972)
                        {
                            checkBox1 = 265000708;
                            checkBox2 = 265000709;
                            checkBox3 = 265000710;
                            checkBox4 = 265000711;
                            checkBox5 = 265000703;
                            checkBox6 = 265000707;

                            // Info
                            pbSmahusTomt = 265000945;
                        }

                        // The dialog receives the chosen controls and the current multiple number.
                        // Recalculation and the control refresh happen only when the dialog was
                        // not cancelled.
                        SmahusTomt.Open(checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, pbSmahusTomt, GetMultNo());

                        if(!SmahusTomt.Cancel)
                        {
                            UpdateTaxValues();
                            SumAll();
                            UpdateCtrls();
                        }

                        break;
                    }
            }
            return 0;
        }
    }
}
