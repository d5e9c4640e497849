/*
 * Worksheet form that adds no behaviour of its own: every override calls its base method and
 * returns 0. The right-click handler forwards to the base ProcessButtonClicked and ignores the
 * choice argument.
 */
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using System.Windows;
using System.Windows.Controls;
namespace Forms
{
    public class P_INGAENDEVARDENFAAB_1 : WinSkattFormWorksheet
    {

        public P_INGAENDEVARDENFAAB_1(long pageNo, long multNo) :
        base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            // PreProcessForm
            base.PreProcessForm();


            return 0;
        }

        public override int PostProcessForm()
        {
            // I slutet på PostProcessForm
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // I början på ProcessControl
            base.ProcessControl(controlNo);


            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            //:M The following is an automatically generated M section
            base.ProcessButtonClicked(controlNo);

            //:S:END
            return 0;
        }
    }
}
