
/*
 * Controls one form page. Before display, checkbox 586060925 is enabled, or unchecked and disabled
 * when SetStartYear's value equals PageNo; far processing skips that check. The base step and
 * UpdatePage13 then run in that order. Control events always reach the base handler first; then
 * the two- and four-box groups are toggled as a set, and each listed control refreshes the page.
 */
namespace Forms
{
    public class P_BR_13 : P_BR
    {
        /// <summary>
        /// Passes pageNo and multNo to the base unchanged.
        /// </summary>
        public P_BR_13(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // For example, start year 5 on PageNo 5 leaves the box unchecked and disabled,
                // while PageNo 6 only enables it.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586060925L, false);
                    base.EnableControl(586060925L, false);
                }
                else
                {
                    base.EnableControl(586060925L, true);
                }
            }
            // This runs after the box state is set.
            base.PreProcessForm();
            UpdatePage13();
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
            // A control not listed here gets only the base handling.
            switch (controlNo)
            {
                case 586060003L:
                case 586060004L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586060003L, 586060004L});
                    UpdatePage13();
                    break;

                case 586060045L:
                case 586060046L:
                case 586060047L:
                case 586060048L:
                    // The clicked box goes in with all four boxes of its group.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586060045L, 586060046L, 586060047L, 586060048L});
                    UpdatePage13();
                    break;

                case 586060010L:
                case 586060011L:
                case 586060013L:
                case 586060014L:
                case 586060015L:
                case 586060016L:
                case 586060017L:
                case 586060019L:
                case 586060020L:
                case 586060021L:
                case 586060022L:
                case 586060023L:
                case 586060024L:
                case 586060025L:
                case 586060036L:
                case 586060050L:
                case 586060051L:
                case 586060053L:
                case 586060054L:
                case 586060056L:
                case 586060057L:
                case 586060058L:
                // The start-year box also refreshes the page.
                case 586060925L:
                    UpdatePage13();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice is unused; the press takes the click path.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
