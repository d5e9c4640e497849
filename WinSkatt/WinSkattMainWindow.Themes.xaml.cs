#pragma warning disable 1591

namespace WinSkatt {
    
    
    /// <summary>
    /// WinSkattMainWindow
    /// </summary>
    public partial class WinSkattMainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        /// <summary>
        /// Re-styles the ribbon, navigation bar and explorer bar themes with the application's colours.
        /// </summary>
        public static void RestyleThemes() {
            // Windows style for the window's ribbon, titlebar, etc
			System.Windows.ResourceDictionary dictionary;

			// Make Luna windows background match ours
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("LunaHomestead", "Ribbon");
			// ResourceDictionary.Add throws when the key is already present, and Remove does
			// nothing when the key is absent. Calling Remove first therefore lets the Add succeed
			// whether or not the theme defined the key. Every replacement below follows this
			// pattern. Dropping a Remove would make its Add throw and stop the method partway,
			// after some dictionaries were registered and before the rest were touched.
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowBackgroundBrushKey);
			// FromArgb takes alpha first, then red, green and blue, each from 0 to 255. Alpha 255
			// makes the brush fully opaque, here with red 156, green 166 and blue 95.
			System.Windows.Media.Brush newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 156, 166, 95));
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowBackgroundBrushKey, newBrush);
			// This brush controls the corners backgrounds behind the Form and Navigation group toggle buttons
			dictionary.Remove(ActiproSoftware.Windows.Controls.Wizard.Themes.WizardCommonDictionary.PageExteriorHeaderBackgroundBrushKey);
			// The (start, end, angle) constructor with an angle of 90 degrees runs the gradient
			// vertically, from Olive at the top to White at the bottom. newBrush is reassigned
			// here, so this key gets a different object from the solid window background brush.
			newBrush = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Colors.Olive, System.Windows.Media.Colors.White, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Wizard.Themes.WizardCommonDictionary.PageExteriorHeaderBackgroundBrushKey, newBrush); 
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundSelectedBrushKey);
			// This is the same gradient as the one above, built again as a separate object, so the
			// two keys do not share one brush instance.
			newBrush = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Colors.Olive, System.Windows.Media.Colors.White, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundSelectedBrushKey, newBrush);
			
			// The theme name and category strings are written out literally in both the
			// GetResourceDictionary call and the Register call. Renaming one and not the other
			// would register the edits under a different theme or category from the one they were
			// read from.
			ActiproSoftware.Windows.Themes.ThemeManager.Register("LunaHomestead", "Ribbon", dictionary);
			dictionary = null;

			// Only one key changes in the Silver navigation bar: the selected pane header
			// background.
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Silver", "NavigationBar");
			// Adjust Silver theme window background to something closer to Blue's but not too dark
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundSelectedBrushKey);
			// The vertical gradient runs from Silver at the top to White at the bottom, in the
			// same shape as the Olive gradient used for LunaHomestead.
			newBrush = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Colors.Silver, System.Windows.Media.Colors.White, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundSelectedBrushKey, newBrush);

			ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Silver", "NavigationBar", dictionary);
			dictionary = null;

			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Blue", "NavigationBar");
			// Blues dark red/brick.  Can't change all these because the treeview will become messed up but these should be okay.
			System.Windows.Media.Color TabBackgroundHidden = System.Windows.Media.Color.FromArgb(240, 62, 68, 67);	// This is the same as editor tab caption bar
			// This local colour is opaque (255, 96, 29, 3). It is a different value from
			// System.Windows.Media.Colors.DarkRed, which the Black Ribbon workspace background
			// uses further down. This local is reused for the Blue navigation header, the Blue
			// explorer alternate headers and the Blue status bar items.
			System.Windows.Media.Color DarkRed = System.Windows.Media.Color.FromArgb(255, 96, 29, 3);
			// This colour serves as the first stop of the editor navigation gradient and also as
			// the Blue navigation bar splitter colour.
			System.Windows.Media.Color EditorTabCaptionFontHidden = System.Windows.Media.Color.FromArgb(255, 31, 32, 36);
			System.Windows.Media.Color EditorTabCaptionHidden2 = System.Windows.Media.Color.FromArgb(255, 28, 29, 33);
			System.Windows.Media.Color Grayish = System.Windows.Media.Color.FromArgb(255, 162, 160, 165);
			// Grayish2 and Grayish3 are always used together as the top and bottom of a vertical
			// gradient. That gradient fills the Blue explorer pane backgrounds and the Blue ribbon
			// tab content.
			System.Windows.Media.Color Grayish2 = System.Windows.Media.Color.FromArgb(255, 173, 168, 172);
            System.Windows.Media.Color Grayish3 = System.Windows.Media.Color.FromArgb(255, 204, 208, 208);
			// The gradient is built by hand so that its stop positions can be set. StartPoint
			// (0.5, 0) and EndPoint (0.5, 1) are relative to the painted element's bounds, so the
			// gradient runs straight down through the horizontal centre.
			var editornavigationForeground = new System.Windows.Media.LinearGradientBrush();
			editornavigationForeground.StartPoint = new System.Windows.Point(0.5, 0);
			editornavigationForeground.EndPoint = new System.Windows.Point(0.5, 1);
			// Before the first stop, the gradient paints that stop's colour solid. With stops at
			// 0.9 and 1, a 100-pixel-tall element is solid EditorTabCaptionFontHidden for its top
			// 90 pixels and blends into Grayish over the last 10.
			editornavigationForeground.GradientStops.Add(new System.Windows.Media.GradientStop(EditorTabCaptionFontHidden, 0.9));
			editornavigationForeground.GradientStops.Add(new System.Windows.Media.GradientStop(Grayish, 1));
			
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Black", "NavigationBar");
			// The Black navigation background runs from White at the top to Black at the bottom.
			// This key is the only Office2007Black change that is registered when RenderingTier is
			// not 0.
			var editorTabForeground = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Colors.White, System.Windows.Media.Colors.Black, 90);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey, editorTabForeground);
			// This Register happens before the rendering-tier check, so the gradient is always in
			// place for the Black navigation bar, whatever that check decides.
			ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Black", "NavigationBar", dictionary);

			// Hide the tab blue at the base of the editor
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Blue", "NavigationBar");
			// The Blue navigation dictionary fetched just above takes the hand-built editor
			// navigation gradient as its background. It is the only key in this file that uses
			// that gradient.
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey, editornavigationForeground);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.WindowBackgroundBrushKey);
			// The window background is a solid brush of the slightly translucent
			// TabBackgroundHidden colour.
			newBrush = new System.Windows.Media.SolidColorBrush(TabBackgroundHidden);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.WindowBackgroundBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundNormalBrushKey);
			// The toggle button gradient starts at TabBackgroundHidden at the top and fades to
			// White at the bottom.
			newBrush = new System.Windows.Media.LinearGradientBrush(TabBackgroundHidden, System.Windows.Media.Colors.White, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundNormalBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderBackgroundNormalBrushKey);
			// The header background uses the opaque local DarkRed. The White header foreground set
			// a few keys below gives the header text contrast against it.
			newBrush = new System.Windows.Media.SolidColorBrush(DarkRed);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderBackgroundNormalBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.SplitterBackgroundBrushKey);
			// The splitter is painted in the same colour as the first 90 percent of the navigation
			// background gradient.
			newBrush = new System.Windows.Media.SolidColorBrush(EditorTabCaptionFontHidden);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.SplitterBackgroundBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderForegroundNormalBrushKey);
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderForegroundNormalBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundNormalBrushKey);
			// The minimized toggle button text is White, matching the header text. Each key gets
			// its own new SolidColorBrush.
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundNormalBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundNormalBrushKey);
			// A Transparent pane header background lets whatever lies behind the header show
			// through. Its foreground is set to White next.
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundNormalBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderForegroundNormalBrushKey);
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderForegroundNormalBrushKey, newBrush);
			
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BorderBrushKey);
			// The border reuses the window background colour through a new brush instance, so the
			// border matches the window background.
			newBrush = new System.Windows.Media.SolidColorBrush(TabBackgroundHidden);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BorderBrushKey, newBrush);
			// Ten keys have been replaced in the Blue navigation dictionary by this point, and
			// they are all registered together.
			ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Blue", "NavigationBar", dictionary);
			dictionary = null;

			// Make tabcontent header background line light according to blue
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Blue", "ExplorerBar");
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalAlternateBrushKey);
			// One DarkRed brush object fills both the normal and the hover alternate expander
			// header backgrounds, so these headers keep the same colour under the mouse.
			newBrush = new System.Windows.Media.SolidColorBrush(DarkRed);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalAlternateBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverAlternateBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverAlternateBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalBrushKey); 
			// This Transparent brush is stored under four keys: the normal and alternate header
			// button backgrounds and the normal and alternate header button borders. In their
			// normal state, expander header buttons therefore show neither fill nor outline.
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalAlternateBrushKey); 
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalAlternateBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalAlternateBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalAlternateBrushKey, newBrush);
			// Adjust pane backgrounds
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderBackgroundNormalAlternateBrushKey);
			// One Grayish2 to Grayish3 gradient fills the alternate expander background and also
			// its border, so the border paints the same as the fill.
			newBrush = new System.Windows.Media.LinearGradientBrush(Grayish2, Grayish3, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderBackgroundNormalAlternateBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderBorderNormalAlternateBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderBorderNormalAlternateBrushKey, newBrush);
			
			// The Blue explorer bar changes take effect here, independently of the Blue navigation
			// bar registered earlier.
			ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Blue", "ExplorerBar", dictionary);
			dictionary = null;

			// RIBBON CHANGES
			dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Blue", "Ribbon");
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundBrushKey);
			// The normal and alternate status bar item backgrounds receive the same DarkRed brush
			// object.
			newBrush = new System.Windows.Media.SolidColorBrush(DarkRed);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundAlternateBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundAlternateBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelForegroundBrushKey);
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelForegroundBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundNormalBrushKey);
			// The normal and hover group label backgrounds get separate brushes of the same
			// colour, EditorTabCaptionHidden2, so a group label does not change colour on hover.
			newBrush = new System.Windows.Media.SolidColorBrush(EditorTabCaptionHidden2);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundNormalBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundHoverBrushKey);
			newBrush = new System.Windows.Media.SolidColorBrush(EditorTabCaptionHidden2);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundHoverBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonBackgroundBrushKey);
			// newBrush still holds the hover group label brush, so the ribbon background and the
			// selected tab foreground store that same EditorTabCaptionHidden2 object.
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonBackgroundBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundSelectedBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundSelectedBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundHoverBrushKey);
			newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
			// Hovered tab text is White, while selected tab text takes the dark
			// EditorTabCaptionHidden2 brush.
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundHoverBrushKey, newBrush);

			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentBackgroundBrushKey);
			// This one gradient is stored under eight keys that follow: tab content background,
			// its outer and inner borders, the tab separator, and the selected tab's background,
			// bottom, outer border and inner border. The selected tab and the content panel below
			// it therefore paint with the identical brush.
			newBrush = new System.Windows.Media.LinearGradientBrush(Grayish2, Grayish3, 90);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentBackgroundBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentOuterBorderBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentOuterBorderBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentInnerBorderBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentInnerBorderBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabSeparatorBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabSeparatorBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabOuterBorderSelectedBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabOuterBorderSelectedBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBottomBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBottomBrushKey, newBrush);
			dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabInnerBorderSelectedBrushKey);
			dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabInnerBorderSelectedBrushKey, newBrush);
			// The Blue ribbon dictionary is registered. It is the last edit that runs whatever the
			// rendering tier.
			ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Blue", "Ribbon", dictionary);

			// Instance is dereferenced here, so it must be set before this method runs. If it is
			// null, a NullReferenceException is thrown after every dictionary above has already
			// been registered. Any value other than 0 skips the whole block, and the Black themes
			// keep only the earlier navigation background gradient.
			if (WinSkattMainClass.WinSkattMain.Instance.RenderingTier == 0)
			{
				dictionary = null;
				// Ribbon settings from black theme
				dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Black", "NavigationBar");
				// These three brushes are created once and shared across several keys in both the
				// Black navigation bar and the Black explorer bar dictionaries.
				System.Windows.Media.Brush LightGrayBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGray);
				System.Windows.Media.Brush DarkGrayBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
				System.Windows.Media.Brush BlackBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey);
				// BlackBrush overrides the white-to-black gradient registered earlier for
				// this key.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.BackgroundBrushKey, BlackBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.WindowBackgroundBrushKey);
				// The window background and the minimized toggle button background share the
				// LightGrayBrush object.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.WindowBackgroundBrushKey, LightGrayBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundNormalBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonBackgroundNormalBrushKey, LightGrayBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderBackgroundNormalBrushKey);
				// The header background and the splitter both use the same BlackBrush that also
				// became the navigation background.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderBackgroundNormalBrushKey, BlackBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.SplitterBackgroundBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.SplitterBackgroundBrushKey, BlackBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderForegroundNormalBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
				// White header text sits on the black header. The minimized toggle button text,
				// set next, is DarkGray instead.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.HeaderForegroundNormalBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundNormalBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.MinimizedPopupToggleButtonForegroundNormalBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundNormalBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
				// As in the Blue theme, the normal pane header background is Transparent and its
				// text is White.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderBackgroundNormalBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderForegroundNormalBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.NavigationBarCommonDictionary.PaneHeaderForegroundNormalBrushKey, newBrush);
				
				// The Black navigation dictionary is registered a second time, now with the tier-0
				// brushes.
				ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Black", "NavigationBar", dictionary);
				dictionary = null;

				// Turn the bar and background white for light gray windows in the black theme and get rid of the oranges
				dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Black", "ExplorerBar");
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalAlternateBrushKey);
				// This is the same BlackBrush object already stored in the navigation dictionary,
				// so one brush instance sits in two theme categories. It fills both the normal and
				// the hover alternate expander header backgrounds.
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundNormalAlternateBrushKey, BlackBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverAlternateBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderBackgroundHoverAlternateBrushKey, BlackBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalBrushKey); 
				// One Transparent brush again covers the four expander header button background
				// and border keys, as in the Blue explorer bar.
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalAlternateBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBackgroundNormalAlternateBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalAlternateBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Navigation.Themes.ExplorerBarCommonDictionary.ExpanderHeaderButtonBorderNormalAlternateBrushKey, newBrush);
				// The Black explorer bar is registered with the six replaced keys.
				ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Black", "ExplorerBar", dictionary);
				dictionary = null;

				// And finally the Theme
				dictionary = ActiproSoftware.Windows.Themes.ThemeManager.GetResourceDictionary("Office2007Black", "Ribbon");
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowWorkspaceBackgroundBrushKey);
				System.Windows.Media.Color workspacebackgorund = System.Windows.Media.Color.FromArgb(255, 201, 111, 0);
				// The workspace background uses the framework's named Colors.DarkRed, not the
				// local DarkRed colour declared earlier in this method.
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkRed);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowWorkspaceBackgroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundBrushKey);
				// All three channels are 55 and alpha is 255, which gives an opaque neutral grey.
				// The next two keys, normal and alternate status bar item backgrounds, share this
				// one brush.
				System.Windows.Media.Color statusbarback = System.Windows.Media.Color.FromArgb(255, 55, 55, 55);
				newBrush = new System.Windows.Media.SolidColorBrush(statusbarback);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundAlternateBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.StatusBarItemBackgroundAlternateBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelForegroundBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelForegroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundNormalBrushKey);
				// The group label background is the shared DarkGrayBrush for both the normal and
				// the hover state, so hovering over a label shows no change.
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundNormalBrushKey, DarkGrayBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.GroupLabelBackgroundHoverBrushKey, DarkGrayBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonBackgroundBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
				// The ribbon background is black.
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonBackgroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundSelectedBrushKey);
				// The selected tab foreground is also black, but it is a separate brush instance.
				// Hovered tab text is White.
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundHoverBrushKey);
				newBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabForegroundHoverBrushKey, newBrush);
				// The object initializer sets the four channels directly, and A = 255 makes the
				// colour opaque. The brush built from it on the next line is never replaced before
				// the Register call below. Every one of the 54 keys from here on therefore stores
				// this single object.
				System.Windows.Media.Color lightYellow = new System.Windows.Media.Color() { A = 255, R = 228, G = 233, B = 241 };
				newBrush = new System.Windows.Media.SolidColorBrush(lightYellow);
				// Large ribbon controls get the same fill for hover, disabled, selected,
				// popup-open, semi-hover and pressed states. These keys show no visual difference
				// between those states.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundHoverBrushKey, newBrush);
				// The button group background and its border share the fill, so a button group's
				// border blends into its background.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ButtonGroupBackgroundBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ButtonGroupBackgroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ButtonGroupBorderBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ButtonGroupBorderBrushKey, newBrush);
				// The inner borders of ribbon controls for hover, hover-selected, popup-open,
				// pressed and selected all match the control fill.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderHoverSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderHoverSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderPressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderPressedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlInnerBorderSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundDisabledBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundDisabledBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundHoverSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundHoverSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundSemiHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeBackgroundSemiHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlLargeRadialBackgroundPressedBrushKey, newBrush);
				// The outer borders for disabled, hover, hover-selected, popup-open, pressed and
				// selected use the same brush, so a control's outline is not distinguishable from
				// its fill in those states.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderDisabledBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderDisabledBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderHoverSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderHoverSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderPressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderPressedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlOuterBorderSelectedBrushKey, newBrush);
				// The right-arrow glyph and the screen tip background also take this brush.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlRightArrowBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlRightArrowBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ScreenTipBackgroundBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.ScreenTipBackgroundBrushKey, newBrush);
				// The tab backgrounds for focused, highlighted hover, hover and selected, along
				// with the tab content area, borders and separator, share one brush. The selected
				// tab's black text from above is drawn on this fill.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundFocusedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundFocusedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHighlightAlternateHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHighlightAlternateHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHighlightHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHighlightHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabBackgroundSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentBackgroundBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentBackgroundBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentInnerBorderBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentInnerBorderBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentOuterBorderBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabContentOuterBorderBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabSeparatorBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.TabSeparatorBrushKey, newBrush);
				// The inner window borders on the left, right and top receive the same brush in
				// both the active and the inactive window state, so these keys do not change when
				// the window loses focus.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerLeftBorderActiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerLeftBorderActiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerLeftBorderInactiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerLeftBorderInactiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerRightBorderActiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerRightBorderActiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerRightBorderInactiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerRightBorderInactiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerTopBorderActiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerTopBorderActiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerTopBorderInactiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowInnerTopBorderInactiveBrushKey, newBrush);
				// The title bar background, its button hover and pressed backgrounds with their
				// highlights, and the title bar's active inner border all join the shared fill.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarBackgroundActiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarBackgroundActiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarBackgroundInactiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarBackgroundInactiveBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverHighlightBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActiveHoverHighlightBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedHighlightBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarButtonBackgroundActivePressedHighlightBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarInnerBorderActiveBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.WindowTitleBarInnerBorderActiveBrushKey, newBrush);
				// Small ribbon controls repeat the large-control treatment: the disabled, hover,
				// selected, popup-open, pressed, semi-hover and radial states all paint
				// identically.
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundDisabledBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundDisabledBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundHoverSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundHoverSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundPressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundPressedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundSelectedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundSelectedBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundSemiHoverBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallBackgroundSemiHoverBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPopupOpenBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPopupOpenBrushKey, newBrush);
				dictionary.Remove(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPressedBrushKey);
				dictionary.Add(ActiproSoftware.Windows.Controls.Ribbon.Themes.RibbonCommonDictionary.RibbonControlSmallRadialBackgroundPressedBrushKey, newBrush);
				
				// The Black ribbon is the final registration, and it only happens on the
				// RenderingTier 0 path.
				ActiproSoftware.Windows.Themes.ThemeManager.Register("Office2007Black", "Ribbon", dictionary);
			}
		}
    }
}

#pragma warning restore 1591
