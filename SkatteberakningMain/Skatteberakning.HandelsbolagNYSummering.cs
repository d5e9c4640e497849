/*
 * Computes a tax summary for a trading partnership and shows it in the window's controls, reading
 * and writing numbered fields on form 375 through WinSkattMain.Instance.AnyForm. When field
 * 375000005 is 0 (automatic mode), figures are first copied from a source form chosen by the
 * string in 375000003: form 140 for INK4 variants, or forms 412, 409 or 413 for the codes "4620",
 * "4313" and "4313NY". Three tax components and their total are then derived from form 375's own
 * fields, whatever their origin. The result is split into a sign-dependent label and an absolute
 * amount, both stored back on the form. Last, the controls are refreshed and form 846 is
 * reprocessed when it is active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreTableModel;


namespace SkatteberakningMain
{
    public partial class Skatteberakning : Window
    {
        /// <summary>
        /// Builds or refreshes form 375 and recomputes every derived amount on it. Each call
        /// rewrites 375000012 through 375000053, so calling it repeatedly gives the same result for
        /// unchanged inputs.
        /// </summary>
        private void HandeslbolagNYSummering()
        {
            // Form 375 is created only once. A new form starts in manual mode: 375000005 is set to
            // 1. This means the copy branches below, which require 0, do not run on the call that
            // creates it.
            if (!WinSkattMain.Instance.AnyForm.FormExist(375, 1))
            {
                WinSkattMain.Instance.CreateForm(375, 1);
                WinSkattMain.Instance.AnyForm.SetField(375000005, 1);
               
                // The recommended bilaga is stored in 375000003 only when the combo box already
                // has a selection. Otherwise the field stays as the new form leaves it.
                if (HBNYChooseBilaga.SelectedItem != null)
                {
                    WinSkattMain.Instance.AnyForm.SetField(375000003, SetRecommendedFromActiveForm());
                }
            }
            // INK4 path: this runs in automatic mode only, and only if form 140 exists. If INK4 is
            // chosen but form 140 is missing, the else-if below is also skipped, because it
            // requires that the name does not contain INK4. Nothing is copied in that case.
            if (WinSkattMain.Instance.AnyForm.GetField(375000005, 1) == 0 && WinSkattMain.Instance.AnyForm.FormExist(140, 1) && WinSkattMain.Instance.AnyForm.GetXField(375000003, 1).Contains("INK4"))
            {
                WinSkattMain.Instance.AnyForm.SetField(375000010, WinSkattMain.Instance.AnyForm.GetField(140000112, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000011, WinSkattMain.Instance.AnyForm.GetField(140000111, 1));
                // CTMath.PosValue is applied to the difference 140000110 minus 140000113, not to
                // either field alone.
                WinSkattMain.Instance.AnyForm.SetField(375000015,CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(140000110, 1) - WinSkattMain.Instance.AnyForm.GetField(140000113, 1)));
                WinSkattMain.Instance.AnyForm.SetField(375000170, WinSkattMain.Instance.AnyForm.GetField(140000076, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000060, WinSkattMain.Instance.AnyForm.GetField(140000130, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000061, WinSkattMain.Instance.AnyForm.GetField(140000132, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000062, WinSkattMain.Instance.AnyForm.GetField(140000075, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000063, WinSkattMain.Instance.AnyForm.GetField(140000073, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000064, WinSkattMain.Instance.AnyForm.GetField(140000074, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000065, WinSkattMain.Instance.AnyForm.GetField(140000081, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000066, WinSkattMain.Instance.AnyForm.GetField(140000086, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000067, WinSkattMain.Instance.AnyForm.GetField(140000090, 1));
                WinSkattMain.Instance.AnyForm.SetField(375000068, WinSkattMain.Instance.AnyForm.GetField(140000134, 1));
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(375000005, 1) == 0 && !WinSkattMain.Instance.AnyForm.GetXField(375000003, 1).Contains("INK4"))
            {
                // Non-INK4 path: each source form is tied to an exact bilaga string, so at most
                // one of these three blocks matches. For "4620", only 375000015 is copied; the
                // other inputs keep their current values.
                if (WinSkattMain.Instance.AnyForm.FormExist(412, 1) && WinSkattMain.Instance.AnyForm.GetXField(375000003, 1) == "4620")
                {
                    WinSkattMain.Instance.AnyForm.SetField(375000015, WinSkattMain.Instance.AnyForm.GetField(412005039, 1));
                }
                // The 4313 and 4313NY blocks copy the same set of target fields from forms 409 and
                // 413, using matching offsets. The only copy into the withholding field 375000032
                // happens in these blocks.
                if (WinSkattMain.Instance.AnyForm.FormExist(409, 1) && WinSkattMain.Instance.AnyForm.GetXField(375000003, 1) == "4313")
                {
                    WinSkattMain.Instance.AnyForm.SetField(375000170, WinSkattMain.Instance.AnyForm.GetField(409000052, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000060, WinSkattMain.Instance.AnyForm.GetField(409000057, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000061, WinSkattMain.Instance.AnyForm.GetField(409000058, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000062, WinSkattMain.Instance.AnyForm.GetField(409000059, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000063, WinSkattMain.Instance.AnyForm.GetField(409000050, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000064, WinSkattMain.Instance.AnyForm.GetField(409000051, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000067, WinSkattMain.Instance.AnyForm.GetField(409000055, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000065, WinSkattMain.Instance.AnyForm.GetField(409000053, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000066, WinSkattMain.Instance.AnyForm.GetField(409000054, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000068, WinSkattMain.Instance.AnyForm.GetField(409000056, 1));                                        
                    WinSkattMain.Instance.AnyForm.SetField(375000010, WinSkattMain.Instance.AnyForm.GetField(409000034, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000011, WinSkattMain.Instance.AnyForm.GetField(409000033, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000015, WinSkattMain.Instance.AnyForm.GetField(409000032, 1));                    
                    WinSkattMain.Instance.AnyForm.SetField(375000032, WinSkattMain.Instance.AnyForm.GetField(409000035, 1));
                    
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(413, 1) && WinSkattMain.Instance.AnyForm.GetXField(375000003,1) == "4313NY")
                {
                    WinSkattMain.Instance.AnyForm.SetField(375000170, WinSkattMain.Instance.AnyForm.GetField(413000052, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000060, WinSkattMain.Instance.AnyForm.GetField(413000057, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000061, WinSkattMain.Instance.AnyForm.GetField(413000058, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000062, WinSkattMain.Instance.AnyForm.GetField(413000059, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000063, WinSkattMain.Instance.AnyForm.GetField(413000050, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000064, WinSkattMain.Instance.AnyForm.GetField(413000051, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000067, WinSkattMain.Instance.AnyForm.GetField(413000055, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000065, WinSkattMain.Instance.AnyForm.GetField(413000053, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000066, WinSkattMain.Instance.AnyForm.GetField(413000054, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000068, WinSkattMain.Instance.AnyForm.GetField(413000056, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000010, WinSkattMain.Instance.AnyForm.GetField(413000034, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000011, WinSkattMain.Instance.AnyForm.GetField(413000033, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000015, WinSkattMain.Instance.AnyForm.GetField(413000032, 1));
                    WinSkattMain.Instance.AnyForm.SetField(375000032, WinSkattMain.Instance.AnyForm.GetField(413000035, 1));
                  
                }
            }
            // These derived amounts are recomputed in both modes, from whatever is now in the
            // input fields, whether copied above or entered by hand. Each input goes through
            // CTMath.RoundDown with step 100 before the 0.15 and 0.3 weights are applied.
            WinSkattMain.Instance.AnyForm.SetField(375000012, (0.15 * CTMath.RoundDown(100, WinSkattMain.Instance.AnyForm.GetField(375000011, 1))) + (0.3 * CTMath.RoundDown(100, WinSkattMain.Instance.AnyForm.GetField(375000010, 1))));
            // 375000016 is 0.2426 times 375000015, passed through CTMath.RoundDown with step 1.
            WinSkattMain.Instance.AnyForm.SetField(375000016, CTMath.RoundDown(1, 0.2426 * WinSkattMain.Instance.AnyForm.GetField(375000015, 1)));
            // Each of the ten inputs is multiplied by its own rate and rounded separately before
            // summing. For that reason, the result can differ from rounding the total once.
            WinSkattMain.Instance.AnyForm.SetField(375000026, (CTMath.RoundDown(1, 0.0040 * WinSkattMain.Instance.AnyForm.GetField(375000170, 1)) +
                                                             CTMath.RoundDown(1, 0.0075 * WinSkattMain.Instance.AnyForm.GetField(375000060, 1)) +
                                                             CTMath.RoundDown(1, 0.00375 * WinSkattMain.Instance.AnyForm.GetField(375000061, 1)) +
                                                             CTMath.RoundDown(1, 0.0100 * WinSkattMain.Instance.AnyForm.GetField(375000062, 1)) +
                                                             CTMath.RoundDown(1, 0.0030 * WinSkattMain.Instance.AnyForm.GetField(375000063, 1)) +
                                                             CTMath.RoundDown(1, 0.0015 * WinSkattMain.Instance.AnyForm.GetField(375000064, 1)) +
                                                             CTMath.RoundDown(1, 0.0100 * WinSkattMain.Instance.AnyForm.GetField(375000065, 1)) +
                                                             CTMath.RoundDown(1, 0.0050 * WinSkattMain.Instance.AnyForm.GetField(375000066, 1)) +
                                                             CTMath.RoundDown(1, 0.0280 * WinSkattMain.Instance.AnyForm.GetField(375000067, 1)) +
                                                             CTMath.RoundDown(1, 0.0020 * WinSkattMain.Instance.AnyForm.GetField(375000068, 1))));
            // The total 375000030 is the sum of the three components just written. It must come
            // after them, because it reads their stored values.
            WinSkattMain.Instance.AnyForm.SetField(375000030, WinSkattMain.Instance.AnyForm.SumFields("1", 375000012, 375000016, 375000026));                                                  
            // The three supplementary-payment fields are added here and displayed as one figure.
            // They are not stored as a combined field.
            double kompletteringsbetalningar = WinSkattMain.Instance.AnyForm.GetField(375000034, 1) + WinSkattMain.Instance.AnyForm.GetField(375000036, 1) + WinSkattMain.Instance.AnyForm.GetField(375000038, 1);
            double kvarskatt, overskjutandeskattSum, attBetala;
            overskjutandeskattSum = 0;
            // Example: total 10000, withholding 7000, payments 1000 and field 375000069 at 500
            // give kvarskatt 10000 - 7000 - 1000 + 500 = 2500.
            kvarskatt = WinSkattMain.Instance.AnyForm.GetField(375000030, 1) - WinSkattMain.Instance.AnyForm.GetField(375000032, 1) - kompletteringsbetalningar + WinSkattMain.Instance.AnyForm.GetField(375000069, 1);                    
            // overskjutandeskattSum is always 0 here, so attBetala equals kvarskatt, and
            // 375000042 is always written as 0.
            attBetala = kvarskatt - overskjutandeskattSum;            
            // The signs must be captured before the AbsValue calls below. After those calls the
            // stored amounts are non-negative and no longer show direction. A result of exactly 0
            // counts as kvarskatt and "Att betala".
            bool isKvarskatt = kvarskatt >= 0;
            bool positiv = attBetala >= 0;
            // Example: kvarskatt -1200 is stored as 1200, and isKvarskatt is false, so the label
            // becomes "Överskjutande skatt" and "Att återfå".
            kvarskatt = CTMath.AbsValue(kvarskatt);
            overskjutandeskattSum = CTMath.AbsValue(overskjutandeskattSum);
            attBetala = CTMath.AbsValue(attBetala);

            WinSkattMain.Instance.AnyForm.SetField(375000040, kvarskatt);
            WinSkattMain.Instance.AnyForm.SetField(375000042, overskjutandeskattSum);
            WinSkattMain.Instance.AnyForm.SetField(375000044, attBetala);
            // The controls are filled from the stored fields rather than from the local variables,
            // so they show what the form actually holds. The one exception is the
            // supplementary-payment sum.
            HB_LoneskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000016, 1));
            HB_AvkastningsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000012, 1));
            HB_FastighetsskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000026, 1));
            HB_Summa_skatterNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000030, 1));
            HB_SkatteavdragNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000032, 1));
            HB_KompletteringsbetalningNY.Text = WinSkattForm.FormatInput(kompletteringsbetalningar);
            // HB_overskjutandeskattNY shows 375000040, the absolute kvarskatt. HB_RantaNY shows
            // 375000042.
            HB_overskjutandeskattNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000040, 1));
            HB_RantaNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000042, 1));
            HB_ATT_fa_betalaNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000044, 1));
            HB_ForseningsavgiftNY.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(375000069, 1));
            HB_KommentarerNY.Text = WinSkattMain.Instance.AnyForm.GetXField(375000050, 1);
            HB_Visa_pa_utskriftNY.IsChecked = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(375000051, 1));
            // The two check boxes mirror 375000005, where 1 means manual and 0 means automatic.
            // Any other value leaves both unchecked.
            HB_ManuelltNY.IsChecked = WinSkattMain.Instance.AnyForm.GetField(375000005, 1) == 1;
            HB_AutoNY.IsChecked = WinSkattMain.Instance.AnyForm.GetField(375000005, 1) == 0;
            string chosenBilaga = WinSkattMain.Instance.AnyForm.GetXField(375000003, 1);
            bool chosenBilagaFound = false;
            // The stored bilaga string is matched against each item's Content text. Every item
            // must be a ComboBoxItem, or the cast throws.
            for (int i = 0; i < HBNYChooseBilaga.Items.Count; i++)
            {
                if (chosenBilaga == ((ComboBoxItem)HBNYChooseBilaga.Items[i]).Content.ToString())
                {
                    HBNYChooseBilaga.SelectedIndex = i;
                    chosenBilagaFound = true;
                    break;
                }
            }
            // If the stored string matches no item, the first item is selected. The field
            // 375000003 itself is left unchanged.
            if (!chosenBilagaFound && HBNYChooseBilaga.Items.Count > 0)
            {
                HBNYChooseBilaga.SelectedIndex = 0;
            }
            // The label text and field 375000053 are always set together, so the printed form and
            // the window show the same wording.
            if (isKvarskatt)
            {
                HB_Overskjutande_KvarSkattNY.Text = "Kvarskatt";
                WinSkattMain.Instance.AnyForm.SetField(375000053, "Kvarskatt");

            }
            else
            {
                HB_Overskjutande_KvarSkattNY.Text = "Överskjutande skatt";
                WinSkattMain.Instance.AnyForm.SetField(375000053, "Överskjutande skatt");                
            }
            // This uses the sign of attBetala, which equals that of kvarskatt, and sets 375000052
            // to match the visible label.
            if (positiv)
            {
                HB_AttFa_AttBetalaBlockNY.Text = "Att betala";
                WinSkattMain.Instance.AnyForm.SetField(375000052, "Att betala");  
            }
            else
            {
                HB_AttFa_AttBetalaBlockNY.Text = "Att återfå";
                WinSkattMain.Instance.AnyForm.SetField(375000052, "Att återfå");   
            }
            // The bilaga is read again here because the combo box update above does not write to
            // 375000003.
            string chosenForm = WinSkattMain.Instance.AnyForm.GetXField(375000003, 1);
            // The active form is reprocessed and redrawn only when it is form 846 and the bilaga
            // is not an INK4 variant. The cast requires that form 846 be a FormControlEvent.
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 846 && !chosenForm.Contains("INK4"))
            {
                ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PreProcessForm();
                // UpdateCtrls runs after PreProcessForm, so the controls show the values that
                // processing has just produced.
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }

        }
    }
}
