/*
 * Fills two fields with defaults when a page of this worksheet is prepared, and handles its check
 * box controls in pairs. PreProcessForm writes today's date and AppData.HandlaggareNamn only into
 * fields that are empty and that the user has not changed. ProcessControl always lets the base
 * class handle the control first, then, for sixteen fixed pairs of control numbers, passes the
 * clicked control and both members of its pair to ToggleCheckBoxStatusX. A right mouse button
 * press is forwarded to ProcessButtonClicked, so it acts like a click.
 */
using System;
using CoreCommonTypes;
using CoreInfo;
using CoreMainForm;
using CoreMain;
using CoreTableModel;
using CommonWinSkattFunctions;
using System.Windows;
using CoreFormModel;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattEventManager;

namespace Forms
{
  public class P_CHECKLISTAINK2_1 : WinSkattFormWorksheet
  {
    public P_CHECKLISTAINK2_1(long pageNo, long multNo) : 
      base(pageNo, multNo)
    {
    }

    public override int PreProcessForm()
    {
      base.PreProcessForm();
      // A default is written only when the field is both empty and not marked as user-changed, so
      // a value the user typed stays in place when the page is prepared again. ToShortDateString
      // uses the current culture's short date pattern, so the stored text depends on the machine's
      // regional settings.
      if (!IsUserChangedField(144000021L) && EmptyField(144000021L, 0L))
        SetField(144000021L, DateTime.Today.Date.ToShortDateString());
      // The same empty-and-untouched test guards this field, so the value from AppData is copied
      // in only once and never replaces user input.
      if (!IsUserChangedField(144000020L) && EmptyField(144000020L, 0L))
        SetField(144000020L, WinSkattMain.Instance.AppData.HandlaggareNamn);
      return 0;
    }

    public override int PostProcessForm()
    {
      base.PostProcessForm();
      return 0;
    }

    /// <summary>
    /// The base class processes every control number before the switch. Control numbers that are
    /// not listed fall through with no extra action, and the method always returns 0.
    /// </summary>
    public override int ProcessControl(long controlNo)
    {
      base.ProcessControl(controlNo);
      switch (controlNo)
      {
        // Each case lists both members of a pair, so clicking either box passes the same
        // two-member array to ToggleCheckBoxStatusX along with the control that was clicked.
        case 144000001L:
        case 144000042L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000001L,
            144000042L
          });
          break;
        case 144000031L:
        case 144000032L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000031L,
            144000032L
          });
          break;
        case 144000051L:
        case 144000052L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000051L,
            144000052L
          });
          break;
        case 144000061L:
        case 144000062L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000061L,
            144000062L
          });
          break;
        case 144000071L:
        case 144000072L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000071L,
            144000072L
          });
          break;
        case 144000081L:
        case 144000082L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000081L,
            144000082L
          });
          break;
        case 144000091L:
        case 144000092L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000091L,
            144000092L
          });
          break;
        case 144000101L:
        case 144000102L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000101L,
            144000102L
          });
          break;
        case 144000111L:
        case 144000112L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000111L,
            144000112L
          });
          break;
        case 144000121L:
        case 144000122L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000121L,
            144000122L
          });
          break;
        case 144000131L:
        case 144000132L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000131L,
            144000132L
          });
          break;
        case 144000141L:
        case 144000142L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000141L,
            144000142L
          });
          break;
        case 144000151L:
        case 144000152L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000151L,
            144000152L
          });
          break;
        case 144000161L:
        case 144000162L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000161L,
            144000162L
          });
          break;
        case 144000171L:
        case 144000172L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000171L,
            144000172L
          });
          break;
        case 144000181L:
        case 144000182L:
          ToggleCheckBoxStatusX(controlNo, new long[2]
          {
            144000181L,
            144000182L
          });
          break;
      }
      return 0;
    }

    /// <summary>
    /// The choice argument is ignored, so every right click is handled exactly like a button click
    /// on the same control.
    /// </summary>
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      ProcessButtonClicked(controlNo);
      return 0;
    }
  }
}
