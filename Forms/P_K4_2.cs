/*
 * Drives one repeating-row page of a form: rows of input controls whose values feed a second page
 * of the same form, plus hyperlinks that jump to other forms. The controls sit in two blocks of
 * seven rows, 225005169–225005217 and 225005278–225005326, and each row is seven consecutive
 * numbers, so the same column in the next row is always 7 higher. PreProcessForm must run first:
 * it sets up the per-row popup menus, loads the stored values and fills page 2 once. After that,
 * each ProcessControl call does three passes over the changed control: it normalises the input,
 * recalculates that row and page 2, and then rebuilds the template rows and their menus.
 */
using System.Linq;
using System.Windows.Forms;

using CommonWinSkattFunctions;
using CoreMain;
using CoreFormModel;
using CoreCommonTypes;
using CoreUtilities;

using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// Adds this page's control numbering and event handling on top of P_K4, and calls the base
    /// version first in every handler.
    /// </summary>
    public class P_K4_2 : P_K4
    {
        #region Constructor and destructor definitions

        /// <summary>
        /// Only forwards the page and multiple numbers to P_K4; all setup happens in
        /// PreProcessForm.
        /// </summary>
        public P_K4_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region Event handler definitions

        #region PreProcessForm

        /// <summary>
        /// Runs once before the page is used and always returns 0. The popup menus are set up
        /// before GetInputedValues so that the loaded rows already have their menus. Page 2 is then
        /// filled with GetValuesFromBARtoPage2(0), and 0 means no single control triggered it,
        /// before UpdatePage2(true).
        /// </summary>
        public override int PreProcessForm()
        {
            // The base setup runs first so that the fields set below are not overwritten by it.
            base.PreProcessForm();

            // Puts the person number from the shared application instance into this page's header
            // field each time the page is prepared.
            SetField(225005010, WinSkattMain.Instance.BasInfo.PersonNo);

            // Each of the eight blocks below covers one menu column in all seven rows. The end
            // value start + 7 * 6 is the same column in row 7; for 225005169 that is 225005211.
            long intStartRowControlNo = 225005169;
            InitializePopupMenu(7, 225005169 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            // Steps by 7, one row at a time. For start 225005169 it visits 169, 176, 183, 190,
            // 197, 204 and 211, which is seven controls, and the bound is inclusive so row 7 is
            // included.
            for (long j = intStartRowControlNo; j <= 225005169 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005170;
            InitializePopupMenu(7, 225005170 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005170 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005172;
            InitializePopupMenu(7, 225005172 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005172 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005173;
            InitializePopupMenu(7, 225005173 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005173 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005278;
            InitializePopupMenu(7, 225005278 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005278 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005279;
            InitializePopupMenu(7, 225005279 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005279 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005281;
            InitializePopupMenu(7, 225005281 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005281 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            intStartRowControlNo = 225005282;
            InitializePopupMenu(7, 225005282 + 7 * 6, this.ToArray(
                "Infoga rad",
                "Ta bort rad"),
                intStartRowControlNo);

            for (long j = intStartRowControlNo; j <= 225005282 + 7 * 6; j += 7)
                InitializePopupMenu(j);

            // Loads the saved values only after every menu exists, so that page 2 can be derived
            // from the current input in the next two calls.
            GetInputedValues();

            //Uppdatera sidan 2
            GetValuesFromBARtoPage2(0);

            //Uppdatera sidan 2
            UpdatePage2(true);

            //Infoga/Visa hyperlänkrad
            if (GetMainForm() == 102 || GetMainForm() == 0)
            {
                // The hyperlink row is only shown when the main form number is 102 or 0. The texts
                // set here are read back in ProcessLeftButtonClicked, where 225005901, 225005903
                // and 225005910 use their text to find the form to open.
                EnableControls(true, 225005900, 225005901, 225005902, 225005910, 225005903);
                SetHyperlinkText(225005900, "64");
                SetHyperlinkText(225005901, "2198");
                SetHyperlinkText(225005902, "50");
                SetHyperlinkText(225005910, "BAR");
                SetHyperlinkText(225005903, "2198");
            }
            else
            {
                // With any other main form the same five links are disabled, so
                // ProcessLeftButtonClicked is not reached through them.
                EnableControls(false, 225005900, 225005901, 225005902, 225005910, 225005903);
            }

            return 0;
        }
        #endregion

        #region PostProcessForm

        /// <summary>
        /// Adds nothing to the base post-processing and always returns 0.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }
        #endregion

        #region ProcessControl

        /// <summary>
        /// Handles a change to a single control in three fixed passes. The first pass normalises
        /// the input, the second recalculates the row and page 2, and the third rebuilds the
        /// template rows. Every call then refreshes page 2 with UpdatePage2(false), whatever
        /// control changed, and the method always returns 0.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // These are column 1 of rows 2–7 in the first block. Typing " or + in such a field
                // copies the value from the same column one row up. For example, " in 225005184
                // takes the value of 225005177.
                case 225005177:
                case 225005184:
                case 225005191:
                case 225005198:
                case 225005205:
                case 225005212:
                    //Ta hänsyn till att användaren klickat i rutan: Lika som ovanför
                    if ((controlNo > 225005170) && ((GetXField(controlNo) == "\"") || (GetXField(controlNo) == "+")))
                        SetField(controlNo, GetXField(controlNo - 7));

                    break;
                // These are the same column 1 in rows 2–7 of the second block, and row 1
                // (225005279) is not listed because it has no row above it.
                case 225005286:
                case 225005293:
                case 225005300:
                case 225005307:
                case 225005314:
                case 225005321:
                    //Ta hänsyn till att användaren klickat i rutan: Lika som ovanför
                    if ((controlNo > 225005279) && ((GetXField(controlNo) == "\"") || (GetXField(controlNo) == "+")))
                        SetField(controlNo, GetXField(controlNo - 7));

                    break;
                // Column 2 of every row in both blocks, rows 1–7, holds a date and is checked by
                // CheckDate before any recalculation uses it.
                case 225005171:
                case 225005178:
                case 225005185:
                case 225005192:
                case 225005199:
                case 225005206:
                case 225005213:
                case 225005280:
                case 225005287:
                case 225005294:
                case 225005301:
                case 225005308:
                case 225005315:
                case 225005322:
                    //Ta hänsyn till att alla inmatningsfält i blankettens sida 1 som innehåller datum 
                    //måste behandlas annorlunda
                    CheckDate(controlNo);
                    break;
                default:
                    break;
            }

            //Beroende på det kontroll-nr som aktiveras 
            //ska det påverka värden i blankettens sida 2
            switch (controlNo)
            {
                // 225005154 to 225005156 sit outside the row blocks. A change to one of them
                // pushes values to page 2 and then recalculates both 225005158 and row 1 of the
                // first block, which ends at 225005175.
                case 225005154:
                case 225005155:
                case 225005156:
                    GetValuesFromBARtoPage2(controlNo);
                    ProcessOneRowPage2IngenSchablon(225005158);
                    ProcessOneRowPage2IngenSchablon(225005175);
                    break;
                // These are columns 0–3 of row 1 in the first block. The raw values of 225005172
                // and 225005173 are kept in field172 and field173 before the row is recalculated.
                case 225005169:
                case 225005170:
                case 225005171:
                case 225005172:
                    //En kontroll-nr för medelbelopp påverkar blanekttens sida 2
                    if (controlNo == 225005172)
                        field172 = GetField(controlNo);

                    // For every row the four arguments are the row's columns 0–3, and the row's
                    // column 6 (start + 6) is the one passed to ProcessOneRowPage2IngenSchablon
                    // afterwards.
                    GetAverageValue(225005169, 225005170, 225005171, 225005172, 0);
                    // Only row 1 of the first block also calls GetValuesFromBARtoPage2 with the
                    // changed control. The rows below it, and row 1 of the second block, skip this
                    // step.
                    GetValuesFromBARtoPage2(controlNo);
                    ProcessOneRowPage2IngenSchablon(225005175);
                    break;
                // Columns 4–6 of row 1 in the first block skip the averaging and only push values
                // to page 2 before the row is processed.
                case 225005173:
                case 225005174:
                case 225005175:
                    if (controlNo == 225005173)
                        field173 = GetField(controlNo);

                    GetValuesFromBARtoPage2(controlNo);
                    ProcessOneRowPage2IngenSchablon(225005175);
                    break;
                // From here on every row follows the same pattern: a change in columns 0–3
                // recalculates with GetAverageValue and then processes column 6, while a change in
                // columns 4–6 only processes column 6. Row 2 covers 225005176 to 225005182.
                case 225005176:
                case 225005177:
                case 225005178:
                case 225005179:
                    GetAverageValue(225005176, 225005177, 225005178, 225005179, 0);
                    ProcessOneRowPage2IngenSchablon(225005182);
                    break;
                // This is row 2 columns 4–6, where only column 6 (225005182) is reprocessed.
                case 225005180:
                case 225005181:
                case 225005182:
                    ProcessOneRowPage2IngenSchablon(225005182);
                    break;
                case 225005183:
                case 225005184:
                case 225005185:
                case 225005186:
                    GetAverageValue(225005183, 225005184, 225005185, 225005186, 0);
                    ProcessOneRowPage2IngenSchablon(225005189);
                    break;
                case 225005187:
                case 225005188:
                case 225005189:
                    ProcessOneRowPage2IngenSchablon(225005189);
                    break;
                case 225005190:
                case 225005191:
                case 225005192:
                case 225005193:
                    GetAverageValue(225005190, 225005191, 225005192, 225005193, 0);
                    ProcessOneRowPage2IngenSchablon(225005196);
                    break;
                case 225005194:
                case 225005195:
                case 225005196:
                    ProcessOneRowPage2IngenSchablon(225005196);
                    break;
                case 225005197:
                case 225005198:
                case 225005199:
                case 225005200:
                    GetAverageValue(225005197, 225005198, 225005199, 225005200, 0);
                    ProcessOneRowPage2IngenSchablon(225005203);
                    break;
                case 225005201:
                case 225005202:
                case 225005203:
                    ProcessOneRowPage2IngenSchablon(225005203);
                    break;
                case 225005204:
                case 225005205:
                case 225005206:
                case 225005207:
                    GetAverageValue(225005204, 225005205, 225005206, 225005207, 0);
                    ProcessOneRowPage2IngenSchablon(225005210);
                    break;
                case 225005208:
                case 225005209:
                case 225005210:
                    ProcessOneRowPage2IngenSchablon(225005210);
                    break;
                case 225005211:
                case 225005212:
                case 225005213:
                case 225005214:
                    GetAverageValue(225005211, 225005212, 225005213, 225005214, 0);
                    ProcessOneRowPage2IngenSchablon(225005217);
                    break;
                case 225005215:
                case 225005216:
                case 225005217:
                    ProcessOneRowPage2IngenSchablon(225005217);
                    break;
                // This is row 1 of the second block, 225005278 to 225005284. Unlike row 1 of the
                // first block, it does not call GetValuesFromBARtoPage2.
                case 225005278:
                case 225005279:
                case 225005280:
                case 225005281:
                    GetAverageValue(225005278, 225005279, 225005280, 225005281, 0);
                    ProcessOneRowPage2IngenSchablon(225005284);
                    break;
                case 225005282:
                case 225005283:
                case 225005284:
                    ProcessOneRowPage2IngenSchablon(225005284);
                    break;
                case 225005285:
                case 225005286:
                case 225005287:
                case 225005288:
                    GetAverageValue(225005285, 225005286, 225005287, 225005288, 0);
                    ProcessOneRowPage2IngenSchablon(225005291);
                    break;
                case 225005289:
                case 225005290:
                case 225005291:
                    ProcessOneRowPage2IngenSchablon(225005291);
                    break;
                case 225005292:
                case 225005293:
                case 225005294:
                case 225005295:
                    GetAverageValue(225005292, 225005293, 225005294, 225005295, 0);
                    ProcessOneRowPage2IngenSchablon(225005298);
                    break;
                case 225005296:
                case 225005297:
                case 225005298:
                    ProcessOneRowPage2IngenSchablon(225005298);
                    break;
                case 225005299:
                case 225005300:
                case 225005301:
                case 225005302:
                    GetAverageValue(225005299, 225005300, 225005301, 225005302, 0);
                    ProcessOneRowPage2IngenSchablon(225005305);
                    break;
                case 225005303:
                case 225005304:
                case 225005305:
                    ProcessOneRowPage2IngenSchablon(225005305);
                    break;
                case 225005306:
                case 225005307:
                case 225005308:
                case 225005309:
                    GetAverageValue(225005306, 225005307, 225005308, 225005309, 0);
                    ProcessOneRowPage2IngenSchablon(225005312);
                    break;
                case 225005310:
                case 225005311:
                case 225005312:
                    ProcessOneRowPage2IngenSchablon(225005312);
                    break;
                case 225005313:
                case 225005314:
                case 225005315:
                case 225005316:
                    GetAverageValue(225005313, 225005314, 225005315, 225005316, 0);
                    ProcessOneRowPage2IngenSchablon(225005319);
                    break;
                case 225005317:
                case 225005318:
                case 225005319:
                    ProcessOneRowPage2IngenSchablon(225005319);
                    break;
                case 225005320:
                case 225005321:
                case 225005322:
                case 225005323:
                    GetAverageValue(225005320, 225005321, 225005322, 225005323, 0);
                    ProcessOneRowPage2IngenSchablon(225005326);
                    break;
                case 225005324:
                case 225005325:
                case 225005326:
                    ProcessOneRowPage2IngenSchablon(225005326);
                    break;
                default:
                    break;
            }

            // This runs after the row pass so that page 2 is rebuilt from the values the switch
            // above has just recalculated.
            UpdatePage2(false);

            //Beroende på vilket kontroll-nummer som ska förändras skapas och placeras en mall i form-chain:en
            switch (controlNo)
            {
                // These are columns 3 and 4 of each row in both blocks. A change there recreates
                // the template form for the current multiple, using the number 225005 that
                // prefixes every control on this page.
                case 225005172:
                case 225005173:
                case 225005179:
                case 225005180:
                case 225005186:
                case 225005187:
                case 225005193:
                case 225005194:
                case 225005200:
                case 225005201:
                case 225005207:
                case 225005208:
                case 225005214:
                case 225005215:
                case 225005281:
                case 225005282:
                case 225005288:
                case 225005289:
                case 225005295:
                case 225005296:
                case 225005302:
                case 225005303:
                case 225005309:
                case 225005310:
                case 225005316:
                case 225005317:
                case 225005323:
                case 225005324:
                    // The template is created before the menus are rebuilt, so
                    // SetupInfogaTaBortPopupMenu sees the rows that were just rebuilt.
                    WinSkattMain.Instance.CreateTemplateForm(225005, MultNo);

                    //Uppdatera popup-menyerna
                    SetupInfogaTaBortPopupMenu(225, 225005);

                    break;
                default:
                    break;
            }

            return 0;
        }
        #endregion

        #region ProcessLeftButtonClicked

        /// <summary>
        /// Reacts only to the link controls 225005900–225005903 and 225005910; any other control
        /// falls through. &amp;&amp; binds tighter than ||, so 225005910 is accepted on its own.
        /// The method always returns 0.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            //Klick i hyperlänk: Hämta hyperlänkens text, avgör vilken mall som ska anropas
            if ((controlNo >= 225005900) && (controlNo <= 225005903) || (controlNo == 225005910))
            {
                // The displayed text is read first because for 225005901, 225005903 and 225005910
                // it names the form to open. The other two links replace it below.
                string strHyperlinkText = GetHyperlinkText(controlNo);
                long controlNoToShow = 0;

                switch (controlNo)
                {
                    // 225005900 and 225005902 ignore the displayed text and both open "P_1". They
                    // differ only in the field to jump to, given by controlNoToShow.
                    case 225005900:
                        strHyperlinkText = "P_1";
                        controlNoToShow = 102000047;
                        break;
                    // Both links show "2198" after PreProcessForm and open that form at the same
                    // control.
                    case 225005901:
                    case 225005903:
                        controlNoToShow = 228000001;
                        break;
                    case 225005902:
                        //K
                        strHyperlinkText = "P_1";
                        controlNoToShow = 102000040;
                        break;
                    // This link uses its own text, "BAR", and jumps to control 546000010 in the
                    // form found from that text.
                    case 225005910:
                        //BAR
                        controlNoToShow = 546000010;
                        break;
                    default:
                        break;
                }

                // controlNoToShow is converted to a field number when the form is
                // shown. A value of 0 is passed on as it is.
                long intDestinationFormNo = GetFormNoFromHyperlinkText(strHyperlinkText);

                //Hitta blankett
                long intDestinationMultNo = GetFirstFreeMultNoInForm(intDestinationFormNo);

                // This gets the form model of the current page, which is used below to find a
                // destination form already linked to it.
                CoreFormModel.Form f = FormModel.GetForm(FormNo, MultNo);

                bool blnFormExist = FormExist(intDestinationFormNo);

                // The chosen multiple is only corrected for a destination that exists and is not a
                // main form. Otherwise the first free multiple from the line above is kept.
                if (blnFormExist && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(intDestinationFormNo))
                {
                    // An existing form linked to this one wins. When there is none, a multiple
                    // form whose first free multiple is above 1 already has instances, so the
                    // first of them is opened instead.
                    if (FormModel.GetFirstFormLinkedToForm(intDestinationFormNo, f) != null)
                    {
                        intDestinationMultNo = FormModel.GetFirstFormLinkedToForm(intDestinationFormNo, f).MultNo;
                    }
                    else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(intDestinationFormNo) && intDestinationMultNo > 1)
                    {
                        intDestinationMultNo = GetFirstMultNoInForm(intDestinationFormNo);
                    }
                }

                // The page number argument is always 0 here. The target control is converted to a
                // field number with ControlNoToFieldNo at this point.
                WinSkattMain.Instance.ShowForm(intDestinationFormNo, 0, CoreMainForm.MainForm.ControlNoToFieldNo(controlNoToShow), intDestinationMultNo);
            }

            return 0;
        }
        #endregion

        #region ProcessRightMouseButtonDown

        /// <summary>
        /// Ignores control 0 and always returns 0. Every other control is handed to the shared
        /// worksheet handler together with the chosen menu item.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 0:
                    break;
                default:
                    // The handler gets the active form through an as cast. This gives null when
                    // the active form is not a WinSkattFormWorksheet, and the handler receives
                    // that null.
                    WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet);
                    break;
            }

            return 0;
        }
        #endregion

        #region ProcessDynamicContextPopUpMenuItems

        /// <summary>
        /// Returns the two menu items for the listed row controls and null for every other control.
        /// The base class uses that null to mean the control has no dynamic menu.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            //PopUp-menyer som är dynamiska
            string[] strContextMeny = null;

            // Each case group lists the menu columns of one row in both blocks. The Rad comments
            // give the row number, counted from 1.
            switch (controlNo)
            {
                case 225005169:
                case 225005170:
                case 225005172:
                case 225005173:
                case 225005278:
                case 225005279:
                case 225005281:
                case 225005282:
                    //Rad 1
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005176:
                case 225005177:
                case 225005179:
                case 225005180:
                case 225005285:
                case 225005286:
                case 225005288:
                case 225005289:
                    //Rad 2
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005183:
                case 225005184:
                case 225005186:
                case 225005187:
                case 225005292:
                case 225005293:
                case 225005295:
                case 225005296:
                    //Rad 3
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005190:
                case 225005191:
                case 225005193:
                case 225005194:
                case 225005299:
                case 225005300:
                case 225005302:
                case 225005303:
                    //Rad 4
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005197:
                case 225005198:
                case 225005200:
                case 225005201:
                case 225005307:
                case 225005308:
                case 225005309:
                case 225005310:
                    //Rad 5
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005204:
                case 225005205:
                case 225005207:
                case 225005208:
                case 225005314:
                case 225005315:
                case 225005316:
                case 225005317:
                    //Rad 6
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                case 225005211:
                case 225005212:
                case 225005214:
                case 225005215:
                case 225005321:
                case 225005322:
                case 225005323:
                case 225005324:
                    //Rad 7
                    strContextMeny = new string[] {
                                        "Infoga rad",
                                        "Ta bort rad"
                                        };
                    break;
                default:
                    break;
            }

            // A new array is built on each call, so the caller gets its own copy of the items, or
            // null when the control is not in any case group.
            return strContextMeny;
        }
        #endregion

        #endregion
    }
}
