/*
 * Fourth K10 page. On load it runs the base processing and then the inherited SumAll.
 * ProcessControl dispatches by control number. Identity-number fields go only to
 * CheckPersonNumber, and amount fields rerun UpdatePage4. Four of the amount fields (205015141,
 * 205015142, 205015157 and 205015158) are flagged as user-changed before that update. A right
 * click is passed on to ProcessButtonClicked with the choice dropped.
 */
using CommonWinSkattFunctions;
using CoreMainForm;
using WinSkattMainClass;
using CoreInfo;
using CoreFormModel;
using CoreWarningManager;
using CoreCommonTypes;

namespace Forms
{
    /// <summary>
    /// Fourth page of the K10 form. Most inputs only trigger UpdatePage4; a few also run validation
    /// or user-change marking.
    /// </summary>
    public class P_K10_4 : P_K10
    {
        #region Constructor
        public P_K10_4(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region PreProcessForm
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // SumAll is the only recalculation on load. UpdatePage4 runs only when a control is
            // edited.
            SumAll();
            return 0;
        }
        #endregion

        #region PostProcessForm
        public override int PostProcessForm()
        {
            // Nothing is added here beyond the base handling.
            base.PostProcessForm();
            return 0;
        }
        #endregion

        #region ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                //3.3
                case 205015002:
                    // Identity number fields are validated only. They do not feed the page totals.
                    CheckPersonNumber(controlNo, 0);
                    break;

                // Fields 205015010 and 205015011 each trigger a plain recalculation, without a
                // user-changed flag.
                case 205015010:
                    UpdatePage4();                  
                    break;
                case 205015011:                   
                    UpdatePage4();
                    break;
                case 205015020:
                    // Fields 205015020 to 205015022 are validated one by one with mode 0, like
                    // 205015002. None of them triggers UpdatePage4.
                    CheckPersonNumber(controlNo, 0);                    
                    break;
                case 205015021:                    
                    CheckPersonNumber(controlNo, 0);
                    break;
                case 205015022:
                    CheckPersonNumber(controlNo, 0);                   
                    break;
                case 205015120:
                    UpdatePage4();
                    break;
                // Each of these grouped amount inputs only reruns the page 4 calculation.
                case 205015124:
                case 205015125:
                    UpdatePage4(); 
                    break;                
                case 205015130:
                case 205015131:                   
                case 205015132:
                case 205015133:
                    UpdatePage4();
                    break;
                case 205015134:                   
                    UpdatePage4();
                    break;
                case 205015141:
                    // These amount fields are marked as user-entered before the update. This keeps
                    // UpdatePage4 from recomputing over them.
                    SetUserChangedField(controlNo, true);
                    UpdatePage4();                    
                    break;
                case 205015142:
                    SetUserChangedField(controlNo, true);
                    UpdatePage4();
                    break;
                // Unlike its neighbours 205015141 and 205015142, this field is not flagged before
                // UpdatePage4 runs.
                case 205015143:
                    UpdatePage4();
                    break;
                case 205015150:
                case 205015151:
                    UpdatePage4();
                    break;
                // Same rule as 205015141 and 205015142: the manual entry is kept before
                // recalculation.
                case 205015157:
                    SetUserChangedField(controlNo, true);
                    UpdatePage4();                   
                    break;
                case 205015158:
                    SetUserChangedField(controlNo, true);
                    UpdatePage4();                   
                    break;
                // Field 205015159 is also left unflagged, unlike 205015157 and 205015158 above it.
                case 205015159:
                    UpdatePage4();
                    break;
                // Unlisted controls get only the base.ProcessControl handling called before the
                // switch.
                default:
                    break;
            }
            return 0;
        }
        #endregion

        #region ProcessRightMouseButtonDown
        /// <summary>
        /// ProcessRightMouseButtonDown - hanterar högerklick för snabbval i växlingslistan
        /// </summary>
        /// <param name="controlNo">sende</param>
        /// <param name="choice"></param>
        /// <returns></returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is ignored. The control number alone goes to
            // ProcessButtonClicked.
            ProcessButtonClicked(controlNo);
            return 0;
        }
        #endregion
    }
}
