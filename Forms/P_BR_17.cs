
/*
 * Controls one form page in the 586080xxx number block. Before display, checkbox 586080925 is
 * enabled, or unchecked and disabled when the start year equals PageNo, unless far processing is
 * on; then the base step and UpdatePage17 run. Each control event goes to the base handler, and
 * listed controls then call UpdatePage17, after a group toggle where one applies.
 */
namespace Forms
{
    public class P_BR_17 : P_BR
    {
        /// <summary>
        /// Arguments pass unchanged to the base constructor.
        /// </summary>
        public P_BR_17(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            if (!base.IsFarProcess)
            {
                long startYear = 0L;
                SetStartYear(ref startYear);
                // Example: start year 7 on PageNo 7 clears and disables the box; on PageNo 8 it is
                // only enabled and keeps its check.
                if (startYear == base.PageNo)
                {
                    base.SetCheckBoxStatus(586080925L, false);
                    base.EnableControl(586080925L, false);
                }
                else
                {
                    base.EnableControl(586080925L, true);
                }
            }
            // This runs after the box is settled.
            base.PreProcessForm();
            UpdatePage17();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // The base runs first; a control not listed gets nothing more.
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 586080003L:
                case 586080004L:
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586080003L, 586080004L});
                    UpdatePage17();
                    break;

                case 586080045L:
                case 586080046L:
                case 586080047L:
                case 586080048L:
                    // The four-box group is passed whole with the clicked box.
                    base.ToggleCheckBoxStatusX(controlNo, new long[]{586080045L, 586080046L, 586080047L, 586080048L});
                    UpdatePage17();
                    break;

                case 586080010L:
                case 586080011L:
                case 586080013L:
                case 586080014L:
                case 586080015L:
                case 586080016L:
                case 586080017L:
                case 586080019L:
                case 586080020L:
                case 586080021L:
                case 586080022L:
                case 586080023L:
                case 586080024L:
                case 586080025L:
                case 586080036L:
                case 586080050L:
                case 586080051L:
                case 586080053L:
                case 586080054L:
                case 586080056L:
                case 586080057L:
                case 586080058L:
                // The start-year box refreshes the page like the others.
                case 586080925L:
                    UpdatePage17();
                    break;
            }
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right press is handled as a click, and the choice is dropped.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
