/*
 * Recalculates one worksheet page of numbered fields by chaining methods that read values with
 * GetField and write results with SetField. SumAll calls CalculateFordelningsUnderlagRF, which
 * ends by calling CalculateNettoIntakten. That method runs CalculatePavarkarIngangsvardet, then
 * CalculateIngangsvardeHB, then CalculateFordelningsUnderlagRF2, and afterwards CalculatePFond and
 * CalculateExpMedel, so later blocks read fields that earlier blocks wrote. The Transfer methods
 * copy values between sections before each block's formulas run. A field flagged as user-changed
 * keeps its typed value until a rule clears the flag.
 */
using System;
using CoreCommonTypes; 
using CoreFormModel;
using CoreInfo;
using CoreSharedResources.Dialogs;

public class P_N3A : CommonWinSkattFunctions.WinSkattFormWorksheet
{
    public P_N3A(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// CalculateFordelningsUnderlagRF already reaches CalculateFordelningsUnderlagRF2 through the
    /// chain. The second call recomputes 196005042 after every other block has run.
    /// </summary>
    public override void SumAll()
    {
        CalculateFordelningsUnderlagRF();
        CalculateFordelningsUnderlagRF2();
    }

    /// <summary>
    /// Returns the context-menu captions for a control, or null for any control not listed in the
    /// switch.
    /// </summary>
    public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
    {
        string[] items = null;

        switch (controlNo) 
        {     
            case 196000046:
            case 196000047:
            case 196005028:
            case 196005030:
            case 196000027:
                // The caption depends on whether the user has overridden the automatically
                // calculated value of that control.
                if (IsUserChangedField(controlNo))
                {
                    return new string[] {"Koppla på automatiken igen"};
                }
                else
                {
                    return new string[] {"Automatiken är påslagen..."};                  
                }
            case 196000026:
                return new string[] {"Överför hela beloppet från BPN", "Överför halva beloppet från BPN", "Överför en tredjedel av beloppet från BPN", "Överför en fjärdedel av beloppet från BPN"};

			case 196000033:
			case 196000040:
			case 196000038:
                return new string[] {"Beräkna maximal avsättning"};

            case 196005040:
                return new string[] {"Överför övergångspost från sidan 2"};

            case 196010020: //Punkt 33
                return new string[] {"Överför från sidan 2 (punkt 33)"};

            case 196010021: //Punkt 34
                return new string[] {"Överför från sidan 2 (punkt 34)"};

            default:
                break;
        }

        return items;
    }

	/// <summary>
	/// When quiet is false, the method may ask a yes/no question before it replaces a user-entered
	/// value in 196000047.
	/// </summary>
	public void CalculateNettoIntakten(bool quiet = true)
	{
        double unadjusted;
        double beforeAdjust;
        double beforeAdjust2;
        double beforeAdjust3;

        // These snapshots are compared at the end to decide whether linked forms must be summed
        // again.
        beforeAdjust = GetField(196000049);
        beforeAdjust2 = GetField(196000054);
        beforeAdjust3 = GetField(196000050);

        TransferToNettoIntakten();

        GetValuesFromN4();

		// Any value GetValuesFromN4 wrote into 196000019 is replaced here by a sum that also
		// includes 196000058 and 196000059.
		SetField(196000019, SumFields(196000013, 196000015, 196000016, 196000022, 196000017, 196000061, 196000058) - SumFields(196000014, 196000023, 196000018, 196000060, 196000059));
        SetField(196000031, GetField(196000019) - GetField(196000021) - GetField(196000028));

        // 196000033 is capped when box 196000910 is set or when it exceeds min(196005032,
        // 196000031). With 196010037 set, the cap is 196005032 alone. When 196010037 is set and
        // the value is already within that cap, nothing changes.
        if (IsXSet(196000910) || GetField(196000033) > CTMath.MinValue(GetField(196005032), GetField(196000031)))
        {
            if (IsXSet(196010037) && GetField(196000033) > GetField(196005032))
            {
                SetField(196000033, GetField(196005032));
            }
            else if (!IsXSet(196010037))
            {
                SetField(196000033, CTMath.MinValue(GetField(196005032), CTMath.PosValue(GetField(196000031))));
            }
        }

		SetField(196000052, SumFields(196000031, 196000034) - SumFields(196000033));
		SetField(196000053, GetField(196000052));
		SetField(196000036, SumFields(196000053, 196000041));
        
		if (IsXSet(196000911))
        {
		    // The value is replaced only when box 196000911 is set; otherwise any entered value
		    // stays. For example, 196000036 = 100000 gives 30000.
		    SetField(196000038, CTMath.Round(CTMath.PosValue(GetField(196000036)) * 0.30));
		}

        SetField(196000039, GetField(196000036) - GetField(196000038));

        if (IsXSet(196000912))
        {
		    SetField(196000040, CTMath.PosValue(CTMath.MinValue(GetField(196000039), GetField(196005042))));
		}

        // A negative user value is discarded like an automatic one. The flag is cleared afterwards
        // so later runs keep recalculating the field.
        if (!IsUserChangedField(196000027) || GetField(196000027) < 0)
        {
		    SetField(196000027, CTMath.RoundDown(1, CTMath.PosValue(GetField(196000026) * GetLoneSkattPercent(196000006, 196000008))));
            SetUserChangedField(196000027, false);
        }

        SetField(196000045, SumFields(196000039, 196000042, 196000043) - SumFields(196000040, 196000026, 196000027, 196000044));

		SetDefaultEgenavgiftsProcentOneFieldPassiv(196000011, 196000046, true);

        // Below 1000, the field is zeroed even when the user changed it.
        if (GetField(196000045) < 1000)
        {
            SetField(196000047, 0);
        }
        else
        {
            // A user value larger in magnitude than the base 196000045 falls back to automatic
            // calculation.
            if (CTMath.AbsValue(GetField(196000047)) > CTMath.AbsValue(GetField(196000045)))
            {
                SetUserChangedField(196000047, false);
            }

            // The prompt appears only for an interactive call on a user-changed value above the
            // rounded share. For example, a base of 200000 at 28.97 percent gives 57940, so a
            // typed 60000 triggers the question.
            if (!quiet && IsUserChangedField(196000047) && GetField(196000047) > CTMath.Round(GetField(196000045) * GetField(196000046) / 100.0))
            {
                string amount = FormatString.DoubleToString(GetField(196000045));
                string percent = FormatString.DoubleToString(GetField(196000046));

                if (QuickMessage.Show("Du har själv ändrat egenavgifterna på sidan N3A-1, de överstiger nu " + percent + " % av underlaget (" + amount + "). Vill du att programmet automatiskt ska ändra detta ?", "FenraRex 2013.5.107", QuickMessage.Type.YesNo) == QuickMessage.ReturnValue.Yes)
                {
                    SetUserChangedField(196000047, false);
                }
            }

            if (!IsUserChangedField(196000047))
            {
                ConstMultiply(196000047, 196000045, GetField(196000046) / 100.0);
            }
        }

		// The signed result is split across two fields with PosValue and AbsNegValue, so only one
		// of them carries the amount.
		unadjusted = SumFields(196000045, 196000048) - GetField(196000047);
		SetField(196000049, CTMath.PosValue(unadjusted));
		SetField(196000050, CTMath.AbsNegValue(unadjusted));
		SetField(196000054, CTMath.AbsNegValue(GetField(196000051) + GetField(196000057) - GetField(196000050)));

		// This repeats the step in CalculateFordelningsUnderlagRF because 196000033 may have been
		// capped above.
		SetField(196005034, GetField(196000033));
		SetField(196005035, CTMath.PosValue(GetField(196005032) - GetField(196005033) - GetField(196005034)));

        CalculatePavarkarIngangsvardet();
        CalculatePFond();
		CalculateExpMedel();

        // Linked forms are summed only if at least one of the three results moved.
        if (beforeAdjust != GetField(196000049) || beforeAdjust2 != GetField(196000054) || beforeAdjust3 != GetField(196000050))
        {
		    SumLinkedForms(102, 196, false);
        }
	}

    /// <summary>
    /// When the magnitude of 196005026 exceeds 50000, both derived fields are overwritten
    /// regardless of user flags, scaled by the exact year-length factor. For example, 100000 with a
    /// factor of 1 gives 196005028 = 7150.
    /// </summary>
    public void CalculateFordelningsUnderlagRF()
    {
		SetField(196005026, SumFields(196005019, 196005025, 196005029) - SumFields(196005020, 196005021, 196005022));

		if (CTMath.AbsValue(GetField(196005026)) > 50000.0)
        {
            double dyl = RYearLengthExact(196000008, 196000009);
			SetField(196005028, CTMath.RoundDown(CTMath.PosValue(GetField(196005026) * 0.0715 * dyl)));
			SetField(196005030, CTMath.RoundDown(CTMath.AbsNegValue(GetField(196005026) * 0.0265 * dyl)));
		}
        else
        {
            // A negative value in either field clears both user flags. Both are then zeroed
            // together, and only when neither is still user-changed.
            if (GetField(196005028) < 0 || GetField(196005030) < 0)
            {
                SetUserChangedField(196005028, false);
                SetUserChangedField(196005030, false);
            }

            if (!IsUserChangedField(196005028) && !IsUserChangedField(196005030))
            {
                SetZeroField(196005028, 196005030);
            }
        }

		double unadjusted = GetField(196005028) - GetField(196005030) + GetField(196005031);
		SetField(196005032, CTMath.PosValue(unadjusted));
		SetField(196005033, CTMath.AbsNegValue(unadjusted));

		SetField(196005034, GetField(196000033));
		SetField(196005035, CTMath.PosValue(GetField(196005032) - GetField(196005033) - GetField(196005034)));

        // This call makes one entry point run the whole chain of dependent blocks.
        CalculateNettoIntakten();
    }

    public void CalculateFordelningsUnderlagRF2()
    {
        // The transfer first splits 196010031 into 196005036 and 196005037, which the sum below
        // uses.
        TransferToFordelningsUnderlagRF2();

		SetField(196005042, SumFields(196005036, 196005040, 196005041) - SumFields(196005037, 196005038, 196005039));
    }

    public void CalculatePavarkarIngangsvardet()
    {
        TransferToPavarkarIngangsvardet();

		// Each step carries forward what remains after the previous deduction, so the order of
		// these lines matters.
		SetField(196005047, CTMath.AbsNegValue(GetField(196005046) - GetField(196005045)));
        SetField(196005049, CTMath.AbsNegValue(GetField(196005048) - GetField(196005047)));
		SetField(196005051, CTMath.AbsNegValue(GetField(196005050) - GetField(196005049)));
		SetField(196005053, CTMath.AbsNegValue(GetField(196005052) - GetField(196005051)));
		SetField(196005054, GetField(196000050));
		SetField(196005055, SumFields(196005050, 196005052));
		SetField(196005056, GetField(196000057) + GetField(196000051) - GetField(196005055));
        SetField(196005057, CTMath.AbsValue(GetField(196005053)));
        SetField(196005058, CTMath.AbsNegValue(SumFields(196005055, 196005056, 196005057) - GetField(196005054)));

        // This runs the HB block, which in turn refreshes CalculateFordelningsUnderlagRF2 so that
        // 196005042 reflects the new 196010031.
        CalculateIngangsvardeHB();
    }

    public void CalculateIngangsvardeHB()
    {
        double unadjusted = 0.0;

        TransferToIngangsvardeHB();

		SetField(196010031, SumFields(196010020, 196010022, 196010023, 196010029, 196010044) - SumFields(196010021, 196010024, 196010025, 196010027, 196010028, 196010030));
		// 196010034 and 196010046 are derived from 196010033 and 196010045 with the same factor.
		// In the result below the derived values and their bases enter with opposite signs.
		ConstMultiply(196010034, 196010033, 0.263);
		ConstMultiply(196010046, 196010045, 0.263);
		unadjusted = SumFields(196010031, 196010034, 196010045) - GetField(196010033) - GetField(196010046);
		SetField(196010035, CTMath.PosValue(unadjusted));
		SetField(196010036, CTMath.AbsNegValue(unadjusted));

        CalculateFordelningsUnderlagRF2();
	}

    public void CalculateExpMedel()
	{
		bool rfUnderlagTvingarUtbetalning = false;
        
        // Payout is forced only when 196005042 is negative, 196010048 is positive and 196000042
        // lies outside the allowed range. For example, -10000 and 20000 give a lower bound of
        // min(13889, 20000) = 13889, so 5000 is raised to 13889.
        rfUnderlagTvingarUtbetalning = GetField(196005042) < 0 && GetField(196010048) > 0 && (GetField(196000042) < CTMath.MinValue(CTMath.AbsValue(GetField(196005042) * -1.38890), GetField(196010048)) || GetField(196000042) > GetField(196010048));

		if (rfUnderlagTvingarUtbetalning)
		{
			SetField(196000042, CTMath.MinValue(CTMath.AbsValue(CTMath.RoundUp(1, GetField(196005042) * 1.38890)), GetField(196010048)));
		}

        // Re-running the transfer copies a forced 196000042 into 196010045 when box 196010037 is
        // unset.
        TransferToIngangsvardeHB();
        TransferToExpMedel();

		SetField(196010051, GetField(196010048) + GetField(196010049) - GetField(196010050));
	}

	/// <summary>
	/// Only warns; no field is changed, and nothing happens unless form 730 is linked.
	/// </summary>
	public void CalculatePFond()
	{
        double value = GetField(196000041);

		if (IsLinked(196, 730))
		{
			double p15Value = GetLinkValue(196, 730, 730000015);

			if (value > p15Value)
			{
                QuickMessage.Show("Återföringen av periodiseringfonden (sidan 1) överstiger summan av ingångsvärden på BPF.", QuickMessage.Image.Information);
			}
		}
	}

    public void GetValuesFromK15B()
    {
        double sum = 0.0;
        long childMultNo;

        // Adds field 210000020 from every instance of form 210 linked to this page's multiple. A
        // zero sum leaves 196000017 untouched.
        for (childMultNo = GetFirstMultNoInForm(210); childMultNo != 0; childMultNo = GetNextMultNoInForm(210, childMultNo))
        {
            if (FormModel.IsLinkedTo(210, childMultNo, 196, GetMultNo()))
            {
                sum += GetField(210000020, childMultNo);
            }
        }

        if (sum != 0)
        {
            SetField(196000017, sum);
        }
    }

    public void GetValuesFromN4()
    {
		if (IsLinked(196, 250))
		{
            // While form 250 is linked, 196000060 and 196000061 are locked and filled from its
            // connected instances. Otherwise they become editable again.
            SetReadOnlyOnControls(true, true, 196000060, 196000061);

			SetField(196000060, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 196, 250, 250000034));
			SetField(196000061, SumFieldsOnAllConnectedMultiplesFatherMultNo(GetMultNo(), 196, 250, 250000112));

            SetField(196000019, SumFields(196000013, 196000015, 196000016, 196000022, 196000017, 196000061) - SumFields(196000014, 196000023, 196000018, 196000060));
		}
		else
		{
            SetReadOnlyOnControls(false, false, 196000060, 196000061);
		}
    }

    public void GetValuesFromBPN()
    {
        // Only the first instance of form 650 is examined. If there is none, neither the value nor
        // the read-only state of 196000026 changes.
        long childMultNo = GetFirstMultNoInForm(650);

        if (childMultNo != 0)
        {
            // The link is checked against multiple 1 of this form, not against GetMultNo.
            if (FormModel.IsLinkedTo(650, childMultNo, 196, 1) && IsXSet(650000142, childMultNo))
            {
                SetField(196000026, GetField(650000139, childMultNo));

                SetReadOnlyOnControl(196000026, true, true);
                ProcessControl(196000026);
            }
            else
            {
                SetReadOnlyOnControl(196000026, false);
            }
        }
    }

    public void TransferToNettoIntakten()
    {
		SetField(196000034, GetField(196005033));
    }

    public void TransferToFordelningsUnderlagRF2()
    {
        SetField(196005036, CTMath.PosValue(GetField(196010031)));
        SetField(196005037, CTMath.AbsNegValue(GetField(196010031)));
    }

    public void TransferToPavarkarIngangsvardet()
    {
		SetField(196005045, CTMath.AbsNegValue(GetField(196000019)));
		// The amount used can never exceed 196005045.
		SetField(196005046, CTMath.MinValue(SumFields(196000034, 196000041, 196000042), GetField(196005045)));

		SetField(196005047, CTMath.AbsNegValue(GetField(196005046) - GetField(196005045)));
		SetField(196005048, CTMath.MinValue(GetField(196005047), CTMath.PosValue(SumFields(196000043, 196000048) - SumFields(196000021, 196000028, 196000026, 196000027, 196000044, 196000047))));

        // A user value survives only while it stays within the cap. Otherwise it is reset to the
        // cap and marked automatic.
        if (!IsUserChangedField(196005050) || GetField(196005050) > CTMath.MinValue(GetField(196000051), GetField(196005049)))
        {
            SetField(196005050, CTMath.MinValue(GetField(196000051), GetField(196005049)));
            SetUserChangedField(196005050, false);
        }

        if (!IsUserChangedField(196005052) || GetField(196005052) > CTMath.MinValue(GetField(196000057), GetField(196005051)))
        {
            SetField(196005052, CTMath.MinValue(GetField(196000057), GetField(196005051)));
            SetUserChangedField(196005052, false);
        }
    }

    public void TransferToIngangsvardeHB()
    {
		SetField(196010022, CTMath.PosValue(GetField(196000019)));
		SetField(196010027, CTMath.PosValue(GetField(196000038)));

        // With box 196010037 unset, these fields are locked and mirrored from page one. With it
        // set, they become editable and keep their values.
        if (!IsXSet(196010037))
        {
            SetReadOnlyOnControls(true, true, 196010044, 196010045);

            SetField(196010044, GetField(196000041));
            SetField(196010045, GetField(196000042));
        }
        else
        {
            SetReadOnlyOnControls(false, false, 196010044, 196010045);
        }

		SetField(196010028, SumFields(196005046, 196005048, 196005052));
		SetField(196010033, GetField(196000040));
    }

    public void TransferToExpMedel()
    {
        if (!IsXSet(196010037))
        {
		    SetField(196010049, GetField(196000040));
		    SetField(196010050, GetField(196000042));

            SetReadOnlyOnControls(true, true, 196010049, 196010050);
        }
        else
        {
            SetReadOnlyOnControls(false, false, 196010049, 196010050);
        }
    }

    public void UpdateSGI_Inkomst()
    {
        // For example, 196000042 = 10000 with the other three at 0 gives 10000. Then 196000049 =
        // 300000 and 196000054 = 0 yield 290000, which stays under the 330000 ceiling.
        double sgiJustering = GetField(196000041) - GetField(196000038) + GetField(196000042) - GetField(196000040);

        if (sgiJustering != 0 && !IsXSet(196000011))
        {
            sgiJustering = GetField(196000049) - GetField(196000054) - (GetField(196000041) - GetField(196000038) + GetField(196000042) - GetField(196000040));
            sgiJustering = CTMath.MinValue(sgiJustering, 330000);

            if (sgiJustering < 0)
            {
                SetField(196000110, "Din sjukpenninggrundande inkomst enl denna N3A är 0 kr");
            }
            else
            {
                // The number is concatenated with default double formatting, so decimals may
                // appear.
                SetField(196000110, "Din sjukpenninggrundande inkomst enl denna N3A är " + sgiJustering + " kr");
            }
        }
        else
        {
            // The text is cleared when there is no adjustment or when box 196000011 is set.
            SetField(196000110, "");
        }
    }
}
