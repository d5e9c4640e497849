/*
 * Collects initials, name, email and phone in text boxes, optionally prefilled with initials and
 * name by the constructor. On OK with non-empty initials, it copies the four texts into public
 * static fields and closes, so callers read the results from the class after the window is gone.
 * Arrow and Return keys move focus around a fixed ring of the four boxes and the OK button.
 * DisableInitialer lets a caller lock the initials box.
 */
using System.Windows.Controls;
using static CoreSharedResources.Dialogs.CoreDialogFunctions;
using System.Windows.Input;
using System.Windows;

namespace CoreSharedResources.Dialogs
{
    /// <summary>
    /// Interaction logic for NyhandlaggareDlg
    /// </summary>
    public partial class NyhandlaggareDlg : System.Windows.Window
    {
        #region Aktuella variabler, ex.: Balkmallvariabler
        /// <summary>
        /// These fields are static, so they outlive each dialog instance. Closing without a valid
        /// OK leaves whatever an earlier OK stored.
        /// </summary>
        public static string Initialer = "";
        public static string Namn = "";
        public static string Epost = "";
        public static string Telefon = "";
        public static bool Default = false;
        #endregion

        public NyhandlaggareDlg(string initialer = "", string name = "")
        {
            InitializeComponent();
            tBoxInitialer.Text = initialer;
            tBoxNamn.Text = name;
        }


        #region Commands and routines
        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            Topmost = true;
            DialogInitializeManager.Add(this);
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Puts the caret in the initials box as soon as the canvas loads, so typing starts
            // there.
            tBoxInitialer.Focus();
        }

        private void OK_Clicked(object sender, RoutedEventArgs e)
        {
            // Only the initials are required. The check is against "" only, so whitespace-only
            // initials pass, and an empty name, email or phone is accepted.
            if (tBoxInitialer.Text == "") { QuickMessage.Show("Inga initialer angivna!", "Fel"); return; }
            // The static fields are written only after the check passes, so a rejected OK leaves
            // their earlier values untouched.
            Initialer = tBoxInitialer.Text;
            Namn = tBoxNamn.Text;
            Epost = tBoxEpost.Text;
            Telefon = tBoxTelefon.Text;
            Close();
        }
        #endregion

        #region Events
        private void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                case Key.Return:
                    // Forward ring: initials, name, email, phone, OK, then back to initials.
                    // Return counts as forward, so it moves focus rather than confirming.
                    if (tBoxInitialer.IsFocused) { tBoxNamn.Focus(); }
                    else if (tBoxNamn.IsFocused) { tBoxEpost.Focus(); }
                    else if (tBoxEpost.IsFocused) { tBoxTelefon.Focus(); }
                    else if (tBoxTelefon.IsFocused) { btnOK.Focus(); }
                    else if (btnOK.IsFocused) { tBoxInitialer.Focus(); }
                    Canvas.UpdateLayout();
                    // Marking the key handled keeps the arrow from also moving the caret inside
                    // the text box.
                    e.Handled = true;
                    break;
                case Key.Left:
                case Key.Up:
                    // Reverse ring: from initials, Left or Up wraps to the OK button.
                    if (tBoxInitialer.IsFocused) { btnOK.Focus(); }
                    else if (tBoxNamn.IsFocused) { tBoxInitialer.Focus(); }
                    else if (tBoxEpost.IsFocused) { tBoxNamn.Focus(); }
                    else if (tBoxTelefon.IsFocused) { tBoxEpost.Focus(); }
                    else if (btnOK.IsFocused) { tBoxTelefon.Focus(); }
                    Canvas.UpdateLayout();
                    e.Handled = true;
                    break;
            }
        }
        #endregion


        /// <summary>
        /// If initials were passed to the constructor, they must be non-empty. Otherwise OK can
        /// never succeed once the box is disabled.
        /// </summary>
        public void DisableInitialer()
        {
            tBoxInitialer.IsEnabled = false;
        }
    }
}
