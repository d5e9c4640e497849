// Stand-in for the ActiproSoftware WPF controls: the resource keys of the brushes that theme
// the navigation bar and its panes and the explorer bar and its expanders.
// Generated from the keys that the project names; each key is a ComponentResourceKey whose id is its name.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Navigation.Themes
{
    /// <summary>Resource keys of the brushes of the navigation bar and its panes.</summary>
    public static class NavigationBarCommonDictionary
    {
        public static readonly ComponentResourceKey BackgroundBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "BackgroundBrushKey");
        public static readonly ComponentResourceKey BorderBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "BorderBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderBorderHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderBorderHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderBorderNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderForegroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderInnerBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderInnerBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderInnerBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderInnerBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderOuterBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderOuterBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateHeaderOuterBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateHeaderOuterBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonBackgroundPressedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonBackgroundPressedBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonGlyphBorderHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonGlyphBorderHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonGlyphBorderNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonGlyphBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonGlyphBorderPressedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonGlyphBorderPressedBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonGlyphFillBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonGlyphFillBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonInnerBorderHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonInnerBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonInnerBorderPressedBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonOuterBorderHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonOuterBorderHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonOuterBorderNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonOuterBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderAlternateToggleButtonOuterBorderPressedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderAlternateToggleButtonOuterBorderPressedBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderAccentBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderHeaderAccentBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderHeaderBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderHeaderBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "ExpanderHeaderForegroundNormalBrushKey");
        public static readonly ComponentResourceKey HeaderAccentBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "HeaderAccentBrushKey");
        public static readonly ComponentResourceKey HeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "HeaderBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey HeaderButtonBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "HeaderButtonBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey HeaderButtonBackgroundPressedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "HeaderButtonBackgroundPressedBrushKey");
        public static readonly ComponentResourceKey HeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "HeaderForegroundNormalBrushKey");
        public static readonly ComponentResourceKey MenuBackgroundBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MenuBackgroundBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonBackgroundHoverSelectedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonBackgroundHoverSelectedBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonBackgroundSelectedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonBackgroundSelectedBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonForegroundDisabledBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonForegroundDisabledBrushKey");
        public static readonly ComponentResourceKey MinimizedPopupToggleButtonForegroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "MinimizedPopupToggleButtonForegroundNormalBrushKey");
        public static readonly ComponentResourceKey PaneHeaderBackgroundHoverBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey PaneHeaderBackgroundHoverSelectedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderBackgroundHoverSelectedBrushKey");
        public static readonly ComponentResourceKey PaneHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey PaneHeaderBackgroundSelectedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderBackgroundSelectedBrushKey");
        public static readonly ComponentResourceKey PaneHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderForegroundNormalBrushKey");
        public static readonly ComponentResourceKey PaneHeaderForegroundSelectedBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "PaneHeaderForegroundSelectedBrushKey");
        public static readonly ComponentResourceKey SplitterBackgroundBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "SplitterBackgroundBrushKey");
        public static readonly ComponentResourceKey WindowBackgroundBrushKey = new ComponentResourceKey(typeof(NavigationBarCommonDictionary), "WindowBackgroundBrushKey");
    }

    /// <summary>Resource keys of the brushes of the explorer bar and its expanders.</summary>
    public static class ExplorerBarCommonDictionary
    {
        public static readonly ComponentResourceKey BackgroundBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "BackgroundBrushKey");
        public static readonly ComponentResourceKey ExpanderBackgroundNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderBackgroundNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderBorderNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderBorderNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderBorderNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundHoverAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderBackgroundHoverAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundHoverBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderBackgroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderBackgroundNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderButtonBackgroundNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderButtonBackgroundNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderButtonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderButtonBackgroundNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderButtonBorderNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderButtonBorderNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderButtonBorderNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderButtonBorderNormalBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderForegroundHoverAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderForegroundHoverAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderForegroundHoverBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderForegroundHoverBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderForegroundNormalAlternateBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderForegroundNormalAlternateBrushKey");
        public static readonly ComponentResourceKey ExpanderHeaderForegroundNormalBrushKey = new ComponentResourceKey(typeof(ExplorerBarCommonDictionary), "ExpanderHeaderForegroundNormalBrushKey");
    }
}
