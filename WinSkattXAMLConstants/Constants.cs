#pragma warning disable 1591
namespace WinSkattXAMLConstants
{
    /// <summary>
    /// Being static, the class cannot be instantiated or derived from. Being internal, it is
    /// visible only inside its own assembly unless that assembly grants friend access. Every member
    /// is a const string, so its value is copied into the compiled code at each place it is read.
    /// After a value changes, every project that reads it must be rebuilt, or it keeps the old
    /// string. Declaration order has no effect; the fields run roughly from shortest to longest
    /// name rather than by subject.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// Each field name is an upper-cased form of its value and hides the value's case: RBNY
        /// holds "rbNy". A new field must therefore take its case from the XAML element, not from
        /// the name.
        /// </summary>
        public const string RBNY = "rbNy";
        /// <summary>
        /// FORM and START hold all-upper-case values, unlike most neighbours. Their exact
        /// characters, not the pattern of the surrounding fields, decide what they match.
        /// </summary>
        public const string FORM = "FORM";
        public const string START = "START";
        public const string RGBIL = "rgBil";
        /// <summary>
        /// ContextPanelConstants.RBBIL holds this same "rbBil". The two are separate constants, so
        /// changing one leaves the other as it was.
        /// </summary>
        public const string RBBIL = "rbBil";
        public const string OVRIGA = "OVRIGA";
        public const string RGREKO = "rgReko";
        public const string RBSEND = "rbSend";
        public const string RBNEXT = "rbNext";
        /// <summary>
        /// The name says FAAB, but the value uses a different token. This holds for every field
        /// here whose name contains FAAB, so trace such a field to its element by its value, not by
        /// its name.
        /// </summary>
        public const string RTFAAB = "rtSelvato";
        public const string RBSAVE = "rbSave";
        /// <summary>
        /// This is not one of the FAAB fields; its value keeps the name's own token.
        /// ContextPanelConstants.RBFOAB spells that token all in lower case, so the two values
        /// differ beyond their prefix.
        /// </summary>
        public const string RGFOAB = "rgFoab";
        public const string RTREKO = "rtReko";
        public const string NNBLEFT = "nnbLeft";
        public const string RBPRINT = "rbPrint";
        public const string TABGRID = "tabGrid";
        public const string RBCLOSE = "rbClose";
        public const string RTHJALP = "rtHjalp";
        public const string RGHJALP = "rgHjalp";
        public const string GENERAL = "GENERAL";
        public const string SBIZOOM = "sbiZoom";
        public const string RBGUIDES = "rbGuides";
        public const string TVIPRINT = "tviPrint";
        public const string RGONLINE = "rgOnline";
        public const string RBBLINFO = "rbBlInfo";
        public const string MAINGRID = "mainGrid";
        public const string TVINOTER = "tviNoter";
        public const string RBMANUAL = "rbManual";
        public const string RBSAVEAS = "rbSaveAs";
        public const string RGOVRIGT = "rgOvrigt";
        public const string RBREMOVE = "rbRemove";
        /// <summary>
        /// The four *_TAB values are lower case with an underscore. STARTPAGE, TABCONTENTINNER,
        /// ENKELSIMULERING and a few others instead begin with a capital letter, so no single case
        /// rule covers the values.
        /// </summary>
        public const string FORM_TAB = "form_tab";
        public const string NNBRIGHT = "nnbRight";
        public const string RPBTJANST = "rpbTjanst";
        public const string RGINNEHAV = "rgInnehav";
        public const string TVIANLREG = "tviAnlReg";
        public const string RBUPDATES = "rbUpdates";
        public const string TVIMALLAR = "tviMallAR";
        public const string STARTPAGE = "StartPage";
        public const string START_TAB = "start_tab";
        public const string RBINNEHAV = "rbInnehav";
        public const string RMTJANST1 = "rmTjanst1";
        public const string SB_OUTPUT = "SB_Output";
        /// <summary>
        /// The RMKAPITAL fields run from 1 to 7 but are declared out of numeric order. Each is an
        /// independent literal, so adding an eighth means a new field with its full string.
        /// </summary>
        public const string RMKAPITAL4 = "rmKapital4";
        public const string QATBTNSAVE = "qatBtnSave";
        public const string RMKAPITAL5 = "rmKapital5";
        public const string RMKAPITAL6 = "rmKapital6";
        public const string RGUSERINFO = "rgUserInfo";
        public const string RMKAPITAL7 = "rmKapital7";
        public const string RBPREVIOUS = "rbPrevious";
        public const string RMKAPITAL1 = "rmKapital1";
        public const string RMKAPITAL2 = "rmKapital2";
        public const string OVRIGA_TAB = "ovriga_tab";
        public const string TVIBILAGOR = "tviBilagor";
        public const string RPBKAPITAL = "rpbKapital";
        public const string RMKAPITAL3 = "rmKapital3";
        public const string TVIBASUPPG = "tviBasuppg";
        public const string RBCHECKLIST = "rbCheckList";
        public const string RBUSBBACKUP = "rbUSBBackup";
        public const string RBIMPORTSIE = "rbImportSIE";
        public const string TVIORTDATUM = "tviOrtdatum";
        public const string MAINTABCTRL = "mainTabCtrl";
        public const string RIBBONPANEL = "ribbonPanel";
        public const string NNPSHORTCUT = "nnpShortCut";
        public const string RBIMPORTSRU = "rbImportSRU";
        public const string QATBTNPRINT = "qatBtnPrint";
        public const string RPBINLAMNAD = "rpbInlamnad";
        public const string RPBPABORJAD = "rpbPaBorjad";
        public const string RBEXPORTSRU = "rbExportSRU";
        /// <summary>
        /// Both the identifier and the value contain a non-ASCII letter. C# accepts such letters in
        /// names, but the file must stay in an encoding that keeps them, such as UTF-8, or the
        /// compiled value changes. The same applies to FÖRETAGSUPPGIFTER, RTVÄRDEPAPPER and the
        /// worksheet-appearance radio-button fields at the end.
        /// </summary>
        public const string RBPDFBÖCKER = "rbPdfBöcker";
        public const string GENERAL_TAB = "general_tab";
        public const string SBIDATABASE = "sbiDatabase";
        public const string RIBBONBORDER = "ribbonBorder";
        public const string RPBHOSKLIENT = "rpbHosklient";
        public const string RBFJARRHJALP = "rbFjarrhjalp";
        public const string TVIVERIFIKAT = "tviVerifikat";
        public const string TVIARSSTAMMO = "tviArsstammo";
        public const string TVIFASTINTYG = "tviFastintyg";
        /// <summary>
        /// Where FAAB ends a name, the value ends in an upper-case token, as here. RTFAAB is the
        /// one exception and uses mixed case. Where FAAB follows RM or RG, the value carries the
        /// token in mixed case right after the prefix, as in RMFAABKAPITAL.
        /// </summary>
        public const string RBIMPORTFAAB = "rbImportSELVATO";
        public const string RTBLANKETTER = "rtBlanketter";
        public const string RGBLANKETTER = "rgBlanketter";
        public const string RBMAILSUPPORT = "rbMailSupport";
        public const string RBFAKTABANKEN = "rbFaktabanken";
        public const string NNPSNABBSTART = "nnpSnabbstart";
        public const string TVIOVERSIKTRB = "tviOversiktRB";
        public const string RPBEJPABORJAD = "rpbEjPaBorjad";
        public const string RBKAPITALFAAB = "rbKapitalSELVATO";
        public const string RMFAABKAPITAL = "rmSelvatoKapital";
        public const string RGVARDEPAPPER = "rgVardepapper";
        public const string RBOPTIONERKOP = "rbOptionerKop";
        public const string NNPARBETSGANG = "nnpArbetsgang";
        public const string TVIARSBOKSLUT = "tviArsbokslut";
        public const string THEMECOMBOBOX = "themeComboBox";
        /// <summary>
        /// This value is spelled with Ä, while RGVARDEPAPPER and RMVARDEPAPPERTRANSAKTIONER use a
        /// plain A. These are distinct strings and cannot stand in for one another.
        /// </summary>
        public const string RTVÄRDEPAPPER = "rtVärdepapper";
        public const string RBVERSIONSNYTT = "rbVersionsnytt";
        /// <summary>
        /// The separator fields form numbered families: PREM 1 to 3, HUVUD 1 to 3, OVRIGA 1 to 6,
        /// KAPITAL 1 to 5, NARINGS 1 to 4 and BERAKNINGS 1 to 6. None of them is declared in
        /// numeric order.
        /// </summary>
        public const string PREMSEPARATOR2 = "premSeparator2";
        public const string PREMSEPARATOR1 = "premSeparator1";
        public const string RGCONTEXTPANEL = "rgContextPanel";
        public const string RBANTECKNINGAR = "rbAnteckningar";
        public const string TVIMALLBOKSLUT = "tviMallbokslut";
        public const string RTBASUPPGIFTER = "rtBasuppgifter";
        public const string PREMSEPARATOR3 = "premSeparator3";
        public const string RBSUBSTANSFAAB = "rbSubstansSELVATO";
        public const string RPBINLAMNADSKV = "rpbInlamnadSKV";
        public const string RPBAKTIERMMKOP = "rpbAktiermmKop";
        /// <summary>
        /// "rmSelvatoFRamtida" has an upper-case R in the middle. It has to match the XAML as written,
        /// so it must not be retyped to the expected spelling.
        /// </summary>
        public const string RMFAABFRAMTIDA = "rmSelvatoFRamtida";
        public const string TVIFORVALTNING = "tviForvaltning";
        public const string RBUTDELNINGFAAB = "rbUtdelningSELVATO";
        public const string RBIMPORTFRANFIL = "rbImportFranFil";
        public const string RPBUNDERSKRIVEN = "rpbUnderskriven";
        public const string SCALESLIDERFORM = "scaleSliderForm";
        public const string RBTRANSAKTIONER = "rbTransaktioner";
        public const string SCALESLIDERMENU = "scaleSliderMenu";
        public const string TABCONTENTINNER = "TabContentInner";
        public const string RMFAABUTDELNING = "rmSelvatoUtdelning";
        public const string HUVUDSEPARATOR3 = "huvudSeparator3";
        public const string HUVUDSEPARATOR2 = "huvudSeparator2";
        public const string ENKELSIMULERING = "EnkelSimulering";
        public const string RSPCONTEXTPANEL = "rspContextPanel";
        public const string HUVUDSEPARATOR1 = "huvudSeparator1";
        public const string RPBUTDELNINGFAAB = "rpbUtdelningSELVATO";
        public const string RBUTTAGNAUTDFAAB = "rbUttagnaUtdSELVATO";
        public const string TVIARSREDOVISING = "tviArsredovising";
        public const string RGFAABSIMULERING = "rgSelvatoSimulering";
        public const string TVIREVBERATTELSE = "tviRevberattelse";
        public const string OVRIGASEPARATOR4 = "ovrigaSeparator4";
        /// <summary>
        /// The RMOVRIGABILAGOR fields run from 1 to 7 and appear scattered as 4, 6, 5, 1, 3, 2, 7.
        /// Look a member up by its full name rather than expecting it next to its number
        /// neighbours.
        /// </summary>
        public const string RMOVRIGABILAGOR4 = "rmOvrigaBilagor4";
        public const string OVRIGASEPARATOR3 = "ovrigaSeparator3";
        public const string RMOVRIGABILAGOR6 = "rmOvrigaBilagor6";
        public const string OVRIGASEPARATOR5 = "ovrigaSeparator5";
        public const string RMOVRIGABILAGOR5 = "rmOvrigaBilagor5";
        public const string OVRIGASEPARATOR1 = "ovrigaSeparator1";
        public const string RMOVRIGABILAGOR1 = "rmOvrigaBilagor1";
        public const string RPBOVRIGABILAGOR = "rpbOvrigaBilagor";
        public const string RMOVRIGABILAGOR3 = "rmOvrigaBilagor3";
        public const string OVRIGASEPARATOR2 = "ovrigaSeparator2";
        public const string RMOVRIGABILAGOR2 = "rmOvrigaBilagor2";
        public const string TVIKONTOSALDOREG = "tviKontoSaldoReg";
        public const string RBKONTOBERAKNING = "rbKontoberakning";
        public const string RGKONTOBERAKNING = "rgKontoberakning";
        public const string OVRIGASEPARATOR6 = "ovrigaSeparator6";
        public const string RMOVRIGABILAGOR7 = "rmOvrigaBilagor7";
        public const string KAPITALSEPARATOR2 = "kapitalSeparator2";
        public const string NARINGSSEPARATOR1 = "naringsSeparator1";
        public const string KAPITALSEPARATOR1 = "kapitalSeparator1";
        public const string NARINGSSEPARATOR2 = "naringsSeparator2";
        public const string NARINGSSEPARATOR3 = "naringsSeparator3";
        public const string KAPITALSEPARATOR3 = "kapitalSeparator3";
        public const string RMFAABSIMULERING1 = "rmSelvatoSimulering1";
        public const string KAPITALSEPARATOR5 = "kapitalSeparator5";
        public const string KAPITALSEPARATOR4 = "kapitalSeparator4";
        public const string RGFAABBERAKNINGAR = "rgSelvatoBerakningar";
        public const string RBANSKAFFNINGFAAB = "rbAnskaffningSELVATO";
        public const string RBOBLIGATIONERKOP = "rbObligationerKop";
        public const string RBHUVUDBLANKETTER = "rbHuvudBlanketter";
        /// <summary>
        /// This value begins with a capital letter and contains Ö, whereas RGFORETAGSUPPGIFTER
        /// holds an ASCII spelling with a different prefix. They do not match each other.
        /// </summary>
        public const string FÖRETAGSUPPGIFTER = "Företagsuppgifter";
        public const string RMHUVUDBLANKETTER = "rmHuvudBlanketter";
        public const string RBNYTTFORETAGFAAB = "rbNyttForetagSELVATO";
        public const string RGSAMLINGSBILAGOR = "rgSamlingsbilagor";
        public const string RBBESKEGETKAPFAAB = "rbBeskEgetKapSELVATO";
        public const string NARINGSSEPARATOR4 = "naringsSeparator4";
        public const string RBSKATTEBERAKNING = "rbSkatteberakning";
        public const string RGSKATTEBERAKNING = "rgSkatteberakning";
        public const string RPBPRELINKOMSTDEKL = "rpbPrelInkomstDekl";
        public const string BOKSLUTBASMALLTEXT = "bokslutbasmallText";
        /// <summary>
        /// The RMHUVUDBLANKETTER fields run from 1 to 4, declared as 4, 1, 3, 2. The unnumbered
        /// RBHUVUDBLANKETTER and RMHUVUDBLANKETTER are separate values.
        /// </summary>
        public const string RMHUVUDBLANKETTER4 = "rmHuvudBlanketter4";
        public const string RMHUVUDBLANKETTER1 = "rmHuvudBlanketter1";
        public const string RBLONEUNDERLAGFAAB = "rbLoneunderlagSELVATO";
        public const string RPBHJALPBLANKETTER = "rpbHjalpBlanketter";
        public const string RBBASUPPGIFTERFAAB = "rbBasuppgifterSELVATO";
        public const string RMHUVUDBLANKETTER3 = "rmHuvudBlanketter3";
        public const string RMHUVUDBLANKETTER2 = "rmHuvudBlanketter2";
        public const string RPBKAPITALVINSTFAAB = "rpbKapitalvinstSELVATO";
        public const string NNPARBETSGANGHEADER = "nnpArbetsgangHeader";
        public const string RGFORETAGSUPPGIFTER = "rgForetagsuppgifter";
        public const string RBINTERNEXTERNBACKUP = "rbInternExternBackup";
        public const string RBBLANKETTHANTERARE1 = "rbBlanketthanterare1";
        public const string RPBSTATUSPOPUPBUTTON = "rpbStatusPopupButton";
        public const string TVIPERSONFORTECKNING = "tviPersonforteckning";
        public const string RBEXPORTBASUPPGIFTER = "rbExportBasuppgifter";
        public const string RGBLANKETTHANTERARE1 = "rgBlanketthanterare1";
        public const string BERAKNINGSSEPARATOR6 = "berakningsSeparator6";
        /// <summary>
        /// The RMBERAKNINGSBILAGOR fields run from 1 to 9 and are spread over this block in no
        /// numeric order. Each digit is part of its literal and is not derived from anything.
        /// </summary>
        public const string RMBERAKNINGSBILAGOR7 = "rmBerakningsbilagor7";
        public const string RMBERAKNINGSBILAGOR9 = "rmBerakningsbilagor9";
        public const string BERAKNINGSSEPARATOR5 = "berakningsSeparator5";
        public const string RMBERAKNINGSBILAGOR6 = "rmBerakningsbilagor6";
        public const string RBINGAENDEVARDENFAAB = "rbIngaendeVardenSELVATO";
        public const string BERAKNINGSSEPARATOR1 = "berakningsSeparator1";
        public const string RMBERAKNINGSBILAGOR2 = "rmBerakningsbilagor2";
        public const string BERAKNINGSSEPARATOR2 = "berakningsSeparator2";
        public const string RMBERAKNINGSBILAGOR8 = "rmBerakningsbilagor8";
        public const string RPBBERAKNINGSBILAGOR = "rpbBerakningsbilagor";
        public const string RMBERAKNINGSBILAGOR1 = "rmBerakningsbilagor1";
        public const string RMBERAKNINGSBILAGOR5 = "rmBerakningsbilagor5";
        /// <summary>
        /// The RMNARINGSVERKSAMHET fields run from 1 to 6, with 4 declared after 5 and 6.
        /// </summary>
        public const string RMNARINGSVERKSAMHET1 = "rmNaringsverksamhet1";
        public const string RMNARINGSVERKSAMHET2 = "rmNaringsverksamhet2";
        public const string BERAKNINGSSEPARATOR3 = "berakningsSeparator3";
        public const string RMBERAKNINGSBILAGOR4 = "rmBerakningsbilagor4";
        public const string RPBNARINGSVERKSAMHET = "rpbNaringsverksamhet";
        public const string RMNARINGSVERKSAMHET3 = "rmNaringsverksamhet3";
        public const string RMNARINGSVERKSAMHET5 = "rmNaringsverksamhet5";
        public const string RMNARINGSVERKSAMHET6 = "rmNaringsverksamhet6";
        public const string BERAKNINGSSEPARATOR4 = "berakningsSeparator4";
        public const string RMNARINGSVERKSAMHET4 = "rmNaringsverksamhet4";
        public const string RMBERAKNINGSBILAGOR3 = "rmBerakningsbilagor3";
        /// <summary>
        /// This value and BOTMANAGERPROGRESSBARTEXT begin with a capital letter. The first value is
        /// a prefix of the second, so only an exact comparison tells them apart.
        /// </summary>
        public const string BOTMANAGERPROGRESSBAR = "BotManagerProgressBar";
        /// <summary>
        /// The RMPRELIMDEKLABILAGOR fields run from 1 to 4, declared as 3, 1, 2, 4.
        /// </summary>
        public const string RMPRELIMDEKLABILAGOR3 = "rmPrelimdeklabilagor3";
        public const string RMPRELIMDEKLABILAGOR1 = "rmPrelimdeklabilagor1";
        public const string RMPRELIMDEKLABILAGOR2 = "rmPrelimdeklabilagor2";
        public const string TBSCALESLIDERINFOTEXT = "tbScaleSliderInfoText";
        public const string NNPSNABBSTARTEXPANDER = "nnpSnabbstartExpander";
        public const string NNPARBETSGANGEXPANDER = "nnpArbetsgangExpander";
        public const string RMPRELIMDEKLABILAGOR4 = "rmPrelimdeklabilagor4";
        public const string RMAVSKRIVNINSGBILAGOR1 = "rmAvskrivninsgbilagor1";
        public const string RPBAVSKRIVNINGSBILAGOR = "rpbAvskrivningsbilagor";
        public const string RBANSKAFFNINGINDEXFAAB = "rbAnskaffningIndexSELVATO";
        public const string SCALESLIDERLEFTNAVPANE = "scaleSliderLeftNavPane";
        public const string RTABGROUPINSTALLNINGAR = "rTabGroupInstallningar";
        public const string RBUTDELNINGFRAMTIDAFAAB = "rbUtdelningFramtidaSELVATO";
        public const string SCALESLIDERRIGHTNAVPANE = "scaleSliderRightNavPane";
        public const string RMFAABFORETAGSUPPGIFTER = "rmSelvatoForetagsuppgifter";
        public const string SCALESLIDERGUIDEDIALOGER = "scaleSliderGuideDialoger";
        public const string TBSCALESLIDERPERCENTTEXT = "tbScaleSliderPercentText";
        public const string RPBFRAMTIDABERAKNINGFAAB = "rpbFramtidaBerakningSELVATO";
        public const string BOTMANAGERPROGRESSBARTEXT = "BotManagerProgressBarText";
        public const string RPBHJALPBLANKETTERKAPITAL = "rpbHjalpBlanketterKapital";
        public const string ARSREDOVISNINGBASMALLTEXT = "arsredovisningbasmallText";
        public const string COMPANYNAMEANDRAKENARTEXT = "companyNameAndRakenArText";
        public const string RBKAPITALVINSTFRAMTIDAFAAB = "rbKapitalvinstFramtidaSELVATO";
        public const string RMVARDEPAPPERTRANSAKTIONER = "rmVardepapperTransaktioner";
        public const string RMFORBEREDANDEDEKLARATION1 = "rmForberedandeDeklaration1";
        public const string RPBFORBEREDANDEDEKLARATION = "rpbForberedandeDeklaration";
        /// <summary>
        /// SCALESLIDERFORM's value is a prefix of both zoom-button values. A match by prefix or
        /// containment would hit all three, while exact equality separates them.
        /// </summary>
        public const string SCALESLIDERFORMZOOMINBUTTON = "scaleSliderFormZoomInButton";
        public const string SCALESLIDERFORMZOOMOUTBUTTON = "scaleSliderFormZoomOutButton";
        public const string RPBWORKSHEETAPPEARANCEPOPUPBUTTON = "rpbWorksheetAppearancePopupButton";
        /// <summary>
        /// The four radio-button values share one prefix and differ only after the underscore. Two
        /// of those suffixes contain Ö or Ä and need the file's encoding kept intact.
        /// </summary>
        public const string RPBWORKSHEETAPPEARANCERADIOBUTTON_HÖGER = "rpbWorksheetAppearanceRadioButton_Höger";
        public const string RPBWORKSHEETAPPEARANCERADIOBUTTON_BREDD = "rpbWorksheetAppearanceRadioButton_Bredd";
        public const string RPBWORKSHEETAPPEARANCERADIOBUTTON_CENTER = "rpbWorksheetAppearanceRadioButton_Center";
        public const string RPBWORKSHEETAPPEARANCERADIOBUTTON_VÄNSTER = "rpbWorksheetAppearanceRadioButton_Vänster";
    }
}
#pragma warning restore 1591
