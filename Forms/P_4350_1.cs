/*
 * Adds checkbox-group handling to a plain worksheet whose fields are numbered 337000xxx; opening
 * and closing defer entirely to the base class.
 */
using CoreInfo;
using CoreMainForm;
using CoreBotManager;
using CoreUtilities;
using CoreFormModel;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CoreImportExport;
using CorePrintEngine;
using CoreFileSerializer;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
  public class P_4350_1 : WinSkattFormWorksheet
  {
    public P_4350_1(long pageNo, long multNo)  : base(pageNo, multNo)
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

			switch (controlNo)
			{
        // Each group, two pairs and one trio, is passed with the clicked control to
        // ToggleCheckBoxStatusX after the base handling has run.
        case 337000020:
        case 337000021:
          {
            base.ToggleCheckBoxStatusX(controlNo, 337000020, 337000021);
          
            break;
          }
        case 337000044:
        case 337000045:
          {
            base.ToggleCheckBoxStatusX(controlNo, 337000044, 337000045);

            break;
          }
				// This group has three members, 337000080, 337000082 and 337000090, and 337000081
				// is not part of it.
				case 337000080:
				case 337000082:
				case 337000090:
		    {
		      base.ToggleCheckBoxStatusX(controlNo, 337000080, 337000082, 337000090);

		      break;
		    } 
			}

      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
			}

      return 0;
    }
  }
}
