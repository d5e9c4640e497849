
/*
 * Handles one form page, the last in this set, whose control numbers use the 586085xxx block.
 * PreProcessForm sets the state of checkbox 586085925 from the start year unless far processing is
 * on, then calls the base step and UpdatePage18. ProcessControl runs the base handler, then
 * toggles a group where one applies and refreshes the page for listed controls. All overrides
 * return 0.
 */
namespace Forms
{
    public class P_BR_18 : P_BR
    {
        /// <summary>
        /// The arguments are passed to the base unchanged.
        /// </summary>
        public P_BR_18(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // The box is cleared before being disabled so it cannot stay checked while locked;
                // if the values differ it is only enabled.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586085925L, false);
                    base.EnableControl(586085925L, false);
                }
                else
                {
                    base.EnableControl(586085925L, true);
                }
            }
            // This runs after the box state is fixed.
            base.PreProcessForm();
            UpdatePage18();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // Base handling always runs before the switch.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586085003L:
                case 586085004L:
                    // The clicked box and its pair are passed together before the refresh.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586085003L, 586085004L});
                    UpdatePage18();
                    break;

                case 586085045L:
                case 586085046L:
                case 586085047L:
                case 586085048L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586085045L, 586085046L, 586085047L, 586085048L});
                    UpdatePage18();
                    break;

                case 586085010L:
                case 586085011L:
                case 586085013L:
                case 586085014L:
                case 586085015L:
                case 586085016L:
                case 586085017L:
                case 586085019L:
                case 586085020L:
                case 586085021L:
                case 586085022L:
                case 586085023L:
                case 586085024L:
                case 586085025L:
                case 586085036L:
                case 586085050L:
                case 586085051L:
                case 586085053L:
                case 586085054L:
                case 586085056L:
                case 586085057L:
                case 586085058L:
                // Changing the start-year box also refreshes the page.
                case 586085925L:
                    UpdatePage18();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is ignored; a right press takes the click path.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
