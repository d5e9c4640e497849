/*
 * Drives the second page: loading and each listed control change rerun UpdatePage2 from P_BSKA,
 * and a right-click menu on control 970005020 offers the computed maximum held in 970005019.
 */
namespace Forms {
    public class P_BSKA_2 : P_BSKA {
        /* Constructors */
        public P_BSKA_2(long pageNo, long multNo) : base(pageNo, multNo) {
        }

        public override int PreProcessForm() {
            base.PreProcessForm();

            InitializePopupMenu(970005020);
            UpdatePage2();
            return 0;
        }

        public override int PostProcessForm() {
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);
            // Only these offsets trigger UpdatePage2, and other controls get just the base
            // handling.
            switch ((int)controlNo - 970000000) {
                case 5001:
                case 5002:
                case 5003:
                case 5004:
                case 5005:
                case 5006:
                case 5007:
                case 5008:
                case 5009:
                case 5010:
                case 5011:
                case 5019:
                case 5020:
                case 5021:
                case 5030:
                case 5031:
                case 5032:
                case 5040:
                    UpdatePage2();
                break;
            }    
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            base.ProcessButtonClicked(controlNo);
            switch ((int)controlNo - 970000000) {
                case 5020:
                        // Copies the maximum into the deduction field. UpdatePage2 then
                        // recalculates 970005019 and checks the copied value against it again.
                        SetField(970005020, GetField(970005019));
                        UpdatePage2();
                    break;
            }    
            return 0;
        }


    }
}
