/*
 * Worksheet page that adds no logic of its own: the pre-process, post-process and control hooks
 * call the base worksheet and return 0, and a right mouse press on a control is turned into a
 * click.
 */
using System.Windows;
using CoreMainForm;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreEventManager;
using CoreConversionManager;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using WinSkattDialogs;
using CoreSharedResources.Dialogs;
using CoreBotManager;

namespace Forms
{
    public class P_SBNE_1 : WinSkattFormWorksheet
    {
      public P_SBNE_1(long pageNo, long multNo)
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

      public override int ProcessRightMouseButtonDown(long controlNo, long choice)
      {
          // The choice argument is ignored, so every right-button press acts as a plain button
          // click on controlNo and the base right-click handling is not called.
          ProcessButtonClicked(controlNo);
          return 0;
      }

    }
}
