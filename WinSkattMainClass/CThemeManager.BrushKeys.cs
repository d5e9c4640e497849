/*
 * Builds, for a theme manager nested in the main window class, parallel lists that link brush
 * resource keys for the Ribbon, ExplorerBar, NavigationBar and Wizard controls to text labels and
 * to empty value slots, and loads four custom resource dictionaries beside them. One private
 * method does all the work. It first asks the library's theme manager for one dictionary per
 * control under CustomDictionaryName. It then fills each control's key list and label list line by
 * line, and pads that control's value list with one null per key. Position is the only link
 * between a key, its label and its value, so a control's three lists must grow together and in the
 * same order.
 */
#region

using ActiproSoftware.Windows.Themes;
using ActiproSoftware.Windows.Controls.Ribbon.Themes;
using ActiproSoftware.Windows.Controls.Navigation.Themes;
using CoreMain;
using ActiproSoftware.Windows.Controls.Wizard.Themes;
using System.Windows;

#endregion

namespace WinSkattMainClass {
    public partial class WinSkattMain : MainCore {
        public partial class CThemeManager {
            /// <summary>
            /// Runs in five phases: the dictionaries, then the Ribbon, ExplorerBar, NavigationBar
            /// and Wizard sections. Each key section touches only its own three lists, so moving a
            /// whole section does not shift any other section's positions. Counted only from what
            /// it adds itself, the method adds 4 dictionaries, 313 Ribbon keys, 17 ExplorerBar
            /// keys, 46 NavigationBar keys and 11 Wizard keys, each with a matching label and null.
            /// It only adds and never clears, so a second call appends a full second copy of every
            /// key and label, and the padding loops then behave as traced at each loop.
            /// </summary>
            private void SetupCustomDictionaryInformation() {
                // Asks the library's static theme manager for the dictionary it returns for the
                // theme name CustomDictionaryName and the part name Ribbon. The explicit cast
                // means a returned object of another type raises InvalidCastException and stops
                // the method before any key is listed. A null result passes the cast and is stored
                // as a null entry. Writing out the full namespace makes the call bind to the
                // library type rather than to any same-named member visible inside WinSkattMain.
                CustomResourceDictionaryList.Add((ResourceDictionary)ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary(CustomDictionaryName, "Ribbon"));
                // The dictionaries go in as Ribbon, Wizard, ExplorerBar, NavigationBar, which is
                // not the order of the key sections below (Ribbon, ExplorerBar, NavigationBar,
                // Wizard). Starting from an empty list, the Wizard dictionary lands at position 1,
                // so any code that picks a dictionary by position depends on this order, not on
                // the section order.
                CustomResourceDictionaryList.Add((ResourceDictionary)ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary(CustomDictionaryName, "Wizard"));
                // The list keeps no record of which part name produced an entry; only its position
                // tells them apart. From an empty list, ExplorerBar sits at position 2. Adding
                // another dictionary in the middle would shift the positions of those after it.
                CustomResourceDictionaryList.Add((ResourceDictionary)ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary(CustomDictionaryName, "ExplorerBar"));
                // From an empty list, NavigationBar lands at position 3, the last of the four. If
                // any of these four calls throws, the dictionaries added before it stay in the
                // list, and every key, label and value list below stays as it was, because the key
                // sections run only after all four lookups succeed.
                CustomResourceDictionaryList.Add((ResourceDictionary)ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary(CustomDictionaryName, "NavigationBar"));

                #region Ribbon brush keys
                // On each line of this section, the first call adds a key to ResourceKeysRibbon
                // and the second adds a label to ResourceKeyRibbonNames, so after each line both
                // lists have grown by one. The key and label added together share a position.
                // Keeping both calls on one line helps them move or disappear together when lines
                // are edited. Offsets below count from the first key this method adds (they equal
                // list indexes when the list starts empty). This application button group fills
                // offsets 0 to 28 with 29 keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonForegroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonForegroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBackgroundFocusedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBackgroundFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBorderFocusedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBorderFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonInnerBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonInnerBorderPressedBrushKey");
                // The orb keys cover four parts: inner background, inner border, outer background
                // and outer border. Each part has hover, normal and pressed states, giving 4 × 3 =
                // 12 keys at offsets 9 to 20. Unlike the inner and outer keys around them, the orb
                // keys have no focused state, so the groups do not share a uniform size.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbInnerBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbInnerBorderPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOrbOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOrbOuterBorderPressedBrushKey");
                // The outer background and outer border each come in focused, hover, normal and
                // pressed, giving 8 keys at offsets 21 to 28. That closes the application button
                // group, whose 29 keys end just before the application menu keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBackgroundFocusedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBackgroundFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBorderFocusedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBorderFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationButtonOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationButtonOuterBorderPressedBrushKey");
                // The application menu keys take offsets 29 to 38, 10 keys in all. Apart from the
                // footer button, they are single keys with no state variants, such as the
                // additional content background, footer, header, outer border and side.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuAdditionalContentBackgroundBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuAdditionalContentBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterBrushKey");
                // The footer button has background keys for normal and pressed and border keys for
                // disabled, normal and pressed, with no hover key. These five keys sit at offsets
                // 31 to 35, between the plain footer key at 30 and the header key at 36.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterButtonBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterButtonBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterButtonBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterButtonBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterButtonBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterButtonBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterButtonBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterButtonBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuFooterButtonBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuFooterButtonBorderPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuHeaderBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuHeaderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuOuterBorderBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuOuterBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ApplicationMenuSideBrushKey); ResourceKeyRibbonNames.Add("ApplicationMenuSideBrushKey");
                // The two button group keys, background and border, take offsets 39 and 40.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ButtonGroupBackgroundBrushKey); ResourceKeyRibbonNames.Add("ButtonGroupBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ButtonGroupBorderBrushKey); ResourceKeyRibbonNames.Add("ButtonGroupBorderBrushKey");
                // The check box group fills offsets 41 to 56 with 16 keys: 1 foreground, 4 inner
                // background, 4 inner border, 3 outer background and 4 outer border. Because part
                // sizes vary, any code that steps through this group assuming four states per part
                // would drift by one from offset 53 onward.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxForegroundBrushKey); ResourceKeyRibbonNames.Add("CheckBoxForegroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxInnerBorderPressedBrushKey); ResourceKeyRibbonNames.Add("CheckBoxInnerBorderPressedBrushKey");
                // The outer background has only disabled, hover and pressed, at offsets 50 to 52,
                // with no normal state. The outer border that follows has all four states again,
                // at offsets 53 to 56.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.CheckBoxOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("CheckBoxOuterBorderPressedBrushKey");
                // The context menu keys take offsets 57 to 61: background, inner and outer border,
                // and the overflow button background in hover and normal.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextMenuBackgroundBrushKey); ResourceKeyRibbonNames.Add("ContextMenuBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextMenuInnerBorderBrushKey); ResourceKeyRibbonNames.Add("ContextMenuInnerBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextMenuOuterBorderBrushKey); ResourceKeyRibbonNames.Add("ContextMenuOuterBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextMenuOverflowButtonBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ContextMenuOverflowButtonBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextMenuOverflowButtonBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ContextMenuOverflowButtonBackgroundNormalBrushKey");
                // The contextual tab group keys take offsets 62 to 65: background, foreground, and
                // the separators above and below.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextualTabGroupBackgroundBrushKey); ResourceKeyRibbonNames.Add("ContextualTabGroupBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextualTabGroupForegroundBrushKey); ResourceKeyRibbonNames.Add("ContextualTabGroupForegroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextualTabGroupSeparatorAboveBrushKey); ResourceKeyRibbonNames.Add("ContextualTabGroupSeparatorAboveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ContextualTabGroupSeparatorBelowBrushKey); ResourceKeyRibbonNames.Add("ContextualTabGroupSeparatorBelowBrushKey");
                // The edit control keys take offsets 66 to 71. Background has disabled, hover and
                // normal, border has disabled and normal, and the button part has only a hover
                // background.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("EditControlBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("EditControlBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("EditControlBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("EditControlBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlBorderNormalBrushKey); ResourceKeyRibbonNames.Add("EditControlBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.EditControlButtonPartBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("EditControlButtonPartBackgroundHoverBrushKey");
                // The collapsed group keys take offsets 72 to 81, 10 keys in all. They cover the
                // background in hover, normal and pressed, image border and label background, the
                // inner border in hover and normal, and the outer border in hover, normal and
                // pressed.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedImageBorderBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedImageBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedImageLabelBackgroundBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedImageLabelBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedOuterBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupCollapsedOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("GroupCollapsedOuterBorderPressedBrushKey");
                // The expanded group keys take offsets 82 to 85: background hover, inner border,
                // and outer border in hover and normal.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupExpandedBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("GroupExpandedBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupExpandedInnerBorderBrushKey); ResourceKeyRibbonNames.Add("GroupExpandedInnerBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupExpandedOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("GroupExpandedOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupExpandedOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("GroupExpandedOuterBorderNormalBrushKey");
                // The group label keys take offsets 86 to 90: background in hover and normal, two
                // dialog launcher glyph keys, and foreground.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupLabelBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("GroupLabelBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupLabelBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("GroupLabelBackgroundNormalBrushKey");
                // The two dialog launcher glyph keys carry digits in their names and sit at
                // offsets 88 and 89. The one ending in 1 is added first, so reversing these lines
                // would swap their positions in both lists.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupLabelDialogLauncherGlyph1BrushKey); ResourceKeyRibbonNames.Add("GroupLabelDialogLauncherGlyph1BrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupLabelDialogLauncherGlyph2BrushKey); ResourceKeyRibbonNames.Add("GroupLabelDialogLauncherGlyph2BrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.GroupLabelForegroundBrushKey); ResourceKeyRibbonNames.Add("GroupLabelForegroundBrushKey");
                // The key tip keys (background, border, foreground) take offsets 91 to 93.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.KeyTipBackgroundBrushKey); ResourceKeyRibbonNames.Add("KeyTipBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.KeyTipBorderBrushKey); ResourceKeyRibbonNames.Add("KeyTipBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.KeyTipForegroundBrushKey); ResourceKeyRibbonNames.Add("KeyTipForegroundBrushKey");
                // The menu item keys take offsets 94 to 98: check background, check border,
                // foreground, disabled foreground, and icon column background.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuItemCheckBackgroundBrushKey); ResourceKeyRibbonNames.Add("MenuItemCheckBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuItemCheckBorderBrushKey); ResourceKeyRibbonNames.Add("MenuItemCheckBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuItemForegroundBrushKey); ResourceKeyRibbonNames.Add("MenuItemForegroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuItemForegroundDisabledBrushKey); ResourceKeyRibbonNames.Add("MenuItemForegroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuItemIconColumnBackgroundBrushKey); ResourceKeyRibbonNames.Add("MenuItemIconColumnBackgroundBrushKey");
                // The labeled separator background and the dark and light menu separators take
                // offsets 99 to 101.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuLabeledSeparatorBackgroundBrushKey); ResourceKeyRibbonNames.Add("MenuLabeledSeparatorBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuSeparatorDarkBrushKey); ResourceKeyRibbonNames.Add("MenuSeparatorDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MenuSeparatorLightBrushKey); ResourceKeyRibbonNames.Add("MenuSeparatorLightBrushKey");
                // The month calendar keys take offsets 102 to 105: border, glyph, selection
                // background and title background.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MonthCalendarBorderBrushKey); ResourceKeyRibbonNames.Add("MonthCalendarBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MonthCalendarGlyphBrushKey); ResourceKeyRibbonNames.Add("MonthCalendarGlyphBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MonthCalendarSelectionBackgroundBrushKey); ResourceKeyRibbonNames.Add("MonthCalendarSelectionBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.MonthCalendarTitleBackgroundBrushKey); ResourceKeyRibbonNames.Add("MonthCalendarTitleBackgroundBrushKey");
                // The popup gallery keys take offsets 106 to 112, 7 keys in all. They cover the
                // filter background, the filter foreground in hover and normal, and four resize
                // grip keys: background, dark, light and separator.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryFilterBackgroundBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryFilterBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryFilterForegroundHoverBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryFilterForegroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryFilterForegroundNormalBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryFilterForegroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryResizeGripBackgroundBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryResizeGripBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryResizeGripDarkBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryResizeGripDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryResizeGripLightBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryResizeGripLightBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.PopupGalleryResizeGripSeparatorBrushKey); ResourceKeyRibbonNames.Add("PopupGalleryResizeGripSeparatorBrushKey");
                // The quick access toolbar keys take offsets 113 to 117: three for the below
                // position (background, inner and outer border) and two for the overflow popup
                // (background and border).
                ResourceKeysRibbon.Add(RibbonCommonDictionary.QatBelowBackgroundBrushKey); ResourceKeyRibbonNames.Add("QatBelowBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.QatBelowInnerBorderBrushKey); ResourceKeyRibbonNames.Add("QatBelowInnerBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.QatBelowOuterBorderBrushKey); ResourceKeyRibbonNames.Add("QatBelowOuterBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.QatOverflowPopupBackgroundBrushKey); ResourceKeyRibbonNames.Add("QatOverflowPopupBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.QatOverflowPopupBorderBrushKey); ResourceKeyRibbonNames.Add("QatOverflowPopupBorderBrushKey");
                // The single ribbon background key sits at offset 118, between the toolbar keys
                // and the large ribbon control group.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonBackgroundBrushKey); ResourceKeyRibbonNames.Add("RibbonBackgroundBrushKey");
                // The ribbon control group fills offsets 119 to 152 with 34 keys. The drop-down
                // arrow key comes first, at 119. Inner border, label foreground, large background
                // and large radial background follow, then outer border, right arrow, small
                // background and small radial background.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlDropDownArrowBrushKey); ResourceKeyRibbonNames.Add("RibbonControlDropDownArrowBrushKey");
                // The inner border comes in six states, disabled, hover, hover selected, popup
                // open, pressed and selected, at offsets 120 to 125. The outer border block below
                // repeats the same six states. The label foreground pair (normal, disabled)
                // follows at 126 and 127.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlInnerBorderSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlInnerBorderSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLabelForegroundBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLabelForegroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLabelForegroundDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLabelForegroundDisabledBrushKey");
                // The large background comes in seven states, adding semi hover to the six border
                // states, at offsets 128 to 134. The two large radial background keys, popup open
                // and pressed, follow at 135 and 136.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeBackgroundSemiHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeBackgroundSemiHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeRadialBackgroundPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlLargeRadialBackgroundPressedBrushKey");
                // The outer border's six states take offsets 137 to 142, and the right arrow key
                // takes 143.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlOuterBorderSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlOuterBorderSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlRightArrowBrushKey); ResourceKeyRibbonNames.Add("RibbonControlRightArrowBrushKey");
                // The small background mirrors the large one, with seven states at offsets 144 to
                // 150, followed by its two radial keys at 151 and 152. So the large and small sets
                // stand 16 positions apart: 128 and 144, 136 and 152.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundSelectedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallBackgroundSemiHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallBackgroundSemiHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPopupOpenBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallRadialBackgroundPopupOpenBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("RibbonControlSmallRadialBackgroundPressedBrushKey");
                // The ribbon gallery keys take offsets 153 to 162. Background and border each come
                // in hover and normal. The gallery button has background, inner border and outer
                // border, each in disabled and normal.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryBorderHoverBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryBorderNormalBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonBackgroundDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonBackgroundDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonInnerBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonInnerBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonOuterBorderDisabledBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonOuterBorderDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGalleryButtonOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("RibbonGalleryButtonOuterBorderNormalBrushKey");
                // The group scroll button border comes in dark and light, at offsets 163 and 164.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGroupScrollButtonBorderDarkBrushKey); ResourceKeyRibbonNames.Add("RibbonGroupScrollButtonBorderDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.RibbonGroupScrollButtonBorderLightBrushKey); ResourceKeyRibbonNames.Add("RibbonGroupScrollButtonBorderLightBrushKey");
                // The screen tip keys (background, border, foreground) take offsets 165 to 167.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScreenTipBackgroundBrushKey); ResourceKeyRibbonNames.Add("ScreenTipBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScreenTipBorderBrushKey); ResourceKeyRibbonNames.Add("ScreenTipBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScreenTipForegroundBrushKey); ResourceKeyRibbonNames.Add("ScreenTipForegroundBrushKey");
                // The scroll bar group fills offsets 168 to 191 with 24 keys. It opens with five
                // horizontal button keys at 168 to 172: background in hover, normal and pressed,
                // then the alternate foreground before the plain foreground.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonHorizontalBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonHorizontalBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonHorizontalBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonHorizontalBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonHorizontalBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonHorizontalBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonHorizontalForegroundAlternateBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonHorizontalForegroundAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonHorizontalForegroundBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonHorizontalForegroundBrushKey");
                // The button inner border in hover, normal and pressed takes offsets 173 to 175,
                // and the matching outer border takes 176 to 178. These apply to neither direction
                // in particular, since the names carry no horizontal or vertical part.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonInnerBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonInnerBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonInnerBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonInnerBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonInnerBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonInnerBorderPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonOuterBorderNormalBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonOuterBorderNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonOuterBorderPressedBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonOuterBorderPressedBrushKey");
                // The vertical button keys copy the horizontal pattern at offsets 179 to 183, so a
                // vertical key sits 11 positions after its horizontal counterpart: 168 and 179,
                // 172 and 183.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonVerticalBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonVerticalBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonVerticalBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonVerticalBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonVerticalBackgroundPressedBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonVerticalBackgroundPressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonVerticalForegroundAlternateBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonVerticalForegroundAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarButtonVerticalForegroundBrushKey); ResourceKeyRibbonNames.Add("ScrollBarButtonVerticalForegroundBrushKey");
                // The thumb decoration dark and light keys take offsets 184 and 185.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarThumbDecorationDarkBrushKey); ResourceKeyRibbonNames.Add("ScrollBarThumbDecorationDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarThumbDecorationLightBrushKey); ResourceKeyRibbonNames.Add("ScrollBarThumbDecorationLightBrushKey");
                // The track keys take offsets 186 to 191. A border pair comes first, then
                // horizontal and vertical background pairs, with the alternate key before the
                // plain one in each pair.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackBorderAlternateBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackBorderAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackBorderBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackHorizontalBackgroundAlternateBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackHorizontalBackgroundAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackHorizontalBackgroundBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackHorizontalBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackVerticalBackgroundAlternateBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackVerticalBackgroundAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.ScrollBarTrackVerticalBackgroundBrushKey); ResourceKeyRibbonNames.Add("ScrollBarTrackVerticalBackgroundBrushKey");
                // The dark and light separator keys take offsets 192 and 193.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.SeparatorDarkBrushKey); ResourceKeyRibbonNames.Add("SeparatorDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.SeparatorLightBrushKey); ResourceKeyRibbonNames.Add("SeparatorLightBrushKey");
                // The status bar group fills offsets 194 to 207 with 14 keys. Border, button group
                // background and border, the item background pair, and the resize grip dark and
                // light keys take offsets 194 to 200.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarBorderBrushKey); ResourceKeyRibbonNames.Add("StatusBarBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarButtonGroupBackgroundBrushKey); ResourceKeyRibbonNames.Add("StatusBarButtonGroupBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarButtonGroupBorderBrushKey); ResourceKeyRibbonNames.Add("StatusBarButtonGroupBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarItemBackgroundAlternateBrushKey); ResourceKeyRibbonNames.Add("StatusBarItemBackgroundAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarItemBackgroundBrushKey); ResourceKeyRibbonNames.Add("StatusBarItemBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarResizeGripDarkBrushKey); ResourceKeyRibbonNames.Add("StatusBarResizeGripDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarResizeGripLightBrushKey); ResourceKeyRibbonNames.Add("StatusBarResizeGripLightBrushKey");
                // The slider keys take offsets 201 to 207: border, button background, glyph, inner
                // and outer button backgrounds, and the dark and light track keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderBorderBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderButtonBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderButtonBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderButtonGlyphBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderButtonGlyphBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderButtonInnerBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderButtonInnerBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderButtonOuterBackgroundNormalBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderButtonOuterBackgroundNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderTrackDarkBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderTrackDarkBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.StatusBarSliderTrackLightBrushKey); ResourceKeyRibbonNames.Add("StatusBarSliderTrackLightBrushKey");
                // The tab group fills offsets 208 to 229 with 22 keys. It opens with seven
                // background keys at 208 to 214 (focused bottom, focused, highlight alternate
                // hover, highlight hover, hover, selected bottom, selected). Two border highlight
                // keys follow at 215 and 216, three content keys at 217 to 219, and two foreground
                // keys at 220 and 221.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundFocusedBottomBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundFocusedBottomBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundFocusedBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundHighlightAlternateHoverBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundHighlightAlternateHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundHighlightHoverBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundHighlightHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundHoverBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundSelectedBottomBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundSelectedBottomBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBackgroundSelectedBrushKey); ResourceKeyRibbonNames.Add("TabBackgroundSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBorderHighlightHoverBrushKey); ResourceKeyRibbonNames.Add("TabBorderHighlightHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabBorderHighlightHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("TabBorderHighlightHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabContentBackgroundBrushKey); ResourceKeyRibbonNames.Add("TabContentBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabContentInnerBorderBrushKey); ResourceKeyRibbonNames.Add("TabContentInnerBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabContentOuterBorderBrushKey); ResourceKeyRibbonNames.Add("TabContentOuterBorderBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabForegroundHoverBrushKey); ResourceKeyRibbonNames.Add("TabForegroundHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabForegroundSelectedBrushKey); ResourceKeyRibbonNames.Add("TabForegroundSelectedBrushKey");
                // The inner border keys take offsets 222 to 224 and the outer border keys take 225
                // to 228. Only the outer border has a plain hover key. The tab separator at 229
                // ends the tab group.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabInnerBorderFocusedBrushKey); ResourceKeyRibbonNames.Add("TabInnerBorderFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabInnerBorderHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("TabInnerBorderHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabInnerBorderSelectedBrushKey); ResourceKeyRibbonNames.Add("TabInnerBorderSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabOuterBorderFocusedBrushKey); ResourceKeyRibbonNames.Add("TabOuterBorderFocusedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabOuterBorderHoverBrushKey); ResourceKeyRibbonNames.Add("TabOuterBorderHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabOuterBorderHoverSelectedBrushKey); ResourceKeyRibbonNames.Add("TabOuterBorderHoverSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabOuterBorderSelectedBrushKey); ResourceKeyRibbonNames.Add("TabOuterBorderSelectedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.TabSeparatorBrushKey); ResourceKeyRibbonNames.Add("TabSeparatorBrushKey");
                // The window frame keys fill offsets 230 to 240: background at 230, the active and
                // inactive borders at 231 and 232, then eight inner border keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowBackgroundBrushKey); ResourceKeyRibbonNames.Add("WindowBackgroundBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowBorderInactiveBrushKey");
                // The inner border keys run bottom, left, right, top, each as an active then an
                // inactive key, at offsets 233 to 240. An active key is always followed directly
                // by its inactive partner.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerBottomBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerBottomBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerBottomBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerBottomBorderInactiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerLeftBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerLeftBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerLeftBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerLeftBorderInactiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerRightBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerRightBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerRightBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerRightBorderInactiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerTopBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerTopBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowInnerTopBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowInnerTopBorderInactiveBrushKey");
                // The title bar group is the largest run, 71 keys at offsets 241 to 311.
                // Application name foreground (241, 242) and background (243, 244) come first,
                // each as active then inactive. The four button blocks follow, and then the
                // document name, shadow and inner border keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarApplicationNameForegroundActiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarApplicationNameForegroundActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarApplicationNameForegroundInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarApplicationNameForegroundInactiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarBackgroundActiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarBackgroundActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarBackgroundInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarBackgroundInactiveBrushKey");
                // The button background block has 20 keys at offsets 245 to 264. The active half
                // runs disabled, hover, hover highlight, normal, pressed and pressed highlight,
                // with the alternate key before the plain one in each state (12 keys). The
                // inactive half has no pressed states, giving 8 keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverHighlightAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveHoverHighlightAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverHighlightBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveHoverHighlightBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActiveNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActivePressedAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActivePressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedHighlightAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActivePressedHighlightAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedHighlightBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundActivePressedHighlightBrushKey");
                // The inactive background keys start at offset 257 and end at 264, because the
                // inactive set drops both pressed and pressed highlight. The blocks that follow
                // drop only pressed on the inactive side.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveHoverHighlightAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveHoverHighlightAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveHoverHighlightBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveHoverHighlightBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonBackgroundInactiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonBackgroundInactiveNormalBrushKey");
                // The foreground, inner border and outer border blocks each have 14 keys. That is
                // 8 active keys (disabled, hover, normal, pressed, each alternate then plain) and
                // 6 inactive keys. They take offsets 265 to 278, 279 to 292 and 293 to 306 in
                // turn, so each block starts 14 positions after the one before it.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActiveNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActivePressedAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActivePressedAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundActivePressedBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundActivePressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonForegroundInactiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonForegroundInactiveNormalBrushKey");
                // The inner border block starts at offset 279. Its active pressed pair sits at 285
                // and 286, and its inactive keys run 287 to 292.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActiveNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActivePressedAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActivePressedAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderActivePressedBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderActivePressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonInnerBorderInactiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonInnerBorderInactiveNormalBrushKey");
                // The outer border block starts at offset 293 and ends at 306, which completes the
                // four button blocks before the remaining title bar keys.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("XXWindowTitleBarButtonOuterBorderActiveHoverAlternateBrushKeyXX");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActiveNormalBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActivePressedAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActivePressedAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderActivePressedBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderActivePressedBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveDisabledAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveDisabledAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveDisabledBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveDisabledBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveHoverAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveHoverAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveHoverBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveHoverBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveNormalAlternateBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveNormalAlternateBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarButtonOuterBorderInactiveNormalBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarButtonOuterBorderInactiveNormalBrushKey");
                // The document name foreground takes offsets 307 and 308, as active then inactive.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarDocumentNameForegroundActiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarDocumentNameForegroundActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarDocumentNameForegroundInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarDocumentNameForegroundInactiveBrushKey");
                // The foreground shadow has only an active key, at offset 309. The inner border
                // active and inactive keys take 310 and 311.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarForegroundShadowActiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarForegroundShadowActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarInnerBorderActiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarInnerBorderActiveBrushKey");
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowTitleBarInnerBorderInactiveBrushKey); ResourceKeyRibbonNames.Add("WindowTitleBarInnerBorderInactiveBrushKey");
                // The workspace background is the last Ribbon key, at offset 312, so the section
                // adds 313 keys and 313 labels in all.
                ResourceKeysRibbon.Add(RibbonCommonDictionary.WindowWorkspaceBackgroundBrushKey); ResourceKeyRibbonNames.Add("WindowWorkspaceBackgroundBrushKey");
                // This loop must run after the last Ribbon add, because it reads Count to decide
                // how many slots to create. If the key list starts empty, Count is 313 and the
                // loop adds 313 nulls, at value positions 0 to 312 that line up with the keys.
                // Count is checked on each pass but stays fixed, since the body touches only the
                // value list. A key added below this loop would get a label but no value slot. If
                // the key list already held n keys, the loop adds n + 313 nulls, not 313.
                for (int i = 0; i < ResourceKeysRibbon.Count; i++) {
                    // Each value slot starts as null, meaning no brush value is stored for that
                    // key. Code that reads a value by a key's position therefore has to allow for
                    // null.
                    ResourceKeyRibbonValues.Add(null);
                }
                #endregion

                #region ExplorerBar brush keys
                // This section pairs keys and labels on the ExplorerBar lists, in the same way as
                // the Ribbon section. It adds 17 keys at offsets 0 to 16, counted from its own
                // first key. Labels are unique only within one control's list. BackgroundBrushKey,
                // for instance, appears here and also in the NavigationBar labels, where it stands
                // for NavigationBarCommonDictionary's key. A lookup by label therefore has to
                // choose the control first.
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.BackgroundBrushKey); ResourceKeyExplorerBarNames.Add("BackgroundBrushKey");
                // The expander background and border keys have only the normal state, each as an
                // alternate key followed by the plain one, at offsets 1 to 4. Here the alternate
                // marker comes at the end of the name, just before BrushKey.
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderBackgroundNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderBackgroundNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderBackgroundNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderBackgroundNormalBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderBorderNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderBorderNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderBorderNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderBorderNormalBrushKey");
                // The expander header keys take offsets 5 to 16 as six alternate-and-plain pairs:
                // background hover and normal, button background normal, button border normal, and
                // foreground hover and normal. The plain key of a pair is always one position
                // after its alternate.
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderBackgroundHoverAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderBackgroundHoverBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderBackgroundNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderBackgroundNormalBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderButtonBackgroundNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderButtonBackgroundNormalBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderButtonBorderNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderButtonBorderNormalBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderForegroundHoverAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderForegroundHoverAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderForegroundHoverBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderForegroundHoverBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderForegroundNormalAlternateBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderForegroundNormalAlternateBrushKey");
                ResourceKeysExplorerBar.Add(ExplorerBarCommonDictionary.ExpanderHeaderForegroundNormalBrushKey); ResourceKeyExplorerBarNames.Add("ExpanderHeaderForegroundNormalBrushKey");
                // This loop pads the ExplorerBar values on the same rule as the Ribbon loop. From
                // an empty key list it adds 17 nulls for positions 0 to 16. Keys added after it
                // would have no value slot.
                for (int i = 0; i < ResourceKeysExplorerBar.Count; i++) {
                    // The null means no brush value is stored yet for the ExplorerBar key at that
                    // position.
                    ResourceKeyExplorerBarValues.Add(null);
                }
                #endregion

                #region NavigationBar brush keys
                // This section fills the NavigationBar lists with 46 keys at offsets 0 to 45,
                // counted from its own first key. The control-wide background and border keys take
                // 0 and 1.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.BackgroundBrushKey); ResourceKeyNavigationBarNames.Add("BackgroundBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.BorderBrushKey); ResourceKeyNavigationBarNames.Add("BorderBrushKey");
                // The alternate expander keys take offsets 2 to 21. Seven header keys (border
                // hover and normal, foreground normal, and inner and outer background in hover and
                // normal) come first. Here the alternate marker follows Expander in the name,
                // instead of ending it as in the ExplorerBar keys.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderBorderHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderBorderHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderBorderNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderBorderNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderForegroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderForegroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderInnerBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderInnerBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderInnerBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderInnerBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderOuterBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderOuterBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateHeaderOuterBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateHeaderOuterBackgroundNormalBrushKey");
                // The alternate toggle button has 13 keys at offsets 9 to 21. Background, glyph
                // border, inner border and outer border each come in hover, normal and pressed,
                // and a single glyph fill key sits at offset 15, between the glyph border and the
                // inner border.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonBackgroundPressedBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonBackgroundPressedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonGlyphBorderHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonGlyphBorderHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonGlyphBorderNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonGlyphBorderNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonGlyphBorderPressedBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonGlyphBorderPressedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonGlyphFillBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonGlyphFillBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonInnerBorderHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonInnerBorderHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonInnerBorderNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonInnerBorderNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonInnerBorderPressedBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonInnerBorderPressedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonOuterBorderHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonOuterBorderHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonOuterBorderNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonOuterBorderNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderAlternateToggleButtonOuterBorderPressedBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderAlternateToggleButtonOuterBorderPressedBrushKey");
                // The plain expander header keys (accent, background hover and normal, foreground
                // normal) take offsets 22 to 25.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderHeaderAccentBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderHeaderAccentBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderHeaderBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderHeaderBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderHeaderBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderHeaderBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.ExpanderHeaderForegroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("ExpanderHeaderForegroundNormalBrushKey");
                // The pane header keys take offsets 26 to 30: accent, background normal, button
                // background hover and pressed, and foreground normal.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.HeaderAccentBrushKey); ResourceKeyNavigationBarNames.Add("HeaderAccentBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.HeaderBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("HeaderBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.HeaderButtonBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("HeaderButtonBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.HeaderButtonBackgroundPressedBrushKey); ResourceKeyNavigationBarNames.Add("HeaderButtonBackgroundPressedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.HeaderForegroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("HeaderForegroundNormalBrushKey");
                // The menu background key sits at offset 31.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MenuBackgroundBrushKey); ResourceKeyNavigationBarNames.Add("MenuBackgroundBrushKey");
                // The minimized popup toggle button keys take offsets 32 to 37. There are four
                // background states (hover, hover selected, normal, selected) and two foreground
                // states (disabled, normal).
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundHoverSelectedBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonBackgroundHoverSelectedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundSelectedBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonBackgroundSelectedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundDisabledBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonForegroundDisabledBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("MinimizedPopupToggleButtonForegroundNormalBrushKey");
                // The pane header keys take offsets 38 to 43. Background comes in hover, hover
                // selected, normal and selected, and foreground in normal and selected.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderBackgroundHoverBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderBackgroundHoverBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderBackgroundHoverSelectedBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderBackgroundHoverSelectedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderBackgroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderBackgroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderBackgroundSelectedBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderBackgroundSelectedBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderForegroundNormalBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderForegroundNormalBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.PaneHeaderForegroundSelectedBrushKey); ResourceKeyNavigationBarNames.Add("PaneHeaderForegroundSelectedBrushKey");
                // The splitter background takes offset 44, and the window background takes 45, the
                // last NavigationBar key.
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.SplitterBackgroundBrushKey); ResourceKeyNavigationBarNames.Add("SplitterBackgroundBrushKey");
                ResourceKeysNavigationBar.Add(NavigationBarCommonDictionary.WindowBackgroundBrushKey); ResourceKeyNavigationBarNames.Add("WindowBackgroundBrushKey");
                // This loop pads the NavigationBar values. From an empty key list Count is 46, so
                // it adds 46 nulls for positions 0 to 45. If the key list already held n keys, it
                // adds n + 46.
                for (int i = 0; i < ResourceKeysNavigationBar.Count; i++) {
                    // Each null marks a NavigationBar key with no stored brush value. Its position
                    // matches the key and label added at the same step above.
                    ResourceKeyNavigationBarValues.Add(null);
                }
                #endregion

                #region Wizard brush keys
                // This section fills the Wizard lists with 11 keys at offsets 0 to 10, counted
                // from its own first key. The background, button container background and button
                // container border take 0 to 2.
                ResourceKeysWizard.Add(WizardCommonDictionary.BackgroundBrushKey); ResourceKeyWizardNames.Add("BackgroundBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.ButtonContainerBackgroundBrushKey); ResourceKeyWizardNames.Add("ButtonContainerBackgroundBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.ButtonContainerBorderBrushKey); ResourceKeyWizardNames.Add("ButtonContainerBorderBrushKey");
                // The page keys come in three page kinds: blank, exterior and interior. Blank has
                // only a background and a header background, at offsets 3 and 4, with no border
                // key.
                ResourceKeysWizard.Add(WizardCommonDictionary.PageBlankBackgroundBrushKey); ResourceKeyWizardNames.Add("PageBlankBackgroundBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.PageBlankHeaderBackgroundBrushKey); ResourceKeyWizardNames.Add("PageBlankHeaderBackgroundBrushKey");
                // The exterior page keys (background, border, header background) take offsets 5 to
                // 7.
                ResourceKeysWizard.Add(WizardCommonDictionary.PageExteriorBackgroundBrushKey); ResourceKeyWizardNames.Add("PageExteriorBackgroundBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.PageExteriorBorderBrushKey); ResourceKeyWizardNames.Add("PageExteriorBorderBrushKey);");
                ResourceKeysWizard.Add(WizardCommonDictionary.PageExteriorHeaderBackgroundBrushKey); ResourceKeyWizardNames.Add("PageExteriorHeaderBackgroundBrushKey");
                // The interior page keys follow the exterior pattern at offsets 8 to 10, so an
                // interior key sits three positions after its exterior counterpart.
                ResourceKeysWizard.Add(WizardCommonDictionary.PageInteriorBackgroundBrushKey); ResourceKeyWizardNames.Add("PageInteriorBackgroundBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.PageInteriorBorderBrushKey); ResourceKeyWizardNames.Add("PageInteriorBorderBrushKey");
                ResourceKeysWizard.Add(WizardCommonDictionary.PageInteriorHeaderBackgroundBrushKey); ResourceKeyWizardNames.Add("PageInteriorHeaderBackgroundBrushKey");
                // This last padding loop sizes the Wizard values from the Wizard key count. From
                // an empty list that is 11 nulls for positions 0 to 10, which leaves all four
                // controls with value lists as long as their key lists.
                for (int i = 0; i < ResourceKeysWizard.Count; i++) {
                    // The null marks a Wizard key with no brush value stored.
                    ResourceKeyWizardValues.Add(null);
                }
                #endregion
            }
        }
    }
}
