/*
 * Computes the foundation tax summary by moving values between two numbered forms held by
 * WinSkattMain.Instance.AnyForm. It runs a Stiftelse_New calculation and shows the results in the
 * window's controls. The steps run in a fixed order. First it makes sure forms 925 and 941 exist
 * and, depending on aChoice, pulls input values from form 941 into form 925. It then loads form
 * 925 into a Stiftelse_Indata_New object, calls Compute, and writes the inputs and the
 * Stiftelse_Utdata_New results back into form 925. Finally it refreshes the controls and mirrors
 * the form 925 inputs back into form 941, and an active form numbered 846 is reprocessed so it
 * sees the new values.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreFileSerializer;
using CoreFormModel;
using CoreTableModel;
using CoreMainForm;
using CoreCommonTypes;
using CoreSharedResources;
using CoreUtilities;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window
    {        
        /// <summary>
        /// Runs one full pass of the summary. aChoice is handed unchanged to the calculator's
        /// choice member. Inside this method its only other effect is that the value 2 skips the
        /// import from form 941, so the calculation uses whatever form 925 already holds. Any other
        /// value refreshes form 925 from form 941 first.
        /// </summary>
        private void StiftelseNYSummering(long aChoice)
        {
            // A fresh input and output pair is built on every call and bound to the calculator
            // through its constructor. Nothing carries over between calls except what is stored in
            // the forms, and the new input object's initial constants are what get written into
            // 925010052 to 925010055 below.
            Stiftelse_Indata_New  indata = new Stiftelse_Indata_New();
            Stiftelse_Utdata_New utdata = new Stiftelse_Utdata_New();
            Stiftelse_New  bsk = new Stiftelse_New(indata, utdata);
            
            // recommendedFromActiveForm holds the text of field 925010003 and is read twice: once
            // to pick the combo box item and once, after the copy-back to form 941, for the form
            // 846 check. changed records whether the combo box search found a match.
            string recommendedFromActiveForm;
            bool changed;
            int i;
            // Digits and SkatteaarInt serve only the check that chooses the value stored in
            // 925010052.
            string Digits;

            int SkatteaarInt;

            // First use only: form 925 is created and given starting values. Flag 925010002 starts
            // at 0, which forces the form 941 setup block below to run on this same call.
            // 925000026 starts at 1, which the radio buttons at the end read as manual mode.
            if (!WinSkattMain.Instance.AnyForm.FormExist(925, 1))
            {
                WinSkattMain.Instance.CreateForm(925, 1);
                // Of these zeros, 925000001, 925000002, 925000003, 925000020 and 925000015 are
                // overwritten by the import below unless aChoice is 2. 925000012 is not part of
                // the import and keeps its 0 until something else changes it.
                WinSkattMain.Instance.AnyForm.SetField(925010002, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000002, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000003, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000012, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000020, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000001, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000015, 0);
                // IsChecked is a nullable bool and only true gives 1, so an unchecked or
                // indeterminate check box stores 0.
                WinSkattMain.Instance.AnyForm.SetField(925000033, Stiftelse_IdeelForeningNY.IsChecked == true ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(925000026, 1);

                // The recommendation text in 925010003 is seeded only when the attachment combo
                // box already has a selection. Otherwise the field stays unset here, and the combo
                // box falls back to its first item near the end of the method.
                if (StiftelseNYChooseBilaga.SelectedItem != null)
                {
                    WinSkattMain.Instance.AnyForm.SetField(925010003, SetRecommendedFromActiveForm());
                }
            }

            // These four constants are overwritten on every call with the defaults of the newly
            // built input object, so any value previously stored in these fields is replaced. They
            // are read back into indata after the check on field 925000021, which can still
            // replace 925010052.
            WinSkattMain.Instance.AnyForm.SetField(925010052, indata.BOLAGSSKATT_PROCENT);
            WinSkattMain.Instance.AnyForm.SetField(925010053, indata.FORMOGENHETS_PROCENT_STIFTELSE);
            WinSkattMain.Instance.AnyForm.SetField(925010054, indata.BRYTPUNKT_FORMOGENHET_STIFTELSE);
            WinSkattMain.Instance.AnyForm.SetField(925010055, indata.GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE);

            // Form 941 is set up when it does not exist or when flag 925010002 is 0, as it is
            // right after form 925 is first created. Setting the flag to 1 makes later calls skip
            // this block while the flag stays 1.
            if (!WinSkattMain.Instance.AnyForm.FormExist(941, 1) || WinSkattMain.Instance.AnyForm.GetField(925010002, 1, null) == 0)
            {
                // CreateForm is reached even when form 941 already exists, whenever the flag is 0.
                WinSkattMain.Instance.CreateForm(941, 1);
                WinSkattMain.Instance.AnyForm.SetField(925010002, 1);
                // The two fields are set as opposites from 925000099. A value of 0 there gives
                // 941005111 = 1 and 941005112 = 0, and any other value gives 0 and 1.
                WinSkattMain.Instance.AnyForm.SetField(941005111, WinSkattMain.Instance.AnyForm.GetField(925000099, 1, null) == 0 ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(941005112, WinSkattMain.Instance.AnyForm.GetField(925000099, 1, null) == 0 ? 0 : 1);
            }

            // Import from form 941 into form 925 for every choice except 2. Fields 925000004 to
            // 925000008 are cleared rather than copied, and the copy-back at the end does not
            // write them into form 941.
            if (aChoice != 2)
            {
                // Each pair copies a form 941 value read with GetField(id, 1) into a different
                // form 925 id. The pairing here must match the copy-back block after the display
                // update pair for pair, or values drift between the forms on each pass.
                WinSkattMain.Instance.AnyForm.SetField(925000001, WinSkattMain.Instance.AnyForm.GetField(941000007, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000005, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000006, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000007, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000002, WinSkattMain.Instance.AnyForm.GetField(941000015, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000003, WinSkattMain.Instance.AnyForm.GetField(941000017, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000009, WinSkattMain.Instance.AnyForm.GetField(941000018, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000010, WinSkattMain.Instance.AnyForm.GetField(941000019, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000008, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000020, WinSkattMain.Instance.AnyForm.GetField(941000034, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000004, 0);
                WinSkattMain.Instance.AnyForm.SetField(925000040, WinSkattMain.Instance.AnyForm.GetField(941000002, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000041, WinSkattMain.Instance.AnyForm.GetField(941000009, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000042, WinSkattMain.Instance.AnyForm.GetField(941000003, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000049, WinSkattMain.Instance.AnyForm.GetField(941000014, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000043, WinSkattMain.Instance.AnyForm.GetField(941000004, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000044, WinSkattMain.Instance.AnyForm.GetField(941000005, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000045, WinSkattMain.Instance.AnyForm.GetField(941000016, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000046, WinSkattMain.Instance.AnyForm.GetField(941000006, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000047, WinSkattMain.Instance.AnyForm.GetField(941000001, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000048, WinSkattMain.Instance.AnyForm.GetField(941000012, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000096, WinSkattMain.Instance.AnyForm.GetField(941005002, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000097, WinSkattMain.Instance.AnyForm.GetField(941005004, 1));
                // Only an exact 1 in 941005112 gives 1, and any other value gives 0. After an
                // import the auto-calculate flag in 925000099 is therefore always 0 or 1.
                WinSkattMain.Instance.AnyForm.SetField(925000099, WinSkattMain.Instance.AnyForm.GetField(941005112, 1) == 1 ? 1 : 0);
                WinSkattMain.Instance.AnyForm.SetField(925000098, WinSkattMain.Instance.AnyForm.GetField(941005007, 1));
                // These four fields are moved with GetXField, as are the four date members read
                // into indata later. The copy-back uses GetXField for the same fields, so these
                // values go through the same accessor in both directions.
                WinSkattMain.Instance.AnyForm.SetField(925000110, WinSkattMain.Instance.AnyForm.GetXField(941005001, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000111, WinSkattMain.Instance.AnyForm.GetXField(941005003, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000112, WinSkattMain.Instance.AnyForm.GetXField(941005005, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000113, WinSkattMain.Instance.AnyForm.GetXField(941005006, 1));

                // typeOfdebitering picks which block of form 941 feeds 925000114 to 925000131.
                // With Debitering2013, 925000114 comes from 941010020, 925000131 from 941010021,
                // and 925000115 to 925000130 from 941010022 to 941010037 in order. The copy-back
                // uses the same mapping in reverse, so a change here must be mirrored there.
                if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
                {
                    WinSkattMain.Instance.AnyForm.SetField(925000114, WinSkattMain.Instance.AnyForm.GetField(941010020, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000115, WinSkattMain.Instance.AnyForm.GetField(941010022, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000116, WinSkattMain.Instance.AnyForm.GetField(941010023, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000117, WinSkattMain.Instance.AnyForm.GetField(941010024, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000118, WinSkattMain.Instance.AnyForm.GetField(941010025, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000119, WinSkattMain.Instance.AnyForm.GetField(941010026, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000120, WinSkattMain.Instance.AnyForm.GetField(941010027, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000121, WinSkattMain.Instance.AnyForm.GetField(941010028, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000122, WinSkattMain.Instance.AnyForm.GetField(941010029, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000123, WinSkattMain.Instance.AnyForm.GetField(941010030, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000124, WinSkattMain.Instance.AnyForm.GetField(941010031, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000125, WinSkattMain.Instance.AnyForm.GetField(941010032, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000126, WinSkattMain.Instance.AnyForm.GetField(941010033, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000127, WinSkattMain.Instance.AnyForm.GetField(941010034, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000128, WinSkattMain.Instance.AnyForm.GetField(941010035, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000129, WinSkattMain.Instance.AnyForm.GetField(941010036, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000130, WinSkattMain.Instance.AnyForm.GetField(941010037, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000131, WinSkattMain.Instance.AnyForm.GetField(941010021, 1));
                }
                else
                {
                    // Default layout: 941010001 to 941010018 feed 925000114 to 925000131 in the
                    // same order. For example, 941010001 goes to 925000114 and 941010018 goes to
                    // 925000131.
                    WinSkattMain.Instance.AnyForm.SetField(925000114, WinSkattMain.Instance.AnyForm.GetField(941010001, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000115, WinSkattMain.Instance.AnyForm.GetField(941010002, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000116, WinSkattMain.Instance.AnyForm.GetField(941010003, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000117, WinSkattMain.Instance.AnyForm.GetField(941010004, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000118, WinSkattMain.Instance.AnyForm.GetField(941010005, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000119, WinSkattMain.Instance.AnyForm.GetField(941010006, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000120, WinSkattMain.Instance.AnyForm.GetField(941010007, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000121, WinSkattMain.Instance.AnyForm.GetField(941010008, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000122, WinSkattMain.Instance.AnyForm.GetField(941010009, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000123, WinSkattMain.Instance.AnyForm.GetField(941010010, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000124, WinSkattMain.Instance.AnyForm.GetField(941010011, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000125, WinSkattMain.Instance.AnyForm.GetField(941010012, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000126, WinSkattMain.Instance.AnyForm.GetField(941010013, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000127, WinSkattMain.Instance.AnyForm.GetField(941010014, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000128, WinSkattMain.Instance.AnyForm.GetField(941010015, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000129, WinSkattMain.Instance.AnyForm.GetField(941010016, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000130, WinSkattMain.Instance.AnyForm.GetField(941010017, 1));
                    WinSkattMain.Instance.AnyForm.SetField(925000131, WinSkattMain.Instance.AnyForm.GetField(941010018, 1));
                }
                // These four fields sit outside the two blocks and are copied whatever the
                // debiting type. They are mirrored back unchanged at the end.
                WinSkattMain.Instance.AnyForm.SetField(925000016, WinSkattMain.Instance.AnyForm.GetField(941015022, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000017, WinSkattMain.Instance.AnyForm.GetField(941015023, 1));
                WinSkattMain.Instance.AnyForm.SetField(925010050, WinSkattMain.Instance.AnyForm.GetField(941015028, 1));
                WinSkattMain.Instance.AnyForm.SetField(925000015, WinSkattMain.Instance.AnyForm.GetField(941020014, 1));
            }

            // From here on, form 925 is the only source for the calculator input, whichever import
            // path was taken.
            indata.UnderlagBolagsSkatt = WinSkattMain.Instance.AnyForm.GetField(925000001, 1);
            indata.UnderlagAvkastningsSkatt270 = WinSkattMain.Instance.AnyForm.GetField(925000002, 1);
            indata.UnderlagAvkastningsSkatt150 = WinSkattMain.Instance.AnyForm.GetField(925000003, 1);

            // These four members, and the four industri to lokaler members below, are always zero
            // on this path. Form 925 values 925000040 to 925000049 feed the Avgift, tomt and Ny
            // members instead.
            indata.smahusHalvSkatt = 0.0;
            indata.hyreshusHalvSkatt = 0.0;
            indata.hyreshusFullSkatt = 0.0;
            indata.smahusFullSkatt = 0.0;

            // 925000009 and 925000010 come from 941000018 and 941000019 on import and feed UBmoms
            // and IBmoms.
            indata.UBmoms = WinSkattMain.Instance.AnyForm.GetField(925000009, 1);
            indata.IBmoms = WinSkattMain.Instance.AnyForm.GetField(925000010, 1);
            indata.UnderlagPensionskostnader1789 = WinSkattMain.Instance.AnyForm.GetField(925000012, 1);

            // Text fields are read with GetXField. namn and pNr come straight from form 925 and
            // are not filled from form 941 anywhere in this method.
            indata.namn = WinSkattMain.Instance.AnyForm.GetXField(925000013, 1);
            indata.pNr = WinSkattMain.Instance.AnyForm.GetXField(925000014, 1);
            // PreliminarSkatt is read from 925000015. The Skatteavdrag box later shows this same
            // input field, not a computed result.
            indata.PreliminarSkatt = WinSkattMain.Instance.AnyForm.GetField(925000015, 1);

            // 925000018 and 925000019 are not part of the import from form 941. 925000019 is
            // written back after Compute from indata.kiRanta, so its value carries over from the
            // previous pass.
            indata.betaltSenastFeb10 = WinSkattMain.Instance.AnyForm.GetField(925000016, 1);
            indata.betaltSenastMaj03 = WinSkattMain.Instance.AnyForm.GetField(925000017, 1);
            indata.betaltSenastJun30 = WinSkattMain.Instance.AnyForm.GetField(925000018, 1);
            indata.kiRanta = WinSkattMain.Instance.AnyForm.GetField(925000019, 1);
            indata.UnderlagPensionskostnader2426 = WinSkattMain.Instance.AnyForm.GetField(925000020, 1);

            indata.industri = 0.0;
            indata.vindkraftverk = 0.0;
            indata.vattenkraft = 0.0;
            indata.lokaler = 0.0;

            // The Avgift and tomt members read the values that the import takes from 941000002,
            // 941000009, 941000003, 941000014, 941000004 and 941000005, in that order.
            indata.smahusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(925000040, 1);
            indata.smahusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(925000041, 1);
            indata.tomtSmahusHusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(925000042, 1);
            indata.tomtHyreshusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(925000049, 1);
            indata.hyreshusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(925000043, 1);
            indata.hyreshusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(925000044, 1);

            // The Ny members take 925000045 to 925000048, which the import fills from 941000016,
            // 941000006, 941000001 and 941000012.
            indata.lokalerNy = WinSkattMain.Instance.AnyForm.GetField(925000045, 1);
            indata.industriNy = WinSkattMain.Instance.AnyForm.GetField(925000046, 1);
            indata.vattenkraftNy = WinSkattMain.Instance.AnyForm.GetField(925000047, 1);
            indata.vindkraftverkNy = WinSkattMain.Instance.AnyForm.GetField(925000048, 1);

            // Numeric flags become booleans by an exact comparison with 1, so 0 or any other value
            // gives false.
            indata.manuelTransfer = WinSkattMain.Instance.AnyForm.GetField(925000026, 1) == 1 ? true : false;

            // forseningsAvgift comes from 925000031, which this method neither imports nor writes.
            // The Forseningsavgift box shows the same field unchanged.
            indata.forseningsAvgift = WinSkattMain.Instance.AnyForm.GetField(925000031, 1);

            // 925000033 copies the IdeelForening check box only when form 925 is created. On every
            // later pass the check box is set from this field at the end, not the other way round.
            indata.StiftelseAllman = WinSkattMain.Instance.AnyForm.GetField(925000033, 1) == 1 ? true : false;
            indata.kiRantaBasRanta = WinSkattMain.Instance.AnyForm.GetField(925000096, 1);
            indata.kiRantaBasRantaAndrat = WinSkattMain.Instance.AnyForm.GetField(925000097, 1);
            indata.kiRantaBeraknad = WinSkattMain.Instance.AnyForm.GetField(925000098, 1);
            // With an import this flag comes from the normalised copy of 941005112. With aChoice 2
            // it is whatever form 925 last stored, which the write-back after Compute keeps at 1
            // or 0.
            indata.kiRantaAutoCalculate = WinSkattMain.Instance.AnyForm.GetField(925000099, 1) == 1 ? true : false;
            indata.kiRantaBasRantaDatum = WinSkattMain.Instance.AnyForm.GetXField(925000110, 1);
            indata.kiRantaBasRantaDatumAndrat = WinSkattMain.Instance.AnyForm.GetXField(925000111, 1);
            indata.kiRantaBeslutsDatum = WinSkattMain.Instance.AnyForm.GetXField(925000112, 1);
            indata.kiRantaBetalningDatum = WinSkattMain.Instance.AnyForm.GetXField(925000113, 1);

            // The foreign tax block 925000114 to 925000131 goes into indata in order, and is
            // written back after Compute in the same order.
            indata.UtlSummaSkatt = WinSkattMain.Instance.AnyForm.GetField(925000114, 1);
            indata.UtlStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(925000115, 1);
            indata.UtlAvkastskatt = WinSkattMain.Instance.AnyForm.GetField(925000116, 1);
            indata.UtlSummaStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(925000117, 1);
            indata.UtlInkomst = WinSkattMain.Instance.AnyForm.GetField(925000118, 1);
            indata.UtlTotInkomstForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(925000119, 1);
            indata.UtlSummaSparrbelopp = WinSkattMain.Instance.AnyForm.GetField(925000120, 1);
            indata.UtlSkattAltSparrBelopp = WinSkattMain.Instance.AnyForm.GetField(925000121, 1);
            indata.UtlSvenskSkattForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(925000122, 1);
            indata.UtlSvenskSkattEfterAvdrag = WinSkattMain.Instance.AnyForm.GetField(925000123, 1);
            indata.UtlAvgarSkatteminskning = WinSkattMain.Instance.AnyForm.GetField(925000124, 1);
            indata.UtlAterstar = WinSkattMain.Instance.AnyForm.GetField(925000125, 1);
            indata.UtlSkatt = WinSkattMain.Instance.AnyForm.GetField(925000126, 1);
            indata.UtlSkattCarryForward = WinSkattMain.Instance.AnyForm.GetField(925000127, 1);
            indata.UtlSkattInkomstAr = WinSkattMain.Instance.AnyForm.GetField(925000128, 1);
            indata.UtlSkatteMinskningCarryForward = WinSkattMain.Instance.AnyForm.GetField(925000129, 1);
            indata.UtlSvenskSkattEfterAvrakning = WinSkattMain.Instance.AnyForm.GetField(925000130, 1);
            indata.UtlManuellInmatning = WinSkattMain.Instance.AnyForm.GetField(925000131, 1);

            // Chooses the value stored in 925010052 from the first four characters of the text
            // that FormatString.DoubleToString gives for field 925000021. If that text were
            // "20140101", Digits becomes "2014", which parses to 2014, is at least 2013, and
            // selects 0.22. "20120101" would give 2012 and select 0.263.
            Digits = FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(925000021, 1));

            // Text of four characters or fewer skips the check entirely and keeps the default
            // written into 925010052 earlier in this call.
            if (Digits.Length > 4)
            {
                Digits = Digits.Substring(0, 4);
                // long.Parse("2013") is the constant 2013, compared against the parsed int. If the
                // four characters do not parse as an integer, 0.263 is chosen.
                if (int.TryParse(Digits, out SkatteaarInt) && SkatteaarInt >= long.Parse("2013"))
                    WinSkattMain.Instance.AnyForm.SetField(925010052, 0.22);
                else
                    WinSkattMain.Instance.AnyForm.SetField(925010052, 0.263);
            }

            // These are read after the check so indata sees any replaced value of 925010052. The
            // other three hold the defaults written earlier in this call.
            indata.BOLAGSSKATT_PROCENT = WinSkattMain.Instance.AnyForm.GetField(925010052, 1);
            indata.FORMOGENHETS_PROCENT_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(925010053, 1);
            indata.BRYTPUNKT_FORMOGENHET_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(925010054, 1);
            indata.GRUNDAVDRAG_ALLMANNYTTIG_STIFTELSE = WinSkattMain.Instance.AnyForm.GetField(925010055, 1);
            // saldoPaSkattekonto comes from 925010050, which an import fills from 941015028.
            indata.saldoPaSkattekonto = WinSkattMain.Instance.AnyForm.GetField(925010050, 1);



            // The choice has to be set before Compute runs. The indata members are written back
            // below so that whatever Compute leaves in them, not only in utdata, is persisted in
            // form 925.
            bsk.choice = aChoice;
            bsk.Compute();

            // Stores the interest inputs and the foreign tax block back into form 925. The date
            // members go back through SetField as the text values that GetXField returned.
            WinSkattMain.Instance.AnyForm.SetField(925000019, indata.kiRanta);
            WinSkattMain.Instance.AnyForm.SetField(925000096, indata.kiRantaBasRanta);
            WinSkattMain.Instance.AnyForm.SetField(925000097, indata.kiRantaBasRantaAndrat);
            WinSkattMain.Instance.AnyForm.SetField(925000098, indata.kiRantaBeraknad);
            WinSkattMain.Instance.AnyForm.SetField(925000099, indata.kiRantaAutoCalculate ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925000110, indata.kiRantaBasRantaDatum);
            WinSkattMain.Instance.AnyForm.SetField(925000111, indata.kiRantaBasRantaDatumAndrat);
            WinSkattMain.Instance.AnyForm.SetField(925000112, indata.kiRantaBeslutsDatum);
            WinSkattMain.Instance.AnyForm.SetField(925000113, indata.kiRantaBetalningDatum);

            WinSkattMain.Instance.AnyForm.SetField(925000114, indata.UtlSummaSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925000115, indata.UtlStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925000116, indata.UtlAvkastskatt);
            WinSkattMain.Instance.AnyForm.SetField(925000117, indata.UtlSummaStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925000118, indata.UtlInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925000119, indata.UtlTotInkomstForeAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(925000120, indata.UtlSummaSparrbelopp);
            WinSkattMain.Instance.AnyForm.SetField(925000121, indata.UtlSkattAltSparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(925000122, indata.UtlSvenskSkattForeAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(925000123, indata.UtlSvenskSkattEfterAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(925000124, indata.UtlAvgarSkatteminskning);
            WinSkattMain.Instance.AnyForm.SetField(925000125, indata.UtlAterstar);
            WinSkattMain.Instance.AnyForm.SetField(925000126, indata.UtlSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925000127, indata.UtlSkattCarryForward);
            WinSkattMain.Instance.AnyForm.SetField(925000128, indata.UtlSkattInkomstAr);
            WinSkattMain.Instance.AnyForm.SetField(925000129, indata.UtlSkatteMinskningCarryForward);
            WinSkattMain.Instance.AnyForm.SetField(925000130, indata.UtlSvenskSkattEfterAvrakning);
            WinSkattMain.Instance.AnyForm.SetField(925000131, indata.UtlManuellInmatning);

            // Results from utdata are stored in the 925005xxx range. The controls further down
            // read these fields back rather than using utdata directly, so any result meant for
            // the screen must first be stored here.
            WinSkattMain.Instance.AnyForm.SetField(925005001, utdata.InkomstKap);
            WinSkattMain.Instance.AnyForm.SetField(925005002, utdata.SkattepliktigInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005003, utdata.TaxeradInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005004, utdata.TaxeradForvarvsInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005005, utdata.UnderlagGd);
            WinSkattMain.Instance.AnyForm.SetField(925005006, utdata.GrundAvdragsTak);
            WinSkattMain.Instance.AnyForm.SetField(925005007, utdata.StatligSkattKap);
            WinSkattMain.Instance.AnyForm.SetField(925005008, utdata.statligInkomstSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005009, utdata.KommunalSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005010, utdata.FastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005011, utdata.avkastningsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005012, utdata.moms);
            WinSkattMain.Instance.AnyForm.SetField(925005013, utdata.expansionsmedelsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005014, utdata.allmanSjukforsakringsavgift);
            WinSkattMain.Instance.AnyForm.SetField(925005015, utdata.pensionsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005016, utdata.pensionsAvgift75Procent);
            WinSkattMain.Instance.AnyForm.SetField(925005017, utdata.summaSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005018, utdata.slutligSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005019, utdata.preliminarSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005020, utdata.overskottEllerKvarSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005021, utdata.overskottsRantaEllerKvarSkatteAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005022, utdata.attBetalaEllerAttAterfa);
            WinSkattMain.Instance.AnyForm.SetField(925005023, utdata.summaFyllnadsinbetalningar);
            // Boolean results are stored as 1 or 0. 925005024 and 925005026 are read back below to
            // choose the caption texts.
            WinSkattMain.Instance.AnyForm.SetField(925005024, utdata.kvarSkatt ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925005025, utdata.kvarSkattAvgift ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925005026, utdata.attBetala ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925005027, utdata.sparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(925005028, utdata.avdragNyckelperson);
            WinSkattMain.Instance.AnyForm.SetField(925005029, utdata.slutligKommskatt);
            WinSkattMain.Instance.AnyForm.SetField(925005036, utdata.sjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005037, utdata.arbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005038, utdata.arbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005039, utdata.loneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005040, utdata.egenAvgifter);
            WinSkattMain.Instance.AnyForm.SetField(925005041, utdata.loneSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005042, utdata.efterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005043, utdata.aldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005044, utdata.foraldraForsakringsAvgift);

            // 925005046 is reset to 0 on every pass, whatever it held before.
            WinSkattMain.Instance.AnyForm.SetField(925005045, utdata.egenAvgiftsProcentAndrat ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925005046, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005047, utdata.currentSjukforsakringsProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005048, utdata.currentArbetsSkadeProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005049, utdata.currentLoneAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005050, utdata.currentArbetsmarknadsAvgiftsProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005051, utdata.currentEfterlevandeAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005052, utdata.currentAldersAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005053, utdata.currentForaldraForsakringsAvgiftProcent);
            WinSkattMain.Instance.AnyForm.SetField(925005054, utdata.currentSjukforsakringsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005055, utdata.currentArbetsSkadeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005056, utdata.currentArbetsmarknadsAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005057, utdata.currentLoneAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005058, utdata.currentEfterlevandeAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005059, utdata.currentAldersAvgift);
            WinSkattMain.Instance.AnyForm.SetField(925005060, utdata.currentForaldraForsakringsAvgift);


            WinSkattMain.Instance.AnyForm.SetField(925005061, utdata.takReduktion);
            WinSkattMain.Instance.AnyForm.SetField(925005062, utdata.maxReduktion);
            WinSkattMain.Instance.AnyForm.SetField(925005063, utdata.skatteReduktion);
            WinSkattMain.Instance.AnyForm.SetField(925005064, utdata.kvatAttUtnytja);
            WinSkattMain.Instance.AnyForm.SetField(925005065, utdata.reduktionKapital);
            WinSkattMain.Instance.AnyForm.SetField(925005066, utdata.reduktionRiskKapital);
            WinSkattMain.Instance.AnyForm.SetField(925005068, utdata.reduktionFastighetsSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005069, utdata.reduktionForvarvsInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005070, utdata.reduktionPensionsAvgift);

            WinSkattMain.Instance.AnyForm.SetField(925005072, utdata.grundAvdrag);//grundavdrag
            WinSkattMain.Instance.AnyForm.SetField(925005073, utdata.sarskiltAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(925005074, utdata.nedsattPension);
            WinSkattMain.Instance.AnyForm.SetField(925005075, utdata.totaltSarskiltAvdrag);
            WinSkattMain.Instance.AnyForm.SetField(925005076, utdata.vanligtGrundAvdragAnvands ? 1 : 0);

            WinSkattMain.Instance.AnyForm.SetField(925005077, utdata.totalInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(925005078, utdata.antalFordelningsAr);
            WinSkattMain.Instance.AnyForm.SetField(925005079, utdata.viktadInkomstAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(925005080, utdata.beSkattningsbarInkomstEjAttFordela);
            WinSkattMain.Instance.AnyForm.SetField(925005081, utdata.genomsnittligInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005082, utdata.skattPaInkomstUtanAckInk);
            WinSkattMain.Instance.AnyForm.SetField(925005083, utdata.skattPerArPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(925005084, utdata.skattPaAckInk);
            WinSkattMain.Instance.AnyForm.SetField(925005085, utdata.skatteMinskningMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(925005086, utdata.sSkattMedAckInk);
            WinSkattMain.Instance.AnyForm.SetField(925005087, utdata.totalStatligSkattPaInkomst);
            WinSkattMain.Instance.AnyForm.SetField(925005088, utdata.ackInkAnvands ? 1 : 0);

            WinSkattMain.Instance.AnyForm.SetField(925005090, utdata.statligSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005091, utdata.kapSkattForeNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005092, utdata.summaSkattForeNedS);

            WinSkattMain.Instance.AnyForm.SetField(925005094, utdata.maxStatligNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005095, utdata.maxKapitalNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005096, utdata.summaMaxNedS);

            WinSkattMain.Instance.AnyForm.SetField(925005098, utdata.faktiskStatligNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005099, utdata.faktiskKapNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005100, utdata.summaFaktiskNedS);

            WinSkattMain.Instance.AnyForm.SetField(925005102, utdata.statligSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005103, utdata.kapSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005104, utdata.summaSkattEfterNedS);
            WinSkattMain.Instance.AnyForm.SetField(925005105, utdata.miskningSkattBegrRegel);
            WinSkattMain.Instance.AnyForm.SetField(925005106, utdata.begransningsRegelnAnvands ? 1 : 0);

            WinSkattMain.Instance.AnyForm.SetField(925005107, utdata.utlStFastSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005108, utdata.utlStInkSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005109, utdata.utlStKomSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005110, utdata.utlStKapSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005111, utdata.utlSparrBelopp);
            WinSkattMain.Instance.AnyForm.SetField(925005112, utdata.utlExempSkatt);
            WinSkattMain.Instance.AnyForm.SetField(925005113, utdata.utlSkattAnvands ? 1 : 0);
            WinSkattMain.Instance.AnyForm.SetField(925005114, utdata.kiRantaIsIntakt ? 1 : 0);

            WinSkattMain.Instance.AnyForm.SetField(925005117, utdata.summaTaxUnderlag);
            WinSkattMain.Instance.AnyForm.SetField(925005118, utdata.BolagsSkatt);

            // 925005119 to 925005131 are cleared on every pass, so no value stored there by other
            // code survives a recalculation.
            WinSkattMain.Instance.AnyForm.SetField(925005119, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005120, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005121, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005122, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005123, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005124, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005125, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005126, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005127, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005128, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005129, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005130, 0);
            WinSkattMain.Instance.AnyForm.SetField(925005131, 0);

            // The interest fields receive the same indata values already written after Compute,
            // this time in a different order. 925010051 then takes the total of supplementary
            // payments, which the Kompletteringbetalning box displays.
            WinSkattMain.Instance.AnyForm.SetField(925000112, indata.kiRantaBeslutsDatum);
            WinSkattMain.Instance.AnyForm.SetField(925000113, indata.kiRantaBetalningDatum);
            WinSkattMain.Instance.AnyForm.SetField(925000110, indata.kiRantaBasRantaDatum);
            WinSkattMain.Instance.AnyForm.SetField(925000096, indata.kiRantaBasRanta);
            WinSkattMain.Instance.AnyForm.SetField(925000097, indata.kiRantaBasRantaAndrat);
            WinSkattMain.Instance.AnyForm.SetField(925000098, indata.kiRantaBeraknad);
            WinSkattMain.Instance.AnyForm.SetField(925000019, indata.kiRanta);
            WinSkattMain.Instance.AnyForm.SetField(925010051, utdata.summaFyllnadsinbetalningar);
            // Display values are read back from the form fields just written and formatted with
            // WinSkattForm.FormatInput.
            Stiftelse_BolagsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005118, 1));
            Stiftelse_FastighetsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005010, 1));
            Stiftelse_AvkastningsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005011, 1));
            Stiftelse_LoneskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005041, 1));
            Stiftelse_MomsNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005012, 1));
            Stiftelse_Summa_skatterNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005018, 1));
            // The Skatteavdrag and Forseningsavgift boxes show the input fields 925000015 and
            // 925000031. The Kompletteringbetalning box shows 925010051, set just above.
            Stiftelse_SkatteavdragNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925000015, 1));
            Stiftelse_KompletteringbetalningNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925010051, 1));
            Stiftelse_ForseningsavgiftNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925000031, 1));
            Stiftelse_OverskjutandeskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005020, 1));
            // The interest box shows the absolute value of 925000019, so an amount of -150 appears
            // as 150.
            Stiftelse_RantaNY.Text = WinSkattForm.FormatInput(CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(925000019, 1)), true);
            Stiftelse_ATT_aterfa_betalaNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(925005022, 1), true);
            // The captions follow the stored result flags. 925005024 (utdata.kvarSkatt) selects
            // "Kvarskatt" over "Överskjutande skatt", and 925005026 (utdata.attBetala) selects
            // "Att betala" over "Att återfå".
            Overskjutande_KvarSkattSS.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(925005024, 1)) ? "Kvarskatt" : "Överskjutande skatt";
            AttFa_AttBetalaBlockSS.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(925005026, 1)) ? "Att betala" : "Att återfå";
            // The comment box is cleared and refilled with a single paragraph holding the text of
            // 925005140. Any formatting or extra paragraphs in the box are replaced on every pass.
            StiftelseNY_Kommentarer.Document.Blocks.Clear();
            StiftelseNY_Kommentarer.Document.Blocks.Add(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(
                         WinSkattMain.Instance.AnyForm.GetXField(925005140, 1))));
            // The print-option check box reflects 925005139, which this method reads but never
            // writes.
            StiftelseNY_Visa_pa_utskrift.IsChecked = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(925005139, 1));
            // 925000026 drives the manual/automatic radio pair. A 1 checks manual, a 0 checks
            // automatic, and any other value leaves both unchecked.
            Stiftelse_ManuelltNY.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(925000026, 1) == 1 ? true : false);
            Stiftelse_AutoNY.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(925000026, 1) == 0 ? true : false);
            // The interest box is disabled when form 941 holds 1 in 941005112. This reads the form
            // 941 value before the copy-back below writes 925000099 into it. With aChoice 2, a
            // changed 925000099 therefore only affects the box on the next pass.
            Stiftelse_RantaNY.IsEnabled = WinSkattMain.Instance.AnyForm.GetField(941005112, 1) == 1 ? false : true;
            Stiftelse_IdeelForeningNY.IsChecked = (WinSkattMain.Instance.AnyForm.GetField(925000033, 1) == 1 ? true : false);
            // The recommendation is read from the form again instead of reusing any earlier value,
            // so it reflects what is stored after this pass.
            recommendedFromActiveForm = WinSkattMain.Instance.AnyForm.GetXField(925010003, 1);
            changed = false;

            // Selects the first combo box item whose text equals the stored recommendation. Each
            // item must be a ComboBoxItem with non-null content, or the cast or the ToString call
            // throws.
            for (i = 0; i < StiftelseNYChooseBilaga.Items.Count; i++)
            {
                if (recommendedFromActiveForm == ((ComboBoxItem)StiftelseNYChooseBilaga.Items[i]).Content.ToString())
                {
                    StiftelseNYChooseBilaga.SelectedIndex = i;
                    changed = true;
                    break;
                }
            }
            // When no item matches, the first item is selected if the list is not empty. An empty
            // list leaves the selection untouched.
            if (!changed && StiftelseNYChooseBilaga.Items.Count > 0)
            {
                StiftelseNYChooseBilaga.SelectedIndex = 0;
            }

            // Copies the form 925 inputs back into form 941, the reverse of the import. This runs
            // for every aChoice, so with aChoice 2 the values in form 925 overwrite those in form
            // 941. Fields 925000004 to 925000008, cleared on import, have no counterpart here.
            WinSkattMain.Instance.AnyForm.SetField(941000007, WinSkattMain.Instance.AnyForm.GetField(925000001, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000015, WinSkattMain.Instance.AnyForm.GetField(925000002, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000017, WinSkattMain.Instance.AnyForm.GetField(925000003, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000018, WinSkattMain.Instance.AnyForm.GetField(925000009, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000019, WinSkattMain.Instance.AnyForm.GetField(925000010, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000034, WinSkattMain.Instance.AnyForm.GetField(925000020, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000002, WinSkattMain.Instance.AnyForm.GetField(925000040, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000009, WinSkattMain.Instance.AnyForm.GetField(925000041, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000003, WinSkattMain.Instance.AnyForm.GetField(925000042, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000014, WinSkattMain.Instance.AnyForm.GetField(925000049, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000004, WinSkattMain.Instance.AnyForm.GetField(925000043, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000005, WinSkattMain.Instance.AnyForm.GetField(925000044, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000016, WinSkattMain.Instance.AnyForm.GetField(925000045, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000006, WinSkattMain.Instance.AnyForm.GetField(925000046, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000001, WinSkattMain.Instance.AnyForm.GetField(925000047, 1));
            WinSkattMain.Instance.AnyForm.SetField(941000012, WinSkattMain.Instance.AnyForm.GetField(925000048, 1));
            // 941005112 receives 925000099 as written after Compute, always 1 or 0. Its partner
            // 941005111 is not updated in this method after form 941 is set up.
            WinSkattMain.Instance.AnyForm.SetField(941005112, WinSkattMain.Instance.AnyForm.GetField(925000099, 1));
            // The four date fields are read with GetXField, matching the accessor used on import.
            WinSkattMain.Instance.AnyForm.SetField(941005001, WinSkattMain.Instance.AnyForm.GetXField(925000110, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005002, WinSkattMain.Instance.AnyForm.GetField(925000096, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005003, WinSkattMain.Instance.AnyForm.GetXField(925000111, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005004, WinSkattMain.Instance.AnyForm.GetField(925000097, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005005, WinSkattMain.Instance.AnyForm.GetXField(925000112, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005006, WinSkattMain.Instance.AnyForm.GetXField(925000113, 1));
            WinSkattMain.Instance.AnyForm.SetField(941005007, WinSkattMain.Instance.AnyForm.GetField(925000098, 1));

            // Same block choice as the import, which keeps 925000114 to 925000131 paired with the
            // same form 941 fields in both directions. In the Debitering2013 layout this includes
            // 925000131 going to 941010021.
            if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
            {
                WinSkattMain.Instance.AnyForm.SetField(941010020, WinSkattMain.Instance.AnyForm.GetField(925000114, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010022, WinSkattMain.Instance.AnyForm.GetField(925000115, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010023, WinSkattMain.Instance.AnyForm.GetField(925000116, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010024, WinSkattMain.Instance.AnyForm.GetField(925000117, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010025, WinSkattMain.Instance.AnyForm.GetField(925000118, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010026, WinSkattMain.Instance.AnyForm.GetField(925000119, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010027, WinSkattMain.Instance.AnyForm.GetField(925000120, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010028, WinSkattMain.Instance.AnyForm.GetField(925000121, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010029, WinSkattMain.Instance.AnyForm.GetField(925000122, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010030, WinSkattMain.Instance.AnyForm.GetField(925000123, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010031, WinSkattMain.Instance.AnyForm.GetField(925000124, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010032, WinSkattMain.Instance.AnyForm.GetField(925000125, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010033, WinSkattMain.Instance.AnyForm.GetField(925000126, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010034, WinSkattMain.Instance.AnyForm.GetField(925000127, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010035, WinSkattMain.Instance.AnyForm.GetField(925000128, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010036, WinSkattMain.Instance.AnyForm.GetField(925000129, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010037, WinSkattMain.Instance.AnyForm.GetField(925000130, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010021, WinSkattMain.Instance.AnyForm.GetField(925000131, 1));
            }
            else
            {
                // Default layout in reverse: 925000114 to 925000131 go to 941010001 to 941010018
                // in order.
                WinSkattMain.Instance.AnyForm.SetField(941010001, WinSkattMain.Instance.AnyForm.GetField(925000114, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010002, WinSkattMain.Instance.AnyForm.GetField(925000115, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010003, WinSkattMain.Instance.AnyForm.GetField(925000116, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010004, WinSkattMain.Instance.AnyForm.GetField(925000117, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010005, WinSkattMain.Instance.AnyForm.GetField(925000118, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010006, WinSkattMain.Instance.AnyForm.GetField(925000119, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010007, WinSkattMain.Instance.AnyForm.GetField(925000120, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010008, WinSkattMain.Instance.AnyForm.GetField(925000121, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010009, WinSkattMain.Instance.AnyForm.GetField(925000122, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010010, WinSkattMain.Instance.AnyForm.GetField(925000123, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010011, WinSkattMain.Instance.AnyForm.GetField(925000124, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010012, WinSkattMain.Instance.AnyForm.GetField(925000125, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010013, WinSkattMain.Instance.AnyForm.GetField(925000126, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010014, WinSkattMain.Instance.AnyForm.GetField(925000127, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010015, WinSkattMain.Instance.AnyForm.GetField(925000128, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010016, WinSkattMain.Instance.AnyForm.GetField(925000129, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010017, WinSkattMain.Instance.AnyForm.GetField(925000130, 1));
                WinSkattMain.Instance.AnyForm.SetField(941010018, WinSkattMain.Instance.AnyForm.GetField(925000131, 1));
            }

            // The four stand-alone fields copied on import are mirrored back here.
            WinSkattMain.Instance.AnyForm.SetField(941015022, WinSkattMain.Instance.AnyForm.GetField(925000016, 1));
            WinSkattMain.Instance.AnyForm.SetField(941015023, WinSkattMain.Instance.AnyForm.GetField(925000017, 1));
            WinSkattMain.Instance.AnyForm.SetField(941015028, WinSkattMain.Instance.AnyForm.GetField(925010050, 1));
            WinSkattMain.Instance.AnyForm.SetField(941020014, WinSkattMain.Instance.AnyForm.GetField(925000015, 1));

            // Reprocesses the active form when it is number 846, so it reflects the values just
            // copied, unless the stored recommendation contains "INK3". A null active form is
            // skipped.
            recommendedFromActiveForm = WinSkattMain.Instance.AnyForm.GetXField(925010003, 1);
            // The active form must implement FormControlEvent or the cast throws. PreProcessForm
            // is called before UpdateCtrls, in that order.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 846 && !recommendedFromActiveForm.Contains("INK3"))
            {
                ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }

    }
}
