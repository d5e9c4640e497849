// Stand-in for the ActiproSoftware WPF controls: the data of a change of a true/false property.
using System.Windows;

namespace ActiproSoftware.Windows
{
    public delegate void BooleanPropertyChangedRoutedEventHandler(object sender, BooleanPropertyChangedRoutedEventArgs e);

    /// <summary>The old and new value of a true/false property that changed.</summary>
    public class BooleanPropertyChangedRoutedEventArgs : RoutedEventArgs
    {
        public BooleanPropertyChangedRoutedEventArgs(RoutedEvent routedEvent, object source, bool oldValue, bool newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public bool OldValue { get; private set; }
        public bool NewValue { get; private set; }
    }
}
