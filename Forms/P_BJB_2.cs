/*
 * Page handler that extends P_BJB for one form page. Its form-level pre- and post-processing hooks
 * defer entirely to the base class. Control events first run the base handling and then, for a
 * fixed set of control numbers, call Updatepage2. Each override returns 0 whatever the base call
 * returned, so callers never see a status from the base. Right mouse presses are routed into the
 * base class's button-click handling.
 */
namespace Forms {
    public class P_BJB_2 : P_BJB {
        /// <summary>
        /// Passes both numbers straight to the P_BJB constructor; this class declares no fields of
        /// its own.
        /// </summary>
        public P_BJB_2(long pageNo, long multNo) : base(pageNo, multNo) { }

        /// <summary>
        /// Only delegates to the base hook; the base return value is discarded and 0 is returned in
        /// its place.
        /// </summary>
        public override int PreProcessForm() {
            base.PreProcessForm();

            return 0;
        }

        /// <summary>
        /// Same pattern as PreProcessForm: the base hook does all the work and its result is
        /// replaced by 0.
        /// </summary>
        public override int PostProcessForm() {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// The base handler runs before the switch, so anything it changes is already in place when
        /// Updatepage2 is called.
        /// </summary>
        public override int ProcessControl(long controlNo) {
            base.ProcessControl(controlNo);

            // Controls are listed in groups of three consecutive numbers, such as 530005021 to
            // 530005023, 530005126 to 530005128 and 530005800 to 530005802, and every group falls
            // through to the same call. For example, 530005022 matches and triggers Updatepage2,
            // while 530005024 or 530005124 matches no case and only the base handling takes
            // effect. A control that should trigger the update must be added here explicitly.
            switch (controlNo) {
                case 530005021L:
                case 530005022L:
                case 530005023L:

                case 530005031L:
                case 530005032L:
                case 530005033L:

                case 530005041L:
                case 530005042L:
                case 530005043L:

                case 530005051L:
                case 530005052L:
                case 530005053L:

                case 530005061L:
                case 530005062L:
                case 530005063L:

                case 530005071L:
                case 530005072L:
                case 530005073L:

                case 530005081L:
                case 530005082L:
                case 530005083L:

                case 530005091L:
                case 530005092L:
                case 530005093L:

                case 530005101L:
                case 530005102L:
                case 530005103L:

                case 530005111L:
                case 530005112L:
                case 530005113L:

                case 530005121L:
                case 530005122L:
                case 530005123L:

                case 530005126L:
                case 530005127L:
                case 530005128L:

                case 530005131L:
                case 530005132L:
                case 530005133L:

                case 530005141L:
                case 530005142L:
                case 530005143L:

                case 530005146L:
                case 530005147L:
                case 530005148L:

                case 530005151L:
                case 530005152L:
                case 530005153L:

                case 530005161L:
                case 530005162L:
                case 530005163L:

                case 530005171L:
                case 530005172L:
                case 530005173L:

                case 530005176L:
                case 530005177L:
                case 530005178L:

                case 530005181L:
                case 530005182L:
                case 530005183L:

                case 530005191L:
                case 530005192L:
                case 530005193L:

                case 530005201L:
                case 530005202L:
                case 530005203L:

                case 530005206L:
                case 530005207L:
                case 530005208L:

                case 530005211L:
                case 530005212L:
                case 530005213L:

                case 530005221L:
                case 530005222L:
                case 530005223L:

                case 530005231L:
                case 530005232L:
                case 530005233L:

                case 530005236L:
                case 530005237L:
                case 530005238L:

                case 530005241L:
                case 530005242L:
                case 530005243L:

                case 530005251L:
                case 530005252L:
                case 530005253L:

                case 530005261L:
                case 530005262L:
                case 530005263L:

                case 530005266L:
                case 530005267L:
                case 530005268L:

                case 530005271L:
                case 530005272L:
                case 530005273L:

                case 530005281L:
                case 530005282L:
                case 530005283L:

                case 530005291L:
                case 530005292L:
                case 530005293L:

                case 530005296L:
                case 530005297L:
                case 530005298L:

                case 530005301L:
                case 530005302L:
                case 530005303L:

                case 530005311L:
                case 530005312L:
                case 530005313L:

                case 530005316L:
                case 530005317L:
                case 530005318L:

                case 530005321L:
                case 530005322L:
                case 530005323L:

                case 530005800L:
                case 530005801L:
                case 530005802L:
                    Updatepage2();
                    break;
            }

            // Returned for matched and unmatched controls alike.
            return 0;
        }

        /// <summary>
        /// Forwards only controlNo to the base class's ProcessButtonClicked, so a right press on a
        /// control follows the same base path as a click; choice is not passed on and the base
        /// result is not returned.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice) {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }        
    }
}
