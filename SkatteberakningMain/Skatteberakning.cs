/*
 * Builds the pick lists of source forms for a tax calculation and stores what the user picks.
 * SetComboBoxItems takes one calculation kind and checks, in the shared form store reached through
 * WinSkattMainClass.WinSkattMain.Instance.AnyForm, which main return and attachments exist. It
 * sorts each attachment into the current-year or NY box by the year read from it, then shows or
 * hides each box and may preselect and store a single choice. Combobox_SelectionChanged works for
 * the kind held in typeOfBerakning: it writes the chosen label to that kind's stored field,
 * updates the PD state and, when auto is on, fetches values and calls Sum. Both methods read
 * typeOfBerakning, and setting SelectedIndex in the first can run the second, so the result
 * depends on which kind is active when the lists are built.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window
    {
        /// <summary>
        /// Fills the current-year and next-year (NY) source combo boxes for one calculation kind.
        /// "Fysiker", "Stiftelse" and "AktieBolag" are matched exactly; any other value, including
        /// null, falls through to the HB branch. Both boxes are cleared first, so calling this
        /// again rebuilds the lists rather than adding duplicates.
        /// </summary>
        private void SetComboBoxItems(string kind)
        {

            // Each branch touches only its own pair of boxes and labels, so building the lists for
            // one kind leaves the boxes of the other kinds as they were. The comparison is ordinal
            // and case-sensitive, so "fysiker" goes to the HB branch.
            if (kind == "Fysiker")
            {
                // Both lists are emptied before any form is checked. A kind whose forms have all
                // been removed therefore ends with empty boxes, which the visibility steps below
                // then hide.
                FysikerChooseBilaga.Items.Clear();
                FysikerNYChooseBilaga.Items.Clear();

                // blankettDate is reused for each attachment in turn. Every check overwrites it
                // before comparing, so no year carries over from one attachment to the next.
                string blankettDate;

                // The main return is offered in both the current and the NY box, because it does
                // not depend on the year read from an attachment.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.INK1))
                {
                    // A separate ComboBoxItem is built for each box because a WPF element can have
                    // only one logical parent. Adding the same item to both boxes would throw.
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = "INK1";
                    FysikerChooseBilaga.Items.Add(item);

                    ComboBoxItem itemNY = new ComboBoxItem();
                    itemNY.Content = "INK1";
                    FysikerNYChooseBilaga.Items.Add(itemNY);
                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4301))
                {
                    // The year field is compared whole here, while the 4313 fields below are cut
                    // with Substring(9, 4). An attachment whose year is neither "2012" nor "2013"
                    // is listed in neither box.
                    blankettDate = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4301UNIFIEDID, 1, null);

                    // Only the two exact strings are matched. A value of "2012" adds 4301 to the
                    // current-year box, "2013" adds it to the NY box, and a padded value such as "
                    // 2012" adds it to neither.
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4301";
                        FysikerChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4301";
                        FysikerNYChooseBilaga.Items.Add(item);
                    }
                }
                // This check uses the numbers 411 and 411000001 directly instead of the Blanketter
                // and Fields constants the other checks use, and it fills the "4302" entry.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(411, 1))
                {
                    // The same year rule as for 4301 decides the box: "2012" goes to the current
                    // year and "2013" to NY.
                    blankettDate = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(411000001, 1, null);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4302";
                        FysikerChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4302";
                        FysikerNYChooseBilaga.Items.Add(item);
                    }
                }
                // Each attachment reads the year from its own id field, so 4314 and 4314NY can
                // land in different boxes.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4314))
                {
                    blankettDate = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4314UNIFIEDID, 1, null);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4314";
                        FysikerChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4314";
                        FysikerNYChooseBilaga.Items.Add(item);
                    }
                }
                // The box follows the year read, not the label. A 4314NY attachment whose year is
                // "2012" is listed in the current-year box.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4314NY))
                {
                    blankettDate = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4314NYUNIFIEDID, 1, null);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4314NY";
                        FysikerChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4314NY";
                        FysikerNYChooseBilaga.Items.Add(item);
                    }
                }

                // When any source exists, the box and its label are shown. The first item is
                // preselected only when no calculation kind is active yet or when there is just
                // one choice, so an earlier choice among several is kept.
                if (FysikerChooseBilaga.Items.Count > 0)
                {
                    // The box and its label are switched together, so the label is shown exactly
                    // when there is something to choose.
                    FysikerChooseBilaga.Visibility = Visibility.Visible;
                    FysikerGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || FysikerChooseBilaga.Items.Count == 1)
                    {
                        // Items are added in a fixed order, so index 0 is INK1 when the main
                        // return exists. Otherwise it is the first attachment found in the order
                        // 4301, 4302, 4314, 4314NY.
                        FysikerChooseBilaga.SelectedIndex = 0;
                    }
                    // With exactly one choice, it is written to the stored field only when that
                    // field is still empty, so a value already saved is never overwritten.
                    // SelectedItem is non-null here because SelectedIndex was set to 0 just above
                    // when Count == 1.
                    if (FysikerChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAX) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXFYSIKER_BLANKETTER, 1, null).Length == 0)
                    {
                        // Content.ToString() yields the label added above, such as "INK1" or
                        // "4301". This is the same string the selection handler stores, so both
                        // paths write the same form of value.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXFYSIKER_BLANKETTER, ((ComboBoxItem)FysikerChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (FysikerChooseBilaga.Items.Count == 0)
                {
                    // Count cannot be negative, so this branch runs whenever the list is empty.
                    // Hidden, unlike Collapsed, keeps the box's layout space, so neighbouring
                    // controls do not move.
                    FysikerChooseBilaga.Visibility = Visibility.Hidden;
                    FysikerGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
                // The NY box is handled independently of the current-year box. For example, with
                // only a 2013 attachment and no INK1, the current box is hidden and the NY box is
                // shown.
                if (FysikerNYChooseBilaga.Items.Count > 0)
                {
                    FysikerNYChooseBilaga.Visibility = Visibility.Visible;
                    FysikerNYGetFromPreliminarText.Visibility = Visibility.Visible;
                    // Setting SelectedIndex can raise SelectionChanged, which runs
                    // Combobox_SelectionChanged while this method is still running.
                    if (typeOfBerakning == TypeOfBerakning.None || FysikerNYChooseBilaga.Items.Count == 1)
                    {
                        // As in the current-year box, index 0 is the main return when it exists,
                        // because it is always added before any attachment.
                        FysikerNYChooseBilaga.SelectedIndex = 0;
                    }
                    if (FysikerNYChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXNY) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXNYFYSIKER_BLANKETTER, 1, null).Length == 0)
                    {
                        // Nothing is written when the TAXNY form does not exist; the box still
                        // shows its single choice. An existing non-empty value is left untouched
                        // even if it names a form that is no longer listed.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXNYFYSIKER_BLANKETTER, ((ComboBoxItem)FysikerNYChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (FysikerNYChooseBilaga.Items.Count == 0)
                {
                    FysikerNYChooseBilaga.Visibility = Visibility.Hidden;
                    FysikerNYGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
            }
            else if (kind == "Stiftelse")
            {
                // The stiftelse branch follows the same pattern with its own boxes, INK3 as the
                // main return, and the 4313 and 4313NY attachments.
                StiftelseChooseBilaga.Items.Clear();
                StiftelseNYChooseBilaga.Items.Clear();
                string blankettDate;

                // Like INK1 for Fysiker, INK3 is added to both boxes whenever the form exists,
                // whatever year the attachments carry.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.INK3))
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = "INK3";
                    StiftelseChooseBilaga.Items.Add(item);
                    ComboBoxItem itemNY = new ComboBoxItem();
                    itemNY.Content = "INK3";
                    StiftelseNYChooseBilaga.Items.Add(itemNY);
                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313))
                {
                    // Substring(9, 4) reads four characters from position 9. It throws if the
                    // field is shorter than 13 characters, so the stored id must be at least that
                    // long. For example, a 13-character value whose characters 9 to 12 are "2013"
                    // puts 4313 in the NY box.
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313UNIFIEDID, 1, null)).Substring(9, 4);
                    // For 4313 only "2012" and "2013" are matched, so a year of "2014" lists the
                    // attachment nowhere. The 4313NY check below also accepts "2014".
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        StiftelseChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        StiftelseNYChooseBilaga.Items.Add(item);
                    }
                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313NY))
                {
                    // The same 13-character minimum applies to this id, because it is cut with the
                    // same Substring(9, 4).
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313NYUNIFIEDID, 1, null)).Substring(9, 4);
                    // Because 4313NY accepts both "2013" and "2014", the NY box can hold this
                    // attachment for either year. Only "2012" sends it to the current-year box.
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        StiftelseChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013" || blankettDate == "2014")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        StiftelseNYChooseBilaga.Items.Add(item);
                    }
                }

                // The same show, preselect and store steps as for Fysiker follow, using the
                // stiftelse boxes and the TAXSTIFTELSE fields.
                if (StiftelseChooseBilaga.Items.Count > 0)
                {
                    StiftelseChooseBilaga.Visibility = Visibility.Visible;
                    StiftelseGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || StiftelseChooseBilaga.Items.Count == 1)
                    {
                        StiftelseChooseBilaga.SelectedIndex = 0;
                    }
                    // The single choice is stored only when the TAXSTIFTELSE form exists and its
                    // field is still empty. Otherwise the stored value stays as it was.
                    if (StiftelseChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXSTIFTELSE) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXSTIFTELSE_BLANKETTER, 1, null).Length == 0)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXSTIFTELSE_BLANKETTER, ((ComboBoxItem)StiftelseChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (StiftelseChooseBilaga.Items.Count == 0)
                {
                    StiftelseChooseBilaga.Visibility = Visibility.Hidden;
                    StiftelseGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
                // The NY box is decided on its own count, so it can be shown while the
                // current-year box is hidden, or the other way round.
                if (StiftelseNYChooseBilaga.Items.Count > 0)
                {
                    StiftelseNYChooseBilaga.Visibility = Visibility.Visible;
                    StiftelseNYGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || StiftelseNYChooseBilaga.Items.Count == 1)
                    {
                        StiftelseNYChooseBilaga.SelectedIndex = 0;
                    }
                    if (StiftelseNYChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXSTIFTELSENY) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXSTIFTELSENY_BLANKETTER, 1, null).Length == 0)
                    {
                        // The cast to ComboBoxItem holds because this method adds only
                        // ComboBoxItem objects to the boxes.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXSTIFTELSENY_BLANKETTER, ((ComboBoxItem)StiftelseNYChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (StiftelseNYChooseBilaga.Items.Count == 0)
                {
                    StiftelseNYChooseBilaga.Visibility = Visibility.Hidden;
                    StiftelseNYGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
            }
            else if (kind == "AktieBolag")
            {
                // The AB branch repeats the stiftelse logic with the AB boxes, INK2 as the main
                // return and the TAXAB fields.
                ABChooseBilaga.Items.Clear();
                ABNYChooseBilaga.Items.Clear();
                string blankettDate;

                // INK2 goes into both AB boxes, so with only INK2 present each box has one item,
                // which is preselected and may be stored.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.INK2))
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = "INK2";
                    ABChooseBilaga.Items.Add(item);

                    ComboBoxItem itemNY = new ComboBoxItem();
                    itemNY.Content = "INK2";
                    ABNYChooseBilaga.Items.Add(itemNY);
                }
                // The stiftelse, AB and HB branches all read the same 4313 and 4313NY attachments.
                // Only the main return differs: INK3, INK2 or INK4.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313))
                {
                    // The same Substring(9, 4) cut as in the stiftelse branch applies, with the
                    // same 13-character minimum.
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313UNIFIEDID, 1, null)).Substring(9, 4);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        ABChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        ABNYChooseBilaga.Items.Add(item);
                    }
                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313NY))
                {
                    // As for stiftelse, 4313NY is placed in the NY box for "2013" or "2014" and in
                    // the current box for "2012".
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313NYUNIFIEDID, 1, null)).Substring(9, 4);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        ABChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013" || blankettDate == "2014")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        ABNYChooseBilaga.Items.Add(item);
                    }
                }

                if (ABChooseBilaga.Items.Count > 0)
                {
                    // The AB current-year branch sets ABChooseBilaga twice and never changes a
                    // label control. The label visibility for this box is therefore left as it
                    // was.
                    ABChooseBilaga.Visibility = Visibility.Visible;
                    ABChooseBilaga.Visibility = Visibility.Visible;
                    // With several items and an active kind, no index is set here. The box keeps
                    // whatever selection state it has after being cleared and refilled.
                    if (typeOfBerakning == TypeOfBerakning.None || ABChooseBilaga.Items.Count == 1)
                    {
                        ABChooseBilaga.SelectedIndex = 0;
                    }
                    // The current-year AB choice is stored in TAXAB_BLANKETTER, and only when the
                    // TAXAB form exists.
                    if (ABChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXAB) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXAB_BLANKETTER, 1, null).Length == 0)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXAB_BLANKETTER, ((ComboBoxItem)ABChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (ABChooseBilaga.Items.Count == 0)
                {
                    ABChooseBilaga.Visibility = Visibility.Hidden;
                    ABChooseBilaga.Visibility = Visibility.Hidden;
                }
                if (ABNYChooseBilaga.Items.Count > 0)
                {
                    ABNYChooseBilaga.Visibility = Visibility.Visible;
                    // Unlike the current-year AB box, the NY box switches its label
                    // ABNYGetFromPreliminarText together with the box.
                    ABNYGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || ABNYChooseBilaga.Items.Count == 1)
                    {
                        ABNYChooseBilaga.SelectedIndex = 0;
                    }
                    if (ABNYChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXNYAB) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXNYAB_BLANKETTER, 1, null).Length == 0)
                    {
                        // TAXNYAB_BLANKETTER receives the single NY choice only while it is empty,
                        // matching the rule for the other kinds.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXNYAB_BLANKETTER, ((ComboBoxItem)ABNYChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (ABNYChooseBilaga.Items.Count == 0)
                {
                    ABNYChooseBilaga.Visibility = Visibility.Hidden;
                    ABNYGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                // This fallback branch handles HB and runs for any kind string not matched above,
                // including null.
                HBChooseBilaga.Items.Clear();
                HBNYChooseBilaga.Items.Clear();
                string blankettDate;

                // INK4 is the HB main return and, like the other main returns, is offered in both
                // the current and the NY box.
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.INK4))
                {
                    ComboBoxItem item = new ComboBoxItem();
                    item.Content = "INK4";
                    HBChooseBilaga.Items.Add(item);

                    ComboBoxItem itemNY = new ComboBoxItem();
                    itemNY.Content = "INK4";
                    HBNYChooseBilaga.Items.Add(itemNY);

                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313))
                {
                    // HB reads the same 4313 id fields as stiftelse and AB, so the same attachment
                    // can be offered under three kinds.
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313UNIFIEDID, 1, null)).Substring(9, 4);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        HBChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313";
                        HBNYChooseBilaga.Items.Add(item);
                    }
                }
                if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.N4313NY))
                {
                    blankettDate = (WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.N4313NYUNIFIEDID, 1, null)).Substring(9, 4);
                    if (blankettDate == "2012")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        HBChooseBilaga.Items.Add(item);
                    }
                    else if (blankettDate == "2013" || blankettDate == "2014")
                    {
                        ComboBoxItem item = new ComboBoxItem();
                        item.Content = "4313NY";
                        HBNYChooseBilaga.Items.Add(item);
                    }
                }

                // The same visibility and preselection rules as the other kinds apply to the HB
                // boxes.
                if (HBChooseBilaga.Items.Count > 0)
                {
                    HBChooseBilaga.Visibility = Visibility.Visible;
                    HBGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || HBChooseBilaga.Items.Count == 1)
                    {
                        HBChooseBilaga.SelectedIndex = 0;
                    }
                    // The single HB choice is stored in TAXHB_BLANKETTER only when the TAXHB form
                    // exists and the field is empty.
                    if (HBChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXHB) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXHB_BLANKETTER, 1, null).Length == 0)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXHB_BLANKETTER, ((ComboBoxItem)HBChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (HBChooseBilaga.Items.Count == 0 || HBChooseBilaga.Items.Count == 1)
                {
                    HBGetFromPreliminarText.Visibility = Visibility.Hidden;
                    HBChooseBilaga.Visibility = Visibility.Hidden;
                }
                // The HB NY box uses its own count, label and TAXHBNY field, independent of the
                // current-year HB box.
                if (HBNYChooseBilaga.Items.Count > 0)
                {
                    HBNYChooseBilaga.Visibility = Visibility.Visible;
                    HBNYGetFromPreliminarText.Visibility = Visibility.Visible;
                    if (typeOfBerakning == TypeOfBerakning.None || HBNYChooseBilaga.Items.Count == 1)
                    {
                        HBNYChooseBilaga.SelectedIndex = 0;
                    }
                    if (HBNYChooseBilaga.Items.Count == 1 && WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(Blanketter.TAXHBNY) &&
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetXField(Fields.TAXHBNY_BLANKETTER, 1, null).Length == 0)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXHBNY_BLANKETTER, ((ComboBoxItem)HBNYChooseBilaga.SelectedItem).Content.ToString());
                    }
                }
                else if (HBNYChooseBilaga.Items.Count == 0)
                {
                    HBNYChooseBilaga.Visibility = Visibility.Hidden;
                    HBNYGetFromPreliminarText.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Shared SelectionChanged handler for all eight boxes. It acts on the box that matches the
        /// active typeOfBerakning, not on sender. A change in a box for another kind therefore
        /// re-stores the active box's current value.
        /// </summary>
        private void Combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No case matches TypeOfBerakning.None and there is no default, so a selection change
            // while no kind is active does nothing.
            switch (typeOfBerakning)
            {
                case TypeOfBerakning.Fysiker:
                    // SelectedItem is null while a box is being cleared or before anything is
                    // selected. Skipping those cases stops the empty state from overwriting the
                    // stored choice.
                    if (FysikerChooseBilaga.SelectedItem != null)
                    {
                        // Content.ToString() recovers the label SetComboBoxItems gave the item.
                        // For example, picking "4301" stores "4301" and then calls
                        // UpdateForPD4XXX(true), because the label does not contain "INK1".
                        string selectedItem = ((ComboBoxItem)FysikerChooseBilaga.SelectedItem).Content.ToString();
                        // The choice is stored before the PD update and the optional
                        // recalculation, so that GetValuesFromForms can read the form just chosen.
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXFYSIKER_BLANKETTER, selectedItem);
                        // The argument is true whenever the choice is an attachment rather than
                        // the main return. The test uses Contains, not equality, so any label
                        // containing "INK1" counts as the main return.
                        UpdateForPD4XXX(!selectedItem.Contains("INK1"));
                        // IsChecked is a nullable bool. Comparing with true treats both unchecked
                        // and indeterminate as off, so values are fetched and summed only when
                        // auto is on.
                        if (Fysiker_Auto.IsChecked == true)
                        {
                            // The enum value is cast to long because GetValuesFromForms takes the
                            // kind as a number. Fetching comes before Sum so the sum works on the
                            // values just read.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Fysiker);
                            // The string key selects which sum to compute for each kind and year.
                            // The second argument is 2 in every case.
                            Sum("SB", 2);
                        }
                    }

                    // Without auto on, only the stored choice and the PD state change; the sum is
                    // left as it was until it is recalculated elsewhere.
                    break;

                // This case mirrors the Fysiker one, using the NY box, the TAXNYFYSIKER field,
                // FysikerNY_Auto and the "SBNY" key.
                case TypeOfBerakning.FysikerNY:
                    if (FysikerNYChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)FysikerNYChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXNYFYSIKER_BLANKETTER, selectedItem);
                        // Picking "INK1" here passes false, since Contains finds "INK1". Picking
                        // "4314NY" passes true.
                        UpdateForPD4XXX(!selectedItem.Contains("INK1"));
                        if (FysikerNY_Auto.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.FysikerNY);
                            // The NY sum key is the current-year key with "NY" added, the same
                            // pattern the other NY cases follow.
                            Sum("SBNY", 2);
                        }
                    }
                    break;

                // From here on the main-return label tested is INK3, INK2 or INK4, matching what
                // SetComboBoxItems adds for each kind.
                case TypeOfBerakning.Stiftelse:
                    if (StiftelseChooseBilaga.SelectedItem != null)
                    {
                        // The null check above guarantees SelectedItem is set, so the cast and
                        // Content read cannot fail on an empty box.
                        string selectedItem = ((ComboBoxItem)StiftelseChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXSTIFTELSE_BLANKETTER, selectedItem);
                        // Stiftelse, AB and HB call UpdateForPD4313, while the individual cases
                        // call UpdateForPD4XXX.
                        UpdateForPD4313(!selectedItem.Contains("INK3"));
                        if (Stiftelse_Auto.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.Stiftelse);
                            // Values are fetched for Stiftelse before "SS" is summed, the same
                            // order as in the Fysiker case.
                            Sum("SS", 2);
                        }
                    }
                    break;

                // This case mirrors Stiftelse with the NY box, the TAXSTIFTELSENY field,
                // Stiftelse_AutoNY and the "SSNY" key.
                case TypeOfBerakning.StiftelseNY:
                    if (StiftelseNYChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)StiftelseNYChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXSTIFTELSENY_BLANKETTER, selectedItem);
                        // Picking "4313NY" passes true because it does not contain "INK3"; picking
                        // "INK3" passes false.
                        UpdateForPD4313(!selectedItem.Contains("INK3"));
                        if (Stiftelse_AutoNY.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)TypeOfBerakning.StiftelseNY);
                            Sum("SSNY", 2);
                        }
                    }
                    break;


                // The AB cases read the AB boxes and store into the TAXAB fields, following the
                // same sequence as the cases above.
                case TypeOfBerakning.Aktiebolag:

                    if (ABChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)ABChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXAB_BLANKETTER, selectedItem);
                        // For example, "4313" contains no "INK2", so UpdateForPD4313 receives
                        // true; "INK2" gives false.
                        UpdateForPD4313(!selectedItem.Contains("INK2"));

                        if (Aktiebolag_Auto.IsChecked == true)
                        {
                            // The AB cases pass the plain numbers 3 and 4 instead of named
                            // Berakningar values.
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms(3);
                            Sum("BS", 2);
                        }
                    }
                    break;

                // This case mirrors the Aktiebolag case with the NY box, the TAXNYAB field,
                // Aktiebolag_AutoNY, the number 4 and the "BSNY" key.
                case TypeOfBerakning.AktiebolagNY:

                    if (ABNYChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)ABNYChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXNYAB_BLANKETTER, selectedItem);
                        UpdateForPD4313(!selectedItem.Contains("INK2"));
                        if (Aktiebolag_AutoNY.IsChecked == true)
                        {
                            WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetValuesFromForms(4);
                            Sum("BSNY", 2);
                        }
                    }
                    break;

                // The HB cases store into the TAXHB fields and test for "INK4" before updating the
                // PD state.
                case TypeOfBerakning.Handelsbolag:

                    if (HBChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)HBChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXHB_BLANKETTER, selectedItem);
                        // Picking "INK4" passes false and any 4313 label passes true, the same
                        // rule as for stiftelse and AB.
                        UpdateForPD4313(!selectedItem.Contains("INK4"));
                        if (HB_Auto.IsChecked == true)
                        {
                            // HB does not use GetValuesFromForms. GetValuesFromHB receives the
                            // active kind, so one call serves both the current year and NY.
                            GetValuesFromHB(typeOfBerakning);
                            Sum("SH", 2);
                        }
                    }
                    break;

                // This case mirrors the Handelsbolag one for the NY box, with HB_AutoNY and the
                // "SHNY" key.
                case TypeOfBerakning.HandelsbolagNY:
                    if (HBNYChooseBilaga.SelectedItem != null)
                    {
                        string selectedItem = ((ComboBoxItem)HBNYChooseBilaga.SelectedItem).Content.ToString();
                        WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetField(Fields.TAXHBNY_BLANKETTER, selectedItem);
                        UpdateForPD4313(!selectedItem.Contains("INK4"));
                        if (HB_AutoNY.IsChecked == true)
                        {
                            // Here typeOfBerakning is HandelsbolagNY, so the same GetValuesFromHB
                            // call fetches the NY values without a separate method.
                            GetValuesFromHB(typeOfBerakning);
                            Sum("SHNY", 2);
                        }
                    }
                    break;
            }
        }



    }
}
