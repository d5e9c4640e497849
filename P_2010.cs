/*
 * Holds the calculations shared by the P_2010 pages; each page subclass calls the UpdatePage
 * method for its own fields. UpdatePage3 ends by calling UpdatePage4, so the result of page three
 * flows into page four, and the result of page four flows into 350000005. SumAll recomputes
 * everything by running page two and then page three, which in turn runs page four.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CoreImportExport;
using CoreInfo;
using CorePrintEngine;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CommonWinSkattFunctions;
using WinSkattMainClass;

public class P_2010 : WinSkattFormWorksheet
{
    public P_2010(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

    public override void SumAll()
    {
        UpdatePage2();
        UpdatePage3();
    }

    public void UpdatePage2() 
    {
		Int64 Summa01 = 0;
		// Each SumFields result is cast to Int64 before use, so any fraction is truncated toward
		// zero.
		Summa01 = (Int64)SumFields(new Int64[]{350005010, 350005080, 350005011, 350005013, 350005081, 350005082, 350005014, 350005083, 350005016, 350005084, 350005085, 350005086, 350005020, 350005090, 350005091, 350005092, 350005093, 350005094, 350005023, 350005095, 350005025, 350005096, 350005024, 350005097, 350005027, 350005028});
		SetField(350005039,Summa01);
		Int64 Summa02 = 0;
		Summa02 = (Int64)SumFields(new Int64[]{350005040, 350005044, 350005062, 350005063, 350005065, 350005066, 350005067, 350005100, 350005101, 350005102, 350005103, 350005069, 350005104, 350005105, 350005074, 350005106, 350005107, 350005075, 350005108, 350005109, 350005110, 350005076, 350005073});
		SetField(350005120,Summa02);
    }

    public void UpdatePage3()
    {
        Int64 Summa01 = 0;
        // Additions minus deductions; the same value fills both 350010037 and 350010040.
        Summa01 = (Int64)SumFields(new Int64[] { 350010002, 350010003, 350010006, 350010005, 350010075, 350010077, 350010079 }) - (Int64)SumFields(new Int64[] { 350010004, 350010010, 350010070, 350010020, 350010071, 350010072, 350010073, 350010074, 350010076, 350010078, 350010080 });
        SetField(350010037, Summa01);
        SetField(350010040, Summa01);
        Int64 Summa03 = 0;
        Summa03 = Summa01 + (Int64)SumFields(new Int64[] { 350010054, 350010090, 350010093, 350010064, 350010060, 350010065 }) - (Int64)SumFields(new Int64[] { 350010057, 350010055, 350010091, 350010092, 350010061, 350010066, 350010094, 350010067 });
        // The sign decides which pair of fields receives the amount, and the other pair is emptied
        // for this page's GetMultNo(). Example: -500 writes 500 to 350010069 and 350015002, and
        // empties 350010068 and 350015001.
        if (Summa03 >= 0)
        {
            SetField(350010068, Summa03);
            SetField(350015001, Summa03);
            EmptyOneField(350015002, GetMultNo());
            EmptyOneField(350010069, GetMultNo());
        }
        else
        {
            SetField(350010069, CTMath.AbsValue(Summa03));
            SetField(350015002, CTMath.AbsValue(Summa03));
            EmptyOneField(350015001, GetMultNo());
            EmptyOneField(350010068, GetMultNo());
        }
        // Page four is recomputed only after its first two inputs have been set above.
        UpdatePage4();
    }

    public void UpdatePage4()
    {
        Int64 Summa02 = 0;
        Int64 Summa01 = 0;
        Summa01 = (Int64)SumFields(new Int64[] { 350015001, 350015009, 350015060, 350015010, 350015063, 350015064, 350015065, 350015005, 350015012, 350015066, 350015014, 350015020, 350015021, 350015030, 350015017, 350015016, 350015067, 350015035 })
            ;
        Summa02 = Summa01 - (Int64)SumFields(new Int64[] { 350015002, 350015061, 350015006, 350015007, 350015062, 350015008, 350015011, 350015015, 350015013, 350015019, 350015022, 350015031, 350015018, 350015033, 350015068, 350015034 });
        // Example: additions of 800 against deductions of 1000 give -200, so 350015037 = 200. In
        // that case 350000005 is set to 0 with SetShowZero applied, and 350015036 is emptied.
        if (Summa02 >= 0)
        {
            SetField(350015036, Summa02);
            SetField(350000005, GetField(350015036));
            EmptyOneField(350015037, GetMultNo());
        }
        else
        {
            SetField(350015037, CTMath.AbsValue(Summa02));
            SetField(350000005, 0);
            SetShowZero(true, new Int64[] { 350000005 });
            EmptyOneField(350015036, GetMultNo());
        }
    }
}
