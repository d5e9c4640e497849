/*
 * Worksheet classes for four forms, each overriding hooks of WinSkattFormWorksheet: PreProcessForm
 * prepares the form, ProcessControl reacts to an edited control, and right-click and context-menu
 * hooks offer computed values. Edits mostly end in SumAll, which writes fields in a fixed order
 * because later formulas read fields set earlier in the same pass. When a result that another form
 * depends on changes, SumAll pushes it on through SumLinkedForms or by summing the dependent form
 * directly. A per-field user-changed flag decides whether SumAll may overwrite a field, and the
 * context menus clear that flag to restore automatic values.
 */
namespace Forms {
    using System;
    using CommonWinSkattFunctions;
    using CoreFormModel;
    using CoreMainForm;
    using WinSkattMainClass;
    using CoreTableModel;
    using CoreCommonTypes;
    using CoreUtilities;
    using System.Windows;
    using CoreInfo;

    /// <summary>
    /// Sums two columns of row fields into ANDELSKATTEVARDE and ANDELSKATTEVARDEX and derives
    /// ANDELDELAGARE and ANDELFRAMSATT from them through SetAndel. The two derived fields can be
    /// overridden by the user and handed back to automatic calculation through their context menu.
    /// </summary>
    public class P_SB2_1 : WinSkattFormWorksheet {

        public P_SB2_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // ANDELSTALETINT stays editable only when the main form is 102.
            if (GetMainForm() != 102) {
                EnableControl(Fields.S.ANDELSTALETINT, false);
            }
            // Both SetAndel fields get a context menu, whose lines come from
            // ProcessDynamicContextPopUpMenuItems and whose choices are handled in
            // ProcessRightMouseButtonDown.
            InitializePopupMenu(Fields.S.ANDELDELAGARE);
            InitializePopupMenu(Fields.S.ANDELFRAMSATT);
            // SumAll runs on open so the totals and derived fields match the stored row values
            // before any edit.
            SumAll();
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            switch (controlNo) {
                // Row fields come in pairs (007/008, 010/011 and so on, in steps of 3). The first
                // of each pair feeds ANDELSKATTEVARDE and the second feeds ANDELSKATTEVARDEX in
                // SumAll, so any edit reruns the whole sum.
                case 542000007L: case 542000008L: case 542000010L: case 542000011L:
                case 542000013L: case 542000014L: case 542000016L: case 542000017L:
                case 542000019L: case 542000020L: case 542000022L: case 542000023L:
                case 542000025L: case 542000026L: case 542000028L: case 542000029L:
                case 542000031L: case 542000032L: case 542000034L: case 542000035L:
                case 542000037L: case 542000038L: case 542000040L: case 542000041L:
                case 542000043L: case 542000044L: case 542000046L: case 542000047L:
                case 542000049L: case 542000050L: case 542000052L: case 542000053L:
                case 542000055L: case 542000056L: case 542000058L: case 542000059L:
                case 542000061L: case 542000062L: case 542000064L: case 542000065L:
                case 542000067L: case 542000068L: case 542000070L: case 542000071L:
                case 542000073L: case 542000074L:
                case Fields.S.ANDELSKATTEVARDE: case Fields.S.ANDELSKATTEVARDEX:
                    SumAll();
                    break;
                case Fields.S.ANDELPROCENT:
                    // The percentage is checked with CheckPercent before SumAll, because SumAll
                    // passes it to SetAndel for both derived fields.
                    CheckPercent(Fields.S.ANDELPROCENT, 0);
                    SumAll();
                    break;
                case 542000090L: case 542000091L:
                case 542000092L: case 542000095L:
                    // The clicked box is passed to ToggleCheckBoxStatus together with its group of
                    // four; 093 and 094 form a second, separate group.
                    ToggleCheckBoxStatus(controlNo, new long[] { 542000090L, 542000091L, 542000092L, 542000095L });
                    break;
                case 542000093L: case 542000094L:
                    ToggleCheckBoxStatus(controlNo, new long[] { 542000093L, 542000094L });
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            // The click is registered first. For the two SetAndel fields, clearing the
            // user-changed flag and calling SetAndel again with the current totals recomputes the
            // field without a full SumAll.
            ProcessButtonClicked(controlNo);
            switch (controlNo) {
                case Fields.S.ANDELDELAGARE:
                    SetUserChangedField(controlNo, false);
                    SetAndel(Fields.S.ANDELDELAGARE, Fields.S.ANDELSKATTEVARDE, Fields.S.ANDELPROCENT, GetMultNo());
                    break;
                case Fields.S.ANDELFRAMSATT:
                    SetUserChangedField(controlNo, false);
                    SetAndel(Fields.S.ANDELFRAMSATT, Fields.S.ANDELSKATTEVARDEX, Fields.S.ANDELPROCENT, GetMultNo());
                    break;
                default:
                    // Other controls go to the shared external handler together with this
                    // worksheet.
                    ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    break;
            }
            return 0;
        }

        public override String[] ProcessDynamicContextPopUpMenuItems(long controlNo) {
            String[] rows = null;
            switch (controlNo) {
                case Fields.S.ANDELDELAGARE: case Fields.S.ANDELFRAMSATT:
                    // The single menu line reflects the field state: a user-changed field offers
                    // to switch automatic calculation back on, while an automatic one only shows
                    // that it is on. Other controls get null.
                    if (IsUserChangedField(controlNo)) {
                        rows = new String[1] { "Koppla på automatiken igen" };
                    } else {
                        rows = new String[1] { "Automatiken är påslagen..." };
                    }
                    break;
            }
            return rows;
        }

        public override void SumAll() {
            // The old values are kept so the dependent S form is recalculated only when this pass
            // actually changes one of them.
            double oldF = GetField(Fields.S.ANDELDELAGARE);
            double oldX = GetField(Fields.S.ANDELFRAMSATT);
            // Sum of the first column of each row pair. For example, rows 007 = 500 and 010 = 300
            // with the rest 0 give 800.
            SetField(Fields.S.ANDELSKATTEVARDE, SumFields(
                542000007L, 542000010L, 542000013L, 542000016L, 542000019L,
                542000022L, 542000025L, 542000028L, 542000031L, 542000034L,
                542000037L, 542000040L, 542000043L, 542000046L, 542000049L,
                542000052L, 542000055L, 542000058L, 542000061L, 542000064L,
                542000067L, 542000070L, 542000073L));
            // ANDELDELAGARE must be set after its total, because SetAndel reads ANDELSKATTEVARDE
            // and ANDELPROCENT for this instance (GetMultNo).
            SetAndel(Fields.S.ANDELDELAGARE, Fields.S.ANDELSKATTEVARDE, Fields.S.ANDELPROCENT, GetMultNo());
            SetField(Fields.S.ANDELSKATTEVARDEX, SumFields(
                542000008L, 542000011L, 542000014L, 542000017L, 542000020L,
                542000023L, 542000026L, 542000029L, 542000032L, 542000035L,
                542000038L, 542000041L, 542000044L, 542000047L, 542000050L,
                542000053L, 542000056L, 542000059L, 542000062L, 542000065L,
                542000068L, 542000071L, 542000074L));
            SetAndel(Fields.S.ANDELFRAMSATT, Fields.S.ANDELSKATTEVARDEX, Fields.S.ANDELPROCENT, GetMultNo());
            // Om något ändrats så kalla på underbladet
            if (FormExist(Blanketter.Beteckning.S, 0)) {
                // When an S form exists and either derived value moved, instance 1 of S is built
                // from its template, preprocessed and summed so it picks up the new values. An
                // unchanged result skips this work.
                if (oldF != GetField(Fields.S.ANDELDELAGARE) || oldX != GetField(Fields.S.ANDELFRAMSATT)) {
                    Form form = FormModel.GetForm(Blanketter.Beteckning.S, 1);
                    WinSkattFormWorksheet newForm =
                        (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                    newForm.PreProcessForm();
                    newForm.SumAll(); 
                }
            }
        }
    }

    #region Person Forms

    /// <summary>
    /// Checks the number entered in PAY_PERSONNUMBER with CheckPersonNumber. There are no derived
    /// fields here, and the right-click handler only registers the click.
    /// </summary>
    public class P_KUSAM_1 : WinSkattFormWorksheet {
        public P_KUSAM_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }
        public override int PreProcessForm() {
            base.PreProcessForm();
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            switch (controlNo) {
                case Fields.KU.PAY_PERSONNUMBER:
                    CheckPersonNumber(controlNo, 0);
                    break;
            }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            return 0;
        }
    }
    #endregion 

    #region Företag
    /// <summary>
    /// Computes the TG result chain, from income and deficit through TG_IUH_FTG and TG_EGET_EGENAV
    /// to the split result TG_KLISTTGA / TG_KLISTTGAX, and resums the linked S forms when that
    /// result changes. Under main form 102 it also offers a link that opens the S form.
    /// </summary>
    public class P_T1_1 : WinSkattFormWorksheet {

        public P_T1_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // TG_KLISTTG2 works as a link only under main form 102; elsewhere it is disabled, so
            // the left-click handler cannot open the S form from it.
            if (GetMainForm() == 102) {
                EnableControls(true, Fields.TG.TG_KLISTTG2);
                SetHyperlinkText(Fields.TG.TG_KLISTTG2, "1");
            } else {
                EnableControls(false, Fields.TG.TG_KLISTTG2);
            }
            SumAll();
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            switch (controlNo) {
                // Every input read by SumAll triggers a full recompute.
                case 235000009L:
                case Fields.TG.TG_EGET_FEAVGIFT:
                case Fields.TG.TG_INK_UNDERSKOTT:
                case Fields.TG.TG_INK_INKOMST:
                case 235000017L:
                case Fields.TG.TG_EGET_EGENAV:
                case 235000031L:
                    SumAll();
                    break;
                case Fields.TG.TG_EGEN:
                    CheckPercent(Fields.TG.TG_EGEN, 0);
                    // After CheckPercent, a negative TG_EGEN loses its user-changed flag, so it no
                    // longer counts as a user entry when SumAll runs.
                    if (GetField(Fields.TG.TG_EGEN) < 0) {
                        SetUserChangedField(Fields.TG.TG_EGEN, false);
                    }
                    SumAll();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo) {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo) {
                case Fields.TG.TG_KLISTTG2:
                    // Opens the first S form at the field that MainForm.ControlNoToFieldNo maps
                    // from control 102000027.
                    WinSkattMain.Instance.ShowForm(Blanketter.Beteckning.S, 0, 
                        MainForm.ControlNoToFieldNo(102000027L), 1);
                    break;
            }
            return 0;
        }
        public override void SumAll() {
            double oldTGA = 0;
            double oldTGAX = 0;
            // The previous result pair is saved so the linked forms are resummed only on a change.
            oldTGA = GetField(Fields.TG.TG_KLISTTGA);
            oldTGAX = GetField(Fields.TG.TG_KLISTTGAX);

            // SLUTRESULTAT
            double res = 0;
            // Order matters: TG_INK_INKOMST and TG_INK_UNDERSKOTTX are set from res before
            // TG_INK_INK and TG_IUH_UNDSKOTTFDAR read them. For example, 235000009 = 50000 and
            // TG_INK_UNDERSKOTT = 80000 give res = -30000, which CTMath.PosValue and AbsNegValue
            // split between the two fields.
            res = GetField(235000009L) - GetField(Fields.TG.TG_INK_UNDERSKOTT);
            SetField(Fields.TG.TG_INK_INKOMST, CTMath.PosValue(res));
            SetField(Fields.TG.TG_INK_UNDERSKOTTX, CTMath.AbsNegValue(res));
            SetField(Fields.TG.TG_IUH_UNDSKOTTFDAR, GetField(Fields.TG.TG_INK_UNDERSKOTTX));
            SetField(Fields.TG.TG_INK_INK, CTMath.PosValue(GetField(Fields.TG.TG_INK_INKOMST)));
            // TG_IUH_FTG is the base for the rest of the chain: TG_INK_INK less the carried
            // TG_IUH_UNDSKOTTFDAR, plus 235000017 and less 235000031.
            SetField(Fields.TG.TG_IUH_FTG, GetField(Fields.TG.TG_INK_INK) - GetField(Fields.TG.TG_IUH_UNDSKOTTFDAR)
                + GetField(235000017L) - GetField(235000031L));
            // Egenavgifter
            SetDefaultEgenavgiftsProcentAktiv(Fields.TG.TG_EGEN, true);
            // A user value for TG_EGET_EGENAV larger in magnitude than TG_IUH_FTG loses its
            // user-changed flag, so the branch below recalculates it.
            if (CTMath.AbsValue(GetField(Fields.TG.TG_EGET_EGENAV)) > CTMath.AbsValue(GetField(Fields.TG.TG_IUH_FTG))) {
                SetUserChangedField(Fields.TG.TG_EGET_EGENAV, false);
            }
            // Below 1000 the field is set to 0 even if the user changed it. Otherwise only an
            // automatic field is recomputed, as TG_IUH_FTG times TG_EGEN / 100. Example:
            // TG_IUH_FTG = 999 gives 0, and TG_IUH_FTG = 40000 with TG_EGEN = 25 uses the factor
            // 0.25.
            if (GetField(Fields.TG.TG_IUH_FTG) < 1000) {
                SetField(Fields.TG.TG_EGET_EGENAV, 0);
            } else if (!IsUserChangedField(Fields.TG.TG_EGET_EGENAV)) {
                if (GetField(Fields.TG.TG_IUH_FTG) >= 1000) {
                    ConstMultiply(Fields.TG.TG_EGET_EGENAV, Fields.TG.TG_IUH_FTG, GetField(Fields.TG.TG_EGEN) / 100);
                }
            }
            // The final result adds TG_EGET_FEAVGIFT back after the TG_EGET_EGENAV deduction and
            // is split into TG_KLISTTGA and TG_KLISTTGAX the same way as res above.
            res = GetField(Fields.TG.TG_IUH_FTG) - GetField(Fields.TG.TG_EGET_EGENAV) + GetField(Fields.TG.TG_EGET_FEAVGIFT);
            SetField(Fields.TG.TG_KLISTTGA, CTMath.PosValue(res));
            SetField(Fields.TG.TG_KLISTTGAX, CTMath.AbsNegValue(res));

            // Linked S forms are resummed from T1 only when the result pair changed, which avoids
            // recalculating them on every edit.
            if (oldTGA != GetField(Fields.TG.TG_KLISTTGA) || oldTGAX != GetField(Fields.TG.TG_KLISTTGAX)) {
                SumLinkedForms(Blanketter.Beteckning.S, Blanketter.Beteckning.T1, false);
            }
        }
    }
    #endregion 

    #region Bokslut
    /// <summary>
    /// Derives net values section by section (SEKT_1_11_M_NETTO, SEKT_1_14, SEKT_1_15,
    /// SEK_1_16_NETTO) and computes EK_NETTO from EK_PROCENT unless the user set it. It then
    /// produces AVS_TAX_LINK_ONLY_READ, which drives forms 410 and 412. Context menus fill EK_FRITT
    /// and the STP period fields with fixed percentages, or restore automatic values.
    /// </summary>
    public class P_BNM_1 : WinSkattFormWorksheet {

        public P_BNM_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // Header fields are refreshed from AppData.RakenAr and BasInfo each time the form is
            // opened, overwriting stored values.
            SetField(Fields.BS.HD_AR, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
            SetField(Fields.BS.HD_FTG, WinSkattMain.Instance.BasInfo.Name);
            SetField(Fields.BS.HD_ORGNR, WinSkattMain.Instance.BasInfo.PersonNo);
            SumAll();
            // Context menus are set up for the four fields whose lines come from
            // ProcessDynamicContextPopUpMenuItems.
            InitializePopupMenu(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2);
            InitializePopupMenu(Fields.BS.EK_NETTO);
            InitializePopupMenu(Fields.BS.EK_FRITT);
            InitializePopupMenu(Fields.BS.STP_PERIODDAR_1);
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            switch(controlNo) {
                // These are the inputs and intermediate results of the SumAll chain, so any edit
                // recomputes everything.
                case Fields.BS.SEKT_1_1_EJMOMS: case Fields.BS.SEKT_1_2_SKPW: case 662000026L:
                case Fields.BS.SEKT_1_4_RES: case 662000032L: case 662000035L:
                case 662000038L: case 662000041L: case Fields.BS.SEKT_1_9_EJMOMS:
                case 662000047L: case Fields.BS.SEKT_1_11_EJMOMS: case Fields.BS.SEKT_1_11_MOMSSATS:
                case Fields.BS.SEKT_1_11_MOMSSATS_ARIO: case Fields.BS.SEKT_1_11_M_NETTO: case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1:
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2: case Fields.BS.SEKT_1_13_SM: case Fields.BS.SEKT_1_14_2_SAV_PRIS:
                case Fields.BS.SEKT_1_12_SM: case Fields.BS.SEKT_1_14: case Fields.BS.SEKT_1_14_1:
                case 662000080L: case 662000083L: case Fields.BS.SEKT_1_15:
                case Fields.BS.SEKT_1_16: case Fields.BS.SEK_1_16_NETTO: case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2_AVG:
                case Fields.BS.AVS_TAX_LINK_ONLY_READ:
                    SumAll();
                    break;
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B:
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C:
                    // 1B and 1C form a group for ToggleCheckBoxStatusX. Because the choice affects
                    // the default EK_PROCENT, the percentage is reset and form 410 is resummed
                    // from 662.
                    ToggleCheckBoxStatusX(controlNo, new long[] { Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B, Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C });
                    SetDefaultEgenavgiftsProcentOneFieldPassiv(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, Fields.BS.EK_PROCENT, false);
                    SumLinkedForms(410L, 662L, false);
                    break;
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C_PROCENT:
                    SetDefaultEgenavgiftsProcentOneFieldPassiv(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, Fields.BS.EK_PROCENT, false);
                    SumLinkedForms(410L, 662L, false);
                    break;
                case Fields.BS.EK_PROCENT:
                    // A negative EK_PROCENT left after CheckPercent loses its user-changed flag
                    // before SumAll.
                    CheckPercent(Fields.BS.EK_PROCENT, 0);
                    if (GetField(Fields.BS.EK_PROCENT) < 0) {
                        SetUserChangedField(Fields.BS.EK_PROCENT, false);
                    }
                    SumAll();
                    break;
                case Fields.BS.EK_NETTO:
                    // The warning only informs: the entered value is kept and SumAll still runs.
                    // 1B is checked first. Example: with SEK_1_16_NETTO = 100000, 1B warns above
                    // 25000 and 1C warns above 20000.
                    if (IsXSet(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B) && GetField(Fields.BS.EK_NETTO) > CTMath.Round(GetField(Fields.BS.SEK_1_16_NETTO) * 0.25)) {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Avsättningen överstiger 25 % av underlaget", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    }
                    else if (IsXSet(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C) && GetField(Fields.BS.EK_NETTO) > CTMath.Round(GetField(Fields.BS.SEK_1_16_NETTO) * 0.2)) {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Avsättningen överstiger 20 % av underlaget", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    }
                    SumAll();
                    break;
                case Fields.BS.STP_PERIODDAR_1: case Fields.BS.STP_PERIODDAR_1_FEM_M: case Fields.BS.STP_PERIODDAR_2:
                case Fields.BS.STP_PERIODDAR_3: case Fields.BS.STP_PERIODDAR_4: case Fields.BS.STP_PERIODDAR_5:
                case Fields.BS.STP_PERIODDAR_6_FEM_M: case Fields.BS.STP_PERIODDAR_7: case Fields.BS.ANTAL_ANST_PN_SEKT_1_TOT:
                    // Editing any period field, or the total itself, rebuilds
                    // ANTAL_ANST_PN_SEKT_1_TOT as the sum of the eight period fields, so a direct
                    // edit of the total is overwritten.
                    SetField(Fields.BS.ANTAL_ANST_PN_SEKT_1_TOT, SumFields(
                        Fields.BS.STP_PERIODDAR_1,
                        Fields.BS.STP_PERIODDAR_1_FEM_M,
                        Fields.BS.STP_PERIODDAR_2,
                        Fields.BS.STP_PERIODDAR_3,
                        Fields.BS.STP_PERIODDAR_4,
                        Fields.BS.STP_PERIODDAR_5,
                        Fields.BS.STP_PERIODDAR_6_FEM_M,
                        Fields.BS.STP_PERIODDAR_7));
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            switch (controlNo) {
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2:
                case Fields.BS.EK_NETTO:
                    // Clearing the user-changed flag and rerunning ProcessControl lets SumAll
                    // recompute the field automatically; for EK_NETTO the limit warning may show
                    // again.
                    SetUserChangedField(controlNo, false);
                    ProcessControl(controlNo);
                    break;
                case Fields.BS.EK_FRITT:
                    // Choices 1 to 3 match, in order, the three menu lines for EK_FRITT. With
                    // SEKT_1_1_EJMOMS = 10000 they give 2500, 1200 and 600. Any other choice
                    // changes nothing.
                    switch (choice) {
                        case 1:
                            SetField(Fields.BS.EK_FRITT, CTMath.Round(GetField(Fields.BS.SEKT_1_1_EJMOMS) * 0.25));
                            ProcessControl(Fields.BS.EK_FRITT);
                            break;
                        case 2:
                            SetField(Fields.BS.EK_FRITT, CTMath.Round(GetField(Fields.BS.SEKT_1_1_EJMOMS) * 0.12));
                            ProcessControl(Fields.BS.EK_FRITT);
                            break;
                        case 3:
                            SetField(Fields.BS.EK_FRITT, CTMath.Round(GetField(Fields.BS.SEKT_1_1_EJMOMS) * 0.06));
                            ProcessControl(Fields.BS.EK_FRITT);
                            break;
                    }
                    break;
                case Fields.BS.STP_PERIODDAR_1:
                    // Each period gets 25% of its matching ANTAL_ANST field, rounded, and the two
                    // FEM_M fields are zeroed. ProcessControl then rebuilds
                    // ANTAL_ANST_PN_SEKT_1_TOT.
                    SetField(Fields.BS.STP_PERIODDAR_1, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_1_ANTAL_ANST) * 0.25));
                    SetField(Fields.BS.STP_PERIODDAR_1_FEM_M, 0);
                    SetField(Fields.BS.STP_PERIODDAR_2, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_2_ANTAL_ANST) * 0.25));
                    SetField(Fields.BS.STP_PERIODDAR_3, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_3_ANTAL_ANST) * 0.25));
                    SetField(Fields.BS.STP_PERIODDAR_4, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_4_ANTAL_ANST) * 0.25));
                    SetField(Fields.BS.STP_PERIODDAR_5, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_5_ANTAL_ANST) * 0.25));
                    SetField(Fields.BS.STP_PERIODDAR_6_FEM_M, 0);
                    SetField(Fields.BS.STP_PERIODDAR_7, CTMath.Round(GetField(Fields.BS.STP_PERIODDAR_7_ANTAL_ANST) * 0.25));
                    ProcessControl(Fields.BS.STP_PERIODDAR_1);
                    break;
            }
            return 0;
        }

        public override String[] ProcessDynamicContextPopUpMenuItems(long controlNo) {
            String[] rows = null;
            switch (controlNo) {
                case Fields.BS.EK_FRITT:
                    // The three lines correspond in order to choices 1, 2 and 3 in
                    // ProcessRightMouseButtonDown.
                    rows = new String[3] { "Beräkna 25% på momspliktig intäkt", "Beräkna 12% på momspliktig intäkt",
                        "Beräkna 6% på momspliktig intäkt" };
                    break;
                case Fields.BS.STP_PERIODDAR_1:
                    rows = new String[1] { "Beräkna 25% på momspliktiga utgifter nedan" };
                    break;
                case Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2:
                case Fields.BS.EK_NETTO:
                    if (IsUserChangedField(controlNo)) {
                        rows = new String[1] { "Koppla på automatiken igen" };
                    } else {
                        rows = new String[1] { "Automatiken är påslagen..." };
                    }
                    break;
            }
            return rows;
        }

        public override void SumAll() {
            // The old result is kept so linked forms are resummed only when AVS_TAX_LINK_ONLY_READ
            // changes.
            double oldRes = GetField(Fields.BS.AVS_TAX_LINK_ONLY_READ);

            // Income fields SEKT_1_1_EJMOMS and SEKT_1_2_SKPW, less the cost fields of the
            // section.
            SetField(Fields.BS.SEKT_1_11_M_NETTO, SumFields(Fields.BS.SEKT_1_1_EJMOMS, Fields.BS.SEKT_1_2_SKPW) - 
                SumFields(662000026L, Fields.BS.SEKT_1_4_RES, 662000032L, 
                662000035L, 662000038L, 662000041L, Fields.BS.SEKT_1_9_EJMOMS,
                662000047L, Fields.BS.SEKT_1_11_EJMOMS));
            // The rate is read as text from SEKT_1_11_MOMSSATS, so "25" gives the factor 0.25.
            // With no rate entered, SEKT_1_11_MOMSSATS_ARIO keeps its previous value.
            if (IsAnythingInField(Fields.BS.SEKT_1_11_MOMSSATS, 0)) {
                ConstMultiply(Fields.BS.SEKT_1_11_MOMSSATS_ARIO, Fields.BS.SEKT_1_11_M_NETTO, FormatString.StringToDouble(GetXField(Fields.BS.SEKT_1_11_MOMSSATS)) / 100);
            }

            // Each of these lines reads the one before it, so their order must be kept.
            SetField(Fields.BS.SEKT_1_14, SumFields(Fields.BS.SEKT_1_11_MOMSSATS_ARIO, Fields.BS.SEKT_1_12_SM) - 
                SumFields(Fields.BS.SEKT_1_13_SM, Fields.BS.SEKT_1_14_2_SAV_PRIS));
            SetField(662000080L, SumFields(Fields.BS.SEKT_1_14, Fields.BS.SEKT_1_14_1));
            SetField(Fields.BS.SEKT_1_15, SumFields(662000080L, 662000083L));
            // The automatic SEKT_2_71_OMS_F_AV_MOMS_2 is SEKT_2_71_OMS_F_AV_MOMS_1 times 0.2426,
            // passed through CTMath.RoundDown; for example, 10000 gives 2426.
            if (!IsUserChangedField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2)) {
                SetField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2, CTMath.RoundDown(1,GetField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1) * 0.2426));
            }
            if (!IsUserChangedField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2)) {
                SetField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2, CTMath.RoundDown(1, GetField(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1) * 0.2426));
            }
            // SEK_1_16_NETTO is the base for EK_NETTO here and for the limit warnings in
            // ProcessControl.
            SetField(Fields.BS.SEK_1_16_NETTO, SumFields(Fields.BS.SEKT_1_15, Fields.BS.SEKT_1_16) - 
                SumFields(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1, Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2));
            // A negative EK_NETTO is handed back to automatic calculation; a remaining user value
            // forces EK_PROCENT to 0.
            if (NegativeField(Fields.BS.EK_NETTO, 0)) {
                SetUserChangedField(Fields.BS.EK_NETTO, false);
            }
            if (IsUserChangedField(Fields.BS.EK_NETTO)) { 
                SetField(Fields.BS.EK_PROCENT, 0);
            }
            // On the automatic path EK_NETTO is zeroed, then set to SEK_1_16_NETTO times
            // EK_PROCENT / 100 only when the base exceeds 1000, so a base of exactly 1000 leaves
            // 0.
            if (!IsUserChangedField(Fields.BS.EK_NETTO)) { 
                SetDefaultEgenavgiftsProcentOneFieldPassiv(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, Fields.BS.EK_PROCENT, false);
                SetField(Fields.BS.EK_NETTO, 0);
                if (GetField(Fields.BS.SEK_1_16_NETTO) > 1000) {
                    ConstMultiply(Fields.BS.EK_NETTO, Fields.BS.SEK_1_16_NETTO, GetField(Fields.BS.EK_PROCENT)/100);
                }
                SetUserChangedField(Fields.BS.EK_NETTO, false);
            }
            SetDefaultEgenavgiftsProcentOneFieldPassiv(Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, Fields.BS.EK_PROCENT, false);
            // Result: SEK_1_16_NETTO plus SEKT_2_71_OMS_F_AV_MOMS_2_AVG, less EK_NETTO. For
            // example, 50000 + 0 - 10000 gives 40000.
            SetField(Fields.BS.AVS_TAX_LINK_ONLY_READ, SumFields(Fields.BS.SEK_1_16_NETTO, Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2_AVG) - GetField(Fields.BS.EK_NETTO));
            
            // On a change, forms 410 and 412 are resummed from form 662.
            if ( oldRes != GetField(Fields.BS.AVS_TAX_LINK_ONLY_READ)) {
                SumLinkedForms(410L, 662L, false);
                SumLinkedForms(412L, 662L, false);
            }

        }
    }

    #endregion
}
