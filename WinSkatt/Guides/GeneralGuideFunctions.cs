/*
 * Static helpers shared by guide windows. TextBox_KeyDown turns the Up and Down arrow keys into
 * focus moves among the TextBox children of the same Grid or Canvas, wrapping at either end and
 * selecting the text of the box that receives focus. DialogInitializeManager.Add hooks a window's
 * mouse, keyboard, move, resize, state and close events and forwards each one to both the
 * SilentInstance and Instance bot managers, SilentInstance first. Closed removes those same
 * handlers once the window has closed.
 */
using CoreBotManager;
using CoreFormModel;
using CoreMainForm;
using CoreUtilities;
using CoreWarningManager;
using System;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WinSkattMainClass;
using Microsoft.Win32;
using System.Security.Cryptography;

namespace WinSkatt.Guides
{
    /// <summary>
    /// All members shown are static, so callers use them as event handlers without creating an
    /// instance.
    /// </summary>
    public class GeneralGuideFunctions
    {
        /// <summary>
        /// Meant as a KeyDown handler on a TextBox; only a parent whose type is exactly Grid or
        /// Canvas is navigated, and any other parent returns without touching the event, so the
        /// arrow keys keep their normal behaviour.
        /// </summary>
        public static void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox sentBox = sender as TextBox;

            UIElementCollection elements = null;

            if (sentBox.Parent.GetType() == typeof(Grid))
            {
                elements = (sentBox.Parent as Grid).Children;
            }
            else if (sentBox.Parent.GetType() == typeof(Canvas))
            {
                elements = (sentBox.Parent as Canvas).Children;
            }

            if (elements == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Up:
                    {
                        FocusNextCtrl_Limited(elements, FocusNavigationDirection.Previous);
                        // Marking the key handled stops the TextBox from also processing the
                        // arrow, such as moving the caret between lines.
                        e.Handled = true;
                    }
                    break;
                case Key.Down:
                    {
                        FocusNextCtrl_Limited(elements);
                        e.Handled = true;
                    }
                    break;
            }
        }

        public static void FocusNextCtrl_Limited(UIElementCollection elements)
        {
            FocusNextCtrl_Limited(elements, FocusNavigationDirection.Next);
        }

        /// <summary>
        /// Scans only the given collection, not nested children, and counts only elements whose
        /// type is exactly TextBox, not subclasses.
        /// </summary>
        public static void FocusNextCtrl_Limited(UIElementCollection elements, FocusNavigationDirection direction)
        {
            bool hasTextBoxes = false;
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].GetType() == typeof(TextBox))
                {
                    hasTextBoxes = true;
                    break;
                }
            }
            // With no text box there is nothing to move to, and the wrap-around searches below
            // would have no element to stop on.
            if (!hasTextBoxes)
            {
                return;
            }

            int focusedTextBoxIndex = -1;
            for (int i = 0; i < elements.Count; i++)
            {
                // Focus is matched by reference against direct children only; if focus sits on
                // anything else, the index stays -1 and the first focusable TextBox receives
                // focus.
                if (Keyboard.FocusedElement == elements[i])
                {
                    focusedTextBoxIndex = i;
                    break;
                }
            }

            if (focusedTextBoxIndex == -1)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i].GetType() == typeof(TextBox))
                    {
                        TextBox txt = elements[i] as TextBox;
                        if (txt.Focusable)
                        {
                            txt.Focus();
                            txt.SelectAll();
                            break;
                        }
                    }
                }
            }
            else
            {
                if (direction == FocusNavigationDirection.Next)
                {
                    // The search starts just after the focused element and wraps to 0 past the
                    // end: with 5 elements and focus at index 4, index 5 becomes 0. If the focused
                    // box is the only focusable one, the scan comes back round to it and reselects
                    // its text.
                    int index = focusedTextBoxIndex + 1;
                    for (; ; )
                    {
                        if (index >= elements.Count)
                        {
                            index = 0;
                        }

                        if (elements[index].GetType() == typeof(TextBox))
                        {
                            TextBox txt = elements[index] as TextBox;
                            if (txt.Focusable)
                            {
                                txt.Focus();
                                txt.SelectAll();
                                break;
                            }
                        }
                        index++;
                    }
                }
                else if (direction == FocusNavigationDirection.Previous)
                {
                    // Mirror of the Next case: with focus at index 0, index -1 wraps to Count - 1,
                    // the last element.
                    int index = focusedTextBoxIndex - 1;
                    for (; ; )
                    {
                        if (index < 0)
                        {
                            index = elements.Count - 1;
                        }

                        if (elements[index].GetType() == typeof(TextBox))
                        {
                            TextBox txt = elements[index] as TextBox;
                            if (txt.Focusable)
                            {
                                txt.Focus();
                                txt.SelectAll();
                                break;
                            }
                        }
                        index--;
                    }
                }
            }

        }

        #region DialogInitializeManager 
        //Används för alla guides
        public class DialogInitializeManager
        {
            /// <summary>
            /// The private constructor keeps the class from being instantiated; every member is
            /// static.
            /// </summary>
            private DialogInitializeManager()
            {
            }

            /// <summary>
            /// Reports the window to both managers once at registration, then subscribes the static
            /// handlers. Each call adds a further copy of every handler, so adding one window twice
            /// forwards its events twice.
            /// </summary>
            public static void Add(Window window)
            {
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window);

                window.PreviewMouseWheel += new MouseWheelEventHandler(PreviewMouseScroll);
                window.PreviewMouseDown += new MouseButtonEventHandler(PreviewMouseDown);
                window.PreviewMouseUp += new MouseButtonEventHandler(PreviewMouseUp);
                window.PreviewKeyDown += new KeyEventHandler(PreviewKeyDown);
                window.PreviewKeyUp += new KeyEventHandler(PreviewKeyUp);
				
                window.LocationChanged += new EventHandler(WindowPositionChanged);
                window.SizeChanged += new SizeChangedEventHandler(WindowSizeChanged);
                window.StateChanged += new EventHandler(WindowStateChanged);

                window.Closing += new CancelEventHandler(WindowClosing);
                window.Closed += Closed;
            }

            /// <summary>
            /// Detaches exactly the handlers Add attached, itself included; the freshly created
            /// delegates still match because delegates to the same static method compare equal.
            /// </summary>
            public static void Closed(object sender, EventArgs e)
            {
                Window window = sender as Window;
                window.PreviewMouseWheel -= new MouseWheelEventHandler(PreviewMouseScroll);
                window.PreviewMouseDown -= new MouseButtonEventHandler(PreviewMouseDown);
                window.PreviewMouseUp -= new MouseButtonEventHandler(PreviewMouseUp);
                window.PreviewKeyDown -= new KeyEventHandler(PreviewKeyDown);
                window.PreviewKeyUp -= new KeyEventHandler(PreviewKeyUp);

                window.LocationChanged -= new EventHandler(WindowPositionChanged);
                window.SizeChanged -= new SizeChangedEventHandler(WindowSizeChanged);
                window.StateChanged -= new EventHandler(WindowStateChanged);

                window.Closing -= new CancelEventHandler(WindowClosing);
                window.Closed -= Closed;
            }

            public static void WindowClosing(object sender, CancelEventArgs e)
            {
                Window window = sender as Window;
                // Closing is reported with an extra true argument, unlike move, resize and state
                // changes, which use the one-argument call.
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window, true);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window, true);
            }

            /// <summary>
            /// Resize, state and move changes all forward the same window notification; their event
            /// arguments are not passed on.
            /// </summary>
            public static void WindowSizeChanged(object sender, SizeChangedEventArgs e)
            {
                Window window = sender as Window;
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window);
            }

            public static void WindowStateChanged(object sender, EventArgs e)
            {
                Window window = sender as Window;
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window);
            }

            public static void WindowPositionChanged(object sender, EventArgs e)
            {
                Window window = sender as Window;
                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window);
            }

            public static void PreviewMouseScroll(object sender, MouseWheelEventArgs e)
            {
                // Mouse-wheel, key and button events pass their event arguments rather than the
                // window, and down and up events share one manager method each.
                CoreBotManager.CoreBotManager.SilentInstance.HandleMouseScrollEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleMouseScrollEvent(e);
            }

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
        #endregion
    }
}
