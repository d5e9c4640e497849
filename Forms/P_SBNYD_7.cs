

/*
 * Page that forwards each hook to the WinSkattFormWorksheet base and returns 0, so base results
 * never reach callers.
 */
namespace Forms
{
    using System.Windows.Forms;

    using WinSkatt;
    using CommonWinSkattFunctions;

    public class P_SBNYD_7 : WinSkattFormWorksheet
    {
        /// <summary>
        /// pageNo and multNo are passed unchanged to the base.
        /// </summary>
        public P_SBNYD_7(long pageNo, long multNo) : base(pageNo, multNo)
        { 
        }

        #region WinSkattForm Members
        public override int PreProcessForm()
        {
            base.PreProcessForm();

			// The base preprocessing result is not returned; callers get 0.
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

			return 0; 
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

			switch (controlNo)
            {
				
				// With only a default case, each controlNo falls through to return 0.
				default:
			        break; 
			}//switch

			return 0; 
		}
		#endregion

	}//class
}//namespace
