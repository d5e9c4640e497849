/*
 * Computes a worksheet's derived fields in SumAll, which PreProcessForm runs after the base
 * pre-processing. The source form depends on the calculation type: form 900 when the calculation
 * is Fysiker, otherwise form 910. The two branches apply the same steps with their own constants.
 * Each branch writes a pair of 4% amounts, a floor amount and their larger value, then a tax value
 * limit and a capped value. The shared tail picks a rate from a flag on the source form and writes
 * the difference between the rate amount and that larger value.
 */
namespace Forms
{
  using CoreCommonTypes;
  using CoreFormModel;
  using CommonWinSkattFunctions;
  using SkatteberakningMain;

  public class P_BRFAVG_1 : WinSkattFormWorksheet
  {
    public P_BRFAVG_1(long pageNo, long multNo) : base(pageNo, multNo) { }

    #region Form functions

    /// <summary>
    /// Fields are recalculated before the base class's later processing steps run, and the method
    /// always reports 0.
    /// </summary>
    public override int PreProcessForm()
    {
      base.PreProcessForm();
      SumAll();
      return 0;
    }

    public override int PostProcessForm()
    {
      base.PostProcessForm();
      return 0;
    }

    #endregion

    #region Calculation functions

    /// <summary>
    /// Sum all fields 
    /// </summary>
    public override void SumAll()
    {
      double quotient = 0;
      double maxTaxValue = 0;
      double taxValueLimit = 0;

      bool fysiker = Skatteberakning.Instance.typeOfBerakning == Skatteberakning.TypeOfBerakning.Fysiker;

      if (fysiker)
      {
        if (FormExist(900, 1))
        {
          // Both 4% amounts are rounded down, and the second passes through PosValue before the
          // two are summed into 988000012.
          SetField(988000010, CTMath.RoundDown(GetField(900005002, 1) * 0.04));
          SetField(988000011, CTMath.PosValue(CTMath.RoundDown(GetField(900005001, 1) * 0.04)));
          SetField(988000012, GetField(988000010, 1) + GetField(988000011, 1));

          double coefficient = CTMath.RoundDecimals(4, 1.0731707317073171);
          SetField(988000015, CTMath.RoundDown(2800 * coefficient));
          // 988000035 takes the larger of the summed amounts and the floor amount in 988000015.
          SetField(988000035, CTMath.MaxValue(GetField(988000012, 1), GetField(988000015, 1)));

          quotient = CTMath.RoundDecimalsDown(4, 1.1375);
          maxTaxValue = CTMath.Round(quotient * 6000);
          // The limit is the rounded maximum divided by 0.0075, so applying the 0.0075 rate to a
          // value at this limit gives back about maxTaxValue.
          taxValueLimit = CTMath.Round(maxTaxValue / 0.0075);
          SetField(988000039, taxValueLimit);

          // When 900000132 is zero, the capped value becomes 0, which makes 988000044 and
          // 988000050 zero as well.
          if (GetField(900000132, 1) != 0)
            SetField(988000040, CTMath.MinValue(taxValueLimit * GetField(900000133, (FormModel)null), GetField(900000132, (FormModel)null)));
          else
            SetField(988000040, 0);
        }
      }
      else if (FormExist(910, 1))
      {
        SetField(988000010, CTMath.RoundDown(GetField(910005002, 1) * 0.04));
        SetField(988000011, CTMath.PosValue(CTMath.RoundDown(GetField(910005001, 1) * 0.04)));
        SetField(988000012, GetField(988000010, 1) + GetField(988000011, 1));

        double coefficient = CTMath.RoundDecimals(4, 1.0853658536585367);
        SetField(988000015, CTMath.RoundDown(2800 * coefficient));
        SetField(988000035, CTMath.MaxValue(GetField(988000012, 1), GetField(988000015, 1)));

        quotient = CTMath.RoundDecimals(4, 1.1791666666666667);
        maxTaxValue = CTMath.Round(quotient * 6000);
        taxValueLimit = CTMath.Round(maxTaxValue / 0.0075);
        SetField(988000039, taxValueLimit);

        if (GetField(910000132, 1) != 0)
          SetField(988000040, CTMath.MinValue(taxValueLimit * GetField(910000133, (FormModel)null), GetField(910000132, (FormModel)null)));
        else
          SetField(988000040, 0);
      }

      // Andelstal över 3/4
      if ((fysiker && FormExist(900, 1) && GetField(900000107, 1) == 1) ||
          (!fysiker && FormExist(910, 1) && GetField(910000107, 1) == 1))
      {
        // Exactly one of the two mark fields gets "X". For example, with 988000040 at 1,000,000
        // the result is 7500 when the flag is 1 and 3750 otherwise.
        SetField(988000041, "X", 1);
        SetField(988000042, "", 1);
        SetField(988000044, CTMath.RoundDown(GetField(988000040, 1) * 0.0075));
      }
      else
      {
        SetField(988000041, "", 1);
        SetField(988000042, "X", 1);
        SetField(988000044, CTMath.RoundDown(GetField(988000040, 1) * 0.00375));
      }

      SetField(988000050, GetField(988000044, 1));
      SetField(988000051, GetField(988000035, 1));
      // The result is the rate amount minus the larger amount, for example 7500 − 5000 = 2500,
      // passed through PosValue.
      SetField(988000052, CTMath.PosValue(GetField(988000050, 1) - GetField(988000051, 1)));
    }//SumAll

    #endregion
  }
}
