/*
 * Drives page 1 of the K5 worksheet. PreProcessForm fills an empty 180000030 with 100,
 * recalculates through the inherited SumAll, and shows the two hyperlinks to form 102 only when
 * GetMainForm returns 102 or 0. ProcessControl handles each edited control: percent and amount
 * fields rerun SumAll, paired check boxes are toggled against each other, and date fields go
 * through CheckDate. ProcessLeftButtonClicked opens form 102 at the field that belongs to the
 * clicked hyperlink.
 */
namespace Forms
{
    #region Using
    using CommonWinSkattFunctions;
    using WinSkattMainClass;
using CoreInfo;
    #endregion Using
    public class P_K5_1 : P_K5
    {
        #region Constructors and Destructor
        public P_K5_1(long pageNo, long multNo) : base(pageNo, multNo) { }
        #endregion Constructors and Destructor
        #region Functions
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Only an empty field gets the default, so a typed percentage is kept. It must be set
            // before SumAll, which multiplies by 180000030 / 100: at 100, 180000042 equals
            // 180000043.
            if (this.EmptyField(180000030))
            {
                this.SetField(180000030, 100);
            }

            this.SumAll();

            // In any other case both hyperlinks are disabled.
            if (this.GetMainForm() == 102 || this.GetMainForm() == 0)
            {
                this.EnableControls(true, 180000921, 180000920);
                this.SetHyperlinkText(180000921, "85");
                this.SetHyperlinkText(180000920, "65");
            }
            else
            {
                this.EnableControls(false, 180000921, 180000920);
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
                case 180000003:		//Beskrivning
                    // The description also matters to P_K5.UpdatePage2, which compares 180000003
                    // with the form 240 descriptions.
                    CoreWarningManager.WarningManager.Instance.UpdateCurrentForm(this.FormNo, this.MultNo, this.PageNo);
                    break;
                case 180000006:
                case 180000030:
                    // 180000030 scales both 180000042 and 180000073 in P_K5.SumAll, so it is
                    // checked with CheckPercent before SumAll reuses it.
                    this.CheckPercent(controlNo, 0);
                    this.SumAll();
                    break;
                case 180000011:		//Anskaffningspris för fastighet
                case 180000012:		//Eget arbete
                case 180000015:		//Utgifter för förbättringar och tillbyggnad
                case 180000016:		//Nästa sida SAN
                case 180000017:		//Nästa sida ANS
                case 180000019:		//Nästa sida SLU
                    this.SumAll();
                    break;
                case 180000007:		//Bostad för stadigvarande bruk
                case 180000008:		//Bostad som inte är stadigvarande bruk
                    this.ToggleCheckBoxStatusX(controlNo, 180000007, 180000008);
                    break;
                case 180000045:		//Förändrat användningssätt tidigare ja
                case 180000046:		//Förändrat användningssätt tidigare Nej
                    // This pair decides which page-2 blocks P_K5.UpdatePage2 fills. After SumAll,
                    // SumLinkedForms(102, 180, false) is called directly, in addition to any call
                    // UpdatePage2 makes itself.
                    this.ToggleCheckBoxStatus(controlNo, 180000045, 180000046);
                    this.SumAll();
                    this.SumLinkedForms(102, 180, false);
                    break;
                case 180000010:
                case 180000035:		//Förvärvsdatum
                case 180000055:		//Förvärvsdatum
                case 180000060:		//Ev. Uppskov tidigare försäljning
                case 180000061:		//Ev. Uppskov tidigare försäljning
                case 180000065:
                case 180000066:		//Förvärvsdatum
                    this.CheckDate(controlNo);
                    break;
                case 180000027:		//Förändring 1
                case 180000028:		//Förändring 1
                    this.ToggleCheckBoxStatusX(controlNo, 180000027, 180000028);
                    break;
            }
            return 0;
        }
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 180000920: //Hyperlank Kontrolluppgift K6
                case 180000921: //Hyperlank Kontrolluppgift K6
                    // The two links differ only in the target: 180000921 leads to control
                    // 102000064 and 180000920 to 102000047. Each control number is converted with
                    // ControlNoToFieldNo before ShowForm.
                    long ctrNo = 0;
                    if (controlNo == 180000921)
                    {
                        ctrNo = 102000064;
                    }
                    else
                    {
                        ctrNo = 102000047;
                    }
                    WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, CoreMainForm.MainForm.ControlNoToFieldNo(ctrNo), 1);

                    break;
            }
            return 0;
        }
        #endregion Functions
    }
}
