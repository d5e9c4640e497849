
/*
 * Runs one form page. PreProcessForm compares the start year from SetStartYear with PageNo to
 * unlock checkbox 586075925, or clear and lock it, then calls the base step and UpdatePage16.
 * ProcessControl lets the base handle each control, then toggles the pair or the four-box group
 * and refreshes, or only refreshes for the other listed controls.
 */
namespace Forms
{
    public class P_BR_16 : P_BR
    {
        /// <summary>
        /// Passes pageNo and multNo to the base; no fields are added here.
        /// </summary>
        public P_BR_16(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // A match clears the box before disabling it; no match enables it and leaves its
                // check alone. Far processing skips this.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586075925L, false);
                    base.EnableControl(586075925L, false);
                }
                else
                {
                    base.EnableControl(586075925L, true);
                }
            }
            // This runs after the box is set, and UpdatePage16 follows it.
            base.PreProcessForm();
            UpdatePage16();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // Base handling runs first for every control.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586075003L:
                case 586075004L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586075003L, 586075004L});
                    UpdatePage16();
                    break;

                case 586075045L:
                case 586075046L:
                case 586075047L:
                case 586075048L:
                    // The group list is passed along with the clicked box.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586075045L, 586075046L, 586075047L, 586075048L});
                    UpdatePage16();
                    break;

                case 586075010L:
                case 586075011L:
                case 586075013L:
                case 586075014L:
                case 586075015L:
                case 586075016L:
                case 586075017L:
                case 586075019L:
                case 586075020L:
                case 586075021L:
                case 586075022L:
                case 586075023L:
                case 586075024L:
                case 586075025L:
                case 586075036L:
                case 586075050L:
                case 586075051L:
                case 586075053L:
                case 586075054L:
                case 586075056L:
                case 586075057L:
                case 586075058L:
                // A change to the start-year box also triggers a refresh.
                case 586075925L:
                    UpdatePage16();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is ignored.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
