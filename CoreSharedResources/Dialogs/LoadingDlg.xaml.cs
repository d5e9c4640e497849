/*
 * A progress dialog that worker code drives only through static fields and methods, so it never
 * has to hold the window itself. Open records the request and, if no dialog exists, resets the
 * shared counters and blocks mouse input to the main window. It then starts a dialog thread that
 * builds and shows the window, plus a second thread that runs Loading. Loading polls the static
 * fields every 10 ms and posts bar and text updates to the window's dispatcher. When Cancel or
 * Finished is set, it switches the window's IsHitTestVisible off, and the handler for that change
 * resets the counters and closes the window. WindowClosing refuses to close while work is
 * unfinished and not cancelled; otherwise it gives mouse input back to the main window.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CoreSharedResources.Dialogs
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// Interaction logic for LoadingDlg.xaml
    /// </summary>
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    public partial class LoadingDlg : Window
    {
        /// <summary>
        /// Latest status line; Loading posts it to ProgressText when it differs from the value last
        /// shown.
        /// </summary>
        public static string    Text = "";
        /// <summary>
        /// The bar shows CurrentElement / NumberOfElements as a percentage; both are reset by Open
        /// and when the window closes.
        /// </summary>
        public static int       NumberOfElements    = 0;
        public static int       CurrentElement      = 0;
        /// <summary>
        /// Base for SetCurrentElementRelative; -1 means no base has been fixed yet.
        /// </summary>
        public static int       RelativeElement     = -1;
        /// <summary>
        /// Set by the Cancel button, by Escape when CanCancel is true, or by a close attempt when
        /// CanCancel is true; workers read it to stop. Open resets it to false.
        /// </summary>
        public static bool      Cancel              = false;
        /// <summary>
        /// While true, Open and every setter return at once, although Open still records the Next_
        /// values first; the getters keep working.
        /// </summary>
        public static bool      ForceDisable        = false;
        public static bool      CanCancel           = false;
        public static string    InstanceTitle       = "";
        /// <summary>
        /// Set by ForceClose and reset by Open; Loading treats it like Cancel and closes the
        /// dialog.
        /// </summary>
        public static bool      Finished            = false;

        /// <summary>
        /// Arguments of the latest Open call, kept even when Open did not open anything.
        /// SetCurrentElement uses them to reopen a dialog that has gone away.
        /// </summary>
        public static int       Next_NumberOfElements = 0;
        public static bool      Next_CanCancel = false;
        public static string    Next_InstanceTitle = "";
         
        /// <summary>
        /// Thread that owns the window and its dispatcher; it ends itself after the window closes.
        /// </summary>
        public static Thread    MainThread  = null;
        /// <summary>
        /// Assigned on the dialog thread only when the window is built and cleared after ShowDialog
        /// returns, so it is null for a short time after Open.
        /// </summary>
        public static LoadingDlg instance   = null;
        public Thread           UIThread    = null;
        /// <summary>
        /// True from Open until the dialog thread finishes. This covers the gap before instance is
        /// assigned, so two quick calls to Open start only one dialog.
        /// </summary>
        public static bool      IsBusy      = false;
        
        //---------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public LoadingDlg()
        {
            InitializeComponent();
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Topmost keeps the progress window above the main window, which takes no mouse input
            // while it is shown.
            Topmost = true;
        }
        private void WindowClosed(object sender, EventArgs e)
        {
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void Open(int numberOfElements)
        {
            // Uses cancelling allowed and the default title.
            Open(numberOfElements, true, "Laddar...");
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void Open(int numberOfElements, bool canCancel)
        {
            // Uses the default title "Laddar...".
            Open(numberOfElements, canCancel, "Laddar...");
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void Open(int numberOfElements, bool canCancel, string title)
        {
            // Recorded before the ForceDisable and open-dialog checks, so even a call that opens
            // nothing sets what a later reopen will use.
            Next_NumberOfElements   = numberOfElements;
            Next_CanCancel          = canCancel;
            Next_InstanceTitle      = title;
            
            if (ForceDisable)
                return;

            // If a dialog is already running or starting, the call changes only the Next_ values.
            // For example, Open(50) during a run of 200 leaves the bar counting toward 200.
            if ((instance == null) && (!IsBusy))
            {
                IsBusy          = true;
                Cancel          = false;
                Finished        = false;
                NumberOfElements= numberOfElements;
                CurrentElement  = 0;
                RelativeElement = -1;
                CanCancel       = canCancel;
                InstanceTitle   = title;
                Text            = "";

                // The main window stops taking mouse input until HandleClose turns it back on from
                // WindowClosing.
                if (ApplicationRoot.MainWindow != null)
                    ApplicationRoot.MainWindow.IsHitTestVisible = false;

                // The window gets its own thread and dispatcher, so it keeps redrawing while the
                // calling thread is busy with the work it reports on.
                MainThread = new Thread(new ThreadStart(delegate()
                {
                    instance = new LoadingDlg();
                    instance.Title = InstanceTitle;
                    if (!CanCancel)
                        instance.CancelButton.Visibility = Visibility.Collapsed;

                    // Ends the dialog thread's dispatcher once the window has closed.
                    instance.Closed += new EventHandler(delegate(object sender, EventArgs e)
                    {
                        instance.Dispatcher.InvokeShutdown();
                    });

                    // Loading runs on a third thread and only posts to the window's dispatcher, so
                    // its 10 ms polling never blocks the window.
                    instance.UIThread = new Thread(new ThreadStart(delegate()
                    {
                        instance.Loading();
                    }));
                    instance.UIThread.Priority = ThreadPriority.Lowest;
                    instance.UIThread.SetApartmentState(ApartmentState.STA);
                    instance.UIThread.Start();
                    instance.UIThread.Name = "LoadingDlg-Sub";

                    // ShowDialog blocks the dialog thread until the window closes. The cleanup
                    // below then runs in order, and IsBusy is cleared only after instance is null.
                    instance.ShowDialog();
                    instance.UIThread.Abort();
                    instance = null;

                    IsBusy = false;
                    MainThread.Abort();
                }));
                MainThread.Name = "LoadingDlg-Main";
                MainThread.Priority = ThreadPriority.Lowest;
                MainThread.SetApartmentState(ApartmentState.STA);
                MainThread.Start();
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void HandleClose(object obj)
        {
            // Runs on the main window's dispatcher, invoked from WindowClosing; the argument is
            // not read.
            ApplicationRoot.MainWindow.IsHitTestVisible = true;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void ForceClose()
        {
            // Only sets the flag and returns at once; Loading notices it within about 10 ms and
            // closes the window on its own thread.
            Finished = true;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SetCurrentElement(int current)
        {
            if (ForceDisable)
                return;

            // Om den är nere 
            // A dialog closed by Cancel is not reopened, since Open would clear the Cancel flag
            // before the caller has seen it.
            if (!Cancel && instance == null && (MainThread == null || !MainThread.IsAlive))
            {
                // Reopening with the Next_ values resets CurrentElement to 0 inside Open; the line
                // below then sets the requested value.
                Open(Next_NumberOfElements, Next_CanCancel, Next_InstanceTitle);
            }
            CurrentElement = current;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SetText(string text)
        {
            // Only stores the text; Loading shows it on its next poll.
            SetText(text, false);
        }

        public static void SetText(string text, bool forceSetDirectly)
        {
            if (ForceDisable)
                return;

            Text = text;
            
            // Posts straight to the window instead of waiting for the poll. The callback reads
            // Text when it runs, so it shows the latest value.
            if (forceSetDirectly && instance != null)
            {
                instance.Dispatcher.BeginInvoke(DispatcherPriority.Render, new SendOrPostCallback(delegate(object e)
                {
                    instance.ProgressText.SetValue(TextBlock.TextProperty, Text);
                }), null);
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SetCurrentElementRelative(int current)
        {
            if (ForceDisable)
                return;

            // The first call fixes the base at the current position; later calls offset from it.
            // For example CurrentElement 40, then calls with 5 and 7, give 45 and 47. -1 means no
            // base is fixed yet, so a base of 0 holds as well.
            if (RelativeElement == -1)
                RelativeElement = CurrentElement;

            // Open and the close handler set RelativeElement back to -1, so each new dialog fixes
            // a fresh base.
            CurrentElement = RelativeElement + current;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SetNumberOfElements(int numberOfElements)
        {
            if (ForceDisable)
                return;

            // Loading redraws the bar only when CurrentElement changes, so a new total is shown at
            // the next progress step.
            NumberOfElements= numberOfElements;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static void SetTitle(string title)
        {
            if (ForceDisable)
                return;

            // Kept in InstanceTitle, which the dialog thread reads when it makes the window, so a
            // call made before the window exists still takes effect.
            InstanceTitle = title;

            // The window belongs to the dialog thread, so the change is posted to its dispatcher
            // instead of being set directly.
            if (instance != null)
            {
                instance.Dispatcher.BeginInvoke(DispatcherPriority.Render, new SendOrPostCallback(delegate(object e)
                {
                    instance.SetValue(TitleProperty, title);
                }), null);
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static int GetNumberOfElements()
        {
            return NumberOfElements;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static int GetCurrentElement()
        {
            return CurrentElement;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public static bool IsOpen()
        {
            // Can be false just after Open while the dialog thread is still building the window,
            // even though IsBusy is already true.
            return (instance != null);
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void Window_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handler for the IsHitTestVisible change that Loading posts when Cancel or Finished
            // is set.
            if (instance != null)
            {
                // Removing the cancel handlers stops further clicks or Escape from setting Cancel
                // while the window closes.
                instance.CancelButton.Click -= new RoutedEventHandler(Cancel_Click);
                instance.PreviewKeyDown -= new KeyEventHandler(Cancel_PreviewKeyDown);
                // Setting both counters to 0 makes CurrentElement equal NumberOfElements, so
                // WindowClosing lets this Close through even after ForceClose with work
                // unfinished.
                NumberOfElements    = 0;
                CurrentElement      = 0;
                RelativeElement     = -1;
                Text                = "";
                Close();
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void Loading()
        {
            // Starting at -1 differs from the reset CurrentElement of 0, so the bar is drawn on
            // the first pass; the text is first posted only once it is no longer "".
            int currentElement = -1;
            string text = "";
            while (true)
            {
                // Polling interval, so updates reach the window at most about 100 times a second.
                Thread.Sleep(10);
                // Posts the IsHitTestVisible change that makes the window close itself, then ends
                // this thread's loop.
                if (Cancel || Finished)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object e)
                    {
                        instance.SetValue(IsHitTestVisibleProperty, false);
                    }), null);
                    return;
                }
                if (CurrentElement != currentElement)
                {
                    // With NumberOfElements 0 the result is NaN (CurrentElement 0) or Infinity
                    // (any other CurrentElement), which the bar refuses; both are shown as 100.
                    // Example: 25 of 200 gives 12.5.
                    double progressValue_tmp = (double)CurrentElement / (double)NumberOfElements * 100.0;
                    if (Double.IsNaN(progressValue_tmp) || Double.IsInfinity(progressValue_tmp))
                        progressValue_tmp = 100.0;

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object e)
                    {
                        ProgressBar.SetValue(ProgressBar.ValueProperty, progressValue_tmp);
                    }), null);
                    // Remembered so the same value is not posted again on later polls.
                    currentElement = CurrentElement;
                }
                if (Text != text)
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new SendOrPostCallback(delegate(object e)
                    {
                        ProgressText.SetValue(TextBlock.TextProperty, Text);
                    }), null);
                    text = Text;
                }
            }
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------

        private void Cancel_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels only when CanCancel is true.
            if (CanCancel)
            {
                if (e.Key == Key.Escape)
                {
                    instance.CancelButton.IsEnabled = false;
                    Cancel = true;
                }
            }
            // Every key is marked handled, so keyboard input never reaches the window's controls.
            e.Handled = true;
        }
     
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button stops a second click; the button is collapsed when CanCancel is
            // false, so this only runs when cancelling is allowed.
            instance.CancelButton.IsEnabled = false;
            Cancel = true;
            e.Handled = true;
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            // Blocks closing while work is unfinished and not cancelled. For example, at 3 of 10
            // with CanCancel false, the close is refused; with CanCancel true, it becomes a cancel
            // request and Loading closes the window afterwards.
            if (!Cancel && CurrentElement != NumberOfElements)
            {
                if (!CanCancel)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    instance.CancelButton.IsEnabled = false;
                    Cancel = true;
                    e.Cancel = true;
                }
            }

            // Runs on the dialog thread, so the main window is reached through its own dispatcher;
            // Invoke waits until its mouse input is back on.
            if (!e.Cancel && ApplicationRoot.MainWindow != null)
            {
                ApplicationRoot.MainWindow.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<object>(HandleClose), null);
            }
        }
    }
}
