/*
 * Calculates the two pages of this worksheet from its own rows and from linked instances of the
 * forms in K4FormId and BarFormId, then totals each page. SumAll runs UpdatePage1 and then
 * UpdatePage2, which first recomputes the row ending at 225005175. When a page total changes,
 * SumLinkedForms is called for GenforFormId so that form can re-sum. GetInputedValues stores the
 * manually entered part of 225005172 and 225005173 in field172 and field173, and
 * GetValuesFromBARtoPage2 adds the BAR sums on top of that part.
 */
using CoreFormModel;

public class P_K4 : CommonWinSkattFunctions.WinSkattFormWorksheet
{
	/// <summary>
	/// Every control number below begins with one of these form ids, for example 228000008 belongs
	/// to K4FormId 228.
	/// </summary>
	private const long OwnFormId = 225;
	private const long K4FormId = 228;
	private const long BarFormId = 546;
	private const long GenforFormId = 102;

	/// <summary>
	/// Holds 225005172 minus 225005155 as set by GetInputedValues, and stays 0.0 until that control
	/// is nonzero; field173 does the same for 225005173 and 225005156.
	/// </summary>
	public double field172 = 0.0;
	public double field173 = 0.0;

	#region constructor and destructor

	public P_K4(long pageNo, long multNo)
		: base(pageNo, multNo)
	{
	}
	
	#endregion

	public override void SumAll()
	{

        this.UpdatePage1();
        this.UpdatePage2(true);
	}

	public void ProcessOneRowPage2IngenSchablon(long controlNo)
	{
        // Takes the three controls just before controlNo as one row; for 225005175 it reads
        // 225005172 and 225005173 and writes the parts of saldo, split by sign and rounded down,
        // to 225005174 and 225005175.
        double saldo = this.GetField(controlNo - 3, null) - this.GetField(controlNo - 2, null);
        this.SetField(controlNo - 1, CoreCommonTypes.CTMath.RoundDown(CoreCommonTypes.CTMath.PosValue(saldo)));
        this.SetField(controlNo, CoreCommonTypes.CTMath.RoundDown(CoreCommonTypes.CTMath.AbsNegValue(saldo)));
	}

	/// <summary>
	/// Returns false at once if the quantity is 0 or the id or date is empty; otherwise the first
	/// match across linked K4 instances sets the target field and ends every loop.
	/// </summary>
	public bool GetAverageValue(long noFld, long idFld, long dateFld, long fsgFld, long fieldNoToSet=0)
	{
		bool found = false;
		
		long mnoK4 = this.GetFirstMultNoInForm(K4FormId);
		if (mnoK4 != 0)
		{
			// These starting values are replaced at the top of each instance pass.
			long controlNo = 228000008;
			long endControlNo = 228000176;

			double no = this.GetField(noFld, null);
			string id = this.GetXField(idFld, null);
			string dt = this.GetXField(dateFld, null);
			string cID=string.Empty,
				   cDT=string.Empty;

			double v = 0;

			if ((no==0)||(id.Length==0)||(dt.Length==0))return found;

			// By default the result goes to the control right after fsgFld.
			if (fieldNoToSet==0) fieldNoToSet=fsgFld+1;
			

			while (mnoK4 != 0 && !found)
			{
				controlNo = 228000008;
				endControlNo = 228000176;

				if (FormModel.IsLinkedTo(K4FormId, mnoK4, OwnFormId, this.GetMultNo()))
				{
					// A row is 8 controls ending at controlNo: id at -7, date at -6, quantity at
					// -4, amount at -2, so the first row reads 228000001, 228000002, 228000004 and
					// 228000006; this block covers 22 rows.
					for (;controlNo <= endControlNo && !found; controlNo+=8)
					{
						cID = this.GetXField(controlNo-7, mnoK4, null);
						cDT = this.GetXField(controlNo-6, mnoK4, null);
						v = this.GetField(controlNo-4, mnoK4, null);
						// Only negative K4 quantities can match, compared by magnitude, so a local
						// 10 matches a K4 value of -10.
						if ((cID==id)&&(cDT==dt)&&(v<0)&&(CoreCommonTypes.CTMath.AbsValue(v)==no))
						{
							found = true;
							// The result is at least 20 percent of fsgFld: an amount of 300
							// against fsgFld 2000 yields 400.
							this.SetField(fieldNoToSet, CoreCommonTypes.CTMath.MaxValue(CoreCommonTypes.CTMath.AbsValue(this.GetField(controlNo - 2, mnoK4, null)), this.GetField(fsgFld, null) * 0.2));
						}
					}

					if (!found)
					{
						// This second block of 27 rows is searched only when the first block of
						// the same instance had no match.
						controlNo = 228005008;
						endControlNo = 228005216;
						for (; controlNo <= endControlNo && !found; controlNo += 8)
						{
							cID = this.GetXField(controlNo - 7, mnoK4, null);
							cDT = this.GetXField(controlNo - 6, mnoK4, null);
							v = this.GetField(controlNo - 4, mnoK4, null);
							if ((cID == id) && (cDT == dt) && (v < 0) && (CoreCommonTypes.CTMath.AbsValue(v) == no))
							{
								found = true;
								this.SetField(fieldNoToSet, CoreCommonTypes.CTMath.MaxValue(CoreCommonTypes.CTMath.AbsValue(this.GetField(controlNo - 2, mnoK4, null)), this.GetField(fsgFld, null) * 0.2));
							}
						}
					}
				}
				mnoK4 = this.GetNextMultNoInForm(K4FormId, mnoK4);
			}
		}

		return found;
	}

	public void GetValuesFromBSA()
	{
	}

	public void GetValuesFromBARtoPage2(long controlNo=0)
	{
		long mnoBAR = this.GetFirstMultNoInForm(BarFormId);
		double K10sum = 0.0;
		double K11sum = 0.0;
		double N10sum = 0.0;
		double N11sum = 0.0;
		bool foundOne = false;
		// Adds the four BAR controls of every BAR instance linked to this form, not only the first
		// one.
		while (mnoBAR != 0)
		{
			if (FormModel.IsLinkedTo(BarFormId, mnoBAR, OwnFormId, this.GetMultNo()))
			{
				K10sum += this.GetField(546000263, mnoBAR, null);
				K11sum += this.GetField(546000264, mnoBAR, null);
				N10sum += this.GetField(546000265, mnoBAR, null);
				N11sum += this.GetField(546000266, mnoBAR, null);
				foundOne = true;
			}
			mnoBAR = this.GetNextMultNoInForm(BarFormId, mnoBAR);
		}
		if (foundOne)
		{
			this.SetReadOnlyOnControls(true, true, 225005154,
												   225005155,
												   225005156);
			this.SetField(225005155, K10sum);
			this.SetField(225005156, K11sum);
			this.SetField(225005157, N10sum);
			this.SetField(225005158, N11sum);
			this.SetField(225005154, "Beräkning enligt BAR");
			// 225005172 and 225005173 are rebuilt only when some BAR sum is nonzero, so all-zero
			// BAR data leaves them as they were.
			if ((K10sum != 0.0)||(K11sum != 0.0)||(N10sum != 0.0)||(N11sum != 0.0))
			{
				this.SetField(225005172, this.field172 + K10sum);
				this.SetField(225005173, this.field173 + K11sum);
				this.SetField(225005170, "Bilaga + Beteckning");
			}
		}
		else
		{
			this.SetReadOnlyOnControls(false, false, 225005154,
												     225005155,
												     225005156);
			// Without linked BAR, the values in 225005155 and 225005156 stand in for the BAR sums.
			K10sum = this.GetField(225005155, null);
			K11sum = this.GetField(225005156, null);
			this.SetField(225005172, this.field172 + K10sum);
			this.SetField(225005173, this.field173 + K11sum);
		}
	}

    public void UpdateAnskaffVarde()
    {
        long mnoK4 = this.GetFirstMultNoInForm(K4FormId);
        if (mnoK4 != 0)
        {
            long controlNo = 225000008;

            long controlNo2 = 228000001;

            long noToMatch = 0;
            long quantity = 0;

            bool found = false;

            string idToControl2;

            // Steps through the 9 page 1 rows of 7 controls, starting at 225000008 and ending at
            // 225000057.
            for (; controlNo < 225000065; controlNo += 7)
            {
                // Every page 1 row restarts the search at the first K4 instance.
                mnoK4 = this.GetFirstMultNoInForm(K4FormId);
                // The cast drops any fraction before the quantity is compared.
                noToMatch = (long)this.GetField(controlNo, null);
                found = false;

                idToControl2 = this.GetXField(controlNo + 1, null);

                while ((mnoK4 != 0) && !found)
                {
                    controlNo2 = 228000001;

                    if (FormModel.IsLinkedTo(K4FormId, mnoK4, OwnFormId, this.GetMultNo()))
                    {
                        string validAction;
                        string id;

                        // Here a K4 row starts at controlNo2 with id, then action at +2, quantity
                        // at +3 and amount at +5; the first block has 22 rows and the second has
                        // 27.
                        for (; controlNo2 < 228000170 && !found; controlNo2 += 8)
                        {
                            quantity = (long)this.GetField(controlNo2 + 3, mnoK4, null);

                            id = this.GetXField(controlNo2, mnoK4, null);
                            validAction = this.GetXField(controlNo2 + 2, mnoK4, null);
                            // Only the K4 side is uppercased, so "förs" there matches, while the
                            // id must match exactly.
                            if (validAction.ToUpper() == "FÖRS" && (noToMatch == CoreCommonTypes.CTMath.AbsValue(quantity)) && (idToControl2==id))
                            {
                                // Writes max(|K4 amount|, 20 percent of column +2) into column +3
                                // of the page 1 row.
                                this.SetField(controlNo+3, CoreCommonTypes.CTMath.MaxValue(CoreCommonTypes.CTMath.AbsValue(this.GetField(controlNo2 + 5, mnoK4, null)), (this.GetField(controlNo+2, null)) * 0.2));
                                found = true;
                            }
                        }

                        if (!found)
                        {
                            controlNo2 = 228005001;

                            for (; controlNo2 < 228005210 && !found; controlNo2 += 8)
                            {
                                quantity = (long)this.GetField(controlNo2 + 3, mnoK4, null);

                                id = this.GetXField(controlNo2, mnoK4, null);
                                validAction = this.GetXField(controlNo2 + 2, mnoK4, null);
                                if (validAction.ToUpper() == "FÖRS" && (noToMatch == CoreCommonTypes.CTMath.AbsValue(quantity)) && (idToControl2 == id))
                                {
                                    this.SetField(controlNo + 3, CoreCommonTypes.CTMath.MaxValue(CoreCommonTypes.CTMath.AbsValue(this.GetField(controlNo2 + 5, mnoK4, null)), (this.GetField(controlNo + 2, null)) * 0.2));
                                    found = true;
                                }
                            }
                        }
                    }
                    mnoK4 = this.GetNextMultNoInForm(K4FormId, mnoK4);
                }
            }
        }
        // This runs even when no K4 instance exists, so the page 1 differences and totals are
        // always refreshed.
        this.UpdateSumFields();
    }


	public void UpdatePage1()
	{
		// The old totals are read first so the parent form is re-summed only when a total really
		// changes.
		double oldSumAka = this.GetField(225000210, null);
		double oldSumNom = this.GetField(225000211, null); 

		// Each total takes one column over the 9 rows, stepping by 7.
		this.SetField(225000208, this.GetLoopValues(225000010, 225000066, 7));
		this.SetField(225000209, this.GetLoopValues(225000011, 225000067, 7));
		this.SetField(225000210, this.GetLoopValues(225000013, 225000069, 7));
		this.SetField(225000211, this.GetLoopValues(225000014, 225000070, 7));

		if (oldSumAka != this.GetField(225000210, null) || 
			oldSumNom != this.GetField(225000211, null))
		{
            this.SumLinkedForms(GenforFormId, OwnFormId, false);
		}
	}

	public void UpdatePage2(bool UpdateRow1 = false)
	{
		// When set, the row ending at 225005175 is recomputed first so its values reach the
		// totals.
		if (UpdateRow1){
            this.ProcessOneRowPage2IngenSchablon(225005175);
		}

		double oldSumAka = this.GetField(225005266, null); 
		double oldSumFsg = this.GetField(225005267, null);
		double oldSumNGe = this.GetField(225005420, null);
		double oldSumNGr = this.GetField(225005423, null);

        this.SetField(225005260, this.GetLoopValues(225005172, 225005214, 7));
        this.SetField(225005261, this.GetLoopValues(225005173, 225005215, 7));
        this.SetField(225005266, this.GetLoopValues(225005174, 225005216, 7));
        this.SetField(225005267, this.GetLoopValues(225005175, 225005217, 7));
        this.SetField(225005360, this.GetLoopValues(225005281, 225005323, 7));
        this.SetField(225005361, this.GetLoopValues(225005282, 225005324, 7));
        this.SetField(225005420, this.GetLoopValues(225005283, 225005325, 7));
        this.SetField(225005423, this.GetLoopValues(225005284, 225005326, 7));

		if (oldSumAka != this.GetField(225005266, null) ||
			oldSumFsg != this.GetField(225005267, null) ||
			oldSumNGe != this.GetField(225005420, null) ||
			oldSumNGr != this.GetField(225005423, null))
		{
			this.SumLinkedForms(GenforFormId, OwnFormId, false);
		}
	}

	public void UpdateSumFields()
	{
		// For every row whose first column is nonzero, the whole-number difference of the first
		// two columns goes to column +3 if positive, otherwise its magnitude goes to column +4,
		// and the other column is cleared: 1200 and 800 give +3 = 400, while 500 and 700 give +4 =
		// 200. Rows whose first column is zero are left untouched.
		long difference=0;
		for (long controlNo = 225000010; controlNo <= 225000066; controlNo += 7)
		{
		    difference=0;
			if (this.GetField(controlNo, null) != 0)
			{
			    difference = (long) this.GetField(controlNo, null) - (long) this.GetField(controlNo + 1, null);
			    if (difference > 0)
			    {
			        this.SetField(controlNo + 3, CoreCommonTypes.CTMath.AbsValue(difference));
			        this.SetField(controlNo + 4, 0);
			    }
			    else
			    {
			        this.SetField(controlNo + 4, CoreCommonTypes.CTMath.AbsValue(difference));
			        this.SetField(controlNo + 3, 0);
			    }
			}
		}


		// Page 1 totals are refreshed from the new differences.
		this.UpdatePage1();
	}

    public static bool ValidAction(string s)
	{
		// ToUpper uses the current culture, and a null argument throws here; an empty string is
		// accepted.
		s = s.ToUpper();
		if (s == "K" ||
            s == "KÖP" ||
            s == "F" ||
            s == "FÖRS" ||
            s == "FÖ")
			return true;

		if (s == "IB" ||
            s == "SPLIT" ||
            s == "S" ||
            s == "N" ||
            s == "F" ||
            s.Length == 0)
			return true;

		return false;
	}

	public void GetInputedValues()
	{
		// A zero control leaves the stored field172 unchanged rather than resetting it.
		if (this.GetField(225005172, null) != 0)
		{
			this.field172 = this.GetField(225005172, null) - this.GetField(225005155, null);
		}

		if (this.GetField(225005173, null) != 0)
		{
			this.field173 = this.GetField(225005173, null) - this.GetField(225005156, null);
		}
	
	}
}
