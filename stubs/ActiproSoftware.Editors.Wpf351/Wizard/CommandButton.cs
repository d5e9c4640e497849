// Stand-in for the ActiproSoftware WPF controls: the wizard's command button, a WPF button that
// shows a title over a description.
using System.Windows;
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>A flat button for a choice on a wizard page: its Title in bold over its Description,
    /// or its Content where no title is given.</summary>
    public class CommandButton : System.Windows.Controls.Button
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(CommandButton), new FrameworkPropertyMetadata(null, OnTextChanged));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
            "Description", typeof(string), typeof(CommandButton), new FrameworkPropertyMetadata(null, OnTextChanged));

        private StackPanel generatedContent;

        public CommandButton()
        {
            HorizontalContentAlignment = HorizontalAlignment.Left;
            Padding = new Thickness(8, 4, 8, 4);
        }

        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (CommandButton)d;
            if (button.Content != null && button.Content != button.generatedContent) return;
            var panel = new StackPanel();
            if (!string.IsNullOrEmpty(button.Title))
                panel.Children.Add(new TextBlock { Text = button.Title, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            if (!string.IsNullOrEmpty(button.Description))
                panel.Children.Add(new TextBlock { Text = button.Description, TextWrapping = TextWrapping.Wrap });
            button.generatedContent = panel;
            button.Content = panel;
        }
    }
}
