/*
 * Shows a modal message box with one of four button sets and returns which button ended it. Every
 * Show overload funnels into the full Show. That Show resets the static Return to NeverShown and
 * skips the window if its ID was muted. Otherwise it builds a window, lets Initialize choose
 * buttons, focus, icon and checkbox, and blocks in ShowDialog. The button handlers close the
 * window and then store their answer, and WindowClosed stores Cancel first, so closing by any
 * other means returns Cancel. Return, currentType and HasBeenInitialized are static and shared by
 * every instance.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CoreUtilities;
using CoreBotManager;

namespace CoreSharedResources.Dialogs
{
    /// <summary>
    /// Interaction logic for QuickMessage.xaml
    /// </summary>
    public partial class QuickMessage : Window
    {
        /// <summary>
        /// Most names are aliases holding the value of one of the four real members, so Initialize
        /// and ArrowKeyDown treat them identically. For example, Type.YESNO, Type.Question and
        /// Type.abortRetryIgnore all show the Ja/Nej set.
        /// </summary>
        public enum Type
        {
            Ok,
            Ok_Cancel,
            Yes_No,
            Yes_No_Cancel,
            // the names the main class, main window, form code and context panel call
            YESNOCANCEL = Yes_No_Cancel,
            ONLYOK = Ok,
            btn1 = Ok_Cancel,       // "tryck OK, annars tryck Avbryt"
            btn2 = Yes_No,          // "Klicka Ja ..., Nej ..."
            ABORT_RETRY_IGNORE = Yes_No,    // a yes/no question whose yes answers ABORT
            OK = Ok,
            WithOKButton = Ok,
            WithOKCancelButton = Ok_Cancel,
            YesNo = Yes_No,
            OKCancel = Ok_Cancel,
            OkAvbryt = Ok_Cancel,
            OK_CANCEL = Ok_Cancel,
            OKCANCEL = Ok_Cancel,
            Message = Ok,
            Platt = Ok,
            RETRY = Ok,
            OkOnly = Ok,
            ok = Ok,
            Information = Ok,
            Question = Yes_No,
            YESNO = Yes_No,
            yesno = Yes_No,
            YesNoCancel = Yes_No_Cancel,
            abortRetryIgnore = Yes_No
        }

        /// <summary>
        /// Aliases share values with the six real members, so Image.INFO, Image.Asterisk and
        /// Image.Inform all show Image_Exclamation.
        /// </summary>
        public enum Image
        {
            None,
            Question,
            Error,
            Warning,
            Exclamation,
            OK,
            ASK = Question,
            Confirm = Question,
            EXCLAMATION = Exclamation,
            INFO = Exclamation,
            infoOk = Exclamation,
            Asterisk = Exclamation,
            Star = Exclamation,
            CHECK = OK,
            UnSigned = Error,
            ERROR = Error,
            Info = Exclamation,
            Information = Exclamation,
            Help = Question,
            Stop = Error,
            Inform = Exclamation,
            WARNING = Warning,
            INFORMATION = Exclamation,
            Alert = Warning,
            information = Exclamation,
            QUESTION = Question,
            warning = Warning,
            Yes = Question
        }

        /// <summary>
        /// Aliases compare equal to their targets, so a caller testing for ReturnValue.ABORT or
        /// btn1 matches a click on Ja. NeverShown is left in place when the message was muted and
        /// no window opened.
        /// </summary>
        public enum ReturnValue
        {
            Yes,
            ABORT = Yes,            // the yes of ABORT_RETRY_IGNORE
            btn1 = Yes,             // the "Ja" of btn2
            No,
            NO = No,
            Cancel,
            Ok,
            btn3 = Ok,              // the OK of btn1
            NeverShown,
            OK = Ok,
            Avbryt = Cancel,
            CANCEL = Cancel,
            YES = Yes,
            yes = Yes,
            abort = Yes,
            ButtonClick0 = Yes
        }

        public class DialogUniqueID
        {
            public const string AandBAktierDiffFromBasuppgifter = "AandBAktierDiffFromBasuppgifter";
            public const string AktiebokAntalRosterDiffFromTargetPerson = "AktiebokAntalRosterDiffFromTargetPerson";
        }

        /// <summary>
        /// Show sets this to NeverShown before each display and reads it after ShowDialog returns.
        /// It is shared by all instances.
        /// </summary>
        private static ReturnValue Return = ReturnValue.NeverShown;
        private string UniqueID = "";
        private bool NeverShowAgainVisible;
        public bool ignoreBotManager;
        /// <summary>
        /// Set by Initialize and read by ArrowKeyDown. Because it is static, it reflects the most
        /// recently initialized window.
        /// </summary>
        private static Type currentType;

        /// <summary>
        /// Lets owner selection run once per window lifetime. It is set after the first
        /// WindowInitialized and cleared in WindowClosed, so a second QuickMessage created while
        /// one is open skips choosing an owner.
        /// </summary>
        private static bool HasBeenInitialized = false;

        /// <summary>
        /// Registers with DialogZoomManager here, before Initialize runs, so the size recorded for
        /// zooming is the size the window has at construction.
        /// </summary>
        public QuickMessage()
        {
            InitializeComponent();
            CoreDialogFunctions.DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Picks the owner. When the main window's last owned window is loaded, that window becomes
        /// the owner; otherwise the main window does, but only if it is active. With no main
        /// window, no owner is set. Any exception during the choice is swallowed, so the message
        /// still opens.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (HasBeenInitialized)
                return;
            try
            {
                if (ApplicationRoot.MainWindow != null)
                    if (ApplicationRoot.MainWindow.OwnedWindows.Count == 0 || (ApplicationRoot.MainWindow.OwnedWindows.Count > 0 &&
                    !ApplicationRoot.MainWindow.OwnedWindows[ApplicationRoot.MainWindow.OwnedWindows.Count - 1].IsLoaded))
                    {
                        if (ApplicationRoot.MainWindow.IsActive)
                            Owner = ApplicationRoot.MainWindow;
                    }
                    else
                        Owner = ApplicationRoot.MainWindow.OwnedWindows[ApplicationRoot.MainWindow.OwnedWindows.Count - 1];
            }
            catch
            { }
            HasBeenInitialized = true;
        }

        /// <summary>
        /// By the time this runs on load, Initialize has already set ignoreBotManager, because
        /// loading happens inside ShowDialog. The flag therefore decides whether input and window
        /// events are forwarded to the bot managers.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            if (ignoreBotManager)
                return;
            CoreDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Mutes the ID whenever the box is ticked, however the window was closed. CanBeShown then
        /// suppresses later calls that pass the same ID with the checkbox shown.
        /// </summary>
        private void WindowClosing(object sender, EventArgs e)
        {
            if (UniqueID != "" && NeverShowAgainVisible)
                if (NeverShowAgain_CheckBox.IsChecked == true)
                    ApplicationRoot.AppData.QuickMessageIgnoreList.Add(UniqueID);
        }

        /// <summary>
        /// Runs inside Close, before a button handler's own assignment. So OK, Ja, Nej and Avbryt
        /// overwrite this Cancel, while a title-bar or Alt+F4 close keeps it.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            Return = ReturnValue.Cancel;
            HasBeenInitialized = false;
            CoreDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
        }

        /// <summary>
        /// Moves focus one button along the visible set and stops at the ends. In Yes_No_Cancel,
        /// Right goes from Ja to Nej to Avbryt, and Left goes back. Every Left or Right press is
        /// marked handled, even with the single OK button, so arrows never move focus by any other
        /// route.
        /// </summary>
        private void ArrowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Right || e.Key == Key.Left)
            {
                if (currentType == Type.Ok_Cancel)
                {
                    if (e.Key == Key.Right && Button_Set2_Ok.IsFocused)
                        Button_Set2_Avbryt.Focus();
                    if (e.Key == Key.Left && Button_Set2_Avbryt.IsFocused)
                        Button_Set2_Ok.Focus();
                }

                if (currentType == Type.Yes_No)
                {
                    if (e.Key == Key.Right && Button_Set3_Ja.IsFocused)
                        Button_Set3_Nej.Focus();
                    if (e.Key == Key.Left && Button_Set3_Nej.IsFocused)
                        Button_Set3_Ja.Focus();
                }

                if (currentType == Type.Yes_No_Cancel)
                {
                    if (e.Key == Key.Right)
                    {
                        if (Button_Set4_Ja.IsFocused)
                            Button_Set4_Nej.Focus();
                        else if (Button_Set4_Nej.IsFocused)
                            Button_Set4_Avbryt.Focus();
                    }
                    if (e.Key == Key.Left)
                    {
                        if (Button_Set4_Avbryt.IsFocused)
                            Button_Set4_Nej.Focus();
                        else if (Button_Set4_Nej.IsFocused)
                            Button_Set4_Ja.Focus();
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Suppresses a message only when it has a non-empty ID, the never-show-again box would be
        /// visible, and that ID is already in the ignore list. A call without the checkbox always
        /// shows, even for a muted ID.
        /// </summary>
        private static bool CanBeShown(bool neverShowAgainVisible, string uniqueID)
        {
            if (uniqueID != "")
                if (neverShowAgainVisible && ApplicationRoot.AppData.QuickMessageIgnoreList.Contains(uniqueID))
                    return false;
            return true;
        }

        /// <summary>
        /// All eight buttons are hidden first, so only the set matching Type ends up visible.
        /// defaultBtn picks the focused button: an empty string focuses the first button, and
        /// "AVBRYT" or "NEJ" focus those buttons where the set has them. Any other value, such as
        /// "NEJ" with Ok_Cancel, leaves no button focused, and Type.Ok ignores defaultBtn.
        /// </summary>
        private void Initialize(string Message, string Title, Type Type, Image Image, bool neverShowAgainVisible, string uniqueID, bool shouldIgnoreBotManager, string defaultBtn)
        {
            ignoreBotManager = shouldIgnoreBotManager;
            NeverShowAgainVisible = neverShowAgainVisible;
            UniqueID = uniqueID;

            Button_Set1_Ok.Visibility = Visibility.Hidden;
            Button_Set2_Ok.Visibility = Visibility.Hidden;
            Button_Set2_Avbryt.Visibility = Visibility.Hidden;
            Button_Set3_Ja.Visibility = Visibility.Hidden;
            Button_Set3_Nej.Visibility = Visibility.Hidden;
            Button_Set4_Ja.Visibility = Visibility.Hidden;
            Button_Set4_Nej.Visibility = Visibility.Hidden;
            Button_Set4_Avbryt.Visibility = Visibility.Hidden;

            Main_Window.Topmost = true;
            Main_Window.Title = Title;

            Text.Text = Message;

            if (Type == Type.Ok)
            {
                Button_Set1_Ok.Visibility = Visibility.Visible;
                currentType = Type.Ok;
                Button_Set1_Ok.Focus();
            }
            else if (Type == Type.Ok_Cancel)
            {
                Button_Set2_Ok.Visibility = Visibility.Visible;
                Button_Set2_Avbryt.Visibility = Visibility.Visible;
                currentType = Type.Ok_Cancel;
                if (defaultBtn == "")
                {
                    Button_Set2_Ok.Focus();
                }
                else if (defaultBtn == "AVBRYT")
                {
                    Button_Set2_Avbryt.Focus();
                }
            }
            else if (Type == Type.Yes_No)
            {
                Button_Set3_Ja.Visibility = Visibility.Visible;
                Button_Set3_Nej.Visibility = Visibility.Visible;
                currentType = Type.Yes_No;
                if (defaultBtn == "")
                {
                    Button_Set3_Ja.Focus();
                }
                else if (defaultBtn == "NEJ")
                {
                    Button_Set3_Nej.Focus();
                }
            }
            else if (Type == Type.Yes_No_Cancel)
            {
                Button_Set4_Ja.Visibility = Visibility.Visible;
                Button_Set4_Nej.Visibility = Visibility.Visible;
                Button_Set4_Avbryt.Visibility = Visibility.Visible;
                currentType = Type.Yes_No_Cancel;
                if (defaultBtn == "")
                {
                    Button_Set4_Ja.Focus();
                }
                else if (defaultBtn == "NEJ")
                {
                    Button_Set4_Nej.Focus();
                }
                else if (defaultBtn == "AVBRYT")
                {
                    Button_Set4_Avbryt.Focus();
                }
            }

            // Makes only one picture visible; Image.None changes none of them.
            if (Image != Image.None)
            {
                if (Image == Image.Question)
                    Image_Question.Visibility = Visibility.Visible;
                else if (Image == Image.Error)
                    Image_Error.Visibility = Visibility.Visible;
                else if (Image == Image.Warning)
                    Image_Warning.Visibility = Visibility.Visible;
                else if (Image == Image.Exclamation)
                    Image_Exclamation.Visibility = Visibility.Visible;
                else if (Image == Image.OK)
                    Image_OK.Visibility = Visibility.Visible;
            }

            if (NeverShowAgainVisible)
                NeverShowAgain_CheckBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The window is modal, so this returns only after the window closes. It returns the answer
        /// that the button handlers or WindowClosed left in Return.
        /// </summary>
        public static ReturnValue Show(string Message, string Title, Type Type, Image Image, bool neverShowAgainVisible, string uniqueID, bool shouldIgnoreBotManager = false, string defaultBtn = "")
        {
            Return = ReturnValue.NeverShown;
            if (CanBeShown(neverShowAgainVisible, uniqueID))
            {
                QuickMessage Window = new QuickMessage();
                Window.Initialize(Message, Title, Type, Image, neverShowAgainVisible, uniqueID, shouldIgnoreBotManager, defaultBtn);
                Window.ShowDialog();
            }

            return Return;
        }

        /// <summary>
        /// Passes no ID and a hidden checkbox, so these messages can't be muted.
        /// </summary>
        public static ReturnValue Show(string Message, string Title, Type Type, Image Image, bool shouldIgnoreBotManager = false, string defaultBtn = "")
        {
            return Show(Message, Title, Type, Image, false, "", shouldIgnoreBotManager, defaultBtn);
        }

        public static ReturnValue Show(string Message, string Title, Type Type)
        {
            return Show(Message, Title, Type, Image.None, false, "");
        }

        public static ReturnValue Show(string Message, string Title)
        {
            return Show(Message, Title, Type.Ok, Image.None, false, "");
        }

        public static ReturnValue Show(string Message)
        {
            return Show(Message, "", Type.Ok, Image.None, false, "");
        }

        public static ReturnValue Show(string Message, Image Image)
        {
            return Show(Message, "", Type.Ok, Image, false, "");
        }

        /// <summary>
        /// Close runs first and raises WindowClosed, which sets Cancel. The assignment after it
        /// then stores this handler's answer before ShowDialog returns. Every button handler keeps
        /// this order, and swapping the two lines would make every button return Cancel.
        /// </summary>
        private void ButtonAvbryt(object sender, RoutedEventArgs e)
        {
            Close();
            Return = ReturnValue.Cancel;
        }

        private void ButtonOk(object sender, RoutedEventArgs e)
        {
            Close();
            Return = ReturnValue.Ok;
        }

        private void ButtonJa(object sender, RoutedEventArgs e)
        {
            Close();
            Return = ReturnValue.Yes;
        }

        private void ButtonNej(object sender, RoutedEventArgs e)
        {
            Close();
            Return = ReturnValue.No;
        }
    }
}
