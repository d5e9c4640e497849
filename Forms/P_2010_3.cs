/*
 * Computes the result of page three and passes it on to page four. Opening the page stamps the
 * person number into 350010001 and runs UpdatePage3. Editing any listed input runs it again.
 * UpdatePage3 on the P_2010 base writes the result here as either a positive field or a negative
 * field. It copies that result into the first two inputs of page four and then recomputes page
 * four, so one edit here carries through to the final figures.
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
    public class P_2010_3 : P_2010
    {
        public P_2010_3(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

        public override Int32 PreProcessForm()
        {
			base.PreProcessForm();
			SetField(350010001, WinSkattMain.Instance.BasInfo.PersonNo);
            UpdatePage3();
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

			// This case list covers exactly the 32 fields that UpdatePage3 adds or subtracts
			// across its two sums. Any new input to that calculation needs a case here too.
			switch (controlNo) {
                case 350010002:
                case 350010003:
                case 350010004:
                case 350010005:
                case 350010006:
                case 350010010:
                case 350010020:
                case 350010054:
                case 350010055:
                case 350010057:
                case 350010060:
                case 350010061:
                case 350010064:
                case 350010065:
                case 350010066:
                case 350010067:
                case 350010070:
                case 350010071:
                case 350010072:
                case 350010073:
                case 350010074:
                case 350010075:
                case 350010076:
                case 350010077:
                case 350010078:
                case 350010079:
                case 350010080:
                case 350010090:
                case 350010091:
                case 350010092:
                case 350010093:
                case 350010094:
					UpdatePage3();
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
