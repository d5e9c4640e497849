/*
 * Holds the calculations shared by both P_NEA pages. UpdatePage1 locks or unlocks two deduction
 * fields according to linked form 187 instances, pulls sums from linked form 647 instances and
 * from linked depreciation attachments into read-only fields, derives the page 1 totals and then
 * calls UpdatePage2. UpdatePage2 starts from 188000120, applies a percentage and writes the final
 * amount to two fields. SumAll runs both pages in order. GoToHyperLink resolves a link label to a
 * form and shows the instance linked to this one, an existing instance, or the first free one.
 */
using CoreCommonTypes;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreUtilities;
using CoreWarningManager;
using WinSkattMainClass;

public class P_NEA : WinSkattFormWorksheet
{
    public P_NEA(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    public override void SumAll()
    {
        // Page 1 runs first because UpdatePage2 starts from 188000120, which UpdatePage1 writes.
        UpdatePage1();
        UpdatePage2();
    }

    public void GetValuesFromBNE()
    {
        double sumaKod1410 = 0;
        double sumaKod1411 = 0;
        double sumaKod1412 = 0;
        double sumaKod1416 = 0;
        double sumaKod1421 = 0;
        double sumaKod1424 = 0;
        double sumaKod1430 = 0;
        double sumaKod1432 = 0;
        bool isLinkedToBNE = false;

        // Every instance of form 647 is visited, but only those linked to this form 188 instance
        // are added, so several linked instances are summed together; the loop ends when
        // GetNextMultNoInForm returns 0.
        for (var f = GetFirstMultNoInForm(647); f != 0; f = GetNextMultNoInForm(647, f))
        {
            if (FormModel.IsLinkedTo(647, f, 188, GetMultNo()))
            {
                isLinkedToBNE = true;
                //Kod1410+Kod1411+Kod1412+Kod1416+Kod1421+Kod1424+Kod1430+Kod1432
                sumaKod1410 += GetField(647000018, f);
                sumaKod1411 += GetField(647000025, f);
                sumaKod1412 += GetField(647000035, f);
                sumaKod1416 += GetField(647000045, f);
                sumaKod1421 += GetField(647000069, f);
                sumaKod1424 += GetField(647000097, f);
                sumaKod1430 += GetField(647000108, f);
                sumaKod1432 += GetField(647000114, f);
            }
        }

        // With at least one link, the eight fields are locked and overwritten by the sums, even
        // when a sum is 0; with no link they are unlocked and keep what the user entered.
        if (isLinkedToBNE)
        {
            SetReadOnlyOnControls(true, true,
                188000050,
                188000051,
                188000052,
                188000053,
                188000060,
                188000061,
                188000062, 
                188000063    
                );
            SetField(188000050, sumaKod1410);
            SetField(188000051, sumaKod1411);
            SetField(188000052, sumaKod1412);
            SetField(188000053, sumaKod1416);
            SetField(188000060, sumaKod1421);
            SetField(188000061, sumaKod1424);
            SetField(188000062, sumaKod1430);
            SetField(188000063, sumaKod1432);
        }
        else
            SetReadOnlyOnControls(false, false,
               188000050,
               188000051,
               188000052,
               188000053,
               188000060,
               188000061,
               188000062,
               188000063
               );
    }

    public void GetValuesFromAvskrivningBilagor()
    {
        bool isLinked1233 = false;
        bool isLinked1150 = false;
        bool isLinked1110R = false;
        bool isLinked1110J = false;
        bool isLinked1212 = false;
        bool isLinked1110T = false;
        double sumaHFasta = 0;
        double sumaHIB = 0;
        double sumaHyresratter = 0;
        double sumaHKoncerner = 0;

        // The attachments are read only while 188000027 is marked; otherwise all four target
        // fields are unlocked and left as they are.
        if (IsXSet(188000027))
        {
            for (var f = GetFirstMultNoInForm(330); f != 0; f = GetNextMultNoInForm(330, f))
            {
                if (FormModel.IsLinkedTo(330, f, 188, GetMultNo()))
                {
                    isLinked1233 = true;
                    sumaHFasta += GetField(330000172, f);
                    sumaHIB += GetField(330000174, f);
                }
            }
            for (var f = GetFirstMultNoInForm(525); f != 0; f = GetNextMultNoInForm(525, f))
            {
                if (FormModel.IsLinkedTo(525, f, 188, GetMultNo()))
                {
                    isLinked1150 = true;
                    // Form 525 adds two fields to each sum, so one linked instance holding 100 and
                    // 50 in the first pair adds 150 to sumaHFasta.
                    sumaHFasta += GetField(525000325, f) + GetField(525005223, f)/*ny*/;
                    sumaHIB += GetField(525000326, f) + GetField(525005224, f)/*ny*/;
                }
            }
            for (var f = GetFirstMultNoInForm(515); f != 0; f = GetNextMultNoInForm(515, f))
            {
                if (FormModel.IsLinkedTo(515, f, 188, GetMultNo()))
                {
                    isLinked1110R = true;
                    sumaHFasta += GetField(515000172, f);
                    sumaHIB += GetField(515000174, f);
                }
            }
            for (var f = GetFirstMultNoInForm(510); f != 0; f = GetNextMultNoInForm(510, f))
            {
                if (FormModel.IsLinkedTo(510, f, 188, GetMultNo()))
                {
                    isLinked1110J = true;
                    sumaHFasta += GetField(510000173, f);
                    sumaHIB += GetField(510000174, f);
                }
            }
            for (var f = GetFirstMultNoInForm(505); f != 0; f = GetNextMultNoInForm(505, f))
            {
                if (FormModel.IsLinkedTo(505, f, 188, GetMultNo()))
                {
                    isLinked1212 = true;
                    sumaHFasta += GetField(505000145, f);
                    sumaHIB += GetField(505000146, f);
                }
            }
            for (var f = GetFirstMultNoInForm(526); f != 0; f = GetNextMultNoInForm(526, f))
            {
                if (FormModel.IsLinkedTo(526, f, 188, GetMultNo()))
                {
                    isLinked1110T = true;
                    sumaHyresratter += GetField(526000104, f);
                    sumaHKoncerner += GetField(526000114, f);
                }
            }
            // Form 526 feeds its own pair of fields, apart from the other five attachments, so
            // each pair is locked only by its own links.
            if (isLinked1110T)
            {
                SetReadOnlyOnControls(true, true,
                188000111, //H9-H12 Avdrag för koncernbidrag mm
                188000033 //Ö9-Ö12
                );
                SetField(188000111, sumaHKoncerner);
                SetField(188000033, sumaHyresratter);
            }
            if (isLinked1233 || isLinked1150 || isLinked1110R || isLinked1110J || isLinked1212)
            {
                SetReadOnlyOnControls(true, true,
                   188000110, //H5-H8 Investeringsavdrag
                   188000031  //Ö5-Ö8
                );
                SetField(188000110, sumaHFasta);
                SetField(188000031, sumaHIB);
            }
        }
        else
            SetReadOnlyOnControls(false, false,
                188000110,
                188000031,
                188000111,
                188000033
                );

        // These unlocks also run when 188000027 is marked but nothing relevant is linked, so
        // fields locked on an earlier pass while a link existed become editable again.
        if (!isLinked1110T)
            SetReadOnlyOnControls(false, false,
                188000033,
                188000111
                );

        if (!isLinked1233 && !isLinked1150 && !isLinked1110R && !isLinked1110J && !isLinked1212)
            SetReadOnlyOnControls(false, false,
            188000110,
            188000031
            );
    }

    public void GoToHyperLink(string text, long controlNo)
    {
        // multNo starts at the first free multiple number, which is what gets shown when the
        // target form does not exist yet or is a main form.
        long formNo = GetFormNoFromHyperlinkText(text);
        long multNo = GetFirstFreeMultNoInForm(formNo);
        var thisForm = FormModel.GetForm(FormNo, MultNo);
        bool formExists = FormExist(formNo);
        if (formExists && !ApplicationInfo.FormInfo.IsMainForm(formNo))
        {
            // A target instance already linked to this form wins; otherwise, for a form that
            // allows multiple instances, a first free number above 1 is replaced by the first
            // existing multiple number.
            if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
            {
                multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
            }
            else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
                multNo = GetFirstMultNoInForm(formNo);
        }
        // controlNo is converted with MainForm.ControlNoToFieldNo before being passed to ShowForm
        // along with the chosen multiple number.
        WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    public void UpdatePage1()
    {
        // For each form 187 instance this one links to, an X in 187000025 unlocks 188000080 and
        // 188000090; without it they are locked and set to 0, and with several linked instances
        // the last one visited decides.
        for (var f = GetFirstMultNoInForm(187); f != 0; f = GetNextMultNoInForm(187, f))
        {
            if (FormModel.IsLinkedTo(188, GetMultNo(), 187, f))
            {
                if (GetXField(187000025, f) == "X")
                {
                    SetReadOnlyOnControls(false, false, 188000080, 188000090);
                }
                else
                {
                    SetReadOnlyOnControls(true, true, 188000080, 188000090);
                    SetField(188000080, 0);
                    SetField(188000090, 0);
                }
            }
        }
        // Linked values are pulled in before the sums below so the totals include them.
        GetValuesFromBNE();
        GetValuesFromAvskrivningBilagor();

        double sumKod140x = SumFields(188000030, 188000031, 188000032, 188000033, 188000034, 188000040, 188000041, 188000042, 188000043);
        SetField(188000044, sumKod140x);

        double sumaKod141x = SumFields(188000050, 188000051, 188000052, 188000053);
        double sumaKod142x = SumFields(188000060, 188000061, 188000062, 188000063);
        // Example: 141x fields summing to 500 and 142x fields to 200 give 300 in 188000064; with
        // 50 in 188000110 and 20 in 188000111, 188000120 becomes 230.
        double sumaStandard = sumaKod141x - sumaKod142x;
        SetField(188000064, sumaStandard);

        double sumaAllaAvdrag = SumFields(188000080, 188000090, 188000100, 188000101, 188000102, 188000103);

        // When 188000069 is marked, 188000070 is locked and set so that 188000104 equals the 140x
        // total: with 1000 there and 300 in deductions, 188000070 gets 700 and 188000104 gets 700
        // + 300 = 1000.
        if (IsXSet(188000069))
        {

            SetReadOnlyOnControl(188000070, true, true);
            SetField(188000070, sumKod140x - sumaAllaAvdrag);
        }
        else
            SetReadOnlyOnControl(188000070, false);


        SetField(188000104, GetField(188000070) + sumaAllaAvdrag);
        SetField(188000120, sumaStandard - (GetField(188000110) + GetField(188000111)));

        // Page 2 starts from 188000120, so it is recomputed after every page 1 update.
        UpdatePage2();
    }

    public void UpdatePage2()
    {
        SetField(188005010, GetField(188000120));

        #region Fgåendemoms

        // Example: 1000 + 200 - 100 + 0 - 50 gives 1050 in 188005015.
        SetField(188005015, GetField(188005010) + GetField(188005011) - GetField(188005012) + GetField(188005013) - GetField(188005014));

        // A zero rate is applied only when show-zero is on for 188005019; otherwise 188005016 and
        // 188005020 keep their previous values.
        if ((GetField(188005019) != 0) || (IsShowZero(188005019)))
        {
            if (GetField(188005015) >= 0)
            {
                // A non-negative base fills 188005020 using the rate as a fraction, for example
                // rate 25 gives a factor of 0.25, and clears 188005016; a negative base below does
                // the reverse.
                ConstMultiply(188005020, 188005015, (GetField(188005019) / 100));
                SetField(188005016, 0);
            }
        } 

        if ((GetField(188005019) != 0) || (IsShowZero(188005019)))
        {
            if (GetField(188005015) < 0)
            {
                SetField(188005016, CTMath.AbsNegValue(GetField(188005015)) * (GetField(188005019) / 100));
                SetField(188005020, 0);
            }
        }
        #endregion

        // The same total feeds both 188005030 and 188005031, through CTMath.PosValue and
        // CTMath.AbsNegValue respectively.
        double beloppRuta31 = GetField(188005015) - GetField(188005020) + GetField(188005016) + GetField(188005021) - GetField(188005022) + GetField(188005023);
        SetField(188005030, CTMath.PosValue(beloppRuta31));
        SetField(188005031, CTMath.AbsNegValue(beloppRuta31));

    }

}
