/*
 * Builds a worksheet page that explains how accumulated income spread over several years affects
 * state income tax, reading its figures from page 1 of form 910 and writing labelled rows into a
 * fixed grid of controls. PreProcessForm first clears the grid through ResetFields and then fills
 * it top to bottom with a single row cursor, which SetRow advances by 10 and blank rows skip by
 * 10. Each row is a text control at the cursor and a value control one number higher. The button
 * handler either closes the dialog or prints this form.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using CoreCommonTypes;
using CoreFormMode;
using CoreFormModel;
using CoreMain;
using CoreUtilities;
using CoreWarningManager;
using CoreBotManager;
using CorePrintEngine;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreSharedResources;

namespace Forms
{
  /// <summary>
  /// Each override calls a base handler first and returns 0, so shared worksheet behaviour runs
  /// before the page-specific steps.
  /// </summary>
  public class P_ACKNY_1 : WinSkattFormWorksheet
  {
    public P_ACKNY_1(long pageNo, long multNo)
      : base(pageNo, multNo)
    {
    }

    public override int PreProcessForm()
    {
      base.PreProcessForm();

    // Rows are only written for nonzero inputs, so clearing first keeps rows from an earlier run
    // with more years from staying visible below the new output.
    ResetFields();

      SetField(957000001, WinSkattMain.Instance.BasInfo.Name);
      SetField(957000002, WinSkattMain.Instance.BasInfo.PersonNo);
      // All remaining output depends on page 1 of form 910; without it the page shows only the
      // name and person number.
      if (FormExist(910, 1))
      {
        SetField(957000011, GetField(910000048, 1, null));

        // Text control numbers step by 10 from 957000020, and offset 1 puts each value in the next
        // control number, so text 957000020 pairs with value 957000021.
        long row = 957000020;
        int offset = 1;

        System.Windows.Controls.TextBox tbox = new TextBox();

        if (GetField(910000046, 1, null) != 0)
        {
          // SetRow writes an empty text and returns the next row, so row - 10 addresses the text
          // control just written; it is then made bold and given its label. The same pattern
          // repeats for every labelled row below.
          row = SetRow(row, "", GetField(910000046, 1, null), offset);
          tbox = GetControlObject(row - 10, null) as TextBox;
          tbox.FontWeight = FontWeights.Bold;
          SetField(row - 10, "Antal fördelningsår bakåt:");
        }
        if (GetField(910000047, 1, null) != 0)
        {
          row = SetRow(row, "", GetField(910000047, 1, null), offset);
          tbox = GetControlObject(row - 10, null) as TextBox;
          tbox.FontWeight = FontWeights.Bold;
          SetField(row - 10, "Antal framtida fördelningsår:");
        }

        row = row + 10; // make one empty row

        if (GetField(910000048, 1, null) != 0)
        {
          if (GetField(910000046, 1, null) != 0 || GetField(910000047, 1, null) != 0)
          {
            // Annual amount is the distributed amount divided by the total year count capped at
            // 10: 300000 with 3 years back and 2 forward gives 300000 / 5 = 60000, while 8 back
            // and 4 forward still divides by 10.
            row = SetRow(row, "", GetField(910000048, 1, null) / CTMath.MinValue(10, GetField(910000046, 1, null)+GetField(910000047, 1, null)), offset);
            tbox = GetControlObject(row - 10, null) as TextBox;
            tbox.FontWeight = FontWeights.Bold;
            SetField(row - 10, "Årsbelopp:");
          }
        }

        row = row + 10; // make one empty row

        // The income breakdown appears only when at least one of the nine yearly income fields
        // 910000037 to 910000045 is nonzero.
        if (GetField(910000037, 1, null) != 0 ||
            GetField(910000038, 1, null) != 0 ||
            GetField(910000039, 1, null) != 0 ||
            GetField(910000040, 1, null) != 0 ||
            GetField(910000041, 1, null) != 0 ||
            GetField(910000042, 1, null) != 0 ||
            GetField(910000043, 1, null) != 0 ||
            GetField(910000044, 1, null) != 0 ||
            GetField(910000045, 1, null) != 0 )
        {
          tbox = GetControlObject(row, null) as TextBox;
          tbox.FontWeight = FontWeights.Bold;
          SetField(row, "Beskattningsbar förvärvsinkomst:");
          row = row + 10;

          double value = 0.0;

          double sum = 0.0;

          // Stays 0 unless one of the year-count branches below assigns it.
          long taxDiff = 0;

          if ((value = GetField(910005002, 1, null)) != 0.0)
          {
            // The current-year amount minus the distributed amount, as its label states; the row
            // is skipped when 910005002 is zero, but the blank row after it is always left.
            row = SetRow(row, "Tax 2014 (fördelningsbelopp ej medräknat)", GetField(910005002, 1, null) - GetField(910000048, 1, null), offset);
            sum += (GetField(910005002, 1, null) - GetField(910000048, 1, null));
          }

          row = row + 10;

          // Earlier years follow newest first: field 910000045 is labelled 2013 and each lower
          // field one year earlier, down to 910000037 labelled 2005. Years with zero get no row
          // and add nothing to the sum.
          if ((value = GetField(910000045, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 1), GetField(910000045, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000044, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 2), GetField(910000044, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000043, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 3), GetField(910000043, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000042, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 4), GetField(910000042, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000041, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 5), GetField(910000041, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000040, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 6), GetField(910000040, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000039, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 7), GetField(910000039, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000038, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 8), GetField(910000038, 1, null), offset);
            sum += value;
          }
          if ((value = GetField(910000037, 1, null)) != 0.0)
          {
            row = SetRow(row, "Tax " + FormatString.LongToString(FormatString.StringToLong("2014") - 9), GetField(910000037, 1, null), offset);
            sum += value;
          }

          // The total row is written even when the sum is zero.
          row = SetRow(row, "", sum, offset);
          tbox = GetControlObject(row - 10, null) as TextBox;
          tbox.FontWeight = FontWeights.Bold;
          SetField(row - 10, "Summa:");
          row = row + 10;

          double yearsBack = GetField(910000046, 1, null);
          double yearsForward = GetField(910000047, 1, null);

          if (yearsBack != 0 || yearsForward != 0)
          {
            // Average income is the sum divided by the same capped year count as the annual
            // amount.
            row = SetRow(row, "", sum / CTMath.MinValue(10, GetField(910000046, 1, null) + GetField(910000047, 1, null)), offset);
            tbox = GetControlObject(row - 10, null) as TextBox;
            tbox.FontWeight = FontWeights.Bold;
            SetField(row - 10, "Genomsnittsinkomst:");
          }
          
          // With only years back, taxDiff is field 910010007 minus one of 910010001 to 910010004,
          // chosen by yearsBack in pairs: 3 or 4 selects 910010004, 5 or 6 selects 910010003, and
          // so on. Values outside 1 to 10 leave taxDiff at 0.
          if (yearsBack != 0 && yearsForward == 0)
          {
            if (yearsBack == 3 || yearsBack == 4)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010004, 1, null);
            }
            else if (yearsBack == 5 || yearsBack == 6)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010003, 1, null);
            }
            else if (yearsBack == 7 || yearsBack == 8)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010002, 1, null);
            }
            else if (yearsBack == 9 || yearsBack == 10)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010001, 1, null);
            }
            else if (yearsBack == 1 || yearsBack == 2)
            {
                taxDiff = 0;
            }

            row = SetRow(row, "", taxDiff, offset);
            tbox = GetControlObject(row - 10, null) as TextBox;
            tbox.FontWeight = FontWeights.Bold;
            SetField(row - 10, "Skiktgränsökning:");
          }
          else if(yearsBack == 0 && yearsForward != 0)
          {
            // With only years forward a 0 row is still written, and SetShowZero is given true for
            // row - 9, which is that row's value control (row - 10 plus offset 1).
            row = SetRow(row, "", 0, offset);
            SetShowZero(true, row - 9);
            tbox = GetControlObject(row - 10, null) as TextBox;
            tbox.FontWeight = FontWeights.Bold;
            SetField(row - 10, "Skiktgränsökning:");
          }

          // With both counts set, the same mapping uses yearsBack - yearsForward: 7 back and 2
          // forward gives 5 and selects 910010003, and a difference of 0 or less gives 0. When
          // both counts are zero no Skiktgränsökning row is written at all.
          if (yearsBack != 0 && yearsForward != 0)
          {
            if ((yearsBack - yearsForward) == 3 || (yearsBack - yearsForward) == 4)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010004, 1, null);
            }
            else if ((yearsBack - yearsForward) == 5 || (yearsBack - yearsForward) == 6)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010003, 1, null);
            }
            else if ((yearsBack - yearsForward) == 7 || (yearsBack - yearsForward) == 8)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010002, 1, null);
            }
            else if ((yearsBack - yearsForward) == 9 || (yearsBack - yearsForward) == 10)
            {
                taxDiff = (long)GetField(910010007, 1, null) - (long)GetField(910010001, 1, null);
            }
            else if ((yearsBack - yearsForward) == 1 || (yearsBack - yearsForward) == 2)
            {
                taxDiff = 0;
            }
            else if ((yearsBack - yearsForward) <= 0)
            {
                taxDiff = 0;
            }
            
            row = SetRow(row, "", taxDiff, offset);
            tbox = GetControlObject(row - 10, null) as TextBox;
            tbox.FontWeight = FontWeights.Bold;
            SetField(row - 10, "Skiktgränsökning:");
          }

          // Repeats the annual-amount row inside the income breakdown, with the same formula and
          // guard as the earlier one.
          if (GetField(910000048, 1, null) != 0)
          {
            if (GetField(910000046, 1, null) != 0 || GetField(910000047, 1, null) != 0)
            {
                row = SetRow(row, "", GetField(910000048, 1, null) / CTMath.MinValue(10, GetField(910000046, 1, null) + GetField(910000047, 1, null)), offset);
              tbox = GetControlObject(row - 10, null) as TextBox;
              tbox.FontWeight = FontWeights.Bold;
              SetField(row - 10, "Årsbelopp:");
            }
          }

          if (GetField(910000048, 1, null) != 0)
          {
            if (GetField(910000046, 1, null) != 0 || GetField(910000047, 1, null) != 0)
            {
              // The calculation base is average income plus taxDiff plus the annual amount.
              // Example: sum 1000000, 3 back and 2 forward, taxDiff 10000 and distributed amount
              // 300000 give 200000 + 10000 + 60000 = 270000.
              double beraknat = sum / CTMath.MinValue(10, GetField(910000046, 1, null) + GetField(910000047, 1, null)) + taxDiff + GetField(910000048, 1, null) / CTMath.MinValue(10, GetField(910000046, 1, null) + GetField(910000047, 1, null));
              row = SetRow(row, "", beraknat, offset);
              tbox = GetControlObject(row - 10, null) as TextBox;
              tbox.FontWeight = FontWeights.Bold;
              SetField(row - 10, "Beräkningsunderlag:");

              row = row + 10; // make one empty row

              tbox = GetControlObject(row, null) as TextBox;
              tbox.FontWeight = FontWeights.Bold;
              SetField(row, "Skatt per fördelningsår:");
              row = row + 10;

              // Tax per year is 20% of (base minus field 910010007), passed through
              // CTMath.PosValue; the label shows the base rounded, while the value uses it
              // unrounded.
              row = SetRow(row, "20% av (" + FormatString.DoubleToString(CTMath.Round(beraknat)) + " - " + FormatString.DoubleToString(GetField(910010007, 1, null)) + ")", CTMath.PosValue(0.2 * (beraknat - GetField(910010007, 1, null))), offset);
              
              row = row + 10; // make one empty row

              tbox = GetControlObject(row, null) as TextBox;
              tbox.FontWeight = FontWeights.Bold;
              SetField(row, "Total skatt på ackumulerad inkomst:");
              row = row + 10;

              // The total multiplies the per-year tax by yearsBack + yearsForward as stored,
              // without the cap of 10 used in the divisions; the label shows the per-year tax
              // rounded.
              row = SetRow(row, FormatString.DoubleToString(CTMath.PosValue(CTMath.Round(0.2 * (beraknat - GetField(910010007, 1, null))))) + " x " + FormatString.DoubleToString(GetField(910000046, 1, null) + GetField(910000047, 1, null)), CTMath.PosValue(0.2 * (beraknat - GetField(910010007, 1, null))) * (GetField(910000046, 1, null) + GetField(910000047, 1, null)), offset);

              row = row + 10; // make one empty row

              // Written only when fields 910005008 and 910005085 add up to a nonzero amount; that
              // sum is the figure the message gives as the state tax without the special
              // calculation.
              if ((GetField(910005008, 1, null) + GetField(910005085, 1, null)) != 0)
              {
                SetField(row, "Om särskild skatteberäkning inte gjorts skulle din statliga skatt ha blivit ");
                row = row + 10;
                SetField(row, FormatString.DoubleToString(GetField(910005008, 1, null) + GetField(910005085, 1, null)) + " kr");
                row = row + 10;
              }
            }
          }
        }
        // Checked even when the income breakdown was skipped; the message goes at the current row
        // and the cursor is not advanced after it.
        if (GetField(910005085, 1, null) != 0)
        {
          SetField(row, "Ackumulerad inkomst har sänkt din statliga inkomstskatt med " + FormatString.DoubleToString(GetField(910005085, 1, null)) + " kr");
        }
      }
      return 0;
    }

    public override int PostProcessForm()
    {
      base.PostProcessForm();
      return 0;
    }

    public override int ProcessControl(long controlNo)
    {
      base.ProcessControl(controlNo);

      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      // Routes the right-click to the base button-click handling; choice is not used.
      base.ProcessButtonClicked(controlNo);

      return 0;
    }

    public override int ProcessButtonClicked(long controlNo)
    {
      base.ProcessButtonClicked(controlNo);

      // Print takes a list of forms, and only this page is added to it.
      List<Form> forms = new List<Form>();
      Form activeForm;

      switch (controlNo)
      {
        case 957000500:    // close button
          CloseDialog(Canvas);            
          break;
        case 957000501:    // print button extern
          // Fetches this page's own form object from the form model by FormNo and MultNo so that
          // it can be printed.
          activeForm = WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo);
          forms.Add(activeForm);
          WinSkattMain.Instance.Print(forms, true, true, false);
          break;
        default:
          break;
      }
      return 0;
    }
    /// <summary>
    /// Clears 31 rows from 957000020 to 957000320, setting each text to empty and each value to 0,
    /// as well as the header fields and controls 957000330 and 957000340.
    /// </summary>
    void ResetFields()
    {
      SetField(957000001, "");
      SetField(957000002, "");
      SetField(957000011, 0);
      SetField(957000330, "");
      SetField(957000340, "");

      for (long i = 957000020; i <= 957000320; i=i+10)
      {
        SetField(i, "");
        SetField(i+1, 0);
      }
    }
    /// <summary>
    /// Writes one text/value pair and returns the next row number; assigning to cNo has no effect
    /// outside the method, so callers must store the return value.
    /// </summary>
    long SetRow(long cNo, string text, double value, int offset)
    {
      SetField(cNo, text);
      SetField(cNo + offset, value);
      return cNo = cNo + 10;
    }
  }

}
