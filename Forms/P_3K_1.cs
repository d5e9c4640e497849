/*
 * Drives the 203 worksheet. On opening it copies the AppData flag IsDubblaTaxeringsAr into a pair
 * of X boxes, pulls amounts from linked forms 197, 265, 545, 546 and 198, recalculates, and
 * registers right-click menus on three fields. ProcessControl sends edits either through the
 * linked-form pull followed by SumAll, or through SumAll alone, so derived fields follow their
 * inputs. SumAll nets two fixed field lists into a gain field and a loss field, and asks form 190
 * to recalculate only when either result changes. The right-click items either fetch amounts from
 * form 250 or fill 203000043 from a share of the net, then rerun the normal control handling.
 */
using WinSkattMainClass;
using CoreSharedResources;
using WinSkattInfo;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CommonWinSkattFunctions;

namespace Forms
{
    //203.001 P_3K Minihandledning 3K: Kapitalvinst
    public class P_3K_1 : WinSkattFormWorksheet
    {
        public P_3K_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        /// <summary>
        /// Runs each time the page is prepared: base setup, then the check-box pair, then linked
        /// amounts and totals, and last the right-click menus whose texts come from
        /// ProcessDynamicContextPopUpMenuItems.
        /// </summary>
        public override int PreProcessForm() 
        {
            base.PreProcessForm();

            // The nullable flag has three states: null leaves both 203000010 and 203000011 empty,
            // true marks only 203000010, and false marks only 203000011, so at most one box
            // carries an X.
            if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == null)
            {
                SetField(203000010, null);
                SetField(203000011, null);
            }
            else
            {
                if ((WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.Value == true) && (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr != null))
                {
                    SetField(203000011, null);
                    SetField(203000010, "X");
                }
                else
                {
                    SetField(203000011, "X");
                    SetField(203000010, null);
                }
            }

            // Linked amounts must be in place before SumAll, because this call overwrites several
            // fields that SumAll adds or subtracts (030 to 034 and 036).
            GetValuesFromLinkedForms();

            SumAll();

            //Popp up meny for de som har högerklik
            InitializePopupMenu(203000037);
            InitializePopupMenu(203000038);
            InitializePopupMenu(203000043);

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

            switch (controlNo)
            {
                case 203000010:
                case 203000011:
                    // ToggleCheckBoxStatusX treats 203000010 and 203000011 as one pair, and then
                    // both current X states go to DubblaTaxeringsYear, so the stored choice
                    // follows the boxes.
                    ToggleCheckBoxStatusX(controlNo, 203000010, 203000011);
                    DubblaTaxeringsYear(GetXField(203000010), GetXField(203000011));
                    break;

                // Field 203000022 feeds 203000036 inside GetValuesFromLinkedForms, so a change
                // here reruns the linked pull and not only SumAll.
                case 203000022:

                    GetValuesFromLinkedForms();

                    SumAll();
                    
                    break;

                // These fields feed SumAll directly or through 203000042, 203000052 and the
                // 910/917 block, so editing any of them recalculates the totals.
                case 203000030:
                case 203000031:
                case 203000032:
                case 203000033:
                case 203000034:
                case 203000035:
                case 203000036:
                case 203000037:
                case 203000038:
                case 203000039:
                case 203000040:
                case 203000041:
                case 203000042:
                case 203000043:
                case 203000044:
                case 203000102:
                case 203000104:
                case 203000105:
                case 203000910:
                case 203000917:

                    SumAll();
                    break;
            }

            return 0;
        }

        /// <summary>
        /// While a link exists, fields copied from other forms are filled and locked. For form 265
        /// and for the 545/546/198 group, the fields are unlocked again when no link exists, and
        /// earlier values are kept.
        /// </summary>
        public void GetValuesFromLinkedForms() 
        {
            //Hämta Aktiebyte från länkad blankett
            if (IsLinked(203, 197))
            {
                // While form 197 is linked, 203000030 and 203000031 are disabled and take the sums
                // of 197000024 and 197000025 over every connected multiple of that form.
                EnableControls(false, 203000030, 203000031);

                double tempAktiebyteAnskaffningssumma = 0;
                double tempAktiebytePengarOmfattas = 0;

                tempAktiebyteAnskaffningssumma = SumFieldsOnAllConnectedMultiples(203, 197, 197000024);

                tempAktiebytePengarOmfattas = SumFieldsOnAllConnectedMultiples(203, 197, 197000025);

                SetField(203000030, tempAktiebyteAnskaffningssumma);//(re) Aktiebyte - Anskaffningsutgift

                SetField(203000031, tempAktiebytePengarOmfattas);//(re) Aktiebyte - Pengar som omfattas
            }
            
            //Hämta Framskjuten slutbeskattning från länkad blankett
            if (IsLinked(203, 265))
            {
                // With form 265 linked, 203000032 (the sum of two 265 fields) and 203000034 become
                // read-only.
                SetReadOnlyOnControls(true, true, 203000032, 203000034);

                SetField(203000032, SumFieldsOnAllConnectedMultiples(203, 265, new long[] { 265000130, 265005197 }));//(re) Framskjuten slutbeskattning - Anskaffningsutgift

                SetField(203000034, SumFieldsOnAllConnectedMultiples(203, 265, 265010086));//(re) Framskjuten slutbeskattning - Uppskovsbelopp enligt 42 kap. 18§ Inkomstskattelagen (1999:1229)
            }
            else
            {
                SetReadOnlyOnControls(false, false, 203000032, 203000034);
            }

            // The next three loops walk every multiple of forms 545, 546 and 198. A multiple
            // number of 0 ends each walk. Only multiples linked to form 203 multiple 1 are added,
            // and one flag records whether any of them was linked.
            bool localAnyLinkedUtmatningAvrakningarOrForms = false;
            double localCurrentLocalUtmatningAvrakningarAnskaffningsutgifter = 0;
            double localCurrentLocalUtmatningAvrakningarUppskovsbelopp = 0;
            long localLocalUtmatningAvrakningarMultNo = GetFirstMultNoInForm(545);
            while (localLocalUtmatningAvrakningarMultNo != 0)
            {
                if ((FormModel.IsLinkedTo(545, localLocalUtmatningAvrakningarMultNo, 203, 1))) 
                {
                    localAnyLinkedUtmatningAvrakningarOrForms = true;
                    if (GetField(545000244, localLocalUtmatningAvrakningarMultNo) != 0)
                    {
                        localCurrentLocalUtmatningAvrakningarUppskovsbelopp = localCurrentLocalUtmatningAvrakningarUppskovsbelopp + GetField(545000244, localLocalUtmatningAvrakningarMultNo);
                    }
                    localCurrentLocalUtmatningAvrakningarAnskaffningsutgifter = localCurrentLocalUtmatningAvrakningarAnskaffningsutgifter + GetField(545000242, localLocalUtmatningAvrakningarMultNo);
                }              
                localLocalUtmatningAvrakningarMultNo = GetNextMultNoInForm(545, localLocalUtmatningAvrakningarMultNo);
            }

            double localCurrentINeringOmstrukAnskaffningsutgifter = 0;
            long localINeringOmstrukMultNo = GetFirstMultNoInForm(546);
            while (localINeringOmstrukMultNo != 0)
            {
                if ((FormModel.IsLinkedTo(546, localINeringOmstrukMultNo, 203, 1))) 
                {
                    localAnyLinkedUtmatningAvrakningarOrForms = true;
                    // Form 546 adds to the acquisition total that 198 also feeds, and to the
                    // deferral total that 545 also feeds.
                    localCurrentINeringOmstrukAnskaffningsutgifter = localCurrentINeringOmstrukAnskaffningsutgifter + GetField(546000265, localINeringOmstrukMultNo);
                    localCurrentLocalUtmatningAvrakningarUppskovsbelopp = localCurrentLocalUtmatningAvrakningarUppskovsbelopp + GetField(546000266, localINeringOmstrukMultNo);
                }               
                localINeringOmstrukMultNo = GetNextMultNoInForm(546, localINeringOmstrukMultNo);
            }

            double localCurrentINeringOmstrukKapitalvinstSpecifieringsbeslut = 0;
            long localINeringOmstrukSpECmultno = GetFirstMultNoInForm(198);
            while (localINeringOmstrukSpECmultno != 0)
            {
                if ((FormModel.IsLinkedTo(198, localINeringOmstrukSpECmultno, 203, 1))) 
                {
                    localAnyLinkedUtmatningAvrakningarOrForms = true;
                    // Form 198 adds its own acquisition amount and a separate total, which goes
                    // into 203000036 next to the deferral.
                    localCurrentINeringOmstrukAnskaffningsutgifter = localCurrentINeringOmstrukAnskaffningsutgifter + GetField(198000154, localINeringOmstrukSpECmultno);
                    localCurrentINeringOmstrukKapitalvinstSpecifieringsbeslut = localCurrentINeringOmstrukKapitalvinstSpecifieringsbeslut + GetField(198000155, localINeringOmstrukSpECmultno);
                }
                localINeringOmstrukSpECmultno = GetNextMultNoInForm(198, localINeringOmstrukSpECmultno);
            }

            // Example: a linked 545 multiple with 545000242 = 10 000 and 545000244 = 3 000, a
            // linked 198 multiple with 198000154 = 2 000 and 198000155 = 500, and 203000022 = 1
            // 000 give 203000033 = 12 000 and 203000036 = 3 000 + 500 + 1 000 = 4 500.
            if (localAnyLinkedUtmatningAvrakningarOrForms)
            {
                SetReadOnlyOnControls(true, true, 203000033, 203000036);
                SetField(203000033, localCurrentLocalUtmatningAvrakningarAnskaffningsutgifter + localCurrentINeringOmstrukAnskaffningsutgifter);//(re) Anskaffningsutgift
                SetField(203000036, (localCurrentLocalUtmatningAvrakningarUppskovsbelopp + localCurrentINeringOmstrukKapitalvinstSpecifieringsbeslut) + GetField(203000022));
            }
            // With nothing linked, 203000036 is just the user's own amount in 203000022 and both
            // fields are editable; 203000033 keeps whatever was entered.
            if (!localAnyLinkedUtmatningAvrakningarOrForms)
            {
                SetField(203000036, GetField(203000022)); //Eget uppskovsbelopp >>>
                SetReadOnlyOnControls(false, false, 203000033, 203000036);
            }            
        }

        /// <summary>
        /// Called only from the right-click on 203000037 or 203000038. Without a link to form 250,
        /// both fields keep their values.
        /// </summary>
        public void GetValuesFromN4() 
        {
            //Hämta belopp från N4
            if (IsLinked(203, 250))
            {
                SetField(203000037, SumFieldsOnAllConnectedMultiples(203, 250, 250000033));//(re) Avdrag vid beskattning av kapitalvinst
                SetField(203000038, SumFieldsOnAllConnectedMultiples(203, 250, new long[] { 250000112, 250000152 }));//(re) Intäkter som omfattas av kapitalvinstberäkningen
            }
        }

        public override void SumAll() 
        {
            // The previous gain and loss are saved so that the form 190 cascade at the end runs
            // only when one of them actually changed.
            double OldAktUppskovPeriodiseringKapitalvinsten = GetField(203000050);
            double OldAktUppskovPeriodiseringKapitalforlusten = GetField(203000051);

            // A default is written only when 203000104 is zero, so a value the user entered
            // survives. The default is 1.188 formatted to text and cut to its first four
            // characters: if the text is "1,188", "1,18" is stored back as 1.18.
            if (GetField(203000104) == 0) 
            {
                string localTempFOLK10schablonMetod = CoreCommonTypes.FormatString.DoubleToString(1.188);
                localTempFOLK10schablonMetod = localTempFOLK10schablonMetod.Substring(0, 4);
                SetField(203000104, FormatString.StringToDouble(localTempFOLK10schablonMetod)); //(fö) Schablonmetod
            }
            // A 17-character RakenAr has its first eight characters passed to GetYearFromFullDate
            // to get the year tested below. With any other length, localYear stays the raw text.
            string localRakenAr = WinSkattMain.Instance.AppData.RakenAr;
            string localYear = WinSkattMain.Instance.AppData.RakenAr;
            if (localRakenAr.Length == 17)
            { 
                localYear = localYear.Substring(0, 8);
                localYear = CoreCommonTypes.Date.GetYearFromFullDate(localYear); 
            }
            
            // For example, 203000105 = 1 000 000 gives 4 000.
            SetField(203000052, GetField(203000105) * 0.004); //(Use) proc 0,40%


            // Three cases. An empty or one-character RakenAr applies 203000104 to one hundredth of
            // 203000102 (1.18 and 500 000 give 5 900). A 17-character period whose year is 2008 or
            // later also multiplies by GetExactAccountYearLength. Anything else sets 0.
            if (localRakenAr.Length == 1 || localRakenAr.Length == 0)
            {
                SetField(203000042, GetField(203000104) * (GetField(203000102) / 100)); //(Use) Anskaffningsutgift inklusive försäljningskostnader  
            }
            else if (localRakenAr.Length == 17 && FormatString.StringToLong(localYear) >= 2008)
            {
                double localAccountingYearLength = CoreCommonTypes.Date.GetExactAccountYearLength(localRakenAr, true); 
                SetField(203000042, (localAccountingYearLength * GetField(203000104) * (GetField(203000102) / 100)));
            }
            else { SetField(203000042, 0); }


            // Eight added fields minus eight deducted ones. 203000052, 203000043 and 203000044
            // count here but are left out of the right-click figure for 203000043.
            double tempAktieratt = SumFields(new long[] { 203000030, 203000032, 203000033, 203000038, 203000040, 203000041, 203000042, 203000052 });
            double netAmount = tempAktieratt - SumFields(new long[] { 203000031, 203000034, 203000035, 203000036, 203000037, 203000039, 203000043, 203000044 });

            // CTMath.PosValue and CTMath.AbsNegValue split the one net amount between the gain
            // field 203000050 and the loss field 203000051.
            SetField(203000050, CTMath.PosValue(netAmount));//(re) AB Resultat av avyttring av kapitalvinst > 0 kr överföring EG1102-181, rad A27
            SetField(203000051, CTMath.AbsNegValue(netAmount));//(re) AB Resultat av avyttring av kapitalvinst kt 0 kr överföring EG1102-181, rad A50

            // The label and amount in 911/912 appear when 040 or 910 is nonzero. Because 912
            // copies 040, it shows 0 when only 910 is set.
            if (GetField(203000040) != 0 || GetField(203000910) != 0)
            {
                SetField(203000911, "I år deklarerad intäkt enligt punkt 2.11");
                SetField(203000912, GetField(203000040));//(re)
            }
            else 
            {
                SetField(203000911, "");
                SetField(203000912, 0);//(re)
            }

            // When 910 is nonzero, the texts appear, 917 becomes editable, and 915 is the positive
            // part of 910 minus (040 + 917). Example: 30 000 − (10 000 + 5 000) gives 15 000.
            // Otherwise everything is cleared and 917 is locked.
            if (GetField(203000910) != 0)
            {
                SetField(203000913, "Kvarvarande negativ justerad anskaffningsutgift");
                SetField(203000914, "som ska deklareras tax 2014-2020");
                SetField(203000915, CTMath.PosValue(GetField(203000910) - (GetField(203000040) + GetField(203000917))));//(re)
                SetField(203000916, "Förra årets deklarerade intäkt");
                SetReadOnlyOnControl(203000917, false);
            }
            else 
            {
                SetField(203000913, "");
                SetField(203000914, "");
                SetField(203000915, 0);//(re)
                SetField(203000916, "");
                SetReadOnlyOnControl(203000917, true, true);
            }

            // Form 190 is recalculated only when the gain or the loss changed, so an edit that
            // leaves both unchanged does not cascade.
            if (OldAktUppskovPeriodiseringKapitalvinsten != GetField(203000050) || OldAktUppskovPeriodiseringKapitalforlusten != GetField(203000051))//(re)
            {
                SumLinkedForms(190, 203);
            }            
        }

        /// <summary>
        /// Right-click handler. The choice argument is not read, because each registered field has
        /// exactly one menu item.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice) 
        {
            base.ProcessButtonClicked(controlNo);

            double TempAktieratt = 0;

            switch (controlNo)
            {
                case 203000037:
                case 203000038: 

                    // After the form 250 amounts are fetched, ProcessControl is rerun for the same
                    // field, and its SumAll case recomputes the totals.
                    GetValuesFromN4();

                    ProcessControl(controlNo);
                    break;

                case 203000043:

                    // The positive part of this net is multiplied by 25/100, so a net of 200 000
                    // stores 50 000 in 203000043.
                    TempAktieratt = SumFields(new long[] { 203000030, 203000032, 203000033, 203000038, 203000040, 203000041, 203000042 });
                    TempAktieratt = TempAktieratt - SumFields(new long[] { 203000031, 203000034, 203000035, 203000036, 203000037, 203000039 });
                    SetField(203000043, CTMath.PosValue(TempAktieratt) * (25.0 / 100));

                    ProcessControl(controlNo);

                    break;
            }

            return 0;
        }

        /// <summary>
        /// Returns the single menu text for the three fields registered in PreProcessForm, and null
        /// for any other field.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo) 
        {
            string[] localStrPopupText = null;
            if (controlNo == 203000037 || controlNo == 203000038)
            {
                localStrPopupText = new string[] { "Hämta belopp från N4" };
            }

            if (controlNo == 203000043)
            {
                localStrPopupText = new string[] { "Beräkna maximal avsättning till periodiseringsfond" };
            }

            return localStrPopupText;
        }
    }
}
