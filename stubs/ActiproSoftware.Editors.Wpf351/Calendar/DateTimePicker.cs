// Stand-in for the ActiproSoftware WPF controls: the date picker of the form fields, an editable
// text box with a drop-down month calendar (template parts PART_EditableTextBox, PART_MonthCalendar).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Calendar
{
    /// <summary>A text box for a date with a drop-down month calendar.</summary>
    [TemplatePart(Name = "PART_EditableTextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_MonthCalendar", Type = typeof(MonthCalendar))]
    public class DateTimePicker : Control
    {
        static DateTimePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePicker), new FrameworkPropertyMetadata(typeof(DateTimePicker)));
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(DateTimePicker),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty MonthCalendarStyleProperty = DependencyProperty.Register(
            "MonthCalendarStyle", typeof(Style), typeof(DateTimePicker), new FrameworkPropertyMetadata(null));

        private bool syncing;

        /// <summary>The text in the box, as the user typed it or as the chosen date gives it.</summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>The date in the box, or null while the text is no date.</summary>
        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>Whether the month calendar is dropped down.</summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>The style given to the drop-down month calendar.</summary>
        public Style MonthCalendarStyle
        {
            get { return (Style)GetValue(MonthCalendarStyleProperty); }
            set { SetValue(MonthCalendarStyleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var calendar = GetTemplateChild("PART_MonthCalendar") as MonthCalendar;
            if (calendar != null)
            {
                calendar.SelectedDatesChanged -= OnCalendarSelectedDatesChanged;
                calendar.SelectedDatesChanged += OnCalendarSelectedDatesChanged;
            }
        }

        private void OnCalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            var calendar = (MonthCalendar)sender;
            if (calendar.IsVisible && calendar.SelectedDate.HasValue)
            {
                Value = calendar.SelectedDate;
                IsDropDownOpen = false;
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            if (picker.syncing) return;
            picker.syncing = true;
            try
            {
                DateTime date;
                string text = (string)e.NewValue ?? "";
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                    || DateTime.TryParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    picker.Value = date;
                else
                    picker.Value = null;
            }
            finally { picker.syncing = false; }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            if (picker.syncing) return;
            picker.syncing = true;
            try
            {
                var value = (DateTime?)e.NewValue;
                picker.Text = value.HasValue ? value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : "";
            }
            finally { picker.syncing = false; }
        }
    }

    /// <summary>The month calendar dropped down by a DateTimePicker: a WPF calendar.</summary>
    public class MonthCalendar : System.Windows.Controls.Calendar
    {
    }
}
