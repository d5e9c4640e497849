/*
 * Prepares and handles page 2 of the 205 fields on top of P_K10. Preparation locks one control,
 * calls SumAll, and enables the two links to form 102 only when the main form is 102 or 0. An edit
 * of 205005050 copies its value to other fields and refreshes one or both pages, and link clicks
 * open form 102 at a field.
 */
using CommonWinSkattFunctions;
using CoreMainForm;
using WinSkattMainClass;
using CoreInfo;
using CoreFormModel;
using CoreWarningManager;
using CoreCommonTypes;

namespace Forms
{
    public class P_K10_2 : P_K10
    {
        #region Constructor
        public P_K10_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region PreProcessForm
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Control 205005054 is locked on every pass, before the sums are recalculated.
            SetReadOnlyOnControl(205005054, true, true);
            SumAll();

            // A main form of 0 is treated like 102; otherwise both link controls are disabled.
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 205005900, 205005901);
                SetHyperlinkText(205005900, "22");
                SetHyperlinkText(205005901, "50");
            }
            else
            {
                EnableControls(false, 205005900, 205005901);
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
                // A change of the check box only refreshes page 2.
                case 205005007:
                    UpdatePage2();
                    break;
                case 205005050:
                    {
                        // If 205005007 is checked, the value goes to 205005060, 205000020 and
                        // 205000030, and both pages are updated. If it is unchecked, the field is
                        // marked as user-changed, the value reaches only 205005060, and only page
                        // 2 is updated.
                        if (IsXSet(205005007))
                        {
                            SetField(205005060, GetField(205005050));
                            SetField(205000020, GetField(205005050));
                            // 205000020 was just set, so 205000030 ends up with the same value as
                            // 205005050.
                            SetField(205000030, GetField(205000020));
                            UpdatePage2();
                            UpdatePage1();
                        }
                        else
                        {
                            SetUserChangedField(205005050, true);
                            SetField(205005060, GetField(205005050));
                            UpdatePage2();
                        }
                    }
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
            // The base handler is not called; each link opens page 1 of form 102 at its own field.
            switch (controlNo)
            {
                case 205005900:
                case 205005901:
                    long fieldNo = 0;

                    if (controlNo == 205005900)
                        fieldNo = 102000027;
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
