namespace WinSkattDialogs
{
    /// <summary>
    /// Text fields of the basic data form (form 3, P_FTGSBASUPPG) that the comparison with the
    /// client register reads and writes; the numbers are the ones the form itself uses.
    /// </summary>
    public static class FormXSNFICsDataItems
    {
        public const long HandlaggarID = 3000003;
        public const long Handlaggare = 3000002;
        public const long PersOrgNr = 3000004;
        public const long Name = 3000005;
        public const long CO = 3000006;
        public const long StreetAddress = 3000007;
        public const long postalCode = 3000008;
        public const long City = 3000009;
        public const long Country = 3000010;
        public const long TelephoneNo = 3000011;
        public const long CustomNo = 3000012;
        public const long Sate = 3000016;
        public const long DatumEnligtplan = 3000024;
        public const long DatumIndividuellt = 3000025;
        public const long Anstaendsdatum = 3000026;
        public const long DatumSRU = 3000027;
        public const long DatumPborjad = 3000028;
        public const long DatumKlar = 3000029;
        public const long DatumHosKlien = 3000030;
        public const long DatumUnders = 3000031;
        public const long DatumSkm = 3000032;
        public const long TelephoneNoArb = 3000033;
        public const long Signatory = 3000034;
        public const long Comment = 3000500;
    }

    /// <summary>
    /// Check boxes of the basic data form (form 3): the deferral choice, the status of the
    /// declaration (one box per status code: 32, 0, 1, 2, 4, 8) and "lämnas via SRU".
    /// </summary>
    public static class FormFNICsDataItems
    {
        public const long AnstndInget = 3000800;
        public const long AnstndEnlPlan = 3000801;
        public const long AnstndIndiv = 3000802;
        public const long StatusInteStartad = 3000803;
        public const long StatusPabor = 3000804;
        public const long StatusKlar = 3000805;
        public const long StatusHosKlient = 3000806;
        public const long StatusUndertecknad = 3000807;
        public const long StatusLamnadSKV = 3000808;
        public const long LamnasViaSRU = 3000906;
    }
}
