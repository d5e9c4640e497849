/*
 * Helpers shared by the WPF dialogs, covering four jobs. The first moves keyboard focus between
 * the text boxes of a panel's children. The second scales registered windows by a slider on the
 * main window, and the third forwards each window's input and window events to both CoreBotManager
 * instances. The fourth saves and restores window placement as fractions of the primary screen in
 * a registry value. Zoom windows need Initialize before any UpdateZoom and Deinitialize when they
 * close. DialogInitializeManager.Add attaches handlers that Closed later detaches, and
 * UpdateWindowToRegistry writes the underscore-separated layout that UpdateWindowFromRegistry
 * parses.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;

using WinSkattMainClass;
using WinSkatt;


using CoreBotManager;
using System.Drawing;

using CTMath = CoreCommonTypes.CTMath;

namespace WinSkattDialogs
{
    public class GeneralDialogFunctions
    {
        /// <summary>
        /// Each member's integer value names the stored registry value as "DLG" plus the number, so
        /// SKATTEBERAKNING reads and writes "DLG3". Reordering or inserting members makes windows
        /// read each other's saved placement.
        /// </summary>
        public enum Registry { UTSKRIFTSDIALOG, CUSTOMTHEMEDIALOG, PREVIEWDLG, SKATTEBERAKNING, BERAKNINGSHJALP, MAIN_WINDOW };

        public static void FocusNextCtrl(UIElementCollection elements)
        {
            FocusNextCtrl(elements, FocusNavigationDirection.Next);
        }

        /// <summary>
        /// Steps focus in the given direction until it lands on a control of one of four exact
        /// types. On a TextBox it stops and selects its text. On a ContentControl it jumps to the
        /// first open field in elements. On a RichTextBox or Button it stops without selecting.
        /// Because GetType() is compared exactly, subclasses of these controls are stepped over
        /// like any other element.
        /// </summary>
        public static void FocusNextCtrl(UIElementCollection elements, FocusNavigationDirection direction)
        {
            //Hämta focus på nästa controll
            bool getfocus = true;
            FocusNavigationDirection fnd = direction;
            TraversalRequest tr=null;
            UIElement uiel = null;

            do
            {
                // A new request is built on each pass, and MoveFocus starts from whatever holds
                // focus now, so each pass advances one more step.
                tr = new TraversalRequest(fnd);
                uiel = Keyboard.FocusedElement as UIElement;
                uiel.MoveFocus(tr);
                if (Keyboard.FocusedElement.GetType() == typeof(ContentControl))
                {
                    SetFocusOnFirstOpenField(elements);
                    getfocus = false;
                    break;
                }
                else if (Keyboard.FocusedElement.GetType() == typeof(RichTextBox))
                {
                    getfocus = false;

                    (Keyboard.FocusedElement as UIElement as RichTextBox).Focus();
                    break;
                }
                else if (Keyboard.FocusedElement.GetType() == typeof(Button))
                {
                    getfocus = false;
                    break;
                }
            }
            while ((Keyboard.FocusedElement as UIElement).GetType() != typeof(TextBox));

            // getfocus stays true only when the loop ended through its while condition, so focus
            // is then on an exact TextBox and the cast below succeeds.
            if (getfocus)
            {
                (Keyboard.FocusedElement as UIElement as TextBox).SelectAll();
            }
        }

        /// <summary>
        /// Picks, among the direct children only, the exact TextBox that is writable and enabled
        /// and has the lowest TabIndex. Ties keep the earliest child because the comparison is
        /// strict. A TabIndex of 1 ends the scan at once: with children whose tab indexes are 5, 2,
        /// 1, 0, the child with 1 is chosen and the 0 is never reached. If no child qualifies,
        /// nothing changes.
        /// </summary>
        public static void SetFocusOnFirstOpenField(UIElementCollection elements) 
        {
            TextBox t = null;            
            long n=elements.Count;
            long lowestTabIndex = long.MaxValue;
            int targetIndex = -1;

            for (int i = 0; i < n; i++)
            {
                if (elements[i].GetType() == typeof(TextBox))
                {
                    t = elements[i] as TextBox;
                    if (t != null && !t.IsReadOnly && t.IsEnabled)
                    {
                        long tabIndex = t.TabIndex;
                        if (tabIndex < lowestTabIndex) { lowestTabIndex = tabIndex; targetIndex = i; if (tabIndex == 1) break; }
                    }
                }
            }

            if (targetIndex >= 0)
            {
                t = elements[targetIndex] as TextBox;
                // When the chosen box already has focus, calling Focus would change nothing, so
                // its background is set to a fixed opaque colour instead. The text is selected in
                // both cases.
                if (!t.IsFocused)
                    t.Focus();
                else
                    t.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 225, 255, 255));
                t.SelectAll();
            }
        }

        /// <summary>
        /// True when the element, or one of its parents, is a list view's column header.
        /// </summary>
        public static bool IsInColumnHeader(DependencyObject element)
        {
            while (element != null && !(element is GridViewColumnHeader))
            {
                // Elements that are not Visuals, such as text runs inside a document, have no
                // visual parent, so the walk switches to the logical tree for them. The loop ends
                // at a header or at the root, where GetParent returns null.
                element = element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element != null;
        }

        public static void FocusNextCtrl_Limited(UIElementCollection elements)
        {
            FocusNextCtrl_Limited(elements, FocusNavigationDirection.Next);
        }

        /// <summary>
        /// Unlike FocusNextCtrl, this moves only among the exact TextBox members of elements, in
        /// collection order rather than tab order, and wraps at either end. Directions other than
        /// Next and Previous do nothing.
        /// </summary>
        public static void FocusNextCtrl_Limited(UIElementCollection elements, FocusNavigationDirection direction)
        {
            //Ctrl limit system only concerns returning to an item in an itemscontrol =>

            //Hämta focus på nästa controll
            bool containsTextBox = false;
            // Without at least one TextBox, the wrap-around loops below would never find a
            // target.
            for (int j = 0; j < elements.Count; j++) if (elements[j].GetType() == typeof(TextBox)) { containsTextBox = true; break; }
            if (!containsTextBox) return;

            int currentIndex = -1;
            // The focused element must itself be one of the direct children. If focus is inside a
            // nested child, the index stays -1 and the method returns without moving focus.
            for (int j = 0; j < elements.Count; j++) if (Keyboard.FocusedElement == elements[j]) { currentIndex = j; break; }
            if (currentIndex == -1) return;

            if (direction == FocusNavigationDirection.Next)
            {
                // This wraps around past the end. It ends when it finds a focusable, enabled,
                // hit-testable TextBox. If every TextBox fails those checks, nothing is done after
                // one full pass.
                for (int i = currentIndex + 1, n = 0; n < elements.Count; i++, n++)
                {
                    // Example with 4 elements and focus on index 3: i starts at 4 and wraps to 0,
                    // then checks 0, 1 and 2. The fourth and last check is index 3 itself, so a
                    // lone eligible box gets refocused and its text reselected.
                    if (i >= elements.Count) i = 0;
                    if (elements[i].GetType() == typeof(TextBox) && (elements[i] as TextBox).Focusable && (elements[i] as TextBox).IsEnabled && (elements[i] as TextBox).IsHitTestVisible)
                    {
                        (elements[i] as TextBox).Focus();
                        (elements[i] as TextBox).SelectAll();
                        return;
                    }
                }
            }
            else if (direction == FocusNavigationDirection.Previous)
            {
                for (int i = currentIndex - 1, n = 0; n < elements.Count; i--, n++)
                {
                    // Mirror of the forward case: starting from index 0, i begins at -1 and wraps
                    // to the last element.
                    if (i < 0) i = elements.Count - 1;
                    if (elements[i].GetType() == typeof(TextBox) && (elements[i] as TextBox).Focusable && (elements[i] as TextBox).IsEnabled && (elements[i] as TextBox).IsHitTestVisible)
                    {
                        (elements[i] as TextBox).Focus();
                        (elements[i] as TextBox).SelectAll();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Scales each registered window to its recorded startup size times the main window
        /// slider's value. The Instance property hands out one shared object whose list every
        /// caller sees.
        /// </summary>
        public class DialogZoomManager
        {
            public class DialogZoomObject
            {
                public Window Window;
                public double StartupWidth, StartupHeight;

                /// <summary>
                /// The size read here is the base for every later zoom, so resizes made after
                /// registration are overwritten by the next UpdateZoom.
                /// </summary>
                public DialogZoomObject(Window window)
                { Window = window; StartupWidth = Window.Width; StartupHeight = Window.Height; }
            }

            public DialogZoomManager() { }

            private static DialogZoomManager instance = null;
            /// <summary>
            /// The slider is looked up by name in the main window once, on the first UpdateZoom,
            /// and the same reference is reused afterwards.
            /// </summary>
            private System.Windows.Controls.Slider slider = null;

            private List<DialogZoomObject> dialogs = new List<DialogZoomObject>();

            public void Initialize(Window window)
            {
                DialogZoomObject d = new DialogZoomObject(window);
                // Nothing checks for duplicates, so registering the same window twice adds two
                // entries. Deinitialize then removes only the first of them, and
                // UpdateZoom(Window) resizes only the first.
                this.dialogs.Add(d);
                this.UpdateZoom(d);
            }

            public void Deinitialize(Window window)
            {
                for (int i = 0; i < this.dialogs.Count; i++)
                {
                    if (this.dialogs[i].Window == window)
                    {
                        this.dialogs.RemoveAt(i);
                        return;
                    }
                }
            }

            public void UpdateZoom(Window window)
            {
                for (int i = 0; i < this.dialogs.Count; i++)
                {
                    if (this.dialogs[i].Window == window)
                    {
                        this.UpdateZoom(this.dialogs[i]);
                        break;
                    }
                }
            }

            /// <summary>
            /// Example: a dialog registered at 600×400 with the slider at 1.25 becomes 750×500. A
            /// slider value of 1 restores the startup size. The main window must contain the named
            /// slider for this to work.
            /// </summary>
            public void UpdateZoom(DialogZoomObject dialog)
            {
                if (this.slider == null)
                {
                    this.slider = WinSkattMain.Instance.MainWindow.FindName("scaleSliderGuideDialoger") as System.Windows.Controls.Slider;
                }

                //Resize
                dialog.Window.Width = dialog.StartupWidth * slider.Value;
                dialog.Window.Height = dialog.StartupHeight * slider.Value;
                dialog.Window.UpdateLayout();
            }

            /// <summary>
            /// Re-applies the current slider value to every registered window, for use after the
            /// slider changes.
            /// </summary>
            public void UpdateZoom()
            {
                for (int i = 0; i < this.dialogs.Count; i++)
                {
                    this.UpdateZoom(this.dialogs[i]);
                }
            }

            public static DialogZoomManager Instance
            {
                get
                {
                    if (instance == null) { instance = new DialogZoomManager(); }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Holds only static members, since the constructor is private. Every handler forwards its
        /// event to SilentInstance first and then to Instance. None of them sets Handled, so the
        /// events keep routing to the window's controls.
        /// </summary>
        public class DialogInitializeManager
        {
            private DialogInitializeManager() { }

            public static void Add(Window window)
            {
                //Init CoreBotManager events
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window);

                //Init mouse interaction events
                window.PreviewMouseWheel += PreviewMouseScroll;
                window.PreviewMouseDown += PreviewMouseDown;
                window.PreviewMouseUp += PreviewMouseUp;

                //Init keyboard events
                window.PreviewKeyDown += PreviewKeyDown;
                window.PreviewKeyUp += PreviewKeyUp;

                //Init window events                
                window.LocationChanged += WindowPositionChanged;
                window.SizeChanged += WindowSizeChanged;
                window.StateChanged += WindowStateChanged;
                window.Closing += WindowClosing;

                //Init close events
                window.Closed += Closed;

                //Set Current Theme
                System.Windows.Interop.WindowInteropHelper x = new System.Windows.Interop.WindowInteropHelper(window);
                // The handle is zero until the window's native window exists, and in that case no
                // theme is applied here. The theme comes from the main window's _selectedTheme
                // field, so the main window must be a WinSkattMainWindow.
                int hWnd = x.Handle.ToInt32();
                if (hWnd != 0)
                {
                    ThemeManager.SetTheme(window, (WinSkattMain.Instance.MainWindow as WinSkattMainWindow)._selectedTheme);
                }
            }

            //Close events

            public static void Closed(object sender, EventArgs e)
            {
                // Detaches every handler that Add attached, including this one, so a window passed
                // to Add again after closing would not get duplicate subscriptions.
                Window win = sender as Window;

                //deinit mouse interaction events
                win.PreviewMouseWheel -= PreviewMouseScroll;
                win.PreviewMouseDown -= PreviewMouseDown;
                win.PreviewMouseUp -= PreviewMouseUp;

                //deinit keyboard events
                win.PreviewKeyDown -= PreviewKeyDown;
                win.PreviewKeyUp -= PreviewKeyUp;

                //deinit window events                
                win.LocationChanged -= WindowPositionChanged;
                win.SizeChanged -= WindowSizeChanged;
                win.StateChanged -= WindowStateChanged;
                win.Closing -= WindowClosing;

                //deinit "close" events
                win.Closed -= Closed;
            }

            public static void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                Window win = sender as Window;

                // Unlike the other window handlers, this one passes true as the second argument.
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(win, true);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(win, true);
            }
            
            //Window events

            public static void WindowSizeChanged(object sender, SizeChangedEventArgs e)
            {
                Window win = sender as Window;

                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(win);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(win);
            }

            public static void WindowStateChanged(object sender, EventArgs e)
            {
                Window win = sender as Window;

                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(win);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(win);
            }

            public static void WindowPositionChanged(object sender, EventArgs e)
            {
                Window win = sender as Window;

                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(win);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(win);
            }

            public static void PreviewMouseScroll(object sender, MouseWheelEventArgs e)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleMouseScrollEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleMouseScrollEvent(e);
            }

            //Keyboard events
            public static void PreviewKeyDown(object sender, KeyEventArgs e)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleKeyboardEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleKeyboardEvent(e);
            }

            public static void PreviewKeyUp(object sender, KeyEventArgs e)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleKeyboardEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleKeyboardEvent(e);
            }

            //Mouse button events

            public static void PreviewMouseDown(object sender, MouseButtonEventArgs e)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleMouseEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleMouseEvent(e);
            }

            public static void PreviewMouseUp(object sender, MouseButtonEventArgs e)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleMouseEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleMouseEvent(e);
            }
        }

        public static void UpdateWindowFromRegistry(Registry registry, Window window, bool setWidthandHeight) 
        {
            //Startup params
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;

            // The value name is "DLG" plus the enum member's number. When the value is missing or
            // empty, the only effect is the manual startup location set above.
            CoreUtilities.ModifyRegistry reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            string regdata = reg.Read("DLG" + ((int)registry).ToString());

            if (regdata != null && regdata.Length != 0)
            {
                // Fields in order are left, top, width and height as fractions of the primary
                // screen, then the window state, then the ribbon flag, which the main window alone
                // has. double.Parse and the writer's ToString both use the current culture, so a
                // stored value reads back correctly only under a culture with the same number
                // format.
                string[] parts = regdata.Split('_');
                if (window is WinSkattMainWindow)
                {
                    var ribbon = (window as WinSkattMainWindow).FindName("ribbonPanel") as Ribbon;
                    // For the main window only the ribbon's minimized flag is restored, which
                    // needs a sixth field. UpdateWindowToRegistry writes that field only for the
                    // main window.
                    ribbon.IsMinimized = int.Parse(parts[5]) == 1 ? true : false;
                }
                else
                {

                    //System.Windows.SystemParameters.PrimaryScreenWidth is incorrect due to it's possibility of worksurface beeing moved between different monitors during execution
                    //System.Windows.SystemParameters.PrimaryScreenHeight is no problem as monitors must be rotated 90 degrees

                    double srW = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                    double srH = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                    // Example on a 1920×1080 primary screen: stored fractions 0.25 and 0.5 give a
                    // left of 480 and a top of 540. Negative fractions are raised to 0.
                    double srL = CTMath.MaxValue(0, double.Parse(parts[0]) * srW);
                    double srT = CTMath.MaxValue(0, double.Parse(parts[1]) * srH);

                    // With one screen, left is capped so the right edge stays inside the screen. A
                    // width fraction of 0.5 gives a cap of 1920 - 960 = 960, so a left of 1200
                    // becomes 960. With more screens left is not capped, so a window can stay on a
                    // monitor beyond the primary one, while top is capped in every case.
                    if (System.Windows.Forms.Screen.AllScreens.Length == 1)
                    {
                        //Only one screen - limit both L and T positions                    
                        if (setWidthandHeight) { srL = CTMath.MinValue(srL, srW - double.Parse(parts[2]) * srW); }
                        else { srL = CTMath.MinValue(srL, srW - window.Width); }
                    }

                    //Either multiple monitors - limit T positions
                    if (setWidthandHeight) { srT = CTMath.MinValue(srT, srH - double.Parse(parts[3]) * srH); }
                    else { srT = CTMath.MinValue(srT, srH - window.Height); }


                    window.Left = srL;
                    window.Top = srT;
                    // The stored state never holds Minimized, because the writer saves that as
                    // Normal.
                    window.WindowState = (WindowState)int.Parse(parts[4]);
                    if (setWidthandHeight)
                    {
                        window.Width = double.Parse(parts[2]) * srW;
                        window.Height = double.Parse(parts[3]) * srH;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the bounds as fractions of the primary screen's size so that they scale when the
        /// resolution changes. The value has five underscore-separated fields, plus a sixth ribbon
        /// flag for the main window.
        /// </summary>
        public static void UpdateWindowToRegistry(Registry registry, Window window)
        {
            //System.Windows.SystemParameters.PrimaryScreenWidth is incorrect due to it's possibility of worksurface beeing moved between different monitors during execution
            //System.Windows.SystemParameters.PrimaryScreenHeight is no problem as monitors must be rotated 90 degrees

            double srW = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double srH = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            int windowState = (int)window.WindowState;
            // 1 is WindowState.Minimized, which is stored as 0 (Normal), so a dialog never reopens
            // minimized.
            if (windowState == 1) { windowState = 0; }
            // This also un-minimizes the live window, and it does so before the bounds below are
            // read.
            if (window.WindowState == WindowState.Minimized) { window.WindowState = WindowState.Normal; }

            // Example: a left of 480 on a 1920-pixel-wide primary screen is stored as 0.25. A
            // window on a monitor left of the primary has a negative left, which the reader raises
            // to 0.
            string portion = (window.Left / srW).ToString() + "_" + (window.Top / srH).ToString() + "_"
                + (window.Width / srW).ToString() + "_" + (window.Height / srH).ToString() + "_"
                + windowState.ToString();

            if (window is WinSkattMainWindow)
            {
                var ribbon = (window as WinSkattMainWindow).FindName("ribbonPanel") as Ribbon;
                int v = ribbon.IsMinimized ? 1 : 0;
                portion = portion + "_" + v.ToString();
            }

            // Uses the same key path as UpdateWindowFromRegistry, so the two stay in step.
            CoreUtilities.ModifyRegistry reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            reg.Write("DLG" + ((int)registry).ToString(), portion);
        }
    }

    /// <summary>
    /// Holds a name and a date as strings. Each field is public and is also exposed through a
    /// property over the same field, and WPF data binding can use the property.
    /// </summary>
    public class FileInformation
    {
        public string namn;
        public string Namn { get { return namn; } set { namn = value; } }

        public string datum;
        public string Datum { get { return datum; } set { datum = value; } }
    }

}
