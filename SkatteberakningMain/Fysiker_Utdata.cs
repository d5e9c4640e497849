/*
 * Result record that a tax calculation fills field by field. It holds income bases, municipal and
 * state tax, fees, tax reductions, averaging figures, reductions under the limitation rule,
 * foreign-tax figures and marginal-tax breakdowns. Most fields are public and written directly.
 * Nine private values are reached only through plain get/set properties that apply no checks. The
 * constructor zeroes nearly every number and clears most flags, so a new instance reports no tax
 * until filled, while kvarSkatt, kvarSkattAvgift and attBetala start as true.
 */
using CoreConversionManager;
using CoreUtilities;
using CoreCommonTypes;

namespace SkatteberakningMain
{
    public class Fysiker_Utdata
    {
        /// <summary>
        /// These nine bases are private and are read and written only through the matching
        /// properties at the end of the class.
        /// </summary>
        private double inkomstKap;
        private double skattepliktigInkomst;
        private double taxeradInkomst;
        private double taxeradForvarvsInkomst;
        private double underlagGd;
        private double grundAvdragsTak;
        private double statligSkattKap;
        /// <summary>
        /// Unlike the private values around it, this state income tax is a public field with no
        /// property.
        /// </summary>
        public double statligInkomstSkatt;
        private double kommunalSkatt;
        private double fastighetsSkatt;

        /// <summary>
        /// Year-end amounts reached directly. The constructor zeroes them in its "mot slutet av år"
        /// block, together with the private fastighetsSkatt.
        /// </summary>
        public double avkastningsSkatt;
        public double moms;
        public double expansionsmedelsSkatt;

        public double allmanSjukforsakringsavgift;
        public double pensionsAvgift;
        public double pensionsAvgift75Procent;

        /// <summary>
        /// Closing totals. Each starts at zero in the constructor, so a total that the calculation
        /// never writes reads as 0 rather than as missing.
        /// </summary>
        public double summaSkatt;
        public double slutligSkatt;
        public double preliminarSkatt;

        /// <summary>
        /// These amounts are paired with the three flags below, which start as true.
        /// </summary>
        public double overskottEllerKvarSkatt;
        public double overskottsRantaEllerKvarSkatteAvgift;
        public double attBetalaEllerAttAterfa;
        public double summaFyllnadsinbetalningar;

        /// <summary>
        /// The field initializers set these three flags to true and the constructor never touches
        /// them. Code that reads a fresh instance therefore sees true until the calculation writes
        /// false.
        /// </summary>
        public bool kvarSkatt = true;
        public bool kvarSkattAvgift = true;
        public bool attBetala = true;

        /// <summary>
        /// The constructor resets these with the other leftover values near its end. sparrBelopp is
        /// reset under the exemption-rule heading.
        /// </summary>
        public double sparrBelopp;
        public double pensionsAvgiftAnstallning;
        public double pensionsAvgiftAnnatForvarv;
        public double underlagFastighetReduktion;
        public double avdragNyckelperson;

        /// <summary>
        /// Fee amounts in kronor. The constructor resets each to zero under the avdragsregler
        /// heading.
        /// </summary>
        public double slutligKommskatt;
        public double sjukforsakringsAvgift;
        public double arbetsSkadeAvgift;
        public double arbetsmarknadsAvgift;
        public double loneAvgift;
        public double egenAvgifter;
        public double loneSkatt;
        public double sarskildLoneSkatt;
        public double efterlevandeAvgift;
        public double aldersAvgift;
        public double foraldraForsakringsAvgift;
        public bool egenAvgiftsProcentAndrat = false; //Används för att ta reda på om nedsättningsprocent har ändrats eller ej.
        /// <summary>
        /// Overall egenavgift rate and its amount in kronor, with the general and stödområde
        /// reductions and their total.
        /// </summary>
        public double totalEgenAvgProcent;
        public double totalEgenAvgKronor;
        public double nedsGenerell;
        public double nedsGenerellSumma;
        public double nedsattningStodomrade;
        public double summaStodomrade;
        public double totalNedsEgenAvg;

        /// <summary>
        /// Rates for the current fee set. This group has eight members, because it adds
        /// currentSjukforsakringsProcent_NY beside the old sickness rate. The two amount groups
        /// below have seven members each, with no _NY entry.
        /// </summary>
        public double currentSjukforsakringsProcent_NY;
        public double currentSjukforsakringsProcent;
        public double currentArbetsSkadeProcent;
        public double currentLoneAvgiftsProcent;
        public double currentArbetsmarknadsAvgiftsProcent;
        public double currentEfterlevandeAvgiftProcent;
        public double currentAldersAvgiftProcent;
        public double currentForaldraForsakringsAvgiftProcent;

        /// <summary>
        /// Fee amounts before reduction, one per fee type. They parallel the rate group above.
        /// </summary>
        public double currentSjukforsakringsAvgift;
        public double currentArbetsSkadeAvgift;
        public double currentArbetsmarknadsAvgift;
        public double currentLoneAvgift;
        public double currentEfterlevandeAvgift;
        public double currentAldersAvgift;
        public double currentForaldraForsakringsAvgift;

        /// <summary>
        /// The same seven fees after reduction (EfterNeds). They pair one-to-one with the amounts
        /// above by name.
        /// </summary>
        public double currentSjukforsakringsAvgiftEfterNeds;
        public double currentArbetsSkadeAvgiftEfterNeds;
        public double currentArbetsmarknadsAvgiftEfterNeds;
        public double currentLoneAvgiftEfterNeds;
        public double currentEfterlevandeAvgiftEfterNeds;
        public double currentAldersAvgiftEfterNeds;
        public double currentForaldraForsakringsAvgiftEfterNeds;

        /// <summary>
        /// Tax-reduction amounts. reduktionGava has no initializer and no reset in the constructor,
        /// so it relies on the C# default of zero.
        /// </summary>
        public double takReduktion;
        public double maxReduktion;
        public double skatteReduktion;
        public double kvatAttUtnytja;
        public double reduktionKapital;
        public double reduktionRiskKapital;
        /// <summary>
        /// This is the only reduction with an initializer. Both this constructor and the
        /// Aktiebolag_Utdata constructor set it to zero again.
        /// </summary>
        public double reduktionByggnadsArbeten = 0;
        public double reduktionFastighetsSkatt;
        public double reduktionForvarvsInkomst;
        public double reduktionPensionsAvgift;
        public double reduktionFackavgift;
        public double reduktionAKassa;
        public double reduktionForvarvsInkomstPensionar;
        public double reduktionInstallation;
        public double reduktionSarskild;
        public double reduktionJobbSkatteAvdrag;
        public double reduktionROTRUT;
        public double reduktionGava;

        /// <summary>
        /// Deduction results. vanligtGrundAvdragAnvands records whether the ordinary basic
        /// deduction was the one applied.
        /// </summary>
        public double grundAvdrag = 0;
        public double sarskiltAvdrag = 0;
        public double nedsattPension = 0;
        public double totaltSarskiltAvdrag = 0;
        public bool vanligtGrundAvdragAnvands = false;

        /// <summary>
        /// Averaging-method (medeltalsmetoden) figures, with ackInkAnvands marking whether
        /// accumulated-income averaging was used. All start at zero or false.
        /// </summary>
        public double totalInkomstAttFordela = 0;
        public double antalFordelningsAr = 0;
        public double viktadInkomstAttFordela = 0;
        public double beSkattningsbarInkomstEjAttFordela = 0;
        public double genomsnittligInkomst = 0;
        public double skattPaInkomstUtanAckInk = 0;
        public double skattPerArPaAckInk = 0;
        public double skattPaAckInk = 0;
        public double skatteMinskningMedAckInk = 0;
        public double sSkattMedAckInk = 0;
        public double totalStatligSkattPaInkomst = 0;
        public bool ackInkAnvands = false;

        /// <summary>
        /// Reduction figures in four stages for state tax and capital tax: before reduction,
        /// maximum, actual and after reduction. Each stage also has a summa field holding both
        /// together.
        /// </summary>
        public double statligSkattForeNedS=0;
        public double kapSkattForeNedS=0;
        public double summaSkattForeNedS=0;
        public double maxStatligNedS=0;
        public double maxKapitalNedS=0;
        public double summaMaxNedS=0;
        public double faktiskStatligNedS=0;
        public double faktiskKapNedS=0;
        public double summaFaktiskNedS=0;
        public double statligSkattEfterNedS=0;
        public double kapSkattEfterNedS=0;
        public double summaSkattEfterNedS = 0;
        /// <summary>
        /// Amount from the limitation rule (begränsningsregeln), kept under its field name as it
        /// stands. The flag shows whether the rule was used.
        /// </summary>
        public double miskningSkattBegrRegel=0;
        public bool begransningsRegelnAnvands = false;

        /// <summary>
        /// Foreign-tax amounts split by state property, income, municipal and capital tax, then the
        /// blocking amount, exemption tax and credit. utlSkattAnvands marks whether foreign tax was
        /// applied.
        /// </summary>
        public double utlStFastSkatt = 0;
        public double utlStInkSkatt = 0;
        public double utlStKomSkatt = 0;
        public double utlStKapSkatt = 0;
        public double utlSparrBelopp = 0;
        public double utlExempSkatt=0;
        public double utlAvrakning = 0;
        public bool utlSkattAnvands = false;
        /// <summary>
        /// A plain flag. The constructor resets it to false along with the foreign-tax block.
        /// </summary>
        public bool kiRantaIsIntakt = false;

        /// <summary>
        /// Total taxable base, then the marginal tax split by component. All six marginal fields
        /// are reset in the constructor.
        /// </summary>
        public double summaTaxUnderlag = 0;
        public double marginalSkattSlutligSkatt = 0;
        public double marginalSkattKommunalSkatt = 0;
        public double marginalSkattStatligSkatt = 0;
        public double marginalSkattEgenavgLoneskatt = 0;
        public double marginalSkattPensionsavgift = 0;
        public double marginalSkattSkatteReduktion = 0;

        /// <summary>
        /// Bases and tax for the 20 and 25 bands of state tax, each pair held separately.
        /// </summary>
        public double statligSkatt20Underlag = 0;
        public double statligSkatt20Skatt = 0;
        public double statligSkatt25Underlag = 0;
        public double statligSkatt25Skatt = 0;

        /// <summary>
        /// These three sums are not set in the constructor, so they start at the C# default of
        /// zero.
        /// </summary>
        public double SumKapital=0;
        public double SumNRV_KL_KU=0;
        public double SumK10_RU_KU = 0;
        /// <summary>
        /// Assigns a starting value to nearly every field. Fields with initializers already hold
        /// those values before the body runs, so the body repeats them. A field added later needs
        /// its own line here only if it should start at something other than its default.
        /// </summary>
        public Fysiker_Utdata()
        {
            //Eget kapital
            inkomstKap = 0d;
            //Skattepliktig inkomst
            skattepliktigInkomst = 0d;
            //Taxerad inkomst
            taxeradInkomst = 0d;
            //Taxerad förvärvsinkomst
            taxeradForvarvsInkomst = 0d;
            //Underlagsprocent
            underlagGd = 0d;
            // grundavdragstak (vanligt gd eller storskiftesgrundavdrag)
            grundAvdragsTak = 0d;
            //Statliga skatt
            statligSkattKap=0d;
            //Statlig inkomstskatt
            statligInkomstSkatt = 0d;
            //Kommunalskatten
            kommunalSkatt = 0d;

            // På avdragsreglerna har vi
            egenAvgifter = 0d;
            // The fee amounts reset here come before the rate and amount groups, matching the
            // order of the field declarations.
            sjukforsakringsAvgift = 0d;
            arbetsSkadeAvgift = 0d;
            arbetsmarknadsAvgift = 0d;
            loneAvgift = 0d;
            efterlevandeAvgift = 0d;
            aldersAvgift = 0d;
            foraldraForsakringsAvgift = 0d;
            egenAvgiftsProcentAndrat = false; //Används för att ta reda på om nedsättningsprocent har ändrats eller ej.
            nedsGenerell = 0d;
            nedsGenerellSumma = 0d;
            nedsattningStodomrade = 0d;
            totalEgenAvgProcent = 0d;
            totalEgenAvgKronor = 0d;
            summaStodomrade = 0d;
            totalNedsEgenAvg = 0d;

            // Resets all three current fee groups in turn: rates, amounts before reduction, and
            // amounts after reduction.
            currentSjukforsakringsProcent_NY = 0d;
            currentSjukforsakringsProcent = 0d;
            currentArbetsSkadeProcent = 0d;
            currentLoneAvgiftsProcent = 0d;
            currentArbetsmarknadsAvgiftsProcent = 0d;
            currentEfterlevandeAvgiftProcent = 0d;
            currentAldersAvgiftProcent = 0d;
            currentForaldraForsakringsAvgiftProcent = 0d;

            currentSjukforsakringsAvgift = 0d;
            currentArbetsSkadeAvgift = 0d;
            currentArbetsmarknadsAvgift = 0d;
            currentLoneAvgift = 0d;
            currentEfterlevandeAvgift = 0d;
            currentAldersAvgift = 0d;
            currentForaldraForsakringsAvgift = 0d;

            currentSjukforsakringsAvgiftEfterNeds = 0d;
            currentArbetsSkadeAvgiftEfterNeds = 0d;
            currentArbetsmarknadsAvgiftEfterNeds = 0d;
            currentLoneAvgiftEfterNeds = 0d;
            currentEfterlevandeAvgiftEfterNeds = 0d;
            currentAldersAvgiftEfterNeds = 0d;
            currentForaldraForsakringsAvgiftEfterNeds = 0d;

            // Clears the reduction amounts one by one. reduktionGava is left out, and the C#
            // default of zero covers it.
            takReduktion = 0d;
            maxReduktion = 0d;
            skatteReduktion = 0d;
            kvatAttUtnytja = 0d;
            reduktionKapital = 0d;
            reduktionRiskKapital = 0d;
            reduktionByggnadsArbeten = 0d;
            reduktionFastighetsSkatt = 0d;
            reduktionForvarvsInkomst = 0d;
            reduktionPensionsAvgift = 0d;
            reduktionFackavgift = 0d;
            reduktionAKassa = 0d;
            reduktionForvarvsInkomstPensionar = 0d;
            reduktionInstallation = 0d;
            reduktionSarskild = 0d;
            reduktionJobbSkatteAvdrag = 0d;
            reduktionROTRUT = 0d;

            //Fasititet gäller enbart anställda (egna avgifter räknas preliminärt i SKV:s beräkningsblanketter)
            allmanSjukforsakringsavgift = 0d; // Skall ej räknas i Sverige sedan 2008.
            // The pension fees and payroll taxes reset here belong to the employee group named in
            // the comment above.
            pensionsAvgift = 0d;
            pensionsAvgift75Procent = 0d;
            loneSkatt = 0d;
            sarskildLoneSkatt = 0d;

            //mot slutet av år
            fastighetsSkatt = 0d;
            avkastningsSkatt = 0d;
            moms = 0d;
            expansionsmedelsSkatt = 0d;

            // Slutsummor
            summaSkatt = 0d;
            slutligSkatt = 0d;
            preliminarSkatt = 0d;
            overskottEllerKvarSkatt = 0d;
            overskottsRantaEllerKvarSkatteAvgift = 0d;
            attBetalaEllerAttAterfa = 0d;
            summaFyllnadsinbetalningar = 0d;

            //Skattereduktioner
            grundAvdrag = 0d;
            sarskiltAvdrag = 0d;
            nedsattPension = 0d ;
            totaltSarskiltAvdrag = 0d;
            vanligtGrundAvdragAnvands = false;

            //Medeltalsmetoden
            totalInkomstAttFordela = 0d;
            antalFordelningsAr = 0d;
            viktadInkomstAttFordela = 0d;
            beSkattningsbarInkomstEjAttFordela = 0d;
            genomsnittligInkomst = 0d;
            skattPaInkomstUtanAckInk = 0d;
            skattPerArPaAckInk = 0d;
            skattPaAckInk = 0d;
            skatteMinskningMedAckInk = 0d;
            sSkattMedAckInk = 0d;
            totalStatligSkattPaInkomst = 0d;
            ackInkAnvands = false;

            //Nedsättningar
            statligSkattForeNedS = 0d;
            kapSkattForeNedS = 0d;
            summaSkattForeNedS = 0d;
            maxStatligNedS = 0d;
            maxKapitalNedS = 0d;
            summaMaxNedS = 0d;
            faktiskStatligNedS = 0d;
            faktiskKapNedS = 0d;
            summaFaktiskNedS = 0d;
            statligSkattEfterNedS = 0d;
            kapSkattEfterNedS = 0d;
            summaSkattEfterNedS = 0d;     
            //Begränsningsregeln
            miskningSkattBegrRegel = 0d;

            // Exemptionregeln och schablonskatt
            sparrBelopp = 0d;
            // The limitation-rule flag is cleared here, next to sparrBelopp rather than beside
            // miskningSkattBegrRegel.
            begransningsRegelnAnvands = false;

            // Foreign-tax amounts and flags are cleared, and kiRantaIsIntakt with them.
            utlStFastSkatt = 0;
            utlStInkSkatt  = 0;
            utlStKomSkatt = 0;
            utlStKapSkatt = 0;
            utlSparrBelopp = 0;
            utlExempSkatt = 0;
            utlAvrakning = 0;
            utlSkattAnvands = false;
            kiRantaIsIntakt = false;

            // Remaining values that are not reset earlier in the constructor, including the
            // marginal-tax breakdown.
            summaTaxUnderlag = 0;
            avdragNyckelperson = 0;
            slutligKommskatt = 0;
            pensionsAvgiftAnstallning = 0;
            pensionsAvgiftAnnatForvarv = 0;
            underlagFastighetReduktion = 0;
            marginalSkattSlutligSkatt = 0;
            marginalSkattKommunalSkatt = 0;
            marginalSkattStatligSkatt = 0;
            marginalSkattEgenavgLoneskatt = 0;
            marginalSkattPensionsavgift = 0;
            marginalSkattSkatteReduktion = 0;

            // The band figures are reset last. The Sum fields are not assigned anywhere in the
            // constructor.
            statligSkatt20Underlag = 0;
            statligSkatt20Skatt = 0;
            statligSkatt25Underlag = 0;
            statligSkatt25Skatt = 0; 
        }
        #region Public Inline

        /// <summary>
        /// Plain pass-through properties with no validation, so negative or non-finite values are
        /// stored as given. Each reads and writes exactly one private field.
        /// </summary>
        public double InkomstKap
        {
            get { return inkomstKap; }
            set { inkomstKap = value; }
        }

        public double SkattepliktigInkomst
        {
            get { return skattepliktigInkomst; }
            set { skattepliktigInkomst = value; }
        }

        public double TaxeradInkomst
        {
            get { return taxeradInkomst; }
            set { taxeradInkomst = value; }
        }

        public double TaxeradForvarvsInkomst
        {
            get { return taxeradForvarvsInkomst; }
            set { taxeradForvarvsInkomst = value; }
        }

        public double UnderlagGd
        {
            get { return underlagGd; }
            set { underlagGd = value; }
        }

        public double GrundAvdragsTak
        {
            get { return grundAvdragsTak; }
            set { grundAvdragsTak = value; }
        }

        /// <summary>
        /// Sets only the capital part of state tax. The separate public statligInkomstSkatt field
        /// is left unchanged.
        /// </summary>
        public double StatligSkattKap
        {
            get { return statligSkattKap; }
            set { statligSkattKap = value; }
        }

        public double KommunalSkatt
        {
            get { return kommunalSkatt; }
            set { kommunalSkatt = value; }
        }

        /// <summary>
        /// Backs the private fastighetsSkatt, which the constructor zeroes together with the public
        /// year-end amounts.
        /// </summary>
        public double FastighetsSkatt
        {
            get { return fastighetsSkatt; }
            set { fastighetsSkatt = value; }
        }
        #endregion Public Inline    
    }
}
