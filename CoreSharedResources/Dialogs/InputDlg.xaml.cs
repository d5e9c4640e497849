/*
 * A small modal dialog that asks for a name and returns it through FileName. The caller sets
 * FileName before showing the window, and CanvasLoaded copies it into the text box, focuses it and
 * selects it. OK or Return copies the box text back into FileName and marks the input as accepted
 * before closing. Cancel clears FileName, and WindowClosed clears it again on any close that was
 * not accepted. A caller that reads FileName after ShowDialog therefore gets "" for Cancel and for
 * closing through the title bar. DialogZoomManager is initialized in the constructor and
 * deinitialized in WindowClosed, so every window that is built is also released from it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CoreSharedResources.Dialogs
{
    //---------------------------------------------------------------------------
    /// <summary>
    /// Interaction logic for InputDlg.xaml
    /// </summary>
    //---------------------------------------------------------------------------
    //---------------------------------------------------------------------------
    public partial class InputDlg : Window
    {
        /// <summary>
        /// Holds the sender of CanvasLoaded cast with 'as', so it is null if that sender is not a
        /// Canvas.
        /// </summary>
        private System.Windows.Controls.Canvas Canvas;

        //---------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public InputDlg()
        {   
            InitializeComponent();
            // Pairs with the Deinitialize call in WindowClosed; both pass this same window.
            CoreDialogFunctions.DialogZoomManager.Instance.Initialize(this);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Keeps the name prompt above other windows, including the window that opened it.
            Topmost = true;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the WindowClosed event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void WindowClosed(object sender, System.EventArgs e)
        {
            CoreDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
            // accepted is set only by OK_Clicked and by Return in KeyDown, so a close from the
            // title bar also ends with FileName "".
            if (!accepted)
                FileName = "";
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------

        private string fileName = "";
        /// <summary>
        /// Starts false for each new dialog and never goes back to false, so it only records
        /// whether OK or Return happened.
        /// </summary>
        private bool accepted = false;
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the Loaded event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public void CanvasLoaded(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            Canvas = sender as System.Windows.Controls.Canvas;
            // FileName must be set before the canvas loads for the box to start with a suggestion;
            // SelectAll makes the first keystroke replace it.
            tBoxFilename.Text = FileName;
            tBoxFilename.Focus();
            tBoxFilename.SelectAll();
            Title = "Ange namn";

            /* For "Remember position and zoom Start */
            CoreDialogFunctions.DialogInitializeManager.Add(this);
            /* For "Remember position and zoom End */
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the Click event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void OK_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Taken straight from the text box with no trimming or checking, so an empty box is
            // accepted and returned as "".
            FileName = fileName = tBoxFilename.Text;
            accepted = true;
            Close();
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the KeyDown event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        void KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return is acted on and the event is not marked handled, so every other key
            // still reaches the text box as usual.
            if (e.Key == Key.Return)
            {
                FileName = fileName = tBoxFilename.Text;
                accepted = true;
                Close();
            }

        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the Click event
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        private void Cancel_Clicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // WindowClosed would also clear FileName because accepted stays false; clearing it
            // here as well gives the same result before Close runs.
            FileName = "";
            Close();
        }
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        /// <summary>
        /// Handles the Filename property
        /// </summary>
        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public string FileName
        {
            // Plain storage in fileName: it is read for the initial box text and written by OK,
            // Return, Cancel and WindowClosed.
            get { return fileName; }
            set { fileName = value; }
        }
        //---------------------------------------------------------------------------
    }
    //---------------------------------------------------------------------------
}
