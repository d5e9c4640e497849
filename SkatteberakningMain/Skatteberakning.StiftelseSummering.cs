/*
 * Runs the tax summary for a foundation in the main window. It makes sure the summary form 920 and
 * the carry-over form 939 exist, pulls the 939 values into 920 unless the choice argument is 2,
 * loads the 920 inputs into a Stiftelse_Indata and runs Stiftelse.Compute. It then writes the
 * inputs and the Stiftelse_Utdata results back into 920, fills the window's text boxes, labels and
 * check boxes from the stored 920 fields, and copies the 920 values back into 939 so the next
 * call's pull step finds them. Form data moves only through the shared
 * WinSkattMain.Instance.AnyForm field store, addressed by numeric field IDs, so the order of reads
 * and writes decides which value each step sees. Last, an active form numbered 846 is re-processed
 * and redrawn, so it shows the new figures.
 */
namespace SkatteberakningMain
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Windows;
    using System.Windows.Documents;


    using CoreCommonTypes;

    using WinSkattMainClass;

    using CommonWinSkattFunctions;

    /// <summary>
    /// Tax calculations for Stiftelse
    /// </summary>
    public partial class Skatteberakning
    {


        /// <summary>
        /// The only value of aChoice this method tests is 2, which skips the pull from form 939.
        /// Any other value runs the pull, and every value is passed on to stiftelse.choice before
        /// Compute. The method returns nothing; all of its output goes into form fields and window
        /// controls.
        /// </summary>
        private void StiftelseSummering(long aChoice)
        {
            // New input and output objects are built on every call, so nothing from an earlier run
            // survives in them. Values that carry over between calls live only in the form fields.
            var stiftelse_Indata = new Stiftelse_Indata();
            var stiftelse_Utdata = new Stiftelse_Utdata();
            // The calculator is bound to these two objects. After Compute, the results are read
            // from stiftelse_Utdata, and several stiftelse_Indata members are read back as well,
            // so those objects must be the same instances that are filled below.
            var stiftelse = new Stiftelse(stiftelse_Indata, stiftelse_Utdata);

            //*** NEW FORM CODE ***
            // check that form exist, create if not
            if (!WinSkattMain.Instance.AnyForm.FormExist(920, 1))
            {
                // This block runs only when form 920 is missing, so the resets below never
                // overwrite values a user has entered in an existing form.
                WinSkattMain.Instance.CreateForm(920, 1);

                //Reset default values - in case they were wrong earlier (from profile file)
                WinSkattMain.Instance.AnyForm.SetField(920010002, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000002, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000003, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000012, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000020, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000001, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000015, 0);
                // IsChecked is a nullable bool, so the comparison with true turns both false and
                // an unset (null) check box into 0.
                WinSkattMain.Instance.AnyForm.SetField(920000033, Stiftelse_IdeelForening.IsChecked == true ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(920000026, 0);

                //Set tax year in skatteberakning
                if (this.StiftelseChooseBilaga.SelectedItem != null)
                {
                    // The text stored here is read back as the chosen attachment at the combo-box
                    // sync near the end of the method and in the final form-846 test. It is set
                    // only when the combo box has a selection at creation time, so otherwise the
                    // field keeps whatever the new form holds.
                    WinSkattMain.Instance.AnyForm.SetField(920010003, this.SetRecommendedFromActiveForm());
                }
            }

            //Stiftelse's tax variables - should be in separate taxfile
            WinSkattMain.Instance.AnyForm.SetField(920010052, stiftelse_Indata.BOLAGSSKATT_PROCENT);
            // Together with the line above, these four writes run on every call. They copy
            // whatever a new Stiftelse_Indata holds for the rate and threshold members into form
            // fields, and the calculation later reads those fields back into the same members. The
            // form copies therefore always match the defaults of a fresh input object.
            WinSkattMain.Instance.AnyForm.SetField(920010053, stiftelse_Indata.FORMOGENHETS_PROCENT_STIFTELSE);
            WinSkattMain.Instance.AnyForm.SetField(920010054, stiftelse_Indata.BRYTPUNKT_FORMOGENHET_STIFTELSE);
            WinSkattMain.Instance.AnyForm.SetField(920010055, stiftelse_Indata.GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE);
            
            // Form 939 is set up when it is missing or when field 920010002 is 0. A newly created
            // 920 form has that field reset to 0 above, so the first call after creating 920
            // always passes through here. The field is then set to 1, so later calls skip this
            // block unless 939 disappears.
            if (!WinSkattMain.Instance.AnyForm.FormExist(939, 1)
                || WinSkattMain.Instance.AnyForm.GetField(920010002, 1, null) == 0)
            {
                WinSkattMain.Instance.CreateForm(939, 1);
                WinSkattMain.Instance.AnyForm.SetField(920010002, 1);

                // The two fields form an exclusive pair driven by field 920000099. If 920000099 is
                // 0, 939005111 becomes 1 and 939005112 becomes 0; any other value, such as 1 or 2,
                // gives 0 and 1.
                WinSkattMain.Instance.AnyForm.SetField(
                    939005111, 
                    WinSkattMain.Instance.AnyForm.GetField(920000099, 1, null) == 0 ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(
                    939005112,
                    WinSkattMain.Instance.AnyForm.GetField(920000099, 1, null) == 0 ? 0 : 1);
            }


            // When aChoice is 2, none of the copies below run, and the calculation uses the 920
            // fields exactly as they stand.
            if (aChoice != 2)
            {
                //Copy information from OVERSKJUTANDE-form to final tax-form only if 
                //no compensation after income statement (no replacement)
                WinSkattMain.Instance.AnyForm.SetField(920000001, WinSkattMain.Instance.AnyForm.GetField(939000007, 1, null));

                // set to zero for compatibility reasons - 2014-06-05
                WinSkattMain.Instance.AnyForm.SetField(920000005, 0);
                // Together with the zeroing lines next to it, these fields are cleared on every
                // non-2 call, whatever they held before.
                WinSkattMain.Instance.AnyForm.SetField(920000006, 0);
                WinSkattMain.Instance.AnyForm.SetField(920000007, 0);

                // The following lines copy single 939 fields into matching 920 fields, one to one.
                // A 939 field that was never set is copied as whatever GetField returns for it.
                WinSkattMain.Instance.AnyForm.SetField(920000002, WinSkattMain.Instance.AnyForm.GetField(939000015, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000003, WinSkattMain.Instance.AnyForm.GetField(939000017, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000009, WinSkattMain.Instance.AnyForm.GetField(939000018, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000010, WinSkattMain.Instance.AnyForm.GetField(939000019, 1, null));

                // Set to 0 for compatibility reasons - 2014-06-05 
                WinSkattMain.Instance.AnyForm.SetField(920000008, 0);
                
                // These ten copies feed the property-fee inputs that the calculation reads from
                // the 920000040 to 920000049 fields further down.
                WinSkattMain.Instance.AnyForm.SetField(920000040, WinSkattMain.Instance.AnyForm.GetField(939000002, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000041, WinSkattMain.Instance.AnyForm.GetField(939000009, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000042, WinSkattMain.Instance.AnyForm.GetField(939000003, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000049, WinSkattMain.Instance.AnyForm.GetField(939000014, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000043, WinSkattMain.Instance.AnyForm.GetField(939000004, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000044, WinSkattMain.Instance.AnyForm.GetField(939000005, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000045, WinSkattMain.Instance.AnyForm.GetField(939000016, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000046, WinSkattMain.Instance.AnyForm.GetField(939000006, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000047, WinSkattMain.Instance.AnyForm.GetField(939000001, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000048, WinSkattMain.Instance.AnyForm.GetField(939000012, 1, null));

                // This field feeds UnderlagPensionskostnader2426 in the input block below.
                WinSkattMain.Instance.AnyForm.SetField(920000020, WinSkattMain.Instance.AnyForm.GetField(939000034, 1, null));
                
                // set to 0 for compatibility reasons - 2014-06-05
                WinSkattMain.Instance.AnyForm.SetField(920000004, 0);
                
                // These lines fill the interest inputs. Numeric values use GetField, while the
                // four fields from 920000110 to 920000113 are copied as text through GetXField.
                WinSkattMain.Instance.AnyForm.SetField(
                    920000096, WinSkattMain.Instance.AnyForm.GetField(939005002, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(
                    920000097, WinSkattMain.Instance.AnyForm.GetField(939005004, 1, null));
                // The auto-calculate flag becomes 1 only when 939005112 is exactly 1. For example,
                // a stored 2 or 0.5 gives 0.
                WinSkattMain.Instance.AnyForm.SetField(
                    920000099, 
                    (WinSkattMain.Instance.AnyForm.GetField(939005112, 1, null) == 1) ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(
                    920000098, WinSkattMain.Instance.AnyForm.GetField(939005007, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(
                    920000110, WinSkattMain.Instance.AnyForm.GetXField(939005001, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(
                    920000111, WinSkattMain.Instance.AnyForm.GetXField(939005003, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(
                    920000112, WinSkattMain.Instance.AnyForm.GetXField(939005005, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(
                    920000113, WinSkattMain.Instance.AnyForm.GetXField(939005006, 1, null));

                // The two branches fill the same eighteen 920 fields from two different 939 field
                // layouts, chosen by the debit-list type. The write-back near the end uses the
                // same two layouts in reverse, so values return to the cells they came from.
                if (typeOfdebitering == DebiteringsForteckning.Debitering2012)
                {
                    // In the Debitering2012 layout, 920000114 to 920000130 come from 939010020 and
                    // 939010022 to 939010037 in order. 920000131 comes from 939010021, which is
                    // skipped in that run.
                    WinSkattMain.Instance.AnyForm.SetField(920000114, WinSkattMain.Instance.AnyForm.GetField(939010020, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000115, WinSkattMain.Instance.AnyForm.GetField(939010022, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000116, WinSkattMain.Instance.AnyForm.GetField(939010023, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000117, WinSkattMain.Instance.AnyForm.GetField(939010024, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000118, WinSkattMain.Instance.AnyForm.GetField(939010025, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000119, WinSkattMain.Instance.AnyForm.GetField(939010026, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000120, WinSkattMain.Instance.AnyForm.GetField(939010027, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000121, WinSkattMain.Instance.AnyForm.GetField(939010028, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000122, WinSkattMain.Instance.AnyForm.GetField(939010029, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000123, WinSkattMain.Instance.AnyForm.GetField(939010030, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000124, WinSkattMain.Instance.AnyForm.GetField(939010031, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000125, WinSkattMain.Instance.AnyForm.GetField(939010032, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000126, WinSkattMain.Instance.AnyForm.GetField(939010033, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000127, WinSkattMain.Instance.AnyForm.GetField(939010034, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000128, WinSkattMain.Instance.AnyForm.GetField(939010035, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000129, WinSkattMain.Instance.AnyForm.GetField(939010036, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000130, WinSkattMain.Instance.AnyForm.GetField(939010037, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000131, WinSkattMain.Instance.AnyForm.GetField(939010021, 1, null));
                }
                else
                {
                    // In the other layout the mapping is a straight run: 920000114 to 920000131
                    // come from 939010001 to 939010018, one for one.
                    WinSkattMain.Instance.AnyForm.SetField(920000114, WinSkattMain.Instance.AnyForm.GetField(939010001, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000115, WinSkattMain.Instance.AnyForm.GetField(939010002, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000116, WinSkattMain.Instance.AnyForm.GetField(939010003, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000117, WinSkattMain.Instance.AnyForm.GetField(939010004, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000118, WinSkattMain.Instance.AnyForm.GetField(939010005, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000119, WinSkattMain.Instance.AnyForm.GetField(939010006, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000120, WinSkattMain.Instance.AnyForm.GetField(939010007, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000121, WinSkattMain.Instance.AnyForm.GetField(939010008, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000122, WinSkattMain.Instance.AnyForm.GetField(939010009, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000123, WinSkattMain.Instance.AnyForm.GetField(939010010, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000124, WinSkattMain.Instance.AnyForm.GetField(939010011, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000125, WinSkattMain.Instance.AnyForm.GetField(939010012, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000126, WinSkattMain.Instance.AnyForm.GetField(939010013, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000127, WinSkattMain.Instance.AnyForm.GetField(939010014, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000128, WinSkattMain.Instance.AnyForm.GetField(939010015, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000129, WinSkattMain.Instance.AnyForm.GetField(939010016, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000130, WinSkattMain.Instance.AnyForm.GetField(939010017, 1, null));
                    WinSkattMain.Instance.AnyForm.SetField(920000131, WinSkattMain.Instance.AnyForm.GetField(939010018, 1, null));
                }

                // These two fields become the betaltSenastFeb10 and betaltSenastMaj03 inputs.
                // 920010050 becomes the saldoPaSkattekonto input.
                WinSkattMain.Instance.AnyForm.SetField(920000016, WinSkattMain.Instance.AnyForm.GetField(939015022, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920000017, WinSkattMain.Instance.AnyForm.GetField(939015023, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(920010050, WinSkattMain.Instance.AnyForm.GetField(939015028, 1, null));

                // Set to 0 for compatibility reasons - 2014-06-05 
                if (typeOfdebitering != DebiteringsForteckning.Debitering2012)
                {
                    // Under Debitering2012 this copy is skipped, and 920000015 keeps its existing
                    // value. That value is 0 if the 920 form was created on this call.
                    WinSkattMain.Instance.AnyForm.SetField(920000015, WinSkattMain.Instance.AnyForm.GetField(939020014, 1, null));
                }
            }

            // calculate stiftelse
            stiftelse_Indata.UnderlagBolagsSkatt = WinSkattMain.Instance.AnyForm.GetField(920000001, 1, null);
            // From here on, stiftelse_Indata is filled only from form 920. Any value pulled from
            // 939 above reaches the calculation through these reads.
            stiftelse_Indata.UnderlagAvkastningsSkatt270 = WinSkattMain.Instance.AnyForm.GetField(920000002, 1, null);
            stiftelse_Indata.UnderlagAvkastningsSkatt150 = WinSkattMain.Instance.AnyForm.GetField(920000003, 1, null);
            // The four property-tax inputs here, and the four property values set to zero further
            // down, get a fixed 0.0 on every call. Only the newer fee inputs read from the form
            // carry property figures.
            stiftelse_Indata.smahusHalvSkatt = 0.0d;
            stiftelse_Indata.hyreshusHalvSkatt = 0.0d;
            stiftelse_Indata.hyreshusFullSkatt = 0.0d;
            stiftelse_Indata.smahusFullSkatt = 0.0d;
            stiftelse_Indata.UBmoms = WinSkattMain.Instance.AnyForm.GetField(920000009, 1, null);
            stiftelse_Indata.IBmoms = WinSkattMain.Instance.AnyForm.GetField(920000010, 1, null);
            stiftelse_Indata.UnderlagPensionskostnader1789 = 
                WinSkattMain.Instance.AnyForm.GetField(920000012, 1, null);
            // The name and the number are read as text through GetXField, not as numbers.
            stiftelse_Indata.namn = WinSkattMain.Instance.AnyForm.GetXField(920000013, 1, null);
            stiftelse_Indata.pNr = WinSkattMain.Instance.AnyForm.GetXField(920000014, 1, null);
            stiftelse_Indata.PreliminarSkatt = WinSkattMain.Instance.AnyForm.GetField(920000015, 1, null);
            stiftelse_Indata.betaltSenastFeb10 = WinSkattMain.Instance.AnyForm.GetField(920000016, 1, null);
            stiftelse_Indata.betaltSenastMaj03 = WinSkattMain.Instance.AnyForm.GetField(920000017, 1, null);
            stiftelse_Indata.betaltSenastJun30 = WinSkattMain.Instance.AnyForm.GetField(920000018, 1, null);
            stiftelse_Indata.kiRanta = WinSkattMain.Instance.AnyForm.GetField(920000019, 1, null);
            stiftelse_Indata.UnderlagPensionskostnader2426 = 
                WinSkattMain.Instance.AnyForm.GetField(920000020, 1, null);
            stiftelse_Indata.industri = 0.0d;
            stiftelse_Indata.vindkraftverk = 0.0d;
            stiftelse_Indata.vattenkraft = 0.0d;
            stiftelse_Indata.lokaler = 0.0d;

            //nya avgifter
            stiftelse_Indata.smahusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(920000040, 1, null);
            stiftelse_Indata.smahusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(920000041, 1, null);
            stiftelse_Indata.tomtSmahusHusUnderUppforande = 
                WinSkattMain.Instance.AnyForm.GetField(920000042, 1, null);
            stiftelse_Indata.tomtHyreshusUnderUppforande = 
                WinSkattMain.Instance.AnyForm.GetField(920000049, 1, null);
            stiftelse_Indata.hyreshusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(920000043, 1, null);
            stiftelse_Indata.hyreshusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(920000044, 1, null);
            stiftelse_Indata.lokalerNy = WinSkattMain.Instance.AnyForm.GetField(920000045, 1, null);
            stiftelse_Indata.industriNy = WinSkattMain.Instance.AnyForm.GetField(920000046, 1, null);
            stiftelse_Indata.vattenkraftNy = WinSkattMain.Instance.AnyForm.GetField(920000047, 1, null);
            stiftelse_Indata.vindkraftverkNy = WinSkattMain.Instance.AnyForm.GetField(920000048, 1, null);
            // Each flag read as a comparison with 1 treats any other stored number as false. For
            // example, 2 in 920000026 means automatic, not manual.
            stiftelse_Indata.manuelTransfer = (WinSkattMain.Instance.AnyForm.GetField(920000026, 1, null) == 1);
            stiftelse_Indata.forseningsAvgift = WinSkattMain.Instance.AnyForm.GetField(920000031, 1, null);
            stiftelse_Indata.StiftelseAllman = 
                (WinSkattMain.Instance.AnyForm.GetField(920000033, 1, null) == 1);
            stiftelse_Indata.kiRantaBasRanta = WinSkattMain.Instance.AnyForm.GetField(920000096, 1, null);
            stiftelse_Indata.kiRantaBasRantaAndrat = WinSkattMain.Instance.AnyForm.GetField(920000097, 1, null);
            stiftelse_Indata.kiRantaBeraknad = WinSkattMain.Instance.AnyForm.GetField(920000098, 1, null);
            // This flag and the other interest values are written back to the form right after
            // Compute, so anything the calculation places in them is stored.
            stiftelse_Indata.kiRantaAutoCalculate = (WinSkattMain.Instance.AnyForm.GetField(920000099, 1, null) == 1);
            stiftelse_Indata.kiRantaBasRantaDatum = WinSkattMain.Instance.AnyForm.GetXField(920000110, 1, null);
            stiftelse_Indata.kiRantaBasRantaDatumAndrat =
                WinSkattMain.Instance.AnyForm.GetXField(920000111, 1, null);
            stiftelse_Indata.kiRantaBeslutsDatum = WinSkattMain.Instance.AnyForm.GetXField(920000112, 1, null);
            stiftelse_Indata.kiRantaBetalningDatum = WinSkattMain.Instance.AnyForm.GetXField(920000113, 1, null);
            stiftelse_Indata.UtlSummaSkatt = WinSkattMain.Instance.AnyForm.GetField(920000114, 1, null);
            stiftelse_Indata.UtlStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(920000115, 1, null);
            stiftelse_Indata.UtlAvkastskatt = WinSkattMain.Instance.AnyForm.GetField(920000116, 1, null);
            stiftelse_Indata.UtlSummaStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(920000117, 1, null);
            stiftelse_Indata.UtlInkomst = WinSkattMain.Instance.AnyForm.GetField(920000118, 1, null);
            stiftelse_Indata.UtlTotInkomstForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(920000119, 1, null);
            stiftelse_Indata.UtlSummaSparrbelopp = WinSkattMain.Instance.AnyForm.GetField(920000120, 1, null);
            stiftelse_Indata.UtlSkattAltSparrBelopp = WinSkattMain.Instance.AnyForm.GetField(920000121, 1, null);
            stiftelse_Indata.UtlSvenskSkattForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(920000122, 1, null);
            stiftelse_Indata.UtlSvenskSkattEfterAvdrag = WinSkattMain.Instance.AnyForm.GetField(920000123, 1, null);
            stiftelse_Indata.UtlAvgarSkatteminskning = WinSkattMain.Instance.AnyForm.GetField(920000124, 1, null);
            stiftelse_Indata.UtlAterstar = WinSkattMain.Instance.AnyForm.GetField(920000125, 1, null);
            stiftelse_Indata.UtlSkatt = WinSkattMain.Instance.AnyForm.GetField(920000126, 1, null);
            stiftelse_Indata.UtlSkattCarryForward = WinSkattMain.Instance.AnyForm.GetField(920000127, 1, null);
            stiftelse_Indata.UtlSkattInkomstAr = WinSkattMain.Instance.AnyForm.GetField(920000128, 1, null);
            stiftelse_Indata.UtlSkatteMinskningCarryForward = WinSkattMain.Instance.AnyForm.GetField(920000129, 1, null);
            stiftelse_Indata.UtlSvenskSkattEfterAvrakning = WinSkattMain.Instance.AnyForm.GetField(920000130, 1, null);
            stiftelse_Indata.UtlManuellInmatning = WinSkattMain.Instance.AnyForm.GetField(920000131, 1, null);
            // These four reads return the values written from a fresh Stiftelse_Indata near the
            // top of this call, so the members end up unchanged.
            stiftelse_Indata.BOLAGSSKATT_PROCENT = WinSkattMain.Instance.AnyForm.GetField(920010052, 1, null);
            stiftelse_Indata.FORMOGENHETS_PROCENT_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(920010053, 1, null);
            stiftelse_Indata.BRYTPUNKT_FORMOGENHET_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(920010054, 1, null);
            stiftelse_Indata.GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(920010055, 1, null);
            stiftelse_Indata.saldoPaSkattekonto = WinSkattMain.Instance.AnyForm.GetField(920010050, 1, null);

            //Summeringsmetod for stiftelse bildas här
            stiftelse.choice = aChoice;
            // Compute must run after every input above is set and before any stiftelse_Utdata
            // value is read. The result block below depends on that order.
            stiftelse.Compute();

            // The interest and foreign-tax members are taken from stiftelse_Indata, not from
            // stiftelse_Utdata, so values the calculation updates in the input object are stored
            // back into the same 920 fields they were read from.
            WinSkattMain.Instance.AnyForm.SetField(920000019, stiftelse_Indata.kiRanta);
            WinSkattMain.Instance.AnyForm.SetField(920000096, stiftelse_Indata.kiRantaBasRanta);
            WinSkattMain.Instance.AnyForm.SetField(920000097, stiftelse_Indata.kiRantaBasRantaAndrat);
            WinSkattMain.Instance.AnyForm.SetField(920000098, stiftelse_Indata.kiRantaBeraknad);
            WinSkattMain.Instance.AnyForm.SetField(
                920000099, stiftelse_Indata.kiRantaAutoCalculate ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920000110, stiftelse_Indata.kiRantaBasRantaDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000111, stiftelse_Indata.kiRantaBasRantaDatumAndrat);
            WinSkattMain.Instance.AnyForm.SetField(920000112, stiftelse_Indata.kiRantaBeslutsDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000113, stiftelse_Indata.kiRantaBetalningDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000114, stiftelse_Indata.UtlSummaSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920000115, stiftelse_Indata.UtlStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920000116, stiftelse_Indata.UtlAvkastskatt);
            WinSkattMain.Instance.AnyForm.SetField(920000117, stiftelse_Indata.UtlSummaStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920000118, stiftelse_Indata.UtlInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920000119, stiftelse_Indata.UtlTotInkomstForeAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920000120, stiftelse_Indata.UtlSummaSparrbelopp);
            WinSkattMain.Instance.AnyForm.SetField(920000121, stiftelse_Indata.UtlSkattAltSparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(920000122, stiftelse_Indata.UtlSvenskSkattForeAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920000123, stiftelse_Indata.UtlSvenskSkattEfterAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920000124, stiftelse_Indata.UtlAvgarSkatteminskning);
            WinSkattMain.Instance.AnyForm.SetField(920000125, stiftelse_Indata.UtlAterstar);
            WinSkattMain.Instance.AnyForm.SetField(920000126, stiftelse_Indata.UtlSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920000127, stiftelse_Indata.UtlSkattCarryForward);
            WinSkattMain.Instance.AnyForm.SetField(920000128, stiftelse_Indata.UtlSkattInkomstAr);
            WinSkattMain.Instance.AnyForm.SetField(920000129, stiftelse_Indata.UtlSkatteMinskningCarryForward);
            WinSkattMain.Instance.AnyForm.SetField(920000130, stiftelse_Indata.UtlSvenskSkattEfterAvrakning);
            WinSkattMain.Instance.AnyForm.SetField(920000131, stiftelse_Indata.UtlManuellInmatning);

            //Kompatibilitetsmetod för utskriftsfiler och Stiftelse
            WinSkattMain.Instance.AnyForm.SetField(920005001, stiftelse_Utdata.InkomstKap);
            // The result block maps each stiftelse_Utdata member to a field in the 920005001 to
            // 920005131 range. Boolean members are stored as 1 or 0 so that DoubleToBool can read
            // them back for the labels below.
            WinSkattMain.Instance.AnyForm.SetField(920005002, stiftelse_Utdata.SkattepliktigInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005003, stiftelse_Utdata.TaxeradInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005004, stiftelse_Utdata.TaxeradForvarvsInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005005, stiftelse_Utdata.UnderlagGd);
            WinSkattMain.Instance.AnyForm.SetField(920005006, stiftelse_Utdata.GrundAvdragsTak);
            WinSkattMain.Instance.AnyForm.SetField(920005007, stiftelse_Utdata.StatligSkattKap);
            WinSkattMain.Instance.AnyForm.SetField(920005008, stiftelse_Utdata.statligInkomstSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005009, stiftelse_Utdata.KommunalSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005010, stiftelse_Utdata.FastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005011, stiftelse_Utdata.avkastningsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005012, stiftelse_Utdata.moms);
            WinSkattMain.Instance.AnyForm.SetField(920005013, stiftelse_Utdata.expansionsmedelsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005014, stiftelse_Utdata.allmanSjukforsakringsavgift);
            WinSkattMain.Instance.AnyForm.SetField(920005015, stiftelse_Utdata.pensionsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005016, stiftelse_Utdata.pensionsAvgift75Procent);
            WinSkattMain.Instance.AnyForm.SetField(920005017, stiftelse_Utdata.summaSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005018, stiftelse_Utdata.slutligSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005019, stiftelse_Utdata.preliminarSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005020, stiftelse_Utdata.overskottEllerKvarSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005021, stiftelse_Utdata.overskottsRantaEllerKvarSkatteAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005022, stiftelse_Utdata.attBetalaEllerAttAterfa);
            WinSkattMain.Instance.AnyForm.SetField(920005023, stiftelse_Utdata.summaFyllnadsinbetalningar);
            // 920005024 and 920005026 are later turned into the texts of the Kvarskatt and Att
            // betala labels.
            WinSkattMain.Instance.AnyForm.SetField(920005024, stiftelse_Utdata.kvarSkatt ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005025, stiftelse_Utdata.kvarSkattAvgift ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005026, stiftelse_Utdata.attBetala ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005027, stiftelse_Utdata.sparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(920005028, stiftelse_Utdata.avdragNyckelperson);
            WinSkattMain.Instance.AnyForm.SetField(920005029, stiftelse_Utdata.slutligKommskatt);
            WinSkattMain.Instance.AnyForm.SetField(920005036, stiftelse_Utdata.sjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005037, stiftelse_Utdata.arbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005038, stiftelse_Utdata.arbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005039, stiftelse_Utdata.loneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005040, stiftelse_Utdata.egenAvgifter);
            WinSkattMain.Instance.AnyForm.SetField(920005041, stiftelse_Utdata.loneSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005042, stiftelse_Utdata.efterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005043, stiftelse_Utdata.aldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005044, stiftelse_Utdata.foraldraForsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005045, stiftelse_Utdata.egenAvgiftsProcentAndrat ? 1 : 0);
            // This field is always written as 0; it takes no value from the results.
            WinSkattMain.Instance.AnyForm.SetField(920005046, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005047, stiftelse_Utdata.currentSjukforsakringsProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005048, stiftelse_Utdata.currentArbetsSkadeProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005049, stiftelse_Utdata.currentLoneAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005050, stiftelse_Utdata.currentArbetsmarknadsAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005051, stiftelse_Utdata.currentEfterlevandeAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005052, stiftelse_Utdata.currentAldersAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005053, stiftelse_Utdata.currentForaldraForsakringsAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(920005054, stiftelse_Utdata.currentSjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005055, stiftelse_Utdata.currentArbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005056, stiftelse_Utdata.currentArbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005057, stiftelse_Utdata.currentLoneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005058, stiftelse_Utdata.currentEfterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005059, stiftelse_Utdata.currentAldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005060, stiftelse_Utdata.currentForaldraForsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005061, stiftelse_Utdata.takReduktion);
            WinSkattMain.Instance.AnyForm.SetField(920005062, stiftelse_Utdata.maxReduktion);
            WinSkattMain.Instance.AnyForm.SetField(920005063, stiftelse_Utdata.skatteReduktion);
            WinSkattMain.Instance.AnyForm.SetField(920005064, stiftelse_Utdata.kvatAttUtnytja);
            WinSkattMain.Instance.AnyForm.SetField(920005065, stiftelse_Utdata.reduktionKapital);
            WinSkattMain.Instance.AnyForm.SetField(920005066, stiftelse_Utdata.reduktionRiskKapital);
            WinSkattMain.Instance.AnyForm.SetField(920005068, stiftelse_Utdata.reduktionFastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005069, stiftelse_Utdata.reduktionForvarvsInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005070, stiftelse_Utdata.reduktionPensionsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(920005072, stiftelse_Utdata.grundAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920005073, stiftelse_Utdata.sarskiltAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920005074, stiftelse_Utdata.nedsattPension);
            WinSkattMain.Instance.AnyForm.SetField(920005075, stiftelse_Utdata.totaltSarskiltAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(920005076, stiftelse_Utdata.vanligtGrundAvdragAnvands ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005077, stiftelse_Utdata.totalInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(920005078, stiftelse_Utdata.antalFordelningsAr);
            WinSkattMain.Instance.AnyForm.SetField(920005079, stiftelse_Utdata.viktadInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(920005080, stiftelse_Utdata.beSkattningsbarInkomstEjAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(920005081, stiftelse_Utdata.genomsnittligInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005082, stiftelse_Utdata.skattPaInkomstUtanAckInk);
            WinSkattMain.Instance.AnyForm.SetField(920005083, stiftelse_Utdata.skattPerArPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(920005084, stiftelse_Utdata.skattPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(920005085, stiftelse_Utdata.skatteMinskningMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(920005086, stiftelse_Utdata.sSkattMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(920005087, stiftelse_Utdata.totalStatligSkattPaInkomst);
            WinSkattMain.Instance.AnyForm.SetField(920005088, stiftelse_Utdata.ackInkAnvands ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005090, stiftelse_Utdata.statligSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005091, stiftelse_Utdata.kapSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005092, stiftelse_Utdata.summaSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005094, stiftelse_Utdata.maxStatligNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005095, stiftelse_Utdata.maxKapitalNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005096, stiftelse_Utdata.summaMaxNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005098, stiftelse_Utdata.faktiskStatligNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005099, stiftelse_Utdata.faktiskKapNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005100, stiftelse_Utdata.summaFaktiskNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005102, stiftelse_Utdata.statligSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005103, stiftelse_Utdata.kapSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005104, stiftelse_Utdata.summaSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(920005105, stiftelse_Utdata.miskningSkattBegrRegel);
            WinSkattMain.Instance.AnyForm.SetField(920005106, stiftelse_Utdata.begransningsRegelnAnvands ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005107, stiftelse_Utdata.utlStFastSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005108, stiftelse_Utdata.utlStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005109, stiftelse_Utdata.utlStKomSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005110, stiftelse_Utdata.utlStKapSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005111, stiftelse_Utdata.utlSparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(920005112, stiftelse_Utdata.utlExempSkatt);
            WinSkattMain.Instance.AnyForm.SetField(920005113, stiftelse_Utdata.utlSkattAnvands ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005114, stiftelse_Utdata.kiRantaIsIntakt ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(920005117, 
                stiftelse_Utdata.summaTaxUnderlag);
            // The corporate tax result is stored here and is the value the Bolagsskatt text box
            // displays.
            WinSkattMain.Instance.AnyForm.SetField(920005118, stiftelse_Utdata.BolagsSkatt);
            // Fields 920005119 to 920005131 are cleared on every call, so older values in them
            // never reach anything that reads this form.
            WinSkattMain.Instance.AnyForm.SetField(920005119, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005120, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005121, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005122, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005123, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005124, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005125, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005126, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005127, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005128, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005129, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005130, 0);
            WinSkattMain.Instance.AnyForm.SetField(920005131, 0);

            // These seven fields were already written from the same members right after Compute.
            // Nothing in between changes stiftelse_Indata, so the values stay the same.
            WinSkattMain.Instance.AnyForm.SetField(920000112, stiftelse_Indata.kiRantaBeslutsDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000113, stiftelse_Indata.kiRantaBetalningDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000110, stiftelse_Indata.kiRantaBasRantaDatum);
            WinSkattMain.Instance.AnyForm.SetField(920000096, stiftelse_Indata.kiRantaBasRanta);
            WinSkattMain.Instance.AnyForm.SetField(920000097, stiftelse_Indata.kiRantaBasRantaAndrat);
            WinSkattMain.Instance.AnyForm.SetField(920000098, stiftelse_Indata.kiRantaBeraknad);
            WinSkattMain.Instance.AnyForm.SetField(920000019, stiftelse_Indata.kiRanta);

            // This field holds the sum of supplementary payments and is the value shown in the
            // Kompletteringsbetalning text box.
            WinSkattMain.Instance.AnyForm.SetField(920010051, stiftelse_Utdata.summaFyllnadsinbetalningar);

            // *** TEXTBOXar ska uppdateras av värdena i samma block i Bolagformulär! ***
            Stiftelse_Bolagsskatt.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005118, 1, null));
            // Each text box is filled from the form field the results were just written to, not
            // from stiftelse_Utdata directly. What the window shows is therefore what is stored in
            // form 920.
            Stiftelse_Fastighetsskatt.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005010, 1, null));
            Stiftelse_Avkastningsskatt.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005011, 1, null));
            Stiftelse_Loneskatt.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005041, 1, null));
            Stiftelse_Moms.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005012, 1, null));
            Stiftelse_Summa_skatter.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005018, 1, null));
            // The tax deduction box shows 920000015, the value used as the PreliminarSkatt input.
            // Under Debitering2012 it is not refreshed from 939.
            Stiftelse_Skatteavdrag.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920000015, 1, null));
            Stiftelse_Kompletteringsbetalning.Text =
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920010051, 1, null));
            Stiftelse_Forseningsavgift.Text = 
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920000031, 1, null));
            // This box shows 920005020, the stored overskottEllerKvarSkatt result, not a
            // recomputed value.
            Stiftelse_overskjutandeskatt.Text =
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005020, 1, null)); //overskottEllerKvarSkatt
            // Interest is shown as an absolute value, so a stored -350 and a stored 350 both
            // appear as 350.
            Stiftelse_Ranta.Text =
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    CoreCommonTypes.CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(920000019, 1, null)), true);

            // set to positive
            Stiftelse_ATT_fa_betala.Text =
                CommonWinSkattFunctions.WinSkattForm.FormatInput(
                    WinSkattMain.Instance.AnyForm.GetField(920005022, 1, null), true); //attBetalaEllerAttAterfa

            //stiftelse_kvarSkall, stiftelse_kvarSkallAvgift, stiftelse_attBetala i xaml
            Overskjutande_KvarSkattSS.Text = 
                CoreCommonTypes.FormatString.DoubleToBool(
                    WinSkattMain.Instance.AnyForm.GetField(920005024, 1, null)) ? "Kvarskatt" : "Överskjutande skatt";
            // A nonzero 920005026, stored from attBetala, gives "Att betala", and 0 gives "Att
            // återfå".
            AttFa_AttBetalaBlockSS.Text =
                CoreCommonTypes.FormatString.DoubleToBool(
                    WinSkattMain.Instance.AnyForm.GetField(920005026, 1, null)) ? "Att betala" : "Att återfå";

            //Fyll från skatteprogram2006.xaml.cs utskr
            Stiftelse_Kommentarer.Document.Blocks.Clear();
            // Clearing the blocks first leaves exactly one paragraph, holding the text of
            // 920005140, however many times the method runs.
            Stiftelse_Kommentarer.Document.Blocks.Add(
                new Paragraph(new Run(WinSkattMain.Instance.AnyForm.GetXField(920005140, 1, null))));
            Stiftelse_Visa_pa_utskrift.IsChecked = 
                CoreCommonTypes.FormatString.DoubleToBool(
                    WinSkattMain.Instance.AnyForm.GetField(920005139, 1, null));
           
            // Manuellt delprogram skall ej fyllas
            Stiftelse_Manuellt.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(920000026, 1, null) == 1);
            // With 920000026 at 0, only the automatic box is checked; at 1, only the manual box.
            // Any other value, for example 2, leaves both unchecked.
            Stiftelse_Auto.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(920000026, 1, null) == 0);

            //from skatterberakning2006.skatteberakning
            Stiftelse_Ranta.IsEnabled = 
                (WinSkattMain.Instance.AnyForm.GetField(939005112, 1, null) == 1) ? false : true;
            // The ideal-association box is restored from 920000033. On a new form that field was
            // itself set from this check box, so the state carries through.
            Stiftelse_IdeelForening.IsChecked = 
                (WinSkattMain.Instance.AnyForm.GetField(920000033, 1, null) == 1);

            //StiftelseChooseBilaga
            string chosenBilaga = WinSkattMain.Instance.AnyForm.GetXField(920010003, 1, null);
            // The loop looks for the combo-box item whose content text equals the stored
            // attachment text exactly, including case.
            bool found = false;
            // Every item is assumed to be a ComboBoxItem; the cast fails for any other item type.
            for (int j = 0; j < this.StiftelseChooseBilaga.Items.Count; j++)
            {
                // Content.ToString() gives the item's text for string content, so the stored text
                // must match it character for character.
                if (chosenBilaga == ((System.Windows.Controls.ComboBoxItem)StiftelseChooseBilaga.Items[j]).Content.ToString())
                {
                    this.StiftelseChooseBilaga.SelectedIndex = j;
                    found = true;
                    break;
                }
            }

            // If no item matched, the first item is chosen. For an empty list the selection is
            // left as it is.
            if (!found)
            {
                //last year was not found (for example 2013), fallback to first taxyear (=>2013)
                if (StiftelseChooseBilaga.Items.Count > 0)
                {
                    // Index 0 is used as the fallback; the stored 920010003 text is not changed
                    // here.
                    this.StiftelseChooseBilaga.SelectedIndex = 0;
                }
            }

            //Kopiera all data i OVERSKJUTANDE-form till Inkomstskatt-form

            //Form 939005140 ska ej kopieras
            WinSkattMain.Instance.AnyForm.SetField(939000001, 
                WinSkattMain.Instance.AnyForm.GetField(920000047, 1, null));
            // From here on, the 920 values, now holding the calculation's results, are copied back
            // into the 939 fields they were pulled from. A later call with aChoice other than 2
            // therefore reads the same figures again.
            WinSkattMain.Instance.AnyForm.SetField(939000007, 
                WinSkattMain.Instance.AnyForm.GetField(920000001, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000015, 
                WinSkattMain.Instance.AnyForm.GetField(920000002, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000017, 
                WinSkattMain.Instance.AnyForm.GetField(920000003, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000018, 
                WinSkattMain.Instance.AnyForm.GetField(920000009, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000019, 
                WinSkattMain.Instance.AnyForm.GetField(920000010, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000034, 
                WinSkattMain.Instance.AnyForm.GetField(920000020, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000002, 
                WinSkattMain.Instance.AnyForm.GetField(920000040, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000009, 
                WinSkattMain.Instance.AnyForm.GetField(920000041, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000003, 
                WinSkattMain.Instance.AnyForm.GetField(920000042, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000014, 
                WinSkattMain.Instance.AnyForm.GetField(920000049, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000004, 
                WinSkattMain.Instance.AnyForm.GetField(920000043, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000005, 
                WinSkattMain.Instance.AnyForm.GetField(920000044, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000016, 
                WinSkattMain.Instance.AnyForm.GetField(920000045, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000006, 
                WinSkattMain.Instance.AnyForm.GetField(920000046, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000001, 
                WinSkattMain.Instance.AnyForm.GetField(920000047, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939000012, 
                WinSkattMain.Instance.AnyForm.GetField(920000048, 1, null));
            // The auto-calculate flag goes back into 939005112. The Ranta enable state above read
            // that field before this write, so it used the value present at entry or set when 939
            // was created. 939005111 is not updated here.
            WinSkattMain.Instance.AnyForm.SetField(939005112, 
                WinSkattMain.Instance.AnyForm.GetField(920000099, 1, null));
            // Date-like interest values are copied as text through GetXField; the numeric ones
            // through GetField.
            WinSkattMain.Instance.AnyForm.SetField(939005001, 
                WinSkattMain.Instance.AnyForm.GetXField(920000110, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005002, 
                WinSkattMain.Instance.AnyForm.GetField(920000096, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005003, 
                WinSkattMain.Instance.AnyForm.GetXField(920000111, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005004, 
                WinSkattMain.Instance.AnyForm.GetField(920000097, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005005, 
                WinSkattMain.Instance.AnyForm.GetXField(920000112, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005006, 
                WinSkattMain.Instance.AnyForm.GetXField(920000113, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939005007, 
                WinSkattMain.Instance.AnyForm.GetField(920000098, 1, null));

            // The same debit-list type test as in the pull step picks the matching 939 layout, so
            // each value returns to the cell it came from.
            if (typeOfdebitering == DebiteringsForteckning.Debitering2012)
            {
                // In this layout, 920000114 to 920000130 go to 939010020 and 939010022 to
                // 939010037, while 920000131 goes to 939010021. This mirrors the pull mapping.
                WinSkattMain.Instance.AnyForm.SetField(939010020, WinSkattMain.Instance.AnyForm.GetField(920000114, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010022, WinSkattMain.Instance.AnyForm.GetField(920000115, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010023, WinSkattMain.Instance.AnyForm.GetField(920000116, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010024, WinSkattMain.Instance.AnyForm.GetField(920000117, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010025, WinSkattMain.Instance.AnyForm.GetField(920000118, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010026, WinSkattMain.Instance.AnyForm.GetField(920000119, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010027, WinSkattMain.Instance.AnyForm.GetField(920000120, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010028, WinSkattMain.Instance.AnyForm.GetField(920000121, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010029, WinSkattMain.Instance.AnyForm.GetField(920000122, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010030, WinSkattMain.Instance.AnyForm.GetField(920000123, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010031, WinSkattMain.Instance.AnyForm.GetField(920000124, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010032, WinSkattMain.Instance.AnyForm.GetField(920000125, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010033, WinSkattMain.Instance.AnyForm.GetField(920000126, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010034, WinSkattMain.Instance.AnyForm.GetField(920000127, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010035, WinSkattMain.Instance.AnyForm.GetField(920000128, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010036, WinSkattMain.Instance.AnyForm.GetField(920000129, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010037, WinSkattMain.Instance.AnyForm.GetField(920000130, 1, null));
                // 939010021 receives 920000131, the last foreign-tax field, matching the
                // out-of-order read in the pull step.
                WinSkattMain.Instance.AnyForm.SetField(939010021, WinSkattMain.Instance.AnyForm.GetField(920000131, 1, null));
            }
            else
            {
                // In the other layout, 920000114 to 920000131 go to 939010001 to 939010018 in
                // order.
                WinSkattMain.Instance.AnyForm.SetField(939010001, WinSkattMain.Instance.AnyForm.GetField(920000114, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010002, WinSkattMain.Instance.AnyForm.GetField(920000115, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010003, WinSkattMain.Instance.AnyForm.GetField(920000116, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010004, WinSkattMain.Instance.AnyForm.GetField(920000117, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010005, WinSkattMain.Instance.AnyForm.GetField(920000118, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010006, WinSkattMain.Instance.AnyForm.GetField(920000119, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010007, WinSkattMain.Instance.AnyForm.GetField(920000120, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010008, WinSkattMain.Instance.AnyForm.GetField(920000121, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010009, WinSkattMain.Instance.AnyForm.GetField(920000122, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010010, WinSkattMain.Instance.AnyForm.GetField(920000123, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010011, WinSkattMain.Instance.AnyForm.GetField(920000124, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010012, WinSkattMain.Instance.AnyForm.GetField(920000125, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010013, WinSkattMain.Instance.AnyForm.GetField(920000126, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010014, WinSkattMain.Instance.AnyForm.GetField(920000127, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010015, WinSkattMain.Instance.AnyForm.GetField(920000128, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010016, WinSkattMain.Instance.AnyForm.GetField(920000129, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010017, WinSkattMain.Instance.AnyForm.GetField(920000130, 1, null));
                WinSkattMain.Instance.AnyForm.SetField(939010018, WinSkattMain.Instance.AnyForm.GetField(920000131, 1, null));
            }


            // These three copies mirror the payment and balance pulls, so 939015022, 939015023 and
            // 939015028 keep the values used in this run.
            WinSkattMain.Instance.AnyForm.SetField(939015022, 
                WinSkattMain.Instance.AnyForm.GetField(920000016, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939015023, 
                WinSkattMain.Instance.AnyForm.GetField(920000017, 1, null));
            WinSkattMain.Instance.AnyForm.SetField(939015028, 
                WinSkattMain.Instance.AnyForm.GetField(920010050, 1, null));

            // As in the pull step, 939020014 is left untouched under Debitering2012.
            if (typeOfdebitering != DebiteringsForteckning.Debitering2012)
            {
                WinSkattMain.Instance.AnyForm.SetField(939020014, WinSkattMain.Instance.AnyForm.GetField(920000015, 1, null));
            }

            // The attachment text is read again here, after the combo-box sync, which does not
            // change field 920010003.
            var aktuellTaxerad = WinSkattMain.Instance.AnyForm.GetXField(920010003, 1, null);
            // The refresh runs only when an active form exists, its number is 846, and the stored
            // attachment text does not contain "INK3", compared case-sensitively.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 846 && !aktuellTaxerad.Contains("INK3"))
            {
                // PreProcessForm runs before UpdateCtrls, so the controls are redrawn from the
                // already processed form data.
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }
    }
}
