/*
 * Modal dialog that asks for a security's designation, type and optional ISIN and, once both
 * required fields are filled in, passes them to WinSkattMain.AddToVardepapper and closes. The
 * entered values stay in three static fields that a caller can read after Open returns; Open
 * clears them before showing the window and Avbryt clears them again. The window parents itself to
 * the newest owned window of the main window and is registered with the zoom manager from
 * construction until it closes.
 */
using System;
using System.Windows.Controls.Primitives;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using ActiproSoftware.Windows;
using CoreSharedResources;
using CoreSharedResources.Dialogs;

using static WinSkattDialogs.GeneralDialogFunctions;

using WinSkattMainClass;


namespace WinSkattDialogs
{
    /// <summary>
    /// Description for NewVardepapperDlg.
    /// </summary>
    public partial class NewVardepapperDlg : Window
    {
        /// <summary>
        /// Static so they outlive the window; they stay empty when the dialog is cancelled or
        /// closed without saving, because Open resets them before showing it.
        /// </summary>
        public static string Beteckning = "";
        public static string Typ = "";
        public static string ISIN = "";

        /// <summary>
        /// Initializes a new instance of the NewVardepapperDlg class.
        /// </summary>
        public NewVardepapperDlg()
        {
            this.InitializeComponent();        
            DialogZoomManager.Instance.Initialize(this);
        }
        
        /// <summary>
        /// Hantera fönstrets Loaded-event.
        /// Detta inträffar då fönstret har laddats in i
        /// datorns minne.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Hantera programfönstrets Initialized-event.
        /// Detta inträffar då fönstrets initialisering är klar.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // Parenting to the most recently owned window stacks this dialog above any dialog
            // already open; with none open, the main window is the owner.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];            
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            // Pairs with the Initialize call in the constructor.
            DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open()
        {
            NewVardepapperDlg win = new NewVardepapperDlg();
            Beteckning = "";
            Typ = "";
            ISIN = "";

            win.ShowDialog();
            
            win = null;
        }

        private void Spara(object sender, RoutedEventArgs e)
        {
            //Kolla så att beteckning och typ är ifyllda
            if (TXTBETECKNING.Text == "" || CBOXTYP.Text == "")
            {
                QuickMessage.Show("Samtliga uppgifter måste fyllas i!", "Uppgifter saknas", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                // ISIN is optional; returning here keeps the dialog open so the user can complete
                // the fields.
                return;
            }
            Beteckning = TXTBETECKNING.Text;
            Typ = CBOXTYP.Text;
            ISIN = TXTISIN.Text;
            // The static fields are assigned before this call, so a caller reading them after Open
            // sees exactly what was stored.
            WinSkattMain.AddToVardepapper(Beteckning, Typ, ISIN);
            
            this.Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Beteckning = "";
            Typ = "";
            ISIN = "";
            this.Close();
        }
    }
}
