/*
 * Runs a worksheet page that works out taxable and deduction amounts for rows of values, then
 * totals them and passes changes on to the linked main form. Each row has a year, an amount, a
 * percent and result fields at fixed offsets from the amount. ProcessControl finds the role of an
 * edited field from its number modulo 6 and sends amount, percent and year edits to
 * ProcessRowAfter2008. That method writes the row's results and calls SumAll. SumAll rewrites the
 * page totals and calls SumLinkedForms only when a main total has changed. The page's hyperlink
 * opens the main form that owns this page.
 */
namespace Forms
{
    using CommonWinSkattFunctions;
    using CoreConversionManager;
    using CoreDataBase;
    using CoreEventManager;
    using CoreFormModel;
    using CoreFormMode;
    using CoreInfo;
    using CoreMain;
    using CoreMainForm;
    using CoreWarningManager;
    using System.Windows;
    using WinSkattDialogs;
    using WinSkattMainClass;
    using CoreCommonTypes;

    public class P_BUFS_1 : WinSkattFormWorksheet
    {
        public P_BUFS_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The hyperlink label depends on which main form the page belongs to. For any other
            // main form the link is disabled, so the click handler never runs with an unmatched
            // label.
            switch (GetMainForm())
            {
                case 102:
                    SetHyperlinkText(560000900, "INK1");
                    break;
                case 135:
                    SetHyperlinkText(560000900, "INK2");
                    break;
                case 190:
                    SetHyperlinkText(560000900, "INK3");
                    break;
                case 140:
                    SetHyperlinkText(560000900, "INK4");
                    break;
                default:
                    EnableControl(560000900, false);
                    break;
            }

            // Runs the per-field rules on a fixed set of controls so that row results and totals
            // are recomputed when the form opens, not only after an edit.
            ProcessControl(560000006);
            ProcessControl(560000012);
            ProcessControl(560000018);
            ProcessControl(560000024);
            ProcessControl(560000030);

            ProcessControl(560000036);
            ProcessControl(560000042);
            ProcessControl(560000048);

            ProcessControl(560000056);
            ProcessControl(560000062);
            ProcessControl(560000068);
            ProcessControl(560000074);
            ProcessControl(560000080);

            ProcessControl(560000086);
            ProcessControl(560000092);

            ProcessControl(560000106);
            ProcessControl(560000112);
            ProcessControl(560000118);
            ProcessControl(560000124);
            ProcessControl(560000130);

            ProcessControl(560000136);
            ProcessControl(560000142);
            ProcessControl(560000152);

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
            // Row roles come from the field number, not the control number, so the modulo tests
            // below work on the field number.
            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
            long column;

            // In the first block a row starts at a field number divisible by 6. For example, field
            // 12 gives column 0 and is an amount, 13 gives 1 and is a percent, 11 gives 5 and is a
            // year, and 9 gives 3 and only triggers totals. Percent and year edits shift controlNo
            // by one so ProcessRowAfter2008 always receives the amount control.
            if (fieldNo > 3 & fieldNo <= 49)
            {
                column = (fieldNo % 6);
                if (column <= 5 & column >= 0)
                {
                    switch (column)
                    {
                        case 0:
                            ProcessRowAfter2008(controlNo);
                            break;
                        case 1:
                            CheckPercent(controlNo);
                            ProcessRowAfter2008(controlNo - 1);
                            break;
                        case 3:
                            SumAll();
                            break;
                        case 5:
                            CheckYear(controlNo);
                            ProcessRowAfter2008(controlNo + 1);
                            break;
                        default:
                            break;
                    }
                }
            }

            // The second block is offset by one column, so the switch works on column minus 1.
            // Field 56 gives case 1 (amount), 57 gives case 2 (percent), 55 gives case 0 (year)
            // and 59 gives case 4 (totals). Column 0, as in field 54, is excluded by the range
            // test and does nothing.
            if (fieldNo > 49 && fieldNo < 102)
            {
                column = fieldNo % 6;
                if (column <= 5 & column >= 1)
                {
                    switch (column - 1)
                    {
                        case 1:
                            ProcessRowAfter2008(controlNo);
                            break;
                        case 2:
                            CheckPercent(controlNo);
                            ProcessRowAfter2008(controlNo - 1);
                            break;
                        case 4:
                            SumAll();
                            break;
                        case 0:
                            CheckYear(controlNo);
                            ProcessRowAfter2008(controlNo + 1);
                            break;
                        default:
                            break;
                    }
                }
            }

            // In the third block the amount sits at column 4. Field 106 is an amount, 107 a
            // percent, 105 a year and 109 only triggers totals.
            if (fieldNo > 102 && fieldNo < 116)
            {
                column = fieldNo % 6;
                if (column <= 5 & column >= 1)
                {
                    switch (column - 1)
                    {
                        case 3:
                            ProcessRowAfter2008(controlNo);
                            break;
                        case 4:
                            CheckPercent(controlNo);
                            ProcessRowAfter2008(controlNo - 1);
                            break;
                        case 0:
                            SumAll();
                            break;
                        case 2:
                            CheckYear(controlNo);
                            ProcessRowAfter2008(controlNo + 1);
                            break;
                        default:
                            break;
                    }
                }
            }

            if (fieldNo > 102 && fieldNo < 116)
            {
                column = fieldNo % 6;
                if (column <= 5 & column >= 1)
                {
                    switch (column - 1)
                    {
                        case 3:
                            ProcessRowAfter2008(controlNo);
                            break;
                        case 4:
                            CheckPercent(controlNo);
                            ProcessRowAfter2008(controlNo - 1);
                            break;
                        case 0:
                            SumAll();
                            break;
                        case 2:
                            CheckYear(controlNo);
                            ProcessRowAfter2008(controlNo + 1);
                            break;
                        default:
                            break;
                    }
                }
            }
            
            // These rows do not use the year rule. Their result is amount times percent divided by
            // 100, so 1000 and 25 give 250, and the totals are then refreshed.
            switch (fieldNo)
            {
                case 118:
                case 119:
                    SetField(560000121, GetField(560000118) * GetField(560000119) / 100);
                    SumAll();
                    break;
            }

            switch (fieldNo)
            {
                case 124:
                case 125:
                    SetField(560000127, GetField(560000124) * GetField(560000125) / 100);
                    SumAll();
                    break;
                case 130:
                case 131:
                    SetField(560000133, GetField(560000130) * GetField(560000131) / 100);
                    SumAll();
                    break;
                case 136:
                case 137:
                    SetField(560000139, GetField(560000136) * GetField(560000137) / 100);
                    SumAll();
                    break;
                case 142:
                case 143:
                    SetField(560000145, GetField(560000142) * GetField(560000143) / 100);
                    SumAll();
                    break;
                case 152:
                case 153:
                    SetField(560000154, GetField(560000152) * GetField(560000153) / 100);
                    SumAll();
                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            // Only the hyperlink control acts; other left clicks get just the base handling.
            if (controlNo == 560000900)
            {
                string hyperlinkText = GetHyperlinkText(controlNo);
                long controlNoToShow = 0;
                switch (GetMainForm())
                {
                    case 102:
                        // Keeps only the last character of the label, so "INK2" becomes "2".
                        // controlNoToShow is the control whose field the main form opens at.
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 102000001;
                        break;
                    case 135:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 135000001;
                        break;
                    case 190:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 190000001;
                        break;
                    case 140:
                        hyperlinkText = hyperlinkText.Substring(hyperlinkText.Length - 1, 1);
                        controlNoToShow = 140000001;
                        break;
                }

                long formNo = GetFormNoFromHyperlinkText(hyperlinkText);
                // Starts from the first free instance number. The steps below replace it with an
                // existing instance where one should be reused.
                long multNo = GetFirstFreeMultNoInForm(formNo);
                var thisForm = FormModel.GetForm(FormNo, MultNo);
                bool formExist = FormExist(formNo);
                // Main forms always open at the free instance number. Other forms prefer an
                // instance already linked to this page, and otherwise the first existing instance
                // of a multiple form.
                if (formExist && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                {
                    if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                    {
                        // om det finns länkade formulär av rätt typ ska det visas
                        multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                    }
                    else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                    {
                        // om det redan finns minst ett formulär av typen ska det första visas
                        multNo = GetFirstMultNoInForm(formNo);
                    }
                }

                // Visa rätt INK
                WinSkattMain.Instance.ShowForm(formNo, 0, CoreMainForm.MainForm.ControlNoToFieldNo(controlNoToShow), multNo);
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-button press gets the base button-click handling, and choice is not used.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }

        /// <summary>
        /// Sorts a year value into one of three flags, measured against the fixed base year in
        /// mainYear. Years 12 or more before it set helSkatt, years 7 to 11 before it set
        /// halvSkatt, and years 6 or fewer before it, or later, set ingenSkatt. For example, 8
        /// years before sets halvSkatt. All three flags are reset first, so callers can pass reused
        /// variables.
        /// </summary>
        public static void GetTypeOfTax(string vardeAr, ref bool helSkatt, ref bool halvSkatt, ref bool ingenSkatt)
        {
            helSkatt = false;
            halvSkatt = false;
            ingenSkatt = false;
            long mainYear = FormatString.StringToLong("2013");
            if (FormatString.StringToLong(vardeAr) <= mainYear - 12)
            {
                helSkatt = true;
            }
            else if (FormatString.StringToLong(vardeAr) >= mainYear - 11 & FormatString.StringToLong(vardeAr) < mainYear - 6)
            {
                halvSkatt = true;
            }
            else if (FormatString.StringToLong(vardeAr) >= mainYear - 6)
            {
                ingenSkatt = true;
            }
        }

        /// <summary>
        /// controlNo is the row's amount control. The year is at controlNo - 1, the percent at +1,
        /// and the results at +3 (full), +203 (half) and +204 (none).
        /// </summary>
        public void ProcessRowAfter2008(long controlNo)
        {
            bool helSkatt = false;
            bool halvSkatt = false;
            bool ingenSkatt = false;
            bool skattefri = false;

            long formNo = CoreMainForm.MainForm.ControlNoToFormNo(controlNo);

            // Limits are derived from the Grundbelopp. With a value of 12, the twelfth part is 1
            // (rounded down to 4 decimals), Prisbasbelopp is 6000, Inkomstgrans7_1 is 6000 /
            // 0.0075 = 800000, Inkomstgrans7_4 is 1200 and Inkomstgrans7_5 is 1200 / 0.004 =
            // 300000.
            double TolvarDelAvGrundBelopp = CTMath.RoundDecimalsDown(4, (WinSkattMain.Instance.AnyForm as WinSkattForm).Grundbelopp() / 12);
            double Prisbasbelopp = CTMath.Round(TolvarDelAvGrundBelopp * 6000);
            double Inkomstgrans7_1 = CTMath.Round(Prisbasbelopp / 0.0075);
            double Inkomstgrans7_4 = CTMath.Round(TolvarDelAvGrundBelopp * 1200);
            double Inkomstgrans7_5 = CTMath.Round(Inkomstgrans7_4 / 0.004);

            // undantag statlig ta är ingen avdragspost, men har ändå samma struktur i formuläret.
            if (formNo == 565)
            {
                skattefri = true;
            }
            
            GetTypeOfTax(GetXField(controlNo - 1), ref helSkatt, ref halvSkatt, ref ingenSkatt);
            double BelopptillInkomstbeskattning = 0;
            // For form 565 the factor at controlNo + 400 caps the base at factor times
            // Inkomstgrans7_5. With a factor of 2 and the limit above, an amount of 700000 becomes
            // 600000. A zero factor leaves the amount uncapped. This path never writes the +204
            // field.
            if (skattefri)
            {
                if (GetField(controlNo + 400) != 0)
                {
                    if (GetField(controlNo + 400) * Inkomstgrans7_5 <= GetField(controlNo))
                    {
                        BelopptillInkomstbeskattning = GetField(controlNo + 400) * Inkomstgrans7_5;
                    }
                    else if (GetField(controlNo + 400) * Inkomstgrans7_5 > GetField(controlNo))
                    {
                        BelopptillInkomstbeskattning = GetField(controlNo);
                    }
                }
                else
                {
                    BelopptillInkomstbeskattning = GetField(controlNo);
                }
            }
            else
            {
                // For forms other than 560 and 565 the base stays zero, so every result field is
                // written as zero.
                if (formNo == 560)
                {
                    BelopptillInkomstbeskattning = CTMath.MinValue(GetField(controlNo), Inkomstgrans7_1);
                }

                // The base times the percent goes to the field that matches the year's tax type,
                // and the other result fields are set to zero. For example, a base of 10000 at 30
                // percent gives 3000.
                SetField(controlNo + 204, (ingenSkatt ? BelopptillInkomstbeskattning * GetField(controlNo + 1) / 100 : 0));
            }

            SetField(controlNo + 3, (helSkatt ? BelopptillInkomstbeskattning * GetField(controlNo + 1) / 100 : 0));
            SetField(controlNo + 203, (halvSkatt ? BelopptillInkomstbeskattning * GetField(controlNo + 1) / 100 : 0));
            
            SumAll();            
        }

        /// <summary>
        /// The old totals are kept so that linked forms are summed again only when one of the four
        /// main totals actually changes.
        /// </summary>
        public override void SumAll()
        {
            // spara undan dem
            double SummaSkattepliktig = GetField(560000146);
            double SummaIngenSkatt = GetField(560000147);
            double SummaAvdrag = GetField(560000148);
            double SummaSkattepliktUndantag = GetField(560000380);

            double tempSummaSkattepliktig = 0;
            // Each GetLoopValues call is given a start, an end and a step of 6, which matches the
            // row spacing. The three total groups use the +3, +203 and +204 result offsets of
            // every row.
            tempSummaSkattepliktig = GetLoopValues(560000009, 560000051, 6) + GetLoopValues(560000059, 560000095, 6) + SumFields(560000109, 560000115, 560000121);
            SetField(560000146, tempSummaSkattepliktig);

            double tempSummaIngenSkatt = 0;
            tempSummaIngenSkatt = GetLoopValues(560000209, 560000251, 6) + GetLoopValues(560000259, 560000295, 6) + SumFields(560000309, 560000315, 560000321);
            SetField(560000147, tempSummaIngenSkatt);

            double tempSummaAvdrag = 0;
            tempSummaAvdrag = GetLoopValues(560000210, 560000252, 6) + GetLoopValues(560000260, 560000296, 6) + SumFields(560000310, 560000316, 560000322);
            SetField(560000148, tempSummaAvdrag);

            // These totals add up only the product rows handled in ProcessControl, split by the
            // same 0, +200 and +201 offsets.
            SetField(560000380, SumFields(560000127, 560000133, 560000139, 560000145, 560000154));
            SetField(560000381, SumFields(560000327, 560000333, 560000339, 560000345, 560000155));
            SetField(560000382, SumFields(560000328, 560000334, 560000340, 560000346, 560000156));

            // Totals 381 and 382 are not compared, so a change in only those two does not
            // resummarise the linked forms.
            if (SummaSkattepliktig != GetField(560000146) || SummaIngenSkatt != GetField(560000147) || SummaAvdrag != GetField(560000148) || SummaSkattepliktUndantag != GetField(560000380))
            {
                SumLinkedForms(GetMainForm(), 560);
            }
        }
    }
}
