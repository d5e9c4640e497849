/*
 * Keeps a chain of yearly pages up to date on a worksheet form and controls which yearly tabs are
 * shown. Each page uses its own block of field numbers, 5000 apart: 630000xxx for the first page,
 * 630005xxx for the next, up to 630085xxx for the eighteenth. SumAll works out the first page,
 * then calls UpdatePage2, which calls UpdatePage3, and so on to UpdatePage18, stopping as soon as
 * IsFarProcess is set. Each page can take the previous page's result (field 027) as its opening
 * value, so pages must be worked out in that order. SetStartYear turns a stored start year into a
 * page prefix, then hides, relabels and focuses tabs to match. GetValueFromForm opens the
 * start-year dialog and sets jumpToPage.
 */
using System;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattInfo;
using WinSkattMainClass;

public class P_BJA : WinSkattFormWorksheet
{
    /// <summary>
    /// Read only in SetStartYear, where it makes the tab for the start page take focus even if the
    /// current sub tab is not before it. It is set to true only in GetValueFromForm, and nothing in
    /// this class sets it back to false.
    /// </summary>
    private bool jumpToPage = false;    
    /// <summary>
    /// Passes the page and multiple numbers straight to the base worksheet; this class keeps no
    /// other state of its own besides jumpToPage.
    /// </summary>
    public P_BJA(long pageNo, long multNo) : base(pageNo, multNo) 
    {
      
    }

    /// <summary>
    /// Runs the base pre-processing and always returns 0, whatever the base does.
    /// </summary>
    public override int PreProcessForm()
    {
        base.PreProcessForm();
        return 0;
    }

    /// <summary>
    /// Runs the base post-processing and always returns 0.
    /// </summary>
    public override int PostProcessForm()
    {
        base.PostProcessForm();
        return 0;
    }

    /// <summary>
    /// Leaves all control handling to the base class and always returns 0.
    /// </summary>
    public override int ProcessControl(long controlNo)
    {
        base.ProcessControl(controlNo);
        return 0;
    }

    /// <summary>
    /// Treats a right click like a button click on the same control; the choice argument is
    /// ignored.
    /// </summary>
    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
        ProcessButtonClicked(controlNo);

        return 0;
    }

    #region UpdateVerksamhet

    /// <summary>
    /// alla också skall vara lika!
    /// </summary>
    public void UpdateVerksamhet(long controlNo)
    {
        // Reads the text of the given control once, then writes it to the field at the same offset
        // on this page and on each later page by adding 5000 per step. For example, 630000002
        // writes 630000002, 630005002 and so on up to 630085002, which is 18 writes. The bound
        // stays at offset 002 on the last page, so a control such as 630000005 stops at 630080005.
        // A control above 630085002 gets no writes.
        string text = GetXField(controlNo, null);
        for (; controlNo <= 630085002; controlNo += 5000)
        {
            SetField(controlNo, text);
        }
    }
    #endregion


    #region sumAll


    public override void SumAll()
    {

        // First page result 022: adds 010, 012, 013, 016 and 020, and subtracts 011, 014, 015,
        // 017, 019 and 021. Unlike the later pages, 018 is not part of this sum.
        SetField(630000022, GetField(630000010, null) - GetField(630000011, null) + GetField(630000012, null) + GetField(630000013, null) - GetField(630000014, null)
            - GetField(630000015, null) + GetField(630000016, null) - GetField(630000017, null) - GetField(630000019, null) + GetField(630000020, null) - GetField(630000021, null));

        // 024 is 023 times 0.28 passed through CTMath.RoundDown. For example, 023 = 5000 gives a
        // product of about 1400.
        SetField(630000024, CTMath.RoundDown(GetField(630000023, null) * 0.28D));
        // Page result 027 = 022 − 023 + 024. With 022 = 10000, 023 = 5000 and 024 = 1400, 027 is
        // 6400. The next page reads this value as its opening balance.
        SetField(630000027, GetField(630000022, null) - GetField(630000023, null) + GetField(630000024, null));

        
        // When IsFarProcess is not set, one SumAll recomputes all eighteen pages in order, because
        // each UpdatePage method calls the next one.
        if (!IsFarProcess)
        {
            UpdatePage2();
        }
    }


    public void UpdatePage2()
    {
        // Copies the name from WinSkattMain's BasInfo into field 001 of this page. Every later
        // page does the same for its own 001.
        SetField(630005001, WinSkattMain.Instance.BasInfo.Name);

        // Field 009 decides whether 010 and 011 are filled from the first page's result. Its flag
        // is also passed twice to SetReadOnlyOnControls for those two fields.
        bool up = IsXSet(630005009);
        SetReadOnlyOnControls(up, up, 630005010, 630005011);

        if (up)
        {
            // Splits the previous result by sign so that one of 010 and 011 is always zero. For
            // example, 6400 gives 010 = 6400 and 011 = 0, and −1500 gives 010 = 0 and 011 = 1500.
            // Either way, 010 − 011 in the sum below brings back the signed value. When 009 is not
            // set, 010 and 011 keep whatever values they already hold.
            long previousResult = (long)GetField(630000027);
            if (previousResult >= 0)
            {
                SetField(630005010, previousResult);
                SetField(630005011, 0);
            }
            else
            {
                SetField(630005010, 0);
                SetField(630005011, -previousResult);
            }
        }
        


        // Page sum 022: fields 010 to 021 with alternating signs, with 012 and 013 both added.
        // Unlike the first page, this sum includes 018.
        SetField(630005022, GetField(630005010, null) - GetField(630005011, null) + GetField(630005012, null) + GetField(630005013, null) - GetField(630005014, null) - GetField(630005015, null) + GetField(630005016, null) - GetField(630005017, null) + GetField(630005018, null) - GetField(630005019, null) + GetField(630005020, null) - GetField(630005021, null));
        // Both 024 and 026 use the factor 0.28 with CTMath.RoundDown: 024 comes from 023, and 026
        // comes from 025.
        SetField(630005024, CTMath.RoundDown(GetField(630005023, null) * 0.28));
        SetField(630005026, CTMath.RoundDown(GetField(630005025, null) * 0.28));

        // Page result 027 = 022 − 023 + 024 + 025 − 026. For example, with 022 = 6400, 023 = 1000,
        // 024 = 280, 025 = 2000 and 026 = 560, the result is 7120. UpdatePage3 reads this as its
        // opening value.
        SetField(630005027, GetField(630005022, null) - GetField(630005023, null) + GetField(630005024, null) + GetField(630005025, null) - GetField(630005026, null));

        // This step continues the cascade. If IsFarProcess is set, the later pages are not touched
        // here.
        if (!IsFarProcess)
        {
            UpdatePage3();
        }
    }


    public void UpdatePage3()
    {
        // Same steps as UpdatePage2, using block 630010. The opening value comes from 630005027.
        SetField(630010001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630010009);
        SetReadOnlyOnControls(up, up, 630010010, 630010011);

        if (up)
        {
            // The value 630005027 has already been rewritten by UpdatePage2 earlier in the same
            // cascade, so it reflects this pass and not an older one.
            long previousResult = (long)GetField(630005027);
            if (previousResult >= 0)
            {
                SetField(630010010, previousResult);
                SetField(630010011, 0);
            }
            else
            {
                SetField(630010010, 0);
                SetField(630010011, -previousResult);
            }
        }

        SetField(630010022, GetField(630010010, null) - GetField(630010011, null) + GetField(630010012, null) + GetField(630010013, null) - GetField(630010014, null) - GetField(630010015, null) + GetField(630010016, null) - GetField(630010017, null) + GetField(630010018, null) - GetField(630010019, null) + GetField(630010020, null) - GetField(630010021, null));
        SetField(630010024, CTMath.RoundDown(GetField(630010023, null) * 0.28));
        SetField(630010026, CTMath.RoundDown(GetField(630010025, null) * 0.28));

        SetField(630010027, GetField(630010022, null) - GetField(630010023, null) + GetField(630010024, null) + GetField(630010025, null) - GetField(630010026, null));

        if (!IsFarProcess)
        {
            UpdatePage4();
        }
    }


    public void UpdatePage4()
    {
        // Page 4 works the same way, on block 630015, and carries forward 630010027.
        SetField(630015001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630015009);
        SetReadOnlyOnControls(up, up, 630015010, 630015011);

        if (up)
        {
            // If 009 is set on this page, whatever the user typed into 010 and 011 is replaced by
            // the previous page's result.
            long previousResult = (long)GetField(630010027);
            if (previousResult >= 0)
            {
                SetField(630015010, previousResult);
                SetField(630015011, 0);
            }
            else
            {
                SetField(630015010, 0);
                SetField(630015011, -previousResult);
            }
        }

        SetField(630015022, GetField(630015010, null) - GetField(630015011, null) + GetField(630015012, null) + GetField(630015013, null) - GetField(630015014, null) - GetField(630015015, null) + GetField(630015016, null) - GetField(630015017, null) + GetField(630015018, null) - GetField(630015019, null) + GetField(630015020, null) - GetField(630015021, null));
        SetField(630015024, CTMath.RoundDown(GetField(630015023, null) * 0.28));
        SetField(630015026, CTMath.RoundDown(GetField(630015025, null) * 0.28));

        SetField(630015027, GetField(630015022, null) - GetField(630015023, null) + GetField(630015024, null) + GetField(630015025, null) - GetField(630015026, null));

        if (!IsFarProcess)
        {
            UpdatePage5();
        }
    }


    public void UpdatePage5()
    {
        // Page 5 works the same way, on block 630020, and carries forward 630015027.
        SetField(630020001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630020009);
        SetReadOnlyOnControls(up, up, 630020010, 630020011);

        if (up)
        {
            long previousResult = (long)GetField(630015027);
            if (previousResult >= 0)
            {
                SetField(630020010, previousResult);
                SetField(630020011, 0);
            }
            else
            {
                SetField(630020010, 0);
                SetField(630020011, -previousResult);
            }
        }

        SetField(630020022, GetField(630020010, null) - GetField(630020011, null) + GetField(630020012, null) + GetField(630020013, null) - GetField(630020014, null) - GetField(630020015, null) + GetField(630020016, null) - GetField(630020017, null) + GetField(630020018, null) - GetField(630020019, null) + GetField(630020020, null) - GetField(630020021, null));
        SetField(630020024, CTMath.RoundDown(GetField(630020023, null) * 0.28));
        SetField(630020026, CTMath.RoundDown(GetField(630020025, null) * 0.28));
        // The result uses the same five fields as earlier pages: 022 − 023 + 024 + 025 − 026.
        SetField(630020027, GetField(630020022, null) - GetField(630020023, null) + GetField(630020024, null) + GetField(630020025, null) - GetField(630020026, null));

        if (!IsFarProcess)
        {
            UpdatePage6();
        }
    }


    public void UpdatePage6()
    {
        // Page 6 works the same way, on block 630025, and carries forward 630020027.
        SetField(630025001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630025009);
        SetReadOnlyOnControls(up, up, 630025010, 630025011);

        if (up)
        {
            long previousResult = (long)GetField(630020027);
            if (previousResult >= 0)
            {
                SetField(630025010, previousResult);
                SetField(630025011, 0);
            }
            else
            {
                SetField(630025010, 0);
                SetField(630025011, -previousResult);
            }
        }

        SetField(630025022, GetField(630025010, null) - GetField(630025011, null) + GetField(630025012, null) + GetField(630025013, null) - GetField(630025014, null) - GetField(630025015, null) + GetField(630025016, null) - GetField(630025017, null) + GetField(630025018, null) - GetField(630025019, null) + GetField(630025020, null) - GetField(630025021, null));
        SetField(630025024, CTMath.RoundDown(GetField(630025023, null) * 0.28));
        SetField(630025026, CTMath.RoundDown(GetField(630025025, null) * 0.28));

        SetField(630025027, GetField(630025022, null) - GetField(630025023, null) + GetField(630025024, null) + GetField(630025025, null) - GetField(630025026, null));

        if (!IsFarProcess)
        {
            UpdatePage7();
        }
    }


    public void UpdatePage7()
    {
        // Page 7 works the same way, on block 630030, and carries forward 630025027.
        SetField(630030001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630030009);
        SetReadOnlyOnControls(up, up, 630030010, 630030011);

        if (up)
        {
            long previousResult = (long)GetField(630025027);
            if (previousResult >= 0)
            {
                SetField(630030010, previousResult);
                SetField(630030011, 0);
            }
            else
            {
                SetField(630030010, 0);
                SetField(630030011, -previousResult);
            }
        }

        SetField(630030022, GetField(630030010, null) - GetField(630030011, null) + GetField(630030012, null) + GetField(630030013, null) - GetField(630030014, null) - GetField(630030015, null) + GetField(630030016, null) - GetField(630030017, null) + GetField(630030018, null) - GetField(630030019, null) + GetField(630030020, null) - GetField(630030021, null));
        SetField(630030024, CTMath.RoundDown(GetField(630030023, null) * 0.28));
        SetField(630030026, CTMath.RoundDown(GetField(630030025, null) * 0.28));

        SetField(630030027, GetField(630030022, null) - GetField(630030023, null) + GetField(630030024, null) + GetField(630030025, null) - GetField(630030026, null));

        if (!IsFarProcess)
        {
            UpdatePage8();
        }
    }


    public void UpdatePage8()
    {
        // Page 8 works the same way, on block 630035, and carries forward 630030027.
        SetField(630035001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630035009);
        SetReadOnlyOnControls(up, up, 630035010, 630035011);

        if (up)
        {
            long previousResult = (long)GetField(630030027);
            if (previousResult >= 0)
            {
                SetField(630035010, previousResult);
                SetField(630035011, 0);
            }
            else
            {
                SetField(630035010, 0);
                SetField(630035011, -previousResult);
            }
        }

        SetField(630035022, GetField(630035010, null) - GetField(630035011, null) + GetField(630035012, null) + GetField(630035013, null) - GetField(630035014, null) - GetField(630035015, null) + GetField(630035016, null) - GetField(630035017, null) + GetField(630035018, null) - GetField(630035019, null) + GetField(630035020, null) - GetField(630035021, null));
        SetField(630035024, CTMath.RoundDown(GetField(630035023, null) * 0.28));
        SetField(630035026, CTMath.RoundDown(GetField(630035025, null) * 0.28));
        SetField(630035027, GetField(630035022, null) - GetField(630035023, null) + GetField(630035024, null) + GetField(630035025, null) - GetField(630035026, null));

        if (!IsFarProcess)
        {
            UpdatePage9();
        }
    }


    public void UpdatePage9()
    {
        // Page 9 works the same way, on block 630040, and carries forward 630035027.
        SetField(630040001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630040009);
        SetReadOnlyOnControls(up, up, 630040010, 630040011);

        if (up)
        {
            long previousResult = (long)GetField(630035027);
            if (previousResult >= 0)
            {
                SetField(630040010, previousResult);
                SetField(630040011, 0);
            }
            else
            {
                SetField(630040010, 0);
                SetField(630040011, -previousResult);
            }
        }

        // From this page onward, 016 is not part of the 022 sum. All the other terms match the
        // earlier pages.
        SetField(630040022, GetField(630040010, null) - GetField(630040011, null) + GetField(630040012, null) + GetField(630040013, null) - GetField(630040014, null) - GetField(630040015, null) - GetField(630040017, null) + GetField(630040018, null) - GetField(630040019, null) + GetField(630040020, null) - GetField(630040021, null));
        SetField(630040024, CTMath.RoundDown(GetField(630040023, null) * 0.28));
        SetField(630040026, CTMath.RoundDown(GetField(630040025, null) * 0.28));
        SetField(630040027, GetField(630040022, null) - GetField(630040023, null) + GetField(630040024, null) + GetField(630040025, null) - GetField(630040026, null));

        if (!IsFarProcess)
        {
            UpdatePage10();
        }
    }


    public void UpdatePage10()
    {
        // Page 10 works the same way, on block 630045, and carries forward 630040027. Its 022 sum
        // also leaves out 016.
        SetField(630045001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630045009);
        SetReadOnlyOnControls(up, up, 630045010, 630045011);

        if (up)
        {
            long previousResult = (long)GetField(630040027);
            if (previousResult >= 0)
            {
                SetField(630045010, previousResult);
                SetField(630045011, 0);
            }
            else
            {
                SetField(630045010, 0);
                SetField(630045011, -previousResult);
            }
        }

        SetField(630045022, GetField(630045010, null) - GetField(630045011, null) + GetField(630045012, null) + GetField(630045013, null) - GetField(630045014, null) - GetField(630045015, null) - GetField(630045017, null) + GetField(630045018, null) - GetField(630045019, null) + GetField(630045020, null) - GetField(630045021, null));
        SetField(630045024, CTMath.RoundDown(GetField(630045023, null) * 0.28));
        SetField(630045026, CTMath.RoundDown(GetField(630045025, null) * 0.28));
        SetField(630045027, GetField(630045022, null) - GetField(630045023, null) + GetField(630045024, null) + GetField(630045025, null) - GetField(630045026, null));

        if (!IsFarProcess)
        {
            UpdatePage11();
        }
    }


    public void UpdatePage11()
    {
        // Page 11 works the same way, on block 630050, and carries forward 630045027.
        SetField(630050001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630050009);
        SetReadOnlyOnControls(up, up, 630050010, 630050011);

        if (up)
        {
            long previousResult = (long)GetField(630045027);
            if (previousResult >= 0)
            {
                SetField(630050010, previousResult);
                SetField(630050011, 0);
            }
            else
            {
                SetField(630050010, 0);
                SetField(630050011, -previousResult);
            }
        }

        SetField(630050022, GetField(630050010, null) - GetField(630050011, null) + GetField(630050012, null) + GetField(630050013, null) - GetField(630050014, null) - GetField(630050015, null) - GetField(630050017, null) + GetField(630050018, null) - GetField(630050019, null) + GetField(630050020, null) - GetField(630050021, null));
        SetField(630050024, CTMath.RoundDown(GetField(630050023, null) * 0.28));
        SetField(630050026, CTMath.RoundDown(GetField(630050025, null) * 0.28));

        SetField(630050027, GetField(630050022, null) - GetField(630050023, null) + GetField(630050024, null) + GetField(630050025, null) - GetField(630050026, null));

        if (!IsFarProcess)
        {
            UpdatePage12();
        }
    }


    public void UpdatePage12()
    {
        // Page 12 works the same way, on block 630055, and carries forward 630050027.
        SetField(630055001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630055009);
        SetReadOnlyOnControls(up, up, 630055010, 630055011);

        if (up)
        {
            long previousResult = (long)GetField(630050027);
            if (previousResult >= 0)
            {
                SetField(630055010, previousResult);
                SetField(630055011, 0);
            }
            else
            {
                SetField(630055010, 0);
                SetField(630055011, -previousResult);
            }
        }

        SetField(630055022, GetField(630055010, null) - GetField(630055011, null) + GetField(630055012, null) + GetField(630055013, null) - GetField(630055014, null) - GetField(630055015, null) - GetField(630055017, null) + GetField(630055018, null) - GetField(630055019, null) + GetField(630055020, null) - GetField(630055021, null));
        SetField(630055024, CTMath.RoundDown(GetField(630055023, null) * 0.28));
        SetField(630055026, CTMath.RoundDown(GetField(630055025, null) * 0.28));
        SetField(630055027, GetField(630055022, null) - GetField(630055023, null) + GetField(630055024, null) + GetField(630055025, null) - GetField(630055026, null));

        if (!IsFarProcess)
        {
            UpdatePage13();
        }
    }


    public void UpdatePage13()
    {
        // Page 13 works the same way, on block 630060, and carries forward 630055027.
        SetField(630060001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630060009);
        SetReadOnlyOnControls(up, up, 630060010, 630060011);

        if (up)
        {
            long previousResult = (long)GetField(630055027);
            if (previousResult >= 0)
            {
                SetField(630060010, previousResult);
                SetField(630060011, 0);
            }
            else
            {
                SetField(630060010, 0);
                SetField(630060011, -previousResult);
            }
        }

        SetField(630060022, GetField(630060010, null) - GetField(630060011, null) + GetField(630060012, null) + GetField(630060013, null) - GetField(630060014, null) - GetField(630060015, null) - GetField(630060017, null) + GetField(630060018, null) - GetField(630060019, null) + GetField(630060020, null) - GetField(630060021, null));
        SetField(630060024, CTMath.RoundDown(GetField(630060023, null) * 0.28));
        SetField(630060026, CTMath.RoundDown(GetField(630060025, null) * 0.28));
        SetField(630060027, GetField(630060022, null) - GetField(630060023, null) + GetField(630060024, null) + GetField(630060025, null) - GetField(630060026, null));

        if (!IsFarProcess)
        {
            UpdatePage14();
        }
    }


    public void UpdatePage14()
    {
        // Page 14 works the same way, on block 630065, and carries forward 630060027.
        SetField(630065001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630065009);
        SetReadOnlyOnControls(up, up, 630065010, 630065011);

        if (up)
        {
            long previousResult = (long)GetField(630060027);
            if (previousResult >= 0)
            {
                SetField(630065010, previousResult);
                SetField(630065011, 0);
            }
            else
            {
                SetField(630065010, 0);
                SetField(630065011, -previousResult);
            }
        }

        SetField(630065022, GetField(630065010, null) - GetField(630065011, null) + GetField(630065012, null) + GetField(630065013, null) - GetField(630065014, null) - GetField(630065015, null) - GetField(630065017, null) + GetField(630065018, null) - GetField(630065019, null) + GetField(630065020, null) - GetField(630065021, null));
        SetField(630065024, CTMath.RoundDown(GetField(630065023, null) * 0.28));
        SetField(630065026, CTMath.RoundDown(GetField(630065025, null) * 0.28));
        SetField(630065027, GetField(630065022, null) - GetField(630065023, null) + GetField(630065024, null) + GetField(630065025, null) - GetField(630065026, null));

        if (!IsFarProcess)
        {
            UpdatePage15();
        }
    }


    public void UpdatePage15()
    {
        // Page 15 works the same way, on block 630070, and carries forward 630065027. It is the
        // last page to use the 0.28 factor.
        SetField(630070001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630070009);
        SetReadOnlyOnControls(up, up, 630070010, 630070011);

        if (up)
        {
            long previousResult = (long)GetField(630065027);
            if (previousResult >= 0)
            {
                SetField(630070010, previousResult);
                SetField(630070011, 0);
            }
            else
            {
                SetField(630070010, 0);
                SetField(630070011, -previousResult);
            }
        }

        SetField(630070022, GetField(630070010, null) - GetField(630070011, null) + GetField(630070012, null) + GetField(630070013, null) - GetField(630070014, null) - GetField(630070015, null) - GetField(630070017, null) + GetField(630070018, null) - GetField(630070019, null) + GetField(630070020, null) - GetField(630070021, null));
        SetField(630070024, CTMath.RoundDown(GetField(630070023, null) * 0.28));
        SetField(630070026, CTMath.RoundDown(GetField(630070025, null) * 0.28));

        SetField(630070027, GetField(630070022, null) - GetField(630070023, null) + GetField(630070024, null) + GetField(630070025, null) - GetField(630070026, null));

        if (!IsFarProcess)
        {
            UpdatePage16();
        }
    }


    public void UpdatePage16()
    {
        // Page 16 works the same way, on block 630075, and carries forward 630070027.
        SetField(630075001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630075009);
        SetReadOnlyOnControls(up, up, 630075010, 630075011);

        if (up)
        {
            long previousResult = (long)GetField(630070027);
            if (previousResult >= 0)
            {
                SetField(630075010, previousResult);
                SetField(630075011, 0);
            }
            else
            {
                SetField(630075010, 0);
                SetField(630075011, -previousResult);
            }
        }

        SetField(630075022, GetField(630075010, null) - GetField(630075011, null) + GetField(630075012, null) + GetField(630075013, null) - GetField(630075014, null) - GetField(630075015, null) - GetField(630075017, null) + GetField(630075018, null) - GetField(630075019, null) + GetField(630075020, null) - GetField(630075021, null));
        // From this page onward, 024 and 026 use the factor 0.263 instead of 0.28. For example,
        // 023 = 1000 gives a product of about 263 before CTMath.RoundDown.
        SetField(630075024, CTMath.RoundDown(GetField(630075023, null) * 0.263));
        SetField(630075026, CTMath.RoundDown(GetField(630075025, null) * 0.263));

        // Only this page also subtracts field 028 in its result. Because UpdatePage17 carries 027
        // forward, 028 affects every later page.
        SetField(630075027, GetField(630075022, null) - GetField(630075023, null) + GetField(630075024, null) + GetField(630075025, null) - GetField(630075026, null) - GetField(630075028, null));

        if (!IsFarProcess)
        {
            UpdatePage17();
        }
    }


    public void UpdatePage17()
    {
        // Page 17 works the same way, on block 630080, and carries forward 630075027. It uses the
        // 0.263 factor but not 028.
        SetField(630080001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630080009);
        SetReadOnlyOnControls(up, up, 630080010, 630080011);

        if (up)
        {
            long previousResult = (long)GetField(630075027);
            if (previousResult >= 0)
            {
                SetField(630080010, previousResult);
                SetField(630080011, 0);
            }
            else
            {
                SetField(630080010, 0);
                SetField(630080011, -previousResult);
            }
        }

        SetField(630080022, GetField(630080010, null) - GetField(630080011, null) + GetField(630080012, null) + GetField(630080013, null) - GetField(630080014, null) - GetField(630080015, null) - GetField(630080017, null) + GetField(630080018, null) - GetField(630080019, null) + GetField(630080020, null) - GetField(630080021, null));

        SetField(630080024, CTMath.RoundDown(GetField(630080023, null) * 0.263));

        SetField(630080026, CTMath.RoundDown(GetField(630080025, null) * 0.263));

        SetField(630080027, GetField(630080022, null) - GetField(630080023, null) + GetField(630080024, null) + GetField(630080025, null) - GetField(630080026, null));

        if (!IsFarProcess)
        {
            UpdatePage18();
        }
    }


    public void UpdatePage18()
    {
        // Page 18 is the last block, 630085, and carries forward 630080027. It matches
        // UpdatePage17 in its factor and terms.
        SetField(630085001, WinSkattMain.Instance.BasInfo.Name);

        bool up = IsXSet(630085009);
        SetReadOnlyOnControls(up, up, 630085010, 630085011);

        if (up)
        {
            long previousResult = (long)GetField(630080027);
            if (previousResult >= 0)
            {
                SetField(630085010, previousResult);
                SetField(630085011, 0);
            }
            else
            {
                SetField(630085010, 0);
                SetField(630085011, -previousResult);
            }
        }

        SetField(630085022, GetField(630085010, null) - GetField(630085011, null) + GetField(630085012, null) + GetField(630085013, null) - GetField(630085014, null) - GetField(630085015, null) - GetField(630085017, null) + GetField(630085018, null) - GetField(630085019, null) + GetField(630085020, null) - GetField(630085021, null));
        SetField(630085024, CTMath.RoundDown(GetField(630085023, null) * 0.263));

        SetField(630085026, CTMath.RoundDown(GetField(630085025, null) * 0.263));

        // There is no further call here, so the cascade that started in SumAll ends on this page.
        SetField(630085027, GetField(630085022, null) - GetField(630085023, null) + GetField(630085024, null) + GetField(630085025, null) - GetField(630085026, null));

    }

    #endregion


    #region set start year

    /// <summary>
    /// Sets the ref argument page to the prefix of the start page, then updates the tabs from it.
    /// </summary>
    public void SetStartYear(ref long page)
    {
        // The dialog is opened only when no start year is stored. The value is then read again
        // below, because the dialog may or may not have filled it in.
        if (WinSkattMain.Instance.AppData.StartYearBJA.Length == 0)
        {
            WinSkattDialogs.StartAr.Open();
        }
        
        string dispYear = WinSkattMain.Instance.AppData.StartYearBJA;

        // If the year is still empty, 1995 is used, which is the first page.
        if (dispYear.Length == 0)
        {
            dispYear = "1995";
        }


        // Each year moves the prefix on by 5. For example, 2003 gives 630040, the block
        // UpdatePage9 works on. A year outside 1995 to 2012 matches no case, and page keeps the
        // value the caller passed in.
        switch (CoreCommonTypes.FormatString.StringToLong(dispYear))
        {
            case 1995: page = 630000; break;
            case 1996: page = 630005; break;
            case 1997: page = 630010; break;
            case 1998: page = 630015; break;
            case 1999: page = 630020; break;
            case 2000: page = 630025; break;
            case 2001: page = 630030; break;
            case 2002: page = 630035; break;
            case 2003: page = 630040; break;
            case 2004: page = 630045; break;
            case 2005: page = 630050; break;
            case 2006: page = 630055; break;
            case 2007: page = 630060; break;
            case 2008: page = 630065; break;
            case 2009: page = 630070; break;
            case 2010: page = 630075; break;
            case 2011: page = 630080; break;
            case 2012: page = 630085; break;
        }
        
        System.Windows.Controls.TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
        System.Windows.Controls.TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();

        // The root tab's content is expected to be a TabControl. If it is not, the as cast gives
        // null and the loop below fails.
        System.Windows.Controls.TabControl mainTabControl = rootTabItem.Content as System.Windows.Controls.TabControl;


        // i counts only the tabs that stay visible, so it is each tab's distance from the start
        // year.
        int i = 0;
        foreach (System.Windows.Controls.TabItem mainTabItem in mainTabControl.Items)
        {
            // Each tab's Tag must be text that parses as a number, compared with the page prefix.
            // Tabs for years before the start are collapsed.
            if (Int64.Parse(mainTabItem.Tag.ToString()) < page)
            {
                mainTabItem.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                // Tabs from the start page onward are shown again, in case an earlier, later start
                // year had collapsed them.
                if (mainTabItem.Visibility == System.Windows.Visibility.Collapsed)
                {
                    mainTabItem.Visibility = System.Windows.Visibility.Visible;
                }

                // The start tab takes focus when the current sub tab lies before the start page,
                // which means it has just been hidden. It also takes focus whenever jumpToPage is
                // set.
                if ((long.Parse(mainTabItem.Tag.ToString()) == page && long.Parse(subTabItem.Tag.ToString()) < page) || (jumpToPage && long.Parse(mainTabItem.Tag.ToString()) == page))
                {
                    mainTabItem.Focus();
                }

                // The first visible tab gets "Tax. " plus the year with spaces removed. Later tabs
                // get the year plus i. For example, with a start year of 2003, the headers run
                // "Tax. 2003", "2004", "2005", and so on, in the order of mainTabControl.Items.
                if (i == 0)
                {
                    mainTabItem.Header = "Tax. " + dispYear.Replace(" ", "");
                }
                else
                {
                    mainTabItem.Header = FormatString.LongToString(CoreCommonTypes.FormatString.StringToLong(dispYear) + i);
                }
                i++;
            }
        }

    }


    #region getValueIfOpenreport

    /// <summary>
    /// The index argument is not used. The dialog opens every time, not only when no start year is
    /// stored.
    /// </summary>
    public override void GetValueFromForm(long index)
    {
        WinSkattDialogs.StartAr.Open();
        // When the dialog is cancelled, nothing changes. Otherwise jumpToPage is set before
        // PreProcessForm runs, so a later SetStartYear moves focus to the start tab.
        if (!WinSkattDialogs.StartAr.Cancel)
        {            
            this.jumpToPage = true;
            PreProcessForm();
        }
    }
    #endregion

    #endregion
    
}
