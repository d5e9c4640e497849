/*
 * Drives one worksheet page: it fills in a period string, derives a row of percentages from it,
 * and computes values for five depreciation-style rows and two rule values. The lower of the two
 * rule values, or only the main one when checkbox 500000016 is set, is written to 500000043.
 * PreProcessForm seeds the period, sets read-only state and runs SumAll. ProcessControl then
 * recomputes only the fields downstream of the control that changed. Most rows go through
 * ProcessRow, and each ProcessRow call ends in SetLowestValue, so 500000042 and 500000043 are
 * refreshed after every row change. Field 500000044 can be set by hand or from its context menu,
 * and 500000047 follows it.
 */
using CoreFileSerializer;
using CoreBotManager;
using CoreConversionManager;
using CoreFormModel;
using CoreMainForm;
using CoreEventManager;
using CommonWinSkattFunctions;
using CorePrintEngine;
using WinSkattMainClass;
using CoreSharedResources;
using CoreWarningManager;
using CoreCommonTypes;

namespace Forms
{
	public class P_1200_1 : WinSkattFormWorksheet
	{
		public P_1200_1(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm()
        {
			base.PreProcessForm();
		    
			// The period is filled in only until the user edits it. After that, the user's value
			// is kept on every later load.
			if (!IsUserChangedField(500000006))
			{
				// When the application data holds no period, a fixed default period string is used
				// instead.
				string val = WinSkattMain.Instance.AppData.RakenAr;
			   	if (val.Length == 0)
					val = "20120101-20121231";
				SetField(500000006, val);
			}
			
			// The period field is editable only when the main form is 102. Otherwise it is locked.
			if (GetMainForm() == 102)
			{
				SetReadOnlyOnControl(500000006, false, false);
			}
			else
			{
				SetReadOnlyOnControl(500000006, true, true);
			}
			
            // SumAll needs the period set above, because it derives the year factor and the row
            // percentages from 500000006.
            SumAll();
                  
		    SetReadOnlyOnControls(true, true, 500000019, 500000024, 500000029, 500000034, 500000039, 500000020); 
            
            InitializePopupMenu(500000044);
            
            // Control 500000889 is enabled only while form 187 exists in the file.
            if (FormExist(187, 0))
            {
            	EnableControl(500000889, true);
            }
            else
            {
            	EnableControl(500000889, false);
            }
            
			return ErrCode.OK;
		}

		public override int PostProcessForm()
        {
            base.PostProcessForm();
			return ErrCode.OK;
		}

        /// <summary>
        /// Each case recomputes only its dependants. Fields 500000014 and 500000015 are rebuilt
        /// from 500000010 to 500000013 whenever any of those inputs, or the result fields
        /// themselves, change.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            string rakenAr;
            double avdrarsfactor;
            switch (controlNo)
            {
                case 500000006: //0
                    // The period changed, so the year factor and every derived percentage and row
                    // are recomputed.
                    CheckRYear(controlNo); SumAll(); break;
                // The value in 500000011 is mirrored into the first row's input 500000017 and the
                // main-rule chain is rerun. Row 17 is unlocked only while 500000011 is zero. A
                // nonzero value locks it and copies 500000011 into it again for this MultNo.
                case 500000011:
                    SetField(500000017, GetField(500000011));
                    ProcessRow(500000017);
                    SetField(500000014, CTMath.PosValue(GetField(500000010) + GetField(500000011) - GetField(500000012) - GetField(500000013)));

                    rakenAr = GetXField(500000006);
                    avdrarsfactor = 1;
                    // The exact year length is used only when the period string has 17 characters,
                    // which matches the length of the default period. Any other length keeps the
                    // factor at 1.
                    if (rakenAr.Length == 17) avdrarsfactor = Date.GetExactAccountYearLength(rakenAr, false);

                    // With a factor of 1 the multiplier is 1 − 0.3 = 0.7, so 10 000 in 500000014
                    // gives 7 000 in 500000015.
                    ConstMultiply(500000015, 500000014, 1 - 0.3 * avdrarsfactor);
                    SetLowestValue();

                    if (GetField(500000011) == 0)
                    {
                    	SetReadOnlyOnControl(500000017, false);
                    }
                    else
                    {
                    	SetReadOnlyOnControl(500000017, true, true);
                    }
                    SetField(500000017, GetField(500000011, MultNo), MultNo);
                    ProcessRow(500000017);
                    break;
                case 500000010:
                case 500000012:
                case 500000013:
                case 500000014:
                case 500000015:
                    SetField(500000014, CTMath.PosValue(GetField(500000010) + GetField(500000011) - GetField(500000012) - GetField(500000013)));
                    
                    rakenAr = GetXField(500000006);
				    avdrarsfactor = 1;
				    if (rakenAr.Length == 17) avdrarsfactor = Date.GetExactAccountYearLength(rakenAr, false); 
                    
                    ConstMultiply(500000015, 500000014, 1 - 0.3 * avdrarsfactor);
                    SetLowestValue();

                    // As with 500000011 and row 17, a nonzero 500000012 locks 500000018 and copies
                    // itself into it, and the first row is then rerun.
                    if (controlNo == 500000012)
                    {
                    	if (GetField(500000012) == 0)
                    	{
                    		SetReadOnlyOnControl(500000018, false);
                    	}
                    	else
                    	{
                    		SetReadOnlyOnControl(500000018, true, true);
                    	}
                    	SetField(500000018, GetField(500000012, MultNo), MultNo);
                    	ProcessRow(500000017);
                    }
                    break;
                case 500000016:
                    SetLowestValue(); break;
                case 500000017:
                case 500000018:
                case 500000019:
                case 500000020:
                case 500000021:
                    ProcessRow(500000017); break;
                case 500000022:
                case 500000023:
                case 500000024:
                case 500000026:
                    ProcessRow(500000022); break;
                // Editing one row's percentage overwrites every later row's percentage with a drop
                // of 20 each. This step does not check IsUserChangedField. For example, entering
                // 50 gives 30, 10, and 0 once PosValue is applied to −10. Every affected row is
                // then rerun.
                case 500000025:
                    SetField(500000030, CTMath.PosValue(GetField(500000025) - 20));
                    SetField(500000035, CTMath.PosValue(GetField(500000030) - 20));
                    SetField(500000040, CTMath.PosValue(GetField(500000035) - 20));
                    ProcessRow(500000022); ProcessRow(500000027); ProcessRow(500000032); ProcessRow(500000037);
                    break;
                case 500000027:
                case 500000028:
                case 500000029:
                case 500000031:
                    ProcessRow(500000027); break;
                case 500000030:
                    SetField(500000035, CTMath.PosValue(GetField(500000030) - 20));
                    SetField(500000040, CTMath.PosValue(GetField(500000035) - 20));
                    ProcessRow(500000027); ProcessRow(500000032); ProcessRow(500000037);
                    break;
                case 500000032:
                case 500000033:
                case 500000034:
                case 500000036:
                    ProcessRow(500000032); break;
                case 500000035:
                    SetField(500000040, CTMath.PosValue(GetField(500000035) - 20));
                    ProcessRow(500000032); ProcessRow(500000037);
                    break;
                case 500000037:
                case 500000038:
                case 500000039:
                case 500000040:
                case 500000041:
                    ProcessRow(500000037); break;
                case 500000044:
                // A warning is shown when the entered value is below the computed lowest value in
                // 500000043. The value is still accepted, and 500000047 is computed from it.
                case 500000046:
                	if (GetField(500000044) < GetField(500000043))
                	{
                		CoreSharedResources.Dialogs.QuickMessage.Show("Angivet skattemässigt restvärde understiger lägsta tillåtna skattemässiga restvärde.", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                	}
                	
                    SetField(500000047, CTMath.PosValue(GetField(500000046) - GetField(500000044))); break;
                default: break;
            }
            
            return ErrCode.OK;
        }
        
        /// <summary>
        /// The only menu action copies the lowest value from 500000043 into 500000044 and
        /// recomputes 500000047. The choice argument is not inspected.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
			ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 500000044:
                	SetField(500000044, GetField(500000043));
                	SetField(500000047, CTMath.PosValue(GetField(500000046) - GetField(500000044))); break;
                default: break;
			}
            return ErrCode.OK;
        }
        
        /// <summary>
        /// Returns null for every control except 500000044. For that control, the single menu label
        /// shows the current value of 500000043 with thousand separators.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
		{
            string[] ret = null;

            if (controlNo == 500000044)
			{
				ret = new string[] { "Hämta lägsta tillåtna värde (" + GetField(500000043).ToString().ThousandSeparator() + ")"};
			}

            return ret;
        }

        /// <summary>
        /// Each row spans five consecutive fields starting at controlNo: +0 is the base, +1 is
        /// subtracted from it, +2 is the difference, +3 is a percentage, and +4 is the difference
        /// times that percentage. The rows start at 17, 22, 27, 32 and 37.
        /// </summary>
        public void ProcessRow(long controlNo)
        {
            SetField(controlNo+2, CTMath.PosValue(GetField(controlNo) - GetField(controlNo + 1))); //Beräknat restvärde  
            // The percentage is divided by 100 and rounded to 4 decimals. For example, 80 gives a
            // factor of 0.8, so a difference of 5 000 yields 4 000 in +4.
            ConstMultiply(controlNo+4, controlNo+2, CTMath.RoundDecimals(4, GetField(controlNo+ 3) / 100));

            // Passes every row's +4 result field to GetLoopValues: a step of 5 from 500000021 to
            // 500000041 covers 21, 26, 31, 36 and 41. The returned value is stored as the
            // supplementary rule value in 500000042.
            SetField(500000042, GetLoopValues(500000021, 500000041, 5));
            SetLowestValue();
        }

        /// <summary>
        /// Writes the lowest allowed value to 500000043, choosing between the main-rule value in
        /// 500000015 and the supplementary value in 500000042.
        /// </summary>
        public void SetLowestValue()
        {
            double belopp = 0.00;
            double mainRuleValue = GetField(500000015);
            double supplementaryRuleValue = GetField(500000042);
			// When checkbox 500000016 is set, only the main rule counts. It is forced to a visible
			// zero when it is zero while 500000010 is not.
			if (IsXSet(500000016))
			{
            	belopp = mainRuleValue;
            	if (mainRuleValue == 0.00 && GetField(500000010) != 0)
				{
					belopp = 0;
					SetShowZero(true, 500000043);
				}
			}
			else
			{
				// The minimum is taken only when both values are non-negative, so main 7 000 and
				// supplementary 5 000 give 5 000. If either value is negative and neither is zero,
				// belopp stays at its initial 0 without SetShowZero.
				if (mainRuleValue >= 0 && supplementaryRuleValue >= 0)
				{
	            	belopp = CTMath.MinValue(mainRuleValue, supplementaryRuleValue);
	            }
	            // A zero on either side always gives a displayed zero, even when the other value
	            // is larger.
	            if (mainRuleValue == 0 || supplementaryRuleValue == 0)
				{
					belopp = 0;
					SetShowZero(true, 500000043);
				}
			}
            SetField(500000043, belopp);
        }

        /// <summary>
        /// Recomputes the whole page in dependency order: year factor, then percentages, then
        /// 500000014 and 500000015, then all five rows.
        /// </summary>
        public override void SumAll()
        {
            string rakenAr = GetXField(500000006);
            double avdrarsfactor = Date.GetExactAccountYearLength(rakenAr, false); 
		    // The factor is reset to 1 only when the period string is empty and is not a calendar
		    // year. Any nonempty period keeps the exact-length result.
		    if (!IsKalendarYear(GetXField(500000006)) && GetXField(500000006).Length == 0)
				avdrarsfactor = 1;  												
            // With a factor of 1, the first row's percentage is 100 − 20 = 80.
            SetField(500000020, 100.00 - 20.00 * avdrarsfactor);

            // Each later percentage is 20 below the previous one unless the user has changed it.
            // With a factor of 1 this gives 60, 40, 20 and 0, where the last is the PosValue of 0.
            if (!IsUserChangedField(500000025))
                SetField(500000025, CTMath.PosValue(GetField(500000020) - 20));
            if (!IsUserChangedField(500000030))
                SetField(500000030, CTMath.PosValue(GetField(500000025) - 20)); //Begarande av restvarde
            if (!IsUserChangedField(500000035)) 
                SetField(500000035, CTMath.PosValue(GetField(500000030) - 20)); //Teknisk Livslangd   
            if (!IsUserChangedField(500000040))
                SetField(500000040, CTMath.PosValue(GetField(500000035) - 20)); //Normal Livslangd
            
            SetField(500000014, CTMath.PosValue(GetField(500000010) + GetField(500000011) - GetField(500000012) - GetField(500000013)));  //Varderelevanta rorelseutgifter nasta ar 
           
            ConstMultiply(500000015, 500000014, 1 - 0.3 * avdrarsfactor);

            ProcessRow(500000017); ProcessRow(500000022); ProcessRow(500000027);
            ProcessRow(500000032); ProcessRow(500000037); 
        }
	}
}
