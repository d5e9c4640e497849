using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CoreUtilities;

namespace CoreBotManager
{
    /// <summary>
    /// Records what the user does in the program's windows: windows opened, moved, resized and
    /// closed, mouse buttons, mouse wheel and key presses (not which key), one line per event with the time. The main
    /// window and every dialog pass their events to both instances.
    ///
    /// SilentInstance is the recording kept for error reports ("Skicka felrapporter automatiskt" in
    /// the settings guide): SetupSilent switches it on when the registry value "silentbotmanager" is
    /// "1", and the lines go to a log file in the user's temporary folder. Instance is the recording
    /// that is not set up by the program; it records nothing until it is.
    /// </summary>
    public class CoreBotManager
    {
        private const string SilentSettingName = "silentbotmanager";

        private static CoreBotManager instance;
        private static CoreBotManager silentInstance;
        private static ModifyRegistry registry;
        private static Window mainWindow;

        private readonly string logName;
        private bool recording;
        private string logFile;

        private CoreBotManager(string logName)
        {
            this.logName = logName;
        }

        public static CoreBotManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new CoreBotManager("BotManager");
                return instance;
            }
        }

        public static CoreBotManager SilentInstance
        {
            get
            {
                if (silentInstance == null)
                    silentInstance = new CoreBotManager("SilentBotManager");
                return silentInstance;
            }
        }

        /// <summary>
        /// The settings the silent recording was set up from; null until SetupSilent has run.
        /// </summary>
        public static ModifyRegistry Registry
        {
            get { return registry; }
        }

        /// <summary>
        /// The program's main window; mouse positions are recorded relative to it.
        /// </summary>
        public static Window MainWindow
        {
            get { return mainWindow; }
            set { mainWindow = value; }
        }

        /// <summary>
        /// Reads from the settings whether error reports may be made, and starts or stops the
        /// silent recording by that. Each start begins a new log of this process.
        /// </summary>
        public void SetupSilent(ModifyRegistry settings)
        {
            registry = settings;
            recording = settings != null && settings.Read(SilentSettingName) == "1";
            if (recording)
            {
                logFile = Path.Combine(Path.GetTempPath(), logName + "_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".log");
                File.WriteAllText(logFile, "");
                Record("Start", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void HandleWindowEvent(Window window, bool closing = false)
        {
            if (!recording || window == null)
                return;

            Record(closing ? "WindowClosing" : "Window",
                window.GetType().Name,
                window.Title,
                Number(window.Left),
                Number(window.Top),
                Number(window.ActualWidth),
                Number(window.ActualHeight),
                window.WindowState.ToString());
        }

        public void HandleMouseEvent(MouseButtonEventArgs e)
        {
            if (!recording || e == null)
                return;

            Point position = Position(e);
            Record("Mouse",
                e.ChangedButton.ToString(),
                e.ButtonState.ToString(),
                e.ClickCount.ToString(CultureInfo.InvariantCulture),
                Number(position.X),
                Number(position.Y),
                SourceName(e));
        }

        public void HandleMouseScrollEvent(MouseWheelEventArgs e)
        {
            if (!recording || e == null)
                return;

            Point position = Position(e);
            Record("MouseWheel",
                e.Delta.ToString(CultureInfo.InvariantCulture),
                Number(position.X),
                Number(position.Y),
                SourceName(e));
        }

        public void HandleKeyboardEvent(KeyEventArgs e)
        {
            if (!recording || e == null)
                return;

            // Which key is left out: the log would otherwise hold what the user typed.
            Record("Key",
                e.IsDown ? "Down" : "Up",
                Keyboard.Modifiers.ToString(),
                SourceName(e));
        }

        private static Point Position(MouseEventArgs e)
        {
            IInputElement relativeTo = mainWindow;
            if (relativeTo == null)
                relativeTo = e.Source as IInputElement;
            return e.GetPosition(relativeTo);
        }

        private static string SourceName(RoutedEventArgs e)
        {
            FrameworkElement element = e.OriginalSource as FrameworkElement;
            if (element == null)
                return e.OriginalSource == null ? "" : e.OriginalSource.GetType().Name;
            return element.GetType().Name + (element.Name.Length != 0 ? ":" + element.Name : "");
        }

        private static string Number(double value)
        {
            return value.ToString("0.#", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Appends one line: the time, the event and its details, separated by tabs. A log that
        /// can't be written is left; the recording never stops the program.
        /// </summary>
        private void Record(string eventName, params string[] details)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + "\t" + eventName;
            for (int i = 0; i < details.Length; i++)
            {
                line += "\t" + (details[i] ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
            }

            try
            {
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
