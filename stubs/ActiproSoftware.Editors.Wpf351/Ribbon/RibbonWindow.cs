// Stand-in for the ActiproSoftware WPF controls: the ribbon window, a plain WPF window.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>The application's windows derive from this; it is a WPF Window.</summary>
    public class RibbonWindow : Window
    {
    }
}
