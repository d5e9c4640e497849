/*
 * Computes a chain of eighteen yearly worksheet pages kept as numbered form fields, where each
 * field id is a page base times 1000 plus a row number, with bases 586000 to 586085 in steps of 5;
 * rows below are named by their last three digits. SumAll runs UpdatePage1 to UpdatePage18 in
 * order, and a page whose row 925 is ticked copies its selection boxes and rows 050, 053 and 057
 * from the page before, and takes that page's result into its own row 025. SetStartYear turns the
 * stored start year into the first page base in use, hides the tabs before it and titles the rest
 * by year. GetValueFromForm reopens the start-year dialog and, when it is confirmed, sets
 * jumpToPage and reruns PreProcessForm; SetStartYear reads that flag when choosing which tab takes
 * focus.
 */
using System;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using System.Windows.Controls;
using CoreWarningManager;
using System.Windows;
using WinSkattInfo;


/// <summary>
/// Worksheet whose values live in the base class's numbered fields, read through GetField and
/// IsXSet and written through SetField; this class adds the year-page arithmetic and the start-year
/// tab handling and passes the form events on to the base.
/// </summary>
public class P_BR : WinSkattFormWorksheet
{
    public P_BR(Int64 pageNo, Int64 multNo)
        : base(pageNo, multNo)
    {

    }


    public override int PreProcessForm()
    {
        base.PreProcessForm();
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


    /// <summary>
    /// A right-button press is handled by passing controlNo to the base ProcessButtonClicked;
    /// choice is not passed on, and 0 is returned as in the other overrides.
    /// </summary>
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
        base.ProcessButtonClicked(controlNo);
        return 0;
    }

    /// <summary>
    /// Writes the first page base in use through page, then hides the tabs before it and retitles
    /// the rest. page is only overwritten for start years 1995 to 2012, so for any other year the
    /// value the caller passed in decides which tabs stay visible.
    /// </summary>
    public void SetStartYear(ref long page)
    {
        // An empty stored year opens the start-year dialog first; the year is read again
        // afterwards because the dialog may have filled it in.
        if (WinSkattMain.Instance.AppData.StartYearBR.Length == 0)
        {
            WinSkattDialogs.StartAr.Open();
        }
        string startyearBRStr;
        startyearBRStr = WinSkattMain.Instance.AppData.StartYearBR;
        // If it is still empty, for example because the dialog was closed without a year, 1995 is
        // used, which maps to page 586000, so no tab tagged 586000 or higher is hidden.
        if (startyearBRStr.Length == 0)
        {
            startyearBRStr = "1995";
        }

            //Page
        long startYearO = CoreCommonTypes.FormatString.StringToLong(startyearBRStr);

        // Inside this range the switch gives page = 586000 + 5 × (year − 1995), with one case for
        // each year: 2000 is case 5 and gives 586025, and 2012 is case 17 and gives 586085, the
        // base that UpdatePage18 works on.
        if ((startYearO <= 2012) && (startYearO >= 1995))
        {
            switch ((int)(startYearO - 1995))
            {
                case 0: { page = 586000; break; }
                case 1: { page = 586005; break; }
                case 2: { page = 586010; break; }
                case 3: { page = 586015; break; }
                case 4: { page = 586020; break; }
                case 5: { page = 586025; break; }
                case 6: { page = 586030; break; }
                case 7: { page = 586035; break; }
                case 8: { page = 586040; break; }
                case 9: { page = 586045; break; }
                case 10: { page = 586050; break; }
                case 11: { page = 586055; break; }
                case 12: { page = 586060; break; }
                case 13: { page = 586065; break; }
                case 14: { page = 586070; break; }
                case 15: { page = 586075; break; }
                case 16: { page = 586080; break; }
                case 17: { page = 586085; break; }
            }
        }

        //hide sheets
        TabItem root = WinSkattMain.Instance.GetRootTabItem();
        TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
        // The root tab's content must be a TabControl: the as cast yields null for anything else,
        // and the loop below would then throw.
        TabControl tabcontrol = root.Content as TabControl;
        int i = 0;
        // Each tab's Tag, and the sub tab's Tag, must hold a page number as text, because
        // long.Parse throws on anything else and a null Tag fails at ToString.
        foreach (TabItem item in tabcontrol.Items)
        {
            // Tabs for pages before the start are collapsed; with page 586025, the tabs tagged
            // 586000 to 586020 disappear.
            if (long.Parse(item.Tag.ToString()) < page) 
            {
                item.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Tabs at or after the start are made visible again, which undoes a collapse left
                // by an earlier call that used a later start year.
                if (item.Visibility == Visibility.Collapsed)
                {
                    item.Visibility = Visibility.Visible;
                }
                // The start tab takes focus when the selected sub tab lies before the start, so
                // focus does not stay on a tab that was just hidden. It also takes focus whenever
                // jumpToPage has been set by a confirmed dialog.
                if ((long.Parse(item.Tag.ToString()) == page && long.Parse(subTabItem.Tag.ToString()) < page) ||
                    (jumpToPage && long.Parse(item.Tag.ToString()) == page))
                {
                    item.Focus();
                }
                // i counts only the visible tabs. The first of them gets "Tax. " plus the year
                // with spaces removed, and each later one gets the year plus i: a start of 2000
                // gives "Tax. 2000", "2001", "2002" and so on.
                if (i == 0)
                    item.Header = "Tax. " + startyearBRStr.Replace(" ", "");
                else
                    item.Header = CoreCommonTypes.FormatString.LongToString(CoreCommonTypes.FormatString.StringToLong(startyearBRStr) + i);
                i++;
            }
        }

    }
    

    /// <summary>
    /// Reopens the start-year dialog. When the dialog does not report Cancel, sets jumpToPage so
    /// that SetStartYear will focus the start tab, then reruns PreProcessForm, which passes on to
    /// the base.
    /// </summary>
    public override void GetValueFromForm(Int64 index)
    {
        WinSkattDialogs.StartAr.Open();
        if(!WinSkattDialogs.StartAr.Cancel)
        {
            jumpToPage = true;
            PreProcessForm();
        }
    }

    /// <summary>
    /// Starts false and is set to true by GetValueFromForm after a confirmed dialog; it is read
    /// only in SetStartYear's focus test.
    /// </summary>
    private bool jumpToPage;


    /// <summary>
    /// The order matters. From page 2 on, a page with row 925 ticked reads what the previous call
    /// has just written: boxes 045 to 048, rows 050, 053 and 057, and the carried result (033 from
    /// page 1, 037 from every later page).
    /// </summary>
    public override void SumAll()
    {
       
        UpdatePage1();
        UpdatePage2();
        UpdatePage3();
        UpdatePage4();
        UpdatePage5();
        UpdatePage6();
        UpdatePage7();
        UpdatePage8();
        UpdatePage9();
        UpdatePage10();
        UpdatePage11();
        UpdatePage12();
        UpdatePage13();
        UpdatePage14();
        UpdatePage15();
        UpdatePage16();
        UpdatePage17();
        UpdatePage18();
    }


    /// <summary>
    /// Page 1 (base 586000) is the head of the chain: it has no row 925 and no carried row 025, and
    /// its result is row 033.
    /// </summary>
    public void UpdatePage1()
    {
        // year is the scaling factor for the threshold test and the amount; it stays 1 unless row
        // 004 is ticked.
        double year = 1;
        // Row 052 receives PosValue of row 050 minus row 051. Every later page repeats this step
        // on its own base.
        SetField(586000052, CoreCommonTypes.CTMath.PosValue(GetField(586000050) -  GetField(586000051)));

        // Only the first ticked box among 045, 046, 047 and 048 counts, setting 054 to 54, 48, 64
        // or 39 in that order of precedence. If no box is ticked, 054 keeps whatever it held
        // before.
        if (IsXSet(586000045))
        {
            SetField(586000054, 54);
        }
        else if (IsXSet(586000046))
        {
            SetField(586000054, 48);
        }
        else if (IsXSet(586000047))
        {
            SetField(586000054, 64);
        }
        else if (IsXSet(586000048))
        {
            SetField(586000054, 39);
        }

        // Row 055 is row 053 scaled by 054 over 100: 053 = 1000 with box 045 ticked gives 1000 ×
        // 54 / 100 = 540.
        SetField(586000055, GetField(586000053)*(GetField(586000054) / 100));
        // Row 059 = 055 + 056 − 057 − 058; with 055 = 540, 056 = 100, 057 = 40 and 058 = 0 it is
        // 600.
        SetField(586000059, GetField(586000055) + GetField(586000056) - GetField(586000057) - GetField(586000058));

        // Row 012 takes MaxValue of 052 and 059. It has to be written before the total below,
        // because row 012 lies inside the range 010 to 014 that GetLoopValues reads.
        SetField(586000012, CoreCommonTypes.CTMath.MaxValue(GetField(586000052), GetField(586000059)));

        // Row 023 = range 010..014 − range 015..020 + 021 − 022, with both ranges read through
        // GetLoopValues for this worksheet's multiple number.
        SetField(586000023, GetLoopValues(586000010, 586000014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586000015, 586000020, 1, GetMultNo(), 0, false) + GetField(586000021) - GetField(586000022));
              
        // Row 030 mirrors 023, so the threshold and the amount below both read one total.
        SetField(586000030, GetField(586000023));

        // When row 004 is ticked, the factor comes from GetAccountYearLength applied to the
        // X-field of row 005. The same factor then scales both the test and the amount.
        if (IsXSet(586000004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586000005));
        }
        // A scaled total of exactly 50000 qualifies, and 49999 gives 0. For example, 600000 × 1 ×
        // 0.1056 = 63360 is stored in 031. Page 1 computes no negative-side credit.
        if (GetField(586000030) * year >= 50000)
        {
            SetField(586000031, GetField(586000030) * year * (0.1056));
        }
        else
        {
            SetField(586000031, 0);
        }

        // Row 033 = 031 − 032 is page 1's result; UpdatePage2 copies it into its row 025 when that
        // page's 925 is ticked. With 031 = 63360 and 032 = 3360, it is 60000.
        SetField(586000033, GetField(586000031) - GetField(586000032));
    }

    /// <summary>
    /// Page 2 (base 586005) follows page 1's steps, can inherit inputs from page 1, and adds a
    /// negative-side credit and a sign-split net.
    /// </summary>
    public void UpdatePage2()
    {
        // Row 001 is refreshed from the main instance's BasInfo.Name on every pass. Every later
        // page does the same on its own base.
        SetField(586005001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        // With row 925 ticked, the page inherits from page 1. Without it, the page's own entries
        // in 045 to 048, 050, 053 and 057 stand.
        if (IsXSet(586005925))
        {
            // The four boxes are cleared before the copy, so an earlier tick cannot remain next to
            // the one mirrored from page 1; if page 1 has no box ticked, all four stay empty.
            SetField(586005045, "");
            SetField(586005046, "");
            SetField(586005047, "");
            SetField(586005048, "");

            if (IsXSet(586000045))
            {
                SetField(586005045, "X");
            }
            else if (IsXSet(586000046))
            {
                SetField(586005046, "X");
            }
            else if (IsXSet(586000047))
            {
                SetField(586005047, "X");
            }
            else if (IsXSet(586000048))
            {
                SetField(586005048, "X");
            }

            // Rows 050, 053 and 057 are overwritten from page 1, so anything typed into them here
            // is replaced while 925 stays ticked.
            SetField(586005050, GetField(586000050));
            SetField(586005053, GetField(586000053));
            SetField(586005057, GetField(586000057));
        }
        // The 052, 054, 055, 059 and 012 steps repeat page 1's rules on this page's rows, after
        // any inheritance above has filled them.
        SetField(586005052, CoreCommonTypes.CTMath.PosValue(GetField(586005050) - GetField(586005051)));
            
        if (IsXSet(586005045))
        {
            SetField(586005054, 54);
        }
        else if (IsXSet(586005046))
        {
            SetField(586005054, 48);
        }
        else if (IsXSet(586005047))
        {
            SetField(586005054, 64);
        }
        else if (IsXSet(586005048))
        {
            SetField(586005054, 39);
        }

        SetField(586005055, GetField(586005053) * (GetField(586005054) / 100));
        SetField(586005059, GetField(586005055) + GetField(586005056) - GetField(586005057) - GetField(586005058));

        SetField(586005012, CoreCommonTypes.CTMath.MaxValue(GetField(586005052), GetField(586005059)));

        // Row 025 takes page 1's row 033 only when 925 is ticked. Otherwise it keeps the user's
        // entry, which still feeds 026 and 033.
        if (IsXSet(586005925))
        {
            SetField(586005025, GetField(586000033));
        }

        // Row 026 extends page 1's total: range 010..014 − range 015..020 + 021 − 022 − 023 + 024
        // + 025. Both 012 and 025 must already be set, because both feed this sum.
        SetField(586005026, GetLoopValues(586005010, 586005014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586005015, 586005020, 1, GetMultNo(), 0, false) + GetField(586005021) - GetField(586005022) - 
            GetField(586005023) + GetField(586005024) + GetField(586005025));

        SetField(586005030, GetField(586005026));

        // The year factor is chosen as on page 1, but from rows 004 and 005 of this page.
        if (IsXSet(586005004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586005005));
        }
        // The threshold test and the amount both use the scaled total, at a rate of 0.1386.
        if (GetField(586005030) * year >= 50000)
        {
            SetField(586005031, GetField(586005030) * year * (0.1386));
        }
        else
        {
            SetField(586005031, 0);
        }
        // A scaled total of −50000 or less gives a credit at 032. AbsNegValue is applied to the
        // scaled product, so the stored credit follows its sign handling. For example, −100000 × 1
        // × 0.1186 gives an amount of 11860 in size.
        if (GetField(586005030) * year <= -50000)
        {
            SetField(586005032, CoreCommonTypes.CTMath.AbsNegValue(GetField(586005030) * year * (0.1186)));
        }
        else
        {
            SetField(586005032, 0);
        }

        // Row 033 repeats the carried row 025, so the carried amount enters the net below.
        SetField(586005033, GetField(586005025));


        // Each term is truncated to a whole number before the sum, so 13860.9 − 0 + 500.4 becomes
        // 13860 + 500 = 14360.
        Int64 value = (Int64)GetField(586005031) - (Int64)GetField(586005032) + (Int64)GetField(586005033);
        
        // The net is split by the sign helpers: 034 receives PosValue of the net and 035 receives
        // AbsNegValue of it.
        SetField(586005034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586005035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 = 034 − 036 is the figure that UpdatePage3 carries into its row 025.
        SetField(586005037, GetField(586005034) - GetField(586005036));
    
    }

    /// <summary>
    /// Page 3 (base 586010) repeats UpdatePage2's steps. It inherits from page 2 and uses 0.1188
    /// for the amount and 0.0988 for the credit.
    /// </summary>
    public void UpdatePage3()
    {

        SetField(586010001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586010925))
        {
            SetField(586010045, "");
            SetField(586010046, "");
            SetField(586010047, "");
            SetField(586010048, "");

            if (IsXSet(586005045))
            {
                SetField(586010045, "X");
            }
            else if (IsXSet(586005046))
            {
                SetField(586010046, "X");
            }
            else if (IsXSet(586005047))
            {
                SetField(586010047, "X");
            }
            else if (IsXSet(586005048))
            {
                SetField(586010048, "X");
            }

            // Rows 050, 053 and 057 come from page 2's rows, which may already have been copied
            // from page 1; with 925 ticked on both pages, page 1's entries reach this page.
            SetField(586010050, GetField(586005050));
            SetField(586010053, GetField(586005053));
            SetField(586010057, GetField(586005057));
        }
        SetField(586010052, CoreCommonTypes.CTMath.PosValue(GetField(586010050) - GetField(586010051)));

        if (IsXSet(586010045))
        {
            SetField(586010054, 54);
        }
        else if (IsXSet(586010046))
        {
            SetField(586010054, 48);
        }
        else if (IsXSet(586010047))
        {
            SetField(586010054, 64);
        }
        else if (IsXSet(586010048))
        {
            SetField(586010054, 39);
        }

        SetField(586010055, GetField(586010053) * (GetField(586010054) / 100));
        SetField(586010059, GetField(586010055) + GetField(586010056) - GetField(586010057) - GetField(586010058));

        SetField(586010012, CoreCommonTypes.CTMath.MaxValue(GetField(586010052), GetField(586010059)));

        if (IsXSet(586010925))
        {
            // The carried value here is page 2's 037, not its 033.
            SetField(586010025, GetField(586005037));
        }

        // The total has the same shape as page 2's, with both ranges and the single rows taken
        // from base 586010.
        SetField(586010026, GetLoopValues(586010010, 586010014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586010015, 586010020, 1, GetMultNo(), 0, false) + GetField(586010021) - GetField(586010022) -
            GetField(586010023) + GetField(586010024) + GetField(586010025));

        SetField(586010030, GetField(586010026));

        if (IsXSet(586010004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586010005));
        }
        // With 030 = 200000 and year 1, row 031 = 23760, and the credit below stays 0.
        if (GetField(586010030) * year >= 50000)
        {
            SetField(586010031, GetField(586010030) * year * (0.1188));
        }
        else
        {
            SetField(586010031, 0);
        }
        // For 030 = −200000, the test above fails and 031 is 0, while −200000 × 0.0988 = −19760
        // goes through AbsNegValue into 032.
        if (GetField(586010030) * year <= -50000)
        {
            SetField(586010032, CoreCommonTypes.CTMath.AbsNegValue(GetField(586010030) * year * (0.0988)));
        }
        else
        {
            SetField(586010032, 0);
        }

        SetField(586010033, GetField(586010025));

        // As on page 2, 031, 032 and 033 are each truncated before they are combined.
        Int64 value = (Int64)GetField(586010031) - (Int64)GetField(586010032) + (Int64)GetField(586010033);

        SetField(586010034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586010035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage4 carries into its row 025.
        SetField(586010037, GetField(586010034) - GetField(586010036));

    }

    /// <summary>
    /// Page 4 (base 586015) uses a different row layout for the total and writes it to 026 or 027
    /// by sign. It inherits from page 3 and uses 0.1002 for the amount and 0.0802 for the credit.
    /// </summary>
    public void UpdatePage4()
    {

        SetField(586015001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586015925))
        {
            SetField(586015045, "");
            SetField(586015046, "");
            SetField(586015047, "");
            SetField(586015048, "");

            if (IsXSet(586010045))
            {
                SetField(586015045, "X");
            }
            else if (IsXSet(586010046))
            {
                SetField(586015046, "X");
            }
            else if (IsXSet(586010047))
            {
                SetField(586015047, "X");
            }
            else if (IsXSet(586010048))
            {
                SetField(586015048, "X");
            }

            SetField(586015050, GetField(586010050));
            SetField(586015053, GetField(586010053));
            SetField(586015057, GetField(586010057));
        }
        SetField(586015052, CoreCommonTypes.CTMath.PosValue(GetField(586015050) - GetField(586015051)));

        if (IsXSet(586015045))
        {
            SetField(586015054, 54);
        }
        else if (IsXSet(586015046))
        {
            SetField(586015054, 48);
        }
        else if (IsXSet(586015047))
        {
            SetField(586015054, 64);
        }
        else if (IsXSet(586015048))
        {
            SetField(586015054, 39);
        }

        SetField(586015055, GetField(586015053) * (GetField(586015054) / 100));
        SetField(586015059, GetField(586015055) + GetField(586015056) - GetField(586015057) - GetField(586015058));

        SetField(586015012, CoreCommonTypes.CTMath.MaxValue(GetField(586015052), GetField(586015059)));

        if (IsXSet(586015925))
        {
            // The carried value is page 3's row 037.
            SetField(586015025, GetField(586010037));
        }

        // Here the subtracted range is 015 to 019, and 020 is added as a single row. The total
        // goes to a local value, and the cast truncates the whole sum once.
        Int64 value = (Int64)(GetLoopValues(586015010, 586015014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586015015, 586015019, 1, GetMultNo(), 0, false) + GetField(586015020) - GetField(586015021) -
            GetField(586015022) + GetField(586015023) + GetField(586015024) + GetField(586015025));


        // Zero or positive totals go to 026 and negative ones to 027. The other side is emptied so
        // that a value left by an earlier pass of the opposite sign is not added into 030. For
        // example, −30000 lands in 027 and 026 is emptied.
        if (value >= 0)
        {
            SetField(586015026, value);
            EmptyOneField(586015027, GetMultNo());
        }
        else
        {
            SetField(586015027, value);
            EmptyOneField(586015026, GetMultNo());
        }

        // Row 030 recombines the two sides. With −30000, the scaled size stays under 50000, so 031
        // and 032 both end up 0.
        SetField(586015030, GetField(586015026) + GetField(586015027));


        if (IsXSet(586015004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586015005));
        }
        // At rate 0.1002, 100000 × 1 gives 10020. A scaled total of −100000 instead gives −8020
        // into AbsNegValue for 032.
        if (GetField(586015030) * year >= 50000)
        {
            SetField(586015031, GetField(586015030) * year * (0.1002));
        }
        else
        {
            SetField(586015031, 0);
        }
        if (GetField(586015030) * year <= -50000)
        {
            SetField(586015032, CoreCommonTypes.CTMath.AbsNegValue(GetField(586015030) * year * (0.0802)));
        }
        else
        {
            SetField(586015032, 0);
        }

        SetField(586015033, GetField(586015025));

        // The local value is reused for the net of 031, 032 and 033, truncated term by term as on
        // page 2.
        value = (Int64)GetField(586015031) - (Int64)GetField(586015032) + (Int64)GetField(586015033);

        SetField(586015034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586015035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage5 carries into its row 025.
        SetField(586015037, GetField(586015034) - GetField(586015036));

    }

    /// <summary>
    /// Page 5 (base 586020) follows UpdatePage4. It inherits from page 4 and uses 0.1117 for the
    /// amount and 0.0717 for the credit.
    /// </summary>
    public void UpdatePage5()
    {

        SetField(586020001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586020925))
        {
            SetField(586020045, "");
            SetField(586020046, "");
            SetField(586020047, "");
            SetField(586020048, "");

            if (IsXSet(586015045))
            {
                SetField(586020045, "X");
            }
            else if (IsXSet(586015046))
            {
                SetField(586020046, "X");
            }
            else if (IsXSet(586015047))
            {
                SetField(586020047, "X");
            }
            else if (IsXSet(586015048))
            {
                SetField(586020048, "X");
            }

            SetField(586020050, GetField(586015050));
            SetField(586020053, GetField(586015053));
            SetField(586020057, GetField(586015057));
        }
        SetField(586020052, CoreCommonTypes.CTMath.PosValue(GetField(586020050) - GetField(586020051)));

        if (IsXSet(586020045))
        {
            SetField(586020054, 54);
        }
        else if (IsXSet(586020046))
        {
            SetField(586020054, 48);
        }
        else if (IsXSet(586020047))
        {
            SetField(586020054, 64);
        }
        else if (IsXSet(586020048))
        {
            SetField(586020054, 39);
        }

        SetField(586020055, GetField(586020053) * (GetField(586020054) / 100));
        SetField(586020059, GetField(586020055) + GetField(586020056) - GetField(586020057) - GetField(586020058));

        SetField(586020012, CoreCommonTypes.CTMath.MaxValue(GetField(586020052), GetField(586020059)));

        if (IsXSet(586020925))
        {
            // The carried value is page 4's row 037.
            SetField(586020025, GetField(586015037));
        }

        // The total has the same shape as page 4's: range 010..014 − range 015..019 + 020 − 021 −
        // 022 + 023 + 024 + 025.
        Int64 value = (Int64)(GetLoopValues(586020010, 586020014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586020015, 586020019, 1, GetMultNo(), 0, false) + GetField(586020020) - 
            GetField(586020021) - GetField(586020022) + GetField(586020023) + GetField(586020024) + GetField(586020025));


        // The sign split is the same as on page 4: one side receives the total and the other is
        // emptied.
        if (value >= 0)
        {
            SetField(586020026, value);
            EmptyOneField(586020027, GetMultNo());
        }
        else
        {
            SetField(586020027, value);
            EmptyOneField(586020026, GetMultNo());
        }

        // The recombined total stays in the local value. Nothing in this method writes 586020030,
        // so that field keeps whatever it held, and the tests below read value instead.
        value = (Int64)GetField(586020026) + (Int64)GetField(586020027);


        if (IsXSet(586020004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586020005));
        }
        // 100000 × 1 × 0.1117 gives 11170 in 031. −100000 fails this test and gives −7170 into
        // AbsNegValue for 032.
        if (value * year >= 50000)
        {
            SetField(586020031, value * year * (0.1117));
        }
        else
        {
            SetField(586020031, 0);
        }
        if (value * year <= -50000)
        {
            SetField(586020032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0717)));
        }
        else
        {
            SetField(586020032, 0);
        }

        SetField(586020033, GetField(586020025));

        // As on pages 2 to 4, each term is truncated before the sum.
        value = (Int64)GetField(586020031) - (Int64)GetField(586020032) + (Int64)GetField(586020033);

        SetField(586020034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586020035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage6 carries into its row 025.
        SetField(586020037, GetField(586020034) - GetField(586020036));
    }

    /// <summary>
    /// Page 6 (base 586025) follows UpdatePage5. It inherits from page 5 and uses 0.0938 for the
    /// amount and 0.0538 for the credit.
    /// </summary>
    public void UpdatePage6()
    {
        SetField(586025001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586025925))
        {
            SetField(586025045, "");
            SetField(586025046, "");
            SetField(586025047, "");
            SetField(586025048, "");

            if (IsXSet(586020045))
            {
                SetField(586025045, "X");
            }
            else if (IsXSet(586020046))
            {
                SetField(586025046, "X");
            }
            else if (IsXSet(586020047))
            {
                SetField(586025047, "X");
            }
            else if (IsXSet(586020048))
            {
                SetField(586025048, "X");
            }

            SetField(586025050, GetField(586020050));
            SetField(586025053, GetField(586020053));
            SetField(586025057, GetField(586020057));
        }
        SetField(586025052, CoreCommonTypes.CTMath.PosValue(GetField(586025050) - GetField(586025051)));

        if (IsXSet(586025045))
        {
            SetField(586025054, 54);
        }
        else if (IsXSet(586025046))
        {
            SetField(586025054, 48);
        }
        else if (IsXSet(586025047))
        {
            SetField(586025054, 64);
        }
        else if (IsXSet(586025048))
        {
            SetField(586025054, 39);
        }

        SetField(586025055, GetField(586025053) * (GetField(586025054) / 100));
        SetField(586025059, GetField(586025055) + GetField(586025056) - GetField(586025057) - GetField(586025058));

        SetField(586025012, CoreCommonTypes.CTMath.MaxValue(GetField(586025052), GetField(586025059)));

        if (IsXSet(586025925))
        {
            // The carried value is page 5's row 037.
            SetField(586025025, GetField(586020037));
        }

        Int64 value = (Int64)(GetLoopValues(586025010, 586025014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586025015, 586025019, 1, GetMultNo(), 0, false) + GetField(586025020) -
            GetField(586025021) - GetField(586025022) + GetField(586025023) + GetField(586025024) + GetField(586025025));


        if (value >= 0)
        {
            SetField(586025026, value);
            EmptyOneField(586025027, GetMultNo());
        }
        else
        {
            SetField(586025027, value);
            EmptyOneField(586025026, GetMultNo());
        }

        // As on page 5, the recombined total is kept only in the local value.
        value = (Int64)GetField(586025026) + (Int64)GetField(586025027);


        if (IsXSet(586025004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586025005));
        }
        // A total of 100000 with year 1 gives 9380 in 031; −100000 gives −5380 into AbsNegValue
        // for 032.
        if (value * year >= 50000)
        {
            SetField(586025031, value * year * (0.0938));
        }
        else
        {
            SetField(586025031, 0);
        }
        if (value * year <= -50000)
        {
            SetField(586025032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0538)));
        }
        else
        {
            SetField(586025032, 0);
        }

        SetField(586025033, GetField(586025025));

        // The cast here covers the whole sum, so fractions combine before truncation: 100.6 − 0 +
        // 0.6 gives 101, where the term-by-term cast on pages 2 to 5 gives 100.
        value = (Int64)(GetField(586025031) - GetField(586025032) + GetField(586025033));

        SetField(586025034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586025035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage7 carries into its row 025.
        SetField(586025037, GetField(586025034) - GetField(586025036));
    }

    /// <summary>
    /// Page 7 (base 586030) follows UpdatePage6. It inherits from page 6 and uses 0.1057 for the
    /// amount and 0.0657 for the credit.
    /// </summary>
    public void UpdatePage7()
    {

        SetField(586030001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586030925))
        {
            SetField(586030045, "");
            SetField(586030046, "");
            SetField(586030047, "");
            SetField(586030048, "");

            if (IsXSet(586025045))
            {
                SetField(586030045, "X");
            }
            else if (IsXSet(586025046))
            {
                SetField(586030046, "X");
            }
            else if (IsXSet(586025047))
            {
                SetField(586030047, "X");
            }
            else if (IsXSet(586025048))
            {
                SetField(586030048, "X");
            }

            SetField(586030050, GetField(586025050));
            SetField(586030053, GetField(586025053));
            SetField(586030057, GetField(586025057));
        }
        SetField(586030052, CoreCommonTypes.CTMath.PosValue(GetField(586030050) - GetField(586030051)));

        if (IsXSet(586030045))
        {
            SetField(586030054, 54);
        }
        else if (IsXSet(586030046))
        {
            SetField(586030054, 48);
        }
        else if (IsXSet(586030047))
        {
            SetField(586030054, 64);
        }
        else if (IsXSet(586030048))
        {
            SetField(586030054, 39);
        }

        SetField(586030055, GetField(586030053) * (GetField(586030054) / 100));
        SetField(586030059, GetField(586030055) + GetField(586030056) - GetField(586030057) - GetField(586030058));

        SetField(586030012, CoreCommonTypes.CTMath.MaxValue(GetField(586030052), GetField(586030059)));

        if (IsXSet(586030925))
        {
            // The carried value is page 6's row 037.
            SetField(586030025, GetField(586025037));
        }

        Int64 value = (Int64)(GetLoopValues(586030010, 586030014, 1, GetMultNo(), 0, false) -
            GetLoopValues(586030015, 586030019, 1, GetMultNo(), 0, false) + GetField(586030020) -
            GetField(586030021) - GetField(586030022) + GetField(586030023) + GetField(586030024) + GetField(586030025));


        if (value >= 0)
        {
            SetField(586030026, value);
            EmptyOneField(586030027, GetMultNo());
        }
        else
        {
            SetField(586030027, value);
            EmptyOneField(586030026, GetMultNo());
        }

        // The sides are added first and the sum is then cast, so any fraction is dropped once.
        value = (Int64)(GetField(586030026) + GetField(586030027));


        if (IsXSet(586030004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586030005));
        }
        // On this page and all later ones, the ±50000 tests compare value itself, and year only
        // scales the amounts. A total of 60000 with a factor of 0.5 passes and gives 60000 × 0.5 ×
        // 0.1057 = 3171.
        if (value >= 50000)
        {
            SetField(586030031, value * year * (0.1057));
        }
        else
        {
            SetField(586030031, 0);
        }
        // −60000 passes here, and with year 1 it gives −3942 into AbsNegValue for 032.
        if (value <= -50000)
        {
            SetField(586030032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0657)));
        }
        else
        {
            SetField(586030032, 0);
        }

        SetField(586030033, GetField(586030025));

        // The whole sum is truncated once, as on page 6.
        value = (Int64)(GetField(586030031) - GetField(586030032) + GetField(586030033));

        SetField(586030034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586030035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage8 carries into its row 025.
        SetField(586030037, GetField(586030034) - GetField(586030036));
    }

    /// <summary>
    /// Page 8 (base 586035) follows UpdatePage7 but builds the subtracted group differently. It
    /// inherits from page 7 and uses 0.1006 for the amount and 0.0606 for the credit.
    /// </summary>
    public void UpdatePage8()
    {

        SetField(586035001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586035925))
        {
            SetField(586035045, "");
            SetField(586035046, "");
            SetField(586035047, "");
            SetField(586035048, "");


            if (IsXSet(586030045))
            {
                SetField(586035045, "X");
            }
            else if (IsXSet(586030046))
            {
                SetField(586035046, "X");
            }
            else if (IsXSet(586030047))
            {
                SetField(586035047, "X");
            }
            else if (IsXSet(586030048))
            {
                SetField(586035048, "X");
            }

            SetField(586035050, GetField(586030050));
            SetField(586035053, GetField(586030053));
            SetField(586035057, GetField(586030057));
        }
        SetField(586035052, CoreCommonTypes.CTMath.PosValue(GetField(586035050) - GetField(586035051)));

        if (IsXSet(586035045))
        {
            SetField(586035054, 54);
        }
        else if (IsXSet(586035046))
        {
            SetField(586035054, 48);
        }
        else if (IsXSet(586035047))
        {
            SetField(586035054, 64);
        }
        else if (IsXSet(586035048))
        {
            SetField(586035054, 39);
        }

        SetField(586035055, GetField(586035053) * (GetField(586035054) / 100));
        SetField(586035059, GetField(586035055) + GetField(586035056) - GetField(586035057) - GetField(586035058));

        SetField(586035012, CoreCommonTypes.CTMath.MaxValue(GetField(586035052), GetField(586035059)));

        if (IsXSet(586035925))
        {
            SetField(586035025, GetField(586030037));
        }

        // The subtracted group comes from SumFields over 015, 016, 017 and 019, not from a
        // GetLoopValues range; the same four-row list is used on every later page.
        Int64 value = (Int64)(GetLoopValues(586035010, 586035014, 1, GetMultNo(), 0, false) -
            SumFields(new Int64[]{586035015,586035016,586035017,586035019}) + GetField(586035020) -
            GetField(586035021) - GetField(586035022) + GetField(586035023) + GetField(586035024) + GetField(586035025));


        if (value >= 0)
        {
            SetField(586035026, value);
            EmptyOneField(586035027, GetMultNo());
        }
        else
        {
            SetField(586035027, value);
            EmptyOneField(586035026, GetMultNo());
        }

        value = (Int64)GetField(586035026) + (Int64)GetField(586035027);


        if (IsXSet(586035004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586035005));
        }
        // 100000 gives 100000 × year × 0.1006, which is 10060 when year is 1.
        if (value >= 50000)
        {
            SetField(586035031, value * year * (0.1006));
        }
        else
        {
            SetField(586035031, 0);
        }
        // −100000 with year 1 gives −6060 into AbsNegValue for 032.
        if (value <= -50000)
        {
            SetField(586035032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0606)));
        }
        else
        {
            SetField(586035032, 0);
        }

        SetField(586035033, GetField(586035025));

        value = (Int64)(GetField(586035031) - GetField(586035032) + GetField(586035033));

        SetField(586035034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586035035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage9 carries into its row 025.
        SetField(586035037, GetField(586035034) - GetField(586035036));

    }

    /// <summary>
    /// Page 9 (base 586040) follows UpdatePage8. It inherits from page 8 and uses 0.0994 for the
    /// amount and 0.0594 for the credit.
    /// </summary>
    public void UpdatePage9()
    {

        SetField(586040001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586040925))
        {
            SetField(586040045, "");
            SetField(586040046, "");
            SetField(586040047, "");
            SetField(586040048, "");

            if (IsXSet(586035045))
            {
                SetField(586040045, "X");
            }
            else if (IsXSet(586035046))
            {
                SetField(586040046, "X");
            }
            else if (IsXSet(586035047))
            {
                SetField(586040047, "X");
            }
            else if (IsXSet(586035048))
            {
                SetField(586040048, "X");
            }

            SetField(586040050, GetField(586035050));
            SetField(586040053, GetField(586035053));
            SetField(586040057, GetField(586035057));
        }
        SetField(586040052, CoreCommonTypes.CTMath.PosValue(GetField(586040050) - GetField(586040051)));

        if (IsXSet(586040045))
        {
            SetField(586040054, 54);
        }
        else if (IsXSet(586040046))
        {
            SetField(586040054, 48);
        }
        else if (IsXSet(586040047))
        {
            SetField(586040054, 64);
        }
        else if (IsXSet(586040048))
        {
            SetField(586040054, 39);
        }

        SetField(586040055, GetField(586040053) * (GetField(586040054) / 100));
        SetField(586040059, GetField(586040055) + GetField(586040056) - GetField(586040057) - GetField(586040058));

        SetField(586040012, CoreCommonTypes.CTMath.MaxValue(GetField(586040052), GetField(586040059)));

        if (IsXSet(586040925))
        {
            // The carried value is page 8's row 037.
            SetField(586040025, GetField(586035037));
        }

        // The total has the same shape as page 8's: the range 010..014, less SumFields of 015,
        // 016, 017 and 019, then the single rows 020 to 025.
        Int64 value = (Int64)(GetLoopValues(586040010, 586040014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] { 586040015, 586040016, 586040017, 586040019 }) + GetField(586040020)
            - GetField(586040021) - GetField(586040022) + GetField(586040023) + GetField(586040024) + GetField(586040025));


        if (value >= 0)
        {
            SetField(586040026, value);
            EmptyOneField(586040027, GetMultNo());
        }
        else
        {
            SetField(586040027, value);
            EmptyOneField(586040026, GetMultNo());
        }

        value = (Int64)GetField(586040026) + (Int64)GetField(586040027);


        if (IsXSet(586040004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586040005));
        }
        if (value >= 50000)
        {
            // 200000 with year 1 gives 19880; −200000 below gives −11880 into AbsNegValue.
            SetField(586040031, value * year * (0.0994));
        }
        else
        {
            SetField(586040031, 0);
        }
        if (value <= -50000)
        {
            SetField(586040032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0594)));
        }
        else
        {
            SetField(586040032, 0);
        }

        SetField(586040033, GetField(586040025));

        value = (Int64)(GetField(586040031) - GetField(586040032) + GetField(586040033));

        SetField(586040034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586040035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage10 carries into its row 025.
        SetField(586040037, GetField(586040034) - GetField(586040036));

    }

    /// <summary>
    /// Page 10 (base 586045) follows UpdatePage8. It inherits from page 9 and uses 0.0985 for the
    /// amount and 0.0585 for the credit.
    /// </summary>
    public void UpdatePage10()
    {

        SetField(586045001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586045925))
        {
            SetField(586045045, "");
            SetField(586045046, "");
            SetField(586045047, "");
            SetField(586045048, "");

            if (IsXSet(586040045))
            {
                SetField(586045045, "X");
            }
            else if (IsXSet(586040046))
            {
                SetField(586045046, "X");
            }
            else if (IsXSet(586040047))
            {
                SetField(586045047, "X");
            }
            else if (IsXSet(586040048))
            {
                SetField(586045048, "X");
            }
            
            SetField(586045050, GetField(586040050));
            SetField(586045053, GetField(586040053));
            SetField(586045057, GetField(586040057));
        }
        SetField(586045052, CoreCommonTypes.CTMath.PosValue(GetField(586045050) - GetField(586045051)));

        if (IsXSet(586045045))
        {
            SetField(586045054, 54);
        }
        else if (IsXSet(586045046))
        {
            SetField(586045054, 48);
        }
        else if (IsXSet(586045047))
        {
            SetField(586045054, 64);
        }
        else if (IsXSet(586045048))
        {
            SetField(586045054, 39);
        }

        SetField(586045055, GetField(586045053) * (GetField(586045054) / 100));
        SetField(586045059, GetField(586045055) + GetField(586045056) - GetField(586045057) - GetField(586045058));

        SetField(586045012, CoreCommonTypes.CTMath.MaxValue(GetField(586045052), GetField(586045059)));

        if (IsXSet(586045925))
        {
            // The carried value is page 9's row 037.
            SetField(586045025, GetField(586040037));
        }

        Int64 value = (Int64)(GetLoopValues(586045010, 586045014, 1, GetMultNo(), 0, false) -
                SumFields(new Int64[] {586045015,586045016,586045017,586045019}) + GetField(586045020) -
                GetField(586045021) - GetField(586045022) + GetField(586045023) + GetField(586045024) + GetField(586045025));


        if (value >= 0)
        {
            SetField(586045026, value);
            EmptyOneField(586045027, GetMultNo());
        }
        else
        {
            SetField(586045027, value);
            EmptyOneField(586045026, GetMultNo());
        }

        value = (Int64)GetField(586045026) + (Int64)GetField(586045027);


        if (IsXSet(586045004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586045005));
        }
        if (value >= 50000)
        {
            // 80000 with year 1 gives 7880; −80000 below gives −4680 into AbsNegValue.
            SetField(586045031, value * year * (0.0985));
        }
        else
        {
            SetField(586045031, 0);
        }
        if (value <= -50000)
        {
            SetField(586045032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0585)));
        }
        else
        {
            SetField(586045032, 0);
        }

        SetField(586045033, GetField(586045025));

        value = (Int64)(GetField(586045031) - GetField(586045032) + GetField(586045033));

        SetField(586045034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586045035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage11 carries into its row 025.
        SetField(586045037, GetField(586045034) - GetField(586045036));

    }

    /// <summary>
    /// Page 11 (base 586050) follows UpdatePage8. It inherits from page 10 and uses 0.0971 for the
    /// amount and 0.0571 for the credit.
    /// </summary>
    public void UpdatePage11()
    {

        SetField(586050001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586050925))
        {
            SetField(586050045, "");
            SetField(586050046, "");
            SetField(586050047, "");
            SetField(586050048, "");


            if (IsXSet(586045045))
            {
                SetField(586050045, "X");
            }
            else if (IsXSet(586045046))
            {
                SetField(586050046, "X");
            }
            else if (IsXSet(586045047))
            {
                SetField(586050047, "X");
            }
            else if (IsXSet(586045048))
            {
                SetField(586050048, "X");
            }

            SetField(586050050, GetField(586045050));
            SetField(586050053, GetField(586045053));
            SetField(586050057, GetField(586045057));
        }
        SetField(586050052, CoreCommonTypes.CTMath.PosValue(GetField(586050050) - GetField(586050051)));

        if (IsXSet(586050045))
        {
            SetField(586050054, 54);
        }
        else if (IsXSet(586050046))
        {
            SetField(586050054, 48);
        }
        else if (IsXSet(586050047))
        {
            SetField(586050054, 64);
        }
        else if (IsXSet(586050048))
        {
            SetField(586050054, 39);
        }

        SetField(586050055, GetField(586050053) * (GetField(586050054) / 100));
        SetField(586050059, GetField(586050055) + GetField(586050056) - GetField(586050057) - GetField(586050058));

        SetField(586050012, CoreCommonTypes.CTMath.MaxValue(GetField(586050052), GetField(586050059)));

        if (IsXSet(586050925))
        {
            // The carried value is page 10's row 037.
            SetField(586050025, GetField(586045037));
        }

        Int64 value = (Int64)(GetLoopValues(586050010, 586050014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586050015,586050016,586050017,586050019})  + GetField(586050020) - 
            GetField(586050021) - GetField(586050022) + GetField(586050023) + GetField(586050024) + GetField(586050025));


        if (value >= 0)
        {
            SetField(586050026, value);
            // Emptying 027 here keeps a negative total from an earlier pass out of the recombined
            // value.
            EmptyOneField(586050027 , GetMultNo());
        }
        else
        {
            SetField(586050027, value);
            EmptyOneField(586050026, GetMultNo());
        }

        value = (Int64)GetField(586050026) + (Int64)GetField(586050027);


        if (IsXSet(586050004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586050005));
        }
        // The bound is inclusive: exactly 50000 gives 4855 with year 1, and 49999 gives 0.
        if (value >= 50000)
        {
            SetField(586050031, value * year * (0.0971));
        }
        else
        {
            SetField(586050031, 0);
        }
        if (value <= -50000)
        {
            SetField(586050032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0571)));
        }
        else
        {
            SetField(586050032, 0);
        }

        SetField(586050033, GetField(586050025));

        value = (Int64)(GetField(586050031) - GetField(586050032) + GetField(586050033));

        SetField(586050034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586050035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage12 carries into its row 025.
        SetField(586050037, GetField(586050034) - GetField(586050036));

    }

    /// <summary>
    /// Page 12 (base 586055) follows UpdatePage8. It inherits from page 11 and uses 0.0895 for the
    /// amount and 0.0495 for the credit.
    /// </summary>
    public void UpdatePage12()
    {

        SetField(586055001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586055925))
        {
            SetField(586055045, "");
            SetField(586055046, "");
            SetField(586055047, "");
            SetField(586055048, "");

            if (IsXSet(586050045))
            {
                SetField(586055045, "X");
            }
            else if (IsXSet(586050046))
            {
                SetField(586055046, "X");
            }
            else if (IsXSet(586050047))
            {
                SetField(586055047, "X");
            }
            else if (IsXSet(586050048))
            {
                SetField(586055048, "X");
            }

            SetField(586055050, GetField(586050050));
            SetField(586055053, GetField(586050053));
            SetField(586055057, GetField(586050057));
        }
        SetField(586055052, CoreCommonTypes.CTMath.PosValue(GetField(586055050) - GetField(586055051)));

        if (IsXSet(586055045))
        {
            SetField(586055054, 54);
        }
        else if (IsXSet(586055046))
        {
            SetField(586055054, 48);
        }
        else if (IsXSet(586055047))
        {
            SetField(586055054, 64);
        }
        else if (IsXSet(586055048))
        {
            SetField(586055054, 39);
        }

        SetField(586055055, GetField(586055053) * (GetField(586055054) / 100));
        SetField(586055059, GetField(586055055) + GetField(586055056) - GetField(586055057) - GetField(586055058));

        SetField(586055012, CoreCommonTypes.CTMath.MaxValue(GetField(586055052), GetField(586055059)));

        if (IsXSet(586055925))
        {
            // The carried value is page 11's row 037.
            SetField(586055025, GetField(586050037));
        }

        Int64 value = (Int64)(GetLoopValues(586055010, 586055014, 1, GetMultNo(), 0, false) - SumFields(new Int64[] { 586055015, 586055016, 586055017, 586055019 })
            + GetField(586055020) - GetField(586055021) - GetField(586055022) + GetField(586055023) + GetField(586055024) + GetField(586055025));


        if (value >= 0)
        {
            SetField(586055026, value);
            EmptyOneField(586055027, GetMultNo());
        }
        else
        {
            SetField(586055027, value);
            EmptyOneField(586055026, GetMultNo());
        }

        value = (Int64)GetField(586055026) + (Int64)GetField(586055027);


        if (IsXSet(586055004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586055005));
        }
        // 300000 with year 1 gives 26850; −300000 below gives −14850 into AbsNegValue.
        if (value >= 50000)
        {
            SetField(586055031, value * year * (0.0895));
        }
        else
        {
            SetField(586055031, 0);
        }
        if (value <= -50000)
        {
            SetField(586055032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0495)));
        }
        else
        {
            SetField(586055032, 0);
        }

        SetField(586055033, GetField(586055025));

        value = (Int64)(GetField(586055031) - GetField(586055032) + GetField(586055033));

        SetField(586055034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586055035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage13 carries into its row 025.
        SetField(586055037, GetField(586055034) - GetField(586055036));

    }

    /// <summary>
    /// Page 13 (base 586060) follows UpdatePage8. It inherits from page 12 and uses 0.0826 for the
    /// amount and 0.0426 for the credit.
    /// </summary>
    public void UpdatePage13()
    {

        SetField(586060001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586060925))
        {
            SetField(586060045, "");
            SetField(586060046, "");
            SetField(586060047, "");
            SetField(586060048, "");


            if (IsXSet(586055045))
            {
                SetField(586060045, "X");
            }
            else if (IsXSet(586055046))
            {
                SetField(586060046, "X");
            }
            else if (IsXSet(586055047))
            {
                SetField(586060047, "X");
            }
            else if (IsXSet(586055048))
            {
                SetField(586060048, "X");
            }

            SetField(586060050, GetField(586055050));
            SetField(586060053, GetField(586055053));
            SetField(586060057, GetField(586055057));
        }
        SetField(586060052, CoreCommonTypes.CTMath.PosValue(GetField(586060050) - GetField(586060051)));

        if (IsXSet(586060045))
        {
            SetField(586060054, 54);
        }
        else if (IsXSet(586060046))
        {
            SetField(586060054, 48);
        }
        else if (IsXSet(586060047))
        {
            SetField(586060054, 64);
        }
        else if (IsXSet(586060048))
        {
            SetField(586060054, 39);
        }

        SetField(586060055, GetField(586060053) * (GetField(586060054) / 100));
        SetField(586060059, GetField(586060055) + GetField(586060056) - GetField(586060057) - GetField(586060058));

        SetField(586060012, CoreCommonTypes.CTMath.MaxValue(GetField(586060052), GetField(586060059)));

        if (IsXSet(586060925))
        {
            // The carried value is page 12's row 037.
            SetField(586060025, GetField(586055037));
        }

        Int64 value = (Int64)(GetLoopValues(586060010, 586060014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586060015,586060016,586060017,586060019}) + GetField(586060020) - GetField(586060021) - GetField(586060022) + GetField(586060023) + GetField(586060024) + GetField(586060025));


        if (value >= 0)
        {
            SetField(586060026, value);
            EmptyOneField(586060027, GetMultNo());
        }
        else
        {
            SetField(586060027, value);
            EmptyOneField(586060026, GetMultNo());
        }

        value = (Int64)GetField(586060026) + (Int64)GetField(586060027);


        if (IsXSet(586060004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586060005));
        }
        // 100000 with year 1 gives 8260; −100000 below gives −4260 into AbsNegValue.
        if (value >= 50000)
        {
            SetField(586060031, value * year * (0.0826));
        }
        else
        {
            SetField(586060031, 0);
        }
        if (value <= -50000)
        {
            SetField(586060032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0426)));
        }
        else
        {
            SetField(586060032, 0);
        }



        SetField(586060033, GetField(586060025));

        value = (Int64)(GetField(586060031) - GetField(586060032) + GetField(586060033));

        SetField(586060034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586060035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage14 carries into its row 025.
        SetField(586060037, GetField(586060034) - GetField(586060036));
    }

    /// <summary>
    /// Page 14 (base 586065) follows UpdatePage8. It inherits from page 13 and uses 0.0854 for the
    /// amount and 0.0454 for the credit.
    /// </summary>
    public void UpdatePage14()
    {

        SetField(586065001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586065925))
        {
            SetField(586065045, "");
            SetField(586065046, "");
            SetField(586065047, "");
            SetField(586065048, "");


            if (IsXSet(586060045))
            {
                SetField(586065045, "X");
            }
            else if (IsXSet(586060046))
            {
                SetField(586065046, "X");
            }
            else if (IsXSet(586060047))
            {
                SetField(586065047, "X");
            }
            else if (IsXSet(586060048))
            {
                SetField(586065048, "X");
            }

            SetField(586065050, GetField(586060050));
            SetField(586065053, GetField(586060053));
            SetField(586065057, GetField(586060057));
        }
        SetField(586065052, CoreCommonTypes.CTMath.PosValue(GetField(586065050) - GetField(586065051)));

        if (IsXSet(586065045))
        {
            SetField(586065054, 54);
        }
        else if (IsXSet(586065046))
        {
            SetField(586065054, 48);
        }
        else if (IsXSet(586065047))
        {
            SetField(586065054, 64);
        }
        else if (IsXSet(586065048))
        {
            SetField(586065054, 39);
        }

        SetField(586065055, GetField(586065053) * (GetField(586065054) / 100));
        SetField(586065059, GetField(586065055) + GetField(586065056) - GetField(586065057) - GetField(586065058));

        SetField(586065012, CoreCommonTypes.CTMath.MaxValue(GetField(586065052), GetField(586065059)));

        if (IsXSet(586065925))
        {
            // The carried value is page 13's row 037.
            SetField(586065025, GetField(586060037));
        }

        Int64 value = (Int64)(GetLoopValues(586065010, 586065014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586065015,586065016,586065017,586065019}) + GetField(586065020) - GetField(586065021) - GetField(586065022) + GetField(586065023) + GetField(586065024) + GetField(586065025));


        if (value >= 0)
        {
            SetField(586065026, value);
            EmptyOneField(586065027, GetMultNo());
        }
        else
        {
            SetField(586065027, value);
            EmptyOneField(586065026, GetMultNo());
        }

        value = (Int64)GetField(586065026) + (Int64)GetField(586065027);


        if (IsXSet(586065004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586065005));
        }
        // 150000 with year 1 gives 12810; −150000 below gives −6810 into AbsNegValue.
        if (value >= 50000)
        {
            SetField(586065031, value * year * (0.0854));
        }
        else
        {
            SetField(586065031, 0);
        }
        if (value <= -50000)
        {
            SetField(586065032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0454)));
        }
        else
        {
            SetField(586065032, 0);
        }

        SetField(586065033, GetField(586065025));

        value = (Int64)(GetField(586065031) - GetField(586065032) + GetField(586065033));

        SetField(586065034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586065035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage15 carries into its row 025.
        SetField(586065037, GetField(586065034) - GetField(586065036));
    }

    /// <summary>
    /// Page 15 (base 586070) follows UpdatePage8. It inherits from page 14 and uses 0.0916 for the
    /// amount and 0.0516 for the credit.
    /// </summary>
    public void UpdatePage15()
    {
        SetField(586070001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586070925))
        {
            SetField(586070045, "");
            SetField(586070046, "");
            SetField(586070047, "");
            SetField(586070048, "");


            if (IsXSet(586065045))
            {
                SetField(586070045, "X");
            }
            else if (IsXSet(586065046))
            {
                SetField(586070046, "X");
            }
            else if (IsXSet(586065047))
            {
                SetField(586070047, "X");
            }
            else if (IsXSet(586065048))
            {
                SetField(586070048, "X");
            }

            SetField(586070050, GetField(586065050));
            SetField(586070053, GetField(586065053));
            SetField(586070057, GetField(586065057));
        }
        SetField(586070052, CoreCommonTypes.CTMath.PosValue(GetField(586070050) - GetField(586070051)));

        if (IsXSet(586070045))
        {
            SetField(586070054, 54);
        }
        else if (IsXSet(586070046))
        {
            SetField(586070054, 48);
        }
        else if (IsXSet(586070047))
        {
            SetField(586070054, 64);
        }
        else if (IsXSet(586070048))
        {
            SetField(586070054, 39);
        }

        SetField(586070055, GetField(586070053) * (GetField(586070054) / 100));
        SetField(586070059, GetField(586070055) + GetField(586070056) - GetField(586070057) - GetField(586070058));

        SetField(586070012, CoreCommonTypes.CTMath.MaxValue(GetField(586070052), GetField(586070059)));

        if (IsXSet(586070925))
        {
            // The carried value is page 14's row 037.
            SetField(586070025, GetField(586065037));
        }

        Int64 value = (Int64)(GetLoopValues(586070010, 586070014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586070015,586070016,586070017,586070019}) + GetField(586070020) - GetField(586070021) - GetField(586070022) + GetField(586070023) + GetField(586070024) + GetField(586070025));


        if (value >= 0)
        {
            SetField(586070026, value);
            EmptyOneField(586070027, GetMultNo());
        }
        else
        {
            SetField(586070027, value);
            EmptyOneField(586070026, GetMultNo());
        }

        value = (Int64)GetField(586070026) + (Int64)GetField(586070027);


        if (IsXSet(586070004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586070005));
        }
        // 100000 with year 1 gives 9160; −100000 below gives −5160 into AbsNegValue.
        if (value >= 50000)
        {
            SetField(586070031, value * year * (0.0916));
        }
        else
        {
            SetField(586070031, 0);
        }
        if (value <= -50000)
        {
            SetField(586070032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0516)));
        }
        else
        {
            SetField(586070032, 0);
        }

        SetField(586070033, GetField(586070025));

        value = (Int64)(GetField(586070031) - GetField(586070032) + GetField(586070033));

        SetField(586070034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586070035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage16 carries into its row 025.
        SetField(586070037, GetField(586070034) - GetField(586070036));
    }

    /// <summary>
    /// Page 16 (base 586075) follows UpdatePage8. It inherits from page 15 and uses 0.0789 for the
    /// amount and 0.0389 for the credit.
    /// </summary>
    public void UpdatePage16()
    {
        SetField(586075001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586075925))
        {
            SetField(586075045, "");
            SetField(586075046, "");
            SetField(586075047, "");
            SetField(586075048, "");


            if (IsXSet(586070045))
            {
                SetField(586075045, "X");
            }
            else if (IsXSet(586070046))
            {
                SetField(586075046, "X");
            }
            else if (IsXSet(586070047))
            {
                SetField(586075047, "X");
            }
            else if (IsXSet(586070048))
            {
                SetField(586075048, "X");
            }

            SetField(586075050, GetField(586070050));
            SetField(586075053, GetField(586070053));
            SetField(586075057, GetField(586070057));
        }
        SetField(586075052, CoreCommonTypes.CTMath.PosValue(GetField(586075050) - GetField(586075051)));

        if (IsXSet(586075045))
        {
            SetField(586075054, 54);
        }
        else if (IsXSet(586075046))
        {
            SetField(586075054, 48);
        }
        else if (IsXSet(586075047))
        {
            SetField(586075054, 64);
        }
        else if (IsXSet(586075048))
        {
            SetField(586075054, 39);
        }

        SetField(586075055, GetField(586075053) * (GetField(586075054) / 100));
        SetField(586075059, GetField(586075055) + GetField(586075056) - GetField(586075057) - GetField(586075058));

        SetField(586075012, CoreCommonTypes.CTMath.MaxValue(GetField(586075052), GetField(586075059)));

        if (IsXSet(586075925))
        {
            // The carried value is page 15's row 037.
            SetField(586075025, GetField(586070037));
        }

        Int64 value = (Int64)(GetLoopValues(586075010, 586075014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586075015,586075016,586075017,586075019}) + GetField(586075020) - GetField(586075021) - GetField(586075022) + GetField(586075023) + GetField(586075024) + GetField(586075025));


        if (value >= 0)
        {
            SetField(586075026, value);
            EmptyOneField(586075027, GetMultNo());
        }
        else
        {
            SetField(586075027, value);
            EmptyOneField(586075026, GetMultNo());
        }

        value = (Int64)GetField(586075026) + (Int64)GetField(586075027);


        if (IsXSet(586075004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586075005));
        }
        // 100000 with year 1 gives 7890.
        if (value >= 50000)
        {
            SetField(586075031, value * year * (0.0789));
        }
        else
        {
            SetField(586075031, 0);
        }
        // The bound is inclusive: exactly −50000 with year 1 gives −1945 into AbsNegValue, while
        // −49999 gives 0.
        if (value <= -50000)
        {
            SetField(586075032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0389)));
        }
        else
        {
            SetField(586075032, 0);
        }

        SetField(586075033, GetField(586075025));

        value = (Int64)(GetField(586075031) - GetField(586075032) + GetField(586075033));

        SetField(586075034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586075035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage17 carries into its row 025.
        SetField(586075037, GetField(586075034) - GetField(586075036));
    }

    /// <summary>
    /// Page 17 (base 586080) follows UpdatePage8. It inherits from page 16 and uses 0.0820 for the
    /// amount and 0.0420 for the credit.
    /// </summary>
    public void UpdatePage17()
    {

        SetField(586080001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586080925))
        {
            SetField(586080045, "");
            SetField(586080046, "");
            SetField(586080047, "");
            SetField(586080048, "");


            if (IsXSet(586075045))
            {
                SetField(586080045, "X");
            }
            else if (IsXSet(586075046))
            {
                SetField(586080046, "X");
            }
            else if (IsXSet(586075047))
            {
                SetField(586080047, "X");
            }
            else if (IsXSet(586075048))
            {
                SetField(586080048, "X");
            }

            SetField(586080050, GetField(586075050));
            SetField(586080053, GetField(586075053));
            SetField(586080057, GetField(586075057));
        }
        SetField(586080052, CoreCommonTypes.CTMath.PosValue(GetField(586080050) - GetField(586080051)));

        if (IsXSet(586080045))
        {
            SetField(586080054, 54);
        }
        else if (IsXSet(586080046))
        {
            SetField(586080054, 48);
        }
        else if (IsXSet(586080047))
        {
            SetField(586080054, 64);
        }
        else if (IsXSet(586080048))
        {
            SetField(586080054, 39);
        }

        SetField(586080055, GetField(586080053) * (GetField(586080054) / 100));
        SetField(586080059, GetField(586080055) + GetField(586080056) - GetField(586080057) - GetField(586080058));

        SetField(586080012, CoreCommonTypes.CTMath.MaxValue(GetField(586080052), GetField(586080059)));

        if (IsXSet(586080925))
        {
            // The carried value is page 16's row 037.
            SetField(586080025, GetField(586075037));
        }

        Int64 value = (Int64)(GetLoopValues(586080010, 586080014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586080015,586080016,586080017,586080019}) + 
            GetField(586080020) - GetField(586080021) - GetField(586080022) + GetField(586080023) + GetField(586080024) + GetField(586080025));


        if (value >= 0)
        {
            SetField(586080026, value);
            EmptyOneField(586080027, GetMultNo());
        }
        else
        {
            SetField(586080027, value);
            EmptyOneField(586080026, GetMultNo());
        }

        value = (Int64)GetField(586080026) + (Int64)GetField(586080027);


        if (IsXSet(586080004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586080005));
        }
        // 100000 with year 1 gives 8200; −100000 below gives −4200 into AbsNegValue.
        if (value >= 50000)
        {
            SetField(586080031, value * year * (0.0820));
        }
        else
        {
            SetField(586080031, 0);
        }
        if (value <= -50000)
        {
            SetField(586080032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0420)));
        }
        else
        {
            SetField(586080032, 0);
        }

        SetField(586080033, GetField(586080025));

        value = (Int64)(GetField(586080031) - GetField(586080032) + GetField(586080033));

        SetField(586080034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586080035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // Row 037 is the result that UpdatePage18 carries into its row 025.
        SetField(586080037, GetField(586080034) - GetField(586080036));
    }

    /// <summary>
    /// Page 18 (base 586085) is the last in the chain, reached when the start year is 2012. It
    /// inherits from page 17 and uses the same rates, 0.0820 and 0.0420.
    /// </summary>
    public void UpdatePage18()
    {

        SetField(586085001, WinSkattMain.Instance.BasInfo.Name);

        double year = 1;
        if (IsXSet(586085925))
        {
            SetField(586085045, "");
            SetField(586085046, "");
            SetField(586085047, "");
            SetField(586085048, "");


            if (IsXSet(586080045))
            {
                SetField(586085045, "X");
            }
            else if (IsXSet(586080046))
            {
                SetField(586085046, "X");
            }
            else if (IsXSet(586080047))
            {
                SetField(586085047, "X");
            }
            else if (IsXSet(586080048))
            {
                SetField(586085048, "X");
            }

            SetField(586085050, GetField(586080050));
            SetField(586085053, GetField(586080053));
            SetField(586085057, GetField(586080057));
        }
        SetField(586085052, CoreCommonTypes.CTMath.PosValue(GetField(586085050) - GetField(586085051)));

        if (IsXSet(586085045))
        {
            SetField(586085054, 54);
        }
        else if (IsXSet(586085046))
        {
            SetField(586085054, 48);
        }
        else if (IsXSet(586085047))
        {
            SetField(586085054, 64);
        }
        else if (IsXSet(586085048))
        {
            SetField(586085054, 39);
        }

        SetField(586085055, GetField(586085053) * (GetField(586085054) / 100));
        SetField(586085059, GetField(586085055) + GetField(586085056) - GetField(586085057) - GetField(586085058));

        SetField(586085012, CoreCommonTypes.CTMath.MaxValue(GetField(586085052), GetField(586085059)));

        if (IsXSet(586085925))
        {
            // The carried value is page 17's row 037.
            SetField(586085025, GetField(586080037));
        }

        Int64 value = (Int64)(GetLoopValues(586085010, 586085014, 1, GetMultNo(), 0, false) - 
            SumFields(new Int64[] {586085015,586085016,586085017,586085019}) + GetField(586085020) - 
            GetField(586085021) - GetField(586085022) + GetField(586085023) + GetField(586085024) + GetField(586085025));


        if (value >= 0)
        {
            SetField(586085026, value);
            EmptyOneField(586085027, GetMultNo());
        }
        else
        {
            SetField(586085027, value);
            EmptyOneField(586085026, GetMultNo());
        }

        value = (Int64)GetField(586085026) + (Int64)GetField(586085027);


        if (IsXSet(586085004))
        {
            year = CoreCommonTypes.Date.GetAccountYearLength(GetXField(586085005));
        }
        // At the same rates as page 17, 100000 with year 1 gives 8200 here too.
        if (value >= 50000)
        {
            SetField(586085031, value * year * (0.0820));
        }
        else
        {
            SetField(586085031, 0);
        }
        if (value <= -50000)
        {
            SetField(586085032, CoreCommonTypes.CTMath.AbsNegValue(value * year * (0.0420)));
        }
        else
        {
            SetField(586085032, 0);
        }

        SetField(586085033, GetField(586085025));

        value = (Int64)(GetField(586085031) - GetField(586085032) + GetField(586085033));

        SetField(586085034, CoreCommonTypes.CTMath.PosValue(value));
        SetField(586085035, CoreCommonTypes.CTMath.AbsNegValue(value));

        // This page's row 037 is read by no later page in this class, so the chain ends here.
        SetField(586085037, GetField(586085034) - GetField(586085036));
    }
}
