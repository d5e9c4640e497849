using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;


/// <summary>
/// Shared calculation for the IXTEREN pages; each page reruns SumAll after its own fields change.
/// </summary>
public class P_IXTEREN : CommonWinSkattFunctions.WinSkattFormWorksheet
{
    public P_IXTEREN(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }//class constructor

    public override void SumAll()
    {
        // Takes the first 8 characters of the fiscal-year field as the start date; a non-empty
        // value shorter than 8 is taken whole.
        string curRar = (GetXField(595000007, null).Length > 0) ? GetXField(595000007, null).Substring(0, System.Math.Min(8, GetXField(595000007, null).Length)) : "";


        //oldvalues for check if to update linked forms
        double oldKF = GetField(595000047, null);//kommunalskatt
        // Old totals are captured before any field is rewritten so the end of SumAll can tell
        // whether linked forms need refreshing.
        double oldKFAlt = GetField(595000055, null);// kostn f woi

        double old7007 = GetField(595000193, null);//7007
        double oldGrunA2020 = GetField(595000060, null);//brutto 

        //Räntefaktorer
        double ranteFaktorKF = 2.57;

        string rarSuffix = curRar;
        // Characters 2 and 3 of the start date give the two-digit year, e.g. "20120101" gives
        // "12".
        if (rarSuffix.Length > 3)
        {
            rarSuffix = rarSuffix.Substring(2, 2);//12
        }

        // Years not listed keep the default factor 2.57.
        if (rarSuffix == "08")
            ranteFaktorKF = 4.13;
        else if (rarSuffix == "09")
            ranteFaktorKF = 3.88;
        else if (rarSuffix == "10")
            ranteFaktorKF = 3.10;
        else if (rarSuffix == "11")
            ranteFaktorKF = 2.76;
        else if (rarSuffix == "12")
            ranteFaktorKF = 2.57;

        SetField(595000037, ranteFaktorKF);//ranta kommunalskatt
        SetField(595000054, ranteFaktorKF);//ranta f woi - samma med kommunalskatten

        SetStatsLaneRantaNovember(595000192);//räntefaktor statslåneränta

        // These percentage rows stay visible at zero so an empty rate is shown rather than hidden.
        SetShowZero(true, 595005071);//R8
        SetShowZero(true, 595005081);//R9
        SetShowZero(true, 595005091);//R10

        // Each amount is multiplied by its percentage row, e.g. 10000 at 25 gives 2500.
        SetField(595005002, GetField(595005001, null) * (GetField(595005070, null) / 100.0));
        SetField(595005004, GetField(595005003, null) * (GetField(595005072, null) / 100.0));
        SetField(595005006, GetField(595005005, null) * (GetField(595005071, null) / 100.0));

        SetField(595005010, SumFields(595005002, 595005004, 595005006, 595005009));

        //A. Aktiekapital för nyemission (inte fondemissionAvdrag
        SetField(595005022, (GetField(595005020, null) * (GetField(595005021, null) / 100.0)));

        //B. Årets resultat till ökning av den beskattningsbara inkomsten
        SetField(595005037, (GetField(595005026, null) * (GetField(595005080, null) / 100.0)));

        //C. Ej utnyttjade avsattningar
        SetField(595005031, (GetField(595005030, null) * (GetField(595005081, null) / 100.0)));

        //D. Ökning av värdet på korrelerande poster i kapitalförsiktningen
        SetField(595005041, (GetField(595005040, null) * (GetField(595005090, null) / 100.0)));

        //E. Grundavdrag fond. underskott gjorda 1990 eller senare
        SetField(595005043, (GetField(595005042, null) * (GetField(595005092, null) / 100.0)));

        //G. Forenklingsmetod
        SetField(595005045, (GetField(595005044, null) * (GetField(595005091, null) / 100.0)));

        SetField(595005035, SumFields(595005022, 595005037, 595005031, 595005034, 595005041, 595005043, 595005045, 595005046));

        // Dates compare as yyyymmdd numbers; a year starting before 20120101 takes its totals from
        // the R7-style rows and page 3 row 54, later years from row 10 and page 3 row 16.
        if (curRar.Length > 0 && (CoreCommonTypes.FormatString.StringToLong(curRar) < (CoreCommonTypes.FormatString.StringToLong(GetCurrentRYearStart))))
        {
            SetField(595000048, 24.26);//R13 Ränta från bokslutsdagen till beslutsdagen (gammal ränta)
            SetField(595000010, GetField(595005035, null));
            SetField(595000012, GetField(595010054, null));
        }
        else
        {
            SetField(595000048, 24.26);//R13 Ränta från bokslutsdagen till beslutsdagen (gammal ränta)
            SetField(595000010, GetField(595005010, null));//KF TISLS payments
            SetField(595000012, GetField(595010016, null));
        }

       


        //Expansionsfond
        SetField(595000019, SumFields(595000016, 595000018));

        //f Värdeökning av normalvärdet p k kapitalförs 
        SetField(595000038, (GetField(595000034, null) * GetField(595000036, null) / 100 * GetField(595000037, null) / 100));

        //Avr
        SetField(595000047, SumFields(595000010, 595000012, 595000019, 595000023, 595000025, 595000027, 595000032, 595000042, 595000044)
                        - GetField(595000038, null));

        // The percentage is turned into a factor, e.g. 24.26 becomes 0.2426.
        double ranteFaktor = GetField(595000048, null) / 100.0;//R13 Ränta från bokslutsdagen till beslutsdagen
        //ff Begränsat avdrag på negativt näringsbestämd inkomst
        SetField(595000043, GetField(595000042, null) * ranteFaktor);

        //G Orealiserad värdeökning på delägares aktier
        SetField(595000045, CoreCommonTypes.CTMath.PosValue(GetField(595000044, null)) * ranteFaktor);

        // Only a positive total earns interest; e.g. 1000 gives 242.6, rounded down at step 1 to
        // 242.
        SetField(595000049, CoreCommonTypes.CTMath.RoundDown(1, CoreCommonTypes.CTMath.PosValue(GetField(595000047, null)) * ranteFaktor));

        // Must run after the rate is written to 595000054 above, since it reads that field back.
        SetField(595000055, CoreCommonTypes.CTMath.RoundDown(100, (GetField(595000053, null) * GetField(595000054, null) / 100.0)));
        SetField(595000056, (GetField(595000055, null) * 0.15));
        SetField(595000191, (GetField(595000057, null) + (GetField(595000190, null) * 0.5)));

        //Avräkningsskatt
        SetField(595000193, CoreCommonTypes.CTMath.RoundDown(100, (GetField(595000191, null) * GetField(595000192, null) / 100.0)));
        // Reads 595000193 just written above, so these two lines must stay in this order.
        SetField(595000194, (GetField(595000193, null) * 0.30));
        
        //reko
        SetField(595000062, (GetField(595000056, null) + GetField(595000194, null)));
        SetField(595000065, GetField(595000049, null));
        SetField(595000066, GetField(595000062, null));

        SetField(595000069, (SumFields(595000065, 595000066, 595000067) - GetField(595000068, null)));

        // Linked forms are recalculated only when a compared total actually changed, which avoids
        // needless refreshes; main form 190 also watches 595000193 and 140 watches 595000060.
        switch (GetMainForm())
        {
            case 102:
            case 135:
                if ((GetField(595000047, null) != oldKF) || (GetField(595000055, null) != oldKFAlt))
                    SumLinkedForms(GetMainForm(), 595, false);
                break;
            case 190:
                if ((GetField(595000047, null) != oldKF) || (GetField(595000055, null) != oldKFAlt) || (GetField(595000193, null) != old7007))
                    SumLinkedForms(190, 595, false);
                break;
            case 140:
                if ((GetField(595000047, null) != oldKF) || (GetField(595000055, null) != oldKFAlt) || (GetField(595000060, null) != oldGrunA2020))
                    SumLinkedForms(140, 595, false);
                break;
        }
    }

    public void SetStatsLaneRantaNovember(long controlNo)
    {
        // Unlike SumAll, this reads the year from the application data, at characters 11 and 12,
        // i.e. the year part of the end date in a range string.
        string curRar = WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr;
        if (curRar.Length > 3)
        {
            curRar = curRar[11].ToString() + curRar[12];
        }          

        // Only year "12" gets a rate; other years leave the field untouched.
        if (curRar == "12")//BURS1064
            SetField(controlNo, 1.65);
    }

    public static string GetCurrentRYearStart
    {
        get
        {
            return "20120101";
        }
    }

    public void SetDates()
    {
        string endOfYearA = "";
        string beginOfYear2012 = "";
        string beginOfYear = "";
        string endOfPrevYear = "";

        string fiscalYearRange = WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr;            
        
        // Splits the fiscal-year range into start and end dates.
        CoreCommonTypes.Date.SplitDates(fiscalYearRange, ref beginOfYear, ref endOfYearA);
        endOfPrevYear = CoreCommonTypes.Date.ConvertDateToYear(beginOfYear);//eg 2011
        beginOfYear2012 = CoreCommonTypes.Date.ConvertDateToYear(endOfYearA);//eg 2012
        // Builds the two part periods, e.g. start 20110701 gives "20110701-20111231" and
        // "20120101-" plus the end date.
        endOfPrevYear = beginOfYear + "-" + endOfPrevYear + "1231";
        beginOfYear2012 += "0101-" + endOfYearA;

        if (IsBrokenRYearOnIxteren())
        {
            SetField(595005018, endOfPrevYear); //R6
            SetField(595005038, beginOfYear2012); //R7
            SetField(595010018, endOfPrevYear); //R11
            SetField(595010038, beginOfYear2012); //R12
           
        }
        // Runs after the broken-year branch, so a calendar year always leaves these rows blank.
        if (IsKalendarYear(""))
        {
            SetField(595005018, ""); //R6
            SetField(595005038, ""); //R7
            SetField(595010018, ""); //R11
            SetField(595010038, ""); //R12                

        }
    }
}
