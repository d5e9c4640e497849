/*
 * Input record for a company's tax calculation. It extends Fysiker_Indata with a corporate tax
 * rate, several base amounts and a block of foreign-tax validation figures. The constructor sets
 * the rate and zeroes the bases, and every field stays public, so a caller can overwrite any of
 * them after construction.
 */
namespace SkatteberakningMain
{
    public class Aktiebolag_Indata : Fysiker_Indata
    {
        /// <summary>
        /// The rate is held as a fraction, not as a percent. For example, a base of 100 000
        /// multiplied by 0.263 gives 26 300.
        /// </summary>
        public double BOLAGSSKATT_PROCENT;

        /// <summary>
        /// Base amounts keyed by their numeric suffixes. The constructor starts each at zero, so a
        /// base that is never filled adds nothing.
        /// </summary>
        public double underlagAvkastningsSkatt270;
        public double underlagAvkastningsSkatt150;
        public double underlagPensionskostnader2426;
        public double underlagPensionskostnader2242;
        public double underlagPensionskostnader2139;
        public double underlagPensionskostnader1789;
        public double underlagBolagsSkatt;
        public double preliminarSkatt = 0;
        #region Validering
        /// <summary>
        /// The constructor does not set the utl fields, so each keeps the C# default of zero until
        /// assigned.
        /// </summary>
        public double utlSummaSkatt;
        public double utlStInkSkatt;
        public double utlAvkastskatt;
        public double utlSummaStInkSkatt;
        public double utlInkomst;
        public double utlTotInkomstForeAvdrag;
        public double utlSummaSparrbelopp;
        public double utlSkattAltSparrBelopp;
        public double utlSvenskSkattForeAvdrag;
        public double utlSvenskSkattEfterAvdrag;

        public double utlAvgarSkatteminskning;
        public double utlAterstar;
        public double utlSkatt;
        public double utlSkattCarryForward;
        public double utlSkattInkomstAr;
        public double utlSkatteMinskningCarryForward;
        public double utlSvenskSkattEfterAvrakning;
        public double utlManuellInmatning;
        #endregion
        public Aktiebolag_Indata()
        {
            BOLAGSSKATT_PROCENT = 0.263; //26,3%

            underlagAvkastningsSkatt270 = 0;
            underlagAvkastningsSkatt150 = 0;
            underlagPensionskostnader1789 = 0; //Okänd försäkringsgrupp
            underlagPensionskostnader2139 = 0; //Juridiska personer
            underlagPensionskostnader2242 = 0; //Enskild näringsidkare
            underlagPensionskostnader2426 = 0;
            underlagBolagsSkatt = 0;
            preliminarSkatt = 0;
        }
    }
}
