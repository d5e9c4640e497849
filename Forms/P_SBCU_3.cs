/*
 * A worksheet page that only forwards to WinSkattFormWorksheet: each override calls the matching
 * base method and returns 0, so changing this page's behaviour means adding code to these
 * overrides.
 */
using System.Windows.Controls;

using CoreSharedResources;
using CoreFormModel;
using CoreFormMode;
using CoreCommonTypes;
using CoreEventManager;
using CoreFileSerializer;
using CoreImportExport;
using CoreInfo;
using CoreMainForm;
using CoreTableModel;
using CoreWarningManager;
using CommonWinSkattFunctions;
using WinSkattDialogs;
using WinSkattSelvato;

namespace Forms
{
    public class P_SBCU_3 : WinSkattFormWorksheet
    {

        /// <summary>
        /// Both numbers are passed through to the base constructor.
        /// </summary>
        public P_SBCU_3(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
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

            return 0;
        }

        /// <summary>
        /// Treats the right-button press as a button click on controlNo through the base class; the
        /// choice value is not forwarded.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
