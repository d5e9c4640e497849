/*
 * Holds one set of inputs, rates and results for a tax calculation as public mutable fields, and
 * its constructor loads the start values in one pass. The constructor first sets fixed limits and
 * rates, then copies the rates into working fields and into matching fields prefixed sparad, then
 * derives a quartered set of rates suffixed UNG from the full ones, and last sets the person,
 * property, payment and result fields to their start values. Each derived value is worked out
 * once, during construction, so a later write to a base rate leaves its copies and quartered
 * values as they were. No other method is declared; other code reads and writes the fields
 * directly.
 */
namespace SkatteberakningMain
{
    public class Fysiker_Indata
    {
        /// <summary>
        /// The order of assignments here matters: each base rate must be set before the lines that
        /// copy or quarter it read it, because a field read before its assignment still holds 0.
        /// Fields not assigned here, such as SJUK_EN_KARENSDAG, pensionskod, reduktionGava and the
        /// rate fields at the end of the class, keep the language defaults of 0, false or null.
        /// </summary>
        public Fysiker_Indata()
        {
            // Each INKL_GRUNDAVDRAG limit set below is its plain counterpart plus 12900 (414000 -
            // 401100 and 587200 - 574300), so changing one value of a pair without the other
            // changes that gap.
            BRYTPUNKT = 401100;
            BRYTPUNKT_HIGH = 574300;
            // These two rates are stored as fractions (0.2 and 0.25), unlike the sjukforsakring,
            // lone and avgift rates further down, which are stored as percent figures such as 5.11
            // or 24.26; a caller must know which scale a field uses before multiplying an amount
            // by it.
            INKOMST_PROCENT = 0.2;
            INKOMST_PROCENT_HIGH = 0.25;
            BRYTPUNKT_INKL_GRUNDAVDRAG = 414000;
            BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG = 587200;
            BASBELOPP_VIKT = 0.98;
            GRUNDAVDRAG_BAS_VIKT = 0.423;
            GRUNDAVDRAG_PENSIONARS_VIKT = 0.665;
            KOD_11_13_VIKT = 1.5749;
            KOD_21_23_VIKT = 1.3969;
            HUNDRA_AVRUNDNING = 49.99999;
            // STATSLANERANTA, KAPSKATT, FORMOGENHETS_PROCENT and EXPANSIONSMEDEL_PROCENT are
            // fractions too, so KAPSKATT applied to 1000 gives 300 with no division by 100.
            STATSLANERANTA = 0.0165;
            KAPSKATT = 0.3;
            FORMOGENHETS_PROCENT = 0.015;
            EXPANSIONSMEDEL_PROCENT = 0.263;
            BRYTPUNKT_TAX_AR_MINUS_4 = 328800;
            BRYTPUNKT_TAX_AR_MINUS_3 = 367600;
            BRYTPUNKT_TAX_AR_MINUS_2 = 372100;
            BRYTPUNKT_TAX_AR_MINUS_1 = 383000;
            BASBELOPP = 44000;
            INKOMSTBASBELOPP = 54600;
            // The year fields are held as strings, not numbers, so any comparison with another
            // year is a text comparison unless the value is parsed first.
            PENSIONARSAR = "1947";
            PENSIONARSAR_GAMLA_SYSTEMET = "1937";
            BESKATTNINGSAR = "2012";
            PENSIONSAVGIFT = 0.07;
            // From here the health and fee rates are percent figures, not fractions: applying one
            // to an amount needs a division by 100, so 5.11 on 1000 gives 51.1, not 5110.
            MAX_SJUKFORSAKRINGS_PROCENT_NY = 5.11;
            SJUKFORSAKRINGS_PROCENT_NY = 5.11;
            // SJUKFORSAKRINGS_PROCENT_UNG_NY receives the full rate here so that the quartering
            // step below can read it back from the same field; without this assignment that step
            // would start from 0 and store 0.
            SJUKFORSAKRINGS_PROCENT_UNG_NY = 5.11;
            SJUK_FJORTON_KARENSDAGAR = 5.03;
            SJUK_TRETTIO_KARENSDAGAR_NY = 3.64;
            SJUK_SEXTIO_KARENSDAGAR = 3.47;
            SJUK_NITTIO_KARENSDAGAR = 3.39;
            // The fields without the NY suffix form a second rate set (6.78, 6.74, 5.95) kept
            // beside the NY set; the two sets are copied and quartered separately below.
            MAX_SJUKFORSAKRINGS_PROCENT = 6.78;
            SJUKFORSAKRINGS_PROCENT = 6.78;
            SJUK_TRE_KARENSDAGAR = 6.74;
            SJUK_TRETTIO_KARENSDAGAR = 5.95;
            LONESKATTS_PROCENT = 24.26;
            // LOWER_LONESKATTS_PROCENT starts at 0, so its quartered UNG value below is also 0.
            LOWER_LONESKATTS_PROCENT = 0.0;
            ARBETSSKADE_PROCENT = 0.30;
            LONEAVGIFT_PROCENT = 9.21;
            ARBETSMARKNADSAVGIFT_PROCENT = 0.37;
            EFTERLEVANDE_PROCENT = 1.17;
            ALDER_PROCENT = 10.21;
            FORALDRAFORSAKRING_PROCENT = 2.6;
            // Working rates start equal to their base constants; they are separate double fields,
            // so a later write to either one leaves the other unchanged.
            sjukforsakringsProcent_NY = SJUKFORSAKRINGS_PROCENT_NY;
            arbetsSkadeProcent = ARBETSSKADE_PROCENT;
            arbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;
            loneAvgiftsProcent = LONEAVGIFT_PROCENT;
            efterlevandeProcent = EFTERLEVANDE_PROCENT;
            aldersProcent = ALDER_PROCENT;
            foraldraForsakringsProcent = FORALDRAFORSAKRING_PROCENT;
            // The sparad fields take a second copy of the same constants, so right after
            // construction each sparad value equals its working value; nothing in this class keeps
            // the two in step afterwards.
            sparadEfterlevandeProcent = EFTERLEVANDE_PROCENT;
            sparadAldersProcent = ALDER_PROCENT;
            sparadForaldraForsakringsProcent = FORALDRAFORSAKRING_PROCENT;
            sparadSjukforsakringsProcent_NY = SJUKFORSAKRINGS_PROCENT_NY;
            sparadSjukforsakringsProcent = SJUKFORSAKRINGS_PROCENT;
            sparadArbetsSkadeProcent = ARBETSSKADE_PROCENT;
            sparadArbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;
            sparadLoneAvgiftsProcent = LONEAVGIFT_PROCENT;
            // Each UNG value below is a base rate times 0.25, passed with 2 to
            // CTMath.RoundDecimalsDown; here 5.11 * 0.25 = 1.2775, which a round-down to two
            // decimals would make 1.27. These lines run after every base rate is set, since each
            // reads one.
            MAX_SJUKFORSAKRINGS_PROCENT_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, MAX_SJUKFORSAKRINGS_PROCENT_NY * 0.25);
            // This line reads and overwrites the same field: it takes the 5.11 set earlier,
            // quarters it to 1.2775 before rounding, and stores the result back, so running the
            // line a second time would quarter the already quartered rate again.
            SJUKFORSAKRINGS_PROCENT_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUKFORSAKRINGS_PROCENT_UNG_NY * 0.25);
            SJUK_FJORTON_KARENSDAGAR_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_FJORTON_KARENSDAGAR * 0.25);
            SJUK_TRETTIO_KARENSDAGAR_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_TRETTIO_KARENSDAGAR_NY * 0.25);
            SJUK_SEXTIO_KARENSDAGAR_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_SEXTIO_KARENSDAGAR * 0.25);
            SJUK_NITTIO_KARENSDAGAR_UNG_NY = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_NITTIO_KARENSDAGAR * 0.25);
            // The non-NY rates are quartered the same way, for example 6.74 * 0.25 = 1.685 and
            // 5.95 * 0.25 = 1.4875 before rounding.
            SJUK_TRE_KARENSDAGAR_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_TRE_KARENSDAGAR * 0.25);
            SJUK_TRETTIO_KARENSDAGAR_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, SJUK_TRETTIO_KARENSDAGAR * 0.25);
            // 24.26 * 0.25 = 6.065 before rounding; the LOWER rate on the next line stays 0
            // because 0 * 0.25 is 0.
            LONESKATTS_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, LONESKATTS_PROCENT * 0.25);
            LOWER_LONESKATTS_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, LOWER_LONESKATTS_PROCENT * 0.25);
            MAX_SJUKFORSAKRINGS_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, MAX_SJUKFORSAKRINGS_PROCENT * 0.25);
            // Derived from MAX_SJUKFORSAKRINGS_PROCENT like the line above, giving the same 6.78 *
            // 0.25 = 1.695 before rounding.
            SJUKFORSAKRINGS_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, MAX_SJUKFORSAKRINGS_PROCENT * 0.25);
            ARBETSSKADE_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, ARBETSSKADE_PROCENT * 0.25);
            LONEAVGIFT_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, LONEAVGIFT_PROCENT * 0.25);
            ARBETSMARKNADSAVGIFT_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, ARBETSMARKNADSAVGIFT_PROCENT * 0.25);
            EFTERLEVANDE_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, EFTERLEVANDE_PROCENT * 0.25);
            // ALDER_PROCENT_UNG is copied without quartering, so it starts at the full 10.21 while
            // every other UNG rate set in this block is a quarter of its base.
            ALDER_PROCENT_UNG = ALDER_PROCENT;
            FORALDRAFORSAKRING_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, FORALDRAFORSAKRING_PROCENT * 0.25);
            // Working and sparad UNG rates are copied only after all UNG values are derived, so
            // they pick up the rounded quarter figures rather than the full base rates; moving
            // these copies above the derivations would give them 0 or the unquartered value.
            sjukforsakringsProcent_Ung_NY = SJUKFORSAKRINGS_PROCENT_UNG_NY;
            sjukforsakringsProcent_Ung = SJUKFORSAKRINGS_PROCENT_UNG;
            arbetsSkadeProcent_Ung = ARBETSSKADE_PROCENT_UNG;
            arbetsmarknadsAvgiftsProcent_Ung = ARBETSMARKNADSAVGIFT_PROCENT_UNG;
            loneAvgiftsProcent_Ung = LONEAVGIFT_PROCENT_UNG;
            efterlevandeProcent_Ung = EFTERLEVANDE_PROCENT_UNG;
            aldersProcent_Ung = ALDER_PROCENT_UNG;
            foraldraForsakringsProcent_Ung = FORALDRAFORSAKRING_PROCENT_UNG;
            sparadEfterlevandeProcent_Ung = EFTERLEVANDE_PROCENT_UNG;
            sparadAldersProcent_Ung = ALDER_PROCENT_UNG;
            sparadForaldraForsakringsProcent_Ung = FORALDRAFORSAKRING_PROCENT_UNG;
            sparadSjukforsakringsProcent_Ung_NY = SJUKFORSAKRINGS_PROCENT_UNG_NY;
            sparadSjukforsakringsProcent_Ung = SJUKFORSAKRINGS_PROCENT_UNG;
            sparadArbetsSkadeProcent_Ung = ARBETSSKADE_PROCENT_UNG;
            sparadArbetsmarknadsAvgiftsProcent_Ung = ARBETSMARKNADSAVGIFT_PROCENT_UNG;
            sparadLoneAvgiftsProcent_Ung = LONEAVGIFT_PROCENT_UNG;
            // Text fields for the person start as empty strings rather than null, so string
            // methods can be called on them before any input is loaded.
            namn = "";
            pNr = "";
            streetAdress = "";
            postAdress = "";
            // manaderISverige starts at 12 and singel at true, unlike most inputs, which start at
            // 0 or false; code that reads them without setting them gets these values.
            manaderISverige = 12;
            ersattningarFranSELVATO = 0;
            erhallenPension = 0;
            singel = true;
            dodsbo = false;
            dodsbo1991EllerTidigare = false;
            // medlemISvenskaKyrkan starts true, so forsamlingsSkatteSats below applies by default
            // until the flag is cleared, if the calculating code uses the flag that way.
            medlemISvenskaKyrkan = true;
            kommun = "";
            forsamling = "";
            lkfKod = "";

            // These local rates are percent figures like the health rates (31.0 means 31 per
            // hundred); begravningsSkatteSats starts at 0.0, so any amount computed from it is 0
            // until it is set.
            kommunalSkatteSats = 31.0;
            forsamlingsSkatteSats = 1.00;
            begravningsSkatteSats = 0.0;

            inkomstTjanst = 0;

            aktivNVH = 0;
            passivNVH = 0;
            aktivNVHiHB = 0;

            allmannaAvdrag = 0;
            beskattningsbarInkomstKap = 0.0;

            aldersPension = false;
            utlandskNyckelperson = false;
            inflyttadJanuariBeskAr = false;

            underlagNyckelPerson = 0;
            privatPensionForsakring = 0;
            kod120 = 0;

            preliminarASkatt = 0;
            preliminarFSkatt = 0;
            preliminarKSkatt = 0;

            tillgodofordRedHUS = 0;
            jamstalldhetsBonus = 0;

            smahusFullSkatt = 0;
            smahusHalvSkatt = 0;
            hyreshusFullSkatt = 0;
            hyreshusHalvSkatt = 0;

            industri = 0;
            lokaler = 0;
            elproduktionsenhet = 0;
            vattenkraft = 0;
            vindkraftverk = 0;

            smahusFullAvgift = 0;
            smahusHalvAvgift = 0;
            tomtSmahusHusUnderUppforande = 0;
            tomtHyreshusUnderUppforande = 0;
            hyreshusFullAvgift = 0;
            hyreshusHalvAvgift = 0;

            industriNy = 0;
            lokalerNy = 0;
            vattenkraftNy = 0;
            vindkraftverkNy = 0;

            uppdragsBeloppINVH = 0;
            sjukpenningIAktivNVH = 0;
            sjukpenningIPassivNVH = 0;
            annatForvarvsArbete = 0;
            underlagPensionsPremieSkatt = 0;
            underlagPensionskostnader = 0;
            inkomstUtanSjukpenning = 0;

            // karensdagar_NY starts at 7, while the separate karensdagar_1 to karensdagar_90
            // amounts further down all start at 0.
            karensdagar_NY = 7;

            stodOmradesProcent = 0;
            underlagForetagsStod = 0;
            ingaEgenAvgifter = false;
            helAldersPension = false;
            fortidsPension = false;
            avliditUnderAret = false;
            useEgnaKommSkatter = false;
            erhallenYrkesskadelivranta = 0;
            under1000kr = 0;
            sjukforsakringsProcent_NY = SJUKFORSAKRINGS_PROCENT_NY;
            arbetsSkadeProcent = ARBETSSKADE_PROCENT;
            arbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;
            loneAvgiftsProcent = LONEAVGIFT_PROCENT;

            nedsGenerellDelagare = 0;
            nedsGenerellDelagareHB = 0;
            // raknarGenerellNedsAuto starts true while the related reduction amounts on the
            // neighbouring lines start at 0.
            raknarGenerellNedsAuto = true;
            nedsGenerellSjalvSumma = 0;
            nedsStodomradeArbAvg = 0;
            nedsStodomradeEgenavg = 0;
            sparadSjukforsakringsProcent_NY = SJUKFORSAKRINGS_PROCENT_NY;
            sparadSjukforsakringsProcent = SJUKFORSAKRINGS_PROCENT;
            sparadArbetsSkadeProcent = ARBETSSKADE_PROCENT;
            sparadArbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;
            sparadLoneAvgiftsProcent = LONEAVGIFT_PROCENT;


            karensdagar_1 = 0;
            karensdagar_7 = 0;
            karensdagar_14 = 0;
            karensdagar_30 = 0;
            karensdagar_60 = 0;
            karensdagar_90 = 0;

            UBmoms = 0;
            IBmoms = 0;
            ackInk1 = 0;
            ackInk2 = 0;
            ackInk3 = 0;
            ackInk4 = 0;
            ackInk5 = 0;
            ackInk6 = 0;
            ackInk7 = 0;
            ackInk8 = 0;
            ackInk9 = 0;

            fordelningsAr = 0;
            framtidaFordelningsAr = 0;
            inkomstAttFordela = 0;

            betaltSenastFeb10 = 0;
            betaltSenastMaj03 = 0;
            betaltSenastJun30 = 0;
            saldoPaSkattekonto = 0;
            okningExpansionsmedel = 0;
            minskningExpansionsmedel = 0;

            utlForvarsInk = 0;
            utlKapitalInk = 0;
            utlBetKapitalSkatt = 0;
            utlBetOvrigSkatt = 0;
            // utlMetodCredit starts true; every other foreign-income field here is an amount
            // starting at 0.
            utlMetodCredit = true;
            utlManBeloppOvrigSkatt = 0;
            utlManBeloppKapitalSkatt = 0;
            utlManBeloppAvkastningsSkatt = 0;

            specInkomstTjanst = 0;
            specToFArbete = 0;
            specTjansteresor = 0;
            specTillfalligtArbete = 0;
            specOvrigaUtgifter = 0;

            statligSkatt20Underlag = 0;
            statligSkatt20Skatt = 0;
            statligSkatt25Underlag = 0;
            statligSkatt25Skatt = 0;

            underlagRiskKapital = 0;
            underlagByggnadsArbeten = 0;
            // antalVardeEnheterFastighetsAvgift starts at 1 rather than 0, so a product with it
            // keeps the other factor unchanged until it is set; energifonster likewise starts true
            // while biouppvarmingsystem starts false.
            antalVardeEnheterFastighetsAvgift = 1;
            underlagFastighetsSkatt = 0;
            helEllerHalvFastighetSkatt = 0;
            underlagInstallation = 0;
            energifonster = true;
            biouppvarmingsystem = false;
            underlagJobbSkatteavdrag = 0;
            prelReduktionROTRUT = 0;
            reduktionSarskild = 0;

            underlagAvkastningsSkatt_15 = 0;
            underlagAvkastningsSkatt_27 = 0;

            forseningsAvgift = 0;
            kiRanta = 0;
            Gd = false;
            // manuelTransfer starts true while Gd, mainFormIsFD and getFromPreliminar start false.
            manuelTransfer = true;
            mainFormIsFD = false;

            getFromPreliminar = false;

            // The result fields, the sambo set and the six numbered sets of kommunalSkatt,
            // statligInkomstSkatt, statligSkattKap, skattepliktigInkomst and inkomstKap are all
            // set to 0 here; each numbered set shares one trailing digit from 1 to 6.
            kommunalInkomstSkatt = 0;
            kyrkoavgift = 0;
            begravningsavgift = 0;
            samboKommunalSkatt = 0;
            samboStatligInkomstSkatt = 0;
            samboStatligSkattKap = 0;
            samboSkattepliktigInkomst = 0;
            samboInkomstKap = 0;
            kommunalSkatt1 = 0;
            statligInkomstSkatt1 = 0;
            statligSkattKap1 = 0;
            skattepliktigInkomst1 = 0;
            inkomstKap1 = 0;
            kommunalSkatt2 = 0;
            statligInkomstSkatt2 = 0;
            statligSkattKap2 = 0;
            skattepliktigInkomst2 = 0;
            inkomstKap2 = 0;
            kommunalSkatt3 = 0;
            statligInkomstSkatt3 = 0;
            statligSkattKap3 = 0;
            skattepliktigInkomst3 = 0;
            inkomstKap3 = 0;
            kommunalSkatt4 = 0;
            statligInkomstSkatt4 = 0;
            statligSkattKap4 = 0;
            skattepliktigInkomst4 = 0;
            inkomstKap4 = 0;
            kommunalSkatt5 = 0;
            statligInkomstSkatt5 = 0;
            statligSkattKap5 = 0;
            skattepliktigInkomst5 = 0;
            inkomstKap5 = 0;
            kommunalSkatt6 = 0;
            statligInkomstSkatt6 = 0;
            statligSkattKap6 = 0;
            skattepliktigInkomst6 = 0;
            inkomstKap6 = 0;

            // kiRantaBasRantaDatum starts as an eight-digit string while the changed, decision and
            // payment date strings start empty, so code that parses them must handle an empty
            // value.
            kiRantaBasRantaDatum = "20130212";
            kiRantaBasRantaDatumAndrat = "";
            kiRantaBeslutsDatum = "";
            kiRantaBetalningDatum = "";
            // kiRantaBasRanta starts at 1.25 with kiRantaBasRantaAndrat and kiRantaBeraknad at 0
            // and kiRantaAutoCalculate false.
            kiRantaBasRanta = 1.25;
            kiRantaBasRantaAndrat = 0;
            kiRantaBeraknad = 0;
            kiRantaAutoCalculate = false;

            // Of the sjo flags only sjoIsNarfart and sjoIsHelaAret start true; sjoAntaldagar and
            // the two sjo amounts start at 0.
            sjoIsSjoinkomst = false;
            sjoIsNarfart = true;
            sjoIsHelaAret = true;
            sjoAntaldagar = 0;
            sjoSjoinkomstAvdrag = 0;
            sjoSjoinkomstReduktion = 0;

            inkomstAnstallning = 0;
            avgarAnstallning = 0;
            isHamtaEjAvgarAnstallning = false;
            underlagPensionAnstallning = 0;

            inkomstAnnatForvarv = 0;
            avgarAnnatForvarv = 0;
            isHamtaEjAvgarAnnatForvarv = false;
            underlagPensionAnnatForvarv = 0;

            MarginalskattBeraknaTjanst = 0;
        }

        /// <summary>
        /// Limits and base amounts here are long, so they hold whole numbers only; assigning a
        /// double result to one needs an explicit cast, which drops the fraction toward zero.
        /// </summary>
        public long BRYTPUNKT_TAX_AR_MINUS_4;
        public long BRYTPUNKT_TAX_AR_MINUS_3;
        public long BRYTPUNKT_TAX_AR_MINUS_2;
        public long BRYTPUNKT_TAX_AR_MINUS_1;
        public long BASBELOPP;
        public long INKOMSTBASBELOPP;
        public long BRYTPUNKT_HIGH;
        public long BRYTPUNKT;
        public long BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG;
        public long BRYTPUNKT_INKL_GRUNDAVDRAG;
        /// <summary>
        /// Weights and rates from here on are double, so products of them carry floating-point
        /// error; 5.11 * 0.25, for example, need not come out as exactly 1.2775.
        /// </summary>
        public double BASBELOPP_VIKT;
        public double GRUNDAVDRAG_BAS_VIKT;
        public double GRUNDAVDRAG_PENSIONARS_VIKT;
        public double KOD_11_13_VIKT;
        public double KOD_21_23_VIKT;
        public double HUNDRA_AVRUNDNING;
        public double STATSLANERANTA;
        public double KAPSKATT;
        public double FORMOGENHETS_PROCENT;
        public double INKOMST_PROCENT;
        public double INKOMST_PROCENT_HIGH;
        public double EXPANSIONSMEDEL_PROCENT;
        /// <summary>
        /// Year fields are strings, unlike the numeric limits above.
        /// </summary>
        public string PENSIONARSAR;
        public string PENSIONARSAR_GAMLA_SYSTEMET;
        public string BESKATTNINGSAR;
        public double PENSIONSAVGIFT;
        /// <summary>
        /// The NY rate set; the constructor sets these from literal percent figures and then
        /// derives the UNG_NY fields from them.
        /// </summary>
        public double MAX_SJUKFORSAKRINGS_PROCENT_NY;
        public double SJUKFORSAKRINGS_PROCENT_NY;
        public double SJUK_FJORTON_KARENSDAGAR;
        public double SJUK_TRETTIO_KARENSDAGAR_NY;
        public double SJUK_SEXTIO_KARENSDAGAR;
        public double SJUK_NITTIO_KARENSDAGAR;
        /// <summary>
        /// SJUK_EN_KARENSDAG gets no constructor value and stays 0 unless a caller sets it.
        /// </summary>
        public double SJUK_EN_KARENSDAG;
        public double SJUK_TRE_KARENSDAGAR;
        public double SJUK_TRETTIO_KARENSDAGAR;
        public double LONESKATTS_PROCENT;
        public double LOWER_LONESKATTS_PROCENT;
        public double SJUKFORSAKRINGS_PROCENT;
        public double MAX_SJUKFORSAKRINGS_PROCENT;
        public double ARBETSSKADE_PROCENT;
        public double ARBETSMARKNADSAVGIFT_PROCENT;
        public double LONEAVGIFT_PROCENT;
        public double EFTERLEVANDE_PROCENT;
        public double ALDER_PROCENT;
        public double FORALDRAFORSAKRING_PROCENT;
        /// <summary>
        /// Quartered non-NY rates, each worked out once from its base in the constructor; changing
        /// the base later leaves these as they are.
        /// </summary>
        public double SJUK_TRE_KARENSDAGAR_UNG;
        public double SJUK_TRETTIO_KARENSDAGAR_UNG;
        public double LONESKATTS_PROCENT_UNG;
        public double LOWER_LONESKATTS_PROCENT_UNG;
        /// <summary>
        /// Quartered NY rates; they hold the rounded quarter of their base only as of construction.
        /// </summary>
        public double MAX_SJUKFORSAKRINGS_PROCENT_UNG_NY;
        public double SJUKFORSAKRINGS_PROCENT_UNG_NY;
        /// <summary>
        /// SJUK_EN_KARENSDAG_UNG_NY and SJUK_SJU_KARENSDAGAR_UNG_NY are not derived in the
        /// constructor, unlike their neighbours, and start at 0.
        /// </summary>
        public double SJUK_EN_KARENSDAG_UNG_NY;
        public double SJUK_SJU_KARENSDAGAR_UNG_NY;
        public double SJUK_FJORTON_KARENSDAGAR_UNG_NY;
        public double SJUK_TRETTIO_KARENSDAGAR_UNG_NY;
        public double SJUK_SEXTIO_KARENSDAGAR_UNG_NY;
        public double SJUK_NITTIO_KARENSDAGAR_UNG_NY;
        public double MAX_SJUKFORSAKRINGS_PROCENT_UNG;
        public double SJUKFORSAKRINGS_PROCENT_UNG;
        public double ARBETSSKADE_PROCENT_UNG;
        public double ARBETSMARKNADSAVGIFT_PROCENT_UNG;
        public double LONEAVGIFT_PROCENT_UNG;
        public double EFTERLEVANDE_PROCENT_UNG;
        /// <summary>
        /// ALDER_PROCENT_UNG holds the full ALDER_PROCENT rather than a quarter of it.
        /// </summary>
        public double ALDER_PROCENT_UNG;
        public double FORALDRAFORSAKRING_PROCENT_UNG;

        /// <summary>
        /// Person text fields start as empty strings.
        /// </summary>
        public string namn;
        public string pNr;
        public string streetAdress;
        public string postAdress;

        public double manaderISverige;
        public double ersattningarFranSELVATO;
        /// <summary>
        /// pensionskod gets no constructor value and starts at 0.
        /// </summary>
        public double pensionskod;
        public double erhallenPension;
        public bool singel;
        public bool dodsbo;
        public bool dodsbo1991EllerTidigare;
        public bool medlemISvenskaKyrkan;

        public string kommun;
        public string forsamling;
        public string lkfKod;

        public double kommunalSkatteSats;
        public double forsamlingsSkatteSats;
        public double begravningsSkatteSats;

        public double inkomstTjanst;

        public double aktivNVH;
        public double passivNVH;
        public double aktivNVHiHB;

        public double allmannaAvdrag;
        public double beskattningsbarInkomstKap;

        public bool aldersPension;
        public bool utlandskNyckelperson;
        public bool inflyttadJanuariBeskAr;
        /// <summary>
        /// grundavdragStodomradeA and transportVerksamhet get no constructor value and start false,
        /// as does delagareHB_EnkeltBolag further down.
        /// </summary>
        public bool grundavdragStodomradeA;
        public bool transportVerksamhet;

        public double underlagNyckelPerson;
        public double privatPensionForsakring;
        public double uppdragsBeloppINVH;
        /// <summary>
        /// uppskovsBeloppIAktivNVH gets no constructor value and starts at 0.
        /// </summary>
        public double uppskovsBeloppIAktivNVH;
        public double sjukpenningIAktivNVH;
        public double sjukpenningIPassivNVH;
        public double annatForvarvsArbete;
        public double underlagPensionsPremieSkatt;
        public double underlagPensionskostnader;
        public double inkomstUtanSjukpenning;

        public double karensdagar_NY;

        public double stodOmradesProcent;
        public double underlagForetagsStod;
        public bool ingaEgenAvgifter;
        public bool helAldersPension;
        public bool fortidsPension;
        public bool avliditUnderAret;
        public bool useEgnaKommSkatter;
        public double erhallenYrkesskadelivranta;
        public double under1000kr;
        /// <summary>
        /// Working rates on the NY and non-NY sets; each starts equal to its constant and can be
        /// overwritten independently of it.
        /// </summary>
        public double sjukforsakringsProcent_NY;
        public double arbetsSkadeProcent;
        public double arbetsmarknadsAvgiftsProcent;
        public double loneAvgiftsProcent;

        public double nedsGenerellDelagare;
        public double nedsGenerellDelagareHB;
        public bool raknarGenerellNedsAuto;
        public double nedsGenerellSjalvSumma;
        public double nedsStodomradeArbAvg;
        public double nedsStodomradeEgenavg;
        public bool delagareHB_EnkeltBolag;

        /// <summary>
        /// These three working rates are set only once in the constructor, from their constants,
        /// before the UNG block.
        /// </summary>
        public double efterlevandeProcent;
        public double aldersProcent;
        public double foraldraForsakringsProcent;
        /// <summary>
        /// The sparad fields mirror the working rates as of construction only; writes to either
        /// side are not copied to the other.
        /// </summary>
        public double sparadSjukforsakringsProcent_NY;
        public double sparadSjukforsakringsProcent;
        public double sparadArbetsSkadeProcent;
        public double sparadArbetsmarknadsAvgiftsProcent;
        public double sparadLoneAvgiftsProcent;
        public double sparadEfterlevandeProcent;
        public double sparadAldersProcent;
        public double sparadForaldraForsakringsProcent;

        /// <summary>
        /// Separate amounts per karensdagar value, each starting at 0, independent of
        /// karensdagar_NY.
        /// </summary>
        public double karensdagar_1;
        public double karensdagar_7;
        public double karensdagar_14;
        public double karensdagar_30;
        public double karensdagar_60;
        public double karensdagar_90;

        /// <summary>
        /// Working UNG rates start at the rounded quarter values, except aldersProcent_Ung, which
        /// starts at the full 10.21.
        /// </summary>
        public double sjukforsakringsProcent_Ung_NY;
        public double sjukforsakringsProcent_Ung;
        public double arbetsSkadeProcent_Ung;
        public double arbetsmarknadsAvgiftsProcent_Ung;
        public double loneAvgiftsProcent_Ung;
        public double efterlevandeProcent_Ung;
        public double aldersProcent_Ung;
        public double foraldraForsakringsProcent_Ung;

        /// <summary>
        /// Saved UNG rates start equal to the working UNG rates above.
        /// </summary>
        public double sparadSjukforsakringsProcent_Ung_NY;
        public double sparadSjukforsakringsProcent_Ung;
        public double sparadArbetsSkadeProcent_Ung;
        public double sparadArbetsmarknadsAvgiftsProcent_Ung;
        public double sparadLoneAvgiftsProcent_Ung;
        public double sparadEfterlevandeProcent_Ung;
        public double sparadAldersProcent_Ung;
        public double sparadForaldraForsakringsProcent_Ung;

        public double preliminarASkatt;
        public double preliminarFSkatt;
        public double preliminarKSkatt;

        public double tillgodofordRedHUS;
        public double jamstalldhetsBonus;

        public double UBmoms;
        public double IBmoms;
        /// <summary>
        /// Nine separate ackInk amounts rather than an array, so code that walks them must name
        /// each field.
        /// </summary>
        public double ackInk1;
        public double ackInk2;
        public double ackInk3;
        public double ackInk4;
        public double ackInk5;
        public double ackInk6;
        public double ackInk7;
        public double ackInk8;
        public double ackInk9;
        public double fordelningsAr;
        public double framtidaFordelningsAr;
        public double inkomstAttFordela;

        public double smahusFullSkatt;
        public double smahusHalvSkatt;
        public double hyreshusFullSkatt;
        public double hyreshusHalvSkatt;
        public double industri;
        public double lokaler;
        public double elproduktionsenhet;
        public double vattenkraft;
        /// <summary>
        /// vattenkraft221 gets no constructor value and starts at 0, unlike the other property
        /// fields, which are set explicitly.
        /// </summary>
        public double vattenkraft221;
        public double vindkraftverk;

        public double smahusFullAvgift;
        public double smahusHalvAvgift;
        public double tomtSmahusHusUnderUppforande;
        public double hyreshusFullAvgift;
        public double hyreshusHalvAvgift;
        public double industriNy;
        public double lokalerNy;
        public double vattenkraftNy;
        public double vindkraftverkNy;
        /// <summary>
        /// tomtHyreshusUnderUppforande is declared after the Ny fields but is set to 0 in the
        /// constructor alongside the other avgift fields.
        /// </summary>
        public double tomtHyreshusUnderUppforande;

        public double betaltSenastFeb10;
        public double betaltSenastMaj03;
        public double betaltSenastJun30;
        public double saldoPaSkattekonto;
        public double okningExpansionsmedel;
        public double minskningExpansionsmedel;

        public double inkomstAnstallning;
        public double avgarAnstallning;
        public bool isHamtaEjAvgarAnstallning;
        public double underlagPensionAnstallning;
        public double inkomstAnnatForvarv;
        public double avgarAnnatForvarv;
        public bool isHamtaEjAvgarAnnatForvarv;
        public double underlagPensionAnnatForvarv;
        public double kod120;

        /// <summary>
        /// MarginalskattBeraknaTjanst is the last field the constructor sets; it starts at 0.
        /// </summary>
        public double MarginalskattBeraknaTjanst;

        public double utlForvarsInk;
        public double utlKapitalInk;
        public double utlBetKapitalSkatt;
        public double utlBetOvrigSkatt;
        public bool utlMetodCredit;
        public double utlManBeloppOvrigSkatt;
        public double utlManBeloppKapitalSkatt;
        public double utlManBeloppAvkastningsSkatt;

        public double specInkomstTjanst;
        public double specToFArbete;
        public double specTjansteresor;
        public double specTillfalligtArbete;
        public double specOvrigaUtgifter;

        public double statligSkatt20Underlag;
        public double statligSkatt20Skatt;
        public double statligSkatt25Underlag;
        public double statligSkatt25Skatt;

        public double underlagRiskKapital;
        public double underlagByggnadsArbeten;
        /// <summary>
        /// Starts at 1, not 0; see the constructor.
        /// </summary>
        public double antalVardeEnheterFastighetsAvgift;
        public double underlagFastighetsSkatt;
        public double helEllerHalvFastighetSkatt;
        public double underlagInstallation;
        public bool energifonster;
        public bool biouppvarmingsystem;
        public double underlagJobbSkatteavdrag;
        public double prelReduktionROTRUT;
        public double reduktionSarskild;
        /// <summary>
        /// reduktionGava gets no constructor value and starts at 0.
        /// </summary>
        public double reduktionGava;

        public double underlagAvkastningsSkatt_15;
        public double underlagAvkastningsSkatt_27;

        public double forseningsAvgift;
        public double kiRanta;

        public bool Gd;
        public bool manuelTransfer;

        public bool mainFormIsFD;

        public bool getFromPreliminar;

        public double kommunalInkomstSkatt;
        public double kyrkoavgift;
        public double begravningsavgift;
        public double samboKommunalSkatt;
        public double samboStatligInkomstSkatt;
        public double samboStatligSkattKap;
        public double samboSkattepliktigInkomst;
        public double samboInkomstKap;
        /// <summary>
        /// Numbered result sets 1 to 6 are separate fields with matching names and a trailing
        /// digit, not an array, so each set must be read and written by name.
        /// </summary>
        public double kommunalSkatt1;
        public double statligInkomstSkatt1;
        public double statligSkattKap1;
        public double skattepliktigInkomst1;
        public double inkomstKap1;
        public double kommunalSkatt2;
        public double statligInkomstSkatt2;
        public double statligSkattKap2;
        public double skattepliktigInkomst2;
        public double inkomstKap2;
        public double kommunalSkatt3;
        public double statligInkomstSkatt3;
        public double statligSkattKap3;
        public double skattepliktigInkomst3;
        public double inkomstKap3;
        public double kommunalSkatt4;
        public double statligInkomstSkatt4;
        public double statligSkattKap4;
        public double skattepliktigInkomst4;
        public double inkomstKap4;
        public double kommunalSkatt5;
        public double statligInkomstSkatt5;
        public double statligSkattKap5;
        public double skattepliktigInkomst5;
        public double inkomstKap5;
        public double kommunalSkatt6;
        public double statligInkomstSkatt6;
        public double statligSkattKap6;
        public double skattepliktigInkomst6;
        public double inkomstKap6;

        /// <summary>
        /// Date fields are strings, so comparing two of them compares text rather than dates.
        /// </summary>
        public string kiRantaBasRantaDatum;
        public string kiRantaBasRantaDatumAndrat;
        public string kiRantaBeslutsDatum;
        public string kiRantaBetalningDatum;
        public double kiRantaBasRanta;
        public double kiRantaBasRantaAndrat;
        public double kiRantaBeraknad;
        public bool kiRantaAutoCalculate;

        public bool sjoIsSjoinkomst;
        public bool sjoIsNarfart;
        public bool sjoIsHelaAret;
        public double sjoAntaldagar;
        public double sjoSjoinkomstAvdrag;
        public double sjoSjoinkomstReduktion;

        /// <summary>
        /// PositivRanta through ovrigPrelskatt get no constructor value and start at 0.
        /// </summary>
        public double PositivRanta;
        public double NegativRanta;
        public double Fskatt;
        public double SAskatt;
        public double KU_KLskatt;
        public double RUFR_KUskatt;
        public double ovrigPrelskatt;
    }
}
