using WinSkattConstants;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreInfo;
using WinSkattSelvato;
using CoreTableModel;
using CoreMain;

namespace Forms
{
    /// <summary>
    /// Securities worksheet handler that adds nothing beyond the base worksheet except routing the
    /// right mouse button to the button-click handler.
    /// </summary>
    public class P_K4VARDEPAPPER_1 : WinSkattFormWorksheet
    {
        #region Constructors
        /// <summary>
        /// Pageno and multno gets hardcoded. Every worksheet should have a fixed
        /// page no and multno. Send values to base, no more to do. Let base set pageNo,
        /// multno in method withing scope of constructor.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        public P_K4VARDEPAPPER_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion
        #region Base Overrides
        /// <summary>
        /// Invoked before form is initialized and turned visible.
        /// </summary>
        /// <returns>int</returns>
        public override int PreProcessForm()
        {
            //Always run this call first.
            base.PreProcessForm();

            return 0;
        }
        /// <summary>
        /// Invoked after form is initialized and turned visible.
        /// </summary>
        /// <returns>int</returns>
        public override int PostProcessForm()
        {
            //Always run this call first.
            base.PostProcessForm();

            return 0;
        }
        /// <summary>
        /// Invoked when field is updated.
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns>int</returns>
        public override int ProcessControl(long controlNo)
        {
            //Always run this call first.
            base.ProcessControl(controlNo);
        

            return 0;
        }

        /// <summary>
        /// A right click is handled exactly like a button click; the choice argument is ignored.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }

        #endregion

        #region Logic
        #endregion
    }
}

namespace Forms
{
    /// <summary>
    /// Second securities worksheet handler, with the same empty behaviour as the first.
    /// </summary>
    public class P_K4VARDEPAPPER_2 : WinSkattFormWorksheet
    {
        #region Constructors
        /// <summary>
        /// Pageno and multno gets hardcoded. Every worksheet should have a fixed
        /// page no and multno. Send values to base, no more to do. Let base set pageNo,
        /// multno in method withing scope of constructor.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        public P_K4VARDEPAPPER_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion
        #region Base Overrides
        /// <summary>
        /// Invoked before form is initialized and turned visible.
        /// </summary>
        /// <returns>int</returns>
        public override int PreProcessForm()
        {
            //Always run this call first.
            base.PreProcessForm();

            return 0;
        }
        /// <summary>
        /// Invoked after form is initialized and turned visible.
        /// </summary>
        /// <returns>int</returns>
        public override int PostProcessForm()
        {
            //Always run this call first.
            base.PostProcessForm();

            return 0;
        }
        /// <summary>
        /// Invoked when field is updated.
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns>int</returns>
        public override int ProcessControl(long controlNo)
        {
            //Always run this call first.
            base.ProcessControl(controlNo);


            return 0;
        }

        /// <summary>
        /// A right click is handled exactly like a button click; the choice argument is ignored.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }

        #endregion

        #region Logic
        #endregion
    }
}
