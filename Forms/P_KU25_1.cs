namespace Forms
{
    using CommonWinSkattFunctions;

    /// <summary>
    /// Blank
    /// </summary>
    public class P_KU25_1 : WinSkattFormWorksheet
    {
        #region constructor and destructor

        public P_KU25_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        
        #endregion

        // Code to be executed before any initialization is done
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            return 0;
        }

        // Code to be executed after all initialization is performed.
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 426000006: //Person nr
                    // Applies the personal ID number check to this control; any other control
                    // number falls through with no form-specific work.
                    this.CheckPersonNumber(controlNo, 0);
                    break;

                default:
              
                    break;
            }
            return 0;
        }
        
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            //Do not remove next line
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {


                default:
                    break;



            }
            return 0;
        }
    }
}
