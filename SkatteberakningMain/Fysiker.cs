/*
 * Runs an ordered chain of calculations that reads a Fysiker_Indata record and writes results into
 * a Fysiker_Utdata record, with Compute(long) as the entry point that calls each step in a fixed
 * order. The steps share state only through those two records and the choice field. Later steps
 * read values that earlier steps stored: SkattepliktigInkomst feeds StatligSkatt, KommunalSkatt
 * and AckInk, and slutligSkatt feeds KIRanta. Reordering the calls therefore changes results.
 * Several steps also write back into indata, and some restore the fields they changed before
 * returning. Age checks build a birth year from the first two characters of pNr and compare it
 * with year strings held in indata.
 */
using System;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace SkatteberakningMain
{
    /// <summary>
    /// Most steps are public and many are virtual, so a derived class can replace one step while
    /// Compute(long) keeps calling them in the same order.
    /// </summary>
    public class Fysiker
    {
        /// <summary>
        /// Input record shared by all steps. Some steps overwrite fields in it:
        /// underlagNyckelPerson, the rate fields set by Gd and EgenAvgifterInit, empty date fields
        /// filled by KIRanta, kiRantaBeraknad and kiRanta. Running Compute again on the same record
        /// starts from those changed values.
        /// </summary>
        private Fysiker_Indata indata;
        /// <summary>
        /// Output record. Besides holding results, it carries intermediate values from one step to
        /// the next, such as TaxeradInkomst, grundAvdrag and ackInkAnvands.
        /// </summary>
        private Fysiker_Utdata utdata;
        /// <summary>
        /// The constructor sets it false and only KIRanta reads it, to choose between two sets of
        /// default dates. No member of this class sets it true.
        /// </summary>
        protected bool nextYear;
        /// <summary>
        /// Copied from the Compute(long) argument. Begransningsregel applies no reduction when it
        /// is 1, and PensionsAvgift and Skatter take extra steps when it is 4.
        /// </summary>
        public long choice;

        /// <summary>
        /// Keeps both records for every later step. Nothing is computed until Compute is called.
        /// </summary>
        public Fysiker(Fysiker_Indata indata, Fysiker_Utdata utdata) 
        {
			this.indata = indata;
			this.utdata = utdata;
            nextYear = false;
        }

        /// <summary>
        /// Builds the birth year by putting "19" in front of the first two characters of pNr, then
        /// tests whether it is strictly later than PENSIONARSAR_GAMLA_SYSTEMET. With that field at
        /// "1950", a pNr starting "45" gives 1945 and false, and "51" gives 1951 and true. A pNr of
        /// two characters or fewer counts as true. Unlike IsPensionar, BornAfter2000 is not
        /// consulted here.
        /// </summary>
        public bool IsBorn1938OrLater()
        {
            if (this.indata.pNr.Length > 2)
            {
                string aYear = "19";
                aYear += this.indata.pNr.Substring(0, 2);
                return FormatString.StringToDouble(aYear) > FormatString.StringToDouble(this.indata.PENSIONARSAR_GAMLA_SYSTEMET);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Counts as pensioner when OverHundredYearsOld says so, or when the birth year is strictly
        /// before PENSIONARSAR. The century comes from BornAfter2000, so a pNr starting "58" gives
        /// 1958 or 2058. With PENSIONARSAR "1960", 1958 gives true and 1960 gives false. A pNr of
        /// two characters or fewer gives false.
        /// </summary>
        public bool IsPensionar()
        {
            if (WinSkattForm.OverHundredYearsOld(this.indata.pNr))
            {
                return true;
            }
            else if (this.indata.pNr.Length > 2)
            {
                string aYear;
                if (WinSkattMain.Instance.AnyForm.BornAfter2000(this.indata.pNr))
                {
                    aYear = "20";
                }
                else
                {
                    aYear = "19";
                }
                aYear += this.indata.pNr.Substring(0, 2);
                return FormatString.StringToDouble(aYear) < FormatString.StringToDouble(this.indata.PENSIONARSAR);
            }
            else
            {
                return false;
            }

        }

		/// <summary>
		/// True only when the "19"-prefixed birth year equals PENSIONARSAR minus one, so with
		/// PENSIONARSAR "1960" only a 1959 birth year qualifies. BornAfter2000 is not consulted.
		/// CalcJobbSkattReduction uses this so that this one birth year also takes the
		/// non-pensioner branch.
		/// </summary>
		public bool Is65UnderAret()
		{
			string aYear = "";
			bool aResult = false;
			if (this.indata.pNr.Length > 2)
			{
				aYear = "19";
				aYear += this.indata.pNr.Substring(0, 2);
			}
			double year = FormatString.StringToDouble(aYear);
			double pAR = FormatString.StringToDouble(this.indata.PENSIONARSAR);
            if (year == pAR - 1)
			{
				aResult = true;
			}
			return aResult;
		}


        /// <summary>
        /// Same steps as IsPensionar, but the comparison with PENSIONARSAR_GAMLA_SYSTEMET is
        /// inclusive, so a birth year equal to that field counts. When OverHundredYearsOld and
        /// BornAfter2000 are both false, the result is the exact opposite of IsBorn1938OrLater,
        /// which uses a strict greater-than on the same field.
        /// </summary>
        public bool IsPensionarGamlaSystemet()
        {
            if (WinSkattForm.OverHundredYearsOld(this.indata.pNr))
            {
                return true;
            }
            else if (this.indata.pNr.Length > 2)
            {
                string aYear;

                if (WinSkattMain.Instance.AnyForm.BornAfter2000(this.indata.pNr))
                {
                    aYear = "20";
                }
                else
                {
                    aYear = "19";
                }
                aYear += this.indata.pNr.Substring(0, 2);
                return FormatString.StringToDouble(aYear) <= FormatString.StringToDouble(this.indata.PENSIONARSAR_GAMLA_SYSTEMET);
            }
            else
            {
                return false;
            }

        }
        // December 2015
        public bool IsNoPensionsAvgift()
        {
            // Uses the same century rule as IsPensionar but compares inclusively with PENSIONARSAR
            // minus one. With PENSIONARSAR "1960", 1959 gives true and 1960 gives false.
            if (WinSkattForm.OverHundredYearsOld(this.indata.pNr))
            {
                return true;
            }
            else if (this.indata.pNr.Length > 2)
            {
                string aYear;

                if (WinSkattMain.Instance.AnyForm.BornAfter2000(this.indata.pNr))
                {
                    aYear = "20";
                }
                else
                {
                    aYear = "19";
                }
                aYear += this.indata.pNr.Substring(0, 2);
                double year = FormatString.StringToDouble(aYear);
                double pensAR = FormatString.StringToDouble(this.indata.PENSIONARSAR) - 1;
                return year <= pensAR;
            }
            else
            {
                return false;
            }

        }
        // End December 2015
        public bool IsUngdom()
        {

            // True when the birth year is at least BESKATTNINGSAR minus 26. With BESKATTNINGSAR
            // "2020" the limit is 1994, so 1994 and 1995 give true and 1993 gives false.
            // Over-hundred and short pNr values give false. The EgenAvgifter steps pick the _Ung
            // rate fields from this result.
            if (WinSkattForm.OverHundredYearsOld(this.indata.pNr))
            {
                return false;
            }
            else if (this.indata.pNr.Length > 2)
            {
                string aYear;

                if (WinSkattMain.Instance.AnyForm.BornAfter2000(this.indata.pNr))
                {
                    aYear = "20";
                }
                else
                {
                    aYear = "19";
                }
                aYear += this.indata.pNr.Substring(0, 2);
                double year = FormatString.StringToDouble(aYear);
                double gransAr = FormatString.StringToDouble(this.indata.BESKATTNINGSAR) - 26;
                return year >= gransAr;
            }
            else
            {
                return false;
            }

        }

		/// <summary>
		/// Compares the statligInkomstSkatt computed earlier in Compute with a version where
		/// inkomstAttFordela is spread over several years, and records the spread version only if
		/// it is lower. It reads statligInkomstSkatt and SkattepliktigInkomst, so it must run after
		/// both are set. When the gate below fails, ackInkAnvands is cleared and the later ack
		/// fields keep their previous values.
		/// </summary>
		public void AckInk()
		{
			double check = 0;
			double inkomstPerAr = 0;
			double check2 = 0;
			double ar;
			// ar scales the past-year share to a range of 0 to 10. With fordelningsAr 6 and
			// framtidaFordelningsAr 0 it is 10*6/10 = 6. With 8 and 4 it is 10*4/12 = 3.33,
			// rounded down to 3. It later picks which earlier BRYTPUNKT to adjust by.
			ar = CTMath.RoundDown(10 * (indata.fordelningsAr - indata.framtidaFordelningsAr) / CTMath.MaxValue(10, indata.fordelningsAr + indata.framtidaFordelningsAr));
			// The year count is capped at 10, so 8 + 4 = 12 gives 10.
			utdata.antalFordelningsAr = CTMath.RoundDown(CTMath.MinValue(10, indata.fordelningsAr + indata.framtidaFordelningsAr));
			// The spread amount can never exceed the whole SkattepliktigInkomst.
			utdata.totalInkomstAttFordela = CTMath.MinValue(utdata.SkattepliktigInkomst, indata.inkomstAttFordela);
			if (indata.inkomstAttFordela > 0)
			{
				// The guard above keeps this division away from zero. The product equals
				// totalInkomstAttFordela: with 80000 of 100000 usable, the ratio is 0.8 and
				// 0.8*100000 = 80000. When the guard fails, viktadInkomstAttFordela keeps its old
				// value, but the gate below then stops the calculation.
				check2 = utdata.totalInkomstAttFordela / indata.inkomstAttFordela;
				utdata.viktadInkomstAttFordela = check2 * indata.inkomstAttFordela;
			}
			// A zero antalFordelningsAr is excluded here because it is the divisor in the
			// averaging and per-year steps below. The spread amount must be at least 50000, and
			// the whole income must be at least 50000 above BRYTPUNKT.
			if (utdata.antalFordelningsAr == 0 || indata.inkomstAttFordela < 50000 || utdata.SkattepliktigInkomst < indata.BRYTPUNKT + 50000)
			{
				utdata.ackInkAnvands = false;
			}
			else
			{
				// 2010 dela upp i två delar.
				// 1 Skarp
				utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.SkattepliktigInkomst - utdata.totalInkomstAttFordela);
                // Tax on the part that is not spread, using the full StatligSkatt rules. When that
                // income is positive and the dodsbo1991 branch is not taken, this call also
                // overwrites utdata.statligSkatt25Skatt and statligSkatt20Skatt with the split for
                // this reduced income.
                StatligSkatt(utdata.genomsnittligInkomst, ref utdata.skattPaInkomstUtanAckInk);
				// 2 ackumulera brytpunkt
                utdata.genomsnittligInkomst += this.BeskattingsbarAckInkomst(CTMath.PosValue(utdata.antalFordelningsAr - 1));
				// hela detta läggs ihop efter divison på antalet år där inkomsten skulle ha varit
				utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.genomsnittligInkomst / utdata.antalFordelningsAr);
				
                // genomsnittligInkomst now holds the unspread income plus the ackInk values of the
                // antalFordelningsAr − 1 latest earlier years, divided by antalFordelningsAr.
                // Example: 300000 unspread, 3 years, ackInk9 = 250000 and ackInk8 = 280000 sum to
                // 830000, which is about 276667 before RoundDown(100, ...).
                check = ar;

                // Pairs of ar values choose how far back the breakpoint difference reaches: 3–4
                // one year, 5–6 two, 7–8 three, 9–10 four. For ar below 3 the average is not
                // adjusted. The added term is BRYTPUNKT minus the older breakpoint, so the average
                // moves by that gap.
                if (check == 3 || check == 4)
                {
                    utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.genomsnittligInkomst + indata.BRYTPUNKT - indata.BRYTPUNKT_TAX_AR_MINUS_1);
                }
                else if (check == 5 || check == 6)
                {
                    utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.genomsnittligInkomst + indata.BRYTPUNKT - indata.BRYTPUNKT_TAX_AR_MINUS_2);
                }
                else if (check == 7 || check == 8)
                {
                    utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.genomsnittligInkomst + indata.BRYTPUNKT - indata.BRYTPUNKT_TAX_AR_MINUS_3);
                }
                else if (check == 9 || check == 10)
                {
                    utdata.genomsnittligInkomst = CTMath.RoundDown(100, utdata.genomsnittligInkomst + indata.BRYTPUNKT - indata.BRYTPUNKT_TAX_AR_MINUS_4);
                }
		

				// Each year takes an equal share of the spread amount, so 200000 over 4 years is
				// 50000 a year.
				inkomstPerAr =  utdata.viktadInkomstAttFordela / utdata.antalFordelningsAr;

				// First rate: INKOMST_PROCENT on the part of the average plus the yearly share
				// that lies above BRYTPUNKT, clamped with PosValue.
				utdata.skattPerArPaAckInk = indata.INKOMST_PROCENT * CTMath.RoundDown(100, CTMath.PosValue(utdata.genomsnittligInkomst + inkomstPerAr - indata.BRYTPUNKT));

				// check2 is the part of the yearly share that lands above BRYTPUNKT_HIGH. With
				// average 400000, BRYTPUNKT_HIGH 500000 and share 150000, the room below the high
				// point is 100000, so 50000 is taxed at 0.05 more, adding 2500 a year. If the
				// average is already above the high point, the whole share counts.
				check2 = inkomstPerAr - CTMath.PosValue(indata.BRYTPUNKT_HIGH - utdata.genomsnittligInkomst);
				utdata.skattPerArPaAckInk += 0.05 * CTMath.RoundDown(100, CTMath.PosValue(check2));
				// The yearly amount is multiplied back by the year count to give the tax on the
				// whole spread amount.
				utdata.skattPaAckInk = utdata.skattPerArPaAckInk * utdata.antalFordelningsAr;
				utdata.beSkattningsbarInkomstEjAttFordela = utdata.SkattepliktigInkomst - utdata.totalInkomstAttFordela;
				utdata.totalStatligSkattPaInkomst = utdata.skattPaInkomstUtanAckInk + utdata.skattPaAckInk;
				
				// The spread version is kept only when it is strictly lower than
				// statligInkomstSkatt from the main StatligSkatt call. In that case
				// sSkattMedAckInk and skatteMinskningMedAckInk are set for BastaRegel. Otherwise
				// those two fields keep their earlier values.
				if (utdata.skattPaInkomstUtanAckInk + utdata.skattPaAckInk < utdata.statligInkomstSkatt)
				{
					  utdata.skatteMinskningMedAckInk = utdata.statligInkomstSkatt - utdata.skattPaInkomstUtanAckInk - utdata.skattPaAckInk;
					  utdata.sSkattMedAckInk = utdata.skattPaInkomstUtanAckInk + utdata.skattPaAckInk;
					  utdata.ackInkAnvands = true;
				}
				else
				{
					utdata.ackInkAnvands = false;
				}
				
			}
		}		

        /// <summary>
        /// The base is always 75 percent of inkomstTjanst. The flag only decides whether the other
        /// 25 percent is reported as avdragNyckelperson: inkomstTjanst 400000 gives avdrag 100000
        /// and base 300000. TaxeradInkomst and KommunalSkatt read underlagNyckelPerson when
        /// utlandskNyckelperson is set, so Compute runs this step before them.
        /// </summary>
        public void AvdragNyckelperson()
        {
			if (this.indata.utlandskNyckelperson)
			{
                utdata.avdragNyckelperson = this.indata.inkomstTjanst * 0.25;
                this.indata.underlagNyckelPerson = this.indata.inkomstTjanst * 0.75;
			}
			else
			{
				utdata.avdragNyckelperson = 0;
				this.indata.underlagNyckelPerson = this.indata.inkomstTjanst * 0.75;
			}
        }

		/// <summary>
		/// Chooses between the AckInk result and the Begransningsregel result, writing the choice
		/// into statligInkomstSkatt, and into StatligSkattKap for the latter. Only
		/// Begransningsregel sets begransningsRegelnAnvands true, and Compute(long) does not call
		/// that method, so the flag holds whatever utdata already carried. When neither flag is
		/// set, nothing changes.
		/// </summary>
		public void BastaRegel()
		{
			if (utdata.ackInkAnvands && utdata.begransningsRegelnAnvands)
			{
				// When both apply, the AckInk total (sSkattMedAckInk plus StatligSkattKap plus
				// KommunalSkatt) is compared with summaSkattEfterNedS, and a tie keeps AckInk.
				// With 150000 against 140000, the reduced values win and ackInkAnvands is cleared.
				// With 140000 against 150000, the begransning flag is cleared instead.
				if (utdata.sSkattMedAckInk + utdata.StatligSkattKap + utdata.KommunalSkatt > utdata.summaSkattEfterNedS)
				{
					utdata.ackInkAnvands = false;
					utdata.statligInkomstSkatt = utdata.statligSkattEfterNedS;
					utdata.StatligSkattKap = utdata.kapSkattEfterNedS;
				}
				else
				{
					utdata.begransningsRegelnAnvands = false;
					utdata.statligInkomstSkatt = utdata.sSkattMedAckInk;
				}
			}
			else if (utdata.ackInkAnvands)
			{
				utdata.statligInkomstSkatt = utdata.sSkattMedAckInk;
			}
			else if (utdata.begransningsRegelnAnvands)
			{
				utdata.statligInkomstSkatt = utdata.statligSkattEfterNedS;
				utdata.StatligSkattKap = utdata.kapSkattEfterNedS;
			}
		}
        
		/// <summary>
		/// Reduces StatligSkattKap and then statligInkomstSkatt by the amount by which the summed
		/// taxes of the person, the sambo and six further slots exceed 60 percent of their summed
		/// positive incomes, as far as those two amounts allow. Results go to the NedS fields that
		/// BastaRegel reads. statligInkomstSkatt itself is left unchanged here.
		/// </summary>
		public void Begransningsregel()
		{
			double utnyttjadReduktion;
			double delavdrag;
			double antalOvrigaPersoner = 0;

			if (this.indata.kommunalSkatt1 > 0.0)
				antalOvrigaPersoner += 1;
			if (this.indata.kommunalSkatt2 > 0.0)
				antalOvrigaPersoner += 1;
			if (this.indata.kommunalSkatt3 > 0.0)
				antalOvrigaPersoner += 1;
			if (this.indata.kommunalSkatt4 > 0.0)
				antalOvrigaPersoner += 1;
			if (this.indata.kommunalSkatt5 > 0.0)
				antalOvrigaPersoner += 1;
			if (this.indata.kommunalSkatt6 > 0.0)
				antalOvrigaPersoner += 1;

			// Totals over the six extra slots. Only positive capital income counts from each slot;
			// the other amounts are summed as they are.
			double totalKomSkatt = this.indata.kommunalSkatt1 +this.indata.kommunalSkatt2 +this.indata.kommunalSkatt3 +this.indata.kommunalSkatt4 +this.indata.kommunalSkatt5 +this.indata.kommunalSkatt6;
			double totalStaSkatt = this.indata.statligInkomstSkatt1 + this.indata.statligInkomstSkatt2 + this.indata.statligInkomstSkatt3 + this.indata.statligInkomstSkatt4 + this.indata.statligInkomstSkatt5 + this.indata.statligInkomstSkatt6;
			double totalKapSkatt = this.indata.statligSkattKap1 + this.indata.statligSkattKap2 + this.indata.statligSkattKap3 + this.indata.statligSkattKap4 + this.indata.statligSkattKap5 + this.indata.statligSkattKap6;
			double totalSkInk = this.indata.skattepliktigInkomst1 + this.indata.skattepliktigInkomst2 + this.indata.skattepliktigInkomst3 + this.indata.skattepliktigInkomst4 + this.indata.skattepliktigInkomst5 + this.indata.skattepliktigInkomst6;
			double totalInkK = CTMath.PosValue(this.indata.inkomstKap1) + CTMath.PosValue(this.indata.inkomstKap2) + CTMath.PosValue(this.indata.inkomstKap3) + CTMath.PosValue(this.indata.inkomstKap4) + CTMath.PosValue(this.indata.inkomstKap5) + CTMath.PosValue(this.indata.inkomstKap6);
			// Cleared first so the flag is true only when the reduction branch below runs.
			utdata.begransningsRegelnAnvands = false;

			// Skatt
			utdata.summaSkattForeNedS = this.indata.kommunalInkomstSkatt + this.indata.samboKommunalSkatt + totalKomSkatt + utdata.statligInkomstSkatt + this.indata.samboStatligInkomstSkatt + totalStaSkatt + utdata.StatligSkattKap + this.indata.samboStatligSkattKap + totalKapSkatt + utdata.expansionsmedelsSkatt;
			// Sparräkning
			utdata.sparrBelopp = 0.6 * CTMath.PosValue(utdata.SkattepliktigInkomst + this.indata.samboSkattepliktigInkomst + totalSkInk + CTMath.PosValue(utdata.InkomstKap) + CTMath.PosValue(this.indata.samboInkomstKap) + totalInkK);
			// Rest
			utdata.statligSkattForeNedS = utdata.statligInkomstSkatt;
			// The values before reduction are stored on both paths, so they stay valid when no
			// reduction applies.
			utdata.kapSkattForeNedS = utdata.StatligSkattKap;
			// No reduction when choice is 1, when the summed tax does not exceed the 60 percent
			// limit, or when manaderISverige is zero. In those cases the reduction result fields
			// are zeroed.
			if (this.choice != 1 && utdata.summaSkattForeNedS > utdata.sparrBelopp && this.indata.manaderISverige > 0)
			{
				if (this.indata.kommunalSkatt1 > 0.0 || this.indata.kommunalSkatt2 > 0.0
					|| this.indata.kommunalSkatt3 > 0.0 || this.indata.kommunalSkatt4 > 0.0
					|| this.indata.kommunalSkatt5 > 0.0 || this.indata.kommunalSkatt6 > 0.0)
					delavdrag = 1;
				else
					delavdrag = 1.0;
				// The max fields record the whole current amounts, since all of StatligSkattKap
				// and statligInkomstSkatt may be used up.
				utdata.maxStatligNedS = utdata.statligInkomstSkatt;
				utdata.maxKapitalNedS = utdata.StatligSkattKap;
				utdata.summaMaxNedS = utdata.maxStatligNedS + utdata.maxKapitalNedS;
				// The excess over the limit comes first off StatligSkattKap and only the rest off
				// statligInkomstSkatt. Example: summa 300000, limit 250000, StatligSkattKap 20000
				// and statligInkomstSkatt 80000. 20000 comes off the capital amount and the
				// remaining 30000 off the income amount, leaving 0 and 50000.
				utnyttjadReduktion = CTMath.PosValue((utdata.summaSkattForeNedS - utdata.sparrBelopp)*delavdrag);
				utdata.faktiskKapNedS = CTMath.MinValue(utdata.StatligSkattKap, utnyttjadReduktion);
				utnyttjadReduktion = CTMath.PosValue(utnyttjadReduktion - utdata.faktiskKapNedS);
				utdata.faktiskStatligNedS = CTMath.MinValue(utdata.statligInkomstSkatt, utnyttjadReduktion);
				utdata.summaFaktiskNedS = utdata.faktiskStatligNedS + utdata.faktiskKapNedS;
				utdata.statligSkattEfterNedS = CTMath.PosValue(utdata.statligInkomstSkatt - CTMath.RoundDown(1, utdata.faktiskStatligNedS));
				utdata.kapSkattEfterNedS = CTMath.PosValue(utdata.StatligSkattKap - CTMath.RoundDown(1, utdata.faktiskKapNedS));
				// The after-sum adds indata.kommunalInkomstSkatt, which holds the kommunal part
				// without kyrkoavgift and begravningsavgift.
				utdata.summaSkattEfterNedS = utdata.statligSkattEfterNedS + utdata.kapSkattEfterNedS + this.indata.kommunalInkomstSkatt;
				utdata.miskningSkattBegrRegel = utdata.statligSkattForeNedS + utdata.kapSkattForeNedS - utdata.statligSkattEfterNedS - utdata.kapSkattEfterNedS;
				utdata.begransningsRegelnAnvands = true;
			}
			else
			{
				utdata.maxStatligNedS = 0;
				utdata.maxKapitalNedS = 0;
				utdata.summaMaxNedS = 0;
				utdata.faktiskKapNedS = 0;
				utdata.faktiskStatligNedS = 0;
				utdata.summaFaktiskNedS = 0;
				utdata.statligSkattEfterNedS = 0;
				utdata.kapSkattEfterNedS = 0;
				utdata.summaSkattEfterNedS = 0;
				utdata.miskningSkattBegrRegel = 0;
			}
		}

		/// <summary>
		/// The net change can be negative when minskningExpansionsmedel is larger, and nothing here
		/// clamps it. Skatter adds the result, and Begransningsregel counts it.
		/// </summary>
		public void ExpansionsmedelsSkatt()
		{
			utdata.expansionsmedelsSkatt = CTMath.RoundDown(this.indata.EXPANSIONSMEDEL_PROCENT * (this.indata.okningExpansionsmedel - this.indata.minskningExpansionsmedel));
		}

		public void Gd()
		{
            //Kommun och GD
            indata.Gd = indata.kommun == "GD" && indata.forsamling == "GD";

            //Sätt skattesats
            if (indata.Gd)
            {
                // Gd() sets indata.Gd on every call, true only when kommun and forsamling are both
                // exactly "GD" in a case-sensitive comparison. The fixed rates then replace any
                // entered ones; otherwise the rates stay as entered. KommunalSkatt, GrundAvdrag,
                // PensionsAvgift and Skattereduktion all branch on indata.Gd.
                indata.kommunalSkatteSats = 25;
                indata.forsamlingsSkatteSats = 0;
				indata.begravningsSkatteSats = 0;
            }
		}

        /// <summary>
        /// SumKapital is refreshed only when manuelTransfer is false; otherwise it keeps the value
        /// already in utdata. Example: 10000 − PositivRanta 2000 + NegativRanta 500 gives 8500.
        /// </summary>
        public void InkomstKap()
        {
            utdata.InkomstKap = this.indata.beskattningsbarInkomstKap;

            if (!this.indata.manuelTransfer)
                utdata.SumKapital = this.indata.beskattningsbarInkomstKap - this.indata.PositivRanta + this.indata.NegativRanta;
        }

		/// <summary>
		/// Computes an interest amount into indata.kiRantaBeraknad and sets utdata.kiRantaIsIntakt
		/// when the amount runs in the other direction. OverskottsRantaEllerKvarSkatteAvgift then
		/// turns these into kiRanta. This step reads slutligSkatt and preliminarSkatt, so it must
		/// follow Skatter and PreliminarSkatt. Date strings are compared as numbers after dashes
		/// are removed, which orders them correctly because they share the year-month-day digit
		/// layout.
		/// </summary>
		public virtual void KIRanta()
		{
            // Cleared first so a flag from an earlier run does not remain. Only the branches below
            // set it again.
            utdata.kiRantaIsIntakt = false;

            string aBeslutAllDatum;
            string aBaseratPa;
            // nextYear picks one of two sets of fixed defaults. Each default fills its field only
            // when that field is empty, so entered dates are kept. aBaseratPa is raised so it is
            // never earlier than the set's fixed start date.
            if (nextYear)
            {
                // Fast eller right
                if (this.indata.kiRantaBeslutsDatum.Length <= 0)
                {
                    this.indata.kiRantaBeslutsDatum = "20141210";
                    this.indata.kiRantaBetalningDatum = "20150312";
                }
                if (this.indata.kiRantaBasRantaDatum.Length <= 0)
                {
                    this.indata.kiRantaBasRantaDatum = "20140212";
                }
                aBeslutAllDatum = "20140504";
                aBaseratPa = this.indata.kiRantaBasRantaDatum;
                if (FormatString.StringToDouble(aBaseratPa) < FormatString.StringToDouble("20130212"))
                    aBaseratPa = "20130212";
            }
            else
            {
                // Fast eller right
                if (this.indata.kiRantaBeslutsDatum.Length <= 0)
                {
                    this.indata.kiRantaBeslutsDatum = "20131210";
                    this.indata.kiRantaBetalningDatum = "20140312";
                }
                if (this.indata.kiRantaBasRantaDatum.Length <= 0)
                {
                    this.indata.kiRantaBasRantaDatum = "20130214";
                }
                aBeslutAllDatum = "20130502";
                aBaseratPa = this.indata.kiRantaBasRantaDatum.Replace("-", "");
                if (FormatString.StringToDouble(aBaseratPa) < FormatString.StringToDouble("20130214"))
                    aBaseratPa = "20130214";
            }

			double delval;

			// A zero base rate is replaced, and both rates are then raised to at least 1.25, so no
			// rate used below is lower than that.
			if (this.indata.kiRantaBasRanta == 0)
            {
				this.indata.kiRantaBasRanta = 1.25;
			}

			// An empty kiRantaBasRantaDatumAndrat means no change date was entered. The branches
			// below test its length to decide how many periods the time is split into.
			string aBasRantaDatum = this.indata.kiRantaBasRantaDatumAndrat.Replace("-", "");

			string aBetalningsDatum = this.indata.kiRantaBetalningDatum.Replace("-", "");

			double basRanta =  CTMath.MaxValue(this.indata.kiRantaBasRanta, 1.25);
            
            double aAndradBasRanta = CTMath.MaxValue(this.indata.kiRantaBasRantaAndrat, 1.25);

            // tillgodofordRedHUS Ny
            double skattRiktighet = utdata.slutligSkatt - utdata.preliminarSkatt - CTMath.PosValue(this.indata.betaltSenastFeb10) - CTMath.PosValue(this.indata.saldoPaSkattekonto) + this.indata.tillgodofordRedHUS; 

			// skattRiktighet is the amount still owed before the betaltSenastMaj03 payment, and
			// skattErsattning is what remains after it. Example: slutligSkatt 100000,
			// preliminarSkatt 60000, betaltSenastFeb10 5000 and the other terms 0 give 35000. With
			// betaltSenastMaj03 10000, skattErsattning is 25000. A negative betaltSenastFeb10 or
			// saldoPaSkattekonto counts as zero.
			double skattErsattning = skattRiktighet - this.indata.betaltSenastMaj03;

			double summaRanta;
			double days;
			double days2;
			double days3;
			double summaRanta2;
			double totalRanta;
           
           if (skattRiktighet > 0)
           {
               // Above 30000, the early period charges interest only on the excess over 30000, and
               // the later period on skattErsattning. Each period is days/365 of a yearly
               // percentage.
               if (skattRiktighet > 30000)
               {
                   if (aBasRantaDatum.Length > 0)
                   {
                       days = 0;
                       days2 = 0;
                       days3 = 0;
                       summaRanta = 0;
                       summaRanta2 = 0;
                       totalRanta = 0;
                       // A change date before aBeslutAllDatum splits the early period at that
                       // date: base rate up to it, changed rate from it. For a positive
                       // skattErsattning the later period uses the changed rate throughout.
                       if (FormatString.StringToDouble(aBasRantaDatum) < FormatString.StringToDouble(aBeslutAllDatum))
                       {
                           days = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBaseratPa), 
                               Date.XDate2dDate(aBasRantaDatum)));
                           days2 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBasRantaDatum), 
                               Date.XDate2dDate(aBeslutAllDatum)));
                           days3 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(aBetalningsDatum)));

                           // Example: skattRiktighet 50000 leaves an excess of 20000. At 1.25
                           // percent for 73 days that is 20000*1.25/100*73/365 = 50, and at 2
                           // percent for the next 73 days it is 80, so summaRanta is 130.
                           summaRanta = CTMath.PosValue(skattRiktighet - (double)30000) * basRanta / 100 * days / 365 + CTMath.PosValue(skattRiktighet - (double)30000) * aAndradBasRanta / 100 * days2 / 365;
                           if (skattErsattning > 0)
                           {
                               summaRanta2 = CTMath.PosValue(skattErsattning) * aAndradBasRanta / 100 * days3 / 365;
                               totalRanta = summaRanta + summaRanta2;
                           }
                           else
                           {
                               // A non-positive skattErsattning means more was paid than owed by
                               // then. Interest on that amount, at 0.45 of the base rate up to the
                               // first payback date, is netted against the early charge. The
                               // larger side decides kiRantaIsIntakt, and totalRanta is the
                               // difference.
                               string edate = this.indata.kiRantaBeslutsDatum;
                               if (edate.Length > 0)
                               {
                                   long year = FormatString.StringToLong(Date.ConvertDateToYear(edate));
                                   long month = FormatString.StringToLong(Date.ConvertDateToMonth(edate));
                                   long day = FormatString.StringToLong(Date.ConvertDateToDay(edate));

                                   // The decision date is replaced by the fixed payback day that
                                   // GetFirstPayBackDate picks for it.
                                   edate = GetFirstPayBackDate(year, month, day);

                                   // Omvandla till positiv.
                                   skattErsattning = CTMath.AbsValue(skattErsattning);

                                   double ndays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(edate)));
                                   summaRanta2 = skattErsattning * basRanta * (0.45) / 100 * ndays / 365 ;
                                   if (summaRanta2 > summaRanta)
                                   {
                                       utdata.kiRantaIsIntakt = true;
                                       totalRanta = summaRanta2 - summaRanta;
                                   }
                                   else
                                   {
                                       totalRanta = summaRanta - summaRanta2;
                                   }
                               }
                           }
                       }
                       else
                       {
                           // A change date on or after aBeslutAllDatum leaves the early period at
                           // the base rate and splits the later period at the change date instead.
                           days = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBaseratPa), Date.XDate2dDate(aBeslutAllDatum)));
                           days2 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(aBasRantaDatum)));
                           days3 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBasRantaDatum), Date.XDate2dDate(aBetalningsDatum)));

                           summaRanta = CTMath.PosValue(skattRiktighet - (double)30000) * basRanta / 100 * days / 365;
                           if (skattErsattning > 0)
                           {
                               summaRanta2 = CTMath.PosValue(skattErsattning) * basRanta / 100 * days2 / 365 + CTMath.PosValue(skattErsattning) * aAndradBasRanta / 100 * days3 / 365;
                               totalRanta = summaRanta + summaRanta2;
                           }
                           else
                           {
                               string edate = this.indata.kiRantaBeslutsDatum;

                               if (edate.Length > 0)
                               {
                                   long year = FormatString.StringToLong(Date.ConvertDateToYear(edate));
                                   long month = FormatString.StringToLong(Date.ConvertDateToMonth(edate));
                                   long day = FormatString.StringToLong(Date.ConvertDateToDay(edate));

                                   edate = GetFirstPayBackDate(year, month, day);

                                   // Omvandla till positiv.
                                   skattErsattning = CTMath.AbsValue(skattErsattning);
                                   
                                   // days and days2 are reused here for the side that runs the
                                   // other way, split at the change date. The early charge in
                                   // summaRanta is already fixed.
                                   days = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(aBasRantaDatum)));
                                   days2 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBasRantaDatum), Date.XDate2dDate(edate)));

                                   summaRanta2 = skattErsattning * basRanta * 0.45 / 100 * days / 365 + skattErsattning * aAndradBasRanta * 0.45 / 100 * days2 / 365 ;
                                   if (summaRanta2 > summaRanta)
                                   {
                                       utdata.kiRantaIsIntakt = true;
                                       totalRanta = summaRanta2 - summaRanta;
                                   }
                                   else
                                   {
                                       totalRanta = summaRanta - summaRanta2;
                                   }
                               }
                           }
                       }

                       // The result goes into indata, not utdata, and
                       // OverskottsRantaEllerKvarSkatteAvgift reads it from there.
                       this.indata.kiRantaBeraknad = totalRanta;
                   }
                   else
                   {
                       // Without a change date only the base rate applies: the excess over 30000
                       // from aBaseratPa to aBeslutAllDatum, then skattErsattning up to
                       // aBetalningsDatum.
                       double totalRanta2 = 0;
                       double earlyRanta = 0;
                       double days4 = 0;

                       days3 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBaseratPa), Date.XDate2dDate(aBeslutAllDatum)));

                       days4 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(aBetalningsDatum)));

                       earlyRanta = CTMath.PosValue(skattRiktighet - 30000) * basRanta / 100 * days3 / 365;

                       if (skattErsattning > 0)
                       {
                           summaRanta = CTMath.PosValue(skattErsattning) * basRanta / 100 * days4 / 365;
                           totalRanta2 = earlyRanta + summaRanta;
                       }
                       else
                       {
                           string edate = this.indata.kiRantaBeslutsDatum;

                           if (edate.Length > 0)
                           {
                               long year = FormatString.StringToLong(Date.ConvertDateToYear(edate));
                               long month = FormatString.StringToLong(Date.ConvertDateToMonth(edate));
                               long day = FormatString.StringToLong(Date.ConvertDateToDay(edate));

                               edate = GetFirstPayBackDate(year, month, day);
                               // Omvandla till positiv.
                               skattErsattning = CTMath.AbsValue(skattErsattning);
   

                               days3 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBeslutAllDatum), Date.XDate2dDate(aBasRantaDatum)));

                               days4 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBasRantaDatum), Date.XDate2dDate(edate)));
                               summaRanta2 = skattErsattning * basRanta * (0.45) / 100 * days3 / 365 + skattErsattning * aAndradBasRanta * (0.45) / 100 * days4 / 365;
                               
                               // Same netting as in the branches above: the larger side sets the
                               // direction flag, and totalRanta2 is the difference.
                               if (summaRanta2 > earlyRanta)
                               {
                                   utdata.kiRantaIsIntakt = true;
                                   totalRanta2 = summaRanta2 - earlyRanta;
                               }
                               else
                               {
                                   totalRanta2 = earlyRanta - summaRanta2;
                               }
                           }
                       }

                       this.indata.kiRantaBeraknad = totalRanta2;
                   }

                   return;
               }
               else
               {
                   // Up to 30000 there is no early charge, and interest runs only on
                   // skattErsattning from aBeslutAllDatum. A zero or positive balance uses the
                   // full rate up to aBetalningsDatum. A negative balance uses 0.45 of the rate up
                   // to the payback date and marks the result as kiRantaIsIntakt.
                   double basRantaDays = 0;
                   string nData = "";

                   string aPayBackDatum = this.indata.kiRantaBeslutsDatum.Replace("-", "");

                   if (aPayBackDatum.Length > 0)
                   {
                       long year = FormatString.StringToLong(Date.ConvertDateToYear(aPayBackDatum));
                       long month = FormatString.StringToLong(Date.ConvertDateToMonth(aPayBackDatum));
                       long day = FormatString.StringToLong(Date.ConvertDateToDay(aPayBackDatum));
                       aPayBackDatum = GetFirstPayBackDate(year, month, day);
                   }
                   if (skattErsattning >= 0)
                   {
                       delval = 1.0;
                       nData = aBetalningsDatum;
                   }
                   else
                   {
                       // Omvandla till positiv.
                       skattErsattning = CTMath.AbsValue(skattErsattning);

                       delval = 0.45;
                       nData = aPayBackDatum;
                       utdata.kiRantaIsIntakt = true;
                   }

                   // A change date on or after aBeslutAllDatum splits the period at that date. An
                   // earlier or empty change date falls to the single-rate case below.
                   if (aBasRantaDatum.Length > 0 && FormatString.StringToDouble(aBasRantaDatum) >= FormatString.StringToDouble(aBeslutAllDatum))
                   {
                       basRantaDays = 0;
                       // When the change date is past aBetalningsDatum, the base-rate days run to
                       // nData rather than to the change date.
                       if (FormatString.StringToDouble(aBasRantaDatum) > FormatString.StringToDouble(aBetalningsDatum))
                       {
                           basRantaDays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                               aBeslutAllDatum), Date.XDate2dDate(nData)));
                       }
                       else
                       {
                           basRantaDays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                               aBeslutAllDatum), Date.XDate2dDate(aBasRantaDatum)));
                       }
                       double days5 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(aBasRantaDatum), Date.XDate2dDate(nData)));
                       summaRanta = skattErsattning * basRanta * delval / 100 * basRantaDays / 365 + skattErsattning * aAndradBasRanta * delval / 100 * days5 / 365;

                       this.indata.kiRantaBeraknad = summaRanta;
                       return;
                   }
                   else
                   {
                       double days6 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBeslutAllDatum), Date.XDate2dDate(nData)));
                       double summaRanta3 = skattErsattning * basRanta * delval / 100 * days6 / 365;
                       this.indata.kiRantaBeraknad = summaRanta3;
                       return;
                   }
               }
           }
           else
           {
               // A zero or negative skattRiktighet always marks the result as kiRantaIsIntakt, and
               // every charge uses 0.45 of the rate on absolute amounts.
               utdata.kiRantaIsIntakt = true;
               string aDateNew = this.indata.kiRantaBeslutsDatum.Replace("-", "");

               if (aDateNew.Length > 0)
               {
                   long year = FormatString.StringToLong(Date.ConvertDateToYear(aDateNew));
                   long month = FormatString.StringToLong(Date.ConvertDateToMonth(aDateNew));
                   long day = FormatString.StringToLong(Date.ConvertDateToDay(aDateNew));

                   aDateNew = GetFirstPayBackDate(year, month, day);
               }
               // In case it is negative.
               skattRiktighet = CTMath.AbsValue(skattRiktighet);
               // Example: skattRiktighet −20000 and betaltSenastMaj03 5000 make skattErsattning
               // −25000. After these steps the early period uses 20000 and the later one 25000.
               skattErsattning = CTMath.AbsValue(skattErsattning);

               // With a change date, three periods are summed: skattRiktighet before
               // aBeslutAllDatum and skattErsattning after it, each at the base rate before the
               // change date and the changed rate after it. Without a change date, two base-rate
               // periods are summed.
               if (aBasRantaDatum.Length > 0)
               {
                   double earlyDays = 0;
                   double days4 = 0;
                   double daysnew = 0;
                   double summarantaDate3 = 0;

                   if (FormatString.StringToDouble(aBasRantaDatum) < FormatString.StringToDouble(aBeslutAllDatum))
                   {
                       earlyDays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBaseratPa), Date.XDate2dDate(aBasRantaDatum)));
                       days4 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBasRantaDatum), Date.XDate2dDate(aBeslutAllDatum)));
                       daysnew = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBeslutAllDatum), Date.XDate2dDate(aDateNew)));

                       summarantaDate3 = skattRiktighet * basRanta * 0.45 / 100 * earlyDays / 365 + skattRiktighet * aAndradBasRanta * 0.45 / 100 * days4 / 365 + skattErsattning * aAndradBasRanta * 0.45 / 100 * daysnew / 365;
                   }
                   else
                   {
                       earlyDays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBaseratPa), Date.XDate2dDate(aBeslutAllDatum)));
                       days4 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBeslutAllDatum), Date.XDate2dDate(aBasRantaDatum)));
                       daysnew = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                           aBasRantaDatum), Date.XDate2dDate(aDateNew)));

                       summarantaDate3 = skattRiktighet * basRanta * 0.45 / 100 * earlyDays / 365 + skattErsattning * basRanta * 0.45 / 100 * days4 / 365 + skattErsattning * aAndradBasRanta * 0.45 / 100 * daysnew / 365;
                   }

                   this.indata.kiRantaBeraknad = summarantaDate3;
                   return;
               }
               else
               {
                   double earlyDays = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                       aBaseratPa), Date.XDate2dDate(aBeslutAllDatum)));

                   double days7 = CTMath.PosValue(Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(
                       aBeslutAllDatum), Date.XDate2dDate(aDateNew)));

                   double summaRanta4 = skattRiktighet * basRanta * 0.45 / 100 * earlyDays / 365 + skattErsattning * basRanta * 0.45 / 100 * days7 / 365;

                   this.indata.kiRantaBeraknad = summaRanta4;
                   return;
               }

           }
		}

        /// <summary>
        /// Maps a day to a fixed day in the same month or the next. For most months, days 1–11 give
        /// the 12th, days 12–25 the 26th, and later days the 12th of the next month, or the 17th
        /// when that next month is 8. Months 1 and 8 give the 17th for early days. December uses
        /// the 27th and rolls over to January 17th after the 26th. Example: year y, month 3, day 28
        /// returns y followed by "0412".
        /// </summary>
        public static string GetFirstPayBackDate(long year, long month, long day)
        {
            string monthText;

            switch (month)
            {
                default:
                    if (day > 25)
                    {
                        month += 1;
                        if (month == 8)
                        {
                            day = 17;
                        }
                        else
                        {
                            day = 12;
                        }
                    }
                    else if (day > 11)
                    {
                        day = 26;
                    }
                    else
                    {
                        day = 12;
                    }
                    break;
                case 1:
                case 8:
                    if (day > 25)
                    {
                        month += 1;
                        day = 12;
                    }
                    else if (day > 11)
                    {
                        day = 26;
                    }
                    else
                    {
                        day = 17;
                    }
                    break;
                case 12:
                    if (day > 26)
                    {
                        year += 1;
                        month = 1;
                        day = 17;
                    }
                    else if (day > 11)
                    {
                        day = 27;
                    }
                    else
                    {
                        day = 12;
                    }
                    break;
            }

            // Only the month needs padding. Every path sets the day to 12, 17, 26 or 27, so the
            // day always has two digits. A month of 13 cannot arise, because December has its own
            // case.
            if (month < 10)
                monthText = "0" + CoreCommonTypes.FormatString.LongToString(month);
            else
                monthText = CoreCommonTypes.FormatString.LongToString(month);

            return CoreCommonTypes.FormatString.LongToString(year) + monthText + CoreCommonTypes.FormatString.LongToString(day);
        }

		/// <summary>
		/// Fills indata.kommunalInkomstSkatt (the kommunal part alone) and utdata.KommunalSkatt
		/// (that part plus the fees). CalcJobbSkattReduction and Skattereduktion read the indata
		/// field, so kyrkoavgift and begravningsavgift stay out of their limits.
		/// </summary>
		public void KommunalSkatt()
		{
			double aUnderlag = 0.0;

			if (this.indata.Gd)
			{
                // In the Gd case the base is built from the income fields directly rather than
                // from SkattepliktigInkomst. AbsValue makes the result positive even when
                // allmannaAvdrag pushes the base below zero.
                if (this.indata.utlandskNyckelperson)
                {
                    aUnderlag = this.indata.underlagNyckelPerson + this.indata.aktivNVH + this.indata.passivNVH - this.indata.allmannaAvdrag;
                }
                else
                {
                    aUnderlag = this.indata.inkomstTjanst + this.indata.aktivNVH + this.indata.passivNVH - this.indata.allmannaAvdrag;
                }
                utdata.KommunalSkatt = CTMath.AbsValue(CTMath.RoundDown(100, aUnderlag) * (this.indata.kommunalSkatteSats / 100));
				this.indata.kommunalInkomstSkatt = CTMath.AbsValue(CTMath.RoundDown(100, aUnderlag) * (this.indata.kommunalSkatteSats / 100));
				this.indata.kyrkoavgift = 0;
				this.indata.begravningsavgift = 0;
			}
			else
			{
				// When not Gd, each amount is a percentage of SkattepliktigInkomst, rounded with
				// RoundDown(1, ...).
				this.indata.kommunalInkomstSkatt = CTMath.RoundDown(1, utdata.SkattepliktigInkomst * this.indata.kommunalSkatteSats / 100);

				string aKommun = this.indata.kommun.ToUpper();
                // For these two kommun names each fee is rounded on its own. Elsewhere the two
                // rates are rounded together and kyrkoavgift is what remains after
                // begravningsavgift, so the pair sums to the rounded combined amount. Example:
                // 300050 at 1.03 plus 0.25 percent gives 3840 combined, 750 begravningsavgift and
                // 3090 kyrkoavgift.
                if (aKommun == "STOCKHOLM" || aKommun == "TRANÅS")
				{
					// 2011/2012 avrundning efteråt.
					this.indata.begravningsavgift = CTMath.RoundDown(1, utdata.SkattepliktigInkomst * (this.indata.begravningsSkatteSats / 100));
					this.indata.kyrkoavgift = CTMath.RoundDown(1, utdata.SkattepliktigInkomst * (this.indata.forsamlingsSkatteSats / 100));
				}
				else
				{
					double aKyrkoAvgift = CTMath.RoundDown(1, utdata.SkattepliktigInkomst * (this.indata.forsamlingsSkatteSats / 100 + this.indata.begravningsSkatteSats / 100));
					this.indata.begravningsavgift = CTMath.RoundDown(1, utdata.SkattepliktigInkomst * (this.indata.begravningsSkatteSats / 100));
					this.indata.kyrkoavgift = aKyrkoAvgift - this.indata.begravningsavgift;
				}

				// kyrkoavgift is cleared after the split, so non-members still have
				// begravningsavgift counted.
				if (!this.indata.medlemISvenskaKyrkan)
					this.indata.kyrkoavgift = 0;

                utdata.slutligKommskatt = this.indata.kommunalInkomstSkatt + this.indata.kyrkoavgift + this.indata.begravningsavgift;

				// A SkattepliktigInkomst of exactly zero gives KommunalSkatt zero, while the
				// indata fields computed above are kept.
				if (utdata.SkattepliktigInkomst == 0)
				{
					utdata.KommunalSkatt = 0;
				}
				else
				{
					utdata.KommunalSkatt = utdata.slutligKommskatt;
				}
			}
		}

		/// <summary>
		/// Can be negative when IBmoms exceeds UBmoms. Skatter adds it as it is.
		/// </summary>
		public void Moms()
		{
			utdata.moms = this.indata.UBmoms - this.indata.IBmoms;
		}

		/// <summary>
		/// Builds the final balance from slutligSkatt, preliminarSkatt and the payment fields, adds
		/// the interest from KIRanta, and leaves three direction flags plus three absolute amounts.
		/// KIRanta must run first because kiRantaIsIntakt and kiRantaBeraknad come from it.
		/// </summary>
		public void OverskottsRantaEllerKvarSkatteAvgift()
		{
			utdata.summaFyllnadsinbetalningar = this.indata.betaltSenastFeb10 + this.indata.betaltSenastMaj03 + this.indata.saldoPaSkattekonto;
			utdata.overskottEllerKvarSkatt = utdata.slutligSkatt - utdata.preliminarSkatt - utdata.summaFyllnadsinbetalningar + this.indata.forseningsAvgift + this.indata.tillgodofordRedHUS;
			
            // Auto-calculated interest is income when kiRantaIsIntakt is set and a cost otherwise.
            // A manual cost entry is negated for this result only, so the stored entry keeps its
            // sign on the next run. The value is then subtracted from the balance below.
            bool aNegeraKiRanta = false;
            // In auto mode kiRanta is overwritten on every run, so a manual value stored there is
            // replaced while kiRantaAutoCalculate is set.
            if (this.indata.kiRantaAutoCalculate)
			{
				// 2011
				if (utdata.kiRantaIsIntakt)
				{
					this.indata.kiRanta = this.indata.kiRantaBeraknad;
				}
				else
				{
					this.indata.kiRanta = -this.indata.kiRantaBeraknad;
				}
			}
			else if (!this.indata.kiRantaAutoCalculate && !utdata.kiRantaIsIntakt)
			{
				aNegeraKiRanta = true;
			}
			// 2011
			
			//Om överskott eller kvarskatt
			utdata.overskottsRantaEllerKvarSkatteAvgift = aNegeraKiRanta ? -this.indata.kiRanta : this.indata.kiRanta;
			// Example: a balance of 5000 owed and auto interest of 200 as a cost. kiRanta is −200,
			// so the amount to pay is 5000 − (−200) = 5200.
			utdata.attBetalaEllerAttAterfa = utdata.overskottEllerKvarSkatt - utdata.overskottsRantaEllerKvarSkatteAvgift;
    
			// The flags are read from the signed values, so they must be set before the absolute
			// values below replace them.
			utdata.kvarSkatt = utdata.overskottEllerKvarSkatt > 0 ? true : false;
			utdata.kvarSkattAvgift = utdata.overskottsRantaEllerKvarSkatteAvgift <= 0 ? true : false;
			utdata.attBetala = utdata.attBetalaEllerAttAterfa > 0 ? true : false;

			utdata.overskottEllerKvarSkatt = CTMath.AbsValue(utdata.overskottEllerKvarSkatt);
			utdata.overskottsRantaEllerKvarSkatteAvgift = CTMath.AbsValue(utdata.overskottsRantaEllerKvarSkatteAvgift);
			utdata.attBetalaEllerAttAterfa = CTMath.AbsValue(utdata.attBetalaEllerAttAterfa);
		}



		/// <summary>
		/// Computes two bases, one for inkomstAnstallning and one for inkomstAnnatForvarv, sharing
		/// one cap of 8.07 times INKOMSTBASBELOPP. The first base fills the cap first, and the
		/// second takes what is left. The fee is PENSIONSAVGIFT on each base, rounded through
		/// HUNDRA_AVRUNDNING and RoundDown(100, ...). Low total income, the AnyForm check, Gd and
		/// the dodsbo flags clear the bases used for pensionsAvgift.
		/// </summary>
		public void PensionsAvgift()
		{
			double aUnused = 0;
			double aCheck1 = 0;
			double aCheck2 = 0;
			double aCheck3 = 0;
			double aUnderlag;
			bool aPensionsAvgiftAnstallningReached = false;
            
            // Each indata base is capped on its own here. The shared cap is applied below through
            // aCheck1 and aCheck2.
            indata.underlagPensionAnstallning = CTMath.MinValue(CTMath.PosValue(indata.inkomstAnstallning + indata.kod120 - indata.avgarAnstallning), 8.07 * indata.INKOMSTBASBELOPP);
            indata.underlagPensionAnnatForvarv = CTMath.MinValue(CTMath.PosValue(indata.inkomstAnnatForvarv - indata.avgarAnnatForvarv), 8.07 * indata.INKOMSTBASBELOPP);

            aCheck2 = CTMath.PosValue(indata.inkomstAnstallning + indata.kod120 - indata.avgarAnstallning);
			aCheck3 = CTMath.RoundDown(100, CTMath.PosValue(indata.inkomstAnnatForvarv - indata.avgarAnnatForvarv));


			// Example: INKOMSTBASBELOPP 70000 gives a cap of 564900. Anstallning income of 500000
			// uses 500000 and leaves 64900, so 100000 of the other income contributes only 64900.
			// Anstallning income of 600000 fills the cap, and the other income contributes
			// nothing.
			if (aCheck2 > 8.07 * indata.INKOMSTBASBELOPP)
			{
				aCheck1 = 8.07 * indata.INKOMSTBASBELOPP;
				aPensionsAvgiftAnstallningReached = true;
                indata.underlagPensionAnnatForvarv = 0;
			}
			else
			{
				aCheck1 = aCheck2;
				// Annars beräknar vi för annat förvärvsarbete som anställning.
				aUnused = 8.07 * indata.INKOMSTBASBELOPP - aCheck1;
			}

			if (aCheck2 == 0)
				aUnused = 8.07 * indata.INKOMSTBASBELOPP;


			if (!aPensionsAvgiftAnstallningReached)
			{
				if (aCheck3 > aUnused)
				{
					aCheck2 = aUnused;
				}
				else
				{
					aCheck2 = aCheck3;
				}
			}
			else
			{
				aCheck2 = 0;
			}

			aUnderlag = aCheck1 + aCheck2;

			// Neds.
			long aTmp1 = (long)(indata.PENSIONSAVGIFT * CTMath.PosValue(aCheck1 - indata.kod120));
			// kod120 is taken out of the first base before the fee, clamped with PosValue. These
			// two split fields use the bases before the zeroing steps below, so they can be
			// nonzero even when pensionsAvgift ends up zero.
			utdata.pensionsAvgiftAnstallning = CTMath.RoundDown(100, (double)aTmp1 + indata.HUNDRA_AVRUNDNING);

			long aTmp2 = (long)(indata.PENSIONSAVGIFT * aCheck2);
			utdata.pensionsAvgiftAnnatForvarv = CTMath.RoundDown(100, (double)aTmp2 + indata.HUNDRA_AVRUNDNING);

			// Rounded total income below GRUNDAVDRAG_BAS_VIKT times BASBELOPP gives no fee.
			if (CTMath.RoundDown(100, indata.inkomstAnstallning + indata.kod120) + CTMath.RoundDown(100, indata.inkomstAnnatForvarv) < indata.GRUNDAVDRAG_BAS_VIKT * indata.BASBELOPP)
			{
				aUnderlag = 0;
				aCheck1 = 0;
				aCheck2 = 0;
			}

            if (WinSkattMain.Instance.AnyForm.IsPensionarGamlaSystemet(""))
			{
				aUnderlag = 0;
				aCheck1 = 0;
				aCheck2 = 0;
			}

			if (indata.Gd || indata.dodsbo || indata.dodsbo1991EllerTidigare)
			{
				aUnderlag = 0;
				aCheck1 = 0;
				aCheck2 = 0;
			}

			aUnderlag = CTMath.RoundDown(100, aUnderlag);

			// choice 4 adds a 1000 bump to aUnderlag, which is only used for the marginal-tax run.
			if (this.choice == 4)
			{
				aUnderlag += 1000;
			}

			// Neds.
			if (indata.dodsbo || indata.dodsbo1991EllerTidigare)
			{
				utdata.pensionsAvgift = 0;
			}
			else
			{
				// Same formulas as above, now on the bases after the zeroing steps, summed into
				// pensionsAvgift.
				long aTmp3 = (long)(indata.PENSIONSAVGIFT * CTMath.PosValue(aCheck1 - indata.kod120));
				utdata.pensionsAvgift = CTMath.RoundDown(100, (double)aTmp3 + indata.HUNDRA_AVRUNDNING);

				long aTmp4 = (long)(indata.PENSIONSAVGIFT * aCheck2);
				utdata.pensionsAvgift += CTMath.RoundDown(100, (double)aTmp4 + indata.HUNDRA_AVRUNDNING);
			}
			// Ej i bruk längre.
			utdata.pensionsAvgift75Procent = 0;
		}

		/// <summary>
		/// Writes TaxeradInkomst, TaxeradForvarvsInkomst, UnderlagGd and GrundAvdragsTak. Negative
		/// NVH values are treated as zero for this step only: the clamped values are put into
		/// indata, and the entered values are restored at the end, so later steps see them
		/// unchanged.
		/// </summary>
		public void TaxeradInkomst()
		{
			// Sjukpeng i NVH kan vara negativa.
			double aInputAktivNVH = indata.aktivNVH;
			double aInputPassivNVH = indata.passivNVH;
			indata.aktivNVH = CTMath.PosValue(indata.aktivNVH);
			indata.passivNVH = CTMath.PosValue(indata.passivNVH);

			if (this.indata.utlandskNyckelperson)
			{
				// Example: inkomstTjanst 400000, aktivNVH 50000, passivNVH −10000 (treated as 0)
				// and allmannaAvdrag 5000 give 445000. With utlandskNyckelperson set, the sum
				// starts from underlagNyckelPerson instead of inkomstTjanst.
				utdata.TaxeradInkomst = CTMath.PosValue(CTMath.RoundDown(100, indata.underlagNyckelPerson + indata.aktivNVH + indata.passivNVH - indata.allmannaAvdrag));
			}
			else
			{
				utdata.TaxeradInkomst = CTMath.PosValue(CTMath.RoundDown(100, indata.inkomstTjanst + indata.aktivNVH + indata.passivNVH - indata.allmannaAvdrag));
			}
			// UnderlagGd leaves out inkomstTjanst entirely and uses the clamped NVH values.
			utdata.UnderlagGd = indata.aktivNVH + indata.passivNVH - indata.allmannaAvdrag;
			utdata.TaxeradForvarvsInkomst = utdata.TaxeradInkomst;

			if (this.indata.utlandskNyckelperson)
			{
                // The basic-deduction cap leaves out SELVATO payments and passive NVH. Key persons
                // again use 75 percent of service income.
                utdata.GrundAvdragsTak = (this.indata.inkomstTjanst - this.indata.ersattningarFranSELVATO) * 0.75 + indata.aktivNVH - indata.allmannaAvdrag;

			}
			else
			{
				// In both branches the cap leaves out passivNVH and ersattningarFranSELVATO. After
				// rounding it is clamped with PosValue.
				utdata.GrundAvdragsTak = indata.inkomstTjanst + indata.aktivNVH - indata.allmannaAvdrag - this.indata.ersattningarFranSELVATO;
			}

			utdata.TaxeradInkomst = CTMath.RoundDown(100, utdata.TaxeradInkomst);
            utdata.GrundAvdragsTak = CTMath.PosValue(CTMath.RoundDown(100, utdata.GrundAvdragsTak));
			indata.aktivNVH = aInputAktivNVH;
			indata.passivNVH = aInputPassivNVH;
		}

		/// <summary>
		/// Fills the two sjo fields in indata that SkattepliktigInkomst and Skattereduktion read
		/// later. Without the flag, both are cleared so values from an earlier run do not remain.
		/// </summary>
		public void SjoInkomst()
		{
			if (!indata.sjoIsSjoinkomst)
			{
				indata.sjoSjoinkomstAvdrag = 0;
				indata.sjoSjoinkomstReduktion = 0;
				return;
			}

			if (indata.sjoIsNarfart)
			{
				if (indata.sjoIsHelaAret)
				{
					indata.sjoSjoinkomstAvdrag = 35000;
					indata.sjoSjoinkomstReduktion = 9000;
				}
				else
				{
					// Part-year amounts scale by days over 365: 146 days give 35000*0.4 = 14000
					// and 9000*0.4 = 3600. The avdrag is rounded with RoundDown(100, ...), the
					// reduktion with RoundDown(1, ...).
					indata.sjoSjoinkomstAvdrag = CTMath.RoundDown(100, (double)35000 * indata.sjoAntaldagar / 365);
					indata.sjoSjoinkomstReduktion = CTMath.RoundDown(1, (double)9000 * indata.sjoAntaldagar / 365);
				}
			}
			else
			{
				if (indata.sjoIsHelaAret)
				{
					indata.sjoSjoinkomstAvdrag = 36000;
					indata.sjoSjoinkomstReduktion = 14000;
				}
				else
				{
					indata.sjoSjoinkomstAvdrag = CTMath.RoundDown(100, (double)36000 * indata.sjoAntaldagar / 365);
					indata.sjoSjoinkomstReduktion = CTMath.RoundDown(1, (double)14000 * indata.sjoAntaldagar / 365);
				}
			}

		}

		/// <summary>
		/// Depends on TaxeradInkomst, GrundAvdrag and SjoInkomst having run. Example: 445000 −
		/// grundAvdrag 15000 − sjoSjoinkomstAvdrag 14000 gives 416000 when the other terms are
		/// zero. A negative result is clamped with PosValue.
		/// </summary>
		public void SkattepliktigInkomst()
		{
			utdata.SkattepliktigInkomst = CTMath.PosValue(utdata.TaxeradInkomst - utdata.grundAvdrag - utdata.allmanSjukforsakringsavgift - utdata.pensionsAvgift75Procent  - indata.sjoSjoinkomstAvdrag);
		}

		/// <summary>
		/// The dodsbo1991 branch ignores the parameter and taxes TaxeradForvarvsInkomst:
		/// INKOMST_PROCENT on the whole rounded amount, plus the rate gap above BRYTPUNKT_HIGH.
		/// That branch leaves the split fields untouched. Other positive incomes go through
		/// GetStatligInkomstSkatt, which also writes the split fields. Otherwise the split fields
		/// are cleared.
		/// </summary>
		public void StatligSkatt(double skattepliktigInkomst, ref double statligInkomstSkatt)
		{
			if (indata.dodsbo1991EllerTidigare && utdata.TaxeradForvarvsInkomst > 0)
			{
				statligInkomstSkatt = CTMath.PosValue(
					indata.INKOMST_PROCENT 
					* CTMath.RoundDown(100, utdata.TaxeradForvarvsInkomst) 
					+ (indata.INKOMST_PROCENT_HIGH - indata.INKOMST_PROCENT) 
					* CTMath.PosValue(utdata.TaxeradForvarvsInkomst - indata.BRYTPUNKT_HIGH));
			}
			else if (skattepliktigInkomst > 0)
			{
				statligInkomstSkatt = GetStatligInkomstSkatt(skattepliktigInkomst);
			}
			else
			{
				statligInkomstSkatt = 0;
                utdata.statligSkatt25Skatt = 0;
                utdata.statligSkatt20Skatt = 0;
			}
		}



		/// <summary>
		/// Below 200, including negative capital income, the amount is zero. Otherwise it is
		/// KAPSKATT on the whole amount.
		/// </summary>
		public void StatligSkattKap()
		{
			if (utdata.InkomstKap < 200)
			{
				utdata.StatligSkattKap = 0;
			}
			else
			{
				utdata.StatligSkattKap = CTMath.RoundDown(1, indata.KAPSKATT * utdata.InkomstKap);
			}
		}

        /// <summary>
        /// Runs last in Compute, so it sees SkattepliktigInkomst and TaxeradInkomst as final. The
        /// lower base is the slice of SkattepliktigInkomst between BRYTPUNKT and BRYTPUNKT_HIGH.
        /// The upper base compares TaxeradInkomst with BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG.
        /// </summary>
        public void StatligSkattSpec()
        { 
            utdata.statligSkatt20Underlag = CTMath.PosValue(CTMath.MinValue(utdata.SkattepliktigInkomst, indata.BRYTPUNKT_HIGH) - indata.BRYTPUNKT);
            utdata.statligSkatt25Underlag = CTMath.PosValue(utdata.TaxeradInkomst - indata.BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG);
        }

		/// <summary>
		/// Lowers amounts in utdata by the utl amounts in one of three modes: manually entered
		/// utlManBelopp values, the utlMetodCredit method, or otherwise a third mode that can raise
		/// statligInkomstSkatt. It must run after AvkastningsSkatt, KommunalSkatt and
		/// FastighetsSkatt, whose amounts it reduces, and before Skatter, which sums them.
		/// </summary>
		public void UtlSkatt()
        {
			double aForvarvsFaktor = 0;
			double aUtlandFaktor = 0;
			double aVal;

            if (indata.utlManBeloppOvrigSkatt > 0 || indata.utlManBeloppKapitalSkatt > 0 || indata.utlManBeloppAvkastningsSkatt > 0)
            {
                double aCheck1 = indata.utlManBeloppOvrigSkatt + indata.utlManBeloppKapitalSkatt;
                // The avkastning amount is offset only up to avkastningsSkatt. 3000 against 5000
                // leaves 2000. 8000 against 5000 offsets 5000 and leaves 0.
                double aCheck2 = indata.utlManBeloppAvkastningsSkatt;
                double aCheck3 = indata.utlManBeloppKapitalSkatt;
                double aCheck4 = indata.utlManBeloppOvrigSkatt;
				// Avräkna avkastningsskatt
				if (aCheck2 < utdata.avkastningsSkatt)
				{
					utdata.utlAvrakning = aCheck2;
					utdata.avkastningsSkatt -= aCheck2;
					aCheck2 = 0;
				}
				else if (aCheck2 >= utdata.avkastningsSkatt)
				{
					utdata.utlAvrakning = utdata.avkastningsSkatt;
					utdata.avkastningsSkatt = 0;
					aCheck2 = 0;
				}

                // The remaining amount is taken in a fixed order: StatligSkattKap, then
                // statligInkomstSkatt, then KommunalSkatt, then FastighetsSkatt. Example: 25000
                // against StatligSkattKap 10000 and statligInkomstSkatt 30000 clears the first and
                // leaves the second at 15000.
                if (aCheck1 < utdata.StatligSkattKap)
                {
					utdata.utlAvrakning += aCheck1;
                    utdata.StatligSkattKap -= aCheck1;
                    aCheck1 = 0;
                }
                else if (aCheck1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt)
                {
					utdata.utlAvrakning += aCheck1;
					aCheck1 -= utdata.StatligSkattKap;
                    utdata.StatligSkattKap = 0;
                    utdata.statligInkomstSkatt -= aCheck1;
                }
				else if (aCheck1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt)
                {
					utdata.utlAvrakning += aCheck1;
					aCheck1 -= utdata.StatligSkattKap;
					aCheck1 -= utdata.statligInkomstSkatt;
                    utdata.StatligSkattKap = 0;
                    utdata.statligInkomstSkatt = 0;
                    utdata.KommunalSkatt -= aCheck1;
                }
                else if (aCheck1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt + utdata.FastighetsSkatt)
                {
					utdata.utlAvrakning += aCheck1;
					aCheck1 -= utdata.StatligSkattKap;
					aCheck1 -= utdata.statligInkomstSkatt;
					aCheck1 -= utdata.KommunalSkatt;
                    utdata.StatligSkattKap = 0;
                    utdata.statligInkomstSkatt = 0;
                    utdata.KommunalSkatt = 0;
                    utdata.FastighetsSkatt -= aCheck1;
                }
                else
                {
					utdata.utlAvrakning += utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt;
                    utdata.StatligSkattKap = 0;
                    utdata.statligInkomstSkatt = 0;
                    utdata.KommunalSkatt = 0;
                    utdata.FastighetsSkatt = 0;
                }


            }
            else if (indata.utlMetodCredit)
            {
                utdata.utlExempSkatt = 0;
                // The utl share of income scales each amount. utlForvarsInk 100000 over 400000
                // gives 0.25, so statligInkomstSkatt 40000 contributes 10000 and KommunalSkatt
                // 120000 contributes 30000. A non-positive denominator leaves the factor at zero.
                if (indata.inkomstTjanst + indata.aktivNVH > 0)
                {
                    aForvarvsFaktor = indata.utlForvarsInk / (indata.inkomstTjanst + indata.aktivNVH);
                }
                aVal = 0;
                utdata.utlStFastSkatt = aVal;
                utdata.utlStInkSkatt = utdata.statligInkomstSkatt * aForvarvsFaktor;
                utdata.utlStKomSkatt = utdata.KommunalSkatt * aForvarvsFaktor;
                aForvarvsFaktor = 0;
                if (indata.beskattningsbarInkomstKap > 0)
                {
                    aForvarvsFaktor = indata.utlKapitalInk / indata.beskattningsbarInkomstKap;
                }
                utdata.utlStKapSkatt = utdata.StatligSkattKap * aForvarvsFaktor;
                utdata.utlSparrBelopp = utdata.utlStFastSkatt + utdata.utlStInkSkatt + utdata.utlStKomSkatt + utdata.utlStKapSkatt;
                double aAvdrag1 = indata.utlBetKapitalSkatt + indata.utlBetOvrigSkatt;
                // The offset can never exceed utlSparrBelopp. Equality means either the cap was
                // reached or the paid amount matched it exactly.
                aAvdrag1 = CTMath.MinValue(aAvdrag1, utdata.utlSparrBelopp);
                // Casting to long drops any fraction of the paid amounts.
                long aPenVal1 = (long)indata.utlBetKapitalSkatt;
                long aPenVal2 = (long)indata.utlBetOvrigSkatt;
                if (aAvdrag1 == utdata.utlSparrBelopp)
                {
                    if (aAvdrag1 < utdata.StatligSkattKap)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        utdata.StatligSkattKap -= aAvdrag1;
                        aAvdrag1 = 0;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        // In this band only the capital part, up to aPenVal1, comes off
                        // StatligSkattKap. The rest comes off statligInkomstSkatt.
                        aAvdrag1 -= CTMath.MinValue(utdata.StatligSkattKap, aPenVal1);
                        utdata.StatligSkattKap -= CTMath.MinValue(utdata.StatligSkattKap, aPenVal1);
                        utdata.statligInkomstSkatt -= aAvdrag1;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        aAvdrag1 -= utdata.StatligSkattKap;
                        utdata.StatligSkattKap = 0;
                        aAvdrag1 -= utdata.statligInkomstSkatt;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt -= aAvdrag1;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt + utdata.FastighetsSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        aAvdrag1 -= utdata.StatligSkattKap;
                        aAvdrag1 -= utdata.statligInkomstSkatt;
                        aAvdrag1 -= utdata.KommunalSkatt;
                        utdata.StatligSkattKap = 0;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt = 0;
                        utdata.FastighetsSkatt -= aAvdrag1;
                    }
                }
                else if ((indata.utlBetKapitalSkatt > 0 && indata.utlBetOvrigSkatt == 0) || (indata.utlBetOvrigSkatt > 0 && indata.utlBetKapitalSkatt == 0))
                {
                    if (aAvdrag1 < utdata.StatligSkattKap)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        utdata.StatligSkattKap -= aAvdrag1;
                        aAvdrag1 = 0;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        aAvdrag1 -= utdata.StatligSkattKap;
                        utdata.StatligSkattKap = 0;
                        utdata.statligInkomstSkatt -= aAvdrag1;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        aAvdrag1 -= utdata.StatligSkattKap;
                        utdata.StatligSkattKap = 0;
                        aAvdrag1 -= utdata.statligInkomstSkatt;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt -= aAvdrag1;
                    }
                    else if (aAvdrag1 < utdata.StatligSkattKap + utdata.statligInkomstSkatt + utdata.KommunalSkatt + utdata.FastighetsSkatt)
                    {
                        utdata.utlAvrakning = aAvdrag1;
                        aAvdrag1 -= utdata.StatligSkattKap;
                        aAvdrag1 -= utdata.statligInkomstSkatt;
                        aAvdrag1 -= utdata.KommunalSkatt;
                        utdata.StatligSkattKap = 0;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt = 0;
                        utdata.FastighetsSkatt -= aAvdrag1;
                    }
                }
                else if (indata.utlBetKapitalSkatt > 0 && indata.utlBetOvrigSkatt > 0)
                {
                    // When both kinds are paid, each is applied on its own: the capital amount
                    // against StatligSkattKap, and the other against statligInkomstSkatt, then
                    // KommunalSkatt, then FastighetsSkatt.
                    if (aPenVal1 < utdata.StatligSkattKap)
                    {
                        utdata.utlAvrakning = aPenVal1;
                        utdata.StatligSkattKap -= aPenVal1;
                        aPenVal1 = 0;
                    }
                    else
                    {
                        aPenVal1 -= (long)utdata.StatligSkattKap;
                        utdata.StatligSkattKap = 0;
                    }

                    if (aPenVal2 < utdata.statligInkomstSkatt)
                    {
                        utdata.statligInkomstSkatt -= aPenVal2;
                        aPenVal2 = 0;
                    }
                    else if (aPenVal2 < utdata.statligInkomstSkatt + utdata.KommunalSkatt)
                    {
                        aPenVal2 -= (long)utdata.statligInkomstSkatt;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt -= aPenVal2;
                    }
                    else if (aPenVal2 < utdata.statligInkomstSkatt + utdata.KommunalSkatt + utdata.FastighetsSkatt)
                    {
                        aPenVal2 -= (long)utdata.statligInkomstSkatt;
                        aPenVal2 -= (long)utdata.KommunalSkatt;
                        utdata.StatligSkattKap = 0;
                        utdata.statligInkomstSkatt = 0;
                        utdata.KommunalSkatt = 0;
                        utdata.FastighetsSkatt -= aPenVal2;
                    }
                }
            }
            else
            {
                // Third mode: the tax is recomputed on SkattepliktigInkomst plus utlForvarsInk and
                // scaled to the SkattepliktigInkomst share. Any excess over the current
                // statligInkomstSkatt is added to it.
                utdata.utlStFastSkatt = 0;
                utdata.utlStInkSkatt = 0;
                utdata.utlStKomSkatt = 0;
                utdata.utlStKapSkatt = 0;
                utdata.utlSparrBelopp = 0;
                if (indata.utlForvarsInk > 0)
                {
                    if (utdata.SkattepliktigInkomst + indata.utlForvarsInk > 0)
                    {
                        // Example: SkattepliktigInkomst 300000 and utlForvarsInk 200000 give 0.6.
                        // If StatligSkatt on 500000 is 60000, the share is 36000. With
                        // statligInkomstSkatt 20000, the 16000 excess becomes utlExempSkatt.
                        // Unless the dodsbo1991 branch applies, the call also overwrites the split
                        // fields with values for the combined income.
                        aUtlandFaktor = utdata.SkattepliktigInkomst / (utdata.SkattepliktigInkomst + indata.utlForvarsInk);
                    }
                    double aTmp = 0;
                    StatligSkatt(utdata.SkattepliktigInkomst + indata.utlForvarsInk, ref aTmp);
                    utdata.utlExempSkatt = CTMath.PosValue(aTmp * aUtlandFaktor - utdata.statligInkomstSkatt);
                    if (utdata.utlExempSkatt > 0)
                    {
                        utdata.statligInkomstSkatt += utdata.utlExempSkatt;
                    }
                }
            }

            // False only when no utlExempSkatt arose and neither paid amount was entered.
            utdata.utlSkattAnvands = !(utdata.utlExempSkatt == 0 && (indata.utlBetKapitalSkatt == 0 && indata.utlBetOvrigSkatt == 0));
        }

		/// <summary>
		/// Sums the latest no earlier years, counting back from ackInk9. no = 3 adds ackInk9,
		/// ackInk8 and ackInk7. Zero or negative adds nothing, and 9 or more adds all nine. A
		/// fractional no counts like the next integer up, so 2.5 adds three values.
		/// </summary>
		public double BeskattingsbarAckInkomst(double no)
		{
			double ret = 0;

			if (no > 0)
				ret += indata.ackInk9;
			if (no > 1)
				ret += indata.ackInk8;
			if (no > 2)
				ret += indata.ackInk7;
			if (no > 3)
				ret += indata.ackInk6;
			if (no > 4)
				ret += indata.ackInk5;
			if (no > 5)
				ret += indata.ackInk4;
			if (no > 6)
				ret += indata.ackInk3;
			if (no > 7)
				ret += indata.ackInk2;
			if (no > 8)
				ret += indata.ackInk1;

			return ret;
		}

		/// <summary>
		/// Returns the amount Skattereduktion stores as reduktionJobbSkatteAvdrag. Nothing is given
		/// for a zero base, zero manaderISverige or either dodsbo flag. The non-pensioner case, and
		/// the Is65UnderAret year, get a band amount over BASBELOPP less grundAvdrag, times
		/// kommunalSkatteSats and the month share. Pensioners get a flat-rate amount. When both
		/// tests hold, the pensioner result replaces the first.
		/// </summary>
		public double CalcJobbSkattReduction()
		{
			double ret = 0;
			double checkVal = CTMath.RoundDown(100,indata.underlagJobbSkatteavdrag);
			double reduct = 0;
			double utnyttjad = 0;//Used
			if (checkVal != 0 && indata.manaderISverige != 0 && !indata.dodsbo && !indata.dodsbo1991EllerTidigare)
			{
                if (!IsPensionar() || Is65UnderAret())
				{
					// Example with BASBELOPP 50000 and checkVal 100000, in the second band (45500
					// to 136000): 45500 + 0.304*54500 = 62068. Less grundAvdrag 20000 this is
					// 42068, and at kommunalSkatteSats 32 over 12 months about 13462. Only the
					// lowest band is capped by the taxes less the pension fee.
					if (checkVal <= 0.91 * indata.BASBELOPP)
					{
						reduct = CTMath.PosValue(checkVal - utdata.grundAvdrag);
						ret = reduct * (indata.kommunalSkatteSats / 100 * (indata.manaderISverige / 12));
						double pensionsAvgiftReduktion = CTMath.PosValue(CTMath.RoundDown(100, utdata.pensionsAvgift));
						utnyttjad = utdata.statligInkomstSkatt
							+ indata.kommunalInkomstSkatt + utdata.FastighetsSkatt + utdata.StatligSkattKap;
						ret = CTMath.MinValue(ret, CTMath.PosValue(utnyttjad - pensionsAvgiftReduktion));
					}
					else if (checkVal > 0.91 * indata.BASBELOPP
						&& checkVal <= 2.72 * indata.BASBELOPP)
					{
						reduct = CTMath.PosValue(0.91 * indata.BASBELOPP + 0.304 * CTMath.PosValue(checkVal - 0.91 * indata.BASBELOPP) - utdata.grundAvdrag);
						ret = reduct * (indata.kommunalSkatteSats / 100 * (indata.manaderISverige / 12));
					}
					else if (checkVal > 2.72 * indata.BASBELOPP
						&& checkVal <= (double)7 * indata.BASBELOPP)
					{
						reduct = CTMath.PosValue(1.461 * indata.BASBELOPP + 0.095 * CTMath.PosValue(checkVal - 2.72 * indata.BASBELOPP) - utdata.grundAvdrag);
						ret = reduct * (indata.kommunalSkatteSats / 100 * (indata.manaderISverige / 12));
					}
					else if (checkVal > (double)7 * indata.BASBELOPP) 
					{
						reduct = CTMath.PosValue(1.868 * indata.BASBELOPP - utdata.grundAvdrag);
						ret = reduct * (indata.kommunalSkatteSats / 100 * (indata.manaderISverige / 12));
					}
				}

                // PENSIONAR
                if (IsPensionar())
				{
					// Pensioner bands: 20 percent of the base up to 100000, 5 percent plus 15000
					// up to 300000, and 30000 above, each scaled by months. Example: 200000 gives
					// 10000 + 15000 = 25000. Every band is capped by the taxes less the pension
					// fee, and by indata.kommunalInkomstSkatt.
					if (checkVal <= 100000)
					{
						reduct = checkVal;
						ret = reduct * 0.20 * (indata.manaderISverige / 12);
						double pensionsAvgiftReduktion = CTMath.PosValue(CTMath.RoundDown(100, utdata.pensionsAvgift));
						utnyttjad = utdata.statligInkomstSkatt
							+ indata.kommunalInkomstSkatt + utdata.FastighetsSkatt + utdata.StatligSkattKap;
						utnyttjad = CTMath.PosValue(utnyttjad - pensionsAvgiftReduktion);
						utnyttjad = CTMath.MinValue(utnyttjad, indata.kommunalInkomstSkatt);
						ret = CTMath.MinValue(ret, utnyttjad);

					}
					else if (checkVal > 100000 && checkVal <= 300000)
					{
						reduct = checkVal;
						ret = (reduct * 0.05 + 15000) * (indata.manaderISverige / 12);
						double pensionsAvgiftReduktion = CTMath.PosValue(CTMath.RoundDown(100, utdata.pensionsAvgift));
						utnyttjad = utdata.statligInkomstSkatt
							+ indata.kommunalInkomstSkatt + utdata.FastighetsSkatt + utdata.StatligSkattKap;
						utnyttjad = CTMath.PosValue(utnyttjad - pensionsAvgiftReduktion);
						utnyttjad = CTMath.MinValue(utnyttjad, indata.kommunalInkomstSkatt);
						ret = CTMath.MinValue(ret, utnyttjad);

					}
					else if (checkVal > 300000)
					{
						ret = 30000 * (indata.manaderISverige / 12);
						double pensionsAvgiftReduktion = CTMath.PosValue(CTMath.RoundDown(100, utdata.pensionsAvgift));
						utnyttjad = utdata.statligInkomstSkatt
							+ indata.kommunalInkomstSkatt + utdata.FastighetsSkatt + utdata.StatligSkattKap;
						utnyttjad = CTMath.PosValue(utnyttjad - pensionsAvgiftReduktion);
						utnyttjad = CTMath.MinValue(utnyttjad, indata.kommunalInkomstSkatt);
						ret = CTMath.MinValue(ret, utnyttjad);

					}
				}
			}

			// The result passes through RoundDown before it is returned.
			return (CTMath.RoundDown(ret));
		}

        /// <summary>
        /// 15 percent and 30 percent on the two rounded bases. UtlSkatt can lower the result
        /// afterwards, so this step must run first.
        /// </summary>
        public virtual void AvkastningsSkatt()
        { 
            utdata.avkastningsSkatt = 0.15 * CTMath.RoundDown(100, indata.underlagAvkastningsSkatt_15)
                + 0.30 * CTMath.RoundDown(100, indata.underlagAvkastningsSkatt_27);

        }

        public virtual void BolagsSkatt()
        { 

        }

        /// <summary>
        /// Runs the chain with choice 0, so neither the choice 1 nor the choice 4 paths are taken.
        /// </summary>
        public virtual void Compute()
        {
            Compute(0);
        }

		public virtual void Compute(long aChoice)
		{
			// choice is stored before any step because PensionsAvgift, Begransningsregel and
			// Skatter read it.
			this.choice = aChoice;
			//Kommun och GD
			Gd();
            // Gd runs first because it sets indata.Gd and the rates that several steps branch on.
            // SjoInkomst must come before SkattepliktigInkomst and Skattereduktion, which read its
            // fields.
            SjoInkomst();
            // Must come before TaxeradInkomst and KommunalSkatt, which read underlagNyckelPerson.
            AvdragNyckelperson();
			// Taxerad inkomst m.m (utan justering för premiepension)
			TaxeradInkomst();
            /* Denna beräkning ska göras innan både PensionsAvgift och Statlig Inkomstskatt
             * ska beräknas för att användas där.*/
            InkomstKap();
            //Pensionsavgift
            PensionsAvgift();
            //Grundavdrag
            GrundAvdrag();
            //Skattepliktig inkomst
            SkattepliktigInkomst();
			//Statlig inkomstskatt
            StatligSkatt(utdata.SkattepliktigInkomst, ref utdata.statligInkomstSkatt);
			//Kommunalskatt
			KommunalSkatt();
			// Statlig Skatt Kapital
			StatligSkattKap();
            //Extra metoder
			AckInk();

            // Its result is part of the sum that Skatter builds later in this chain.
            ExpansionsmedelsSkatt();

		    // Needs the flags and amounts that AckInk stored. The later steps depend on each other
		    // in turn: Skattereduktion uses FastighetsSkatt, UtlSkatt lowers amounts set above,
		    // Skatter sums them, KIRanta needs slutligSkatt and preliminarSkatt, and
		    // OverskottsRantaEllerKvarSkatteAvgift needs the KIRanta result.
		    BastaRegel();

			//Fastighetsskatt
			FastighetsSkatt();
			//Skattereduktion
			Skattereduktion();
			// Egna avgifter.
			EgenAvgifter();
            // Avkastningsskatt
            AvkastningsSkatt();
			// Moms
			Moms();
			// Utländsk skatt
			UtlSkatt();
			// Summa skatter
			Skatter();
			//Preliminär F- och A-skatt
			PreliminarSkatt();
			// KI-Ränta
			KIRanta();
			// Överskott skatt eller återbetalningsavgift
			OverskottsRantaEllerKvarSkatteAvgift();
            // 2012 Bild 2.
            StatligSkattSpec();
		}

		/// <summary>
		/// Sets the working rate fields in indata before EgenAvgifterCalculate uses them, and
		/// reduces the NVH values. EgenAvgifter later restores the NVH and annatForvarvsArbete
		/// values, but the rate fields stay changed. For IsUngdom the _Ung values are copied into
		/// the general rate fields and also into the general constant fields.
		/// </summary>
		public virtual void EgenAvgifterInit()
        {
            if (IsUngdom())
            {
                indata.sjukforsakringsProcent_Ung_NY = indata.sparadSjukforsakringsProcent_Ung_NY;
                indata.efterlevandeProcent_Ung = indata.sparadEfterlevandeProcent_Ung;
                indata.aldersProcent_Ung = indata.sparadAldersProcent_Ung;
                indata.arbetsSkadeProcent_Ung = indata.sparadArbetsSkadeProcent_Ung;
                indata.foraldraForsakringsProcent_Ung = indata.sparadForaldraForsakringsProcent_Ung;
                indata.loneAvgiftsProcent_Ung = indata.sparadLoneAvgiftsProcent_Ung;
                indata.arbetsmarknadsAvgiftsProcent_Ung = indata.sparadArbetsmarknadsAvgiftsProcent_Ung;

                indata.SJUKFORSAKRINGS_PROCENT_NY = indata.SJUKFORSAKRINGS_PROCENT_UNG_NY;
                indata.EFTERLEVANDE_PROCENT = indata.EFTERLEVANDE_PROCENT_UNG;
                indata.ALDER_PROCENT = indata.ALDER_PROCENT_UNG;
                indata.ARBETSSKADE_PROCENT = indata.ARBETSSKADE_PROCENT_UNG;
                indata.FORALDRAFORSAKRING_PROCENT = indata.FORALDRAFORSAKRING_PROCENT_UNG;
                indata.LONEAVGIFT_PROCENT = indata.LONEAVGIFT_PROCENT_UNG;
                indata.ARBETSMARKNADSAVGIFT_PROCENT = indata.ARBETSMARKNADSAVGIFT_PROCENT_UNG;

                indata.sjukforsakringsProcent_NY = indata.sjukforsakringsProcent_Ung_NY;
                indata.efterlevandeProcent = indata.efterlevandeProcent_Ung;
                indata.aldersProcent = indata.aldersProcent_Ung;
                indata.arbetsSkadeProcent = indata.arbetsSkadeProcent_Ung;
                indata.foraldraForsakringsProcent = indata.foraldraForsakringsProcent_Ung;
                indata.loneAvgiftsProcent = indata.loneAvgiftsProcent_Ung;
                indata.arbetsmarknadsAvgiftsProcent = indata.arbetsmarknadsAvgiftsProcent_Ung;
                // True when any saved _Ung rate differs from its constant, marking that entered
                // rates are in use.
                utdata.egenAvgiftsProcentAndrat = indata.sparadSjukforsakringsProcent_Ung_NY != indata.SJUKFORSAKRINGS_PROCENT_UNG_NY || 
                                                        indata.sparadEfterlevandeProcent_Ung != indata.EFTERLEVANDE_PROCENT_UNG || 
                                                        indata.sparadAldersProcent_Ung != indata.ALDER_PROCENT_UNG || 
                                                        indata.sparadArbetsSkadeProcent_Ung != indata.ARBETSSKADE_PROCENT_UNG || 
                                                        indata.sparadForaldraForsakringsProcent_Ung != indata.FORALDRAFORSAKRING_PROCENT_UNG ||
                                                        indata.sparadLoneAvgiftsProcent_Ung != indata.LONEAVGIFT_PROCENT_UNG || 
                                                        indata.sparadArbetsmarknadsAvgiftsProcent_Ung != indata.ARBETSMARKNADSAVGIFT_PROCENT_UNG;

                // 2016-samband, automatic personalized calculation som befintligt system har.
                if (indata.karensdagar_NY != 7)
                {
                    // karensdagar_NY selects the sjuk rate. 7 keeps the saved rate. 1, 14, 30, 60
                    // and 90 pick a fixed constant. −1 resets to SJUKFORSAKRINGS_PROCENT_UNG_NY.
                    // Any other value leaves the saved rate.
                    if (indata.karensdagar_NY == 1)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_EN_KARENSDAG_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUK_EN_KARENSDAG_UNG_NY;
                    }
                    else if (indata.karensdagar_NY == 14)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_FJORTON_KARENSDAGAR_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUK_FJORTON_KARENSDAGAR_UNG_NY;
                    }
                    else if (indata.karensdagar_NY == 30)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_TRETTIO_KARENSDAGAR_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUK_TRETTIO_KARENSDAGAR_UNG_NY;
                    }
                    else if (indata.karensdagar_NY == 60)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_SEXTIO_KARENSDAGAR_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUK_SEXTIO_KARENSDAGAR_UNG_NY;
                    }
                    else if (indata.karensdagar_NY == 90)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_NITTIO_KARENSDAGAR_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUK_NITTIO_KARENSDAGAR_UNG_NY;
                    }
                    else if (indata.karensdagar_NY == -1)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUKFORSAKRINGS_PROCENT_UNG_NY;
                        indata.sjukforsakringsProcent_Ung_NY = indata.SJUKFORSAKRINGS_PROCENT_UNG_NY;
                    }
                }
            }
            else
            {
                indata.sjukforsakringsProcent_NY = indata.sparadSjukforsakringsProcent_NY;
                indata.efterlevandeProcent = indata.sparadEfterlevandeProcent;
                indata.aldersProcent = indata.sparadAldersProcent;
                indata.arbetsSkadeProcent = indata.sparadArbetsSkadeProcent;
                indata.foraldraForsakringsProcent = indata.sparadForaldraForsakringsProcent;
                indata.loneAvgiftsProcent = indata.sparadLoneAvgiftsProcent;
                indata.arbetsmarknadsAvgiftsProcent = indata.sparadArbetsmarknadsAvgiftsProcent;
                utdata.egenAvgiftsProcentAndrat = indata.sparadSjukforsakringsProcent_NY != indata.SJUKFORSAKRINGS_PROCENT_NY || 
                                                        indata.sparadEfterlevandeProcent != indata.EFTERLEVANDE_PROCENT || 
                                                        indata.sparadAldersProcent != indata.ALDER_PROCENT || 
                                                        indata.sparadArbetsSkadeProcent != indata.ARBETSSKADE_PROCENT || 
                                                        indata.sparadForaldraForsakringsProcent != indata.FORALDRAFORSAKRING_PROCENT || 
                                                        indata.sparadLoneAvgiftsProcent != indata.LONEAVGIFT_PROCENT || 
                                                        indata.sparadArbetsmarknadsAvgiftsProcent != indata.ARBETSMARKNADSAVGIFT_PROCENT;

                // 2016-samband, automatic personalized calculation som befintligt system har.
                if (indata.karensdagar_NY != 7)
                {
                    if (indata.karensdagar_NY == 1)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_EN_KARENSDAG;
                    }
                    else if (indata.karensdagar_NY == 14)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_FJORTON_KARENSDAGAR;
                    }
                    else if (indata.karensdagar_NY == 30)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_TRETTIO_KARENSDAGAR_NY;
                    }
                    else if (indata.karensdagar_NY == 60)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_SEXTIO_KARENSDAGAR;
                    }
                    else if (indata.karensdagar_NY == 90)
                    {
                        indata.sjukforsakringsProcent_NY = indata.SJUK_NITTIO_KARENSDAGAR;
                    }
                    else if (indata.karensdagar_NY == -1)
                    {
                        // Outside IsUngdom, −1 takes a weighted average over the day counts. With
                        // karensdagar_1 = 2 and karensdagar_7 = 8 the rate is (2*SJUK_EN_KARENSDAG
                        // + 8*SJUKFORSAKRINGS_PROCENT_NY)/10. With all counts zero the default
                        // constant is used, so the divisor is never zero.
                        double aCheckSjuk = indata.karensdagar_1 + indata.karensdagar_7 + indata.karensdagar_14 + indata.karensdagar_30 + indata.karensdagar_60 + indata.karensdagar_90;
                        if (aCheckSjuk != 0)
                        {
                            indata.sjukforsakringsProcent_NY = (indata.karensdagar_1 * indata.SJUK_EN_KARENSDAG
                                + indata.karensdagar_7 * indata.SJUKFORSAKRINGS_PROCENT_NY
                                + indata.karensdagar_14 * indata.SJUK_FJORTON_KARENSDAGAR
                                + indata.karensdagar_30 * indata.SJUK_TRETTIO_KARENSDAGAR_NY
                                + indata.karensdagar_60 * indata.SJUK_SEXTIO_KARENSDAGAR
                                + indata.karensdagar_90 * indata.SJUK_NITTIO_KARENSDAGAR) / aCheckSjuk;
                        }
                        else
                        {
                            indata.sjukforsakringsProcent_NY = indata.SJUKFORSAKRINGS_PROCENT_NY;
                        }
                    }
                }
            }

            // uppdragsBeloppINVH is subtracted from both NVH fields, and the results are clamped
            // with PosValue. These reductions last only until EgenAvgifter restores the fields.
            indata.aktivNVH = CTMath.PosValue(indata.aktivNVH - indata.sjukpenningIAktivNVH - indata.uppdragsBeloppINVH);
            indata.passivNVH = CTMath.PosValue(indata.passivNVH - indata.sjukpenningIPassivNVH - indata.uppdragsBeloppINVH);

            if (IsPensionarGamlaSystemet())
            {
				indata.annatForvarvsArbete = 0;
            }
        }

		/// <summary>
		/// Computes each fee as underlag times its rate, rounded with RoundDown, then calls
		/// EgenAvgifterNedSattning with underlag less annatForvarvsArbete. Below 1000 every fee is
		/// zeroed and the method returns without that call, so the nedsattning fields keep their
		/// earlier values.
		/// </summary>
		public virtual void EgenAvgifterCalculate(double underlag)
        {
            if (underlag < 1000)
            {
                utdata.egenAvgifter = 0;
                utdata.sjukforsakringsAvgift = 0;
                utdata.efterlevandeAvgift = 0;
                utdata.aldersAvgift = 0;
                utdata.foraldraForsakringsAvgift = 0;
                utdata.arbetsSkadeAvgift = 0;
                utdata.arbetsmarknadsAvgift = 0;
                utdata.loneAvgift = 0;
                return;
            }

            // Ungdomar
            if (IsUngdom())
			{
                if (indata.sjukforsakringsProcent_NY == 0)
                {
                    utdata.sjukforsakringsAvgift = 0;
                } 
                else 
                {
					double aSeventyProcent;
					double aMaxProcent;
					// When the max rate differs from the current one and the income sum passes 7.5
					// times BASBELOPP, the sjuk fee is split. The part up to that limit less
					// inkomstUtanSjukpenning takes the normal rate, and the rest takes the max
					// rate. Example: BASBELOPP 50000 and inkomstUtanSjukpenning 100000 leave
					// 275000 at the normal rate. With aktivNVH plus annatForvarvsArbete at 400000,
					// the other 125000 takes the max rate.
					if (indata.MAX_SJUKFORSAKRINGS_PROCENT_NY != indata.sjukforsakringsProcent_NY &&
						indata.aktivNVH + indata.annatForvarvsArbete + indata.inkomstUtanSjukpenning > 7.5 * indata.BASBELOPP)
					{
						aMaxProcent = CTMath.PosValue(7.5 * indata.BASBELOPP - indata.inkomstUtanSjukpenning);
						aSeventyProcent = indata.aktivNVH + indata.annatForvarvsArbete - aMaxProcent;
					}
					else
					{
						aMaxProcent = underlag;
						aSeventyProcent = 0;
					}
					utdata.sjukforsakringsAvgift = CTMath.RoundDown(aMaxProcent * indata.sjukforsakringsProcent_Ung_NY / 100 + aSeventyProcent * indata.MAX_SJUKFORSAKRINGS_PROCENT_UNG_NY / 100);
				}
                utdata.efterlevandeAvgift = CTMath.RoundDown(underlag* indata.efterlevandeProcent_Ung / 100);
				utdata.aldersAvgift = CTMath.RoundDown(underlag* indata.aldersProcent_Ung / 100);
                utdata.foraldraForsakringsAvgift = CTMath.RoundDown(underlag * indata.foraldraForsakringsProcent_Ung / 100);
                utdata.arbetsSkadeAvgift = CTMath.RoundDown(underlag * indata.arbetsSkadeProcent_Ung / 100);
                utdata.arbetsmarknadsAvgift = CTMath.RoundDown(underlag * indata.arbetsmarknadsAvgiftsProcent_Ung / 100);
                utdata.loneAvgift = CTMath.RoundDown(underlag * indata.loneAvgiftsProcent_Ung / 100);
                utdata.egenAvgifter = utdata.sjukforsakringsAvgift + utdata.efterlevandeAvgift + utdata.aldersAvgift + utdata.foraldraForsakringsAvgift 
                    + utdata.arbetsSkadeAvgift + utdata.arbetsmarknadsAvgift + utdata.loneAvgift;
			}
			else 
			{
				if (indata.sjukforsakringsProcent_NY == 0)
				{
					utdata.sjukforsakringsAvgift = 0;
				}
				else
				{
					double aSeventyProcent;
					double aMaxProcent;
					// Same split as the IsUngdom branch, using the general rate fields.
					if (indata.MAX_SJUKFORSAKRINGS_PROCENT_NY != indata.sjukforsakringsProcent_NY &&
						indata.aktivNVH + indata.annatForvarvsArbete + indata.inkomstUtanSjukpenning > 7.5 * indata.BASBELOPP)
					{
						aMaxProcent = CTMath.PosValue(7.5 * indata.BASBELOPP - indata.inkomstUtanSjukpenning);
						aSeventyProcent = indata.aktivNVH + indata.annatForvarvsArbete - aMaxProcent;
					}
					else
					{
						aMaxProcent = underlag;
						aSeventyProcent = 0;
					}
					utdata.sjukforsakringsAvgift = CTMath.RoundDown(aMaxProcent * indata.sjukforsakringsProcent_NY / 100 + aSeventyProcent * indata.MAX_SJUKFORSAKRINGS_PROCENT_NY / 100);
				}
				utdata.efterlevandeAvgift = CTMath.RoundDown(underlag * indata.efterlevandeProcent / 100);
				utdata.aldersAvgift = CTMath.RoundDown(underlag * indata.aldersProcent / 100);
				utdata.foraldraForsakringsAvgift = CTMath.RoundDown(underlag * indata.foraldraForsakringsProcent / 100);
				utdata.arbetsSkadeAvgift = CTMath.RoundDown(underlag * indata.arbetsSkadeProcent / 100);
				utdata.arbetsmarknadsAvgift = CTMath.RoundDown(underlag * indata.arbetsmarknadsAvgiftsProcent / 100);
				utdata.loneAvgift = CTMath.RoundDown(underlag * indata.loneAvgiftsProcent / 100);
				utdata.egenAvgifter = utdata.sjukforsakringsAvgift + utdata.efterlevandeAvgift + utdata.aldersAvgift + utdata.foraldraForsakringsAvgift
					+ utdata.arbetsSkadeAvgift + utdata.arbetsmarknadsAvgift + utdata.loneAvgift;
			}

			// Nedsättningar
			EgenAvgifterNedSattning(CTMath.PosValue(underlag - indata.annatForvarvsArbete));
		}

		/// <summary>
		/// Lowers egenAvgifter by a stodomrade reduction and a general reduction, and fills the
		/// per-fee current...EfterNeds fields. isPensioner is true for a "19"-prefixed birth year
		/// strictly between PENSIONARSAR_GAMLA_SYSTEMET and PENSIONARSAR. With those at "1950" and
		/// "1960", 1955 qualifies and 1950 does not.
		/// </summary>
		public virtual void EgenAvgifterNedSattning(double underlag)
		{
			double aCheck1;
			double aCheck2 = 0;
			double aStodUnderlag;
			bool aGenerellNeds = true;
			string sYear = "";
			if (indata.pNr.Length > 2)
			{
				sYear = "19";
				sYear += indata.pNr.Substring(0, 2);
			}
			double iYear = FormatString.StringToDouble(sYear);
			double pAR = FormatString.StringToDouble(indata.PENSIONARSAR);
			bool isPensioner = iYear < pAR && iYear > FormatString.StringToDouble(indata.PENSIONARSAR_GAMLA_SYSTEMET);

			if (!indata.fortidsPension && !indata.avliditUnderAret)
			{
				utdata.totalEgenAvgProcent = indata.efterlevandeProcent + indata.foraldraForsakringsProcent
					+ indata.aldersProcent + indata.arbetsSkadeProcent + indata.arbetsmarknadsAvgiftsProcent
					+ indata.loneAvgiftsProcent + indata.sjukforsakringsProcent_NY;
				if (IsUngdom())
				{
					utdata.totalEgenAvgProcent = indata.efterlevandeProcent_Ung + indata.foraldraForsakringsProcent_Ung
					+ indata.aldersProcent_Ung + indata.arbetsSkadeProcent_Ung + indata.arbetsmarknadsAvgiftsProcent_Ung
					+ indata.loneAvgiftsProcent_Ung + indata.sjukforsakringsProcent_Ung;
				}
				utdata.totalEgenAvgKronor = utdata.sjukforsakringsAvgift + utdata.efterlevandeAvgift
					+ utdata.aldersAvgift + utdata.foraldraForsakringsAvgift + utdata.arbetsSkadeAvgift
					+ utdata.arbetsmarknadsAvgift + utdata.loneAvgift;

				utdata.nedsattningStodomrade = 0;

				// The stodomrade reduction applies only when stodOmradesProcent is exactly 10. It
				// is 10 percent of underlagForetagsStod, or of underlag when that field is not
				// positive, capped at 18000. For IsUngdom it also cannot exceed the fees other
				// than aldersAvgift.
				if (indata.stodOmradesProcent == 10)
				{
					aStodUnderlag = 0;
					if (indata.underlagForetagsStod > 0)
					{
						aStodUnderlag = indata.underlagForetagsStod;
					}
					else
					{
						aStodUnderlag = underlag;
					}

					if (IsUngdom())
					{
						utdata.nedsattningStodomrade = CTMath.MinValue(indata.stodOmradesProcent / 100 * aStodUnderlag, 18000);
						utdata.nedsattningStodomrade = CTMath.MinValue(utdata.totalEgenAvgKronor - utdata.aldersAvgift, utdata.nedsattningStodomrade);
					}
					else
					{
						utdata.nedsattningStodomrade = CTMath.MinValue(indata.stodOmradesProcent / 100 * aStodUnderlag, 18000);
					}
				}

				///////////////// Ny metod. ////////////////
				utdata.summaStodomrade = CTMath.PosValue(CTMath.MinValue(85200 - (indata.nedsStodomradeArbAvg + indata.nedsStodomradeEgenavg), utdata.nedsattningStodomrade));
				// summaStodomrade is limited by what remains of 85200 after the amounts in
				// nedsStodomradeArbAvg and nedsStodomradeEgenavg. A 10000 reduction with 80000
				// already used gives 5200.
				utdata.totalNedsEgenAvg = utdata.summaStodomrade;
				if (utdata.totalNedsEgenAvg < 0)
				{
					utdata.totalNedsEgenAvg = 0;
				}

                utdata.egenAvgifter = CTMath.PosValue(utdata.totalEgenAvgKronor - utdata.totalNedsEgenAvg); ;
			}

			// Om helAldersPension reduceras procent
			if (isPensioner || ((indata.helAldersPension || indata.fortidsPension) &&
				(indata.aktivNVH > 0 || indata.annatForvarvsArbete > 0) && IsBorn1938OrLater()))
			{
				// Egenavgifter
				utdata.totalEgenAvgProcent = indata.aldersProcent;
				// For these cases only aldersAvgift counts. The stodomrade amount is recomputed
				// from zero, so egenAvgifter becomes aldersAvgift.
				utdata.totalEgenAvgKronor = utdata.aldersAvgift;
				utdata.nedsattningStodomrade = 0;
				utdata.summaStodomrade = CTMath.PosValue(CTMath.MinValue(85200 - (indata.nedsStodomradeArbAvg + indata.nedsStodomradeEgenavg), utdata.nedsattningStodomrade));
				utdata.totalNedsEgenAvg = utdata.summaStodomrade;
				utdata.egenAvgifter = CTMath.PosValue(utdata.totalEgenAvgKronor - utdata.totalNedsEgenAvg);
			}

			// Reduce uppräknade pensionsprocent.

			double summaStodomrade2 = 0;
			// summaStodomrade2 is still zero through these steps. For non-negative fees, each
			// current...EfterNeds field receives the full fee amount and summaStodomrade2 stays
			// zero. The actual spreading happens further down.
			if (indata.arbetsmarknadsAvgiftsProcent > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentArbetsmarknadsAvgiftEfterNeds = CTMath.PosValue(utdata.arbetsmarknadsAvgift - summaStodomrade2);
                summaStodomrade2 = CTMath.PosValue(summaStodomrade2 - utdata.arbetsmarknadsAvgift);
			}
			//2012
			if (indata.sjukforsakringsProcent_NY > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentSjukforsakringsAvgiftEfterNeds = CTMath.PosValue(utdata.sjukforsakringsAvgift - summaStodomrade2);
                summaStodomrade2 = CTMath.PosValue(summaStodomrade2 - utdata.sjukforsakringsAvgift);
			}

			if (indata.arbetsSkadeProcent > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentArbetsSkadeAvgiftEfterNeds = CTMath.PosValue(utdata.arbetsSkadeAvgift - summaStodomrade2);
                summaStodomrade2 = CTMath.PosValue(summaStodomrade2 - utdata.arbetsSkadeAvgift);
			}

			if (indata.efterlevandeProcent > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentEfterlevandeAvgiftEfterNeds = CTMath.PosValue(utdata.efterlevandeAvgift - summaStodomrade2);
                summaStodomrade2 = CTMath.PosValue(summaStodomrade2 - utdata.efterlevandeAvgift);
			}


			if (indata.foraldraForsakringsProcent > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentForaldraForsakringsAvgiftEfterNeds = CTMath.PosValue(utdata.foraldraForsakringsAvgift - summaStodomrade2);
                summaStodomrade2 = CTMath.PosValue(summaStodomrade2 - utdata.foraldraForsakringsAvgift);
			}

			// Also copied for pensioners. Apart from a zero rate, only avliditUnderAret stops it.
			if (indata.aldersProcent > 0 && !indata.avliditUnderAret)
            {
                utdata.currentAldersAvgiftEfterNeds = utdata.aldersAvgift;
            }
            

			if (indata.loneAvgiftsProcent > 0 && !indata.fortidsPension && !isPensioner
				&& !indata.helAldersPension && !indata.avliditUnderAret)
			{
				utdata.currentLoneAvgiftEfterNeds = utdata.loneAvgift;
			}

                // The general reduction is left out for pensioners, IsUngdom, the dodsbo flags and
                // the pension or avliditUnderAret cases. Auto mode with underlag above 40000 gives
                // 5 percent, capped at 10000 and at 20000 less the nedsGenerellDelagare amounts.
                // 150000 gives 7500, and with 15000 already used, 5000. Manual mode caps the
                // entered sum at 10000. Auto mode at 40000 or less adds nothing.
                if (!indata.helAldersPension && !indata.fortidsPension && !indata.avliditUnderAret && !IsPensionar() && !IsUngdom() && !indata.dodsbo && !indata.dodsbo1991EllerTidigare)
				{
					// Begrä enl Skv och kap 2 11 §
					if (indata.raknarGenerellNedsAuto && underlag > 40000)
					{
						utdata.nedsGenerell = CTMath.MinValue(underlag * 0.05, 10000);
						utdata.nedsGenerellSumma = CTMath.MinValue(underlag * 0.05, CTMath.MinValue(20000 - (indata.nedsGenerellDelagare + indata.nedsGenerellDelagareHB), 10000));
						aCheck2 = utdata.nedsGenerellSumma;
						indata.nedsGenerellSjalvSumma = 0;
					}
					else if (!indata.raknarGenerellNedsAuto)
					{
						utdata.nedsGenerellSumma = 0;
						// Check for Manuell summa.
						indata.nedsGenerellSjalvSumma = CTMath.MinValue(indata.nedsGenerellSjalvSumma, 10000);
						aCheck2 = indata.nedsGenerellSjalvSumma;
					}
				}
				else
				{
					aGenerellNeds = false;
				}

				if (aCheck2 < 0)
					aCheck2 = 0;

				// The general reduction is added on top of the stodomrade one, and egenAvgifter is
				// then recomputed from totalEgenAvgKronor.
				utdata.totalNedsEgenAvg += aCheck2;
				utdata.egenAvgifter = CTMath.PosValue(utdata.totalEgenAvgKronor - utdata.totalNedsEgenAvg); ;

                // The combined reduction is spread over the current fee fields in this order:
                // loneAvgift (only without a general reduction), sjuk, foraldra, arbetsskada,
                // efterlevande. Each takes what it can and passes the rest on. 6000 against sjuk
                // 4000 and foraldra 3000 leaves sjuk at 0 and foraldra at 1000.
                if (indata.stodOmradesProcent == 10 || aGenerellNeds)
				{
                    if (aGenerellNeds)
                    {
                        summaStodomrade2 += aCheck2;
                    }
					summaStodomrade2 += utdata.summaStodomrade;

					if ((indata.aktivNVH > 0 && indata.helAldersPension) || isPensioner)
					{
						summaStodomrade2 = 0;
					}

					aCheck1 = 0;

					if (!aGenerellNeds && !indata.helAldersPension && !indata.fortidsPension && !indata.avliditUnderAret && !isPensioner
						&& indata.loneAvgiftsProcent > 0 )
					{
						aCheck1 = CTMath.PosValue(summaStodomrade2 - utdata.currentLoneAvgiftEfterNeds);
						utdata.currentLoneAvgiftEfterNeds = CTMath.PosValue(utdata.currentLoneAvgiftEfterNeds - summaStodomrade2);
						summaStodomrade2 = aCheck1;
					}

					if (indata.sjukforsakringsProcent_NY > 0 && !indata.fortidsPension && !isPensioner
						&& !indata.helAldersPension && !indata.avliditUnderAret)
					{
						aCheck1 = CTMath.PosValue(summaStodomrade2 - utdata.currentSjukforsakringsAvgiftEfterNeds);
						utdata.currentSjukforsakringsAvgiftEfterNeds = CTMath.PosValue(utdata.currentSjukforsakringsAvgiftEfterNeds - summaStodomrade2);
						summaStodomrade2 = aCheck1;
					}

					if (indata.foraldraForsakringsProcent > 0 && !indata.fortidsPension && !isPensioner
						&& !indata.helAldersPension && !indata.avliditUnderAret)
					{
						aCheck1 = CTMath.PosValue(summaStodomrade2 - utdata.currentForaldraForsakringsAvgiftEfterNeds);
						utdata.currentForaldraForsakringsAvgiftEfterNeds = CTMath.PosValue(utdata.currentForaldraForsakringsAvgiftEfterNeds - summaStodomrade2);
						summaStodomrade2 = aCheck1;
					}

					if (indata.arbetsSkadeProcent > 0 && !indata.fortidsPension && !isPensioner
						&& !indata.helAldersPension && !indata.avliditUnderAret)
					{
						aCheck1 = CTMath.PosValue(summaStodomrade2 - utdata.currentArbetsSkadeAvgiftEfterNeds);
						utdata.currentArbetsSkadeAvgiftEfterNeds = CTMath.PosValue(utdata.currentArbetsSkadeAvgiftEfterNeds - summaStodomrade2);
						summaStodomrade2 = aCheck1;
					}

					if (indata.efterlevandeProcent > 0 && !indata.fortidsPension && !isPensioner
						&& !indata.helAldersPension && !indata.avliditUnderAret)
					{
						aCheck1 = CTMath.PosValue(summaStodomrade2 - utdata.currentEfterlevandeAvgiftEfterNeds);
						utdata.currentEfterlevandeAvgiftEfterNeds = CTMath.PosValue(utdata.currentEfterlevandeAvgiftEfterNeds - summaStodomrade2);
						summaStodomrade2 = aCheck1;
					}
				}
		}

		/// <summary>
		/// Applies the pension, avliditUnderAret, dodsbo, fortidsPension and ingaEgenAvgifter rules
		/// to the fee amounts and rates. It computes loneSkatt and sarskildLoneSkatt from passivNVH
		/// and the two underlag fields. It writes into indata (rates and passivNVH); EgenAvgifter
		/// restores passivNVH but not the rates.
		/// </summary>
		public virtual void EgenAvgifterSetValues(double underlag)
		{
			double aDifference = 0;
			string sYear = "";
			if (indata.pNr.Length > 2)
			{
				sYear = "19";
				sYear += indata.pNr.Substring(0, 2);
			}
			double iYear = FormatString.StringToDouble(sYear);
			double pAR = FormatString.StringToDouble(indata.PENSIONARSAR);
			bool isPensioner = iYear < pAR && iYear > FormatString.StringToDouble(indata.PENSIONARSAR_GAMLA_SYSTEMET);

			// A passivNVH below 1000 counts as zero.
			if (indata.passivNVH < 1000)
			{
				indata.passivNVH = 0;
			}

			// && binds tighter than ||, so this reads as (IsBorn1938OrLater, IsPensionar, not
			// avliditUnderAret) or (IsBorn1938OrLater, helAldersPension, not avliditUnderAret).
			if (IsBorn1938OrLater() && IsPensionar() && !indata.avliditUnderAret || (IsBorn1938OrLater() && indata.helAldersPension && !indata.avliditUnderAret))
			{
				if (IsPensionarGamlaSystemet() && indata.helAldersPension)
				{
					// aDifference applies LONESKATTS_PROCENT, or LOWER_LONESKATTS_PROCENT, to
					// aktivNVH (plus annatForvarvsArbete for the lower rate), and is added to both
					// amounts below. Example: aktivNVH 100000 at a rate of r percent gives r*1000.
					aDifference = CTMath.RoundDown(1, (CTMath.RoundDown(100, indata.aktivNVH)) * indata.LONESKATTS_PROCENT / 100);
				}
				else
				{
					aDifference = CTMath.RoundDown(1, (CTMath.RoundDown(100, indata.aktivNVH + indata.annatForvarvsArbete)) * indata.LOWER_LONESKATTS_PROCENT / 100);
				}
				utdata.egenAvgifter = 0;

		 		indata.sjukforsakringsProcent_NY = 0;
				indata.efterlevandeProcent = 0;
				indata.foraldraForsakringsProcent = 0;
				indata.arbetsSkadeProcent = 0;
				indata.loneAvgiftsProcent = 0;
				indata.arbetsmarknadsAvgiftsProcent = 0;

				utdata.sjukforsakringsAvgift = 0;
				utdata.efterlevandeAvgift = 0;
				utdata.foraldraForsakringsAvgift = 0;
				utdata.arbetsSkadeAvgift = 0;
				utdata.arbetsmarknadsAvgift = 0;
				utdata.loneAvgift = 0;

                if (!IsBorn1938OrLater() && !indata.helAldersPension)
                {
                    utdata.aldersAvgift = 0;
                }

				if (IsPensionarGamlaSystemet() && indata.helAldersPension)
				{
					utdata.aldersAvgift = 0;
				}

				// The fee after nedsattning, set by EgenAvgifterNedSattning, replaces the zero set
				// above.
				if (IsBorn1938OrLater() && indata.helAldersPension)
				{
					utdata.egenAvgifter = utdata.currentAldersAvgiftEfterNeds;
				}

				underlag = CTMath.RoundDown(100, indata.passivNVH);
				// loneSkatt adds underlagPensionsPremieSkatt and underlagPensionskostnader, while
				// sarskildLoneSkatt uses passivNVH alone. Both include aDifference.
				utdata.loneSkatt = aDifference + CTMath.RoundDown(1, (indata.passivNVH + indata.underlagPensionsPremieSkatt + indata.underlagPensionskostnader) * indata.LONESKATTS_PROCENT / 100);
				utdata.sarskildLoneSkatt = aDifference + CTMath.RoundDown(1, indata.passivNVH * indata.LONESKATTS_PROCENT / 100);

				if (indata.ingaEgenAvgifter)
				{
					utdata.egenAvgifter = 0;
					utdata.loneSkatt = 0;
					utdata.sarskildLoneSkatt = 0;
					indata.aldersProcent = 0;
					utdata.aldersAvgift = 0;
				}
			}
			else
			{
				// avliditUnderAret, either dodsbo flag, or helAldersPension outside the
				// isPensioner range removes every fee and rate, aldersAvgift included.
				if (indata.avliditUnderAret || indata.dodsbo || indata.dodsbo1991EllerTidigare || indata.helAldersPension && !isPensioner)
				{
					underlag = indata.passivNVH + indata.aktivNVH + CTMath.RoundDown(100, indata.annatForvarvsArbete);
					utdata.egenAvgifter = 0;

					indata.sjukforsakringsProcent_NY = 0;
					indata.efterlevandeProcent = 0;
					indata.foraldraForsakringsProcent = 0;
					indata.arbetsSkadeProcent = 0;
					indata.aldersProcent = 0;
					indata.loneAvgiftsProcent = 0;
					indata.arbetsmarknadsAvgiftsProcent = 0;

					utdata.sjukforsakringsAvgift = 0;
					utdata.efterlevandeAvgift = 0;
					utdata.foraldraForsakringsAvgift = 0;
                    utdata.aldersAvgift = 0;
					utdata.arbetsSkadeAvgift = 0;
					utdata.arbetsmarknadsAvgift = 0;
					utdata.loneAvgift = 0;
					// 2012
					if (indata.avliditUnderAret)
                    {
						utdata.loneSkatt = CTMath.RoundDown(1, indata.aktivNVH * indata.LONESKATTS_PROCENT / 100);
						utdata.sarskildLoneSkatt = utdata.loneSkatt;
					}
				}
				else
				{
					underlag = indata.passivNVH; 
				}
				// 2012
				utdata.loneSkatt = CTMath.RoundDown(1, (underlag + indata.underlagPensionsPremieSkatt + indata.underlagPensionskostnader) * indata.LONESKATTS_PROCENT / 100);
				utdata.sarskildLoneSkatt = CTMath.RoundDown(1, underlag * indata.LONESKATTS_PROCENT / 100);

                // For pensioners under either test, when neither avliditUnderAret nor a dodsbo
                // flag is set, both amounts are recomputed on passivNVH alone, with no
                // aDifference.
                if ((!indata.avliditUnderAret && !indata.dodsbo && !indata.dodsbo1991EllerTidigare) && (isPensioner || IsPensionarGamlaSystemet()))
                {
                    aDifference = 0;
					utdata.loneSkatt = aDifference + CTMath.RoundDown(1, (indata.passivNVH + indata.underlagPensionsPremieSkatt + indata.underlagPensionskostnader) * indata.LONESKATTS_PROCENT / 100);
					utdata.sarskildLoneSkatt = aDifference + CTMath.RoundDown(1, indata.passivNVH * indata.LONESKATTS_PROCENT / 100);
				}

				// fortidsPension keeps aldersAvgift and its rate. ingaEgenAvgifter clears
				// everything, and it is checked only when fortidsPension is false.
				if (indata.fortidsPension)
				{
					indata.sjukforsakringsProcent_NY = 0;
					indata.efterlevandeProcent = 0;
					indata.foraldraForsakringsProcent = 0;
					indata.arbetsSkadeProcent = 0;
					indata.loneAvgiftsProcent = 0;
					indata.arbetsmarknadsAvgiftsProcent = 0;

					utdata.sjukforsakringsAvgift = 0;
					utdata.efterlevandeAvgift = 0;
					utdata.foraldraForsakringsAvgift = 0;
					utdata.arbetsSkadeAvgift = 0;
					utdata.arbetsmarknadsAvgift = 0;
					utdata.loneAvgift = 0;
				}
				else if (indata.ingaEgenAvgifter)
				{
					utdata.egenAvgifter = 0;
					utdata.loneSkatt = 0;
					utdata.sarskildLoneSkatt = 0;
					indata.sjukforsakringsProcent_NY = 0;
					indata.efterlevandeProcent = 0;
					indata.foraldraForsakringsProcent = 0;
					indata.arbetsSkadeProcent = 0;
					indata.aldersProcent = 0;
					indata.loneAvgiftsProcent = 0;
					indata.arbetsmarknadsAvgiftsProcent = 0;
					utdata.sjukforsakringsAvgift = 0;
					utdata.efterlevandeAvgift = 0;
					utdata.foraldraForsakringsAvgift = 0;
					utdata.aldersAvgift = 0;
					utdata.arbetsSkadeAvgift = 0;
					utdata.arbetsmarknadsAvgift = 0;
					utdata.loneAvgift = 0;
				}
			}

			// Resets the working rates to the _Ung values after the zeroing above. The percentages
			// EgenAvgifter copies into utdata are then the _Ung ones, while the fee amounts stay
			// as set.
			if (IsUngdom())
			{
				indata.sjukforsakringsProcent_NY = indata.sjukforsakringsProcent_Ung;
				indata.efterlevandeProcent = indata.efterlevandeProcent_Ung;
				indata.foraldraForsakringsProcent = indata.foraldraForsakringsProcent_Ung;
				indata.aldersProcent = indata.aldersProcent_Ung;
				indata.arbetsSkadeProcent = indata.arbetsSkadeProcent_Ung;
				indata.loneAvgiftsProcent = indata.loneAvgiftsProcent_Ung;
				indata.arbetsmarknadsAvgiftsProcent = indata.arbetsmarknadsAvgiftsProcent_Ung;
			}

		}

		/// <summary>
		/// Runs Init, Calculate (which calls NedSattning) and SetValues in that order, then copies
		/// the rates and amounts into the utdata current fields. aktivNVH, passivNVH,
		/// annatForvarvsArbete and sjukpenningIAktivNVH are saved first and restored last, because
		/// the steps change them.
		/// </summary>
		public virtual void EgenAvgifter()
		{
			double egenAvgiftsUnderlag;
			double aUnused = indata.aktivNVH;
			double aUnused2 = indata.passivNVH;
			double aUnused3 = indata.annatForvarvsArbete;
			// 2012 för att kontra neds av neds.
			double aUnused4 = indata.sjukpenningIAktivNVH;
			EgenAvgifterInit();



			// When IsPensionarGamlaSystemet is true, the base is annatForvarvsArbete alone.
			if (!IsPensionarGamlaSystemet())
			{
				egenAvgiftsUnderlag = CTMath.RoundDown(1, (indata.aktivNVH + indata.annatForvarvsArbete));
			}
			else
			{
				egenAvgiftsUnderlag = CTMath.RoundDown(1, indata.annatForvarvsArbete);
			}

			EgenAvgifterCalculate(egenAvgiftsUnderlag);

            EgenAvgifterSetValues(egenAvgiftsUnderlag);

			// reverse for stats
			utdata.currentSjukforsakringsProcent_NY = indata.sjukforsakringsProcent_NY;
			utdata.currentEfterlevandeAvgiftProcent = indata.efterlevandeProcent;
			utdata.currentForaldraForsakringsAvgiftProcent = indata.foraldraForsakringsProcent;
			utdata.currentAldersAvgiftProcent = indata.aldersProcent;
			utdata.currentArbetsSkadeProcent = indata.arbetsSkadeProcent;
			utdata.currentLoneAvgiftsProcent = indata.loneAvgiftsProcent;
			utdata.currentArbetsmarknadsAvgiftsProcent = indata.arbetsmarknadsAvgiftsProcent;

			utdata.currentSjukforsakringsAvgift = utdata.sjukforsakringsAvgift;
			utdata.currentEfterlevandeAvgift = utdata.efterlevandeAvgift;
			utdata.currentForaldraForsakringsAvgift = utdata.foraldraForsakringsAvgift;
			utdata.currentAldersAvgift = utdata.aldersAvgift;
			utdata.currentArbetsSkadeAvgift = utdata.arbetsSkadeAvgift;
			utdata.currentArbetsmarknadsAvgift = utdata.arbetsmarknadsAvgift;
			utdata.currentLoneAvgift = utdata.loneAvgift;

			indata.aktivNVH = aUnused;
			indata.passivNVH = aUnused2;
			indata.annatForvarvsArbete = aUnused3;
			// 2012
			indata.sjukpenningIAktivNVH = aUnused4;
		}

		/// <summary>
		/// Each category is rounded on its own before summing: smahusFullSkatt 2000000 gives
		/// 0.0075*2000000 = 15000. summaTaxUnderlag adds all eleven bases unrounded.
		/// Skattereduktion and UtlSkatt read the result, so this step runs before them.
		/// </summary>
		public virtual void FastighetsSkatt()
		{
			utdata.summaTaxUnderlag = indata.smahusFullSkatt + indata.smahusHalvSkatt + indata.tomtSmahusHusUnderUppforande
			+ indata.tomtHyreshusUnderUppforande + indata.hyreshusFullSkatt + indata.hyreshusHalvSkatt
			+ indata.lokaler + indata.industri + indata.vattenkraft + indata.elproduktionsenhet + indata.vindkraftverk;

			utdata.FastighetsSkatt =
				CTMath.RoundDown(1, 0.0075 * indata.smahusFullSkatt)
				+ CTMath.RoundDown(1, 0.00375 * indata.smahusHalvSkatt)
				+ CTMath.RoundDown(1, 0.01 * indata.tomtSmahusHusUnderUppforande)
				+ CTMath.RoundDown(1, 0.004 * indata.tomtHyreshusUnderUppforande)
				+ CTMath.RoundDown(1, 0.004 * indata.hyreshusFullSkatt)
				+ CTMath.RoundDown(1, 0.002 * indata.hyreshusHalvSkatt)
				+ CTMath.RoundDown(1, 0.01 * indata.lokaler)
				+ CTMath.RoundDown(1, 0.005 * indata.industri)
				+ CTMath.RoundDown(1, 0.028 * indata.vattenkraft)
				+ CTMath.RoundDown(1, 0.017 * indata.elproduktionsenhet)
				+ CTMath.RoundDown(1, 0.002 * indata.vindkraftverk);
		}


		/// <summary>
		/// Either dodsbo flag, Gd, or zero manaderISverige gives no grundAvdrag. Every other case
		/// calls GrundAvdragLontagare with the same arguments, and the first path also fills
		/// nedsattPension and vanligtGrundAvdragAnvands. The month count is cast to long, dropping
		/// any fraction.
		/// </summary>
		public virtual void GrundAvdrag()
		{
			// Hantera dödsbo
			if (indata.dodsbo || indata.dodsbo1991EllerTidigare || (indata.manaderISverige == 0 && !indata.Gd) || indata.Gd)
			{
				utdata.grundAvdrag = 0;
				return;
			}

			// Hantera pensionär
			if (!IsBorn1938OrLater() || !indata.aldersPension)
			{
				utdata.nedsattPension = indata.GRUNDAVDRAG_PENSIONARS_VIKT * CTMath.PosValue(utdata.TaxeradForvarvsInkomst);
				utdata.vanligtGrundAvdragAnvands = GrundAvdragLontagare(utdata.TaxeradInkomst, utdata.GrundAvdragsTak, (long)indata.manaderISverige) > 0;
				utdata.grundAvdrag = GrundAvdragLontagare(utdata.TaxeradInkomst, utdata.GrundAvdragsTak, (long)indata.manaderISverige);
				return;
			}

			// Pension efter 65, ej pensionär
			{
				utdata.grundAvdrag = GrundAvdragLontagare(utdata.TaxeradInkomst, utdata.GrundAvdragsTak, (long)indata.manaderISverige);
				return;
			}
		}

		/// <summary>
		/// Skipped entirely when getFromPreliminar is true, so preliminarSkatt keeps its earlier
		/// value. preliminarFSkatt becomes the product of Fskatt and SAskatt only when both are
		/// nonzero: 12 and 5000 give 60000.
		/// </summary>
		public virtual void PreliminarSkatt()
		{
			if (indata.getFromPreliminar == false)
			{
				if (indata.Fskatt != 0 && indata.SAskatt != 0)
				{
					indata.preliminarFSkatt = indata.Fskatt * indata.SAskatt;
				}

				utdata.SumNRV_KL_KU = indata.KU_KLskatt + indata.preliminarASkatt;
				utdata.SumK10_RU_KU = indata.preliminarKSkatt + indata.RUFR_KUskatt;
				utdata.preliminarSkatt = indata.preliminarFSkatt + utdata.SumK10_RU_KU + utdata.SumNRV_KL_KU + indata.ovrigPrelskatt;
			}
		}


		/// <summary>
		/// slutligSkatt is the summed amounts less skatteReduktion. The choice 4 marginal total
		/// leaves out several of the summed items, such as StatligSkattKap, moms, FastighetsSkatt,
		/// avkastningsSkatt and expansionsmedelsSkatt.
		/// </summary>
		public virtual void Skatter()
		{
			utdata.summaSkatt = utdata.KommunalSkatt + utdata.statligInkomstSkatt + utdata.StatligSkattKap + utdata.egenAvgifter
				 + utdata.allmanSjukforsakringsavgift + utdata.loneSkatt + utdata.moms
				+ utdata.FastighetsSkatt + utdata.avkastningsSkatt + utdata.expansionsmedelsSkatt + utdata.pensionsAvgift;
			utdata.slutligSkatt = utdata.summaSkatt - utdata.skatteReduktion;

			if (choice == 4)
			{
				// Marginalskatt
				utdata.marginalSkattKommunalSkatt = utdata.KommunalSkatt;
				utdata.marginalSkattStatligSkatt = utdata.statligInkomstSkatt;
				utdata.marginalSkattEgenavgLoneskatt = utdata.loneSkatt + utdata.egenAvgifter;
				utdata.marginalSkattPensionsavgift = utdata.pensionsAvgift;
				utdata.marginalSkattSkatteReduktion = utdata.skatteReduktion;
				utdata.marginalSkattSlutligSkatt = utdata.KommunalSkatt + utdata.statligInkomstSkatt
					+ utdata.egenAvgifter + utdata.loneSkatt + utdata.pensionsAvgift - utdata.skatteReduktion;
			}
		}


		/// <summary>
		/// Every reduction field is cleared first, so for Gd they stay zero.
		/// </summary>
		public virtual void Skattereduktion()
		{
			utdata.takReduktion = 0;
			utdata.maxReduktion = 0;
			utdata.reduktionKapital = 0;
			utdata.reduktionRiskKapital = 0;
			utdata.reduktionForvarvsInkomst = 0;
			utdata.reduktionFastighetsSkatt = 0;
			utdata.reduktionPensionsAvgift = 0;
			utdata.reduktionForvarvsInkomstPensionar = 0;
			utdata.reduktionSarskild = 0;
			utdata.reduktionJobbSkatteAvdrag = 0;
			utdata.reduktionROTRUT = 0;
            // 2013
            utdata.reduktionGava = 0;

			if (!indata.Gd)
			{
				double kapInkomst;

				if (utdata.InkomstKap < 0)
				{
					// A capital deficit counts in full up to 100000 and at 70 percent above that:
					// −150000 gives 100000 + 35000 = 135000, times KAPSKATT.
					kapInkomst = CTMath.AbsValue(utdata.InkomstKap) > 100000 ? 100000 + (CTMath.AbsValue(utdata.InkomstKap) - 100000) * 0.7 : CTMath.AbsValue(utdata.InkomstKap);
					utdata.reduktionKapital = CTMath.RoundDown(1, indata.KAPSKATT * kapInkomst);
				}
				// 2012
				if (indata.underlagRiskKapital > 9999)
				{
					// Only bases of 10000 or more count. The amount is 30 percent of the base
					// capped at 100000, so 50000 gives 15000.
					utdata.reduktionRiskKapital = CTMath.PosValue(CTMath.RoundDown(1, 0.3 * CTMath.MinValue(100000, indata.underlagRiskKapital)));
				}
				//Ny funktion Jobbskatteavdraget
				utdata.reduktionJobbSkatteAvdrag = CalcJobbSkattReduction();
				utdata.reduktionPensionsAvgift = CTMath.PosValue(CTMath.RoundDown(100, utdata.pensionsAvgift));

				double eventualpp;
				double s1;
				double s2;
				// Example: INKOMSTBASBELOPP 48000 gives s1 = 1, s2 = 6000 and eventualpp =
				// 6000/0.0075 = 800000. The base is that times antalVardeEnheterFastighetsAvgift,
				// capped by underlagFastighetsSkatt.
				s1 = CTMath.RoundDecimals(4, indata.INKOMSTBASBELOPP / 48000.0);
				s2 = CTMath.Round(s1 * 6000);
				eventualpp = CTMath.Round(s2 / 0.0075);
				utdata.underlagFastighetReduktion = CTMath.MinValue(eventualpp * indata.antalVardeEnheterFastighetsAvgift, indata.underlagFastighetsSkatt);
				// Must follow the base computed just above, which CalcFastighetReduction reads.
				utdata.reduktionFastighetsSkatt = CalcFastighetReduction();

				// hämta in från det tidigare gjorda
				utdata.takReduktion = utdata.statligInkomstSkatt + indata.kommunalInkomstSkatt + utdata.FastighetsSkatt + utdata.StatligSkattKap + CTMath.RoundDown(indata.EXPANSIONSMEDEL_PROCENT * indata.okningExpansionsmedel);
				//Vi beräknar maxbelopp att jämföra med

				double utnyttjad = utdata.reduktionKapital + utdata.reduktionRiskKapital
					+ utdata.reduktionPensionsAvgift + indata.sjoSjoinkomstReduktion
					+ utdata.reduktionFastighetsSkatt + utdata.reduktionSarskild + utdata.reduktionJobbSkatteAvdrag;
				// ROTRUT is limited by 50000, by the entered amount, and by the room left under
				// takReduktion after the other reductions. reduktionGava is not counted in that
				// room. Example: tak 60000 with 45000 used leaves 15000, so 20000 entered gives
				// 15000.
				utdata.reduktionROTRUT = CTMath.MinValue(50000,
					CTMath.MinValue(indata.prelReduktionROTRUT, CTMath.PosValue(utdata.takReduktion - utnyttjad)));
			
                // 2013 Gåvoavdraget
                if (indata.reduktionGava > 199)
				{
					// Amounts of 200 or more give 25 percent, capped at 1500: 4000 gives 1000, and
					// 10000 gives 1500.
					utdata.reduktionGava = CTMath.MinValue(1500, indata.reduktionGava * 0.25);
				}

				// maxReduktion uses the entered ROTRUT capped at 50000, not the room-limited value
				// above. skatteReduktion ends up as the lesser of maxReduktion and takReduktion:
				// 70000 against 60000 gives 60000, with 10000 left in kvatAttUtnytja.
				utdata.maxReduktion = utdata.reduktionKapital + utdata.reduktionRiskKapital
					+ utdata.reduktionPensionsAvgift + indata.sjoSjoinkomstReduktion
					+ utdata.reduktionFastighetsSkatt + utdata.reduktionGava + utdata.reduktionSarskild + utdata.reduktionJobbSkatteAvdrag
					+ CTMath.MinValue(50000, indata.prelReduktionROTRUT);
				//Om maxbeloppen är större än det som finns att nyttja
				if (utdata.maxReduktion > utdata.takReduktion)
				{
					//Maxbeloppen kan inte utnyttjas på grund av att det inte finns tillräckligt skatt
					//i utdata.
					utdata.skatteReduktion = CTMath.PosValue(utdata.maxReduktion - CTMath.PosValue(utdata.maxReduktion - utdata.takReduktion));
				}
				else
				{
					//Skatterna i utdata är högre än de angivna reduktionerna, man får alltså göra hela
					//avdraget.
					utdata.skatteReduktion = utdata.maxReduktion;
				}

				//Spara det som ej utnyttjats
				utdata.kvatAttUtnytja = CTMath.PosValue(utdata.maxReduktion - utdata.skatteReduktion);
			}
		}

		/// <summary>
		/// Beräknar reduktionen för vilket belopp som ska reduceras för
		/// fastighetsskatten.
		/// </summary>
		/// <returns></returns>
		public virtual double CalcFastighetReduction()
		{
			// Example: a base of 800000 at 0.0075 (helEllerHalvFastighetSkatt 1) gives 6000. With
			// BASBELOPP 41000 the floor is 2800, and 4 percent of 50000 income is 2000. The larger
			// 2800 is subtracted, so the reduction is 3200. Only positive capital income adds to
			// the 4 percent sum.
			double aSkattInk = 0;
			double aSkattKap = 0;
			double aRetNum2 = 0;
			double aRetNum3 = 0;
			// Först beräknar vi skattpliktiga inkomsten och kapital
			// med 4% avdrag
			aSkattInk = utdata.SkattepliktigInkomst * 0.04;
			aSkattKap = utdata.InkomstKap * 0.04;

			// Del 2 Slår ihop bägge
			double sumIncomeCap = aSkattInk + CTMath.PosValue(aSkattKap);

			double eventualpp;
			eventualpp = indata.BASBELOPP / 41000.0;
			eventualpp = CTMath.RoundDecimals(4, eventualpp);

			// Reduktionsbelopp som levereras är hardkodat till 2.800
			aRetNum3 = CTMath.MaxValue(CTMath.RoundDown(2800 * eventualpp), sumIncomeCap);

			double aProc;
			// Kollar vad kunden har angett för fastigetsskatt.
			if (indata.helEllerHalvFastighetSkatt == 1)
			{
				aProc = 0.0075;
			}
			else
			{
				aProc = 0.00375;
			}

			// Slutberäkning
			aRetNum2 = CTMath.PosValue(CTMath.RoundDown(utdata.underlagFastighetReduktion * aProc) - aRetNum3);
			
			return aRetNum2;
		}

		/// <summary>
		/// Kalkylerar statlig skatt som ska delas isär till en ny variabel i 2012.
		/// </summary>
		/// <param name="aSkattepliktigInkomst"></param>
		/// <returns></returns>
		public virtual double GetStatligInkomstSkatt(double aSkattepliktigInkomst)
		{
			// The high-rate part goes into statligSkatt25Skatt, and the low-rate part into
			// statligSkatt20Skatt.
			double a25TaxUtdata = CTMath.PosValue(indata.INKOMST_PROCENT_HIGH
				* (aSkattepliktigInkomst - indata.BRYTPUNKT_HIGH));
			// Example with BRYTPUNKT 500000, BRYTPUNKT_HIGH 650000 and income 700000:
			// INKOMST_PROCENT_HIGH applies to 50000 and INKOMST_PROCENT to 150000. Each call
			// overwrites statligSkatt25Skatt and statligSkatt20Skatt, including the calls made
			// through StatligSkatt by AckInk and UtlSkatt.
			utdata.statligSkatt25Skatt = a25TaxUtdata;
			double a20TaxUtdata = CTMath.PosValue(indata.INKOMST_PROCENT
				* (CTMath.MinValue(aSkattepliktigInkomst, indata.BRYTPUNKT_HIGH) - indata.BRYTPUNKT));
			utdata.statligSkatt20Skatt = a20TaxUtdata;

			return (a20TaxUtdata + a25TaxUtdata);
		}

		/// <summary>
		/// Kalkylerar en summa för Grundavdrag som ska göras.
		/// </summary>
		/// <param name="totalInkomst">Summa inkomst för få reda på hur mycket pengar det ska göras avdrag för.</param>
		/// <param name="grundAvdragsTak">Ett tak i kronor som inte får överträffas.</param>
		/// <param name="manaderISverige">Hur många månader som kunden befunnit sig i Sverige</param>
		/// <returns>Returnerar summan grundavdraget som ska göras i kr.</returns>
		public virtual double GrundAvdragLontagare(double totalInkomst, double grundAvdragsTak, 
			long manaderISverige)
		{
			// Picks a band amount from BASBELOPP, adds a second band amount when IsPensionar is
			// true, rounds the sum with RoundUp(100, ...) and caps it at grundAvdragsTak. When
			// manaderISverige is not 12, both band amounts are set aside and 0.293 times BASBELOPP
			// times the month share is used instead. Zero or negative income gives no first band
			// amount.
			double aRetVal = 0;
			double aRetVal2 = 0;
		
			if (totalInkomst > 0 && totalInkomst <= 0.99 * indata.BASBELOPP)
			{
				aRetVal = 0.423 * indata.BASBELOPP;
			}
			else if (totalInkomst > 0.99 * indata.BASBELOPP && 
				totalInkomst <= 2.72 * indata.BASBELOPP)
			{
				// Example: BASBELOPP 50000 and income 100000 (2 times BASBELOPP) give 11250 +
				// 20000 = 31250.
				aRetVal = 0.225 * indata.BASBELOPP + totalInkomst * 0.2;
			}
			else if (totalInkomst > 2.72 * indata.BASBELOPP && 
				totalInkomst <= 3.11 * indata.BASBELOPP)
			{
				aRetVal = 0.77 * indata.BASBELOPP;
			}
			else if (totalInkomst > 3.11 * indata.BASBELOPP && 
				totalInkomst <= 7.88 * indata.BASBELOPP)
			{
				aRetVal = 1.081 * indata.BASBELOPP - totalInkomst * 0.1;
			}
			else if (totalInkomst > 7.88 * indata.BASBELOPP)
			{
				aRetVal = 0.293 * indata.BASBELOPP;
			}

            if (IsPensionar())
            {
                // In the pensioner bands the second test also catches zero and negative income,
                // giving 0.459 times BASBELOPP plus the income term. Example: income 100000 with
                // BASBELOPP 50000 gives 32850 − 10000 = 22850, which is added to the first band
                // amount.
                if (totalInkomst > 0 && totalInkomst < 0.98 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.557 * indata.BASBELOPP;
                }
                else if (totalInkomst <= 0.99 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.459 * indata.BASBELOPP + totalInkomst * 0.1;
                }
                else if (totalInkomst > 0.99 * indata.BASBELOPP &&
                    totalInkomst <= 2.72 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.657 * indata.BASBELOPP - totalInkomst * 0.1;
                }
                else if (totalInkomst > 2.72 * indata.BASBELOPP &&
                    totalInkomst <= 3.11 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.112 * indata.BASBELOPP + totalInkomst * 0.1;
                }
                else if (totalInkomst > 3.11 * indata.BASBELOPP &&
                    totalInkomst <= 3.85 * indata.BASBELOPP)
                {
                    aRetVal2 = totalInkomst * 0.2 - 0.199 * indata.BASBELOPP;
                }
                else if (totalInkomst > 3.85 * indata.BASBELOPP &&
                    totalInkomst <= 4.8 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.186 * indata.BASBELOPP + totalInkomst * 0.1;
                }
                else if (totalInkomst > 4.8 * indata.BASBELOPP &&
                  totalInkomst <= 7.88 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.619 * indata.BASBELOPP + totalInkomst * 0.01;
                }
                else if (totalInkomst > 7.88 * indata.BASBELOPP &&
                totalInkomst <= 12.21 * indata.BASBELOPP)
                {
                    aRetVal2 = 1.407 * indata.BASBELOPP - totalInkomst * 0.09;
                }
                else if (totalInkomst > 12.21 * indata.BASBELOPP)
                {
                    aRetVal2 = 0.307 * indata.BASBELOPP;
                }
            }

			// Kontrollera om kunden har varit i sverige ett antal månader
			// och i så fall räkna ut grundavdraget för detta.
			if (manaderISverige != 12)
			{
				// Example: 6 months with BASBELOPP 50000 gives 0.293*50000*6/12 = 7325 before
				// RoundUp(100, ...) and the cap.
				aRetVal = 0.293 * indata.BASBELOPP * manaderISverige / 12;
				aRetVal = CTMath.MinValue(grundAvdragsTak, CTMath.RoundUp(100, aRetVal));
			}
			else
			{
				aRetVal = CTMath.PosValue(aRetVal);
				aRetVal2 = CTMath.PosValue(aRetVal2);
				aRetVal = CTMath.MinValue(grundAvdragsTak, CTMath.RoundUp(100, aRetVal + aRetVal2));
			}

			return CTMath.PosValue(aRetVal);
		}

		/// <summary>
		/// A fixed amount that does not depend on indata.
		/// </summary>
		public virtual double GetTakNedsattningEgenavgifter
		{
			get
			{
				return (double)37080;
			}
		}
	}
}
