/*
 * Declares a base worksheet class and three page classes built on it, each page reacting to form
 * events only by calling the base handlers and returning 0. The base class adds nothing beyond
 * passing the page and multiple numbers to WinSkattFormWorksheet, so all behaviour comes from that
 * shared worksheet class.
 */
using System.Windows;
using System.Windows.Controls;

using CoreCommonTypes;
using CoreFormMode;
using CoreFormModel;
using CoreMain;
using CoreUtilities;
using CoreWarningManager;
using CoreBotManager;
using CorePrintEngine;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreSharedResources;

namespace Forms
{
  /// <summary>
  /// Common parent of the three pages; they override its handlers, while this class inherits all of
  /// them unchanged.
  /// </summary>
  public class P_KAPVINSTFAAB : WinSkattFormWorksheet
  {
    public P_KAPVINSTFAAB(long pageNo, long multNo)
      : base(pageNo, multNo)
    {
    }
  }
  public class P_KAPVINSTFAAB_1 : P_KAPVINSTFAAB
  {
    public P_KAPVINSTFAAB_1(long pageNo, long multNo)
      : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// Form preparation is left entirely to the base worksheet; nothing is filled in here.
    /// </summary>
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

    /// <summary>
    /// Right-clicks go to the base button-click handler and choice is not used; the other two pages
    /// do the same.
    /// </summary>
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      base.ProcessButtonClicked(controlNo);

      return 0;
    }
   }
  public class P_KAPVINSTFAAB_2 : P_KAPVINSTFAAB
  {
    public P_KAPVINSTFAAB_2(long pageNo, long multNo)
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
      base.ProcessButtonClicked(controlNo);

      return 0;
    }
   }
  public class P_KAPVINSTFAAB_3 : P_KAPVINSTFAAB
  {
    public P_KAPVINSTFAAB_3(long pageNo, long multNo)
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
      base.ProcessButtonClicked(controlNo);

      return 0;
    }
   }
}
