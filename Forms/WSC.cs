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

    public class P_SB2_1 : WinSkattFormWorksheet {

        public P_SB2_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // Outside main form 102 the share field is disabled for editing.
            if (GetMainForm() != 102) {
                EnableControl((long)Fields.S.ANDELSTALETINT, false);
            }
            InitializePopupMenu((long)Fields.S.ANDELDELAGARE);
            InitializePopupMenu((long)Fields.S.ANDELFRAMSATT);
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
                case (long)Fields.S.ANDELSKATTEVARDE: case (long)Fields.S.ANDELSKATTEVARDEX:
                    SumAll();
                    break;
                case (long)Fields.S.ANDELPROCENT:
                    // The percent is checked before summing so the shares are computed from the
                    // checked value.
                    CheckPercent((long)Fields.S.ANDELPROCENT, 0);
                    SumAll();
                    break;
                case 542000090L: case 542000091L:
                case 542000092L: case 542000095L:
                    // These four boxes are passed together as one group to ToggleCheckBoxStatus.
                    // 542000093 and 542000094 form a separate group below.
                    ToggleCheckBoxStatus(controlNo, new long[] { 542000090L, 542000091L, 542000092L, 542000095L });
                    break;
                case 542000093L: case 542000094L:
                    ToggleCheckBoxStatus(controlNo, new long[] { 542000093L, 542000094L });
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            switch (controlNo) {
                case (long)Fields.S.ANDELDELAGARE:
                    // Clearing the user-changed flag first lets SetAndel overwrite the typed value
                    // with the computed share again.
                    SetUserChangedField(controlNo, false);
                    SetAndel((long)Fields.S.ANDELDELAGARE, (long)Fields.S.ANDELSKATTEVARDE, (long)Fields.S.ANDELPROCENT, GetMultNo());
                    break;
                case (long)Fields.S.ANDELFRAMSATT:
                    SetUserChangedField(controlNo, false);
                    SetAndel((long)Fields.S.ANDELFRAMSATT, (long)Fields.S.ANDELSKATTEVARDEX, (long)Fields.S.ANDELPROCENT, GetMultNo());
                    break;
                default:
                    ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    break;
            }
            return 0;
        }

        public override String[] ProcessDynamicContextPopUpMenuItems(long controlNo) {
            String[] rows = null;
            switch (controlNo) {
                case (long)Fields.S.ANDELDELAGARE: case (long)Fields.S.ANDELFRAMSATT:
                    // The menu text follows the override state: one row offers to re-enable the
                    // automatic value, the other only reports that it is on.
                    if (IsUserChangedField(controlNo)) {
                        rows = new String[1] { "Koppla på automatiken igen" };
                    } else {
                        rows = new String[1] { "Automatiken är påslagen..." };
                    }
                    break;
            }
            return rows;
        }

        /// <summary>
        /// Recomputes both column totals and their shares, then refreshes the S form only if a
        /// share actually changed.
        /// </summary>
        public override void SumAll() {
            // Snapshot the shares before recomputing so the comparison further down can tell
            // whether the S form needs a refresh.
            double oldF = GetField((long)Fields.S.ANDELDELAGARE);
            double oldX = GetField((long)Fields.S.ANDELFRAMSATT);
            // The first column's rows are every third control, starting at 542000007. The second
            // column starts one control later.
            SetField((long)Fields.S.ANDELSKATTEVARDE, SumFields(
                542000007L, 542000010L, 542000013L, 542000016L, 542000019L,
                542000022L, 542000025L, 542000028L, 542000031L, 542000034L,
                542000037L, 542000040L, 542000043L, 542000046L, 542000049L,
                542000052L, 542000055L, 542000058L, 542000061L, 542000064L,
                542000067L, 542000070L, 542000073L));
            // Must run after the total above is stored, since the share is derived from that total
            // and the percent field.
            SetAndel((long)Fields.S.ANDELDELAGARE, (long)Fields.S.ANDELSKATTEVARDE, (long)Fields.S.ANDELPROCENT, GetMultNo());
            SetField((long)Fields.S.ANDELSKATTEVARDEX, SumFields(
                542000008L, 542000011L, 542000014L, 542000017L, 542000020L,
                542000023L, 542000026L, 542000029L, 542000032L, 542000035L,
                542000038L, 542000041L, 542000044L, 542000047L, 542000050L,
                542000053L, 542000056L, 542000059L, 542000062L, 542000065L,
                542000068L, 542000071L, 542000074L));
            SetAndel((long)Fields.S.ANDELFRAMSATT, (long)Fields.S.ANDELSKATTEVARDEX, (long)Fields.S.ANDELPROCENT, GetMultNo());
            // Om något ändrats så kalla på underbladet
            if (FormExist((long)Blanketter.Beteckning.S, 0)) {
                // Comparing old and new values keeps the S form from being rebuilt on every
                // keystroke when the shares are unchanged.
                if (oldF != GetField((long)Fields.S.ANDELDELAGARE) || oldX != GetField((long)Fields.S.ANDELFRAMSATT)) {
                    // Rebuilds the S form from its template and recalculates it so it picks up the
                    // new shares.
                    Form form = FormModel.GetForm((long)Blanketter.Beteckning.S, 1);
                    WinSkattFormWorksheet newForm =
                        (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                    newForm.PreProcessForm();
                    newForm.SumAll(); 
                }
            }
        }
    }

    #region Person Forms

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
                case (long)Fields.KU.PAY_PERSONNUMBER:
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
    public class P_T1_1 : WinSkattFormWorksheet {

        public P_T1_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            if (GetMainForm() == 102) {
                // The link to the S form is enabled and labelled only under main form 102.
                EnableControls(true, (long)Fields.TG.TG_KLISTTG2);
                SetHyperlinkText((long)Fields.TG.TG_KLISTTG2, "1");
            } else {
                EnableControls(false, (long)Fields.TG.TG_KLISTTG2);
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
                case 235000009L:
                case (long)Fields.TG.TG_EGET_FEAVGIFT:
                case (long)Fields.TG.TG_INK_UNDERSKOTT:
                case (long)Fields.TG.TG_INK_INKOMST:
                case 235000017L:
                case (long)Fields.TG.TG_EGET_EGENAV:
                case 235000031L:
                    SumAll();
                    break;
                case (long)Fields.TG.TG_EGEN:
                    CheckPercent((long)Fields.TG.TG_EGEN, 0);
                    // A negative percent clears the override, so the default percent is restored
                    // on the next sum.
                    if (GetField((long)Fields.TG.TG_EGEN) < 0) {
                        SetUserChangedField((long)Fields.TG.TG_EGEN, false);
                    }
                    SumAll();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo) {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo) {
                case (long)Fields.TG.TG_KLISTTG2:
                    // Opens the S form at the field mapped from control 102000027.
                    WinSkattMain.Instance.ShowForm((long)Blanketter.Beteckning.S, 0, 
                        MainForm.ControlNoToFieldNo(102000027L), 1);
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Builds the business result and self-employment contribution. It refreshes the S form
        /// only when the final positive or negative result changes.
        /// </summary>
        public override void SumAll() {
            double oldTGA = 0;
            double oldTGAX = 0;
            oldTGA = GetField((long)Fields.TG.TG_KLISTTGA);
            oldTGAX = GetField((long)Fields.TG.TG_KLISTTGAX);

            // SLUTRESULTAT
            double res = 0;
            // The result is split across two fields. With 50000 and a deficit of 20000, income is
            // 30000 and the deficit field 0. With a deficit of 70000, income is 0 and the deficit
            // field holds 20000.
            res = GetField(235000009L) - GetField((long)Fields.TG.TG_INK_UNDERSKOTT);
            SetField((long)Fields.TG.TG_INK_INKOMST, CTMath.PosValue(res));
            SetField((long)Fields.TG.TG_INK_UNDERSKOTTX, CTMath.AbsNegValue(res));
            SetField((long)Fields.TG.TG_IUH_UNDSKOTTFDAR, GetField((long)Fields.TG.TG_INK_UNDERSKOTTX));
            SetField((long)Fields.TG.TG_INK_INK, CTMath.PosValue(GetField((long)Fields.TG.TG_INK_INKOMST)));
            // The business base is income minus the carried deficit, plus 235000017, minus
            // 235000031.
            SetField((long)Fields.TG.TG_IUH_FTG, GetField((long)Fields.TG.TG_INK_INK) - GetField((long)Fields.TG.TG_IUH_UNDSKOTTFDAR)
                + GetField(235000017L) - GetField(235000031L));
            // Egenavgifter
            SetDefaultEgenavgiftsProcentAktiv((long)Fields.TG.TG_EGEN, true);
            // An override larger in magnitude than the base it is taken from is dropped, so the
            // automatic value applies again.
            if (CTMath.AbsValue(GetField((long)Fields.TG.TG_EGET_EGENAV)) > CTMath.AbsValue(GetField((long)Fields.TG.TG_IUH_FTG))) {
                SetUserChangedField((long)Fields.TG.TG_EGET_EGENAV, false);
            }
            // Below 1000 the contribution is always forced to 0, even if the user typed a value.
            if (GetField((long)Fields.TG.TG_IUH_FTG) < 1000) {
                SetField((long)Fields.TG.TG_EGET_EGENAV, 0);
            } else if (!IsUserChangedField((long)Fields.TG.TG_EGET_EGENAV)) {
                if (GetField((long)Fields.TG.TG_IUH_FTG) >= 1000) {
                    // Contribution is the base times the percent. A base of 200000 at 25 % gives
                    // 50000.
                    ConstMultiply((long)Fields.TG.TG_EGET_EGENAV, (long)Fields.TG.TG_IUH_FTG, GetField((long)Fields.TG.TG_EGEN) / 100);
                }
            }
            // The final result adds back 'FEAVGIFT' after subtracting the contribution. It is
            // split into a positive part and a negative magnitude, like the income above.
            res = GetField((long)Fields.TG.TG_IUH_FTG) - GetField((long)Fields.TG.TG_EGET_EGENAV) + GetField((long)Fields.TG.TG_EGET_FEAVGIFT);
            SetField((long)Fields.TG.TG_KLISTTGA, CTMath.PosValue(res));
            SetField((long)Fields.TG.TG_KLISTTGAX, CTMath.AbsNegValue(res));

            if (oldTGA != GetField((long)Fields.TG.TG_KLISTTGA) || oldTGAX != GetField((long)Fields.TG.TG_KLISTTGAX)) {
                SumLinkedForms((long)Blanketter.Beteckning.S, (long)Blanketter.Beteckning.T1, false);
            }
        }
    }
    #endregion 

    #region Bokslut
    public class P_BNM_1 : WinSkattFormWorksheet {

        public P_BNM_1(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();
            // Header fields are refilled from application data each time the form is opened, so
            // edits to them do not persist.
            SetField((long)Fields.BS.HD_AR, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
            SetField((long)Fields.BS.HD_FTG, WinSkattMain.Instance.BasInfo.Name);
            SetField((long)Fields.BS.HD_ORGNR, WinSkattMain.Instance.BasInfo.PersonNo);
            // Sums run before the popup menus are set up, and the menus for overridable fields
            // read the override state.
            SumAll();
            InitializePopupMenu((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2);
            InitializePopupMenu((long)Fields.BS.EK_NETTO);
            InitializePopupMenu((long)Fields.BS.EK_FRITT);
            InitializePopupMenu((long)Fields.BS.STP_PERIODDAR_1);
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            switch(controlNo) {
                case (long)Fields.BS.SEKT_1_1_EJMOMS: case (long)Fields.BS.SEKT_1_2_SKPW: case 662000026L:
                case (long)Fields.BS.SEKT_1_4_RES: case 662000032L: case 662000035L:
                case 662000038L: case 662000041L: case (long)Fields.BS.SEKT_1_9_EJMOMS:
                case 662000047L: case (long)Fields.BS.SEKT_1_11_EJMOMS: case (long)Fields.BS.SEKT_1_11_MOMSSATS:
                case (long)Fields.BS.SEKT_1_11_MOMSSATS_ARIO: case (long)Fields.BS.SEKT_1_11_M_NETTO: case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1:
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2: case (long)Fields.BS.SEKT_1_13_SM: case (long)Fields.BS.SEKT_1_14_2_SAV_PRIS:
                case (long)Fields.BS.SEKT_1_12_SM: case (long)Fields.BS.SEKT_1_14: case (long)Fields.BS.SEKT_1_14_1:
                case 662000080L: case 662000083L: case (long)Fields.BS.SEKT_1_15:
                case (long)Fields.BS.SEKT_1_16: case (long)Fields.BS.SEK_1_16_NETTO: case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2_AVG:
                case (long)Fields.BS.AVS_TAX_LINK_ONLY_READ:
                    SumAll();
                    break;
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B:
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C:
                    // Switching between these boxes can change the default percent, so it is
                    // reapplied and the linked forms are recalculated.
                    ToggleCheckBoxStatusX(controlNo, new long[] { (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B, (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C });
                    SetDefaultEgenavgiftsProcentOneFieldPassiv((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, (long)Fields.BS.EK_PROCENT, false);
                    SumLinkedForms(410L, 662L, false);
                    break;
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C_PROCENT:
                    SetDefaultEgenavgiftsProcentOneFieldPassiv((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, (long)Fields.BS.EK_PROCENT, false);
                    SumLinkedForms(410L, 662L, false);
                    break;
                case (long)Fields.BS.EK_PROCENT:
                    CheckPercent((long)Fields.BS.EK_PROCENT, 0);
                    if (GetField((long)Fields.BS.EK_PROCENT) < 0) {
                        SetUserChangedField((long)Fields.BS.EK_PROCENT, false);
                    }
                    SumAll();
                    break;
                case (long)Fields.BS.EK_NETTO:
                    // The limits are 25 % or 20 % of the rounded net base, depending on which box
                    // is set. Exceeding them only shows a warning; the entered value is kept.
                    if (IsXSet((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1B) && GetField((long)Fields.BS.EK_NETTO) > CTMath.Round(GetField((long)Fields.BS.SEK_1_16_NETTO) * 0.25)) {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Avsättningen överstiger 25 % av underlaget", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    }
                    else if (IsXSet((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C) && GetField((long)Fields.BS.EK_NETTO) > CTMath.Round(GetField((long)Fields.BS.SEK_1_16_NETTO) * 0.2)) {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Avsättningen överstiger 20 % av underlaget", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    }
                    SumAll();
                    break;
                case (long)Fields.BS.STP_PERIODDAR_1: case (long)Fields.BS.STP_PERIODDAR_1_FEM_M: case (long)Fields.BS.STP_PERIODDAR_2:
                case (long)Fields.BS.STP_PERIODDAR_3: case (long)Fields.BS.STP_PERIODDAR_4: case (long)Fields.BS.STP_PERIODDAR_5:
                case (long)Fields.BS.STP_PERIODDAR_6_FEM_M: case (long)Fields.BS.STP_PERIODDAR_7: case (long)Fields.BS.ANTAL_ANST_PN_SEKT_1_TOT:
                    // The total is also listed as a trigger, so an edit to it is overwritten by
                    // the sum of the period fields.
                    SetField((long)Fields.BS.ANTAL_ANST_PN_SEKT_1_TOT, SumFields(
                        (long)Fields.BS.STP_PERIODDAR_1,
                        (long)Fields.BS.STP_PERIODDAR_1_FEM_M,
                        (long)Fields.BS.STP_PERIODDAR_2,
                        (long)Fields.BS.STP_PERIODDAR_3,
                        (long)Fields.BS.STP_PERIODDAR_4,
                        (long)Fields.BS.STP_PERIODDAR_5,
                        (long)Fields.BS.STP_PERIODDAR_6_FEM_M,
                        (long)Fields.BS.STP_PERIODDAR_7));
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            ProcessButtonClicked(controlNo);
            switch (controlNo) {
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2:
                case (long)Fields.BS.EK_NETTO:
                    SetUserChangedField(controlNo, false);
                    // Re-running the control's own handling after clearing the override
                    // recalculates the field from its automatic formula.
                    ProcessControl(controlNo);
                    break;
                case (long)Fields.BS.EK_FRITT:
                    // Choices 1 to 3 match the order of the menu rows for this field. Any other
                    // choice changes nothing.
                    switch (choice) {
                        case 1:
                            SetField((long)Fields.BS.EK_FRITT, CTMath.Round(GetField((long)Fields.BS.SEKT_1_1_EJMOMS) * 0.25));
                            ProcessControl((long)Fields.BS.EK_FRITT);
                            break;
                        case 2:
                            SetField((long)Fields.BS.EK_FRITT, CTMath.Round(GetField((long)Fields.BS.SEKT_1_1_EJMOMS) * 0.12));
                            ProcessControl((long)Fields.BS.EK_FRITT);
                            break;
                        case 3:
                            SetField((long)Fields.BS.EK_FRITT, CTMath.Round(GetField((long)Fields.BS.SEKT_1_1_EJMOMS) * 0.06));
                            ProcessControl((long)Fields.BS.EK_FRITT);
                            break;
                    }
                    break;
                case (long)Fields.BS.STP_PERIODDAR_1:
                    // Each period becomes 25 % of its count, rounded; the two 'FEM_M' periods are
                    // set to 0. Processing the first field afterwards refreshes the total.
                    SetField((long)Fields.BS.STP_PERIODDAR_1, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_1_ANTAL_ANST) * 0.25));
                    SetField((long)Fields.BS.STP_PERIODDAR_1_FEM_M, 0);
                    SetField((long)Fields.BS.STP_PERIODDAR_2, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_2_ANTAL_ANST) * 0.25));
                    SetField((long)Fields.BS.STP_PERIODDAR_3, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_3_ANTAL_ANST) * 0.25));
                    SetField((long)Fields.BS.STP_PERIODDAR_4, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_4_ANTAL_ANST) * 0.25));
                    SetField((long)Fields.BS.STP_PERIODDAR_5, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_5_ANTAL_ANST) * 0.25));
                    SetField((long)Fields.BS.STP_PERIODDAR_6_FEM_M, 0);
                    SetField((long)Fields.BS.STP_PERIODDAR_7, CTMath.Round(GetField((long)Fields.BS.STP_PERIODDAR_7_ANTAL_ANST) * 0.25));
                    ProcessControl((long)Fields.BS.STP_PERIODDAR_1);
                    break;
            }
            return 0;
        }

        public override String[] ProcessDynamicContextPopUpMenuItems(long controlNo) {
            String[] rows = null;
            switch (controlNo) {
                case (long)Fields.BS.EK_FRITT:
                    rows = new String[3] { "Beräkna 25% på momspliktig intäkt", "Beräkna 12% på momspliktig intäkt",
                        "Beräkna 6% på momspliktig intäkt" };
                    break;
                case (long)Fields.BS.STP_PERIODDAR_1:
                    rows = new String[1] { "Beräkna 25% på momspliktiga utgifter nedan" };
                    break;
                case (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2:
                case (long)Fields.BS.EK_NETTO:
                    if (IsUserChangedField(controlNo)) {
                        rows = new String[1] { "Koppla på automatiken igen" };
                    } else {
                        rows = new String[1] { "Automatiken är påslagen..." };
                    }
                    break;
            }
            return rows;
        }

        /// <summary>
        /// Works through the sections in order, since each sum reads fields set earlier in this
        /// method. Linked forms are recalculated only if the final amount changed.
        /// </summary>
        public override void SumAll() {
            // The previous final amount, used at the end to decide whether linked forms need
            // recalculating.
            double oldRes = GetField((long)Fields.BS.AVS_TAX_LINK_ONLY_READ);

            SetField((long)Fields.BS.SEKT_1_11_M_NETTO, SumFields((long)Fields.BS.SEKT_1_1_EJMOMS, (long)Fields.BS.SEKT_1_2_SKPW) - 
                SumFields(662000026L, (long)Fields.BS.SEKT_1_4_RES, 662000032L, 
                662000035L, 662000038L, 662000041L, (long)Fields.BS.SEKT_1_9_EJMOMS,
                662000047L, (long)Fields.BS.SEKT_1_11_EJMOMS));
            // The rate comes from a text field and is read as a percent. It is applied only when
            // the field holds something; otherwise the earlier value stays.
            if (IsAnythingInField((long)Fields.BS.SEKT_1_11_MOMSSATS, 0)) {
                ConstMultiply((long)Fields.BS.SEKT_1_11_MOMSSATS_ARIO, (long)Fields.BS.SEKT_1_11_M_NETTO, FormatString.StringToDouble(GetXField((long)Fields.BS.SEKT_1_11_MOMSSATS)) / 100);
            }

            SetField((long)Fields.BS.SEKT_1_14, SumFields((long)Fields.BS.SEKT_1_11_MOMSSATS_ARIO, (long)Fields.BS.SEKT_1_12_SM) - 
                SumFields((long)Fields.BS.SEKT_1_13_SM, (long)Fields.BS.SEKT_1_14_2_SAV_PRIS));
            SetField(662000080L, SumFields((long)Fields.BS.SEKT_1_14, (long)Fields.BS.SEKT_1_14_1));
            SetField((long)Fields.BS.SEKT_1_15, SumFields(662000080L, 662000083L));
            // Recomputed only while the user has not overridden it.
            if (!IsUserChangedField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2)) {
                SetField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2, CTMath.RoundDown(1,GetField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1) * 0.2426));
            }
            if (!IsUserChangedField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2)) {
                SetField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2, CTMath.RoundDown(1, GetField((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1) * 0.2426));
            }
            SetField((long)Fields.BS.SEK_1_16_NETTO, SumFields((long)Fields.BS.SEKT_1_15, (long)Fields.BS.SEKT_1_16) - 
                SumFields((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1, (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2));
            // A negative allocation is never kept as an override; the automatic value takes over.
            if (NegativeField((long)Fields.BS.EK_NETTO, 0)) {
                SetUserChangedField((long)Fields.BS.EK_NETTO, false);
            }
            // While the allocation is overridden, the percent is shown as 0 because it no longer
            // drives the amount.
            if (IsUserChangedField((long)Fields.BS.EK_NETTO)) { 
                SetField((long)Fields.BS.EK_PROCENT, 0);
            }
            if (!IsUserChangedField((long)Fields.BS.EK_NETTO)) { 
                // Reset to 0 first, so a base of 1000 or less leaves no allocation. A base of
                // 100000 at 25 % gives 25000.
                SetDefaultEgenavgiftsProcentOneFieldPassiv((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, (long)Fields.BS.EK_PROCENT, false);
                SetField((long)Fields.BS.EK_NETTO, 0);
                if (GetField((long)Fields.BS.SEK_1_16_NETTO) > 1000) {
                    ConstMultiply((long)Fields.BS.EK_NETTO, (long)Fields.BS.SEK_1_16_NETTO, GetField((long)Fields.BS.EK_PROCENT)/100);
                }
                // Computing the value sets the field programmatically, so the flag is cleared
                // again to keep it automatic.
                SetUserChangedField((long)Fields.BS.EK_NETTO, false);
            }
            SetDefaultEgenavgiftsProcentOneFieldPassiv((long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_1C, (long)Fields.BS.EK_PROCENT, false);
            // Final amount is the net base plus 'MOMS_2_AVG', minus the allocation.
            SetField((long)Fields.BS.AVS_TAX_LINK_ONLY_READ, SumFields((long)Fields.BS.SEK_1_16_NETTO, (long)Fields.BS.SEKT_2_71_OMS_F_AV_MOMS_2_AVG) - GetField((long)Fields.BS.EK_NETTO));
            
            if ( oldRes != GetField((long)Fields.BS.AVS_TAX_LINK_ONLY_READ)) {
                SumLinkedForms(410L, 662L, false);
                SumLinkedForms(412L, 662L, false);
            }

        }
    }

    #endregion
}
