/*
 * Keeps the two totals of page two current. PreProcessForm copies the person number from the
 * shared basic info into 350005002 and then calls UpdatePage2. ProcessControl calls it again
 * whenever one of the summed inputs is edited. UpdatePage2 lives on the P_2010 base and writes the
 * two totals, so they are right both when the page opens and after each edit.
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
    public class P_2010_2 : P_2010
    {
        public P_2010_2(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

        public override Int32 PreProcessForm()
        {
			base.PreProcessForm();
			SetField(350005002, WinSkattMain.Instance.BasInfo.PersonNo);
            UpdatePage2();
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

			// This case list holds exactly the 49 fields that UpdatePage2 adds into its two
			// totals: 26 for 350005039 and 23 for 350005120. Any field added to either sum needs a
			// case here as well, or edits to it will not refresh the totals.
			switch (controlNo) {
				case 350005010:
				case 350005011:
				case 350005013:
				case 350005014:
				case 350005016:
				case 350005020:
				case 350005023:
				case 350005025:
				case 350005024:
				case 350005027:
				case 350005028:
				case 350005040:
				case 350005044:
				case 350005062:
				case 350005063:
				case 350005065:
				case 350005066:
				case 350005067:
				case 350005069:
				case 350005074:
				case 350005075:
				case 350005076:
				case 350005080:
				case 350005081:
				case 350005082:
				case 350005083:
				case 350005084:
				case 350005085:
				case 350005086:
				case 350005090:
				case 350005091:
				case 350005092:
				case 350005093:
				case 350005094:
				case 350005095:
				case 350005096:
				case 350005097:
				case 350005100:
				case 350005101:
				case 350005102:
				case 350005103:
				case 350005104:
				case 350005105:
				case 350005106:
				case 350005107:
				case 350005108:
				case 350005109:
				case 350005110:
				case 350005073:
					UpdatePage2();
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
