/*
 * Runs the next-year Fysiker calculation by moving values between main sheet 910 and attachment
 * 933 in AnyForm around a single Fysiker_New computation. FysikerNYSummering first creates and
 * seeds either form if it is missing and rewrites the fixed rates. Then, depending on aChoice, it
 * either refreshes a few attachment checkboxes or reads the attachment back into the main sheet.
 * It loads Fysiker_Indata_New from the sheet and from some FysikerNY controls, and runs Compute,
 * with one extra run for choice 4 when the chosen income is positive. It writes the results to the
 * sheet and the dialog, refills the attachment from the sheet, and finally calls UpdateActive4314
 * and UpdateActive4318. The static typeOfdebitering decides which block of 933 fields is used in
 * both directions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattMainClass;

namespace SkatteberakningMain
{
    public partial class Skatteberakning : System.Windows.Window
    {
        /// <summary>
        /// The next-year (NY) counterpart of FysikerSummering, which Sum("SBNY") calls: the same
        /// steps on the next-year calculation form 910 and debiting form 933 (same field suffixes
        /// as 900 and 931), computed by Fysiker_New and shown on the FysikerNY tab. As in the
        /// AktiebolagNY and StiftelseNY calculations, the debiting list of the next year
        /// (Debitering2013) selects the second foreign-tax block of form 933.
        /// </summary>
        private void FysikerNYSummering(long aChoice)
        {
            // A new input and output pair is built on every call, so only what is stored in the
            // form fields carries over from one call to the next. The creation seeding and the
            // per-call constant writes below both take their values from this fresh input object.
            Fysiker_Indata_New FysikerIn = new Fysiker_Indata_New();
            // The output object goes to Fysiker_New together with the input, and its members are
            // read after Compute to fill the result fields on 910. In Debitering2013 mode,
            // preliminarSkatt is set on it before Compute runs.
            Fysiker_Utdata_New FysikerOut = new Fysiker_Utdata_New();

            // Skapar klassen med all koden
            Fysiker_New fysiker = new Fysiker_New(FysikerIn, FysikerOut);

            // Form 910 is the main data sheet. When it does not exist yet, it is created and
            // seeded with the defaults a fresh Fysiker_Indata carries, so a first calculation has
            // rates and flags to work from.
            if (!WinSkattMain.Instance.AnyForm.FormExist(910, 1))
            {
                // The form is created before any SetField in this block, because every later write
                // and read targets it.
                WinSkattMain.Instance.CreateForm(910, 1);

                // The new-style rate fields (9000100xx) are seeded only on creation. Later in the
                // method they are written back from FysikerIn, so edits made to them survive later
                // calls.
                WinSkattMain.Instance.AnyForm.SetField(910010048, FysikerIn.SJUKFORSAKRINGS_PROCENT_NY);
                // The work-injury rate goes to 910010040 only here. The per-call block below also
                // writes the same input value to 910010031, and that field is what loads as
                // ARBETSSKADE_PROCENT.
                WinSkattMain.Instance.AnyForm.SetField(910010040, FysikerIn.ARBETSSKADE_PROCENT);
                // Like the other new-style rates, 910010041 loads as arbetsmarknadsAvgiftsProcent
                // before Compute and is saved from it afterwards. The seed therefore matters only
                // for a sheet created in this call.
                WinSkattMain.Instance.AnyForm.SetField(910010041, FysikerIn.ARBETSMARKNADSAVGIFT_PROCENT);
                // 910010042 loads as loneAvgiftsProcent. The per-call block puts
                // LONEAVGIFT_PROCENT into 910010032 and ARBETSMARKNADSAVGIFT_PROCENT into
                // 910010033, so the same defaults live in two places on the sheet.
                WinSkattMain.Instance.AnyForm.SetField(910010042, FysikerIn.LONEAVGIFT_PROCENT);
                // 910010044 becomes efterlevandeProcent on each run. Its default is seeded once
                // and saved back after every calculation, so a changed value stays in place over
                // later calls.
                WinSkattMain.Instance.AnyForm.SetField(910010044, FysikerIn.EFTERLEVANDE_PROCENT);
                // 910010045 loads as aldersProcent. The same default also goes to 910010035 on
                // every call, and from there it feeds ALDER_PROCENT and the attachment's Ålders
                // rate lines.
                WinSkattMain.Instance.AnyForm.SetField(910010045, FysikerIn.ALDER_PROCENT);
                // 910010046 is read back as foraldraForsakringsProcent and saved again after
                // Compute. The seed is only the starting value for a fresh sheet.
                WinSkattMain.Instance.AnyForm.SetField(910010046, FysikerIn.FORALDRAFORSAKRING_PROCENT);
                // This months-in-Sweden default lasts only briefly when the attachment is also
                // new, because the attachment block then forces 910000009 to 12 before anything
                // reads it.
                WinSkattMain.Instance.AnyForm.SetField(910000009, FysikerIn.manaderISverige);
                // The waiting-day default is later spread over the 933 checkboxes. If it is not
                // one of 7, 14, 30, 60, 90 or -1, none of those boxes is ticked, and the read-back
                // then leaves the count as it is.
                WinSkattMain.Instance.AnyForm.SetField(910000049, FysikerIn.karensdagar_NY);
                // Only 0 and 10 map to attachment checkboxes. A default outside those values can
                // be changed in this method only by ticking one of the two support-area boxes and
                // running a read-back.
                WinSkattMain.Instance.AnyForm.SetField(910000030, FysikerIn.stodOmradesProcent);
                // Booleans are stored as 1 or 0. Every read further down compares against 1, so
                // any other non-zero value would read back as false.
                WinSkattMain.Instance.AnyForm.SetField(910000066, Convert.ToInt32(FysikerIn.ingaEgenAvgifter));
                // 910000067 is also one of the three flags that decide the none-of-the-above box
                // NA4-216, both when the attachment is created and on choices 1 and 2.
                WinSkattMain.Instance.AnyForm.SetField(910000067, Convert.ToInt32(FysikerIn.helAldersPension));
                // 910000068 takes part in the same NA4-216 test as 910000067 and 910000031, so
                // setting it to 1 clears that box.
                WinSkattMain.Instance.AnyForm.SetField(910000068, Convert.ToInt32(FysikerIn.fortidsPension));
                // The death-during-year flag is copied to NA4-215 when the attachment is created,
                // again on choices 1 and 2, and once more at the end of every call.
                WinSkattMain.Instance.AnyForm.SetField(910000031, Convert.ToInt32(FysikerIn.avliditUnderAret));
                // This flag is stored as is here, but the attachment keeps it inverted. A 1 here
                // becomes 0 in 933025401 and 933025101, and the read-back turns it back into 1.
                WinSkattMain.Instance.AnyForm.SetField(910000081, Convert.ToInt32(FysikerIn.utlMetodCredit));
                // The value-units default is replaced by 1 when the attachment block below also
                // runs in this call, so the input's default survives only when 933 already exists.
                WinSkattMain.Instance.AnyForm.SetField(910000133, FysikerIn.antalVardeEnheterFastighetsAvgift);
                // The three seagoing flags 910000115 to 910000117 travel to 933025201, the
                // 933025202/933025203 pair and 933025204, and each loads as true only when it is
                // exactly 1.
                WinSkattMain.Instance.AnyForm.SetField(910000115, Convert.ToInt32(FysikerIn.sjoIsSjoinkomst));
                // 910000116 later decides an exclusive pair on the attachment: 933025202 is ticked
                // when it is non-zero and 933025203 when it is zero.
                WinSkattMain.Instance.AnyForm.SetField(910000116, Convert.ToInt32(FysikerIn.sjoIsNarfart));
                WinSkattMain.Instance.AnyForm.SetField(910000117, Convert.ToInt32(FysikerIn.sjoIsHelaAret));
                // The attachment block rewrites 910000178 from the same input default. On a
                // completely new pair of forms the value is therefore the same either way.
                WinSkattMain.Instance.AnyForm.SetField(910000178, Convert.ToInt32(FysikerIn.raknarGenerellNedsAuto));
                // The four state-tax split fields hold only starting values. After Compute,
                // 910000143 to 910000146 are rewritten from the output, so these seeds are
                // replaced on the very first run.
                WinSkattMain.Instance.AnyForm.SetField(910000143, FysikerIn.statligSkatt20Underlag);
                WinSkattMain.Instance.AnyForm.SetField(910000144, FysikerIn.statligSkatt20Skatt);
                WinSkattMain.Instance.AnyForm.SetField(910000145, FysikerIn.statligSkatt25Underlag);
                WinSkattMain.Instance.AnyForm.SetField(910000146, FysikerIn.statligSkatt25Skatt);
                // Ritas upp av inbyggda räntor
                WinSkattMain.Instance.AnyForm.SetField(910000099, 0);
                // The decision and payment dates are text fields. They are set with the string
                // value and read back with GetXField, not GetField.
                WinSkattMain.Instance.AnyForm.SetField(910000112, FysikerIn.kiRantaBeslutsDatum);
                // The payment date pairs with the decision date above. Both are copied to
                // 933025012 and 933025013 with GetXField, so they stay strings on both forms.
                WinSkattMain.Instance.AnyForm.SetField(910000113, FysikerIn.kiRantaBetalningDatum);

                // 910010111 starts at 0. Near the end of the method it drives the Auto and
                // Manuellt radio buttons, so a new sheet shows Auto selected.
                WinSkattMain.Instance.AnyForm.SetField(910010111, 0);

                // 910010006 is zeroed only here. It is neither read nor written again anywhere in
                // this method.
                WinSkattMain.Instance.AnyForm.SetField(910010006, 0);

                // Update Recommended Option
                if (FysikerNYChooseBilaga.SelectedItem != null)
                    WinSkattMain.Instance.AnyForm.SetField(910010037, SetRecommendedFromActiveForm());
            }

            // These constants are rewritten from FysikerIn on every call, not only on creation.
            // Whatever the sheet held for them is replaced before being read back further down, so
            // edits to these fields do not reach the calculation.
            WinSkattMain.Instance.AnyForm.SetField(910010001, FysikerIn.BRYTPUNKT_TAX_AR_MINUS_4);
            // The break points for the four earlier years are written here and loaded back further
            // down. Nothing between the two steps writes these fields, so the input gets exactly
            // its own defaults back.
            WinSkattMain.Instance.AnyForm.SetField(910010002, FysikerIn.BRYTPUNKT_TAX_AR_MINUS_3);
            WinSkattMain.Instance.AnyForm.SetField(910010003, FysikerIn.BRYTPUNKT_TAX_AR_MINUS_2);
            WinSkattMain.Instance.AnyForm.SetField(910010004, FysikerIn.BRYTPUNKT_TAX_AR_MINUS_1);
            // 910010006, which lies between BASBELOPP and BRYTPUNKT, is not part of this run of
            // constants. It is only zeroed when the sheet is created.
            WinSkattMain.Instance.AnyForm.SetField(910010005, FysikerIn.BASBELOPP);
            WinSkattMain.Instance.AnyForm.SetField(910010007, FysikerIn.BRYTPUNKT);
            // BRYTPUNKT_HIGH and INKOMST_PROCENT_HIGH pair with the lower break point and rate.
            // All four travel through 910010007 to 910010010 and return unchanged.
            WinSkattMain.Instance.AnyForm.SetField(910010008, FysikerIn.BRYTPUNKT_HIGH);
            WinSkattMain.Instance.AnyForm.SetField(910010009, FysikerIn.INKOMST_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010010, FysikerIn.INKOMST_PROCENT_HIGH);
            WinSkattMain.Instance.AnyForm.SetField(910010013, FysikerIn.BASBELOPP_VIKT);
            WinSkattMain.Instance.AnyForm.SetField(910010014, FysikerIn.GRUNDAVDRAG_BAS_VIKT);
            WinSkattMain.Instance.AnyForm.SetField(910010015, FysikerIn.GRUNDAVDRAG_PENSIONARS_VIKT);
            WinSkattMain.Instance.AnyForm.SetField(910010016, FysikerIn.KOD_11_13_VIKT);
            WinSkattMain.Instance.AnyForm.SetField(910010017, FysikerIn.KOD_21_23_VIKT);
            WinSkattMain.Instance.AnyForm.SetField(910010018, FysikerIn.HUNDRA_AVRUNDNING);
            // 910010011 and 910010012 are skipped in this run of constants and are not loaded into
            // the input either.
            WinSkattMain.Instance.AnyForm.SetField(910010019, FysikerIn.STATSLANERANTA);
            WinSkattMain.Instance.AnyForm.SetField(910010020, FysikerIn.KAPSKATT);
            WinSkattMain.Instance.AnyForm.SetField(910010021, FysikerIn.FORMOGENHETS_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010022, FysikerIn.EXPANSIONSMEDEL_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010023, FysikerIn.PENSIONARSAR);
            WinSkattMain.Instance.AnyForm.SetField(910010024, FysikerIn.PENSIONSAVGIFT);
            // The older waiting-day amounts for 3 and 30 days go to 910010025 and 910010026. The
            // amounts for the newer 14, 30, 60 and 90 day scheme follow in 910010096 to 910010099.
            WinSkattMain.Instance.AnyForm.SetField(910010025, FysikerIn.SJUK_TRE_KARENSDAGAR);
            WinSkattMain.Instance.AnyForm.SetField(910010026, FysikerIn.SJUK_TRETTIO_KARENSDAGAR);
            WinSkattMain.Instance.AnyForm.SetField(910010027, FysikerIn.LONESKATTS_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010028, FysikerIn.LOWER_LONESKATTS_PROCENT);
            // 910010030 is not written in this sequence. The next fee rates start at 910010031.
            WinSkattMain.Instance.AnyForm.SetField(910010029, FysikerIn.MAX_SJUKFORSAKRINGS_PROCENT);
            // 910010031–910010036 are also written here on every call. The attachment read-back
            // further down runs after this and can overwrite them, so values entered on the
            // attachment win over the defaults.
            WinSkattMain.Instance.AnyForm.SetField(910010031, FysikerIn.ARBETSSKADE_PROCENT);
            // 910010032 carries the payroll-fee rate and 910010033 the labour-market fee rate. The
            // attachment pairs 933020012/933020013 and 933020014/933020015 mirror them on
            // creation.
            WinSkattMain.Instance.AnyForm.SetField(910010032, FysikerIn.LONEAVGIFT_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010033, FysikerIn.ARBETSMARKNADSAVGIFT_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010034, FysikerIn.EFTERLEVANDE_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010035, FysikerIn.ALDER_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(910010036, FysikerIn.FORALDRAFORSAKRING_PROCENT);

            // Same rule as above for the newer sickness insurance fields. 910010095 can also be
            // overwritten by the attachment read-back.
            WinSkattMain.Instance.AnyForm.SetField(910010094, FysikerIn.MAX_SJUKFORSAKRINGS_PROCENT_NY);
            // 910010095 is the newer sickness rate. On creation it seeds 933020016, 933020017 and
            // 933005029, and on a read-back it comes back from 933020016.
            WinSkattMain.Instance.AnyForm.SetField(910010095, FysikerIn.SJUKFORSAKRINGS_PROCENT_NY);
            // The waiting-day amounts for 14, 30, 60 and 90 days have no attachment source and
            // nothing writes them between here and the load, so the input receives exactly these
            // defaults.
            WinSkattMain.Instance.AnyForm.SetField(910010096, FysikerIn.SJUK_FJORTON_KARENSDAGAR);
            WinSkattMain.Instance.AnyForm.SetField(910010097, FysikerIn.SJUK_TRETTIO_KARENSDAGAR_NY);
            WinSkattMain.Instance.AnyForm.SetField(910010098, FysikerIn.SJUK_SEXTIO_KARENSDAGAR);
            WinSkattMain.Instance.AnyForm.SetField(910010099, FysikerIn.SJUK_NITTIO_KARENSDAGAR);

            // Bilagan för beräkning av beskattningsunderlag och skatt
            if (!WinSkattMain.Instance.AnyForm.FormExist(933, 1))
            {
                // Form 933 is the calculation attachment. It is filled from form 910, which is
                // guaranteed to exist by the block above, so this block must stay after it.
                WinSkattMain.Instance.CreateForm(933, 1);

                // A new attachment forces months in Sweden to 12 and value units to 1 on the main
                // sheet. These overwrite what the first block seeded, and are then copied onto the
                // attachment below.
                WinSkattMain.Instance.AnyForm.SetField(910000009, 12);  // Helt eller delårstagare
                // This is forced even when 910 already existed, so creating a new attachment
                // resets the value units to 1 on an older sheet as well.
                WinSkattMain.Instance.AnyForm.SetField(910000133, 1);
                // If 910 already existed, this replaces its stored automatic general reduction
                // flag with the input default instead of keeping the stored value.
                WinSkattMain.Instance.AnyForm.SetField(910000178, Convert.ToInt32(FysikerIn.raknarGenerellNedsAuto));

                // Allmänna Upgifter
                WinSkattMain.Instance.AnyForm.SetField(933015202, WinSkattMain.Instance.AnyForm.GetField(910000114));        // KPA1
                // This reads the value just forced to 12, so the attachment starts at a full year.
                WinSkattMain.Instance.AnyForm.SetField(933015038, WinSkattMain.Instance.AnyForm.GetField(910000009));       // ÖV3-116
                // This reads the value units just forced to 1, so NA3-122 starts at 1 on every new
                // attachment.
                WinSkattMain.Instance.AnyForm.SetField(933020003, WinSkattMain.Instance.AnyForm.GetField(910000133));       // NA3-122

                // 933025111 and 933025112 form an exclusive pair, one for each state of 910000099.
                // Exactly one is 1, and the read-back uses only 933025112.
                WinSkattMain.Instance.AnyForm.SetField(933025111, (WinSkattMain.Instance.AnyForm.GetField(910000099) == 0) ? 1 : 0);           // NE1-5
                // On a sheet created in this call, 910000099 is 0, so 933025112 starts at 0. The
                // interest box enabled near the end of the method reads this same field.
                WinSkattMain.Instance.AnyForm.SetField(933025112, (WinSkattMain.Instance.AnyForm.GetField(910000099) == 0) ? 0 : 1);           // NE1-5

                // Nedsättningar för ägda eller sambeskattade fasstigheter som används permanent för privatbosatta
                if (WinSkattMain.Instance.AnyForm.GetField(910000079) == 0)
                {
                    // The Auto and Manuellt radio buttons are set from 910000079 here. They are
                    // set again from 910010111 at the end of the method, so this state only lasts
                    // until then.
                    FysikerNY_Auto.IsChecked = true;
                    // Both buttons are set, so after this block exactly one of the pair is
                    // checked.
                    FysikerNY_Manuellt.IsChecked = false;
                }
                else
                {
                    // Any non-zero 910000079, including values other than 1, selects Manuellt
                    // here.
                    FysikerNY_Auto.IsChecked = false;
                    FysikerNY_Manuellt.IsChecked = true;
                }

                // Only support-area percentages 0 and 10 have a checkbox. Any other value leaves
                // both boxes 0, and the read-back then leaves 910000030 untouched.
                WinSkattMain.Instance.AnyForm.SetField(933010114, (WinSkattMain.Instance.AnyForm.GetField(910000030) == 0) ? 1 : 0);  // NA4-210
                // A percentage of 10 ticks NA4-214 and a percentage of 0 ticks NA4-210, so at most
                // one of the two boxes is set.
                WinSkattMain.Instance.AnyForm.SetField(933010115, (WinSkattMain.Instance.AnyForm.GetField(910000030) == 10) ? 1 : 0); // NA4-214

                // Pensionsavgiftens och den allmänna sjukförsäkringsavgiftens redovisning
                WinSkattMain.Instance.AnyForm.SetField(933010117, WinSkattMain.Instance.AnyForm.GetField(910000066));       // NA4-211
                // The pension flags are copied as stored, so a value other than 0 or 1 reaches the
                // attachment unchanged.
                WinSkattMain.Instance.AnyForm.SetField(933010118, WinSkattMain.Instance.AnyForm.GetField(910000067));       // NA4-212
                WinSkattMain.Instance.AnyForm.SetField(933010119, WinSkattMain.Instance.AnyForm.GetField(910000068));       // NA4-213
                WinSkattMain.Instance.AnyForm.SetField(933010120, WinSkattMain.Instance.AnyForm.GetField(910000031));       // NA4-215

                // NA4-216 is the "none of the above" box. It is 1 only when all three flags are 0.
                if (WinSkattMain.Instance.AnyForm.GetField(910000067) == 0 &&
                    WinSkattMain.Instance.AnyForm.GetField(910000068) == 0 &&
                    WinSkattMain.Instance.AnyForm.GetField(910000031) == 0)
                    WinSkattMain.Instance.AnyForm.SetField(933010121, 1);               // NA4-216
                else
                    WinSkattMain.Instance.AnyForm.SetField(933010121, 0);               // NA4-216

                // Karensdagar
                WinSkattMain.Instance.AnyForm.SetField(933010122, WinSkattMain.Instance.AnyForm.GetField(910000049) == 7 ? 1 : 0); // NA4-217
                // The waiting-day count is spread over one checkbox per allowed value: 7, 14, 30,
                // 60, 90 and -1. A count outside that set leaves every box 0.
                WinSkattMain.Instance.AnyForm.SetField(933010123, WinSkattMain.Instance.AnyForm.GetField(910000049) == 14 ? 1 : 0); // NA4-218
                WinSkattMain.Instance.AnyForm.SetField(933010124, WinSkattMain.Instance.AnyForm.GetField(910000049) == 30 ? 1 : 0); // NA4-219
                WinSkattMain.Instance.AnyForm.SetField(933010125, WinSkattMain.Instance.AnyForm.GetField(910000049) == 60 ? 1 : 0); // NA4-220
                WinSkattMain.Instance.AnyForm.SetField(933010126, WinSkattMain.Instance.AnyForm.GetField(910000049) == 90 ? 1 : 0); // NA4-221
                // -1 has its own box, so it is kept as a separate waiting-day choice, and the
                // read-back can restore it to 910000049.
                WinSkattMain.Instance.AnyForm.SetField(933010127, WinSkattMain.Instance.AnyForm.GetField(910000049) == -1 ? 1 : 0);// NA4-222

                // Allmänna Upgifter kolumn 2
                WinSkattMain.Instance.AnyForm.SetField(933020004, WinSkattMain.Instance.AnyForm.GetField(910010034));       // NA3-124
                // Each fee rate goes to two attachment fields. The even number gets the rate and
                // the odd number gets the same source here, but on later calls the odd field is
                // filled from the saved percentages (9000000xx) instead.
                WinSkattMain.Instance.AnyForm.SetField(933020006, WinSkattMain.Instance.AnyForm.GetField(910010035));       // NA3-126
                WinSkattMain.Instance.AnyForm.SetField(933020008, WinSkattMain.Instance.AnyForm.GetField(910010036));       // NA3-128
                // 910010031, the work-injury rate, lands in 933020010 and, a few lines down, in
                // its twin 933020011.
                WinSkattMain.Instance.AnyForm.SetField(933020010, WinSkattMain.Instance.AnyForm.GetField(910010031));       // NA3-130
                WinSkattMain.Instance.AnyForm.SetField(933020012, WinSkattMain.Instance.AnyForm.GetField(910010032));       // NA3-132
                WinSkattMain.Instance.AnyForm.SetField(933020014, WinSkattMain.Instance.AnyForm.GetField(910010033));       // NA3-134
                WinSkattMain.Instance.AnyForm.SetField(933020016, WinSkattMain.Instance.AnyForm.GetField(910010095));       // NA3-136

                // The odd column is written in a different order from the even column, but each
                // odd field still pairs with the even field one below it. For example, 933020009
                // and 933020008 both get 910010036.
                WinSkattMain.Instance.AnyForm.SetField(933020005, WinSkattMain.Instance.AnyForm.GetField(910010034));       // NA3-125
                WinSkattMain.Instance.AnyForm.SetField(933020007, WinSkattMain.Instance.AnyForm.GetField(910010035));       // NA3-127
                WinSkattMain.Instance.AnyForm.SetField(933020011, WinSkattMain.Instance.AnyForm.GetField(910010031));       // NA3-131
                WinSkattMain.Instance.AnyForm.SetField(933020009, WinSkattMain.Instance.AnyForm.GetField(910010036));       // NA3-129
                WinSkattMain.Instance.AnyForm.SetField(933020013, WinSkattMain.Instance.AnyForm.GetField(910010032));       // NA3-133
                WinSkattMain.Instance.AnyForm.SetField(933020015, WinSkattMain.Instance.AnyForm.GetField(910010033));       // NA3-135
                // 933020017 gets the newer sickness rate. The read-back stores it in 910000084,
                // which loads as sparadSjukforsakringsProcent_NY.
                WinSkattMain.Instance.AnyForm.SetField(933020017, WinSkattMain.Instance.AnyForm.GetField(910010095));       // NA3-137

                // SINK4
                WinSkattMain.Instance.AnyForm.SetField(933005029, WinSkattMain.Instance.AnyForm.GetField(910010095));       // NA1-63
                // Only five of the fee rates are seeded into the SINK4 column here. The rest of
                // that column is filled after the calculation.
                WinSkattMain.Instance.AnyForm.SetField(933005004, WinSkattMain.Instance.AnyForm.GetField(910010034));       // NA1-38
                // 933005010, 933005012 and 933005014 hold the work-injury, payroll and
                // labour-market rates. The read-back copies them to 910005048, 910005049 and
                // 910005050.
                WinSkattMain.Instance.AnyForm.SetField(933005010, WinSkattMain.Instance.AnyForm.GetField(910010031));       // NA1-46
                WinSkattMain.Instance.AnyForm.SetField(933005012, WinSkattMain.Instance.AnyForm.GetField(910010032));       // NA1-48
                WinSkattMain.Instance.AnyForm.SetField(933005014, WinSkattMain.Instance.AnyForm.GetField(910010033));       // NA1-50

                // Pensionsel/Kapital/Förmögenhet 
                WinSkattMain.Instance.AnyForm.SetField(933025101, (WinSkattMain.Instance.AnyForm.GetField(910000081) == 0) ? 1 : 0);        // K4-8
                // Both the current-year and the 2012 layout of the method flag are seeded, because
                // the read-back picks one of them by typeOfdebitering.
                WinSkattMain.Instance.AnyForm.SetField(933025401, (WinSkattMain.Instance.AnyForm.GetField(910000081) == 0) ? 1 : 0);        // PE4-7

                // Slutliga Skatter
                WinSkattMain.Instance.AnyForm.SetField(933005201, WinSkattMain.Instance.AnyForm.GetField(910000178) == 0 ? 0 : 1);          // NA1-3
                // NA1-3 is an exclusive pair. 933005201 is set when automatic general reduction is
                // on and 933005202 when it is off, so a non-zero flag never ticks both.
                WinSkattMain.Instance.AnyForm.SetField(933005202, WinSkattMain.Instance.AnyForm.GetField(910000178) == 0 ? 1 : 0);          // NA1-3

                // Tjänst
                WinSkattMain.Instance.AnyForm.SetField(933025201, WinSkattMain.Instance.AnyForm.GetField(910000115));        // Tjanst3-7 = NA4-314
                // Like the interest pair, 933025202 and 933025203 are exclusive and derived from
                // 910000116. The read-back normalises 933025202 to 1 or 0.
                WinSkattMain.Instance.AnyForm.SetField(933025202, WinSkattMain.Instance.AnyForm.GetField(910000116) == 0 ? 0 : 1);  // Tjanst3-8 = NA4-315
                WinSkattMain.Instance.AnyForm.SetField(933025203, WinSkattMain.Instance.AnyForm.GetField(910000116) == 0 ? 1 : 0);  // Tjanst3-8 = NA4-315
                // The whole-year flag is copied as stored, and the read-back returns it unchanged
                // to 910000117.
                WinSkattMain.Instance.AnyForm.SetField(933025204, WinSkattMain.Instance.AnyForm.GetField(910000117));        // Tjanst3-9 = NA4-316

                // Sarskild-inkomstberakning | Fysiker
                WinSkattMain.Instance.AnyForm.SetField(933030001, WinSkattMain.Instance.AnyForm.GetField(910000143));       // Sarsk3-6
                // 933030002 starts as the stored 20% tax. After Compute it is refreshed from the
                // capped value in 910000144.
                WinSkattMain.Instance.AnyForm.SetField(933030002, WinSkattMain.Instance.AnyForm.GetField(910000144));       // Sarsk3-8
                WinSkattMain.Instance.AnyForm.SetField(933030003, WinSkattMain.Instance.AnyForm.GetField(910000145));       // Sarsk3-11
                WinSkattMain.Instance.AnyForm.SetField(933030004, WinSkattMain.Instance.AnyForm.GetField(910000146));       // Sarsk3-13

                // Allmanna-uppgifter
                WinSkattMain.Instance.AnyForm.SetField(933025012, WinSkattMain.Instance.AnyForm.GetXField(910000112));       // NE3-39
                // GetXField keeps the payment date as text, matching the GetXField read that
                // brings it back into 910000113.
                WinSkattMain.Instance.AnyForm.SetField(933025013, WinSkattMain.Instance.AnyForm.GetXField(910000113));       // NE3-40
            }

            // Choices 1 and 2 refresh only the death flag, the "none" box and the waiting-day
            // boxes from the main sheet. The attachment is not read back for these choices, so its
            // checkbox state follows the main sheet.
            if (aChoice == 2 || aChoice == 1)
            {
                WinSkattMain.Instance.AnyForm.SetField(933010120, WinSkattMain.Instance.AnyForm.GetField(910000031));                             // NA4-215

                // The three flags are read after the possible creation block, so on a first call
                // they hold the defaults just seeded.
                if (WinSkattMain.Instance.AnyForm.GetField(910000067) == 0 &&
                    WinSkattMain.Instance.AnyForm.GetField(910000068) == 0 &&
                    WinSkattMain.Instance.AnyForm.GetField(910000031) == 0)
                    WinSkattMain.Instance.AnyForm.SetField(933010121, 1);                                                           // NA4-216
                else
                    WinSkattMain.Instance.AnyForm.SetField(933010121, 0);                                                           // NA4-216

                WinSkattMain.Instance.AnyForm.SetField(933010122, WinSkattMain.Instance.AnyForm.GetField(910000049) == 7 ? 1 : 0);                // NA4-217
                WinSkattMain.Instance.AnyForm.SetField(933010123, WinSkattMain.Instance.AnyForm.GetField(910000049) == 14 ? 1 : 0);               // NA4-218
                WinSkattMain.Instance.AnyForm.SetField(933010124, WinSkattMain.Instance.AnyForm.GetField(910000049) == 30 ? 1 : 0);               // NA4-219
                WinSkattMain.Instance.AnyForm.SetField(933010125, WinSkattMain.Instance.AnyForm.GetField(910000049) == 60 ? 1 : 0);               // NA4-220
                WinSkattMain.Instance.AnyForm.SetField(933010126, WinSkattMain.Instance.AnyForm.GetField(910000049) == 90 ? 1 : 0);               // NA4-221
                WinSkattMain.Instance.AnyForm.SetField(933010127, WinSkattMain.Instance.AnyForm.GetField(910000049) == -1 ? 1 : 0);               // NA4-222
            }

            // Hämtar tillbaka värden från bilagan
            if (aChoice != 2 && aChoice != 1 && aChoice != 4)
            {
                // Choices 1, 2 and 4 skip this whole block, so for them the attachment does not
                // override the main sheet before the calculation. Any other value, such as 0 or 3,
                // runs it.
                WinSkattMain.Instance.AnyForm.SetField(910000017, WinSkattMain.Instance.AnyForm.GetField(933015006));                            // anstallning
                // Active business income comes back from 933015009. After Compute it is saved from
                // the input and sent out again to 933015009, so the field makes a full round trip.
                WinSkattMain.Instance.AnyForm.SetField(910000018, WinSkattMain.Instance.AnyForm.GetField(933015009));                            // aktivNVH
                WinSkattMain.Instance.AnyForm.SetField(910000019, WinSkattMain.Instance.AnyForm.GetField(933015013));                            // passivNVH
                // General deductions are shown in 933015014, 933015003 and 933020019 at the end,
                // but only 933015014 is read back here.
                WinSkattMain.Instance.AnyForm.SetField(910000020, WinSkattMain.Instance.AnyForm.GetField(933015014));                            // allmannaAvdrag
                WinSkattMain.Instance.AnyForm.SetField(910000022, WinSkattMain.Instance.AnyForm.GetField(933015017));                            // beskattningsbarInkomstKap
                // 910005003 is a result field. The value read here is replaced by TaxeradInkomst
                // once Compute has run, so it does not affect this calculation.
                WinSkattMain.Instance.AnyForm.SetField(910005003, WinSkattMain.Instance.AnyForm.GetField(933015016));                            // TaxeradInkomst
                // 910005028 is likewise replaced by avdragNyckelperson after Compute.
                WinSkattMain.Instance.AnyForm.SetField(910005028, WinSkattMain.Instance.AnyForm.GetField(933015015));                            // avdragNyckelperson

                // The attachment's months value wins over the sheet, so the 12 set on a new
                // attachment comes straight back into 910000009.
                WinSkattMain.Instance.AnyForm.SetField(910000009, WinSkattMain.Instance.AnyForm.GetField(933015038));                            // Korttidstjänst gäller månad
                WinSkattMain.Instance.AnyForm.SetField(910000010, WinSkattMain.Instance.AnyForm.GetField(933015040));                            // Ersättningar från FAA/FK
                WinSkattMain.Instance.AnyForm.SetField(910000012, WinSkattMain.Instance.AnyForm.GetField(933015042));                            // Erhållen Pension
                // 910000100 comes back here and loads as privatPensionForsakring.
                WinSkattMain.Instance.AnyForm.SetField(910000100, WinSkattMain.Instance.AnyForm.GetField(933015045));                            // privatPensionForsakring

                WinSkattMain.Instance.AnyForm.SetField(910000063, WinSkattMain.Instance.AnyForm.GetField(933015201));                            // Aldespension anstallning
                // 910000114 decides, at the end, whether NA1-1 and SINK1-1 show the partnership
                // share 910000122 or the employment income 910000017.
                WinSkattMain.Instance.AnyForm.SetField(910000114, WinSkattMain.Instance.AnyForm.GetField(933015202));                            // Kryssruta KPA1 Vinstandel i handelsbol ?
                WinSkattMain.Instance.AnyForm.SetField(910000162, WinSkattMain.Instance.AnyForm.GetField(933015203));                            // SINK3 Vidtagit bosattningsat 1 januari beskattningasret NA4-163

                // 910000120, 910005004, 910005072 and 910005002 are written here and again a few
                // lines down from the SINK1 column, so the later copy is the one kept. 910000120
                // is overwritten a third time from PE4-57 further down.
                WinSkattMain.Instance.AnyForm.SetField(910000120, WinSkattMain.Instance.AnyForm.GetField(933015004));                            // inkomst anstallning
                WinSkattMain.Instance.AnyForm.SetField(910005004, WinSkattMain.Instance.AnyForm.GetField(933015005));                            // Taxerad tjanstinkomst
                WinSkattMain.Instance.AnyForm.SetField(910005072, WinSkattMain.Instance.AnyForm.GetField(933015008));                            // Grundavdrag anvands
                WinSkattMain.Instance.AnyForm.SetField(910005002, WinSkattMain.Instance.AnyForm.GetField(933015010));                            // Skattepliktig inkomst
                // 910005009 comes back here but is replaced by KommunalSkatt after Compute.
                WinSkattMain.Instance.AnyForm.SetField(910005009, WinSkattMain.Instance.AnyForm.GetField(933015011));                            // Kommunal skatt 

                // The municipal tax, church fee and burial fee amounts return here, load into the
                // input, and are saved again from the input after Compute.
                WinSkattMain.Instance.AnyForm.SetField(910000101, WinSkattMain.Instance.AnyForm.GetField(933025007));                            // Kommunal inkomstskatt 
                WinSkattMain.Instance.AnyForm.SetField(910000102, WinSkattMain.Instance.AnyForm.GetField(933025006));                            // Svensk kyrkoavgift
                WinSkattMain.Instance.AnyForm.SetField(910000103, WinSkattMain.Instance.AnyForm.GetField(933025004));                            // Begravningsavgift
                // 910005029 is replaced by slutligKommskatt after Compute and then sent back to
                // 933025005.
                WinSkattMain.Instance.AnyForm.SetField(910005029, WinSkattMain.Instance.AnyForm.GetField(933025005));                            // Totalt avdrag

                // Allmanna-transfer
                WinSkattMain.Instance.AnyForm.SetField(910000120, WinSkattMain.Instance.AnyForm.GetField(933020024));                            // Underskjttande av kapitalinkomstgren PER-66
                WinSkattMain.Instance.AnyForm.SetField(910005004, WinSkattMain.Instance.AnyForm.GetField(933020020));                            // Taxerad inkomsta prtgren PER-63
                WinSkattMain.Instance.AnyForm.SetField(910005072, WinSkattMain.Instance.AnyForm.GetField(933020027));                            // Grundavdrag anvands
                WinSkattMain.Instance.AnyForm.SetField(910005002, WinSkattMain.Instance.AnyForm.GetField(933020025));                            // Skattepliktig inkomstgren PER-65
                // 910005008 comes back from SINK1-11, and Compute's statligInkomstSkatt replaces
                // it afterwards.
                WinSkattMain.Instance.AnyForm.SetField(910005008, WinSkattMain.Instance.AnyForm.GetField(933020028));                            // Statlig Inkomstskatt PER-68

                // Skattejamkning barn
                WinSkattMain.Instance.AnyForm.SetField(910000143, WinSkattMain.Instance.AnyForm.GetField(933030001));                            // SINK2 Underlag för inkomstskatt med 20% PER-30
                // The read-back overwrites the seeded split fields. The block after Compute then
                // writes all four again, taking 910000143 and 910000145 from the output bases.
                WinSkattMain.Instance.AnyForm.SetField(910000144, WinSkattMain.Instance.AnyForm.GetField(933030002));                            // SINK2
                WinSkattMain.Instance.AnyForm.SetField(910000145, WinSkattMain.Instance.AnyForm.GetField(933030003));                            // SINK2 Underlag för inkomstskatt med 25% PER-
                WinSkattMain.Instance.AnyForm.SetField(910000146, WinSkattMain.Instance.AnyForm.GetField(933030004));                            // SINK2

                // SINK3 Större egenavgifter (2012) PER-, NA-, K-, SINK4 NE-
                WinSkattMain.Instance.AnyForm.SetField(910000180, WinSkattMain.Instance.AnyForm.GetField(933035101));
                // The five SINK3 fields map in order to 910000180 to 910000184, which load as
                // karensdagar_7, _14, _30, _60 and _90.
                WinSkattMain.Instance.AnyForm.SetField(910000181, WinSkattMain.Instance.AnyForm.GetField(933035102));
                WinSkattMain.Instance.AnyForm.SetField(910000182, WinSkattMain.Instance.AnyForm.GetField(933035103));
                WinSkattMain.Instance.AnyForm.SetField(910000183, WinSkattMain.Instance.AnyForm.GetField(933035104));
                WinSkattMain.Instance.AnyForm.SetField(910000184, WinSkattMain.Instance.AnyForm.GetField(933035105));

                // accounted
                WinSkattMain.Instance.AnyForm.SetField(910000028, WinSkattMain.Instance.AnyForm.GetField(933010003));                            // resekostnader
                // 910000024 loads as annatForvarvsArbete and is written back from the input after
                // Compute.
                WinSkattMain.Instance.AnyForm.SetField(910000024, WinSkattMain.Instance.AnyForm.GetField(933010004));                            // annatForvarvsArbete
                WinSkattMain.Instance.AnyForm.SetField(910000025, WinSkattMain.Instance.AnyForm.GetField(933010006));                            // underlagPensionsPremieSkatt
                WinSkattMain.Instance.AnyForm.SetField(910000026, WinSkattMain.Instance.AnyForm.GetField(933010007));                            // underlagPensionskostnader
                WinSkattMain.Instance.AnyForm.SetField(910000071, WinSkattMain.Instance.AnyForm.GetField(933010010));                            // inkomstUtanSjukpenning
                WinSkattMain.Instance.AnyForm.SetField(910000034, WinSkattMain.Instance.AnyForm.GetField(933010011));                            // sjukpenningImaktialVin
                WinSkattMain.Instance.AnyForm.SetField(910000076, WinSkattMain.Instance.AnyForm.GetField(933010013));                            // Halv skatt på fastighet
                WinSkattMain.Instance.AnyForm.SetField(910000053, WinSkattMain.Instance.AnyForm.GetField(933010014));                            // avliditUnderAret

                // If both support-area boxes are set, the second check runs last and 10 wins. If
                // neither is set, the previous percentage stays.
                if (WinSkattMain.Instance.AnyForm.GetField(933010114) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000030, 0);                                                                        // Stod-%
                if (WinSkattMain.Instance.AnyForm.GetField(933010115) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000030, 10);                                                                       // Stod-%

                // The four pension and death flags come back unnormalised, so any value other than
                // exactly 1 loads as false further down.
                WinSkattMain.Instance.AnyForm.SetField(910000066, WinSkattMain.Instance.AnyForm.GetField(933010117));                            // Allmänna-NA4-211 helalderspension
                WinSkattMain.Instance.AnyForm.SetField(910000067, WinSkattMain.Instance.AnyForm.GetField(933010118));                            // Allmänna-NA4-212 heltidspension eller förtidspension
                WinSkattMain.Instance.AnyForm.SetField(910000068, WinSkattMain.Instance.AnyForm.GetField(933010119));                            // Allmänna-NA4-213 summainstallningar
                // NA4-215 is refilled from 910000031 at the end, so the attachment box stays in
                // step after each run.
                WinSkattMain.Instance.AnyForm.SetField(910000031, WinSkattMain.Instance.AnyForm.GetField(933010120));                            // Allmänna-NA4-215 avliditUnderaret

                // The checks run in the order 7, 14, 30, 60, 90, -1, so if several boxes are set
                // the last one set decides the waiting-day count. If none is set, the count is
                // unchanged.
                if (WinSkattMain.Instance.AnyForm.GetField(933010122) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, 7);                                                                        // Karensdagar
                if (WinSkattMain.Instance.AnyForm.GetField(933010123) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, 14);                                                                       // Karensdagar
                if (WinSkattMain.Instance.AnyForm.GetField(933010124) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, 30);                                                                       // Karensdagar
                if (WinSkattMain.Instance.AnyForm.GetField(933010125) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, 60);                                                                       // Karensdagar
                if (WinSkattMain.Instance.AnyForm.GetField(933010126) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, 90);                                                                       // Karensdagar
                if (WinSkattMain.Instance.AnyForm.GetField(933010127) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000049, -1);                                                                       // Karensdagar

                // istallningar
                WinSkattMain.Instance.AnyForm.SetField(910010034, WinSkattMain.Instance.AnyForm.GetField(933020004));                            // Efterlevande
                // These attachment rates replace the per-call defaults in 910010031 to 910010036
                // before the load, so they are what Compute sees. On choices 1, 2 and 4 this step
                // is skipped and Compute sees the defaults.
                WinSkattMain.Instance.AnyForm.SetField(910010035, WinSkattMain.Instance.AnyForm.GetField(933020006));                            // Ålders
                WinSkattMain.Instance.AnyForm.SetField(910010036, WinSkattMain.Instance.AnyForm.GetField(933020008));                            // Föräldra
                WinSkattMain.Instance.AnyForm.SetField(910010031, WinSkattMain.Instance.AnyForm.GetField(933020010));                            // Arbetskade
                WinSkattMain.Instance.AnyForm.SetField(910010032, WinSkattMain.Instance.AnyForm.GetField(933020012));                            // Löne
                WinSkattMain.Instance.AnyForm.SetField(910010033, WinSkattMain.Instance.AnyForm.GetField(933020014));                            // Arbetsmarknad
                // Only 910010095 among the newer sickness fields has an attachment source.
                // 910010094 and 910010096 to 910010099 keep the defaults.
                WinSkattMain.Instance.AnyForm.SetField(910010095, WinSkattMain.Instance.AnyForm.GetField(933020016));                            // Sjukförsäkring

                // The saved percentage fields come from the odd-numbered attachment column. The
                // outbound copy near the end of the method writes them back to the same positions.
                WinSkattMain.Instance.AnyForm.SetField(910000086, WinSkattMain.Instance.AnyForm.GetField(933020005));                            // Efterlevande
                // Ålders goes from 933020007 to 910000087, which loads as sparadAldersProcent.
                WinSkattMain.Instance.AnyForm.SetField(910000087, WinSkattMain.Instance.AnyForm.GetField(933020007));                            // Ålders
                WinSkattMain.Instance.AnyForm.SetField(910000088, WinSkattMain.Instance.AnyForm.GetField(933020009));                            // Föräldra
                WinSkattMain.Instance.AnyForm.SetField(910000089, WinSkattMain.Instance.AnyForm.GetField(933020011));                            // Arbetsskade
                WinSkattMain.Instance.AnyForm.SetField(910000091, WinSkattMain.Instance.AnyForm.GetField(933020013));                            // Arbetsmarknad
                WinSkattMain.Instance.AnyForm.SetField(910000090, WinSkattMain.Instance.AnyForm.GetField(933020015));                            // Löne
                // 933020017 lands in 910000084, the saved rate with the _NY suffix in the load.
                WinSkattMain.Instance.AnyForm.SetField(910000084, WinSkattMain.Instance.AnyForm.GetField(933020017));                            // Sjukförsäkring

                // Each field numbered 910005xxx in this group is overwritten by a Compute result
                // further down, so the values read here do not reach the calculation.
                WinSkattMain.Instance.AnyForm.SetField(910005046, WinSkattMain.Instance.AnyForm.GetField(933005029));                            // Sjukförsäkring
                WinSkattMain.Instance.AnyForm.SetField(910005051, WinSkattMain.Instance.AnyForm.GetField(933005004));                            // Efterlevande
                WinSkattMain.Instance.AnyForm.SetField(910005052, WinSkattMain.Instance.AnyForm.GetField(933005006));                            // Ålders
                WinSkattMain.Instance.AnyForm.SetField(910005053, WinSkattMain.Instance.AnyForm.GetField(933005008));                            // Föräldra
                WinSkattMain.Instance.AnyForm.SetField(910005048, WinSkattMain.Instance.AnyForm.GetField(933005010));                            // Arbetsskade
                WinSkattMain.Instance.AnyForm.SetField(910005049, WinSkattMain.Instance.AnyForm.GetField(933005012));                            // Arbetsmarknad
                WinSkattMain.Instance.AnyForm.SetField(910005050, WinSkattMain.Instance.AnyForm.GetField(933005014));                            // Löne

                WinSkattMain.Instance.AnyForm.SetField(910005054, WinSkattMain.Instance.AnyForm.GetField(933005003));                            // Efterlevande
                WinSkattMain.Instance.AnyForm.SetField(910005058, WinSkattMain.Instance.AnyForm.GetField(933005005));                            // Ålders
                WinSkattMain.Instance.AnyForm.SetField(910005059, WinSkattMain.Instance.AnyForm.GetField(933005007));                            // Föräldra
                WinSkattMain.Instance.AnyForm.SetField(910005060, WinSkattMain.Instance.AnyForm.GetField(933005009));                            // Arbetsskade
                WinSkattMain.Instance.AnyForm.SetField(910005055, WinSkattMain.Instance.AnyForm.GetField(933005011));                            // Arbetsmarknad
                WinSkattMain.Instance.AnyForm.SetField(910005057, WinSkattMain.Instance.AnyForm.GetField(933005013));                            // Löne
                WinSkattMain.Instance.AnyForm.SetField(910005056, WinSkattMain.Instance.AnyForm.GetField(933005015));                            // Sjukförsäkring
                WinSkattMain.Instance.AnyForm.SetField(910005131, WinSkattMain.Instance.AnyForm.GetField(933005018));                            // Tjänat in del av året - summa
                WinSkattMain.Instance.AnyForm.SetField(910005132, WinSkattMain.Instance.AnyForm.GetField(933005022));                            // Sjukförsäkring
                WinSkattMain.Instance.AnyForm.SetField(910005133, WinSkattMain.Instance.AnyForm.GetField(933005023));                            // Löne
                // 910000176, 910000177 and 910000179 are inputs, not results. They load as
                // nedsGenerellDelagare, nedsGenerellDelagareHB and nedsGenerellSjalvSumma.
                WinSkattMain.Instance.AnyForm.SetField(910000176, WinSkattMain.Instance.AnyForm.GetField(933005024));                            // Arbetsmarknad
                WinSkattMain.Instance.AnyForm.SetField(910000177, WinSkattMain.Instance.AnyForm.GetField(933005025));                            // Efterlevande
                WinSkattMain.Instance.AnyForm.SetField(910005129, WinSkattMain.Instance.AnyForm.GetField(933005026));                            // Ålders
                WinSkattMain.Instance.AnyForm.SetField(910005130, WinSkattMain.Instance.AnyForm.GetField(933005027));                            // Förädra
                WinSkattMain.Instance.AnyForm.SetField(910000179, WinSkattMain.Instance.AnyForm.GetField(933005028));                            // Arbetsskade

                // tillagg
                WinSkattMain.Instance.AnyForm.SetField(910000178, (WinSkattMain.Instance.AnyForm.GetField(933005201) == 0) ? 0 : 1);            // Gör om till 1:or och 0:or
                // The support-area reduction amounts 910000108 and 910000109 load as
                // nedsStodomradeArbAvg and nedsStodomradeEgenavg.
                WinSkattMain.Instance.AnyForm.SetField(910000108, WinSkattMain.Instance.AnyForm.GetField(933005040));                            // SINK4-55
                WinSkattMain.Instance.AnyForm.SetField(910000109, WinSkattMain.Instance.AnyForm.GetField(933005041));                            // SINK4-54
                // From 910005135 on, these are results that Compute rewrites. They are not loaded
                // into the input, so their read-back values are only kept until the results are
                // written.
                WinSkattMain.Instance.AnyForm.SetField(910005135, WinSkattMain.Instance.AnyForm.GetField(933005042));
                WinSkattMain.Instance.AnyForm.SetField(910005136, WinSkattMain.Instance.AnyForm.GetField(933005050));
                WinSkattMain.Instance.AnyForm.SetField(910005140, WinSkattMain.Instance.AnyForm.GetField(933005060));
                WinSkattMain.Instance.AnyForm.SetField(910005141, WinSkattMain.Instance.AnyForm.GetField(933005061));
                WinSkattMain.Instance.AnyForm.SetField(910005142, WinSkattMain.Instance.AnyForm.GetField(933005062));
                WinSkattMain.Instance.AnyForm.SetField(910005143, WinSkattMain.Instance.AnyForm.GetField(933005063));
                WinSkattMain.Instance.AnyForm.SetField(910005144, WinSkattMain.Instance.AnyForm.GetField(933005064));
                WinSkattMain.Instance.AnyForm.SetField(910005145, WinSkattMain.Instance.AnyForm.GetField(933005065));
                WinSkattMain.Instance.AnyForm.SetField(910005146, WinSkattMain.Instance.AnyForm.GetField(933005066));

                // Inkomstefterberakning
                WinSkattMain.Instance.AnyForm.SetField(910000074, WinSkattMain.Instance.AnyForm.GetField(933010022));                            // Expansionsmedel
                // Every field in this property and expansion group is copied back to the same
                // attachment field at the end, so the mapping runs one to one in both directions.
                WinSkattMain.Instance.AnyForm.SetField(910000061, WinSkattMain.Instance.AnyForm.GetField(933010023));                            // Hel FTJ eller NV Jordbruk, skogsbruk
                WinSkattMain.Instance.AnyForm.SetField(910000051, WinSkattMain.Instance.AnyForm.GetField(933010018));                            // Tomt hyreshus uppförande
                WinSkattMain.Instance.AnyForm.SetField(910000052, WinSkattMain.Instance.AnyForm.GetField(933010002));                            // Tomt småhusuppförande
                WinSkattMain.Instance.AnyForm.SetField(910000054, WinSkattMain.Instance.AnyForm.GetField(933010030));                            // Tomt småhusuppförande
                WinSkattMain.Instance.AnyForm.SetField(910000055, WinSkattMain.Instance.AnyForm.GetField(933010019));                            // Tomt småhusuppförande
                WinSkattMain.Instance.AnyForm.SetField(910000056, WinSkattMain.Instance.AnyForm.GetField(933010020));                            // Tomt småhusuppförande

                WinSkattMain.Instance.AnyForm.SetField(910000072, WinSkattMain.Instance.AnyForm.GetField(933010028));                            // Hel FTJ eller NV Jordbruk, skogsbruk
                WinSkattMain.Instance.AnyForm.SetField(910000073, WinSkattMain.Instance.AnyForm.GetField(933010029));                            // Halv skatt

                WinSkattMain.Instance.AnyForm.SetField(910000082, WinSkattMain.Instance.AnyForm.GetField(933010009));                            // Halv skatt på fastigheter
                // Hydro and wind power come from 933010008 and 933010031 and load as vattenkraft
                // and vindkraftverk.
                WinSkattMain.Instance.AnyForm.SetField(910000171, WinSkattMain.Instance.AnyForm.GetField(933010008));                            // Vattenkraft
                WinSkattMain.Instance.AnyForm.SetField(910000170, WinSkattMain.Instance.AnyForm.GetField(933010031));                            // Vindkraft

                // Inkomstefterberakning Slutlig skatt beräkning fysiker bilaga
                WinSkattMain.Instance.AnyForm.SetField(910000060, WinSkattMain.Instance.AnyForm.GetField(933000025));                            // Underl för beräkn avkastnings. 15%
                // The 15% and 27% bases load as underlagAvkastningsSkatt_15 and
                // underlagAvkastningsSkatt_27.
                WinSkattMain.Instance.AnyForm.SetField(910000095, WinSkattMain.Instance.AnyForm.GetField(933000026));                            // Underl för beräkn avkastnings. 27%
                // 933015022 goes to 910000036, which loads as IBmoms, and 933015023 goes to
                // 910000035, which loads as UBmoms.
                WinSkattMain.Instance.AnyForm.SetField(910000036, WinSkattMain.Instance.AnyForm.GetField(933015022));
                WinSkattMain.Instance.AnyForm.SetField(910000035, WinSkattMain.Instance.AnyForm.GetField(933015023));
                // Four groups of three fields map to 910000046 to 910000048 and 910000037 to
                // 910000045. These load as the distribution fields and ackInk1 to ackInk9.
                WinSkattMain.Instance.AnyForm.SetField(910000046, WinSkattMain.Instance.AnyForm.GetField(933000022));                            // Datum
                WinSkattMain.Instance.AnyForm.SetField(910000047, WinSkattMain.Instance.AnyForm.GetField(933000023));                            // Beslutat I.
                WinSkattMain.Instance.AnyForm.SetField(910000048, WinSkattMain.Instance.AnyForm.GetField(933000024));                            // Betalat
                WinSkattMain.Instance.AnyForm.SetField(910000037, WinSkattMain.Instance.AnyForm.GetField(933000030));                            // Datum
                WinSkattMain.Instance.AnyForm.SetField(910000038, WinSkattMain.Instance.AnyForm.GetField(933000031));                            // Beslutat I.
                WinSkattMain.Instance.AnyForm.SetField(910000039, WinSkattMain.Instance.AnyForm.GetField(933000032));                            // Betalat
                WinSkattMain.Instance.AnyForm.SetField(910000040, WinSkattMain.Instance.AnyForm.GetField(933000036));                            // Datum
                WinSkattMain.Instance.AnyForm.SetField(910000041, WinSkattMain.Instance.AnyForm.GetField(933000037));                            // Beslutat I.
                WinSkattMain.Instance.AnyForm.SetField(910000042, WinSkattMain.Instance.AnyForm.GetField(933000038));                            // Betalat
                WinSkattMain.Instance.AnyForm.SetField(910000043, WinSkattMain.Instance.AnyForm.GetField(933000039));                            // Datum
                WinSkattMain.Instance.AnyForm.SetField(910000044, WinSkattMain.Instance.AnyForm.GetField(933000040));                            // Beslutat I.
                WinSkattMain.Instance.AnyForm.SetField(910000045, WinSkattMain.Instance.AnyForm.GetField(933000041));                            // Betalat
                WinSkattMain.Instance.AnyForm.SetField(910000123, WinSkattMain.Instance.AnyForm.GetField(933000002));                            // Hittat Av
                WinSkattMain.Instance.AnyForm.SetField(910000124, WinSkattMain.Instance.AnyForm.GetField(933000003));                            // Belopp
                WinSkattMain.Instance.AnyForm.SetField(910000125, WinSkattMain.Instance.AnyForm.GetField(933000004));                            // Redovisat
                // 910005117 receives this value, but Compute's summaTaxUnderlag replaces it after
                // the calculation.
                WinSkattMain.Instance.AnyForm.SetField(910005117, WinSkattMain.Instance.AnyForm.GetField(933000005));                            // Överskjutandet
                WinSkattMain.Instance.AnyForm.SetField(910000126, WinSkattMain.Instance.AnyForm.GetField(933000006));                            // Hittat Av
                WinSkattMain.Instance.AnyForm.SetField(910000127, WinSkattMain.Instance.AnyForm.GetField(933000007));                            // Belopp
                WinSkattMain.Instance.AnyForm.SetField(910000128, WinSkattMain.Instance.AnyForm.GetField(933000008));                            // Redovisat
                // 910005118 is replaced by pensionsAvgiftAnstallning after Compute, and 933000005
                // is later filled from it.
                WinSkattMain.Instance.AnyForm.SetField(910005118, WinSkattMain.Instance.AnyForm.GetField(933000009));                            // Överskjutandet
                // 910005015 is replaced by pensionsAvgift after Compute, and the outbound copy
                // returns it to 933000010.
                WinSkattMain.Instance.AnyForm.SetField(910005015, WinSkattMain.Instance.AnyForm.GetField(933000010));                            // Skatt nedsatt med underskott
                WinSkattMain.Instance.AnyForm.SetField(910000141, WinSkattMain.Instance.AnyForm.GetField(933000011));                            // Beräkning av expansionsmedelsskatt
                // Lager comes back into 910000169. That field loads as kod120 and also feeds
                // PE4-32 in the outbound copy.
                WinSkattMain.Instance.AnyForm.SetField(910000169, WinSkattMain.Instance.AnyForm.GetField(933000013));                            // Lager
                // The value units are never left at 0 by this path. A zero becomes 1, and a
                // non-zero attachment value below then replaces it.
                if (WinSkattMain.Instance.AnyForm.GetField(910000133) == 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000133, 1);
                // 910000121 and 910000120 are written several times in this block. The PE4 lines
                // further down are the last writes to both.
                WinSkattMain.Instance.AnyForm.SetField(910000121, WinSkattMain.Instance.AnyForm.GetField(933020002));                            // Underskott av kapitalinkomst
                // 910005001 and the other fields numbered 910005xxx here are replaced by Compute
                // outputs before they are sent out again.
                WinSkattMain.Instance.AnyForm.SetField(910005001, WinSkattMain.Instance.AnyForm.GetField(933020022));                            // Underskott av kapitalinkomst
                WinSkattMain.Instance.AnyForm.SetField(910005065, WinSkattMain.Instance.AnyForm.GetField(933020026));                            // Minskning av underskott av kapital
                WinSkattMain.Instance.AnyForm.SetField(910005062, WinSkattMain.Instance.AnyForm.GetField(933020030));                            // Uinlopp rörelsekapital
                WinSkattMain.Instance.AnyForm.SetField(910005061, WinSkattMain.Instance.AnyForm.GetField(933020031));                            // Minskning av udunderskott av kapitalinkomståret
                WinSkattMain.Instance.AnyForm.SetField(910005070, WinSkattMain.Instance.AnyForm.GetField(933020034));                            // Nedsätta inkomst av tjänst med kapitalunderskott
                WinSkattMain.Instance.AnyForm.SetField(910005068, WinSkattMain.Instance.AnyForm.GetField(933020042));                            // Kvartsätta underskott för nedsatta skatten
                WinSkattMain.Instance.AnyForm.SetField(910005121, WinSkattMain.Instance.AnyForm.GetField(933020043));                            // Minskning av underskott av kapital
                // 910010109 loads as reduktionGava, so on a read-back run the attachment's
                // gift-reduction value drives the calculation.
                WinSkattMain.Instance.AnyForm.SetField(910010109, WinSkattMain.Instance.AnyForm.GetField(933020081));                            // Allmanna-uppgifter reduktion flyttat till underskott av kapitalinkomsterna
                // 910010110 is overwritten after Compute with the output's reduktionGava.
                WinSkattMain.Instance.AnyForm.SetField(910010110, WinSkattMain.Instance.AnyForm.GetField(933020082));                            // Reducerad FFSH
                // A zero on the attachment does not overwrite the main sheet, so the 1 set just
                // above, or an earlier value, stays.
                if (WinSkattMain.Instance.AnyForm.GetField(933020003) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(910000133, WinSkattMain.Instance.AnyForm.GetField(933020003));                        // Antalet värdeenheter
                // 910000158 and 910000159 load as underlagJobbSkatteavdrag and
                // prelReduktionROTRUT.
                WinSkattMain.Instance.AnyForm.SetField(910000158, WinSkattMain.Instance.AnyForm.GetField(933020048));                            // Minskning av underskott av kapital
                WinSkattMain.Instance.AnyForm.SetField(910005069, WinSkattMain.Instance.AnyForm.GetField(933020049));                            // Uinlopp rörelsekapital
                WinSkattMain.Instance.AnyForm.SetField(910000159, WinSkattMain.Instance.AnyForm.GetField(933020055));                            // Minskning av underskott av kapital
                WinSkattMain.Instance.AnyForm.SetField(910005075, WinSkattMain.Instance.AnyForm.GetField(933020054));                            // Året är återstående underskott av kapital

                WinSkattMain.Instance.AnyForm.SetField(910000057, WinSkattMain.Instance.AnyForm.GetField(933010026));                            // Betaltsenastmaj30
                WinSkattMain.Instance.AnyForm.SetField(910000058, WinSkattMain.Instance.AnyForm.GetField(933010025));                            // Betaltsenastjunni30
                WinSkattMain.Instance.AnyForm.SetField(910000119, WinSkattMain.Instance.AnyForm.GetField(933010024));                            // Betaltsenastfebr10

                // Only 933025112 of the interest pair decides whether interest is calculated
                // automatically. Any non-zero value there becomes 1.
                WinSkattMain.Instance.AnyForm.SetField(910000099, (WinSkattMain.Instance.AnyForm.GetField(933025112) == 0) ? 0 : 1);             // Ritränta

                // The date fields travel as text both ways.
                WinSkattMain.Instance.AnyForm.SetField(910000110, WinSkattMain.Instance.AnyForm.GetXField(933025010));                           // Basräntans förfallodatum
                // The base rate and the changed rate are numbers read with GetField, while the
                // dates around them are read as text.
                WinSkattMain.Instance.AnyForm.SetField(910000096, WinSkattMain.Instance.AnyForm.GetField(933025015));                            // Riksbankens/ Bankens basränta
                WinSkattMain.Instance.AnyForm.SetField(910000111, WinSkattMain.Instance.AnyForm.GetXField(933025011));                           // Ändrad förfallodatum basränta
                WinSkattMain.Instance.AnyForm.SetField(910000097, WinSkattMain.Instance.AnyForm.GetField(933025016));                            // Ändrad riksbankens/ Bankens försenningsränta
                WinSkattMain.Instance.AnyForm.SetField(910000112, WinSkattMain.Instance.AnyForm.GetXField(933025012));                           // Ändrad beslutsdatum
                WinSkattMain.Instance.AnyForm.SetField(910000113, WinSkattMain.Instance.AnyForm.GetXField(933025013));                           // Ändrad betalningsdatum
                // 910000098 loads as kiRantaBeraknad.
                WinSkattMain.Instance.AnyForm.SetField(910000098, WinSkattMain.Instance.AnyForm.GetField(933025014));                            // Ändrad ränta on

                // Sambeshandling med avkastningsskatt
                if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
                {
                    // Both branches target the same main-sheet fields, so changing
                    // typeOfdebitering between runs changes which attachment block feeds them.
                    WinSkattMain.Instance.AnyForm.SetField(910000077, WinSkattMain.Instance.AnyForm.GetField(933025122));                        // PE4_9000
                    WinSkattMain.Instance.AnyForm.SetField(910000078, WinSkattMain.Instance.AnyForm.GetField(933025123));                        // PE4_9100
                    WinSkattMain.Instance.AnyForm.SetField(910000080, WinSkattMain.Instance.AnyForm.GetField(933025124));                        // PE4_9200
                    WinSkattMain.Instance.AnyForm.SetField(910000147, WinSkattMain.Instance.AnyForm.GetField(933025131));                        // PE4_9600
                    // K4_1 to K4_6 land in result fields 910005107 to 910005112, which Compute's
                    // foreign tax outputs replace afterwards.
                    WinSkattMain.Instance.AnyForm.SetField(910005107, WinSkattMain.Instance.AnyForm.GetField(933025125));                        // K4_1
                    WinSkattMain.Instance.AnyForm.SetField(910005108, WinSkattMain.Instance.AnyForm.GetField(933025126));                        // K4_2
                    WinSkattMain.Instance.AnyForm.SetField(910005109, WinSkattMain.Instance.AnyForm.GetField(933025127));                        // K4_3
                    WinSkattMain.Instance.AnyForm.SetField(910005111, WinSkattMain.Instance.AnyForm.GetField(933025128));                        // K4_4
                    WinSkattMain.Instance.AnyForm.SetField(910005112, WinSkattMain.Instance.AnyForm.GetField(933025129));                        // K4_5
                    WinSkattMain.Instance.AnyForm.SetField(910005110, WinSkattMain.Instance.AnyForm.GetField(933025130));                        // K4_6

                    // The method flag is stored inverted on the attachment, 0 there meaning 1
                    // here. The outbound copy inverts it back, so a round trip keeps the value.
                    WinSkattMain.Instance.AnyForm.SetField(910000081, (WinSkattMain.Instance.AnyForm.GetField(933025401) == 0) ? 1 : 0);         // PE4_7

                    // The manual foreign amounts 910000163 to 910000165 load as
                    // utlManBeloppOvrigSkatt, utlManBeloppKapitalSkatt and
                    // utlManBeloppAvkastningsSkatt.
                    WinSkattMain.Instance.AnyForm.SetField(910000163, WinSkattMain.Instance.AnyForm.GetField(933030201));                        // PE4_9400 Sarskild-inkomstberakning | Fysiker 23
                    WinSkattMain.Instance.AnyForm.SetField(910000164, WinSkattMain.Instance.AnyForm.GetField(933030202));                        // PE4_9500
                    WinSkattMain.Instance.AnyForm.SetField(910000165, WinSkattMain.Instance.AnyForm.GetField(933030203));                        // PE4_9600
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(910000077, WinSkattMain.Instance.AnyForm.GetField(933025022));                        // PE4_9000
                    WinSkattMain.Instance.AnyForm.SetField(910000078, WinSkattMain.Instance.AnyForm.GetField(933025023));                        // PE4_9100
                    WinSkattMain.Instance.AnyForm.SetField(910000080, WinSkattMain.Instance.AnyForm.GetField(933025024));                        // PE4_9200
                    WinSkattMain.Instance.AnyForm.SetField(910000147, WinSkattMain.Instance.AnyForm.GetField(933025031));                        // PE4_9600
                    WinSkattMain.Instance.AnyForm.SetField(910005107, WinSkattMain.Instance.AnyForm.GetField(933025025));                        // K4_1
                    WinSkattMain.Instance.AnyForm.SetField(910005108, WinSkattMain.Instance.AnyForm.GetField(933025026));                        // K4_2
                    WinSkattMain.Instance.AnyForm.SetField(910005109, WinSkattMain.Instance.AnyForm.GetField(933025027));                        // K4_3
                    WinSkattMain.Instance.AnyForm.SetField(910005111, WinSkattMain.Instance.AnyForm.GetField(933025028));                        // K4_4
                    WinSkattMain.Instance.AnyForm.SetField(910005112, WinSkattMain.Instance.AnyForm.GetField(933025029));                        // K4_5
                    WinSkattMain.Instance.AnyForm.SetField(910005110, WinSkattMain.Instance.AnyForm.GetField(933025030));                        // K4_6

                    // Same inversion as in the other branch, but read from 933025101.
                    WinSkattMain.Instance.AnyForm.SetField(910000081, (WinSkattMain.Instance.AnyForm.GetField(933025101) == 0) ? 1 : 0);         // PE4_7

                    WinSkattMain.Instance.AnyForm.SetField(910000163, WinSkattMain.Instance.AnyForm.GetField(933030101));                        // PE4_9400 Sarskild-inkomstberakning | Fysiker 23
                    WinSkattMain.Instance.AnyForm.SetField(910000164, WinSkattMain.Instance.AnyForm.GetField(933030102));                        // PE4_9500
                    WinSkattMain.Instance.AnyForm.SetField(910000165, WinSkattMain.Instance.AnyForm.GetField(933030103));                        // PE4_9600
                }

                // 910000115 and 910000117 are copied as stored. Only 910000116 is normalised.
                WinSkattMain.Instance.AnyForm.SetField(910000115, WinSkattMain.Instance.AnyForm.GetField(933025201));                            // Taxerad inkomstgren PE4-37
                // Normalised to 1 or 0, because 910000116 is read with == 1.
                WinSkattMain.Instance.AnyForm.SetField(910000116, (WinSkattMain.Instance.AnyForm.GetField(933025202) == 0) ? 0 : 1);             // Taxerad inkomstgren PE4-38
                WinSkattMain.Instance.AnyForm.SetField(910000117, WinSkattMain.Instance.AnyForm.GetField(933025204));                            // Taxerad inkomstgren PE4-40
                // 910000118 loads as sjoAntaldagar.
                WinSkattMain.Instance.AnyForm.SetField(910000118, WinSkattMain.Instance.AnyForm.GetField(933025001));                            // Underskott av kapitalinkomstgren PE4-55
                WinSkattMain.Instance.AnyForm.SetField(910000120, WinSkattMain.Instance.AnyForm.GetField(933025002));                            // Underskott av kapitalinkomstgren PE4-57
                WinSkattMain.Instance.AnyForm.SetField(910000121, WinSkattMain.Instance.AnyForm.GetField(933025003));                            // Underskott av kapitalinkomstgren PE4-59

                // Avfattningar
                // The next-year calculation copies these for every debiting list, as the AktiebolagNY and
                // StiftelseNY calculations do.
                {
                    // Of these preliminary-tax fields, several are saved from the input after
                    // Compute, three are taken from outputs, and 910000032 and 910000069 are not
                    // written again.
                    WinSkattMain.Instance.AnyForm.SetField(910005030, WinSkattMain.Instance.AnyForm.GetField(933015027));                        // Skatteavdrag A
                    WinSkattMain.Instance.AnyForm.SetField(910005031, WinSkattMain.Instance.AnyForm.GetField(933015028));                        // Skatteavdrag SA/AiF
                    // 910000032 and 910000069 are loaded but not written back after Compute, so
                    // their sheet values stay as copied here.
                    WinSkattMain.Instance.AnyForm.SetField(910000032, WinSkattMain.Instance.AnyForm.GetField(933015020));                        // Skatteavdrag prel A
                    WinSkattMain.Instance.AnyForm.SetField(910000033, WinSkattMain.Instance.AnyForm.GetField(933015021));                        // Skatteavdrag prel F
                    WinSkattMain.Instance.AnyForm.SetField(910000069, WinSkattMain.Instance.AnyForm.GetField(933015024));                        // Del av f-skatt KI
                    WinSkattMain.Instance.AnyForm.SetField(910005032, WinSkattMain.Instance.AnyForm.GetField(933015029));                        // Skatteavdrag F
                    WinSkattMain.Instance.AnyForm.SetField(910005033, WinSkattMain.Instance.AnyForm.GetField(933015030));                        // Skatteavdrag preliminär A
                    WinSkattMain.Instance.AnyForm.SetField(910005034, WinSkattMain.Instance.AnyForm.GetField(933015031));                        // Skatteavdrag preliminär SA/AiF
                    WinSkattMain.Instance.AnyForm.SetField(910005035, WinSkattMain.Instance.AnyForm.GetField(933015032));                        // Skatteavdrag preliminär F
                    WinSkattMain.Instance.AnyForm.SetField(910005047, WinSkattMain.Instance.AnyForm.GetField(933015033));                        // Över preliminärskatt övrigt
                    // In Debitering2013 mode, 910005019 is passed straight to the output as
                    // preliminarSkatt before Compute.
                    WinSkattMain.Instance.AnyForm.SetField(910005019, WinSkattMain.Instance.AnyForm.GetField(933015034));                        // Skatteavdrag preliminär NVH
                }
            }

            // In 2012 mode, preliminary figures are used whenever the recommended attachment is
            // anything other than "INK1". The preliminary tax is preset on the output object
            // before the calculation runs.
            if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
            {
                // The string comparison is exact and case-sensitive, so only the exact text INK1
                // turns the preliminary source off.
                FysikerIn.getFromPreliminar = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910010037) != "INK1";
                // This is preset so the output starts from the stored withholding, and after
                // Compute the same field is written back from preliminarSkatt. In other modes the
                // output starts with what a new Fysiker_Utdata_New holds.
                FysikerOut.preliminarSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005019);
            }

            // From here on FysikerIn is loaded from the main sheet. Everything above that wrote to
            // the sheet must come first, or the calculation would see stale values.
            FysikerIn.ovrigPrelskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005047);
            // 910005034 and 910005047 are loaded here and, after Compute, written back from these
            // same input members.
            FysikerIn.RUFR_KUskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005034);
            FysikerIn.Fskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005030);
            FysikerIn.SAskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005031);
            FysikerIn.KU_KLskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910005032);
            // preliminarASkatt is loaded from 910000032 only. This method does not write that
            // field after Compute.
            FysikerIn.preliminarASkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000032);
            FysikerIn.preliminarFSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000033);
            FysikerIn.preliminarKSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000069);

            // ADM-värden
            FysikerIn.namn = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000001);
            // The administrative text fields 910000001 to 910000007 are only read. This method
            // writes none of them.
            FysikerIn.pNr = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000002);
            FysikerIn.streetAdress = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000003);
            FysikerIn.postAdress = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000004);
            FysikerIn.kommun = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000005);
            FysikerIn.forsamling = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000006);
            FysikerIn.lkfKod = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000007);
            // The municipal rate is written back to 910000008 after Compute, together with the
            // parish and burial rates.
            FysikerIn.kommunalSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000008);

            // Allmännna - värden
            FysikerIn.manaderISverige = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000009);
            FysikerIn.ersattningarFranSELVATO = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000010);
            FysikerIn.erhallenPension = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000012);
            // Flags are read with == 1, so only an exact 1 counts as true.
            FysikerIn.singel = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000014) == 1;
            // dodsbo and medlemISvenskaKyrkan, like singel, come from fields this method reads but
            // never writes.
            FysikerIn.dodsbo = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000015) == 1;
            FysikerIn.medlemISvenskaKyrkan = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000016) == 1;
            // inkomstTjanst is the base raised for the marginal run when
            // MarginalskattBeraknaTjanst is set.
            FysikerIn.inkomstTjanst = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000017);
            // aktivNVH is raised for the marginal run otherwise. Both it and passivNVH are saved
            // from the input after Compute.
            FysikerIn.aktivNVH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000018);
            FysikerIn.passivNVH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000019);
            // 910000021 loads as aktivNVHiHB and has no attachment counterpart in this method.
            FysikerIn.aktivNVHiHB = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000021);
            FysikerIn.allmannaAvdrag = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000020);
            FysikerIn.beskattningsbarInkomstKap = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000022);
            FysikerIn.annatForvarvsArbete = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000024);
            FysikerIn.underlagPensionsPremieSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000025);
            FysikerIn.underlagPensionskostnader = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000026);
            FysikerIn.tillgodofordRedHUS = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000027);
            // 910000028 comes from 933010003 in the read-back and is sent back there at the end.
            FysikerIn.inkomstUtanSjukpenning = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000028);
            // The waiting-day count read here already reflects any box ticked on the attachment
            // during a read-back.
            FysikerIn.karensdagar_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000049);
            FysikerIn.stodOmradesProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000030);
            FysikerIn.avliditUnderAret = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000031) == 1;
            FysikerIn.sjukpenningIPassivNVH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000034);
            FysikerIn.UBmoms = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000035);
            FysikerIn.IBmoms = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000036);
            // The nine ackInk values come from 910000037 to 910000045, which a read-back fills
            // from three-field groups on the attachment.
            FysikerIn.ackInk1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000037);
            FysikerIn.ackInk2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000038);
            FysikerIn.ackInk3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000039);
            FysikerIn.ackInk4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000040);
            FysikerIn.ackInk5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000041);
            FysikerIn.ackInk6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000042);
            FysikerIn.ackInk7 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000043);
            FysikerIn.ackInk8 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000044);
            FysikerIn.ackInk9 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000045);
            // fordelningsAr, framtidaFordelningsAr and inkomstAttFordela come from the first
            // three-field group, 933000022 to 933000024.
            FysikerIn.fordelningsAr = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000046);
            FysikerIn.framtidaFordelningsAr = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000047);
            FysikerIn.inkomstAttFordela = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000048);
            FysikerIn.tomtHyreshusUnderUppforande = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000051);
            FysikerIn.smahusFullSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000052);
            FysikerIn.underlagForetagsStod = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000053);
            FysikerIn.tomtSmahusHusUnderUppforande = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000054);
            FysikerIn.hyreshusFullSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000055);
            FysikerIn.hyreshusHalvSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000056);
            FysikerIn.betaltSenastFeb10 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000057);
            FysikerIn.betaltSenastMaj03 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000058);
            FysikerIn.betaltSenastJun30 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000059);
            FysikerIn.underlagAvkastningsSkatt_15 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000060);
            FysikerIn.okningExpansionsmedel = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000061);
            FysikerIn.forseningsAvgift = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000062);
            // aldersPension comes from 910000063, which after a read-back holds 933015201.
            FysikerIn.aldersPension = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000063) == 1;
            FysikerIn.inflyttadJanuariBeskAr = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000162) == 1;
            // The marginal-tax selector is stored as a number. The marginal run converts it with
            // FormatString.DoubleToBool.
            FysikerIn.MarginalskattBeraknaTjanst = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000064);
            // 910000065 decides useEgnaKommSkatter and is not written in this method.
            FysikerIn.useEgnaKommSkatter = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000065) == 1;
            FysikerIn.ingaEgenAvgifter = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000066) == 1;
            FysikerIn.helAldersPension = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000067) == 1;
            FysikerIn.fortidsPension = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000068) == 1;
            FysikerIn.kiRanta = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000070);
            FysikerIn.sjukpenningIAktivNVH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000071);
            FysikerIn.industri = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000072);
            FysikerIn.vattenkraft = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000171);
            FysikerIn.lokaler = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000073);
            FysikerIn.vindkraftverk = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000170);
            FysikerIn.minskningExpansionsmedel = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000074);
            // The foreign income fields 910000077, 910000078, 910000080 and 910000147 come from
            // whichever attachment block typeOfdebitering chose.
            FysikerIn.utlForvarsInk = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000077);
            FysikerIn.utlKapitalInk = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000078);
            FysikerIn.manuelTransfer = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000079) == 1;
            FysikerIn.utlBetKapitalSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000080);
            FysikerIn.utlBetOvrigSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000147);
            // Because 933025401 or 933025101 stores the flag inverted, an unticked attachment box
            // makes this true after a read-back.
            FysikerIn.utlMetodCredit = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000081) == 1;
            FysikerIn.utlManBeloppOvrigSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000163);
            FysikerIn.utlManBeloppKapitalSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000164);
            FysikerIn.utlManBeloppAvkastningsSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000165);
            FysikerIn.smahusHalvSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000082);
            FysikerIn.underlagJobbSkatteavdrag = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000158);
            FysikerIn.prelReduktionROTRUT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000159);
            FysikerIn.sparadSjukforsakringsProcent_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000084);
            // 910000085 has no read-back source in this method. Only 910000084 is filled from the
            // attachment.
            FysikerIn.sparadSjukforsakringsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000085);
            FysikerIn.sparadEfterlevandeProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000086);
            FysikerIn.sparadAldersProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000087);
            FysikerIn.sparadForaldraForsakringsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000088);
            FysikerIn.sparadArbetsSkadeProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000089);
            FysikerIn.sparadArbetsmarknadsAvgiftsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000090);
            FysikerIn.sparadLoneAvgiftsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000091);
            // The five SINK3 amounts come from 933035101 to 933035105 and go back there unchanged
            // at the end.
            FysikerIn.karensdagar_7 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000180);
            FysikerIn.karensdagar_14 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000181);
            FysikerIn.karensdagar_30 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000182);
            FysikerIn.karensdagar_60 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000183);
            FysikerIn.karensdagar_90 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000184);
            FysikerIn.dodsbo1991EllerTidigare = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000092) == 1;
            // mainFormIsFD and dodsbo1991EllerTidigare read 910000093 and 910000092, which this
            // method never writes.
            FysikerIn.mainFormIsFD = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000093) == 1;
            FysikerIn.under1000kr = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000094);
            FysikerIn.underlagAvkastningsSkatt_27 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000095);
            FysikerIn.kiRantaBasRanta = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000096);
            FysikerIn.kiRantaBasRantaAndrat = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000097);
            FysikerIn.kiRantaBeraknad = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000098);
            // Automatic interest is on only when 910000099 is exactly 1. A read-back writes 0 or 1
            // there from 933025112.
            FysikerIn.kiRantaAutoCalculate = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000099) == 1;
            FysikerIn.privatPensionForsakring = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000100);
            FysikerIn.kommunalInkomstSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000101);
            FysikerIn.kyrkoavgift = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000102);
            FysikerIn.begravningsavgift = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000103);
            // The burial and parish rates load here and are written back from the input after
            // Compute.
            FysikerIn.begravningsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000104);
            FysikerIn.forsamlingsSkatteSats = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000105);
            // 910000106 is also subtracted from active and passive business income for the
            // attachment's PE4-2 and PE4-5, with a floor of zero.
            FysikerIn.uppdragsBeloppINVH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000106);
            // 910000107 equal to 1 selects the whole-dwelling fee rate in the SINK4 section. Any
            // other value uses the half rate.
            FysikerIn.helEllerHalvFastighetSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000107);
            FysikerIn.nedsGenerellDelagare = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000176);
            FysikerIn.nedsGenerellDelagareHB = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000177);
            FysikerIn.nedsGenerellSjalvSumma = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000179);
            // This is read as exactly 1. A read-back normalises 933005201 to 0 or 1 before this
            // load.
            FysikerIn.raknarGenerellNedsAuto = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000178) == 1;
            FysikerIn.nedsStodomradeArbAvg = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000108);
            FysikerIn.nedsStodomradeEgenavg = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000109);
            // The interest dates load as text with GetXField and are written back from the input
            // after Compute.
            FysikerIn.kiRantaBasRantaDatum = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000110);
            FysikerIn.kiRantaBasRantaDatumAndrat = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000111);
            FysikerIn.kiRantaBeslutsDatum = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000112);
            FysikerIn.kiRantaBetalningDatum = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910000113);
            // utlandskNyckelperson needs exactly 1, while the end of the method tests 910000114
            // with != 0 to pick the source for NA1-1.
            FysikerIn.utlandskNyckelperson = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000114) == 1;
            FysikerIn.sjoIsSjoinkomst = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000115) == 1;
            FysikerIn.sjoIsNarfart = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000116) == 1;
            FysikerIn.sjoIsHelaAret = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000117) == 1;
            FysikerIn.sjoAntaldagar = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000118);
            FysikerIn.saldoPaSkattekonto = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000119);
            // sjoSjoinkomstAvdrag and sjoSjoinkomstReduktion come from 910000120 and 910000121 as
            // left by the last PE4 writes of the read-back.
            FysikerIn.sjoSjoinkomstAvdrag = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000120);
            FysikerIn.sjoSjoinkomstReduktion = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000121);
            FysikerIn.underlagNyckelPerson = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000122);
            // The employment group 910000123 to 910000125 and the other-work group 910000126 to
            // 910000128 come from 933000002 to 933000004 and 933000006 to 933000008.
            FysikerIn.inkomstAnstallning = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000123);
            FysikerIn.avgarAnstallning = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000124);
            // kod120 is the Lager value that came from 933000013.
            FysikerIn.kod120 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000169);
            FysikerIn.underlagPensionAnstallning = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000125);
            FysikerIn.inkomstAnnatForvarv = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000126);
            FysikerIn.avgarAnnatForvarv = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000127);
            FysikerIn.underlagPensionAnnatForvarv = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000128);
            // The property base 910000132 also caps the SINK4 fee base. With 0 there, the fee base
            // is 0.
            FysikerIn.underlagFastighetsSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000132);
            // After a read-back this is never 0, because a zero is turned into 1. On choices 1, 2
            // and 4 it is whatever the sheet holds.
            FysikerIn.antalVardeEnheterFastighetsAvgift = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000133);
            // The specification fields 910000135 to 910000139 feed both the input and the Tjanst3
            // lines on the attachment.
            FysikerIn.specInkomstTjanst = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000135);
            FysikerIn.specToFArbete = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000136);
            FysikerIn.specTjansteresor = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000137);
            FysikerIn.specTillfalligtArbete = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000138);
            FysikerIn.specOvrigaUtgifter = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000139);
            // The 20% and 25% fields hold the values written after the previous run, or the
            // SINK2-1 to SINK2-4 values after a read-back.
            FysikerIn.statligSkatt20Underlag = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000143);
            FysikerIn.statligSkatt20Skatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000144);
            FysikerIn.statligSkatt25Underlag = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000145);
            FysikerIn.statligSkatt25Skatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000146);

            // Break points and base amounts are cast to long, so any fractional part stored in the
            // field is truncated.
            FysikerIn.BRYTPUNKT_TAX_AR_MINUS_4 = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010001);
            FysikerIn.BRYTPUNKT_TAX_AR_MINUS_3 = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010002);
            FysikerIn.BRYTPUNKT_TAX_AR_MINUS_2 = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010003);
            FysikerIn.BRYTPUNKT_TAX_AR_MINUS_1 = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010004);
            FysikerIn.BASBELOPP = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010005);
            FysikerIn.BRYTPUNKT = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010007);
            FysikerIn.BRYTPUNKT_HIGH = (long)WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010008);
            // The income rates are read as doubles without truncation, unlike the break points
            // above.
            FysikerIn.INKOMST_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010009);
            FysikerIn.INKOMST_PROCENT_HIGH = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010010);
            FysikerIn.BASBELOPP_VIKT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010013);
            FysikerIn.GRUNDAVDRAG_BAS_VIKT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010014);
            FysikerIn.GRUNDAVDRAG_PENSIONARS_VIKT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010015);
            FysikerIn.KOD_11_13_VIKT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010016);
            FysikerIn.KOD_21_23_VIKT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010017);
            FysikerIn.HUNDRA_AVRUNDNING = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010018);
            FysikerIn.STATSLANERANTA = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010019);
            FysikerIn.KAPSKATT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010020);
            FysikerIn.FORMOGENHETS_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010021);
            FysikerIn.EXPANSIONSMEDEL_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010022);
            // The pensioner year is read as text, not as a number.
            FysikerIn.PENSIONARSAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(910010023);
            FysikerIn.PENSIONSAVGIFT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010024);
            FysikerIn.SJUK_TRE_KARENSDAGAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010025);
            FysikerIn.SJUK_TRETTIO_KARENSDAGAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010026);
            FysikerIn.LONESKATTS_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010027);
            FysikerIn.LOWER_LONESKATTS_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010028);
            FysikerIn.MAX_SJUKFORSAKRINGS_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010029);
            // These six rates hold the attachment values after a read-back, and the per-call
            // defaults otherwise.
            FysikerIn.ARBETSSKADE_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010031);
            FysikerIn.LONEAVGIFT_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010032);
            FysikerIn.ARBETSMARKNADSAVGIFT_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010033);
            FysikerIn.EFTERLEVANDE_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010034);
            FysikerIn.ALDER_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010035);
            FysikerIn.FORALDRAFORSAKRING_PROCENT = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010036);
            // 2013
            FysikerIn.MAX_SJUKFORSAKRINGS_PROCENT_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010094);
            // Of the 2013 rates, 910010094 and 910010096 to 910010099 always carry the defaults
            // written above, while 910010048 and 910010040 to 910010046 keep what was saved after
            // the last run.
            FysikerIn.sjukforsakringsProcent_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010048);
            FysikerIn.arbetsSkadeProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010040);
            FysikerIn.arbetsmarknadsAvgiftsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010041);
            FysikerIn.loneAvgiftsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010042);
            FysikerIn.efterlevandeProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010044);
            FysikerIn.aldersProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010045);
            FysikerIn.foraldraForsakringsProcent = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010046);
            // SJUKFORSAKRINGS_PROCENT_NY takes 910010095, which the attachment may have replaced.
            // The seeded 910010048 feeds sjukforsakringsProcent_NY instead.
            FysikerIn.SJUKFORSAKRINGS_PROCENT_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010095);
            FysikerIn.SJUK_FJORTON_KARENSDAGAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010096);
            FysikerIn.SJUK_TRETTIO_KARENSDAGAR_NY = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010097);
            FysikerIn.SJUK_SEXTIO_KARENSDAGAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010098);
            FysikerIn.SJUK_NITTIO_KARENSDAGAR = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010099);

            // The sambo group and the six numbered groups read 910010052 to 910010093, which this
            // method does not write.
            FysikerIn.samboKommunalSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010052);
            FysikerIn.samboStatligInkomstSkatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010054);
            FysikerIn.samboStatligSkattKap = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010055);
            FysikerIn.samboSkattepliktigInkomst = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010056);
            FysikerIn.samboInkomstKap = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010057);

            // Each numbered set uses five fields spread over six numbers and skips one in each
            // group, for example 910010059.
            FysikerIn.kommunalSkatt1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010058);
            FysikerIn.statligInkomstSkatt1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010060);
            FysikerIn.statligSkattKap1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010061);
            FysikerIn.skattepliktigInkomst1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010062);
            FysikerIn.inkomstKap1 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010063);

            FysikerIn.kommunalSkatt2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010064);
            FysikerIn.statligInkomstSkatt2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010066);
            FysikerIn.statligSkattKap2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010067);
            FysikerIn.skattepliktigInkomst2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010068);
            FysikerIn.inkomstKap2 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010069);

            FysikerIn.kommunalSkatt3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010070);
            FysikerIn.statligInkomstSkatt3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010072);
            FysikerIn.statligSkattKap3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010073);
            FysikerIn.skattepliktigInkomst3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010074);
            FysikerIn.inkomstKap3 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010075);

            FysikerIn.kommunalSkatt4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010076);
            FysikerIn.statligInkomstSkatt4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010078);
            FysikerIn.statligSkattKap4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010079);
            FysikerIn.skattepliktigInkomst4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010080);
            FysikerIn.inkomstKap4 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010081);

            FysikerIn.kommunalSkatt5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010082);
            FysikerIn.statligInkomstSkatt5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010084);
            FysikerIn.statligSkattKap5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010085);
            FysikerIn.skattepliktigInkomst5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010086);
            FysikerIn.inkomstKap5 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010087);

            FysikerIn.kommunalSkatt6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010088);
            FysikerIn.statligInkomstSkatt6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010090);
            FysikerIn.statligSkattKap6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010091);
            FysikerIn.skattepliktigInkomst6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010092);
            FysikerIn.inkomstKap6 = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010093);

            // The interest and late-fee text boxes override the values loaded from 910000070 and
            // 910000062 a few lines up. The screen wins over the sheet.
            FysikerIn.kiRanta = CoreCommonTypes.FormatString.StringToDouble(FysikerNY_Ranta.Text);
            // The late-fee box is filled from 910000062 at the end of each call, and its text is
            // parsed here into the input.
            FysikerIn.forseningsAvgift = CoreCommonTypes.FormatString.StringToDouble(FysikerNY_Forseningsavgift.Text);
            // Likewise, the manual flag comes from the radio button, replacing the value read from
            // 910000079.
            FysikerIn.manuelTransfer = (FysikerNY_Manuellt.IsChecked == true);
            // NegativRanta and PositivRanta come from 910000155 and 910000154. They are also shown
            // on the attachment as SINK2-45 and SINK2-44.
            FysikerIn.NegativRanta = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000155);
            FysikerIn.PositivRanta = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910000154);

            FysikerIn.reduktionGava = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(910010109);            // Från SINK2

            // For the marginal-tax run, 1000 is added to one income (income from service, or
            // active business income, depending on MarginalskattBeraknaTjanst) and to the
            // employment income and fee bases. Compute runs on that, and the inputs are then
            // restored. Nothing happens when the chosen income is zero or negative.
            if (aChoice == 4)   // for 4 to work we need certain values in the data
            {                   // but without changing anything
                // The branch is chosen by the selector loaded from 910000064.
                if (FormatString.DoubleToBool(FysikerIn.MarginalskattBeraknaTjanst))
                {
                    // A zero or negative income skips the extra run entirely, leaving only the
                    // normal Compute below.
                    if (FysikerIn.inkomstTjanst > 0)             
                    {
                        // All three fields are raised by 1000 and lowered by exactly the same
                        // amount after the extra run.
                        FysikerIn.inkomstTjanst += 1000;  
                        FysikerIn.inkomstAnstallning += 1000;
                        FysikerIn.avgarAnstallning += 1000;
                        // This run receives 4, while the ordinary Compute below is called without
                        // an argument for choice 4.
                        fysiker.Compute(aChoice); // the values after this we don't want
                        // The input is restored before the ordinary Compute below, so the stored
                        // main results are based on the unchanged figures. For example, 300000
                        // goes to 301000 for the extra run and back to 300000.
                        FysikerIn.inkomstTjanst -= 1000;  
                        FysikerIn.inkomstAnstallning -= 1000; 
                        FysikerIn.avgarAnstallning -= 1000;
                    }
                }
                else
                {
                    // With the selector false, active business income is raised instead. Zero or
                    // negative active income skips the run.
                    if (FysikerIn.aktivNVH > 0)
                    {
                        FysikerIn.aktivNVH += 1000;
                        FysikerIn.inkomstAnstallning += 1000;
                        FysikerIn.avgarAnstallning += 1000;
                        fysiker.Compute(aChoice); // the values after this we don't want
                        // Restoring before the normal Compute makes that run use the loaded
                        // figures. For example, 500000 goes to 501000 and back to 500000.
                        FysikerIn.aktivNVH -= 1000;
                        FysikerIn.inkomstAnstallning -= 1000;
                        FysikerIn.avgarAnstallning -= 1000;
                    }
                }
            }
            // Choice 1 passes its number to Compute. Every choice then gets exactly one normal
            // Compute after any marginal run.
            if (aChoice == 1)   // SINK3 uträkningar
                fysiker.Compute(aChoice);
            else
                fysiker.Compute();
            
            // Written after the calculation because the calculation may change the gift-reduction
            // limit. The next read-back can take it from the attachment again.
            WinSkattMain.Instance.AnyForm.SetField(910010110, FysikerOut.reduktionGava);            // GavaLimit 2012 - Can be changed after calculation.

            // From here each result overwrites the field a read-back may have filled from the
            // attachment. The outbound copy below sends many of them back to those same attachment
            // fields, so the attachment shows calculated values.
            WinSkattMain.Instance.AnyForm.SetField(910010108, FysikerOut.SumKapital);
            // 910005001 also feeds part 2 of the property-fee base and, through
            // CTMath.AbsNegValue, 933020022.
            WinSkattMain.Instance.AnyForm.SetField(910005001, FysikerOut.InkomstKap);
            // SkattepliktigInkomst in 910005002 feeds SINK4 part 1 and the taxable-income lines
            // NA1-10 and SINK1-10.
            WinSkattMain.Instance.AnyForm.SetField(910005002, FysikerOut.SkattepliktigInkomst);
            WinSkattMain.Instance.AnyForm.SetField(910005003, FysikerOut.TaxeradInkomst);
            WinSkattMain.Instance.AnyForm.SetField(910005004, FysikerOut.TaxeradForvarvsInkomst);
            WinSkattMain.Instance.AnyForm.SetField(910005005, FysikerOut.UnderlagGd);
            WinSkattMain.Instance.AnyForm.SetField(910005006, FysikerOut.GrundAvdragsTak);
            WinSkattMain.Instance.AnyForm.SetField(910005007, FysikerOut.StatligSkattKap);
            // statligInkomstSkatt also caps the 20% tax field written below.
            WinSkattMain.Instance.AnyForm.SetField(910005008, FysikerOut.statligInkomstSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005009, FysikerOut.KommunalSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005010, FysikerOut.FastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005011, FysikerOut.avkastningsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005012, FysikerOut.moms);
            WinSkattMain.Instance.AnyForm.SetField(910005013, FysikerOut.expansionsmedelsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005014, FysikerOut.allmanSjukforsakringsavgift);
            // 910005015 goes out to 933000010 at the end, completing its round trip from the
            // read-back.
            WinSkattMain.Instance.AnyForm.SetField(910005015, FysikerOut.pensionsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005017, FysikerOut.summaSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005018, FysikerOut.slutligSkatt);
            // In Debitering2013 mode, this stores whatever Compute left in the preset value.
            WinSkattMain.Instance.AnyForm.SetField(910005019, FysikerOut.preliminarSkatt);
            // 910005020 fills the overskjutande skatt box. The label above that box depends on
            // 910005024.
            WinSkattMain.Instance.AnyForm.SetField(910005020, FysikerOut.overskottEllerKvarSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005021, FysikerOut.overskottsRantaEllerKvarSkatteAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005022, FysikerOut.attBetalaEllerAttAterfa);
            WinSkattMain.Instance.AnyForm.SetField(910005023, FysikerOut.summaFyllnadsinbetalningar);
            // Boolean and flag outputs are stored as 1 or 0. The labels further down test these
            // with DoubleToBool.
            WinSkattMain.Instance.AnyForm.SetField(910005024, Convert.ToInt32(FysikerOut.kvarSkatt));
            WinSkattMain.Instance.AnyForm.SetField(910005025, Convert.ToInt32(FysikerOut.kvarSkattAvgift));
            WinSkattMain.Instance.AnyForm.SetField(910005026, Convert.ToInt32(FysikerOut.attBetala));
            WinSkattMain.Instance.AnyForm.SetField(910005027, FysikerOut.sparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(910005028, FysikerOut.avdragNyckelperson);
            WinSkattMain.Instance.AnyForm.SetField(910005029, FysikerOut.slutligKommskatt);
            WinSkattMain.Instance.AnyForm.SetField(910005036, FysikerOut.sjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005037, FysikerOut.arbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005038, FysikerOut.arbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005039, FysikerOut.loneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005040, FysikerOut.egenAvgifter);
            WinSkattMain.Instance.AnyForm.SetField(910005041, FysikerOut.loneSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005138, FysikerOut.sarskildLoneSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005042, FysikerOut.efterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005043, FysikerOut.aldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005044, FysikerOut.foraldraForsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005045, Convert.ToInt32(FysikerOut.egenAvgiftsProcentAndrat));
            // The current rates 910005046 to 910005053 go out to the SINK4 rate fields, 933005029
            // and the even fields 933005004 to 933005014.
            WinSkattMain.Instance.AnyForm.SetField(910005046, FysikerOut.currentSjukforsakringsProcent_NY);
            WinSkattMain.Instance.AnyForm.SetField(910005048, FysikerOut.currentArbetsSkadeProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005049, FysikerOut.currentLoneAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005050, FysikerOut.currentArbetsmarknadsAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005051, FysikerOut.currentEfterlevandeAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005052, FysikerOut.currentAldersAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005053, FysikerOut.currentForaldraForsakringsAvgiftProcent);
            // The current fee amounts 910005054 to 910005060 go out to the odd SINK4 fields
            // 933005003 to 933005015.
            WinSkattMain.Instance.AnyForm.SetField(910005054, FysikerOut.currentSjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005055, FysikerOut.currentArbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005056, FysikerOut.currentArbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005057, FysikerOut.currentLoneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005058, FysikerOut.currentEfterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005059, FysikerOut.currentAldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(910005060, FysikerOut.currentForaldraForsakringsAvgift);
            // Several of the reduction figures 910005061 to 910005075 are copied to the SINK1
            // capital lines on the attachment at the end.
            WinSkattMain.Instance.AnyForm.SetField(910005061, FysikerOut.takReduktion);
            WinSkattMain.Instance.AnyForm.SetField(910005062, FysikerOut.maxReduktion);
            WinSkattMain.Instance.AnyForm.SetField(910005063, FysikerOut.skatteReduktion);
            WinSkattMain.Instance.AnyForm.SetField(910005064, FysikerOut.kvatAttUtnytja);
            WinSkattMain.Instance.AnyForm.SetField(910005065, FysikerOut.reduktionKapital);
            WinSkattMain.Instance.AnyForm.SetField(910005066, FysikerOut.reduktionRiskKapital);
            WinSkattMain.Instance.AnyForm.SetField(910005068, FysikerOut.reduktionFastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005069, FysikerOut.reduktionJobbSkatteAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(910005070, FysikerOut.reduktionPensionsAvgift);
            // grundAvdrag in 910005072 is shown on the attachment as NA1-8 and SINK1-8.
            WinSkattMain.Instance.AnyForm.SetField(910005072, FysikerOut.grundAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(910005073, FysikerOut.sarskiltAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(910005074, FysikerOut.nedsattPension);
            WinSkattMain.Instance.AnyForm.SetField(910005075, FysikerOut.reduktionROTRUT);
            WinSkattMain.Instance.AnyForm.SetField(910005076, Convert.ToInt32(FysikerOut.vanligtGrundAvdragAnvands));
            WinSkattMain.Instance.AnyForm.SetField(910005077, FysikerOut.totalInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(910005078, FysikerOut.antalFordelningsAr);
            WinSkattMain.Instance.AnyForm.SetField(910005079, FysikerOut.viktadInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(910005080, FysikerOut.beSkattningsbarInkomstEjAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(910005081, FysikerOut.genomsnittligInkomst);
            WinSkattMain.Instance.AnyForm.SetField(910005082, FysikerOut.skattPaInkomstUtanAckInk);
            WinSkattMain.Instance.AnyForm.SetField(910005083, FysikerOut.skattPerArPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(910005084, FysikerOut.skattPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(910005085, FysikerOut.skatteMinskningMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(910005086, FysikerOut.sSkattMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(910005087, FysikerOut.totalStatligSkattPaInkomst);
            WinSkattMain.Instance.AnyForm.SetField(910005088, Convert.ToInt32(FysikerOut.ackInkAnvands));
            WinSkattMain.Instance.AnyForm.SetField(910005090, FysikerOut.statligSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005091, FysikerOut.kapSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005092, FysikerOut.summaSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005096, FysikerOut.summaMaxNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005100, FysikerOut.summaFaktiskNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005102, FysikerOut.statligSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005103, FysikerOut.kapSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005104, FysikerOut.summaSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(910005105, FysikerOut.miskningSkattBegrRegel);
            WinSkattMain.Instance.AnyForm.SetField(910005106, Convert.ToInt32(FysikerOut.begransningsRegelnAnvands));
            // The foreign tax results 910005107 to 910005112 go back to whichever K4 block
            // typeOfdebitering picks.
            WinSkattMain.Instance.AnyForm.SetField(910005107, FysikerOut.utlStFastSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005108, FysikerOut.utlStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005109, FysikerOut.utlStKomSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005110, FysikerOut.utlStKapSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005111, FysikerOut.utlSparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(910005112, FysikerOut.utlExempSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005113, Convert.ToInt32(FysikerOut.utlSkattAnvands));
            WinSkattMain.Instance.AnyForm.SetField(910005114, FysikerOut.kiRantaIsIntakt);
            WinSkattMain.Instance.AnyForm.SetField(910005115, FysikerOut.utlAvrakning);
            WinSkattMain.Instance.AnyForm.SetField(910005117, FysikerOut.summaTaxUnderlag);
            // 910005118 and 910005119 go out to 933000005 and 933000009, the previously reported
            // lines of the expansion and yield blocks.
            WinSkattMain.Instance.AnyForm.SetField(910005118, FysikerOut.pensionsAvgiftAnstallning);
            WinSkattMain.Instance.AnyForm.SetField(910005119, FysikerOut.pensionsAvgiftAnnatForvarv);
            WinSkattMain.Instance.AnyForm.SetField(910005121, FysikerOut.underlagFastighetReduktion);
            // The marginal-tax results 910005123 to 910005128 are stored for every choice, not
            // only for 4.
            WinSkattMain.Instance.AnyForm.SetField(910005123, FysikerOut.marginalSkattSlutligSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005124, FysikerOut.marginalSkattKommunalSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005125, FysikerOut.marginalSkattStatligSkatt);
            WinSkattMain.Instance.AnyForm.SetField(910005126, FysikerOut.marginalSkattEgenavgLoneskatt);
            WinSkattMain.Instance.AnyForm.SetField(910005127, FysikerOut.marginalSkattPensionsavgift);
            WinSkattMain.Instance.AnyForm.SetField(910005128, FysikerOut.marginalSkattSkatteReduktion);
            // 910005129 and 910005130 go out to 933005026 and 933005027.
            WinSkattMain.Instance.AnyForm.SetField(910005129, FysikerOut.nedsGenerell);
            WinSkattMain.Instance.AnyForm.SetField(910005130, FysikerOut.nedsGenerellSumma);
            WinSkattMain.Instance.AnyForm.SetField(910005131, FysikerOut.nedsattningStodomrade);
            WinSkattMain.Instance.AnyForm.SetField(910005132, FysikerOut.totalEgenAvgProcent);
            WinSkattMain.Instance.AnyForm.SetField(910005133, FysikerOut.totalEgenAvgKronor);
            WinSkattMain.Instance.AnyForm.SetField(910005135, FysikerOut.summaStodomrade);
            WinSkattMain.Instance.AnyForm.SetField(910005136, FysikerOut.totalNedsEgenAvg);
            WinSkattMain.Instance.AnyForm.SetField(910005140, FysikerOut.currentSjukforsakringsAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005141, FysikerOut.currentEfterlevandeAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005142, FysikerOut.currentAldersAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005143, FysikerOut.currentForaldraForsakringsAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005144, FysikerOut.currentArbetsSkadeAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005145, FysikerOut.currentLoneAvgiftEfterNeds);
            WinSkattMain.Instance.AnyForm.SetField(910005146, FysikerOut.currentArbetsmarknadsAvgiftEfterNeds);

            // The 20% base goes straight from the output. Only the tax amounts are capped.
            WinSkattMain.Instance.AnyForm.SetField(910000143, FysikerOut.statligSkatt20Underlag);
            // The 20% tax is capped at the total state income tax, and the 25% field receives what
            // is left, never below zero. For example, with a total of 30000 and a 20% tax of 12000
            // the fields become 12000 and 18000. With a 20% tax of 40000 they become 30000 and 0.
            WinSkattMain.Instance.AnyForm.SetField(910000144, CTMath.MinValue(FysikerOut.statligSkatt20Skatt, FysikerOut.statligInkomstSkatt));
            // The 25% base is likewise taken as it is from the output.
            WinSkattMain.Instance.AnyForm.SetField(910000145, FysikerOut.statligSkatt25Underlag);
            if (WinSkattMain.Instance.AnyForm.GetField(910000144) == FysikerOut.statligInkomstSkatt)
                WinSkattMain.Instance.AnyForm.SetField(910000146, 0.0);
            else
                WinSkattMain.Instance.AnyForm.SetField(910000146, CTMath.PosValue(FysikerOut.statligInkomstSkatt - FysikerOut.statligSkatt20Skatt));

            // Hack to save these values too
            WinSkattMain.Instance.AnyForm.SetField(910000102, FysikerIn.kyrkoavgift);
            WinSkattMain.Instance.AnyForm.SetField(910000103, FysikerIn.begravningsavgift);
            WinSkattMain.Instance.AnyForm.SetField(910000101, FysikerIn.kommunalInkomstSkatt);
            // Active and passive business income are saved from the input, after any marginal run
            // has restored them.
            WinSkattMain.Instance.AnyForm.SetField(910000018, FysikerIn.aktivNVH);
            WinSkattMain.Instance.AnyForm.SetField(910000019, FysikerIn.passivNVH);

            WinSkattMain.Instance.AnyForm.SetField(910000008, FysikerIn.kommunalSkatteSats);
            WinSkattMain.Instance.AnyForm.SetField(910000105, FysikerIn.forsamlingsSkatteSats);
            WinSkattMain.Instance.AnyForm.SetField(910000104, FysikerIn.begravningsSkatteSats);

            // These are the last writes to 910000120 and 910000121 before the outbound copy sends
            // them to NA1-4, PE4-57, PE4-59 and the SINK1 capital lines.
            WinSkattMain.Instance.AnyForm.SetField(910000120, FysikerIn.sjoSjoinkomstAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(910000121, FysikerIn.sjoSjoinkomstReduktion);

            // The new-style rates are saved from FysikerIn. This is why edits to them survive the
            // defaults written at the top on later calls.
            WinSkattMain.Instance.AnyForm.SetField(910010048, FysikerIn.sjukforsakringsProcent_NY);
            WinSkattMain.Instance.AnyForm.SetField(910010044, FysikerIn.efterlevandeProcent);
            WinSkattMain.Instance.AnyForm.SetField(910010045, FysikerIn.aldersProcent);
            WinSkattMain.Instance.AnyForm.SetField(910010040, FysikerIn.arbetsSkadeProcent);
            WinSkattMain.Instance.AnyForm.SetField(910010046, FysikerIn.foraldraForsakringsProcent);
            WinSkattMain.Instance.AnyForm.SetField(910010042, FysikerIn.loneAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(910010041, FysikerIn.arbetsmarknadsAvgiftsProcent);

            // annatForvarvsArbete is saved before the outbound copy puts it into 933010004.
            WinSkattMain.Instance.AnyForm.SetField(910000024, FysikerIn.annatForvarvsArbete);

            // sjukpenningIAktivNVH returns to 910000071, which the outbound copy sends to
            // 933010010.
            WinSkattMain.Instance.AnyForm.SetField(910000071, FysikerIn.sjukpenningIAktivNVH);
            // underlagNyckelPerson in 910000122 is what NA1-1 and SINK1-1 show when 910000114 is
            // non-zero.
            WinSkattMain.Instance.AnyForm.SetField(910000122, FysikerIn.underlagNyckelPerson);

            WinSkattMain.Instance.AnyForm.SetField(910000112, FysikerIn.kiRantaBeslutsDatum);
            WinSkattMain.Instance.AnyForm.SetField(910000113, FysikerIn.kiRantaBetalningDatum);
            WinSkattMain.Instance.AnyForm.SetField(910000110, FysikerIn.kiRantaBasRantaDatum);
            WinSkattMain.Instance.AnyForm.SetField(910000111, FysikerIn.kiRantaBasRantaDatumAndrat);
            WinSkattMain.Instance.AnyForm.SetField(910000096, FysikerIn.kiRantaBasRanta);
            WinSkattMain.Instance.AnyForm.SetField(910000097, FysikerIn.kiRantaBasRantaAndrat);
            WinSkattMain.Instance.AnyForm.SetField(910000098, FysikerIn.kiRantaBeraknad);
            // kiRanta now holds the text-box value parsed before Compute, so the stored interest
            // follows the screen.
            WinSkattMain.Instance.AnyForm.SetField(910000070, FysikerIn.kiRanta);

            // The pension bases 910000125 and 910000128 are added together into 933020033 at the
            // end.
            WinSkattMain.Instance.AnyForm.SetField(910000125, FysikerIn.underlagPensionAnstallning);
            WinSkattMain.Instance.AnyForm.SetField(910000128, FysikerIn.underlagPensionAnnatForvarv);

            WinSkattMain.Instance.AnyForm.SetField(910005030, FysikerIn.Fskatt);
            WinSkattMain.Instance.AnyForm.SetField(910005031, FysikerIn.SAskatt);
            WinSkattMain.Instance.AnyForm.SetField(910005032, FysikerIn.KU_KLskatt);
            // 910000033 is saved from preliminarFSkatt. Its twin 910000032 is not written here.
            WinSkattMain.Instance.AnyForm.SetField(910000033, FysikerIn.preliminarFSkatt);

            // Two of the preliminary fields take sums produced by the calculation instead of the
            // input values.
            WinSkattMain.Instance.AnyForm.SetField(910005033, FysikerOut.SumNRV_KL_KU);
            WinSkattMain.Instance.AnyForm.SetField(910005034, FysikerIn.RUFR_KUskatt);
            WinSkattMain.Instance.AnyForm.SetField(910005035, FysikerOut.SumK10_RU_KU);
            WinSkattMain.Instance.AnyForm.SetField(910005047, FysikerIn.ovrigPrelskatt);

            // The result boxes are filled from the sheet fields just written, not from the output
            // object, so they show the stored values.
            FysikerNY_Kommunalskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005009), false);
            FysikerNY_Statlig_skatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005008), true);
            FysikerNY_Kapital_skatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005007), false);
            FysikerNY_Egenavgifter.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005040), true);
            FysikerNY_Loneskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005041), false);
            FysikerNY_Expansionsfond.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005013), false);
            FysikerNY_Fatstighetsavgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005010), false);
            FysikerNY_Avkastningskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005011), false);
            FysikerNY_Moms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005012), false);
            FysikerNY_Pensionsavgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005015), false);
            FysikerNY_Summa_Skatter.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005017), true);
            FysikerNY_Skattereduktioner.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005063), true);
            FysikerNY_Slutlig_skatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005018), true);
            FysikerNY_Skatteavdrag.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005019), false);
            // 910000027 is shown as it is on the sheet. This method loads it as tillgodofordRedHUS
            // and does not write it.
            FysikerNY_Prelskattereduktion.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910000027), false);

            // 910005023 holds summaFyllnadsinbetalningar from the output.
            FysikerNY_Kompletteringsbetalning.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005023), false);
            FysikerNY_Forseningsavgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910000062), false);
            FysikerNY_Overskjutande_skatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005020), true);
            // The interest is shown without its sign. The sign stays only in 910000070, and the
            // text box is read back on the next call as a positive amount.
            FysikerNY_Ranta.Text = WinSkattForm.FormatInput(CoreCommonTypes.CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(910000070)), true);
            FysikerNY_ATT_aterfa_betala.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005022), true);
            // The label depends only on whether the flag is non-zero, not on the amount.
            FysikerNY_Overskjutande_kvarstaende_skattBlock.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(910005024)) ? "Kvarskatt" : "Överskjutande skatt";
            FysikerNY_AttFa_AttBetalaBlock.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(910005026)) ? "Att betala" : "Att återfå";
            // The comments text and the print flag are shown from the sheet. This method writes
            // neither field.
            FysikerNY_Kommentarer.Text = WinSkattMain.Instance.AnyForm.GetXField(910010112);
            // Only an exact 1 ticks the print box.
            FysikerNY_Visa_pa_utskrift.IsChecked = WinSkattMain.Instance.AnyForm.GetField(910005139) == 1;
            // The radio buttons are set from 910010111, replacing the state set from 910000079
            // when the attachment was created.
            FysikerNY_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(910010111) == 1;
            FysikerNY_Auto.IsChecked = WinSkattMain.Instance.AnyForm.GetField(910010111) == 0;
            
            // Gör rutan editerbar
            FysikerNY_Ranta.IsEnabled = (WinSkattMain.Instance.AnyForm.GetField(933025112) == 1) ? false : true;
 
            // Tar fram den rekommenderade bilagan
            string rec = WinSkattMain.Instance.AnyForm.GetXField(910010037);
            // riktig records whether the stored text matched one of the items.
            bool riktig = false;
            // The combo box is matched by the item text of each ComboBoxItem. If nothing matches,
            // the first item is chosen. An empty list leaves the selection unchanged.
            for (int i = 0; i < FysikerNYChooseBilaga.Items.Count; i++)
            {
                // Each item must be a ComboBoxItem, because the cast throws otherwise. The match
                // is exact on the content text.
                if (rec == ((System.Windows.Controls.ComboBoxItem)FysikerNYChooseBilaga.Items[i]).Content.ToString())
                {
                    FysikerNYChooseBilaga.SelectedIndex = i;
                    riktig = true;
                    break;
                }
            }
            // If nothing matched, item 0 is selected. This does not change the stored 910010037.
            if (!riktig && FysikerNYChooseBilaga.Items.Count > 0)
                FysikerNYChooseBilaga.SelectedIndex = 0;

            // From here on the attachment is refreshed from the main sheet, now holding the
            // calculation results, so it shows what was just computed.
            WinSkattMain.Instance.AnyForm.SetField(933015006, WinSkattMain.Instance.AnyForm.GetField(910000017));       // anstallning              ÖV1-6
            // Many lines from here mirror the read-back in reverse, so a read-back on the next
            // call brings these same values back to the sheet.
            WinSkattMain.Instance.AnyForm.SetField(933015009, WinSkattMain.Instance.AnyForm.GetField(910000018));       // aktivNVH                 NA1-9 
            WinSkattMain.Instance.AnyForm.SetField(933015013, WinSkattMain.Instance.AnyForm.GetField(910000019));       // passivNVH                NA1-3
            WinSkattMain.Instance.AnyForm.SetField(933015014, WinSkattMain.Instance.AnyForm.GetField(910000020));       // allmannaAvdrag           NA1-14
            WinSkattMain.Instance.AnyForm.SetField(933015017, WinSkattMain.Instance.AnyForm.GetField(910000022));       // beskattningsbarInkomstKap NA2-17
            // 933015016 gets TaxeradInkomst and 933015015 gets avdragNyckelperson, both results
            // written by Compute.
            WinSkattMain.Instance.AnyForm.SetField(933015016, WinSkattMain.Instance.AnyForm.GetField(910005003));       // TaxeradInkomst           NA1-16
            WinSkattMain.Instance.AnyForm.SetField(933015015, WinSkattMain.Instance.AnyForm.GetField(910005028));       // avdragNyckelperson       NA1-15

            // The months value goes back to 933015038, the field it was read from.
            WinSkattMain.Instance.AnyForm.SetField(933015038, WinSkattMain.Instance.AnyForm.GetField(910000009));       // Korttidstjänst gäller månad      // ov3-6
            WinSkattMain.Instance.AnyForm.SetField(933015040, WinSkattMain.Instance.AnyForm.GetField(910000010));       // Ersättningar från FAA/FK         // ov3-116
            WinSkattMain.Instance.AnyForm.SetField(933015042, WinSkattMain.Instance.AnyForm.GetField(910000012));       // Erhållen Pension                 // ov3-12
            WinSkattMain.Instance.AnyForm.SetField(933015045, WinSkattMain.Instance.AnyForm.GetField(910000100));       // privatPensionForsakring          // ov3-15
 
            WinSkattMain.Instance.AnyForm.SetField(933015201, WinSkattMain.Instance.AnyForm.GetField(910000063));       // Aldespension anstallning                 // NA3_1
            WinSkattMain.Instance.AnyForm.SetField(933015202, WinSkattMain.Instance.AnyForm.GetField(910000114));       // Kryssruta NAKPA1 Vinstandel i handelsbol ? // NA1_5
            WinSkattMain.Instance.AnyForm.SetField(933015203, WinSkattMain.Instance.AnyForm.GetField(910000162));       // SINK3 Vidtagit bosattningsat 1 januari beskattningasret NA4-163

            // The Tjanst3 lines are filled only in this direction. None of them is read back.
            WinSkattMain.Instance.AnyForm.SetField(933025040, WinSkattMain.Instance.AnyForm.GetField(910000135));       // Tjanst3-40 Inkomst från tjänst
            WinSkattMain.Instance.AnyForm.SetField(933025017, WinSkattMain.Instance.AnyForm.GetField(910000136));       // Tjanst3-17 tjänsteresor
            // Only the part of travel costs above 10000 counts, and never less than zero. For
            // example, 14000 gives 4000 and 8000 gives 0.
            WinSkattMain.Instance.AnyForm.SetField(933025041, CTMath.MaxValue(0.0, WinSkattMain.Instance.AnyForm.GetField(910000136) - 10000)); //Tjanst3-41 Avdragsgrundande resekostn.
            WinSkattMain.Instance.AnyForm.SetField(933025042, WinSkattMain.Instance.AnyForm.GetField(910000137));       // Tjanst3-42 Tjänsteresor
            WinSkattMain.Instance.AnyForm.SetField(933025043, WinSkattMain.Instance.AnyForm.GetField(910000138));       // Tjanst3-43 Tillfälligt arbete på annan ort
            WinSkattMain.Instance.AnyForm.SetField(933025018, WinSkattMain.Instance.AnyForm.GetField(910000139));       // Tjanst3-18 Övriga kostnader i arbetet eller i vidare anslutning till arbetet
            // Same rule with a 5000 threshold. For example, 7500 gives 2500 and 3000 gives 0.
            WinSkattMain.Instance.AnyForm.SetField(933025044, CTMath.MaxValue(0.0, WinSkattMain.Instance.AnyForm.GetField(910000139) - 5000)); // Tjanst3-44 Avdragsgrundande omkostnader
            // Tjanst3-45 repeats 910000017, the same income shown in ÖV1-6.
            WinSkattMain.Instance.AnyForm.SetField(933025045, WinSkattMain.Instance.AnyForm.GetField(910000017));       // Tjanst3-45 Inkomst av tjänst summa

            // PE4-31 to PE4-38 come from 910010101 to 910010107 and 910000169. Of these sources,
            // this method writes only 910000169, through the Lager read-back.
            WinSkattMain.Instance.AnyForm.SetField(933025301, WinSkattMain.Instance.AnyForm.GetField(910010101));       // PE4-31
            WinSkattMain.Instance.AnyForm.SetField(933025302, WinSkattMain.Instance.AnyForm.GetField(910000169));       // PE4-32
            WinSkattMain.Instance.AnyForm.SetField(933025303, WinSkattMain.Instance.AnyForm.GetField(910010102));       // PE4_33 Sarskild-inkomstberakning | Fysiker 19
            WinSkattMain.Instance.AnyForm.SetField(933025304, WinSkattMain.Instance.AnyForm.GetField(910010103));       // PE4_34 Sarskild-inkomstberakning | Fysiker 20
            WinSkattMain.Instance.AnyForm.SetField(933025305, WinSkattMain.Instance.AnyForm.GetField(910010104));       // PE4_35 Sarskild-inkomstberakning | Fysiker 21
            WinSkattMain.Instance.AnyForm.SetField(933025306, WinSkattMain.Instance.AnyForm.GetField(910010105));       // PE4_36 Sarskild-inkomstberakning | Fysiker 22
            WinSkattMain.Instance.AnyForm.SetField(933025307, WinSkattMain.Instance.AnyForm.GetField(910010106));       // PE4_37
            WinSkattMain.Instance.AnyForm.SetField(933025308, WinSkattMain.Instance.AnyForm.GetField(910010107));       // PE4_38 Sarskild-inkomstberakning | Fysiker 24

            WinSkattMain.Instance.AnyForm.SetField(933030024, WinSkattMain.Instance.AnyForm.GetField(910000148));       // SINK2_24 Oarbetad hindersomra egenavgifterna
            WinSkattMain.Instance.AnyForm.SetField(933030025, WinSkattMain.Instance.AnyForm.GetField(910000149));       // SINK2_25 Ovrig minskad sjukforsak
            WinSkattMain.Instance.AnyForm.SetField(933030026, WinSkattMain.Instance.AnyForm.GetField(910000156));       // SINK2_26 NE beraknad allm sjukforsakringsavgift
            WinSkattMain.Instance.AnyForm.SetField(933030027, WinSkattMain.Instance.AnyForm.GetField(910000172));       // SINK2_27 fysiker le A
            // Derived as 22/30 of the source. For example, 3000 gives 2200.
            WinSkattMain.Instance.AnyForm.SetField(933030005, WinSkattMain.Instance.AnyForm.GetField(910000172) * 22 / 30);       // SINK2_28 fysiker le B
            // SINK2-29 is copied, and SINK2-30 is 0.9 of it. For example, 5000 gives 4500.
            WinSkattMain.Instance.AnyForm.SetField(933030006, WinSkattMain.Instance.AnyForm.GetField(910000173));       // SINK2_29 fysiker le C
            WinSkattMain.Instance.AnyForm.SetField(933030007, WinSkattMain.Instance.AnyForm.GetField(910000173) * 0.9);     // SINK2_30 fysiker le D = C*0.9
            // Like the other SINK2 lines, these go one way only. The attachment values are not
            // read back.
            WinSkattMain.Instance.AnyForm.SetField(933030008, WinSkattMain.Instance.AnyForm.GetField(910000150));       // SINK2_31 fysiker Egen Arb del
            WinSkattMain.Instance.AnyForm.SetField(933030009, WinSkattMain.Instance.AnyForm.GetField(910000151));       // SINK2_32 fysiker arb avg e
            // The part above 1000, never negative. For example, 2500 gives 1500.
            WinSkattMain.Instance.AnyForm.SetField(933030010, CTMath.MaxValue(0.0, WinSkattMain.Instance.AnyForm.GetField(910000151) - 1000)); // SINK2_33 
            // SINK2-35 is 0.7 of SINK2-34. For example, 10000 gives 7000.
            WinSkattMain.Instance.AnyForm.SetField(933030011, WinSkattMain.Instance.AnyForm.GetField(910000157));       // SINK2_34 
            WinSkattMain.Instance.AnyForm.SetField(933030012, WinSkattMain.Instance.AnyForm.GetField(910000157) * 0.7);     // SINK2_35  fysiker ales E
            // SINK2-37 is half of SINK2-36, so 8000 gives 4000.
            WinSkattMain.Instance.AnyForm.SetField(933030013, WinSkattMain.Instance.AnyForm.GetField(910000174));       // SINK2_36
            WinSkattMain.Instance.AnyForm.SetField(933030014, WinSkattMain.Instance.AnyForm.GetField(910000174) * 0.5);     // SINK2_37  fysiker le F
            // SINK2-39 is 0.63 of SINK2-38. For example, 10000 gives 6300.
            WinSkattMain.Instance.AnyForm.SetField(933030015, WinSkattMain.Instance.AnyForm.GetField(910000175));       // SINK2_38
            WinSkattMain.Instance.AnyForm.SetField(933030016, WinSkattMain.Instance.AnyForm.GetField(910000175) * 0.63);    // SINK2_39 fysiker le G
            WinSkattMain.Instance.AnyForm.SetField(933030017, WinSkattMain.Instance.AnyForm.GetField(910000152));       // SINK2_40 fysiker amal egn
            WinSkattMain.Instance.AnyForm.SetField(933030018, WinSkattMain.Instance.AnyForm.GetField(910000153));       // SINK2_41 fysiker amal hinder

            // A positive difference is kept in full. A negative one is scaled by 0.7, so -1000
            // becomes -700.
            double SINK2_42 = WinSkattMain.Instance.AnyForm.GetField(910000152) - WinSkattMain.Instance.AnyForm.GetField(910000153);
            // SINK2-42 stores the raw difference, positive or negative, before the scaling below.
            WinSkattMain.Instance.AnyForm.SetField(933030019, SINK2_42);                                   // SINK2_42 fysiker amal total skillnad
            if (SINK2_42 > 0)
                WinSkattMain.Instance.AnyForm.SetField(933030020, SINK2_42);                               // SINK2_43 
            else
                WinSkattMain.Instance.AnyForm.SetField(933030020, SINK2_42 * 0.7);                         // SINK2_43 fysiker försäkring del 

            // The interest sums end the SINK2 section. SINK2-46 repeats the capital income result
            // 910005001.
            WinSkattMain.Instance.AnyForm.SetField(933030021, WinSkattMain.Instance.AnyForm.GetField(910000154));       // SINK2_44 Positiv räntabelopp                  
            WinSkattMain.Instance.AnyForm.SetField(933030022, WinSkattMain.Instance.AnyForm.GetField(910000155));       // SINK2_45 Negativ räntabelopp                    
            WinSkattMain.Instance.AnyForm.SetField(933030023, WinSkattMain.Instance.AnyForm.GetField(910005001));       // SINK2_46 Summa räntebelopp

            // SINK4 Beräkning av fastighetsavgift
            WinSkattMain.Instance.AnyForm.SetField(933030100, WinSkattMain.Instance.AnyForm.GetField(910010108));       // NE1-78
            // 4% of taxable income from service, rounded down. For example, 250000 gives 10000.
            WinSkattMain.Instance.AnyForm.SetField(933035001, CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(910005002) * 0.04));      //NE1-79 Fastighetsavgiftens underlag del 1. (Skattepliktig inkomst av tjänst)
            // The capital part can go negative before clamping, so it is clamped to zero and never
            // reduces part 1.
            WinSkattMain.Instance.AnyForm.SetField(933035002, CTMath.PosValue(CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(910005001) * 0.04)));   //NE1-80 Fastighetsavgiftens underlag del 2. (Inkomst av kapital)
            // For example, parts of 10000 and 2000 give 12000. The clamp keeps the sum at zero or
            // more.
            WinSkattMain.Instance.AnyForm.SetField(933035003, CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(933035001) + WinSkattMain.Instance.AnyForm.GetField(933035002)));      //NE1-83 Fastighetsavgiftens underlag 

            // The factor is rounded to four decimals before use, giving 1.0732.
            double uppraknatFaktor = 1.0731707317073171;

            uppraknatFaktor = CTMath.RoundDecimals(4, uppraknatFaktor);

            // 2800 × 1.0732 = 3004.96, rounded down to 3004.
            WinSkattMain.Instance.AnyForm.SetField(933035004, CTMath.RoundDown(2800 * uppraknatFaktor));             //NE1-84 1% av minsta grundbelopp
            // The fee base is the larger of the income base and the floor just computed.
            WinSkattMain.Instance.AnyForm.SetField(933035005, CTMath.MaxValue(WinSkattMain.Instance.AnyForm.GetField(933035003), WinSkattMain.Instance.AnyForm.GetField(933035004))); //NE1-85 Fastighetsavgiftens underlag med minsta-regeln
            // The 4-decimal round-down leaves 1.1375 as is. 1.1375 × 6000 = 6825, and 6825 /
            // 0.0075 = 910000.
            double quotient = CTMath.RoundDecimalsDown(4, 1.1375);
            double feeCap = CTMath.Round(quotient * 6000);
            double valueLimit = CTMath.Round(feeCap / 0.0075);
            // The base is the smaller of 910000 per value unit and the entered base. With no
            // entered base it is 0 whatever the units. For example, 2 units and a base of 1500000
            // give 1500000.
            if (WinSkattMain.Instance.AnyForm.GetField(910000132) != 0)
                WinSkattMain.Instance.AnyForm.SetField(933035006, CTMath.MinValue(valueLimit * WinSkattMain.Instance.AnyForm.GetField(910000133), WinSkattMain.Instance.AnyForm.GetField(910000132)));   // Fastighetsavgiftens underlag SINK4 NE1-35 
            else
                WinSkattMain.Instance.AnyForm.SetField(933035006, 0);   // Fastighetsavgiftens underlag SINK4 NE1-35 
            
            // A whole dwelling uses 0.0075 and a half uses 0.00375, both rounded down. For
            // example, 910000 gives 6825 or 3412.
            if (WinSkattMain.Instance.AnyForm.GetField(910000107) == 1)
            {
                // 933035011 and 933035012 are display flags, so exactly one of the whole-dwelling
                // and half-dwelling texts is set.
                WinSkattMain.Instance.AnyForm.SetField(933035011, 1);                                          // Visa helt Boningshus
                WinSkattMain.Instance.AnyForm.SetField(933035012,0);                                           // Visa halvt Boningshus
                WinSkattMain.Instance.AnyForm.SetField(933035007, CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(933035006) * 0.0075));      //NE1-86
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(933035011, 0);
                WinSkattMain.Instance.AnyForm.SetField(933035012, 1);  
                WinSkattMain.Instance.AnyForm.SetField(933035007, CTMath.RoundDown(WinSkattMain.Instance.AnyForm.GetField(933035006) * 0.00375));      //NE1-86
            }
            // NE1-87 repeats the fee and NE1-88 the minimum-rule base, so the last line can
            // subtract one from the other.
            WinSkattMain.Instance.AnyForm.SetField(933035008, WinSkattMain.Instance.AnyForm.GetField(933035007));       // NE1-87
            WinSkattMain.Instance.AnyForm.SetField(933035009, WinSkattMain.Instance.AnyForm.GetField(933035005));       // NE1-88
            // The result is the fee minus the income-based floor, never below zero.
            WinSkattMain.Instance.AnyForm.SetField(933035010, CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(933035008) - WinSkattMain.Instance.AnyForm.GetField(933035009)));   // NE1-89

            // Inkomstskatteberäkning

            if (WinSkattMain.Instance.AnyForm.GetField(910000114) != 0)
                WinSkattMain.Instance.AnyForm.SetField(933015001, WinSkattMain.Instance.AnyForm.GetField(910000122));   // NA1_1 Vinstandel i handelsbolag 
            else
                WinSkattMain.Instance.AnyForm.SetField(933015001, WinSkattMain.Instance.AnyForm.GetField(910000017));    // NA1-1  inkomst från anställning m.m.

            // NA1-2 is the sum of active and passive business income. For example, 100000 and
            // 20000 give 120000.
            WinSkattMain.Instance.AnyForm.SetField(933015002, WinSkattMain.Instance.AnyForm.GetField(910000019) + WinSkattMain.Instance.AnyForm.GetField(910000018));    // NA1-2 Aktiv och passiv NVH 
            WinSkattMain.Instance.AnyForm.SetField(933015003, WinSkattMain.Instance.AnyForm.GetField(910000020));                                                   // NA1_3  Allmänna Avdrag
            // NA1-4 takes 910000120 as it was last written after Compute.
            WinSkattMain.Instance.AnyForm.SetField(933015004, WinSkattMain.Instance.AnyForm.GetField(910000120));                                                   // NA1_4  Underskott av kapitalinkomsttgren 
            WinSkattMain.Instance.AnyForm.SetField(933015005, WinSkattMain.Instance.AnyForm.GetField(910005004));                                                   // NA1_5  Taxerad förvarsinkomst
            WinSkattMain.Instance.AnyForm.SetField(933015008, WinSkattMain.Instance.AnyForm.GetField(910005072));                                                   // NA1_8  Grundavdrag
            WinSkattMain.Instance.AnyForm.SetField(933015010, WinSkattMain.Instance.AnyForm.GetField(910005002));                                                   // NA1_10 Skattepliktig inkomst
            WinSkattMain.Instance.AnyForm.SetField(933015011, WinSkattMain.Instance.AnyForm.GetField(910005009));                                                   // NA1_11 Kommunal skatt 

            // The municipal tax, church fee and burial fee go out from the values saved from the
            // input after Compute.
            WinSkattMain.Instance.AnyForm.SetField(933025007, WinSkattMain.Instance.AnyForm.GetField(910000101));                                                   // Fysiker 7  Kommunal inkomstskatt
            WinSkattMain.Instance.AnyForm.SetField(933025006, WinSkattMain.Instance.AnyForm.GetField(910000102));                                                   // Fysiker 6  Svensk kyrkoavgift
            WinSkattMain.Instance.AnyForm.SetField(933025004, WinSkattMain.Instance.AnyForm.GetField(910000103));                                                   // Fysiker 4  Begravningsavgift
            // Totalt avdrag shows slutligKommskatt from 910005029.
            WinSkattMain.Instance.AnyForm.SetField(933025005, WinSkattMain.Instance.AnyForm.GetField(910005029));                                                   // Fysiker 5  Totalt avdrag

            // SINK1 Allmanna-uppgifter
            if (WinSkattMain.Instance.AnyForm.GetField(910000114) != 0)
                WinSkattMain.Instance.AnyForm.SetField(933020001, WinSkattMain.Instance.AnyForm.GetField(910000122));    // SINK1_1 Vinstandel i handelsbolag 
            else
                WinSkattMain.Instance.AnyForm.SetField(933020001, WinSkattMain.Instance.AnyForm.GetField(910000017));     // SINK1_1  inkomst från anställning m.m.
            // SINK1 repeats the NA1 lines in a second column, with state tax in SINK1-11 instead
            // of municipal tax.
            WinSkattMain.Instance.AnyForm.SetField(933020018, WinSkattMain.Instance.AnyForm.GetField(910000019) + WinSkattMain.Instance.AnyForm.GetField(910000018));     // SINK1_2 Aktiv och passiv NVH 
            WinSkattMain.Instance.AnyForm.SetField(933020019, WinSkattMain.Instance.AnyForm.GetField(910000020));                                                    // SINK1_3  Allmänna Avdrag
            WinSkattMain.Instance.AnyForm.SetField(933020024, WinSkattMain.Instance.AnyForm.GetField(910000120));                                                    // Kolumn 2 SINK1_4  Underskott av kapitalinkomsttgren 
            WinSkattMain.Instance.AnyForm.SetField(933020020, WinSkattMain.Instance.AnyForm.GetField(910005004));                                                    // Kolumn 2 SINK1_5  Taxerad förvarsinkomst
            WinSkattMain.Instance.AnyForm.SetField(933020027, WinSkattMain.Instance.AnyForm.GetField(910005072));                                                    // Kolumn 2 SINK1_8  Grundavdrag
            WinSkattMain.Instance.AnyForm.SetField(933020025, WinSkattMain.Instance.AnyForm.GetField(910005002));                                                    // Kolumn 2 SINK1_10 Skattepliktig inkomst
            WinSkattMain.Instance.AnyForm.SetField(933020028, WinSkattMain.Instance.AnyForm.GetField(910005008));                                                    // Kolumn 2 SINK1_11 Statlig skatt 

            // SINK2 Skattejamkning barn
            WinSkattMain.Instance.AnyForm.SetField(933030001, WinSkattMain.Instance.AnyForm.GetField(910000143));                                                   // SINK2_1 Underlag för inkomstskatt med 20% PER_
            // SINK2-1 to SINK2-4 receive the capped 20% value and the remaining 25% value computed
            // after the run.
            WinSkattMain.Instance.AnyForm.SetField(933030002, WinSkattMain.Instance.AnyForm.GetField(910000144));                                                   // SINK2_2
            WinSkattMain.Instance.AnyForm.SetField(933030003, WinSkattMain.Instance.AnyForm.GetField(910000145));                                                   // SINK2_3 Underlag för inkomstskatt med 25% PER_
            WinSkattMain.Instance.AnyForm.SetField(933030004, WinSkattMain.Instance.AnyForm.GetField(910000146));                                                   // SINK2_4

            // SINK3 Större egenavgifter (2012) PER-, NA-, K-, SINK4 NE-
            WinSkattMain.Instance.AnyForm.SetField(933035101, WinSkattMain.Instance.AnyForm.GetField(910000180));
            WinSkattMain.Instance.AnyForm.SetField(933035102, WinSkattMain.Instance.AnyForm.GetField(910000181));
            WinSkattMain.Instance.AnyForm.SetField(933035103, WinSkattMain.Instance.AnyForm.GetField(910000182));
            WinSkattMain.Instance.AnyForm.SetField(933035104, WinSkattMain.Instance.AnyForm.GetField(910000183));
            WinSkattMain.Instance.AnyForm.SetField(933035105, WinSkattMain.Instance.AnyForm.GetField(910000184));

            // Skatteberäkningen
            WinSkattMain.Instance.AnyForm.SetField(933010001, CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(910000018) - WinSkattMain.Instance.AnyForm.GetField(910000106)));        // SINK1_2 aktivNVH PE4-2
            WinSkattMain.Instance.AnyForm.SetField(933010003, WinSkattMain.Instance.AnyForm.GetField(910000028));        // SINK1_3 resekostnader PE4-3
            WinSkattMain.Instance.AnyForm.SetField(933010004, WinSkattMain.Instance.AnyForm.GetField(910000024));        // SINK1_4 annatForvarvsArbete PE4-4
            // PE4-5, like PE4-2 above, subtracts 910000106 and never goes below zero. For example,
            // 200000 less 50000 gives 150000, and 30000 less 50000 gives 0.
            WinSkattMain.Instance.AnyForm.SetField(933010005, CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(910000019) - WinSkattMain.Instance.AnyForm.GetField(910000106)));        // SINK1_5 passivNVH PE4-5
            WinSkattMain.Instance.AnyForm.SetField(933010006, WinSkattMain.Instance.AnyForm.GetField(910000025));        // SINK1_6 underlagPensionsPremieSkatt PE4-6
            WinSkattMain.Instance.AnyForm.SetField(933010007, WinSkattMain.Instance.AnyForm.GetField(910000026));        // SINK1_7 underlagPensionskostnader PE4-7

            WinSkattMain.Instance.AnyForm.SetField(933010010, WinSkattMain.Instance.AnyForm.GetField(910000071));        // SINK1_10 inkomstUtanSjukpenning PE4-14
            WinSkattMain.Instance.AnyForm.SetField(933010011, WinSkattMain.Instance.AnyForm.GetField(910000034));        // SINK1_11 sjukpenningImaktialVin PE4-15
            // Egenavgifter on the attachment shows the calculated total own fees from 910005040.
            WinSkattMain.Instance.AnyForm.SetField(933010012, WinSkattMain.Instance.AnyForm.GetField(910005040));        // Nya 2011 SINK1_12 Egenavgifter (PE-17)
            WinSkattMain.Instance.AnyForm.SetField(933010014, WinSkattMain.Instance.AnyForm.GetField(910000053));        // SINK1_14 avliditUnderAret PE4-16

            // Allmanna-uppgifter
            WinSkattMain.Instance.AnyForm.SetField(933010117, WinSkattMain.Instance.AnyForm.GetField(910000066));        // Allmänna-NA4_211 helalderspension
            // The four flags go back as stored. On choices 1 and 2, NA4-215 was already refreshed
            // earlier in the method.
            WinSkattMain.Instance.AnyForm.SetField(933010118, WinSkattMain.Instance.AnyForm.GetField(910000067));        // Allmänna-NA4_212 heltidspension eller förtidspension
            WinSkattMain.Instance.AnyForm.SetField(933010119, WinSkattMain.Instance.AnyForm.GetField(910000068));        // Allmänna-NA4_213 summainstallningar 
            WinSkattMain.Instance.AnyForm.SetField(933010120, WinSkattMain.Instance.AnyForm.GetField(910000031));        // Allmänna-NA4_215 avliditUnderaret 

            // Premier och avgifter
            WinSkattMain.Instance.AnyForm.SetField(933020004, WinSkattMain.Instance.AnyForm.GetField(910010034));       // Efterlevande
            // The even rate column gets the rates this run used, which are attachment values after
            // a read-back and defaults otherwise.
            WinSkattMain.Instance.AnyForm.SetField(933020006, WinSkattMain.Instance.AnyForm.GetField(910010035));       // Ålders
            WinSkattMain.Instance.AnyForm.SetField(933020008, WinSkattMain.Instance.AnyForm.GetField(910010036));       // Föräldra
            WinSkattMain.Instance.AnyForm.SetField(933020010, WinSkattMain.Instance.AnyForm.GetField(910010031));       // Arbetskade
            WinSkattMain.Instance.AnyForm.SetField(933020012, WinSkattMain.Instance.AnyForm.GetField(910010032));       // Löne
            WinSkattMain.Instance.AnyForm.SetField(933020014, WinSkattMain.Instance.AnyForm.GetField(910010033));       // Arbetsmarknad
            WinSkattMain.Instance.AnyForm.SetField(933020016, WinSkattMain.Instance.AnyForm.GetField(910010095));       // Sjukförsäkring

            // The odd-numbered column is filled from the saved percentages, the source the
            // read-back writes them to.
            WinSkattMain.Instance.AnyForm.SetField(933020005, WinSkattMain.Instance.AnyForm.GetField(910000086));       // Efterlevande
            // The saved percentages return here. 910000085 has no place in this column.
            WinSkattMain.Instance.AnyForm.SetField(933020007, WinSkattMain.Instance.AnyForm.GetField(910000087));       // Ålders
            WinSkattMain.Instance.AnyForm.SetField(933020009, WinSkattMain.Instance.AnyForm.GetField(910000088));       // Föräldra
            WinSkattMain.Instance.AnyForm.SetField(933020011, WinSkattMain.Instance.AnyForm.GetField(910000089));       // Arbetsskade
            WinSkattMain.Instance.AnyForm.SetField(933020013, WinSkattMain.Instance.AnyForm.GetField(910000091));       // Arbetsmarknad
            WinSkattMain.Instance.AnyForm.SetField(933020015, WinSkattMain.Instance.AnyForm.GetField(910000090));       // Löne
            WinSkattMain.Instance.AnyForm.SetField(933020017, WinSkattMain.Instance.AnyForm.GetField(910000084));       // Sjukförsäkring

            // The SINK4 rate column now shows Compute's current rates instead of the values seeded
            // on creation.
            WinSkattMain.Instance.AnyForm.SetField(933005029, WinSkattMain.Instance.AnyForm.GetField(910005046));       // Sjukförsäkring
            WinSkattMain.Instance.AnyForm.SetField(933005004, WinSkattMain.Instance.AnyForm.GetField(910005051));       // Efterlevande
            WinSkattMain.Instance.AnyForm.SetField(933005006, WinSkattMain.Instance.AnyForm.GetField(910005052));       // Ålders
            WinSkattMain.Instance.AnyForm.SetField(933005008, WinSkattMain.Instance.AnyForm.GetField(910005053));       // Föräldra
            WinSkattMain.Instance.AnyForm.SetField(933005010, WinSkattMain.Instance.AnyForm.GetField(910005048));       // Arbetsskade
            WinSkattMain.Instance.AnyForm.SetField(933005012, WinSkattMain.Instance.AnyForm.GetField(910005049));       // Arbetsmarknad
            WinSkattMain.Instance.AnyForm.SetField(933005014, WinSkattMain.Instance.AnyForm.GetField(910005050));       // Löne

            WinSkattMain.Instance.AnyForm.SetField(933005003, WinSkattMain.Instance.AnyForm.GetField(910005054));       // Efterlevande
            WinSkattMain.Instance.AnyForm.SetField(933005005, WinSkattMain.Instance.AnyForm.GetField(910005058));       // Ålders
            WinSkattMain.Instance.AnyForm.SetField(933005007, WinSkattMain.Instance.AnyForm.GetField(910005059));       // Föräldra
            WinSkattMain.Instance.AnyForm.SetField(933005009, WinSkattMain.Instance.AnyForm.GetField(910005060));       // Arbetsskade
            WinSkattMain.Instance.AnyForm.SetField(933005011, WinSkattMain.Instance.AnyForm.GetField(910005055));       // Arbetsmarknad
            WinSkattMain.Instance.AnyForm.SetField(933005013, WinSkattMain.Instance.AnyForm.GetField(910005057));       // Löne
            WinSkattMain.Instance.AnyForm.SetField(933005015, WinSkattMain.Instance.AnyForm.GetField(910005056));       // Sjukförsäkring
            // 933005017 shows the total own fees, the same figure as 933010012.
            WinSkattMain.Instance.AnyForm.SetField(933005017, WinSkattMain.Instance.AnyForm.GetField(910005040));       // Egenavgifter
            // 933005018 gets 910005131, the nedsattningStodomrade result.
            WinSkattMain.Instance.AnyForm.SetField(933005018, WinSkattMain.Instance.AnyForm.GetField(910005131));       // Tjänat in del av året - summa
            WinSkattMain.Instance.AnyForm.SetField(933005022, WinSkattMain.Instance.AnyForm.GetField(910005132));       // Sjukförsäkring
            WinSkattMain.Instance.AnyForm.SetField(933005023, WinSkattMain.Instance.AnyForm.GetField(910005133));       // Arbetsskade
            // 933005024, 933005025 and 933005028 take the input-side reductions 910000176,
            // 910000177 and 910000179, which a read-back takes back from them.
            WinSkattMain.Instance.AnyForm.SetField(933005024, WinSkattMain.Instance.AnyForm.GetField(910000176));       // Löne
            WinSkattMain.Instance.AnyForm.SetField(933005025, WinSkattMain.Instance.AnyForm.GetField(910000177));       // Arbetsmarknad
            WinSkattMain.Instance.AnyForm.SetField(933005026, WinSkattMain.Instance.AnyForm.GetField(910005129));       // Efterlevande
            WinSkattMain.Instance.AnyForm.SetField(933005027, WinSkattMain.Instance.AnyForm.GetField(910005130));       // Ålders
            WinSkattMain.Instance.AnyForm.SetField(933005028, WinSkattMain.Instance.AnyForm.GetField(910000179));       // Förädra

            // Tillägg
            WinSkattMain.Instance.AnyForm.SetField(933005201, (WinSkattMain.Instance.AnyForm.GetField(910000178) == 0) ? 0 : 1);                           // Gör om till 1:or och 0:or
            // The NE pair is rebuilt from 910000178, so exactly one of 933005201 and 933005202 is
            // 1.
            WinSkattMain.Instance.AnyForm.SetField(933005202, (WinSkattMain.Instance.AnyForm.GetField(910000178) == 0) ? 1 : 0);
            // The support-area amounts are inputs and go back unchanged. The lines from 933005042
            // on are Compute results.
            WinSkattMain.Instance.AnyForm.SetField(933005040, WinSkattMain.Instance.AnyForm.GetField(910000108));       // SINK4-55 
            WinSkattMain.Instance.AnyForm.SetField(933005041, WinSkattMain.Instance.AnyForm.GetField(910000109));       // SINK4-54
            WinSkattMain.Instance.AnyForm.SetField(933005042, WinSkattMain.Instance.AnyForm.GetField(910005135));
            WinSkattMain.Instance.AnyForm.SetField(933005050, WinSkattMain.Instance.AnyForm.GetField(910005136));
            WinSkattMain.Instance.AnyForm.SetField(933005060, WinSkattMain.Instance.AnyForm.GetField(910005140));
            WinSkattMain.Instance.AnyForm.SetField(933005061, WinSkattMain.Instance.AnyForm.GetField(910005141));
            WinSkattMain.Instance.AnyForm.SetField(933005062, WinSkattMain.Instance.AnyForm.GetField(910005142));
            WinSkattMain.Instance.AnyForm.SetField(933005063, WinSkattMain.Instance.AnyForm.GetField(910005143));
            WinSkattMain.Instance.AnyForm.SetField(933005064, WinSkattMain.Instance.AnyForm.GetField(910005144));
            WinSkattMain.Instance.AnyForm.SetField(933005065, WinSkattMain.Instance.AnyForm.GetField(910005145));
            WinSkattMain.Instance.AnyForm.SetField(933005066, WinSkattMain.Instance.AnyForm.GetField(910005146));

            // Inkomstefterberakning
            WinSkattMain.Instance.AnyForm.SetField(933010022, WinSkattMain.Instance.AnyForm.GetField(910000074));       // Expansionsmedel
            // These property and expansion lines mirror the read-back one to one.
            WinSkattMain.Instance.AnyForm.SetField(933010023, WinSkattMain.Instance.AnyForm.GetField(910000061));       // Hel FTJ eller NV Jordbruk, skogsbruk
            WinSkattMain.Instance.AnyForm.SetField(933010018, WinSkattMain.Instance.AnyForm.GetField(910000051));       // Tomt hyreshus uppförande
            WinSkattMain.Instance.AnyForm.SetField(933010002, WinSkattMain.Instance.AnyForm.GetField(910000052));       // Tomt småhusuppförande
            WinSkattMain.Instance.AnyForm.SetField(933010030, WinSkattMain.Instance.AnyForm.GetField(910000054));       // Tomt småhusuppförande
            WinSkattMain.Instance.AnyForm.SetField(933010019, WinSkattMain.Instance.AnyForm.GetField(910000055));       // Tomt småhusuppförande
            WinSkattMain.Instance.AnyForm.SetField(933010020, WinSkattMain.Instance.AnyForm.GetField(910000056));       // Tomt småhusuppförande

            WinSkattMain.Instance.AnyForm.SetField(933010028, WinSkattMain.Instance.AnyForm.GetField(910000072));       // Hel FTJ eller NV Jordbruk, skogsbruk
            WinSkattMain.Instance.AnyForm.SetField(933010029, WinSkattMain.Instance.AnyForm.GetField(910000073));       // Halv skatt

            WinSkattMain.Instance.AnyForm.SetField(933010009, WinSkattMain.Instance.AnyForm.GetField(910000082));       // Halv skatt på fastigheter
            WinSkattMain.Instance.AnyForm.SetField(933010008, WinSkattMain.Instance.AnyForm.GetField(910000171));       // Vattenkraft
            WinSkattMain.Instance.AnyForm.SetField(933010031, WinSkattMain.Instance.AnyForm.GetField(910000170));       // Vindkraft

            // Slutlig skatteberäkning för fysiker bilaga
            WinSkattMain.Instance.AnyForm.SetField(933000025, WinSkattMain.Instance.AnyForm.GetField(910000060));       // Underlag för beräkning av avkastningsskatt (15%)
            WinSkattMain.Instance.AnyForm.SetField(933000026, WinSkattMain.Instance.AnyForm.GetField(910000095));       // Underlag för beräkning av avkastningsskatt (27%)
            // IBmoms and UBmoms return to 933015022 and 933015023, matching the read-back pairing.
            WinSkattMain.Instance.AnyForm.SetField(933015022, WinSkattMain.Instance.AnyForm.GetField(910000036));
            WinSkattMain.Instance.AnyForm.SetField(933015023, WinSkattMain.Instance.AnyForm.GetField(910000035));
            // The distribution and accumulated-income groups go back to the same three-field
            // groups they came from.
            WinSkattMain.Instance.AnyForm.SetField(933000022, WinSkattMain.Instance.AnyForm.GetField(910000046));       // Datum
            WinSkattMain.Instance.AnyForm.SetField(933000023, WinSkattMain.Instance.AnyForm.GetField(910000047));       // Beslutat I.
            WinSkattMain.Instance.AnyForm.SetField(933000024, WinSkattMain.Instance.AnyForm.GetField(910000048));       // Betalt
            WinSkattMain.Instance.AnyForm.SetField(933000030, WinSkattMain.Instance.AnyForm.GetField(910000037));       // Datum
            WinSkattMain.Instance.AnyForm.SetField(933000031, WinSkattMain.Instance.AnyForm.GetField(910000038));       // Beslutat I.
            WinSkattMain.Instance.AnyForm.SetField(933000032, WinSkattMain.Instance.AnyForm.GetField(910000039));       // Betalt
            WinSkattMain.Instance.AnyForm.SetField(933000036, WinSkattMain.Instance.AnyForm.GetField(910000040));       // Datum
            WinSkattMain.Instance.AnyForm.SetField(933000037, WinSkattMain.Instance.AnyForm.GetField(910000041));       // Beslutat I.
            WinSkattMain.Instance.AnyForm.SetField(933000038, WinSkattMain.Instance.AnyForm.GetField(910000042));       // Betalt
            WinSkattMain.Instance.AnyForm.SetField(933000039, WinSkattMain.Instance.AnyForm.GetField(910000043));       // Datum
            WinSkattMain.Instance.AnyForm.SetField(933000040, WinSkattMain.Instance.AnyForm.GetField(910000044));       // Beslutat I.
            WinSkattMain.Instance.AnyForm.SetField(933000041, WinSkattMain.Instance.AnyForm.GetField(910000045));       // Betalt
            // The expansion block gets the employment figures, with the calculated 910005118 in
            // 933000005.
            WinSkattMain.Instance.AnyForm.SetField(933000002, WinSkattMain.Instance.AnyForm.GetField(910000123));       // Expansionsmedelsskatt Hittad Av
            WinSkattMain.Instance.AnyForm.SetField(933000003, WinSkattMain.Instance.AnyForm.GetField(910000124));       // Expansionsmedelsskatt_Belopp
            WinSkattMain.Instance.AnyForm.SetField(933000004, WinSkattMain.Instance.AnyForm.GetField(910000125));       // Expansionsmedelsskatt_Redovisat totalt
            WinSkattMain.Instance.AnyForm.SetField(933000005, WinSkattMain.Instance.AnyForm.GetField(910005118));       // Expansionsmedelsskatt_Redovisat tidigare
            // The yield block gets the other-work figures, with the calculated 910005119 in
            // 933000009.
            WinSkattMain.Instance.AnyForm.SetField(933000006, WinSkattMain.Instance.AnyForm.GetField(910000126));       // Avkastningskatt 15% Hittad Av
            WinSkattMain.Instance.AnyForm.SetField(933000007, WinSkattMain.Instance.AnyForm.GetField(910000127));       // 15%_Belopp
            WinSkattMain.Instance.AnyForm.SetField(933000008, WinSkattMain.Instance.AnyForm.GetField(910000128));       // Avkastningskatt_Redovisat totalt
            WinSkattMain.Instance.AnyForm.SetField(933000009, WinSkattMain.Instance.AnyForm.GetField(910005119));       // Avkastningskatt_Redovisat tidigare
            WinSkattMain.Instance.AnyForm.SetField(933000010, WinSkattMain.Instance.AnyForm.GetField(910005015));       // Skatt nedsatt med underskott
            WinSkattMain.Instance.AnyForm.SetField(933000011, WinSkattMain.Instance.AnyForm.GetField(910000141));       // Beräkning av expansionsmedelsskatt
            WinSkattMain.Instance.AnyForm.SetField(933000013, WinSkattMain.Instance.AnyForm.GetField(910000169));       // Lager

            WinSkattMain.Instance.AnyForm.SetField(933020002, WinSkattMain.Instance.AnyForm.GetField(910000121));        // Underskott av kapitalinkomst
            // The capital income result passes through CTMath.AbsNegValue before it reaches SINK1.
            WinSkattMain.Instance.AnyForm.SetField(933020022, CTMath.AbsNegValue(WinSkattMain.Instance.AnyForm.GetField(910005001)));        // Underskott av kapitalinkomst
            WinSkattMain.Instance.AnyForm.SetField(933020026, WinSkattMain.Instance.AnyForm.GetField(910005065));        // Minskning av underskott av kapital
            WinSkattMain.Instance.AnyForm.SetField(933020030, WinSkattMain.Instance.AnyForm.GetField(910005062));        // Uinlopp rörelsekapital
            WinSkattMain.Instance.AnyForm.SetField(933020031, WinSkattMain.Instance.AnyForm.GetField(910005061));        // Minskning av udunderskott av kapitalinkomståret
            WinSkattMain.Instance.AnyForm.SetField(933020032, WinSkattMain.Instance.AnyForm.GetField(910005064));        // Året återstående är udunderskott av kapitalinkomst, minskningen av underskott i lån
            // 933020033 is the sum of the two pension bases. For example, 40000 and 10000 give
            // 50000.
            WinSkattMain.Instance.AnyForm.SetField(933020033, WinSkattMain.Instance.AnyForm.GetField(910000125) + WinSkattMain.Instance.AnyForm.GetField(910000128));
            WinSkattMain.Instance.AnyForm.SetField(933020034, WinSkattMain.Instance.AnyForm.GetField(910005070));        // Nedsätta inkomst av tjänst med kapitalunderskott
            WinSkattMain.Instance.AnyForm.SetField(933020042, WinSkattMain.Instance.AnyForm.GetField(910005068));        // Kvartsätta underskott för nedsatta skatten
            WinSkattMain.Instance.AnyForm.SetField(933020043, WinSkattMain.Instance.AnyForm.GetField(910005121));        // Minskning av underskott av kapital
            // After a read-back run the value units are never 0 here, because the read-back turns
            // a zero into 1.
            WinSkattMain.Instance.AnyForm.SetField(933020003, WinSkattMain.Instance.AnyForm.GetField(910000133));        // Antalet värdeenheter
            WinSkattMain.Instance.AnyForm.SetField(933020048, WinSkattMain.Instance.AnyForm.GetField(910000158));        // Minskning av underskott av kapital
            WinSkattMain.Instance.AnyForm.SetField(933020049, WinSkattMain.Instance.AnyForm.GetField(910005069));        // Uinlopp rörelsekapital
            WinSkattMain.Instance.AnyForm.SetField(933020055, WinSkattMain.Instance.AnyForm.GetField(910000159));        // Minskning av underskott av kapital
            WinSkattMain.Instance.AnyForm.SetField(933020054, WinSkattMain.Instance.AnyForm.GetField(910005075));        // Året är återstående underskott av kapital
            // 933020080 shows 910000120, the same deficit that NA1-4 and PE4-57 show.
            WinSkattMain.Instance.AnyForm.SetField(933020080, WinSkattMain.Instance.AnyForm.GetField(910000120));        // Summa ackumulerat underskott
            // 910010109 goes back unchanged, while 910010110 shows the gift limit the calculation
            // produced.
            WinSkattMain.Instance.AnyForm.SetField(933020081, WinSkattMain.Instance.AnyForm.GetField(910010109));        // Allmanna-uppgifter reduktion flyttat till underskott av kapitalinkomsterna
            WinSkattMain.Instance.AnyForm.SetField(933020082, WinSkattMain.Instance.AnyForm.GetField(910010110));        // Reducerad FFSH

            // The three payment fields go back to the same attachment fields they came from.
            WinSkattMain.Instance.AnyForm.SetField(933010026, WinSkattMain.Instance.AnyForm.GetField(910000057));        // betaltsenastmaj30
            WinSkattMain.Instance.AnyForm.SetField(933010025, WinSkattMain.Instance.AnyForm.GetField(910000058));        // betaltsenastjunni30
            WinSkattMain.Instance.AnyForm.SetField(933010024, WinSkattMain.Instance.AnyForm.GetField(910000119));        // betaltsenastfebr10

            // Both interest checkboxes get the same value here, unlike on creation, where they
            // were written as opposites. The read-back uses only 933025112.
            WinSkattMain.Instance.AnyForm.SetField(933025111, WinSkattMain.Instance.AnyForm.GetField(910000099));
            WinSkattMain.Instance.AnyForm.SetField(933025112, WinSkattMain.Instance.AnyForm.GetField(910000099));        // Ritränta
 
            // The interest dates go out as text, the same way they came in.
            WinSkattMain.Instance.AnyForm.SetField(933025010, WinSkattMain.Instance.AnyForm.GetXField(910000110));       // Basräntans förfallodatum
            WinSkattMain.Instance.AnyForm.SetField(933025015, WinSkattMain.Instance.AnyForm.GetField(910000096));        // Riksbankens/ Bankens basränta
            WinSkattMain.Instance.AnyForm.SetField(933025011, WinSkattMain.Instance.AnyForm.GetXField(910000111));       // Ändrad förfallodatum basränta
            WinSkattMain.Instance.AnyForm.SetField(933025016, WinSkattMain.Instance.AnyForm.GetField(910000097));        // Ändrad riksbankens/ Bankens försenningsränta
            WinSkattMain.Instance.AnyForm.SetField(933025012, WinSkattMain.Instance.AnyForm.GetXField(910000112));       // Ändrad beslutsdatum
            WinSkattMain.Instance.AnyForm.SetField(933025013, WinSkattMain.Instance.AnyForm.GetXField(910000113));       // Ändrad betalningsdatum
            WinSkattMain.Instance.AnyForm.SetField(933025014, WinSkattMain.Instance.AnyForm.GetField(910000098));        // Ändrad ränta onr
 
            // Sambehanndling med avkastningsskatt
            if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
            {
                // Only the block matching typeOfdebitering is refreshed. The other block keeps
                // whatever it held.
                WinSkattMain.Instance.AnyForm.SetField(933025122, WinSkattMain.Instance.AnyForm.GetField(910000077));   // PE4_9000 utlForvarsInk
                WinSkattMain.Instance.AnyForm.SetField(933025123, WinSkattMain.Instance.AnyForm.GetField(910000078));   // PE4_9100 utlKapitalInk
                WinSkattMain.Instance.AnyForm.SetField(933025124, WinSkattMain.Instance.AnyForm.GetField(910000080));   // PE4_9200 utlBetKapitalSkatt
                WinSkattMain.Instance.AnyForm.SetField(933025131, WinSkattMain.Instance.AnyForm.GetField(910000147));   // PE4_9600 utlBetOvrigSkatt
                WinSkattMain.Instance.AnyForm.SetField(933025125, WinSkattMain.Instance.AnyForm.GetField(910005107));   // K4_1     Fastighetsskatt           "i land 1"
                WinSkattMain.Instance.AnyForm.SetField(933025126, WinSkattMain.Instance.AnyForm.GetField(910005108));   // K4_2     Statlig inkomstskatt      "i land 2"
                WinSkattMain.Instance.AnyForm.SetField(933025127, WinSkattMain.Instance.AnyForm.GetField(910005109));   // K4_3     Kommunal inkomstskatt     "i land 3"
                WinSkattMain.Instance.AnyForm.SetField(933025128, WinSkattMain.Instance.AnyForm.GetField(910005111));   // K4_4     Sparränta                 "i land 4"
                WinSkattMain.Instance.AnyForm.SetField(933025129, WinSkattMain.Instance.AnyForm.GetField(910005112));   // K4_5     Expansionsmedelsskatt     "i land 5"
                WinSkattMain.Instance.AnyForm.SetField(933025130, WinSkattMain.Instance.AnyForm.GetField(910005110));   // K4_6     Statlig kapitalskatt      "i land 6"
                // The method flag is stored inverted, matching the inversion in the read-back.
                WinSkattMain.Instance.AnyForm.SetField(933025401, (WinSkattMain.Instance.AnyForm.GetField(910000081) == 0) ? 1 : 0);   // PE4_7 IDJavVardeRap

                WinSkattMain.Instance.AnyForm.SetField(933030201, WinSkattMain.Instance.AnyForm.GetField(910000163));   // PE4_9400 Sarskild-inkomstberakning | Fysiker 23
                WinSkattMain.Instance.AnyForm.SetField(933030202, WinSkattMain.Instance.AnyForm.GetField(910000164));   // PE4_9500
                WinSkattMain.Instance.AnyForm.SetField(933030203, WinSkattMain.Instance.AnyForm.GetField(910000165));   // PE4_9600
            }
            else
            {
                // The 2012-layout refresh mirrors its read-back branch field for field.
                WinSkattMain.Instance.AnyForm.SetField(933025022, WinSkattMain.Instance.AnyForm.GetField(910000077));   // PE4_9000 utlForvarsInk
                WinSkattMain.Instance.AnyForm.SetField(933025023, WinSkattMain.Instance.AnyForm.GetField(910000078));   // PE4_9100 utlKapitalInk
                WinSkattMain.Instance.AnyForm.SetField(933025024, WinSkattMain.Instance.AnyForm.GetField(910000080));   // PE4_9200 utlBetKapitalSkatt
                WinSkattMain.Instance.AnyForm.SetField(933025031, WinSkattMain.Instance.AnyForm.GetField(910000147));   // PE4_9600 utlBetOvrigSkatt
                WinSkattMain.Instance.AnyForm.SetField(933025025, WinSkattMain.Instance.AnyForm.GetField(910005107));   // K4_1     Fastighetsskatt           "i land 1"
                WinSkattMain.Instance.AnyForm.SetField(933025026, WinSkattMain.Instance.AnyForm.GetField(910005108));   // K4_2     Statlig inkomstskatt      "i land 2"
                WinSkattMain.Instance.AnyForm.SetField(933025027, WinSkattMain.Instance.AnyForm.GetField(910005109));   // K4_3     Kommunal inkomstskatt     "i land 3"
                WinSkattMain.Instance.AnyForm.SetField(933025028, WinSkattMain.Instance.AnyForm.GetField(910005111));   // K4_4     Sparränta                 "i land 4"
                WinSkattMain.Instance.AnyForm.SetField(933025029, WinSkattMain.Instance.AnyForm.GetField(910005112));   // K4_5     Expansionsmedelsskatt     "i land 5"
                WinSkattMain.Instance.AnyForm.SetField(933025030, WinSkattMain.Instance.AnyForm.GetField(910005110));   // K4_6     Statlig kapitalskatt      "i land 6"
                // In this layout the inverted method flag goes to 933025101.
                WinSkattMain.Instance.AnyForm.SetField(933025101, (WinSkattMain.Instance.AnyForm.GetField(910000081) == 0) ? 1 : 0);   // PE4_7 IDJavVardeRap

                WinSkattMain.Instance.AnyForm.SetField(933030101, WinSkattMain.Instance.AnyForm.GetField(910000163));   // PE4_9400 Sarskild-inkomstberakning | Fysiker 23
                WinSkattMain.Instance.AnyForm.SetField(933030102, WinSkattMain.Instance.AnyForm.GetField(910000164));   // PE4_9500
                WinSkattMain.Instance.AnyForm.SetField(933030103, WinSkattMain.Instance.AnyForm.GetField(910000165));   // PE4_9600
            }

            // The seagoing fields are rewritten whatever typeOfdebitering is.
            WinSkattMain.Instance.AnyForm.SetField(933025201, WinSkattMain.Instance.AnyForm.GetField(910000115));        // Taxerad inkomstgren PE4-37
            // 933025202 and 933025203 are rebuilt as an exclusive pair from 910000116.
            WinSkattMain.Instance.AnyForm.SetField(933025202, (WinSkattMain.Instance.AnyForm.GetField(910000116) == 0) ? 0 : 1); // Taxerad inkomstgren PE4-38
            WinSkattMain.Instance.AnyForm.SetField(933025203, (WinSkattMain.Instance.AnyForm.GetField(910000116) == 0) ? 1 : 0); // Taxerad inkomstgren PE4-38
            WinSkattMain.Instance.AnyForm.SetField(933025204, WinSkattMain.Instance.AnyForm.GetField(910000117));        // Taxerad inkomstgren PE4-40
            // PE4-57 and PE4-59, two lines down, get 910000120 and 910000121 as saved from the
            // input after Compute.
            WinSkattMain.Instance.AnyForm.SetField(933025001, WinSkattMain.Instance.AnyForm.GetField(910000118));        // Underskott av kapitalinkomstgren PE4-55
            WinSkattMain.Instance.AnyForm.SetField(933025002, WinSkattMain.Instance.AnyForm.GetField(910000120));        // Underskott av kapitalinkomstgren PE4-57
            WinSkattMain.Instance.AnyForm.SetField(933025003, WinSkattMain.Instance.AnyForm.GetField(910000121));        // Underskott av kapitalinkomstgren PE4-59

            // Avfattningar
            // The next-year calculation copies these for every debiting list, as the AktiebolagNY and
            // StiftelseNY calculations do.
            {
                // These go out for every choice, including 1, 2 and 4, which skipped the
                // read-back.
                WinSkattMain.Instance.AnyForm.SetField(933015020, WinSkattMain.Instance.AnyForm.GetField(910000032));        // Skatteavdrag prel A
                WinSkattMain.Instance.AnyForm.SetField(933015021, WinSkattMain.Instance.AnyForm.GetField(910000033));        // Skatteavdrag prel F
                WinSkattMain.Instance.AnyForm.SetField(933015024, WinSkattMain.Instance.AnyForm.GetField(910000069));        // Del av f-skatt KI
                WinSkattMain.Instance.AnyForm.SetField(933015027, WinSkattMain.Instance.AnyForm.GetField(910005030));        // Skatteavdrag A
                WinSkattMain.Instance.AnyForm.SetField(933015028, WinSkattMain.Instance.AnyForm.GetField(910005031));        // Skatteavdrag SA/AiF
                WinSkattMain.Instance.AnyForm.SetField(933015029, WinSkattMain.Instance.AnyForm.GetField(910005032));        // Skatteavdrag F
                // 933015030 and 933015032 show the calculated sums SumNRV_KL_KU and SumK10_RU_KU,
                // not input values.
                WinSkattMain.Instance.AnyForm.SetField(933015030, WinSkattMain.Instance.AnyForm.GetField(910005033));        // Skatteavdrag preliminär A
                WinSkattMain.Instance.AnyForm.SetField(933015031, WinSkattMain.Instance.AnyForm.GetField(910005034));        // Skatteavdrag preliminär SA/AiF
                WinSkattMain.Instance.AnyForm.SetField(933015032, WinSkattMain.Instance.AnyForm.GetField(910005035));        // Skatteavdrag preliminär F
                WinSkattMain.Instance.AnyForm.SetField(933015033, WinSkattMain.Instance.AnyForm.GetField(910005047));        // Över preliminärskatt övrigt
                // 933015034 shows preliminarSkatt from the output.
                WinSkattMain.Instance.AnyForm.SetField(933015034, WinSkattMain.Instance.AnyForm.GetField(910005019));        // Skatteavdrag preliminär NVH
            }

            // Uppdatera visningen om vi gjort en marginalskattberäkning
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 840)
                WinSkattMain.Instance.ActiveForm.PreProcessForm();

            // These run last, after every field on both forms has been written.
            UpdateActive4314();
            // UpdateActive4318 follows UpdateActive4314, and both run after the possible
            // re-processing of active form 840.
            UpdateActive4318();
        }
    }
}
