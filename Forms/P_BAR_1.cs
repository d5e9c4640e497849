/*
 * Runs a worksheet of 25 rows, each made of seven controls at offsets 0 to 6 from 546000010 plus
 * ten times the row index. Row totals go into 546000263 to 546000266 and are passed on to other
 * forms. For each control it receives, ProcessControl first handles ditto entry in column 1 and
 * date checks in column 2. It then recomputes the changed row through ProcessOneRow and ends with
 * SumAll. SumAll totals columns 3 to 6 of all rows and pushes the totals to forms 545, 203 and 225
 * when they apply. PreProcessForm runs SumAll when the form opens and enables or disables the
 * hyperlink 546000910 and control 546000889; a click on that hyperlink opens the form the link
 * names.
 */
using CoreMainForm;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// Blankett 25/7_04 BAR K4 Beräkning av periodiseringsfond och skattemässig värdeminskning
    /// </summary>
    public class P_BAR_1 : WinSkattFormWorksheet
    {
        public P_BAR_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        
        // PreProcessForm     
        public override int PreProcessForm()
        { 
            // The base setup runs first, then SumAll, so the totals shown on opening match the
            // rows even if row values were changed elsewhere.
            base.PreProcessForm();
            SumAll();

            SetHyperlinkText(546000910, "K4");           //SetHyperlinkText endast för att få startformuläret i huvudformuläret
            // The hyperlink can only be used when GetMainForm() returns 102 or 190; for any other
            // main form it stays visible but disabled.
            if (GetMainForm() == 102 || GetMainForm() == 190)
            {
                EnableControl(546000910, true);
            }
            else
            {
                EnableControl(546000910, false);
            }
            // Control 546000889 is enabled only while instance 1 of form 102 exists, and this is
            // checked again each time the form is opened.
            if (!FormExist(102, 1))
            {
                EnableControl(546000889, false);
            }
            else
            {
                EnableControl(546000889, true);               
            }
                                    
            return 0;
        }
                        
        // PostProcessForm
        public override int PostProcessForm()
        {
           base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // This first switch handles only the column-1 controls (ending in 1) and column-2
            // controls (ending in 2) of the 25 rows; all other controls pass through untouched.
            switch (controlNo)
            {               
                case 546000011:
                case 546000021:
                case 546000031:
                case 546000041:
                case 546000051:
                case 546000061:
                case 546000071:
                case 546000081:
                case 546000091:
                case 546000101:
                case 546000111:
                case 546000121:
                case 546000131:
                case 546000141:
                case 546000151:
                case 546000161:
                case 546000171:
                case 546000181:
                case 546000191:
                case 546000201:
                case 546000211:
                case 546000221:
                case 546000231:
                case 546000241:
                case 546000251:
                    {
                        // A double quote or plus sign typed into column 1 means "same as above":
                        // the field takes the X value of the same column one row up, ten control
                        // numbers lower. For example, typing " in 546000021 copies the X value of
                        // 546000011. Row 1 (546000011) is excluded because it has no row above.
                        if (controlNo > 546000011 && (GetXField(controlNo) == "\"" || GetXField(controlNo)=="+"))
                        {
                            SetField(controlNo, GetXField(controlNo - 10));
                        }
                        break;
                    }
                case 546000012:
                case 546000022:
                case 546000032:
                case 546000042:
                case 546000052:
                case 546000062:
                case 546000072:
                case 546000082:
                case 546000092:
                case 546000102:
                case 546000112:
                case 546000122:
                case 546000132:
                case 546000142:
                case 546000152:
                case 546000162:
                case 546000172:
                case 546000182:
                case 546000192:
                case 546000202:
                case 546000212:
                case 546000222:
                case 546000232:
                case 546000242:
                case 546000252:
                    {
                        // Column-2 controls are validated as dates. The control then also falls
                        // into the row switch below, so its row is recomputed as well.
                        CheckDate(controlNo);
                        break;   
                    }
            }

            // Changed values at the starting page, must by sum!                        
            switch (controlNo)
            {
                // Any change in a row's controls, offsets 0 to 6, recomputes that row through its
                // offset-6 control. For example, a change to 546000013 calls
                // ProcessOneRow(546000016). The ditto copy and the date check above also land
                // here, so their effects reach the row result.
                case 546000010 + 0:
                case 546000010 + 1:
                case 546000010 + 2:
                case 546000010 + 3:
                case 546000010 + 4:
                case 546000010 + 5:
                case 546000010 + 6:
                    {
                        ProcessOneRow(546000010 + 6);
                        break;
                    }
                case 546000010 + 10:
                case 546000010 + 11:
                case 546000010 + 12:
                case 546000010 + 13:
                case 546000010 + 14:
                case 546000010 + 15:
                case 546000010 + 16:
                    {
                        ProcessOneRow(546000010 + 16);
                        break;
                    }
                case 546000010 + 20:
                case 546000010 + 21:
                case 546000010 + 22:
                case 546000010 + 23:
                case 546000010 + 24:
                case 546000010 + 25:
                case 546000010 + 26:
                    {
                        ProcessOneRow(546000010 + 26);
                        break;
                    }
                case 546000010 + 30:
                case 546000010 + 31:
                case 546000010 + 32:
                case 546000010 + 33:
                case 546000010 + 34:
                case 546000010 + 35:
                case 546000010 + 36:
                    {
                        ProcessOneRow(546000010 + 36);
                        break;
                    }
                case 546000010 + 40:
                case 546000010 + 41:
                case 546000010 + 42:
                case 546000010 + 43:
                case 546000010 + 44:
                case 546000010 + 45:
                case 546000010 + 46:
                    {
                        ProcessOneRow(546000010 + 46);
                        break;
                    }
                case 546000010 + 50:
                case 546000010 + 51:
                case 546000010 + 52:
                case 546000010 + 53:
                case 546000010 + 54:
                case 546000010 + 55:
                case 546000010 + 56:
                    {
                        ProcessOneRow(546000010 + 56);
                        break;
                    }
                case 546000010 + 60:
                case 546000010 + 61:
                case 546000010 + 62:
                case 546000010 + 63:
                case 546000010 + 64:
                case 546000010 + 65:
                case 546000010 + 66:
                    {
                        ProcessOneRow(546000010 + 66);
                        break;
                    }
                case 546000010 + 70:
                case 546000010 + 71:
                case 546000010 + 72:
                case 546000010 + 73:
                case 546000010 + 74:
                case 546000010 + 75:
                case 546000010 + 76:
                    {
                        ProcessOneRow(546000010 + 76);
                        break;
                    }
                case 546000010 + 80:
                case 546000010 + 81:
                case 546000010 + 82:
                case 546000010 + 83:
                case 546000010 + 84:
                case 546000010 + 85:
                case 546000010 + 86:
                    {
                        ProcessOneRow(546000010 + 86);
                        break;
                    }
                case 546000010 + 90:
                case 546000010 + 91:
                case 546000010 + 92:
                case 546000010 + 93:
                case 546000010 + 94:
                case 546000010 + 95:
                case 546000010 + 96:
                    {
                        ProcessOneRow(546000010 + 96);
                        break;
                    }
                case 546000010 + 100:
                case 546000010 + 101:
                case 546000010 + 102:
                case 546000010 + 103:
                case 546000010 + 104:
                case 546000010 + 105:
                case 546000010 + 106:
                    {
                        ProcessOneRow(546000010 + 106);
                        break;
                    }
                case 546000010 + 110:
                case 546000010 + 111:
                case 546000010 + 112:
                case 546000010 + 113:
                case 546000010 + 114:
                case 546000010 + 115:
                case 546000010 + 116:
                    {
                        ProcessOneRow(546000010 + 116);
                        break;
                    }

                case 546000010 + 120:
                case 546000010 + 121:
                case 546000010 + 122:
                case 546000010 + 123:
                case 546000010 + 124:
                case 546000010 + 125:
                case 546000010 + 126:
                    {
                        ProcessOneRow(546000010 + 126);
                        break;
                    }
                case 546000010 + 130:
                case 546000010 + 131:
                case 546000010 + 132:
                case 546000010 + 133:
                case 546000010 + 134:
                case 546000010 + 135:
                case 546000010 + 136:
                    {
                        ProcessOneRow(546000010 + 136);
                        break;
                    }
                case 546000010 + 140:
                case 546000010 + 141:
                case 546000010 + 142:
                case 546000010 + 143:
                case 546000010 + 144:
                case 546000010 + 145:
                case 546000010 + 146:
                    {
                        ProcessOneRow(546000010 + 146);
                        break;
                    }
                case 546000010 + 150:
                case 546000010 + 151:
                case 546000010 + 152:
                case 546000010 + 153:
                case 546000010 + 154:
                case 546000010 + 155:
                case 546000010 + 156:
                    {
                        ProcessOneRow(546000010 + 156);
                        break;
                    }
                case 546000010 + 160:
                case 546000010 + 161:
                case 546000010 + 162:
                case 546000010 + 163:
                case 546000010 + 164:
                case 546000010 + 165:
                case 546000010 + 166:
                    {
                        ProcessOneRow(546000010 + 166);
                        break;
                    }
               
                case 546000010 + 170:
                case 546000010 + 171:
                case 546000010 + 172:
                case 546000010 + 173:
                case 546000010 + 174:
                case 546000010 + 175:
                case 546000010 + 176:
                    {
                        ProcessOneRow(546000010 + 176);
                        break;
                    }
                case 546000010 + 180:
                case 546000010 + 181:
                case 546000010 + 182:
                case 546000010 + 183:
                case 546000010 + 184:
                case 546000010 + 185:
                case 546000010 + 186:
                    {
                        ProcessOneRow(546000010 + 186);
                        break;
                    }
                case 546000010 + 190:
                case 546000010 + 191:
                case 546000010 + 192:
                case 546000010 + 193:
                case 546000010 + 194:
                case 546000010 + 195:
                case 546000010 + 196:
                    {
                        ProcessOneRow(546000010 + 196);
                        break;
                    }

                case 546000010 + 200:
                case 546000010 + 201:
                case 546000010 + 202:
                case 546000010 + 203:
                case 546000010 + 204:
                case 546000010 + 205:
                case 546000010 + 206:
                    {
                        ProcessOneRow(546000010 + 206);
                        break;
                    }

                case 546000010 + 210:
                case 546000010 + 211:
                case 546000010 + 212:
                case 546000010 + 213:
                case 546000010 + 214:
                case 546000010 + 215:
                case 546000010 + 216:
                    {
                        ProcessOneRow(546000010 + 216);
                        break;
                    }

                case 546000010 + 220:
                case 546000010 + 221:
                case 546000010 + 222:
                case 546000010 + 223:
                case 546000010 + 224:
                case 546000010 + 225:
                case 546000010 + 226:
                    {
                        ProcessOneRow(546000010 + 226);
                        break;
                    }

                case 546000010 + 230:
                case 546000010 + 231:
                case 546000010 + 232:
                case 546000010 + 233:
                case 546000010 + 234:
                case 546000010 + 235:
                case 546000010 + 236:
                    {
                        ProcessOneRow(546000010 + 236);
                        break;
                    }

                case 546000010 + 240:
                case 546000010 + 241:
                case 546000010 + 242:
                case 546000010 + 243:
                case 546000010 + 244:
                case 546000010 + 245:
                case 546000010 + 246:
                    {
                        ProcessOneRow(546000010 + 246);
                        break;
                    }
                
            }


           // SumAll runs after every control, including controls outside the 25 rows, so the
           // totals and the linked forms are refreshed on each change.
           SumAll();  
           return 0;
        }
        
        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The button handling runs before the switch. Because the switch has only a default
            // branch, every right click is then passed to the shared external handler with this
            // form.
            ProcessButtonClicked(controlNo);
           
            switch (controlNo)
            {
                default:
                    {
                        ProcessRightMouseButtonDown_External(controlNo, choice, this);
                        break;
                    }
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Only the hyperlink control opens another form; any other left click gets only the
            // base handling.
            if (controlNo == 546000910)   //hyperlänken
            {
                string HyperlinkText = GetHyperlinkText(controlNo);
                long NewControlNo = 0;               
                // The target form number comes from the hyperlink text, which PreProcessForm sets.
                // The first free instance number is the default target instance.
                long NewFormNo = GetFormNoFromHyperlinkText(HyperlinkText);
                long FirstMultNo = GetFirstFreeMultNoInForm(NewFormNo);
                Form thisform = FormModel.GetForm((uint)FormNo, MultNo);
                bool FormExist = base.FormExist(NewFormNo, 0);
                // Main forms keep the first free instance number. For other forms that already
                // exist, the code picks an instance already linked to this form. If none is
                // linked, it picks the first existing instance of a multiple form once the first
                // free number is above 1.
                if (FormExist && !(ApplicationInfo.FormInfo.IsMainForm(NewFormNo)))
                {
                    if (FormModel.GetFirstFormLinkedToForm(NewFormNo, thisform) != null)
                    {
                        FirstMultNo = FormModel.GetFirstFormLinkedToForm(NewFormNo, thisform).MultNo;
                    }
                    else if ((ApplicationInfo.FormInfo.IsMultiple(NewFormNo)) && (FirstMultNo > 1))
                    {
                        FirstMultNo = GetFirstMultNoInForm(NewFormNo);
                    }
                }
                // NewControlNo stays 0, so the opened form gets the field number that
                // ControlNoToFieldNo returns for control 0 rather than a specific field.
                WinSkattMain.Instance.ShowForm(NewFormNo, 0, MainForm.ControlNoToFieldNo(NewControlNo), FirstMultNo);
            }
            return 0;
        }

        /// <summary>
        /// Takes the row's offset-6 control. It subtracts the offset-4 field from the offset-3
        /// field and writes the difference through PosValue into offset 5 and through AbsNegValue
        /// into offset 6. For example, 500 at 546000013 and 300 at 546000014 give a difference of
        /// 200. adjustFieldNo moves only the two source fields lower and leaves the targets as they
        /// are; every call in this form uses the default 0.
        /// </summary>
        public void ProcessOneRow(long controlNo, long adjustFieldNo = 0)
        {
            double värdeförändring = 0;                    
            värdeförändring = (GetField(controlNo - 3 - adjustFieldNo) - GetField(controlNo - 2 - adjustFieldNo));
            SetField(controlNo - 1, CTMath.PosValue(värdeförändring));
            SetField(controlNo, CTMath.AbsNegValue(värdeförändring));            
        }


        /// <summary>
        /// Sums columns 3 to 6 of all 25 rows into 546000263 to 546000266. It propagates to linked
        /// forms only when needed, as traced below.
        /// </summary>
        public override void SumAll()
        {
            long SumAreaAgr = 0;
            long SumNoOfLots = 0;
            long SumAvd_3_1 = 0;
            long SumSum_3_1 = 0;
            
            // The previous totals of columns 5 and 6 are read before they are overwritten. This
            // lets the comparison below detect a real change.
            double OldSumAvd_3_1 = GetField(546000265);
            double OldSumSum_3_1 = GetField(546000266);


            // ControlNo steps through the offset-3 control of each row, from 546000013 to
            // 546000253, which is 25 rows; the +1, +2 and +3 reads pick columns 4, 5 and 6 of the
            // same row.
            for (long ControlNo = 546000013; ControlNo <= 546000253; ControlNo +=10)
            {               
                // Each field is cast to long before it is added, so any fractional part is cut off
                // per field: 12.7 and 3.6 add up to 15, not 16.
                SumAreaAgr += (long)GetField(ControlNo);
                SumNoOfLots += (long)GetField(ControlNo+1);
                SumAvd_3_1 += (long)GetField(ControlNo+2);
                SumSum_3_1 += (long)GetField(ControlNo+3);
            }

            SetField(546000263, SumAreaAgr);
            SetField(546000264, SumNoOfLots);
            SetField(546000265, SumAvd_3_1);
            SetField(546000266, SumSum_3_1);

            // Forms 545 and 203 are refreshed only when the column-5 or column-6 total changed. A
            // change limited to the column-3 or column-4 totals does not reach them.
            if (OldSumAvd_3_1 != GetField(546000265) || OldSumSum_3_1 != GetField(546000266))
            {
                SumLinkedForms(545, 546);
                if (FormExist(203,1))
                {
                    SumLinkedForms(203, 546);           //OBS kan ej använda xFormExist pga MainForm=545 ej finns i microtemplate som anropas, formno=545 ska användas
                }
            }

            // Form 225 is refreshed on every SumAll call whenever it exists, whether or not any
            // total changed.
            if (FormExist(225, 0))
            {
                SumLinkedForms(225, 546);
            }
        }
    }


}
