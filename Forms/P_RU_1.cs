/*
 * Two worksheet pages of form 266 that both build on P_RU. The first page totals columns of two
 * tables into 266000191/192 and 266000391/392. The second page totals three columns of a larger
 * table, plus amounts taken from linked form 613, into 266005492 to 494. Each ProcessControl may
 * first fill a computed neighbour field and then reruns SumAll. Each SumAll calls
 * SumLinkedForms(102, 266) when one of its watched totals has changed.
 */
using CommonWinSkattFunctions;
using CoreBotManager;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CorePrintEngine;
using CoreUtilities;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattWarningManager;
using WinSkattConstants;

using CoreMainForm;
using CoreSharedResources;



namespace Forms
{
    public class P_RU_1 : P_RU
    {
        public P_RU_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetBeskattningsAr(266000004, false);

            SumAll();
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

            long ctrlFldNo = MainForm.ControlNoToFieldNo(controlNo);

            // Field numbers below 90 that end in 1 are checked: a value of 200 or more writes 30 %
            // of it, through CTMath.RoundDown, into the next control. Example: 1,000 gives 300 in
            // the next field, while 150 leaves the next field unchanged.
            if (ctrlFldNo < 90)
            {
                long column = ctrlFldNo % 10;
                if (column == 1 && GetField(controlNo) >= 200)
                    SetField(controlNo + 1, CTMath.RoundDown(GetField(controlNo) * (30 / 100.0)));
            }

            // Field 110 writes 1.67 % of its value into the next control; for example, 10,000
            // gives 167.
            if (ctrlFldNo == 110)
                SetField(controlNo + 1, CTMath.RoundDown(GetField(controlNo) * 0.0167));

            SumAll();
            return 0;
        }

        // Högerklicksstyrda popup-menyn
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                default:
                    break;
            }

            return 0;
        }

        public override void SumAll()
        {
            // The old values of 191, 391 and 192 decide whether SumLinkedForms is called at the
            // end.
            double oldF = GetField(266000191), oldG = GetField(266000391), oldH = GetField(266000192);

            // GetLoopValues gets a first field, a last field and a step of 10, which matches the
            // ten-field row layout. The totals 391 and 392 also add single fields that lie outside
            // the loop ranges.
            SetField(266000191, GetLoopValues(266000011, 266000111, 10));
            SetField(266000192, GetLoopValues(266000012, 266000082, 10));

            SetField(266000391, GetLoopValues(266000201, 266000361, 10) + GetField(266000401));
            SetField(266000392, GetLoopValues(266000202, 266000362, 10) + GetField(266000412) + GetField(266000422));

            if (oldF != GetField(266000191) || oldG != GetField(266000391) || oldH != GetField(266000192))
                SumLinkedForms(102, 266);
        }
    }

    public class P_RU_2 : P_RU
    {
        public P_RU_2(long pageNo, long multNo) : base(pageNo, multNo) { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            GetValuesFromBFU();
            SumAll();

            // The BFU link is enabled only when the main form is 102; otherwise it is disabled and
            // its text is left unset.
            if (GetMainForm() == 102)
            {
                EnableControls(true, 266005900);
                SetHyperlinkText(266005900, "BFU");
            }
            else
            {
                EnableControls(false, 266005900);
            }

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

            long ctrlFldNo = MainForm.ControlNoToFieldNo(controlNo);

            // The same 30 % rule as on the first page applies here, but to field numbers from 202
            // to 392 that end in 2.
            if ((ctrlFldNo >= 202 && ctrlFldNo <= 392))
            {
                long column = ctrlFldNo % 10;
                if (column == 2 && GetField(controlNo) >= 200)
                    SetField(controlNo + 1, CTMath.RoundDown(GetField(controlNo) * (30 / 100.0)));
            }

            SumAll();
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                case 266005900:
                    string hlText = GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;

                    long formNo = GetFormNoFromHyperlinkText(hlText);
                    long multNo = GetFirstFreeMultNoInForm(formNo);

                    CoreFormModel.Form thisForm = FormModel.GetForm(base.FormNo, base.MultNo);
                    bool formExist = FormExist(formNo, 0);

                    // The multiple is chosen the same way as on form 137: the linked multiple
                    // first, then the first multiple of a multiple form. Unlike form 137, the
                    // target is opened without changing its links.
                    if (formExist && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(formNo))
                        if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                        else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                            multNo = GetFirstMultNoInForm(formNo);

                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);

                    break;
                default:
                    break;
            }
            return 0;
        }

        public void GetValuesFromBFU()
        {
            long bfuMultNo = GetFirstMultNoInForm(613);
            double kapital = 0, allmän = 0, nasta = 0, sarskild = 0;
            // The link is checked first on the first 613 multiple. When that link holds, each 613
            // multiple that is linked to this page is summed. When it does not hold, the
            // three fields are zeroed.
            if (FormModel.IsLinkedTo(613, bfuMultNo, 266, GetMultNo()))
            {
                while (bfuMultNo != 0)
                {
                    if (FormModel.IsLinkedTo(613, bfuMultNo, 266, GetMultNo()))
                    {
                        // Each call gathers one column over the rows of one 613 multiple, from the
                        // first field to the last in steps of 10.
                        sarskild += GetLoopValues(613000009, 613000359, 10, bfuMultNo, 0, false);
                        kapital += GetLoopValues(613000014, 613000364, 10, bfuMultNo, 0, false);
                        allmän += GetLoopValues(613000012, 613000362, 10, bfuMultNo, 0, false);
                        nasta += GetLoopValues(613000013, 613000363, 10, bfuMultNo, 0, false);
                    }

                    bfuMultNo = GetNextMultNoInForm(613, bfuMultNo);
                }
                SetField(266005452, allmän); // Kod 4.1
                SetField(266005453, kapital); // Kod 4.10
                SetField(266005454, nasta); // Kod 4.20
            }
            else
            {
                SetZeroField(266005452, 266005453, 266005454); // Kod 4.1 Kod 4.10 Kod 4.20
            }
        }

        public override void SumAll()
        {
            // Each total adds the rows from 202 to 392, one of the amounts 452 to 454, and the
            // rows from 592 to 642. Only 492 and 493 are watched when deciding whether form 102 is
            // recalculated.
            double oldKap = GetField(266005492), oldNast = GetField(266005493);

            double kapSumma, allSumma, nastaSumma;
            kapSumma = GetLoopValues(266005202, 266005392, 10) + GetField(266005452); // Kod 4.1
            allSumma = GetLoopValues(266005203, 266005393, 10) + GetField(266005453); // Kod 4.10
            nastaSumma = GetLoopValues(266005204, 266005394, 10) + GetField(266005454); // Kod 4.20

            kapSumma += GetLoopValues(266005592, 266005642, 10);

            allSumma += GetLoopValues(266005593, 266005643, 10);

            nastaSumma += GetLoopValues(266005594, 266005644, 10);

            SetField(266005492, kapSumma);
            SetField(266005493, allSumma);
            SetField(266005494, nastaSumma);

            if (oldKap != GetField(266005492) || oldNast != GetField(266005493))
                SumLinkedForms(102, 266);
        }
    }
}
