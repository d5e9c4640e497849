/*
 * Part of the Skatteberakning window that connects its input controls and dialogs for several
 * kinds of tax calculation. SetupEvents hands each text and rich-text field of one chosen form to
 * the shared helper reached through WinSkattMain.Instance.AnyForm, and for two forms it also
 * attaches an information tooltip. CheckRadionButtonStatus reads the typeOfBerakning field and
 * shows or hides the matching Transfer control depending on whether the matching Auto option is
 * checked. The three click handlers each open a modal dialog and initialize it with
 * typeOfBerakning cast to int. Only when that dialog class's static Cancel flag is false do they
 * let the dialog process its input and then call SumCurrentBerakning(false).
 */
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window
    {
        #region init
        /// <summary>
        /// Wires up the input controls for one calculation form, chosen by kind. Only "AktieBolag",
        /// "Stiftelse", "Fysiker" and "HB" match, and the comparison is case-sensitive. Any other
        /// value, including null, wires up nothing and leaves the form without input events.
        /// </summary>
        void SetupEvents(string kind)
        {
            // Each branch returns as soon as it finishes, so only one form's controls are ever
            // wired per call. Calling this twice with the same kind passes the same controls to the
            // setup helpers again.
            if (kind == "AktieBolag")
            {
                // Setup Dialog Textbox Events
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_ATT_fa_betala);
                // The first list covers the form's plain fields; each call hands one named control
                // to the same AnyForm helper, and the order of the calls has no effect on anything
                // shown here.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Avkastningsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Bolagsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Fastighetsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Forseningsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Kompletteringsbetalning);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Loneskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Moms);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_overskjutandeskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Ranta);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Skatteavdrag);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Summa_skatter);
                // From here the NY-suffixed fields of the same form are wired. They mirror the
                // list above, but names such as Aktiebolag_ATT_aterfa_betalaNY and
                // Aktiebolag_KompletteringbetalningNY differ from their plain counterparts, so
                // copy a control's exact name when adding a line.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_ATT_aterfa_betalaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_AvkastningsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_BolagsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_FastighetsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_ForseningsavgiftNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_KompletteringbetalningNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_LoneskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_MomsNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_OverskjutandeskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_RantaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_SkatteavdragNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Aktiebolag_Summa_skatterNY);
                // The two comment fields go through the rich-text variant of the helper, while the
                // Fysiker and HB branches pass their comment controls to SetupDialogTextboxEvents.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogRichTextBoxEvents(Aktiebolag_Kommentarer);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogRichTextBoxEvents(AktiebolagNY_Kommentarer);

                // A new TextBlock is built on each call and used as the tooltip content; a
                // TextBlock, unlike a plain string, lets TextAlignment be set. The text is a small
                // table split by \n line breaks, with its columns padded by runs of spaces.
                TextBlock tooltip = new TextBlock();
                tooltip.Text = "Information:\nRäkenskapsår som avslutas  har   Betalningsperioden\n20130101-20130430                     Jun 2012-Maj 2013\n20130501-20130630                     Aug 2012-Jul 2013\n20130701-20130831                     Okt 2012-Sep2013\n20130901-20131231                     Feb 2013-Jan 2014";
                // Left alignment makes every line of the table start at the same edge, so the
                // space padding between columns is measured from a common margin.
                tooltip.TextAlignment = TextAlignment.Left;
                // Only the NY deduction field gets this tooltip. Assigning ToolTip replaces
                // whatever was set before, so calling SetupEvents again leaves one tooltip, not
                // two.
                Aktiebolag_SkatteavdragNY.ToolTip = tooltip;

                return;
            }
            else if (kind == "Stiftelse")
            {
                // Setup Dialog Textbox Events
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_ATT_fa_betala);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Avkastningsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Bolagsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Fastighetsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Forseningsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Kompletteringsbetalning);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Loneskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Moms);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_overskjutandeskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Ranta);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Skatteavdrag);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Summa_skatter);
                // The Stiftelse branch follows the AktieBolag branch line for line with the
                // Stiftelse_ prefix, including this NY block and its spellings.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_ATT_aterfa_betalaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_AvkastningsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_BolagsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_FastighetsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_ForseningsavgiftNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_KompletteringbetalningNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_LoneskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_MomsNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_OverskjutandeskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_RantaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_SkatteavdragNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Stiftelse_Summa_skatterNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogRichTextBoxEvents(Stiftelse_Kommentarer);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogRichTextBoxEvents(StiftelseNY_Kommentarer);

                // The tooltip text is a literal copy of the one in the AktieBolag branch, so
                // editing one leaves the other unchanged.
                TextBlock tooltip = new TextBlock();
                tooltip.Text = "Information:\nRäkenskapsår som avslutas  har   Betalningsperioden\n20130101-20130430                     Jun 2012-Maj 2013\n20130501-20130630                     Aug 2012-Jul 2013\n20130701-20130831                     Okt 2012-Sep2013\n20130901-20131231                     Feb 2013-Jan 2014";
                tooltip.TextAlignment = TextAlignment.Left;
                Stiftelse_SkatteavdragNY.ToolTip = tooltip;

                return;
            }
            else if (kind == "Fysiker")
            {
                // Setup Dialog Textbox Events
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Kommunalskatt);
                // The Fysiker form is wired from a single list with no NY-suffixed fields and no
                // tooltip.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Statlig_skatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Kapital_skatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Egenavgifter);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Loneskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Expansionsfond);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Fatstighetsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Avkastningskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Moms);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Pensionsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Summa_Skatter);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Skattereduktioner);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Slutlig_skatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Skatteavdrag);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Kompletteringsbetalning);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Forseningsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Overskjutande_skatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Ranta);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_ATT_aterfa_betala);
                // Fysiker_Kommentarer is passed to the textbox helper, not to
                // SetupDialogRichTextBoxEvents as the comment fields in the AktieBolag and
                // Stiftelse branches are.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Fysiker_Kommentarer);

                return;
            }
            else if (kind == "HB")
            {
                // Setup Dialog Textbox Events
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_ATT_fa_betala);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Avkastningsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Fastighetsskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Forseningsavgift);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Kompletteringsbetalning);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Loneskatt);
                // HB_Kommentarer sits in the middle of the list and goes through the textbox
                // helper like the other HB fields.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Kommentarer);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_overskjutandeskatt);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Ranta);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Skatteavdrag);
                // The HB list has no Bolagsskatt or Moms field, unlike the AktieBolag and
                // Stiftelse lists.
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Summa_skatter);

                // New
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_ATT_fa_betalaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_AvkastningsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_FastighetsskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_ForseningsavgiftNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_KompletteringsbetalningNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_LoneskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_KommentarerNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_overskjutandeskattNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_RantaNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_SkatteavdragNY);
                WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(HB_Summa_skatterNY);

                // Unlike the AktieBolag and Stiftelse branches, HB sets no tooltip before
                // returning.
                return;
            }

        }
        #endregion
        #region Misc

        /// <summary>
        /// Shows or hides the Transfer control of the current calculation kind, based on that
        /// kind's Auto option. Each case reads and changes only its own kind's controls, so the
        /// other forms keep whatever visibility they had. A typeOfBerakning value that matches no
        /// case falls through the switch and changes nothing. The method keeps no state of its own,
        /// so repeated calls give the same result for the same checkbox state.
        /// </summary>
        private void CheckRadionButtonStatus()
        {
            switch (typeOfBerakning)
            {
                case TypeOfBerakning.Fysiker:
                    // IsChecked is a nullable bool, so comparing with true treats both unchecked
                    // (false) and indeterminate (null) as not checked, and either one makes
                    // Transfer visible.
                    if (Fysiker_Auto.IsChecked == true)
                    {
                        // Hidden, unlike Collapsed, keeps the control's layout space reserved, so
                        // neighbouring controls do not move when it toggles.
                        Fysiker_Transfer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Fysiker_Transfer.Visibility = Visibility.Visible;
                    }
                    break;

                // The NY kinds have their own Auto and Transfer controls, so an NY form and its
                // plain form toggle independently.
                case TypeOfBerakning.FysikerNY:
                    if (FysikerNY_Auto.IsChecked == true)
                    {
                        FysikerNY_Transfer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        FysikerNY_Transfer.Visibility = Visibility.Visible;
                    }
                    break;

                case TypeOfBerakning.Aktiebolag:
                    if (Aktiebolag_Auto.IsChecked == true)
                    {
                        Aktiebolag_Transfer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Aktiebolag_Transfer.Visibility = Visibility.Visible;
                    }
                    break;

                // The suffix sits in a different place here: AktiebolagNY uses Aktiebolag_AutoNY
                // and Aktiebolag_TransferNY, while FysikerNY uses FysikerNY_Auto and
                // FysikerNY_Transfer.
                case TypeOfBerakning.AktiebolagNY:
                    if (Aktiebolag_AutoNY.IsChecked == true)
                    {
                        Aktiebolag_TransferNY.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Aktiebolag_TransferNY.Visibility = Visibility.Visible;
                    }
                    break;

                case TypeOfBerakning.Stiftelse:
                    if (Stiftelse_Auto.IsChecked == true)
                    {
                        Stiftelse_Transfer.Visibility = Visibility.Hidden;

                    }
                    else
                    {
                        Stiftelse_Transfer.Visibility = Visibility.Visible;
                    }
                    break;

                case TypeOfBerakning.StiftelseNY:
                    if (Stiftelse_AutoNY.IsChecked == true)
                    {
                        Stiftelse_TransferNY.Visibility = Visibility.Hidden;

                    }
                    else
                    {
                        Stiftelse_TransferNY.Visibility = Visibility.Visible;
                    }
                    break;

                // The Handelsbolag kinds use the HB_ control prefix, the same prefix the "HB"
                // branch of SetupEvents uses.
                case TypeOfBerakning.Handelsbolag:
                    if (HB_Auto.IsChecked == true)
                    {
                        HB_Transfer.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        HB_Transfer.Visibility = Visibility.Visible;
                    }
                    break;

                case TypeOfBerakning.HandelsbolagNY:
                    if (HB_AutoNY.IsChecked == true)
                    {
                        HB_TransferNY.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        HB_TransferNY.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        #endregion


        #region Dialog Buttons Events

        /// <summary>
        /// Opens the Fastighetsskatt dialog for the current calculation kind. Unlike the other two
        /// handlers, it also passes the result of GetIfEnableControls() to Initialize, ahead of the
        /// kind.
        /// </summary>
        private void Fastighetsskatt_Click(object sender, RoutedEventArgs e)
        {
            SkatteberakningDialogs.Fastighetsskatt nDialog = new SkatteberakningDialogs.Fastighetsskatt(this);
            // The enum goes in as its underlying int, so the dialog depends on the numeric values
            // of TypeOfBerakning; renumbering or reordering that enum changes what the dialog
            // receives.
            nDialog.Initialize(GetIfEnableControls(), (int)typeOfBerakning);

            // ShowDialog blocks until the dialog closes, so the Cancel check below sees whatever
            // the dialog set before closing.
            nDialog.ShowDialog();
            // Cancel is read from the dialog class, not from nDialog, so it is a static flag
            // shared by every instance; whatever value was last stored there decides whether the
            // input is used.
            if (SkatteberakningDialogs.Fastighetsskatt.Cancel == false)
            {
                // ProcessDialog runs first and SumCurrentBerakning(false) second, so the sum is
                // computed after the dialog's input has been processed; on cancel neither call is
                // made.
                nDialog.ProcessDialog((int)typeOfBerakning);
                SumCurrentBerakning(false);
            }
            // Setting the local to null only drops this method's reference; by this point the
            // dialog has already closed.
            nDialog = null;

            // Marking the routed event handled stops it from bubbling to handlers higher up the
            // element tree.
            e.Handled = true;
        }

        /// <summary>
        /// Follows the same open, check, process and sum sequence as Fastighetsskatt_Click, but
        /// Initialize receives only the calculation kind.
        /// </summary>
        private void Ranta_Click(object sender, RoutedEventArgs e)
        {
            SkatteberakningDialogs.Ranta nDialog = new SkatteberakningDialogs.Ranta(this);
            nDialog.Initialize((int)typeOfBerakning);
            nDialog.ShowDialog();
            // The static Ranta.Cancel flag gates the next two calls; when it is true, neither
            // ProcessDialog nor SumCurrentBerakning runs.
            if (SkatteberakningDialogs.Ranta.Cancel == false)
            {
                nDialog.ProcessDialog((int)typeOfBerakning);
                SumCurrentBerakning(false);
            }
            nDialog = null;

            e.Handled = true;
        }

        /// <summary>
        /// Follows the same sequence as Ranta_Click, using the Komplpetteringsbetalning dialog
        /// class and its own static Cancel flag.
        /// </summary>
        private void Komp_Clicked(object sender, RoutedEventArgs e)
        {
            SkatteberakningDialogs.Komplpetteringsbetalning nDialog = new SkatteberakningDialogs.Komplpetteringsbetalning(this);
            nDialog.Initialize((int)typeOfBerakning);
            nDialog.ShowDialog();
            if (SkatteberakningDialogs.Komplpetteringsbetalning.Cancel == false)
            {
                // The same order applies here: the dialog's input is processed before
                // SumCurrentBerakning(false) runs.
                nDialog.ProcessDialog((int)typeOfBerakning);
                SumCurrentBerakning(false);
            }
            nDialog = null;

            // As in the other handlers, the click stops here and does not bubble further.
            e.Handled = true;
        }
        #endregion

    }
}
