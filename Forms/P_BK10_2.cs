/*
 * Handles the second page of the same worksheet. Every listed input edit triggers UpdatePage2 from
 * P_BK10, which redoes all page-2 calculations, and right-clicks go to ProcessButtonClicked.
 */
using CommonWinSkattFunctions;
using WinSkattDialogs;
using CoreCommonTypes;

namespace Forms
{
  public class P_BK10_2: P_BK10
  {
    public P_BK10_2(long pageNo, long multNo) : base(pageNo, multNo) { }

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

      // The list covers the operands of the three difference-and-share blocks in UpdatePage2. It
      // also includes 620005018, 620005038 and 620005078, whose text UpdatePage2 copies. Any other
      // control gets only the base handling.
      switch (controlNo)
      {
        case 620005001:
        case 620005002:
        case 620005003:
        case 620005012:
        case 620005013:
        case 620005018:
        case 620005021:
        case 620005022:
        case 620005023:
        case 620005032:
        case 620005033:
        case 620005038:
        case 620005061:
        case 620005062:
        case 620005063:
        case 620005072:
        case 620005073:
        case 620005078:
          UpdatePage2();
          break;
      };
      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      ProcessButtonClicked(controlNo);

      return 0;
    }
  }
}
