/*
 * Runs the summary tax calculation for the aktiebolag view by moving values between two forms held
 * by WinSkattMain.Instance.AnyForm (form 915 and form 937) and a pair of input and output objects.
 * It first creates form 915 with default fields if it is missing. It creates form 937 when that
 * form is missing or when field 915010002 is still 0, and then, unless aChoice is 2, copies a
 * fixed list of fields from form 937 into form 915. Form 915 is read into an
 * Aktiebolag_Indata_New, Aktiebolag_New.Compute runs, and the input and output objects are written
 * back into form 915. The window's text boxes, labels, radio buttons and attachment combo box are
 * then filled from form 915, the same field list is copied back into form 937, and an active form
 * 846 is refreshed when the stored attachment text does not contain "INK2".
 */
namespace SkatteberakningMain
{
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using CoreMainForm;
    using Microsoft.Win32;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using WinSkattMainClass;

    public partial class Skatteberakning : Window
    {
        /// <summary>
        /// Recalculates and redisplays the summary. When aChoice is 2 the copy from form 937 into
        /// form 915 is skipped, so the calculation uses whatever form 915 already holds. aChoice is
        /// also handed to the calculator unchanged as skatt.choice, so any other meaning it has
        /// lies in Compute. The method reads and writes WPF controls (text boxes, rich text box,
        /// combo box, radio buttons), so it has to run on the window's UI thread like any other WPF
        /// control access.
        /// </summary>
        private void AktiebolagNYSummering(long aChoice)
        {
            // The calculator is built over these two objects and Compute works on the same
            // instances. That is why every input is loaded into aData before Compute, and why
            // aData and aUtData are only read after Compute has returned.
            Aktiebolag_Indata_New aData = new Aktiebolag_Indata_New();
            Aktiebolag_Utdata_New aUtData = new Aktiebolag_Utdata_New();
            Aktiebolag_New skatt = new Aktiebolag_New(aData, aUtData);
            // Defaults are written only when form 915 is first created. An existing form 915 keeps
            // its values from earlier runs, which later steps rely on, for example the manual/auto
            // choice and the stored attachment text.
            if (!WinSkattMain.Instance.AnyForm.FormExist(915L, 1L))
            {
                WinSkattMain.Instance.CreateForm(915L, 1L);
                // Field 915010002 is set to 0 here and is set to 1 only after form 937 is created
                // below. A freshly created form 915 therefore forces the form 937 block to run
                // even if form 937 already exists. Trace: 915 missing, so 915010002 = 0; the check
                // below sees 0.0, creates 937 and sets 915010002 = 1; on the next call neither
                // block runs.
                WinSkattMain.Instance.AnyForm.SetField(915010002L, 0, 1L);
                // These fields start at 0 on a new form 915. Most are also targets of the copy
                // from form 937 below, so with aChoice other than 2 they are replaced before they
                // are read. 915000012 is not in that copy, so it stays 0 until something else
                // writes it.
                WinSkattMain.Instance.AnyForm.SetField(915000002L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000003L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000012L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000020L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000001L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000015L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915005118L, 0, 1L);
                // 915000099 starts at 0. The form 937 block below tests this field when it sets
                // 937005111 and 937005112, so on a fresh form the first flag becomes 1 and the
                // second 0.
                WinSkattMain.Instance.AnyForm.SetField(915000099L, 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(915010052L, aData.BOLAGSSKATT_PROCENT, 1L);
                // 915000026 = 1 makes aData.manuelTransfer true and checks the "manual" radio
                // button further down. A new form therefore starts in manual mode until something
                // else stores 0 here.
                WinSkattMain.Instance.AnyForm.SetField(915000026L, 1, 1L);
                // The recommended attachment text is stored in 915010003 only if the combo box
                // already has a selection when form 915 is created. Otherwise 915010003 is left as
                // CreateForm produced it, and the combo box selection step later falls back to the
                // first item if nothing matches.
                if (ABNYChooseBilaga.SelectedItem != null)
                {
                    WinSkattMain.Instance.AnyForm.SetField(915010003L, this.SetRecommendedFromActiveForm(), 1L);
                }
            }
            // Runs when form 937 does not exist or when 915010002 equals exactly 0.0. The marker
            // is read from form 915, so deleting only form 937 or resetting the marker both lead
            // to CreateForm(937L, 1L) being called again.
            if (!WinSkattMain.Instance.AnyForm.FormExist(937L, 1L) || (WinSkattMain.Instance.AnyForm.GetField(915010002L, 1L, null) == 0.0))
            {
                WinSkattMain.Instance.CreateForm(937L, 1L);
                // Marks that form 937 has been set up for this form 915, so later calls skip this
                // block while form 937 still exists.
                WinSkattMain.Instance.AnyForm.SetField(915010002L, 1, 1L);
                // 937005111 and 937005112 are derived from the same 915000099 value and are
                // opposites only when it is 0 or 1. Example: 0 gives 937005111 = 1 and 937005112 =
                // 0. 1 gives 0 and 1. Any other value gives 0 to both. 937005111 later decides
                // whether the interest text box is enabled.
                WinSkattMain.Instance.AnyForm.SetField(937005111L, WinSkattMain.Instance.AnyForm.GetField(915000099L, 1L, null) == 0.0 ? 1 : 0, 1L);
                WinSkattMain.Instance.AnyForm.SetField(937005112L, WinSkattMain.Instance.AnyForm.GetField(915000099L, 1L, null) == 1.0 ? 1 : 0, 1L);
            }
            // Pulls the current values from form 937 into form 915 before the calculation. Each
            // pair here is reversed by the copy back to form 937 near the end of the method, so a
            // field added to one list needs its partner in the other, or the two forms drift
            // apart.
            if (aChoice != 2L)
            {
                // The pairs do not follow the numeric order of either form. For example 915000001
                // takes 937000007 and 915000040 takes 937000002, so the mapping has to be read
                // pair by pair and not inferred from the numbers.
                WinSkattMain.Instance.AnyForm.SetField(915000001L, WinSkattMain.Instance.AnyForm.GetField(937000007L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000002L, WinSkattMain.Instance.AnyForm.GetField(937000015L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000003L, WinSkattMain.Instance.AnyForm.GetField(937000017L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000009L, WinSkattMain.Instance.AnyForm.GetField(937000018L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000010L, WinSkattMain.Instance.AnyForm.GetField(937000019L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000020L, WinSkattMain.Instance.AnyForm.GetField(937000034L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000040L, WinSkattMain.Instance.AnyForm.GetField(937000002L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000041L, WinSkattMain.Instance.AnyForm.GetField(937000009L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000042L, WinSkattMain.Instance.AnyForm.GetField(937000003L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000049L, WinSkattMain.Instance.AnyForm.GetField(937000014L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000043L, WinSkattMain.Instance.AnyForm.GetField(937000004L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000044L, WinSkattMain.Instance.AnyForm.GetField(937000005L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000045L, WinSkattMain.Instance.AnyForm.GetField(937000016L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000046L, WinSkattMain.Instance.AnyForm.GetField(937000006L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000047L, WinSkattMain.Instance.AnyForm.GetField(937000008L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000048L, WinSkattMain.Instance.AnyForm.GetField(937000012L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000096L, WinSkattMain.Instance.AnyForm.GetField(937005002L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000097L, WinSkattMain.Instance.AnyForm.GetField(937005004L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000098L, WinSkattMain.Instance.AnyForm.GetField(937005007L, 1L, null), 1L);
                // The auto-calculation flag comes back from 937005112. This is the value that
                // later sets aData.kiRantaAutoCalculate, so on this path the choice made on form
                // 937 overrides what form 915 held.
                WinSkattMain.Instance.AnyForm.SetField(915000099L, WinSkattMain.Instance.AnyForm.GetField(937005112L, 1L, null), 1L);
                // These four fields are text values read with GetXField and stored through a
                // SetField overload that takes that text. They feed the four kiRanta date strings
                // in aData.
                WinSkattMain.Instance.AnyForm.SetField(915000110L, WinSkattMain.Instance.AnyForm.GetXField(937005001L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000111L, WinSkattMain.Instance.AnyForm.GetXField(937005003L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000112L, WinSkattMain.Instance.AnyForm.GetXField(937005005L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000113L, WinSkattMain.Instance.AnyForm.GetXField(937005006L, 1L, null), 1L);
                // typeOfdebitering selects which block of form 937 holds the 18 values for
                // 915000114 to 915000131. The copy back later tests the same condition, so both
                // directions use the same block as long as typeOfdebitering does not change during
                // the call.
                if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
                {
                    // In the Debitering2013 block, 915000114 takes 937010020, and 915000115 to
                    // 915000130 take 937010022 to 937010037 in order. The last target, 915000131,
                    // takes the skipped 937010021 rather than a following number.
                    WinSkattMain.Instance.AnyForm.SetField(915000114L, WinSkattMain.Instance.AnyForm.GetField(937010020L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000115L, WinSkattMain.Instance.AnyForm.GetField(937010022L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000116L, WinSkattMain.Instance.AnyForm.GetField(937010023L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000117L, WinSkattMain.Instance.AnyForm.GetField(937010024L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000118L, WinSkattMain.Instance.AnyForm.GetField(937010025L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000119L, WinSkattMain.Instance.AnyForm.GetField(937010026L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000120L, WinSkattMain.Instance.AnyForm.GetField(937010027L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000121L, WinSkattMain.Instance.AnyForm.GetField(937010028L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000122L, WinSkattMain.Instance.AnyForm.GetField(937010029L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000123L, WinSkattMain.Instance.AnyForm.GetField(937010030L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000124L, WinSkattMain.Instance.AnyForm.GetField(937010031L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000125L, WinSkattMain.Instance.AnyForm.GetField(937010032L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000126L, WinSkattMain.Instance.AnyForm.GetField(937010033L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000127L, WinSkattMain.Instance.AnyForm.GetField(937010034L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000128L, WinSkattMain.Instance.AnyForm.GetField(937010035L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000129L, WinSkattMain.Instance.AnyForm.GetField(937010036L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000130L, WinSkattMain.Instance.AnyForm.GetField(937010037L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000131L, WinSkattMain.Instance.AnyForm.GetField(937010021L, 1L, null), 1L);
                }
                else
                {
                    // In the other block the mapping is consecutive: 915000114 to 915000131 take
                    // 937010001 to 937010018 one to one.
                    WinSkattMain.Instance.AnyForm.SetField(915000114L, WinSkattMain.Instance.AnyForm.GetField(937010001L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000115L, WinSkattMain.Instance.AnyForm.GetField(937010002L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000116L, WinSkattMain.Instance.AnyForm.GetField(937010003L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000117L, WinSkattMain.Instance.AnyForm.GetField(937010004L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000118L, WinSkattMain.Instance.AnyForm.GetField(937010005L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000119L, WinSkattMain.Instance.AnyForm.GetField(937010006L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000120L, WinSkattMain.Instance.AnyForm.GetField(937010007L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000121L, WinSkattMain.Instance.AnyForm.GetField(937010008L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000122L, WinSkattMain.Instance.AnyForm.GetField(937010009L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000123L, WinSkattMain.Instance.AnyForm.GetField(937010010L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000124L, WinSkattMain.Instance.AnyForm.GetField(937010011L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000125L, WinSkattMain.Instance.AnyForm.GetField(937010012L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000126L, WinSkattMain.Instance.AnyForm.GetField(937010013L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000127L, WinSkattMain.Instance.AnyForm.GetField(937010014L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000128L, WinSkattMain.Instance.AnyForm.GetField(937010015L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000129L, WinSkattMain.Instance.AnyForm.GetField(937010016L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000130L, WinSkattMain.Instance.AnyForm.GetField(937010017L, 1L, null), 1L);
                    WinSkattMain.Instance.AnyForm.SetField(915000131L, WinSkattMain.Instance.AnyForm.GetField(937010018L, 1L, null), 1L);
                }
                // Two payment amounts and a balance come from the 937015xxx fields. 915010050 is
                // read later as aData.saldoPaSkattekonto.
                WinSkattMain.Instance.AnyForm.SetField(915000016L, WinSkattMain.Instance.AnyForm.GetField(937015022L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915000017L, WinSkattMain.Instance.AnyForm.GetField(937015023L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(915010050L, WinSkattMain.Instance.AnyForm.GetField(937015028L, 1L, null), 1L);
                // 915000015 is loaded into aData.preliminarSkatt and is also shown directly in
                // Aktiebolag_SkatteavdragNY, so the displayed value is the one copied here, or the
                // one already in form 915 when aChoice is 2.
                WinSkattMain.Instance.AnyForm.SetField(915000015L, WinSkattMain.Instance.AnyForm.GetField(937020014L, 1L, null), 1L);
            }
            // Loads every calculator input from form 915. Fields outside the copy from form 937
            // keep whatever form 915 holds, for example 915000012, 915000013, 915000014,
            // 915000018, 915000019 and 915000102.
            aData.underlagBolagsSkatt = WinSkattMain.Instance.AnyForm.GetField(915000001L, 1L, null);
            aData.underlagAvkastningsSkatt270 = WinSkattMain.Instance.AnyForm.GetField(915000002L, 1L, null);
            aData.underlagAvkastningsSkatt150 = WinSkattMain.Instance.AnyForm.GetField(915000003L, 1L, null);
            aData.UBmoms = WinSkattMain.Instance.AnyForm.GetField(915000009L, 1L, null);
            aData.IBmoms = WinSkattMain.Instance.AnyForm.GetField(915000010L, 1L, null);
            aData.underlagPensionskostnader1789 = WinSkattMain.Instance.AnyForm.GetField(915000012L, 1L, null);
            // Name and number are text and are read with GetXField, while the numeric inputs use
            // GetField.
            aData.namn = WinSkattMain.Instance.AnyForm.GetXField(915000013L, 1L, null);
            aData.pNr = WinSkattMain.Instance.AnyForm.GetXField(915000014L, 1L, null);
            aData.preliminarSkatt = WinSkattMain.Instance.AnyForm.GetField(915000015L, 1L, null);
            aData.betaltSenastFeb10 = WinSkattMain.Instance.AnyForm.GetField(915000016L, 1L, null);
            aData.betaltSenastMaj03 = WinSkattMain.Instance.AnyForm.GetField(915000017L, 1L, null);
            aData.betaltSenastJun30 = WinSkattMain.Instance.AnyForm.GetField(915000018L, 1L, null);
            // kiRanta is read from 915000019 here and written back to the same field after
            // Compute, so a value the calculator sets becomes the input for the next run.
            aData.kiRanta = WinSkattMain.Instance.AnyForm.GetField(915000019L, 1L, null);
            aData.underlagPensionskostnader2426 = WinSkattMain.Instance.AnyForm.GetField(915000020L, 1L, null);
            aData.saldoPaSkattekonto = WinSkattMain.Instance.AnyForm.GetField(915010050L, 1L, null);
            aData.smahusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(915000040L, 1L, null);
            aData.smahusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(915000041L, 1L, null);
            aData.tomtSmahusHusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(915000042L, 1L, null);
            aData.tomtHyreshusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(915000049L, 1L, null);
            aData.hyreshusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(915000043L, 1L, null);
            aData.hyreshusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(915000044L, 1L, null);
            aData.lokalerNy = WinSkattMain.Instance.AnyForm.GetField(915000045L, 1L, null);
            aData.industriNy = WinSkattMain.Instance.AnyForm.GetField(915000046L, 1L, null);
            aData.vattenkraftNy = WinSkattMain.Instance.AnyForm.GetField(915000047L, 1L, null);
            aData.vindkraftverkNy = WinSkattMain.Instance.AnyForm.GetField(915000048L, 1L, null);
            // Manual transfer is true only when 915000026 is exactly 1.0. Any other stored number,
            // including 0, counts as automatic.
            aData.manuelTransfer = WinSkattMain.Instance.AnyForm.GetField(915000026L, 1L, null) == 1.0;
            aData.forseningsAvgift = WinSkattMain.Instance.AnyForm.GetField(915000102L, 1L, null);
            // The rate stored in 915010052 is chosen from the first four characters of the text
            // form of field 915000021. What that text looks like depends on
            // FormatString.DoubleToString.
            string dateText = FormatString.DoubleToString(WinSkattMain.Instance.AnyForm.GetField(915000021L, 1L, null));
            // Only text longer than four characters is parsed as a year. Text of four characters
            // or fewer goes straight to the 0.22 branch.
            if (dateText.Length > 4)
            {
                dateText = dateText.Substring(0, 4);
                // Example: text "20140315" is cut to "2014"; 2014 >= 2013, so 0.22 is stored. Text
                // "20121231" gives 2012, which goes to the 0.263 branch.
                if (int.TryParse(dateText, out int year) && (year >= long.Parse("2013")))
                {
                    WinSkattMain.Instance.AnyForm.SetField(915010052L, 0.22, 1L);
                }
                else
                {
                    // Reached both for years before 2013 and when the first four characters are
                    // not an integer (TryParse returns false), so unparsable text gets 0.263
                    // rather than 0.22.
                    WinSkattMain.Instance.AnyForm.SetField(915010052L, 0.263, 1L);
                }
            }
            else
            {
                // Short text takes the same rate as a year from 2013 onward.
                WinSkattMain.Instance.AnyForm.SetField(915010052L, 0.22, 1L);
            }
            // Every branch above writes 915010052, so the rate given to the calculator is the one
            // just chosen from the date field and not a value left from an earlier run.
            aData.BOLAGSSKATT_PROCENT = WinSkattMain.Instance.AnyForm.GetField(915010052L, 1L, null);
            aData.kiRantaBasRanta = WinSkattMain.Instance.AnyForm.GetField(915000096L, 1L, null);
            aData.kiRantaBasRantaAndrat = WinSkattMain.Instance.AnyForm.GetField(915000097L, 1L, null);
            aData.kiRantaBeraknad = WinSkattMain.Instance.AnyForm.GetField(915000098L, 1L, null);
            // Auto-calculation is on only for exactly 1.0. When aChoice is not 2, this comes from
            // 937005112 through the copy above.
            aData.kiRantaAutoCalculate = WinSkattMain.Instance.AnyForm.GetField(915000099L, 1L, null) == 1.0;
            // The date values are text fields, read with GetXField like the name fields.
            aData.kiRantaBasRantaDatum = WinSkattMain.Instance.AnyForm.GetXField(915000110L, 1L, null);
            aData.kiRantaBasRantaDatumAndrat = WinSkattMain.Instance.AnyForm.GetXField(915000111L, 1L, null);
            aData.kiRantaBeslutsDatum = WinSkattMain.Instance.AnyForm.GetXField(915000112L, 1L, null);
            aData.kiRantaBetalningDatum = WinSkattMain.Instance.AnyForm.GetXField(915000113L, 1L, null);
            aData.utlSummaSkatt = WinSkattMain.Instance.AnyForm.GetField(915000114L, 1L, null);
            aData.utlStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(915000115L, 1L, null);
            aData.utlAvkastskatt = WinSkattMain.Instance.AnyForm.GetField(915000116L, 1L, null);
            aData.utlSummaStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(915000117L, 1L, null);
            aData.utlInkomst = WinSkattMain.Instance.AnyForm.GetField(915000118L, 1L, null);
            aData.utlTotInkomstForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(915000119L, 1L, null);
            aData.utlSummaSparrbelopp = WinSkattMain.Instance.AnyForm.GetField(915000120L, 1L, null);
            aData.utlSkattAltSparrBelopp = WinSkattMain.Instance.AnyForm.GetField(915000121L, 1L, null);
            aData.utlSvenskSkattForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(915000122L, 1L, null);
            aData.utlSvenskSkattEfterAvdrag = WinSkattMain.Instance.AnyForm.GetField(915000123L, 1L, null);
            aData.utlAvgarSkatteminskning = WinSkattMain.Instance.AnyForm.GetField(915000124L, 1L, null);
            aData.utlAterstar = WinSkattMain.Instance.AnyForm.GetField(915000125L, 1L, null);
            aData.utlSkatt = WinSkattMain.Instance.AnyForm.GetField(915000126L, 1L, null);
            aData.utlSkattCarryForward = WinSkattMain.Instance.AnyForm.GetField(915000127L, 1L, null);
            aData.utlSkattInkomstAr = WinSkattMain.Instance.AnyForm.GetField(915000128L, 1L, null);
            aData.utlSkatteMinskningCarryForward = WinSkattMain.Instance.AnyForm.GetField(915000129L, 1L, null);
            aData.utlSvenskSkattEfterAvrakning = WinSkattMain.Instance.AnyForm.GetField(915000130L, 1L, null);
            aData.utlManuellInmatning = WinSkattMain.Instance.AnyForm.GetField(915000131L, 1L, null);
            // choice must be set before Compute, since Compute runs on the calculator's current
            // state.
            skatt.choice = aChoice;
            skatt.Compute();
            // The kiRanta and utl inputs are written back from aData, so any change Compute makes
            // to them is stored in form 915 and then copied on to form 937 below.
            WinSkattMain.Instance.AnyForm.SetField(915000019L, aData.kiRanta, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000096L, aData.kiRantaBasRanta, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000097L, aData.kiRantaBasRantaAndrat, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000098L, aData.kiRantaBeraknad, 1L);
            // The flag is stored as 1 or 0 so that the == 1.0 checks used when reading it back
            // give the same boolean on the next run.
            WinSkattMain.Instance.AnyForm.SetField(915000099L, aData.kiRantaAutoCalculate ? 1 : 0, 1L);
            // The four date strings go back as text, mirroring the GetXField reads above.
            WinSkattMain.Instance.AnyForm.SetField(915000110L, aData.kiRantaBasRantaDatum, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000111L, aData.kiRantaBasRantaDatumAndrat, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000112L, aData.kiRantaBeslutsDatum, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000113L, aData.kiRantaBetalningDatum, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000114L, aData.utlSummaSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000115L, aData.utlStInkSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000116L, aData.utlAvkastskatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000117L, aData.utlSummaStInkSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000118L, aData.utlInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000119L, aData.utlTotInkomstForeAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000120L, aData.utlSummaSparrbelopp, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000121L, aData.utlSkattAltSparrBelopp, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000122L, aData.utlSvenskSkattForeAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000123L, aData.utlSvenskSkattEfterAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000124L, aData.utlAvgarSkatteminskning, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000125L, aData.utlAterstar, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000126L, aData.utlSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000127L, aData.utlSkattCarryForward, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000128L, aData.utlSkattInkomstAr, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000129L, aData.utlSkatteMinskningCarryForward, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000130L, aData.utlSvenskSkattEfterAvrakning, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915000131L, aData.utlManuellInmatning, 1L);
            // Results from aUtData go into the 915005xxx block. Some of these fields are read
            // straight back below to fill the window, for example 915005118, 915005011, 915005012,
            // 915005041, 915005010, 915005018, 915005020 and 915005022.
            WinSkattMain.Instance.AnyForm.SetField(915005001L, aUtData.InkomstKap, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005002L, aUtData.SkattepliktigInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005003L, aUtData.TaxeradInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005004L, aUtData.TaxeradForvarvsInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005005L, aUtData.UnderlagGd, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005006L, aUtData.GrundAvdragsTak, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005007L, aUtData.StatligSkattKap, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005008L, aUtData.statligInkomstSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005009L, aUtData.KommunalSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005010L, aUtData.FastighetsSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005011L, aUtData.avkastningsSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005012L, aUtData.moms, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005013L, aUtData.expansionsmedelsSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005014L, aUtData.allmanSjukforsakringsavgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005015L, aUtData.pensionsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005016L, aUtData.pensionsAvgift75Procent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005017L, aUtData.summaSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005018L, aUtData.slutligSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005019L, aUtData.preliminarSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005020L, aUtData.overskottEllerKvarSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005021L, aUtData.overskottsRantaEllerKvarSkatteAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005022L, aUtData.attBetalaEllerAttAterfa, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005023L, aUtData.summaFyllnadsinbetalningar, 1L);
            // Boolean results are stored as 1 or 0. The labels further down turn 915005024 and
            // 915005026 back into booleans with FormatString.DoubleToBool to choose their text.
            WinSkattMain.Instance.AnyForm.SetField(915005024L, aUtData.kvarSkatt ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005025L, aUtData.kvarSkattAvgift ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005026L, aUtData.attBetala ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005027L, aUtData.sparrBelopp, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005028L, aUtData.avdragNyckelperson, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005029L, aUtData.slutligKommskatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005036L, aUtData.sjukforsakringsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005037L, aUtData.arbetsSkadeAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005038L, aUtData.arbetsmarknadsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005039L, aUtData.loneAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005040L, aUtData.egenAvgifter, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005041L, aUtData.loneSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005042L, aUtData.efterlevandeAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005043L, aUtData.aldersAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005044L, aUtData.foraldraForsakringsAvgift, 1L);
            // egenAvgiftsProcentAndrat is encoded the same way as the other flags, while 915005046
            // is written as 0 on every run.
            WinSkattMain.Instance.AnyForm.SetField(915005045L, aUtData.egenAvgiftsProcentAndrat ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005046L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005047L, aUtData.currentSjukforsakringsProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005048L, aUtData.currentArbetsSkadeProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005049L, aUtData.currentLoneAvgiftsProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005050L, aUtData.currentArbetsmarknadsAvgiftsProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005051L, aUtData.currentEfterlevandeAvgiftProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005052L, aUtData.currentAldersAvgiftProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005053L, aUtData.currentForaldraForsakringsAvgiftProcent, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005054L, aUtData.currentSjukforsakringsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005055L, aUtData.currentArbetsSkadeAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005056L, aUtData.currentArbetsmarknadsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005057L, aUtData.currentLoneAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005058L, aUtData.currentEfterlevandeAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005059L, aUtData.currentAldersAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005060L, aUtData.currentForaldraForsakringsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005061L, aUtData.takReduktion, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005062L, aUtData.maxReduktion, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005063L, aUtData.skatteReduktion, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005064L, aUtData.kvatAttUtnytja, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005065L, aUtData.reduktionKapital, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005066L, aUtData.reduktionRiskKapital, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005068L, aUtData.reduktionFastighetsSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005069L, aUtData.reduktionForvarvsInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005070L, aUtData.reduktionPensionsAvgift, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005072L, aUtData.grundAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005073L, aUtData.sarskiltAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005074L, aUtData.nedsattPension, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005075L, aUtData.totaltSarskiltAvdrag, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005076L, aUtData.vanligtGrundAvdragAnvands ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005077L, aUtData.totalInkomstAttFordela, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005078L, aUtData.antalFordelningsAr, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005079L, aUtData.viktadInkomstAttFordela, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005080L, aUtData.beSkattningsbarInkomstEjAttFordela, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005081L, aUtData.genomsnittligInkomst, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005082L, aUtData.skattPaInkomstUtanAckInk, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005083L, aUtData.skattPerArPaAckInk, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005084L, aUtData.skattPaAckInk, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005085L, aUtData.skatteMinskningMedAckInk, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005086L, aUtData.sSkattMedAckInk, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005087L, aUtData.totalStatligSkattPaInkomst, 1L);
            // The ackInkAnvands flag follows the same 1/0 encoding as the other boolean results.
            WinSkattMain.Instance.AnyForm.SetField(915005088L, aUtData.ackInkAnvands ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005090L, aUtData.statligSkattForeNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005091L, aUtData.kapSkattForeNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005092L, aUtData.summaSkattForeNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005094L, aUtData.maxStatligNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005095L, aUtData.maxKapitalNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005096L, aUtData.summaMaxNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005098L, aUtData.faktiskStatligNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005099L, aUtData.faktiskKapNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005100L, aUtData.summaFaktiskNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005102L, aUtData.statligSkattEfterNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005103L, aUtData.kapSkattEfterNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005104L, aUtData.summaSkattEfterNedS, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005105L, aUtData.miskningSkattBegrRegel, 1L);
            // The begransningsRegelnAnvands flag is stored as 1 or 0 like the other boolean
            // results.
            WinSkattMain.Instance.AnyForm.SetField(915005106L, aUtData.begransningsRegelnAnvands ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005107L, aUtData.utlStFastSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005108L, aUtData.utlStInkSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005109L, aUtData.utlStKomSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005110L, aUtData.utlStKapSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005111L, aUtData.utlSparrBelopp, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005112L, aUtData.utlExempSkatt, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005113L, aUtData.utlSkattAnvands ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005114L, aUtData.kiRantaIsIntakt ? 1 : 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005117L, aUtData.summaTaxUnderlag, 1L);
            // aUtData.bolagsSkatt lands in 915005118, which is the field the
            // Aktiebolag_BolagsskattNY text box is filled from.
            WinSkattMain.Instance.AnyForm.SetField(915005118L, aUtData.bolagsSkatt, 1L);
            // 915005119 to 915005131 are written as 0 on every run, whatever they held before.
            WinSkattMain.Instance.AnyForm.SetField(915005119L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005120L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005121L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005122L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005123L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005124L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005125L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005126L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005127L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005128L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005129L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005130L, 0, 1L);
            WinSkattMain.Instance.AnyForm.SetField(915005131L, 0, 1L);
            // summaFyllnadsinbetalningar is stored twice, in 915005023 and in 915010051. The
            // Aktiebolag_KompletteringbetalningNY text box reads the 915010051 copy, and this
            // field is not among those copied to form 937.
            WinSkattMain.Instance.AnyForm.SetField(915010051L, aUtData.summaFyllnadsinbetalningar, 1L);
            // The text boxes are filled by reading the fields back from form 915, not from
            // aUtData, so each shows exactly what the form now stores after SetField.
            this.Aktiebolag_BolagsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005118L, 1L, null));
            this.Aktiebolag_AvkastningsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005011L, 1L, null));
            this.Aktiebolag_MomsNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005012L, 1L, null));
            this.Aktiebolag_LoneskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005041L, 1L, null));
            this.Aktiebolag_FastighetsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005010L, 1L, null));
            this.Aktiebolag_Summa_skatterNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005018L, 1L, null));
            this.Aktiebolag_SkatteavdragNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915000015L, 1L, null));
            this.Aktiebolag_KompletteringbetalningNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915010051L, 1L, null));
            this.Aktiebolag_ForseningsavgiftNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915000102L, 1L, null));
            this.Aktiebolag_OverskjutandeskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005020L, 1L, null));
            // The interest field can hold a signed amount. CTMath.AbsValue drops the sign for
            // display, so -150 and 150 both show as 150, and the signed value stays in 915000019.
            this.Aktiebolag_RantaNY.Text = WinSkattForm.FormatInput(CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(915000019L, 1L, null)), true);
            this.Aktiebolag_ATT_aterfa_betalaNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(915005022L, 1L, null), true);
            // The rich text box is cleared first, so after each call it holds a single paragraph
            // with the text of 915005140. That field is read here but not written by this method.
            this.AktiebolagNY_Kommentarer.Document.Blocks.Clear();
            this.AktiebolagNY_Kommentarer.Document.Blocks.Add(new Paragraph(new Run(WinSkattMain.Instance.AnyForm.GetXField(915005140L, 1L, null))));
            // The label shows "Kvarskatt" when the 915005024 flag converts to true, otherwise
            // "Överskjutande skatt".
            this.Overskjutande_KvarSkattNY.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(915005024L, 1L, null)) ? "Kvarskatt" : "Överskjutande skatt";
            // The label shows "Att betala" when the 915005026 flag converts to true, otherwise
            // "Att återfå".
            this.AttFa_AttBetalaBlockNY.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(915005026L, 1L, null)) ? "Att betala" : "Att återfå";
            // Both radio buttons follow 915000026. A value of 1 checks "manual", 0 checks "auto",
            // and any other value leaves both unchecked.
            this.Aktiebolag_ManuelltNY.IsChecked = new bool?(WinSkattMain.Instance.AnyForm.GetField(915000026L, 1L, null) == 1.0);
            this.Aktiebolag_AutoNY.IsChecked = new bool?(WinSkattMain.Instance.AnyForm.GetField(915000026L, 1L, null) == 0.0);
            // The interest text box is enabled only when 937005111 is exactly 1.0. That flag is
            // written only in the form 937 setup block above.
            this.Aktiebolag_RantaNY.IsEnabled = WinSkattMain.Instance.AnyForm.GetField(937005111L, 1L, null) == 1.0;
            // Selects the combo box item whose text matches the attachment stored in 915010003.
            string storedBilaga = WinSkattMain.Instance.AnyForm.GetXField(915010003L, 1L, null);
            bool matchFound = false;
            // Stops at the first match, so if two items have the same text the lower index is
            // selected. Changing SelectedIndex raises the combo box's SelectionChanged event, so
            // any handler attached to it runs in the middle of this method.
            for (int i = 0; i < ABNYChooseBilaga.Items.Count; i++)
            {
                // Each item must be a ComboBoxItem, or the cast throws InvalidCastException, and
                // the comparison uses ordinary case-sensitive string equality on
                // Content.ToString().
                if (storedBilaga == ((ComboBoxItem) ABNYChooseBilaga.Items[i]).Content.ToString())
                {
                    ABNYChooseBilaga.SelectedIndex = i;
                    matchFound = true;
                    break;
                }
            }
            // With no match, the first item is selected. An empty combo box keeps its current
            // selection.
            if (!matchFound && (ABNYChooseBilaga.Items.Count > 0))
            {
                ABNYChooseBilaga.SelectedIndex = 0;
            }
            // Copies the possibly updated form 915 values back into form 937 using the reverse of
            // the earlier field pairs. This happens for every aChoice, including 2, so form 937
            // always ends up matching form 915 for these fields.
            WinSkattMain.Instance.AnyForm.SetField(937000007L, WinSkattMain.Instance.AnyForm.GetField(915000001L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000015L, WinSkattMain.Instance.AnyForm.GetField(915000002L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000017L, WinSkattMain.Instance.AnyForm.GetField(915000003L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000018L, WinSkattMain.Instance.AnyForm.GetField(915000009L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000019L, WinSkattMain.Instance.AnyForm.GetField(915000010L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000034L, WinSkattMain.Instance.AnyForm.GetField(915000020L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000002L, WinSkattMain.Instance.AnyForm.GetField(915000040L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000009L, WinSkattMain.Instance.AnyForm.GetField(915000041L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000003L, WinSkattMain.Instance.AnyForm.GetField(915000042L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000014L, WinSkattMain.Instance.AnyForm.GetField(915000049L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000004L, WinSkattMain.Instance.AnyForm.GetField(915000043L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000005L, WinSkattMain.Instance.AnyForm.GetField(915000044L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000008L, WinSkattMain.Instance.AnyForm.GetField(915000047L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000016L, WinSkattMain.Instance.AnyForm.GetField(915000045L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000006L, WinSkattMain.Instance.AnyForm.GetField(915000046L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937000012L, WinSkattMain.Instance.AnyForm.GetField(915000048L, 1L, null), 1L);
            // The auto-calculation flag goes back to 937005112, the field it came from.
            WinSkattMain.Instance.AnyForm.SetField(937005112L, WinSkattMain.Instance.AnyForm.GetField(915000099L, 1L, null), 1L);
            // The text date fields are read from form 915 with GetXField and stored into form 937
            // as text.
            WinSkattMain.Instance.AnyForm.SetField(937005001L, WinSkattMain.Instance.AnyForm.GetXField(915000110L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005002L, WinSkattMain.Instance.AnyForm.GetField(915000096L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005003L, WinSkattMain.Instance.AnyForm.GetXField(915000111L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005004L, WinSkattMain.Instance.AnyForm.GetField(915000097L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005005L, WinSkattMain.Instance.AnyForm.GetXField(915000112L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005006L, WinSkattMain.Instance.AnyForm.GetXField(915000113L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937005007L, WinSkattMain.Instance.AnyForm.GetField(915000098L, 1L, null), 1L);
            // Uses the same typeOfdebitering test as the copy into form 915, so the values return
            // to the block of form 937 they came from.
            if (typeOfdebitering == DebiteringsForteckning.Debitering2013)
            {
                // The Debitering2013 mapping again: 915000114 goes to 937010020, 915000115 to
                // 915000130 go to 937010022 to 937010037, and 915000131 goes to 937010021.
                WinSkattMain.Instance.AnyForm.SetField(937010020L, WinSkattMain.Instance.AnyForm.GetField(915000114L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010022L, WinSkattMain.Instance.AnyForm.GetField(915000115L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010023L, WinSkattMain.Instance.AnyForm.GetField(915000116L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010024L, WinSkattMain.Instance.AnyForm.GetField(915000117L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010025L, WinSkattMain.Instance.AnyForm.GetField(915000118L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010026L, WinSkattMain.Instance.AnyForm.GetField(915000119L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010027L, WinSkattMain.Instance.AnyForm.GetField(915000120L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010028L, WinSkattMain.Instance.AnyForm.GetField(915000121L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010029L, WinSkattMain.Instance.AnyForm.GetField(915000122L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010030L, WinSkattMain.Instance.AnyForm.GetField(915000123L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010031L, WinSkattMain.Instance.AnyForm.GetField(915000124L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010032L, WinSkattMain.Instance.AnyForm.GetField(915000125L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010033L, WinSkattMain.Instance.AnyForm.GetField(915000126L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010034L, WinSkattMain.Instance.AnyForm.GetField(915000127L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010035L, WinSkattMain.Instance.AnyForm.GetField(915000128L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010036L, WinSkattMain.Instance.AnyForm.GetField(915000129L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010037L, WinSkattMain.Instance.AnyForm.GetField(915000130L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010021L, WinSkattMain.Instance.AnyForm.GetField(915000131L, 1L, null), 1L);
            }
            else
            {
                // The consecutive mapping: 915000114 to 915000131 go to 937010001 to 937010018.
                WinSkattMain.Instance.AnyForm.SetField(937010001L, WinSkattMain.Instance.AnyForm.GetField(915000114L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010002L, WinSkattMain.Instance.AnyForm.GetField(915000115L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010003L, WinSkattMain.Instance.AnyForm.GetField(915000116L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010004L, WinSkattMain.Instance.AnyForm.GetField(915000117L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010005L, WinSkattMain.Instance.AnyForm.GetField(915000118L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010006L, WinSkattMain.Instance.AnyForm.GetField(915000119L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010007L, WinSkattMain.Instance.AnyForm.GetField(915000120L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010008L, WinSkattMain.Instance.AnyForm.GetField(915000121L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010009L, WinSkattMain.Instance.AnyForm.GetField(915000122L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010010L, WinSkattMain.Instance.AnyForm.GetField(915000123L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010011L, WinSkattMain.Instance.AnyForm.GetField(915000124L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010012L, WinSkattMain.Instance.AnyForm.GetField(915000125L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010013L, WinSkattMain.Instance.AnyForm.GetField(915000126L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010014L, WinSkattMain.Instance.AnyForm.GetField(915000127L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010015L, WinSkattMain.Instance.AnyForm.GetField(915000128L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010016L, WinSkattMain.Instance.AnyForm.GetField(915000129L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010017L, WinSkattMain.Instance.AnyForm.GetField(915000130L, 1L, null), 1L);
                WinSkattMain.Instance.AnyForm.SetField(937010018L, WinSkattMain.Instance.AnyForm.GetField(915000131L, 1L, null), 1L);
            }
            // The two payment fields, the balance and 915000015 return to the same 937015xxx and
            // 937020014 fields they were loaded from.
            WinSkattMain.Instance.AnyForm.SetField(937015022L, WinSkattMain.Instance.AnyForm.GetField(915000016L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937015023L, WinSkattMain.Instance.AnyForm.GetField(915000017L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937015028L, WinSkattMain.Instance.AnyForm.GetField(915010050L, 1L, null), 1L);
            WinSkattMain.Instance.AnyForm.SetField(937020014L, WinSkattMain.Instance.AnyForm.GetField(915000015L, 1L, null), 1L);
            aUtData = null;
            aData = null;
            skatt = null;
            // The attachment text is read again after the combo box selection above, since a
            // SelectionChanged handler could have changed 915010003.
            string bilagaText = WinSkattMain.Instance.AnyForm.GetXField(915010003L, 1L, null);
            // The && operators short-circuit, so FormNo is read only when ActiveForm is not null.
            // The refresh runs only for form 846 and only when the attachment text does not
            // contain "INK2" (ordinal, case-sensitive). The active form must be a
            // FormControlEvent, or the cast throws InvalidCastException.
            if ((WinSkattMain.Instance.ActiveForm != null) && ((WinSkattMain.Instance.ActiveForm.FormNo == 846L) && !bilagaText.Contains("INK2")))
            {
                ((FormControlEvent) WinSkattMain.Instance.ActiveForm).PreProcessForm();
                // Runs after PreProcessForm, so the controls are refreshed from the form's state
                // after that preprocessing step has run.
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }
    }
}
