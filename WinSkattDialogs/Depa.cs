/*
 * Holds two fixed display strings about depots as shared constants.
 */
namespace WinSkattDialogs
{
    public class Depa
    {
        public const string VISAALLADEPAER = "Visa alla depåer";
        public const string VARDEPAPPERSDEPA = "Värdepappersdepå";
    }
}
