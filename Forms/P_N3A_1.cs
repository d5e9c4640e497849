/*
 * Reacts to edits, link clicks and right-click menu choices on the P_N3A_1 page by validating
 * input, clamping amounts, showing warnings and rerunning the calculations inherited from P_N3A.
 * PreProcessForm fills the year range and pulls values in from other sources, computes 196000045,
 * and sets up links and popup menus. ProcessControl maps each edited control number to the
 * recalculations it affects, and most cases end in CalculateNettoIntakten. Most right-click cases
 * write or release a value and then call ProcessControl for the same control, so a suggested value
 * gets the same clamping and warnings as typed input. Several checks read fields in the 196005xxx
 * range that P_N3A_2 handles.
 */
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using CoreWarningManager;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    public class P_N3A_1 : P_N3A
    {
        public P_N3A_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// The base setup runs first. 196000045 is computed only after the Get… calls and
        /// CalculateNettoIntakten have filled the fields it reads.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The year range is filled from basic information only while neither 196000008 nor
            // 196000009 is flagged as user-changed, so years the user typed stay in place across
            // loads.
            if (!IsUserChangedField(196000008) && !IsUserChangedField(196000009))
            {
                SetRYearFromBasUppg(196000008, 196000009, GetMultNo());
            }


            // Values from the HB, K15B, N4 and BPN sources are fetched before
            // CalculateNettoIntakten, so the calculation works on the freshly fetched inputs.
            GetIncomeFromHB();
            GetValuesFromK15B();
            GetValuesFromN4();
            GetValuesFromBPN();
            CalculateNettoIntakten(false);
            // For example, 196000039 = 100, 196000042 = 20 and 196000043 = 10 give 130. With
            // 196000040 = 30, 196000026 = 5, 196000027 = 5 and 196000044 = 10 the subtracted sum
            // is 50, so 196000045 = 80.
            SetField(196000045, SumFields(196000039, 196000042, 196000043) - SumFields(196000040, 196000026, 196000027, 196000044));
            SetReadOnlyOnControl(196000940, true, true);
            UpdateSGI_Inkomst();
            // The INK1 link on 196000900 is enabled only when GetMainForm returns 102 or 0; any
            // other main form leaves it disabled.
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 196000900);
                SetHyperlinkText(196000900, "INK1");
            }
            else
            {
                EnableControls(false, 196000900);
            }
            // 196000941 gets its link text but is disabled by this method whatever the form state,
            // even though ProcessLeftButtonClicked maps it to GetValuesFromHB.
            SetHyperlinkText(196000941, "Hämta från HB");
            EnableControl(196000941, false);

            // These seven popup menus are for the same seven controls handled in
            // ProcessRightMouseButtonDown; keep the two lists in step.
            InitializePopupMenu(196000033);
            InitializePopupMenu(196000038);
            InitializePopupMenu(196000040);
            InitializePopupMenu(196000026);
            InitializePopupMenu(196000027);
            InitializePopupMenu(196000046);
            InitializePopupMenu(196000047);

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// The base handling runs first, then the switch picks the derived values to recompute for
        /// the edited control. Controls not listed get only the base handling.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 196000004:
                    // After the person number is checked, the warning list is refreshed for this
                    // form instance, keyed by FormNo, MultNo and PageNo.
                    CheckPersonNumber(controlNo);
                    WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;
                case 196000005:
                    CheckDate(controlNo);
                    break;
                case 196000006:
                case 196000007:
                    // 196000006 and 196000007 work as a pair of X checkboxes. After the toggle,
                    // the calendar-year handling of 196000008/196000009 and
                    // CalculateFordelningsUnderlagRF are rerun.
                    ToggleCheckBoxStatusX(controlNo, 196000006, 196000007);
                    SetIfKalenderAr(196000008, 196000009, GetMultNo());
                    CalculateFordelningsUnderlagRF();
                    break;
                case 196000008:
                case 196000009:
                    CheckRYear(controlNo, 196000009);
                    // An emptied field loses its user-changed flag. Clearing both year fields
                    // therefore makes the branch below refill them from basic information. While
                    // either field still holds user input, only SetIfKalenderAr runs.
                    if (EmptyField(controlNo)) { SetUserChangedField(controlNo, false); }
                    else SetUserChangedField(controlNo, true);

                    if (!IsUserChangedField(196000008) && !IsUserChangedField(196000009))
                    {
                        SetRYearFromBasUppg(196000008, 196000009, GetMultNo());
                    }
                    else
                    {
                        SetIfKalenderAr(196000008, 196000009, GetMultNo());
                    }
                    CalculateFordelningsUnderlagRF();
                    break;
                case 196000902:
                case 196000903:
                    GetIncomeFromHB();
                    break;
                case 196000910:
                case 196000911:
                case 196000912:
                    CalculateNettoIntakten(false);
                    break;
                case 196000011:
                    CalculateNettoIntakten(false);
                    // Besides the local recalculation, an edit to 196000011 also runs
                    // SumLinkedForms(102, 196).
                    SumLinkedForms(102, 196);
                    break;

                case 196000013:
                case 196000014:
                case 196000015:
                case 196000016:
                case 196000017:
                case 196000018:
                case 196000022:
                case 196000023:
                    // While IsLinked(190, 196) holds, 196000018 is forced to 0 before the
                    // recalculation, even when 196000018 is the field just edited.
                    if (IsLinked(190, 196))
                    {
                        SetField(196000018, 0);
                    }
                    CalculateNettoIntakten(false);
                    break;

                case 196000019:
                case 196000021:
                case 196000028:
                case 196000031:
                case 196000033:
                case 196000060:
                case 196000061:
                    // The two warnings exclude each other. The first compares 196000033 with
                    // 196005032. Only if that check passes is 196000033 compared with
                    // CTMath.PosValue of 196000031, and then only while 196010037 is not X.
                    // Neither warning changes a value, and the recalculation runs either way.
                    if (GetField(196000033) > GetField(196005032))
                    {
                        QuickMessage.Show("Räntefördelningen överstiger det positiva räntefördelningsbeloppet angett på sidan 2.", QuickMessage.Image.Warning);
                    }
                    else if ((GetField(196000033) > CTMath.PosValue(GetField(196000031)) && !IsXSet(196010037)))
                    {
                        QuickMessage.Show("Räntefördelningen överstiger överskottet.", QuickMessage.Image.Warning);
                    }
                    CalculateNettoIntakten(false);
                    break;
                case 196000058:
                case 196000059:
                    GetIncomeFromHB();
                    CalculateNettoIntakten(false);
                    break;
                case 196000034:
                case 196000053:
                    CalculateNettoIntakten(false);
                    break;
                case 196000041:
                case 196000052:
                    CalculateNettoIntakten(false);
                    if (controlNo == 196000041)
                    {
                        SumLinkedForms(196, 730, true);
                    }
                    break;

                case 196000036:
                case 196000038:
                    // The cap is CTMath.Round of 30 % of PosValue(196000036). With 196000036 =
                    // 100000 the cap is 30000, so 196000038 = 40000 is reset to 30000. The message
                    // appears only when 196000038 was edited; an edit to 196000036 that lowers the
                    // cap clamps without a message.
                    if (GetField(196000038) > CTMath.Round(CTMath.PosValue(GetField(196000036)) * 0.3))
                    {
                        if (controlNo == 196000038)
                        {
                            QuickMessage.Show("Avsättningen överstiger 30 % av överskottet", QuickMessage.Image.Warning);
                        }
                        SetField(196000038, CTMath.Round(CTMath.PosValue(GetField(196000036)) * 0.3));
                    }
                    // CalculateExpMedel runs before CalculateNettoIntakten(true); every case here
                    // that calls both keeps this order. Only an edit to 196000038 also runs
                    // SumLinkedForms(196, 730, true).
                    CalculateExpMedel();
                    CalculateNettoIntakten(true);
                    if (controlNo == 196000038)
                    {
                        SumLinkedForms(196, 730, true);
                    }
                    break;
                case 196000039:
                case 196000040:
                    // The cap is PosValue of the smaller of 196000039 and 196005042. With 50000
                    // and 40000 the cap is 40000, so 196000040 = 45000 is warned about and reset
                    // to 40000. Unlike the 30 % case, the warning shows for edits to either field.
                    if (GetField(196000040) > CTMath.PosValue(CTMath.MinValue(GetField(196000039), GetField(196005042))))
                    {
                        QuickMessage.Show("Avsättningen överstiger överskottet ovan eller takbeloppet enligt punkt 55.", QuickMessage.Image.Warning);
                        SetField(196000040, CTMath.PosValue(CTMath.MinValue(GetField(196000039), GetField(196005042))));
                    }
                    CalculateExpMedel();
                    CalculateNettoIntakten(true);
                    break;
                case 196000042:
                    CalculateExpMedel();
                    CalculateNettoIntakten(true);
                    break;

                case 196000043:
                case 196000044:
                case 196000045:
                case 196000046:
                    // Only 196000046 goes through CheckPercent. A negative 196000046 loses its
                    // user-changed flag, whichever of the four controls was edited.
                    if (controlNo == 196000046)
                    {
                        CheckPercent(196000046);
                    }
                    if (GetField(196000046) < 0)
                    {
                        SetUserChangedField(196000046, false);
                    }
                    CalculateFordelningsUnderlagRF2();
                    CalculateNettoIntakten(false);
                    break;

                case 196000026:
                case 196000027:
                case 196000047:
                case 196000048:
                case 196000049:
                case 196000050:
                case 196000051:
                case 196000054:
                case 196000057:
                    // For 196000026 and 196000027 a warning is shown when 196000011 is X, but the
                    // value is kept and processing goes on.
                    if (controlNo == 196000026 || controlNo == 196000027)
                    {
                        if (GetXField(196000011) == "X")
                        {
                            QuickMessage.Show("Ej för passiv näringsverksamhet.", QuickMessage.Image.Warning);
                        }
                    }
                    CalculateFordelningsUnderlagRF2();
                    CalculateNettoIntakten(false);
                    // When form 650 exists, CreateTemplateForm builds a worksheet for the first
                    // page of its instance 1. That worksheet's PreProcessForm and SumAll then run
                    // after this page's values change. The cast expects a WinSkattFormWorksheet.
                    if (FormExist(650))
                    {
                        var form = FormModel.GetForm(650, 1);
                        var worksheet = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                        worksheet.PreProcessForm();
                        worksheet.SumAll();
                    }
                    break;
                case 196010023:
                    // 196010023 lies in the 196010xxx range that P_N3A_3 handles, and here it
                    // triggers the same two calls P_N3A_3 makes for it.
                    CalculateIngangsvardeHB();
                    CalculateNettoIntakten(true);
                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 196000900:
                    // Opens form 102, instance 1, at the page and field derived from control
                    // number 102005041.
                    WinSkattMain.Instance.ShowForm(102,
                        MainForm.ControlNoToPageNo(102005041), MainForm.ControlNoToFieldNo(102005041), 1);
                    break;
                case 196000941:
                    GetValuesFromHB();
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {

                case 196000027:
                case 196000046:
                case 196000047:
                    // Only the user-changed flag is released here; no value is written before the
                    // edit handler reruns.
                    SetUserChangedField(controlNo, false);
                    ProcessControl(controlNo);
                    break;
                case 196000033:
                    // Nothing happens while 196005028 is 0. Otherwise 196000033 becomes the
                    // smaller of 196000031 and 196005032 (20000 and 15000 give 15000), and the
                    // warnings in ProcessControl then run on it.
                    if (GetField(196005028) == 0)
                    {
                        break;
                    }
                    SetField(196000033, CTMath.MinValue(GetField(196000031), GetField(196005032)));
                    ProcessControl(controlNo);
                    break;
                case 196000026:
                    // Choices 1 to 4 copy field 650000139 of form 650, instance 1, scaled by 1,
                    // 0.5, 0.3333 or 0.25: 9000 gives 9000, 4500, 2999.7 or 2250. Without form 650
                    // the field is left unchanged but still reprocessed. Other choices do nothing.
                    switch (choice)
                    {
                        case 1:
                            if (FormExist(650, 1))
                            {
                                SetField(controlNo, GetField(650000139, 1));
                            }
                            ProcessControl(controlNo);
                            break;
                        case 2:
                            if (FormExist(650, 1))
                            {
                                SetField(controlNo, GetField(650000139, 1) * 0.5);
                            }
                            ProcessControl(controlNo);
                            break;
                        case 3:
                            if (FormExist(650, 1))
                            {
                                SetField(controlNo, GetField(650000139, 1) * 0.3333);
                            }
                            ProcessControl(controlNo);
                            break;
                        case 4:
                            if (FormExist(650, 1))
                            {
                                SetField(controlNo, GetField(650000139, 1) * 0.25);
                            }
                            ProcessControl(controlNo);
                            break;
                    }
                    break;
                case 196000040:
                    // Writes the same cap that ProcessControl enforces for 196000040, so this
                    // entry fills in the largest allowed amount.
                    SetField(controlNo, CTMath.PosValue(CTMath.MinValue(GetField(196000039), GetField(196005042))));
                    ProcessControl(controlNo);
                    break;
                case 196000038:
                    // Writes exactly the 30 % cap, so the greater-than check in ProcessControl
                    // leaves the value as it is.
                    SetField(controlNo, CTMath.Round(CTMath.PosValue(GetField(196000036)) * 0.3));
                    ProcessControl(controlNo);
                    break;
            }

            return 0;
        }
    }
}
