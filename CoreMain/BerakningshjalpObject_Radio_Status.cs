namespace CoreMain
{
    /// <summary>
    /// The two modes of a calculation help (MainCore.BerakningshjalpObject.RadioButtonStatus):
    /// FORMEL takes the sum from the formula, BEDOMNING sums the amount rows.
    /// </summary>
    public static class BerakningshjalpObject_Radio_Status
    {
        public const int BEDOMNING = 0;
        public const int FORMEL = 1;
    }
}
