/*
 * Runs page 2 of NE. On open it writes a fixed 18.5 into NF_R1183V and the owner's person number,
 * pulls values from the BPN and BRE forms, recalculates through UpdatePage2(true), and attaches
 * pop-up menus to six amount fields. Each later change runs UpdatePage2(false). Some fields are
 * first checked against limits, such as the 30 % cap on NF_PERF, and several push sums into linked
 * forms afterwards. Right-clicking a menu field writes a suggested value and then calls
 * ProcessControl for it, so the same checks and sums run as for a typed value.
 */
using CoreCommonTypes;
using CoreFormModel;
using WinSkattDialogs;
using CoreSharedResources.Dialogs;

namespace Forms
{
    /// <summary>
    /// Class for Näringsverksamhet - Enskild firma - 2. Förändring av expansionsutrymmet.
    /// </summary>
    public class P_NE_2 : P_NE
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        public P_NE_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Called first when opening the form.
        /// </summary>
        /// <returns></returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            #region Preprocess
            // Put in your preprocess code here
            SetField(Fields.Info.R.P_NE_2.NF_R1183V, 18.5);
            // The person number comes from the base info and, like the 18.5 above, is rewritten on
            // every open.
            SetField(Fields.Info.R.P_NE_2.NF_AGARTARPN, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            GetValuesFromBPN();
            GetValuesFromBRE();

            // UpdatePage2 gets true only here on open; every change handler below passes false.
            UpdatePage2(true);
            #endregion

            // The link buttons are enabled only when the main form is the declaration or none is
            // set (0).
            if (GetMainForm() == ControlValue.R_MAIN_DECLARATION || GetMainForm() == 0)
            {
                EnableControls(true, Fields.Info.R.P_NE_2.BM_BRE, Fields.Info.R.P_NE_2.BM_BPF, Fields.Info.R.P_NE_2.BM_NEA, Fields.Info.R.P_NE_2.BM_N84, Fields.Info.R.P_NE_2.BM_BRE2);
                SetHyperlinkText(Fields.Info.R.P_NE_2.BM_BRE, "BRE");
                SetHyperlinkText(Fields.Info.R.P_NE_2.BM_BPF, "BPF");
                SetHyperlinkText(Fields.Info.R.P_NE_2.BM_NEA, "NEA");
                SetHyperlinkText(Fields.Info.R.P_NE_2.BM_N84, "N8");
                // BM_BRE2 shows the same BRE link as BM_BRE, and both lead to the same help
                // control.
                SetHyperlinkText(Fields.Info.R.P_NE_2.BM_BRE2, "BRE");
            }
            else
                EnableControls(false, Fields.Info.R.P_NE_2.BM_BRE, Fields.Info.R.P_NE_2.BM_BPF, Fields.Info.R.P_NE_2.BM_NEA, Fields.Info.R.P_NE_2.BM_N84, Fields.Info.R.P_NE_2.BM_BRE2);


            // Each of these six fields gets a pop-up menu, and ProcessRightMouseButtonDown has a
            // case for each of them.
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_EXPMINSK);
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_PERF);
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_RANTF);
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_EXPMEDEL);
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_R18);
            InitializePopupMenu(Fields.Info.R.P_NE_2.NF_MINKSKYLDIG);

            return 0;
        }

        /// <summary>
        /// Called last when opening the form.
        /// </summary>
        /// <returns></returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            #region Postprocess
            // Put in your postprocess code here
            #endregion

            return 0;
        }

        /// <summary>
        /// Called when a form control changes value.
        /// </summary>
        /// <param name="controlNo">Control number.</param>
        /// <returns></returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            #region Control
            // Put in your control code here
            switch (controlNo)
            {
                case Fields.Info.R.P_NE_2.NF_SARSKATT:
                    CheckPercent(controlNo);
                    UpdatePage2(false);
                    break;

                case Fields.Info.R.P_NE_2.NF_EXPMINSK:
                case Fields.Info.R.P_NE_2.NF_S6T17:
                case 187005031:
                case 187005032:
                case 187005033:
                case 187005034:
                case 187005035:
                case 187005036:
                case Fields.Info.R.P_NE_2.NF_OVERSKR40:
                case 187005038:
                case Fields.Info.R.P_NE_2.NF_RANTF:
                case Fields.Info.R.P_NE_2.NF_BORDRBPF:

                    // The NF_RANTF warnings below all test controlNo, so edits to the other fields
                    // in this group skip them and go straight to recalculation. This first warning
                    // is skipped when NF_BORDRBPF is set. The next one needs IsConnected and
                    // ignores NF_BORDRBPF, so 120000 against an NF_OVERSKR40 of 100000, with
                    // NF_BORDRBPF unset and connected, shows both.
                    if (!IsXSet(Fields.Info.R.P_NE_2.NF_BORDRBPF) && controlNo == Fields.Info.R.P_NE_2.NF_RANTF && GetField(Fields.Info.R.P_NE_2.NF_RANTF) > GetField(Fields.Info.R.P_NE_2.NF_OVERSKR40))
                        QuickMessage.Show("Positiv räntefördelning överstiger överskott.", QuickMessage.Image.Warning);

                    if (controlNo == Fields.Info.R.P_NE_2.NF_RANTF && GetField(Fields.Info.R.P_NE_2.NF_RANTF) > GetField(Fields.Info.R.P_NE_2.NF_OVERSKR40) && IsConnected)
                        QuickMessage.Show("Du har en större positiv räntefördelning än överskottet vid punkt R29.", QuickMessage.Image.Warning);

                    // This compares against NF_R33B instead of the surplus field.
                    if (controlNo == Fields.Info.R.P_NE_2.NF_RANTF && IsConnected && GetField(Fields.Info.R.P_NE_2.NF_RANTF) > GetField(Fields.Info.R.P_NE_2.NF_R33B))
                        QuickMessage.Show("Positiv räntefördelning överstiger fördelningsbeloppet på blankett BRE.", QuickMessage.Image.Warning);

                    // A negative value is reset to 0 after the warnings, so the recalculation
                    // below never works with it.
                    if (controlNo == Fields.Info.R.P_NE_2.NF_RANTF && GetField(Fields.Info.R.P_NE_2.NF_RANTF) < 0)
                    {
                        QuickMessage.Show("Räntefördelningen kan inte vara negativ.", QuickMessage.Image.Warning);
                        SetField(Fields.Info.R.P_NE_2.NF_RANTF, 0);
                    }
                    UpdatePage2(false);

                    // Only NF_OVERSKR40 and NF_RANTF push sums to linked forms, and only after
                    // UpdatePage2; the other fields in the group stop after the recalculation.
                    if (controlNo == Fields.Info.R.P_NE_2.NF_OVERSKR40)
                        // Uppdatering R9-R13 i huvudblanketten
                        SumLinkedForms(ControlValue.R_FORM_NE, ControlValue.R_FORM_BN1213, true);

                    if (controlNo == Fields.Info.R.P_NE_2.NF_RANTF)
                    {
                        // Uppdatering R23-R26 i huvudblanketten
                        SumLinkedForms(ControlValue.R_FORM_NE, ControlValue.R_FORM_BRE, true);
                        // Uppdatering R19 och R21 i huvudblanketten 
                        SumLinkedForms(ControlValue.R_FORM_WINDOW, ControlValue.R_FORM_NE, false);
                    }
                    break;

                case Fields.Info.R.P_NE_2.NF_PERF:

                    // Avsättning får inte överstiga 30 % av överskottet till avdrag
                    if (GetField(Fields.Info.R.P_NE_2.NF_PERF) < 0 ||
                        GetField(Fields.Info.R.P_NE_2.NF_PERF) > CTMath.Round(CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_OVERSKR)) * 0.3))
                    {
                        if (controlNo == Fields.Info.R.P_NE_2.NF_PERF)
                            QuickMessage.Show("Avsättning till periodiseringsfond överstiger 30 % av överskottet.", QuickMessage.Image.Warning);
                        // Any value outside 0 to the cap is replaced by the cap itself, negatives
                        // included. The cap is CTMath.Round of 30 % of CTMath.PosValue of
                        // NF_OVERSKR: with NF_OVERSKR at 100000 the cap is 30000, so both -5 and
                        // 40000 become 30000.
                        SetField(Fields.Info.R.P_NE_2.NF_PERF, CTMath.Round(CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_OVERSKR)) * 0.3));
                    }
                    UpdatePage2(false);

                    // Uppdatering av R9-R13 i huvudblanketten
                    SumLinkedForms(ControlValue.R_FORM_NE, ControlValue.R_FORM_BN1213, true);
                    break;

                case Fields.Info.R.P_NE_2.NF_R17V:
                case Fields.Info.R.P_NE_2.NF_EXPMEDEL:
                    // This only warns when the amount exceeds the lower of NF_R18B and the
                    // positive NF_R17V while IsConnected; the entered value is kept.
                    if (controlNo == Fields.Info.R.P_NE_2.NF_EXPMEDEL && IsConnected && GetField(Fields.Info.R.P_NE_2.NF_EXPMEDEL) > CTMath.MinValue(GetField(Fields.Info.R.P_NE_2.NF_R18B), CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_R17V))))
                        QuickMessage.Show("Avsättning till expansionsmedel överstiger överskott/takbelopp.", QuickMessage.Image.Warning);

                    UpdatePage2(false);

                    // Uppdatering av R19 och R21 i huvudblanketten
                    if (controlNo == Fields.Info.R.P_NE_2.NF_EXPMEDEL)
                        SumLinkedForms(ControlValue.R_FORM_WINDOW, ControlValue.R_FORM_NE, false);
                    break;

                case Fields.Info.R.P_NE_2.NF_MINKEXP:
                    // Typing here marks the field as user-entered before the range check runs.
                    SetUserChangedField(Fields.Info.R.P_NE_2.NF_MINKEXP, true);
                    if (IsConnected)
                    {
                        // BRE values are refreshed first, and minMinskningExpMedel and
                        // maxMinskningExpMedel are read only after that. The range check therefore
                        // uses their values as they stand after the refresh.
                        GetValuesFromBRE();
                    }

                    if (IsConnected)
                    {
                        if (GetField(Fields.Info.R.P_NE_2.NF_MINKEXP) < minMinskningExpMedel || GetField(Fields.Info.R.P_NE_2.NF_MINKEXP) > maxMinskningExpMedel)
                        {
                            QuickMessage.Show("Minskningen av expansionmedel ska ligga i intervallet " + FormatString.DoubleToString(minMinskningExpMedel) + "-" + FormatString.DoubleToString(maxMinskningExpMedel), QuickMessage.Image.Warning);

                            // Outside the range, the value is reset to the minimum unless NF_EXK
                            // is checked on the first BRE instance; in that case only the warning
                            // is shown.
                            if (!IsXSet(Fields.Info.R.P_NE_2.NF_EXK, GetFirstMultNoInForm(ControlValue.R_FORM_BRE)))
                                SetField(Fields.Info.R.P_NE_2.NF_MINKEXP, minMinskningExpMedel);
                        }
                    }
                    UpdatePage2(false);
                    break;

                case 187005062:
                case Fields.Info.R.P_NE_2.NF_R18:
                    // This reads NF_SKALLA of page 1. When it is set, a warning is shown, but the
                    // entered value is kept and the page is still recalculated.
                    if (IsXSet(Fields.Info.R.P_NE_1.NF_SKALLA))
                    {
                        QuickMessage.Show("Ej för passiv näringsverksamhet.", QuickMessage.Image.Warning);
                    }
                    UpdatePage2(false);
                    break;

                case Fields.Info.R.P_NE_2.NF_BORDR:
                    CheckPercent(Fields.Info.R.P_NE_2.NF_BORDR);
                    // A negative value clears the user-changed flag, so the field is no longer
                    // held as user-entered.
                    if (GetField(Fields.Info.R.P_NE_2.NF_BORDR) < 0)
                        SetUserChangedField(Fields.Info.R.P_NE_2.NF_BORDR, false);
                    UpdatePage2(false);
                    break;

                case 187005001:
                case 187005002:
                case 187005011:
                case 187005012:
                case 187005013:
                case 187005014:
                case 187005041:
                case 187005042:
                case 187005064:
                case 187005065:
                case Fields.Info.R.P_NE_2.NF_MINKSKYLDIG:
                case 187005072:
                case 187005074:
                    // Of this group, only 187005042 also pushes sums to the BN1213 form, after the
                    // recalculation.
                    UpdatePage2(false);

                    // Uppdatering av R9-R12 i huvudblanketten
                    if (controlNo == 187005042)
                        SumLinkedForms(ControlValue.R_FORM_NE, ControlValue.R_FORM_BN1213, true);

                    break;

                // R29
                case Fields.Info.R.P_NE_2.NF_KYLDIG:
                case 187005910:
                case 187005911:
                case 187005912:
                    // Every control in this group refreshes the sums on the window form after
                    // recalculation.
                    UpdatePage2(false);
                    // Uppdatering av R19 och R21 i huvudblanketten
                    SumLinkedForms(ControlValue.R_FORM_WINDOW, ControlValue.R_FORM_NE, false);
                    break;
                default:
                    break;
            }
            #endregion

            return 0;
        }

        /// <summary>
        /// Called when left button is clicked.
        /// </summary>
        /// <param name="controlNo">Control number.</param>
        /// <returns></returns>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            #region Button
            // Put in your button code here
            switch (controlNo)
            {
                case Fields.Info.R.P_NE_2.BM_BPF:
                case Fields.Info.R.P_NE_2.BM_NEA:
                case Fields.Info.R.P_NE_2.BM_N84:
                case Fields.Info.R.P_NE_2.BM_BRE:
                case Fields.Info.R.P_NE_2.BM_BRE2:
                    {
                        // The link text is read back from the button as PreProcessForm set it, so
                        // both BRE buttons follow "BRE".
                        string linkText = GetHyperlinkText(controlNo);
                        long helpControlNo = 0;
                        switch (controlNo)
                        {
                            case Fields.Info.R.P_NE_2.BM_BPF:
                                helpControlNo = 730000011;
                                break;
                            case Fields.Info.R.P_NE_2.BM_NEA:
                                helpControlNo = 188000010;
                                break;
                            case Fields.Info.R.P_NE_2.BM_N84:
                                helpControlNo = 189000010;
                                break;
                            case Fields.Info.R.P_NE_2.BM_BRE:
                            case Fields.Info.R.P_NE_2.BM_BRE2:
                                helpControlNo = 185000010;
                                break;
                        }
                        GoToHyperLink(linkText, helpControlNo);

                    }
                    break;
            }
            #endregion

            return 0;
        }

        /// <summary>
        /// Called when right mouse button is pressed down.
        /// </summary>
        /// <param name="controlNo">Control number.</param>
        /// <param name="choice"></param>
        /// <returns></returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            #region Right Mouse Button
            // Put in your rightclick/rightbutton code here
            switch (controlNo)
            {
                case Fields.Info.R.P_NE_2.NF_EXPMINSK:

                    // Choices 1 to 4 set NF_SARSKATT to 0, 50, 33.33 or 25 and then run the
                    // NF_SARSKATT handler, so CheckPercent and UpdatePage2 follow. Any other
                    // choice changes nothing.
                    switch (choice)
                    {
                        case 1:
                            // Choice 1 also clears NF_EXPMINSK and turns on zero display for
                            // NF_SARSKATT only, so NF_SARSKATT's 0 is shown while NF_EXPMINSK's is
                            // not.
                            SetField(Fields.Info.R.P_NE_2.NF_SARSKATT, 0.0);
                            SetField(Fields.Info.R.P_NE_2.NF_EXPMINSK, 0.0);
                            SetShowZero(Fields.Info.R.P_NE_2.NF_SARSKATT, true);
                            SetShowZero(Fields.Info.R.P_NE_2.NF_EXPMINSK, false);
                            ProcessControl(Fields.Info.R.P_NE_2.NF_SARSKATT);
                            break;

                        case 2:
                            SetField(Fields.Info.R.P_NE_2.NF_SARSKATT, 50.0);
                            ProcessControl(Fields.Info.R.P_NE_2.NF_SARSKATT);
                            break;

                        case 3:
                            SetField(Fields.Info.R.P_NE_2.NF_SARSKATT, 33.33);
                            ProcessControl(Fields.Info.R.P_NE_2.NF_SARSKATT);
                            break;

                        case 4:
                            SetField(Fields.Info.R.P_NE_2.NF_SARSKATT, 25.0);
                            ProcessControl(Fields.Info.R.P_NE_2.NF_SARSKATT);
                            break;
                    }
                    break;

                case Fields.Info.R.P_NE_2.NF_RANTF:
                    {
                        // With NF_BORDRBPF set, NF_R33B is copied as it is, with no cap by the
                        // surplus.
                        if (IsXSet(Fields.Info.R.P_NE_2.NF_BORDRBPF))
                            SetField(controlNo, GetField(Fields.Info.R.P_NE_2.NF_R33B));
                        else
                        {
                            // Walks the BRE instances from the first until GetNextMultNoInForm
                            // yields 0. It stops at the first instance linked to this NE instance
                            // whose NF_RANST is nonzero.
                            long multNo = GetFirstMultNoInForm(ControlValue.R_FORM_BRE);
                            bool doChange = false;

                            while (multNo != 0)
                            {
                                if (FormModel.IsLinkedTo(ControlValue.R_FORM_BRE, multNo, ControlValue.R_FORM_NE, GetMultNo()) && GetField(Fields.Info.R.P_NE_2.NF_RANST, multNo) != 0)
                                {
                                    doChange = true;
                                    break;
                                }
                                multNo = GetNextMultNoInForm(ControlValue.R_FORM_BRE, multNo);
                            }
                            // Only when such an instance is found is the field set to the lower of
                            // NF_R33B and the positive NF_OVERSKR40; for example, 50000 and 80000
                            // give 50000. Otherwise the field keeps its value.
                            if (doChange)
                                SetField(controlNo, CTMath.MinValue(GetField(Fields.Info.R.P_NE_2.NF_R33B), CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_OVERSKR40))));
                        }

                        // The normal NF_RANTF handling runs either way, so the warnings, the reset
                        // of negatives and the linked sums all apply to the suggested value.
                        ProcessControl(controlNo);
                    }
                    break;

                case Fields.Info.R.P_NE_2.NF_PERF:
                    // This uses the same cap as the clamp in ProcessControl, so the suggestion
                    // never triggers that warning.
                    SetField(controlNo, CTMath.Round(CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_OVERSKR)) * 0.3));
                    ProcessControl(controlNo);
                    break;

                case Fields.Info.R.P_NE_2.NF_EXPMEDEL:
                    // This is the same bound the NF_EXPMEDEL warning uses, so the suggested value
                    // sits exactly at it and raises no warning.
                    SetField(controlNo, CTMath.MinValue(GetField(Fields.Info.R.P_NE_2.NF_R18B), CTMath.PosValue(GetField(Fields.Info.R.P_NE_2.NF_R17V))));
                    ProcessControl(controlNo);
                    break;

                case Fields.Info.R.P_NE_2.NF_R18:
                    // Writes -1 and runs the handler, which warns when NF_SKALLA of page 1 is set.
                    SetField(controlNo, -1);
                    ProcessControl(controlNo);
                    break;

                case Fields.Info.R.P_NE_2.NF_MINKSKYLDIG:
                    // Suggests one more than the absolute value of NF_RAR1F: 5 and -5 both give 6.
                    SetField(controlNo, CTMath.AbsValue(GetField(Fields.Info.R.P_NE_2.NF_RAR1F)) + 1);
                    ProcessControl(controlNo);
                    break;
            }
            #endregion

            return 0;
        }

        /// <summary>
        /// Called when a button is clicked.
        /// </summary>
        /// <param name="controlNo">Control number.</param>
        /// <returns></returns>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);
            #region Button
            // Put in your button code here

            switch (controlNo)
            {
                case Fields.Info.R.P_NE_2.NF_FORELTILLVIND:

                    // Opens the R22 dialog; its Cancel flag decides whether anything is
                    // recomputed.
                    R22.Open();

                    if (!R22.Cancel)
                    {
                        // On confirm, the NF_S6T17 handler runs as if that field had changed. It
                        // recalculates the page without the NF_RANTF warnings, and then
                        // UpdateCtrls refreshes the controls.
                        ProcessControl(Fields.Info.R.P_NE_2.NF_S6T17);
                        UpdateCtrls();
                    }
                    break;
            }
            #endregion

            return 0;
        }
    }
}
