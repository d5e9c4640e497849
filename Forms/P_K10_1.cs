/*
 * Prepares and handles page 1 of the 205 fields on top of P_K10. Preparation sets 205000015 from
 * one or both of two fields according to two check boxes, and loads basic data through
 * GrunddataK10 when the page is still empty. It then calls SumAll, and enables the two links to
 * form 102 only when the main form is 102 or 0. Edits lead to validation messages, UpdatePage1 or
 * SumAll, and link clicks open form 102 at a chosen field.
 */
using System;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreMainForm;
using WinSkattMainClass;
using CoreTableModel;
using CoreSharedResources.Dialogs;
using CoreInfo;
using CoreWarningManager;
using CoreCommonTypes;
using System.Windows.Controls;
using System.Windows;

namespace Forms
{
    public class P_K10_1 : P_K10
    {
        #region Constructor
        public P_K10_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region PreProcessForm
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Control 205000024 is locked on every pass.
            SetReadOnlyOnControl(205000024, true, true);
            #region InitFormValues
            // Runs unless both boxes are checked. For example, with neither box checked, 205000901
            // = 120 and 205005902 = 150 give 150; one checked box picks its own field instead.
            // Every branch ends by marking both boxes.
            if (!IsXSet(205000917) || !IsXSet(205005918))
            {
                if (IsXSet(205000917))
                {
                    SetField(205000015, GetField(205000901));
                    SetCheckBoxStatus(205000917, true);
                    SetCheckBoxStatus(205005918, true);
                }
                else if (IsXSet(205005918))
                {
                    SetField(205000015, GetField(205005902));
                    SetCheckBoxStatus(205000917, true);
                    SetCheckBoxStatus(205005918, true);
                }
                else
                {
                    SetField(205000015, CTMath.MaxValue(GetField(205000901), GetField(205005902)));
                    SetCheckBoxStatus(205000917, true);
                    SetCheckBoxStatus(205005918, true);
                }
            }
            #endregion

            #region IsFarProcess & K10_GrunddataK10
            // Basic data is loaded only outside IsFarProcess and only while all four fields are 0,
            // so figures already on the page are not replaced.
            if (!IsFarProcess)
            {
                if (GetField(205000907) == 0 && GetField(205000905) == 0 &&
                    GetField(205000015) == 0 && GetField(205000306) == 0)
                {
                    GrunddataK10();
                }
            }
            #endregion

            #region SumAll()
            SumAll();
            #endregion

            // A main form of 0 is treated like 102.
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 205000902, 205000903);
                SetHyperlinkText(205000902, "22");
                SetHyperlinkText(205000903, "50");
            }
            else
            {
                EnableControls(false, 205000902, 205000903);
            }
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

        #region ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 205000006:
                    #region Person- eller organisationsnummer
                    // A value accepted by WinSkattForm.IsBolag goes to CheckPersonNumber; any
                    // other value only triggers a warning message. Warnings are refreshed in both
                    // cases.
                    if (WinSkattForm.IsBolag(GetXField(controlNo)))
                    {
                        CheckPersonNumber(controlNo, 0);
                    }
                    else
                    {
                        QuickMessage.Show("Organisationsnumret är inte korrekt", "BL Skatt 2013.5.107", QuickMessage.Type.ok, QuickMessage.Image.warning, false, "");
                    }
                    
                    WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;
                    #endregion

                case 205000002:
                    #region Innehavsdatum
                    CheckDate(controlNo, 0);
                    break;
                    #endregion

                case 205000007:
                case 205000008:
                    #region Civilståndet ändrat under året
                    ToggleCheckBoxStatus(controlNo, 205000007, 205000008);
                    WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;
                    #endregion

                case 205000010:
                case 205000011:
                    #region Antalet aktier
                    //Innehav
                    if (!EmptyField(205000011) && GetField(205000010) > GetField(205000011))
                    {
                        QuickMessage.Show("Antalet ägda aktier överstiger totala antalet aktier", "BL Skatt 2013.5.107", QuickMessage.Type.ok, QuickMessage.Image.warning, false, "");
                    }
                    
                    UpdatePage1();
                    break;
                    #endregion

                case 205000020:
                    UpdatePage1();
                    break;

                case 205000015:
                case 205000021:
                case 205000024:
                case 205000026:
                case 205000905:
                case 205000907:
                    SumAll();
                    break;
                default:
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
            ProcessButtonClicked(controlNo);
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
            // The base ProcessLeftButtonClicked is not called here. Each link opens page 1 of form
            // 102 at its own field.
            switch (controlNo)
            {
                case 205000902:
                case 205000903:
                    long fieldNo = 0;

                    if (controlNo == 205000902)
                        fieldNo = 102000029;
                    else
                        fieldNo = 102000040;

                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(fieldNo), 1);
                    break;
            }
            return 0;
        }
        #endregion
    }
}
