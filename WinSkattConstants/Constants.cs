namespace WinSkattConstants
{
    #region Constants

    /// <summary>
    /// Class for all constants assigned values during compiletime
    /// </summary>
    internal static class Constants
    {
        #region Common

        public const string APPNAME = "Exempel Skatt";           // Programmets fönstertitel
        public const string PROG_NAME = "winskatt";         // Annat programnamn som användes av t.ex winsystem

        // Note: Change these constants when compiling the dll:
        public const string PROGRAM_VERSION    = Versions.v2013_5_107;  // Programmets/skattedllens versionsnummer
        /// <summary>
        /// PROGRAM_NAME is a compile-time concatenation, so it changes whenever APPNAME or
        /// PROGRAM_VERSION changes, and any assembly that reads it must be rebuilt to see the new
        /// value.
        /// </summary>
        public const string PROGRAM_NAME       = APPNAME+" "+PROGRAM_VERSION;

        /// <summary>
        /// The current extension and the previous year's extension must differ, so that files from
        /// the two years can be told apart by their extension alone.
        /// </summary>
        public const string PROGRAMEXTSTRING  = ".dek3";    // Filändelsen på aktuella deklarationsfiler
        public const string PROGRAMEXTSTRINGPREYEAR = ".dek2"; // Filändelsen på föregående årets deklarationsfiler

        public const string UPDATE_PROGRAM_URLVERSION           = "http://www.skatteprogram.example/skarp/WinSkattVersion.txt"; // URL:en som används för att hämta reda på om en ny version finns
        public const string UPDATE_PROGRAM_URLOGIN              = "http://www.skatteprogram.example/Go.do?path=/mypages"; // URL:en som man kommer till första gången man loggar in för kolla per uppdatering

        public const string SOLLEBEX_SEND_ADRESS          = "Exempelföretaget AB\nBox 1\n000 00 Exempelstad";           // Hur man skickar rekommenderat till företaget
        public const string SOLLEBEX_SUPPORT_TELEPHONE    = "000-000 00 04";                      // Sollebexs supporttelefonnummer
        public const string SOLLEBEX_SUPPORT_EMAIL        = "support@skatteprogram.example";                      // Sollebexs supportmailadress
        public const string SOLLEBEX_SALE_TELEPHONE       = "000-000 00 00";                      // Sollebexs försäljningstelefon
        public const string SOLLEBEX_FAX                  = "000-000 00 01";                      // Sollebexs telefax
        public const string SOLLEBEX_ADMIN_TELEPHONE      = "000-000 00 89";                      // Sollebexs administrationstelefon
        public const string SOLLEBEX_WEBPAGE              = "www.skatteprogram.example";                      // Programmets webbadress

        public const string MAPPBASUPPGIFTER = "Basuppgifter";
        #endregion

        #region RegSzAndStuff

        // Note: Change these constants when compiling the dll:
        public const string CURRENT_BESKATTNINGS_AR_STR = "2012"; // Verkligt taxeringsår - aktuellt år, informationen ligger på föregående års hårddisk
        public const string CURRENT_TAXERINGS_AR_STR    = "2013"; // Aktuellt taxeringsår, hårddisken som ligger framför aktuell processor
        public const string NEXT_BESKATTNINGS_AR_STR    = "2013"; // Kommande beskattningsår, t.ex under 2012 är 2013 kommande beskattningsår
        public const string NEXT_TAXERINGS_AR_STR       = "2014"; // Kommande taxeringsår, t.ex under 2012 är 2014 kommande taxeringsår

        public const string FULL_YEAR = "20120101-20121231";

        // Stuff without dependencies on winsystem.

        public const double SLR = 0.0165;                   // Statslåneräntan, aktuellt taxeringsår
        /// <summary>
        /// Derived values are computed from SLR at compile time, so changing SLR moves all three:
        /// 0.0165 + 0.010 = 0.0265.
        /// </summary>
        public const double SLR_PLUSS_1 = SLR + 0.010;      // Statslåneränta plus 1%
        /// <summary>
        /// With SLR at 0.0165 this gives 0.0665, not the figure stated for a different SLR.
        /// </summary>
        public const double SLR_PLUSS_5 = SLR + 0.050;      // Statslåneränta plus 5% Beräknas med 0.0665. Löpande belopp. 
        /// <summary>
        /// With SLR at 0.0165 this gives 0.0715.
        /// </summary>
        public const double SLR_PLUSS_55 = SLR + 0.055;     // Statslåneränta plus 5,5% Beräknas med 0.0715. Löpande belopp. 
        /// <summary>
        /// This is a separate literal and is not derived from SLR; it equals
        /// WF_STATSLANERANTA_TAX_2013.
        /// </summary>
        public const double SLR_NEXT_YEAR = 0.0149;         // Statslåneränta + 1% för nästa år

        public const double PFOND_PERCENT = 0.3;

        public const double HEL_SMAHUS_FASTIGHETSSKATT_PROCENT      = 0.01;     // Fastighetsskatt - Procentsats - en helårsanvänt permanentbostad i Sverige
        /// <summary>
        /// The half-year rate is always exactly half of the full-year rate: 0.01 / 2 = 0.005.
        /// </summary>
        public const double HALV_SMAHUS_FASTIGHETSSKATT_PROCENT     = HEL_SMAHUS_FASTIGHETSSKATT_PROCENT/2.0; // Hel-/halvårig, enligt tidigare reglerna

        public const double NY_HEL_SMAHUS_FASTIGHETSSKATT_PROCENT   = 0.01;     // Hel om steg1 är sant, annars halvårig.
        public const double NY_HALV_SMAHUS_FASTIGHETSSKATT_PROCENT  = NY_HEL_SMAHUS_FASTIGHETSSKATT_PROCENT/2.0; // Ny hel- alt halvårig beräkning från och med 2008-05-01

        /// <summary>
        /// The fee rates are 75 % of the matching tax rate: 0.01 * 0.75 = 0.0075 for full year,
        /// 0.005 * 0.75 = 0.00375 for half year.
        /// </summary>
        public const double HEL_SMAHUS_FASTIGHETSAVGIFT_PROCENT     = HEL_SMAHUS_FASTIGHETSSKATT_PROCENT * 0.75;    // Fastighetsavgift
        public const double HALV_SMAHUS_FASTIGHETSAVGIFT_PROCENT    = HALV_SMAHUS_FASTIGHETSSKATT_PROCENT * 0.75;   // Fastighetsavgift

        public const double NY_HEL_SMAHUS_FASTIGHETSAVGIFT_PROCENT  = NY_HEL_SMAHUS_FASTIGHETSSKATT_PROCENT * 0.75;   // 75% av skatten ska användas
        public const double NY_HALV_SMAHUS_FASTIGHETSAVGIFT_PROCENT = NY_HALV_SMAHUS_FASTIGHETSSKATT_PROCENT * 0.75;  // 75% av skatten ska användas

        /// <summary>
        /// 0.005 * 0.8 gives 0.004, that is 0.4 %, even though the comment beside it says 0,5 %.
        /// </summary>
        public const double HEL_HYRES_FASTIGHETSAVGIFT_PROCENT     = 0.005 * 0.8;   // Flerbostadshus/lokaler/industri/elprod: 0,5% av taxeringsvärdet.
        public const double HALV_HYRES_FASTIGHETSAVGIFT_PROCENT    = HEL_HYRES_FASTIGHETSAVGIFT_PROCENT / 2.0;

        /// <summary>
        /// 0.005 * 0.6 gives 0.003, which matches the 0,3 % in the comment beside it.
        /// </summary>
        public const double NY_HEL_HYRES_FASTIGHETSAVGIFT_PROCENT  = 0.005 * 0.6;   // Flerbostadshus/lokaler/industri/elprod: 0,3% av taxeringsvärdet.
        public const double NY_HALV_HYRES_FASTIGHETSAVGIFT_PROCENT = NY_HEL_HYRES_FASTIGHETSAVGIFT_PROCENT / 2.0;

        public const double PRIVATBOSTAD_UTLAND_PROCENT = 0.01; // 1% av 75% köpeskillingen/taxeringsvärdet

        public const double TOMTSMAHUS                              = 0.01;     // Delasoptjänster tomtmark, småhustomt.
        public const double NY_TOMTSMAHUS                           = 0.01;     // Tillämpas på köporesklaringar med datum från och med 2008-09-01.
        public const double TOMTHYRESHUSUNDERUPPFORANDE             = 0.004;    // Hyreshusunderuppförande
        public const double NY_TOMTHYRESHUSUNDERUPPFORANDE          = 0.004;    // Tillämpas på köporesklaringar med datum från och med 2008-09-01.


        public const double FASTIGHETSSKATT_LOKALER_PROCENT        = 0.01;     // 12 §
        public const double FASTIGHETSSKATT_INDUSTRI_PROCENT       = 0.005;
        public const double FASTIGHETSSKATT_ELPRODUKTIONSENHET_PROCENT = 0.017;
        public const double FASTIGHETSSKATT_VATTENKRAFT_PROCENT    = 0.028;
        public const double FASTIGHETSSKATT_VINDKRAFTVERK_PROCENT  = 0.002;    // 17 §

        public const double NY_FASTIGHETSSKATT_VATTENKRAFT_PROCENT = 0.028;

        // Stuff with dependencies on winsystem:

        public const long IS_PREV_YEAR = 0;
        /// <summary>
        /// These three values are used as year selectors 0, 1 and 2 and must stay distinct and in
        /// order from previous to next.
        /// </summary>
        public const long IS_THIS_YEAR = 1;
        public const long IS_NEXT_YEAR = 2;

        // Statslåneräntan är grunden för beräkningen av pensionspremien (privatpension) genom reglerna kring gällande kapitalunderlaget. Nedan angivna
        // räntereller används i de fall då manuell omräkning av pensionspremierna måste göras, detta kan exempelvis ske i de fall då underlaget för
        // pensionspremieuträkningen måste ändras på grund av att skattskyldigt belopp eller skattepliktig sjukpenning m.m påverkat underlaget.

        public const double WF_STATSLANERANTA_TAX_1998 = 0.0617;
        public const double WF_STATSLANERANTA_TAX_1999 = 0.0438;
        public const double WF_STATSLANERANTA_TAX_2000 = 0.0557;
        public const double WF_STATSLANERANTA_TAX_2001 = 0.0506;
        public const double WF_STATSLANERANTA_TAX_2002 = 0.0494;
        public const double WF_STATSLANERANTA_TAX_2003 = 0.0485;
        public const double WF_STATSLANERANTA_TAX_2004 = 0.0471;
        public const double WF_STATSLANERANTA_TAX_2005 = 0.0395;
        public const double WF_STATSLANERANTA_TAX_2006 = 0.0326;
        public const double WF_STATSLANERANTA_TAX_2007 = 0.0354;
        public const double WF_STATSLANERANTA_TAX_2008 = 0.0416;
        public const double WF_STATSLANERANTA_TAX_2009 = 0.0289;
        public const double WF_STATSLANERANTA_TAX_2010 = 0.0320;
        public const double WF_STATSLANERANTA_TAX_2011 = 0.0284;
        /// <summary>
        /// The 2012 value equals SLR above, and the 2013 value equals SLR_NEXT_YEAR; keep them in
        /// step when the year is rolled over.
        /// </summary>
        public const double WF_STATSLANERANTA_TAX_2012 = 0.0165;
        public const double WF_STATSLANERANTA_TAX_2013 = 0.0149;

        public const long BASBELOPP_1993 = 34400;
        public const long BASBELOPP_1994 = 35200;
        public const long BASBELOPP_1995 = 35700;
        public const long BASBELOPP_1996 = 36200;
        public const long BASBELOPP_1997 = 36300;
        public const long BASBELOPP_1998 = 36400;
        public const long BASBELOPP_1999 = 36400;
        public const long BASBELOPP_2000 = 36600;
        public const long BASBELOPP_2001 = 36900;
        public const long BASBELOPP_2002 = 37900;
        public const long BASBELOPP_2003 = 38600;
        public const long BASBELOPP_2004 = 39300;
        public const long BASBELOPP_2005 = 39400;
        public const long BASBELOPP_2006 = 39700;
        public const long BASBELOPP_2007 = 40300;
        public const long BASBELOPP_2008 = 41000;
        public const long BASBELOPP_2009 = 42800;
        public const long BASBELOPP_2010 = 42400;  // Samtidigt med inkomstbasbeloppet
        public const long BASBELOPP_2011 = 42800;
        public const long BASBELOPP_2012 = 44000;

        public const long BASBELOPP_2013 = 44500;

        public const long INKOMSTBASBELOPP_2005 = 43300;
        public const long INKOMSTBASBELOPP_2006 = 44500;
        public const long INKOMSTBASBELOPP_2007 = 45900;
        public const long INKOMSTBASBELOPP_2008 = 48000;
        public const long INKOMSTBASBELOPP_2009 = 50900;
        public const long INKOMSTBASBELOPP_2010 = 51100;
        public const long INKOMSTBASBELOPP_2011 = 52100; 
        public const long INKOMSTBASBELOPP_2012 = 54600; 

        public const long INKOMSTBASBELOPP_2013 = 56600;

        /// <summary>
        /// The PREV/THIS/NEXT aliases must move forward one year each time the CURRENT_* year
        /// strings are changed.
        /// </summary>
        public const long BASBELOPP_PREV_YEAR = BASBELOPP_2011; // Basbelopp för aktuellt beskattningsår, året innan aktuellt taxeringsår.
        public const long BASBELOPP_THIS_YEAR = BASBELOPP_2012; // Basbelopp för aktuellt taxeringsår, satt manuellt löpande under året
        public const long BASBELOPP_NEXT_YEAR = BASBELOPP_2013;

        public const double BILAVDRAG_KR_MIL = 18.5;
        
		public const long BILAVDRAGSGOLV_THIS_YEAR = 10000;         
		public const long BILAVDRAGSGOLV_NEXT_YEAR = 10000;  

        public const double TJBILAVDRAG_KR_MIL_BENSIN = 9.5;
        public const double TJBILAVDRAG_KR_MIL_DISEL = 6.5;

		public const long TJANSTOVRIGAGOLV_THIS_YEAR = 5000;         
		public const long TJANSTOVRIGAGOLV_NEXT_YEAR = 5000;  

        public const long INKOMSTBASBELOPP_PREV_YEAR = INKOMSTBASBELOPP_2011; // Inkomstbasbelopp som ska användas i de fall underlaget för kapitalunderlaget ska denna grund för kapitalgrunderna
		public const long INKOMSTBASBELOPP_THIS_YEAR = INKOMSTBASBELOPP_2012; // Inkomstbasbelopp som ska användas i de fall kapitalunderlaget ska denna grund.
        public const long INKOMSTBASBELOPP_NEXT_YEAR = INKOMSTBASBELOPP_2013;


        public const long BRYTPUNKT_INKL_GRUNDAVDRAG_THIS_YEAR = 414000; //  Brytpunkt för allmän/normal pensionsavgift, aktuellt taxeringsår.
        public const long BRYTPUNKT_INKL_GRUNDAVDRAG_NEXT_YEAR = 426300; //  Brytpunkt för allmän/normal pensionsavgift, nästkommande taxeringsår.

        public const long BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG_THIS_YEAR = 587200; //  Brytpunkt för allmän/normal pensionsavgift, aktuellt taxeringsår.
        public const long BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG_NEXT_YEAR = 604700; //  Brytpunkt för allmän/normal pensionsavgift, nästkommande taxeringsår.


        public const long GRUNDFASTIGHETSAVGIFT = 6000;
		/// <summary>
		/// The flat fee for an apartment is one fifth of the base fee: 6000 / 5 = 1200.
		/// </summary>
		public const long GRUNDFASTIGHETSAVGIFTLAGENHET = GRUNDFASTIGHETSAVGIFT / 5;


        public const string PENSIONARSAR_THIS_YEAR = "1947";             // Det nya födelseåret då man nu börjar ta ut pengar från sin pensionsspar.
        public const string PENSIONARSAR_NEXT_YEAR = "1948";             // Det kommande ändrade pensionsåret

        public const long GRUNDSPARRBELOPPFASTIGHETSAVGIFT = 2800;       // Det framräknade grundspärrbeloppet avseende innehavet hyresvärdeprincipen

        public const long GRUND_PBB_2008 = 41000;                        // Dessa beloppet är inte aktuella längre in i nuläget, Endast för tidigare referens.
        public const long GRUND_IBB_2008 = 48000;


        public const double LONESKATT_PROCENT_2426 = 0.2426;
        public const double LONESKATT_PROCENT_2242 = 0.2242;
        public const double LONESKATT_PROCENT_2139 = 0.2139;
        public const double LONESKATT_PROCENT_1789 = 0.1789;

        public const double AVKASTNINGS_PROCENT_300 = 0.30;             // För packning i kodfil
        public const double AVKASTNINGS_PROCENT_270 = 0.27;             // För användning i kodfil efter skatteverkets ändring
        public const double AVKASTNINGS_PROCENT_150 = 0.15;             // För värdepapper

        public const string PENSION_GAMLA_SYSTEMET = "1937";            // Rörande intjänandetid

        public const string DODSBO_TIDIGARE = "Dödsbo 2008 eller tidigare";         // Gamla texten som sattes rörande dödsbo
	    public const string DODSBO_TIDIGARE_NEW = "Dödsbo 2009 eller tidigare";     // Nya texten som sattes rörande dödsbo

        #endregion

        #region Registry
        // Programmets placering i registret
        public const string REGPATH = @"Software\Exempel\Exempel Skatt\Exempel Skatt tax 2013";
        public const string PREVYEARREGPATH = @"Software\Exempel\Exempel Skatt\Exempel Skatt tax 2012";
        /// <summary>
        /// The year suffix is appended with no separator, giving a key such as ...\winskatt2012.
        /// </summary>
        public const string PREVYEARREGPATHWINSKATT = @"Software\Sollebex\winskatt" + CURRENT_BESKATTNINGS_AR_STR;
        public const string PREVYEARREGPATHWINFAAB = @"Software\Sollebex\winfaab" + CURRENT_BESKATTNINGS_AR_STR;
        /// <summary>
        /// This key uses the taxation year, while the two keys above use the income year.
        /// </summary>
        public const string YEARREGPATHWINPORTFOLJ = @"Software\Sollebex\winport" + CURRENT_TAXERINGS_AR_STR;
        public const string HIDDENREGPATH = @"Software\MyDesktopGUIManager\";

        public const string PROGRAMPATH = REGPATH + @"\mappar\program";
        public const string DATAPATH = REGPATH + @"\mappar\data";      // Var aktuella deklarationsfiler ska sparas i registret

        public const string PREVYEARDATAPATH = PREVYEARREGPATH + @"\mappar\data";  // Var föregående årets deklarationsfiler ska sparas i registret

        public const string PREVYEARDATAPATHWINSKATT = PREVYEARREGPATHWINSKATT + @"\mappar\data";
        public const string PREVYEARDATAPATHWINFAAB = PREVYEARREGPATHWINFAAB + @"\mappar\data";
        public const string YEARDATAPATHWINPORTFOLJ = YEARREGPATHWINPORTFOLJ+ @"\mappar\data";
        public const string YEARPROGRAMPATHWINPORTFOLJ = YEARREGPATHWINPORTFOLJ + @"\mappar\program";

        public const string PREVYEARREGPATHWINSKATTFILNAMNTYP = PREVYEARREGPATHWINSKATT + @"\filNamn\filNamnTyp";
        public const string PREVYEARREGPATHWINSKATTETJANSTPATH = PREVYEARREGPATHWINSKATT + @"\basuppgifterSRU\bibliotekEtjanst"; 

        // Basuppgifter
        public const string BASSRU_ORGNR = REGPATH + @"\basuppgifterSRU\organisationsnummer";
        public const string BASSRU_FTG = REGPATH + @"\basuppgifterSRU\foretag";
        public const string BASSRU_GATA = REGPATH + @"\basuppgifterSRU\gatuadress";
        public const string BASSRU_POSTNR = REGPATH + @"\basuppgifterSRU\postnummer";
        public const string BASSRU_POSTORT = REGPATH + @"\basuppgifterSRU\postort";
        public const string BASSRU_AVD = REGPATH + @"\basuppgifterSRU\avdelning";
        public const string BASSRU_NAMN = REGPATH + @"\basuppgifterSRU\namn";
        public const string BASSRU_EMAIL = REGPATH + @"\basuppgifterSRU\email";
        public const string BASSRU_TELEFON = REGPATH + @"\basuppgifterSRU\telefon";
        public const string BASSRU_FAX = REGPATH + @"\basuppgifterSRU\fax";
        public const string BASSRU_ENHET = REGPATH + @"\basuppgifterSRU\enhet";
        public const string BASSRU_EXPORTDATUM = REGPATH + @"\basuppgifterSRU\exportDatum";
        public const string BASSRU_PATH_ETJANST = REGPATH + @"\basuppgifterSRU\bibliotekEtjanst";
        public const string BASSRU_FIRSTTIME_SRUELDA = REGPATH + @"\basuppgifterSRU\forstaSRUELDAversionen";
        public const string IMPORTSRUPATH = REGPATH + @"\basuppgifterSRU\bibliotekSRUImport";

        // Deklarationsfiler och utskriftfilstigar

        public const string SIEPATH = REGPATH + @"\mappar\sie";
        public const string PDFPATH = REGPATH + @"\mappar\pdf";

        public const string SOKUNDERPATH = REGPATH + @"\mappar\sokUnderMappar";
        public const string FILNAMNFORMAT = REGPATH + @"\filNamn\filNamnFormat";
        public const string FILNAMNTYP = REGPATH + @"\filNamn\filNamnTyp";
        public const string ANGEBLANKETTSOMFORSLAG = REGPATH + @"\utskrift\angeBlankettSomForslag";
        public const string UTSKRIFTNOLLOR = REGPATH + @"\utskrift\utskriftNollor";
        public const string TVADECIMALER = REGPATH + @"\utskrift\tvaDecimaler";
        public const string REVERSESIGN = REGPATH + @"\utskrift\reverseSign";
        public const string REVERSESIGN_RR = REGPATH + @"\utskrift\reverseSignRR";
        public const string SKRIVUTMEDFARGWO = REGPATH + @"\utskrift\skrivUtMedFargWO";

        // Backupinställningar. Legend: intern = dator, extern = åtkomst till server t.ex NAS
        public const string BACKUPINTERN = REGPATH + @"\mappar\backupintern";        // Backup på intern dator
        public const string BACKUPEXTERN = REGPATH + @"\mappar\backupextern";        // Backup på extern dator
        public const string EXTERNINTERVAL = REGPATH + @"\mappar\externinterval";     // Backup på hur många gånger man väljer och i vilket intervall
        /// <summary>
        /// With the current values this folder name becomes "Exempel Skatt tax 2013 Backup".
        /// </summary>
        public const string BACKUPFOLDER = APPNAME + " tax " + CURRENT_TAXERINGS_AR_STR + " Backup";  // Mappnamn i intern och extern som används vid backup.

        // Inställningar/anvand
        public const string SETTINGS = REGPATH + @"\installningar";
        public const string ANVANDARINFOGENERELL = @"Software\Exempel\winsystem\anvandarinfogenerell";   // Delad information/anvandare
        /// <summary>
        /// The stored value is a single string whose fields are separated by the ¤ character.
        /// </summary>
        public const string ANVANDARINFO = REGPATH + @"\anvandarinfo";           // Sparar textstreng separerad med ¤tecknet
        public const string FILELIST = REGPATH + @"\filLista";
        
        // Gemensamt för winsystem/skarp2013 - behörigheter
        // ================================================
        
        // Filbehörgheter för skarp2013

        public const string ENABLECHANGEFILNAMNANDTYPWS = @"Software\Exempel\winsystem\2013\isAdmin\enableChangeFilnamnAndTypWS";
        public const string ENABLEDATAMAPPWS = @"Software\Exempel\winsystem\2013\isAdmin\enableDataMappWS";
        public const string ENABLEPDFPRINTWS = @"Software\Exempel\winsystem\2013\isAdmin\enablePDFPrintWS";
        public const string ENABLESIEMAPPWS = @"Software\Exempel\winsystem\2013\isAdmin\enableSIEMappWS";
        public const string ENABLEBACKUPMAPPARWS = @"Software\Exempel\winsystem\2013\isAdmin\enableBackupMapparWS";

        // Internetbehörgheter för skarp2013
        public const string SKATTEVERKETADRESS = @"Software\Exempel\winsystem\internet\skatteverketAdress";

        /// <summary>
        /// The fields and GetVersionIndex must be kept in step, and the indices must run upward in
        /// release order so that versions can be compared by index.
        /// </summary>
        public class Versions
        {
            public const string v2013_1_101 = "2013.1.101";

            public const string v2013_2_101 = "2013.2.101";
            public const string v2013_2_102 = "2013.2.102";

            public const string v2013_3_101 = "2013.3.101";
            public const string v2013_3_102 = "2013.3.102";
            public const string v2013_3_103 = "2013.3.103";
            public const string v2013_3_104 = "2013.3.104";

            public const string v2013_4_101 = "2013.4.101";
            public const string v2013_4_102 = "2013.4.102";
            public const string v2013_4_103 = "2013.4.103";

            public const string v2013_5_101 = "2013.5.101";
            public const string v2013_5_102 = "2013.5.102";
            public const string v2013_5_103 = "2013.5.103";
            public const string v2013_5_104 = "2013.5.104";
            public const string v2013_5_105 = "2013.5.105";
            public const string v2013_5_106 = "2013.5.106";
            public const string v2013_5_107 = "2013.5.107";

            /// <summary>
            /// This must equal the number of versions that GetVersionIndex recognizes, which is
            /// currently 0..16.
            /// </summary>
            public const int numVersions = 17; // Remember to update when adding a new version / small patch.
	
            /// <summary>
            /// Maps a version string to its release position and throws NotSupportedException for
            /// any string it does not recognize, including null.
            /// </summary>
            public static int GetVersionIndex(string version)
            {
                if(version == v2013_1_101) { return 0; }
   
                if(version == v2013_2_101) { return 1; }
                if(version == v2013_2_102) { return 2; }

                if(version == v2013_3_101) { return 3; }
                if(version == v2013_3_102) { return 4; }
                if(version == v2013_3_103) { return 5; }
                if(version == v2013_3_104) { return 6; }

                if(version == v2013_4_101) { return 7; }
                if(version == v2013_4_102) { return 8; }
                if(version == v2013_4_103) { return 9; }

                if(version == v2013_5_101) { return 10; }
                if(version == v2013_5_102) { return 11; }
                if(version == v2013_5_103) { return 12; }
                if(version == v2013_5_104) { return 13; }
                if(version == v2013_5_105) { return 14; }
                if(version == v2013_5_106) { return 15; }
                if(version == v2013_5_107) { return 16; }

                System.Diagnostics.Debug.Assert(false, "GetVersionIndex tried to handle an invalid version.");
                throw new System.NotSupportedException("GetVersionIndex tried to handle an invalid version.");
            }
        }

        #endregion
    }

    #endregion
}
