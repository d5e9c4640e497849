using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;

using CoreUtilities;
using CoreCommonTypes;
using CoreInfo;
using CoreMainForm;
using CoreTableModel;
using CoreFormModel;
using WinSkattMainClass;
using CommonWinSkattFunctions;

public class P_2197 : WinSkattFormWorksheet
{
    public P_2197(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
        // Constructor in WinSkattFormWorksheet
    }

    public override void SumAll()
    {
        SetField(181000262, CTMath.PosValue(GetLoopValues(181000012, 181000192, 10) - GetField(181000252)));
        SetField(181005293, CTMath.PosValue(GetLoopValues(181005013, 181005243, 10) - GetField(181005283)));
    }

    public string GetTxtPage1(long controlNo)
    {
        string text = "";
        string startBet_varde = GetXField(controlNo);

        if (startBet_varde.Length == 1)
        {
            text = startBet_varde.Substring(0, 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture);

            switch (text)
            {
                case "N": return "Nybyggnad";
                case "T": return "Tillbyggnad";
                case "O": return "Ombyggnad";
            }
        }

        return startBet_varde;
    }

    public string GetTxtPage2(long controlNo)
    {
        string text = "";
        string startBet_varde = GetXField(controlNo);

        if (startBet_varde.Length == 1)
        {
            text = startBet_varde.Substring(0, 1).ToUpper(System.Globalization.CultureInfo.InvariantCulture);

            switch (text)
            {
                case "V": return "Värdehöjande reparationer";
                case "U": return "Underhåll";
            }
        }

        return startBet_varde;
    }

    // Gets fastighetsbet from parent K-blankett that is connected to the Bilaga that is currently open
    public string GetFastighetIfConnectedToKblankett(long controlNo)
    {
        long formNo = MainForm.ControlNoToFormNo(controlNo);
        long multNo = GetFirstMultNoInForm(formNo);
        while (multNo != 0)
        {
            if (FormModel.IsLinkedTo(181, GetMultNo(), formNo, multNo))
                return GetXField(controlNo, multNo);

            multNo = GetNextMultNoInForm(formNo, multNo);
        }

        return "-1";
    }
}

namespace Forms
{
    public class P_2197_1 : P_2197
    {
        public P_2197_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Constructor in P_2197 - Base class
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetBeskattningsAr(181000001, false);

            // Checks if the building that owns this Bilaga 7
            // belongs to one of the linked K-blanketter
            string fastighetsbet = "";
            fastighetsbet = GetFastighetIfConnectedToKblankett(180000003);
            if (fastighetsbet == "-1")
                fastighetsbet = GetFastighetIfConnectedToKblankett(195000006);
            if (fastighetsbet == "-1")
                fastighetsbet = GetFastighetIfConnectedToKblankett(115000003);
            if (fastighetsbet == "-1")
                fastighetsbet = GetFastighetIfConnectedToKblankett(245000019);
            if (fastighetsbet != "-1")
                SetField(181000006, fastighetsbet);

            // Sets Hyperlink text
            SetHyperlinkText(181000901, "K5");
            SetHyperlinkText(181000902, "K6");
            SetHyperlinkText(181000903, "K7");
            SetHyperlinkText(181000904, "K8");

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

            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
            double before_181000262 = GetField(181000262);

            switch (fieldNo % 10)
            {
                case 1:
                    SetField(controlNo, GetTxtPage1(controlNo));
                    break;
                case 2:
                    SetField(181000262, CTMath.PosValue(GetLoopValues(181000012, 181000192, 10) - GetField(181000252)));
                    if (before_181000262 != GetField(181000262))
                    {
                        if (FormExist(115))
                            SumLinkedForms(115, 181, false);
                        if (FormExist(245))
                            SumLinkedForms(245, 181, false);
                        if (FormExist(180))
                            SumLinkedForms(180, 181, false);
                        if (FormExist(195))
                            SumLinkedForms(195, 181, false);
                    }
                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 181000901:
                case 181000902:
                case 181000903:
                case 181000904:

                    string name = GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;

                    // HyperLink takes you to parent K-blankett
                    long formNo = GetFormNoFromHyperlinkText(name);
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    // To choose the correct linked K-blankett
                    Form form = FormModel.GetForm(FormNo, MultNo);
                    if (FormExist(formNo) && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, form) != null)
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, form).MultNo;
                        else if (ApplicationInfo.FormInfo.IsMultiple(formNo))
                        {
                            if (multNo > 1)
                                multNo = GetFirstMultNoInForm(formNo);
                        }
                    }
                    switch (controlNo)
                    {
                        case 181000901:
                            controlNoToShow = 180000002;
                            break;
                        case 181000902:
                            controlNoToShow = 195000004;
                            break;
                        case 181000903:
                            controlNoToShow = 115000001;
                            break;
                        case 181000904:
                            controlNoToShow = 245000010;
                            break;
                    }

                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);

                    break;
            }

            return 0;
        }
    }

}
