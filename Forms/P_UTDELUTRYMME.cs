/*
 * Computes a worksheet in which SumAll derives a quota, two scaled share amounts and the final
 * totals from entered fields, while UpdatePage2 evaluates the requirement on page 2. UpdatePage2
 * writes 780005024 and the status text 780005030. SumAll reads 780005024 to set the message
 * 780000040, and that message decides whether the total 780000090 is counted. UpdatePage2
 * therefore has to run before SumAll for the message to reflect current page-2 amounts.
 */
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreInfo;
using CoreCommonTypes;

namespace Forms
{
public class P_UTDELUTRYMME : WinSkattFormWorksheet
{
    public P_UTDELUTRYMME(long pageNo, long multNo) : base(pageNo, multNo) { }
    public override void SumAll()
    {

        // Uppgifter om kvoteringen
        if (this.GetField(780000021) != 0 && this.GetField(780000022) != 0)
        {
            // The zero check on both counts prevents a division by zero, and a zero in either
            // count gives 0. Example: 780000021 = 1 and 780000022 = 5 give 143275 * 1 / 5 = 28655.
            this.SetField(780000030, 143275 * this.GetField(780000021) / this.GetField(780000022) );
        }
        else
        {
            this.SetField(780000030, 0);
        }

        this.SetField(780000031, this.GetField(780000020));
        // 780000031 is a copy of 780000020, multiplied here by the factor 1.0465; for example,
        // 100000 gives 104650.
        this.SetField(780000032, this.GetField(780000031) * CTMath.RoundDecimals(4,1.0465));

        this.SetField(780000033, this.GetField(780000030) + this.GetField(780000032));

        // Beräkningen
        // Test ifall uppgiften är ifylld
        if (this.GetXField(780005010) != "X" && this.GetField(780005020) == 0 && this.GetField(780005021) == 0)
        {
            // The next branch compares 780005020 with the smaller of 780005024 and 521000. Only
            // UpdatePage2 writes 780005024, so this test uses whatever it last stored.
            this.SetField(780000040, "Du måste fylla i beräkningen av lönekrav på sidan 2");
        }
        
        //Test ifall kravet inte uppfylls
        else if (this.GetXField(780005010) != "X" && this.GetField(780005020) < CTMath.MinValue(this.GetField(780005024), 521000))
        {
            this.SetField(780000040, "Du uppfyller inte kravet på sidan 2. Inget löneutrymme kommer att beräknas");
        }
        else
        {
            // An empty message is what later lets 780000090 take the sum of the scaled amounts.
            // Any message forces that total to 0.
            this.SetField(780000040, "");
        }
        this.SetField(780000052, this.GetField(780000050) + this.GetField(780000051));
        this.SetField(780000053, this.GetField(780000052) * 0.25);
        // Example: 780000052 = 4000000 gives 1000000 in 780000053 and (4000000 - 3126000) * 0.25 =
        // 218500 in 780000054, so 780000055 is 1218500.
        this.SetField(780000054,  CTMath.PosValue((this.GetField(780000052) - 3126000) * 0.25) );
        this.SetField(780000055, (this.GetField(780000053) + this.GetField(780000054)));
        this.SetField(780000060, this.GetField(780000055));
        // Until the user edits 780000061 and 780000062 (flagged in
        // P_UTDELUTRYMME_1.ProcessControl), each recalculation sets them from 780000021 and
        // 780000022. Once flagged, SumAll stops overwriting them.
        if (!this.IsUserChangedField(780000061))
        {
            this.SetField(780000061, this.GetField(780000021));
        }
        if (!this.IsUserChangedField(780000062))
        {
            this.SetField(780000062, this.GetField(780000022));
        }
        if (this.GetField(780000061) != 0 && this.GetField(780000062) != 0)
        {

            // The same zero guard applies here: a zero in either share field gives 0.
            this.SetField(780000063, this.GetField(780000060) * this.GetField(780000061) / this.GetField(780000062) );
        }
        else
        {
            this.SetField(780000063, 0);
        }

        this.SetField(780000072, this.GetField(780000070) + this.GetField(780000071));
        this.SetField(780000073,  (this.GetField(780000072) * 0.25) );
        this.SetField(780000074, CTMath.PosValue((this.GetField(780000072) - 3126000) * 0.25));
        this.SetField(780000075, (this.GetField(780000073) + this.GetField(780000074)));
        this.SetField(780000080, this.GetField(780000075));
        // Unlike 780000061 and 780000062, the shares 780000081 and 780000082 get no default and
        // are used exactly as entered.
        if (this.GetField(780000081) != 0 && this.GetField(780000082) != 0)
        {

            this.SetField(780000083, this.GetField(780000080) * this.GetField(780000081) / this.GetField(780000082) );
        }
        else
        {
            this.SetField(780000083, 0);
        }

        // Summa
        if (this.GetXField(780000040) == "")
        {
            // Any page-2 message in 780000040 makes this total 0.
            this.SetField(780000090, (this.GetField(780000063) + this.GetField(780000083)));
        }
        else
        {
            this.SetField(780000090, 0);
        }
   
        this.SetField(780000091, this.GetField(780000023));
        this.SetField(780000093, this.GetField(780000020));
        // The factor traces to (1.65 + 9) / 100 = 0.1065 before rounding to four decimals.
        this.SetField(780000092, this.GetField(780000091) * CTMath.RoundDecimals(4, (CTMath.RoundDecimals(2, 1.65) + 9) / 100) );
        this.SetField(780000094, this.GetField(780000093) * CTMath.RoundDecimals(4,1.0465));
        // 780000095 still includes 780000092 and 780000094 when the message has zeroed 780000090.
        this.SetField(780000095, this.GetField(780000090) + this.GetField(780000092) + this.GetField(780000094));
    }

    /// <summary>
    /// Not called from SumAll or from P_UTDELUTRYMME_1, so 780005024 and 780005030 change only when
    /// a caller invokes this method.
    /// </summary>
    public void UpdatePage2()
    {
        this.SetField(780005022, this.GetField(780005021));
        // A zero skips the formula. For example, 1000000 gives 1000000 * 0.05 + 312600 = 362600,
        // which is then passed to RoundUp(1, ...).
        if (this.GetField(780005022) == 0)
        {
            this.SetField(780005023, 312600L);
        }
        else
        {
            this.SetField(780005023, CTMath.RoundUp(1, this.GetField(780005022) * 0.05 + 312600));
        }
        this.SetField(780005024, this.GetField(780005023));

		// diff = 780005021 - 780005020. When it is negative, requiredSalary stays 0.
		double diff = this.GetField(780005021) - this.GetField(780005020);
		double requiredSalary = 0;
		if (diff >= 0)
		{
			// The value is capped at 521000. With diff = 0 it is 312600 / 0.95 ≈ 329052.6 before
			// RoundUp.
			if ((312600 + 0.05 * diff) / 0.95 > 521000)
			{
				requiredSalary = 521000;
			}
			else
			{
				requiredSalary = CTMath.RoundUp((312600 + 0.05 * diff) / 0.95);
			}
		}

        // No status text appears until both amounts are nonzero. The failing test repeats the one
        // in SumAll, so the two pages give the same verdict.
        if (this.GetField(780005021) != 0 && this.GetField(780005020) != 0)
        {
            if ((this.GetXField(780005010) != "X") && (this.GetField(780005020) < CTMath.MinValue(this.GetField(780005024), 521000)))
            {
                this.SetField(780005030, "Du klarar inte lönekravet. Med oförändrade löner på övriga hade din lön behövt vara " + requiredSalary + " kr");
            }
            else
            {
                this.SetField(780005030, "Du klarar lönekravet!");
            }
        }
        else
        {
            this.SetField(780005030, "");
        }
    }
}
}
