/*
 * Runs one instance of worksheet form 590. It derives a chain of amount fields from user input,
 * keeps hidden copies of those amounts scaled by a percentage, and sums results into the linked
 * forms 585 and 185. PreProcessForm runs when the form is shown: it picks the rate in 590000021
 * from a checkbox group, copies the two percentage fields from a linked 585 instance and locks
 * them, recalculates everything through SumAll, and builds the popup menu on control 590000901.
 * ProcessControl recalculates only the fields downstream of the edited control, refreshes the
 * hidden copies, and re-sums form 585 when 590000040 or 590000045 changed.
 * ProcessRightMouseButtonDown opens form 185 or 585 from that popup menu.
 */
using System;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using CoreInfo;
using WinSkattInfo;
using System.Windows;

namespace Forms
{
    public class P_FN6_1 : WinSkattFormWorksheet
    {
        public P_FN6_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Processes before the form is shown
        /// </summary>
        /// <returns></returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The checkboxes 590000005 to 590000008 are tested in this order, and the first one
            // that is set decides the rate written to 590000021. When none is set, the field keeps
            // its stored value. ProcessControl repeats the same rate table after a toggle, so any
            // change to a rate must be made in both places.
            if (IsXSet(590000005))
            {
                SetField(590000021, 54.0);
            }
            else if (IsXSet(590000006))
            {
                SetField(590000021, 48.0);
            }
            else if (IsXSet(590000007))
            {
                SetField(590000021, 64.0);
            }
            else if (IsXSet(590000008))
            {
                SetField(590000021, 39.0);
            }

            {
                // Each numbered instance of form 585 is visited in turn. The loop stops when the
                // next number is 0, so a 0 from the first call skips it.
                long multNo = GetFirstMultNoInForm(585);
                // The four controls are made editable first, so they stay editable when no 585
                // instance is linked to this one. Only a link found below locks them again.
                SetReadOnlyOnControls(false, false, 590000040, 590000041, 590000045, 590000046);
                while (multNo != 0)
                {
                    // MultNo is this form's own instance number, and multNo is the 585 instance
                    // being checked. The link test needs both, in this order of form and instance.
                    if (FormModel.IsLinkedTo(590, MultNo, 585, multNo))
                    {
                        SetReadOnlyOnControls(true, true, 590000040, 590000041, 590000045, 590000046);
                        // The percentages come from the linked 585 instance: 585000055 goes into
                        // 590000041 and 585005055 into 590000046. Each linked instance overwrites
                        // the last, and the copy happens before SumAll so the recalculation uses
                        // these values.
                        SetField(590000041, GetField(585000055, multNo));
                        SetField(590000046, GetField(585005055, multNo));
                    }
                    multNo = GetNextMultNoInForm(585, multNo);
                }
            }

            // SumAll recalculates the whole chain and ends in HiddenFields, so the form matches
            // the selected rate and the copied percentages before it is displayed.
            SumAll();

            // ProcessRightMouseButtonDown splits this text on '/' and turns each part into a form
            // number. The order BRE then BN6 and the separator must therefore be kept.
            SetHyperlinkText(590000901, @"BRE/BN6");

            string hyperlink1;
            // The menu entry reads as create when the target form does not exist yet, and as go-to
            // when it does. The BRE entry tests form 185 and the BN6 entry tests form 585.
            if (!FormExist(185))
            {
                hyperlink1 = @"Skapa ny bilaga BRE";
            }
            else
            {
                hyperlink1 = @"Gå till bilaga BRE";
            }
            string hyperlink2;
            if (!FormExist(585))
            {
                hyperlink2 = @"Skapa ny bilaga BN6";
            }
            else
            {
                hyperlink2 = @"Gå till bilaga BN6";
            }

            long iconsResourceId = 0;
            long startIconIndex = 0;

            // The entries are passed as BRE then BN6, the same order as the two parts of the
            // hyperlink text on 590000901.
            InitializePopupMenu(iconsResourceId, startIconIndex, ToArray(hyperlink1, hyperlink2), true, 590000901);


            return 0;
        }

        /// <summary>
        /// Processes after the form is shown
        /// </summary>
        /// <returns></returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Processes mouse click on other control than input control
        /// </summary>
        /// <param name="controlNo">The control no.</param>
        /// <returns></returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // Both totals are saved before any change. After recalculation, form 585 is re-summed
            // only if one of them differs. The test is an exact double comparison, so any
            // difference counts.
            double oldField40 = GetField(590000040);
            double oldField45 = GetField(590000045);

            // Each case recomputes only the fields that depend on the edited control, in
            // dependency order. A difference field (016 or 032) comes first, then 015 or 029, then
            // the MaxValue fields 040 and 045, and last the products 042 and 047.
            switch (controlNo)
            {
                case 590000005:
                case 590000006:
                case 590000007:
                case 590000008:
                    // The four rate checkboxes act as one exclusive group. After the toggle, the
                    // rate table is read again so 590000021 follows the new choice.
                    ToggleCheckBoxStatusX(controlNo, 590000005, 590000006, 590000007, 590000008);

                    if (IsXSet(590000005))
                    {
                        SetField(590000021, 54.0);
                    }
                    else if (IsXSet(590000006))
                    {
                        SetField(590000021, 48.0);
                    }
                    else if (IsXSet(590000007))
                    {
                        SetField(590000021, 64.0);
                    }
                    else if (IsXSet(590000008))
                    {
                        SetField(590000021, 39.0);
                    }

                    // 590000022 is derived from 590000020 and the rate in percent, hence the
                    // division by 100. 590000026 then sets 022 and 024 against 023 and 025, so 022
                    // must be written first.
                    ConstMultiply(590000022, 590000020, GetField(590000021) / 100.0);
                    SetField(590000026, CTMath.PosValue(SumFields(590000022, 590000024) - SumFields(590000023, 590000025)));
                    // When 590000035 is checked, 590000029 is forced to 0 whatever the inputs are.
                    // Other branches apply the same rule to 590000015, and case 590000035
                    // recomputes both when the box is cleared.
                    if (IsXSet(590000035))
                    {
                        SetField(590000029, 0);
                    }
                    else
                    {
                        SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
                    }
                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));

                    // 590000047 is 590000045 times the percentage in 590000046. For example, 045 =
                    // 2000 and 046 = 25 give 2000 * 25 / 100 = 500.
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000010:
                case 590000011:
                case 590000012:
                    // 590000012 is derived from 010 and 011 and then feeds both 015 and 040, so it
                    // is written before either.
                    SetField(590000012, CTMath.PosValue(GetField(590000010) - GetField(590000011)));

                    if (IsXSet(590000035))
                    {
                        SetField(590000015, 0);
                    }
                    else
                    {
                        SetField(590000015, CTMath.PosValue(GetField(590000012) + GetField(590000013) - GetField(590000014) - GetField(590000016)));
                    }
                    SetField(590000040, CTMath.MaxValue(GetField(590000012), GetField(590000026)));
                    SetField(590000042, GetField(590000040) * GetField(590000041) / 100.0);

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));

                    break;

                case 590000013:
                case 590000014:
                case 590000015:
                case 590000016:
                case 590000017:
                case 590000018:
                    // 590000016 is the plain difference of 017 and 018, with no PosValue. It is
                    // updated before 015 because 015 subtracts it.
                    SetField(590000016, GetField(590000017) - GetField(590000018));

                    if (IsXSet(590000035))
                    {
                        SetField(590000015, 0);
                    }
                    else
                    {
                        SetField(590000015, CTMath.PosValue(GetField(590000012) + GetField(590000013) - GetField(590000014) - GetField(590000016)));
                    }

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000020:
                case 590000021:
                case 590000022:
                    ConstMultiply(590000022, 590000020, GetField(590000021) / 100.0);
                    SetField(590000026, CTMath.PosValue(SumFields(590000022, 590000024) - SumFields(590000023, 590000025)));
                    if (IsXSet(590000035))
                    {
                        SetField(590000029, 0);
                    }
                    else
                    {
                        SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
                    }

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000023:
                case 590000024:
                case 590000025:
                case 590000026:
                    SetField(590000026, CTMath.PosValue(SumFields(590000022, 590000024) - SumFields(590000023, 590000025)));
                    if (IsXSet(590000035))
                    {
                        SetField(590000029, 0);
                    }
                    else
                    {
                        SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
                    }
                    SetField(590000040, CTMath.MaxValue(GetField(590000012), GetField(590000026)));
                    SetField(590000042, GetField(590000040) * GetField(590000041) / 100.0);

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000027:
                case 590000028:
                case 590000029:
                case 590000032:
                case 590000033:
                case 590000034:
                    // 590000032 is refreshed before 590000029 because 029 subtracts it.
                    SetField(590000032, CTMath.PosValue(GetField(590000033) - GetField(590000034)));
                    if (IsXSet(590000035))
                    {
                        SetField(590000029, 0);
                    }
                    else
                    {
                        SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
                    }

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000035:
                    if (IsXSet(590000035))
                    {
                        SetField(590000015, 0);
                        SetField(590000029, 0);
                    }
                    else
                    {
                        SetField(590000015, CTMath.PosValue(GetField(590000012) + GetField(590000013) - GetField(590000014) - GetField(590000016)));
                        SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
                    }

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000040:
                case 590000041:
                case 590000045:
                    // A percentage above 100 entered in 590000041 is stored as 100 before use. For
                    // example, 120 becomes 100, so 042 then equals 040.
                    if (controlNo == 590000041)
                    {
                        if (GetField(590000041) > 100)
                        {
                            SetField(590000041, 100);
                        }
                    }
                    SetField(590000040, CTMath.MaxValue(GetField(590000012), GetField(590000026)));
                    SetField(590000042, GetField(590000040) * GetField(590000041) / 100.0);

                    SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000042:
                case 590000046:
                    // The same cap applies to 590000046. A value such as 150 becomes 100, and 047
                    // then equals 045.
                    if (controlNo == 590000046)
                    {
                        if (GetField(590000046) > 100)
                        {
                            SetField(590000046, 100);
                        }
                    }
                    // Only the two products are recomputed here, since 040 and 045 do not depend
                    // on the percentages.
                    SetField(590000042, GetField(590000040) * GetField(590000041) / 100.0);
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                case 590000047:
                    SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

                    break;

                default:
                    break;
            }

            // HiddenFields runs after every control, including ones no case matches. The scaled
            // copies and the sum into form 185 therefore follow each edit.
            HiddenFields();

            if (oldField40 != GetField(590000040) || oldField45 != GetField(590000045))
            {
                // Edits that reach neither 040 nor 045 leave form 585 untouched.
                SumLinkedForms(585, 590);
            }

            return 0;
        }

        /// <summary>
        /// Processes the right mouse button down.
        /// </summary>
        /// <param name="controlNo">The control no.</param>
        /// <param name="choice">The choice: 1 - Show forms, 2 - Goto next form, 3 - Goto previous form</param>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The base click handling runs before the popup choice is acted on.
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 590000901:
                    // With "BRE/BN6", choice 1 opens the form named by the first part and targets
                    // control 185000001. Any other choice uses the second part and control
                    // 585000001.
                    string[] hyperlinkText = GetHyperlinkText(controlNo).Split('/');
                    long controlNoToClick = 0;
                    long formNoToShow = 0;
                    if (choice == 1)
                    {
                        controlNoToClick = 185000001;
                        formNoToShow = GetFormNoFromHyperlinkText(hyperlinkText[0]);
                    }
                    else
                    {
                        controlNoToClick = 585000001;
                        formNoToShow = GetFormNoFromHyperlinkText(hyperlinkText[1]);
                    }
                    // The default target is the first free instance number of the chosen form. It
                    // is used as is when that form does not exist yet or is a main form.
                    long multNoToShow = GetFirstFreeMultNoInForm(formNoToShow);

                    Form form = FormModel.GetForm(FormNo, MultNo);
                    bool formExist = FormExist(formNoToShow);
                    if (formExist)
                    {
                        // For an existing non-main form, the instance linked to this form is shown
                        // if there is one. Otherwise, when the form allows several instances and
                        // its first free number is above 1, the first existing instance is shown
                        // rather than the free number.
                        if (!(ApplicationInfo.FormInfo.IsMainForm(formNoToShow)))
                        {
                            if (FormModel.GetFirstFormLinkedToForm(formNoToShow, form) != null)
                            {
                                multNoToShow = FormModel.GetFirstFormLinkedToForm(formNoToShow, form).MultNo;
                            }
                            else if (ApplicationInfo.FormInfo.IsMultiple(formNoToShow) && multNoToShow > 1)
                            {
                                multNoToShow = GetFirstMultNoInForm(formNoToShow);
                            }
                        }
                    }

                    // The control number is converted to a field number before ShowForm, which
                    // receives the form, that field and the chosen instance.
                    WinSkattMainClass.WinSkattMain.Instance.ShowForm(formNoToShow, 0, CoreMainForm.MainForm.ControlNoToFieldNo(controlNoToClick), multNoToShow);

                    break;

                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Fills the hidden 1xx fields with copies of the visible amounts scaled by a percentage.
        /// The 010 to 012 and 020, 022 to 026 amounts use 590000041, and the 013 to 016 and 027 to
        /// 029, 032 amounts use 590000046. For example, 010 = 1000 and 041 = 40 give 590000110 =
        /// 1000 * (40 / 100.0) = 400. It ends by summing into form 185, so SumAll and every
        /// ProcessControl call also update that form.
        /// </summary>
        public void HiddenFields()
        {
            SetField(590000110, GetField(590000010) * (GetField(590000041) / 100.0));
            SetField(590000111, GetField(590000011) * (GetField(590000041) / 100.0));
            SetField(590000112, GetField(590000012) * (GetField(590000041) / 100.0));

            SetField(590000113, GetField(590000013) * (GetField(590000046) / 100.0));
            SetField(590000114, GetField(590000014) * (GetField(590000046) / 100.0));
            SetField(590000115, GetField(590000015) * (GetField(590000046) / 100.0));

            // 590000016 is recomputed here so its scaled copy 590000116 matches 017 minus 018,
            // whatever the caller refreshed.
            SetField(590000016, GetField(590000017) - GetField(590000018));
            SetField(590000116, GetField(590000016) * (GetField(590000046) / 100.0));

            // The two notice texts are written only when 590000232 is nonzero. This method never
            // clears them.
            if (GetField(590000232) != 0)
            {
                SetField(590000236, @"Förra året justerades det utgående värdet.");
                SetField(590000237, @"Kontrollera dina ingående värden");
            }
            SetField(590000120, GetField(590000020) * (GetField(590000041) / 100.0));
            SetField(590000122, GetField(590000022) * (GetField(590000041) / 100.0));
            SetField(590000123, GetField(590000023) * (GetField(590000041) / 100.0));
            SetField(590000124, GetField(590000024) * (GetField(590000041) / 100.0));
            SetField(590000125, GetField(590000025) * (GetField(590000041) / 100.0));
            SetField(590000126, GetField(590000026) * (GetField(590000041) / 100.0));

            SetField(590000127, GetField(590000027) * (GetField(590000046) / 100.0));
            SetField(590000128, GetField(590000028) * (GetField(590000046) / 100.0));
            SetField(590000132, GetField(590000032) * (GetField(590000046) / 100.0));
            SetField(590000129, GetField(590000029) * (GetField(590000046) / 100.0));
            // Form 185 is summed after all scaled copies are written, so it receives the final
            // values.
            SumLinkedForms(185, 590);
        }

        /// <summary>
        /// Sums all
        /// </summary>
        public override void SumAll()
        {
            // Full recalculation in dependency order: 012 and 015, then 022, 026 and 029, and last
            // 040/042 and 045/047. Each 035 test zeroes its total exactly as in ProcessControl.
            SetField(590000012, CTMath.PosValue(GetField(590000010) - GetField(590000011)));
            if (IsXSet(590000035))
            {
                SetField(590000015, 0);
            }
            else
            {
                SetField(590000015, CTMath.PosValue(GetField(590000012) + GetField(590000013) - GetField(590000014) - GetField(590000016)));
            }
            ConstMultiply(590000022, 590000020, GetField(590000021) / 100.0);
            SetField(590000026, CTMath.PosValue(SumFields(590000022, 590000024) - SumFields(590000023, 590000025)));
            if (IsXSet(590000035))
            {
                SetField(590000029, 0);
            }
            else
            {
                SetField(590000029, CTMath.PosValue(GetField(590000026) + GetField(590000027) - GetField(590000028) - GetField(590000032)));
            }

            SetField(590000040, CTMath.MaxValue(GetField(590000012), GetField(590000026)));
            SetField(590000042, GetField(590000040) * GetField(590000041) / 100.0);

            SetField(590000045, CTMath.MaxValue(GetField(590000015), GetField(590000029)));
            SetField(590000047, GetField(590000045) * GetField(590000046) / 100.0);

            // When 590000135 is checked, a notice text is put in 590000235. It is not cleared when
            // the box is unchecked.
            if (IsXSet(590000135))
            {
                SetField(590000235, @"Förra året såldes denna fastighet. Ta bort bilagan manuellt");
            }

            // HiddenFields comes last, so the scaled copies use the final amounts and form 185
            // receives them.
            HiddenFields();
        }
    }
}
