using System;
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattMainClass;
using CoreSharedResources.Dialogs;

/// <summary>
/// Shared calculations for the K2 pages: the taxable gains in part A and the deferral amounts in
/// part C, which are pushed to linked forms.
/// </summary>
public class P_K2 : WinSkattFormWorksheet 
{
    public P_K2(long pageNo, long multNo)
        : base(pageNo, multNo)
    {
    }

    /// <summary>
    /// Recalculates the part-A sale figures; percentage fields are entered as whole numbers, for
    /// example 1000 at 50 gives 500.
    /// </summary>
    public void UpdatePage1()
    {
        if (!EmptyField(240000034))
        {
            SetReadOnlyOnControl(240000004, true, true); //om fastighetsbeteckning finns i A => ta bort datumet i A
        }
        else
        {
            SetReadOnlyOnControl(240000004, false);
        }

        SetField(240000063, GetField(240000061) + GetField(240000062));//Summa försäljningsintäkter A
        SetField(240000064, GetField(240000063) * (GetField(240000080) / 100));//Skattepliktig vinst A
        SetField(240000066, GetField(240000065) * (GetField(240000081) / 100));//Skattepliktig vinst B
        SetField(240000087, GetField(240000085) * (GetField(240000086) / 100));//Skattepliktig vinst C

        // The warning appears only when gain C is non-zero and no property designation is entered,
        // and it is shown again on every recalculation until one is entered.
        if (GetField(240000087) != 0 && GetXField(240000034)=="")//if the value is 0, don't show the user warning
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("Du måste ange samma fastighetsbeteckning vid avsnitt A på både K2 och K5/K6 för att slutligt uppskov ska beräknas");
        }

    }

    public override void SumAll()
    {
        // The old booked value is saved first so that linked forms are recalculated only when it
        // actually changes.
        double oldBookedValue = GetField(240005025);

        UpdatePage1();
        // Field 240005002 takes the largest of the three taxable gains, not their sum.
        SetField(240005002, CTMath.MaxValue(CTMath.MaxValue(GetField(240000064), GetField(240000066)), GetField(240000087)));

        //Sum.KvarTillUppfyllandeAvAktieinnehav
        double minAktieinnehav = GetField(240005007) + GetField(240005002) - GetField(240005003);
        SetField(240005008, minAktieinnehav);

        // A non-zero field 240005010 turns off the deferral calculation and clears part C.
        if (GetField(240005010) == 0)
        {
            //Don't calc uppskovsbelopp if date was used in form K5/K6
                SetReadOnlyOnControls(false, false, 240005020, 240005031, 240005032);
        
            //Sum.UppskovsbeloppAktierSomLantagits/Sum.UppskovsbeloppFastighet/ 
                if (GetField(240005020) != 0 && GetField(240005008) != 0 && (CTMath.MinValue(GetField(240005020),GetField(240005008)) < 50000) || GetField(240005021) != 0 && GetField(240005021) < 50000)
            {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Minimala uppskovsbeloppet är 50 000 kr.", "FenraRex 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false);
                    SetField(240005021, 0);//Uppskovsbelopp fastighet
                    SetField(240005025, 0);
            }
            else //Uppskovsbelopp OK
            {
                // The limit is the smaller of fields 240005020 and 240005008, for example 80 000
                // and 60 000 give 60 000.
                if (GetField(240005021) > CTMath.MinValue(GetField(240005020), GetField(240005008))) //Uppskovsbelopp mera än vad rullningslistan visar - ge användaren ett varningsmeddelande
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Maximala uppskovsbeloppet är " + CTMath.MinValue(GetField(240005020), GetField(240005008)).ToString(), "FenraRex 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false);
                    }

                // A value the user has entered is kept unless it exceeds the limit, in which case
                // it is clamped to the limit.
                if (!IsUserChangedField(240005021) || GetField(240005021) > CTMath.MinValue(GetField(240005020), GetField(240005008)))//if the value is changed by the user, we don't want to change the value. //Uppskovsbelopp fastighet
                    {
                        SetField(240005021, CTMath.MinValue(GetField(240005020), GetField(240005008)));//Uppskovsbelopp fastighet
                    }
                
                // The booked amount never goes below zero.
                SetField(240005025, CTMath.PosValue(GetField(240005020) - GetField(240005021)));//Uppskovsbelopp fastighet bokfört
            }

            //Sum.UppskovsbeloppSomBegarsVidAgandebytte
            SetField(240005033, CTMath.PosValue(GetField(240005031) - GetField(240005032)));//Uppskovsbelopp som begärs vid ändringen
        }
        else
        {
            //Nollställ alla uträknade fälten i avsnitt C (berörs av varningsmeddelande - användare ska inte ta det lätt)
            SetField(240005020, 0);//Uppskovsbelopp aktier
            SetField(240005021, 0);//Uppskovsbelopp fastighet
            SetField(240005025, 0);//Uppskovsbelopp fastighet bokfört

            SetField(240005031, 0);//Fastighet förvärvat från säljaren till begärt uppskov
            SetField(240005032, 0);//Uppskovsbelopp som utnyttjas från det ursprungliga uppskovet i fastigheten
            SetField(240005033, 0);//Uppskovsbelopp som begärs vid ändringen

            // The input fields are locked only after they are zeroed, so no stale value stays
            // behind a read-only field.
            SetReadOnlyOnControls(true, true, 240005020, 240005031, 240005032);
        }

        // Linked form 102 is recalculated only when the booked amount has changed.
        if (oldBookedValue != GetField(240005025))
        {
            SumLinkedForms(102L, 240, false);
        }
    }
}
