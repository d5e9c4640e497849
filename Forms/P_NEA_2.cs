/*
 * Drives the second page of the P_NEA worksheet: on open it copies the personal number from
 * WinSkattMain basic information into 188005003 and enables the NE link only when GetMainForm()
 * returns 102 or 0. Edits to the listed inputs rerun the inherited UpdatePage2, and the NE link
 * jumps through GoToHyperLink.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreWarningManager;
using Forms;
using WinSkattMainClass;

namespace Forms
{
    public class P_NEA_2 : P_NEA
    {

        public P_NEA_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetField(188005003, WinSkattMain.Instance.BasInfo.PersonNo);

            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 188005900);
                SetHyperlinkText(188005900, "NE");

            }
            else
            {
                EnableControls(false, 188005900);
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
                case 188005011:
                case 188005012:
                case 188005013:
                case 188005014:
                case 188005016:
                case 188005020:
                case 188005021:
                case 188005022:
                case 188005023:
                    // Only page 2 is recomputed here; UpdatePage2 reads page 1's result 188000120
                    // as its starting value but does not change page 1.
                    UpdatePage2();
                    break;
                case 188005019:
                    // The rate is checked before the recompute because UpdatePage2 divides it by
                    // 100 to get the multiplier for 188005020 or 188005016.
                    CheckPercent(188005019);
                    UpdatePage2();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            #region Blankett NE
            switch (controlNo)
            {
                case 188005900:
                    // The label NE is set in PreProcessForm and turned into a form number inside
                    // GoToHyperLink.
                    GoToHyperLink(GetHyperlinkText(controlNo), 187000010); //NE
                    break;
            }
            #endregion
            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }

    }
}
