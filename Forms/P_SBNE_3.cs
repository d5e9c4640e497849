/*
 * A worksheet form with no rules of its own: each hook defers to the WinSkattFormWorksheet base
 * implementation and returns 0, so its fields behave as the base class handles them.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreTableModel;
using CoreWarningManager;
using WinSkattMainClass;

namespace Forms
{
    public class P_SBNE_3 : WinSkattFormWorksheet
    {
        public P_SBNE_3(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            return 0;
        } // PreProcessForm

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        } // PostProcessForm

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            return 0;
        } // ProcessControl

        /// <summary>
        /// The choice argument is ignored, and a right click is treated as a button click on the
        /// control.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        } // ProcessRightMouseButtonDown
    }
}
