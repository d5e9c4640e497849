/*
 * Routes keyboard, focus and button events of the tax calculation window to the form data in
 * WinSkattMain.Instance.AnyForm. The shared field typeOfBerakning decides which of eight panels a
 * key press navigates in and which form set a transfer reads, so it must be set before these
 * handlers run. When a text box loses focus, its value is written to one fixed numeric field id,
 * and then SumCurrentBerakning(true) recomputes the calculation. TransferValues loads values from
 * the forms and totals them through Sum, and Ok clears Cancel before closing the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CoreBotManager;
using CoreFormMode;
using WinSkattMainClass;
using WinSkattDialogs;
using Microsoft.Win32;
using CoreSharedResources;
using CoreConversionManager;
using CoreCommonTypes;
using CoreWarningManager;
using CoreMainForm;
using CoreImportExport;
using System.Windows.Markup;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window, IComponentConnector
    {
        
        /// <summary>
        /// Moves focus on Return, Up and Down inside the panel that belongs to the current
        /// calculation type. Each of the eight cases has the same shape and differs only in which
        /// panel's Children are searched. Other keys, and any key when typeOfBerakning matches no
        /// case, leave e.Handled false, so the text box processes them normally.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The handler can be wired to controls that are not a TextBox. For those the cast
            // yields null and the key passes through unhandled.
            TextBox box = sender as TextBox;
            if (box == null)
                return;

            // The panel is chosen from typeOfBerakning, not from the sender, so the search runs in
            // that panel's Children whichever box raised the event.
            switch (typeOfBerakning)
            {
                case TypeOfBerakning.Aktiebolag:
                    switch (e.Key)
                    {
                        // Right arrow only breaks, so it stays unhandled and reaches the text box
                        // like any unlisted key.
                        case Key.Right:
                            break;
                        case Key.Return:
                            // Return uses FocusNextCtrl, while Up and Down below use
                            // FocusNextCtrl_Limited on the same Children collection.
                            GeneralDialogFunctions.FocusNextCtrl(AktieBolag.Children);
                            // Marking the event handled keeps Return from reaching the text box or
                            // later handlers on the route, so the key only moves focus.
                            e.Handled = true;
                            break;
                        case Key.Up:
                            // Up passes FocusNavigationDirection.Previous. Down leaves out the
                            // direction and relies on the method's default.
                            GeneralDialogFunctions.FocusNextCtrl_Limited(AktieBolag.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(AktieBolag.Children);
                            e.Handled = true;
                            break;

                    }
                    break;
                // The NY cases repeat the same key mapping against their own containers:
                // AktieBolagNY, StiftelseNY, FysikerNY_Canvas and HB_CanvasNY.
                case TypeOfBerakning.AktiebolagNY:
                    switch (e.Key)
                    {
                        case Key.Right:

                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(AktieBolagNY.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(AktieBolagNY.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(AktieBolagNY.Children);
                            e.Handled = true;
                            break;


                    }
                    break;
                // Same mapping as the Aktiebolag case, searching the Stiftelse panel.
                case TypeOfBerakning.Stiftelse:
                    switch (e.Key)
                     {
                        case Key.Right:
                    
                            break;

                      case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(Stiftelse.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                              GeneralDialogFunctions.FocusNextCtrl_Limited(Stiftelse.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(Stiftelse.Children);
                            e.Handled = true;
                            break;
                   }
                    break;

                case TypeOfBerakning.StiftelseNY:
                    switch (e.Key)
                    {
                        case Key.Right:

                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(StiftelseNY.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(StiftelseNY.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(StiftelseNY.Children);
                            e.Handled = true;
                            break;


                    }
                    break;
                // The Fysiker and Handelsbolag types keep their controls in Fysiker_Canvas and
                // HB_Canvas. Only the container differs from the cases above.
                case TypeOfBerakning.Fysiker:
                    switch (e.Key)
                    {
                        case Key.Right:
                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(Fysiker_Canvas.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(Fysiker_Canvas.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(Fysiker_Canvas.Children);
                            e.Handled = true;
                            break;
                    }
                    break;
                case TypeOfBerakning.FysikerNY:
                    switch (e.Key)
                    {
                        case Key.Right:
                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(FysikerNY_Canvas.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(FysikerNY_Canvas.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(FysikerNY_Canvas.Children);
                            e.Handled = true;
                            break;
                    }
                    break;
                case TypeOfBerakning.Handelsbolag:
                    switch (e.Key)
                    {
                        case Key.Right:
                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(HB_Canvas.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(HB_Canvas.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down:
                            GeneralDialogFunctions.FocusNextCtrl_Limited(HB_Canvas.Children);
                            e.Handled = true;
                            break;
                    }
                    break;
                // Last case. A type not listed in this switch gets no navigation at all.
                case TypeOfBerakning.HandelsbolagNY:
                    switch (e.Key)
                    {
                        case Key.Right:

                            break;
                        case Key.Return:
                            GeneralDialogFunctions.FocusNextCtrl(HB_CanvasNY.Children);
                            e.Handled = true;
                            break;
                        case Key.Up:
                                GeneralDialogFunctions.FocusNextCtrl_Limited(HB_CanvasNY.Children, FocusNavigationDirection.Previous);
                            e.Handled = true;
                            break;
                        case Key.Down: 
                            GeneralDialogFunctions.FocusNextCtrl_Limited(HB_CanvasNY.Children);
                            e.Handled = true;
                            break;

                    }
                    break;  
            }

            }
        
        /// <summary>
        /// Confirms the dialog by clearing Cancel and closing the window, and consumes the routed
        /// event.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // Cancel is cleared before Close, so any code that checks it after the window has
            // closed finds the dialog not cancelled.
            Cancel = false;
            e.Handled = true;
            this.Close();
        }

        /// <summary>
        /// Writes the edited value of a known text box back to the form data and then refreshes the
        /// totals. Each case pairs one box with one fixed field id. Amount boxes are parsed with
        /// StringToDouble, while the Kommentarer boxes pass their Text as a string.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            // A sender that is not a TextBox returns before any write and also skips the
            // recalculation at the end.
            if (box == null)
            {
                return;
            }
            // Matching is by the control's Name, so a box whose Name is not listed here writes
            // nothing but still triggers the recalculation below.
            switch (box.Name)
            {
                case "Aktiebolag_SkatteavdragNY":
                    // The case reads the named field rather than box.Text. The two are the same
                    // control only while the Name in the case label matches the field name.
                    WinSkattMain.Instance.AnyForm.SetField(915000015L, Aktiebolag_SkatteavdragNY.Text.StringToDouble(), (uint)1);
                    break;
                case "Aktiebolag_Skatteavdrag":
                    WinSkattMain.Instance.AnyForm.SetField(905000015L, Aktiebolag_Skatteavdrag.Text.StringToDouble(), (uint)1);
                    break;
                case "Aktiebolag_Forseningsavgift":
                    WinSkattMain.Instance.AnyForm.SetField(905000102L, Aktiebolag_Forseningsavgift.Text.StringToDouble(), (uint)1);
                    break;
                case "Aktiebolag_Ranta":
                    WinSkattMain.Instance.AnyForm.SetField(905000019L, Aktiebolag_Ranta.Text.StringToDouble(), (uint)1);
                    break;
                case "Aktiebolag_ForseningsavgiftNY":
                    WinSkattMain.Instance.AnyForm.SetField(915000102L, Aktiebolag_ForseningsavgiftNY.Text.StringToDouble(), (uint)1);
                    break;
                case "Aktiebolag_RantaNY":
                    WinSkattMain.Instance.AnyForm.SetField(915000019L, Aktiebolag_RantaNY.Text.StringToDouble(), (uint)1);
                    break;
                case "Stiftelse_Forseningsavgift":
                    WinSkattMain.Instance.AnyForm.SetField(920000031L, Stiftelse_Forseningsavgift.Text.StringToDouble(), (uint)1);
                    break;
                case "Stiftelse_Ranta":
                    WinSkattMain.Instance.AnyForm.SetField(920000019L, Stiftelse_Ranta.Text.StringToDouble(), (uint)1);
                    break;
                case "Stiftelse_SkatteavdragNY":
                    WinSkattMain.Instance.AnyForm.SetField(925000015L, Stiftelse_SkatteavdragNY.Text.StringToDouble(), (uint)1);
                    break;

                case "Stiftelse_Skatteavdrag":
                    WinSkattMain.Instance.AnyForm.SetField(920000015L, Stiftelse_Skatteavdrag.Text.StringToDouble(), (uint)1);
                    break;

                case "Stiftelse_ForseningsavgiftNY":
                    WinSkattMain.Instance.AnyForm.SetField(925000031L, Stiftelse_ForseningsavgiftNY.Text.StringToDouble(), (uint)1);
                    break;

                case "Fysiker_Forseningsavgift":
                    WinSkattMain.Instance.AnyForm.SetField(900000062L, Fysiker_Forseningsavgift.Text.StringToDouble(), (uint)1);
                    break;
                case "Fysiker_Ranta":
                    WinSkattMain.Instance.AnyForm.SetField(900000070L, Fysiker_Ranta.Text.StringToDouble(), (uint)1);
                    break;

                case "FysikerNY_Forseningsavgift":
                    WinSkattMain.Instance.AnyForm.SetField(910000062L, FysikerNY_Forseningsavgift.Text.StringToDouble(), (uint)1);
                    break;
                case "FysikerNY_Ranta":
                    WinSkattMain.Instance.AnyForm.SetField(910000070L, FysikerNY_Ranta.Text.StringToDouble(), (uint)1);
                    break;

                case "Fysiker_Kommentarer":
                    // Comment boxes keep their text unparsed and use the SetField overload that
                    // takes a string.
                    WinSkattMain.Instance.AnyForm.SetField(900010112L, Fysiker_Kommentarer.Text, (uint)1);
                    break;

                case "FysikerNY_Kommentarer":
                    WinSkattMain.Instance.AnyForm.SetField(910010112L, FysikerNY_Kommentarer.Text, (uint)1);
                    break;

                case "HB_Kommentarer":
                    WinSkattMain.Instance.AnyForm.SetField(370000050L, HB_Kommentarer.Text, (uint)1);
                    break;

               case "HB_KommentarerNY":
                    WinSkattMain.Instance.AnyForm.SetField(375000050L, HB_KommentarerNY.Text, (uint)1);
                    break;

                case "HB_SkatteavdragNY":
                    WinSkattMain.Instance.AnyForm.SetField(375000032L, HB_SkatteavdragNY.Text.StringToDouble(), (uint)1);
                    break;

                case "HB_Skatteavdrag":
                    WinSkattMain.Instance.AnyForm.SetField(370000032L, HB_Skatteavdrag.Text.StringToDouble(), (uint)1);
                    break;

                case "HB_Forseningsavgift":
                    WinSkattMain.Instance.AnyForm.SetField(370000069L, HB_Forseningsavgift.Text.StringToDouble(), (uint)1);
                    break;

                case "HB_ForseningsavgiftNY":
                    WinSkattMain.Instance.AnyForm.SetField(375000069L, HB_ForseningsavgiftNY.Text.StringToDouble(), (uint)1);
                    break;

            }
            // Runs after the write above, so the recalculation sees the value just stored. It runs
            // for unmatched names too.
            SumCurrentBerakning(true);
        }

        /// <summary>
        /// Loads the current calculation's values and totals them. Six types call
        /// GetValuesFromForms with selectors 1 to 6 and pass 2 as Sum's second argument. Both
        /// Handelsbolag types go through GetValuesFromHB and pass 0.
        /// </summary>
        private void TransferValues(object sender, RoutedEventArgs e)
        {
            // Only a Button sender goes on. Any other sender returns without setting e.Handled, so
            // the event keeps routing.
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }

            // As in the key handler, the branch comes from typeOfBerakning and not from which
            // button was pressed.
            switch (typeOfBerakning)
            {
                case TypeOfBerakning.Fysiker:
                    // Each load comes before its Sum, so the totals are built from the values just
                    // fetched. The code string passed to Sum changes per type and carries an NY
                    // suffix in the NY cases, for example SB and SBNY.
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(1L);
                        Sum("SB", 2);
                     break;
                case TypeOfBerakning.FysikerNY:
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(2L);
                    Sum("SBNY", 2);
                    break;
                case TypeOfBerakning.Aktiebolag:
                    WinSkattMain.Instance.AnyForm.GetValuesFromForms(3L);
                    Sum("BS", 2);
                    break;
                case TypeOfBerakning.AktiebolagNY:
                        WinSkattMain.Instance.AnyForm.GetValuesFromForms(4L);
                        Sum("BSNY", 2);
                    break;
                case TypeOfBerakning.Stiftelse:
                        WinSkattMain.Instance.AnyForm.GetValuesFromForms(5L);
                        Sum("SS", 2);
                    break;
                case TypeOfBerakning.StiftelseNY:
                        WinSkattMain.Instance.AnyForm.GetValuesFromForms(6L);
                        Sum("SSNY", 2);
                    break;
                case TypeOfBerakning.Handelsbolag:
                    // GetValuesFromHB receives typeOfBerakning itself, so one call form serves
                    // both Handelsbolag and HandelsbolagNY.
                    GetValuesFromHB(typeOfBerakning);
                    Sum("SH", 0);
                    break;
                case TypeOfBerakning.HandelsbolagNY:
                    GetValuesFromHB(typeOfBerakning);
                    Sum("SHNY", 0);
                    break;
            }

            // Set even when typeOfBerakning matches no case, so the click is consumed whether or
            // not anything was transferred.
            e.Handled = true;
        }

    }
}
