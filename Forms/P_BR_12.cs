
/*
 * Runs one form page. Before display it sets the state of checkbox 586055925 by comparing the
 * start year from SetStartYear with PageNo, runs the base step, then UpdatePage12. On each control
 * event it runs the base handler and then, for listed controls, UpdatePage12. PostProcessForm only
 * forwards to the base.
 */
namespace Forms
{
    public class P_BR_12 : P_BR
    {
        public P_BR_12(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                // The value is written by SetStartYear through ref; the starting 0 only gives it a
                // value.
                SetStartYear(ref startYear);
                // A match clears and disables the box; otherwise the box is enabled and keeps its
                // checked state. Far processing leaves the box alone.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586055925L, false);
                    base.EnableControl(586055925L, false);
                }
                else
                {
                    base.EnableControl(586055925L, true);
                }
            }
            // The order matters: the box is settled before the base step and the page update run.
            base.PreProcessForm();
            UpdatePage12();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // Base handling comes first; the switch only adds page work.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586055003L:
                case 586055004L:
                    // The two-box group is passed along with the clicked box, then the page is
                    // refreshed.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586055003L, 586055004L});
                    UpdatePage12();
                    break;

                case 586055045L:
                case 586055046L:
                case 586055047L:
                case 586055048L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586055045L, 586055046L, 586055047L, 586055048L});
                    UpdatePage12();
                    break;

                case 586055010L:
                case 586055011L:
                case 586055013L:
                case 586055014L:
                case 586055015L:
                case 586055016L:
                case 586055017L:
                case 586055019L:
                case 586055020L:
                case 586055021L:
                case 586055022L:
                case 586055023L:
                case 586055024L:
                case 586055025L:
                case 586055036L:
                case 586055050L:
                case 586055051L:
                case 586055053L:
                case 586055054L:
                case 586055056L:
                case 586055057L:
                case 586055058L:
                // Any of these controls triggers a refresh with no toggle.
                case 586055925L:
                    UpdatePage12();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Right presses are treated as clicks and the choice is dropped.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
