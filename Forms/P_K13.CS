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
    public class P_K13_1 : WinSkattFormWorksheet
    {
        public P_K13_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Constructor in WinSkattFormWorksheet
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SumAll();

            if (GetMainForm() == 102)
            {
                EnableControls(true, 227000902, 227000901);
                SetHyperlinkText(227000902, "22");
                SetHyperlinkText(227000901, "54");
            }
            else
            {
                EnableControls(false, 227000902, 227000901);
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

            switch (controlNo)
            {
                case 227000020:
                case 227000021:
                case 227000023:
                case 227000027:
                case 227000029:
                case 227000032:

                    SumAll();

                    break;

                case 227000042:

                    CheckPersonNumber(controlNo);

                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 227000901:
                case 227000902:

                    long fieldNo = 0;

                    if (controlNo == 227000902)
                        fieldNo = 102000029;
                    else
                        fieldNo = 102000042;

                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(fieldNo), 1);

                    break;
            }

            return 0;
        }

        public override void SumAll()
        {
            double before_227000022 = GetField(227000022);
            double before_227000031 = GetField(227000031);
            double before_227000027 = GetField(227000027);

            SetField(227000022, CTMath.MinValue(5460000.0, CTMath.PosValue(GetField(227000020) - GetField(227000021))));
            SetField(227000024, GetField(227000022));
            SetField(227000025, GetField(227000023) - GetField(227000024));
            SetField(227000026, GetField(227000020) - GetField(227000022));
            SetField(227000027, CTMath.MinValue(GetField(227000027), GetField(227000026)));
            SetField(227000028, GetField(227000026) - GetField(227000027));

            if (!IsUserChangedField(227000029))
                SetField(227000029, GetField(227000027) * 2.0 / 3.0);

            SetField(227000030, GetField(227000028));
            SetField(227000031, GetField(227000029) + GetField(227000030));

            if (before_227000022 != GetField(227000022) || before_227000031 != GetField(227000031) || before_227000027 != GetField(227000027))
                SumLinkedForms(102, 227, false);
        }
    }

    public class P_K13_2 : WinSkattFormWorksheet
    {
        public P_K13_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Constructor in WinSkattFormWorksheet
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetField(227005010, WinSkattMain.Instance.BasInfo.PersonNo);

            SumAll();

            if (GetMainForm() == 102)
            {
                EnableControls(true, 227005904, 227005905, 227005900, 227005903, 227005901, 227005902);
                SetHyperlinkText(227005904, "BSU");
                SetHyperlinkText(227005905, "54");
                SetHyperlinkText(227005900, "81");
                SetHyperlinkText(227005903, "22");
                SetHyperlinkText(227005901, "22");
                SetHyperlinkText(227005902, "54");
            }
            else
            {
                EnableControls(false, 227005904, 227005905, 227005900, 227005903, 227005901, 227005902);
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

            switch (controlNo)
            {
                case 227005022:
                case 227005023:
                case 227005024:
                case 227005025:
                case 227005026:
                case 227005027:
                case 227005028:
                case 227005029:
                case 227005035:
                case 227005037:
                case 227005038:
                case 227005039:
                case 227005040:
                case 227005041:
                case 227005042:
                    
                    SumAll();

                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            switch (controlNo)
            {
                case 227005900:
                case 227005901:
                case 227005902:
                case 227005904:
                case 227005903:
                case 227005905:

                    string name = GetHyperlinkText(controlNo);
                    long fieldNo = 0;

                    switch (controlNo)
                    {
                        case 227005900:
                            name = "P_1";
                            fieldNo = 102000057;
                            break;
                        case 227005903:
                        case 227005901:
                            name = "P_1";
                            fieldNo = 102000029;
                            break;
                        case 227005904:
                            fieldNo = 820000002;
                            break;
                        case 227005902:
                        case 227005905:
                            name = "P_1";
                            fieldNo = 102000042;
                            break;
                    }

                    // HyperLink takes you to the tax form
                    long formNo = GetFormNoFromHyperlinkText(name);
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    // To choose the correct linked form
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
                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(fieldNo), multNo);

                    break;
            }

            return 0;
        }

        public override void SumAll()
        {
            double before_227005028 = GetField(227005028);
            double before_227005041 = GetField(227005041);

            SetField(227005024, GetField(227005022) - GetField(227005023));
            SetField(227005028, GetField(227005024) + GetField(227005026));
            SetField(227005029, GetField(227005025) + GetField(227005027));

            SetField(227005039, GetField(227005037) * GetField(227005035));
            SetField(227005040, GetField(227005038) * GetField(227005035));

            SetField(227005041, GetField(227005039));
            SetField(227005042, GetField(227005040));

            if ((before_227005028 != GetField(227005028)) || (before_227005041 != GetField(227005041)))
                SumLinkedForms(102, 227, false);
        }

    }
}
