/*
 * Worksheet that enables control 850000004 when the form is prepared and, each time that control
 * is processed, passes its value for the current MultNo instance to WinSkattForm.UpdateBilBilagor.
 */
using CommonWinSkattFunctions;

namespace Forms
{
    public class P_KORJOURNALSPEC_1 : WinSkattFormWorksheet
    {
        public P_KORJOURNALSPEC_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            EnableControl(850000004, true);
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
                case 850000004:
                    {
                        WinSkattForm.UpdateBilBilagor(GetXField(controlNo, MultNo));
                    }
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Right-clicks go to the button-click handler; choice is unused.
            ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
