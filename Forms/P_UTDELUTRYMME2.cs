/*
 * Computes a chain of derived amounts from share counts, salary totals and other inputs. Each
 * intermediate result is written to its own field, and later steps read it back through GetField,
 * so the steps in SumAll must run in the written order. The status text in 784000040 decides
 * whether 784000090 is filled, and 784000061/784000062 default from the share fields until the
 * user edits them. UpdatePage2 derives the salary requirement in 784005024 and a status message
 * for the second page. SumAll reads 784005024 but does not call UpdatePage2, so it sees whatever
 * value was last written there.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;

namespace Forms
{
  public class P_UTDELUTRYMME2 : WinSkattFormWorksheet
  {
    public P_UTDELUTRYMME2(long pageNo, long multNo) :
            base(pageNo, multNo)
    {
    }
    public override void SumAll()
    {
		//Sammanställning gränsbelopp
		if (GetField(784000021) != 0.0 && GetField(784000022) !=0.0)
		{
			// The ratio of own shares to total shares scales the constant 150150; for example, 10
			// of 100 shares gives 15015. If either count is zero, the field gets 0 and no division
			// takes place.
			SetField(784000030, 150150 * GetField(784000021) / GetField(784000022));
		}
		else
		{
			SetField(784000030, 0);
		}
		SetField(784000031, GetField(784000020));
		// RoundDecimals(4, 1.0449) leaves 1.0449 unchanged, so 784000032 is 784000031 scaled by
		// that factor.
		SetField(784000032, GetField(784000031) * CTMath.RoundDecimals(4, 1.0449));
		SetField(784000033, GetField(784000030) + GetField(784000032));
	
		// Löneutrymme
		if (GetXField(784005010) != "X"  && GetField(784005020) == 0.0 &&  GetField(784005021) == 0.0 )
		{
			   // No mark in 784005010 and both salary inputs at zero means page 2 was left empty.
			   // Any nonempty text written here later forces 784000090 to 0.
			   SetField(784000040, "Du måste fylla i beräkningen av lönekrav på sidan 2");
		}
		else if (GetXField(784005010) != "X"  && GetField(784005020) < CTMath.MinValue(GetField(784005024) , 546000.0))
		{
			    // Own salary below the smaller of 784005024 and 546000 fails the requirement;
			    // 784005024 is produced by UpdatePage2.
			    SetField(784000040, "Du uppfyller inte kravet på sidan 2. Inget löneutrymme kommer att beräknas");
		}
		else 
		{
		  // An empty text is the only outcome that lets 784000090 take the computed sum further
		  // down.
		  SetField(784000040,"");
		}

		SetField(784000052, GetField(784000050) + GetField(784000051));
		SetField(784000053, GetField(784000052) * 0.25);
		// The result is 25% of the combined total plus a further 25% of whatever exceeds 3276000,
		// with PosValue keeping the extra at or above zero. For example, 4000000 gives 1000000 +
		// 181000 = 1181000.
		SetField(784000054, CTMath.PosValue((GetField(784000052) - 3276000) * 0.25 ));
		SetField(784000055, GetField(784000053) + GetField(784000054));

		// Löneutrymme = maximalt gränsbelopp vid fullständig arbetstid
		SetField(784000060, GetField(784000055));
		
		// Det är tjänstgöringstiden i hela bolaget som ska åberopas eftersom gränsbeloppet avser
		// verksamheten i bolaget avseende hela beskattningsåret.

		if (!IsUserChangedField(784000061)) { SetField(784000061, GetField(784000021)); }
		// After ProcessControl flags these fields as user-changed, the defaults from
		// 784000021/784000022 stop overwriting them.
		if (!IsUserChangedField(784000062)) { SetField(784000062, GetField(784000022)); }

		// Anställningens omfattning 
		if (GetField(784000061) != 0.0 && GetField(784000062) !=0.0)
		{
			// Scales the full amount by the ratio 784000061/784000062; if either value is zero,
			// the result is 0 instead of a division.
			SetField(784000063, GetField(784000060) * GetField(784000061) / GetField(784000062));
		}
		else
		{
			SetField(784000063, 0);	
		}

		// Löneutrymme om resursinsatsen åberopas

		SetField(784000072, GetField(784000070) + GetField(784000071));
		SetField(784000073, GetField(784000072) * 0.25);
		// Uses the same 25% plus excess-over-3276000 rule as the 784000050 block, applied here to
		// 784000070 and 784000071.
		SetField(784000074, CTMath.PosValue((GetField(784000072) - 3276000) * 0.25 ));
		SetField(784000075, GetField(784000073) + GetField(784000074));

		// Löneutrymme vid fullständig arbetstid
		SetField(784000080, GetField(784000075));

		// Anställningens omfattning 
		if (GetField(784000081) != 0.0 && GetField(784000082) !=0.0)
		{
			SetField(784000083, GetField(784000080) * GetField(784000081) / GetField(784000082));
		}
		else
		{
			SetField(784000083, 0);	
		}

		// Löneutrymme GMB + resursinsats = maximalt löneutrymme

		if (GetXField(784000040) == "")
		{
		  // This branch runs only when 784000040 was cleared above, which is why the status text
		  // must be set before this point.
		  SetField(784000090, GetField(784000063) + GetField(784000083));
		}
		else
		{
			SetField(784000090, 0);
		}

		// Below, 784000092 is 784000091 times (1.49 + 9.0) / 100 = 0.1049 after rounding, and
		// 784000094 uses the same 1.0449 factor as 784000032.
		SetField(784000091, GetField(784000023));
		SetField(784000093, GetField(784000020));
		
		// Gränsbeloppet 
		SetField(784000092, GetField(784000091) * CTMath.RoundDecimals(4, (CTMath.RoundDecimals(2 , 1.49) + 9.0 ) / 100 ));

		SetField(784000094, GetField(784000093) * CTMath.RoundDecimals(4, 1.0449 ));

		// Löneutrymme avseende negativa AFB
		SetField(784000095, GetField(784000090) + GetField(784000092) + GetField(784000094));      	
    }

	public void UpdatePage2()
	{
		SetField(784005022, GetField(784005021));
		if (GetField(784005022) == 0.0)
		{
	         // With no value in 784005022, the requirement falls back to the bare base of 327600.
	         SetField(784005023, 327600L);
		}
		else
		{
		    // Adds 5% of the total to the base; for example, 1000000 gives 50000 + 327600 = 377600
		    // before RoundUp.
		    SetField(784005023, CTMath.RoundUp(1 ,  GetField(784005022) * (0.05) + 327600) ); 
		}
		SetField(784005024, GetField(784005023));
		
		// Omvänd löneberäkning
		double avvikelse = (GetField(784005021) - GetField(784005020));
		// Solves for the own salary that would meet the requirement with the others unchanged. The
		// value stays 0 when 784005020 exceeds 784005021.
		double requiredSalary = 0.0;
		if (avvikelse >= 0.0 )
		{
			// For example, with 784005021 = 1000000 and 784005020 = 400000, (327600 + 30000) /
			// 0.95 is about 376421.05. That is under the 546000 cap, so it goes through RoundUp.
			if ((327600 +  0.05 * avvikelse) / 0.95 > 546000 )
			{
				requiredSalary = 546000;
			}
			else
			{
			  requiredSalary = CTMath.RoundUp( (327600 + 0.05 * avvikelse) / 0.95 );
			}
		}
		
		// A message appears only when both salary inputs are nonzero; otherwise the field is
		// cleared.
		if (GetField(784005021) != 0.0  && GetField(784005020) != 0.0)
		{
			// This is the same test as SumAll's second status branch, so both pages agree on pass
			// or fail.
			if (GetXField(784005010) != "X"  && GetField(784005020) < CTMath.MinValue(GetField(784005024) , 546000 ))
			{
				SetField(784005030, "Du klarar inte lönekravet. Med oförändrade löner på övriga hade din lön behövt vara " + requiredSalary.ToString() + " kr");
			}
			else 
			{
				SetField(784005030, "Du klarar lönekravet!");
			}
		}
		else
		{
			SetField(784005030, "");
		}
	}
  }
}
