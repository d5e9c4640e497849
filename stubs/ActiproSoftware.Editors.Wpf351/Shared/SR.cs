// Stand-in for the ActiproSoftware WPF controls: the tables of the texts that the ribbon and the
// navigation bar show, which the project replaces with Swedish ones.
using System.Collections.Generic;

namespace ActiproSoftware.Products.Ribbon
{
    /// <summary>The names of the ribbon's texts.</summary>
    public enum SRName
    {
        ShowRibbonMinimizedButtonToolTip,
        ShowRibbonQuickAccessButtonToolTip,
        TABAbove,
        TABBelow,
        TABQABAbove,
        TABQABBelow,
        QQABContextMenuAdd,
        QQABContextMenuRemove
    }

    /// <summary>The ribbon's texts: a custom text set for a name replaces the default one.</summary>
    public static class SR
    {
        private static readonly Dictionary<string, string> customStrings = new Dictionary<string, string>();

        public static void SetCustomString(string name, string value)
        {
            customStrings[name] = value;
        }
    }
}

namespace ActiproSoftware.Products.Navigation
{
    /// <summary>The names of the navigation controls' texts.</summary>
    public enum SRName
    {
        ExpandButtonAutomationExpandName,
        ExpandButtonAutomationCollapseName,
        ExpandButtonAutomationClickToExpand
    }

    /// <summary>The navigation controls' texts: a custom text set for a name replaces the default one.</summary>
    public static class SR
    {
        private static readonly Dictionary<string, string> customStrings = new Dictionary<string, string>();

        public static void SetCustomString(string name, string value)
        {
            customStrings[name] = value;
        }
    }
}
