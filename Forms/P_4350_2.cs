/*
 * Provides a worksheet with no form-specific behaviour: every override calls the base class and
 * returns 0.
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
  public class P_4350_2 : WinSkattFormWorksheet
  {
    public P_4350_2(long pageNo, long multNo)  : base(pageNo, multNo)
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
    /// The empty switch adds nothing, so control handling is exactly that of the base class.
    /// </summary>
    public override int ProcessControl(long controlNo)
    {
			base.ProcessControl(controlNo);

			switch (controlNo)
			{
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
