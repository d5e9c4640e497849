/*
 * Form class whose every hook only defers to WinSkattFormWorksheet. The pre-process and
 * post-process passes and control events run the base code and then answer Constants.NoError.
 */
using System.Windows.Forms;
using CoreSharedResources;
using CoreConversionManager;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreUtilities;
using CoreInfo;
using CoreSharedResources.Dialogs;
using CoreBotManager;
using CoreFormModel;

namespace Forms
{
	/// 
	/// P_SSNE_3 the form class.
	///
	public class P_SSNE_3 : WinSkattFormWorksheet
	{
        #region Constructor

		public P_SSNE_3(long pageNo, long multNo) : base(pageNo, multNo) {}

        #endregion
        public override int PreProcessForm(){
			base.PreProcessForm();

			return Constants.NoError;
		}

        public override int PostProcessForm(){
			base.PostProcessForm();

			return Constants.NoError;
		}

        /// <summary>
        				/// Form control events.
        		/// 
        		/// control_no values 1 - N.
        		///
        		/// </summary>
        public override int ProcessControl(long controlNo){
			base.ProcessControl(controlNo);

			return Constants.NoError;
		}

        public override int ProcessRightMouseButtonDown(long controlNo, long choice){
			// A right-click is handed to the base as a button click on the same control. The
			// switch holds only a default case, so nothing more happens.
			base.ProcessButtonClicked(controlNo);

			switch (controlNo){
				default :
					break;
			}
			return Constants.NoError;
		}
	}//End of class.
}//End of namespace.
