/*
 * Shows a window of monthly amounts (Februari through Januari, plus Ovriga and a read-only style
 * Summa total), loads them from one of six form-model field sets, and can write them back.
 * Initialize runs in a fixed order: it picks the owner, sets focus, attaches the textbox events,
 * hides the months past the financial year's end, and fills the boxes. Editing a month copies its
 * value into every later visible month, and Summa is recomputed from the visible boxes only. Two
 * static fields hold the shared state: Cancel records how the window closed, and numberofTextBoxes
 * records how many months are visible. ProcessDialog copies the box texts back into the same
 * fields that PopulateDialog read.
 */
namespace SkatteberakningDialogs
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using CommonWinSkattFunctions;
    using CoreCommonTypes;
    using CoreFormModel;
    using CoreUtilities;
   
    using WinSkattDialogs;
    using WinSkattInfo;
    using WinSkattMainClass;
    
    public partial class PreliminarSkatt : Window
    {
        /// <summary>
        /// This holds the value of each box when it got keyboard focus, parsed as a long.
        /// TextBox_LostFocus compares against it to decide whether the box was edited.
        /// </summary>
        private System.Collections.Generic.Dictionary<TextBox, long> oldValues = new System.Collections.Generic.Dictionary<TextBox, long>();

        /// <summary>
        /// Static, so one value is shared by every instance and can still be read after the window
        /// has closed. It starts false, the constructor sets it to true, and only Ok sets it back
        /// to false. A caller can therefore treat anything but an Ok click, including closing from
        /// the title bar, as cancelled.
        /// </summary>
        public static Boolean Cancel = new Boolean();

        /// <summary>
        /// Static count of visible month boxes. It is 4, 6, 8 or 12 once CollapseTextBoxes has
        /// matched a year end, and 0 before that. Sum and TextBox_LostFocus both branch on it.
        /// Because it is static, a value outside every branch keeps whatever an earlier instance
        /// left behind.
        /// </summary>
        public static Int32 numberofTextBoxes = 0;

        /// <summary>
        /// Builds the window, marks it as cancelled by default, and places it either centred on the
        /// screen or over the middle of tmpWindow.
        /// </summary>
        public PreliminarSkatt(Window tmpWindow)
        {
            InitializeComponent();
            // Set before anything else, so a window closed by any route other than Ok reports
            // Cancel as true.
            Cancel = true;
            
            // With no reference window, WPF's own CenterScreen placement is used. Otherwise the
            // position is computed by hand from tmpWindow's current position and size.
            if (tmpWindow == null)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                // Centres vertically on tmpWindow, with 225 taken as half of this window's height.
                // Example: tmpWindow.Top 100 and ActualHeight 800 give 100 + 400 - 225 = 275.
                // UpdateCanvas later overwrites Top with a screen-centred value.
                this.Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2) - 225;
                // Same idea horizontally, with 150 taken as half the width. Example: Left 200 and
                // ActualWidth 1000 give 200 + 500 - 150 = 550.
                this.Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 150;
            }
        }

        /// <summary>
        /// Empty Loaded handler. The layout-dependent work happens in GridInitialized instead.
        /// </summary>
        private void WindowLoaded(Object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hooks UpdateCanvas to the grid's Loaded event. The grid has real sizes only after
        /// loading, which UpdateCanvas needs to measure the content.
        /// </summary>
        private void WindowInitialized(Object sender, EventArgs e)
        {
            LayoutRoot.Loaded += this.GridInitialized;
        }

        /// <summary>
        /// Undoes the per-textbox wiring that SetupEvents added, and detaches the grid's Loaded
        /// handler, so the shared form object keeps no handlers pointing at this closed window.
        /// </summary>
        private void WindowClosed(Object sender, EventArgs e)
        {
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Januari);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Februari);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Mars);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.April);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Maj);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Juni);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Juli);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Augusti);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.September);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Okrober);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.November);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.December);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Ovriga);

            // Matches the subscription in WindowInitialized. Removing a handler that
            // PopulateDialog already removed has no effect.
            LayoutRoot.Loaded -= this.GridInitialized;
        }

        /// <summary>
        /// Sets the window's owner, then focuses the first month, wires events, hides unused months
        /// and loads values. CollapseTextBoxes must run before PopulateDialog, because
        /// PopulateDialog ends with Sum, and Sum reads numberofTextBoxes to decide which boxes to
        /// add.
        /// </summary>
        public void Initialize(Int32 typeOfBerakning)
        {
            // The owner comes from the test calculation window when one exists, and from the main
            // window otherwise.
            if (WinSkattMain.Instance.TestSkatteBerakning == null)
            {
                // With no owned windows, the main window itself becomes the owner. Otherwise the
                // last window in its OwnedWindows collection does, so the dialog stays above that
                // window.
                if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMain.Instance.MainWindow;
                }
                else
                {
                    // Uses index Count - 1, which is safe here because the branch runs only when
                    // Count is at least 1.
                    this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
                }
            }
            else
            {
                // Same choice as for the main window, applied to the test calculation window.
                if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
                {
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
                }
                else
                {
                    // Last owned window of the test calculation window, reached only when Count is
                    // at least 1.
                    this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
                }
            }

            // Här placeras markören i den första texrrutan i fönstret för preliminärskatten            
            Februari.Focus();

            // Här startas eventhanteraren
            this.SetupEvents();
            // Här döljs rutor som inte används, beroende på hur många månader ett räkenskapsår har
            this.CollapseTextBoxes();            
            // Här fylls rutan med värden
            this.PopulateDialog(typeOfBerakning);
            
        }

        /// <summary>
        /// Fills every box from the form fields chosen by typeOfBerakning, but only when that form
        /// exists, and then recalculates Summa. When skipEvent is false, it first detaches
        /// GridInitialized, so a later Loaded of the grid no longer resizes or re-centres the
        /// window.
        /// </summary>
        public void PopulateDialog(Int32 typeOfBerakning, Boolean skipEvent = true)
        {
            if (!skipEvent)
            {
                LayoutRoot.Loaded -= this.GridInitialized;
            }

            // Cases 3 to 8 each pick one form, and the number passed to FormExist matches the
            // first three digits of every field ID in that case. Any other value loads nothing,
            // yet still runs Sum.
            switch (typeOfBerakning)
            {
                // In cases 3 to 6, the field IDs end in 001 through 014 in box order, Februari
                // through Januari, then Ovriga, then Summa. The same box-to-suffix mapping must be
                // used in ProcessDialog.
                case 3:
                    // If the form is missing, the boxes keep their current text. Sum then totals
                    // that text.
                    if (WinSkattMain.Instance.AnyForm.FormExist(935))
                    {
                        // Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        // ett yyy001 betyder år yyy, och bara ruta 001. 

                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020001));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020002));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020003));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020004));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020005));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020006));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020007));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020008));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020009));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020010));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020011));
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020012));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020013));
                        // The stored total is shown here, but Sum, which runs after the switch,
                        // replaces it with the total of the visible boxes.
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(935020014));
                    }
                    break;
                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020001));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020002));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020003));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020004));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020005));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020006));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020007));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020008));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020009));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020010));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020011));
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020012));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020013));
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(937020014));
                    }
                    break;
                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020001));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020002));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020003));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020004));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020005));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020006));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020007));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020008));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020009));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020010));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020011));
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020012));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020013));
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(939020014));
                    }
                    break;
                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020001));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020002));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020003));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020004));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020005));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020006));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020007));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020008));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020009));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020010));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020011));
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020012));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020013));
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(941020014));
                    }
                    break;
                // Cases 7 and 8 use another numbering. Februari through December read suffixes 101
                // to 111, Januari reads 100, Ovriga reads 112, and Summa reads 032.
                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370))
                    {
                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000101));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000102));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000103));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000104));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000105));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000106));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000107));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000108));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000109));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000110));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000111));
                        // Januari takes the lowest suffix in this form, not the one after December
                        // as in cases 3 to 6.
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000100));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000112));
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(370000032));
                    }
                    break;
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375))
                    {
                        this.Februari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000101));
                        this.Mars.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000102));
                        this.April.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000103));
                        this.Maj.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000104));
                        this.Juni.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000105));
                        this.Juli.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000106));
                        this.Augusti.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000107));
                        this.September.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000108));
                        this.Okrober.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000109));
                        this.November.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000110));
                        this.December.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000111));
                        this.Januari.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000100));
                        this.Ovriga.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000112));
                        this.Summa.Text = WinSkattForm.FormatInput((Double)WinSkattMain.Instance.AnyForm.GetField(375000032));
                    }
                    break;
                // Unknown calculation types fall through with the boxes untouched.
                default: break;
            }
            // Dessa rader sker för att värdet ska summera
            this.Sum();
        }

        /// <summary>
        /// The reverse of PopulateDialog. Each box's text is converted with StringToDouble and
        /// stored into the same field IDs that PopulateDialog reads, but only when the form exists.
        /// Summa's text is written as it stands, so it reflects the last Sum. Ok calls Sum just
        /// before closing.
        /// </summary>
        public void ProcessDialog(Int32 typeOfBerakning)
        {
            // Boxes hidden by CollapseTextBoxes are still written, with whatever text they hold.
            switch (typeOfBerakning)
            {
                case 3:
                    // Denna process skickar informationen direkt till motsvarande inskickade blankett
                    // 935 = DLR

                    //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                    //ett yyy001 betyder år yyy, och bara ruta 001. 

                    if (WinSkattMain.Instance.AnyForm.FormExist(935))
                    {
                        
                        // Each box maps to the same suffix used when loading, 001 to 014. Changing
                        // one mapping without the other would move values between months on a
                        // round trip.
                        WinSkattMain.Instance.AnyForm.SetField(935020001, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020002, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020003, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020004, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020005, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020006, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020007, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020008, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020009, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020010, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020011, FormatString.StringToDouble(this.December.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020012, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(935020013, FormatString.StringToDouble(this.Ovriga.Text));
                        // Summa is stored as a field of its own instead of being summed here.
                        WinSkattMain.Instance.AnyForm.SetField(935020014, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;

                case 4:
                    if (WinSkattMain.Instance.AnyForm.FormExist(937))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        WinSkattMain.Instance.AnyForm.SetField(937020001, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020002, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020003, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020004, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020005, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020006, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020007, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020008, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020009, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020010, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020011, FormatString.StringToDouble(this.December.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020012, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020013, FormatString.StringToDouble(this.Ovriga.Text));
                        WinSkattMain.Instance.AnyForm.SetField(937020014, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;

                case 5:
                    if (WinSkattMain.Instance.AnyForm.FormExist(939))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        WinSkattMain.Instance.AnyForm.SetField(939020001, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020002, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020003, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020004, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020005, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020006, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020007, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020008, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020009, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020010, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020011, FormatString.StringToDouble(this.December.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020012, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020013, FormatString.StringToDouble(this.Ovriga.Text));
                        WinSkattMain.Instance.AnyForm.SetField(939020014, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;

                case 6:
                    if (WinSkattMain.Instance.AnyForm.FormExist(941))
                    {
                        //Fält för blankettens svarsrutor ska anges i år som tex:DLR020013. Detta gör man enligt följande:
                        //ett yyy001 betyder år yyy, och bara ruta 001. 

                        WinSkattMain.Instance.AnyForm.SetField(941020001, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020002, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020003, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020004, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020005, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020006, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020007, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020008, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020009, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020010, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020011, FormatString.StringToDouble(this.December.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020012, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020013, FormatString.StringToDouble(this.Ovriga.Text));
                        WinSkattMain.Instance.AnyForm.SetField(941020014, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;
                // Same suffix layout as case 7 in PopulateDialog: months 100 to 111, with Januari
                // at 100, Ovriga at 112 and Summa at 032.
                case 7:
                    if (WinSkattMain.Instance.AnyForm.FormExist(370))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(370000101, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000102, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000103, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000104, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000105, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000106, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000107, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000108, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000109, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000110, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000111, FormatString.StringToDouble(this.December.Text));
                        // Januari goes back to suffix 100, matching how it was read.
                        WinSkattMain.Instance.AnyForm.SetField(370000100, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000112, FormatString.StringToDouble(this.Ovriga.Text));
                        WinSkattMain.Instance.AnyForm.SetField(370000032, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;
                case 8:
                    if (WinSkattMain.Instance.AnyForm.FormExist(375))
                    {
                        WinSkattMain.Instance.AnyForm.SetField(375000101, FormatString.StringToDouble(this.Februari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000102, FormatString.StringToDouble(this.Mars.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000103, FormatString.StringToDouble(this.April.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000104, FormatString.StringToDouble(this.Maj.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000105, FormatString.StringToDouble(this.Juni.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000106, FormatString.StringToDouble(this.Juli.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000107, FormatString.StringToDouble(this.Augusti.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000108, FormatString.StringToDouble(this.September.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000109, FormatString.StringToDouble(this.Okrober.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000110, FormatString.StringToDouble(this.November.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000111, FormatString.StringToDouble(this.December.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000100, FormatString.StringToDouble(this.Januari.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000112, FormatString.StringToDouble(this.Ovriga.Text));
                        WinSkattMain.Instance.AnyForm.SetField(375000032, FormatString.StringToDouble(this.Summa.Text));
                    }
                    break;
                // Other values write nothing to any form.
                default: break;
            }
        }
        
        /// <summary>
        /// Registers each box, Summa included, with the shared form object's dialog textbox
        /// handling. WindowClosed reverses this for the month boxes and Ovriga.
        /// </summary>
        private void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Januari);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Februari);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Mars);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.April);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Maj);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Juni);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Juli);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Augusti);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.September);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Okrober);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.November);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.December);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Ovriga);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Summa);
        }

        // Här döljs rutor som inte används, beroende på hur många månader det är i räkenskapsåret i fråga
        private void CollapseTextBoxes()
        {
            // An empty financial-year string shows all twelve months and skips the parsing below.
            // That also keeps Substring from being called on a string too short for it.
            if (WinSkattMain.Instance.AppData.RakenAr.Length == 0)
            {
                // Twelve visible boxes means Sum adds every month.
                numberofTextBoxes = 12;
                return;
            }
            
            // Här kollas längden på räkenskapsåret ut, och om räkenskapsåret är kortare än tolv månader döljs de rutor som inte används
            Int64 rakenskapsarSlut = FormatString.StringToLong(WinSkattMain.Instance.AppData.RakenAr.Substring(13, 4));
            
            // Four characters starting at index 13 are parsed as a number. A non-empty string
            // shorter than 17 characters makes Substring throw ArgumentOutOfRangeException. In C#,
            // a literal such as 0101 is plain decimal 101, so these bounds are 101 to 430.
            // Example: "0331" parses to 331 and gives four months. Every real month-day falls into
            // one of the four ranges. A value outside them hides nothing and leaves
            // numberofTextBoxes unchanged.
            if (rakenskapsarSlut >= 0101 && rakenskapsarSlut <= 0430)
            {
                // Only Februari, Mars, April and Maj stay visible, alongside Ovriga and Summa.
                // Each collapsed box's label is collapsed with it.
                numberofTextBoxes = 4;
                this.Juni.Visibility = Visibility.Collapsed;
                this.Juli.Visibility = Visibility.Collapsed;
                this.JunTextBlock.Visibility = Visibility.Collapsed;
                this.JulTextBlock.Visibility = Visibility.Collapsed;
                this.Augusti.Visibility = Visibility.Collapsed;
                this.September.Visibility = Visibility.Collapsed;
                this.AugTextBlock.Visibility = Visibility.Collapsed;
                this.SepTextBlock.Visibility = Visibility.Collapsed;
                this.Okrober.Visibility = Visibility.Collapsed;
                this.November.Visibility = Visibility.Collapsed;
                this.December.Visibility = Visibility.Collapsed;
                this.Januari.Visibility = Visibility.Collapsed;
                this.OktTextBlock.Visibility = Visibility.Collapsed;
                this.NovTextBlock.Visibility = Visibility.Collapsed;
                this.DecTextBlock.Visibility = Visibility.Collapsed;
                this.JanTextBlock.Visibility = Visibility.Collapsed;
            }
            else if (rakenskapsarSlut >= 0501 && rakenskapsarSlut <= 0630)
            {
                // Six months stay visible, Februari through Juli.
                numberofTextBoxes = 6;
                this.Augusti.Visibility = Visibility.Collapsed;
                this.September.Visibility = Visibility.Collapsed;
                this.AugTextBlock.Visibility = Visibility.Collapsed;
                this.SepTextBlock.Visibility = Visibility.Collapsed;
                this.Okrober.Visibility = Visibility.Collapsed;
                this.November.Visibility = Visibility.Collapsed;
                this.December.Visibility = Visibility.Collapsed;
                this.Januari.Visibility = Visibility.Collapsed;
                this.OktTextBlock.Visibility = Visibility.Collapsed;
                this.NovTextBlock.Visibility = Visibility.Collapsed;
                this.DecTextBlock.Visibility = Visibility.Collapsed;
                this.JanTextBlock.Visibility = Visibility.Collapsed;
            }
            else if (rakenskapsarSlut >= 0701 && rakenskapsarSlut <= 0831)
            {
                // Eight months stay visible, Februari through September. Okrober, November,
                // December and Januari are hidden.
                numberofTextBoxes = 8;
                this.Okrober.Visibility = Visibility.Collapsed;
                this.November.Visibility = Visibility.Collapsed;
                this.December.Visibility = Visibility.Collapsed;
                this.Januari.Visibility = Visibility.Collapsed;
                this.OktTextBlock.Visibility = Visibility.Collapsed;
                this.NovTextBlock.Visibility = Visibility.Collapsed;
                this.DecTextBlock.Visibility = Visibility.Collapsed;
                this.JanTextBlock.Visibility = Visibility.Collapsed;
            }
            // 12 månaders räkenskapsår
            else if (rakenskapsarSlut >= 0901 && rakenskapsarSlut <= 1231)
            {
                // Nothing is collapsed for a year end from 901 to 1231.
                numberofTextBoxes = 12;
            }
        }

        /// <summary>
        /// Sizes the PreliminarSkatter element to fit its content, then re-centres the window
        /// vertically on the primary screen. It runs from the grid's Loaded event.
        /// </summary>
        private void UpdateCanvas()
        {
            // Forces measure and arrange, so ActualHeight and the transform below use current
            // sizes, including any boxes that CollapseTextBoxes just hid.
            this.UpdateLayout();
            // Stacker must lie inside PreliminarSkatter's visual tree. Otherwise
            // TransformToAncestor throws InvalidOperationException.
            GeneralTransform childtransform = this.Stacker.TransformToAncestor(this.PreliminarSkatter);
            // Mapping Stacker's origin gives its offset inside PreliminarSkatter. Only Y is used.
            Point childpoint = childtransform.Transform(new Point(0, 0));
            // Height is Stacker's top offset, plus the grid's height, plus a 36 margin. Example:
            // offset 40 and ActualHeight 300 give 376.
            this.PreliminarSkatter.Height = childpoint.Y + this.LayoutRoot.ActualHeight + 36;

            // Windows Forms' Screen gives the primary monitor's full bounds, including any taskbar
            // area, not just the working area.
            Double screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            // The window's height plus half its width is the extent used for centring. Example:
            // Height 450 and Width 300 give 600.
            Double windowHeight = this.Height + this.Width / 2;

            // Example: screenHeight 1080 and windowHeight 600 give Top = (1080 - 600) / 2 = 240.
            // This replaces the Top set in the constructor.
            Top = (screenHeight - windowHeight) / 2;

            // A second layout pass applies the new height and position.
            this.UpdateLayout();
        }

        /// <summary>
        /// Adds the visible month boxes plus Ovriga as whole numbers and writes the formatted total
        /// into Summa. Text in hidden boxes is left out.
        /// </summary>
        private void Sum()
        {
            // Stays 0 when numberofTextBoxes matches no branch, for example 0, so Summa then shows
            // a formatted zero.
            Int64 Summa = 0;
            // Example: four months, each at 1000, with Ovriga at 500, give 4500.
            if (numberofTextBoxes == 4)
            {
                Summa = FormatString.StringToLong(this.Februari.Text) +
                FormatString.StringToLong(this.Mars.Text) +
                FormatString.StringToLong(this.April.Text) +
                FormatString.StringToLong(this.Maj.Text) +
                FormatString.StringToLong(this.Ovriga.Text);
            }
            else if (numberofTextBoxes == 6)
            {
                Summa = FormatString.StringToLong(this.Februari.Text) +
                FormatString.StringToLong(this.Mars.Text) +
                FormatString.StringToLong(this.April.Text) +
                FormatString.StringToLong(this.Maj.Text) +
                FormatString.StringToLong(this.Juni.Text) +
                FormatString.StringToLong(this.Juli.Text) +
                FormatString.StringToLong(this.Ovriga.Text);
            }
            else if (numberofTextBoxes == 8)
            {
                Summa = FormatString.StringToLong(this.Februari.Text) +
                FormatString.StringToLong(this.Mars.Text) +
                FormatString.StringToLong(this.April.Text) +
                FormatString.StringToLong(this.Maj.Text) +
                FormatString.StringToLong(this.Juni.Text) +
                FormatString.StringToLong(this.Juli.Text) +
                FormatString.StringToLong(this.Augusti.Text) +
                FormatString.StringToLong(this.September.Text) +
                FormatString.StringToLong(this.Ovriga.Text);
            }
            else if (numberofTextBoxes == 12)
            {
                // All twelve months plus Ovriga. Januari is added last, matching its place as the
                // final month in this dialog.
                Summa = FormatString.StringToLong(this.Februari.Text) +
                FormatString.StringToLong(this.Mars.Text) +
                FormatString.StringToLong(this.April.Text) +
                FormatString.StringToLong(this.Maj.Text) +
                FormatString.StringToLong(this.Juni.Text) +
                FormatString.StringToLong(this.Juli.Text) +
                FormatString.StringToLong(this.Augusti.Text) +
                FormatString.StringToLong(this.September.Text) +
                FormatString.StringToLong(this.Okrober.Text) +
                FormatString.StringToLong(this.November.Text) +
                FormatString.StringToLong(this.December.Text) +
                FormatString.StringToLong(this.Januari.Text) +
                FormatString.StringToLong(this.Ovriga.Text);
            }

            // The long total is cast to Double only to fit FormatInput's parameter.
            this.Summa.Text = WinSkattForm.FormatInput((Double)Summa);
        }

        /// <summary>
        /// Keyboard navigation between boxes. Marking a key as handled keeps the textbox from also
        /// processing it.
        /// </summary>
        private void TextBox_KeyDown(Object sender, KeyEventArgs e)
        {
            // A sender that is not a TextBox is ignored.
            TextBox tb = sender as TextBox;

            if (tb == null)
            {
                return;
            }

            switch (e.Key)
            {
                // Enter moves focus to the next control among the grid's children, instead of
                // being passed to the box.
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;

                // Up arrow moves focus backwards using the limited navigation helper.
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                // Down arrow moves forwards with the same helper and its default direction.
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;
                    break;

                // Right arrow, like every other key, is left unhandled, so the caret still moves
                // inside the box.
                case Key.Right:
                    break;
            }
        }

        /// <summary>
        /// This spreads an edited month to the later months, then updates Summa. It relies on
        /// the box's old value having been captured in TextBox_GotKeyboardFocus.
        /// </summary>
        private void TextBox_LostFocus(Object sender, RoutedEventArgs e)
        {
            // Runs when a box loses focus. An edit to one month is copied into every later visible
            // month, and then the total is refreshed.
            TextBox tb = sender as TextBox;
            if (tb == null)
            {
                return;
            }

            // If the parsed value matches the one stored on focus, nothing was changed, so neither
            // spreading nor summing happens. A box with no stored value is always treated as
            // changed.
            if (this.oldValues.TryGetValue(tb, out long old) && old == FormatString.StringToLong(tb.Text))
            {
                return;
            }

            // When focus leaves because the pointer is on OK or Cancel, only the total is updated.
            // Clicking OK right after editing one month therefore does not overwrite the later
            // months.
            if (this.OkButton.IsMouseOver || this.CancelButton.IsMouseOver)
            {
                Sum();
                return;
            }

            // The branch matches CollapseTextBoxes, so values are copied only into boxes that are
            // visible. Example: with 12 months, typing 5000 into Juni sets Juli through Januari to
            // 5000 and leaves Februari through Maj as they were.
            switch (numberofTextBoxes){
            // In a four-month year, Maj is the last visible month and has no case, so editing it
            // copies nothing.
            case 4:
                switch (tb.Name)
                {
                    // Text is copied exactly as typed, without reformatting. Ovriga and Summa are
                    // never targets.
                    case "Februari":
                        Mars.Text = tb.Text;
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;

                        break;

                    case "Mars":
                         April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        
                        break;

                    case "April":
                        Maj.Text = tb.Text;
                        break;

                    default: break;
                }
                break;

            case 6:
                switch (tb.Name)
                {
                    case "Februari":
                        Mars.Text = tb.Text;
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;

                        break;

                    case "Mars":
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;

                        break;

                    case "April":
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        break;

                    case "Maj":
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;

                        break;

                    case "Juni":
                        Juli.Text = tb.Text;
                        break;

                    default: break;
                }
                break;

            case 8:
                switch (tb.Name)
                {
                    case "Februari":
                        Mars.Text = tb.Text;
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;

                        break;

                    case "Mars":
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;

                        break;

                    case "April":
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        break;

                    case "Maj":
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        break;

                    case "Juni":
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        break;

                    case "Juli":
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        break;

                    case "Augusti":
                        September.Text = tb.Text;
                        break;

                    default: break;
                }
                break;

            // Full year. Order runs Februari through Januari, and Januari, as the last month, has
            // no case of its own.
            case 12:
                switch (tb.Name)
                {
                    // Setting Text here does not move focus, so the oldValues entries of the
                    // target boxes stay untouched until those boxes get focus themselves.
                    case "Februari":
                        Mars.Text = tb.Text;
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;

                        break;

                    case "Mars":
                        April.Text = tb.Text;
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;

                        break;

                    case "April":
                        Maj.Text = tb.Text;
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "Maj":
                        Juni.Text = tb.Text;
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "Juni":
                        Juli.Text = tb.Text;
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "Juli":
                        Augusti.Text = tb.Text;
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "Augusti":
                        September.Text = tb.Text;
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "September":
                        Okrober.Text = tb.Text;
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "Okrober":
                        November.Text = tb.Text;
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "November":
                        December.Text = tb.Text;
                        Januari.Text = tb.Text;
                        break;

                    case "December":
                        Januari.Text = tb.Text;
                        break;

                    default: break;
                }
                break;

            default: break;
            }

            // Runs after every spread, and also when a box was changed but its name matched no
            // case, for example Ovriga or the last visible month.
            this.Sum();
        }

        /// <summary>
        /// Cancel button. Cancel stays true for the caller, and the window closes, which raises
        /// WindowClosed.
        /// </summary>
        private void Avbryt(Object sender, RoutedEventArgs e)
        {
            Cancel = true;
            this.Close();
        }

        /// <summary>
        /// OK button. Summa is recomputed first, so ProcessDialog writes a current total, and
        /// Cancel is cleared before the window closes.
        /// </summary>
        private void Ok(Object sender, RoutedEventArgs e)
        {
            this.Sum();
            Cancel = false;
            this.Close();
        }

        /// <summary>
        /// Handler for the grid's Loaded event, attached in WindowInitialized and possibly removed
        /// by PopulateDialog. It resizes and re-centres the window.
        /// </summary>
        private void GridInitialized(Object sender, EventArgs e)
        {
            this.UpdateCanvas();
        }

        /// <summary>
        /// Records a box's value as it gains keyboard focus. TextBox_LostFocus uses it to tell
        /// whether the box was really edited.
        /// </summary>
        private void TextBox_GotKeyboardFocus(Object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            if (tb == null)
            {
                return;
            }

            // The indexer adds a new key or overwrites the old value. Each box therefore keeps one
            // entry, refreshed on every new focus.
            this.oldValues[tb] = FormatString.StringToLong(tb.Text);
        }
    }
}
