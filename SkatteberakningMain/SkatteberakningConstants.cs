namespace SkatteberakningMain
{
    public partial class Skatteberakning
    {
        /// <summary>
        /// Mode passed to Sum: 2 sums on the values already on the calculation form, without first
        /// copying them from the debiting form (see the aChoice != 2 tests in the Summering methods).
        /// </summary>
        public enum UpdateAlternative { Update = 2 }

        /// <summary>
        /// Form numbers of the returns, preliminary-tax forms and calculation forms that the
        /// source combo boxes are filled from.
        /// </summary>
        internal static class Blanketter
        {
            public const long INK1 = 102;
            public const long INK2 = 135;
            public const long INK3 = 190;
            public const long INK4 = 140;
            public const long N4301 = 415;
            public const long N4313 = 409;
            public const long N4313NY = 413;
            public const long N4314 = 410;
            public const long N4314NY = 418;
            public const long TAX = 900;
            public const long TAXNY = 910;
            public const long TAXAB = 905;
            public const long TAXNYAB = 915;
            public const long TAXSTIFTELSE = 920;
            public const long TAXSTIFTELSENY = 925;
            public const long TAXHB = 370;
            public const long TAXHBNY = 375;
        }

        /// <summary>
        /// Fields read and written by the source combo boxes: the year field of each
        /// preliminary-tax form and the field of each calculation form that stores the chosen source.
        /// </summary>
        internal static class Fields
        {
            public const long N4301UNIFIEDID = 415000050;
            public const long N4313UNIFIEDID = 409000001;
            public const long N4313NYUNIFIEDID = 413000001;
            public const long N4314UNIFIEDID = 410000001;
            public const long N4314NYUNIFIEDID = 418000001;
            public const long TAXFYSIKER_BLANKETTER = 900010037;
            public const long TAXNYFYSIKER_BLANKETTER = 910010037;
            public const long TAXAB_BLANKETTER = 905010003;
            public const long TAXNYAB_BLANKETTER = 915010003;
            public const long TAXSTIFTELSE_BLANKETTER = 920010003;
            public const long TAXSTIFTELSENY_BLANKETTER = 925010003;
            public const long TAXHB_BLANKETTER = 370000003;
            public const long TAXHBNY_BLANKETTER = 375000003;
        }
    }
}
