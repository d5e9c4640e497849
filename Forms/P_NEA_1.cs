/*
 * Drives the first page of the P_NEA worksheet. On open it fills the year fields from basic
 * information unless the user has typed them, then recomputes the page through the inherited
 * UpdatePage1. Only when GetMainForm() returns 102 or 0 does it enable three link controls, one of
 * which carries a six-entry popup. Edits to the listed inputs rerun UpdatePage1, which also
 * refreshes page 2. Left clicks on two links and popup choices on the third all end in
 * GoToHyperLink, so the popup's text order and the choice numbers in ProcessRightMouseButtonDown
 * must stay aligned.
 */
using Forms;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using CoreTableModel;
using CoreUtilities;
using CoreWarningManager;

namespace Forms
{
    public class P_NEA_1 : P_NEA
    {

        public P_NEA_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            //SET_SHOW_ZERO H120
            SetShowZero(true, 188000120);

            // Both year fields are refilled from basic information only while neither carries a
            // user-changed flag; one typed value is enough to keep both as entered.
            if (!IsUserChangedField(188000012) && !IsUserChangedField(188000013))
            {
                SetRYearFromBasUppg(188000012, 188000013, GetMultNo());
            }

            // Recomputing on open makes the read-only fields pulled from linked BNE and
            // depreciation attachments reflect their current values before the user edits
            // anything.
            UpdatePage1();

            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 188000900, 188000901, 188000902);

                SetHyperlinkText(188000900, "MOMS");
                SetHyperlinkText(188000901, "BNE (Bilaga för resultaträkning)");
                SetHyperlinkText(188000902, "Avskrivningsbilagor");

                // Each label says go to or create depending on FormExist, matching GoToHyperLink,
                // which shows an existing linked instance or else the first free multiple number.
                string text1150 = FormExist(525) ? "Gå till bilaga 1150" : "Skapa ny bilaga 1150";
                string text1233 = FormExist(330) ? "Gå till bilaga 1233" : "Skapa ny bilaga 1233";
                string text1110R = FormExist(515) ? "Gå till bilaga 1110R" : "Skapa ny bilaga 1110R";
                string text1110J = FormExist(510) ? "Gå till bilaga 1110J" : "Skapa ny bilaga 1110J";
                string text1212 = FormExist(505) ? "Gå till bilaga 1212" : "Skapa ny bilaga 1212";
                string text1200f = FormExist(526) ? "Gå till bilaga 1200F" : "Skapa ny bilaga 1200F";

                int startChoice = 0;
                int helpTextLanguageNo = 0;
                // Position in this array matters: ProcessRightMouseButtonDown treats choice 1 as
                // 1150, 2 as 1233 and so on up to 6 as 1200F, so reordering here without changing
                // that switch opens the wrong attachment.
                string[] textArray = ToArray(text1150, text1233, text1110R, text1110J, text1212, text1200f);
                InitializePopupMenu(startChoice, helpTextLanguageNo, textArray, true, 188000902);

            }
            else
            {
                EnableControls(false, 188000900, 188000901, 188000902);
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
                case 188000010:
                case 188000011:
                    // The pair 188000010/188000011 is toggled through ToggleCheckBoxStatusX, then
                    // both year fields are passed to SetIfKalenderAr with this instance's multiple
                    // number.
                    ToggleCheckBoxStatusX(controlNo, 188000010, 188000011);
                    SetIfKalenderAr(188000012, 188000013, GetMultNo());
                    break;
                case 188000012:
                case 188000013:
                    // The edited year field is checked against 188000013 before its user-changed
                    // flag is updated.
                    CheckRYear(controlNo, 188000013);

                    // Emptying a field clears its flag, so once the user has emptied both, the
                    // check below finds no flags and refills them from basic information; emptying
                    // 188000012 while 188000013 still holds typed text takes the SetIfKalenderAr
                    // path instead.
                    if (EmptyField(controlNo))
                    {
                        SetUserChangedField(controlNo, false);
                    }
                    else
                    {
                        SetUserChangedField(controlNo, true);
                    }

                    if (!IsUserChangedField(188000012) && !IsUserChangedField(188000013))
                    {
                        SetRYearFromBasUppg(188000012, 188000013, GetMultNo());
                    }
                    else
                    {
                        SetIfKalenderAr(188000012, 188000013, GetMultNo());
                    }
                    break;

                case 188000014:
                    CheckDate(controlNo);
                    break;
                case 188000024:
                    CheckPersonNumber(controlNo);
                    break;
                case 188000027:
                case 188000030:
                case 188000031:
                case 188000032:
                case 188000033:
                case 188000034:
                case 188000040:
                case 188000041:
                case 188000042:
                case 188000043:
                case 188000050:
                case 188000051:
                case 188000052:
                case 188000053:
                case 188000060:
                case 188000061:
                case 188000062:
                case 188000063:
                case 188000069:
                case 188000070:
                case 188000080:
                case 188000090:
                case 188000100:
                case 188000101:
                case 188000102:
                case 188000103:
                case 188000110:
                case 188000111:
                    // Any of these inputs feeds a sum on the page, so all of UpdatePage1 reruns,
                    // and it ends by rerunning UpdatePage2 as well.
                    UpdatePage1();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            #region MOMS/BNE/Avskrivningsbilagor
            switch (controlNo)
            {
                case 188000900:
                case 188000901:
                    string linkText = GetHyperlinkText(controlNo);
                    long helpControlNo = 0;
                    switch (controlNo)
                    {
                        case 188000900:
                            helpControlNo = 194000010;
                            break;
                        case 188000901:
                            // The displayed label is longer than the lookup key, so GoToHyperLink
                            // receives just BNE; the MOMS link passes its displayed text
                            // unchanged.
                            linkText = "BNE";
                            helpControlNo = 647000010;
                            break;
                    }
                    GoToHyperLink(linkText, helpControlNo);
                    break;
            }
            #endregion

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 188000902:
                    string linkText = GetHyperlinkText(controlNo);
                    long helpControlNo = 0;
                    switch (controlNo)
                    {
                        case 188000902:
                            // Choice numbers follow the order of textArray built in
                            // PreProcessForm; a choice outside 1 to 6 leaves the link text as read
                            // from the control and helpControlNo at 0.
                            switch (choice)
                            {
                                case 1://1150
                                    linkText = "1150";
                                    helpControlNo = 525000010;
                                    break;
                                case 2://1233
                                    linkText = "1233";
                                    helpControlNo = 330000010;
                                    break;
                                case 3://1110R
                                    linkText = "1110R";
                                    helpControlNo = 515000010;
                                    break;
                                case 4://1110J
                                    linkText = "1110J";
                                    helpControlNo = 510000010;
                                    break;
                                case 5://1212
                                    linkText = "1212";
                                    helpControlNo = 505000010;
                                    break;
                                case 6://1200F
                                    linkText = "1200F";
                                    helpControlNo = 526000010;
                                    break;
                            }
                            GoToHyperLink(linkText, helpControlNo);
                            break;
                    }
                    break;
            }
            return 0;
        }

    }
}
