/*
 * Recalculates tax summaries for several kinds of taxpayer and shows the result both in the
 * window's own controls and in a shared status text block. Sum picks a per-type summing method by
 * a short code, lets it write form fields and labels, then builds a one-line status text from the
 * label and amount controls that method filled. HandeslbolagSummering does the full calculation
 * for one type: it makes sure form 370 exists, copies source amounts from another form chosen by
 * the stored blankett code, derives three tax components and their total, and writes remaining tax
 * and payable amounts. All state is shared through WinSkattMain.Instance.AnyForm, which is read
 * and written by numeric field id with instance 1. The summing step must run before the status
 * line is built, because the status reads controls that step sets.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


using CoreMainForm;
using CoreCommonTypes;

using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreFormModel;

using SkatteberakningMain;

namespace SkatteberakningMain
{
    public partial class Skatteberakning : Window
    {
        /// <summary>
        /// Runs the summing method for the code in name and then sets SB_Output to "Skatt " plus
        /// the lowercased direction label and the amount text. For example, when the label reads
        /// "Att betala" the status starts "Skatt att betala: " and ends with the amount control's
        /// text. An unknown code matches no case, so nothing is recalculated and the status text is
        /// left unchanged.
        /// </summary>
        public void Sum(string name, long aChoice = 0)
        {
            // The status block is looked up by name in the main window, not in this window, and is
            // then used without a null check in every case below.
            TextBlock sb_output = WinSkattMainClass.WinSkattMain.Instance.MainWindow.FindName("SB_Output") as TextBlock;

            switch (name)
            {
                // Each code has an "NY" twin that calls a separate summing method and reads a
                // separate set of controls. A change to one case usually has a matching twin case.
                case "SB":
                    FysikerSummering(aChoice);
                    // This line runs after FysikerSummering, so it reads the label and amount that
                    // the call has just refreshed.
                    sb_output.Text = "Skatt " + Fysiker_AttFa_AttBetalaBlock.Text.ToLower() + ": " + Fysiker_ATT_aterfa_betala.Text;
                    break;
                case "SBNY":
                    FysikerNYSummering(aChoice);
                    sb_output.Text = "Skatt " + FysikerNY_AttFa_AttBetalaBlock.Text.ToLower() + ": " + FysikerNY_ATT_aterfa_betala.Text;
                    break;
                case "BS":
                    AktiebolagSummering(aChoice);
                    sb_output.Text = "Skatt " + AttFa_AttBetalaBlock.Text.ToLower() + ": " + Aktiebolag_ATT_fa_betala.Text;
                    break;
                case "BSNY":
                    AktiebolagNYSummering(aChoice);
                    sb_output.Text = "Skatt " + AttFa_AttBetalaBlockNY.Text.ToLower() + ": " + Aktiebolag_ATT_aterfa_betalaNY.Text;
                    break;
                case "SS":
                    StiftelseSummering(aChoice);
                    sb_output.Text = "Skatt " + AttFa_AttBetalaBlockSS.Text.ToLower() + ": " + Stiftelse_ATT_fa_betala.Text;
                    break;
                case "SSNY":
                    StiftelseNYSummering(aChoice);
                    sb_output.Text = "Skatt " + AttFa_AttBetalaBlockNYSS.Text.ToLower() + ": " + Stiftelse_ATT_aterfa_betalaNY.Text;
                    break;
                // The two handelsbolag cases call methods with no parameter, so aChoice has no
                // effect for them.
                case "SH":
                    HandeslbolagSummering();
                    sb_output.Text = "Skatt " + HB_AttFa_AttBetalaBlock.Text.ToLower() + ": " + HB_ATT_fa_betala.Text;
                    break;
                case "SHNY":
                    HandeslbolagNYSummering();
                    sb_output.Text = "Skatt " + HB_AttFa_AttBetalaBlockNY.Text.ToLower() + ": " + HB_ATT_fa_betalaNY.Text;
                    break;
            }
        }

        /// <summary>
        /// Checkbox handler that stores the non-profit flag as 1 or 0 and then recalculates. The
        /// sender only has to be a CheckBox to pass the guard. The value written comes from the
        /// named checkbox for the current typeOfBerakning, not from the sender itself.
        /// </summary>
        void IdeelForening(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                if (typeOfBerakning == TypeOfBerakning.Stiftelse)
                {
                    // IsChecked is a nullable bool, and comparing it with true maps both unchecked
                    // and indeterminate to 0. Any typeOfBerakning other than Stiftelse takes the
                    // NY branch and writes a different field id.
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(920000033, Stiftelse_IdeelForening.IsChecked == true ? 1 : 0);
                    Sum("SS");
                }
                else
                {
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(925000033, Stiftelse_IdeelForeningNY.IsChecked == true ? 1 : 0);
                    Sum("SSNY");
                }
            }
        }

        /// <summary>
        /// Fills form 370 from a source form picked by the blankett code in 370000003, derives
        /// three tax amounts and their sum, and nets them against paid amounts into remaining tax
        /// and amount payable. It then writes every result back to the UI and the direction labels
        /// to the form. Field 370000005 selects the mode: when it is 0 the source amounts are
        /// copied in, and when it is not 0 no copying happens, so the values already in the fields
        /// are used as they stand.
        /// </summary>
        private void HandeslbolagSummering()
        {
            // On first use the form is created, set to mode 0 (shown below as HB_Auto checked),
            // and given a recommended blankett code if a bilaga is selected in the combo box. When
            // the form already exists none of this runs, so its stored mode and code are kept.
            if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(370, 1))
            {
                WinSkattMainClass.WinSkattMain.Instance.CreateForm(370, 1);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000005, 0);

                if (HBChooseBilaga.SelectedItem != null)
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000003, SetRecommendedFromActiveForm());
            }

            // Copying from form 140 needs three conditions: mode 0, form 140 present, and a
            // blankett code that contains "INK4".
            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000005, 1) == 0 &&
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(140, 1)
                && WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1).Contains("INK4"))
            {
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000010, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000112, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000011, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000111, 1));

                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000015, 0);
                // 370000015 is reset to 0 and then overwritten with the difference of two form-140
                // fields passed through PosValue. For example, 80000 minus 20000 gives 60000.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000015, CoreCommonTypes.CTMath.PosValue(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000110, 1) - WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000113, 1)));

                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000170, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000076, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000060, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000130, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000061, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000132, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000062, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000075, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000063, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000073, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000064, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000074, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000065, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000081, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000066, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000086, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000067, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000090, 1));
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000068, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(140000134, 1));
            }
            else if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000005, 1) == 0 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1) != "INK4")
            {
                // Only 370000015 is taken from form 412. All the other inputs to the calculation
                // below keep whatever they held before.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(412, 1) && WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1) == "4620")
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000015, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(412005039, 1));

                // The 409 and 413 blocks map the same field suffixes onto the same targets and
                // differ only in the source form number. Unlike the form-140 path, they also set
                // the deduction field 370000032.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(409, 1) && WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1) == "4313")
                {
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000170, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000052, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000060, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000057, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000061, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000058, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000062, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000059, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000063, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000050, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000064, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000051, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000067, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000055, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000065, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000053, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000066, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000054, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000068, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000056, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000010, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000034, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000011, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000033, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000015, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000032, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000032, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(409000035, 1));
                }

                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(413, 1) && WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1) == "4313NY")
                {
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000170, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000052, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000060, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000057, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000061, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000058, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000062, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000059, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000063, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000050, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000064, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000051, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000067, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000055, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000065, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000053, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000066, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000054, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000068, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000056, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000010, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000034, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000011, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000033, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000015, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000032, 1));
                    WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000032, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(413000035, 1));
                }
            }

            // Each of the two fields goes through RoundDown(100, …) before it is weighted. For
            // example, if the rounded values are 12300 for 370000011 and 20000 for 370000010, the
            // result is 0.15·12300 + 0.3·20000 = 1845 + 6000 = 7845.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000012, 0.15 * CoreCommonTypes.CTMath.RoundDown(100, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000011, 1)) + 0.3 * CoreCommonTypes.CTMath.RoundDown(100, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000010, 1)));
            // This is 0.2426 times 370000015, passed through RoundDown(1, …). For example, 60000
            // gives 14556.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000016, CoreCommonTypes.CTMath.RoundDown(1, 0.2426 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000015, 1)));
            // Each of the ten products is rounded on its own before the sum, so the total can
            // differ from rounding the sum once. For example, 100000 in 370000062 at 0.01 adds
            // 1000.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000026, CoreCommonTypes.CTMath.RoundDown(1, 0.004 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000170, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.0075 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000060, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.00375 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000061, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.01 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000062, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.004 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000063, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.002 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000064, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.01 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000065, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.005 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000066, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.028 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000067, 1)) + CoreCommonTypes.CTMath.RoundDown(1, 0.002 * WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000068, 1)));

            // The total must come after the three component writes above, because SumFields reads
            // 012, 016 and 026 from the form. These are the same fields shown below as the
            // avkastningsskatt, löneskatt and fastighetsskatt boxes.
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000030, WinSkattMainClass.WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 370000012, 370000016, 370000026 }));

            // This is the sum of the three supplementary payment fields. It is subtracted from the
            // tax below, and field 370000069 is added back on top.
            double kompletteringsbetalningar = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000034, 1) + WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000036, 1) + WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000038, 1);
            // Worked example: a total of 50000, a deduction of 30000, supplementary payments of
            // 5000 and 0 in 370000069 give 15000. If the deduction were 47000, the result would be
            // -2000.
            double kvarskatt = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000030, 1) - WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000032, 1) - kompletteringsbetalningar + WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000069, 1);
            double attBetala;
            // This stays at zero, so attBetala always equals kvarskatt. resultM and
            // resultA therefore always agree.
            double overskjutandeskatt = 0;

            attBetala = kvarskatt - overskjutandeskatt;

            // The signs must be taken before the AbsValue calls below, which remove them. A result
            // of exactly zero counts as not negative, so it gives "Kvarskatt" and "Att betala".
            bool resultM = (kvarskatt < 0) ? false : true;
            bool resultA = (attBetala < 0) ? false : true;

            // From here on the stored amounts are magnitudes. In the -2000 example, 2000 is
            // stored, and the labels "Överskjutande skatt" and "Att återfå" carry the direction.
            kvarskatt = CoreCommonTypes.CTMath.AbsValue(kvarskatt);
            overskjutandeskatt = CoreCommonTypes.CTMath.AbsValue(overskjutandeskatt);
            attBetala = CoreCommonTypes.CTMath.AbsValue(attBetala);

            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000040, kvarskatt);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000042, overskjutandeskatt);
            WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000044, attBetala);

            // All the UI boxes are filled from the form fields after the writes above, so they
            // show the values just calculated.
            HB_Loneskatt.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000016, 1));
            HB_Avkastningsskatt.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000012, 1));
            HB_Fastighetsskatt.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000026, 1));
            HB_Summa_skatter.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000030, 1));
            HB_Skatteavdrag.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000032, 1));
            // This shows kompletteringsbetalningar, not field 370000040.
            HB_Kompletteringsbetalning.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(kompletteringsbetalningar);
            // Field 370000040 holds the absolute remaining tax. It is shown here in the
            // excess-tax box, and its direction comes from the label set below from resultM.
            HB_overskjutandeskatt.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000040, 1));
            // HB_Ranta shows 370000042, the field written from overskjutandeskatt above.
            HB_Ranta.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000042, 1));
            
            // Sum reads this amount text and the label set further down to build the status line.
            HB_ATT_fa_betala.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000044, 1));

            HB_Forseningsavgift.Text = CommonWinSkattFunctions.WinSkattForm.FormatInput(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000069, 1));

            // The comment text and the print flag are only read back here. This method never
            // writes them.
            HB_Kommentarer.Text = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000050, 1);
            HB_Visa_pa_utskrift.IsChecked = (CoreCommonTypes.FormatString.DoubleToBool(WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000051, 1)));

            // Only the values 0 and 1 check a box. Any other value in 370000005 leaves both boxes
            // unchecked.
            HB_Manuellt.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000005, 1) == 1) ? true : false;
            HB_Auto.IsChecked = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetField(370000005, 1) == 0) ? true : false;

            // The combo box is set to the item whose Content text equals the stored code exactly.
            // Every item must be a ComboBoxItem, or the cast in the loop throws.
            string blankett = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1);
            bool exist = false;

            for (int i = 0; i < HBChooseBilaga.Items.Count; i++ )
            {
                if (blankett == ((ComboBoxItem)HBChooseBilaga.Items[i]).Content.ToString())
                {
                    HBChooseBilaga.SelectedIndex = i;
                    exist = true;
                    break;
                }
            }

            // When the stored code is not in the list, the first item is shown as selected, but
            // 370000003 itself is not changed here.
            if (exist == false && HBChooseBilaga.Items.Count > 0)
                HBChooseBilaga.SelectedIndex = 0;

            // The label is also written to 370000053 as a string, so the direction is kept on the
            // form next to the unsigned amount in 370000040.
            if (resultM)
            {
                HB_Overskjutande_KvarSkatt.Text = "Kvarskatt";
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000053, "Kvarskatt");
            }
            else
            {
                HB_Overskjutande_KvarSkatt.Text = "Överskjutande skatt";
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000053, "Överskjutande skatt");
            }

            // Sum lowercases this label text for the status line. For example, "Att återfå"
            // becomes "Skatt att återfå: " followed by the amount.
            if (resultA)
            {
                HB_AttFa_AttBetalaBlock.Text = "Att betala";
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000052, "Att betala");
            }
            else
            {
                HB_AttFa_AttBetalaBlock.Text = "Att återfå";
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(370000052, "Att återfå");
            }

            string blankettName = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(370000003, 1);

            // When the active form is number 846 and the blankett code does not contain "INK4", it
            // is refreshed so it reflects the new values. PreProcessForm runs before UpdateCtrls,
            // and a null ActiveForm skips the refresh.
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm != null && WinSkattMainClass.WinSkattMain.Instance.ActiveForm.FormNo == 846 && !blankettName.Contains("INK4"))
            {
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }
    }
}
