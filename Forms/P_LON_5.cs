/*
 * P_LON_5 is a P_LON worksheet page with no behaviour of its own. PreProcessForm, PostProcessForm
 * and ProcessControl each call the matching base handler, drop its result and return 0, and
 * right-button presses go to the base ProcessButtonClicked with the same control number.
 */
namespace Forms
{
    using CommonWinSkattFunctions;
    using CoreMainForm;

    public class P_LON_5 : P_LON
    {
        #region Constructors
        public P_LON_5(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion Constructors
      
        #region Form Events
        /// <summary>
        /// PreProcessForm
        /// </summary>
        /// <returns></returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            return 0;
        }

        /// <summary>
        /// PostProcessForm
        /// </summary>
        /// <returns></returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }
        #endregion Form Events

        #region Control Events
        /// <summary>
        /// ProcessControl
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            return 0;
        }

        /// <summary>
        /// The switch has no cases, so every control number gets only the base click handling
        /// before 0 is returned.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
            }
            return 0;
        }
        #endregion Control Events
    }
}
