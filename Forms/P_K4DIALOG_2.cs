/*
 * Keeps the second page of the securities-sale form up to date. Each time the page is prepared it
 * writes the personal number, pulls values from BAR and then calls UpdatePage2. Each edited
 * control then passes through ProcessControl, in order. A first switch either checks a date or
 * turns a ditto mark into the text of the row above. A second switch maps the control to its
 * seven-control row, runs the average-value step where needed and recomputes that row's gain and
 * loss. UpdatePage2 then runs, so it always sees the row values this call has just written.
 */
using CoreFormMode;
using CoreInfo;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreWarningManager;

using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// Code-behind for the second page of the securities-sale form. It holds two blocks of eight
    /// rows, 226005169..226005224 and 226005278..226005333, with seven control numbers per row.
    /// </summary>
    public class P_K4DIALOG_2 : P_K4DIALOG
    {
        /// <summary>
        /// Passes the page and copy numbers straight to the base class, and this class keeps no
        /// state of its own.
        /// </summary>
        public P_K4DIALOG_2(long pageNo, long multNo) : base(pageNo, multNo) { }

        /// <summary>
        /// The steps run in a fixed order: base setup first, then the personal number, then the BAR
        /// values, and UpdatePage2 last. This way UpdatePage2 runs only after the fields written
        /// just before it are in place.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            //personnummer
            SetField(226005010, WinSkattMain.Instance.BasInfo.PersonNo); //ska sattas med varje PreProcess, ifall den ändras

            // This runs on every preparation of the page, not only the first, so values pulled
            // from BAR are written again each time the page is opened.
            GetValuesFromBARtoPage2();

            UpdatePage2();

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// Only delegates to the base class and always returns 0, so leaving this page is never
        /// cancelled from here.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// Dates are checked only on the per-row date controls. Ditto marks copy from the row
        /// above, and the first row of each block is not in the ditto lists, so there is always a
        /// row above to copy from.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // datum check
            switch (controlNo)
            {
                // Each of these is the third control of a row, at row start plus 2. That gives
                // eight per block and sixteen in all, the same date controls that the second
                // switch passes to GetAverageValue as its third argument.
                case 226005171:
                case 226005178:
                case 226005185:
                case 226005192:
                case 226005199:
                case 226005206:
                case 226005213:
                case 226005220:
                case 226005280:
                case 226005287:
                case 226005294:
                case 226005301:
                case 226005308:
                case 226005315:
                case 226005322:
                case 226005329:
                    CheckDate(controlNo);
                    break;

                // bara automatisk skrivning av värden från raden ovanför
                case 226005177:
                case 226005184:
                case 226005191:
                case 226005198:
                case 226005205:
                case 226005212:
                case 226005219:
                    // The guard excludes the first row of the first block, so the lookup seven
                    // controls back stays inside that block.
                    if (controlNo > 226005170 && (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+"))
                        SetField(controlNo, GetXField(controlNo - 7)); //7 controlNos bakåt, till motsvarande
                    // A value that is neither a double quote nor a plus sign is left as typed.
                    // Each ditto mark is replaced by plain text as soon as it is entered, so a run
                    // of ditto marks down the column repeats the same text row after row.
                    break;

                case 226005286:
                case 226005293:
                case 226005300:
                case 226005307:
                case 226005314:
                case 226005321:
                case 226005328:
                    // The same rule applies to the second block, which starts at 226005278.
                    if (controlNo > 226005279 && (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+"))
                        SetField(controlNo, GetXField(controlNo - 7)); //7 controlNos bakåt, till motsvarande
                    break;
            }

            // A row starting at control s spans s to s+6, and its loss field is s+6. Editing s to
            // s+3 runs GetAverageValue on those four controls and then recomputes the row. For
            // example, editing 226005171 uses 226005169..226005172 and recomputes 226005175.
            // Editing s+4 to s+6 only recomputes the row.
            switch (controlNo)
            {
                case 226005169:
                case 226005170:
                case 226005171:
                case 226005172:
                    // The extra argument 0 is passed to the average-value calculation on this
                    // page, unlike page one. After it runs, the row is recalculated without the
                    // minimum cost basis applied.
                    GetAverageValue(226005169, 226005170, 226005171, 226005172, 0);
                    ProcessOneRowPage2IngenSchablon(226005175);
                    break;
                // Because a change to the gain or loss field itself also triggers the
                // recalculation, a value typed by hand into either field is replaced at once by
                // the computed one.
                case 226005173:
                case 226005174:
                case 226005175:
                    ProcessOneRowPage2IngenSchablon(226005175);
                    break;

                case 226005176:
                case 226005177:
                case 226005178:
                case 226005179:
                    GetAverageValue(226005176, 226005177, 226005178, 226005179, 0);
                    ProcessOneRowPage2IngenSchablon(226005182);
                    break;
                case 226005180:
                case 226005181:
                case 226005182:
                    ProcessOneRowPage2IngenSchablon(226005182);
                    break;

                case 226005183:
                case 226005184:
                case 226005185:
                case 226005186:
                    GetAverageValue(226005183, 226005184, 226005185, 226005186, 0);
                    ProcessOneRowPage2IngenSchablon(226005189);
                    break;
                case 226005187:
                case 226005188:
                case 226005189:
                    ProcessOneRowPage2IngenSchablon(226005189);
                    break;

                case 226005190:
                case 226005191:
                case 226005192:
                case 226005193:
                    GetAverageValue(226005190, 226005191, 226005192, 226005193, 0);
                    ProcessOneRowPage2IngenSchablon(226005196);
                    break;
                case 226005194:
                case 226005195:
                case 226005196:
                    ProcessOneRowPage2IngenSchablon(226005196);
                    break;

                case 226005197:
                case 226005198:
                case 226005199:
                case 226005200:
                    GetAverageValue(226005197, 226005198, 226005199, 226005200, 0);
                    ProcessOneRowPage2IngenSchablon(226005203);
                    break;
                case 226005201:
                case 226005202:
                case 226005203:
                    ProcessOneRowPage2IngenSchablon(226005203);
                    break;

                case 226005204:
                case 226005205:
                case 226005206:
                case 226005207:
                    GetAverageValue(226005204, 226005205, 226005206, 226005207, 0);
                    ProcessOneRowPage2IngenSchablon(226005210);
                    break;
                case 226005208:
                case 226005209:
                case 226005210:
                    ProcessOneRowPage2IngenSchablon(226005210);
                    break;

                case 226005211:
                case 226005212:
                case 226005213:
                case 226005214:
                    GetAverageValue(226005211, 226005212, 226005213, 226005214, 0);
                    ProcessOneRowPage2IngenSchablon(226005217);
                    break;
                case 226005215:
                case 226005216:
                case 226005217:
                    ProcessOneRowPage2IngenSchablon(226005217);
                    break;

                case 226005218:
                case 226005219:
                case 226005220:
                case 226005221:
                    GetAverageValue(226005218, 226005219, 226005220, 226005221, 0);
                    ProcessOneRowPage2IngenSchablon(226005224);
                    break;
                case 226005222:
                case 226005223:
                case 226005224:
                    ProcessOneRowPage2IngenSchablon(226005224);
                    break;



                // The second block starts at 226005278. Controls from 226005225 to 226005277 match
                // no case in this switch, so editing them only leads to the UpdatePage2 call
                // below.
                case 226005278:
                case 226005279:
                case 226005280:
                case 226005281:
                    GetAverageValue(226005278, 226005279, 226005280, 226005281, 0);
                    ProcessOneRowPage2IngenSchablon(226005284);
                    break;
                case 226005282:
                case 226005283:
                case 226005284:
                    ProcessOneRowPage2IngenSchablon(226005284);
                    break;

                case 226005285:
                case 226005286:
                case 226005287:
                case 226005288:
                    GetAverageValue(226005285, 226005286, 226005287, 226005288, 0);
                    ProcessOneRowPage2IngenSchablon(226005291);
                    break;
                case 226005289:
                case 226005290:
                case 226005291:
                    ProcessOneRowPage2IngenSchablon(226005291);
                    break;

                case 226005292:
                case 226005293:
                case 226005294:
                case 226005295:
                    GetAverageValue(226005292, 226005293, 226005294, 226005295, 0);
                    ProcessOneRowPage2IngenSchablon(226005298);
                    break;
                case 226005296:
                case 226005297:
                case 226005298:
                    ProcessOneRowPage2IngenSchablon(226005298);
                    break;

                case 226005299:
                case 226005300:
                case 226005301:
                case 226005302:
                    GetAverageValue(226005299, 226005300, 226005301, 226005302, 0);
                    ProcessOneRowPage2IngenSchablon(226005305);
                    break;
                case 226005303:
                case 226005304:
                case 226005305:
                    ProcessOneRowPage2IngenSchablon(226005305);
                    break;

                case 226005306:
                case 226005307:
                case 226005308:
                case 226005309:
                    GetAverageValue(226005306, 226005307, 226005308, 226005309, 0);
                    ProcessOneRowPage2IngenSchablon(226005312);
                    break;
                case 226005310:
                case 226005311:
                case 226005312:
                    ProcessOneRowPage2IngenSchablon(226005312);
                    break;

                case 226005313:
                case 226005314:
                case 226005315:
                case 226005316:
                    GetAverageValue(226005313, 226005314, 226005315, 226005316, 0);
                    ProcessOneRowPage2IngenSchablon(226005319);
                    break;
                case 226005317:
                case 226005318:
                case 226005319:
                    ProcessOneRowPage2IngenSchablon(226005319);
                    break;

                case 226005320:
                case 226005321:
                case 226005322:
                case 226005323:
                    GetAverageValue(226005320, 226005321, 226005322, 226005323, 0);
                    ProcessOneRowPage2IngenSchablon(226005326);
                    break;
                case 226005324:
                case 226005325:
                case 226005326:
                    ProcessOneRowPage2IngenSchablon(226005326);
                    break;

                case 226005327:
                case 226005328:
                case 226005329:
                case 226005330:
                    GetAverageValue(226005327, 226005328, 226005329, 226005330, 0);
                    ProcessOneRowPage2IngenSchablon(226005333);
                    break;
                case 226005331:
                case 226005332:
                case 226005333:
                    ProcessOneRowPage2IngenSchablon(226005333);
                    break;
            }

            // UpdatePage2 is called here after editing, as PreProcessForm on this page also calls
            // UpdatePage2.
            UpdatePage2();

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// This page has no drilldown links, so the menu choice is ignored. The control is handed
        /// to the base button-click handler, and 0 is returned whatever was chosen.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// controlNo is the row's loss field. controlNo-3 minus controlNo-2 is split into gain
        /// (controlNo-1) and loss, both rounded down. No 20 % minimum applies. Example: 3 000 − 4
        /// 200 gives a gain of 0 and a loss of 1 200.
        /// </summary>
        public void ProcessOneRowPage2IngenSchablon(long controlNo) //årsgrejer
        {
            // Unlike page one, no user-changed flag is read or reset here, and the value at
            // controlNo-2 is used as stored, even when it is negative or zero. With controlNo-2 at
            // zero, the whole value at controlNo-3 becomes the gain.
            double calc = GetField(controlNo - 3) - GetField(controlNo - 2);
            SetField(controlNo - 1, CTMath.RoundDown(CTMath.PosValue(calc))); //Forsaljningsbelopp
            // Both fields are written on every call, so the side that does not apply is
            // overwritten rather than left with an earlier result. Each is rounded down on its
            // own, so a difference of −1 200.6 gives a loss of 1 200.
            SetField(controlNo, CTMath.RoundDown(CTMath.AbsNegValue(calc))); //Forlust

        }

    }
}
