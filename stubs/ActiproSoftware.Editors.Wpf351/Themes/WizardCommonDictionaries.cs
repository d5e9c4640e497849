// Stand-in for the ActiproSoftware WPF controls: the resource keys of the brushes that theme
// the wizard and its pages.
// Generated from the keys that the project names; each key is a ComponentResourceKey whose id is its name.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Wizard.Themes
{
    /// <summary>Resource keys of the brushes of the wizard and its pages.</summary>
    public static class WizardCommonDictionary
    {
        public static readonly ComponentResourceKey BackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "BackgroundBrushKey");
        public static readonly ComponentResourceKey ButtonContainerBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "ButtonContainerBackgroundBrushKey");
        public static readonly ComponentResourceKey ButtonContainerBorderBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "ButtonContainerBorderBrushKey");
        public static readonly ComponentResourceKey PageBlankBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageBlankBackgroundBrushKey");
        public static readonly ComponentResourceKey PageBlankHeaderBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageBlankHeaderBackgroundBrushKey");
        public static readonly ComponentResourceKey PageExteriorBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageExteriorBackgroundBrushKey");
        public static readonly ComponentResourceKey PageExteriorBorderBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageExteriorBorderBrushKey");
        public static readonly ComponentResourceKey PageExteriorHeaderBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageExteriorHeaderBackgroundBrushKey");
        public static readonly ComponentResourceKey PageInteriorBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageInteriorBackgroundBrushKey");
        public static readonly ComponentResourceKey PageInteriorBorderBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageInteriorBorderBrushKey");
        public static readonly ComponentResourceKey PageInteriorHeaderBackgroundBrushKey = new ComponentResourceKey(typeof(WizardCommonDictionary), "PageInteriorHeaderBackgroundBrushKey");
    }
}
