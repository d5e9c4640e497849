/*
 * Third K10 page. On load it recomputes the totals with the inherited SumAll, then enables or
 * disables three jump links to form 102 depending on the main form. Edits to the name and to the
 * listed inputs rerun UpdatePage3, and the name is flagged as user-changed first. A left click on
 * an enabled link opens form 102 on multiple 1 at a field chosen by the control number. A right
 * click is passed on to ProcessButtonClicked.
 */
using CommonWinSkattFunctions;
using CoreMainForm;
using WinSkattMainClass;
using CoreInfo;
using CoreFormModel;
using CoreWarningManager;

namespace Forms
{
    /// <summary>
    /// Third page of the K10 form.
    /// </summary>
    public class P_K10_3 : P_K10
    {
        #region Constructor
        public P_K10_3(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region PreProcessForm
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // SumAll is inherited from P_K10 and runs before the link state is set. Disabling the
            // links does not depend on the totals.
            SumAll();

            // Three jump links to form 102 are active only for main form 102 or when no main form
            // is set.
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 205010900, 205010901, 205010903);
                SetHyperlinkText(205010900, "22");
                // The link texts are display labels only. ProcessLeftButtonClicked picks its
                // target from the control number, not from this text.
                SetHyperlinkText(205010901, "54");
                SetHyperlinkText(205010903, "81");
            }
            else
            {
                // When the links are disabled, their text is left as it was, because it is set
                // only in the branch above.
                EnableControls(false, 205010900, 205010901, 205010903);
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
                case 205010001:
                    //Namn 
                    SetUserChangedField(205010001, true);
                    // The user-changed flag is set before UpdatePage3 runs, so the recalculation
                    // already sees the name as edited by hand.
                    UpdatePage3();
                    break;
                                       
                // These inputs only trigger the page 3 recalculation. None of them is flagged as
                // user-changed.
                case 205010010:              
                case 205010011:
                case 205010021:
                case 205010022:
                case 205010023:
                    UpdatePage3();                   
                    break;
                // Any other control gets only the base handling called above.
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
            // The choice argument is not used. Only the control number is passed on.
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
            // Only the three link controls are handled. Any other click returns 0 without doing
            // anything.
            switch (controlNo)
            {
                case 205010900:
                case 205010901:
                case 205010903:
                    long fieldNo = 0;
                    
                    // Each link maps to its own field on form 102. 205010900 maps to 102000029,
                    // 205010901 to 102000042, and 205010903 to 102000057.
                    if (controlNo == 205010900)
                        fieldNo = 102000029;
                    else if (controlNo == 205010901)
                        fieldNo = 102000042;
                    else
                        fieldNo = 102000057;

                    // The field number goes through ControlNoToFieldNo before ShowForm opens form
                    // 102 on multiple 1.
                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(fieldNo), 1);

                    break;
            }
            return 0;
        }
        #endregion
    }
}
