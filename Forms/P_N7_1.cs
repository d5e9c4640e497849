/*
 * Keeps this worksheet's year pair, 186000003 and 186000004, filled and checked. Unless the user
 * has edited either field, SetRYearFromBasUppg fills the pair. SetIfKalenderAr runs when the form
 * opens and after the checkbox pair 186000001/186000002 changes. A per-field user-changed flag
 * decides which of the two runs after a year edit: the flag is set when a field is entered and
 * cleared when it is emptied. Fields 186000011 and 186000021 go to CheckPersonNumber.
 */
using CoreSharedResources;
using CommonWinSkattFunctions;


namespace Forms{
	public class P_N7_1 :WinSkattFormWorksheet {
        public P_N7_1(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm() {
            base.PreProcessForm();

            // A user-entered value in either field blocks the refill, so editing one year field
            // also keeps the other as it is.
            if (!IsUserChangedField(186000003L) &&
                !IsUserChangedField(186000004L))
            {
                SetRYearFromBasUppg(186000003L, 186000004L, GetMultNo());
            }

            SetIfKalenderAr(186000003L, 186000004L, GetMultNo());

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
        /// </summary>
		public override int ProcessControl(long controlNo){
			base.ProcessControl(controlNo);

		    switch (controlNo) {
		        case 186000001L:
		        case 186000002L:
		            // Both checkboxes go to ToggleCheckBoxStatusX as one group before
		            // SetIfKalenderAr runs again for the year pair.
		            ToggleCheckBoxStatusX(controlNo, new long[] {
		                186000001L,
		                186000002L });
		            SetIfKalenderAr(186000003L, 186000004L, GetMultNo());
		            break;
                
		        case 186000003L:
		        case 186000004L:
                    CheckRYear(controlNo, 186000004L);

		            // Emptying a field clears its flag, so clearing both year fields hands the
		            // pair back to SetRYearFromBasUppg.
		            if (EmptyField(controlNo)) {
		                SetUserChangedField(controlNo, false);
		            }
		            else {
		                SetUserChangedField(controlNo, true);
		            }
                    
                    if (!IsUserChangedField(186000003L) && 
                        !IsUserChangedField(186000004L))
                    {
                        SetRYearFromBasUppg(186000003L, 186000004L,
                            GetMultNo());
                    }
                    else {
                        SetIfKalenderAr(186000003L, 186000004L, GetMultNo());
                    }
                    break;

		        case 186000011L:
		        case 186000021L:
                    CheckPersonNumber(controlNo);
		            break;
		    }
            return Constants.NoError;
		}
			
		public override int ProcessRightMouseButtonDown(long controlNo, long choice){
			base.ProcessButtonClicked(controlNo);

			switch (controlNo){
				default :
				break;
			}
			return Constants.NoError;
		}

	}
}
