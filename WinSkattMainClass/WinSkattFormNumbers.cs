namespace WinSkattMainClass
{
    /// <summary>
    /// Form numbers under the names of the SRU/ELDA export check (OkToExportViaSRUELDA). Each
    /// name ends in the form number it stands for.
    /// </summary>
    public static class WinSkattForms
    {
        public const long M_115 = 115;
        public const long Foretagsbilaga_120 = 120;
        public const long K14_126 = 126;
        public const long BL_INK1_136 = 136;
        public const long BL_INK1_137 = 137;
        public const long BL_N3A_B_141 = 141;
        public const long BL_INK1_145 = 145;
        public const long BL_K4_180 = 180;
        public const long Blankett_2001_186 = 186;
        public const long BL_INK1bilaga_187 = 187;
        public const long BL_INK1bilaga_188 = 188;
        public const long Blankett_2003_189 = 189;
        public const long BL_K4_191 = 191;
        public const long BL_N3A_B_194 = 194;
        public const long L3A_195 = 195;
        public const long BL_K7_196 = 196;
        public const long BL_K9_197 = 197;
        public const long BL_K11_202 = 202;
        public const long BL_K10_203 = 203;
        public const long BL_K12_204 = 204;
        public const long BL_K10_205 = 205;
        public const long BL_3115_206 = 206;
        public const long BL_K10_R_207 = 207;
        public const long GM_4K10_209 = 209;
        public const long BL_K60_210 = 210;
        public const long Fastighetsbilaga_221_220 = 220;
        public const long N3A_E_225 = 225;
        public const long BL_Kb_227 = 227;
        public const long BL_N3A_B_235 = 235;
        public const long Fastighetsbilaga_221_240 = 240;
        public const long Blankett_2013_245 = 245;
        public const long I_226_250 = 250;
    }

    /// <summary>
    /// The forms an SIE file is imported into (DoImport), by form number: the balance and income
    /// sheets R2 (136), R3 (191) and R4 (141), NE (187), NEA (188) and BNE (647).
    /// </summary>
    public enum WinSkattFormWorksheetEnum : long
    {
        Deklaration2 = 136,
        StiftelseDeklaration = 191,
        Handelsbolagsdekl = 141,
        Inkomstdeklaration1 = 187,
        NEA = 188,
        KvittensBlankettNE = 647
    }

    /// <summary>
    /// The main forms (FormInfo.IsMainForm) the SIE import target must belong to: INK1 (102),
    /// INK2 (135), INK4 (140) and INK3 (190).
    /// </summary>
    public enum WinSkattMainFormEnum : long
    {
        Inkomstdeklaration1 = 102,
        Bolagsdeklaration = 135,
        Handelsbolagsdeklaration = 140,
        Stiftelsedeklaration = 190
    }

    /// <summary>
    /// The pages DoImport clears before an import: the first (form * 1000) and second
    /// (form * 1000 + 5) page of R2, R3 and R4, as the SRU check clears them.
    /// </summary>
    public enum WinSkattFormPageEnum : long
    {
        Deklaration2_1 = 136000,
        Deklaration_3 = 136005,
        st_dekl_ek_1 = 191000,
        Stiftelse_5 = 191005,
        ek_handelsbolag_1 = 141000,
        Handelsbolag_5 = 141005
    }

    /// <summary>
    /// The fields DoImport sets and compares: the sums of assets and of equity and liabilities of
    /// R2, NE and NEA (the ones the warning manager compares), and the NE page 1 box marked "X"
    /// when the file is an annual closing (a free number of its own, apart from the header slots
    /// 020/021 and the A/K pair NF_DELIGA_A/K).
    /// </summary>
    public enum WinSkattFormIDEnum : long
    {
        Deklaration2_TotalaTillgangar = 136000048,
        Deklaration2_TotaltEgetKapital_OchSkulder = 136000098,
        Inkomstdekalaration1_SumTillgagarper31december = 187000044,
        Inkomstdekalaration1_TotaltEgetkapitalSkulder = 187000104,
        NEA_SumTillgangarper31december = 188000044,
        NEA_TotaltEgetkapitalSkulder = 188000104,
        Inkomstdekaration1_Arsbokslut = 187000018
    }
}

namespace WinSkattModel
{
    /// <summary>
    /// The forms whose SRU import (FullImport) takes its own path: N3A_1 the rows of 4DU (145),
    /// which SRUImport4DU fills; N3A_2 the N3A form (196), whose codes SRUImportN3A also copies.
    /// </summary>
    public enum FormNumber : long
    {
        N3A_1 = 145,
        N3A_2 = 196
    }
}
