// Stand-in for the ActiproSoftware WPF controls: the ribbon window, a plain WPF window whose title
// bar shows its ApplicationName.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>The application's windows derive from this; it is a WPF Window.</summary>
    public class RibbonWindow : Window
    {
        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register(
            "ApplicationName", typeof(string), typeof(RibbonWindow), new FrameworkPropertyMetadata(null, OnApplicationNameChanged));

        /// <summary>The name shown in the title bar.</summary>
        public string ApplicationName
        {
            get { return (string)GetValue(ApplicationNameProperty); }
            set { SetValue(ApplicationNameProperty, value); }
        }

        private static void OnApplicationNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RibbonWindow)d).Title = (string)e.NewValue;
        }
    }
}
