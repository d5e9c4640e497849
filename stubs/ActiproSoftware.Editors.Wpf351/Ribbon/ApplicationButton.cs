// Stand-in for the ActiproSoftware WPF controls: the ribbon's application button.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>The round button at the top left of the ribbon that opens the application menu.</summary>
    public class ApplicationButton : System.Windows.Controls.Primitives.ToggleButton
    {
    }
}
