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

namespace Forms
{
    public class P_2197_2 : P_2197
    {
        public P_2197_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Constructor in P_2197 - Base class
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetField(181005001, WinSkattMain.Instance.BasInfo.PersonNo);

            // Sets Hyperlink text
            SetHyperlinkText(181005901, "K5");
            SetHyperlinkText(181005902, "K6");
            SetHyperlinkText(181005903, "K7");
            SetHyperlinkText(181005904, "K8");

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
            double before_181005293 = GetField(181005293);

            switch (fieldNo % 10)
            {
                case 1:
                    SetField(controlNo, GetTxtPage2(controlNo));
                    break;
                case 3:
                    SetField(181005293, CTMath.PosValue(GetLoopValues(181005013, 181005243, 10) - GetField(181005283)));
                    if (before_181005293 != GetField(181005293))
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
                case 181005901:
                case 181005902:
                case 181005903:
                case 181005904:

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
                        case 181005901:
                            controlNoToShow = 180000002;
                            break;
                        case 181005902:
                            controlNoToShow = 195000004;
                            break;
                        case 181005903:
                            controlNoToShow = 115000001;
                            break;
                        case 181005904:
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
