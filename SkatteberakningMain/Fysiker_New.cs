/*
 * Computes one person's tax for one assessment year by subclassing the general Fysiker
 * calculation. Fysiker_Indata_New sets that year's amounts and rates and copies them into the
 * fields the calculation reads, and Fysiker_Utdata_New only chains to its base. Fysiker_New runs
 * the calculation steps in a fixed order, with each step reading results that earlier steps stored
 * in the shared utdata object. It also replaces three rules: the basic deduction, the property-fee
 * reduction and the property tax.
 */
using CoreConversionManager;
using CoreInfo;
using CoreUtilities;
using CoreCommonTypes;
using CoreEventManager;
using System.Windows.Controls;
using System.Windows.Forms;

namespace SkatteberakningMain{
  public class Fysiker_Indata_New : Fysiker_Indata
  {
    public Fysiker_Indata_New()
      : base()
    {
      // These constructor assignments run after base(), so they overwrite any values the base
      // constructor set, and constants that are only read here, such as EFTERLEVANDE_PROCENT, keep
      // their base values.
      BRYTPUNKT_TAX_AR_MINUS_4 = 367600;
      BRYTPUNKT_TAX_AR_MINUS_3 = 372100;
      BRYTPUNKT_TAX_AR_MINUS_2 = 383000;
      BRYTPUNKT_TAX_AR_MINUS_1 = 414000;

      BASBELOPP = 44500;
      INKOMSTBASBELOPP = 56600;
      BRYTPUNKT = 413200;
      BRYTPUNKT_HIGH = 591600;
      INKOMST_PROCENT = 0.20;
      INKOMST_PROCENT_HIGH = 0.25;

      BRYTPUNKT_INKL_GRUNDAVDRAG = 426300;
      BRYTPUNKT_HIGH_INKL_GRUNDAVDRAG = 604700;

      PENSIONARSAR = "1948";

      BESKATTNINGSAR = "2013";

      STATSLANERANTA = 0.0149;

      MAX_SJUKFORSAKRINGS_PROCENT_NY = 1.11;
      SJUKFORSAKRINGS_PROCENT_NY = 4.44;
      // The young rate equals the max rate, so it must be assigned after
      // MAX_SJUKFORSAKRINGS_PROCENT_NY.
      SJUKFORSAKRINGS_PROCENT_UNG_NY = MAX_SJUKFORSAKRINGS_PROCENT_NY;
      SJUK_EN_KARENSDAG = 4.98;
      SJUK_FJORTON_KARENSDAGAR = 4.35;
      SJUK_TRETTIO_KARENSDAGAR_NY = 4.18;
      SJUK_SEXTIO_KARENSDAGAR = 3.97;
      SJUK_NITTIO_KARENSDAGAR = 3.82;

      // The working fields and the sparad* fields start from the same constants, so both sets hold
      // equal values when construction ends.
      sjukforsakringsProcent_NY = SJUKFORSAKRINGS_PROCENT_NY;
      arbetsSkadeProcent = ARBETSSKADE_PROCENT;
      arbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;

      SJUK_EN_KARENSDAG_UNG_NY = 1.24;
      SJUK_SJU_KARENSDAGAR_UNG_NY = MAX_SJUKFORSAKRINGS_PROCENT_NY;
      SJUK_FJORTON_KARENSDAGAR_UNG_NY = 1.08;
      SJUK_TRETTIO_KARENSDAGAR_UNG_NY = 1.04;
      SJUK_SEXTIO_KARENSDAGAR_UNG_NY = 0.99;
      SJUK_NITTIO_KARENSDAGAR_UNG_NY = 0.95;

      LONEAVGIFT_PROCENT = 9.88;

      loneAvgiftsProcent = LONEAVGIFT_PROCENT;
      efterlevandeProcent = EFTERLEVANDE_PROCENT;
      aldersProcent = ALDER_PROCENT;
      foraldraForsakringsProcent = FORALDRAFORSAKRING_PROCENT;

      // 9.88 * 0.25 = 2.47, which already has two decimals, so rounding down leaves 2.47; this
      // must follow the assignment of LONEAVGIFT_PROCENT and come before the _Ung copies below.
      LONEAVGIFT_PROCENT_UNG = CoreCommonTypes.CTMath.RoundDecimalsDown(2, LONEAVGIFT_PROCENT * 0.25);

      sparadEfterlevandeProcent = EFTERLEVANDE_PROCENT;
      sparadAldersProcent = ALDER_PROCENT;
      sparadForaldraForsakringsProcent = FORALDRAFORSAKRING_PROCENT;
      sparadSjukforsakringsProcent = SJUKFORSAKRINGS_PROCENT;
      sparadArbetsSkadeProcent = ARBETSSKADE_PROCENT;
      sparadArbetsmarknadsAvgiftsProcent = ARBETSMARKNADSAVGIFT_PROCENT;
      sparadLoneAvgiftsProcent = LONEAVGIFT_PROCENT;

      sjukforsakringsProcent_Ung_NY = SJUKFORSAKRINGS_PROCENT_UNG_NY;
      sjukforsakringsProcent_Ung = SJUKFORSAKRINGS_PROCENT_UNG;
      arbetsSkadeProcent_Ung = ARBETSSKADE_PROCENT_UNG;
      arbetsmarknadsAvgiftsProcent_Ung = ARBETSMARKNADSAVGIFT_PROCENT_UNG;
      loneAvgiftsProcent_Ung = LONEAVGIFT_PROCENT_UNG;
      efterlevandeProcent_Ung = EFTERLEVANDE_PROCENT_UNG;
      aldersProcent_Ung = ALDER_PROCENT_UNG;
      foraldraForsakringsProcent_Ung = FORALDRAFORSAKRING_PROCENT_UNG;

      sparadSjukforsakringsProcent_Ung_NY = SJUKFORSAKRINGS_PROCENT_UNG_NY;
      sparadEfterlevandeProcent_Ung = EFTERLEVANDE_PROCENT_UNG;
      sparadAldersProcent_Ung = ALDER_PROCENT_UNG;
      sparadForaldraForsakringsProcent_Ung = FORALDRAFORSAKRING_PROCENT_UNG;
      sparadSjukforsakringsProcent_Ung = SJUKFORSAKRINGS_PROCENT_UNG;
      sparadArbetsSkadeProcent_Ung = ARBETSSKADE_PROCENT_UNG;
      sparadArbetsmarknadsAvgiftsProcent_Ung = ARBETSMARKNADSAVGIFT_PROCENT_UNG;
      sparadLoneAvgiftsProcent_Ung = LONEAVGIFT_PROCENT_UNG;

      kiRantaBasRantaDatum = "20140212";
    }
  }

  public class Fysiker_Utdata_New : Fysiker_Utdata
  {
    public Fysiker_Utdata_New()
      : base()
    {

    }
  }

  public class Fysiker_New : Fysiker
  {
    /// <summary>
    /// These hold typed references to the same objects passed to base, so derived members are
    /// reachable without casts.
    /// </summary>
    Fysiker_Indata_New indataNew;
    Fysiker_Utdata_New utdataNew;

    public Fysiker_New(Fysiker_Indata_New indata, Fysiker_Utdata_New utdata)
      : base(indata, utdata)
    {
      indataNew = indata;
      utdataNew = utdata;
      nextYear = true;
    }
    public override void Compute()
    {
      // The parameterless entry point runs the full sequence with choice 0.
      Compute(0);
    }
    /// <summary>
    /// Order matters because each step stores results in utdataNew that later steps read; for
    /// example, StatligSkatt gets SkattepliktigInkomst by value, so SkattepliktigInkomst() must run
    /// first, and the result is written back through ref.
    /// </summary>
    public override void Compute(long aChoice = 0)
    {
      choice = aChoice;
      Gd();
      SjoInkomst();
      AvdragNyckelperson();
      TaxeradInkomst();
      InkomstKap();
      PensionsAvgift();
      GrundAvdrag();
      SkattepliktigInkomst();
      StatligSkatt(utdataNew.SkattepliktigInkomst, ref utdataNew.statligInkomstSkatt);
      KommunalSkatt();
      StatligSkattKap();
      AckInk();
      ExpansionsmedelsSkatt();
      BastaRegel();
      FastighetsSkatt();
      Skattereduktion();
      EgenAvgifter();
      AvkastningsSkatt();
      Moms();
      UtlSkatt();
      Skatter();
      PreliminarSkatt();
      KIRanta();
      OverskottsRantaEllerKvarSkatteAvgift();
      StatligSkattSpec();
    }
    /// <summary>
    /// Returns the basic deduction, capped at grundAvdragsTak and never negative, built from
    /// piecewise bands expressed as multiples of BASBELOPP.
    /// </summary>
    public override double GrundAvdragLontagare(double totalInkomst, double grundAvdragsTak, long manaderISverige)
    {
      double grundAvdrag = 0d;
      double grundAvdrag2 = 0d;

      // Worked example: with BASBELOPP 44500 and income 100000, the 0.99 to 2.72 band (44055 to
      // 121040) applies, giving 10012.5 + 20000 = 30012.5 before rounding. An income of zero or
      // less matches no band and leaves 0.
      if (totalInkomst > 0 && totalInkomst <= 0.99 * indataNew.BASBELOPP)
      {
        grundAvdrag = 0.423 * indataNew.BASBELOPP;
      }
      else if (totalInkomst > 0.99 * indataNew.BASBELOPP && totalInkomst <= 2.72 * indataNew.BASBELOPP)
      {
        grundAvdrag = 0.225 * indataNew.BASBELOPP + totalInkomst * 0.2;
      }
      else if (totalInkomst > 2.72 * indataNew.BASBELOPP && totalInkomst <= 3.11 * indataNew.BASBELOPP)
      {
        grundAvdrag = 0.77 * indataNew.BASBELOPP;
      }
      else if (totalInkomst > 3.11 * indataNew.BASBELOPP && totalInkomst <= 7.88 * indataNew.BASBELOPP)
      {
        grundAvdrag = 1.081 * indataNew.BASBELOPP - totalInkomst * 0.1;
      }
      else if (totalInkomst > 7.88 * indataNew.BASBELOPP)
      {
        grundAvdrag = 0.293 * indataNew.BASBELOPP;
      }
      // For a pensioner, a second amount from its own band table is added to the first one, but
      // only when all 12 months are spent in Sweden.
      if (IsPensionar())
      {
        if (totalInkomst > 0 && totalInkomst <= 0.99 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.587 * indataNew.BASBELOPP;
        }
        else if (totalInkomst > 0.99 * indataNew.BASBELOPP && totalInkomst <= 1.01 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.785 * indataNew.BASBELOPP - totalInkomst * 0.2;
        }
        else if (totalInkomst > 1.01 * indataNew.BASBELOPP && totalInkomst <= 2.72 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.674 * indataNew.BASBELOPP - totalInkomst * 0.09;
        }
        else if (totalInkomst > 2.72 * indataNew.BASBELOPP && totalInkomst <= 3.11 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.129 * indataNew.BASBELOPP + totalInkomst * 0.11;
        }
        else if (totalInkomst > 3.11 * indataNew.BASBELOPP && totalInkomst <= 3.75 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = totalInkomst * 0.21 - 0.182 * indataNew.BASBELOPP;
        }
        else if (totalInkomst > 3.75 * indataNew.BASBELOPP && totalInkomst <= 4.77 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.233 * indataNew.BASBELOPP + totalInkomst * 0.1;
        }
        else if (totalInkomst > 4.77 * indataNew.BASBELOPP && totalInkomst <= 7.88 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.660 * indataNew.BASBELOPP + totalInkomst * 0.01;
        }
        else if (totalInkomst > 7.88 * indataNew.BASBELOPP && totalInkomst <= 12.12 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 1.448 * indataNew.BASBELOPP - totalInkomst * 0.09;
        }
        else if (totalInkomst > 12.12 * indataNew.BASBELOPP)
        {
          grundAvdrag2 = 0.357 * indataNew.BASBELOPP;
        }
      }
      // For a partial year, the band results and the pensioner addition are discarded and a flat
      // 0.293 * BASBELOPP is prorated instead; for example, 6 months gives 13038.5 * 6 / 12 =
      // 6519.25 before rounding and capping.
      if (manaderISverige != 12)
      {
        grundAvdrag = 0.293 * indataNew.BASBELOPP * manaderISverige / 12d;
        grundAvdrag = CTMath.MinValue(grundAvdragsTak, CTMath.RoundUp(100, (grundAvdrag)));
      }
      else
      {
        grundAvdrag = CTMath.PosValue(grundAvdrag);
        grundAvdrag2 = CTMath.PosValue(grundAvdrag2);
        // Negative band results are clamped to zero before being summed, so a negative amount
        // cannot reduce the other one.
        grundAvdrag = CTMath.MinValue(grundAvdragsTak, CTMath.RoundUp(100, grundAvdrag + grundAvdrag2));
      }
      return CTMath.PosValue(grundAvdrag);
    }

    /// <summary>
    /// Returns the part of the property fee that exceeds a threshold, or 0 when the fee does not
    /// exceed it.
    /// </summary>
    public override double CalcFastighetReduction()
    {
      double skattInk = 0;
      double skattKap = 0;
      double sumIncomeCap = 0;
      double kvarsatt = 0;
      double fastighetsreduktion = 0;
      double threshold = 0;

      skattInk = utdataNew.SkattepliktigInkomst * 0.04;
      skattKap = utdataNew.InkomstKap * 0.04;
      sumIncomeCap = skattInk + CTMath.PosValue(skattKap);
      // The quotient is 44500 / 41000 = 1.08536…, rounded to four decimals, which scales the fixed
      // 2800 floor to roughly 3039.
      double basbeloppKvot = indataNew.BASBELOPP / 41000.0;
      basbeloppKvot = CTMath.RoundDecimals(4, basbeloppKvot);
      // The threshold is the larger of that scaled floor and 4% of taxable income plus 4% of
      // capital income, where a capital deficit adds nothing.
      threshold = CTMath.MaxValue(CTMath.RoundDown(2800 * basbeloppKvot), sumIncomeCap);

      // Only the value 1 selects the full 0.75% rate; any other value, including 0, uses the half
      // rate of 0.375%.
      if (indataNew.helEllerHalvFastighetSkatt == 1)
      {
        kvarsatt = CTMath.RoundDown(utdataNew.underlagFastighetReduktion * 0.0075) - threshold;
      }
      else
      {
        kvarsatt = CTMath.RoundDown(utdataNew.underlagFastighetReduktion * 0.00375) - threshold;
      }
      fastighetsreduktion = CTMath.PosValue(kvarsatt);

      return fastighetsreduktion;
    }

    /// <summary>
    /// Stores the total of all property bases and the property tax, where each category's amount is
    /// rounded down by CTMath.RoundDown(1, …) before the amounts are added.
    /// </summary>
    public override void FastighetsSkatt()
    {
      // summaTaxUnderlag is only stored here and is not read by the tax line below.
      utdataNew.summaTaxUnderlag = indataNew.smahusFullSkatt + indataNew.smahusHalvSkatt + indataNew.tomtSmahusHusUnderUppforande + indataNew.tomtHyreshusUnderUppforande + indataNew.hyreshusFullSkatt + indataNew.hyreshusHalvSkatt + indataNew.lokaler + indataNew.industri + indataNew.vattenkraft + indataNew.elproduktionsenhet + indataNew.vindkraftverk;
      utdataNew.FastighetsSkatt = CTMath.RoundDown(1, (0.0075 * indataNew.smahusFullSkatt)) + CTMath.RoundDown(1, (0.00375 * indataNew.smahusHalvSkatt)) + CTMath.RoundDown(1, (0.010 * indataNew.tomtSmahusHusUnderUppforande)) + CTMath.RoundDown(1, (0.004 * indataNew.tomtHyreshusUnderUppforande)) + CTMath.RoundDown(1, (0.003 * indataNew.hyreshusFullSkatt)) + CTMath.RoundDown(1, (0.0015 * indataNew.hyreshusHalvSkatt)) + CTMath.RoundDown(1, (0.010 * indataNew.lokaler)) + CTMath.RoundDown(1, (0.005 * indataNew.industri)) + CTMath.RoundDown(1, (0.028 * indataNew.vattenkraft)) + CTMath.RoundDown(1, (0.017 * indataNew.elproduktionsenhet)) + CTMath.RoundDown(1, (0.002 * indataNew.vindkraftverk));
    }
  }
}
