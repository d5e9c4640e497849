/*
 * Calculates both pages of form 207. The shared base class P_K10A holds the two page calculations,
 * and SumAll runs page 1 before page 2. That order matters because page 2 reads the page 1 results
 * 207000013 and 207000024. P_K10A_1 and P_K10A_2 are the page classes: each refreshes its own page
 * on opening, reruns both pages when one of its inputs changes, and enables links into form 102
 * only when 102 is the main form. Each page calculation compares key results before and after, and
 * asks form 102 to recalculate only when one of them changed.
 */
using WinSkattMainClass;
using CoreSharedResources;
using WinSkattInfo;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CommonWinSkattFunctions;

public class P_K10A : WinSkattFormWorksheet
{
    public P_K10A(long pageNo, long multNo)
        : base(pageNo, multNo)
    { }

    public override void SumAll()
    {
        UpdatePage1();
        UpdatePage2();        
    }

    public void UpdatePage1() 
    {
        double OldSakAterforingSparande = GetField(207000022);
        double OldPeriodiseringOverFyraAr = GetField(207000033);

        // Example: 207000006 = 100 000 gives 207000010 of about 2 650; with 207000015 = 50 000,
        // 207000011 = 51 325 and 207000012 is about 53 975.
        SetField(207000010, GetField(207000006) * 0.026500000000000003);

        SetField(207000011, (GetField(207000015) * 1.0265));        

        SetField(207000012, (GetField(207000010) + GetField(207000011)));

        // When box 016 has no X, 013 is 012 reduced by the ratio 905/907 (905 = 1 and 907 = 4 keep
        // three quarters), or all of 012 when 907 is zero. An X makes it 0. Since 014 takes the
        // rest, 013 + 014 equals 012.
        if (!IsXSet(207000016))
        {
            if (GetField(207000907) != 0)
            {
                SetField(207000013, (GetField(207000012) * (1 - (GetField(207000905) / GetField(207000907)))));
            }
            else
            {
                SetField(207000013, (GetField(207000012)));
            }
        }
        else
        {
            SetField(207000013, 0);
        }

        SetField(207000014, GetField(207000012) - GetField(207000013));

        SetField(207000021, GetField(207000014));

        // When 20 and 21 are equal, or sum to zero, fields 22 and 23 are both cleared.
        if ((GetField(207000020) + GetField(207000021)) == 0 || GetField(207000020) == GetField(207000021))
        {
            SetField(207000022, 0);
            SetField(207000023, 0);
        }
        else if (GetField(207000020) > GetField(207000021))
        {
            // When 020 exceeds 021, the difference goes to 022, capped at 4 914 000 through
            // CTMath.MinValue. When 021 is larger, the size of the shortfall goes to 023. Only one
            // of the pair is ever nonzero.
            SetField(207000022, CTMath.MinValue(4914000, (GetField(207000020) - GetField(207000021))));
            SetField(207000023, 0);
        }
        else if (GetField(207000020) < GetField(207000021))
        {
            SetField(207000023, CTMath.AbsNegValue(GetField(207000020) - GetField(207000021)));
            SetField(207000022, 0);
        }

        // 024 becomes the 905/907 share of 023 only when 907 exceeds 905, and is then zeroed
        // unless box 016 has an X. With the X set and 907 not above 905, 024 keeps its previous
        // value.
        if (GetField(207000907) > GetField(207000905))
        {
            SetField(207000024, (GetField(207000023) * (1 - (GetField(207000905) / GetField(207000907)))));
        }

        if (!IsXSet(207000016))
        {
            SetField(207000024, 0);
        }

        SetField(207000025, CTMath.PosValue(GetField(207000023) - GetField(207000024)));


        SetField(207000030, GetField(207000020));
        SetField(207000031, GetField(207000022));
        SetField(207000032, CTMath.PosValue(GetField(207000030) - GetField(207000031)));

        // 040 is two thirds of the smaller of 014 and 032, 041 is the part of 032 above 014, and
        // 033 is their sum. Example: 014 = 60 000 and 032 = 90 000 give 40 000 + 30 000 = 70 000.
        if (GetField(207000014) > GetField(207000032))
        {
            SetField(207000040, (GetField(207000032) * 2 / 3));
        }
        else
        {
            SetField(207000040, (GetField(207000014) * 2 / 3));
        }

        SetField(207000041, CTMath.MaxValue(0, (GetField(207000032) - GetField(207000014))));

        SetField(207000033, (GetField(207000040) + GetField(207000041)));

        // Form 102 is recalculated only when 022 or 033 differs from its value at entry.
        if (OldSakAterforingSparande != GetField(207000022) || OldPeriodiseringOverFyraAr != GetField(207000033))
        {
            SumLinkedForms(102, 207);
        }
    }

    public void UpdatePage2() 
    {
        double OldIntakt = GetField(207005013);
        double OldLagstaAterforingSpararende = GetField(207005024);
        double OldSakAterforingPeriodiseringOverFyraAr = GetField(207005042);

        // 011 is derived only when 006 is nonzero. If 907 is set, 011 is 006's 905/907 share and
        // is locked. Otherwise the user's value stays editable, defaults to 006 when zero, and is
        // capped at 006. When 006 is zero, 011 is left alone.
        if (GetField(207000006) != 0)
        {
            if (GetField(207000907) != 0)
            {
                SetField(207005011, (GetField(207000006) * (1 - (GetField(207000905) / GetField(207000907)))));
                SetReadOnlyOnControls(true, true, new long[] { 207005011 });
            }
            else
            {
                if ((GetField(207005011) == 0))
                {
                    SetField(207005011, (GetField(207000006)));
                }
                SetField(207005011, CTMath.MinValue(GetField(207000006), GetField(207005011)));
                SetReadOnlyOnControls(false, false, new long[] { 207005011 });
            }
        }

        // The difference 010 − 011 is split: a positive result goes into 012, a negative result's
        // size goes into 013, and zero clears both. Example: 80 000 − 100 000 puts 20 000 in 013.
        double LocalGrundForSarskAvdrag = GetField(207005010) - GetField(207005011);
        if (LocalGrundForSarskAvdrag > 0)
        {
            SetField(207005012, LocalGrundForSarskAvdrag);
            SetField(207005013, 0);
        }
        else if ((LocalGrundForSarskAvdrag < 0))
        {
            SetField(207005012, 0);
            SetField(207005013, CTMath.AbsValue(LocalGrundForSarskAvdrag));
        }
        else if ((LocalGrundForSarskAvdrag == 0))
        {
            SetField(207005012, 0);
            SetField(207005013, 0);
        } 


        SetField(207005020, GetField(207005010));
        SetField(207005021, GetField(207005011));
        // The X on 207000016 decides which page 1 result feeds page 2. With the X, 207000024 goes
        // into 022; without it, 207000013 goes into 023. The other field is zeroed.
        if (!IsXSet(207000016))
        {
            SetField(207005022, 0);
            SetField(207005023, GetField(207000013));
        }
        else
        {
            SetField(207005022, GetField(207000024));
            SetField(207005023, 0);
        }
        double TempGrundForUttagAvLagstaAvsattning = CTMath.PosValue(GetField(207005020) - GetField(207005021) - GetField(207005022) - GetField(207005023));

        // The base is capped by what remains of 54 600 × 100 after 025. Example: a base of 100 000
        // with 025 = 5 400 000 leaves 60 000.
        double localMaxLagstaAvsattningAnskaffningsutgifter = 54600 * 100;
        SetField(207005024, CTMath.PosValue(CTMath.MinValue(TempGrundForUttagAvLagstaAvsattning, (localMaxLagstaAvsattningAnskaffningsutgifter - GetField(207005025))))); //(ger) Lägsta utgiftsavsättning enligt 29 kap. 4 och 6 §§ IL


        SetField(207005030, GetField(207005012));
        SetField(207005031, GetField(207005024));
        SetField(207005032, CTMath.PosValue(GetField(207005030) - GetField(207005031)));

        SetField(207005041, CTMath.PosValue(GetField(207005032) - GetField(207005022) - GetField(207005023)));

        // A nonzero 013 zeroes 040 and 042. Otherwise 040 is two thirds of 022 plus two thirds of
        // 023, and 042 adds 041 to it.
        if (GetField(207005013) != 0)
        {
            SetField(207005040, 0);
            SetField(207005042, 0);
        }
        else
        {
            SetField(207005040, (GetField(207005022) * 2 / 3) + GetField(207005023) * 2 / 3);
            SetField(207005042, (GetField(207005040) + GetField(207005041)));
        }

        // Form 102 is recalculated only when one of the three values saved at entry has changed.
        if (OldIntakt != GetField(207005013) || OldLagstaAterforingSpararende != GetField(207005024) || OldSakAterforingPeriodiseringOverFyraAr != GetField(207005042))
        {
            SumLinkedForms(102, 207);
        }            
    }  
} 

namespace Forms
{
    //207.001 P_K10A K10: BIL I HANDELSBOLAG, AVYTTRAD NÄRINGSFASTIGHET,NÄRINGSBOSTAD ELLER BOSTADSBASERAT FÖRETAGSKAPITAL
    public class P_K10A_1 : P_K10A
    {
        public P_K10A_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        /// <summary>
        /// On opening, page 1 runs only UpdatePage1. The links, with texts "22" and "50", are
        /// enabled only when GetMainForm returns 102.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            UpdatePage1();

            if (GetMainForm() == 102)
            {
                EnableControls(true, 207000900, 207000901);
                SetHyperlinkText(207000900, "22");
                SetHyperlinkText(207000901, "50");
            }
            else
            {
                EnableControls(false, 207000900, 207000901);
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

            // 207000005 is checked with CheckPersonNumber. The other listed inputs rerun SumAll,
            // which recalculates both pages.
            switch (controlNo)
            {
                case 207000005: CheckPersonNumber(controlNo, 0); break;
                case 207000006:
                case 207000010:
                case 207000011:
                case 207000015:
                case 207000016:
                case 207000020:
                case 207000021:
                case 207000024:
                case 207000030:
                case 207000031:
                case 207000905:
                case 207000907:
                    SumAll();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Each link opens form 102 at the field converted from a control number: 900 goes to
            // 102000029 and 901 to 102000040.
            if (controlNo == 207000900 || controlNo == 207000901)
            {
                long localControlNo = 0;
                if (controlNo == 207000900)
                { localControlNo = 102000029; }
                else
                { localControlNo = 102000040; }

                WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(localControlNo), 1);
            }

            return 0;
        }
    }

    //207.002 P_K10A K10: BIL I HANDELSBOLAG, AVYTTRAD NÄRINGSFASTIGHET,NÄRINGSBOSTAD ELLER BOSTADSBASERAT FÖRETAGSKAPITAL
    public class P_K10A_2 : P_K10A
    {
        public P_K10A_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Fills 005 with BasInfo.PersonNo and locks 021, which UpdatePage2 always copies from
            // 011. Then only page 2 is recalculated.
            SetField(207005005, WinSkattMain.Instance.BasInfo.PersonNo);

            SetReadOnlyOnControls(true, true, new long[] { 207005021 });

            UpdatePage2();

            if (GetMainForm() == 102)
            {
                EnableControls(true, 207005900, 207005901, 207005902);
                SetHyperlinkText(207005900, "83");
                SetHyperlinkText(207005901, "22");
                SetHyperlinkText(207005902, "54");
            }
            else
            {
                EnableControls(false, 207005900, 207005901, 207005902);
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

            // Each listed field reruns SumAll, so page 1 is refreshed before page 2 reads its
            // results.
            switch (controlNo)
            {
                case 207005010: //(Use) Grund för särskild avdragsmetod
                case 207005011: //(de&uk) Andel av anskaffningsutgift eller förvärvskostnad som hänför sig till privatbostad
                case 207005020: //(Use) Periodiseringsfond maximalt
                case 207005021: //(Use) Periodiseringsfond
                case 207005022: //(Use) Lägsta/minskad utgiftsavsättning gäller kommanditdel
                case 207005023: //(Use) Lägsta/minskad utgiftsavsättning gäller komplementärdel
                case 207005025: //(Use) Minskad avsättning gäller kommanditandelar
                case 207005030: //(Use) Justerade anskaffningsutgifter
                case 207005040: //(.de) Avyttrad bil i handelsbolag - Återföring till beskattningsinkomsten  uneg.del
                case 207005041: //(.de) Avyttrad bil i handelsbolag - Återföring till beskattningsinkomsten obeg.del
                    SumAll();
                    break;
            }
            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Link mapping: 900 goes to 102000064, 901 to 102000029, and 902 to 102000042, each
            // opened in form 102.
            if (controlNo == 207005900 || controlNo == 207005901 || controlNo == 207005902)
            {
                long localControlNo = 0;
                if (controlNo == 207005900)
                { localControlNo = 102000064; }
                else if (controlNo == 207005901)
                { localControlNo = 102000029; }
                else
                { localControlNo = 102000042; }

                WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(localControlNo), 1);
            }

            return 0;
        }
    }
}
