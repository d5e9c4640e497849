/*
 * Fills a worksheet that spreads a yearly tax amount over a twelve-row payment plan.
 * PreProcessForm copies personal and municipal data into the sheet and reads a form type, "4314"
 * or "4314NY", from a year-specific calculation form. It then calls Set4314Values or
 * Set4314NYValues, which run a SkatteberakningMain person calculation, copy figures from form 900
 * or 910, and set the base amount 840000025. The amount to spread, 840000171, is 840000025 minus
 * 840000170, and SetBetalningsPlan writes it into fields 840000030–840000041. ProcessControl
 * validates the instalment count and amount, saves them into one of four field pairs
 * (840000700–840000707), and rebuilds the plan.
 */
namespace Forms {
    using System;
    using Microsoft.Win32;

    using CommonWinSkattFunctions;
    using WinSkattInfo;
    using WinSkattMainClass;

    using CoreMain;
    using CoreCommonTypes;
    using CoreEventManager;
    using CoreFormMode;
    using CoreFormModel;
    using CoreInfo;
    using CoreTableModel;
    using CorePrintEngine;
    using CoreSharedResources.Dialogs;

    /// <summary>
    /// Worksheet page whose state lives entirely in numbered form fields read and written through
    /// GetField/GetXField/SetField; the class holds no fields of its own.
    /// </summary>
    public class P_DEBFYS_1 : WinSkattFormWorksheet {
        public P_DEBFYS_1(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) {}


        /*  Metoden anropas före beräkning av formuläret.
         *  (ProcessControl anropas direkt därefter)
         *  */
        public  override int PreProcessForm() {
            // The base pre-processing runs first, so every field written below overrides anything
            // the base set.
            base.PreProcessForm();

            //SKV 14.2	PersonnummerEllerOrganisationsnummer
            SetField(840000001,WinSkattMain.Instance.BasInfo.PersonNo);
            //SKV 14.3	Namn	
            SetField(840000002,WinSkattMain.Instance.BasInfo.Name);
            //SKV 14.4	Gatuadress	
            SetField(840000003,WinSkattMain.Instance.BasInfo.StreetAdress);
            //SKV 14.5	Postnummer eller Ort	
            SetField(840000004,WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);

            //SKV 19.2	Kommun som ska uppbära kommunal inkomstskatt och förordnade statliga inkomstskatter
            SetField(840000006,WinSkattMain.Instance.AppData.Kommun);
            //SKV 19.3	Kyrklig kommun som upp­bär kyrklig avgift under 2010 (SEK)
            SetField(840000007,WinSkattMain.Instance.AppData.Forsamling);
            // Fields 840000008 and 840000009 receive the municipal and parish rates from AppData,
            // next to the municipality and parish names set just above.
            SetField(840000008,WinSkattMain.Instance.AppData.KommunSkatt);
            SetField(840000009,WinSkattMain.Instance.AppData.ForsamlingsSkatt);

            //SKV 21.4	Begravningsavgiftssats (procent)	
            SetField(840000005,WinSkattMain.Instance.AppData.BegravningsSkatt);

            // debForm stays empty when typeOfdebitering is neither Debitering2012 nor
            // Debitering2013. is4314 starts as true, so an empty or unrecognised form type takes
            // the Set4314Values path.
            string debForm = "";
            Boolean is4314 = true;
            // The debitering type picks which calculation form supplies the form-type string:
            // field 900010037 for 2012, 910010037 for 2013.
            if (SkatteberakningMain.Skatteberakning.typeOfdebitering == SkatteberakningMain.Skatteberakning.DebiteringsForteckning.Debitering2012)
            {
                debForm = GetXField(900010037);                
            }
            else if (SkatteberakningMain.Skatteberakning.typeOfdebitering == SkatteberakningMain.Skatteberakning.DebiteringsForteckning.Debitering2013)
            {
                debForm = GetXField(910010037);
            }

            // Field 840000090 is the year string that the rest of the class compares with "2012"
            // or "2013". It is copied from field 410000001 for "4314" or from 418000001 for
            // "4314NY". With any other debForm, 840000090 keeps its previous value.
            if (debForm == "4314")
            {
                SetField(840000090, GetXField(410000001));
                is4314 = true;
            }
            else if (debForm == "4314NY")
            {
                SetField(840000090, GetXField(418000001));
                is4314 = false;
            }

            // Both setters read the year in 840000090 and choose between the 910 (2013) and 900
            // (2012) sources. Each also restores the saved instalment count and amount and builds
            // the plan once.
            if (is4314)
                Set4314Values();
            else
                Set4314NYValues();


            // Field 840000028, the instalment amount, is set to show zero instead of blank.
            SetShowZero(true,new Int64[]{840000028});
            // The due-date labels follow the year in 840000090. An empty year gets the 2012
            // labels, and any other value leaves the labels unchanged.
            SetTextFields(GetXField(840000090));
            // 840000171 is the amount SetBetalningsPlan spreads. Example: 840000025 = 10000 and
            // 840000170 = 4000 give 6000 before CTMath.PosValue is applied.
            SetField(840000171, CTMath.PosValue(GetField(840000025)-GetField(840000170)));
            // This second call is needed because 840000171 is set only on the line above. The call
            // inside Set4314Values/Set4314NYValues ran with the previous value of 840000171.
            SetBetalningsPlan();

            return 0;
        }

        /*  Metoden anropas efter beräkning av formuläret.
         *  */
        public override int PostProcessForm() {
            // Nothing is done after calculation beyond the base behaviour; the return value is
            // always 0.
            base.PostProcessForm();
            return 0;
        }

        /*  Metoden anropas när värdet i dataposten "controlNo" ska hämtas/returneras.
         *  */
        public override int ProcessControl(Int64 controlNo) {
            // The base handler runs before the field-specific checks, and every path returns 0.
            base.ProcessControl(controlNo);
            switch(controlNo) {
                #region case "rader"

                // Field 840000027 is the number of instalments and must lie between 0 and 12. An
                // out-of-range value is clamped, and break exits straight away, so the saved copy
                // and the plan are not updated for that edit.
                case 840000027:                    
                    if (GetField(controlNo) < 0)
                    {
                        QuickMessage.Show("Antal uppbörder kan ej vara negativt.");
                        SetField(controlNo, 0);
                        break;
                    }
                    else if (GetField(controlNo) > 12)
                    {
                        QuickMessage.Show("Antal uppbörder kan ej vara fler än 12.");
                        SetField(controlNo, 12);
                        break;
                    }

                    // The count is saved in one of four fields so that the next PreProcessForm can
                    // restore it. 840000702 holds 2012/4314, 840000706 holds 2012/4314NY,
                    // 840000700 holds 2013/4314, and 840000704 holds 2013/4314NY. These pairs
                    // match what Set4314Values and Set4314NYValues read back.
                    if (GetXField(840000090) == "2012")
                    {
                        // The form type is read from instance 1 of the year's calculation form,
                        // and any value other than "4314" is treated as 4314NY.
                        if (GetXField(900010037, 1) == "4314")
                            SetField(840000702, GetField(controlNo));
                        else
                            SetField(840000706, GetField(controlNo));
                    }
                    else
                    {
                        if (GetXField(910010037, 1) == "4314")
                            SetField(840000700, GetField(controlNo));
                        else
                            SetField(840000704, GetField(controlNo));

                    }
                    
                    // The plan is rebuilt so the new count takes effect immediately in the twelve
                    // plan rows.
                    SetBetalningsPlan();
                    break;
                // Field 840000028 is the amount of each fixed instalment. The message is worded in
                // singular or plural depending on the count in 840000027.
                case 840000028:                    
                    if (GetField(controlNo) < 0)
                    {
                        if (GetField(840000027) > 1)
                            QuickMessage.Show("Uppbördesbeloppen kan ej vara negativa.");
                        else
                            QuickMessage.Show("Uppbördesbeloppet kan ej vara negativt.");
                        // Unlike the count, a negative amount does not break. It is reset to 0,
                        // and the zero is then saved and used to rebuild the plan.
                        SetField(controlNo, 0);
                    }

                    // The amount uses the same year and form-type choice as the count. It goes to
                    // 840000703, 840000707, 840000701 or 840000705, the partners of the count
                    // fields.
                    if (GetXField(840000090) == "2012")
                    {
                        if (GetXField(900010037, 1) == "4314")
                            SetField(840000703, GetField(controlNo));
                        else
                            SetField(840000707, GetField(controlNo));
                    }
                    else
                    {
                        if (GetXField(910010037, 1) == "4314")
                            SetField(840000701, GetField(controlNo));
                        else
                            SetField(840000705, GetField(controlNo));
                    }
                    
                    SetBetalningsPlan();
                    break;
                // These are the twelve plan rows 840000030–840000041. Editing any of them only
                // triggers a rebuild, which rewrites all twelve from 840000171, 840000027 and
                // 840000028.
                case 840000030:
                case 840000031:
                case 840000032:
                case 840000033:
                case 840000034:
                case 840000035:
                case 840000036:
                case 840000037:
                case 840000038:
                case 840000039:
                case 840000040:
                case 840000041:
                    SetBetalningsPlan();
                    break;
                #endregion
                default:
                    break;

            }
            return 0;
        }

        /*  Metoden anropas innan information ska visas när högerknappen har 
         *  "klickats" på ett datafält. Metoden visar inte högerknappsmenyn.
        */
        public override int ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice) {
            // Calls the base handler, has no cases of its own, and always returns 0.
            base.ProcessButtonClicked(controlNo);
            switch(controlNo) {
                default:
                    break;
            }
            return 0;
        }

        #region Metoder


        /// <summary>
        /// Fills the twelve plan rows 840000030–840000041 from the total in 840000171, the count N
        /// in 840000027 and the fixed amount in 840000028. The first N rows get the fixed amount,
        /// and whatever remains of the total is split evenly over the other rows. It reads fields
        /// only; callers must set 840000171, 840000027 and 840000028 before calling it.
        /// </summary>
        private void SetBetalningsPlan()
        {
            Int64 i;
            // The count is cast from a double to Int64, which truncates it. For example, 2.7
            // becomes 2 instalments.
            Int64 numberOfInstalments = (Int64)GetField(840000027);            
            double deviden = 0;
            double sum = 0;

            // All twelve rows are locked on every call, so the plan can only change through the
            // count, the amount or the total.
            for (i = 0; i < 12; i++)
            {
                SetReadOnlyOnControl(840000030 + i, true, true);
            }

            // Default plan: with no fixed instalments the total is split evenly over twelve rows.
            // Example: 12000 gives 1000 per row. When 840000171 is not positive, the rows keep
            // their old values here.
            if (GetField(840000171) > 0)
            {
                deviden = GetField(840000171)/12;
                for (i = 0; i < 12; i++)
                {
                    SetField(840000030 + i, deviden);
                }
            }

            
            // With N fixed instalments, rows 0 to N−1 are overwritten with the fixed amount, and
            // sum accumulates N × amount.
            if (numberOfInstalments > 0)
            {
                for (i = 0; i < numberOfInstalments; i++)
                {
                    sum += GetField(840000028);
                    SetField(840000030 + i, GetField(840000028));
                }

                // The remainder is spread only when rows are left (N < 12) and the total is
                // positive. With N = 12 or a total of zero or less, the code falls through to the
                // plain sum checks below.
                if (GetField(840000171) > 0 && numberOfInstalments < 12)
                {
                    // Example: total 12000, N = 3, amount 2000. Then sum = 6000, the remainder is
                    // 6000, and each of the 9 remaining rows gets 6000 / 9 ≈ 666.67.
                    deviden = GetField(840000171) - sum;
                    if (deviden < 0)
                    {
                        // If the fixed instalments already exceed the total, an error is shown,
                        // the rows after N are zeroed, and the method returns. The first N rows
                        // keep the fixed amount.
                        QuickMessage.Show("Summa enligt betalningsplanen överstiger den slutliga skatten.", QuickMessage.Image.Error);
                        for (i = numberOfInstalments; i < 12; i++)
                        {
                            SetField(840000030 + i, 0);
                        }
                        return;
                    }

                    // 12 − N is at least 1 here because N < 12 was checked above, so this division
                    // never divides by zero.
                    deviden /= 12 - numberOfInstalments;

                    for (i = numberOfInstalments; i < 12; i++)
                    {
                        SetField(840000030 + i, deviden);
                    }
                    
                    
                  return;
                }

                // This point is reached only when N = 12 or the total is not positive. Each of the
                // two messages then reports a mismatch between the fixed instalments and
                // 840000171, but no row is changed.
                if (sum > GetField(840000171))
                {
                    QuickMessage.Show("Summa enligt betalningsplanen överstiger den slutliga skatten.", QuickMessage.Image.Error);
                    return;
                }

                if (sum < GetField(840000171))
                {
                    QuickMessage.Show("Den slutliga skatten överstiger summa enligt betalningsplanen.", QuickMessage.Image.Error);
                }
            }           
        }

        /// <summary>
        /// Writes the twelve due-date strings into fields 840000070–840000081, one per plan row,
        /// for the year passed in.
        /// </summary>
        private void SetTextFields(String year)
        {
            if (year == "2012" || year == "")
            {
                SetField(840000070, "13 Feb 2012");
                SetField(840000071, "12 Mar 2012");
                SetField(840000072, "12 Apr 2012");
                SetField(840000073, "14 Maj 2012");
                SetField(840000074, "12 Jun 2012");
                SetField(840000075, "12 Jul 2012");
                SetField(840000076, "17 Aug 2012");
                SetField(840000077, "12 Sep 2012");
                SetField(840000078, "12 Okt 2012");
                SetField(840000079, "12 Nov 2012");
                SetField(840000080, "12 Dec 2012");
                SetField(840000081, "17 Jan 2013");
                
            }
            else if (year == "2013")
            {
                SetField(840000070, "12 Feb 2013");
                SetField(840000071, "12 Mar 2013");
                SetField(840000072, "12 Apr 2013");
                SetField(840000073, "13 Maj 2013");
                SetField(840000074, "12 Jun 2013");
                SetField(840000075, "12 Jul 2013");
                SetField(840000076, "19 Aug 2013");
                SetField(840000077, "12 Sep 2013");
                SetField(840000078, "14 Okt 2013");
                SetField(840000079, "12 Nov 2013");
                SetField(840000080, "12 Dec 2013");
                SetField(840000081, "17 Jan 2014");
                
            }
        }


        /// <summary>
        /// Sets the sheet from the 4314 form (410), using 910 for the year "2013" or 900 for
        /// "2012". It runs the person tax calculation, copies summary figures into
        /// 840000010–840000022, sets the base amount 840000025, restores the saved count and
        /// amount, and builds the plan. It finally copies 410000042 into 840000170, which
        /// PreProcessForm subtracts when it computes 840000171.
        /// </summary>
        private void Set4314Values()
        {
            double F4314=0;
            bool singel = true;
            bool dodsbo = false;
            bool dodsboForeAr = false;

            // The year in 840000090 must agree with the calculation form that exists. If neither
            // pairing holds, only the error at the end is shown, and 840000170 is still copied.
            if (FormExist(910, 1) && GetXField(840000090) == "2013")
            {
                // This is only a warning. The calculation still runs, with the person inputs left
                // at their defaults when form 410 is missing.
                if (!FormExist(410, 1) && !FormExist(412, 1) && !FormExist(418, 1))
                {
                    QuickMessage.Show("Varken 4314,4314NY eller 4620 är skapade. \r\nFör en korrekt överföring/beräkning av F-Skatt \r\nbör någon av dessa vara skapade.");
                }

                // The 2013 path uses the _New calculation types. Compute reads indata and writes
                // slutligSkatt into utdata, so both objects must be filled before Compute is
                // called.
                SkatteberakningMain.Fysiker_Indata_New indata = new SkatteberakningMain.Fysiker_Indata_New();
                SkatteberakningMain.Fysiker_Utdata_New utdata = new SkatteberakningMain.Fysiker_Utdata_New();
                SkatteberakningMain.Fysiker_New result = new SkatteberakningMain.Fysiker_New(indata, utdata);

                if (indata != null && utdata != null && result != null)
                {
                    // The death-year checks below compare against a reference year of 2012.
                    double aar = Double.Parse("2012");

                    // Death-year classification with aar = 2012. A DodsAr of 0 or 2012 sets
                    // neither flag. 2009–2011 sets dodsbo. 2008 or earlier sets dodsboForeAr. In
                    // this branch a year after 2012 also sets neither flag.
                    if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != 0 && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != aar)
                    {
                        if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr > (aar - 4) && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr < aar)
                        {
                            dodsbo = true;
                        }
                        else if ((((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr <= (aar - 4) && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr < aar))
                        {
                            dodsboForeAr = true;
                        }
                    }

                    // Only the zip code is passed as postAdress; the city is not included here,
                    // unlike in field 840000004.
                    indata.namn = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).Name;
                    indata.pNr = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).PersonNo;
                    indata.streetAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).StreetAdress;
                    indata.postAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).ZipCode;

                    indata.lkfKod = WinSkattMainClass.WinSkattMain.Instance.AppData.LkfKod;
                    indata.medlemISvenskaKyrkan = WinSkattMainClass.WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan;
                    indata.kommunalSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.KommunSkatt;
                    indata.forsamlingsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.ForsamlingsSkatt;
                    indata.begravningsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.BegravningsSkatt;
                    indata.singel = singel;
                    indata.dodsbo = dodsbo;
                    indata.dodsbo1991EllerTidigare = dodsboForeAr;
                    indata.kommun = WinSkattMainClass.WinSkattMain.Instance.AppData.Kommun;
                    indata.forsamling = WinSkattMainClass.WinSkattMain.Instance.AppData.Forsamling;



                    // Income inputs come from instance 1 of form 410. The 410000042 and 410000106
                    // reads give no instance number.
                    if (FormExist(410, 1))
                    {
                        indata.preliminarASkatt = GetField(410000042) + GetField(410000106);

                        // preliminarKSkatt is 30 percent of field 410005070. Example: 10000 gives
                        // 3000. It is added back into F4314 after Compute.
                        indata.preliminarKSkatt = GetField(410005070, 1) * 0.3;           

                        // Service income is eight income fields minus deductions. Field 410005050
                        // counts only after 10000 is taken off, and 410005053 only after 5000 is
                        // taken off, before CTMath.PosValue is applied. Example: 410005050 = 12000
                        // contributes 12000 − 10000 = 2000.
                        indata.inkomstTjanst = GetField(410000101, 1) + GetField(410000102, 1) + GetField(410000103, 1)
                            + GetField(410000104, 1) + GetField(410000105, 1) + GetField(410000115, 1) + GetField(410000118, 1)
                            + GetField(410000119, 1)
                            - (
                                CTMath.PosValue(GetField(410005050, 1) - 10000)
                                + GetField(410005051, 1) + GetField(410005052, 1)
                                + CTMath.PosValue(GetField(410005053, 1) - 5000) + GetField(410005060, 1)
                              );

                        
                        // The base for this input starts from two income fields and subtracts the
                        // same deductions as above, with the 10000 and 5000 reductions applied
                        // through CTMath.MaxValue(0, …). The whole result is passed through
                        // CTMath.PosValue.
                        indata.underlagJobbSkatteavdrag = CTMath.PosValue(GetField(410000101, 1) + GetField(410000112, 1)
                                                        - CTMath.MaxValue(0, GetField(410005050, 1) - 10000)
                                                        - GetField(410005051, 1) - GetField(410005052, 1)
                                                        - CTMath.MaxValue(0, GetField(410005053, 1) - 5000)
                                                        - GetField(410005060, 1));

                        

                    }
                    // F4314 is the computed final tax plus the 30 percent share from field
                    // 410005070. When the objects are not created, F4314 stays 0.
                    result.Compute();

                    //then -> "F-skatt per kalenderår" ska med
                    F4314 = utdata.slutligSkatt + indata.preliminarKSkatt;
                }





                // Summary figures from instance 1 of form 910 are copied one-for-one into fields
                // 840000010–840000016. Fields 840000020 and 840000022 are formed as a difference
                // and a sum of two source fields.
                SetField(840000010, GetField(910000017, 1));

                SetField(840000011, GetField(910000018, 1));

                SetField(840000012, GetField(910000019, 1));

                SetField(840000013, GetField(910000020, 1));

                SetField(840000015, GetField(910005003, 1));

                SetField(840000016, GetField(910000022, 1));


                SetField(840000020, (GetField(910000061, 1) - GetField(910000074, 1)));

                SetField(840000021, GetField(910005012, 1));

                SetField(840000022, (GetField(910000025, 1) + GetField(910000026, 1)));

                



                // The base amount 840000025 is field 910005018 minus F4314. When this difference
                // is below 2400 the base amount is set to 0 and the message in 840000060 explains
                // why. Example: 30000 − 20000 = 10000, so 840000025 becomes 10000 when 910000017
                // is nonzero.
                if ((GetField(910005018, 1) - F4314) < 2400)
                {
                    SetField(840000025, 0);
                    SetField(840000060, "Underlaget att fördela understiger 2000 kr, ingen fördelning kommer att ske");
                }
                else
                {
                    // When field 910000017 is zero, F4314 is replaced by the 30 percent share of
                    // field 410005070. If form 410 is also missing, 840000025 keeps its previous
                    // value.
                    if (GetField(910000017) != 0)
                    {
                        SetField(840000025, (GetField(910005018, 1) - F4314));
                    }
                    else
                    {
                        if (FormExist(410, 1))
                        {
                            SetField(840000025, (GetField(910005018, 1) - GetField(410005070, 1) * 0.3));
                        }
                        
                    }
                    // The explanation text is cleared whenever the difference reaches 2400.
                    SetField(840000060, "");
                }

                // The count and amount saved by ProcessControl for 2013/4314 are restored before
                // the plan is built. This call still sees the old 840000171, which PreProcessForm
                // recomputes afterwards.
                SetField(840000027, GetField(840000700));
                SetField(840000028, GetField(840000701));

                SetBetalningsPlan();
            }
            else if (FormExist(900, 1) && GetXField(840000090) == "2012")
            {
                // The 2012 path mirrors the 2013 path above, using the non-_New calculation types,
                // form 900 and the saved pair 840000702/840000703.
                if (!FormExist(410, 1) && !FormExist(412, 1) && !FormExist(418, 1))
                {
                    QuickMessage.Show("Varken 4314,4314NY eller 4620 är skapade. \r\nFör en korrekt överföring/beräkning av F-Skatt \r\nbör någon av dessa vara skapade.");
                }

                SkatteberakningMain.Fysiker_Indata indata = new SkatteberakningMain.Fysiker_Indata();
                SkatteberakningMain.Fysiker_Utdata utdata = new SkatteberakningMain.Fysiker_Utdata();
                SkatteberakningMain.Fysiker result = new SkatteberakningMain.Fysiker(indata, utdata);

                if (indata != null && utdata != null && result != null)
                {
                    double aar = Double.Parse("2012");

                    if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != 0 && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != aar)
                    {
                        // In this branch only the lower bound is tested. With aar = 2012, a DodsAr
                        // of 2009 or later, except 2012, sets dodsbo, and 2008 or earlier sets
                        // dodsboForeAr.
                        if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr > (aar - 4))
                        {
                            dodsbo = true;
                        }
                        else if ((((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr <= (aar - 4)))
                        {
                            dodsboForeAr = true;
                        }
                    }

                    indata.namn = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).Name;
                    indata.pNr = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).PersonNo;
                    indata.streetAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).StreetAdress;
                    indata.postAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).ZipCode;

                    indata.lkfKod = WinSkattMainClass.WinSkattMain.Instance.AppData.LkfKod;
                    indata.medlemISvenskaKyrkan = WinSkattMainClass.WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan;
                    indata.kommunalSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.KommunSkatt;
                    indata.forsamlingsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.ForsamlingsSkatt;
                    indata.begravningsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.BegravningsSkatt;
                    indata.singel = singel;
                    indata.dodsbo = dodsbo;
                    indata.dodsbo1991EllerTidigare = dodsboForeAr;
                    indata.kommun = WinSkattMainClass.WinSkattMain.Instance.AppData.Kommun;
                    indata.forsamling = WinSkattMainClass.WinSkattMain.Instance.AppData.Forsamling;

                    

                    // The person inputs are built from form 410 exactly as in the 2013 path.
                    if (FormExist(410, 1))
                    {
                        indata.preliminarASkatt = GetField(410000042) + GetField(410000106);

                        indata.preliminarKSkatt = GetField(410005070, 1) * 0.3;           

                        indata.inkomstTjanst = GetField(410000101, 1) + GetField(410000102, 1) + GetField(410000103, 1)
                            + GetField(410000104, 1) + GetField(410000105, 1) + GetField(410000115, 1) + GetField(410000118, 1)
                            + GetField(410000119, 1)
                             - (
                                CTMath.PosValue(GetField(410005050, 1) - 10000)
                                + GetField(410005051, 1) + GetField(410005052, 1)
                                + CTMath.PosValue(GetField(410005053, 1) - 5000) + GetField(410005060, 1)
                               );

                        indata.underlagJobbSkatteavdrag = CTMath.PosValue(GetField(410000101, 1) + GetField(410000112, 1)
                                                        - CTMath.MaxValue(0, GetField(410005050, 1) - 10000)
                                                        - GetField(410005051, 1) - GetField(410005052, 1)
                                                        - CTMath.MaxValue(0, GetField(410005053, 1) - 5000)
                                                        - GetField(410005060, 1));

                        

                    }
                    // As above, F4314 combines the computed final tax with the 30 percent share,
                    // or stays 0.
                    result.Compute();

                    //then -> "F-skatt per kalenderår" ska med
                    F4314 = utdata.slutligSkatt + indata.preliminarKSkatt;
                }






                SetField(840000010, GetField(900000017, 1));

                SetField(840000011, GetField(900000018, 1));

                SetField(840000012, GetField(900000019, 1));

                SetField(840000013, GetField(900000020, 1));

                SetField(840000015, GetField(900005003, 1));

                SetField(840000016, GetField(900000022, 1));


                SetField(840000020, (GetField(900000061, 1) - GetField(900000074, 1)));

                SetField(840000021, GetField(900005012, 1));

                SetField(840000022, (GetField(900000025, 1) + GetField(900000026, 1)));





                // This is the same 2400 threshold and base-amount rule as above, with 900005018
                // and 900000017 (instance 1) as the sources.
                if ((GetField(900005018, 1) - F4314) < 2400)
                {
                    SetField(840000025, 0);
                    SetField(840000060, "Underlaget att fördela understiger 2000 kr, ingen fördelning kommer att ske");
                }
                else
                {
                    if (GetField(900000017, 1) != 0)
                    {
                        SetField(840000025, (GetField(900005018, 1) - F4314));
                    }
                    else
                    {
                        if (FormExist(410, 1))
                        {
                            SetField(840000025, (GetField(900005018, 1) - GetField(410005070, 1) * 0.3));
                        }

                    }
                    SetField(840000060, "");
                }

                // The count and amount saved for 2012/4314 are restored, and the plan is built
                // from them.
                SetField(840000027, GetField(840000702));
                SetField(840000028, GetField(840000703));

                SetBetalningsPlan();
            }
            else
            {
                // This message is shown when no calculation form matches the year in 840000090.
                // Fields 840000010–840000028 are then not touched by this method.
                QuickMessage.Show("Ingen skatteberäkning för fysiska personer är skapad, överföring är ej möjligt.");
            }


            // 840000170 is copied from form 410 whether or not a year branch ran, and
            // PreProcessForm subtracts it when it computes 840000171.
            if (FormExist(410, 1))
            {
                SetField(840000170, GetField(410000042));
            }
        }


        /// <summary>
        /// Does the same as Set4314Values but reads person income and the 30 percent share from
        /// form 418 instead of 410. It restores the 4314NY count and amount pairs (840000704/705
        /// for 2013, 840000706/707 for 2012) and finally copies 418000042 into 840000170.
        /// </summary>
        private void Set4314NYValues()
        {
            double F4314 = 0;
            bool singel = true;
            bool dodsbo = false;
            bool dodsboForeAr = false;

            // The 2013 path uses form 910 and the _New calculation types, as in Set4314Values.
            if (FormExist(910, 1) && GetXField(840000090) == "2013")
            {
                if (!FormExist(410, 1) && !FormExist(412, 1) && !FormExist(418, 1))
                {
                    QuickMessage.Show("Varken 4314,4314NY eller 4620 är skapade. \r\nFör en korrekt överföring/beräkning av F-Skatt \r\nbör någon av dessa vara skapade.");
                }

                SkatteberakningMain.Fysiker_Indata_New indata = new SkatteberakningMain.Fysiker_Indata_New();
                SkatteberakningMain.Fysiker_Utdata_New utdata = new SkatteberakningMain.Fysiker_Utdata_New();
                SkatteberakningMain.Fysiker_New result = new SkatteberakningMain.Fysiker_New(indata, utdata);

                if (indata != null && utdata != null && result != null)
                {
                    double aar = Double.Parse("2012");

                    if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != 0 && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != aar)
                    {
                        if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr > (aar - 4) && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr < aar)
                        {
                            dodsbo = true;
                        }
                        else if ((((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr <= (aar - 4) && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr < aar))
                        {
                            dodsboForeAr = true;
                        }
                    }

                    indata.namn = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).Name;
                    indata.pNr = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).PersonNo;
                    indata.streetAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).StreetAdress;
                    indata.postAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).ZipCode;

                    indata.lkfKod = WinSkattMainClass.WinSkattMain.Instance.AppData.LkfKod;
                    indata.medlemISvenskaKyrkan = WinSkattMainClass.WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan;
                    indata.kommunalSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.KommunSkatt;
                    indata.forsamlingsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.ForsamlingsSkatt;
                    indata.begravningsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.BegravningsSkatt;
                    indata.singel = singel;
                    indata.dodsbo = dodsbo;
                    indata.dodsbo1991EllerTidigare = dodsboForeAr;
                    indata.kommun = WinSkattMainClass.WinSkattMain.Instance.AppData.Kommun;
                    indata.forsamling = WinSkattMainClass.WinSkattMain.Instance.AppData.Forsamling;



                    // Income inputs use the 418 fields with the same formulas, including the 10000
                    // and 5000 reductions. Without form 418, Compute runs on default inputs.
                    if (FormExist(418, 1))
                    {
                        indata.preliminarASkatt = GetField(418000042) + GetField(418000106);

                        indata.preliminarKSkatt = GetField(418005070, 1) * 0.3;           

                        indata.inkomstTjanst = GetField(418000101, 1) + GetField(418000102, 1) + GetField(418000103, 1)
                            + GetField(418000104, 1) + GetField(418000105, 1) + GetField(418000115, 1) + GetField(418000118, 1)
                            + GetField(418000119, 1)
                            - (
                                CTMath.PosValue(GetField(418005050, 1) - 10000)
                                + GetField(418005051, 1) + GetField(418005052, 1)
                                + CTMath.PosValue(GetField(418005053, 1) - 5000) + GetField(418005060, 1)
                              );

                        
                        indata.underlagJobbSkatteavdrag = CTMath.PosValue(GetField(418000101, 1) + GetField(418000112, 1)
                                                        - CTMath.MaxValue(0, GetField(418005050, 1) - 10000)
                                                        - GetField(418005051, 1) - GetField(418005052, 1)
                                                        - CTMath.MaxValue(0, GetField(418005053, 1) - 5000)
                                                        - GetField(418005060, 1));

                        

                    }
                    result.Compute();

                    //then -> "F-skatt per kalenderår" ska med
                    F4314 = utdata.slutligSkatt + indata.preliminarKSkatt;
                }





                SetField(840000010, GetField(910000017, 1));

                SetField(840000011, GetField(910000018, 1));

                SetField(840000012, GetField(910000019, 1));

                SetField(840000013, GetField(910000020, 1));

                SetField(840000015, GetField(910005003, 1));

                SetField(840000016, GetField(910000022, 1));


                SetField(840000020, (GetField(910000061, 1) - GetField(910000074, 1)));

                SetField(840000021, GetField(910005012, 1));

                SetField(840000022, (GetField(910000025, 1) + GetField(910000026, 1)));





                // The base amount rule is the same as in Set4314Values: 910005018 minus F4314, a
                // 2400 threshold, and form 418 as the fallback source of the 30 percent share when
                // 910000017 is zero.
                if ((GetField(910005018, 1) - F4314) < 2400)
                {
                    SetField(840000025, 0);
                    SetField(840000060, "Underlaget att fördela understiger 2000 kr, ingen fördelning kommer att ske");
                }
                else
                {
                    if (GetField(910000017) != 0)
                    {
                        SetField(840000025, (GetField(910005018, 1) - F4314));
                    }
                    else
                    {
                        if (FormExist(418, 1))
                        {
                            SetField(840000025, (GetField(910005018, 1) - GetField(418005070, 1) * 0.3));
                        }
                        
                    }
                    SetField(840000060, "");
                }

                // The count and amount saved for 2013/4314NY are restored from
                // 840000704/840000705.
                SetField(840000027, GetField(840000704));
                SetField(840000028, GetField(840000705));

                SetBetalningsPlan();
            }
            else if (FormExist(900, 1) && GetXField(840000090) == "2012")
            {
                // This warning checks only forms 418 and 412, so an existing form 410 does not
                // suppress it in this path.
                if (!FormExist(418, 1) && !FormExist(412, 1))
                {
                    QuickMessage.Show("Varken 4314,4314NY eller 4620 är skapade. \r\nFör en korrekt överföring/beräkning av F-Skatt \r\nbör någon av dessa vara skapade.");
                }

                SkatteberakningMain.Fysiker_Indata indata = new SkatteberakningMain.Fysiker_Indata();
                SkatteberakningMain.Fysiker_Utdata utdata = new SkatteberakningMain.Fysiker_Utdata();
                SkatteberakningMain.Fysiker result = new SkatteberakningMain.Fysiker(indata, utdata);

                if (indata != null && utdata != null && result != null)
                {
                    double aar = Double.Parse("2012");

                    if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != 0 && ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr != aar)
                    {
                        // As in the 2012 path of Set4314Values, only the lower bound (aar − 4) is
                        // tested when dodsbo is set.
                        if (((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr > (aar - 4))
                        {
                            dodsbo = true;
                        }
                        else if ((((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).DodsAr <= (aar - 4)))
                        {
                            dodsboForeAr = true;
                        }
                    }

                    indata.namn = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).Name;
                    indata.pNr = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).PersonNo;
                    indata.streetAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).StreetAdress;
                    indata.postAdress = ((BasInfo)WinSkattMainClass.WinSkattMain.Instance.BasInfo).ZipCode;

                    indata.lkfKod = WinSkattMainClass.WinSkattMain.Instance.AppData.LkfKod;
                    indata.medlemISvenskaKyrkan = WinSkattMainClass.WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan;
                    indata.kommunalSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.KommunSkatt;
                    indata.forsamlingsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.ForsamlingsSkatt;
                    indata.begravningsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AppData.BegravningsSkatt;
                    indata.singel = singel;
                    indata.dodsbo = dodsbo;
                    indata.dodsbo1991EllerTidigare = dodsboForeAr;
                    indata.kommun = WinSkattMainClass.WinSkattMain.Instance.AppData.Kommun;
                    indata.forsamling = WinSkattMainClass.WinSkattMain.Instance.AppData.Forsamling;

                    

                    // The person inputs for 2012 also come from instance 1 of form 418.
                    if (FormExist(418, 1))
                    {
                        indata.preliminarASkatt = GetField(418000042) + GetField(418000106);

                        indata.preliminarKSkatt = GetField(418005070, 1) * 0.3;           

                        indata.inkomstTjanst = GetField(418000101, 1) + GetField(418000102, 1) + GetField(418000103, 1)
                            + GetField(418000104, 1) + GetField(418000105, 1) + GetField(418000115, 1) + GetField(418000118, 1)
                            + GetField(418000119, 1)
                             - (
                                CTMath.PosValue(GetField(418005050, 1) - 10000)
                                + GetField(418005051, 1) + GetField(418005052, 1)
                                + CTMath.PosValue(GetField(418005053, 1) - 5000) + GetField(418005060, 1)
                               );

                        indata.underlagJobbSkatteavdrag = CTMath.PosValue(GetField(418000101, 1) + GetField(418000112, 1)
                                                        - CTMath.MaxValue(0, GetField(418005050, 1) - 10000)
                                                        - GetField(418005051, 1) - GetField(418005052, 1)
                                                        - CTMath.MaxValue(0, GetField(418005053, 1) - 5000)
                                                        - GetField(418005060, 1));

                        

                    }
                    result.Compute();

                    //then -> "F-skatt per kalenderår" ska med
                    F4314 = utdata.slutligSkatt + indata.preliminarKSkatt;
                }






                SetField(840000010, GetField(900000017, 1));

                SetField(840000011, GetField(900000018, 1));

                SetField(840000012, GetField(900000019, 1));

                SetField(840000013, GetField(900000020, 1));

                SetField(840000015, GetField(900005003, 1));

                SetField(840000016, GetField(900000022, 1));


                SetField(840000020, (GetField(900000061, 1) - GetField(900000074, 1)));

                SetField(840000021, GetField(900005012, 1));

                SetField(840000022, (GetField(900000025, 1) + GetField(900000026, 1)));





                // The 2400 threshold and base-amount rule here use the 900 fields, with form 418
                // as the fallback.
                if ((GetField(900005018, 1) - F4314) < 2400)
                {
                    SetField(840000025, 0);
                    SetField(840000060, "Underlaget att fördela understiger 2000 kr, ingen fördelning kommer att ske");
                }
                else
                {
                    if (GetField(900000017, 1) != 0)
                    {
                        SetField(840000025, (GetField(900005018, 1) - F4314));
                    }
                    else
                    {
                        if (FormExist(418, 1))
                        {
                            SetField(840000025, (GetField(900005018, 1) - GetField(418005070, 1) * 0.3));
                        }

                    }
                    SetField(840000060, "");
                }

                // The count and amount saved for 2012/4314NY are restored from 840000706/840000707
                // before the plan is built.
                SetField(840000027, GetField(840000706));
                SetField(840000028, GetField(840000707));

                SetBetalningsPlan();
            }
            else
            {
                // This message is shown when neither year branch matches, which leaves
                // 840000010–840000028 unchanged.
                QuickMessage.Show("Ingen skatteberäkning för fysiska personer är skapad, överföring är ej möjligt.");
            }


            // 840000170 comes from form 418 here, so the amount subtracted in PreProcessForm
            // matches the form type chosen.
            if (FormExist(418, 1))
            {
                SetField(840000170, GetField(418000042));
            }
        }


        #endregion
    }
}
