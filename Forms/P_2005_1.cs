/*
 * Defines a worksheet form derived from WinSkattFormWorksheet that adds checks to the base form
 * handling. Each override calls its base method first, ignores the base result and returns 0.
 */
using System;
using CommonWinSkattFunctions;

namespace Forms
{
    public class P_2005_1 : WinSkattFormWorksheet
    {
        public P_2005_1(Int64 pageNo, Int64 multNo)
            : base(pageNo, multNo)
        {
        }

        public override Int32 PreProcessForm()
        {
            // The base result is discarded, so this override always returns 0.
            base.PreProcessForm();  // Call the base class first.

            return 0;
        }

        public override Int32 PostProcessForm()
        {
            base.PostProcessForm();  // Call the base class first.

            return 0;
        }

        public override Int32 ProcessControl(Int64 controlNo)
        {
            base.ProcessControl(controlNo);  //Call the base class first.

            // For the eleven control numbers listed, CheckPersonNumber runs with the control
            // number and 0; any other control gets only the base handling.
            switch (controlNo)
            {
                case 126000025L:  // 20050101Seq307
                case 126000030L:  // 20050101Seq308
                case 126000035L:  // 20050101Seq309
                case 126000040L:  // 20050101Seq310
                case 126000045L:  // 20050101Seq311
                case 126000050L:  // 20050101Seq312
                case 126000055L:  // 20050101Seq313
                case 126000060L:  // 20050101Seq314
                case 126000065L:  // 20050101Seq315
                case 126000070L:  // 20050101Seq316
                case 126000075L:  // 20050101Seq317
                    CheckPersonNumber(controlNo, 0L);
                    break;
            }

            return 0;
        }

        public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
        {
            // The choice argument is unused, and the right-button event goes to the base
            // button-clicked handler.
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
