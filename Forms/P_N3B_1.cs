/*
 * Runs one worksheet page, with its totals recomputed from the current field values whenever the
 * page opens or a relevant control changes. PreProcessForm sets a pair of X check boxes from the
 * nullable IsDubblaTaxeringsAr flag, defaults the year fields, pulls values from linked forms and
 * runs SumAll. It then sets two hyperlinks according to the main form number. ProcessControl
 * validates each edited control and usually calls SumAll again. SumAll builds the result field
 * 197000013, caps 197000022 at 25 % of it, and splits signed results into field pairs.
 * ProcessLeftButtonClicked opens the form named by a hyperlink and reuses a copy already linked to
 * this page.
 */
#region

using System.Collections.Generic;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreInfo;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using WinSkattInfo;
using WinSkattMainClass;

#endregion

namespace Forms
{
    /// <summary>
    ///     FenraRex
    /// </summary>
    public class P_N3B_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// multNo is kept by the base class and read back as MultNo, which picks the year defaults
        /// and the linked copies this instance works with.
        /// </summary>
        public P_N3B_1(long pageNo,
            long multNo) : base(pageNo,
                                multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The nullable flag gives three states: null clears both boxes, true ticks only
            // 197000040, and false ticks only 197000041. At most one of the two ever holds "X"
            // after preprocessing.
            if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(197000040,
                         null);
                SetField(197000041,
                         null);
            }
            else
            {
                if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.GetValueOrDefault())
                {
                    if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
                    {
                        SetField(197000041,
                                 null);
                        SetField(197000040,
                                 "X");
                    }
                }
                else
                {
                    SetField(197000041,
                             "X");
                    SetField(197000040,
                             null);
                }
            }

            // Year fields are defaulted from the basic data only while neither has been edited by
            // the user. ProcessControl keeps these user-changed flags, so a year the user typed is
            // not overwritten when the page is reopened.
            if (!IsUserChangedField(197000008) && !IsUserChangedField(197000009))
            {
                SetRYearFromBasUppg(197000008,
                                    197000009,
                                    MultNo);
            }

            // This runs after any defaulting, so it sees the final year values.
            SetIfKalenderAr(197000008,
                            197000009,
                            MultNo);
            // SumAll calls GetValuesFromN4 again, but GetValuesFromBAAHB runs only here. Fields
            // 197000016 and 197000017 are therefore refreshed from form 548 only during
            // preprocessing.
            GetValuesFromBAAHB();
            GetValuesFromN4();

            SumAll();

            // The text is fixed here and turned back into a form number by
            // GetFormNoFromHyperlinkText when the link is clicked.
            SetHyperlinkText(197000901,
                             "N4");
            if (GetMainForm() != 140)
            {
                EnableControl(197000901,
                              true);
            }
            else
            {
                EnableControl(197000901,
                              false);
            }
            
            // The link is enabled first and disabled only in the default branch. It is clickable
            // when the main form is 102, 135 or 140, and each of these gets its own link text.
            EnableControl(197000900,
                          true);
            switch (GetMainForm())
            {
                case 102:

                    SetHyperlinkText(197000900,
                             "K13");
                    
                    break;

                case 135:

                    SetHyperlinkText(197000900,
                             "INK2");
                    
                    break;

                case 140:

                    SetHyperlinkText(197000900,
                             "4S");

                    break;

                default:

                    EnableControl(197000900,
                                  false);
                    break;
            }


            // The single menu item is built by ProcessDynamicContextPopUpMenuItems and applied in
            // ProcessRightMouseButtonDown.
            InitializePopupMenu(197000022);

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

            // Each edited control is routed to validation, a recalculation or both. Controls not
            // listed get only the base processing.
            switch (controlNo)
            {
                case 197000004:
                    CheckPersonNumber(controlNo);
                    break;

                case 197000005:
                    CheckDate(controlNo);
                    break;

                // ToggleCheckBoxStatusX makes the two boxes act as a radio pair. SetIfKalenderAr
                // and SumAll then run again with the new state.
                case 197000006:
                case 197000007:
                    ToggleCheckBoxStatusX(controlNo,
                                          197000006,
                                          197000007);
                    SetIfKalenderAr(197000008,
                                    197000009,
                                    MultNo);
                    SumAll();
                    break;

                // Clearing a year field resets its user-changed flag. Once both year fields are
                // cleared, the defaults from the basic data come back. While either field holds a
                // user value, only SetIfKalenderAr runs.
                case 197000008:
                case 197000009:
                    CheckRYear(controlNo,
                               197000009);

                    if (EmptyField(controlNo))
                    {
                        SetUserChangedField(controlNo,
                                            false);
                    }
                    else
                    {
                        SetUserChangedField(controlNo,
                                            true);
                    }
                    if (!IsUserChangedField(197000008) && !IsUserChangedField(197000009))
                    {

                        SetRYearFromBasUppg(197000008,
                                            197000009,
                                            MultNo);
                    }
                    else
                    {
                        SetIfKalenderAr(197000008,
                                        197000009,
                                        MultNo);
                    }
                    
                    break;

                // These boxes get the same radio-pair handling as 197000006/197000007. GetXField
                // reads back both resulting states for DubblaTaxeringsYear before the totals are
                // redone.
                case 197000040:
                case 197000041:
                    ToggleCheckBoxStatusX(controlNo,
                                          197000040,
                                          197000041);
                    DubblaTaxeringsYear(GetXField(197000040),
                                        GetXField(197000041));
                    SumAll();
                    break;
              
                // These inputs feed SumAll, and any edit triggers a full recalculation. This
                // includes 197000022, so a value over the cap is caught as soon as it is entered.
                case 197000010:
                case 197000011:
                case 197000013:
                case 197000014:
                case 197000015:
                case 197000016:
                case 197000017:
                case 197000018:
                case 197000019:
                case 197000020:
                case 197000022:
                case 197000023:
                case 197000027:
                case 197000028:
                case 197000029:
                case 197000031:
                case 197000032:
                case 197000033:
                case 197000035:
                case 197000037:
                case 197000038:
                case 197000039:
                    SumAll();
                    break;

            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Only the two hyperlink controls are handled; clicks on any other control go only to
            // the base.
            if (controlNo == 197000901 || controlNo == 197000900)
            {
                string hyperLinkText = GetHyperlinkText(controlNo);
                long idNoToOpen = 0;

                // selfLink stays true for 197000901, and then the opened copy is relinked to this
                // page after it is shown. The three main-form cases of 197000900 set it to false.
                bool selfLink = true;

                switch (controlNo)
                {
                    case 197000901:

                        idNoToOpen = 250000016;
                        break;

                    case 197000900:

                        switch (GetMainForm())
                        {
                            case 102:

                                idNoToOpen = 227000004;
                                selfLink = false;
                                break;

                            case 135:

                                // Only the last character of the link text is kept, so "INK2"
                                // becomes "2" before it is turned into a form number.
                                hyperLinkText = hyperLinkText.Substring(hyperLinkText.Length - 1, 1);
                                idNoToOpen = 135000001;
                                selfLink = false;
                                break;

                            case 140:

                                idNoToOpen = 209000035;
                                selfLink = false;
                                break;
                        }

                        break;
                }

                // The first free copy of the target form is the default target. It is replaced
                // below when a suitable existing copy is found.
                long formNo = GetFormNoFromHyperlinkText(hyperLinkText);
                long multNo = GetFirstFreeMultNoInForm(formNo);

                // fromForm is the current page's form. It is used both to look up existing links
                // and as the link source when relinking.
                CoreFormModel.Form fromForm = FormModel.GetForm(FormNo, MultNo);

                bool formExist = FormExist(formNo);

                // Main forms and forms that do not exist yet keep the first free multiple number.
                if (formExist && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                {
                    if (FormModel.GetFirstFormLinkedToForm(formNo, fromForm) != null)
                    {
                        // An existing link takes precedence, so repeated clicks reopen the same
                        // linked copy.
                        multNo = FormModel.GetFirstFormLinkedToForm(formNo,
                                                                    fromForm).MultNo;
                    }
                    else if (ApplicationInfo.FormInfo.IsMultiple(formNo))
                    {
                        // No form is already linked and the form el multiple,
                        // remove gap fix by choosing the first free multNo,
                        // that is higher than 1 
                        if (multNo > 1)
                        {
                            multNo = GetFirstMultNoInForm(formNo);
                        }
                    }
                }

                // The control number in idNoToOpen is converted to a field number before it is
                // passed to ShowForm together with the chosen copy.
                WinSkattMain.Instance.ShowForm(formNo,
                                               0,
                                               MainForm.ControlNoToFieldNo(idNoToOpen),
                                               multNo);

                if (selfLink)
                {
                    CoreFormModel.Form toForm = FormModel.GetForm(formNo,
                                                    multNo);

                    // All links on the opened copy are dropped first, so afterwards it is linked
                    // only to this page.
                    toForm.RemoveAllLinks();
                    toForm.AddLink(fromForm);
                }
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo,
            long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                // The menu item writes the capped value, which is 25 % of PosValue of 197000013,
                // rounded. If that value is 40 000, the field gets 10 000. SumAll is not called
                // here.
                case 197000022:

                    SetField(197000022,
                             CTMath.Round(CTMath.PosValue(GetField(197000013))*0.25));
                    break;

            }


            return 0;
        }

        public override string[] ProcessDynamicContextPopUpMenuItems(
            long controlNo)
        {
            // Null is returned for any other control. The text for 197000022 uses the same formula
            // that ProcessRightMouseButtonDown writes, so the two must be kept in step.
            string[] popUpItems = null;
            if (controlNo == 197000022)
            {
                popUpItems = new[]
                                      {
                                          "Beräkna maximal avsättning (" +
                                          CTMath.Round(
                                              CTMath.PosValue(
                                                  GetField(197000013)) *
                                              0.25) + ")",
                                      };
            }
            return popUpItems;
        }


        public void GetValuesFromN4()
        {
            // While form 197 is linked to form 250, both fields are locked and filled with sums
            // over all connected copies of 250. Without the link they are unlocked, and their
            // current values are left as they are.
            if (IsLinked(197,
                         250))
            {
                SetReadOnlyOnControls(true,
                                      true,
                                      197000014,
                                      197000019);
                SetField(197000014,
                         SumFieldsOnAllConnectedMultiplesFatherMultNo(MultNo,
                                                                      197,
                                                                      250,
                                                                      250000034));
                // This field adds two source fields, 250000112 and 250000152, across those copies.
                SetField(197000019,
                         SumFieldsOnAllConnectedMultiplesFatherMultNo(MultNo,
                                                                      197,
                                                                      250,
                                                                      250000112, 250000152));
            }
            else
            {
                SetReadOnlyOnControls(false,
                                      false,
                                      197000014,
                                      197000019);
            }
        }

        public void GetValuesFromBAAHB()
        {
            if (IsLinked(197,
                         548))
            {
                // f_32 is the sum of two linked fields and becomes 197000016.
                double f_32 = GetLinkValue(197,
                                           548,
                                           548000242) +
                              GetLinkValue(197,
                                           548,
                                           548000444);

                double f_33 = 0;
                // f_33 starts as the smaller of 548000445 and 548000444. For example, 300 and 200
                // give 200, and equal values take 548000445.
                if (GetLinkValue(197,
                                 548,
                                 548000445) <= GetLinkValue(197,
                                                    548,
                                                    548000444))
                {
                    f_33 = GetLinkValue(197,
                                        548,
                                        548000445);
                }
                else if (GetLinkValue(197,
                                      548,
                                      548000445) > GetLinkValue(197,
                                                                    548,
                                                                    548000444))
                {
                    f_33 = GetLinkValue(197,
                                        548,
                                        548000444);
                }

                // This adds two more linked fields and PosValue of the difference 548000251 minus
                // 548000252.
                f_33 += GetLinkValue(197,
                                     548,
                                     548000244) +
                        GetLinkValue(197,
                                     548,
                                     548000253) +
                        CTMath.PosValue(GetLinkValue(197,
                                                     548,
                                                     548000251) -
                                        GetLinkValue(197,
                                                     548,
                                                     548000252));

                SetReadOnlyOnControls(true,
                                      true,
                                      197000016,
                                      197000017);

                SetField(197000016,
                         f_32);

                // The absolute value of f_33 is stored.
                SetField(197000017,
                         CTMath.AbsValue(f_33));
            }
            else
            {
                SetReadOnlyOnControls(false,
                                      false,
                                      197000016,
                                      197000017);
            }
        }

        public override void SumAll()
        {
            double f_18 = 0;

            // The old values of 197000024 and 197000025 are saved before recalculation, so the end
            // of the method can tell whether they changed.
            double f_40 = GetField(197000024);
            double f_41 = GetField(197000025);

            // A link from form 137 locks 197000020 and disables control 197000889. Without that
            // link, both are unlocked and enabled again.
            if (IsLinked(137, 197))
            {
                SetReadOnlyOnControl(197000020,
                                     true,
                                     true);
                EnableControl(197000889,
                              false);
            }
            else
            {
                SetReadOnlyOnControl(197000020,
                                     false,
                                     false);
                EnableControl(197000889,
                              true);
            }
            // N4 values are refreshed before 197000013 is built, because 197000014 and 197000019
            // are part of its sum.
            GetValuesFromN4();

            // The result is the first six fields minus the second six. For example, 50 000 minus
            // 10 000 gives 40 000.
            SetField(197000013,
                     SumFields(197000010,
                               197000015,
                               197000027,
                               197000016,
                               197000019,
                               197000029)
                     - SumFields(197000011,
                                 197000023,
                                 197000028,
                                 197000017,
                                 197000018,
                                 197000014));

            
            // 197000032 adds the positive parts of 197000013 and 197000020. 197000037 below is the
            // mirror that uses AbsNegValue of the same two fields.
            SetField(197000032,
                     CTMath.PosValue(GetField(197000013)) +
                     CTMath.PosValue(GetField(197000020)));


            // The check runs on every SumAll. With 197000013 = 40 000, any value above 10 000
            // shows the error and is reset to 10 000, so the message appears again after any edit
            // while the cap is exceeded.
            if (GetField(197000022) > CTMath.Round(CTMath.PosValue(GetField(197000013))*0.25))
            {
                QuickMessage.Show("Avsättning till periodiseringsfond överstiger 25 % av överskottet.",
                                  QuickMessage.Image.ERROR);

                SetField(197000022,
                         CTMath.Round(CTMath.PosValue(GetField(197000013))*0.25));
            }

            // f_18 is the result after the allocation. For example, 40 000 − 10 000 = 30 000 goes
            // through PosValue into 197000024 and through AbsNegValue into 197000025.
            f_18 = GetField(197000013) -
                   GetField(197000022);

            SetField(197000024,
                     CTMath.PosValue(f_18));
            SetField(197000025,
                     CTMath.AbsNegValue(f_18));


            SetField(197000037,
                     CTMath.AbsNegValue(GetField(197000013)) +
                     CTMath.AbsNegValue(GetField(197000020)));

            // f_38 sums three fields. Subtracting 197000035 and 197000037 gives a second signed
            // result, which f_18 now holds and which is split the same way into 197000038 and
            // 197000039.
            double f_38 = SumFields(197000031,
                                    197000032,
                                    197000033);

            f_18 = f_38 -
                   SumFields(197000035,
                             197000037);
            SetField(197000038,
                     CTMath.PosValue(f_18));
            SetField(197000039,
                     CTMath.AbsNegValue(f_18));

            // When copy 1 of form 135 exists, the whole block from 197000031 to 197000039 is
            // zeroed after being computed above, so the zeros win. The block's input fields are
            // also locked.
            if (FormExist(135,
                          1))
            {
                SetField(197000031,
                         0);
                SetField(197000032,
                         0);
                SetField(197000033,
                         0);
                SetField(197000035,
                         0);
                SetField(197000037,
                         0);
                SetField(197000038,
                         0);
                SetField(197000039,
                         0);

                SetReadOnlyOnControls(true,
                                      true,
                                      197000031,
                                      197000033,
                                      197000035);
            }
            else
            {
                SetReadOnlyOnControls(false,
                                      false,
                                      197000031,
                                      197000033,
                                      197000035);
            }
            // Forms 137, 203 and 209 are re-summed only when 197000024 or 197000025 differs from
            // its value at entry. An edit that leaves both unchanged does not touch those forms.
            if (GetField(197000024) != f_40 ||
                GetField(197000025) != f_41)
            {
                if (FormExist(137))
                {
                    SumLinkedForms(137,
                                   197,
                                   false);
                }

                if (FormExist(203))
                {
                    SumLinkedForms(203,
                                   197,
                                   false);
                }

                if (FormExist(209))
                {
                    SumLinkedForms(209,
                                   197,
                                   false);
                }
            }

        }
    }
}
