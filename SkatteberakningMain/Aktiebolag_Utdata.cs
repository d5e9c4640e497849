/*
 * Output record for a company: the Fysiker_Utdata result fields plus a bolagsSkatt amount, all
 * starting at zero.
 */
namespace SkatteberakningMain
{
    public class Aktiebolag_Utdata : Fysiker_Utdata
    {
        public double bolagsSkatt = 0;
        public Aktiebolag_Utdata()
        {
            bolagsSkatt = 0;
            reduktionByggnadsArbeten = 0;
        }
    }
}
