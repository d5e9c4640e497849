namespace SkatteberakningDialogs
{
    public partial class Avkastningsskatt
    {
        /// <summary>
        /// Where each calculation type keeps the two bases for yield tax: the debiting form of
        /// the type (instance 1) and its fields for the 30 % base (Avskasttningsskatt273) and the
        /// 15 % base (Avskastningsskatt15/Avskasttningsskatt152). These are the fields the
        /// Summering method of the type copies into the calculation.
        /// </summary>
        private static class SKF
        {
            /// <summary>Fysiker, form 931.</summary>
            public static class K10
            {
                public const long Blankettnummer = 931;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 931000026;
                public const long Avskastningsskatt15 = 931000025;
            }

            /// <summary>FysikerNY, form 933.</summary>
            public static class K12
            {
                public const long Blankettnummer = 933;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 933000026;
                public const long Avskastningsskatt15 = 933000025;
            }

            /// <summary>Aktiebolag, form 935.</summary>
            public static class K13
            {
                public const long Blankettnummer = 935;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 935000015;
                public const long Avskastningsskatt15 = 935000017;
            }

            /// <summary>AktiebolagNY, form 937.</summary>
            public static class K14
            {
                public const long Blankettnummer = 937;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 937000015;
                public const long Avskastningsskatt15 = 937000017;
            }

            /// <summary>Stiftelse, form 939.</summary>
            public static class K15
            {
                public const long Blankettnummer = 939;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 939000015;
                public const long Avskasttningsskatt152 = 939000017;
            }

            /// <summary>StiftelseNY, form 941.</summary>
            public static class K16
            {
                public const long Blankettnummer = 941;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 941000015;
                public const long Avskastningsskatt15 = 941000017;
            }

            /// <summary>Handelsbolag, form 370.</summary>
            public static class K5
            {
                public const long Blankettnummer = 370;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 370000010;
                public const long Avskastningsskatt15 = 370000011;
            }

            /// <summary>HandelsbolagNY, form 375.</summary>
            public static class K7
            {
                public const long Blankettnummer = 375;
                public const long Blankettinstans = 1;
                public const long Avskasttningsskatt273 = 375000010;
                public const long Avskastningsskatt152 = 375000011;
            }
        }
    }
}
