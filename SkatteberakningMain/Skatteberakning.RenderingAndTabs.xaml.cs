/*
 * Keeps the tax calculation window in step with the forms it reads. A handler runs deferred
 * recalculation and layout work whenever flags ask for it. A focus handler switches the window
 * between the eight calculation tabs it knows, and a lost-focus handler copies comment text into a
 * form field. All three dispatch on the shared typeOfBerakning field and read and write numbered
 * fields through WinSkattMain.Instance.AnyForm. Entering a tab sets typeOfBerakning, and
 * Update_Rendering then works on whichever kind that field holds. Two private helpers refresh the
 * active form when its number is 410, 418 or 335.
 */
#region Directives

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using CoreCommonTypes;
using CoreMain;
using CoreWarningManager;

using CoreMainForm;
using WinSkattMainClass;

#endregion

namespace SkatteberakningMain
{
    public partial class Skatteberakning : Window
    {

    #region Private Methods

        /// <summary>
        /// Locks two boxes of active form 410, or one box of form 418, when a source form's header
        /// text matches, and unlocks them otherwise. The source is form 910 when the active form's
        /// year field parses above 2012, and form 900 otherwise. For example, "2013" gives 2013
        /// &gt; 2012 and reads form 910, while "2012" is not greater and reads form 900. Locked
        /// boxes are filled from the source form, and unlocked boxes keep their current values.
        /// Both blocks test FormNo separately, so at most one of them matches.
        /// </summary>
        private void UpdateActive4314()
        {
            // Om aktiv blankett 4314 så nuppdateras ruta 4,2 & 5, beroende på Moderbolag
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 410)
            {
                // 2013
                if (FormatString.StringToLong(WinSkattMain.Instance.ActiveForm.GetXField(410000001)) > FormatString.StringToLong("2012"))
                {
                    // This is an exact string comparison, so a header of "4314NY" does not lock
                    // form 410; that value is handled only by the 418 block below.
                    if (WinSkattMain.Instance.AnyForm.FormExist(910) && WinSkattMain.Instance.AnyForm.GetXField(910010037) == "4314")
                    {
                        // The boxes are locked before they are written, so the copied values are
                        // shown but cannot be edited by hand while the source header says 4314.
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(true, true, 410000049, 410000050);
                        // GetOneOfTwoValues chooses between 910005130 and 910000179; the choice is
                        // made inside AnyForm, not here.
                        WinSkattMain.Instance.ActiveForm.SetField(410000049, WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(910005130, 910000179));
                        // Box 410000050 takes the plain value of 910005135, with no fallback
                        // field.
                        WinSkattMain.Instance.ActiveForm.SetField(410000050, WinSkattMain.Instance.AnyForm.GetField(910005135));
                    }
                    else
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(false, false, 410000049, 410000050);
                }
                // 2012
                else
                {
                    // Same test as the branch above, but against form 900 and its header field
                    // 900010037, so a year of 2012 or lower reads form 900 instead of 910.
                    if (WinSkattMain.Instance.AnyForm.FormExist(900) && WinSkattMain.Instance.AnyForm.GetXField(900010037) == "4314")
                    {
                        // The same two boxes are locked as in the form 910 branch; only the source
                        // fields differ.
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(true, true, 410000049, 410000050);
                        // The source field pair is 900005130 and 900000179, which mirrors the 910
                        // pair.
                        WinSkattMain.Instance.ActiveForm.SetField(410000049, WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(900005130, 900000179));
                        WinSkattMain.Instance.ActiveForm.SetField(410000050, WinSkattMain.Instance.AnyForm.GetField(900005135));
                    }
                    else
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(false, false, 410000049, 410000050);
                }
                // Uppdatera formulärkontrollerna
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }

            // Om aktiv blankett 4314NY så uppdateras ruta 4,2 beroende på Moderbolag
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 418)
            {
                // 2013
                if (FormatString.StringToLong(WinSkattMain.Instance.ActiveForm.GetXField(418000001)) > FormatString.StringToLong("2012"))
                {
                    // Form 418 manages only box 418000050, and it has no GetOneOfTwoValues step
                    // like form 410.
                    if (WinSkattMain.Instance.AnyForm.FormExist(910) && WinSkattMain.Instance.AnyForm.GetXField(910010037) == "4314NY")
                    {
                        // Locking happens before the write, as in the 410 block.
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(true, true, 418000050);
                        WinSkattMain.Instance.ActiveForm.SetField(418000050, WinSkattMain.Instance.AnyForm.GetField(910005135));
                    }
                    else
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(false, false, 418000050);
                }
                // 2012
                else
                {
                    // Falls back to form 900 when the year field is 2012 or lower, using the same
                    // rule as the 410 block.
                    if (WinSkattMain.Instance.AnyForm.FormExist(900) && WinSkattMain.Instance.AnyForm.GetXField(900010037) == "4314NY")
                    {
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(true, true, 418000050);
                        WinSkattMain.Instance.ActiveForm.SetField(418000050, WinSkattMain.Instance.AnyForm.GetField(900005135));
                    }
                    else
                        WinSkattMain.Instance.ActiveForm.SetReadOnlyOnControls(false, false, 418000050);
                }
                // Uppdatera formulärkontrollerna
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }

        /// <summary>
        /// Acts only when the active form is form 335; any other active form, or none, is left
        /// untouched.
        /// </summary>
        private void UpdateActive4318()
        {
            // Uppdatera "kalenderårets resultat"
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 335)
            {
                // PreProcessForm runs first so that UpdateCtrls shows the recomputed values rather
                // than the earlier ones.
                WinSkattMain.Instance.ActiveForm.PreProcessForm();

                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
        }

    #endregion

    #region Eventhandlers

        #region Update_Rendering

        /// <summary> Uppdatera berakningarna </summary>
        private void Update_Rendering(object sender, EventArgs e)
        {
            // Two independent passes follow, each with its own flag. Either can run without the
            // other, and when both are set the sums run before the layout pass.
            if (UpdateBerakning)
            {
                // The flag is cleared before the work, so one request gives one recalculation. A
                // new request raised during Sum stays set for the next call.
                UpdateBerakning = false;

                // Only the kind of the current tab is recalculated, and only when that tab's
                // automatic check box is checked.
                switch (typeOfBerakning)
                {
                    case TypeOfBerakning.Fysiker:
                        if (Fysiker_Auto.IsChecked == true)
                        {
                            // Values are read from the forms before summing, so Sum works on what
                            // the forms currently hold.
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Fysiker);
                            
                            // UpdateDialogBerakning picks the call form. When it is set, it is
                            // cleared and Sum gets only the key; otherwise Sum also gets
                            // UpdateAlternative.Update.
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("SB");
                            }
                            else
                                Sum("SB", (long) UpdateAlternative.Update);

                        }
                        break;
                    // This follows the same pattern as Fysiker, using the coming-year key "SBNY"
                    // and the TypeOfBerakning.FysikerNY source.
                    case TypeOfBerakning.FysikerNY:
                        if (FysikerNY_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long) TypeOfBerakning.FysikerNY);
                            
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("SBNY");
                            }
                            else
                                Sum("SBNY", (long)UpdateAlternative.Update);
                        }
                        break;
                    // Aktiebolag, AktiebolagNY, Stiftelse and StiftelseNY repeat the same three
                    // steps with the keys "BS", "BSNY", "SS" and "SSNY".
                    case TypeOfBerakning.Aktiebolag:
                        if (Aktiebolag_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Aktiebolag);
                            
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("BS");
                            }
                            else
                                Sum("BS", (long)UpdateAlternative.Update);
                        }
                        break;
                    case TypeOfBerakning.AktiebolagNY:
                        if (Aktiebolag_AutoNY.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.AktiebolagNY);
                            
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("BSNY");
                            }
                            else
                                Sum("BSNY", (long)UpdateAlternative.Update);
                        }
                        break;
                    // The Stiftelse kinds pass their own TypeOfBerakning value to
                    // GetValuesFromForms, cast to long as in the other cases.
                    case TypeOfBerakning.Stiftelse:
                        if (Stiftelse_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Stiftelse);
                            
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("SS");
                            }
                            else
                                Sum("SS", (long)UpdateAlternative.Update);
                        }
                        break;
                    case TypeOfBerakning.StiftelseNY:
                        if (Stiftelse_AutoNY.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.StiftelseNY);
                            
                            if (UpdateDialogBerakning)
                            {
                                UpdateDialogBerakning = false;

                                Sum("SSNY");
                            }
                            else
                                Sum("SSNY", (long)UpdateAlternative.Update);
                        }
                        break;
                    // The two Handelsbolag kinds skip GetValuesFromForms and never read
                    // UpdateDialogBerakning. Sum gets only the key, and a pending dialog flag
                    // stays set.
                    case TypeOfBerakning.Handelsbolag:
                        if (HB_Auto.IsChecked == true)
                        {
                            Sum("SH");
                        }
                        break;
                    // Behaves like Handelsbolag, with the key "SHNY".
                    case TypeOfBerakning.HandelsbolagNY:
                        if (HB_AutoNY.IsChecked == true)
                        {
                            Sum("SHNY");
                        }
                        break;
                }
            }

            // The layout pass reloads the combo box items when asked, may redo the current sum,
            // and then recomputes visibility from the year data.
            if (Update_Layout)
            {
                Update_Layout = false;

                // These are start values for GetPreliminarYear, which fills all three through ref
                // parameters.
                long year = 0;
                long preliminarYear = 0;
                bool found = false;

                // This is set only when the current kind's automatic box is checked, and it
                // decides whether SumCurrentBerakning runs after the switch.
                bool showInkBetalningsrutan = false;
                                
                switch (typeOfBerakning)
                {
                    case TypeOfBerakning.Fysiker:
                        if (Fysiker_Auto.IsChecked == true)
                            showInkBetalningsrutan = true;
                        // Items are reloaded only when UpdateComboBoxItems asks. The flag is
                        // cleared first, so the reload happens once per request.
                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;

                            SetComboBoxItems("Fysiker");
                        }

                        break;
                    // FysikerNY loads the same "Fysiker" item set as Fysiker. Each NY kind
                    // likewise shares its base kind's set.
                    case TypeOfBerakning.FysikerNY:
                        if (FysikerNY_Auto.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;

                            SetComboBoxItems("Fysiker");
                        }
                        break;
                    case TypeOfBerakning.Aktiebolag:
                        if (Aktiebolag_Auto.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;

                            SetComboBoxItems("AktieBolag");
                        }
                        break;
                    // Uses the "AktieBolag" set, with a capital B, just as the Aktiebolag case
                    // does.
                    case TypeOfBerakning.AktiebolagNY:
                        if (Aktiebolag_AutoNY.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;
                            SetComboBoxItems("AktieBolag");
                        }
                        break;
                    case TypeOfBerakning.Stiftelse:
                        if (Stiftelse_Auto.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;
                            SetComboBoxItems("Stiftelse");
                        }
                        break;
                    case TypeOfBerakning.StiftelseNY:
                        if (Stiftelse_AutoNY.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;
                            SetComboBoxItems("Stiftelse");
                        }
                        break;
                    // Unlike the calculation pass, the Handelsbolag kinds are treated here exactly
                    // like the others.
                    case TypeOfBerakning.Handelsbolag:
                        if (HB_Auto.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;

                            SetComboBoxItems("Handelsbolag");
                        }
                        break;
                    case TypeOfBerakning.HandelsbolagNY:
                        if (HB_AutoNY.IsChecked == true)
                            showInkBetalningsrutan = true;

                        if (UpdateComboBoxItems)
                        {
                            UpdateComboBoxItems = false;

                            SetComboBoxItems("Handelsbolag");
                        }
                        break;
                }

                // Runs for any of the eight kinds whose automatic box is checked, and passes true
                // to SumCurrentBerakning.
                if (showInkBetalningsrutan)
                    SumCurrentBerakning(true);

                // Year data is read after any sum and before SetVisibleElements, which needs year,
                // preliminarYear and found.
                GetPreliminarYear(ref year, ref preliminarYear, ref found);

                // The last argument is true here, while TabItem_Focus passes false to the same
                // call.
                SetVisibleElements(year, preliminarYear, found, true);
            }
        }

        #endregion

        #region Kommentarer - LostFocus

        /// <summary>
        /// Stores the text of the RichTextBox that lost focus in the comment field of the current
        /// kind's form. The fields are 905005140 for Aktiebolag, 915005140 for AktiebolagNY,
        /// 920005140 for Stiftelse and 925005140 for StiftelseNY. The Fysiker and Handelsbolag
        /// kinds have no case, so this handler does not store their text.
        /// </summary>
        private void Kommentarer_LostFocus(object sender, RoutedEventArgs e)
        {
            // A sender that is not a RichTextBox ends the handler without writing anything.
            RichTextBox rtBox = sender as RichTextBox;
            if (rtBox == null)
                return;

            switch (typeOfBerakning)
            {
                case TypeOfBerakning.Aktiebolag:
                    // The text is written only if form 905 exists; otherwise this handler does not
                    // keep what was typed.
                    if (WinSkattMain.Instance.AnyForm.FormExist(905))
                        WinSkattMain.Instance.AnyForm.SetField(905005140, MainCore.GetRichTextBoxText(rtBox));
                    break;
                case TypeOfBerakning.AktiebolagNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(915))
                        WinSkattMain.Instance.AnyForm.SetField(915005140, MainCore.GetRichTextBoxText(rtBox));
                    break;
                case TypeOfBerakning.Stiftelse:
                    if (WinSkattMain.Instance.AnyForm.FormExist(920))
                        WinSkattMain.Instance.AnyForm.SetField(920005140, MainCore.GetRichTextBoxText(rtBox));
                    break;
                case TypeOfBerakning.StiftelseNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(925))
                        WinSkattMain.Instance.AnyForm.SetField(925005140, MainCore.GetRichTextBoxText(rtBox));
                    break;
            }
        }

        #endregion

        #region When TabItem Change Focus

        /// <summary>
        /// Switches the window to the calculation kind of the tab that received focus, matched by
        /// the tab's Name. Work is done only when the kind changes, so focusing the tab already in
        /// use does nothing. Each case runs the same steps in order. It stores the kind, reads the
        /// year data and mirrors the manual flag. It then sums, sets visibility, sets the PD state
        /// from the header text, pushes values and sums again.
        /// </summary>
        private void TabItem_Focus(object sender, RoutedEventArgs e)
        {
            // A sender that is not a TabItem is ignored.
            TabItem tabItem = sender as TabItem;
            if (tabItem == null)
                return;

            long year = 0;
            long preliminarYear = 0;
            bool found = false;

            // Names are matched exactly. The Stiftelse tab is "SS" and the Handelsbolag tabs are
            // "HB_Item" and "HB_ItemNY". A focused tab with any other name has no effect.
            switch (tabItem.Name)
            {
                #region Fysiker

                case "Fysiker":

                    // Without this guard, every focus event would rerun Sum and reset the manual
                    // check box from the form.
                    if (typeOfBerakning != TypeOfBerakning.Fysiker)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.Fysiker;
                        // typeOfBerakning is assigned just above, before this call and the Sum
                        // calls, so any of them that reads the field sees the new kind.
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(900))
                        {
                            // The box is checked when field 900010111 equals 1 and unchecked for
                            // any other value. If form 900 is missing, the box keeps its previous
                            // state.
                            Fysiker_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(900010111) == 1;
                        }

                        // This first Sum runs on the new kind before visibility is set. A second
                        // Sum follows at the end of the case.
                        Sum("SB");

                        SetVisibleElements(year, preliminarYear, found, false);

                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(900010037);
                        // Example: found true, year 2012 and a header without "INK1" gives
                        // UpdateForPD4XXX(true). A header containing "INK1", another year, or
                        // found false gives false. Contains is case sensitive.
                        if (found && year == long.Parse("2012"))
                            UpdateForPD4XXX(!oversttext.Contains("INK1"));
                        else
                            UpdateForPD4XXX(false);

                        // SB receives the values before the automatic branch below rereads the
                        // forms.
                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.Fysiker);

                        // In automatic mode the values are reread, Sum gets
                        // UpdateAlternative.Update, and the transfer control is hidden. In manual
                        // mode Sum gets only the key and the transfer control's visibility is left
                        // as it was.
                        if (Fysiker_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Fysiker);
                            
                            Sum("SB", (long)UpdateAlternative.Update);

                            Fysiker_Transfer.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("SB");
                        }
                    }
                    break;

                #endregion

                #region FysikerNY

                case "FysikerNY":

                    if (typeOfBerakning != TypeOfBerakning.FysikerNY)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.FysikerNY;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(910))
                        {
                            // The manual flag comes from field 910010111 of form 910 and keeps the
                            // same rule: it is checked only when the value equals 1.
                            FysikerNY_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(910010111) == 1;
                        }

                        Sum("SBNY");
                        
                        SetVisibleElements(year, preliminarYear, found, false);
                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(910010037);
                        // FysikerNY accepts only preliminarYear 2013, while the other NY tabs
                        // accept 2013 or 2014. The base tabs test year against 2012 instead.
                        if (found && preliminarYear == long.Parse("2013"))
                            UpdateForPD4XXX(!oversttext.Contains("INK1"));
                        else
                            UpdateForPD4XXX(false);

                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.FysikerNY);
                        
                        if (FysikerNY_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.FysikerNY);
                            
                            Sum("SBNY", (long)UpdateAlternative.Update);

                            FysikerNY_Transfer.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("SBNY");
                        }
                    }
                    
                    break;
                #endregion

                #region Aktiebolag

                case "Aktiebolag":

                    if (typeOfBerakning != TypeOfBerakning.Aktiebolag)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.Aktiebolag;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(905))
                        {
                            // Aktiebolag reads its manual flag from 905000026 rather than from an
                            // x010111 field as the Fysiker forms do.
                            Aktiebolag_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(905000026) == 1;
                        }

                        Sum("BS");
                        
                        SetVisibleElements(year, preliminarYear, found, false);

                        // Aktiebolag, Stiftelse and Handelsbolag call UpdateForPD4313 instead of
                        // UpdateForPD4XXX and look for "INK2", "INK3" and "INK4" respectively.
                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(905010003);
                        if (found && year == long.Parse("2012"))
                            UpdateForPD4313(!oversttext.Contains("INK2"));
                        else
                            UpdateForPD4313(false);

                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.Aktiebolag);
                        
                        if (Aktiebolag_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Aktiebolag);
                            
                            Sum("BS", (long)UpdateAlternative.Update);

                            Aktiebolag_Transfer.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("BS");
                        }
                    }
                    
                    break;
                #endregion

                #region AktieBolag_NY

                case "AktieBolag_NY":
                    if (typeOfBerakning != TypeOfBerakning.AktiebolagNY)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.AktiebolagNY;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(915))
                        {
                            Aktiebolag_ManuelltNY.IsChecked = WinSkattMain.Instance.AnyForm.GetField(915000026) == 1;
                        }

                        Sum("BSNY");

                        SetVisibleElements(year, preliminarYear, found, false);
                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(915010003);
                        // Example: found true with preliminarYear 2014 and a header lacking "INK2"
                        // gives true. A preliminarYear of 2015 gives false whatever the header
                        // says.
                        if (found && (preliminarYear == long.Parse("2013") || preliminarYear == long.Parse("2014")))
                            UpdateForPD4313(!oversttext.Contains("INK2"));
                        else
                            UpdateForPD4313(false);

                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.AktiebolagNY);
                        
                        if (Aktiebolag_AutoNY.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.AktiebolagNY);
                            
                            Sum("BSNY", (long)UpdateAlternative.Update);

                            // The NY transfer control is hidden only in automatic mode.
                            Aktiebolag_TransferNY.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("BSNY");
                        }
                    }
                    
                    break;
                #endregion

                #region Stiftelse

                case "SS":
                    if (typeOfBerakning != TypeOfBerakning.Stiftelse)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.Stiftelse;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(920))
                        {
                            // Stiftelse reads its manual flag from field 920000026, using the same
                            // equals-1 rule.
                            Stiftelse_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(920000026) == 1;
                        }

                        Sum("SS");
                        
                        SetVisibleElements(year, preliminarYear, found, false);
                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(920010003);
                        // The base Stiftelse tab tests year against 2012, not preliminarYear.
                        if (found && year == long.Parse("2012"))
                            UpdateForPD4313(!oversttext.Contains("INK3"));
                        else
                            UpdateForPD4313(false);

                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.Stiftelse);
                        
                        if (Stiftelse_Auto.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Stiftelse);
                            
                            Sum("SS", (long)UpdateAlternative.Update);

                            Stiftelse_Transfer.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("SS");
                        }
                    }
                    
                    break;
                #endregion

                #region Stiftelse_NY

                case "Stiftelse_NY":
                    if (typeOfBerakning != TypeOfBerakning.StiftelseNY)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.StiftelseNY;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(925))
                        {
                            Stiftelse_ManuelltNY.IsChecked = WinSkattMain.Instance.AnyForm.GetField(925000026) == 1;
                        }

                        Sum("SSNY");
                        
                        SetVisibleElements(year, preliminarYear, found, false);

                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(925010003);
                        // Accepts preliminarYear 2013 or 2014, like AktieBolag_NY, with "INK3" as
                        // the excluded header text.
                        if (found && (preliminarYear == long.Parse("2013") || preliminarYear == long.Parse("2014")))
                            UpdateForPD4313(!oversttext.Contains("INK3"));
                        else
                            UpdateForPD4313(false);
                        
                        WinSkattMain.Instance.AnyForm.SetValuesToSB((long)TypeOfBerakning.StiftelseNY);
                        
                        if (Stiftelse_AutoNY.IsChecked == true)
                        {
                            WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.StiftelseNY);
                            
                            Sum("SSNY", (long)UpdateAlternative.Update);

                            Stiftelse_TransferNY.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            Sum("SSNY");
                        }
                    }
                    break;

                #endregion

                #region HB_Item

                case "HB_Item":
                    if (typeOfBerakning != TypeOfBerakning.Handelsbolag)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.Handelsbolag;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(370))
                        {
                            // Handelsbolag reads its manual flag from 370000005 of form 370.
                            HB_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(370000005) == 1;
                        }

                        Sum("SH");

                        SetVisibleElements(year, preliminarYear, found, false);
                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(370000003);
                        if (found && year == long.Parse("2012"))
                            UpdateForPD4313(!oversttext.Contains("INK4"));
                        else
                            UpdateForPD4313(false);

                        // Handelsbolag has no SetValuesToSB or GetValuesFromForms step. Automatic
                        // mode only hides HB_Transfer, and the Sum below runs in either mode.
                        if (HB_Auto.IsChecked == true)
                        {
                            HB_Transfer.Visibility = Visibility.Hidden;
                        }

                        // This Sum gets only the key and never UpdateAlternative.Update.
                        Sum("SH");
                    }
                    break;

                #endregion

                #region HB_ItemNY

                case "HB_ItemNY":
                    if (typeOfBerakning != TypeOfBerakning.HandelsbolagNY)
                    {
                        // Det är mer än 30s mellan check och besked, därför måste aktuellt
                        // preliminirt år sparas för respektive juridisk person
                        typeOfBerakning = TypeOfBerakning.HandelsbolagNY;
                        GetPreliminarYear(ref year, ref preliminarYear, ref found);

                        if (WinSkattMain.Instance.AnyForm.FormExist(375))
                        {
                            // HandelsbolagNY uses form 375 and field 375000005 in place of form
                            // 370.
                            HB_ManuelltNY.IsChecked = WinSkattMain.Instance.AnyForm.GetField(375000005) == 1;
                        }

                        Sum("SHNY");

                        SetVisibleElements(year, preliminarYear, found, false);

                        string oversttext = WinSkattMain.Instance.AnyForm.GetXField(375000003);
                        // Accepts preliminarYear 2013 or 2014, with "INK4" as the excluded header
                        // text.
                        if (found && (preliminarYear == long.Parse("2013") || preliminarYear == long.Parse("2014")))
                            UpdateForPD4313(!oversttext.Contains("INK4"));
                        else
                            UpdateForPD4313(false);
                        
                        // As in HB_Item, automatic mode only hides the transfer control and does
                        // not reread the forms.
                        if (HB_AutoNY.IsChecked == true)
                        {
                            HB_TransferNY.Visibility = Visibility.Hidden;
                        }

                        Sum("SHNY");
                    }
                    break;

                #endregion
            }
        }

        #endregion

    #endregion
    }
}
