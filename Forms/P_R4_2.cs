/*
 * Runs page 2 of P_R4 in the same way as page 1. When the page opens it writes the person number
 * into 141005020, fixes the hyperlink text and sets the X pair 141005010/141005011 from the
 * nullable IsDubblaTaxeringsAr flag. It then runs the shared SumAll. Edits to controls other than
 * the pair rerun UpdatePage2, which also re-sums form 209 when that form exists. Clicking the
 * hyperlink opens the form named by its text at field 209000010.
 */
#region

using CoreCommonTypes;
using CoreInfo;
using CoreMainForm;
using WinSkattInfo;
using WinSkattMainClass;

#endregion

namespace Forms
{
    /// <summary>
    ///     FenraRex
    /// </summary>
    public class P_R4_2 : P_R4
    {
        public P_R4_2(long pageNo,
            long multNo) : base(pageNo,
                                multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetField(141005020,
                     WinSkattMain.Instance.BasInfo.PersonNo);
            // GetFormNoFromHyperlinkText turns this text back into a form number when the link is
            // clicked.
            SetHyperlinkText(141005900,
                             "4S");

            // There are three states: null clears both boxes, true ticks only 141005010, and false
            // ticks only 141005011.
            if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(141005010,
                         null);
                SetField(141005011,
                         null);
            }
            else
            {
                if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.GetValueOrDefault())
                {
                    if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
                    {
                        SetField(141005011,
                                 null);
                        SetField(141005010,
                                 "X");
                    }
                }
                else
                {
                    SetField(141005011,
                             "X");
                    SetField(141005010,
                             null);
                }
            }

            SumAll();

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
                case 141005010:
                case 141005011:
                    ToggleCheckBoxStatusX(controlNo,
                                          141005010,
                                          141005011);
                    break;

                // Any control other than the check box pair reruns the page-2 totals and the
                // re-summing of form 209.
                default:
                    UpdatePage2();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo,
            long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                // Unlike P_N3B_1, this page does not relink the opened copy, so that copy's
                // existing links are left as they are.
                case 141005900:
                    string hyperLinkText = GetHyperlinkText(controlNo);
                    const long idNoToOpen = 209000010;

                    long formNo = GetFormNoFromHyperlinkText(hyperLinkText);
                    // The first free copy is the default. For an existing form that is not a main
                    // form, a copy already linked to this page replaces it.
                    long multNo = GetFirstFreeMultNoInForm(formNo);

                    CoreFormModel.Form fromForm = FormModel.GetForm(FormNo,
                                                                    MultNo);

                    bool formExist = base.FormExist(formNo);

                    if (formExist && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, fromForm) !=
                            null)
                        {
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo,
                                                                        fromForm).
                                MultNo;
                        }
                        else if (ApplicationInfo.FormInfo.IsMultiple(formNo))
                        {
                            // No form is already linked and the form el multiple,
                            // remove gap fix by choosing the first free multNo,
                            // that is higher than 1 
                            if (multNo > 1)
                            {
                                // For a multiple form with no linked copy, a free number above 1
                                // is replaced by the first multiple number in use.
                                multNo = GetFirstMultNoInForm(formNo);
                            }
                        }
                    }

                    // The fixed control number 209000010 is converted to a field number, and
                    // ShowForm receives it together with the chosen copy.
                    WinSkattMain.Instance.ShowForm(formNo,
                                                   0,
                                                   MainForm.ControlNoToFieldNo(idNoToOpen),
                                                   multNo);

                    break;
            }
            return 0;
        }
    }
}
