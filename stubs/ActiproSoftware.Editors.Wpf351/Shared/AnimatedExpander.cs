// Stand-in for the ActiproSoftware WPF controls: the expander of the navigation panes and an
// header text.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls
{
    /// <summary>An expander (the stand-in opens and closes it without animation).</summary>
    public class AnimatedExpander : Expander
    {
    }

    /// <summary>A header showing a text.</summary>
    public class ImageTextInfo : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(ImageTextInfo), new FrameworkPropertyMetadata(null));

        static ImageTextInfo()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageTextInfo), new FrameworkPropertyMetadata(typeof(ImageTextInfo)));
        }

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
    }
}
