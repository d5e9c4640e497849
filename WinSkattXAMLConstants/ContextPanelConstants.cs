#pragma warning disable 1591

namespace WinSkattXAMLConstants
{
    /// <summary>
    /// Like Constants, this class is static and internal, and its values are copied into each
    /// compiled use, so readers must be rebuilt after a value changes. Fields are ordered roughly
    /// by name length, which separates related items such as numbered variants and their _PDF
    /// counterparts; search by value to find a whole family.
    /// </summary>
    internal static class ContextPanelConstants
    {
        /// <summary>
        /// The upper-case names hide each value's case: this value has an upper-case tail, while
        /// RBBAT, RBPOFO, RBFOAB, RBTOTAL and RBPOFOK4GEN1 hold all-lower-case values.
        /// </summary>
        public const string RBBAA = "rbBAA";
        /// <summary>
        /// This is the same string as Constants.RBBIL. The fields are independent, so a change to
        /// one does not carry over to the other.
        /// </summary>
        public const string RBBIL = "rbBil";
        public const string RBBAT = "rbbat";
        public const string RBBSU = "rbBSU";
        public const string RBDEPA = "rbDepa";
        public const string RBPOFO = "rbpofo";
        public const string RBFOAB = "rbfoab";
        public const string RBSKOGS = "rbSkogs";
        /// <summary>
        /// RBGOROM, RBGOROM2 and RBGOROM3 are three distinct literals, as are RBANGRA, RBANGRA2 and
        /// RBANGRA3. The digit is part of each string, so every variant needs its own field.
        /// </summary>
        public const string RBGOROM = "rbGorOm";
        public const string RBGETFR = "rbGetFR";
        public const string RBANGRA = "rbAngra";
        public const string RBTOTAL = "rbtotal";
        public const string RBGOROM2 = "rbGorOm2";
        public const string RBANGRA2 = "rbAngra2";
        public const string RBANGRA3 = "rbAngra3";
        public const string RBGOROM3 = "rbGorOm3";
        public const string RBTABORT = "rbTaBort";
        public const string RMBILVAL = "rmBilVal";
        public const string RBBILSPEC = "rbBilspec";
        public const string RBKOPSALJ = "rbKopSalj";
        public const string RBSKAPANY = "rbSkapaNy";
        public const string RBTABORT3 = "rbTaBort3";
        public const string RBK4DATUM = "rbK4Datum";
        public const string RBGOTOUTD = "rbGoToUTD";
        public const string RBTABORT4 = "rbTaBort4";
        public const string RBSHOWLIST = "rbShowList";
        public const string RBSKAPANY4 = "rbSkapaNy4";
        public const string RBSKAPANY3 = "rbSkapaNy3";
        public const string RPBBORSINFO = "rpbBorsinfo";
        public const string RBBERAKNING = "rbBerakning";
        public const string RBGETADRESS = "rbGetAdress";
        public const string RBAKTIELISTA = "rbAktielista";
        public const string RPBRAPPORTER = "rpbRapporter";
        public const string RBUTDSKRIVUT = "rbUTDSkrivUt";
        public const string RBPOFOK4GEN1 = "rbpofok4gen1";
        public const string RPBBLANKETTER = "rpbBlanketter";
        public const string RBHAMTAKURSER = "rbHamtakurser";
        /// <summary>
        /// The trailing year-like digits are part of the literal and are not computed. RBGOTOUTD,
        /// RBGOTOUTD2005 and RBGOTOUTD2006 are three separate strings.
        /// </summary>
        public const string RBGOTOUTD2006 = "rbGoToUTD2006";
        public const string RBGOTOUTD2005 = "rbGoToUTD2005";
        public const string RBOVERTAGANDE = "rbOvertagande";
        public const string RBSRUKONTROLL = "rbSruKontroll";
        public const string RB2150SKRIVUT = "rb2150SkrivUt";
        /// <summary>
        /// RB and RPB fields that share a stem, such as RB2150SKRIVUT and this one, or
        /// RBSRUKONTROLLSKRIVUT and RPBSRUKONTROLLSKRIVUT, hold different values. Do not swap them.
        /// </summary>
        public const string RPB2150SKRIVUT = "rpb2150SkrivUt";
        public const string RPBREKOSKRIVUT = "rpbRekoSkrivUt";
        public const string RBGRUNDDATAK10 = "rbGrunddataK10";
        public const string RBKORJOURNALSAM = "rbKorjournalsam";
        public const string RBMARKNADSVARDE = "rbMarknadsvarde";
        /// <summary>
        /// This is the same string as Constants.RBTRANSAKTIONER, kept as a separate constant.
        /// Editing one does not change the other.
        /// </summary>
        public const string RBTRANSAKTIONER = "rbTransaktioner";
        public const string RBFORSALJNINGK8 = "rbForsaljningK8";
        public const string RBFORSALJNINGK7 = "rbForsaljningK7";
        public const string RBKORJOURNALSPEC = "rbKorjournalspec";
        public const string RB2150SKRIVUTPDF = "rb2150SkrivUtPDF";
        public const string RBHAMTAFRANNENEA = "rbHamtafranNENEA";
        public const string RMBILAGEHANTMARK = "rmBilagehantMark";
        public const string RBFORETAGSLISTANY = "rbForetagsListaNy";
        public const string RBPRELIMINARSKATT = "rbPreliminarSkatt";
        public const string RBCHANGESTARTYEAR = "rbChangeStartYear";
        public const string RBRESTOREUSERINFO = "rbRestoreUserinfo";
        public const string RBGETVALUESFROMHB = "rbGetValuesFromHB";
        public const string RBCONTEXTIMPORTSIE = "rbContextImportSIE";
        public const string RBJOBBSKATTEAVDRAG = "rbJobbSkatteAvdrag";
        public const string RBGETVALUESFROMK10 = "rbGetValuesFromK10";
        public const string RBPRELIMINARSKATT2 = "rbPreliminarSkatt2";
        public const string RBDRIVMEDELSFORMAN = "rbDrivmedelsforman";
        public const string RBFORETAGSLISTAVALJ = "rbForetagsListaValj";
        public const string RBCONTEXTIMPORTSIE2 = "rbContextImportSIE2";
        public const string RBGETVALUESFROMINK1 = "rbGetValuesFromINK1";
        public const string RBGETVALUESFROMINK2 = "rbGetValuesFromINK2";
        public const string RBVARDEPAPPERSKRIVUT = "rbVardePapperSkrivUt";
        /// <summary>
        /// The FormManager values keep the underscores shown in their names. Print commands come as
        /// plain and _PDF pairs for ALL, MARKED and SELECTED, each pair being two literals.
        /// </summary>
        public const string RPBFORMMANAGER_PRINT = "rpbFormManager_Print";
        public const string RBSRUKONTROLLSKRIVUT = "rbSruKontrollSkrivUt";
        public const string RBINKOMSTDEKLARATION = "rbInkomstDeklaration";
        public const string RBREKOBILAGORSKRIVUT = "rbRekobilagorSkrivUt";
        public const string RBANDELIHANDELSBOLAG = "rbAndelIHandelsbolag";
        public const string RPBSRUKONTROLLSKRIVUT = "rpbSruKontrollSkrivUt";
        public const string RBFORETAGSLISTATABORT = "rbForetagsListaTaBort";
        public const string RBINKOMSTDEKLARATION2 = "rbInkomstDeklaration2";
        public const string RBUTDUTTAGENUTDELNING = "rbUTDUttagenUtdelning";
        public const string RPBVARDEPAPPERSKRIVUT = "rpbVardePapperSkrivUt";
        public const string RBANTECKNINGARSKRIVUT = "rbAnteckningarSkrivUt";
        /// <summary>
        /// The value extends Constants.RBANTECKNINGAR's string with a suffix. Only an exact
        /// comparison keeps the two apart.
        /// </summary>
        public const string RBANTECKNINGAR_DELETE = "rbAnteckningar_Delete";
        public const string RBSKATTEBILAGORSKRIVUT = "rbSkattebilagorSkrivUt";
        public const string RBINKOMSTDEKLARATIONK2 = "rbInkomstDeklarationK2";
        public const string RBSRUKONTROLLUPDATEALL = "rbSruKontrollUpdateAll";
        public const string RBINKOMSTDEKLARATIONNE = "rbInkomstDeklarationNE";
        public const string RBSRUKONTROLLUPDATEROW = "rbSruKontrollUpdateRow";
        public const string RBFORETAGSLISTASKRIVUT = "rbForetagsListaSkrivUt";
        public const string RPBANTECKNINGARSKRIVUT = "rpbAnteckningarSkrivUt";
        public const string RBINKOMSTDEKLARATIONK6 = "rbInkomstDeklarationK6";
        public const string RBINKOMSTDEKLARATIONK5 = "rbInkomstDeklarationK5";
        public const string RBINKOMSTDEKLARATIONK4 = "rbInkomstDeklarationK4";
        public const string RBINKOMSTDEKLARATIONT2 = "rbInkomstDeklarationT2";
        public const string RBINKOMSTDEKLARATIONT1 = "rbInkomstDeklarationT1";
        public const string RBANGRA_BILAGEHANTERARE = "rbAngra_Bilagehanterare";
        public const string RBFORMMANAGER_PRINT_ALL = "rbFormManager_Print_All";
        public const string RBSKATTEBILAGORSKRIVUT2 = "rbSkattebilagorSkrivUt2";
        public const string RBREKOBILAGORSKRIVUTPDF = "rbRekobilagorSkrivUtPDF";
        public const string RBINKOMSTDEKLARATIONK10 = "rbInkomstDeklarationK10";
        public const string RBSKATTEBILAGORSKRIVUT3 = "rbSkattebilagorSkrivUt3";
        public const string RBGOROM_BILAGEHANTERARE = "rbGorOm_Bilagehanterare";
        public const string RBINKOMSTDEKLARATIONN3A = "rbInkomstDeklarationN3A";
        public const string RPBFORETAGSLISTASKRIVUT = "rpbForetagsListaSkrivUt";
        public const string RBFORETAGSLISTAREDIGERA = "rbForetagsListaRedigera";
        public const string RBINKOMSTDEKLARATIONK12 = "rbInkomstDeklarationK12";
        public const string RBINKOMSTDEKLARATIONK13 = "rbInkomstDeklarationK13";
        public const string RBSRUKONTROLLSKRIVUTPDF = "rbSruKontrollSkrivUtPDF";
        public const string RBHAMTAVARDENFRANBILAGA = "rbHamtaVardenFranBilaga";
        public const string RBSRUKONTROLLUPDATEFORM = "rbSruKontrollUpdateForm";
        public const string RPBSKATTEBILAGORSKRIVUT = "rpbSkattebilagorSkrivUt";
        /// <summary>
        /// The suffix after RBINKOMSTDEKLARATION is taken from the value, and its case varies. Most
        /// suffixes are upper case, but RBINKOMSTDEKLARATIONINK1 and RBINKOMSTDEKLARATIONINK4 hold
        /// Ink1 and Ink4 in mixed case.
        /// </summary>
        public const string RBINKOMSTDEKLARATIONK15A = "rbInkomstDeklarationK15A";
        public const string RBANTECKNINGARSKRIVUTPDF = "rbAnteckningarSkrivUtPDF";
        public const string RBINKOMSTDEKLARATIONK15B = "rbInkomstDeklarationK15B";
        public const string RBINKOMSTDEKLARATIONINK4 = "rbInkomstDeklarationInk4";
        public const string RBINKOMSTDEKLARATIONINK1 = "rbInkomstDeklarationInk1";
        public const string RBINKOMSTDEKLARATION2199 = "rbInkomstDeklaration2199";
        public const string RPBSKATTEBILAGORSKRIVUT3 = "rpbSkattebilagorSkrivUt3";
        public const string RPBSKATTEBILAGORSKRIVUT2 = "rpbSkattebilagorSkrivUt2";
        public const string RBFORMMANAGER_ELEMENT_NEW = "rbFormManager_Element_New";
        public const string RBSKATTEBILAGORSKRIVUTPDF = "rbSkattebilagorSkrivUtPDF";
        public const string RBFORETAGSLISTASKRIVUTPDF = "rbForetagsListaSkrivUtPDF";
        public const string RBSKATTEBILAGORSKRIVUTPDF3 = "rbSkattebilagorSkrivUtPDF3";
        public const string RBFORMMANAGER_ELEMENT_GOTO = "rbFormManager_Element_GoTo";
        public const string RBFORMMANAGER_PRINT_MARKED = "rbFormManager_Print_Marked";
        public const string RBFORMMANAGER_ELEMENTS_DEL = "rbFormManager_Elements_Del";
        public const string RBSKATTEBILAGORSKRIVUTPDF2 = "rbSkattebilagorSkrivUtPDF2";
        public const string RBARSBOKSLUTSBILAGORTABORT2 = "rbArsbokslutsbilagorTaBort2";
        public const string RBFORMMANAGER_PRINT_ALL_PDF = "rbFormManager_Print_All_PDF";
        public const string RPBFORMMANAGER_ELEMENTS_MARK = "rpbFormManager_Elements_Mark";
        public const string RBARSBOKSLUTSBILAGORSKAPANY2 = "rbArsbokslutsbilagorSkapaNy2";
        public const string RBFORMMANAGER_PRINT_SELECTED = "rbFormManager_Print_Selected";
        public const string RBFORMMANAGER_PRINT_MARKED_PDF = "rbFormManager_Print_Marked_PDF";
        public const string RBFORMMANAGER_ELEMENTS_MARKDONE = "rbFormManager_Elements_MarkDone";
        public const string RBFORMMANAGER_ELEMENTS_MARKPRINT = "rbFormManager_Elements_MarkPrint";
        public const string RBFORMMANAGER_PRINT_SELECTED_PDF = "rbFormManager_Print_Selected_PDF";
        public const string RBFORMMANAGER_ELEMENTS_REMOVELINK = "rbFormManager_Elements_RemoveLink";
        public const string RBFORMMANAGER_ELEMENTS_UNMARKDONE = "rbFormManager_Elements_UnMarkDone";
        /// <summary>
        /// This field and UNMARKDONE pair with MARKPRINT and MARKDONE. Their values write UnMark
        /// with a capital M inside, which the upper-case names do not show.
        /// </summary>
        public const string RBFORMMANAGER_ELEMENTS_UNMARKPRINT = "rbFormManager_Elements_UnMarkPrint";
    }
}
#pragma warning restore 1591
