/*
 * Computes a worksheet page of income rows, each holding a year, an amount and a percent, writes
 * each row's tax into derived columns and totals those columns into two sums. ProcessControl maps
 * a changed field to its row by the field number's remainder modulo 6, with a different remainder
 * layout in each of three field ranges. It then calls ProcessRowAfter2008, which classifies the
 * row's year with GetTypeOfTax, caps the amount and writes the tax into one column. Each row
 * recomputation ends in SumAll, which rebuilds SummaA3 and SummaA4 and updates linked forms only
 * when a total changed. PreProcessForm reruns every row when the page opens, and the left-click
 * handler opens the main return named by the hyperlink.
 */
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// P-BUFH-1
    /// </summary>

    /************************************************************************
     * OBS! Koden i denna funktion ska ej underhållas.                      *
     *      WinSkatt och alla dess formulär ska underhållas enbart i        *
     *      formulärgeneratorn.                                             *
     *                                                                      *
     *      Koden genereras i formulärgeneratorn med hjälp av mallarna      *
     *      WinSkattFormProperties.stg, WinSkattFormWorksheetFunctions.stg  *
     *      och FormFunctionFileSection.stg, som finns lagrad i kataloger   *
     *      hörande till WinSkatts projektträd. De finns också utlagda som  *
     *      backup filer under katalogen .\adm\stmal-och-satser.            *
     *                                                                      * 
     ************************************************************************/

    public class P_BUFH_1 : WinSkattFormWorksheet
    {

        #region Fields
        //-------------------------------------------------------------------
        // Fields
        //
        private const long UPPLYSNINGSKOD = 565000900;
        /// <summary>
        /// Base control for the row layout. Every row control, both sum lists and the
        /// PreProcessForm calls are offsets from it, so changing it moves all of them.
        /// </summary>
        private const long INKOMSTSLAG1 = 565000006;
        private const long SummaA3 = 565000146;
        private const long SummaA4 = 565000147;
        /// <summary>
        /// Avgift is derived in ProcessControl as Intakter times Procent over 100. Avgift equals
        /// INKOMSTSLAG1 + 149, which is one of the fields SumAll adds into SummaA3.
        /// </summary>
        private const long Intakter = 565000153;
        private const long Procent = 565000154;
        private const long Avgift = 565000155;
        #endregion //Fields


        #region Constructor(s)
        //-------------------------------------------------------------------
        // Constructor(s)
        //
        public P_BUFH_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Metoden anropas av WinSkatt arbetsytan när ett formulär skall visas.
            // Detta är entrÇpunkten till det egna formulärets kod.
        }
        #endregion //Constructor(s)


        #region Methods
        //-------------------------------------------------------------------
        // Methods
        //

        //-------------------------------------------------------------------
        // Method:  PreProcessForm
        //
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The link text names the main return this page belongs to. Any other main form
            // disables the link, and clicking it then leaves controlNoToShow at 0.
            switch (GetMainForm())
            {
                case 102: this.SetHyperlinkText(UPPLYSNINGSKOD, "INK1");
                    break;
                case 135: this.SetHyperlinkText(UPPLYSNINGSKOD, "INK2");
                    break;
                case 190: this.SetHyperlinkText(UPPLYSNINGSKOD, "INK3");
                    break;
                case 140: this.SetHyperlinkText(UPPLYSNINGSKOD, "INK4");
                    break;
                default: this.EnableControl(UPPLYSNINGSKOD, false);
                    break;
            }


            // Visits each row's amount control in steps of six so stored rows get their tax
            // columns and totals recomputed on open. The larger steps from 42 to 50 and from 86 to
            // 100 follow the gaps between the three row ranges that ProcessControl recognises.
            ProcessControl(INKOMSTSLAG1);
            ProcessControl(INKOMSTSLAG1 + 6);
            ProcessControl(INKOMSTSLAG1 + 12);
            ProcessControl(INKOMSTSLAG1 + 18);
            ProcessControl(INKOMSTSLAG1 + 24);
            ProcessControl(INKOMSTSLAG1 + 30);
            ProcessControl(INKOMSTSLAG1 + 36);
            ProcessControl(INKOMSTSLAG1 + 42);
            

            ProcessControl(INKOMSTSLAG1 + 50);
            ProcessControl(INKOMSTSLAG1 + 56);
            ProcessControl(INKOMSTSLAG1 + 62);
            ProcessControl(INKOMSTSLAG1 + 68);
            ProcessControl(INKOMSTSLAG1 + 74);
            ProcessControl(INKOMSTSLAG1 + 80);
            ProcessControl(INKOMSTSLAG1 + 86);
            ProcessControl(INKOMSTSLAG1 + 100);
            ProcessControl(INKOMSTSLAG1 + 106);
            ProcessControl(INKOMSTSLAG1 + 112);
            ProcessControl(INKOMSTSLAG1 + 118);
            ProcessControl(INKOMSTSLAG1 + 124);
            ProcessControl(INKOMSTSLAG1 + 130);
            ProcessControl(INKOMSTSLAG1 + 136);

            // Intakter is processed last, so the fee branch in ProcessControl recomputes Avgift
            // from the stored values after all rows.
            ProcessControl(Intakter);


            return 0;
        }
        //-------------------------------------------------------------------
        // Method:  PostProcessForm
        //
        /// <summary>
        /// Function that makes changes when a form is closed
        /// </summary>
        /// <returns> int </returns>
        public override int PostProcessForm()
        {
            // Closing adds nothing beyond the base handling, because results were already written
            // as each field changed.
            base.PostProcessForm();

            return 0;
        }
        //-------------------------------------------------------------------
        // Method:  ProcessControl
        //
        // TAX YEAR 2013
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // The range tests below work on the field number. ProcessRowAfter2008 still receives
            // control numbers, so offsets such as +1 and +400 apply in both numberings.
            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

            //Rad 2009:
            if (fieldNo > 3 && fieldNo < 50 && fieldNo % 6 >= 0 && fieldNo % 6 <= 5)
            {
                // In fields 5 to 49 the amount sits at remainder 0, the year just before it at 5,
                // the percent after it at 1 and the full-tax result at 3. A year or percent change
                // shifts by one to reach the amount, while a change to the result only re-totals.
                // For example, fields 11, 12 and 13 all recompute the row at 12.
                switch (fieldNo % 6)
                {
                    case 0:
                        this.ProcessRowAfter2008(controlNo);
                        break;
                    case 1:
                        this.CheckPercent(controlNo);
                        this.ProcessRowAfter2008(controlNo - 1);
                        break;
                    case 3:
                        this.SumAll();
                        break;
                    case 5:
                        this.CheckYear(controlNo, this.GetMultNo());
                        this.ProcessRowAfter2008(controlNo + 1);
                        break;

                }
            }
            //Rad 2010:
            if (fieldNo > 52 && fieldNo < 102 && fieldNo % 6 >= 0 && fieldNo % 6 <= 5)
            {
                // Fields 53 to 101 use the same row shifted by two: amount at remainder 2, year at
                // 1, percent at 3 and result at 5. Remainders 0 and 4 change nothing.
                switch (fieldNo % 6)
                {
                    case 0:
                        break;
                    case 2:
                        this.ProcessRowAfter2008(controlNo);
                        break;
                    case 3:
                        this.CheckPercent(controlNo);
                        this.ProcessRowAfter2008(controlNo - 1);
                        break;
                    case 5:
                        this.SumAll();
                        break;
                    case 1:
                        this.CheckYear(controlNo, this.GetMultNo());
                        this.ProcessRowAfter2008(controlNo + 1);
                        break;
                }
            }
            //Rad 2011:
            if (fieldNo > 102 && fieldNo < 146 && fieldNo % 6 >= 1 && fieldNo % 6 <= 5)
            {
                // Fields 103 to 145 shift the row by four: amount at 4, year at 3, percent at 5
                // and result at 1. The range test excludes remainder 0, and remainder 2 has no
                // case.
                switch (fieldNo % 6)
                {
                    case 4:
                        this.ProcessRowAfter2008(controlNo);
                        break;
                    case 5:
                        this.CheckPercent(controlNo);
                        this.ProcessRowAfter2008(controlNo - 1);
                        break;
                    case 1:
                        this.SumAll();
                        break;
                    case 3:
                        this.CheckYear(controlNo, this.GetMultNo());
                        this.ProcessRowAfter2008(controlNo + 1);
                        break;
                }
            }


            // Count fields live 400 fields above their income fields, which is the cap used in
            // ProcessRowAfter2008. Changing one recomputes the row below it. The remainder changes
            // from 4 to 0 from field 456 and to 2 past field 494 to follow the row shifts.
            if (fieldNo >= 406 && 
                fieldNo <= 494 && 
                (fieldNo % 6 == 4 || (fieldNo >= 456 && fieldNo % 6 == 0)))
                this.ProcessRowAfter2008(controlNo - 400);
            if (fieldNo > 494 &&
                fieldNo <= 544 &&
                fieldNo % 6 == 2)
                this.ProcessRowAfter2008(controlNo - 400);

            if (fieldNo == 153 || fieldNo == 154)
            {
               // For example, income 20000 at 5 percent gives 1000. No rounding is applied here,
               // and SumAll follows because Avgift is part of SummaA3.
               SetField(Avgift, GetField(Intakter) * GetField(Procent) / 100);
               SumAll();
            }
            

            return 0;
        }
        //-------------------------------------------------------------------
        // Method: ProcessLeftButtonClicked
        //
        /// <summary>
        /// Function that handles left button clicked
        /// </summary>
        /// <param name="controlNo">Control clicked</param>
        /// <returns>Error code</returns>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            // Only the hyperlink control is handled, and any other left click ends after the base
            // handling.
            if (controlNo == UPPLYSNINGSKOD)
            {
                string INKnumber = GetHyperlinkText(UPPLYSNINGSKOD);
                long controlNoToShow = 0;
                switch (GetMainForm())
                {
                    case 102:
                        // For the four known main forms the link text is cut to its last
                        // character, so INK2 becomes 2, and the form opens at that main form's
                        // first control. For any other main form the whole text is passed on.
                        INKnumber = INKnumber.Substring(INKnumber.Length - 1, 1);
                        controlNoToShow = 102000001;
                        
                        break;
                    case 135:
                        INKnumber = INKnumber.Substring(INKnumber.Length - 1, 1);
                        controlNoToShow = 135000001;
                        break;
                    case 190:
                        INKnumber = INKnumber.Substring(INKnumber.Length - 1, 1);
                        controlNoToShow = 190000001;
                        break;
                    case 140:
                        INKnumber = INKnumber.Substring(INKnumber.Length - 1, 1);
                        controlNoToShow = 140000001;
                        break;
                }

                long form = GetFormNoFromHyperlinkText(INKnumber);
                // Starts from the first free multiple number of the target form. The number is
                // adjusted below when the form already exists.
                long multno = GetFirstFreeMultNoInForm(form);
                CoreFormModel.Form form1 = FormModel.GetForm(FormNo, MultNo);
                bool formfinns = FormExist(form, 0);

                // For an existing form that is not a main form, an instance linked to this page is
                // preferred. Failing that, a multiple form whose first free number is 2 or more
                // opens its first instance. Main forms and forms not yet present keep the first
                // free number.
                if ((formfinns) && (!ApplicationInfo.FormInfo.IsMainForm(form)))
                {
                    if (FormModel.GetFirstFormLinkedToForm(form, form1) != null)
                        multno = FormModel.GetFirstFormLinkedToForm(form, form1).MultNo;
                    else if (ApplicationInfo.FormInfo.IsMultiple(form) && multno>=2)
                        multno = GetFirstMultNoInForm(form);
                }

                WinSkattMainClass.WinSkattMain.Instance.ShowForm(form, 0, 
                      MainForm.ControlNoToFieldNo(controlNoToShow), multno);
            }

            return 0;
        }
        //-------------------------------------------------------------------
        // Method: ProcessRightMouseButtonDown
        //
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The right button is routed to ProcessButtonClicked with the same control. The choice
            // argument is unused and the base method is not called.
            ProcessButtonClicked(controlNo);

            return 0;
        }
        #endregion //Methods

        //------------------------------------------------------------------------
        // Namn:            GetTypeOfTax
        // Syfte:           Avgör skattetyp utifrån årtalet jämfört med 2013
        // Indata:          string vardeAr = årets tal t ex 2012
        //                  bool helSkatt = är true om helt skatteår
        //                  bool halvSkatt = är true om halvt skatteår
        //                  bool ingenSkatt = är true om inget skatteår
        // Utdata:          -
        // Retur:           returnerar ingenting
        // Anmärkning:    
        //------------------------------------------------------------------------
        public static void GetTypeOfTax(String vardeAr, ref bool helSkatt, ref bool halvSkatt, ref bool ingenSkatt)
        {
            // All three flags are cleared first, so exactly one ends true. With the fixed year
            // 2013, years up to 2001 set helSkatt, 2002 to 2006 set halvSkatt, and 2007 or later
            // set ingenSkatt; 2004, for example, gives halvSkatt. The three ranges cover every
            // long, so one branch always fires.
            helSkatt = false;
            halvSkatt = false;
            ingenSkatt = false;
            // The reference year is parsed from a fixed string, so the boundaries do not follow
            // the calendar.
            long currentTaxYear = CoreCommonTypes.FormatString.StringToLong("2013");

            if (CoreCommonTypes.FormatString.StringToLong(vardeAr) <= currentTaxYear - 12)
            {
                helSkatt = true;
                return;
            }
            else if (CoreCommonTypes.FormatString.StringToLong(vardeAr) >= currentTaxYear - 11 && CoreCommonTypes.FormatString.StringToLong(vardeAr) < currentTaxYear - 6)
            {
                halvSkatt = true;
                return;
            }
            else if (CoreCommonTypes.FormatString.StringToLong(vardeAr) >= currentTaxYear - 6)
                ingenSkatt = true;
        }

        
        /// <summary>
        /// Recomputes one row from its amount control. The year is read as text from the control
        /// before it, the percent from the control after it and a count from 400 controls above.
        /// The capped amount times the percent goes to +3 for full tax, +203 for half tax or, on
        /// forms other than 565, +204 for no tax. Targets whose year class does not match get 0,
        /// and the method ends with SumAll.
        /// </summary>
        public void ProcessRowAfter2008(long controlNo)
        {
            bool helSkatt = false;
            bool halvSkatt = false;
            bool ingenSkatt = false;
            bool raknafram = false;

            // This local FormNo comes from controlNo and hides the FormNo used in
            // ProcessLeftButtonClicked, so it reflects the form that owns the control.
            long FormNo = CoreMainForm.MainForm.ControlNoToFormNo(controlNo);

            double skattValue = CoreCommonTypes.CTMath.RoundDecimalsDown(4, 1.1375);

            // Both caps come from one factor. If skattValue is 1.1375, max is 6825 and schablon
            // 910000, while max2 is 1365 and a3_schablon 341250.
            double max = CoreCommonTypes.CTMath.Round(skattValue * 6000);

            double schablon = CoreCommonTypes.CTMath.Round(max / 0.0075);

            double max2 = CoreCommonTypes.CTMath.Round(skattValue * 1200);

            double a3_schablon = CoreCommonTypes.CTMath.Round(max2 / 0.004);
            

            // Form 565 caps by a3_schablon times the count field and form 560 caps by schablon.
            // Any other form leaves the basis at 0, so all its tax columns become 0.
            if (FormNo == 565)
                raknafram = true;

            GetTypeOfTax(GetXField(controlNo-1), ref helSkatt, ref halvSkatt, ref ingenSkatt);

            Double kontrollsumma_typ = 0;

            if (raknafram)
            {
                if (GetField(controlNo + 400) != 0)
                {
                    // With a nonzero count, the basis is the smaller of count times a3_schablon
                    // and the amount. For example, count 2 and amount 1000000 give 682500, and a
                    // zero count uses the amount uncapped.
                    if ((GetField(controlNo + 400) * a3_schablon) <= GetField(controlNo))
                        kontrollsumma_typ = GetField(controlNo + 400) * a3_schablon;
                    else if ((GetField(controlNo + 400) * a3_schablon) > GetField(controlNo))
                        kontrollsumma_typ = GetField(controlNo);
                }
                else
                    kontrollsumma_typ = GetField(controlNo);
                
            }
            else
            {
                if (FormNo == 560)
                    kontrollsumma_typ = CoreCommonTypes.CTMath.MinValue(GetField(controlNo), schablon);

                SetField(controlNo + 204, ingenSkatt ? kontrollsumma_typ * GetField(controlNo + 1) / 100 : 0);
            }

            // For example, a basis of 682500 at 0.5 percent with year 2000 writes 3412.5 at +3 and
            // 0 at +203.
            SetField(controlNo + 3, helSkatt ? kontrollsumma_typ * GetField(controlNo + 1) / 100 : 0);
            
            SetField(controlNo + 203, halvSkatt ? kontrollsumma_typ * GetField(controlNo + 1) / 100 : 0);

            SumAll();
        }

        /// <summary>
        /// Rebuilds both totals from fixed offsets of INKOMSTSLAG1. SummaA3 adds each row's +3
        /// column plus INKOMSTSLAG1 + 149, which is Avgift. SummaA4 adds each row's +203 column
        /// plus INKOMSTSLAG1 + 150, and the +204 columns are not totalled.
        /// </summary>
        public override void SumAll()
        {
            // The old totals are read before writing so that a change can be detected below.
            double orgVal = GetField(SummaA3);
            double orgVal2 = GetField(SummaA4);

            // Procedurerna returnerar inget värde och behöver därför inget felmeddelande.
            base.SetField(SummaA3,
                SumFields(INKOMSTSLAG1 + 3, INKOMSTSLAG1 + 9, 
                          INKOMSTSLAG1 + 15, INKOMSTSLAG1 + 21, 
                          INKOMSTSLAG1 + 27, INKOMSTSLAG1 + 33,
                          INKOMSTSLAG1 + 39, INKOMSTSLAG1 + 45) +
                SumFields(INKOMSTSLAG1 + 53, INKOMSTSLAG1 + 59,
                          INKOMSTSLAG1 + 65, INKOMSTSLAG1 + 71,
                          INKOMSTSLAG1 + 77, INKOMSTSLAG1 + 83, 
                          INKOMSTSLAG1 + 89, INKOMSTSLAG1 + 103) +
                SumFields(INKOMSTSLAG1 + 109, INKOMSTSLAG1 + 115,
                          INKOMSTSLAG1 + 121, INKOMSTSLAG1 + 127,
                          INKOMSTSLAG1 + 133, INKOMSTSLAG1 + 139,
                          INKOMSTSLAG1 + 149)
                          
                );

            base.SetField(SummaA4,
                SumFields(INKOMSTSLAG1 + 203, INKOMSTSLAG1 + 209, 
                          INKOMSTSLAG1 + 215, INKOMSTSLAG1 + 221, 
                          INKOMSTSLAG1 + 227, INKOMSTSLAG1 + 233,
                          INKOMSTSLAG1 + 239, INKOMSTSLAG1 + 245) +
                SumFields(INKOMSTSLAG1 + 253, INKOMSTSLAG1 + 259,
                          INKOMSTSLAG1 + 265, INKOMSTSLAG1 + 271,
                          INKOMSTSLAG1 + 277, INKOMSTSLAG1 + 283, 
                          INKOMSTSLAG1 + 289, INKOMSTSLAG1 + 303) +
                SumFields(INKOMSTSLAG1 + 309, INKOMSTSLAG1 + 315,
                          INKOMSTSLAG1 + 321, INKOMSTSLAG1 + 327,
                          INKOMSTSLAG1 + 333, INKOMSTSLAG1 + 339,
                          INKOMSTSLAG1 + 150) 
                );

            // The many SumAll calls made while rows are processed reach linked forms only when one
            // of the two totals actually moves.
            if (orgVal != base.GetField(SummaA3) || orgVal2 != base.GetField(SummaA4))
            {
                SumLinkedForms(
                    GetMainForm(),
                    565, false
                );
                
            }
        }
    }
}
