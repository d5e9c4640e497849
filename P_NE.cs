/*
 * Calculates the two pages of form 187. Page 1 holds totals and a balance check; page 2 is a chain
 * of result fields that are derived, capped, split by sign and turned into a status text. Amounts
 * come from linked instances of forms 185, 188, 189, 330, 505, 510, 515, 525, 526, 647, 650 and
 * 730. Most fields fed this way become read-only, and those without a linked source are made
 * editable again. SumAll runs UpdatePage1, which ends by calling UpdatePage2; UpdatePage2
 * re-imports, walks its chain in a fixed order and then recalculates forms 102, 660, 730 and 650
 * when key outputs changed. State passed between the steps lives in the fields, the BRE link flag
 * and the min/max bounds for 187005061.
 */
using System;

using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreSharedResources.Dialogs;

using CoreMainForm;
using CoreFormModel;
using CoreTableModel;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Win32;


/// <summary>
/// Every field id used here starts with the number of the form it belongs to: 187 for this
/// worksheet, and 185, 188, 330 and so on for the forms it reads.
/// </summary>
public class P_NE : WinSkattFormWorksheet 
{
    /// <summary>
    /// Set true by GetValuesFromBRE when form 185 is linked. Each call first resets it to false, so
    /// it reflects the current link state.
    /// </summary>
    private bool BREIsConnected = false;
    /// <summary>
    /// Bounds for 187005061, written by GetValuesFromBRE. Max is 185000085 and min is
    /// CTMath.PosValue of 085 minus the 081–085 difference. With no linked form 185 both are
    /// rebuilt from zero inputs. UpdatePage2 later resets 061 to min.
    /// </summary>
    public double minMinskningExpMedel, maxMinskningExpMedel;

    public P_NE(long pageNo, long multNo) : base(pageNo, multNo)
    {
    }

    //-------------------------------------------------------------------------------

    public override void SumAll()

    {
        // UpdatePage1 already ends by calling UpdatePage2, so each SumAll runs page 2 twice; the
        // second run sees page 1's final totals.
        UpdatePage1();
        UpdatePage2();
    }

    //-------------------------------------------------------------------------------

    public void GetValuesFromBRE()
    {
        double aMinusExpFlyttW = 0;
        double aExpeditionsAvgT = 0;
        double aOmkostMedelsatsV = 0;
        double aEGrMedelstalV = 0;
        long aMultNo;

        double aDiffOmkMed = 0;

        // Cleared before anything else, so a missing or unlinked form 185 leaves IsConnected false
        // when UpdatePage2 applies its caps.
        IsConnected = false;
        // Only the first instance of form 185 is read. If there is none (0), read-only states are
        // left as they are, and only 904/905 and the bounds are reset below.
        aMultNo = GetFirstMultNoInForm(185);

        if (aMultNo != 0)
        {
            if (FormModel.IsLinkedTo(185, aMultNo, 187, 1))//BRE kopplad till N2
            {
                IsConnected = true;
                aMinusExpFlyttW += GetField(185000053, aMultNo);
                aExpeditionsAvgT += GetField(185000054, aMultNo);

                aOmkostMedelsatsV = GetField(185000081, aMultNo);
                aEGrMedelstalV = GetField(185000085, aMultNo);
                // Difference between 185000081 and 185000085 passed through CTMath.PosValue. For
                // example, 120000 and 80000 give 40000. It feeds both the bounds for 061 and the
                // hidden field 905.
                aDiffOmkMed = CTMath.PosValue(GetField(185000081, aMultNo) - GetField(185000085, aMultNo));

                SetField(187005041, aExpeditionsAvgT);

                // When the newly-started mark 185000092 is set, the three copied amounts are
                // zeroed instead of being taken from form 185.
                if (IsXSet(185000092, aMultNo)) //Nystartat
                {
                    SetField(187005100, 0);
                    SetField(187005101, 0);
                    SetField(187005102, 0);

                }
                else
                {
                    SetField(187005100, GetField(185000016, aMultNo));
                    SetField(187005101, GetField(185000034, aMultNo));
                    SetField(187005102, GetField(185000056, aMultNo));
                }

                // 187005103 is zeroed if either 185000076 or 185000092 is marked, and copied from
                // 185000074 otherwise.
                if (IsXSet(185000076, aMultNo) || IsXSet(185000092, aMultNo)) //Nystartat ellet avsl
                {
                    SetField(187005103, 0);
                }
                else
                {
                    SetField(187005103, GetField(185000074, aMultNo));
                }

                //Gör de ej redigerbara
                SetReadOnlyOnControls(true, true, new long[] { 187005041, 187005100, 187005101, 187005102, 187005103 });

                //Enables the ConnectedToBREField
                if (GetField(185000081, aMultNo) > 0)
                {
                    // 187005061 is editable only while 185000081 is positive. The checks below can
                    // lock it again.
                    SetReadOnlyOnControl(187005061, false);
                }
                else
                {
                    SetReadOnlyOnControl(187005061, true, true);
                }

                // The bounds and the clamping of 061 apply only to forms that are not newly
                // started.
                if (!IsXSet(185000092, aMultNo))
                {
                    if (aDiffOmkMed == 0)
                    {
                        // No difference means there is no room to adjust, so 061 is locked.
                        SetReadOnlyOnControl(187005061, true, true);
                    }
                    // Continuing the example (081 = 120000, 085 = 80000, difference 40000): min
                    // comes from 80000 − 40000 = 40000, and max is 80000.
                    minMinskningExpMedel = CTMath.PosValue(aEGrMedelstalV - aDiffOmkMed);
                    maxMinskningExpMedel = aEGrMedelstalV;

                    // A value above max is always pulled down to min. A value below min is raised
                    // only when the user has not edited it.
                    if ((!IsUserChangedField(187005061) && GetField(187005061) < minMinskningExpMedel) || GetField(187005061) > maxMinskningExpMedel)
                    {
                        SetField(187005061, minMinskningExpMedel);
                        SetUserChangedField(187005061, false);
                    }

                    // om använd ny metod, tvinga belopp att följa framräknat värde i enlighet med ny definition av minminskning
                    if (GetField(187005061) <= minMinskningExpMedel)
                    {
                        // Because this runs after the check above, any value at or below min ends
                        // at min and loses its user-changed mark, edited or not. Afterwards 061
                        // lies between min and max whenever min <= max.
                        SetField(187005061, minMinskningExpMedel);
                        SetUserChangedField(187005061, false);
                    }
                }
                else
                {
                    // For a newly-started form 185, 061 stays editable and is not clamped here.
                    SetReadOnlyOnControl(187005061, false);// De ska ej vara ReadOnlyOnControl vid nystartat
                }

            }
            else //Ej kopplad
            {
                // With form 185 present but not linked, the five imported fields are handed back
                // to the user, keeping their current values.
                SetReadOnlyOnControls(false, false, new long[] { 187005041, 187005100, 187005101, 187005102, 187005103 });

            }


        }

        // Recomputed on every path. Without a linked form 185 both inputs are 0, so these match
        // the unconnected case used by UpdatePage2.
        minMinskningExpMedel = CTMath.PosValue(aEGrMedelstalV - aDiffOmkMed);
        maxMinskningExpMedel = aEGrMedelstalV;

        // Hidden carriers for UpdatePage2: 904 caps 187005040 and 905 caps 187005060. Both are 0
        // when form 185 is missing or unlinked.
        SetField(187005904, aMinusExpFlyttW);   //sen fråg 60
        SetField(187005905, aDiffOmkMed); // sen fråg 50

    }

    /// <summary>
    /// Imports 187005062 from the first instance of form 650 only when that instance is linked to
    /// this form and its mark 650000142 is set. In every other case 062 is made editable and keeps
    /// its value.
    /// </summary>
    public void GetValuesFromBPN()
    {
        long aMultNo = GetFirstMultNoInForm(650);
        if (aMultNo != 0)
        {
            if (FormModel.IsLinkedTo(650, aMultNo, 187, 1))//bpn kopplad till ne
            {
                if (IsXSet(650000142, aMultNo))//visa tjänstepension ?
                {
                    SetField(187005062, GetField(650000139, aMultNo));
                    SetReadOnlyOnControl(187005062, true, true);
                }
                else
                {
                    SetReadOnlyOnControl(187005062, false);
                }
            }
            else //u kopplad
            {
                SetReadOnlyOnControl(187005062, false);

            }

        }
        else //u kopplad
        {
            SetReadOnlyOnControl(187005062, false);
        }


    }

    /// <summary>
    /// Takes the shared amounts 188005030 and 188005031 from linked form 188 and adds the
    /// sign-split parts of 187005020. UpdatePage2 writes 020 just before calling this.
    /// </summary>
    public void GetValuesFromNEAForms()
    {
        double aGemensam = 0,
        aInte             = 0;

        aGemensam += GetLinkValue(187, 188, 188005030);
        aInte += GetLinkValue(187, 188, 188005031);

        // The CTMath.PosValue share of 020 goes into 021 and the AbsNegValue share into 022. 023
        // later adds 021 and subtracts 022.
        SetField(187005021, aGemensam + CTMath.PosValue(GetField(187005020)));
        SetField(187005022, aInte + CTMath.AbsNegValue(GetField(187005020)));

    }

    /// <summary>
    /// Sums eight fields over every instance of form 647 linked to this form. Instances are walked
    /// one at a time with GetFirst/GetNextMultNoInForm until 0.
    /// </summary>
    public void GetValuesFromBNE()
    {
        bool aGate = false;

        double aDummy = 0,
            aUnderlSTrSjukpSlutSkatt= 0,
            aUnderlSTrRatePensA= 0,
            aUnderlStlSlutS= 0,
            aUnderlStlSjukpS= 0,
            aUnderlStlRatepensS= 0,
            aUnderlStlNext= 0,
            aUnderlStlSjukpNext= 0;


        long aMultNo = GetFirstMultNoInForm(647);
        //Kan ej summera FALT i alla sidor. Beräknar en i taget.
        while (aMultNo != 0)
        {

            if (FormModel.IsLinkedTo(647, aMultNo, 187, 1))//BNE2 kopplad till ne
            {

                // Set if even one instance is linked. This decides whether the eight targets are
                // imported and locked, or unlocked.
                aGate = true;

                aDummy            += GetField(647000018, aMultNo);
                aUnderlSTrSjukpSlutSkatt   += GetField(647000025, aMultNo);
                aUnderlSTrRatePensA    += GetField(647000035, aMultNo);
                aUnderlStlSlutS         += GetField(647000045, aMultNo);
                aUnderlStlSjukpS          += GetField(647000069, aMultNo);
                aUnderlStlRatepensS   += GetField(647000097, aMultNo);
                aUnderlStlNext         += GetField(647000108, aMultNo);
                aUnderlStlSjukpNext       += GetField(647000114, aMultNo);

            }

            aMultNo = GetNextMultNoInForm(647, aMultNo);
        }

        if (aGate)
        {
            // All eight targets are written together. With several linked instances each target
            // holds the sum over all of them.
            SetReadOnlyOnControls(true, true, new long[] { 187000050, 187000051, 187000052, 187000053, 187000060, 187000061, 187000062, 187000063 });

            //Plats för värden
            SetField(187000050, aDummy);
            SetField(187000051, aUnderlSTrSjukpSlutSkatt);
            SetField(187000052, aUnderlSTrRatePensA);
            SetField(187000053, aUnderlStlSlutS);

            SetField(187000060, aUnderlStlSjukpS);
            SetField(187000061, aUnderlStlRatepensS);
            SetField(187000062, aUnderlStlNext);
            SetField(187000063, aUnderlStlSjukpNext);
        }
        else
        {
            // No linked instance: the targets become editable and keep whatever value they held.
            SetReadOnlyOnControls(false, false, new long[] { 187000050, 187000051, 187000052, 187000053, 187000060, 187000061, 187000062, 187000063 });

        }

    }

    /// <summary>
    /// Imports reversal and depreciation totals from the asset schedules (forms 330, 525, 515, 510,
    /// 505, 526), but only while 187000027 is marked. A schedule linked directly to this form feeds
    /// every total. A schedule linked through a form-188 instance that is itself linked here adds
    /// only its depreciation. The flags record which path contributed, and the final blocks lock or
    /// unlock each target to match.
    /// </summary>
    public void GetValuesFromAvskrivningBilagor()
    {
        bool aInte = false;
        bool aFanguppg25 = false;
        bool aMaskiner = false;
        bool aTgbyggn = false;
        bool aInve = false;
        bool aTgbyggnSkog = false;
        bool aGemensamtInte = false;
        bool aGemensamtFanguppg25 = false;
        bool aGemensamtMaskiner = false;
        bool aGemensamtTgbyggn = false;
        bool aGemensamtInve = false;

        double aJvUtgAterfMask = 0,
            aJvUtgAterfMask1987 = 0,
            aJvUtgAterfFast = 0,
            aJvUtgAterfFast1987 = 0,
            aNegAvskrFast = 0,
            aNegAvskrMask = 0;

        long multNoNEA = GetFirstMultNoInForm(188);

        // If 187000027 is not marked, nothing is imported and all six targets are unlocked.
        if (IsXSet(187000027))//Har NE-förteckning K-fastighet påsatt
        {
            //BUSINESS_ASSET_SCHEDULE
            long aMultNo = GetFirstMultNoInForm(330);
            while (aMultNo != 0)
            {
                // Restarted for every schedule instance because the inner loop below runs it down
                // to 0.
                multNoNEA = GetFirstMultNoInForm(188);

                if (FormModel.IsLinkedTo(330, aMultNo, 187, 1)) // K4 (409) kopplad till N2
                {
                    aInte = true;

                    aJvUtgAterfFast += GetField(330000172, aMultNo);
                    // Depreciation is book value times percent / 100. For example, 200000 at 25
                    // adds 50000.
                    aNegAvskrMask += GetField(330000173, aMultNo) * (GetField(330000183, aMultNo) / 100);//Bokfört värde vid årets ingång * Avskrivning % 
                    aJvUtgAterfFast1987 += GetField(330000174, aMultNo);



                }
                //Gemensamt
                if (multNoNEA != 0)
                {
                    while (multNoNEA != 0)
                    {
                        // A schedule instance is counted again for each form-188 instance that is
                        // linked both to this form and to that schedule, so one schedule can add
                        // its depreciation more than once.
                        if (FormModel.IsLinkedTo(188, multNoNEA, 187, 1) && FormModel.IsLinkedTo(330, aMultNo, 188, multNoNEA))
                        {
                            aGemensamtInte = true;
                            aNegAvskrMask += GetField(330000173, aMultNo) * (GetField(330000183, aMultNo) / 100);

                        }
                        multNoNEA = GetNextMultNoInForm(188, multNoNEA);//NEAbl28_
                    }

                }

                aMultNo = GetNextMultNoInForm(330, aMultNo);//K4abl11_
            }

            //NET_ASSET_SCHEDULE_LINEAR
            aMultNo = GetFirstMultNoInForm(525);
            while (aMultNo != 0)
            {
                multNoNEA = GetFirstMultNoInForm(188);

                if (FormModel.IsLinkedTo(525, aMultNo, 187, 1)) // K6p11 (815) kopplad till N2
                {
                    aFanguppg25 = true;
                    // Form 525 has two columns per amount (000325/005223 and so on), and both are
                    // added. Its depreciation goes to aNegAvskrFast, not aNegAvskrMask.
                    aJvUtgAterfFast += GetField(525000325, aMultNo) + GetField(525005223, aMultNo);
                    aJvUtgAterfFast1987 += GetField(525000326, aMultNo) + GetField(525005224, aMultNo);
                    aNegAvskrFast += GetField(525000327, aMultNo) * (GetField(525000010, aMultNo) / 100) + GetField(525005230, aMultNo) * (GetField(525000010, aMultNo) / 100);

                }
                //Gemensamt
                if (multNoNEA != 0)
                {
                    while (multNoNEA != 0)
                    {
                        if (FormModel.IsLinkedTo(188, multNoNEA, 187, 1) && FormModel.IsLinkedTo(525, aMultNo, 188, multNoNEA))
                        {
                            aGemensamtFanguppg25 = true;
                            aNegAvskrFast += GetField(525000327, aMultNo) * (GetField(525000010, aMultNo) / 100) + GetField(525005230, aMultNo) * (GetField(525000010, aMultNo) / 100);

                        }
                        multNoNEA = GetNextMultNoInForm(188, multNoNEA);//NEAbl28_
                    }
                }
                aMultNo = GetNextMultNoInForm(525, aMultNo);//Abl6p11_
            }

            //NET_ASSET_SCHEDULE_VOLUME
            aMultNo = GetFirstMultNoInForm(515);
            while (aMultNo != 0)
            {
                multNoNEA = GetFirstMultNoInForm(188);

                if (FormModel.IsLinkedTo(515, aMultNo, 187, 1)) // K6p2 (807) kopplad till N2
                {
                    aMaskiner = true;

                    aJvUtgAterfFast += GetField(515000172, aMultNo);
                    aNegAvskrMask += GetField(515000173, aMultNo) * (GetField(515000183, aMultNo) / 100);//Bokfört värde vid årets ingång * Avskrivning % 
                    aJvUtgAterfFast1987 += GetField(515000174, aMultNo);


                }
                if (multNoNEA != 0)
                {
                    while (multNoNEA != 0)
                    {
                        //Gemensamt
                        if (FormModel.IsLinkedTo(188, multNoNEA, 187, 1) && FormModel.IsLinkedTo(515, aMultNo, 188, multNoNEA))
                        {
                            aGemensamtMaskiner = true;
                            aNegAvskrMask += GetField(515000173, aMultNo) * (GetField(515000183, aMultNo) / 100);

                        }
                        multNoNEA = GetNextMultNoInForm(188, multNoNEA);//NEAbl28_

                    }
                }

                aMultNo = GetNextMultNoInForm(515, aMultNo);//Abl6p2_
            }

            //NET_ASSET_SCHEDULE_PERMANENT
            aMultNo = GetFirstMultNoInForm(510);
            while (aMultNo != 0)
            {
                multNoNEA = GetFirstMultNoInForm(188);

                if (FormModel.IsLinkedTo(510, aMultNo, 187, 1)) // K6p3 (812) kopplad till N2
                {
                    aTgbyggn = true;

                    aJvUtgAterfFast += GetField(510000173, aMultNo);
                    aNegAvskrMask += GetField(510000181, aMultNo) * (GetField(510000183, aMultNo) / 100);//Bokfört värde vid årets ingång * Avskrivning % 
                    aJvUtgAterfFast1987 += GetField(510000174, aMultNo);


                }
                if (multNoNEA != 0)
                {
                    while (multNoNEA != 0)
                    {

                        //Gemensamt

                        if (FormModel.IsLinkedTo(188, multNoNEA, 187, 1) && FormModel.IsLinkedTo(510, aMultNo, 188, multNoNEA))
                        {
                            aGemensamtTgbyggn = true;
                            aNegAvskrMask += GetField(510000181, aMultNo) * (GetField(510000183, aMultNo) / 100);

                        }

                        multNoNEA = GetNextMultNoInForm(188, multNoNEA);//NEAbl28_
                    }
                }
                aMultNo = GetNextMultNoInForm(510, aMultNo);//Abl6p3_
            }

            //NET_ASSET_SCHEDULE_SPECIAL
            aMultNo = GetFirstMultNoInForm(505);
            while (aMultNo != 0)
            {
                multNoNEA = GetFirstMultNoInForm(188);

                if (FormModel.IsLinkedTo(505, aMultNo, 187, 1)) // K6p30 (797) kopplad till N2
                {
                    aInve = true;
                    aNegAvskrMask += GetField(505000179, aMultNo) * (GetField(505000183, aMultNo) / 100);//Bokfört värde vid årets ingång * Avskrivning % 
                    aJvUtgAterfFast1987 += GetField(505000146, aMultNo);
                    aJvUtgAterfFast += GetField(505000145, aMultNo);


                }
                if (multNoNEA != 0)
                {
                    while (multNoNEA != 0)
                    {
                        //Gemensamt
                        if (FormModel.IsLinkedTo(188, multNoNEA, 187, 1) && FormModel.IsLinkedTo(505, aMultNo, 188, multNoNEA))
                        {
                            aGemensamtInve = true;
                            aNegAvskrMask += GetField(505000179, aMultNo) * (GetField(505000183, aMultNo) / 100);

                        }
                        multNoNEA = GetNextMultNoInForm(188, multNoNEA);//NEAbl28_
                    }
                }
                aMultNo = GetNextMultNoInForm(505, aMultNo);//Abl6p30_
            }

            //NET_ASSET_SCHEDULE_FOREST
            aMultNo = GetFirstMultNoInForm(526);
            while (aMultNo != 0)
            {
                // Forest schedules have no form-188 path and feed only 187000033 and 187000111.
                if (FormModel.IsLinkedTo(526, aMultNo, 187, 1)) // K7 (813) kopplad till N2
                {
                    aTgbyggnSkog = true;
                    aJvUtgAterfMask += GetField(526000104, aMultNo);
                    aJvUtgAterfMask1987 += GetField(526000114, aMultNo);
                }

                aMultNo = GetNextMultNoInForm(526, aMultNo);//Abl7_
            }

            if (aFanguppg25)
            {
                // Form 525 data locks 096, 110 and 031 and writes them.
                SetReadOnlyOnControls(true, true, new long[] { 187005096, 187000110, 187000031 });//Sätter de readonly

                SetField(187005096, aNegAvskrFast);
                SetField(187000110, aJvUtgAterfFast);
                SetField(187000031, aJvUtgAterfFast1987);
            }

            if (aMaskiner || aTgbyggn || aInte || aInve)
            {
                // 110 and 031 use the same accumulators as the block above, so writing them twice
                // gives the same values.
                SetReadOnlyOnControls(true, true, new long[] { 187000110, 187005095, 187000031 });

                SetField(187000110, aJvUtgAterfFast);
                SetField(187005095, aNegAvskrMask);
                SetField(187000031, aJvUtgAterfFast1987);
            }

            if (aTgbyggnSkog)
            {
                SetReadOnlyOnControls(true, true, new long[] { 187000033, 187000111 });

                SetField(187000033, aJvUtgAterfMask);
                SetField(187000111, aJvUtgAterfMask1987);

            }

            // 095 is also locked when only the form-188 path contributed. In that case 110 and 031
            // are left alone.
            if (aInte || aInve || aMaskiner || aTgbyggn || aGemensamtInte || aGemensamtMaskiner || aGemensamtTgbyggn || aGemensamtInve)
            {
                SetReadOnlyOnControl(187005095, true, true);
                SetField(187005095, aNegAvskrMask);
            }

            if (aFanguppg25 || aGemensamtFanguppg25)
            {
                SetReadOnlyOnControl(187005096, true, true);
                SetField(187005096, aNegAvskrFast);

            }
        }
        else
        {
            // Unlocking without writing keeps any previous values for the user to edit.
            SetReadOnlyOnControl(187000110, false);
            SetReadOnlyOnControl(187000111, false);
            SetReadOnlyOnControl(187005095, false);
            SetReadOnlyOnControl(187000031, false);
            SetReadOnlyOnControl(187005096, false);
            SetReadOnlyOnControl(187000033, false);
        }

        // These four blocks run on both branches. They unlock every target that no flag fed in
        // this pass, so a schedule that was unlinked since the last run releases its field.
        if (!aFanguppg25 && !aGemensamtFanguppg25)
        {
            SetReadOnlyOnControl(187005096, false);
        }

        if (!aTgbyggnSkog)
        {
            SetReadOnlyOnControl(187000111, false);
            SetReadOnlyOnControl(187000033, false);
        }

        if (!aMaskiner && !aTgbyggn && !aInte && !aInve && !aFanguppg25)
        {
            SetReadOnlyOnControl(187000031, false);
            SetReadOnlyOnControl(187000110, false);
        }

        if (!aInte && !aInve && !aMaskiner && !aTgbyggn && !aGemensamtInte && !aGemensamtMaskiner && !aGemensamtTgbyggn && !aGemensamtInve)
        {
            SetReadOnlyOnControl(187005095, false);
        }
    }

    /// <summary>
    /// Opens the form named by a hyperlink text. It jumps to an existing instance when possible and
    /// otherwise to the first free instance number.
    /// </summary>
    public void GoToHyperLink(string text, long controlNo)
    {
        long formNo = GetFormNoFromHyperlinkText(text);
        // Default target: the first free instance, used when the form does not exist yet or is a
        // main form.
        long aMultNo = GetFirstFreeMultNoInForm(formNo);

        CoreFormModel.Form aSourceForm = FormModel.GetForm(FormNo, MultNo);
        bool aExists = FormExist(formNo, 0);

        // For an existing non-main form, an instance linked to this one is preferred. Otherwise a
        // multi-instance form whose first free number is above 1 opens its first instance.
        if (aExists && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(formNo))
        {
            // Det finns redan en kopplad sida, gå till denna
            if (FormModel.GetFirstFormLinkedToForm(formNo, aSourceForm) != null)
            {
                // GetFirstFormLinkedToForm is called a second time here to read the instance
                // number.
                aMultNo = FormModel.GetFirstFormLinkedToForm(formNo, aSourceForm).MultNo;
            }
            // Det finns ingen kopplad sida, gå till den första underledande sidan (som finns)
            else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(formNo) && aMultNo > 1)
            {
                aMultNo = GetFirstMultNoInForm(formNo);
            }
        }

        // The control number is converted to a field number so the opened form can position on it.
        WinSkattMainClass.WinSkattMain.Instance.ShowForm(formNo, 0, CoreMainForm.MainForm.ControlNoToFieldNo(controlNo), aMultNo);
    }

    /// <summary>
    /// Warns when the reversal in 187005042 exceeds the sum read from linked form 730. Values are
    /// not changed.
    /// </summary>
    public void UpdatePFond()
    {
        double ngP = GetField(187005042);//Negativ P-fond
        if (IsLinked(187, 730))
        {
            double psum = GetLinkValue(187, 730, 730000015);
            // Only a strict excess warns, and only while form 730 is linked.
            if (ngP > psum)
            {
                QuickMessage.Show("Återföringen av periodiseringfonden överstiger summan av ingångsvärdena på BPF.", QuickMessage.Image.Warning);
                //varning
            }
        }
    }

    /// <summary>
    /// Runs the page-1 imports first, because the sums below read the fields they write, and then
    /// hands over to page 2.
    /// </summary>
    public void UpdatePage1()
    {
        GetValuesFromBNE();
        GetValuesFromAvskrivningBilagor();

        // 187000044 is the total of nine fields. It is compared with 187000104 at the end of this
        // method.
        double sumPersonalbilInne  = SumFields(new long[] {187000030, 187000031, 187000032, 187000033, 187000034,187000040, 
                                                           187000041, 187000042, 187000043});
        SetField(187000044, sumPersonalbilInne);//TOTALT

        double sumInkomst = SumFields(new long[] {187000050,187000051,187000052,187000053});
        // The 060–063 group is subtracted from the 050–053 group. For example, 100000 − 30000
        // gives 70000 in 064.
        double sumUtgift = sumInkomst - SumFields(new long[] { 187000060, 187000061, 187000062, 187000063});

        SetField(187000064, sumUtgift);

        double sumOb = SumFields(new long[] {187000080, 187000090, 187000100, 187000101, 187000102, 187000103});
        // With 187000069 marked, 070 is locked and computed so that 104 (070 + sumOb) always
        // equals 044.
        if (IsXSet(187000069))
        {
            SetReadOnlyOnControl(187000070, true, true);
            SetField(187000070, sumPersonalbilInne - sumOb);
        }
        else
        {
            SetReadOnlyOnControl(187000070, false);
        }
        SetField(187000104, GetField(187000070) + sumOb);

        // 120 is the net of 064 minus the reversals in 110 and 111. UpdatePage2 copies it into
        // 187005010.
        SetField(187000120, sumUtgift - (GetField(187000110) + GetField(187000111)));

        System.Windows.Media.SolidColorBrush result = null; ;
        // An exact compare of the two totals: red when they differ, gray when they match.
        if (GetField(187000044) != GetField(187000104))
        {
            result = System.Windows.Media.Brushes.Red;
        }
        else
        { //Gray
            result = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 103, 103, 103));
        }
        SetControlForegroundBrush(187000044, result);
        SetControlForegroundBrush(187000104, result);

        //PAGE2
        UpdatePage2();

    }

    /// <summary>
    /// quiet defaults to true, so calls from SumAll never show the user-override question about
    /// 187005071.
    /// </summary>
    public void UpdatePage2(bool quiet = true)
    {
        // Values from before this pass. They are compared at the end to decide which dependent
        // forms must be recalculated.
        double aManAnd = GetField(187005075);
        double aManAndEj = GetField(187005076);
        double aTjPensAve = GetField(187005062);
        double aAnd = GetField(187005037);
        double aPJN = GetField(187005042);          //Negativ P-fond
        double aPeriodisering = GetField(187005050); //Periodiseringsfond
        double aManAvAvgJ = GetField(187005071);//Egenavgifter
        double aTjanstebil = GetField(187005063);
        double aSovtre = GetField(187005040);

        // Order matters: BRE sets IsConnected, 904/905 and the bounds used by the caps below, and
        // BPN sets 062 before 063 is derived from it.
        UpdatePFond();
        GetValuesFromAvskrivningBilagor();
        GetValuesFromBRE();
        GetValuesFromBPN();

        SetField(187005010, GetField(187000120));//N1_167abl42_
        // For example, 010 = 100000, 011 = 5000, 012 = 2000, 013 = 0 and 014 = 3000 give 100000.
        SetField(187005015, GetField(187005010) + GetField(187005011) - GetField(187005012) + GetField(187005013) - GetField(187005014));

        //Negativ Expeditionskostnad avgår med 50%, 33% eller 25%
        if (GetField(187005019) != 0 || IsShowZero(187005019, 0))
        {
            // The factor is −019 / 100, so a 50 in 019 gives a factor of −0.5 on 015. The
            // percentage is applied only when 019 is nonzero or its zero is marked to show.
            ConstMultiply(187005020, 187005015, GetField(187005019) / 100 * -1);
        }

        // Has to follow the write to 020, whose sign decides whether it adds to 021 or 022.
        GetValuesFromNEAForms();

        //L19abl2_
        SetField(187005023, GetField(187005015) - GetField(187005022) + GetField(187005021) + GetField(187005001) - GetField(187005002));

        double aSumFal = 0;
        double aSumVax = 0;
        // Sums two field pairs over every form-189 instance linked to this form.
        long aMultNo3 = GetFirstMultNoInForm(189);
        bool aFakta1Checked = false;
        while (aMultNo3 != 0)
        {
            if (FormModel.IsLinkedTo(189, aMultNo3, 187, 1))
            {
                aFakta1Checked = true;

                aSumFal += GetField(189000061, aMultNo3) + GetField(189000091, aMultNo3);
                aSumVax += GetField(189000081, aMultNo3) + GetField(189000111, aMultNo3);
            }

            aMultNo3 = GetNextMultNoInForm(189, aMultNo3);

        }
        // 038 is always included in 034. The form-189 sums are added only when some instance was
        // linked.
        if (aFakta1Checked)
        {
            SetField(187005033, aSumFal);
            SetField(187005034, aSumVax + GetField(187005038));
        }
        else
        {
            SetField(187005033, 0);
            SetField(187005034, GetField(187005038));
        }

        // Result before the allocations. The 040 cap, 043 and the status text all build on it.
        SetField(187005037, GetField(187005023) - GetField(187005030) + GetField(187005031) - GetField(187005032) - GetField(187005033) + GetField(187005034) + GetField(187005035) - GetField(187005036));

        if (!IsXSet(187005079))//Ursprunglig bef
        {
            // Unless 079 is marked, 040 is set to min(904, PosValue(037)) on request through 910,
            // or when a connected BRE makes the current value too large.
            if (IsXSet(187005910) || (IsConnected && GetField(187005040) > CTMath.MinValue(GetField(187005904), CTMath.PosValue(GetField(187005037)))))
            {
                SetField(187005040, CTMath.MinValue(GetField(187005904), CTMath.PosValue(GetField(187005037))));
            }
        }
        //Om värdet blivit för stort, sätts 040:an ner
        if (IsXSet(187005079) && IsConnected && GetField(187005040) > GetField(187005904))
        {
            // With 079 marked, only the BRE limit 904 caps 040.
            SetField(187005040, GetField(187005904));
        }
        SetField(187005043, GetField(187005037) - GetField(187005040) + GetField(187005041) + GetField(187005042));

        // The provision may be at most 30 % of 043, rounded. For example, 043 = 250000 gives
        // 75000: 80000 is cut to 75000, 60000 is kept, and a negative value or a request through
        // 911 sets 75000.
        if (IsXSet(187005911) || GetField(187005050) < 0 || (GetField(187005050) > CTMath.Round(CTMath.PosValue(GetField(187005043)) * 0.30)))
        {
            SetField(187005050, CTMath.Round(CTMath.PosValue(GetField(187005043)) * 0.30));//Periodiseringfond, Max.värde 30%
        }
        SetField(187005051, GetField(187005043) - GetField(187005050));

        // Same pattern as for 040, with 905 as the BRE limit and 051 as the base. Mark 912 forces
        // the maximum.
        if (IsXSet(187005912) || (IsConnected && GetField(187005060) > CTMath.MinValue(GetField(187005905), CTMath.PosValue(GetField(187005051)))))
        {
            SetField(187005060, CTMath.MinValue(GetField(187005905), CTMath.PosValue(GetField(187005051))));


            // Whenever 060 is recalculated, an unedited 061 is reset to min for a connected, not
            // newly-started form 185.
            if (!IsUserChangedField(187005061) && IsConnected && !IsXSet(185000092, GetFirstMultNoInForm(185)))//om ej nystartat

            {
                SetField(187005061, minMinskningExpMedel);
                SetUserChangedField(187005061, false);
            }
        }

        // Recomputed whenever the user has not overridden it, and also when the stored value is
        // negative, even if it was overridden. The user-changed mark is cleared again.
        if (!IsUserChangedField(187005063) || GetField(187005063) < 0)  // om inte tvingat ändrad, beräkna
        {
            SetField(187005063, CTMath.RoundDown(1, CTMath.PosValue(GetField(187005062) * GetLoneSkattPercent(187000010, 187000012))));
            SetUserChangedField(187005063, false);
        }


        // Net after allocations. It is the base for 071 and for the surplus or deficit below.
        SetField(187005066, GetField(187005051) - GetField(187005060) + GetField(187005061) - GetField(187005062) - GetField(187005063) + GetField(187005064) - GetField(187005065));

        // While main form 190 is active, 071 is always 0.
        if (GetMainForm() == 190)
        {
            SetField(187005071, 0);
        }
        else
        {
            SetDefaultEgenavgiftsProcentOneFieldPassiv(187000023, 187005070, true);

            //Self employer contribution
            if (GetField(187005066) < 1000)
            {
                // Below 1000 in 066, 071 is zeroed regardless of any user edit.
                SetField(187005071, 0);
            }
            else
            {
                if (CTMath.AbsValue(GetField(187005071)) > CTMath.AbsValue(GetField(187005066)))
                {
                    // A user value larger in magnitude than its own base is dropped by clearing
                    // the mark, so it is recomputed below.
                    SetUserChangedField(187005071, false);
                }

                // Asks only in interactive calls, when an edited 071 exceeds the rounded rate
                // share of 066. Answering with the first button hands 071 back to the automatic
                // calculation.
                if (!quiet && IsUserChangedField(187005071) && GetField(187005071) > CTMath.Round(GetField(187005066) * GetField(187005070) / 100))
                {
                    string a = FormatString.DoubleToString(GetField(187005066));
                    string b = FormatString.DoubleToString(GetField(187005070));

                    QuickMessage.ReturnValue Result = QuickMessage.Show("Du har själv ändrat egenavgifterna på sidan NE-2, de överstiger nu " + b + " % av underlaget (" +
                        a + "). Vill du att programmet automatiskt ska ändra detta ?",
                    "FenraRex 2013.5.107",
                    QuickMessage.Type.YesNo,
                    QuickMessage.Image.Question, false, "");
                    if (Result == QuickMessage.ReturnValue.ButtonClick0)
                    {//yes
                        SetUserChangedField(187005071, false);
                    }
                }

                if (!IsUserChangedField(187005071))
                {
                    // 071 = 066 × 070 / 100. For example, 400000 at a rate of 25 gives 100000.
                    ConstMultiply(187005071, 187005066, GetField(187005070) / 100);
                }

            }

        }

        double aNetForenAvgAv = GetField(187005066) - GetField(187005071) + GetField(187005072) + GetField(187005073) + GetField(187005074);

        // The net is split by sign: a surplus goes to 075 and the size of a deficit to 076, so at
        // most one of them is nonzero.
        if (aNetForenAvgAv >= 0)
        {
            SetField(187005075, aNetForenAvgAv);
            SetField(187005076, 0);
        }
        else
        {
            SetField(187005075, 0);
            SetField(187005076, CTMath.AbsValue(aNetForenAvgAv));
        }

        // The status text is produced only when these allocation fields add up to something other
        // than 0 and 187000023 is not marked. Otherwise it is blanked.
        double aSjukLonGrundande = GetField(187005042) - GetField(187005050) + GetField(187005061) - GetField(187005060);
        if (aSjukLonGrundande != 0 && !IsXSet(187000023))
        {
            // For example, 075 = 300000, 076 = 0 and 050 = 50000 give 300000 − (−50000) = 350000.
            // That is then capped at 330000.
            aSjukLonGrundande = GetField(187005075) - GetField(187005076) - (GetField(187005042) - GetField(187005050) + GetField(187005061) - GetField(187005060));
            aSjukLonGrundande = CTMath.MinValue(aSjukLonGrundande, 330000);

            if (aSjukLonGrundande < 0)
            {
                SetField(187005110, "Din sjukpenninggrundande inkomst enl NE är 0 kr");
            }
            else
            {
                SetField(187005110, "Din sjukpenninggrundande inkomst enl NE är " + aSjukLonGrundande + " kr");
            }
        }
        else
        {
            SetField(187005110, "");
        }

        // Form 102 is recalculated only when 075, 076, 062 or 040 differ from the start of this
        // pass.
        if (aManAnd != GetField(187005075) || aManAndEj != GetField(187005076) || aTjPensAve != GetField(187005062) || aSovtre != GetField(187005040))
        {
            SumLinkedForms(102, 187);
        }

        if (FormExist(660, 0))
        {
            CoreFormModel.Form aFormInfo = FormModel.GetForm(660, 1);
            // Form 660 instance 1 is preprocessed and fully recalculated on every pass whenever it
            // exists, through a fresh template worksheet.
            WinSkattFormWorksheet aWS = (WinSkattFormWorksheet)WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(aFormInfo.GetFirstPageNo(), aFormInfo.MultNo);
            aWS.PreProcessForm();
            aWS.SumAll();
        }

        // Forms 730 and 650 are recalculated only when the fields they depend on changed in this
        // pass.
        if (aAnd != GetField(187005037) || aPJN != GetField(187005042) || aPeriodisering != GetField(187005050))
        {
            SumLinkedForms(187, 730, true);
        }
        if (aManAnd != GetField(187005075) || aManAvAvgJ != GetField(187005071) || aTjPensAve != GetField(187005062) || aTjanstebil != GetField(187005063))
        {
            SumLinkedForms(187, 650, true);
        }
    }

    //-------------------------------------------------------------------------------
    //ContextPopUpMenuItems for the fields
    public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
    {
        // Returns the menu entries for the given control, or null when it has no menu.
        string[] ar = null;
        if (controlNo == 187005020)
        {
            // These entries correspond to the percentages that 187005019 feeds into the 020
            // calculation in UpdatePage2.
            ar = new string[]{"ingen gemensam verksamhet",
                                      "avgår 50 %",
                                      "avgår 33 %",
                                      "avgår 25 %"};
        }

        if (controlNo == 187005050)
        {
            ar = new string[]{"Beräkna maximal avsättning"};
        }

        if (controlNo == 187005040)
        {
            ar = new string[]{"Beräkna maximal räntefördelning"};
        }

        if (controlNo == 187005060)
        {
            ar = new string[]{"Beräkna maximal avsättning"};
        }

        // For 063 and 071 the entry depends on the user-changed mark: one entry to restore the
        // automatic value, or a note that it is already on.
        if (controlNo == 187005063 || controlNo == 187005071)
        {
            if (IsUserChangedField(controlNo))
            {
                ar = new string[] { "Koppla på automatiken igen" };
            }
            else
            {
                ar = new string[] { "Automatiken är påslagen..." };
            }
        }
        return ar;
    }

    /// <summary>
    /// True only after GetValuesFromBRE found the first form-185 instance linked to this form.
    /// UpdatePage2 reads it for the 040, 060 and 061 rules.
    /// </summary>
    public bool IsConnected
    {
        get { return BREIsConnected; }
        set { BREIsConnected = value; }
    }

}// End of Class
