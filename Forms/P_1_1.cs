/*
 * Drives one page of a tax declaration form in the WinSkatt form framework, which calls its
 * overrides when the page loads, before it closes, when a changed field loses focus, and when
 * buttons, links or popup entries are used. Loading copies values into the page, sets hyperlink
 * texts and popup menus for related appendix forms, and recalculates through UpdatePage1. Most
 * field edits just rerun UpdatePage1; a few also refresh warnings or another form's worksheet.
 * Buttons open modal dialogs and, unless cancelled, refresh controls and rerun SumAll. The travel
 * deduction button also computes its own total here. Link clicks and popup choices turn hyperlink
 * text into a form number and open a linked, existing or new instance of that form.
 */
using System;
using System.Linq;
using CoreMainForm;
using CoreInfo;
using WinSkattMainClass;
using WinSkattInfo;
using WinSkattDialogs;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreConversionManager;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreWarningManager;
using SkatteberakningMain;
using GaltaTra;

namespace Forms
{
	/// <summary>
	/// Page handler built on P_1. All page-specific behaviour comes from the overrides below, and
	/// the framework decides when they run.
	/// </summary>
	public class P_1_1: P_1
	{ 
        #region Constants

        /// <summary>
        /// Control numbers of this page's fields, check boxes, hyperlink controls and buttons. The
        /// switch statements match these names and also bare numbers from the same range, so a
        /// control that has no constant still has to be listed by its number.
        /// </summary>
        private const long ROTAVDR99 = 102000014;
        private const long AVRTLT = 102000036;
        private const long AVRTLT1 = 102000037;
        private const long AVRSTLT = 102000038;
        private const long AVRSTLT1 = 102000039;
        private const long AVRTOT = 102000136;
        private const long AVRTOT1 = 102000137;
        private const long AVRTOT2 = 102000138;
        private const long PEKON_01 = 102000800;
        private const long PEKON_02 = 102000801;
        private const long PEKON_03 = 102000802;
        private const long PEKON_08 = 102000803;
        private const long K15AAVDRCONTROLPEK = 102000804;
        private const long K4_PEN = 102000805;
        private const long K10APENKOMCONTROLPEK = 102000806;
        private const long INK1_7 = 102000807;
        private const long INK1_8 = 102000808;
        private const long INK1_9 = 102000809;
        private const long SKCONTROL = 102000810;
        private const long PEKON_04 = 102000811;
        private const long PEKON_05 = 102000812;
        private const long K12SKCONTROLPEK = 102000813;
        private const long KONTCONTROL = 102000910;
        private const long UT_BLIND = 102000918;
        private const long HEM_BLIND = 102000919;
        private const long KD_BRITA = 102000920;
        private const long AVSTALT = 102000921;
        private const long KLCONTROLPASS = 102000924;
        private const long KU_RANTELEV = 102000926;
        private const long FTPSSJVSALU = 102000927;
        private const long KODIKE100 = 102000928;
        private const long KOMMUNSKATT = 102000950;
        private const long BEGKYRKO = 102000951;
        private const long ROTAVDR = 102000971;
        private const long SKDIREKT = 102000972;
        private const long SKDIREKT27 = 102000973;
        private const long SKDIREKT37 = 102000974;
        private const long SKDIREKT47 = 102000975;
        private const long SKDIREKT77 = 102000976;
        private const long SKDIREKT82 = 102000977;
        private const long SKDIREKT99 = 102000980;
        private const long SB1INK1 = 102000990;
        private const long SB2INK1 = 102000991;
        private const long AVSTAMPA = 102000993;
        private const long SKTRYGG_KNAPP = 102000994;
        private const long ROT_07 = 102000995;
        private const long HOPSH = 102000996;

        #endregion

        #region P_1_1()

        /// <summary>
        /// Only forwards the page and multiple number to P_1. Nothing here is set up until the
        /// framework calls PreProcessForm.
        /// </summary>
        public P_1_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        #endregion

        #region Methods (PreProcessForm, PostProcessForm, PrePostProcessForm, ProcessControl, ProcessRightMouseButtonDown, ProcessLeftButtonClicked, ProcessButtonClicked)

            /// <summary>
            /// This method will be called when the form has been loaded.
            /// </summary>
		public override int PreProcessForm()
		{
            // The base load runs first, so everything below works on a page the base class has
            // already prepared.
            base.PreProcessForm();

            // The civil status string is checked for the localized text behind the Dodsbo key.
            // When it is found, the municipal tax field takes the application-wide value and
            // BEGKYRKO is set to zero.
            if (WinSkattMain.Instance.GetCivilStand(true).Contains(WinSkattMain.Instance.GetN("WinSkattMain.Skattskyldighet.Dodsbo")))
            {
                SetField(KOMMUNSKATT, WinSkattMain.Instance.AppData.KommunSkatt);
                SetZeroField(BEGKYRKO);
            }

            // Values come in from other forms before GetFastighetValuesFromFR and UpdatePage1 run,
            // so the recalculation sees the copied figures and not what was last stored on the
            // page.
            SetValuesFromBUF_Forms(102);

            GetFastighetValuesFromFR();
            

			UpdatePage1();

            // Hyperlink texts and popup captions are built here once, on load. Each caption reads
            // "create new" or "go to" depending on which forms exist at this moment, so a form
            // added later shows the old caption until the page is loaded again.
            SetupHyperLinks();

            // While the tax calculation dialog is open, these static flags ask it to refill its
            // combo boxes and redo its layout, so it reflects the values this page just changed.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                Skatteberakning.UpdateComboBoxItems = true;
                Skatteberakning.Update_Layout = true;
            }
			return 0;
		}

            /// <summary>
            /// This method will called when the user try to close a form.
            /// </summary>
		public override int PostProcessForm()
		{
            // Adds nothing to the base behaviour and always returns 0.
            base.PostProcessForm();

			return 0;
		}

            
            /// <summary>
            /// This method will called when the user try to close a form.
            /// </summary>
        public override int PrePostProcessForm()
        {
            // The base result is kept and returned unchanged unless the user refuses the prompt
            // below.
            int postProcessResult = base.PrePostProcessForm();

            //Behöver ingen validering

            if (FormExist(409, 0))
            {
                // If form 409 exists, the user is asked whether to remove it. Yes deletes instance
                // 1 of that form and its worksheet tab. No makes this method return 1 in place of
                // the base result.
                QuickMessage.ReturnValue pmrv = QuickMessage.Show("Du har lagt upp en 4313 i din deklaration. Denna blanketter måste du plocka bort när du har en INK1.\nVill du ta bort dem nu?", "", CoreSharedResources.Dialogs.QuickMessage.Type.yesno, QuickMessage.Image.Warning, false, "");

                if (pmrv == QuickMessage.ReturnValue.yes)
                {
                    WinSkattMain.Instance.DeleteForm(409, 1);
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(409, 1);
                }
                else
                {
                    postProcessResult = 1;
                }
            }

            return postProcessResult;
        }
		
            /// <summary>
            /// This method will called when the user control has lost focus and has been changed.
            /// </summary>
		public override int ProcessControl(long controlNo)
		{
            // The base handling runs before the page's own recalculation, for every control
            // number, including those not listed below.
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // Every control in this group only needs page 1 recalculated. A new input control
                // that feeds the page totals has to be added here, or its changes will not be
                // picked up until some other trigger runs.
                case 102000011:
                case 102000012:
                case 102000013:
                case ROTAVDR99:
                case 102000016:
                case 102000017:
                case 102000018:
                case 102000020:
                case 102000021:
                case 102000022:
                case 102000023:
                case 102000024:
                case 102000025:
                case 102000027:
                case 102000028:
                case 102000029:
                case AVRTLT:
                case AVRTLT1:
                case 102000040:
                case 102000042:
                case 102000043:
                case 102000044:
                case 102000046:
                case 102000047:
                case 102000048:
                case 102000049:
                case 102000050:
                case 102000052:
                case 102000056:
                case 102000057:
                case 102000058:
                case 102000061:
                case 102000062:
                case 102000063:
                case 102000064:
                case 102000065:
                case 102000066:
                case 102000067:
                case 102000080:
                case 102000083:
                case 102000089:
                case 102000091:
                case 102000907:
                case 102000917:
                case 102000940:
                case 102000941:
                    UpdatePage1();
                    break;

                // These two fields also feed the worksheet of form 660. When that form exists, its
                // instance 1 is loaded as a template worksheet for its first page, then
                // preprocessed and fully summed so its figures follow the new values. The warnings
                // for this page are refreshed afterwards.
                case 102000032:
                case 102000033:
                    UpdatePage1();
                    if (FormExist(660, 0))
                    {
                        Form ber_form = FormModel.GetForm(660, 1);
                        WinSkattFormWorksheet ws = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(ber_form.GetFirstPageNo(), ber_form.MultNo);
                        ws.PreProcessForm();
                        ws.SumAll();
                    }
                    WarningManager.Instance.UpdateCurrentForm(this.FormNo, this.MultNo, this.PageNo);
                    break;

                // Recalculates and then refreshes warnings, because this field can change which
                // warnings apply to the current page.
                case 102000010:
                    UpdatePage1();
                    WarningManager.Instance.UpdateCurrentForm(this.FormNo, this.MultNo, this.PageNo);
                    break;

                // While KODIKE100 holds zero it is set to show the zero rather than a blank. Any
                // other value turns this off again, before the page is recalculated.
                case KODIKE100:
                    if (GetField(KODIKE100) == 0)
                    {
                        SetShowZero(true, KODIKE100);
                    }
                    else
                    {
                        SetShowZero(false, KODIKE100);
                    }
                    UpdatePage1();
                    break;

                // The two boxes are toggled against each other through ToggleCheckBoxStatusX (they hold "X", as the rate below and ReseAvdrag read them) before
                // the recalculation. The travel deduction rate further down depends on which one
                // is marked.
                case UT_BLIND:
                case HEM_BLIND: //Är kryssrutor
                    ToggleCheckBoxStatusX(controlNo, UT_BLIND, HEM_BLIND);
                    UpdatePage1();
                    break;

                default:
                    break;
            }

			return 0;
		}
		
            /// <summary>
            /// This method is used to process popup menu items.
            /// </summary>
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
            // Every popup control in this case list holds slash-separated form names from
            // SetupHyperLinks. The choice number n picks the nth segment, in the same order as the
            // captions passed to InitializePopupMenu. For example, choice 2 on KU_RANTELEV,
            // "T1/T2", gives "T2".
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case PEKON_01:
                case PEKON_02:
                case PEKON_03:
                case PEKON_08:
                case K15AAVDRCONTROLPEK:
                case K4_PEN:
                case K10APENKOMCONTROLPEK:
                case INK1_7:
                case INK1_8:
                case INK1_9:
                case SKCONTROL:
                case PEKON_04:
                case PEKON_05:
                case K12SKCONTROLPEK:
                case KONTCONTROL:
                case KLCONTROLPASS:
                case KU_RANTELEV:
                case FTPSSJVSALU:
                case SB1INK1: 
                case SB2INK1: 
                    string[] formHyperlink = GetHyperlinkText(controlNo).Split('/');
                    long formNo = 0;
                    switch (choice)
                    {
                        case 1:
                            formNo = GetFormNoFromHyperlinkText(formHyperlink[0]);
                            break;
                        // K15AAVDRCONTROLPEK's text "K15A/B" splits into "K15A" and "B". The
                        // second segment is rewritten to the full name "K15B" so that
                        // GetFormNoFromHyperlinkText gets a complete form name.
                        case 2:
                            if (controlNo == K15AAVDRCONTROLPEK)
                            {
                                formHyperlink[1] = "K15B";
                            }
                            formNo = GetFormNoFromHyperlinkText(formHyperlink[1]);
                            break;
                        case 3:
                            formNo = GetFormNoFromHyperlinkText(formHyperlink[2]);
                            break;
                        case 4:
                            formNo = GetFormNoFromHyperlinkText(formHyperlink[3]);
                            break;
                        // SKCONTROL's text "K4/K10A/K12/K15A/B" splits into five segments, and the
                        // fifth is "B". It is replaced with "K15B" for the same reason as above.
                        case 5:
                            if (controlNo == SKCONTROL)
                            {
                                formHyperlink[4] = "K15B";
                            }
                            formNo = GetFormNoFromHyperlinkText(formHyperlink[4]);
                            break;
                    }

                    // The target starts as the first free multiple number, which opens a new
                    // instance. An existing form that is not a main form is opened instead at the
                    // instance linked to this form, if there is one. Otherwise, for a multiple
                    // form whose free number is above 1, it opens at the first existing instance.
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    Form currentForm = FormModel.GetForm(FormNo, MultNo);
                    if (FormExist(formNo))
                    {
                        if (!ApplicationInfo.FormInfo.IsMainForm(formNo))
                        {
                            if (FormModel.GetFirstFormLinkedToForm(formNo, currentForm) != null)
                            {
                                multNo = FormModel.GetFirstFormLinkedToForm(formNo, currentForm).MultNo;
                            }
                            else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                            {
                                multNo = GetFirstMultNoInForm(formNo);
                            } 
                        }
                    }
                    WinSkattMain.Instance.ShowForm(formNo, multNo);
                    break;
            }
			return 0;
		}
		
        /// <summary>
        /// Handles controls whose hyperlink names a single form, so the whole text is resolved
        /// without splitting. The instance is chosen with the same linked, existing or new rule as
        /// the popup menu handler.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            switch (controlNo)
            {
                case PEKON_01:
                case KONTCONTROL:
                case SB1INK1:
                case SB2INK1:
                    string formHyperlink = GetHyperlinkText(controlNo);
                    long formNo = GetFormNoFromHyperlinkText(formHyperlink);
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    Form currentForm = FormModel.GetForm(FormNo, MultNo);
                    if (FormExist(formNo))
                    {
                        if (!ApplicationInfo.FormInfo.IsMainForm(formNo))
                        {
                            if (FormModel.GetFirstFormLinkedToForm(formNo, currentForm) != null)
                            {
                                multNo = FormModel.GetFirstFormLinkedToForm(formNo, currentForm).MultNo;
                            }
                            else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                            {
                                multNo = GetFirstMultNoInForm(formNo);
                            } 
                        }
                    }
                    WinSkattMain.Instance.ShowForm(formNo, multNo);
                    break;
            }
            return 0;
        }
		
		public override int ProcessButtonClicked(long controlNo)
		{
            // sum only collects the travel deduction total in the ROTAVDR case. It starts at 0 on
            // every click.
            base.ProcessButtonClicked(controlNo);

            //Ändringsvariabler
            double sum = 0.0;

            switch (controlNo)
            {
                // Each dialog button follows the same pattern. The modal dialog opens, and a
                // cancel leaves the switch without touching the page. Otherwise the controls are
                // reloaded with UpdateCtrls before SumAll, so the totals are computed from what
                // the dialog wrote.
                case AVSTAMPA:
                    Kod16.Open();
                    if (Kod16.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;
                    
                case HOPSH:
                    Begransningsregeln.Open();
                    if (Begransningsregeln.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                
                case ROT_07:
                    WinSkattDialogs.RotochRut.Open(false); 
                    if (WinSkattDialogs.RotochRut.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case ROTAVDR:
                    ReseAvdrag.Open();
                    if (ReseAvdrag.Cancel) break;
                    
                    // ROTAVDR99 becomes read-only as soon as any travel check box is marked or any
                    // travel amount is non-zero, because its value is then computed below. With
                    // every input empty it stays editable.
                    if (GetXField(UT_BLIND) == "X" || GetXField(HEM_BLIND) == "X" 
                        || GetField(AVRTLT) != 0 || GetField(AVRTLT1) != 0 
                        || GetXField(KD_BRITA) == "X" || GetXField(AVSTALT) == "X" 
                        || GetField(AVRSTLT) != 0 || GetField(AVRSTLT1) != 0
                        || GetField(AVRTOT) != 0 || GetField(AVRTOT1) != 0 || GetField(AVRTOT2) != 0)
                    {
                        SetReadOnlyOnControl(ROTAVDR99, true, true);
                    }
                    else
                    {
                        SetReadOnlyOnControl(ROTAVDR99, false);
                    }
                    
                    // The computation is guarded by IsAnythingInFields on either pair. Each pair
                    // is amount times the other field, divided by 10 and multiplied by a rate. The
                    // rate is 9.50 when the first box is marked, 6.50 when the second is marked,
                    // and 18.50 when neither is. For example, 100 and 20 with no box marked give
                    // 100 * 20 / 10 * 18.50 = 3700.
                    if (IsAnythingInFields(1, AVRTLT, AVRTLT1, 0) || IsAnythingInFields(1, AVRSTLT, AVRSTLT1, 0))
                    {
                        if (GetXField(UT_BLIND) == "X")
                        {
                            sum = GetField(AVRTLT) * GetField(AVRTLT1) / 10 * 9.50;
                        }
                        else if (GetXField(HEM_BLIND) == "X")
                        {
                            sum += GetField(AVRTLT) * GetField(AVRTLT1) / 10 * 6.50;
                        }
                        else if (GetXField(UT_BLIND) != "X" && GetXField(HEM_BLIND) != "X")
                        {
                            sum += GetField(AVRTLT) * GetField(AVRTLT1) / 10 * 18.50;
                        }

                        // The second pair uses KD_BRITA and AVSTALT to pick the same three rates.
                        // For example, 50 and 10 with KD_BRITA marked add 50 * 10 / 10 * 9.50 =
                        // 475.
                        if (GetXField(KD_BRITA) == "X")
                        {
                            sum += GetField(AVRSTLT) * GetField(AVRSTLT1) / 10 * 9.50;
                        }
                        else if (GetXField(AVSTALT) == "X")
                        {
                            sum += GetField(AVRSTLT) * GetField(AVRSTLT1) / 10 * 6.50;
                        }
                        else if (GetXField(KD_BRITA) != "X" && GetXField(AVSTALT) != "X")
                        {
                            sum += GetField(AVRSTLT) * GetField(AVRSTLT1) / 10 * 18.50;
                        }
                    }

                    // The three AVRTOT amounts are added unscaled and without any guard.
                    // Continuing the example, with 200, 0 and 0 the field gets 3700 + 475 + 200 =
                    // 4375. The field is written even when the total is 0.
                    sum += GetField(AVRTOT) + GetField(AVRTOT1) + GetField(AVRTOT2);

                    SetField(ROTAVDR99, sum);

                    UpdateCtrls();
                    SumAll();
                    break; 

                case SKDIREKT:
                    // Each direct-tax dialog is told whether particular related forms are
                    // connected, so it can treat those inputs differently. The flag list differs
                    // from dialog to dialog, and only Kod120 and Kod09 open without any flags.
                    Kod50.Open(FRisConnected(), RUisConnected(), K10IsConnected(), K12IsConnected(), Is2191Connected());
                    if (Kod50.Cancel) break;
                    
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT27:
                    Kod53.Open(FRisConnected(), RUisConnected(), Is2191Connected());
                    
                    if (Kod53.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT37:
                    Kod54.Open(K10IsConnected(), K12IsConnected());
                    if (Kod54.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT47: 
                    Kod64.Open(K12IsConnected(), Is2192Connected());
                    if (Kod64.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT77:
                    Kod81.Open(K10IsConnected(), K12IsConnected());
                    if (Kod81.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT82:
                    Kod83.Open(K12IsConnected());
                    if (Kod83.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKDIREKT99:
                    Kod120.Open();
                    if (Kod120.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;

                case SKTRYGG_KNAPP:
                    Kod09.Open();
                    if (Kod09.Cancel) break;
                    UpdateCtrls();
                    SumAll();
                    break;
            }		

            return 0;
		}

        #endregion

        #region PrivateMethods (SetupHyperLinks)

        /// <summary>
        /// Creates a popup menu for some of the controls that allows the user to access and create underlying or sideways forms.
        /// </summary>
        private void SetupHyperLinks()
        {
            // The slash-separated names set here are what ProcessRightMouseButtonDown splits. For
            // each control, the segment order must match the caption order given to its
            // InitializePopupMenu call below, or a menu choice will open the wrong form.
            SetHyperlinkText(KONTCONTROL, "KL");
            SetHyperlinkText(KU_RANTELEV, "T1/T2");
            SetHyperlinkText(FTPSSJVSALU, "K10/K10A/K13");
            SetHyperlinkText(SB1INK1, "SB1");
            SetHyperlinkText(SB2INK1, "SB2");

            SetHyperlinkText(INK1_7, "FR/RU/K4");
            SetHyperlinkText(INK1_8, "K4/K10");
            SetHyperlinkText(INK1_9, "K12/K13");
            SetHyperlinkText(KLCONTROLPASS, "FR/RU");
            
            // PEKON_01, KONTCONTROL, SB1INK1 and SB2INK1 name one form each and get no popup menu
            // here. They are opened through ProcessLeftButtonClicked.
            SetHyperlinkText(PEKON_01, "2199");
            SetHyperlinkText(PEKON_02, "K4/K10/K10A");
            SetHyperlinkText(PEKON_03, "K12/K13");
            SetHyperlinkText(PEKON_08, "K4/K12");
            SetHyperlinkText(SKCONTROL, "K4/K10A/K12/K15A/B");

            SetHyperlinkText(PEKON_04, "K5/K6");
            SetHyperlinkText(PEKON_05, "K7/K8");
            SetHyperlinkText(K15AAVDRCONTROLPEK, "K15A/B");
            SetHyperlinkText(K4_PEN, "K5/K6");
            SetHyperlinkText(K10APENKOMCONTROLPEK, "K7/K8");

            SetHyperlinkText(K12SKCONTROLPEK, "K4/K10/K10A/K12");

            // Each caption is the localized "create new" or "go to" text plus the form name,
            // chosen by whether the form already exists. Captions are reused across several menus,
            // so a form shared by menus reads the same in all of them.
            string t1BilagaCaption;
            if (!FormExist(235))
            {
                t1BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " T1";
            }
            else
            {
                t1BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " T1";
            }

            string t2BilagaCaption;
            if (!FormExist(220))
            {
                t2BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " T2";
            }
            else
            {
                t2BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " T2";
            }

            // The first two arguments are 0 for every menu built here. The last argument ties the
            // menu to the control whose hyperlink text has the same form names, in the same order.
            InitializePopupMenu(0, 0, ToArray(t1BilagaCaption, t2BilagaCaption), true, KU_RANTELEV);
            
            string k10BilagaCaption;
            if (!FormExist(205))
            {
                k10BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K10";
            }
            else
            {
                k10BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K10";
            }

            string k10ABilagaCaption;
            if (!FormExist(207))
            {
                k10ABilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K10A";
            }
            else
            {
                k10ABilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K10A";
            }

            string k13BilagaCaption;
            if (!FormExist(227))
            {
                k13BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K13";
            }
            else
            {
                k13BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K13";
            }

            InitializePopupMenu(0, 0, ToArray(k10BilagaCaption, k10ABilagaCaption, k13BilagaCaption), true, FTPSSJVSALU);

            string frBilagaCaption;
            if (!FormExist(265))
            {
                frBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " FR";
            }
            else
            {
                frBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " FR";
            }
            string ruBilagaCaption;
            if (!FormExist(266))
            {
                ruBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " RU";
            }
            else
            {
                ruBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " RU";
            }

            string k4BilagaCaption;
            if (!FormExist(225))
            {
                k4BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K4";
            }
            else
            {
                k4BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K4";
            }
            
            // INK1_7 and KLCONTROLPASS share the FR and RU captions. INK1_7 adds K4 as a third
            // entry, matching its "FR/RU/K4" text.
            InitializePopupMenu(0, 0, ToArray(frBilagaCaption, ruBilagaCaption, k4BilagaCaption), true, INK1_7);
            InitializePopupMenu(0, 0, ToArray(frBilagaCaption, ruBilagaCaption), true, KLCONTROLPASS);

            InitializePopupMenu(0, 0, ToArray(k4BilagaCaption, k10BilagaCaption, k10ABilagaCaption), true, PEKON_02);
            InitializePopupMenu(0, 0, ToArray(k4BilagaCaption, k10BilagaCaption), true, INK1_8);

            string k12BilagaCaption;
            if (!FormExist(206))
            {
                k12BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K12";
            }
            else            {
                k12BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K12";
            }
            // This menu needs the K12 caption, so it can only be built after k12BilagaCaption is
            // set just above. The K4, K10 and K10A captions come from earlier in this method.
            InitializePopupMenu(0, 0, ToArray(k4BilagaCaption, k10BilagaCaption, k10ABilagaCaption, k12BilagaCaption), true, K12SKCONTROLPEK);  

            InitializePopupMenu(0, 0, ToArray(k12BilagaCaption, k13BilagaCaption), true, PEKON_03);
            InitializePopupMenu(0, 0, ToArray(k12BilagaCaption, k13BilagaCaption), true, INK1_9);

            InitializePopupMenu(0, 0, ToArray(k4BilagaCaption, k12BilagaCaption), true, PEKON_08);

            string k15ABilagaCaption;
            if (!FormExist(120))
            {
                k15ABilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K15A";
            }
            else
            {
                k15ABilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K15A";
            }

            string k15BBilagaCaption;
            if (!FormExist(210))
            {
                k15BBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K15B";
            }
            else
            {
                k15BBilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K15B";
            }

            InitializePopupMenu(0, 0, ToArray(k15ABilagaCaption, k15BBilagaCaption), true, K15AAVDRCONTROLPEK);
            // SKCONTROL's five entries follow "K4/K10A/K12/K15A/B". Its fifth entry is the K15B
            // caption, which is why the popup handler rewrites the fifth segment "B" to "K15B".
            InitializePopupMenu(0, 0, ToArray(k4BilagaCaption, k10ABilagaCaption, k12BilagaCaption, k15ABilagaCaption, k15BBilagaCaption), true, SKCONTROL);

            string k5BilagaCaption;
            if (!FormExist(180))
            {
                k5BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K5";
            }
            else
            {
                k5BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K5";
            }
            string k6BilagaCaption;
            if (!FormExist(195))
            {
                k6BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K6";
            }
            else
            {
                k6BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K6";
            }

            // PEKON_04 and K4_PEN both use "K5/K6", so they get identical menus. The last two
            // menus below do the same for K7 and K8.
            InitializePopupMenu(0, 0, ToArray(k5BilagaCaption, k6BilagaCaption), true, PEKON_04);
            InitializePopupMenu(0, 0, ToArray(k5BilagaCaption, k6BilagaCaption), true, K4_PEN);

            string k7BilagaCaption;
            if (!FormExist(115))
            {
                k7BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K7";
            }
            else
            {
                k7BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K7";
            }

            string k8BilagaCaption;
            if (!FormExist(245))
            {
                k8BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.CreateNew") + " K8";
            }
            else
            {
                k8BilagaCaption = WinSkattMain.Instance.GetN("WinSkattMain.InkomstDeklarationDel1.P_1_1.GotoForm") + " K8";
            }

            InitializePopupMenu(0, 0, ToArray(k7BilagaCaption, k8BilagaCaption), true, PEKON_05);
            InitializePopupMenu(0, 0, ToArray(k7BilagaCaption, k8BilagaCaption), true, K10APENKOMCONTROLPEK);
        }

        #endregion
	}
}
