// Stand-in for the ActiproSoftware WPF controls: the wizard of the project's guides. A Selector of
// WizardPage items that shows the selected page over a row of Back / Next / Finish / Cancel buttons.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ActiproSoftware.Windows.Controls.Wizard
{
    /// <summary>The commands that a wizard carries out.</summary>
    public static class WizardCommands
    {
        /// <summary>Selects the page given as parameter: a WizardPage, the name of a page or its index.</summary>
        public static readonly RoutedUICommand GoToPage = new RoutedUICommand("Go to page", "GoToPage", typeof(WizardCommands));
    }

    /// <summary>The row of buttons at the bottom of a Wizard.</summary>
    public class WizardButtonContainer : Border
    {
        /// <summary>
        /// This stub builds only Back, Next, Finish and Cancel buttons and has no Help button,
        /// unlike the Actipro wizard, which also offers a Help button in its button row.
        /// </summary>
        public WizardButtonContainer()
        {
            BackButton = new System.Windows.Controls.Button();
            NextButton = new System.Windows.Controls.Button();
            FinishButton = new System.Windows.Controls.Button();
            CancelButton = new System.Windows.Controls.Button();
            var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (var button in new[] { BackButton, NextButton, FinishButton, CancelButton })
            {
                button.MinWidth = 75;
                button.Margin = new Thickness(4, 0, 0, 0);
                button.Padding = new Thickness(8, 2, 8, 2);
                panel.Children.Add(button);
            }
            CancelButton.Margin = new Thickness(12, 0, 0, 0);
            Padding = new Thickness(8);
            BorderThickness = new Thickness(0, 1, 0, 0);
            SetResourceReference(BackgroundProperty, Themes.WizardCommonDictionary.ButtonContainerBackgroundBrushKey);
            SetResourceReference(BorderBrushProperty, Themes.WizardCommonDictionary.ButtonContainerBorderBrushKey);
            Child = panel;
        }

        public System.Windows.Controls.Button BackButton { get; private set; }
        public System.Windows.Controls.Button NextButton { get; private set; }
        public System.Windows.Controls.Button FinishButton { get; private set; }
        public System.Windows.Controls.Button CancelButton { get; private set; }
    }

    /// <summary>A guide of several pages, one shown at a time.</summary>
    public class Wizard : Selector
    {
        static Wizard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
        }

        private static readonly DependencyPropertyKey ButtonContainerPropertyKey = DependencyProperty.RegisterReadOnly(
            "ButtonContainer", typeof(WizardButtonContainer), typeof(Wizard), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ButtonContainerProperty = ButtonContainerPropertyKey.DependencyProperty;

        public static readonly DependencyProperty BackButtonTextProperty = RegisterText("BackButtonText", "< Back");
        public static readonly DependencyProperty NextButtonTextProperty = RegisterText("NextButtonText", "Next >");
        public static readonly DependencyProperty FinishButtonTextProperty = RegisterText("FinishButtonText", "Finish");
        public static readonly DependencyProperty CancelButtonTextProperty = RegisterText("CancelButtonText", "Cancel");
        public static readonly DependencyProperty NextButtonEnabledProperty = RegisterFlag("NextButtonEnabled", true);
        public static readonly DependencyProperty NextButtonVisibleProperty = RegisterFlag("NextButtonVisible", true);
        public static readonly DependencyProperty FinishButtonEnabledProperty = RegisterFlag("FinishButtonEnabled", true);
        public static readonly DependencyProperty FinishButtonVisibleProperty = RegisterFlag("FinishButtonVisible", true);
        public static readonly DependencyProperty CancelButtonClosesWindowProperty = RegisterFlag("CancelButtonClosesWindow", true);
        public static readonly DependencyProperty FinishButtonClosesWindowProperty = RegisterFlag("FinishButtonClosesWindow", true);

        /// <summary>Raised on the wizard when it is cancelled (after the selected page's Cancel).</summary>
        public static readonly RoutedEvent CancelEvent = EventManager.RegisterRoutedEvent(
            "Cancel", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));
        /// <summary>Raised on the wizard when it finishes (after the selected page's Finish).</summary>
        public static readonly RoutedEvent FinishEvent = EventManager.RegisterRoutedEvent(
            "Finish", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        private readonly Stack<WizardPage> history = new Stack<WizardPage>();
        private bool changingPage;

        private static DependencyProperty RegisterText(string name, string text)
        {
            return DependencyProperty.Register(name, typeof(string), typeof(Wizard), new FrameworkPropertyMetadata(text, OnButtonStateChanged));
        }

        private static DependencyProperty RegisterFlag(string name, bool value)
        {
            return DependencyProperty.Register(name, typeof(bool), typeof(Wizard), new FrameworkPropertyMetadata(value, OnButtonStateChanged));
        }

        private static void OnButtonStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Wizard)d).UpdateButtons();
        }

        public Wizard()
        {
            var container = new WizardButtonContainer();
            SetValue(ButtonContainerPropertyKey, container);
            container.BackButton.Click += (s, e) => GoBack();
            container.NextButton.Click += (s, e) => GoNext();
            container.FinishButton.Click += (s, e) => ExecuteFinish();
            container.CancelButton.Click += (s, e) => ExecuteCancel();
            CommandBindings.Add(new CommandBinding(WizardCommands.GoToPage, OnGoToPageExecuted, OnGoToPageCanExecute));
            UpdateButtons();
        }

        /// <summary>The Back / Next / Finish / Cancel buttons.</summary>
        public WizardButtonContainer ButtonContainer { get { return (WizardButtonContainer)GetValue(ButtonContainerProperty); } }

        public string BackButtonText { get { return (string)GetValue(BackButtonTextProperty); } set { SetValue(BackButtonTextProperty, value); } }
        public string NextButtonText { get { return (string)GetValue(NextButtonTextProperty); } set { SetValue(NextButtonTextProperty, value); } }
        public string FinishButtonText { get { return (string)GetValue(FinishButtonTextProperty); } set { SetValue(FinishButtonTextProperty, value); } }
        public string CancelButtonText { get { return (string)GetValue(CancelButtonTextProperty); } set { SetValue(CancelButtonTextProperty, value); } }
        public bool NextButtonEnabled { get { return (bool)GetValue(NextButtonEnabledProperty); } set { SetValue(NextButtonEnabledProperty, value); } }
        public bool NextButtonVisible { get { return (bool)GetValue(NextButtonVisibleProperty); } set { SetValue(NextButtonVisibleProperty, value); } }
        public bool FinishButtonEnabled { get { return (bool)GetValue(FinishButtonEnabledProperty); } set { SetValue(FinishButtonEnabledProperty, value); } }
        public bool FinishButtonVisible { get { return (bool)GetValue(FinishButtonVisibleProperty); } set { SetValue(FinishButtonVisibleProperty, value); } }
        /// <summary>Whether cancelling closes the window that holds the wizard.</summary>
        public bool CancelButtonClosesWindow { get { return (bool)GetValue(CancelButtonClosesWindowProperty); } set { SetValue(CancelButtonClosesWindowProperty, value); } }
        /// <summary>Whether finishing closes the window that holds the wizard.</summary>
        public bool FinishButtonClosesWindow { get { return (bool)GetValue(FinishButtonClosesWindowProperty); } set { SetValue(FinishButtonClosesWindowProperty, value); } }

        public event RoutedEventHandler Cancel { add { AddHandler(CancelEvent, value); } remove { RemoveHandler(CancelEvent, value); } }
        public event RoutedEventHandler Finish { add { AddHandler(FinishEvent, value); } remove { RemoveHandler(FinishEvent, value); } }

        /// <summary>The page shown. Setting it changes page, with the pages' selection events.</summary>
        public WizardPage SelectedPage
        {
            get { return SelectedItem as WizardPage; }
            set { ChangePage(value, WizardPageSelectionFlags.None); }
        }

        /// <summary>Finishes the wizard: raises Finish on the selected page and on the wizard, then
        /// closes the window where FinishButtonClosesWindow says so.</summary>
        public void ExecuteFinish()
        {
            var page = SelectedPage;
            if (page != null) page.RaiseEvent(new RoutedEventArgs(WizardPage.FinishEvent, page));
            RaiseEvent(new RoutedEventArgs(FinishEvent, this));
            if (FinishButtonClosesWindow) CloseWindow();
        }

        /// <summary>Cancels the wizard: raises Cancel on the selected page and on the wizard, then
        /// closes the window where CancelButtonClosesWindow says so.</summary>
        public void ExecuteCancel()
        {
            var page = SelectedPage;
            if (page != null) page.RaiseEvent(new RoutedEventArgs(WizardPage.CancelEvent, page));
            RaiseEvent(new RoutedEventArgs(CancelEvent, this));
            if (CancelButtonClosesWindow) CloseWindow();
        }

        private void CloseWindow()
        {
            var window = Window.GetWindow(this);
            if (window != null && window.IsLoaded) window.Close();
        }

        private void GoNext()
        {
            var target = GetNextPage();
            if (target != null) ChangePage(target, WizardPageSelectionFlags.ForwardProgress | WizardPageSelectionFlags.NextPageCommand);
        }

        private void GoBack()
        {
            var target = GetPreviousPage();
            if (target != null) ChangePage(target, WizardPageSelectionFlags.BackwardProgress | WizardPageSelectionFlags.PreviousPageCommand);
        }

        private WizardPage GetNextPage()
        {
            var page = SelectedPage;
            if (page == null) return null;
            if (page.NextPage != null) return ResolvePage(page.NextPage);
            int index = Items.IndexOf(page);
            return index >= 0 && index + 1 < Items.Count ? Items[index + 1] as WizardPage : null;
        }

        private WizardPage GetPreviousPage()
        {
            if (history.Count > 0) return history.Peek();
            int index = SelectedPage != null ? Items.IndexOf(SelectedPage) : -1;
            return index > 0 ? Items[index - 1] as WizardPage : null;
        }

        /// <summary>A page given as a WizardPage, a page name or an index.</summary>
        private WizardPage ResolvePage(object target)
        {
            if (target is WizardPage) return (WizardPage)target;
            if (target is int) return (int)target >= 0 && (int)target < Items.Count ? Items[(int)target] as WizardPage : null;
            var name = target as string;
            if (name == null) return null;
            foreach (var item in Items)
            {
                var page = item as WizardPage;
                if (page != null && page.Name == name) return page;
            }
            return FindName(name) as WizardPage;
        }

        private void OnGoToPageCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ResolvePage(e.Parameter) != null;
            e.Handled = true;
        }

        private void OnGoToPageExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var target = ResolvePage(e.Parameter);
            if (target == null) return;
            int from = SelectedPage != null ? Items.IndexOf(SelectedPage) : -1;
            var flags = WizardPageSelectionFlags.GoToPageCommand
                | (Items.IndexOf(target) >= from ? WizardPageSelectionFlags.ForwardProgress : WizardPageSelectionFlags.BackwardProgress);
            ChangePage(target, flags);
            e.Handled = true;
        }

        /// <summary>Leaves the selected page for another: Unselecting on the old page, Selecting on the
        /// new one, the change, then Unselected on the old page.</summary>
        private void ChangePage(WizardPage target, WizardPageSelectionFlags flags)
        {
            var old = SelectedPage;
            if (target == old || changingPage) return;
            changingPage = true;
            try
            {
                if (old != null) old.RaiseEvent(new WizardSelectedPageChangeEventArgs(WizardPage.UnselectingEvent, old, target, flags));
                if (target != null) target.RaiseEvent(new WizardSelectedPageChangeEventArgs(WizardPage.SelectingEvent, old, target, flags));

                if ((flags & WizardPageSelectionFlags.BackwardProgress) != 0)
                {
                    // Going back unwinds the pages visited since the target.
                    if (history.Contains(target)) while (history.Count > 0 && history.Pop() != target) { }
                }
                else if (old != null)
                    history.Push(old);

                SelectedItem = target;
            }
            finally { changingPage = false; }
            if (old != null) old.RaiseEvent(new WizardSelectedPageChangeEventArgs(WizardPage.UnselectedEvent, old, target, flags));
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is WizardPage;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new WizardPage();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            ((UIElement)element).Visibility = item == SelectedItem ? Visibility.Visible : Visibility.Collapsed;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (SelectedItem == null && Items.Count > 0) ChangePage(Items[0] as WizardPage, WizardPageSelectionFlags.None);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            foreach (var item in Items)
            {
                var element = ItemContainerGenerator.ContainerFromItem(item) as UIElement ?? item as UIElement;
                if (element != null) element.Visibility = item == SelectedItem ? Visibility.Visible : Visibility.Collapsed;
            }
            UpdateButtons();
        }

        /// <summary>Sets the buttons' text, visibility and enabled state from the wizard and the selected page.</summary>
        internal void UpdateButtons()
        {
            var buttons = ButtonContainer;
            if (buttons == null) return;
            var page = SelectedPage;
            buttons.BackButton.Content = BackButtonText;
            buttons.NextButton.Content = NextButtonText;
            buttons.FinishButton.Content = FinishButtonText;
            buttons.CancelButton.Content = CancelButtonText;

            bool backVisible = page == null || (page.BackButtonVisible ?? true);
            bool nextVisible = page != null ? (page.NextButtonVisible ?? NextButtonVisible) : NextButtonVisible;
            bool finishVisible = page != null ? (page.FinishButtonVisible ?? FinishButtonVisible) : FinishButtonVisible;
            buttons.BackButton.Visibility = backVisible ? Visibility.Visible : Visibility.Collapsed;
            buttons.NextButton.Visibility = nextVisible ? Visibility.Visible : Visibility.Collapsed;
            buttons.FinishButton.Visibility = finishVisible ? Visibility.Visible : Visibility.Collapsed;

            buttons.BackButton.IsEnabled = page != null && (page.BackButtonEnabled ?? true) && GetPreviousPage() != null;
            buttons.NextButton.IsEnabled = page != null && (page.NextButtonEnabled ?? NextButtonEnabled) && GetNextPage() != null;
            buttons.FinishButton.IsEnabled = page != null ? (page.FinishButtonEnabled ?? FinishButtonEnabled) : FinishButtonEnabled;
        }
    }
}
