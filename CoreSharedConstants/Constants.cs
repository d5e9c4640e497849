/*
 * Holds shared constants and turns the backup interval strings into milliseconds. The year
 * constants come in pairs, a string and a long that spell the same digits. The interval strings
 * feed two lookups: GetInternInterval accepts the first group plus ÅTTA_TIMMAR, and
 * GetExternInterval accepts the second group. Each lookup returns 0 both for the no-copy string
 * and for any string it doesn't match, null included.
 */
namespace CoreSharedConstants
{
    public static class Constants
    {
        /// <summary>
        /// Each _STR constant spells the same number as the long after it. Each TAXERINGS value is
        /// one above the BESKATTNINGS value in the same position; for example, CURRENT_TAXERINGS_AR
        /// is CURRENT_BESKATTNINGS_AR plus one. Changing one member of a pair without the other
        /// leaves them out of step.
        /// </summary>
        public const string PREV_BESKATTNINGS_AR_STR = "2011";
        public const long PREV_BESKATTNINGS_AR = 2011;
        public const string CURRENT_BESKATTNINGS_AR_STR = "2012";
        public const long CURRENT_BESKATTNINGS_AR = 2012;
        public const string NEXT_BESKATTNINGS_AR_STR = "2013";
        public const long NEXT_BESKATTNINGS_AR = 2013;

        public const string PREV_TAXERINGS_AR_STR = "2012";
        public const long PREV_TAXERINGS_AR = 2012;
        public const string CURRENT_TAXERINGS_AR_STR = "2013";
        public const long CURRENT_TAXERINGS_AR = 2013;
        public const string NEXT_TAXERINGS_AR_STR = "2014";
        public const long NEXT_TAXERINGS_AR = 2014;
        
        public const double BILAVDRAG_KR_MIL = 18.5;

        /// <summary>
        /// Stored as a fraction rather than a whole percent, so multiplying by it gives the share
        /// directly: 1000 × 0.2426 = 242.6.
        /// </summary>
        public const double LONESKATT_PROCENT_2426 = 0.2426;

        public const int KLIENTCOMMENTMAXLENGTH = 252;

        public const string INGENKOPIERINGINTERN = "Ingen kopiering";
        public const string FEM_MINUTER = "5 minuter";
        public const string FEMTON_MINUTER = "15 minuter";
        public const string TRETTIO_MINUTER = "30 minuter";
        public const string EN_TIMME = "1 timme";
        public const string FYRA_TIMMAR = "4 timmar";

        /// <summary>
        /// Has the same text as INGENKOPIERINGINTERN. Each of the two appears in its own switch,
        /// because equal case labels in one switch would not compile.
        /// </summary>
        public const string INGENKOPIERINGEXTERN = "Ingen kopiering";
        public const string ÅTTA_TIMMAR = "8 timmar";
        public const string ETT_DYGN = "1 dygn";
        public const string TVÅ_DYGN = "2 dygn";

        public const string BACKUPFILEONCLOSE = "backupFileOnClose";
        public const string BACKUPALLFILESONCLOSE = "backupAllFilesOnClose";
        public const string TIMEINTERVALINTERN = "timeIntervalIntern";
        public const string TIMEINTERVALEXTERN = "timeIntervalExtern";
        public const string NOOFCOPIESINTERN = "noOfCopiesIntern";
        public const string NOOFCOPIESEXTERN = "noOfCopiesExtern";
        public const string AUTOBACKUP = "autobackup";

        /// <summary>
        /// Returns milliseconds, with one minute as 60 000 and one hour as 3 600 000. So "15
        /// minuter" gives 900 000 and "8 timmar" gives 28 800 000. The no-copy string, a null and
        /// any unmatched string all fall through to 0, so 0 stands for each of them.
        /// </summary>
        public static double GetInternInterval(string interval)
        {
            double ett_timme = (1000 * 60 * 60);
            double en_minut = (1000 * 60);
            switch (interval)
            {
                case (INGENKOPIERINGINTERN):
                    return 0;
                case (FEM_MINUTER):
                    return en_minut * (5);
                case (FEMTON_MINUTER):
                    return en_minut * (15);
                case (TRETTIO_MINUTER):
                    return en_minut * (30);
                case (EN_TIMME):
                    return ett_timme;
                case (FYRA_TIMMAR):
                    return ett_timme * (4);
                case (ÅTTA_TIMMAR):
                    return ett_timme * (8);
            }
            return 0;
        }

        /// <summary>
        /// Uses the same millisecond scale as GetInternInterval but covers only the longer strings:
        /// "1 dygn" gives 24 × 3 600 000 = 86 400 000 and "2 dygn" gives 172 800 000. A string such
        /// as "5 minuter" returns 0 here.
        /// </summary>
        public static double GetExternInterval(string interval)
        {
            double ett_timme = (1000 * 60 * 60);

            switch(interval)
            {
                case (INGENKOPIERINGEXTERN):
                    {
                        return 0;
                    }
                case(ÅTTA_TIMMAR):
                    {
                        return ett_timme * (8);
                    }
                case (ETT_DYGN):
                    {
                        return ett_timme * (24);
                    }
                case (TVÅ_DYGN):
                    {
                        return ett_timme * (48);
                    }
            }
            return 0;
        }

        /// <summary>
        /// Where XpsPrintHelper.printChoice sends the next print: the print dialogs set 0 for a PDF
        /// file, 3 for the printer, 2 and 4 for the Excel and Word exports.
        /// </summary>
        public enum PrintChoice { pdfChoice = 0, xpsChoice = 1, excelChoice = 2, printerChoice = 3, wordChoice = 4 };
    }

}
