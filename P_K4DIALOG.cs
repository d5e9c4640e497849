using CoreFormModel;

/// <summary>
/// Calculation base of the securities-sale dialog (form 226, pages 226000 and 226005). The dialog
/// has the layout of K4 (form 225): the same rows, dates and totals at the same control offsets,
/// so each calculation here is the one of P_K4 done on the dialog's own fields. Average values come
/// from the K4 specification forms (228) and BAR amounts from form 546 linked to this dialog.
/// </summary>
public class P_K4DIALOG : CommonWinSkattFunctions.WinSkattFormWorksheet
{
	private const long OwnFormId = 226;
	private const long K4FormId = 228;
	private const long BarFormId = 546;
	private const long GenforFormId = 102;

	private double field172 = 0.0;
	private double field173 = 0.0;

	public P_K4DIALOG(long pageNo, long multNo)
		: base(pageNo, multNo)
	{
	}

	/// <summary>
	/// Looks in the K4 specification forms linked to this dialog for the sale row with the same
	/// ID and date and the negative quantity of noFld, and puts the larger of its cost and 20 % of
	/// the sale price in fieldNoToSet (by default the field after fsgFld).
	/// </summary>
	public bool GetAverageValue(long noFld, long idFld, long dateFld, long fsgFld, long fieldNoToSet = 0)
	{
		bool found = false;

		long mnoK4 = this.GetFirstMultNoInForm(K4FormId);
		if (mnoK4 != 0)
		{
			double no = this.GetField(noFld, null);
			string id = this.GetXField(idFld, null);
			string dt = this.GetXField(dateFld, null);
			string cID, cDT;
			double v;

			if ((no == 0) || (id.Length == 0) || (dt.Length == 0)) return found;

			if (fieldNoToSet == 0) fieldNoToSet = fsgFld + 1;

			while (mnoK4 != 0 && !found)
			{
				if (FormModel.IsLinkedTo(K4FormId, mnoK4, OwnFormId, this.GetMultNo()))
				{
					// The rows of page 1, then those of page 2.
					long[,] rowRanges = { { 228000008, 228000176 }, { 228005008, 228005216 } };
					for (int range = 0; range < 2 && !found; range++)
					{
						for (long controlNo = rowRanges[range, 0]; controlNo <= rowRanges[range, 1] && !found; controlNo += 8)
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

	/// <summary>
	/// As on K4 (P_K4.GetValuesFromBSA), nothing is taken from BSA.
	/// </summary>
	public void GetValuesFromBSA()
	{
	}

	/// <summary>
	/// Puts the sums of the BAR forms linked to this dialog on page 2 and adds the BAR amounts to
	/// the amounts typed in the first row. The dialog's pages do not call GetInputedValues before
	/// this, as K4's page 2 does, so the typed part is taken here first; otherwise the typed
	/// amounts would be replaced by the BAR sums.
	/// </summary>
	public void GetValuesFromBARtoPage2()
	{
		GetInputedValues();

		long mnoBAR = this.GetFirstMultNoInForm(BarFormId);
		double K10sum = 0.0;
		double K11sum = 0.0;
		double N10sum = 0.0;
		double N11sum = 0.0;
		bool foundOne = false;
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
			this.SetReadOnlyOnControls(true, true, 226005154,
												   226005155,
												   226005156);
			this.SetField(226005155, K10sum);
			this.SetField(226005156, K11sum);
			this.SetField(226005157, N10sum);
			this.SetField(226005158, N11sum);
			this.SetField(226005154, "Beräkning enligt BAR");
			if ((K10sum != 0.0) || (K11sum != 0.0) || (N10sum != 0.0) || (N11sum != 0.0))
			{
				this.SetField(226005172, this.field172 + K10sum);
				this.SetField(226005173, this.field173 + K11sum);
				this.SetField(226005170, "Bilaga + Beteckning");
			}
		}
		else
		{
			this.SetReadOnlyOnControls(false, false, 226005154,
													 226005155,
													 226005156);
			K10sum = this.GetField(226005155, null);
			K11sum = this.GetField(226005156, null);
			this.SetField(226005172, this.field172 + K10sum);
			this.SetField(226005173, this.field173 + K11sum);
		}
	}

	/// <summary>
	/// Page 1 totals; the main form is summed again only when a total it reads has changed.
	/// </summary>
	public void UpdatePage1()
	{
		double oldSumAka = this.GetField(226000210, null);
		double oldSumNom = this.GetField(226000211, null);

		this.SetField(226000208, this.GetLoopValues(226000010, 226000066, 7));
		this.SetField(226000209, this.GetLoopValues(226000011, 226000067, 7));
		this.SetField(226000210, this.GetLoopValues(226000013, 226000069, 7));
		this.SetField(226000211, this.GetLoopValues(226000014, 226000070, 7));

		if (oldSumAka != this.GetField(226000210, null) ||
			oldSumNom != this.GetField(226000211, null))
		{
			this.SumLinkedForms(GenforFormId, OwnFormId, false);
		}
	}

	/// <summary>
	/// Page 2 totals of both row blocks.
	/// </summary>
	public void UpdatePage2()
	{
		double oldSumAka = this.GetField(226005266, null);
		double oldSumFsg = this.GetField(226005267, null);
		double oldSumNGe = this.GetField(226005420, null);
		double oldSumNGr = this.GetField(226005423, null);

		this.SetField(226005260, this.GetLoopValues(226005172, 226005214, 7));
		this.SetField(226005261, this.GetLoopValues(226005173, 226005215, 7));
		this.SetField(226005266, this.GetLoopValues(226005174, 226005216, 7));
		this.SetField(226005267, this.GetLoopValues(226005175, 226005217, 7));
		this.SetField(226005360, this.GetLoopValues(226005281, 226005323, 7));
		this.SetField(226005361, this.GetLoopValues(226005282, 226005324, 7));
		this.SetField(226005420, this.GetLoopValues(226005283, 226005325, 7));
		this.SetField(226005423, this.GetLoopValues(226005284, 226005326, 7));

		if (oldSumAka != this.GetField(226005266, null) ||
			oldSumFsg != this.GetField(226005267, null) ||
			oldSumNGe != this.GetField(226005420, null) ||
			oldSumNGr != this.GetField(226005423, null))
		{
			this.SumLinkedForms(GenforFormId, OwnFormId, false);
		}
	}

	/// <summary>
	/// Keeps the part of the first row's amounts typed by the user, without the BAR amounts.
	/// </summary>
	private void GetInputedValues()
	{
		if (this.GetField(226005172, null) != 0)
		{
			this.field172 = this.GetField(226005172, null) - this.GetField(226005155, null);
		}

		if (this.GetField(226005173, null) != 0)
		{
			this.field173 = this.GetField(226005173, null) - this.GetField(226005156, null);
		}
	}
}
