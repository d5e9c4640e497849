// Stand-in for the ActiproSoftware WPF controls: the ribbon's screen tip, a WPF tool tip.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A tool tip shown over ribbon controls and form fields.</summary>
    public class ScreenTip : ToolTip
    {
    }
}
