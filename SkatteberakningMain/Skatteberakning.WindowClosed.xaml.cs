/*
 * Tears down the Skatteberakning window's links to the rest of the program when it closes.
 * WindowClosed, in this part of the partial class, first clears the Instance reference and resets
 * two members on WinSkattMain.Instance. It then reads GetMainForm() from
 * WinSkattMain.Instance.AnyForm once and, depending on that number, passes one group of the
 * window's named controls to ClearDialogTextboxEvents or ClearDialogRichTextBoxEvents. Each of the
 * four listed values selects one family of controls, and any other value makes the default branch
 * pass the controls of all four families. Last, it unhooks Update_Rendering from the per-frame
 * CompositionTarget.Rendering event so that handler stops running for this window.
 */
using CoreCommonTypes;









using WinSkattMainClass;

using CoreUtilities;


using System;
using System.Xaml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;



#pragma warning disable CS0169, CS0414 // Remove unused private members, unassigned

namespace SkatteberakningMain
{
    public partial class Skatteberakning : Window
    {
        /// <summary>
        /// Runs the close-time cleanup and uses neither argument; its (object, EventArgs) signature
        /// fits the EventHandler delegate type that Window.Closed uses. The work happens in a fixed
        /// order: shared references and flags first, then the control groups chosen by
        /// GetMainForm(), then removal of the per-frame handler.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            // Drops the Instance reference so that code reading it sees null instead of this
            // window. A WPF window cannot be shown again once it has closed, so a kept reference
            // would only point at a window that can no longer be used.
            Instance = null;
            // Clears the open flag on the shared WinSkattMain object in the same step as Instance
            // above, so that both ways of telling whether the dialog is up agree once this handler
            // returns.
            WinSkattMain.Instance.SkatteberakningDialogOpen = false;
            // Releases the TestSkatteBerakning reference held by the main object. After this line
            // that member stays null until something assigns it again.
            WinSkattMain.Instance.TestSkatteBerakning = null;

            // GetMainForm() is called once, and its numeric result picks the branch. Every case
            // and the default end in break, so exactly one group of cleanup calls runs per close.
            // Example: a result of 140 runs only the 22 HB calls, and a result of 150, which
            // matches no case, runs all 114 calls in the default branch.
            switch(WinSkattMain.Instance.AnyForm.GetMainForm())
            {
                // Value 102 selects the Fysiker controls: twenty plain ones and then their twenty
                // FysikerNY counterparts. All of them, including both Kommentarer controls, go to
                // ClearDialogTextboxEvents.
                case 102:
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kommunalskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Statlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kapital_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Egenavgifter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Expansionsfond);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Fatstighetsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Avkastningskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Pensionsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Summa_Skatter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Skattereduktioner);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Slutlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Overskjutande_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_ATT_aterfa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kommentarer);

                    // The NY list repeats the plain names with the NY tag, in the same order. The
                    // default branch repeats these same forty calls, so a control added here needs
                    // a matching line there as well for the fallback path to cover it.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kommunalskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Statlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kapital_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Egenavgifter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Expansionsfond);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Fatstighetsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Avkastningskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Pensionsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Summa_Skatter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Skattereduktioner);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Slutlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Overskjutande_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_ATT_aterfa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kommentarer);
                    break;

                // Value 135 selects the Aktiebolag controls. Twelve plain fields and twelve NY
                // fields go to ClearDialogTextboxEvents. The two Kommentarer controls are the only
                // ones in this group that go to ClearDialogRichTextBoxEvents instead.
                case 135:
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Bolagsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Summa_skatter);
                    // The plain Kommentarer control is passed to the rich-text variant. The
                    // default branch handles this same control with the same method.
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(Aktiebolag_Kommentarer);

                    // The NY group starts with its Kommentarer control and then lists the twelve
                    // NY fields. The order within the group does not change which controls are
                    // covered.
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(AktiebolagNY_Kommentarer);
                    // The NY names do not always mirror the plain ones letter for letter.
                    // ATT_aterfa_betalaNY pairs with ATT_fa_betala, and KompletteringbetalningNY
                    // pairs with Kompletteringsbetalning. Search for both spellings when tracing a
                    // field.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ATT_aterfa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_BolagsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_KompletteringbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_MomsNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_OverskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Summa_skatterNY);
                    break;

                // Value 190 selects the Stiftelse controls, in the same shape as the Aktiebolag
                // case. Twelve plain and twelve NY fields go to ClearDialogTextboxEvents, and the
                // two Kommentarer controls go to ClearDialogRichTextBoxEvents.
                case 190:
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Bolagsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Summa_skatter);
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(Stiftelse_Kommentarer);

                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(StiftelseNY_Kommentarer);
                    // The naming pattern of the Aktiebolag NY group carries over here, including
                    // ATT_aterfa_betalaNY and KompletteringbetalningNY against their plain
                    // partners.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ATT_aterfa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_BolagsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_KompletteringbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_MomsNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_OverskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Summa_skatterNY);
                    break;

                // Value 140 selects the HB controls, eleven plain and eleven NY. Unlike the
                // Aktiebolag and Stiftelse groups, HB_Kommentarer and HB_KommentarerNY go through
                // ClearDialogTextboxEvents, as the Fysiker Kommentarer controls do in the 102
                // case.
                case 140:
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Kommentarer);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Summa_skatter);

                    // The NY half lists the same eleven names with the NY suffix, in the same
                    // order as the plain half above.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ATT_fa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_KommentarerNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_KompletteringsbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_overskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Summa_skatterNY);
                    break;

                // Any value not listed above runs cleanup for all four families. The calls here
                // are exactly the union of the 102, 135, 140 and 190 branches, 114 in all. Each
                // Kommentarer control is sent to the same method as in its own case. Only the
                // order differs: for Aktiebolag and Stiftelse the rich-text calls come after both
                // groups of text fields.
                default:
                    // The twelve plain Aktiebolag fields, the same set as in the 135 case.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Bolagsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Summa_skatter);

                    // The twelve Aktiebolag NY fields, matching the 135 case name for name.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ATT_aterfa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_BolagsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_KompletteringbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_MomsNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_OverskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Aktiebolag_Summa_skatterNY);

                    // Both Aktiebolag Kommentarer controls are handled here, after the text
                    // fields. In the 135 case they sit between the plain and NY groups.
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(Aktiebolag_Kommentarer);
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(AktiebolagNY_Kommentarer);

                    // The twenty-four Stiftelse text fields, the same plain and NY sets as in the
                    // 190 case.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Bolagsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Summa_skatter);

                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ATT_aterfa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_BolagsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_KompletteringbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_MomsNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_OverskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Stiftelse_Summa_skatterNY);

                    // Both Stiftelse Kommentarer controls, through the rich-text variant as in the
                    // 190 case.
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(Stiftelse_Kommentarer);
                    WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(StiftelseNY_Kommentarer);


                    // The forty Fysiker and FysikerNY calls match the 102 case line for line. That
                    // includes Fysiker_Kommentarer and FysikerNY_Kommentarer going through the
                    // plain text-box variant.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kommunalskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Statlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kapital_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Egenavgifter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Expansionsfond);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Fatstighetsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Avkastningskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Pensionsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Summa_Skatter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Skattereduktioner);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Slutlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Overskjutande_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_ATT_aterfa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Fysiker_Kommentarer);

                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kommunalskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Statlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kapital_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Egenavgifter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Expansionsfond);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Fatstighetsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Avkastningskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Moms);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Pensionsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Summa_Skatter);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Skattereduktioner);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Slutlig_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Overskjutande_skatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_ATT_aterfa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(FysikerNY_Kommentarer);

                    // The twenty-two HB calls match the 140 case line for line and complete the
                    // union of all four families.
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ATT_fa_betala);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Avkastningsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Kommentarer);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Fastighetsskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Forseningsavgift);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Kompletteringsbetalning);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Loneskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_overskjutandeskatt);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Ranta);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Skatteavdrag);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Summa_skatter);

                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ATT_fa_betalaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_AvkastningsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_KommentarerNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_FastighetsskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_ForseningsavgiftNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_KompletteringsbetalningNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_LoneskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_overskjutandeskattNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_RantaNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_SkatteavdragNY);
                    WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(HB_Summa_skatterNY);

                    break;
            }

            // Removes Update_Rendering from CompositionTarget.Rendering, a static WPF event raised
            // once per rendered frame. A static event's delegate keeps its target reachable, so
            // while attached it would hold this window in memory and keep calling Update_Rendering
            // every frame after the close. Removing a handler that is not attached does nothing,
            // so this line has no effect if the handler was never added or was already removed.
            CompositionTarget.Rendering -= Update_Rendering;
        }
    }
}
