// Stand-in for the ActiproSoftware WPF controls: the edit boxes for a number, a date and time, and
// a colour, each a WPF text box whose Value follows its text.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Editors
{
    /// <summary>A text box for a number; Value is null while the text is no number.</summary>
    public class DoubleEditBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(DoubleEditBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        private bool syncing;

        public double? Value { get { return (double?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DoubleEditBox)d;
            if (box.syncing) return;
            box.syncing = true;
            var value = (double?)e.NewValue;
            box.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : "";
            box.syncing = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            double value;
            Value = double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : (double?)null;
            syncing = false;
        }
    }

    /// <summary>A text box for a date and time shown in Format; Value is null while the text is no date.</summary>
    public class DateTimeEditBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimeEditBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));
        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            "Format", typeof(string), typeof(DateTimeEditBox), new FrameworkPropertyMetadata("g", OnValueChanged));

        private bool syncing;

        public DateTime? Value { get { return (DateTime?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        /// <summary>The .NET date format string that the text is shown and read in.</summary>
        public string Format { get { return (string)GetValue(FormatProperty); } set { SetValue(FormatProperty, value); } }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (DateTimeEditBox)d;
            if (box.syncing) return;
            box.syncing = true;
            box.Text = box.Value.HasValue ? box.Value.Value.ToString(box.Format, CultureInfo.CurrentCulture) : "";
            box.syncing = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            DateTime value;
            if (DateTime.TryParseExact(Text, Format, CultureInfo.CurrentCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value))
                Value = value;
            else
                Value = null;
            syncing = false;
        }
    }

    /// <summary>A box for a colour with a check box in front: Value is the colour written in the
    /// text (a name or #AARRGGBB), null while the text is no colour; IsChecked is the check box's state.</summary>
    public class ColorEditBox : TextBox
    {
        static ColorEditBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorEditBox), new FrameworkPropertyMetadata(typeof(ColorEditBox)));
        }

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(Color?), typeof(ColorEditBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(ColorEditBox),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorEditBox));

        private bool syncing;

        public Color? Value { get { return (Color?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        /// <summary>Raised when Value changes.</summary>
        public event RoutedPropertyChangedEventHandler<Color?> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (ColorEditBox)d;
            if (!box.syncing)
            {
                box.syncing = true;
                box.Text = box.Value.HasValue ? box.Value.Value.ToString(CultureInfo.InvariantCulture) : "";
                box.syncing = false;
            }
            box.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, (Color?)e.NewValue, ValueChangedEvent));
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            Color? value = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(Text)) value = (Color)ColorConverter.ConvertFromString(Text.Trim());
            }
            catch (FormatException) { }
            Value = value;
            syncing = false;
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Editors.Primitives
{
    /// <summary>Turns a ColorEditBox's Value into the brush of its swatch.</summary>
    internal sealed class ColorToBrushConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color ? new SolidColorBrush((Color)value) : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
