// Stand-in for the ActiproSoftware WPF controls: ribbon buttons built on the WPF buttons.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A ribbon button: a WPF button whose text is its Label.</summary>
    public class Button : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(string), typeof(Button), new FrameworkPropertyMetadata(null, OnLabelChanged));

        /// <summary>The text shown on the button (shown as its content while no content is set).</summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (Button)d;
            if (button.Content == null || (button.Content is string && (string)button.Content == (string)e.OldValue))
                button.Content = e.NewValue;
        }
    }

    /// <summary>A ribbon button that opens a popup (a menu) when clicked.</summary>
    public class PopupButton : Button
    {
    }
}
