/*
 * Declares string constants that serve as shared keys. Each value is spelled exactly like its
 * identifier. Because they are const, they can be used as switch case labels and attribute
 * arguments. Their values are copied into every assembly that uses them, so changing a value means
 * rebuilding those assemblies.
 */
namespace Forms {
    public static class SelvatoConstants {
        public const string PersonalNo = "PersonalNo";
        public const string FtgNamn = "FtgNamn";
        public const string PersonalNoFtg = "PersonalNoFtg";
        public const string DatumAktier = "DatumAktier";
        public const string AntalAktier = "AntalAktier";
        public const string TotAntalAktier = "TotAntalAktier";
        public const string AnskVarde = "AnskVarde";
        public const string Regel = "Regel";
        public const string Kommentar = "Kommentar";
        public const string ManuellIngang = "ManuellIngang";
        public const string ManuellIngangInkomstAr = "ManuellIngangInkomstAr";
        public const string ManuellIngangOmkBelopp = "ManuellIngangOmkBelopp";
        public const string ManuellIngangUtdUtrymme = "ManuellIngangUtdUtrymme";
        public const string ManuellIngangSkillnadsBelopp = "ManuellIngangSkillnadsBelopp";
        public const string AktivtFtg = "AktivtFtg";
    }
}
