 
/*
 * Computes the Aktiebolag tax results by overriding single steps of Fysiker and running them in a
 * fixed order from Compute. Each step reads fields of the Aktiebolag_Indata object and writes
 * fields of the one shared Aktiebolag_Utdata object. Later steps read what earlier ones wrote:
 * UtlandskSkatt adjusts the bolagsSkatt that BolagsSkatt produced, and Skatter totals the results
 * of the steps before it. Aktiebolag_New reuses all of this and keeps the same two objects under
 * their _New types. It replaces only the property tax factors for the two hyreshus bases.
 */
namespace SkatteberakningMain
{
	public class Aktiebolag : Fysiker
	{
		/// <summary>
		/// Same object that is passed to the base constructor, kept here under its
		/// Aktiebolag_Indata type so the overrides can reach the Aktiebolag fields.
		/// </summary>
		private Aktiebolag_Indata indata;

		private Aktiebolag_Utdata utdata;
		
		public Aktiebolag(Aktiebolag_Indata indata, Aktiebolag_Utdata utdata)
		: base(indata, utdata)
		{
			this.indata = indata;
			this.utdata = utdata;
			// Set after the base constructor has run, so this value is the one in force;
			// Aktiebolag_New later sets it to true the same way.
			nextYear = false;
		}

		public void UtlandskSkatt()
		{
			double utfortUtlandskSkatt;
			double gammalSvenskStSkattForeAv;
			double outputSkatt;
			double utfortAvkt;
			bool utlSkatt = false;
			
			if (utlSkatt)
			{
				if (indata.utlManuellInmatning == 0)
				{
					indata.utlStInkSkatt = utdata.bolagsSkatt;
					indata.utlAvkastskatt = utdata.avkastningsSkatt;
				}
				indata.utlSummaStInkSkatt = indata.utlStInkSkatt + indata.utlAvkastskatt;
				
				if (indata.utlTotInkomstForeAvdrag > 0)
				{
					indata.utlSummaSparrbelopp = indata.utlInkomst * indata.utlSummaStInkSkatt / indata.utlTotInkomstForeAvdrag;
				}
				
				indata.utlSkattAltSparrBelopp = CoreCommonTypes.CTMath.MinValue(indata.utlSummaSkatt, indata.utlSummaSparrbelopp);
				gammalSvenskStSkattForeAv = indata.utlSvenskSkattForeAvdrag;
				indata.utlSvenskSkattForeAvdrag = indata.utlSummaStInkSkatt;
				
				if (gammalSvenskStSkattForeAv == indata.utlSvenskSkattEfterAvdrag)
				{
					indata.utlSvenskSkattEfterAvdrag = indata.utlSvenskSkattForeAvdrag;
				}
				
				indata.utlAvgarSkatteminskning = CoreCommonTypes.CTMath.PosValue(indata.utlSvenskSkattForeAvdrag - indata.utlSvenskSkattEfterAvdrag);
				indata.utlAterstar = CoreCommonTypes.CTMath.PosValue(indata.utlSkattAltSparrBelopp - indata.utlAvgarSkatteminskning);
				indata.utlSkatt = CoreCommonTypes.CTMath.PosValue(indata.utlSummaStInkSkatt - indata.utlAvgarSkatteminskning);
				
				if (indata.utlSkattCarryForward > indata.utlSummaSparrbelopp)
				{
					indata.utlSkattCarryForward = indata.utlSummaSparrbelopp;
				}
				
				utfortUtlandskSkatt = CoreCommonTypes.CTMath.MinValue(indata.utlSummaSkatt, indata.utlSummaSparrbelopp);
				utfortUtlandskSkatt = CoreCommonTypes.CTMath.MinValue(utfortUtlandskSkatt, indata.utlAterstar);
				
				if (utfortUtlandskSkatt > indata.utlSummaSparrbelopp - indata.utlSkattCarryForward)
				{
					indata.utlSkattInkomstAr = CoreCommonTypes.CTMath.PosValue(indata.utlSummaSparrbelopp - indata.utlSkattCarryForward);
				}
				else
				{
					indata.utlSkattInkomstAr = utfortUtlandskSkatt;
				}

				indata.utlSvenskSkattEfterAvrakning = CoreCommonTypes.CTMath.PosValue(indata.utlSkatt - (indata.utlSkattCarryForward + indata.utlSkattInkomstAr + indata.utlSkatteMinskningCarryForward));
				outputSkatt = indata.utlSkattCarryForward + indata.utlSkattInkomstAr + indata.utlSkatteMinskningCarryForward;
				
				if (outputSkatt > indata.utlSkatt)
				{
					outputSkatt = indata.utlSkatt;
				}
				if (outputSkatt > indata.utlStInkSkatt)
				{
					utfortAvkt = outputSkatt - indata.utlStInkSkatt;
					utdata.bolagsSkatt = 0;
					utdata.avkastningsSkatt = CoreCommonTypes.CTMath.PosValue(indata.utlAvkastskatt - utfortAvkt);
				}
				else if (outputSkatt <= indata.utlStInkSkatt)
				{
					utdata.bolagsSkatt = CoreCommonTypes.CTMath.PosValue(utdata.bolagsSkatt - outputSkatt);
				}
			}
			else // utlsk = false
			{
				// Reduces the bolagsSkatt already written by BolagsSkatt by utlSummaSkatt and
				// passes the difference through CTMath.PosValue, so this method has to run after
				// BolagsSkatt, as Compute orders it.
				utdata.bolagsSkatt = CoreCommonTypes.CTMath.PosValue(utdata.bolagsSkatt - indata.utlSummaSkatt);
			}
		}

		public override void AvkastningsSkatt()
		{
			// Two bases, each passed through RoundDown(100, ...) and then weighted; if those
			// results are 1000 and 2000, the tax is 0.3 * 1000 + 0.15 * 2000 = 600.
			utdata.avkastningsSkatt = 0.3 * CoreCommonTypes.CTMath.RoundDown(100, (indata.underlagAvkastningsSkatt270)) + 0.15 * CoreCommonTypes.CTMath.RoundDown(100, (indata.underlagAvkastningsSkatt150));
		}

		public override void BolagsSkatt()
		{
			// A base of 150 gives zero tax outright, while 200 and above first goes through
			// RoundDown(10, ...), is multiplied by BOLAGSSKATT_PROCENT, and is rounded down again.
			if (indata.underlagBolagsSkatt < 200)
			{
				utdata.bolagsSkatt = 0;
			}
			else
			{
				utdata.bolagsSkatt = CoreCommonTypes.CTMath.RoundDown(indata.BOLAGSSKATT_PROCENT * CoreCommonTypes.CTMath.RoundDown(10, (indata.underlagBolagsSkatt)));
			}
		}

		public override void Compute()
		{
			// Delegates with 0 so both entry points run the same step sequence.
			Compute(0);
		}

		public override void Compute(long aChoice)
		{
			// Order matters: Skatter reads the results of FastighetsSkatt, BolagsSkatt,
			// EgenAvgifter, AvkastningsSkatt and Moms, and UtlandskSkatt rewrites bolagsSkatt, so
			// it has to follow BolagsSkatt.
			TaxeradInkomst();
			InkomstKap();
			PensionsAvgift();
			GrundAvdrag();
			SkattepliktigInkomst();
			// The state income tax result is written straight into utdata.statligInkomstSkatt
			// through the ref argument.
			StatligSkatt(utdata.SkattepliktigInkomst, ref utdata.statligInkomstSkatt);
			KommunalSkatt();
			StatligSkattKap();
			BastaRegel();
			FastighetsSkatt();
			BolagsSkatt();
			EgenAvgifter();
			AvkastningsSkatt();
			Moms();
			ExpansionsmedelsSkatt();
			UtlandskSkatt();
			// Runs after the foreign tax adjustment so the total uses the reduced bolagsSkatt.
			Skatter();
			PreliminarSkatt();
			KIRanta();
			OverskottsRantaEllerKvarSkatteAvgift();
		}
		
		public override void EgenAvgifter()
		{
			// egenAvgifter is always zero for this case; only loneSkatt carries an amount.
			utdata.egenAvgifter = 0;
			// For example, a base of 10000 gives 10000 * 0.2426 = 2426, which is then passed
			// through RoundDown(1, ...).
			utdata.loneSkatt = CoreCommonTypes.CTMath.RoundDown(1, indata.underlagPensionskostnader2426 * 0.2426); 
		}
		
		public override void FastighetsSkatt()
		{
			// summaTaxUnderlag is the plain unrounded sum of the ten bases. The tax below is built
			// separately per base: for example, smahusFullAvgift 1000000 contributes 0.0075 *
			// 1000000 = 7500 before its own RoundDown(1, ...).
			utdata.summaTaxUnderlag = indata.smahusFullAvgift + indata.smahusHalvAvgift + indata.tomtSmahusHusUnderUppforande + indata.tomtHyreshusUnderUppforande + indata.hyreshusFullAvgift + indata.hyreshusHalvAvgift + indata.industriNy + indata.lokalerNy + indata.vattenkraftNy + indata.vindkraftverkNy;
			//pengar alltså skattekronor i facit verkar matcha detta bättre, avrundning först sedan varje summa för sig.
			utdata.FastighetsSkatt = 
				CoreCommonTypes.CTMath.RoundDown(1, 0.0075 * indata.smahusFullAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.00375 * indata.smahusHalvAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.01 * indata.tomtSmahusHusUnderUppforande) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.004 * indata.tomtHyreshusUnderUppforande) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.004 * indata.hyreshusFullAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.002 * indata.hyreshusHalvAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.005 * indata.industriNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.01 * indata.lokalerNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.028 * indata.vattenkraftNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.002 * indata.vindkraftverkNy);
		}

		public override void PreliminarSkatt()
		{
			// Copies the entered preliminary tax to the output unchanged.
			utdata.preliminarSkatt = indata.preliminarSkatt;
		}

		public override void Skatter()
		{
			// For example, bolagsSkatt 1000, avkastningsSkatt 600, moms 200, loneSkatt 2426 and
			// FastighetsSkatt 7500 give 11726. egenAvgifter is not part of this sum.
			utdata.summaSkatt = utdata.bolagsSkatt + utdata.avkastningsSkatt + utdata.moms + utdata.loneSkatt + utdata.FastighetsSkatt;
			// No further adjustment is made here, so the final tax equals the summed tax.
			utdata.slutligSkatt = utdata.summaSkatt;
		}
	}
	
	public class Aktiebolag_Indata_New : Aktiebolag_Indata
	{
		/// <summary>
		/// Runs the Aktiebolag_Indata parameterless constructor implicitly, so the same defaults
		/// apply.
		/// </summary>
		public Aktiebolag_Indata_New()
		{}
	}
	
	public class Aktiebolag_Utdata_New : Aktiebolag_Utdata
	{
		public Aktiebolag_Utdata_New()
		{}
	}
	
	public class Aktiebolag_New : Aktiebolag
	{
		/// <summary>
		/// Same reference that the base class holds as indata; only the declared type differs.
		/// </summary>
		private Aktiebolag_Indata_New indataNew;
		
		private Aktiebolag_Utdata_New utdataNew;
		
		public Aktiebolag_New(Aktiebolag_Indata_New indata, Aktiebolag_Utdata_New utdata)
		: base(indata, utdata)
		{
			indataNew = indata;
			utdataNew = utdata;
			// Runs after the Aktiebolag constructor has set false, so true is what this instance
			// keeps.
			nextYear = true;
		}

		public override void Compute()
		{
			Compute(0);
		}

		/// <summary>
		/// Same sequence as the base class; virtual dispatch sends FastighetsSkatt to the override
		/// below.
		/// </summary>
		public override void Compute(long aChoice)
		{
			TaxeradInkomst();
			InkomstKap();
			PensionsAvgift();
			GrundAvdrag();
			SkattepliktigInkomst();
			// utdataNew is the same object as the base utdata, so this call writes the same fields
			// as in Aktiebolag.
			StatligSkatt(utdataNew.SkattepliktigInkomst, ref utdataNew.statligInkomstSkatt);
			KommunalSkatt();
			StatligSkattKap();
			BastaRegel();
			FastighetsSkatt();
			BolagsSkatt();
			EgenAvgifter();
			AvkastningsSkatt();
			Moms();
			ExpansionsmedelsSkatt();
			UtlandskSkatt();
			Skatter();
			PreliminarSkatt();
			KIRanta();
			OverskottsRantaEllerKvarSkatteAvgift();
		}
		
		public override void FastighetsSkatt()
		{
			// Matches Aktiebolag except for two factors: hyreshusFullAvgift 1000000 gives 3000
			// here against 4000 there, and hyreshusHalvAvgift uses 0.0015 instead of 0.002.
			utdataNew.summaTaxUnderlag = indataNew.smahusFullAvgift + indataNew.smahusHalvAvgift + indataNew.tomtSmahusHusUnderUppforande + indataNew.tomtHyreshusUnderUppforande + indataNew.hyreshusFullAvgift + indataNew.hyreshusHalvAvgift + indataNew.industriNy + indataNew.lokalerNy + indataNew.vattenkraftNy + indataNew.vindkraftverkNy;
			//pengar alltså skattekronor i facit verkar matcha detta bättre, avrundning först sedan varje summa för sig.
			utdataNew.FastighetsSkatt = 
				CoreCommonTypes.CTMath.RoundDown(1, 0.0075 * indataNew.smahusFullAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.00375 * indataNew.smahusHalvAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.01 * indataNew.tomtSmahusHusUnderUppforande) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.004 * indataNew.tomtHyreshusUnderUppforande) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.003 * indataNew.hyreshusFullAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.0015 * indataNew.hyreshusHalvAvgift) + 
				CoreCommonTypes.CTMath.RoundDown(1, 0.005 * indataNew.industriNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.01 * indataNew.lokalerNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.028 * indataNew.vattenkraftNy) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.002 * indataNew.vindkraftverkNy);
		}
	}
}
