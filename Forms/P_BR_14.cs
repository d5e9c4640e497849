
/*
 * Prepares and updates one form page. PreProcessForm locks checkbox 586065925 (unchecked and
 * disabled) when the start year equals PageNo and enables it otherwise, unless far processing is
 * on; it then calls the base step and UpdatePage14. ProcessControl calls the base, then for listed
 * controls toggles a group if needed and calls UpdatePage14. Everything returns 0.
 */
namespace Forms
{
    public class P_BR_14 : P_BR
    {
        public P_BR_14(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                // SetStartYear gives startYear its real value through ref.
                SetStartYear(ref startYear);
                // The box is unchecked before it is disabled, so no checked value can stay hidden
                // behind a locked box; the enable branch keeps whatever state the box has.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586065925L, false);
                    base.EnableControl(586065925L, false);
                }
                else
                {
                    base.EnableControl(586065925L, true);
                }
            }
            // The base step and the page update both run after the box is settled.
            base.PreProcessForm();
            UpdatePage14();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // The base always runs, even for a control with no case below.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586065003L:
                case 586065004L:
                    // The clicked box and its pair are passed together, then the page is
                    // refreshed.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586065003L, 586065004L});
                    UpdatePage14();
                    break;

                case 586065045L:
                case 586065046L:
                case 586065047L:
                case 586065048L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586065045L, 586065046L, 586065047L, 586065048L});
                    UpdatePage14();
                    break;

                case 586065010L:
                case 586065011L:
                case 586065013L:
                case 586065014L:
                case 586065015L:
                case 586065016L:
                case 586065017L:
                case 586065019L:
                case 586065020L:
                case 586065021L:
                case 586065022L:
                case 586065023L:
                case 586065024L:
                case 586065025L:
                case 586065036L:
                case 586065050L:
                case 586065051L:
                case 586065053L:
                case 586065054L:
                case 586065056L:
                case 586065057L:
                case 586065058L:
                // The start-year box is refreshed like any other listed control.
                case 586065925L:
                    UpdatePage14();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice is ignored; the press is handled as a click.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
