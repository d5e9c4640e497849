// Stand-in for the ActiproSoftware WPF controls: a page of a Wizard.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>How a wizard page is laid out: a welcome/finish page with a side band (Exterior), a
    /// page with a caption and description header (Interior), or content alone (Blank).</summary>
    public enum WizardPageType
    {
        Interior,
        Exterior,
        Blank
    }

    /// <summary>A page of a Wizard. The button properties left unset take the wizard's.</summary>
    public class WizardPage : ContentControl
    {
        static WizardPage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardPage), new FrameworkPropertyMetadata(typeof(WizardPage)));
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(string), typeof(WizardPage), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description", typeof(string), typeof(WizardPage), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty PageTypeProperty = DependencyProperty.Register(
            "PageType", typeof(WizardPageType), typeof(WizardPage), new FrameworkPropertyMetadata(WizardPageType.Interior));
        public static readonly DependencyProperty NextPageProperty = DependencyProperty.Register(
            "NextPage", typeof(object), typeof(WizardPage), new FrameworkPropertyMetadata(null, OnButtonStateChanged));
        public static readonly DependencyProperty BackButtonEnabledProperty = RegisterButtonState("BackButtonEnabled");
        public static readonly DependencyProperty BackButtonVisibleProperty = RegisterButtonState("BackButtonVisible");
        public static readonly DependencyProperty NextButtonEnabledProperty = RegisterButtonState("NextButtonEnabled");
        public static readonly DependencyProperty NextButtonVisibleProperty = RegisterButtonState("NextButtonVisible");
        public static readonly DependencyProperty FinishButtonEnabledProperty = RegisterButtonState("FinishButtonEnabled");
        public static readonly DependencyProperty FinishButtonVisibleProperty = RegisterButtonState("FinishButtonVisible");

        /// <summary>Raised on the page when the Cancel button is used while it is selected.</summary>
        public static readonly RoutedEvent CancelEvent = EventManager.RegisterRoutedEvent(
            "Cancel", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(WizardPage));
        /// <summary>Raised on the page when the wizard finishes while it is selected.</summary>
        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent(
            "Finish", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(WizardPage));
        /// <summary>Raised on the page about to become the selected one.</summary>
        public static readonly RoutedEvent SelectingEvent = EventManager.RegisterRoutedEvent(
            "Selecting", RoutingStrategy.Direct, typeof(WizardSelectedPageChangeEventHandler), typeof(WizardPage));
        /// <summary>Raised on the selected page about to be left.</summary>
        public static readonly RoutedEvent UnselectingEvent = EventManager.RegisterRoutedEvent(
            "Unselecting", RoutingStrategy.Direct, typeof(WizardSelectedPageChangeEventHandler), typeof(WizardPage));
        /// <summary>Raised on the page that was left, once the new page is selected.</summary>
        public static readonly RoutedEvent UnselectedEvent = EventManager.RegisterRoutedEvent(
            "Unselected", RoutingStrategy.Direct, typeof(WizardSelectedPageChangeEventHandler), typeof(WizardPage));

        private static DependencyProperty RegisterButtonState(string name)
        {
            return DependencyProperty.Register(name, typeof(bool?), typeof(WizardPage), new FrameworkPropertyMetadata(null, OnButtonStateChanged));
        }

        private static void OnButtonStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wizard = ((WizardPage)d).Wizard;
            if (wizard != null) wizard.UpdateButtons();
        }

        /// <summary>The wizard that holds this page.</summary>
        public Wizard Wizard
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as Wizard; }
        }

        public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }
        public WizardPageType PageType { get { return (WizardPageType)GetValue(PageTypeProperty); } set { SetValue(PageTypeProperty, value); } }

        /// <summary>The page that Next goes to: a WizardPage or the name of one. Null means the page
        /// that follows this one in the wizard.</summary>
        public object NextPage { get { return GetValue(NextPageProperty); } set { SetValue(NextPageProperty, value); } }

        public bool? BackButtonEnabled { get { return (bool?)GetValue(BackButtonEnabledProperty); } set { SetValue(BackButtonEnabledProperty, value); } }
        public bool? BackButtonVisible { get { return (bool?)GetValue(BackButtonVisibleProperty); } set { SetValue(BackButtonVisibleProperty, value); } }
        public bool? NextButtonEnabled { get { return (bool?)GetValue(NextButtonEnabledProperty); } set { SetValue(NextButtonEnabledProperty, value); } }
        public bool? NextButtonVisible { get { return (bool?)GetValue(NextButtonVisibleProperty); } set { SetValue(NextButtonVisibleProperty, value); } }
        public bool? FinishButtonEnabled { get { return (bool?)GetValue(FinishButtonEnabledProperty); } set { SetValue(FinishButtonEnabledProperty, value); } }
        public bool? FinishButtonVisible { get { return (bool?)GetValue(FinishButtonVisibleProperty); } set { SetValue(FinishButtonVisibleProperty, value); } }

        public event RoutedEventHandler Cancel { add { AddHandler(CancelEvent, value); } remove { RemoveHandler(CancelEvent, value); } }
        public event RoutedEventHandler Finish { add { AddHandler(FinishEvent, value); } remove { RemoveHandler(FinishEvent, value); } }
        public event WizardSelectedPageChangeEventHandler Selecting { add { AddHandler(SelectingEvent, value); } remove { RemoveHandler(SelectingEvent, value); } }
        public event WizardSelectedPageChangeEventHandler Unselecting { add { AddHandler(UnselectingEvent, value); } remove { RemoveHandler(UnselectingEvent, value); } }
        public event WizardSelectedPageChangeEventHandler Unselected { add { AddHandler(UnselectedEvent, value); } remove { RemoveHandler(UnselectedEvent, value); } }
    }
}
