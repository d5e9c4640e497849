
/*
 * Handles one form page: PreProcessForm enables checkbox 586050925, or clears and disables it when
 * the start year equals PageNo, then runs the base step and UpdatePage11. ProcessControl calls the
 * base first and then refreshes the page for three sets of controls. The control numbers repeat
 * page 10's endings, shifted up by 5000.
 */
namespace Forms
{
    public class P_BR_11 : P_BR
    {
        /// <summary>
        /// Both numbers go unchanged to the base constructor; this class adds no fields.
        /// </summary>
        public P_BR_11(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // The box is cleared before it is disabled, so a checked value cannot survive on a
                // page where it is locked.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586050925L, false);
                    base.EnableControl(586050925L, false);
                }
                else
                {
                    base.EnableControl(586050925L, true);
                }
            }
            // This runs after the box state is fixed, so the base step and UpdatePage11 both run
            // later.
            base.PreProcessForm();
            UpdatePage11();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // The base runs for every control, whether or not the switch below matches it.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586050003L:
                case 586050004L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586050003L, 586050004L});
                    UpdatePage11();
                    break;

                case 586050045L:
                case 586050046L:
                case 586050047L:
                case 586050048L:
                    // These four boxes form one group, and the whole group is passed along with
                    // the clicked box before the refresh.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586050045L, 586050046L, 586050047L, 586050048L});
                    UpdatePage11();
                    break;

                case 586050010L:
                case 586050011L:
                case 586050013L:
                case 586050014L:
                case 586050015L:
                case 586050016L:
                case 586050017L:
                case 586050019L:
                case 586050020L:
                case 586050021L:
                case 586050022L:
                case 586050023L:
                case 586050024L:
                case 586050025L:
                case 586050036L:
                case 586050050L:
                case 586050051L:
                case 586050053L:
                case 586050054L:
                case 586050056L:
                case 586050057L:
                case 586050058L:
                // Box 586050925 is in this list too, so changing it also calls UpdatePage11.
                case 586050925L:
                    UpdatePage11();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is ignored, and the press goes to the base click handler.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
