// Stand-in for the ActiproSoftware WPF controls: the data of a wizard's change of page.
using System;
using System.Windows;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>Why the wizard changes page.</summary>
    [Flags]
    public enum WizardPageSelectionFlags
    {
        None = 0,
        ForwardProgress = 1,
        BackwardProgress = 2,
        NextPageCommand = 4,
        PreviousPageCommand = 8,
        GoToPageCommand = 16
    }

    public delegate void WizardSelectedPageChangeEventHandler(object sender, WizardSelectedPageChangeEventArgs e);

    /// <summary>The pages that a change of page leaves and selects, and why it happens.</summary>
    public class WizardSelectedPageChangeEventArgs : RoutedEventArgs
    {
        public WizardSelectedPageChangeEventArgs(RoutedEvent routedEvent, WizardPage oldSelectedPage, WizardPage newSelectedPage, WizardPageSelectionFlags selectionFlags)
            : base(routedEvent)
        {
            OldSelectedPage = oldSelectedPage;
            NewSelectedPage = newSelectedPage;
            SelectionFlags = selectionFlags;
        }

        public WizardPage OldSelectedPage { get; private set; }
        public WizardPage NewSelectedPage { get; private set; }
        public WizardPageSelectionFlags SelectionFlags { get; private set; }
    }
}
