// Stand-in for the ActiproSoftware WPF controls: ribbon buttons built on the WPF buttons.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>Why a ribbon control was executed.</summary>
    public enum ExecuteReason
    {
        User,
        UserInput
    }

    /// <summary>The data of a ribbon control's Click: why it was executed.</summary>
    public class ExecuteRoutedEventArgs : RoutedEventArgs
    {
        public ExecuteRoutedEventArgs(ExecuteReason reason)
        {
            Reason = reason;
        }

        public ExecuteReason Reason { get; private set; }
    }

    /// <summary>A ribbon button: a WPF button whose text is its Label and whose Click carries
    /// ExecuteRoutedEventArgs.</summary>
    public class Button : ButtonBase
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(string), typeof(Button), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ImageSourceSmallProperty = DependencyProperty.Register(
            "ImageSourceSmall", typeof(ImageSource), typeof(Button), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ScreenTipHeaderProperty = DependencyProperty.Register(
            "ScreenTipHeader", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null, OnScreenTipChanged));
        public static readonly DependencyProperty ScreenTipDescriptionProperty = DependencyProperty.Register(
            "ScreenTipDescription", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null, OnScreenTipChanged));
        public static readonly DependencyProperty ScreenTipFooterProperty = DependencyProperty.Register(
            "ScreenTipFooter", typeof(object), typeof(Button), new FrameworkPropertyMetadata(null, OnScreenTipChanged));

        private ScreenTip screenTip;

        /// <summary>Raised when the button is clicked or executed from code.</summary>
        public static readonly new RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(EventHandler<ExecuteRoutedEventArgs>), typeof(Button));

        static Button()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Button), new FrameworkPropertyMetadata(typeof(Button)));
        }

        /// <summary>The text shown on the button.</summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>The small image shown before the label.</summary>
        public ImageSource ImageSourceSmall { get { return (ImageSource)GetValue(ImageSourceSmallProperty); } set { SetValue(ImageSourceSmallProperty, value); } }

        /// <summary>The header of the button's screen tip.</summary>
        public object ScreenTipHeader { get { return GetValue(ScreenTipHeaderProperty); } set { SetValue(ScreenTipHeaderProperty, value); } }
        /// <summary>The description of the button's screen tip.</summary>
        public object ScreenTipDescription { get { return GetValue(ScreenTipDescriptionProperty); } set { SetValue(ScreenTipDescriptionProperty, value); } }
        /// <summary>The footer of the button's screen tip.</summary>
        public object ScreenTipFooter { get { return GetValue(ScreenTipFooterProperty); } set { SetValue(ScreenTipFooterProperty, value); } }

        public new event EventHandler<ExecuteRoutedEventArgs> Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>Raises Click with the given data, as a click by the user does.</summary>
        public void RaiseClickEvent(ExecuteRoutedEventArgs e)
        {
            e.RoutedEvent = ClickEvent;
            e.Source = this;
            RaiseEvent(e);
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.UserInput));
        }

        private static void OnScreenTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The button's tool tip is a ScreenTip of the three parts, while it has any.
            var button = (Button)d;
            if (button.ToolTip != null && button.ToolTip != button.screenTip) return;
            if (button.ScreenTipHeader == null && button.ScreenTipDescription == null && button.ScreenTipFooter == null)
            {
                button.ClearValue(ToolTipProperty);
                button.screenTip = null;
                return;
            }
            if (button.screenTip == null) button.ToolTip = button.screenTip = new ScreenTip();
            button.screenTip.Header = button.ScreenTipHeader;
            button.screenTip.Description = button.ScreenTipDescription;
            button.screenTip.Footer = button.ScreenTipFooter;
        }

    }

    /// <summary>A ribbon button that opens a popup showing its PopupContent (a menu) when clicked.
    /// PopupOpening is raised before the popup shows its content, so a handler can set it; the
    /// content is the button's logical child, so a menu's Parent is the button.</summary>
    [ContentProperty("PopupContent")]
    public class PopupButton : Button
    {
        public static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(
            "PopupContent", typeof(object), typeof(PopupButton), new FrameworkPropertyMetadata(null, OnPopupContentChanged));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(
            "IsPopupOpen", typeof(bool), typeof(PopupButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsPopupOpenChanged));
        public static readonly RoutedEvent PopupOpeningEvent = EventManager.RegisterRoutedEvent(
            "PopupOpening", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PopupButton));

        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public PopupButton()
        {
            popup.PlacementTarget = this;
            popup.Child = new Border
            {
                BorderThickness = new Thickness(1),
                BorderBrush = System.Windows.SystemColors.ControlDarkBrush,
                Background = System.Windows.SystemColors.MenuBrush,
                Child = new ContentPresenter()
            };
            popup.Closed += (s, e) => IsPopupOpen = false;
            AddLogicalChild(popup);
        }

        /// <summary>What the popup shows, usually a Menu.</summary>
        public object PopupContent { get { return GetValue(PopupContentProperty); } set { SetValue(PopupContentProperty, value); } }

        /// <summary>Whether the popup is open.</summary>
        public bool IsPopupOpen { get { return (bool)GetValue(IsPopupOpenProperty); } set { SetValue(IsPopupOpenProperty, value); } }

        /// <summary>Raised when the popup is about to open, before it shows PopupContent.</summary>
        public event RoutedEventHandler PopupOpening
        {
            add { AddHandler(PopupOpeningEvent, value); }
            remove { RemoveHandler(PopupOpeningEvent, value); }
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                var children = new System.Collections.ArrayList();
                var inner = base.LogicalChildren;
                while (inner != null && inner.MoveNext()) children.Add(inner.Current);
                children.Add(popup);
                if (PopupContent is DependencyObject) children.Add(PopupContent);
                return children.GetEnumerator();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            IsPopupOpen = !IsPopupOpen;
        }

        private static void OnPopupContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PopupButton)d;
            if (e.OldValue is DependencyObject) button.RemoveLogicalChild(e.OldValue);
            if (e.NewValue is DependencyObject) button.AddLogicalChild(e.NewValue);
            ((ContentPresenter)((Border)button.popup.Child).Child).Content = e.NewValue;
        }

        private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (PopupButton)d;
            if ((bool)e.NewValue) button.RaiseEvent(new RoutedEventArgs(PopupOpeningEvent, button));
            button.popup.IsOpen = (bool)e.NewValue;
        }
    }
}
