/*
 * Shared logic for both pages of the form 228 transaction worksheet, where each transaction takes
 * eight consecutive fields. ProcessOneRow and UpdateOneRow keep a running quantity, running amount
 * and average cost for each run of consecutive rows with the same name. UpdateIB seeds page 1's
 * first row from the previous form 228 instance. UpdateIB_OnPage2 seeds page 2's first row from
 * page 1 of the same instance. P_2198_1 and P_2198_2 decide when these run, and ValidAction checks
 * the action codes typed into the rows.
 */
using System;
using System.Globalization;
using CoreMainForm;
using CoreTableModel;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources.Dialogs;

/// <summary>
/// Summary description for P_2198.
/// </summary>
public class P_2198: CommonWinSkattFunctions.WinSkattFormWorksheet
{
	public P_2198(long pageNo, long multNo) : base(pageNo,multNo)
	{
    }

    /// <summary>
    /// UpdateIB runs first because UpdateIB_OnPage2 reads page 1's rows, and UpdateIB may have just
    /// rewritten its first row.
    /// </summary>
    public override void SumAll()
    {
		UpdateIB();
		UpdateIB_OnPage2();
    }

	/// <summary>
	/// Walks the instances of the form that owns controlNo and returns the value of controlNo from
	/// the first instance linked to this form 228 instance. If none is linked, the result is "-1",
	/// which callers treat as "not found".
	/// </summary>
	public string GetInfoIfConnectedToKblankett(long controlNo)
	{
		long formNo = MainForm.ControlNoToFormNo(controlNo);
		long mult = GetFirstMultNoInForm(formNo);
		while (mult != 0)
		{
			if (FormModel.IsLinkedTo(228, GetMultNo(), formNo, mult))
				return GetXField(controlNo, mult); 
			mult = GetNextMultNoInForm(formNo, mult);
		}
		return "-1";
	}

    /// <summary>
    /// controlNo is a row's last field, so minus 5 is its action and minus 4 its quantity. A row
    /// counts as a sale when the action is a sale code or empty, the quantity is negative and the
    /// running quantity above it is positive. Example: 100 held and -40 entered gives true.
    /// </summary>
    public bool IsSold(long controlNo, double lastTotalNo)
    {
        string status = GetXField(controlNo-5).ToUpper(CultureInfo.InvariantCulture);
        if (status == "FÖRS" || status == "F" || status.Length == 0)
            if (GetField(controlNo-4) < 0 && lastTotalNo > 0) //om gammalt belopp > 0, nytt mindre, och status är "Försäljning"
                return true;
        return false;
    }

    /// <summary>
    /// controlNo must be a row's last field. Rows with an empty name are skipped. The row's
    /// starting totals come from the row above only when that row has the same name; otherwise they
    /// start at zero. On any page other than 228000 or 228005, both bounds stay 0.
    /// </summary>
    public void ProcessOneRow(long controlNo)
    {
        string rowName = GetXField(controlNo - 7);
        double totalNo = 0;
        double totalKr = 0;            
        long firstRowControl = 0;
        long lastRowControl = 0;
        long pageNo = PageNo;
		if (pageNo == 228000)
		{
			firstRowControl = 228000008;
			lastRowControl = 228000176;
		}
		if (pageNo == 228005)
		{
			firstRowControl = 228005008;
			lastRowControl = 228005216;
		}

        if (rowName != "")
        {
            if (controlNo > firstRowControl)
            {
                // Minus 15 is the previous row's name field (8 back, then 7 more). Minus 11 and
                // minus 9 are its running quantity and running amount.
                string prev = GetXField(controlNo - 15);
                if (prev == rowName)
                {
                    totalNo = GetField(controlNo - 11);
                    totalKr = GetField(controlNo - 9);
                }
            }

            UpdateOneRow(controlNo, totalNo, totalKr);

            if (controlNo < lastRowControl)
            {
                controlNo = controlNo + 8;
                string orgName = GetXField(controlNo - 7);
                // Each following row with the same name takes its totals from the row just above
                // it. The loop stops before the page's last row.
                while (orgName == rowName && controlNo < lastRowControl)
                {
                    totalNo = GetField(controlNo - 11);
                    totalKr = GetField(controlNo - 9);
                    UpdateOneRow(controlNo, totalNo, totalKr);
                    controlNo = controlNo + 8;
                    orgName = GetXField(controlNo - 7);
                }//while (orgName == rowName && controlNo < lastRowControl)
            }

            // The last row, for example 228000176 on page 1, is handled here, and only when it and
            // the row above both carry the name.
            if (controlNo == lastRowControl && GetXField(controlNo - 7) == rowName && GetXField(controlNo - 15) == rowName)
            {
                totalNo = GetField(controlNo - 11);
                totalKr = GetField(controlNo - 9);
                UpdateOneRow(controlNo, totalNo, totalKr);
            }
        }
    }

	/// <summary>
	/// Finds the last non-empty name in the previous form 228 instance. The scan checks page 2 from
	/// 228005209 downward first, then page 1 from 228000169 downward. Each loop decrements once
	/// more after a hit, which the following line adds back.
	/// </summary>
	public void UpdateIB()
	{
		bool foundEntry = false;
		long controlNo = 0;
		long mult = 0;

		long nowMult = GetMultNo();

		mult = GetPrevMultNoInForm(228, nowMult);  // Here we have 2198 to get the same year as 2198-1
		if (mult != 0)
		{
			controlNo = 228005209;
			while (controlNo > 228005001 && !foundEntry)
			{
				if (GetXField(controlNo, mult).Length != 0)
					foundEntry = true;
				controlNo = controlNo - 8;
			}
			if (foundEntry == false)
			{
				controlNo = 228000169;
				while (controlNo > 228000001 && !foundEntry)
				{
					if (GetXField(controlNo, mult).Length != 0)
						foundEntry = true;
					controlNo = controlNo - 8;
				}
			}
			controlNo = controlNo + 8;
			// A copy happens only when the found name equals the name already in 228000001, so an
			// empty first row is never filled from the earlier instance.
			if ((FormatString.DoubleToString(CTMath.PosValue(controlNo)).Length != 0) && (GetXField(controlNo, mult).Length != 0) && (GetXField(controlNo, mult) == 
				GetXField(228000001, nowMult)))
			{
				SetField( 228000001, GetXField(controlNo, mult) );
				// Plus 1 is the date. Plus 4 and plus 6 are the earlier row's running quantity and
				// running amount, which become this row's quantity and amount under the action
				// "IB".
				SetField( 228000002, GetXField(controlNo + 1, mult) );
				SetField( 228000003, "IB" );
				SetField( 228000004, GetField(controlNo + 4, mult) );
				SetField( 228000006, GetField(controlNo + 6, mult));
				if (FormExist( 225, 0 ))  // Det ska inte göras något om bara K95 används.
                    SumLinkedForms(225, 228, false);
			}
		}
	}


	/// <summary>
	/// Same copy within the current instance: the last named row of page 1 becomes page 2's opening
	/// row. Row 228000001 is never scanned, so a page 1 that holds only its opening row carries
	/// nothing over.
	/// </summary>
	public void UpdateIB_OnPage2()
	{
		bool foundEntry = false;
		long controlNo = 0;

		long mult = GetMultNo();
		controlNo = 228000169;
		while (controlNo > 228000001 && !foundEntry)
		{
			if (GetXField(controlNo, mult).Length != 0)
				foundEntry = true;
			controlNo = controlNo - 8;
		}
		controlNo = controlNo + 8;
		if ((FormatString.DoubleToString(CTMath.PosValue(controlNo)).Length != 0) && (GetXField(controlNo, mult).Length != 0) && (GetXField(controlNo, mult) == 
			GetXField(228005001, mult)))
		{
			SetField( 228005001, GetXField(controlNo, mult) );
			SetField( 228005002, GetXField(controlNo + 1, mult) );
			SetField( 228005003, "IB" );
			SetField( 228005004, GetField(controlNo + 4, mult) );
			SetField( 228005006, GetField(controlNo + 6, mult) );
			if (FormExist( 225, 0 ))  // Det ska inte göras något om bara K95 används.
                SumLinkedForms(225, 228, false);
		}
	}

    /// <summary>
    /// Running quantity is the previous total plus this quantity. For a sale, the amount is
    /// replaced by the average cost times the negative quantity, rounded down. Example: 100 held
    /// costing 5000, sell -40; running quantity 60, amount RoundDown(50 × -40) = -2000, running
    /// amount 3000, average 50. IsSold requires lastTotalNo &gt; 0, which keeps that division
    /// defined.
    /// </summary>
    public void UpdateOneRow(long controlNo, double lastTotalNo, double lastTotalKr)
    {
        SetField(controlNo - 3, CTMath.PosValue(lastTotalNo + GetField(controlNo - 4)));

        if (IsSold(controlNo, lastTotalNo))
        {
            SetField(controlNo-2, CTMath.RoundDown((lastTotalKr / lastTotalNo) * GetField(controlNo-4)));
        }

        SetField(controlNo-1, CTMath.PosValue(lastTotalKr + GetField(controlNo-2)));

        if (GetField(controlNo - 3) > 0)
        {
            SetField(controlNo, CTMath.PosValue(GetField(controlNo-1) / GetField(controlNo-3)));
        }
        else
        {
            // A running quantity that is not positive gives an average of 0 instead of a division.
            SetField(controlNo, 0);
        }
    }

    /// <summary>
    /// The check ignores case, so "k" and "Köp" both pass. The first group of codes is the buy and
    /// sale forms that ProcessControl rewrites and checks for sign. The second group lists other
    /// event codes, and also accepts an empty field.
    /// </summary>
    public static bool ValidAction(string action)
    {
        string upper = action.ToUpper(CultureInfo.InvariantCulture);
        if (upper == "K" || upper == "KÖP" || upper == "F" || upper == "FÖRS" || upper == "FÖ")
        {
            return true;
        }
        else if (upper == ("IB") || upper == ("SPLIT") || upper == ("S") || upper == ("N") || upper == ("NE") || upper == ("F") || upper == ("FE") || upper == ("OS") || upper == ("UTD") || upper == ("FÖRM") || upper == ("INL") || upper == ("IR") || upper == ("GÅVA") || upper == ("ARV") || upper == ("BYTE") || upper == ("KONV") || upper == ("BLAN") || upper == ("ÖVR") || upper.Length == 0)
        {
            return true;
        }
        return false;
    }
}

namespace Forms
{
	/// <summary>
	/// Summary description for P_2198_1.
	/// </summary>
	public class P_2198_1: P_2198
	{
		public P_2198_1(long pageNo, long multNo) : base(pageNo,multNo)
		{

		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// Set before any rows are processed.
			SetBeskattningsAr(228000500,false);

			// Field 225000003 is read from whichever form 225 instance is linked to this one and
			// stored in 228000180.
			string org = GetInfoIfConnectedToKblankett(225000003);
			if (org != "-1")
				this.SetField(228000180, org);

            // As on page 2, the opening row is refreshed before the rows are recomputed from the
            // first row.
            this.UpdateIB();

            // nu updateras allt på sidan 1
            ProcessOneRow(228000008);

            return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();

			return 0;
		}
		
		public override int ProcessControl(long controlNo)
		{            
			int ret = base.ProcessControl(controlNo);
			long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
			// Fields 180 and 888 are outside the rows and bypass the column dispatch; only for
			// them is the base result returned. Otherwise 180 % 8 = 4 would be handled as a
			// quantity and 888 % 8 = 0 would start a row recompute.
			if (fieldNo == 180 || fieldNo == 888)
				return ret; 
			long type = fieldNo%8;
			if ((type <= 7)&&(type >= 0)) 
			switch (type) 
			{
				case 1:
					// The first row, 228000008, is excluded because it has no row above to copy
					// from.
					if (controlNo > 228000008 && (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+"))
						SetField(controlNo, GetXField(controlNo-8));
					break;

				case 2:
					CheckDate(controlNo);
					break;

				case 3:
					if (!ValidAction(GetXField(controlNo)))
					{
						QuickMessage.Show("Felaktig händelse",QuickMessage.Image.Alert);
					}
					else
					{
						if (GetXField(controlNo).ToUpper(CultureInfo.InvariantCulture) == "K")
							SetField(controlNo, "Köp");
					}
					if (GetXField(controlNo).ToUpper(CultureInfo.InvariantCulture) == "FÖ")
						SetField(controlNo, "Förs");
					break;

				case 4:
					if (GetXField(controlNo-1).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo) < 0)
					{
						QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer programmet att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Alert);
						SetField(controlNo, CTMath.AbsValue(GetField(controlNo)));
					}
					if (GetXField(controlNo-1).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo) > 0)
					{
						QuickMessage.Show("Transaktionen avser en försäljning därför kommer värdet att korrigeras till negativt.",QuickMessage.Image.Alert);
						SetField(controlNo, -GetField(controlNo));
					}
                    ProcessOneRow(controlNo+4);
                    break;
				case 5:
					ProcessOneRow(controlNo+3);
					break;

				case 6:
					if (GetXField(controlNo-3).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo) < 0)
					{
						QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer programmet att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Alert);
						SetField(controlNo, CTMath.AbsValue(GetField(controlNo)));
					}
					if (GetXField(controlNo-3).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo) > 0)
					{
						QuickMessage.Show("Transaktionen avser en försäljning därför kommer värdet att korrigeras till negativt.",QuickMessage.Image.Alert);
						SetField(controlNo, -GetField(controlNo));
					}
					ProcessOneRow(controlNo+2);
					break;

				case 7:
					ProcessOneRow(controlNo+1);
					break;
                case 0:
                    ProcessOneRow(controlNo);
                    break;
				default:
					break;
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

            switch (controlNo)
			{
				case 0:
					break;

				default:
                    CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    // After the shared handler runs, the opening row is taken from the previous
                    // instance again.
                    UpdateIB();
					break;
			}

			return 0;
		}	
	}
}
