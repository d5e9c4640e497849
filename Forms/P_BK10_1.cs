/*
 * Recalculates the first page of a worksheet whose derived fields are rounded products, sums and
 * proportional shares of other fields on the same page. ProcessControl reacts to an edited input
 * by recomputing only the chain of fields that depends on it. SumAll recomputes every chain in
 * dependency order and always ends with UpdatePage2 from P_BK10, so page 2 picks up the new
 * 620000208. GetIndex is a static, year-keyed lookup of factors, and Year2NumYear turns a year
 * field, numeric or text, into the number GetIndex is keyed on.
 */
using CommonWinSkattFunctions;
using WinSkattDialogs;
using CoreCommonTypes;
using CoreSharedResources;

namespace Forms
{
  public class P_BK10_1 : P_BK10
  {
    public P_BK10_1(long pageNo, long multNo) : base(pageNo, multNo) { }

    /// <summary>
    /// Runs SumAll after the base class has prepared the form, so the stored derived fields match
    /// their inputs before the user edits anything.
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

    /// <summary>
    /// Dispatches on the edited control. Each case recomputes the fields downstream of it in the
    /// same order SumAll uses, and controls not listed get only the base handling.
    /// </summary>
    public override int ProcessControl(long controlNo)
    {
      base.ProcessControl(controlNo);

      switch (controlNo)
      {
        case 620000004:
					CheckPersonNumber(controlNo);
        break;
        
				// For the two year fields, controlNo + 3 is the factor field and controlNo + 4 is
				// the product field. For 620000120 that gives 620000123, and 620000124 =
				// round(620000122 × 620000123). For 620000130 it gives 620000133 and 620000134,
				// computed from 620000132. With the year 1975, GetIndex(3, 1975) gives 3.43, so an
				// amount of 1000 becomes 3430.
				case 620000120:
        case 620000130:
          CheckYear(controlNo, GetMultNo());
          // The notice only informs and processing continues. Table 3 has no entry above 1989, so
          // such a year gets a factor of 1.0 on the next line.
          if (FormatString.StringToLong(GetXField(controlNo)) > 1990) CoreSharedResources.Dialogs.QuickMessage.Show("Årtal efter 1990.", CoreSharedResources.Dialogs.QuickMessage.Image.Information);
          SetField(controlNo + 3, GetIndex(3, (long)Year2NumYear(controlNo)));
          SetField(controlNo + 4, CTMath.Round(GetField(controlNo + 2) * GetField(controlNo + 3)));
          // The totals are refreshed after the product, so 620000140 and 620000144 include the new
          // value.
          SetField(620000140, GetField(620000124) + GetField(620000134));
          SetField(620000144, GetField(620000140) + GetField(620000141) + GetField(620000142) + GetField(620000143));
          break;
        // Edits to amounts, factors or added items leave the stored factors as they are and
        // recompute both products, then their sum 620000140 and the grand total 620000144.
        case 620000121:
        case 620000122:
        case 620000123:
        case 620000131:
        case 620000132:
        case 620000133:
        case 620000141:
        case 620000142:
        case 620000143:
          SetField(620000124, CTMath.Round(GetField(620000122) * GetField(620000123)));
          SetField(620000134, CTMath.Round(GetField(620000132) * GetField(620000133)));
          SetField(620000140, GetField(620000124) + GetField(620000134));
          SetField(620000144, GetField(620000140) + GetField(620000141) + GetField(620000142) + GetField(620000143));
          break;
        // This chain is independent of the one above. 620000152 is the rounded product of
        // 620000150 and 620000151, and 620000155 adds it to 620000153, 620000154 and 620000160.
        case 620000150:
        case 620000151:
        case 620000153:
        case 620000154:
        case 620000160:
          SetField(620000152, CTMath.Round(GetField(620000150) * GetField(620000151)));
          SetField(620000155, GetField(620000152) + GetField(620000153) + GetField(620000154) + GetField(620000160));
          break;
        // UpdatePage2 copies 620000170 as text into 620005080, so a full SumAll is run to pass the
        // edit to page 2.
        case 620000170:
          SumAll();
          break;
        // The difference 200 − 201 − 202 goes through CTMath.PosValue into 620000204 and is copied
        // to 620000205, which is then scaled by the share 206/207 into 620000208. For example, 205
        // = 80000 with 206 = 1 and 207 = 4 gives 208 = 20000. SumAll follows so that page 2
        // receives the new 620000208.
        case 620000200:
        case 620000201:
        case 620000202:
        case 620000206:
        case 620000207:
          SetField(620000204, CTMath.PosValue(GetField(620000200) - GetField(620000201) - GetField(620000202)));
          SetField(620000205, GetField(620000204));
          // When the share is invalid, 620000208 is set to zero.
          if (GetField(620000206) <= GetField(620000207) && GetField(620000207) > 0)
          {
            SetField(620000208, GetField(620000205) * (GetField(620000206) * 1.0 / GetField(620000207) * 1.0));
          }
          else
          {
            SetField(620000208, 0);
          }
          SumAll();
          break;
      };
      return 0;
    }

    /// <summary>
    /// Right-clicks are passed to ProcessButtonClicked with the control number only; the choice
    /// argument is not used.
    /// </summary>
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      ProcessButtonClicked(controlNo);

      return 0;
    }

    /// <summary>
    /// Recomputes every derived field on the page in dependency order, then updates page 2. The
    /// factor fields 620000123 and 620000133 are overwritten from their year fields only when the
    /// year text is non-empty, so a factor typed by hand is kept only while its year is blank.
    /// </summary>
    public override void SumAll()
    {
      if ((GetXField(620000120)).Length != 0)
      {
        SetField(620000123, GetIndex(3, (long)Year2NumYear(620000120)));
      }

      if ((GetXField(620000130)).Length != 0)
      {
        SetField(620000133, GetIndex(3, (long)Year2NumYear(620000130)));
      }

      // The products must be set before 620000140 and 620000144, which read them back.
      SetField(620000124, CTMath.Round(GetField(620000122) * GetField(620000123)));
      SetField(620000134, CTMath.Round(GetField(620000132) * GetField(620000133)));
      SetField(620000140, GetField(620000124) + GetField(620000134));
      SetField(620000144, GetField(620000140) + GetField(620000141) + GetField(620000142) + GetField(620000143));
      SetField(620000152, CTMath.Round(GetField(620000150) * GetField(620000151)));
      SetField(620000155, GetField(620000152) + GetField(620000153) + GetField(620000154) + GetField(620000160));
      SetField(620000204, CTMath.PosValue(GetField(620000200) - GetField(620000201) - GetField(620000202)));
      SetField(620000205, GetField(620000204));

      if (GetField(620000206) <= GetField(620000207) && GetField(620000207) > 0)
      {
        SetField(620000208, GetField(620000205) * (GetField(620000206) * 1.0 / GetField(620000207) * 1.0));
      }
      else
      {
        SetField(620000208, 0);
      }

      // Page 2 reads 620000208, so it is updated only after that field is final.
      UpdatePage2();
    }

    /// <summary>
    /// Static lookup of a factor by table number (1 to 4) and year. A year below a table's first
    /// listed year gets that first year's factor, and a year above its last listed year, or any
    /// table number other than 1 to 4, gets 1.0. For example, GetIndex(3, 1965) returns 5.04 and
    /// GetIndex(3, 1995) returns 1.0. The new modifier hides any inherited GetIndex, so calls made
    /// inside this class use this table, and this class uses only table 3.
    /// </summary>
    public static new double GetIndex(int aTable, long year)
    {
      switch (aTable)
      {
        case 1:
          switch (year)
          {
            case 1960:
              return 7.48;
            case 1961:
              return 7.29;
            case 1962:
              return 6.99;
            case 1963:
              return 6.79;
            case 1964:
              return 6.57;
            case 1965:
              return 6.26;
            case 1966:
              return 5.89;
            case 1967:
              return 5.64;
            case 1968:
              return 5.53;
            case 1969:
              return 5.38;
            case 1970:
              return 5.04;
            case 1971:
              return 4.68;
            case 1972:
              return 4.42;
            case 1973:
              return 4.14;
            case 1974:
              return 3.76;
            case 1975:
              return 3.43;
            case 1976:
              return 3.11;
            case 1977:
              return 2.79;
            case 1978:
              return 2.54;
            case 1979:
              return 2.37;
            case 1980:
              return 2.08;
            case 1981:
              return 1.86;
            case 1982:
              return 1.71;
            case 1983:
              return 1.57;
            case 1984:
              return 1.45;
            case 1985:
              return 1.35;
            case 1986:
              return 1.3;
            case 1987:
              return 1.25;
            case 1988:
              return 1.18;
            case 1989:
              return 1.11;
            case 1990:
              return 1.00;
          };
          break;
        case 2:
          switch (year)
          {
            case 1952:
              return 4.50;
            case 1953:
              return 4.43;
            case 1954:
              return 4.40;
            case 1955:
              return 4.26;
            case 1956:
              return 4.08;
            case 1957:
              return 3.91;
            case 1958:
              return 3.73;
            case 1959:
              return 3.71;
            case 1960:
              return 3.57;
            case 1961:
              return 3.48;
            case 1962:
              return 3.34;
            case 1963:
              return 3.24;
            case 1964:
              return 3.13;
            case 1965:
              return 2.98;
            case 1966:
              return 2.81;
            case 1967:
              return 2.69;
            case 1968:
              return 2.64;
            case 1969:
              return 2.57;
            case 1970:
              return 2.40;
            case 1971:
              return 2.23;
            case 1972:
              return 2.11;
            case 1973:
              return 1.98;
            case 1974:
              return 1.79;
            case 1975:
              return 1.63;
            case 1976:
              return 1.48;
            case 1977:
              return 1.33;
            case 1978:
              return 1.21;
            case 1979:
              return 1.13;
            case 1980:
              return 1.18;
            case 1981:
              return 1.11;
            case 1982:
              return 1.00;
            case 1983:
              return 1.00;
            case 1984:
              return 1.00;
            case 1985:
              return 1.00;
            case 1986:
              return 1.00;
            case 1987:
              return 1.00;
            case 1988:
              return 1.00;
            case 1989:
              return 1.00;
            case 1990:
              return 1.00;
          };
          break;
        case 3:
          switch (year)
          {
            case 1970:
              return 5.04;
            case 1971:
              return 4.68;
            case 1972:
              return 4.42;
            case 1973:
              return 4.14;
            case 1974:
              return 3.76;
            case 1975:
              return 3.43;
            case 1976:
              return 3.11;
            case 1977:
              return 2.79;
            case 1978:
              return 2.54;
            case 1979:
              return 2.37;
            case 1980:
              return 2.08;
            case 1981:
              return 1.86;
            case 1982:
              return 1.71;
            case 1983:
              return 1.57;
            case 1984:
              return 1.45;
            case 1985:
              return 1.35;
            case 1986:
              return 1.30;
            case 1987:
              return 1.25;
            case 1988:
              return 1.18;
            case 1989:
              return 1.11;
          };
          break;
        case 4:
          switch (year)
          {
            case 1975:
              return 1.57;
            case 1976:
              return 1.45;
            case 1977:
              return 1.35;
            case 1978:
              return 1.30;
            case 1979:
              return 1.25;
            case 1980:
              return 1.18;
            case 1981:
              return 1.11;
          };
          break;
      };

      // These checks are reached only when the inner switch found no entry, so only years before a
      // table's range or after its end get this far.
      if (aTable == 1 && year < 1960) return 7.48;
      if (aTable == 2 && year < 1952) return 4.50;
      if (aTable == 3 && year < 1970) return 5.04;
      if (aTable == 4 && year < 1975) return 1.57;
      return 1.0;
    }

    /// <summary>
    /// Reads a year field for GetIndex. A numeric field is read as its number, and any other field
    /// has its text parsed with FormatString.StringToDouble. A multNo of 0 means the current page's
    /// GetMultNo().
    /// </summary>
    public double Year2NumYear(long controlNo, long multNo = 0)
    {
      if (multNo == 0) multNo = GetMultNo();

      return IsNumericFld(controlNo, multNo) ? GetField(controlNo, multNo) : FormatString.StringToDouble(GetXField(controlNo, multNo));
    }
  }
}
