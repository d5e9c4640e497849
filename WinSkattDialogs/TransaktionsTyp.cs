/*
 * Holds three fixed strings naming transaction kinds as shared constants.
 */
namespace WinSkattDialogs
{
    public class TransaktionsTyp
    {
        public const string KOP = "Köp";
        public const string SALJ = "Sälj";
        public const string SPLIT = "Split";
    }
}
