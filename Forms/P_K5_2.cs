/*
 * Drives page 2 of the K5 worksheet. PreProcessForm writes the person number from BasInfo into
 * 180005010, enables the three hyperlinks to form 102 only when GetMainForm returns 102, and
 * recalculates through SumAll. ProcessControl checks date fields and reruns only the page-2 part
 * of the calculation for amount fields. ProcessLeftButtonClicked opens form 102 for any of the
 * three links.
 */
namespace Forms
{
    #region Using
    using CommonWinSkattFunctions;
    using WinSkattMainClass;
using CoreInfo;
    #endregion Using
    public class P_K5_2 : P_K5
    {
        #region Constructors and Destructor
        public P_K5_2(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }
        #endregion Constructors and Destructor
        #region Functions
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // This runs on every load, so an edit to 180005010 is replaced each time the page
            // opens.
            this.SetField(180005010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            // Unlike page 1, main form 0 leaves the links disabled here.
            if (this.GetMainForm() == 102)
            {
                this.EnableControls(true, 180005900, 180005901, 180005902);
                this.SetHyperlinkText(180005900, "65");
                this.SetHyperlinkText(180005901, "65");
                this.SetHyperlinkText(180005902, "65");
            }
            else
            {
                this.EnableControls(false, 180005900, 180005901, 180005902);
            }

            this.SumAll();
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
                case 180005016:		//Förvärvsdatum
                case 180005017:		//Förvärvsdatum
                case 180005033:		//Ev. uppskov - Förvärvsdatum
                case 180005034:		//Ev. uppskov - Förvärvsdatum
                    this.CheckDate(controlNo);
                    break;
                case 180005020:		//Egen ersättning
                case 180005021:		//Icke reavinstbeskattad ersättning
                case 180005023:		//Ev. uppskov - Av erhållen ersättning
                case 180005035:
                case 180005036:		//Ev. uppskov - Icke reavinstbeskattad ersättning
                case 180005054:
                case 180005066:     //Ev. avdrag från 2013 års uppskovsbelopp
                    // UpdatePage2(false) skips SumAll, so the page-1 results are reused as they
                    // stand. With false, SumLinkedForms runs only if 180005067 or 180005076
                    // changed.
                    this.UpdatePage2(false);
                    break;
                default:
                    break;
            }
            return 0;
        }
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                case 180005900: //Hyperlank Kontrolluppgift K6
                case 180005901: //Hyperlank Kontrolluppgift K6
                case 180005902: //Hyperlank Kontrolluppgift K6
                    // All three links lead to the same target: the field for control 102000047 on
                    // form 102.
                    WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, CoreMainForm.MainForm.ControlNoToFieldNo(102000047), 1);
                    break;
            }
            return 0;
        }
        #endregion Functions
    }
}
