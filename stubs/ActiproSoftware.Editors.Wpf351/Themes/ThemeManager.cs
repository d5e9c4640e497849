// Stand-in for the ActiproSoftware WPF controls: the theme manager. A theme is a name with one
// resource dictionary per part ("Ribbon", "Wizard", "NavigationBar", "ExplorerBar", ...); setting
// a theme on an element merges that theme's dictionaries into the element's resources, so the
// brushes keyed by the *CommonDictionary keys resolve to the theme's brushes there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ActiproSoftware.Windows.Themes
{
    /// <summary>Holds the themes' resource dictionaries and applies a theme to elements.</summary>
    public static class ThemeManager
    {
        /// <summary>The themes that the stand-in starts with (the names the project uses).</summary>
        private static readonly string[] BuiltInThemes = { "Office2007Black", "Office2007Blue", "Office2007Silver", "LunaHomestead" };

        private static readonly Dictionary<string, Dictionary<string, ResourceDictionary>> themes =
            new Dictionary<string, Dictionary<string, ResourceDictionary>>(StringComparer.Ordinal);
        private static readonly List<WeakReference> themedElements = new List<WeakReference>();

        public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached(
            "Theme", typeof(string), typeof(ThemeManager), new FrameworkPropertyMetadata(null, OnThemeChanged));

        /// <summary>The dictionaries merged into an element by SetTheme, so that they can be taken out again.</summary>
        private static readonly DependencyProperty AppliedDictionariesProperty = DependencyProperty.RegisterAttached(
            "AppliedDictionaries", typeof(List<ResourceDictionary>), typeof(ThemeManager), new FrameworkPropertyMetadata(null));

        static ThemeManager()
        {
            foreach (var name in BuiltInThemes) themes[name] = new Dictionary<string, ResourceDictionary>(StringComparer.Ordinal);
        }

        /// <summary>The names of the known themes.</summary>
        public static string[] GetThemes()
        {
            return themes.Keys.ToArray();
        }

        /// <summary>The dictionary of the given part of a theme; an empty one is registered where there is none yet.</summary>
        public static ResourceDictionary GetResourceDictionary(string themeName, string part)
        {
            Dictionary<string, ResourceDictionary> parts;
            if (!themes.TryGetValue(themeName, out parts)) themes[themeName] = parts = new Dictionary<string, ResourceDictionary>(StringComparer.Ordinal);
            ResourceDictionary dictionary;
            if (!parts.TryGetValue(part, out dictionary)) parts[part] = dictionary = new ResourceDictionary();
            return dictionary;
        }

        /// <summary>Makes the dictionary the given part of a theme and applies it anew to the elements that show that theme.</summary>
        public static void Register(string themeName, string part, ResourceDictionary dictionary)
        {
            if (dictionary == null) throw new ArgumentNullException("dictionary");
            Dictionary<string, ResourceDictionary> parts;
            if (!themes.TryGetValue(themeName, out parts)) themes[themeName] = parts = new Dictionary<string, ResourceDictionary>(StringComparer.Ordinal);
            parts[part] = dictionary;
            foreach (var element in LiveThemedElements().ToList())
                if (GetTheme(element) == themeName) Apply(element, themeName);
        }

        public static string GetTheme(DependencyObject obj)
        {
            return (string)obj.GetValue(ThemeProperty);
        }

        /// <summary>Shows the element and what it holds in the given theme.</summary>
        public static void SetTheme(DependencyObject obj, string value)
        {
            obj.SetValue(ThemeProperty, value);
        }

        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Apply(d, (string)e.NewValue);
            if (!LiveThemedElements().Contains(d)) themedElements.Add(new WeakReference(d));
        }

        private static IEnumerable<DependencyObject> LiveThemedElements()
        {
            themedElements.RemoveAll(w => !w.IsAlive);
            return themedElements.Select(w => w.Target as DependencyObject).Where(o => o != null);
        }

        private static void Apply(DependencyObject d, string themeName)
        {
            ResourceDictionary resources = null;
            if (d is FrameworkElement) resources = ((FrameworkElement)d).Resources;
            else if (d is FrameworkContentElement) resources = ((FrameworkContentElement)d).Resources;
            if (resources == null) return;

            var applied = (List<ResourceDictionary>)d.GetValue(AppliedDictionariesProperty);
            if (applied != null)
                foreach (var dictionary in applied) resources.MergedDictionaries.Remove(dictionary);
            applied = new List<ResourceDictionary>();
            Dictionary<string, ResourceDictionary> parts;
            if (themeName != null && themes.TryGetValue(themeName, out parts))
                foreach (var dictionary in parts.Values)
                {
                    resources.MergedDictionaries.Add(dictionary);
                    applied.Add(dictionary);
                }
            d.SetValue(AppliedDictionariesProperty, applied);
        }
    }
}
