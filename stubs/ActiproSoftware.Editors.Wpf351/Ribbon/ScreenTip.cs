// Stand-in for the ActiproSoftware WPF controls: the ribbon's screen tip, a WPF tool tip with a
// header, a description and a footer, and the attached properties that give an element one.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A tool tip showing a bold Header over a Description (with an image beside it) and a Footer.</summary>
    public class ScreenTip : ToolTip
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(ScreenTip), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description", typeof(object), typeof(ScreenTip), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty FooterProperty = DependencyProperty.Register(
            "Footer", typeof(object), typeof(ScreenTip), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
            "ImageSource", typeof(ImageSource), typeof(ScreenTip), new FrameworkPropertyMetadata(null));

        static ScreenTip()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ScreenTip), new FrameworkPropertyMetadata(typeof(ScreenTip)));
        }

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public object Description { get { return GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }
        public object Footer { get { return GetValue(FooterProperty); } set { SetValue(FooterProperty, value); } }
        public ImageSource ImageSource { get { return (ImageSource)GetValue(ImageSourceProperty); } set { SetValue(ImageSourceProperty, value); } }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.UI
{
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;

    /// <summary>Gives any element a ScreenTip through attached properties: setting a header,
    /// description or image makes the element's tool tip a ScreenTip showing them; clearing all
    /// three takes that tool tip away.</summary>
    public static class ScreenTipService
    {
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.RegisterAttached(
            "ScreenTipHeader", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipChanged));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.RegisterAttached(
            "ScreenTipDescription", typeof(object), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipChanged));
        public static readonly DependencyProperty ScreenTipImageSourceProperty = DependencyProperty.RegisterAttached(
            "ScreenTipImageSource", typeof(ImageSource), typeof(ScreenTipService), new FrameworkPropertyMetadata(null, OnScreenTipChanged));

        /// <summary>The screen tip that the service made for an element.</summary>
        private static readonly DependencyProperty ServiceScreenTipProperty = DependencyProperty.RegisterAttached(
            "ServiceScreenTip", typeof(ScreenTip), typeof(ScreenTipService), new FrameworkPropertyMetadata(null));

        public static object GetScreenTipHeader(DependencyObject obj) { return obj.GetValue(ScreenTipHeaderProperty); }
        public static void SetScreenTipHeader(DependencyObject obj, object value) { obj.SetValue(ScreenTipHeaderProperty, value); }
        public static object GetScreenTipDescription(DependencyObject obj) { return obj.GetValue(ScreenTipDescriptionProperty); }
        public static void SetScreenTipDescription(DependencyObject obj, object value) { obj.SetValue(ScreenTipDescriptionProperty, value); }
        public static ImageSource GetScreenTipImageSource(DependencyObject obj) { return (ImageSource)obj.GetValue(ScreenTipImageSourceProperty); }
        public static void SetScreenTipImageSource(DependencyObject obj, ImageSource value) { obj.SetValue(ScreenTipImageSourceProperty, value); }

        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            if (element == null) return;
            var made = (ScreenTip)element.GetValue(ServiceScreenTipProperty);
            // A tool tip that the element got elsewhere is left alone.
            if (element.ToolTip != null && element.ToolTip != made) return;

            object header = GetScreenTipHeader(element), description = GetScreenTipDescription(element);
            ImageSource image = GetScreenTipImageSource(element);
            if (header == null && description == null && image == null)
            {
                element.ClearValue(FrameworkElement.ToolTipProperty);
                element.ClearValue(ServiceScreenTipProperty);
                return;
            }
            if (made == null)
            {
                made = new ScreenTip();
                element.SetValue(ServiceScreenTipProperty, made);
                element.ToolTip = made;
            }
            made.Header = header;
            made.Description = description;
            made.ImageSource = image;
        }
    }
}
