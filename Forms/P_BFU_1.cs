/*
 * Works a worksheet of 36 rows whose controls step by ten, from 613000012 up to field 364, where
 * column 2 feeds a 30 % amount in column 4. It also keeps totals across every instance of form
 * 613. ProcessControl takes the column from the field number modulo 10, reacts to columns 0, 2, 3
 * and 9, and calls SumAll on every path. SumAll walks all instances, writes running totals into
 * 613000812 to 613000814 and then pushes them to forms 266 and 265 when they exist. The hyperlink
 * 613000900 opens form 265 and links this form to the opened instance.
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
    /// Blankett 25/8_04 BFU -  Underlag för beräkning av preliminär B-skatt 
    /// </summary>
    public class P_BFU_1 : WinSkattFormWorksheet
    {
        public P_BFU_1(long pageNo, long multNo)
            : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        { 
            base.PreProcessForm();
            SumAll();
            SetHyperlinkText(613000900, "FR");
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

            long fieldNo = ControlNoToFieldNo(controlNo);

            
            // Only field numbers below 364 belong to the rows; other fields skip the column switch
            // and reach the final SumAll. The column is the last digit of the field number, so
            // field 152 is column 2.
            if (fieldNo < 364)
            {
                long ColNo = fieldNo % 10;
                switch (ColNo)
                {
                    // The handled columns return 1 and every other control returns 0, but all of
                    // them run SumAll before returning.
                    case 0:
                        GetAktiekurs(controlNo);
                        SumAll();
                        return 1;
                    case 9:
                        // Column 9 points back to its row's column-0 control nine numbers lower,
                        // so columns 0 and 9 both lead to the same GetAktiekurs call.
                        GetAktiekurs(controlNo - 9);
                        SumAll();
                        return 1;
                    case 2:
                        // Column 4 receives 30 % of column 2 with no rounding here: 1000 gives
                        // 300, and 1234 gives 370.2.
                        SetField(controlNo+2,GetField(controlNo) * 0.30);
                        SumAll();
                        return 1;                    
                    case 3:
                        SumAll();
                        return 1;
                    default:
                        break;
                }
            }

            SumAll();
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            if (controlNo == 613000900)
            {
                
                // The link always targets form 265 and opens it at the field for control
                // 265000001.
                long NewControlNo = 265000001;
                long NewFormNo = 265;
                long NewMultNo = 0;
                // The instance is chosen the same way as in P_BAR_1: first free by default, then
                // an instance already linked to this form, else the first existing instance of a
                // multiple form.
                NewMultNo = GetFirstFreeMultNoInForm(NewFormNo);
                Form thisform = FormModel.GetForm((uint)FormNo, MultNo);
                bool FormExist = base.FormExist(NewFormNo, 0);
                if (FormExist && !(ApplicationInfo.FormInfo.IsMainForm(NewFormNo)))
                {
                    if (FormModel.GetFirstFormLinkedToForm(NewFormNo, thisform) != null)
                    {
                        NewMultNo = FormModel.GetFirstFormLinkedToForm(NewFormNo, thisform).MultNo;
                    }
                    else if ((ApplicationInfo.FormInfo.IsMultiple(NewFormNo)) && (NewMultNo > 1))
                    {
                        NewMultNo = GetFirstMultNoInForm(NewFormNo);
                    }
                }

                WinSkattMain.Instance.ShowForm(NewFormNo, 0, MainForm.ControlNoToFieldNo(NewControlNo), NewMultNo);
                //Koppla formuläret som öppnats till detta formulär                
                Form form = FormModel.GetForm((uint)FormNo, MultNo);
                // All existing links of this form are dropped before the opened instance is added,
                // so afterwards this form points only at the form just shown.
                form.RemoveAllLinks();
                form.AddLink(FormModel.GetForm(NewFormNo, NewMultNo));
            }
            return 0;
        }
        public void GetAktiekurs(long controlNo)
        {
            GetAktiekurs(controlNo, true);
        }
        public void GetAktiekurs(long controlNo, bool quiet)
        {
        }
        public void SetPrelSkatt()
        {
            // Covers column 2 of all 36 rows. Only positive amounts are recalculated, so a zero or
            // negative row keeps its current column-4 value. For example, 1234 gives 370.2, which
            // is then passed to CTMath.RoundDown.
            for (long ControlNo = 613000012; ControlNo <= 613000362; ControlNo += 10)
            {
                if (GetField(ControlNo) > 0)
                {
                    SetField(ControlNo + 2, CTMath.RoundDown(GetField(ControlNo) * 0.30));
                }
            }
        }
        
        
        
        public override void SumAll()
        {

            // The loop ends when GetNextMultNoInForm returns 0; if no instance exists, the first
            // number is 0 and only the linked-form step runs.
            long LoopMultNo = GetFirstMultNoInForm(613);
            double SumPrelSkattBevilj = 0;
            double SumPrelSkattDispon = 0;
            double SumPrelSkatt = 0;
            while (LoopMultNo != 0)
            {
                // The sums are not reset between instances, so each instance stores the running
                // total up to and including itself. If instance 1 has 100 and instance 2 has 50 in
                // column 2, field 613000812 becomes 100 on instance 1 and 150 on instance 2.
                SumPrelSkattBevilj = SumPrelSkattBevilj + GetLoopValues(613000012,613000362,10,LoopMultNo);
                SumPrelSkattDispon = SumPrelSkattDispon + GetLoopValues(613000013, 613000363, 10, LoopMultNo);
                SumPrelSkatt = SumPrelSkatt + GetLoopValues(613000014, 613000364, 10, LoopMultNo);
                SetField(613000812, SumPrelSkattBevilj, LoopMultNo);
                SetField(613000813, SumPrelSkattDispon, LoopMultNo);
                SetField(613000814, SumPrelSkatt, LoopMultNo);
                LoopMultNo = GetNextMultNoInForm(613, LoopMultNo);
            }

            // Forms 266 and 265 are refreshed on each call when they exist, after all instance
            // totals are written.
            if (FormExist(266))
            {
                SumLinkedForms(266, 613);
            }
            if (FormExist(265))
            {
                SumLinkedForms(265, 613);
            }
        }

    }
}
