namespace Forms
{
    /// <summary>
    /// Class for the form 1110R_2, in Skatt 2013 tax.
    /// </summary>
    public class P_1110R_2 : CommonWinSkattFunctions.WinSkattFormWorksheet
    {
        /// <summary>
        /// Constructor the the class.
        /// </summary>
        /// <param name="pageNo">int: The pageNo, 0-41 for regular forms. 1xxx for letters, 25xxx for unknown forms.</param>
        /// <param name="multNo">int: The multiplenumber of form, used when a form can exist several times.</param>
        public P_1110R_2(long pageNo, long multNo)
            : base(pageNo, multNo) { }

        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll before view() for each form.
        /// </summary>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int PreProcessForm()
        {
            // This page adds nothing to the base pre-processing and always reports 0 (OK).
            base.PreProcessForm();
            return 0;
        }

        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll before exit() for each form.
        /// </summary>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int PostProcessForm()
        {
            // No extra work is done on exit beyond the base class, and the method always reports 0
            // (OK).
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Function that's called from the CommonWinSkattFunctions.dll on any event in the form (i.e. Changed a value, Pressed a button .ect.).
        /// </summary>
        /// <param name="controlNo">The id of the control throwing the event. (I.e. 68001005 is column A on the first row on page 1 in form 68)</param>
        /// <returns>int: Error Code. 0 = OK, 1 = No update, -1 = Error</returns>
        public override int ProcessControl(long controlNo)
        {
            // This page has no calculated fields of its own. Every event goes to the base class
            // and then returns 0 (OK).
            base.ProcessControl(controlNo);
            return 0;
        }
    }
}
