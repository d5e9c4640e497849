/*
 * Fills this worksheet when it is opened and keeps its totals in step when the user edits it.
 * PreProcessForm copies basic personal data when main form 135 is active. It then gathers gain and
 * loss values from the multiples of forms 352, 353 and 351 that are linked to this form's own
 * multiple. It sorts the 352 and 353 values into rate buckets, writes each bucket total and its
 * product with a fixed rate, and adds these into grand totals. ProcessControl repeats the same
 * formulas for the edited field, and it relies on the link count that PreProcessForm stored in
 * nof.
 */
using System.Windows;
using System.Windows.Controls;
using CoreMainForm;
using CoreCommonTypes;
using CoreFormModel;
using CommonWinSkattFunctions;
using WinSkattMainClass;




namespace Forms
{

    public class P_3700_1 : WinSkattFormWorksheet
    {


        #region Constructor
        public P_3700_1(long pageNo, long multNo) :
            base(pageNo, multNo)
        {


        } // base.PageNo, base.MultNo
        #endregion Constructor
        /// <summary>
        /// Holds the combined number of links from this form to forms 351, 352 and 353, as counted
        /// in PreProcessForm. ProcessControl reads it too, so until PreProcessForm has run on this
        /// instance it keeps the default 0 and every check takes the below-three branch.
        /// </summary>
        private long nof;
        #region Events
        //
        // Använd mallen Events i menyn Redigera/Infoga text för att skapa händelser för detta formulär.
        //
        public override int PreProcessForm()
        {
            //
            // Användaren har valt formuläret
            //
            base.PreProcessForm();

            // Basic data is copied only when the main form is 135, and each value is copied only
            // when it is non-empty, so an empty source never overwrites a field that already has
            // content.
            if (GetMainForm() == 135L)
            {
                // grunduppgifter
                if (WinSkattMain.Instance.BasInfo.PersonNo.Length != 0)
                {
                    this.SetField(355000004, WinSkattMain.Instance.BasInfo.PersonNo);
                }
                if (WinSkattMain.Instance.BasInfo.Name.Length != 0)
                {
                    this.SetField(355000005, WinSkattMain.Instance.BasInfo.Name);
                }
                if (WinSkattMain.Instance.BasInfo.StreetAdress.Length != 0)
                {
                    this.SetField(355000006, WinSkattMain.Instance.BasInfo.StreetAdress);
                }
                // ZipCode and City are tested together, so the field is set when either one has
                // text. An empty ZipCode gives a value that starts with a space, such as " City".
                if ((WinSkattMain.Instance.BasInfo.ZipCode + WinSkattMain.Instance.BasInfo.City).Length != 0)
                {
                    this.SetField(355000007, WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);
                }
            }
            // uppgifter om kapitalvinst
            double stVinst = 0d;
            double totStVinst = 0d;
            double totStForlust = 0d;
            double delStVinst = 0d;
            double delStForlust = 0d;
            double anVinst1 = 0d;
            double stSum25 = 0d;
            double stSumMin25 = 0d;
            double stSum30 = 0d;
            double stSum35 = 0d;
            double stSum40 = 0d;
            double stSum45 = 0d;
            double stSum50 = 0d;
            // The count covers all three source forms together, and it decides where gains land.
            // With one link they go to the total gain and loss sums, and with two links to the
            // partial sums. With three or more links only the loss-side value, field 13 or 9, is
            // added into stVinst.
            nof = this.NofLinkes(355, 351) + this.NofLinkes(355, 352) + this.NofLinkes(355, 353);
            if (IsLinked(355, 351L) || IsLinked(355, 352L) || IsLinked(355, 353L))
            {

                // Walks every multiple of form 352 but uses only those linked to this form's own
                // multiple number, so rows linked to other multiples of this form are ignored.
                for (long mult = GetFirstMultNoInForm(352L); mult != 0L; mult = GetNextMultNoInForm(352L, mult))
                {

                    if (FormModel.IsLinkedTo(352L, mult, 355L, this.GetMultNo()))
                    {
                        // kvot av aktieförsäljningen
                        if (nof < 3L)
                        {
                            if (nof == 1L)
                            {
                                totStVinst = totStVinst + GetField(352000012, mult, null);
                                totStForlust = totStForlust + GetField(352000013, mult, null);
                            }
                            if (nof == 2L)
                            {
                                delStVinst = delStVinst + GetField(352000012, mult, null);
                                delStForlust = delStForlust + GetField(352000013, mult, null);
                            }
                        }
                        else
                        {
                            stVinst = stVinst + GetField(352000013, mult, null);
                        }

                        // A field 18 value other than the seven listed rates adds to no bucket.
                        // For example, field 18 = 10 with field 13 = 2000 adds 2000 to stSum30.
                        // That later gives 355000026 = 2000 and 355000028 = 2000 × 0.1 = 200.
                        if (GetField(352000018, mult, null) == 0.0)
                        {
                            stSum25 = stSum25 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 5.0)
                        {
                            stSumMin25 = stSumMin25 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 10.0)
                        {
                            stSum30 = stSum30 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 15.0)
                        {
                            stSum35 = stSum35 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 20.0)
                        {
                            stSum40 = stSum40 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 25.0)
                        {
                            stSum45 = stSum45 + GetField(352000013, mult, null);
                        }
                        if (GetField(352000018, mult, null) == 30.0)
                        {
                            stSum50 = stSum50 + GetField(352000013, mult, null);
                        }
                    }
                }
                // Handles form 353 the same way as the 352 loop, reading the matching 353 fields,
                // so both forms feed the same running totals and buckets.
                for (long mult = GetFirstMultNoInForm(353L); mult != 0L; mult = GetNextMultNoInForm(353L, mult))
                {

                    if (FormModel.IsLinkedTo(353L, mult, 355L, this.GetMultNo()))
                    {
                        // kvot av aktieförsäljningen
                        if (nof < 3L)
                        {
                            if (nof == 1L)
                            {
                                totStVinst = totStVinst + GetField(353000012, mult, null);
                                totStForlust = totStForlust + GetField(353000013, mult, null);
                            }
                            if (nof == 2L)
                            {
                                delStVinst = delStVinst + GetField(353000012, mult, null);
                                delStForlust = delStForlust + GetField(353000013, mult, null);
                            }
                        }
                        else
                        {
                            stVinst = stVinst + GetField(353000013, mult, null);
                        }

                        if (GetField(353000018, mult, null) == 0.0)
                        {
                            stSum25 = stSum25 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 5.0)
                        {
                            stSumMin25 = stSumMin25 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 10.0)
                        {
                            stSum30 = stSum30 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 15.0)
                        {
                            stSum35 = stSum35 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 20.0)
                        {
                            stSum40 = stSum40 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 25.0)
                        {
                            stSum45 = stSum45 + GetField(353000013, mult, null);
                        }
                        if (GetField(353000018, mult, null) == 30.0)
                        {
                            stSum50 = stSum50 + GetField(353000013, mult, null);
                        }
                    }
                }
                // Holds the partial gain summed from 352 and 353 and resets the running value, so
                // the 351 loop below builds its own partial gain, which is added to it later.
                double delStVinstFrom352And353 = delStVinst;
                delStVinst = 0.0;
                // Rows from form 351 feed the gain and loss sums from fields 8 and 9, and each
                // linked row also adds field 9 to anVinst1. They never feed the rate buckets.
                for (long mult = GetFirstMultNoInForm(351L); mult != 0L; mult = GetNextMultNoInForm(351L, mult))
                {
                    if (FormModel.IsLinkedTo(351L, mult, 355L, this.GetMultNo()))
                    {
                        if (nof < 3L)
                        {
                            if (nof == 1L)
                            {
                                totStVinst = totStVinst + GetField(351000008, mult, null);
                                totStForlust = totStForlust + GetField(351000009, mult, null);
                            }
                            if (nof == 2L)
                            {
                                delStVinst = delStVinst + GetField(351000008, mult, null);
                                delStForlust = delStForlust + GetField(351000009, mult, null);
                            }
                        }
                        else
                        {
                            stVinst = stVinst + GetField(351000009, mult, null);
                        }
                        anVinst1 = anVinst1 + GetField(351000009, mult, null);
                    }
                }

                // The bucket totals are written first because the products below read them back
                // with GetField rather than using the local sums.
                SetField(355000021, stSum25);
                SetField(355000022, stSumMin25);
                SetField(355000026, stSum30);
                SetField(355000030, stSum35);
                SetField(355000034, stSum40);
                SetField(355000038, stSum45);
                SetField(355000042, stSum50);
                SetField(355000024, GetField(355000022) * 0.05);
                SetField(355000028, GetField(355000026) * 0.1);
                SetField(355000032, GetField(355000030) * 0.15);
                SetField(355000036, GetField(355000034) * 0.2);
                SetField(355000040, GetField(355000038) * 0.25);
                SetField(355000044, GetField(355000042) * 0.3);
                // 355000052 is not filled in this method, so this product uses whatever value that
                // field already holds.
                SetField(355000054, GetField(355000052) * 0.3);

                // With fewer than three links, gains and losses are written to separate fields.
                // With three or more, 355000015 is cleared and the summed stVinst goes straight
                // into 355000017, leaving 355000010, 355000011 and 355000014 as they were.
                if (nof < 3L)
                {
                    SetField(355000010, totStVinst);
                    SetField(355000011, totStForlust);
                    // 355000014 is the 351 partial gain plus the 352/353 partial gain.
                    SetField(355000014, delStVinst + delStVinstFrom352And353);
                    SetField(355000015, delStForlust);
                }
                else
                {
                    SetField(355000015, 0);
                    SetField(355000017, stVinst);
                }
                SetField(355000020, anVinst1);
            }
            // This runs even when nothing is linked, so 355000017 stays equal to 355000011 plus
            // 355000015 whenever nof is below three. With three or more links, the value set above
            // is kept.
            if (nof < 3L)
            {
                SetField(355000017, SumFields(new long[] {
				355000011,
				355000015}));
            }
            // Grand totals are built in dependency order. 355000046 and 355000048 are set before
            // 355000056 and 355000058, which add them together with 355000050, 355000052 and
            // 355000054.
            SetField(355000046, SumFields(new long[] {
			355000020,
			355000021,
			355000022,
			355000026,
			355000030,
			355000034,
			355000038,
			355000042}));
            SetField(355000048, SumFields(new long[] {
			355000024,
			355000028,
			355000032,
			355000036,
			355000040,
			355000044}));
            SetField(355000056, SumFields(new long[] {
			355000046,
			355000050,
			355000052}));
            SetField(355000058, SumFields(new long[] {
			355000048,
			355000054}));
            return 0;
        }

        public override int PostProcessForm()
        {
            //
            // Formuläret är klart att visas
            //
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            //
            // Ett kontrollfält har ändrats
            //
            base.ProcessControl(controlNo);
            // Each edit recomputes only the totals that depend on the changed field. It uses the
            // same formulas as PreProcessForm, so both paths give the same result.
            switch (controlNo)
            {
                case 355000004:
                    this.CheckPersonNumber(controlNo, 0L);
                    break;
                case 355000003:
                case 355000008:
                    this.CheckDate(controlNo, 0L);
                    break;
                case 355000011:
                case 355000015:
                case 355000017:
                    // nof comes from the last PreProcessForm on this instance. With three or more
                    // links an edit here leaves 355000017 unchanged.
                    if (nof < 3)
                    {
                        this.SetField(355000017, SumFields(new long[] { 355000011, 355000015 }));
                    }
                    break; case 355000020:
                case 355000021:
                case 355000022:
                case 355000026:
                case 355000030:
                case 355000034:
                case 355000038:
                case 355000042:
                case 355000046:
                case 355000050:
                case 355000052:
                case 355000056:
                    // Any edited amount or subtotal reruns every product and then every sum.
                    // 355000046 and 355000056 are rewritten even when one of them was the field
                    // edited, so a value typed there is replaced by the computed sum.
                    SetField(355000024, GetField(355000022) * 0.05);
                    SetField(355000028, GetField(355000026) * 0.1);
                    SetField(355000032, GetField(355000030) * 0.15);
                    SetField(355000036, GetField(355000034) * 0.2);
                    SetField(355000040, GetField(355000038) * 0.25);
                    SetField(355000044, GetField(355000042) * 0.3);
                    SetField(355000054, GetField(355000052) * 0.3);
                    SetField(355000046, SumFields(new long[] {
				355000020,
				355000021,
				355000022,
				355000026,
				355000030,
				355000034,
				355000038,
				355000042}));
                    SetField(355000056, SumFields(new long[] {
				355000046,
				355000050,
				355000052}));

                    SetField(355000048, SumFields(new long[] {
				355000024,
				355000028,
				355000032,
				355000036,
				355000040,
				355000044}));
                    SetField(355000058, SumFields(new long[] {
				355000048,
				355000054}));
                    // An edit to a product or a grand total rebuilds only 355000048 and 355000058.
                    // The individual products keep what was entered, so 355000024 typed as 60
                    // counts as 60 even if 355000022 × 0.05 differs.
                    break; case 355000024:
                case 355000028:
                case 355000032:
                case 355000036:
                case 355000040:
                case 355000044:
                case 355000048:
                case 355000054:
                case 355000058:
                    SetField(355000048, SumFields(new long[] {
				355000024,
				355000028,
				355000032,
				355000036,
				355000040,
				355000044}));
                    SetField(355000058, SumFields(new long[] {
				355000048,
				355000054}));
                    break;


            }
            return 0;
        }

        #endregion Events

        #region Knapphändelser

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Passes the click on to the base button handling. The empty switch gives no control
            // its own right-button action.
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {

            }
            return 0;
        }

        #endregion Knapphändelser

        #region HelpProcedures
        #endregion HelpProcedures
    } // class P_3700_1


} // namespace Forms
