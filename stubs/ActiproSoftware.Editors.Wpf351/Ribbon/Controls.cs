// Stand-in for the ActiproSoftware WPF controls: the ribbon's tab, group, menu, separator, stack
// panel, check box, radio button and context menu, each built on its WPF counterpart.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>A tab of the ribbon: a WPF tab item whose header is its Label and whose content is its
    /// groups side by side.</summary>
    [ContentProperty("Items")]
    public class Tab : TabItem
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(string), typeof(Tab), new FrameworkPropertyMetadata(null, OnLabelChanged));

        /// <summary>Raised when the tab is clicked or executed from code; it selects the tab.</summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(System.EventHandler<ExecuteRoutedEventArgs>), typeof(Tab));

        private readonly ObservableCollection<Group> items = new ObservableCollection<Group>();
        private readonly ItemsControl groupsPresenter = new ItemsControl();

        public Tab()
        {
            var panel = new FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
            panel.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, Orientation.Horizontal);
            groupsPresenter.ItemsPanel = new ItemsPanelTemplate(panel);
            groupsPresenter.ItemsSource = items;
            Content = groupsPresenter;
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>The tab's groups, shown in this order.</summary>
        public ObservableCollection<Group> Items
        {
            get { return items; }
        }

        public event System.EventHandler<ExecuteRoutedEventArgs> Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>Raises Click with the given data and selects the tab, as a click by the user does.</summary>
        public void RaiseClickEvent(ExecuteRoutedEventArgs e)
        {
            e.RoutedEvent = ClickEvent;
            e.Source = this;
            RaiseEvent(e);
            IsSelected = true;
        }

        internal void UpdateContentVisibility()
        {
            var ribbon = ItemsControl.ItemsControlFromItemContainer(this) as Ribbon;
            groupsPresenter.Visibility = ribbon != null && ribbon.IsMinimized ? Visibility.Collapsed : Visibility.Visible;
        }

        private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Tab)d).Header = e.NewValue;
        }
    }

    /// <summary>A group of a ribbon tab: its controls side by side over its Label.</summary>
    public class Group : HeaderedItemsControl
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(string), typeof(Group), new FrameworkPropertyMetadata(null, OnLabelChanged));

        static Group()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Group), new FrameworkPropertyMetadata(typeof(Group)));
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Group)d).Header = e.NewValue;
        }
    }

    /// <summary>A menu of ribbon controls, one under the other.</summary>
    public class Menu : ItemsControl
    {
    }

    /// <summary>A line between ribbon controls or menu entries.</summary>
    public class Separator : System.Windows.Controls.Separator
    {
    }

    /// <summary>A panel that stacks ribbon controls.</summary>
    public class StackPanel : System.Windows.Controls.StackPanel
    {
    }

    /// <summary>A ribbon check box.</summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
    }

    /// <summary>A ribbon radio button.</summary>
    public class RadioButton : System.Windows.Controls.RadioButton
    {
    }

    /// <summary>A context menu holding ribbon controls.</summary>
    public class ContextMenu : System.Windows.Controls.ContextMenu
    {
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>Shows a ribbon group's controls.</summary>
    public class GroupPresenter : ItemsControl
    {
    }
}
