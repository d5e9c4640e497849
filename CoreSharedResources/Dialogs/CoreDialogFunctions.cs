/*
 * Scales dialog windows by the main window's zoom slider and routes each dialog's window and input
 * events to the two CoreBotManager instances. DialogZoomManager is one shared object, built on
 * first use. It records each registered window's size at registration and multiplies that size by
 * the slider value on every update, so repeated updates never compound. DialogInitializeManager
 * holds no state: Add subscribes static handlers to a window and reports the window once right
 * away. Each handler forwards its event to SilentInstance and then to Instance, and Closed
 * unsubscribes them all.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CoreBotManager;
using CoreUtilities;

namespace CoreSharedResources.Dialogs
{
    public class CoreDialogFunctions    {
        public CoreDialogFunctions()
        {
        }

        public class DialogZoomManager    {
            private static DialogZoomManager instance;
            /// <summary>
            /// Looked up by name on first use and kept afterwards. It stays null while the main
            /// window is missing, so later calls retry the lookup.
            /// </summary>
            private Slider slider;

            /// <summary>
            /// Gets one entry per Initialize call, in registration order. Initialize doesn't check
            /// for an existing entry, so registering a window twice leaves two entries, and
            /// Deinitialize removes only the first.
            /// </summary>
            private List<DialogZoomObject> dialogs = new List<DialogZoomObject>();

            /// <summary>
            /// Must run after the window's Width and Height hold the size to scale from, because
            /// DialogZoomObject copies them now. The new entry is scaled at once.
            /// </summary>
            public void Initialize(Window window)
            {
                DialogZoomObject dialog = new DialogZoomObject(window);
                dialogs.Add(dialog);

                UpdateZoom(dialog);
            }

            /// <summary>
            /// Removes the first entry whose window matches and then stops; a window that isn't
            /// registered is ignored.
            /// </summary>
            public void Deinitialize(Window window)
            {
                for (int i = 0; i < dialogs.Count; i++)
                {
                    DialogZoomObject dialog = dialogs[i];
                    if (dialog.Window == window)
                    {
                        dialogs.RemoveAt(i);
                        return;
                    }
                }
            }

            /// <summary>
            /// Finds the window's entry by reference and rescales it. Does nothing if the window
            /// was never registered or has been deinitialized.
            /// </summary>
            public void UpdateZoom(Window window)
            {
                for (int i = 0; i < dialogs.Count; i++)
                {
                    DialogZoomObject dialog = dialogs[i];
                    if (dialog.Window == window)
                    {
                        UpdateZoom(dialog);
                        return;
                    }
                }
            }

            /// <summary>
            /// Always scales from the registration size, not the current size. A 400 × 300 dialog
            /// at slider value 1.25 becomes 500 × 375, and a second call at 1.25 keeps it there. If
            /// no main window exists yet, the method returns without resizing.
            /// </summary>
            public void UpdateZoom(DialogZoomObject dialog)
            {
                if(slider == null)
                {
                    if(ApplicationRoot.MainWindow == null)
                    {
                        return;
                    }
                    slider = ApplicationRoot.MainWindow.FindName("scaleSliderGuideDialoger") as Slider;
                }

                dialog.Window.Width = dialog.StartupWidth * slider.Value;
                dialog.Window.Height = dialog.StartupHeight * slider.Value;
                // Forces layout now, so the new size is measured and arranged before the method
                // returns.
                dialog.Window.UpdateLayout();
            }

            /// <summary>
            /// Rescales every registered dialog against the current slider value.
            /// </summary>
            public void UpdateZoom()
            {
                for (int i = 0; i < dialogs.Count; i++)
                {
                    DialogZoomObject dialog = dialogs[i];
                    UpdateZoom(dialog);
                }    
            }

            public static DialogZoomManager Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = new DialogZoomManager();
                    }
                    return instance;
                }
            }

            public class DialogZoomObject
            {
                public Window Window;
                public double StartupWidth;
                public double StartupHeight;

                /// <summary>
                /// Copies the window's size at construction. Later changes to the window's size
                /// don't alter these values, which stay the base for every zoom.
                /// </summary>
                public DialogZoomObject(Window window)
                {
                    Window = window;
                    StartupWidth = Window.Width;
                    StartupHeight = Window.Height;
                }
            }
        }

        public class DialogInitializeManager
        {
            /// <summary>
            /// Reports the window to both managers once before any event arrives, then subscribes.
            /// Preview events tunnel from the window downward, so these handlers see mouse and key
            /// input before the control under the pointer or with focus does.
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
                window.Closing += new System.ComponentModel.CancelEventHandler(WindowClosing);
                window.Closed += new EventHandler(Closed);
            }

            /// <summary>
            /// Detaches using new delegate instances. This works because delegates to the same
            /// static method compare equal, so each handler attached in Add is removed. That
            /// includes Closed itself, after which the window holds none of these handlers.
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
                window.Closing -= new System.ComponentModel.CancelEventHandler(WindowClosing);
                window.Closed -= new EventHandler(Closed);
            }

            /// <summary>
            /// The only handler here that passes true as the second argument of HandleWindowEvent;
            /// the size, state and position handlers use the one-argument form.
            /// </summary>
            public static void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                Window window = sender as Window;

                CoreBotManager.CoreBotManager.SilentInstance.HandleWindowEvent(window, true);
                CoreBotManager.CoreBotManager.Instance.HandleWindowEvent(window, true);
            }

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
                CoreBotManager.CoreBotManager.SilentInstance.HandleMouseScrollEvent(e);
                CoreBotManager.CoreBotManager.Instance.HandleMouseScrollEvent(e);
            }

            /// <summary>
            /// Key down and key up share one HandleKeyboardEvent call, as mouse down and mouse up
            /// share HandleMouseEvent. Only the event arguments differ between each pair.
            /// </summary>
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
    }
}
