// Stand-in for the ActiproSoftware WPF controls: the navigation bar at the side of the main window
// (a selector of panes: each pane shows its header, the selected one its content too) and its panes.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.Navigation
{
    /// <summary>A bar of panes at the side of a window under its Title. A click on a pane's header
    /// selects the pane, whose content is then shown; minimized, the bar shows the headers only.</summary>
    public class NavigationBar : Selector
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(NavigationBar), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
            "IsMinimized", typeof(bool), typeof(NavigationBar), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty IsPopupEnabledProperty = DependencyProperty.Register(
            "IsPopupEnabled", typeof(bool), typeof(NavigationBar), new FrameworkPropertyMetadata(true));

        static NavigationBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationBar), new FrameworkPropertyMetadata(typeof(NavigationBar)));
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>Whether the bar shows its pane headers only.</summary>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>Whether a minimized bar may show a pane in a popup. The stand-in keeps the
        /// setting; its minimized bar shows the pane headers only.</summary>
        public bool IsPopupEnabled
        {
            get { return (bool)GetValue(IsPopupEnabledProperty); }
            set { SetValue(IsPopupEnabledProperty, value); }
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is NavigationPane;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new NavigationPane();
        }
    }

    /// <summary>A pane of a NavigationBar: a header button over content.</summary>
    public class NavigationPane : HeaderedContentControl
    {
        static NavigationPane()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationPane), new FrameworkPropertyMetadata(typeof(NavigationPane)));
        }
    }
}
