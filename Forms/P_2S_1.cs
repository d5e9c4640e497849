/*
 * Computes the taxable gain or loss on form 137. It pulls totals from linked attachment forms,
 * adds them to entered fields to get one net value, and splits that value into a gain field and a
 * loss field. PreProcessForm sets checkbox states, a default percentage, hyperlinks and popup
 * menus, and calls SumAll. ProcessControl reruns SumAll after edits to its inputs. SumAll calls
 * the GetValuesFrom helpers before anything else, so each derived input is fresh before the net
 * value is built, and it calls SumLinkedForms(135, 137) only when the gain or loss changed. The
 * click handlers open a target form and relink it to this page alone.
 */
using System;
using CommonWinSkattFunctions;
using CoreBotManager;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CoreMainForm;
using WinSkattConstants;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattWarningManager;

namespace Forms
{
	public class P_2S_1 : WinSkattFormWorksheet
	{
		public P_2S_1(long pageNo, long multNo) : base(pageNo, multNo) { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The three-state IsDubblaTaxeringsAr drives the checkbox pair 137000050/137000051:
            // null clears both, true marks only 050 with X, and false marks only 051, so at most
            // one box is marked when the page opens.
            if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == null)
            {
                SetField(137000050, null);
                SetField(137000051, null);
            }
            else if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
            {
                SetField(137000051, null);
                SetField(137000050, "X");
            }
            else
            {
                SetField(137000051, "X");
                SetField(137000050, null);
            }

            // The default in 137000005 is written only while the user has not edited that field,
            // so reopening the page does not overwrite an entered percentage.
            if (!this.IsUserChangedField(137000005))
                SetField(137000005, CTMath.RoundDecimalsDown(2, 1.188));

            GetValuesFromN3B();
            // The four fields 137000130 to 137000133 are flagged as user-changed on every open;
            // ProcessControl handles them as two toggle pairs, 130/131 and 132/133.
            SetUserChangedField(137000130, true);
            SetUserChangedField(137000131, true);
            SetUserChangedField(137000132, true);
            SetUserChangedField(137000133, true);

            // SumAll runs on every open, so values taken from linked forms are refreshed even if
            // those forms were edited while this page was closed.
            SumAll();
            SetHyperlinkText(137000902, "N8");
            SetHyperlinkText(137000900, "N4");
            SetHyperlinkText(137000905, "BAA");
            SetHyperlinkText(137000906, "K7/K8");
            SetHyperlinkText(137000901, "N3B");

            // Nya knappen
            string precontextK7, precontextK8;
            // The popup texts on the K7/K8 link depend on whether forms 115 and 245 exist in any
            // multiple: a missing form gets a create text and an existing one a go-to text. Item
            // order matters because ProcessRightMouseButtonDown treats choice 1 as K7 and any
            // other choice as K8.
            if (!FormExist(115, 0))
                precontextK7 = "Skapa ny bilaga K7";
            else
                precontextK7 = "Gå till bilaga K7";

            if (!FormExist(245, 0))
                precontextK8 = "Skapa ny bilaga K8";
            else
                precontextK8 = "Gå till bilaga K8";

            InitializePopupMenu(0, 0, ToArray(new string[] { precontextK7, precontextK8 }), true, 137000906);
            InitializePopupMenu(137000012);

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
                // The two boxes act as one choice: ToggleCheckBoxStatusX gets the clicked control
                // and both members of the pair, and the resulting X states are then passed to
                // DubblaTaxeringsYear.
                case 137000050:
                case 137000051:
                    ToggleCheckBoxStatusX(controlNo, 137000050, 137000051);
                    DubblaTaxeringsYear(GetXField(137000050), GetXField(137000051));
                    break;

                case 137000052:
                    CheckDate(controlNo, 0);
                    break;

                case 137000130:
                case 137000131:
                    ToggleCheckBoxStatusX(controlNo, 137000130, 137000131);
                    break;

                case 137000132:
                case 137000133:
                    ToggleCheckBoxStatusX(controlNo, 137000132, 137000133);
                    break;

                case 137000059:
                    MoveValues();
                    break;
                // Edits to 137000032/033 also call SumLinkedForms(137, 545, true), which the other
                // sum inputs below do not do.
                case 137000032:
                case 137000033:
                    SumAll();
                    SumLinkedForms(137, 545, true);
                    break;
                // Each field listed here is an input to SumAll; a field that SumAll reads but that
                // is missing from this list would not refresh the totals when it is edited.
                case 137000005:
                case 137000006:
                case 137000007:
                case 137000010:
                case 137000011:
                case 137000012:
                case 137000013:
                case 137000014:
                case 137000020:
                case 137000021:
                case 137000022:
                case 137000023:
                case 137000024:
                case 137000025:
                case 137000026:
                case 137000027:
                case 137000028:
                case 137000030:
                case 137000031:
                case 137000034:
                case 137000035:
                case 137000040:
                case 137000041:
                case 137000042:
                case 137000043:
                case 137000044:
                case 137000045:
                case 137000046:
                case 137000047:
                case 137000060:
                case 137000061:
                case 137000062:
                case 137000063:
                case 137000064:
                case 137000065:
                case 137000115:
                case 137000917:
                case 137000952:
                case 137000960:
                    SumAll();
                    break;
            }
            return 0;
        }

        /*******************************************************************************************/
        // Högerklicksstyrda popup-menyn
        public override string[] GetContextButtonPopupItems()
        {
            return new string[] { "värden från avskrivningsbilagor." };
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                // Each text link maps to a control on its target form: 902 to 189000020, 901 to
                // 197000003, 900 to 250000016 and 905 to 545000008.
                case 137000900:
                case 137000901:
                case 137000902:
                case 137000905:
                    string hlText = this.GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;

                    bool removeLink = true;
                    switch (controlNo)
                    {
                        case 137000902:
                            controlNoToShow = 189000020;
                            break;

                        case 137000901:
                            controlNoToShow = 197000003;
                            break;

                        case 137000900:
                            controlNoToShow = 250000016;
                            break;

                        case 137000905:
                            controlNoToShow = 545000008;
                            break;
                    }

                    // The target form number comes from the link text. The multiple starts as the
                    // first free one, and that value is used when the checks below do not replace
                    // it.
                    long formNo = this.GetFormNoFromHyperlinkText(hlText);
                    long multNo = this.GetFirstFreeMultNoInForm(formNo);

                    CoreFormModel.Form thisForm = FormModel.GetForm(base.FormNo, base.MultNo);
                    bool formExist = this.FormExist(formNo, 0L);

                    // For an existing form that is not a main form, the multiple already linked to
                    // this page is preferred. Failing that, a multiple form whose first free
                    // number is above 1 opens its first multiple instead. Main forms keep the
                    // first free multiple.
                    if (formExist && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(formNo))
                        if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                        else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1L)
                            multNo = this.GetFirstMultNoInForm(formNo);

                    // The control number to show is turned into a field number so that ShowForm opens
                    // the target at that field.
                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);

                    // The target multiple is relinked so that this page becomes its only link; any
                    // earlier links on that multiple are removed first.
                    if (removeLink)
                    {
                        CoreFormModel.Form targetForm = FormModel.GetForm(formNo, multNo);
                        targetForm.RemoveAllLinks();
                        targetForm.AddLink(thisForm);
                    }
                    break;

                default:
                    break;
            }
            return 0;
        }

        // Högerklicksstyrda popup-menyn
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 137000012:
                    // The tax cost is copied from field 136005053 of multiple 1 only when multiple
                    // 1 of form 136 is linked to multiple 1 of this form; otherwise the entered
                    // value stays. SumAll runs in both cases.
                    if (FormModel.IsLinkedTo(136, 1, 137, 1))
                        this.SetField(controlNo, this.GetField(136005053, 1), 1);
                    SumAll();
                    break;

                default:
                    string hlText = this.GetHyperlinkText(controlNo);
                    long controlNoToShow = 0;

                    bool removeLink = true;

                    // The link text of 137000906 is set to "K7/K8", so splitting on '/' gives two
                    // names. Choice 1 takes the first name with target control 115000050, and any
                    // other choice takes the second with 245000012.
                    string[] k7k8mems = hlText.Split('/');
                    if (choice == 1)
                    {
                        controlNoToShow = 115000050;
                        hlText = k7k8mems[0];
                    }
                    else
                    {
                        controlNoToShow = 245000012;
                        hlText = k7k8mems[1];
                    }

                    // From here the steps match ProcessLeftButtonClicked: choose the multiple,
                    // open the form at the target field, then relink it to this page only.
                    long formNo = this.GetFormNoFromHyperlinkText(hlText);
                    long multNo = this.GetFirstFreeMultNoInForm(formNo);

                    CoreFormModel.Form thisForm = FormModel.GetForm(base.FormNo, base.MultNo);
                    bool formExist = this.FormExist(formNo, 0L);

                    if (formExist && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(formNo))
                        if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                        else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1L)
                            multNo = this.GetFirstMultNoInForm(formNo);

                    WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), multNo);

                    if (removeLink)
                    {
                        CoreFormModel.Form targetForm = FormModel.GetForm(formNo, multNo);
                        targetForm.RemoveAllLinks();
                        targetForm.AddLink(thisForm);
                    }
                    break;
            }

            return 0;
        }

        // Högerklicksstyrda popup-menyn
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            // Only 137000012 gets a dynamic menu, and the method returns null for any other
            // control. The single item shows field 136005053 with thousand separators when form
            // 136 exists, and otherwise a text saying that no values can be fetched.
            string[] contextMenu = null;

            switch (controlNo)
            {
                case 137000012:
                    if (FormExist(136L, 0L))
                        contextMenu = new string[] { "Hämta skattekostnad (" + FormatString.ThousandSeparator(GetField(136005053).ToString()) + ")" };
                    else
                        contextMenu = new string[] { "R2 finns ej. Inga värden kan hämtas." };
                    break;
            }
            return contextMenu;
        }
        /*******************************************************************************************/

        /// <summary>
        /// Flytta fältvärden i olika andrahandsavdrag
        /// </summary>
        public void MoveValues()
        {
            // 137000059 is copied into 137000061, and SumAll then sets 061 again through
            // GetValuesFromN8. That helper adds the linked form 189 amounts to 059 when form 189
            // is linked.
            this.SetField(137000061, this.GetField(137000059));
            SumAll();
        }

        /// <summary>
        /// Räknar ut summan
        /// </summary>
        public override void SumAll()
        {
            // The previous gain and loss are kept so that SumAll can tell at its end whether
            // dependent forms must be recalculated.
            double oldGain = this.GetField(137000066);
            double oldLoss = this.GetField(137000067);

            // The fetch helpers run first because the sums below read the fields they fill. Most
            // of them lock their target fields while a link exists and unlock them otherwise.
            GetValuesFromK7K8();//137000952
            GetValuesFromBAA();//137000053
            GetValuesFromN4();//137000032 137000033
            GetValuesFromN8();//137000060 137000061
            GetValueFromForm(1);//137000100 137000101

            GetValuesFromN3B(); // Slutsåld del

            //Kod 4.6 Deklarerad vinst vid frn försäljning
            if (GetField(137000952) - GetField(137000960) > 0)
            {
                this.SetField(137000044, this.GetField(137000952) - this.GetField(137000960));
                this.SetField(137000045, 0);
            }
            else
            {
                this.SetField(137000044, 0);
                this.SetField(137000045, CTMath.AbsNegValue(this.GetField(137000952) - this.GetField(137000960)));
            }

            // While multiple 1 of form 136 is linked to multiple 1 here, 137000010/011 are
            // read-only copies of its fields. Without the link both fields stay editable and keep
            // their last value.
            if (FormModel.IsLinkedTo(136, 1, 137, 1))
            {
                this.SetField(137000010, GetField(136005055, 1)); // Deklarerad 3.2b (näringsfastigheter)
                this.SetField(137000011, GetField(136005056, 1)); // Deklarerad 3.2b (näringsfastigheter)
                SetReadOnlyOnControls(true, true, 137000010, 137000011);
            }
            else
                SetReadOnlyOnControls(false, false, 137000010, 137000011);

            // The same rule applies to 137000006 with form 830, except that the source field is
            // read without a multiple number.
            if (FormModel.IsLinkedTo(830, 1, 137, 1))
            {
                //Hämtar form nr = 830 punkt = 830000017
                this.SetField(137000006, GetField(830000017));
                SetReadOnlyOnControl(137000006, true, true);
            }
            else
                SetReadOnlyOnControl(137000006, false);

            //Dubbeltaxeringsår:
            string rakenAr = WinSkattMain.Instance.AppData.RakenAr;
            // RakenAr decides how 137000024 is computed. An empty or one-character value gives
            // 137000006 × 137000005 / 100. A 17-character value whose year, taken from its first
            // eight characters, is 2007 or later scales that product by
            // Date.GetExactAccountYearLength. Any other length, or an earlier year, gives 0.
            // Example: 006 = 1,000,000 and 005 = 1.18 give 11,800 before any scaling.
            string period = WinSkattMain.Instance.AppData.RakenAr;
            if (rakenAr.Length == 17)
            {
                period = period.Substring(0, 8);
                period = Date.GetYearFromFullDate(period);
            }
            if (rakenAr.Length == 1 || rakenAr.Length == 0)
                this.SetField(137000024, this.GetField(137000006) * (this.GetField(137000005) / 100.0));
            else if (rakenAr.Length == 17 && FormatString.StringToLong(period) >= 2007)
            {
                double len = Date.GetExactAccountYearLength(rakenAr, true);
                this.SetField(137000024, len * this.GetField(137000006) * (this.GetField(137000005) / 100.0));
            }
            else
                this.SetField(137000024, 0);
            
            // 137000036 is 0.4 % of 137000007 passed through CTMath.RoundDown; for example,
            // 500,000 gives 2,000.
            this.SetField(137000036, CTMath.RoundDown(0.004 * this.GetField(137000007)));

            // netValue is the sum of the added fields minus the sum of the deducted fields. A
            // field placed in neither list has no effect on the result.
            double posValue = SumFields(137000010, 137000012, 137000013, 137000014, 137000024, 137000025, 137000027, 137000028, 137000031, 137000033, 137000034, 137000036, 137000041, 137000042, 137000044, 137000046, 137000061, 137000062, 137000065);
            double netValue = posValue - SumFields(137000011, 137000020, 137000026, 137000021, 137000022, 137000023, 137000030, 137000032, 137000035, 137000040, 137000043, 137000045, 137000047, 137000060, 137000063, 137000064);

            // The net value goes to both result fields: 137000066 gets CTMath.PosValue of it and
            // 137000067 gets CTMath.AbsNegValue. Example: added fields totalling 80,000 and
            // deducted fields totalling 50,000 give a net of 30,000, which is passed to both
            // helpers.
            this.SetField(137000066, CTMath.PosValue(netValue));
            this.SetField(137000067, CTMath.AbsNegValue(netValue));

            // The text rows 137000911 to 916 are filled or cleared together with their amounts, so
            // the captions are set only when 137000028 or 137000115 holds a value.
            if(GetField(137000028) != 0 || GetField(137000115) != 0)
            {
                this.SetField(137000911, "I år deklarerad intäkt enligt kod 4.6c");
                this.SetField(137000912, GetField(137000028));
            }
            else
            {
                this.SetField(137000911, "");
                this.SetField(137000912, 0);
            }
            if (GetField(137000115) != 0)
            {
                this.SetField(137000913, "Kvarvarande negativ justerad anskaffningsutgift");
                this.SetField(137000914, "som ska deklareras tax 2014-2020");
                // 137000915 is 137000115 less this year's 912 and last year's 917, passed through
                // CTMath.PosValue. Example: 100,000 − (30,000 + 20,000) = 50,000. Field 917 is
                // editable only while 115 is nonzero.
                this.SetField(137000915, CTMath.PosValue(GetField(137000115) - (GetField(137000912) + GetField(137000917))));
                this.SetField(137000916, "Förra årets deklarerade intäkt");
                this.SetReadOnlyOnControl(137000917, false);
            }
            else
            {
                this.SetField(137000913, "");
                this.SetField(137000914, "");
                this.SetField(137000915, 0);
                this.SetField(137000916, "");
                this.SetReadOnlyOnControl(137000917, true, true);
            }
            
            // Uppdatera andra formulär om den nya skattepliktiga vinsten eller förlusten har förändrats
            if (this.GetField(137000066) != oldGain || this.GetField(137000067) != oldLoss)
                SumLinkedForms(135, 137);
        }

        /// <summary>
        /// When form 250 is linked, the amounts are summed over every connected multiple of it.
        /// 137000032 comes from 250000033, and 137000033 comes from CTMath.PosValue of 250000112
        /// plus 250000152.
        /// </summary>
        public void GetValuesFromN4()
        {
            if (IsLinked(137L, 250L))
            {
                this.SetReadOnlyOnControls(true, true, 137000032L, 137000033L);

                this.SetField(137000032L, this.SumFieldsOnAllConnectedMultiples(137L, 250L, new long[] { 250000033L }));
                this.SetField(137000033L, CTMath.PosValue(this.SumFieldsOnAllConnectedMultiples(137L, 250L, new long[] { 250000112L, 250000152L })));
            }
            else
                this.SetReadOnlyOnControls(false, false, 137000032L, 137000033L);
        }

        /// <summary>
        /// When form 189 is linked, 137000060 sums 189000061 and 189000091 over all connected
        /// multiples, and 137000061 sums 189000081 and 189000111 and then adds the entered
        /// 137000059. Without a link, 061 is just 059 and 060 becomes editable.
        /// </summary>
        public void GetValuesFromN8()
        {
            if (IsLinked(137L, 189L))
            {
                this.SetReadOnlyOnControl(137000060, true, true);

                double biljOlika = this.SumFieldsOnAllConnectedMultiples(137L, 189L, new long[] { 189000081L, 189000111L });
                this.SetField(137000060L, this.SumFieldsOnAllConnectedMultiples(137L, 189L, new long[] { 189000061L, 189000091L }));
                this.SetField(137000061L, biljOlika + this.GetField(137000059));
            }
            else
            {
                this.SetReadOnlyOnControl(137000060L, false);
                this.SetField(137000061L, this.GetField(137000059));
            }
        }

        /// <summary>
        /// When form 197 is linked, 197000024 and 197000025 are read through GetLinkValue into
        /// 137000041 and 137000043, and both fields are locked. Otherwise both are unlocked and
        /// keep their value.
        /// </summary>
        public void GetValuesFromN3B()
        {
            if (IsLinked(137L, 197L))
            {
                this.SetReadOnlyOnControls(true, true, 137000041L, 137000043L);

                this.SetField(137000041L, GetLinkValue(137L, 197L, 197000024L));
                this.SetField(137000043L, GetLinkValue(137L, 197L, 197000025L));
            }
            else
                this.SetReadOnlyOnControls(false, false, 137000041L, 137000043L);
        }

        /// <summary>
        /// Walks every multiple of form 545 and counts only those linked to multiple 1 of this
        /// form. 545000340 accumulates into 137000034 through CTMath.PosValue, and 545000244
        /// accumulates into 137000035. When no multiple is linked, both fields are unlocked and
        /// left unchanged.
        /// </summary>
        public void GetValuesFromBAA()
        {
            double fel = 0;
            double kapat = 0;
            bool anyLinked = false;
            for (long multNo = this.GetFirstMultNoInForm(545L); multNo != 0L; multNo = this.GetNextMultNoInForm(545L, multNo))
                if (FormModel.IsLinkedTo(545L, multNo, 137L, 1L))
                {
                    this.SetReadOnlyOnControls(true, true, 137000034L, 137000035L);

                    anyLinked = true;
                    fel += GetField(545000340, multNo);
                    kapat += GetField(545000244, multNo);
                }
            if (anyLinked)
            {
                this.SetField(137000035L, kapat);
                this.SetField(137000034L, CTMath.PosValue(fel));
            }
            else
            {
                this.SetReadOnlyOnControls(false, false, 137000034L, 137000035L);
            }
        }

        /// <summary>
        /// Adds a field difference for each linked multiple of forms 115 (115000022 − 115000063)
        /// and 245 (245000045 − 245000048). Example: one 115 multiple with 80,000 and 30,000 plus
        /// one 245 multiple with 10,000 and 25,000 gives 35,000. 137000952 is written only when at
        /// least one multiple is linked, so an entered value survives otherwise.
        /// </summary>
        public void GetValuesFromK7K8()
        {
            //K7
            double fel = 0;
            bool anyLinked = false;
            for (long multNo = this.GetFirstMultNoInForm(115); multNo != 0; multNo = this.GetNextMultNoInForm(115, multNo))
                if (FormModel.IsLinkedTo(115L, multNo, 137L, 1L))
                {
                    anyLinked = true;
                    fel += GetField(115000022, multNo) - GetField(115000063, multNo);
                }

            for (long multNo = this.GetFirstMultNoInForm(245); multNo != 0; multNo = this.GetNextMultNoInForm(245, multNo))
                if (FormModel.IsLinkedTo(245L, multNo, 137L, 1L))
                {
                    anyLinked = true;
                    fel += GetField(245000045, multNo) - GetField(245000048, multNo);
                }

            if (anyLinked)
                SetField(137000952, fel);
        }

        /// <summary>
        /// 137000100 collects 330000173, 515000173 and 510000181 from the linked multiples of forms
        /// 330, 515 and 510, and 137000101 collects 525000327 and 525005230 from form 525. Each
        /// target field is locked only when at least one of its sources is linked.
        /// </summary>
        public override void GetValueFromForm(long index)
        {
            double sum100 = 0;
            double sum101 = 0;
            bool anyLinkedTo100 = false;
            bool anyLinkedTo101 = false;

            for (long multNo = this.GetFirstMultNoInForm(330); multNo != 0; multNo = this.GetNextMultNoInForm(330, multNo))
                if (FormModel.IsLinkedTo(330L, multNo, 137L, 1L))
                {
                    anyLinkedTo100 = true;
                    sum100 += GetField(330000173, multNo);
                }

            for (long multNo = this.GetFirstMultNoInForm(525); multNo != 0; multNo = this.GetNextMultNoInForm(525, multNo))
                if (FormModel.IsLinkedTo(525L, multNo, 137L, 1L))
                {
                    anyLinkedTo101 = true;
                    sum101 += GetField(525000327, multNo);
                    sum101 += GetField(525005230, multNo);
                }

            for (long multNo = this.GetFirstMultNoInForm(515); multNo != 0; multNo = this.GetNextMultNoInForm(515, multNo))
                if (FormModel.IsLinkedTo(515L, multNo, 137L, 1L))
                {
                    anyLinkedTo100 = true;
                    sum100 += GetField(515000173, multNo);
                }

            for (long multNo = this.GetFirstMultNoInForm(510); multNo != 0; multNo = this.GetNextMultNoInForm(510, multNo))
                if (FormModel.IsLinkedTo(510L, multNo, 137L, 1L))
                {
                    anyLinkedTo100 = true;
                    sum100 += GetField(510000181, multNo);
                }

            if (anyLinkedTo100)
            {
                SetReadOnlyOnControl(137000100, true, true);
                this.SetField(137000100, sum100);
            }
            else
                SetReadOnlyOnControl(137000100, false);

            if (anyLinkedTo101)
            {
                SetReadOnlyOnControl(137000101, true, true);
                this.SetField(137000101, sum101);
            }
            else
                SetReadOnlyOnControl(137000101, false);
        }
    }
}
