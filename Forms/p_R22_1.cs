/*
 * A worksheet form whose pre-processing, post-processing, per-control and right-button hooks each
 * call the base implementation and then return 0. No control gets handling of its own here.
 */
#region

using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattMainClass;
using SkatteberakningMain;

#endregion //using System;

namespace Forms
{
  public class P_R22_1 : WinSkattFormWorksheet
  {
    public P_R22_1(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }

    #region Form methods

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

      // Only the default case exists, so every controlNo ends here after the base call.
      switch (controlNo)
      {
        default:
          break;
      }
      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      // The right mouse button is routed to the base right-button handler.
      base.ProcessRightMouseButtonDown(controlNo, choice);

      switch (controlNo)
      {
        default:
          break;
      }

      return 0;
    }

    #endregion //Form methods
  }
}
