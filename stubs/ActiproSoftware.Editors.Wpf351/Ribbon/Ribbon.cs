// Stand-in for the ActiproSoftware WPF controls: the ribbon, a WPF tab control of ribbon tabs.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace ActiproSoftware.Windows.Controls.Ribbon
{
    /// <summary>The ribbon at the top of the main window: tabs of groups of controls. Minimized, it
    /// shows the tab headers only.</summary>
    [ContentProperty("Tabs")]
    public class Ribbon : TabControl
    {
        public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
            "IsMinimized", typeof(bool), typeof(Ribbon), new FrameworkPropertyMetadata(false, OnIsMinimizedChanged));

        public static readonly RoutedEvent IsMinimizedChangedEvent = EventManager.RegisterRoutedEvent(
            "IsMinimizedChanged", RoutingStrategy.Bubble, typeof(BooleanPropertyChangedRoutedEventHandler), typeof(Ribbon));

        private readonly ObservableCollection<Tab> tabs = new ObservableCollection<Tab>();

        public Ribbon()
        {
            tabs.CollectionChanged += OnTabsChanged;
            SetResourceReference(BackgroundProperty, Themes.RibbonCommonDictionary.RibbonBackgroundBrushKey);
        }

        /// <summary>Whether only the tab headers are shown.</summary>
        public bool IsMinimized
        {
            get { return (bool)GetValue(IsMinimizedProperty); }
            set { SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>Raised when IsMinimized changes.</summary>
        public event BooleanPropertyChangedRoutedEventHandler IsMinimizedChanged
        {
            add { AddHandler(IsMinimizedChangedEvent, value); }
            remove { RemoveHandler(IsMinimizedChangedEvent, value); }
        }

        /// <summary>The ribbon's tabs, shown in this order.</summary>
        public ObservableCollection<Tab> Tabs
        {
            get { return tabs; }
        }

        /// <summary>The tab whose groups are shown.</summary>
        public Tab SelectedTab
        {
            get { return SelectedItem as Tab; }
            set { SelectedItem = value; }
        }

        private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The tabs are the tab control's items, kept in the same order; the selected tab stays
            // selected while it is still there.
            var selected = SelectedItem;
            Items.Clear();
            foreach (var tab in tabs) Items.Add(tab);
            if (selected != null && Items.Contains(selected)) SelectedItem = selected;
            else if (Items.Count > 0) SelectedIndex = 0;
        }

        private static void OnIsMinimizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ribbon = (Ribbon)d;
            foreach (var tab in ribbon.tabs) tab.UpdateContentVisibility();
            ribbon.RaiseEvent(new BooleanPropertyChangedRoutedEventArgs(IsMinimizedChangedEvent, ribbon, (bool)e.OldValue, (bool)e.NewValue));
        }
    }
}
