namespace SkatteberakningMain {

    /// <summary>
    /// Handles the calculation of stiftelse
    /// </summary>
    public class Stiftelse_New : Stiftelse {
        /// <summary>
        /// Handles the inputdata for stiftelse
        /// </summary>
        Stiftelse_Indata_New indataNew;
        /// <summary>
        /// Handles the outputdata for  stiftelse
        /// </summary>
        Stiftelse_Utdata_New utdataNew;

        /// <summary>
        /// The constructor of the Stiftelse class
        /// </summary> 
        /// <param name="indata">inputdata sent to superclass</param>
        /// <param name="utdata">outputdata sent to superclass</param>
        public Stiftelse_New(Stiftelse_Indata_New indata, Stiftelse_Utdata_New utdata)
            : base(indata, utdata) {
                this.indataNew = indata;
                this.utdataNew = utdata;
                nextYear = true;
        }

       
        /// <summary>
        /// calculates the tax of the Stiftelse class
        /// </summary>
        public override void Compute() {
            
            // The steps run in a fixed order because later steps read outputs of earlier ones;
            // taxable income uses taxed income, capital income, pension fee and basic deduction,
            // so those four must be computed first.
            this.TaxeradInkomst();      //härleder taxerad inkomst           = NK - UU - 0.7*UUavskattat
            this.InkomstKap();          //härleder inkomst av kapital        = ktot
            this.PensionsAvgift();      //härleder total pensionsavgift      = egenavg2 + egenavgn2k1 +egenavgn2k3  
            this.GrundAvdrag();         //härleder grundavdrag               = grundavd
            this.SkattepliktigInkomst();//härleder skattepliktingInkomst      = taxeradInkomst - inkomstAvKapital - PensionsAvgift - grundAvdrag   
            // The state tax result is written straight into utdataNew.statligInkomstSkatt through
            // ref, so it must run after SkattepliktigInkomst has been set.
            this.StatligSkatt(utdataNew.SkattepliktigInkomst, ref this.utdataNew.statligInkomstSkatt);    //statlig inkomstskatt
            this.KommunalSkatt();       //kommunal skatt
            this.StatligSkattKap();     //härleder statlig skatt på kapitalinkomst
            this.BastaRegel();          //härleder beräkningsregeln som val för positivregeln i Syssm 4.0.0
            this.FastighetsSkatt();     //här leder fastighetsskatt
            this.BolagsSkatt();         //härleder bolagsskatt
            this.EgenAvgifter();        //härleder sociale avgifter
            this.AvkastningsSkatt();    //härleder ev. avkastningsskatt
            this.Moms();                //härleder moms
            this.ExpansionsmedelsSkatt();//av obeskattat/beskattat förändring obeskattat/beskattat
            this.UtlandskSkatt();       //beräknar skatten man ska betala på grund av reciprocitet (dubbelbeskattning)
            // Total taxes must be summed only after every single tax above is computed, and before
            // preliminary tax, interest and the remaining balance, which all work on that total.
            this.Skatter();             //härleder totala skatter som ska betalas
            this.PreliminarSkatt();     //hämtar preliminärskatt från indata
            this.KIRanta();             //härleder KI ränta som ska göras på differensen i skatt och betalda preliminärskatter
            this.OverskottsRantaEllerKvarSkatteAvgift();         //härleder kvarvarande, att betala eller till återbetalning.


        }

        /// <summary>
        /// Calculates and gets a tax value based on input data and a tax table.
        /// Sets the fastighetsSkatt field in the outputdata
        /// Formula is F = 0.005 I + 0.01 L + 0.017 V + 0.002 Vk + 0.0075 H + 0.00375 Hg + 0.01 T + 0.004 Ts +0.003 Ho + 0.0015 Ho L
        /// </summary>
        public override void FastighetsSkatt() {
            // The tax base is the plain sum of all fourteen property values and is stored apart
            // from the tax, so it carries no rate or rounding.
            this.utdataNew.summaTaxUnderlag = this.indataNew.industri 
                                            + this.indataNew.lokaler 
                                            + this.indataNew.vattenkraft 
                                            + this.indataNew.vindkraftverk 
                                            + this.indataNew.smahusFullAvgift 
                                            + this.indataNew.smahusHalvAvgift 
                                            + this.indataNew.tomtSmahusHusUnderUppforande 
                                            + this.indataNew.tomtHyreshusUnderUppforande 
                                            + this.indataNew.hyreshusFullAvgift 
                                            + this.indataNew.hyreshusHalvAvgift
                                            + this.indataNew.industriNy
                                            + this.indataNew.lokalerNy
                                            + this.indataNew.vattenkraftNy
                                            + this.indataNew.vindkraftverkNy;
            // Each property type is taxed at its own fixed rate and rounded down on its own before
            // summing, so the total can be a few units lower than rounding the whole sum once.
            // Example: 100 050 at 0.005 gives 500.25, which counts as 500. The new hydro power
            // type uses 0.028 while the older one uses 0.017.
            this.utdataNew.FastighetsSkatt =  CoreCommonTypes.CTMath.RoundDown(1,0.005     * this.indataNew.industri)                                            
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.01      * this.indataNew.lokaler)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.017     * this.indataNew.vattenkraft)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.002     * this.indataNew.vindkraftverk)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.0075    * this.indataNew.smahusFullAvgift)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.00375   * this.indataNew.smahusHalvAvgift)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.01      * this.indataNew.tomtSmahusHusUnderUppforande)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.004     * this.indataNew.tomtHyreshusUnderUppforande)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.003     * this.indataNew.hyreshusFullAvgift)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.0015    * this.indataNew.hyreshusHalvAvgift)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.005     * this.indataNew.industriNy)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.01      * this.indataNew.lokalerNy)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.028     * this.indataNew.vattenkraftNy)
                                            + CoreCommonTypes.CTMath.RoundDown(1,0.002     * this.indataNew.vindkraftverkNy);
        }


    }
}
