using System.Windows;
using CoreWarningManager;
using CommonWinSkattFunctions;


namespace Forms
{
  public class P_SBD_6: WinSkattFormWorksheet
  {
    // Constructor
    public P_SBD_6 (long pageNo, long multNo): base (pageNo, multNo)
    {
    }

    // PreProcessForm - Method used in generated code
    public override int PreProcessForm ()
    {
      // Blank worksheet page: each hook only defers to the base class and returns 0.
      base.PreProcessForm ();
      return 0;
    }

    // PostProcessForm - Method used in generated code
    public override int PostProcessForm ()
    {
      base.PostProcessForm ();
      return 0;
    }

    // ProcessControl - Method used in generated code
    public override int ProcessControl (long controlNo)
    {
      base.ProcessControl (controlNo);
      return 0;
    }

    // ProcessRightMouseButtonDown - Method used in generated code
    public override int ProcessRightMouseButtonDown (long controlNo, long choice)
    {
      // Lets the base handle the click first; the empty switch is where page-specific controls
      // would be handled.
      this.ProcessButtonClicked (controlNo);
      switch (controlNo)
      {
      }
      return 0;
    }
  }
}
