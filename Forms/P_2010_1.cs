/*
 * Runs the shared page handling first, then runs CheckPersonNumber on each of the eight listed
 * controls, so each person number entered on this page is checked as soon as its control is
 * processed.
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
    public class P_2010_1 : P_2010
    {
        public P_2010_1(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

        public override Int32 PreProcessForm()
        {
			base.PreProcessForm();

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

			// Each listed control is checked on its own; every other control gets only the base
			// handling.
			switch (controlNo) {
				case 350000002:
				case 350000021:
				case 350000024:
				case 350000031:
				case 350000034:
				case 350000037:
				case 350000040:
				case 350000043:
					CheckPersonNumber(controlNo);
				break;

			}

			return 0;
        }

        /// <summary>
        /// A right-click is passed to the base button-click handling, and no control has a
        /// page-specific action here.
        /// </summary>
        public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
        {
			base.ProcessButtonClicked(controlNo);

			switch (controlNo) {
			}

			return 0;
        }

    }
}
