/*
 * Worksheet that computes a pension fee from business income and pushes the result into the
 * declaration. PreProcessForm locks or unlocks inputs and links depending on which forms exist and
 * which main form is active, then recalculates. ProcessControl sends each edited control to a date
 * check, a checkbox toggle, a percent check or a plain recalculation. ProcessLeftButtonClicked
 * opens the form behind a hyperlink and, for most links, ties that form to this worksheet. All
 * methods share state only through the form's fields, and SumAll is the single place where derived
 * values are written.
 */
using CoreTableModel;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreConversionManager;
using CoreEventManager;
using CoreFormModel;
using CoreFormMode;
using CoreImportExport;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CorePrintEngine;
using CoreWarningManager;
using CoreUtilities;
using Forms;
using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// Worksheet for general pension fees, computed from business income and passed on to the
    /// declaration.
    /// </summary>
    public class P_K8_1 : WinSkattFormWorksheet
    {
        public P_K8_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // If any form 135 exists, the two fields are locked as entered from there, regardless
            // of which instance links here.
            bool form135Exists = (WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(135) != 0);

            if (form135Exists)
            {
                SetReadOnlyOnControls(true, true, 245000042, 245000044);
            }
            else
            {
                SetReadOnlyOnControls(false, false, 245000042, 245000044);
            }

            // The recalculation runs after the locks are set, so the lock state of 245000038 and
            // 245000034 is refreshed from the current link to form 181 every time the form is
            // prepared.
            SumAll();

            #region NE

            // The links to NE and form 75 are enabled only under main form 102; the RK link stays
            // disabled in every case.
            if (GetMainForm() == 102)
            {
                EnableControl(245000902, true);//NE
                EnableControl(245000901, true);

                EnableControl(245000903, false);//RK

                // These texts are read back by ProcessLeftButtonClicked through GetHyperlinkText,
                // and under other main forms none of them is set here.
                SetHyperlinkText(245000900, "2197");
                SetHyperlinkText(245000902, "NE");
                SetHyperlinkText(245000901, "75");
                SetHyperlinkText(245000903, "88");
            }
            else
            {
                EnableControl(245000902, false);//NE
                EnableControl(245000901, false);
                EnableControl(245000903, false);//RK
            }

            // This check is independent of the one above, so under main form 102 the 2197 link is
            // enabled, while under 135 it is disabled.
            if (GetMainForm() != 135)
            {
                EnableControl(245000900, true);
            }
            else
            {
                EnableControl(245000900, false);
            }

            #endregion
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

            switch (controlNo)
            {
                case 245000020:
                    // This control only refreshes the warnings for this instance and does not
                    // recalculate.
                    WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;
                case 245000012:
                case 245000021:
                case 245000024:
                    CheckDate(controlNo);
                    break;
                case 245000022:
                case 245000023:
                    // Both boxes go to the same helper with the same pair, so only the first
                    // argument tells it which box changed.
                    ToggleCheckBoxStatusX(controlNo, 245000022, 245000023);
                    break;
                case 245000030:
                case 245000031:
                case 245000032:
                case 245000033:
                case 245000034:
                case 245000035:
                case 245000036:
                case 245000038:
                case 245000040:
                    // All these inputs check 245000040 as the percentage field, whichever control
                    // changed.
                    CheckPercent(245000040);
                    SumAll();
                    break;
                // Unlike the income inputs, these two fields trigger a recalculation without the
                // percent check.
                case 245000042:
                    SumAll();
                    break;
                case 245000044:
                    SumAll();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            #region Popupknappar/HyperLänkar
            switch (controlNo)
            {
                case 245000900:
                case 245000901:
                case 245000902:
                case 245000903:
                    // The text is read before the inner switch, and the 901 and 903 links
                    // overwrite it with P_1, so their displayed texts 75 and 88 never decide which
                    // form opens.
                    string linkText = GetHyperlinkText(controlNo);
                    // The form is opened with focus on the field that belongs to this control
                    // number, converted at the ShowForm call.
                    long helpControlNo = 0;
                    bool createNewFormsForward = true;

                    switch (controlNo)
                    {
                        case 245000900:
                            helpControlNo = 181000010;
                            break;

                        case 245000901:
                            linkText = "P_1";
                            // Links into the main form P_1 do not relink it; only newly opened
                            // subforms are tied to this worksheet.
                            createNewFormsForward = false;
                            helpControlNo = 102000052;
                            break;

                        case 245000902:
                            helpControlNo = 187000070;
                            break;

                        case 245000903:
                            linkText = "P_1";
                            createNewFormsForward = false;
                            helpControlNo = 102000067;
                            break;
                    }

                    long formNo = GetFormNoFromHyperlinkText(linkText);
                    // By default a free instance number is used, which opens a new instance.
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    var thisForm = FormModel.GetForm(FormNo, MultNo);

                    bool formExists = FormExist(formNo);

                    // Main forms always keep the free number. For any other existing form, an
                    // instance already linked to this worksheet wins. Failing that, a multiple
                    // form whose free number is above 1 opens its first instance: with a free
                    // number of 3, the first existing instance opens instead of a new third one.
                    if (formExists && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                        {
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                        }
                        else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                            multNo = GetFirstMultNoInForm(formNo);
                    }

                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(helpControlNo), multNo);

                    if (createNewFormsForward)
                    {
                        // The instance is fetched only after ShowForm has opened the number chosen
                        // above.
                        var newForm = FormModel.GetForm(formNo, multNo);
                        // The opened form loses all its previous links, so it belongs only to this
                        // worksheet afterwards.
                        newForm.RemoveAllLinks();
                        newForm.AddLink(thisForm);
                    }

                    break;
            }
            #endregion
            return 0;
        }

        public override void SumAll()
        {
            // The previous results are kept so the declaration is re-summed only when they
            // actually change.
            double rorelseinkomstTjansteTidigare = GetField(245000045);
            double overskjutandeTidigare = GetField(245000048);

            // When linked, both fields take the sums of the form 181 instances tied to this
            // instance number and are locked. When not linked, they only unlock and keep their
            // last values.
            if (IsLinked(245, 181))
            {
                #region Anställning NE
                SetField(245000038, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 245, 181, new long[] { 181000262 }));
                SetField(245000034, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 245, 181, new long[] { 181005293 }));
                SetReadOnlyOnControls(true, true, 245000038, 245000034);
                #endregion
            }
            else
            {
                SetReadOnlyOnControls(false, false, 245000038, 245000034);
            }

            // Example: 100000 income minus 20000 in deductions gives 80000; at a rate of 10
            // percent, 245000041 then becomes 8000.
            SetField(245000037,
                GetField(245000030) -
                GetField(245000031) -
                GetField(245000032) -
                GetField(245000038) - /*Sammanräknas*/
                GetField(245000033) -
                GetField(245000034) + /*Sammanräknas*/
                GetField(245000035) -
                GetField(245000036)
                );

            // The rate is entered as a whole percentage, which is why it is divided by 100.
            SetField(245000041, GetField(245000040) / 100 * GetField(245000037));
            // The amount in 245000042 is added on top of the computed fee before the deduction in
            // 245000044 is applied.
            SetField(245000043, GetField(245000041) + GetField(245000042));

            // For example, a total of 8000 with 3000 in 245000044 gives 5000, while 9000 in
            // 245000044 gives 0 rather than -1000.
            SetField(245000045, CTMath.PosValue(GetField(245000043) - GetField(245000044)));
            // The excess field takes only the magnitude of a negative total; the net field is
            // never below zero.
            SetField(245000048, CTMath.AbsNegValue(GetField(245000043)));

            // Both results are compared with the values read at the start, so an edit that leaves
            // them unchanged does not re-sum the declaration.
            if (
                (GetField(245000045) != rorelseinkomstTjansteTidigare) ||
                (GetField(245000048) != overskjutandeTidigare))
            {
                #region Summa i Deklaration 75
                // Form 137 takes precedence; form 102 is summed only when no form 137 exists.
                if (FormExist(137))
                {
                    SumLinkedForms(137, 245, false);
                    // The return only skips the else branch, since nothing follows the region.
                    return;
                }
                else if (FormExist(102))
                {
                    // This branch is reached only when no form 137 exists; with neither form
                    // present, nothing is summed.
                    SumLinkedForms(102, 245, false);
                }
                #endregion
            }
        }

    }
}
