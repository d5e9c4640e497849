/*
 * Opening page four copies the person number into 350015050. Editing any listed control runs
 * UpdatePage4 on the P_2010 base, which nets the additions on this page against its deductions
 * into either a surplus field or a deficit field. It also mirrors the surplus into 350000005,
 * which lies in the control range used by P_2010_1. Fields 350015001 and 350015002 are also
 * written by UpdatePage3 from the result of page three, so they arrive here already filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CoreImportExport;
using CoreInfo;
using CorePrintEngine;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    public class P_2010_4 : P_2010
    {
        public P_2010_4(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

        public override Int32 PreProcessForm()
        {
			base.PreProcessForm();
			// Unlike pages two and three, opening this page does not recompute its totals. They
			// are recomputed after an edit to a listed control here, or whenever UpdatePage3 runs.
			SetField(350015050, WinSkattMain.Instance.BasInfo.PersonNo);
			return 0;
        }

        public override Int32 PostProcessForm()
        {
			base.PostProcessForm();

			return 0;
        }

        public override Int32 ProcessControl(Int64 controlNo)
        {
			base.ProcessControl(controlNo);

			switch (controlNo) {
                case 350015001:
                case 350015002:
                case 350015006:
                case 350015007:
                case 350015008:
                case 350015009:
                case 350015010:
                case 350015011:
                case 350015012:
                case 350015013:
                case 350015014:
                case 350015015:
                case 350015016:
                case 350015017:
                case 350015018:
                case 350015019:
                case 350015020:
                case 350015021:
                case 350015022:
                case 350015030:
                case 350015031:
                case 350015033:
                case 350015034:
                case 350015035:
                case 350015060:
                case 350015061:
                case 350015062:
                case 350015063:
                case 350015064:
                case 350015065:
                case 350015066:
                case 350015067:
                case 350015068:
					UpdatePage4();
				break;

			}

			return 0;
        }

        public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
        {
			base.ProcessButtonClicked(controlNo);

			switch (controlNo) {
			}

			return 0;
        }

    }
}
