/*
 * Runs page 1 of NE. On open it decides from the NF_PASSIV checkbox whether NF_VARAV and
 * NF_FORARAV are editable, fills the accounting-year fields, pulls values from the BRE and NEA
 * forms, and then recalculates through UpdatePage1. After that, each changed control is validated,
 * and most of them rerun UpdatePage1; the year and checkbox fields also keep user-changed flags
 * that decide whether years are refilled automatically. PopUpMenuChanged builds a six-entry menu
 * on BM_AVSK. ProcessRightMouseButtonDown depends on the order of those entries, and entry 6 and
 * choice 6 both depend on NF_PASSIV.
 */
using CoreCommonTypes;
using CoreFormModel;
using System.Windows.Controls;

namespace Forms
{
    /// <summary>
    /// Class for Näringsverksamhet - Enskild firma - 1. Allmänna uppgifter.
    /// </summary>
    public class P_NE_1 : P_NE
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        public P_NE_1(long pageNo, long multNo)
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
            if (GetXField(Fields.Info.R.P_NE_1.NF_PASSIV)== "X")
                SetReadOnlyOnControls(false, false, Fields.Info.R.P_NE_1.NF_VARAV, Fields.Info.R.P_NE_1.NF_FORARAV);

            else
            {
                // Without the X, both fields are zeroed before they are locked, so a read-only
                // field never keeps an old amount. ProcessControl repeats this rule for NF_PASSIV,
                // so the two places must be changed together.
                SetField(Fields.Info.R.P_NE_1.NF_VARAV, 0);
                SetField(Fields.Info.R.P_NE_1.NF_FORARAV, 0);
                SetReadOnlyOnControls(true, true, Fields.Info.R.P_NE_1.NF_VARAV,Fields.Info.R.P_NE_1.NF_FORARAV);
            }
            // Years are filled from base data only while neither year field holds a user entry. If
            // either year was edited, both are kept as they are.
            if (!IsUserChangedField(Fields.Info.R.P_NE_1.NF_RAR1V) && !IsUserChangedField(Fields.Info.R.P_NE_1.NF_RAR2V))
                SetRYearFromBasUppg(Fields.Info.R.P_NE_1.NF_RAR1V, Fields.Info.R.P_NE_1.NF_RAR2V, GetMultNo());

            // This runs whether or not the years came from base data, so its result follows the
            // final year values.
            SetIfKalenderAr(Fields.Info.R.P_NE_1.NF_RAR1V, Fields.Info.R.P_NE_1.NF_RAR2V, GetMultNo());

            // BRE and NEA values are fetched before UpdatePage1 below, so the recalculation on
            // open works on them.
            GetValuesFromBRE();
            GetValuesFromNEAForms();

            // Both DELIGA checkboxes are flagged as user-changed on every open, whatever they
            // hold.
            SetUserChangedField(Fields.Info.R.P_NE_1.NF_DELIGA_A, true);
            SetUserChangedField(Fields.Info.R.P_NE_1.NF_DELIGA_K, true);

            SetShowZero(true, Fields.Info.R.P_NE_1.NF_DAGARAV);

            #endregion

            // The recalculation comes after every input above is in place; moving it earlier would
            // compute from values that are not yet set.
            UpdatePage1();

            // The three link buttons and the BM_AVSK pop-up menu are set up only when the main
            // form is the declaration or none is set (0). Otherwise the buttons are disabled and
            // no menu is built here.
            if (GetMainForm() == ControlValue.R_MAIN_DECLARATION || GetMainForm() == 0)
            {
                EnableControls(true, Fields.Info.R.P_NE_1.BM_MOMS, Fields.Info.R.P_NE_1.BM_BNE, Fields.Info.R.P_NE_1.BM_AVSK);
                SetHyperlinkText(Fields.Info.R.P_NE_1.BM_MOMS, "MOMS");
                SetHyperlinkText(Fields.Info.R.P_NE_1.BM_BNE, "BNE (Bilaga för resultaträkning)");
                SetHyperlinkText(Fields.Info.R.P_NE_1.BM_AVSK, "Avskrivningsbilagor");

                // The menu texts depend on which attachments exist and on NF_PASSIV, so the menu
                // is built once the NF_PASSIV state above is settled.
                PopUpMenuChanged();
            }
            else
                EnableControls(false, Fields.Info.R.P_NE_1.BM_MOMS, Fields.Info.R.P_NE_1.BM_BNE, Fields.Info.R.P_NE_1.BM_AVSK);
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
                case Fields.Info.R.P_NE_1.NF_BFKARR_A:
                case Fields.Info.R.P_NE_1.NF_BFKARR_K:
                    // Either checkbox of the pair is passed along with both members, so one change
                    // is handled for the pair as a whole.
                    ToggleCheckBoxStatusX(controlNo, Fields.Info.R.P_NE_1.NF_BFKARR_A, Fields.Info.R.P_NE_1.NF_BFKARR_K);
                    // This runs before the early exit below, so the year fields are updated even
                    // when the recalculation is skipped.
                    SetIfKalenderAr(Fields.Info.R.P_NE_1.NF_RAR1V, Fields.Info.R.P_NE_1.NF_RAR2V, GetMultNo());

                    // Updaterar endast skattetrappan om inget annat makroberoende fält ändrats av användaren
                    if (IsUserChangedField(187005063) && GetField(187005063) >= 0)
                        break;
                    UpdatePage1();                    
                    break;


                case Fields.Info.R.P_NE_1.NF_RAR1V:
                case Fields.Info.R.P_NE_1.NF_RAR2V:
                    CheckRYear(controlNo, Fields.Info.R.P_NE_1.NF_RAR2V);
                    // The user-changed flag follows whether the field has content: clearing a year
                    // hands it back to automatic filling, and typing one keeps it fixed.
                    if (EmptyField(controlNo))
                        SetUserChangedField(controlNo, false);
                    else
                        SetUserChangedField(controlNo, true);

                    // With both years cleared they are refilled from base data; if either still
                    // holds a user entry, only SetIfKalenderAr runs. For example, if NF_RAR1V is
                    // cleared while NF_RAR2V is still typed, the else branch runs.
                    if (!IsUserChangedField(Fields.Info.R.P_NE_1.NF_RAR1V) && !IsUserChangedField(Fields.Info.R.P_NE_1.NF_RAR2V))
                        SetRYearFromBasUppg(Fields.Info.R.P_NE_1.NF_RAR1V, Fields.Info.R.P_NE_1.NF_RAR2V, GetMultNo());
                    else
                        SetIfKalenderAr(Fields.Info.R.P_NE_1.NF_RAR1V, Fields.Info.R.P_NE_1.NF_RAR2V, GetMultNo());

                    // Updaterar endast skattetrappan om inget annat makroberoende fält ändrats av användaren
                    if (IsUserChangedField(187005063) && GetField(187005063) >= 0)
                        break;
                    UpdatePage1();
                    break;

                case Fields.Info.R.P_NE_1.NF_FRARAV:
                    CheckDate(controlNo);
                    break;
                case Fields.Info.R.P_NE_1.NF_PASSIV:
                    // Same rule as on open: X makes NF_VARAV and NF_FORARAV editable; otherwise
                    // they are zeroed and locked.
                    if (GetXField(controlNo) == "X")
                        SetReadOnlyOnControls(false, false, Fields.Info.R.P_NE_1.NF_VARAV, Fields.Info.R.P_NE_1.NF_FORARAV);
                    else
                    {
                        SetField(Fields.Info.R.P_NE_1.NF_VARAV, 0);
                        SetField(Fields.Info.R.P_NE_1.NF_FORARAV, 0);
                        SetReadOnlyOnControls(true, true, Fields.Info.R.P_NE_1.NF_VARAV, Fields.Info.R.P_NE_1.NF_FORARAV); ;
                    }

                    // The sixth menu entry switches between 1200 and 1200F on NF_PASSIV, so the
                    // menu is rebuilt here. Unlike in PreProcessForm, this runs whatever the main
                    // form is.
                    PopUpMenuChanged();
                    break;

                case Fields.Info.R.P_NE_1.NF_TAXID:
                    CheckPersonNumber(controlNo);
                    break;

                case Fields.Info.R.P_NE_1.NF_SKALLA:
                    // The page is recalculated first, so the linked-form sum that follows uses the
                    // updated page values.
                    UpdatePage1();
                    SumLinkedForms(ControlValue.R_FORM_WINDOW, ControlValue.R_FORM_NE, false); // Blankett (Blankettmenyn)
                    break;

                // These controls, NF_VARAV and NF_FORARAV included, only need the page
                // recalculated.
                case 187000027:
                case 187000030:
                case 187000031:
                case 187000032:
                case 187000033:
                case 187000034:
                case 187000040:
                case 187000041:
                case 187000042:
                case 187000043:
                case 187000050:
                case 187000051:
                case 187000052:
                case 187000053:
                case 187000060:
                case 187000061:
                case 187000062:
                case 187000063:
                case 187000069:
                case 187000070:
                case Fields.Info.R.P_NE_1.NF_VARAV:
                case Fields.Info.R.P_NE_1.NF_FORARAV:
                case 187000100:
                case 187000101:
                case 187000102:
                case 187000103:
                case 187000110:
                case 187000111:
                    UpdatePage1();
                    break;

                case Fields.Info.R.P_NE_1.NF_DELIGA_A:
                case Fields.Info.R.P_NE_1.NF_DELIGA_K:
                    // This only toggles the pair; no recalculation follows for these two.
                    ToggleCheckBoxStatusX(controlNo, Fields.Info.R.P_NE_1.NF_DELIGA_A, Fields.Info.R.P_NE_1.NF_DELIGA_K);
                    break;

                case 187000910:
                    {
                        // A first instance number of 0 is taken to mean that form 194 has no
                        // instance yet.
                        long momsMultNo = GetFirstMultNoInForm(194);
                        // When control 187000910 is checked outside IsFarProcess and form 194 has
                        // no instance, instance 1 of it is created. An existing instance is left
                        // as it is, and unchecking removes nothing.
                        if (!IsFarProcess && IsXSet(187000910) && momsMultNo == 0)
                            WinSkattMainClass.WinSkattMain.Instance.CreateForm(194, 1, false);
                    }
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
            //// Öppna relevant länk
            switch (controlNo)
            {
                case Fields.Info.R.P_NE_1.BM_MOMS:
                case Fields.Info.R.P_NE_1.BM_BNE:
                    {
                        // The link text is read back from the button, as PreProcessForm set it.
                        string linkText = GetHyperlinkText(controlNo);
                        long helpControlNo = 0;
                        switch (controlNo)
                        {
                            case Fields.Info.R.P_NE_1.BM_MOMS:
                                helpControlNo = 194000010;
                                break;
                            case Fields.Info.R.P_NE_1.BM_BNE:
                                // The displayed BNE text is longer than the link target, so the
                                // short name is used instead.
                                linkText = "BNE";
                                helpControlNo = 647000010;
                                break;
                        }
                        // With an unknown control the help control number stays 0.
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
            if (controlNo == Fields.Info.R.P_NE_1.BM_AVSK)
            {
                string formName = "";
                long helpControlNo = 0;

                switch (controlNo)
                {
                    case Fields.Info.R.P_NE_1.BM_AVSK:
                        {
                            // Choices 1 to 6 follow the order of the texts PopUpMenuChanged passes
                            // to InitializePopupMenu; reordering one without the other sends a
                            // choice to the wrong form.
                            switch (choice)
                            {
                                case 1:
                                    formName = "1150";
                                    helpControlNo = 525000010;
                                    break;
                                case 2:
                                    formName = "1233";
                                    helpControlNo = 330000010;
                                    break;
                                case 3:
                                    formName = "1110R";
                                    helpControlNo = 515000010;
                                    break;
                                case 4:
                                    formName = "1110J";
                                    helpControlNo = 510000010;
                                    break;
                                case 5:
                                    formName = "1212";
                                    helpControlNo = 505000010;
                                    break;
                                case 6:
                                    // This uses the same NF_PASSIV test as the sixth menu text, so
                                    // the target matches what the menu showed.
                                    if (GetXField(Fields.Info.R.P_NE_1.NF_PASSIV) == "X")
                                    {
                                        formName = "1200";
                                        helpControlNo = 500000010;
                                    }
                                    else
                                    {
                                        formName = "1200F";
                                        helpControlNo = 526000010;
                                    }
                                    break;
                            }
                        }
                        break;
                }
                // For a choice outside 1 to 6 this is called with an empty name and a help control
                // number of 0.
                GoToHyperLink(formName, helpControlNo);
            }
            #endregion

            return 0;
        }

        // Creates the pop-up menu for the depreciation attachments.
        // The choices are handled in ProcessRightMouseButtonDown.
        private void PopUpMenuChanged()
        {

            // Text for pop-up menu
            string menuText1150, menuText1233, menuText1110R, menuText1110J, menuText12X2, menuText1200;

            // Each attachment gets one of two texts depending on whether FormExist finds it.
            if (!FormExist(ControlValue.R_FORM_1150))
            {
                menuText1150 = "Skapa ny bilaga 1150";
            }
            else
            {
                menuText1150 = "Gå till bilaga 1150";
            }
            if (!FormExist(ControlValue.R_FORM_1233))
            {
                menuText1233 = "Skapa ny bilaga 1233";
            }
            else
            {
                menuText1233 = "Gå till bilaga 1233";
            }
            if (!FormExist(ControlValue.R_FORM_1110R))
            {
                menuText1110R = "Skapa ny bilaga 1110R";
            }
            else
            {
                menuText1110R = "Gå till bilaga 1110R";
            }
            if (!FormExist(ControlValue.R_FORM_1110J))
            {
                menuText1110J = "Skapa ny bilaga 1110J";
            }
            else
            {
                menuText1110J = "Gå till bilaga 1110J";
            }
            // R_FORM_12X2 is listed under the name 1212, which matches the form name used for
            // choice 5.
            if (!FormExist(ControlValue.R_FORM_12X2))
            {
                menuText12X2 = "Skapa ny bilaga 1212";
            }
            else
            {
                menuText12X2 = "Gå till bilaga 1212";
            }
            if (GetXField(Fields.Info.R.P_NE_1.NF_PASSIV) == "X")
            {
                if (!FormExist(ControlValue.R_FORM_1200))
                {
                    menuText1200 = "Skapa ny bilaga 1200";
                }
                else
                {
                    menuText1200 = "Gå till bilaga 1200";
                }
            }
            else
            {
                if (!FormExist(ControlValue.R_FORM_1200F))
                {
                    menuText1200 = "Skapa ny bilaga 1200F";
                }
                else
                {
                    menuText1200 = "Gå till bilaga 1200F";
                }
            }

            // Initialize the pop-up menu with the menu text above.
            // The menu text is sorted on choices 1 to 6.
            InitializePopupMenu(0, 0, ToArray<string>(
                            menuText1150,
                            menuText1233,
                            menuText1110R,
                            menuText1110J,
                            menuText12X2,
                            menuText1200
                        ),
                            true, Fields.Info.R.P_NE_1.BM_AVSK
            );
        }
    }
}
