using CoreMainForm;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using CoreInfo;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// VAT page two.
    /// </summary>
    public class P_MOMS_2 : P_MOMS
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageNo">int The page number</param>
        /// <param name="multNo">int The entity number of a multi-form or 0 for a single-form</param>
        public P_MOMS_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }


        /// <summary>
        /// This method will be executed by the system before the form is made visible on the screen for the user
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The person number is copied from the basic information on every opening, so it
            // always reflects the current value there.
            SetField(194005001, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
            UpdatePage2();
            return 0;
        }

        /// <summary>
        /// This method will be executed by the system after the form has been closed for the user.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// This method is run every time a control's Leave-event gets executed
        /// that means the method will be executed each time the user leaves the control
        /// using the keyboard or moves focus to another control
        /// </summary>
        /// <param name="controlNo">The control number for the control calling the method</param>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // Only these inputs trigger a recalculation of the page.
                case 194005050:
                case 194005051:
                case 194005052:
                case 194005053:
                    UpdatePage2();
                    break;
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// This method is executed when the user clicks on a button with the right mouse button
        /// </summary>
        /// <param name="controlNo">The number of the control (button) clicked</param>
        /// <param name="choice">The number of the PopupMenu item chosen by the user</param>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                    break;
            }
            return 0;
        }
    }
}
