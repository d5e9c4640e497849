/*
 * Defines the input and output types and the tax computation for the Stiftelse case, built like
 * Aktiebolag. Stiftelse_Indata supplies default rates and empty bases. Stiftelse overrides single
 * tax steps, and Compute runs them in a fixed order on one shared Stiftelse_Utdata. BolagsSkatt
 * subtracts a fixed deduction when StiftelseAllman is set. Its result in the BolagsSkatt output
 * field is then adjusted by UtlandskSkatt and totalled by Skatter. The _New types only add
 * parameterless constructors that keep the same defaults.
 */
namespace SkatteberakningMain
{
	public class Stiftelse_Indata : Fysiker_Indata
	{
		/// <summary>
		/// Rates and the fixed deduction are plain public fields, so a caller can overwrite the
		/// constructor defaults before Compute runs.
		/// </summary>
		public double BOLAGSSKATT_PROCENT;
		public double FORMOGENHETS_PROCENT_STIFTELSE;
		public double BRYTPUNKT_FORMOGENHET_STIFTELSE;
		public double GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE;
		/// <summary>
		/// When true, BolagsSkatt subtracts GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE from the base before
		/// the 200 threshold is checked.
		/// </summary>
		public bool StiftelseAllman;
		
		public double UnderlagAvkastningsSkatt270;
		public double UnderlagAvkastningsSkatt150;
		public double UnderlagBolagsSkatt;
		public double PreliminarSkatt;
		public double UnderlagPensionskostnader2426;
		public double UnderlagPensionskostnader2242;
		public double UnderlagPensionskostnader2139;
		public double UnderlagPensionskostnader1789;

		/// <summary>
		/// These fields are not assigned in the constructor, so they start at the C# default of 0.
		/// </summary>
		public double UtlSummaSkatt;
		public double UtlStInkSkatt;
		public double UtlAvkastskatt;
		public double UtlSummaStInkSkatt;
		public double UtlInkomst;
		public double UtlTotInkomstForeAvdrag;
		public double UtlSummaSparrbelopp;
		public double UtlSkattAltSparrBelopp;
		public double UtlSvenskSkattForeAvdrag;
		public double UtlSvenskSkattEfterAvdrag;
		public double UtlAvgarSkatteminskning;
		public double UtlAterstar;
		public double UtlSkatt;
		public double UtlSkattCarryForward;
		public double UtlSkattInkomstAr;
		public double UtlSkatteMinskningCarryForward;
		public double UtlSvenskSkattEfterAvrakning;
		public double UtlManuellInmatning;
		
		public Stiftelse_Indata()
		: base()
		{
			// BOLAGSSKATT_PROCENT is the factor BolagsSkatt multiplies the rounded base by.
			BOLAGSSKATT_PROCENT = 0.263;
			FORMOGENHETS_PROCENT_STIFTELSE = 0.0015;
			BRYTPUNKT_FORMOGENHET_STIFTELSE = 25000;
			
			// With the default StiftelseAllman of false, this deduction is not applied unless a
			// caller sets the flag.
			GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE = 15000;
			StiftelseAllman = false;
			
			UnderlagAvkastningsSkatt270 = 0;
			UnderlagAvkastningsSkatt150 = 0;
			UnderlagPensionskostnader2426 = 0;
			UnderlagPensionskostnader2242 = 0;
			UnderlagPensionskostnader2139 = 0;
			UnderlagPensionskostnader1789 = 0;
			UnderlagBolagsSkatt = 0;
			
			PreliminarSkatt = 0;
		}
	}
	
	public class Stiftelse_Utdata : Fysiker_Utdata
	{
		/// <summary>
		/// This output field is what BolagsSkatt writes, UtlandskSkatt adjusts and Skatter adds
		/// into the total.
		/// </summary>
		public double BolagsSkatt;
		
		public Stiftelse_Utdata()
		: base()
		{
			BolagsSkatt = 0;
			reduktionByggnadsArbeten = 0;
		}
	}
	
	public class Stiftelse : Fysiker
	{
		/// <summary>
		/// Same object the base constructor receives, kept under its Stiftelse_Indata type.
		/// </summary>
		private Stiftelse_Indata indata;
		
		private Stiftelse_Utdata utdata;
		
		public Stiftelse(Stiftelse_Indata indata, Stiftelse_Utdata utdata)
		: base(indata, utdata)
		{
			this.indata = indata;
			this.utdata = utdata;
			// Set after the base constructor has run, so false is the value this instance keeps.
			nextYear = false;
		}

		public override void BolagsSkatt()
		{
			double newUnderlagBolagsSkatt;  
			// With the default deduction of 15000, a base of 100000 leaves a difference of 85000,
			// which is passed to CTMath.PosValue.
			if (indata.StiftelseAllman)
			{
				newUnderlagBolagsSkatt = CoreCommonTypes.CTMath.PosValue(indata.UnderlagBolagsSkatt - indata.GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE);
			}
			else
			{
				// Without the flag, the entered base is used as it is.
				newUnderlagBolagsSkatt = indata.UnderlagBolagsSkatt;
			}

			// The threshold is checked after any deduction. For example, a non-Allman base of 150
			// yields zero tax.
			if (newUnderlagBolagsSkatt < 200)
			{
				utdata.BolagsSkatt = 0;
			}
			else
			{
				// A base of 200 or more is first passed through RoundDown(10, ...), then
				// multiplied by BOLAGSSKATT_PROCENT and rounded down again.
				utdata.BolagsSkatt = CoreCommonTypes.CTMath.RoundDown(indata.BOLAGSSKATT_PROCENT * CoreCommonTypes.CTMath.RoundDown(10, (newUnderlagBolagsSkatt)));
			}
		}

		public override void EgenAvgifter()
		{
			utdata.egenAvgifter = 0;
			// Two bases, each rounded separately before adding: 10000 in each gives products of
			// 2426 and 1789, and each goes through RoundDown(1, ...).
			utdata.loneSkatt = CoreCommonTypes.CTMath.RoundDown(1, indata.UnderlagPensionskostnader2426 * 0.2426) + CoreCommonTypes.CTMath.RoundDown(1, indata.UnderlagPensionskostnader1789 * 0.1789);
		}

		public override void AvkastningsSkatt()
		{
			// Same weighting as Aktiebolag, reading the capitalised Stiftelse input fields.
			utdata.avkastningsSkatt = 0.3 * CoreCommonTypes.CTMath.RoundDown(100, (indata.UnderlagAvkastningsSkatt270)) + 0.15 * CoreCommonTypes.CTMath.RoundDown(100, (indata.UnderlagAvkastningsSkatt150));
		}

		public override void FastighetsSkatt()
		{
			// Unlike Aktiebolag, four bases without the Ny suffix are included in both the sum and
			// the tax. For example, vattenkraft 1000000 contributes 17000, while vattenkraftNy
			// 1000000 contributes 28000, each before RoundDown(1, ...).
			utdata.summaTaxUnderlag = indata.industri + indata.lokaler + indata.vattenkraft + indata.vindkraftverk + indata.smahusFullAvgift + indata.smahusHalvAvgift + indata.tomtSmahusHusUnderUppforande + indata.tomtHyreshusUnderUppforande + indata.hyreshusFullAvgift + indata.hyreshusHalvAvgift + indata.industriNy + indata.lokalerNy + indata.vattenkraftNy + indata.vindkraftverkNy;
			//pengar alltså skattekronor i facit verkar matcha detta bättre, avrundning först sedan varje summa för sig.
			utdata.FastighetsSkatt = 
				CoreCommonTypes.CTMath.RoundDown(1, 0.005 * indata.industri) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.01 * indata.lokaler) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.017 * indata.vattenkraft) +
				CoreCommonTypes.CTMath.RoundDown(1, 0.002 * indata.vindkraftverk) +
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

		public override void Skatter()
		{
			// Reads BolagsSkatt, the Stiftelse output field, rather than an inherited one. For
			// example, 1000 + 7500 + 600 + 4215 + 200 gives 13515.
			utdata.summaSkatt = utdata.BolagsSkatt + utdata.FastighetsSkatt + utdata.avkastningsSkatt + utdata.loneSkatt + utdata.moms;
			utdata.slutligSkatt = utdata.summaSkatt;
		}

		public override void PreliminarSkatt()
		{
			 // Copies the entered preliminary tax to the output unchanged.
			 utdata.preliminarSkatt = indata.PreliminarSkatt;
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
				if (indata.UtlManuellInmatning == 0)
				{
					indata.UtlStInkSkatt = utdata.BolagsSkatt;
					indata.UtlAvkastskatt = utdata.avkastningsSkatt;
				}
				indata.UtlSummaStInkSkatt = indata.UtlStInkSkatt + indata.UtlAvkastskatt;
				
				if (indata.UtlTotInkomstForeAvdrag > 0)
				{
					indata.UtlSummaSparrbelopp = indata.UtlInkomst * indata.UtlSummaStInkSkatt / indata.UtlTotInkomstForeAvdrag;
				}
				
				indata.UtlSkattAltSparrBelopp = CoreCommonTypes.CTMath.MinValue(indata.UtlSummaSkatt, indata.UtlSummaSparrbelopp);
				gammalSvenskStSkattForeAv = indata.UtlSvenskSkattForeAvdrag;
				indata.UtlSvenskSkattForeAvdrag = indata.UtlSummaStInkSkatt;
				
				if (gammalSvenskStSkattForeAv == indata.UtlSvenskSkattEfterAvdrag)
				{
					indata.UtlSvenskSkattEfterAvdrag = indata.UtlSvenskSkattForeAvdrag;
				}
				
				indata.UtlAvgarSkatteminskning = CoreCommonTypes.CTMath.PosValue(indata.UtlSvenskSkattForeAvdrag - indata.UtlSvenskSkattEfterAvdrag);
				indata.UtlAterstar = CoreCommonTypes.CTMath.PosValue(indata.UtlSkattAltSparrBelopp - indata.UtlAvgarSkatteminskning);
				indata.UtlSkatt = CoreCommonTypes.CTMath.PosValue(indata.UtlSummaStInkSkatt - indata.UtlAvgarSkatteminskning);
				
				if (indata.UtlSkattCarryForward > indata.UtlSummaSparrbelopp)
				{
					indata.UtlSkattCarryForward = indata.UtlSummaSparrbelopp;
				}
				
				utfortUtlandskSkatt = CoreCommonTypes.CTMath.MinValue(indata.UtlSummaSkatt, indata.UtlSummaSparrbelopp);
				utfortUtlandskSkatt = CoreCommonTypes.CTMath.MinValue(utfortUtlandskSkatt, indata.UtlAterstar);
				
				if (utfortUtlandskSkatt > indata.UtlSummaSparrbelopp - indata.UtlSkattCarryForward)
				{
					indata.UtlSkattInkomstAr = CoreCommonTypes.CTMath.PosValue(indata.UtlSummaSparrbelopp - indata.UtlSkattCarryForward);
				}
				else
				{
					indata.UtlSkattInkomstAr = utfortUtlandskSkatt;
				}

				indata.UtlSvenskSkattEfterAvrakning = CoreCommonTypes.CTMath.PosValue(indata.UtlSkatt - (indata.UtlSkattCarryForward + indata.UtlSkattInkomstAr + indata.UtlSkatteMinskningCarryForward));
				outputSkatt = indata.UtlSkattCarryForward + indata.UtlSkattInkomstAr + indata.UtlSkatteMinskningCarryForward;
				
				if (outputSkatt > indata.UtlSkatt)
				{
					outputSkatt = indata.UtlSkatt;
				}
				if (outputSkatt > indata.UtlStInkSkatt)
				{
					utfortAvkt = outputSkatt - indata.UtlStInkSkatt;
					utdata.BolagsSkatt = 0;
					utdata.avkastningsSkatt = CoreCommonTypes.CTMath.PosValue(indata.UtlAvkastskatt - utfortAvkt);
				}
				else if (outputSkatt <= indata.UtlStInkSkatt)
				{
					utdata.BolagsSkatt = CoreCommonTypes.CTMath.PosValue(utdata.BolagsSkatt - outputSkatt);
				}
			}
			else // utlsk = false
			{
				// Reduces the BolagsSkatt written by BolagsSkatt by UtlSummaSkatt through
				// CTMath.PosValue. With UtlSummaSkatt left at its default 0, the subtraction
				// removes nothing.
				utdata.BolagsSkatt = CoreCommonTypes.CTMath.PosValue(utdata.BolagsSkatt - indata.UtlSummaSkatt);
			}
		}
		
		/// <summary>
		/// Only the parameterless form is overridden here. UtlandskSkatt must follow BolagsSkatt,
		/// and Skatter must follow every step whose result it sums.
		/// </summary>
		public override void Compute()
		{
			TaxeradInkomst();
			InkomstKap();
			PensionsAvgift();
			GrundAvdrag();
			SkattepliktigInkomst();
			// The result is written into utdata.statligInkomstSkatt through the ref argument.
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
			Skatter();
			PreliminarSkatt();
			KIRanta();
			OverskottsRantaEllerKvarSkatteAvgift();
		}
	}
	
	public class Stiftelse_Indata_New : Stiftelse_Indata
	{
		/// <summary>
		/// Runs the Stiftelse_Indata constructor implicitly, so every default set there applies.
		/// </summary>
		public Stiftelse_Indata_New()
		{
		}
	}
	
	public class Stiftelse_Utdata_New : Stiftelse_Utdata
	{
		/// <summary>
		/// Runs the Stiftelse_Utdata constructor implicitly, so BolagsSkatt and
		/// reduktionByggnadsArbeten start at zero.
		/// </summary>
		public Stiftelse_Utdata_New()
		{}
	}
}
