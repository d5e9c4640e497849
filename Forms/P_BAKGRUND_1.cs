/*
 * Defines a page on WinSkattGeneralFormWorksheet rather than WinSkattFormWorksheet, adding no
 * behaviour of its own.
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
  public class P_BAKGRUND_1 : WinSkattGeneralFormWorksheet
  {
    public P_BAKGRUND_1(long pageNo, long multNo)  : base(pageNo, multNo)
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

    /// <summary>
    /// No control is handled here, so every control gets only the base processing and the result is
    /// always 0.
    /// </summary>
    public override int ProcessControl(long controlNo)
    {
      base.ProcessControl(controlNo);

			switch (controlNo)
			{
			}

      return 0;
    }
	}
}
