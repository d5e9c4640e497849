
/*
 * Drives one form page: before display it sets the enabled state of checkbox 586045925 from the
 * start year, and after each control event it runs the base handling, then calls UpdatePage10 for
 * listed controls. The overrides keep no state of their own and always return 0.
 */
namespace Forms
{
    public class P_BR_10 : P_BR
    {
        public P_BR_10(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                // SetStartYear fills startYear through ref; the 0 is only its value before that
                // call.
                SetStartYear(ref startYear);
                // Example: if startYear is 3 and PageNo is 3, the box is cleared and then
                // disabled, so it cannot stay checked while locked; if PageNo is 4 it is only
                // enabled and keeps its checked state. When IsFarProcess is true, none of this
                // runs.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586045925L, false);
                    base.EnableControl(586045925L, false);
                }
                else
                {
                    base.EnableControl(586045925L, true);
                }
            }
            // This runs only after the box is settled, and UpdatePage10 runs after it.
            base.PreProcessForm();
            UpdatePage10();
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
            // Base handling has already run here; a control not listed gets nothing more.
            switch (controlNo)
            {
                case 586045003L:
                case 586045004L:
                    // The clicked box goes in together with its whole group, and the page is
                    // refreshed afterwards.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586045003L, 586045004L});
                    UpdatePage10();
                    break;

                case 586045045L:
                case 586045046L:
                case 586045047L:
                case 586045048L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586045045L, 586045046L, 586045047L, 586045048L});
                    UpdatePage10();
                    break;

                case 586045010L:
                case 586045011L:
                case 586045013L:
                case 586045014L:
                case 586045015L:
                case 586045016L:
                case 586045017L:
                case 586045019L:
                case 586045020L:
                case 586045021L:
                case 586045022L:
                case 586045023L:
                case 586045024L:
                case 586045025L:
                case 586045036L:
                case 586045050L:
                case 586045051L:
                case 586045053L:
                case 586045054L:
                case 586045056L:
                case 586045057L:
                case 586045058L:
                case 586045925L:
                    UpdatePage10();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is ignored; a right press is handled the same way as a plain
            // click.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
