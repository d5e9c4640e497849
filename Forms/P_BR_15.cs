

/*
 * Handles one form page, with control numbers in the 586070xxx block, 5000 above page 14's. Before
 * display, checkbox 586070925 is unchecked and disabled when SetStartYear's value matches PageNo
 * and enabled otherwise, skipped under far processing; the base step and UpdatePage15 run after.
 * Control events go to the base first, and listed controls then call UpdatePage15.
 */
namespace Forms
{
    public class P_BR_15 : P_BR
    {
        /// <summary>
        /// This class only forwards its arguments to the base constructor.
        /// </summary>
        public P_BR_15(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // Example: start year 2 on PageNo 2 clears and locks the box; on PageNo 3 the box
                // is just enabled.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586070925L, false);
                    base.EnableControl(586070925L, false);
                }
                else
                {
                    base.EnableControl(586070925L, true);
                }
            }
            // This call waits until the box state is final.
            base.PreProcessForm();
            UpdatePage15();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // The base handles every control before the page logic below runs.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586070003L:
                case 586070004L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586070003L, 586070004L});
                    UpdatePage15();
                    break;

                case 586070045L:
                case 586070046L:
                case 586070047L:
                case 586070048L:
                    // All four boxes of the group are passed with the clicked one, and the page is
                    // refreshed afterwards.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586070045L, 586070046L, 586070047L, 586070048L});
                    UpdatePage15();
                    break;

                case 586070010L:
                case 586070011L:
                case 586070013L:
                case 586070014L:
                case 586070015L:
                case 586070016L:
                case 586070017L:
                case 586070019L:
                case 586070020L:
                case 586070021L:
                case 586070022L:
                case 586070023L:
                case 586070024L:
                case 586070025L:
                case 586070036L:
                case 586070050L:
                case 586070051L:
                case 586070053L:
                case 586070054L:
                case 586070056L:
                case 586070057L:
                case 586070058L:
                // Changing the start-year box also refreshes the page.
                case 586070925L:
                    UpdatePage15();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right press takes the click path, and the choice is ignored.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
