/*
 * Splits amounts on six worksheet lines into two results each and pushes the line totals to the K4
 * form. Each line is four consecutive controls, two inputs followed by two results, and
 * ProcessOneLine finds the inputs by subtracting 3 and 2 from the last control. A right-click or
 * popup on a line's name, amount or person number reads the N3A instances to fill or preview that
 * line. When the main form is K4, two links jump into K4.
 */
using WinSkattMainClass;
using CoreImportExport;
using WinSkattDecl;
using CoreFormModel;
using Forms;
using CommonWinSkattFunctions;
using CoreCommonTypes;

namespace Forms
{
    public class P_K15A_1 : WinSkattFormWorksheet
    {
        public P_K15A_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Link 120000901 is enabled only when this worksheet is opened under K4, and only then
            // are the hyperlink texts of both links set.
            if (GetMainForm() == (long)EnumFormCode.FormCode.kK4)
            {
                EnableControl(120000901L, true);
                SetHyperlinkText(120000901L, "83");
                SetHyperlinkText(120000902L, "64");
            }else
                EnableControl(120000901L, false);
            
            
            // These 18 controls are the name, amount and person-number fields of the six lines,
            // the same set handled by the right-click and popup methods.
            InitializePopupMenu(120000006L);
            InitializePopupMenu(120000040L);
            InitializePopupMenu(120000009L);
            InitializePopupMenu(120000012L);
            InitializePopupMenu(120000041L);
            InitializePopupMenu(120000015L);
            InitializePopupMenu(120000018L);
            InitializePopupMenu(120000042L);
            InitializePopupMenu(120000021L);
            InitializePopupMenu(120000024L);
            InitializePopupMenu(120000043L);
            InitializePopupMenu(120000027L);
            InitializePopupMenu(120000045L);
            InitializePopupMenu(120000046L);
            InitializePopupMenu(120000049L);
            InitializePopupMenu(120000055L);
            InitializePopupMenu(120000056L);
            InitializePopupMenu(120000059L);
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
            switch (controlNo)
            {
                // Date and person-number fields are only validated; they play no part in the line
                // arithmetic.
                case 120000007L:
                case 120000013L:
                case 120000019L:
                case 120000025L:
                case 120000047L:
                case 120000057L:
                    CheckDate(controlNo);
                    break;
                case 120000040L:
                case 120000041L:
                case 120000042L:
                case 120000043L:
                case 120000046L:
                case 120000056L:
                    CheckPersonNumber(controlNo);
                    break;
                // Any of a line's four controls recomputes that line, identified by its last
                // control.
                case 120000008L:
                case 120000009L:
                case 120000010L:
                case 120000011L:
                    ProcessOneLine(120000011L);
                    break;
                case 120000014L:
                case 120000015L:
                case 120000016L:
                case 120000017L:
                    ProcessOneLine(120000017L);
                    break;
                case 120000020L:
                case 120000021L:
                case 120000022L:
                case 120000023L:
                    ProcessOneLine(120000023L);
                    break;
                case 120000026L:
                case 120000027L:
                case 120000028L:
                case 120000029L:
                    ProcessOneLine(120000029L);
                    break;
                case 120000048L:
                case 120000049L:
                case 120000050L:
                case 120000051L:
                    ProcessOneLine(120000051L);
                    break;
                // Besides the sixth line's four controls, the grand totals 120000030 and 120000031
                // also route here, so editing them recomputes the sixth line and ProcessOneLine
                // then overwrites the totals.
                case 120000030L:
                case 120000031L:
                case 120000058L:
                case 120000059L:
                case 120000060L:
                case 120000061L:
                    ProcessOneLine(120000061L);
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                // Both links open K4 at the field mapped from a K4 control number and pass GoBack
                // with it.
                case 120000901L:
                    WinSkattMainClass.WinSkattMain.Instance.ShowForm((long)EnumFormCode.FormCode.kK4, 0, CoreMainForm.MainForm.ControlNoToFieldNo(102000064L), (long)GoBackToForm.GoBack);
                    break;
                case 120000902L:
                    WinSkattMainClass.WinSkattMain.Instance.ShowForm((long)EnumFormCode.FormCode.kK4, 0, CoreMainForm.MainForm.ControlNoToFieldNo(102000047L), (long)GoBackToForm.GoBack);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Every case walks all N3A instances from the first until GetNextMultNoInForm returns 0
        /// and copies name, amount and person number from each instance with a non-empty name, so
        /// with several named instances the last one in the walk wins and with none the line is
        /// left unchanged.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);
            long multNo;
            double saveAmmount;
            string name;
            switch (controlNo)
            {
                case 120000006L:
                case 120000009L:
                case 120000040L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        // A non-zero 196010036 is used negated in preference to 196010035, so a
                        // positive value there reaches ProcessOneLine as a negative second input
                        // and is added to the first input instead of subtracted.
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        // Instances with an empty name are skipped entirely, including their
                        // amount and person number.
                        if (name.Length > 0)
                        {
                            SetField(120000006L, name);
                            SetField(120000009L, saveAmmount);
                            // The person number is read from the same instance as the name and
                            // the amount.
                            SetField(120000040L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }
                    // Running ProcessControl on the amount field recomputes this line through
                    // ProcessOneLine and pushes changed totals to K4.
                    ProcessControl(120000009L);//Calculate the remaining tax
                    break;
                // Same walk for line two: name 120000012, amount 120000015, person number
                // 120000041.
                case 120000012L:
                case 120000015L:
                case 120000041L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        if (name.Length > 0)
                        {
                            SetField(120000012L, name);
                            SetField(120000015L, saveAmmount);
                            SetField(120000041L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }
                    ProcessControl(120000015L);//Calculate the remaining tax
                    break;
                // Same walk for line three: name 120000018, amount 120000021, person number
                // 120000042.
                case 120000018L:
                case 120000021L:
                case 120000042L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        if (name.Length > 0)
                        {
                            SetField(120000018L, name);
                            SetField(120000021L, saveAmmount);
                            SetField(120000042L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }
                    ProcessControl(120000021L);//Calculate the remaining tax
                    break;
                // Same walk for line four: name 120000024, amount 120000027, person number
                // 120000043.
                case 120000024L:
                case 120000027L:
                case 120000043L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        if (name.Length > 0)
                        {
                            SetField(120000024L, name);
                            SetField(120000027L, saveAmmount);
                            SetField(120000043L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }
                    ProcessControl(120000027L);//Calculate the remaining tax
                    break;
                // Line five has a different layout: name 120000045, person number 120000046,
                // amount 120000049.
                case 120000045L:
                case 120000046L:
                case 120000049L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        if (name.Length > 0)
                        {
                            SetField(120000045L, name);
                            SetField(120000049L, saveAmmount);
                            SetField(120000046L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }

                    ProcessControl(120000049L);//Calculate the remaining tax
                    break;
                // Line six: name 120000055, person number 120000056, amount 120000059.
                case 120000055L:
                case 120000056L:
                case 120000059L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        if (GetField(196010036L, multNo) != 0)
                            saveAmmount = -GetField(196010036L, multNo);
                        else
                            saveAmmount = GetField(196010035L, multNo);
                        if (name.Length > 0)
                        {
                            SetField(120000055L, name);
                            SetField(120000059L, saveAmmount);
                            SetField(120000056L, GetXField(196000004L, multNo));//Give the personnumber to P_K15A
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }

                    ProcessControl(120000059L);//Calculate the remaining tax
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Builds a one-item preview from the same N3A walk; the array is replaced for each named
        /// instance, so only the last one is shown while namedCount counts them all, and a fallback
        /// text appears when none is named. Other controls get null.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            string[] popUpMenuItems = null;
            long multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
            string name = "";
            string amountText = "";
            int namedCount = 0;
            switch (controlNo)
            {           
                case 120000006L:
                case 120000009L:
                case 120000012L:
                case 120000015L:
                case 120000018L:
                case 120000021L:
                case 120000024L:
                case 120000027L:
                case 120000040L:
                case 120000041L:
                case 120000042L:
                case 120000043L:
                case 120000045L:
                case 120000046L:
                case 120000049L:
                case 120000055L:
                case 120000056L:
                case 120000059L:
                    multNo = GetFirstMultNoInForm((long)EnumFormCode.FormCode.kN3A);
                    while (multNo != 0)
                    {
                        name = GetXField(196000003L, multNo);
                        // Same sign rule as the right-click, so the preview shows the amount that
                        // would be written.
                        if (GetField(196010036L, multNo) != 0)
                            amountText = FormatString.DoubleToString(-GetField(196010036L, multNo));
                        else
                            amountText = FormatString.DoubleToString(GetField(196010035L, multNo));
                        if (name.Length > 0)
                        {
                            popUpMenuItems = new string[1];
                            popUpMenuItems[0] = "Från N3A: " + name + " : " + FormatString.ThousandSeparator(amountText) + " kr";
                            namedCount++;
                        }
                        multNo = GetNextMultNoInForm((long)EnumFormCode.FormCode.kN3A, multNo);
                    }
                    if (namedCount == 0)
                    {
                        popUpMenuItems = new string[1];
                        popUpMenuItems[0] = "Inga namn inmatade på N3A blanketten/blanketterna.";
                    }
                    break;
            }
            return (popUpMenuItems);
        }
        /// <summary>
        /// Let c be the control passed in: c−3 and c−2 are the inputs, c−1 and c the results. Both
        /// grand totals are saved first so that K4 is re-summed only when one of them changes.
        /// </summary>
        public void ProcessOneLine(long controlNo)
        {
            double saveAmmount = GetField(120000030L);
            double saveTillkommandeBetalas = GetField(120000031L);

            // A negative second input is added by magnitude: c−3 = 1000 and c−2 = −300 give c−1 =
            // RoundDown(1300) and c = 0.
            if (NegativeField(controlNo - 2))
            {
                SetField(controlNo - 1, CTMath.RoundDown(GetField(controlNo - 3) + CTMath.AbsValue(GetField(controlNo - 2))));
                SetField(controlNo, 0);
            }
            else
            {
                // Otherwise the difference c−3 minus c−2 is split by PosValue into c−1 and by
                // AbsNegValue into c.
                SetField(controlNo - 1, CTMath.RoundDown(CTMath.PosValue(GetField(controlNo - 3) - GetField(controlNo - 2))));
                SetField(controlNo, CTMath.RoundDown(CTMath.AbsNegValue(GetField(controlNo - 3) - GetField(controlNo - 2))));
            }
            // The totals always sum all six lines, so an edit on one line still refreshes both
            // totals.
            SetField(120000030L, SumFields(120000010L, 120000016L, 120000022L, 120000028L, 120000050L, 120000060L));
            SetField(120000031L, SumFields(120000011L, 120000017L, 120000023L, 120000029L, 120000051L, 120000061L));

            // The comparison uses the values saved before this line was recomputed, so unchanged
            // totals skip the K4 re-sum.
            if (saveAmmount != GetField(120000030L) || saveTillkommandeBetalas != GetField(120000031L))
                SumLinkedForms((long)EnumFormCode.FormCode.kK4, (long)EnumFormCode.FormCode.kP_K15A, false);
        }
    }
}
