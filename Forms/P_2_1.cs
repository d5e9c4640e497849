/*
 * Prepares and handles one worksheet page whose fields are numbered 135xxxxxx. PreProcessForm
 * fills fields from application data and from linked forms (595, 194, 604 and 137) and locks the
 * fields it fills, then calls SumAll; ProcessControl and ProcessLeftButtonClicked react to edits
 * and link clicks. When a changed value feeds the tax calculation, the code either flags the open
 * calculation dialog to recompute or calls Skatteberakning.SumAll(false) at once. The order in
 * PreProcessForm matters: GetValuesFromBPBF writes 135000012 and 135000013 before SumAll, and
 * SumAll can then overwrite both from form 137. PrePostProcessForm offers to delete forms that
 * conflict with this one.
 */
using System;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattWarningManager;
using SkatteberakningMain;
using CoreSharedResources;
using CoreTableModel;
using CoreSharedResources.Dialogs;

namespace Forms
{
    /// <summary>
    /// Worksheet page for the 135 fields; the constructor only passes the page and multiple numbers
    /// on to the base.
    /// </summary>
    public class P_2_1 : WinSkattFormWorksheet
    {
        #region Constructor
        public P_2_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region PreProcessForm
        /// <summary>
        /// Runs the base preparation first and returns 0 whatever the base returned.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            
            // The nullable IsDubblaTaxeringsAr maps onto the exclusive pair 135000032/135000033.
            // Null clears both, true marks 032 only, and false marks 033 only.
            if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(135000032, null);
                SetField(135000033, null);
            }
            else
            {
                if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
                {
                    SetField(135000033, null);
                    SetField(135000032, "X");
                }
                else
                {
                    SetField(135000033, "X");
                    SetField(135000032, null);
                }
            }
           

            #region IsUserChangedField
            // The telephone number is copied from the basic info only until the user edits the
            // field. Clearing the flag after SetField keeps it counted as not user-changed, so
            // each pass refreshes it until ProcessControl case 135000106 marks it as changed.
            if (!IsUserChangedField(135000106))
            {
                SetField(135000106, WinSkattMain.Instance.BasInfo.TelephoneNo);
                SetUserChangedField(135000106, false);
            }
            #endregion

            #region IsUserChangedField (perServ)
            // The two period fields move as a pair. They are refilled only if neither was edited,
            // and ProcessControl marks both as changed when either one is edited.
            if (!IsUserChangedField(135000007) && !IsUserChangedField(135000008))
            {
                SetRYearFromBasUppg(135000007, 135000008, GetMultNo());
                SetUserChangedField(135000007, false);
                SetUserChangedField(135000008, false);
            }
            #endregion

            #region Länk till R2
            // While page 1 of form 137 is linked, 135000012 and 135000013 are locked because
            // SumAll may copy them from that form.
            if (FormModel.IsLinkedTo(137, 1, 135, 1))
            {
                SetReadOnlyOnControls(true, true, new long[] { 135000012, 135000013 });
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 135000012, 135000013 });
            }
            #endregion

            #region GetValuesFromIXTEREN
            // Linked values are fetched before SumAll so that the recalculation it triggers works
            // on the updated fields.
            GetValuesFromIXTEREN();
            #endregion

            #region GetValuesFromMOMS
            GetValuesFromMOMS();
            #endregion

            #region GetValuesFromBPBF
            GetValuesFromBPBF();
            #endregion

            #region SetValuesFromBUF_Forms
            SetValuesFromBUF_Forms(135);
            #endregion

            #region SumAll()
            SumAll();
            #endregion

            #region Länkar
            // ProcessLeftButtonClicked turns each of these texts back into a form number through
            // GetFormNoFromHyperlinkText. 135000907 and 135000909 both carry "BUFI" and so open
            // the same form.
            SetHyperlinkText(135000902, "IXTEREN");
            SetHyperlinkText(135000903, "BUFS");
            SetHyperlinkText(135000904, "BUFH");
            SetHyperlinkText(135000905, "BUFL");
            SetHyperlinkText(135000907, "BUFI");
            SetHyperlinkText(135000909, "BUFI");
            SetHyperlinkText(135000908, "BPBF");
            SetHyperlinkText(135000910, "MOMS");

            // Warnings are refreshed only after every field above has been filled, so they reflect
            // the new values.
            WinSkattWarningManager.WinSkattWarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);

            // Kolla om skatteberäkningsrutan ska uppdateras
            #region SkatteBerakningsRuta
            if (WinSkattMain.Instance.SkatteberakningDialogOpen && !IsFarProcess)
            {
                // Update_ComboBoxItems
                Skatteberakning.UpdateComboBoxItems = true;

                // Update_Layout
                Skatteberakning.Update_Layout = true;
            }
            #endregion
            #endregion

            return 0;
        }
        #endregion

        #region PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }
        #endregion

        #region PrePostProcessForm
        /// <summary>
        /// Keeps the base result unless the user declines a deletion, in which case it returns 1.
        /// </summary>
        public override int PrePostProcessForm()
        {
            int retVal = base.PrePostProcessForm();
            // Existing forms 137 or 136 trigger a question. Only the abort answer deletes page 1
            // of both forms and their worksheet tabs, even if only one of them exists; any other
            // answer leaves both forms and makes the method return 1.
            if (FormExist(137, 0) || FormExist(136,0))
            {
                QuickMessage.ReturnValue answer = QuickMessage.Show("Du har lagt upp R2 och/eller 2S i din deklaration. Dessa blanketter måste du plocka bort när du deklarerar en äkta bostadsrättsförening.\nVill du ta bort dem nu?", "", QuickMessage.Type.abortRetryIgnore, QuickMessage.Image.information, false, "");
                if (answer == QuickMessage.ReturnValue.abort)
                {
                    WinSkattMain.Instance.DeleteForm(137, 1);
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(137, 1);
                    WinSkattMain.Instance.DeleteForm(136, 1);
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(136, 1);
                }
                else
                    retVal = 1;
            }

            // Uses the same pattern for forms 410 and 418. With both checks answered by something
            // other than abort, the result is still just 1.
            if (FormExist(410, 0) || FormExist(418, 0))
            {
                QuickMessage.ReturnValue answer = QuickMessage.Show("Du har lagt upp en 4314 och/eller 4314NY i din deklaration. Dessa blanketter måste du plocka bort när du har en INK2.\nVill du ta bort dem nu?", "", QuickMessage.Type.abortRetryIgnore, QuickMessage.Image.information, false, "");
                if (answer == QuickMessage.ReturnValue.abort)
                {
                    WinSkattMain.Instance.DeleteForm(410, 1);
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(410, 1);
                    WinSkattMain.Instance.DeleteForm(418, 1);
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(418, 1);
                }
                else
                    retVal = 1;
            }
            return retVal;
        }
        #endregion

        #region ProcessControl
        /// <summary>
        /// Handles a committed edit on one control after the base handling and always returns 0.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 135000005:
                    #region Person- eller organisationsnummer
                    CheckPersonNumber(controlNo, 0);
                    break;
                    #endregion

                // An edit of either period field marks both as user-changed, which stops
                // PreProcessForm from refilling them. Only the edited field is validated as a
                // date.
                case 135000007:
                case 135000008:
                    SetUserChangedField(135000007, true);
                    SetUserChangedField(135000008, true);
                    CheckDate(controlNo, 0);
                    break;

                case 135000014:
                case 135000015:
                    ToggleCheckBoxStatusX(controlNo, 135000014, 135000015);
                    break;

                // With the calculation dialog open, only the update flag is set and the dialog
                // recomputes later; otherwise the calculation runs now. After either path the
                // warnings for this page are refreshed.
                case 135000021:
                    if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll(false);
                    CoreWarningManager.WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;

                case 135000034:
                    CheckDate(controlNo, 0);
                    break;
                case 135000031:
                    // The field is rewritten through CTMath.PosValue before the calculation is
                    // refreshed.
                    SetField(135000031, CTMath.PosValue(GetField(135000031)));
                    if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll(false);
                    break;

                case 135000032:
                case 135000033:
                    ToggleCheckBoxStatusX(controlNo, 135000032, 135000033);
                    // After the pair is toggled, the current states of both boxes are passed to
                    // DubblaTaxeringsYear.
                    DubblaTaxeringsYear(GetXField(135000032), GetXField(135000033));
                    break;

                case 135000106:
                    // Marks the telephone field as edited so that PreProcessForm stops copying the
                    // basic-info number into it.
                    SetUserChangedField(135000106, true);
                    break;
                case 135000906:
                                     
                    // The lock on 135000012/135000013 follows the link to form 137. When linked,
                    // if 135000906 is checked and no form 604 exists, an information message is
                    // shown and page 1 of form 604 is opened. GetValuesFromBPBF and SumAll then
                    // refill both fields and may change the lock again.
                    if (FormModel.IsLinkedTo(137, 1, 135, 1))
                    {
                        #region Läs in värden från R2
                        SetReadOnlyOnControls(true, true, new long[] { 135000012, 135000013 });

                        if (IsXSet(controlNo) && !FormExist(604, 0))
                        {
                            QuickMessage.Show("Du har på huvudblankett 2 kryssat för att bolaget är ett äkta privatbostadsföretag. Dessa företag beskattas enligt specialla regler. Använd gärna bilaga BPBF för beräkning av resultatet.", "Beskrivning:", QuickMessage.Type.ok, QuickMessage.Image.information, false, "");
                            WinSkattMain.Instance.ShowForm(604, 1);
                        }
                    }
                    else
                    {
                        SetReadOnlyOnControls(false, false, new long[] { 135000012, 135000013 });
                    }
                    GetValuesFromBPBF();
                    SumAll();
                    #endregion
                    break;
                // Plain amount fields only need the tax calculation refreshed, either later
                // through the dialog flag or now.
                case 135000012:
                case 135000013:
                case 135000023:
                case 135000024:
                case 135000027:
                case 135000028:
                case 135000052:
                case 135000062:
                case 135000064:
                case 135000065:
                case 135000072:
                case 135000074:
                case 135000077:
                case 135000082:
                case 135000086:
                case 135000088:
                    if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                    {
                        Skatteberakning.UpdateBerakning = true;
                    }
                    else
                    {
                        Skatteberakning.SumAll(false);
                    }
                    break;

                default:
                    break;
            }
            return 0;
        }
        #endregion

        #region ProcessLeftButtonClicked
        /// <summary>
        /// ProcessLeftButtonClicked - hanterar vänsterklick i blanketten
        /// </summary>
        /// <param name="controlNo">Aktuellt kontrollnummer</param>
        /// <returns></returns>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 135000902:
                case 135000903:
                case 135000904:
                case 135000905:
                case 135000907:
                case 135000908:
                case 135000909:
                case 135000910:
                    // The target form is derived from the link text set in PreProcessForm, not
                    // from the control number.
                    string hyperlinkText = GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;
                    long formNo = GetFormNoFromHyperlinkText(hyperlinkText);
                    // By default the first free multiple of the target form is used. If the form
                    // exists and is not a main form, the multiple already linked to this page is
                    // preferred. Failing that, a multiple form whose free number is above 1 falls
                    // back to its first multiple.
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    CoreFormModel.Form currentForm = FormModel.GetForm(FormNo, MultNo);

                    if (FormExist(formNo, 0) && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, currentForm) != null)
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, currentForm).MultNo;
                        else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                            multNo = GetFirstMultNoInForm(formNo);
                    }

                    // Selects the control to focus in the target form; the two "BUFI" links share
                    // one target.
                    switch (controlNo)
                    {
                        case 135000902:
                            controlNoToShow = 595000002;
                            break;
                        case 135000903:
                            controlNoToShow = 560000004;
                            break;
                        case 135000904:
                            controlNoToShow = 565000004;
                            break;
                        case 135000905:
                            controlNoToShow = 570000004;
                            break;
                        case 135000907:
                        case 135000909:
                            controlNoToShow = 575000004;
                            break;
                        case 135000908:
                            controlNoToShow = 604;
                            break;
                        case 135000910:
                            controlNoToShow = 194000015;
                            break;
                    }

                    // Form 604 is opened without a focus field; every other target is opened at
                    // the field converted from controlNoToShow.
                    if (formNo == 604)
                        WinSkattMain.Instance.ShowForm(formNo, multNo);
                    else
                        WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);

                    // Afterwards the shown form's links are replaced by a single link back to this
                    // page. This happens only if the form can be found after ShowForm.
                    CoreFormModel.Form shownForm = FormModel.GetForm(formNo, multNo);
                    if (shownForm != null)
                    {
                        shownForm.RemoveAllLinks();
                        shownForm.AddLink(currentForm);
                    }
                    break;
            }
            return 0;
        }
        #endregion

        #region ProcessRightMouseButtonDown
        /// <summary>
        /// ProcessRightMouseButtonDown - hanterar högerklick för snabbval i växlingslistan
        /// </summary>
        /// <param name="controlNo">sende</param>
        /// <param name="choice"></param>
        /// <returns></returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-click is handled exactly like a button click on the same control.
            ProcessButtonClicked(controlNo);
            return 0;
        }
        #endregion

        #region GetValuesFromIXTEREN
        /// <summary>
        /// GetValuesFromIXTEREN - Fält hämtas från Utdelningsbilaga
        /// </summary>
        public void GetValuesFromIXTEREN()
        {
            // While form 595 is linked, the four fields it feeds are locked and recomputed;
            // otherwise they are unlocked and keep their current values.
            if (IsLinked(135, 595))
            {
                #region Värden i blanketten läses in från Utdelningsbilaga
                SetReadOnlyOnControls(true, true, new long[] { 135000021, 135000023, 135000024, 135000031 });

                double aktievinst = 0;
                double aktieforlust = 0;
                long multNo;
                double fieldValue;
                // Walks the multiples of form 595 until GetNextMultNoInForm returns 0, counting
                // only those linked to page 1 of this form. Field 595000047 is split by sign. For
                // example, values 500, 0 and 300 add 800 to the gain total, and negative values go
                // through CTMath.AbsNegValue into the loss total.
                for (multNo = GetFirstMultNoInForm(595); multNo != 0; multNo = GetNextMultNoInForm(595, multNo))
                {
                    if (FormModel.IsLinkedTo(595, multNo, 135, 1))
                    {
                        fieldValue = GetField(595000047, multNo);
                        if (fieldValue >= 0)
                        {
                            aktievinst += fieldValue;
                        }
                        else
                        {
                            aktieforlust += CTMath.AbsNegValue(fieldValue);
                        }
                    }
                }
                #region Värden i blanketten sätts
                // These two values come from GetLinkValue and not from the loop over multiples.
                double fieldValueA = GetLinkValue(135, 595, 595000055);
                double fieldValueB = GetLinkValue(135, 595, 595000193);

                SetField(135000021, aktievinst);
                SetField(135000031, aktieforlust);
                SetField(135000023, fieldValueA);
                SetField(135000024, fieldValueB);

                #endregion
                #endregion
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 135000021, 135000023, 135000024, 135000031 });
            }
        }
        #endregion
        #region GetValuesFromMOMS
        /// <summary>
        /// GetValuesFromMOMS - Fält hämtas från Momsbilaga i sammanställningsform
        /// </summary>
        public void GetValuesFromMOMS()
        {
            if (IsLinked(135, 194))
            {
                #region Värden i formuläret hämtas 
                SetReadOnlyOnControls(true, true, new long[] { 135000027, 135000028 });
                // The show-zero state of 135000027/135000028 copies that of the source fields on
                // page 1 of form 194. Each value is the sum of its source field over all 194
                // multiples connected to this form.
                bool fieldA = IsShowZero(194000049, 1);
                bool fieldB = IsShowZero(194000100, 1);


                if (fieldA)
                {
                    SetShowZero(true, new long[] { 135000027 });
                }
                else
                {
                    SetShowZero(false, new long[] { 135000027 });
                }

                if (fieldB)
                {
                    SetShowZero(true, new long[] { 135000028 });
                }
                else
                {
                    SetShowZero(false, new long[] { 135000028 });
                }
                SetField(135000027, SumFieldsOnAllConnectedMultiples(135, 194, 194000049));
                SetField(135000028, SumFieldsOnAllConnectedMultiples(135, 194, 194000100));
                #endregion
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 135000027, 135000028 });
            }
        }
        #endregion

        #region GetValuesFromBPBF
        public void GetValuesFromBPBF()
        {
            bool haveBpbf = false;
            double fieldValueFrom604_230 = 0;
            double fieldValueFrom604_320 = 0;

            // Sums 604000030 and 604000031 over the 604 multiples linked to this page's multiple;
            // haveBpbf records whether any were found.
            for (long multNo = GetFirstMultNoInForm(604); multNo != 0; multNo = GetNextMultNoInForm(604, multNo))
            {
                if (FormModel.IsLinkedTo(604, multNo, 135, GetMultNo()))
                {
                    haveBpbf = true;
                    fieldValueFrom604_230 += GetField(604000030, multNo);
                    fieldValueFrom604_320 += GetField(604000031, multNo);
                }
            }

            #region Värden från BPBF sätts
            // Because && binds tighter than ||, this block runs when 135000906 is checked and a
            // linked 604 exists, or when neither form 137 nor 136 exists. In the second case the
            // sums can be 0 without any 604, and 135000012 then shows zero.
            if (IsXSet(135000906) && haveBpbf == true || (!FormExist(137, 0) && !FormExist(136,0)))
            {
                if (fieldValueFrom604_230 == 0 && fieldValueFrom604_320 == 0)
                {
                    SetShowZero(true, new long[] { 135000012 });
                }
                else
                {
                    SetShowZero(false, new long[] { 135000012 });
                }
                SetField(135000012, fieldValueFrom604_230);
                SetField(135000013, fieldValueFrom604_320);

                SetReadOnlyOnControls(true, true, new long[] { 135000012, 135000013 });

            }

            // Worked case: with 135000906 checked, no linked 604, and neither 137 nor 136 present,
            // the block above writes zeros and locks both fields, and this block unlocks them
            // again.
            if (IsXSet(135000906) && haveBpbf == false)
            {
                SetReadOnlyOnControls(false, false, new long[] { 135000012, 135000013 });
            }

            #endregion
        }
        #endregion

        #region SumAll
        public override void SumAll()
        {


            // From page 1 of form 137, the values are copied only while 135000906 is unchecked;
            // the calculation is refreshed in every case.
            if (FormModel.IsLinkedTo(137, 1, 135, 1))
            {
                double fieldValueR2_4 = GetField(137000066 ,1);
                double fieldValueR2_5 = GetField(137000067 ,1);
                
                
                if (!IsXSet(135000906))
                {
                    // A positive 137000066 goes into 135000012; otherwise 012 becomes 0 and is
                    // shown as zero only when both source values are 0. For example, 066 = -50 and
                    // 067 = 20 give 0 with show-zero off.
                    if (fieldValueR2_4 > 0)
                    {
                        SetShowZero(false, new long[] { 135000012 });
                        SetField(135000012, fieldValueR2_4);
                    }
                    else if (fieldValueR2_4 == 0 && fieldValueR2_5 == 0)
                    {
                        SetShowZero(true, new long[] {135000012 });
                        SetField(135000012, 0);
                    }
                    else
                    {
                        SetShowZero(false, new long[] { 135000012 });
                        SetField(135000012, 0);
                    }
                        
                    // In this branch 135000013 always takes 137000067 unchanged, whatever its
                    // sign.
                    SetField(135000013, GetField(137000067, 1));
                    
                }

            }
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                Skatteberakning.UpdateBerakning = true;
            else
                Skatteberakning.SumAll(false);
        }
        #endregion
    }
}
