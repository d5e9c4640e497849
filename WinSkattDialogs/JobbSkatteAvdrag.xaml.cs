/*
 * Modal dialog that shows ten amounts, taken from or derived from form fields, lets the user edit
 * four of them, and keeps a total in Text10 that is clamped at zero. Open calls Initialize, which
 * attaches the shared textbox handlers before PreProcessDialog fills and enables the boxes;
 * ShowDialog then blocks. Each box records its value on gaining focus. On losing focus,
 * ProcessDialog recomputes Text10 when Text1, Text2, Text4 or Text6 has changed. Ok writes those
 * four boxes back through PostProcessDialog unless the dialog was opened read-only, and
 * WindowClosed detaches the handlers set up at the start.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static WinSkattDialogs.GeneralDialogFunctions;
using CoreCommonTypes;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreWarningManager;

namespace WinSkattDialogs
{
    public partial class JobbSkatteAvdrag : Window
    {
        #region Public Variables

        /// <summary>
        /// Static result flag: false after Ok and true after Avbryt, readable by the caller once
        /// Open returns.
        /// </summary>
        public static bool Cancel;
        
        #endregion Public Variables
        #region Private Variables

        /// <summary>
        /// Value of the focused box, converted with StringToLong when the box gains focus;
        /// ProcessDialog returns early if the box still converts to the same long.
        /// </summary>
        long oldValue;
        /// <summary>
        /// Cleared when Open is called with disableControls, so Ok then closes without writing any
        /// field.
        /// </summary>
        bool UpdateINK1 = true;

        #endregion Private Variables
        #region Init_Worksheet()

        public JobbSkatteAvdrag()                                                                       // Init_Worksheet
        {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        #endregion Init_Worksheet()
        #region Control-Events

        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);      
        }

        void WindowInitialized(object sender, EventArgs e)
        {
            // Om det inte finns fler fönster är vi MainWindow annars tar vi fönstret som ligger överst
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;                   
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1]; 
        }

        void WindowClosed(object sender, EventArgs e)
        {
        	// Finns eventhandler tilldelads textrutorna måste de först tas bort..
        	WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
        	WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
        	WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text9);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text10);
            DialogZoomManager.Instance.Deinitialize(this);
        }

        public static void Open(bool disableControls = false)
        {   
            var w = new JobbSkatteAvdrag();   
            w.Initialize(disableControls);  // Kopplingar, läsa värden med mera sker här
            w.ShowDialog();
            w = null;
        }

        void Initialize(bool disableControls)
        {
            // SetupEvents runs before PreProcessDialog, so the boxes already carry the shared
            // handlers when their text is first set.
            SetupEvents();          // Koppla eventhandlers
            PreProcessDialog(disableControls);      // Förbered dialogen med de värden som finns sparade
        }

        void SetupEvents()
        {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text5);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text6);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text7);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text8);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text9);       
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text10);       
        }

        void PreProcessDialog(bool disableControls)
        {
            double PensionsAvdr = 0;
            
            // Amount shown in Text7. Field 102000014 less 10000 and field 102000018 less 5000 are
            // each passed through CTMath.MaxValue with 0, and fields 102000016 and 102000017 are
            // added as they are.
            PensionsAvdr += CTMath.MaxValue(0, WinSkattMain.Instance.AnyForm.GetField(102000014) - 10000) 
                        + WinSkattMain.Instance.AnyForm.GetField(102000016) + WinSkattMain.Instance.AnyForm.GetField(102000017)
                        + CTMath.MaxValue(0, WinSkattMain.Instance.AnyForm.GetField(102000018) - 5000);

            // When IsLinked(102, 535) holds, Text1, Text2 and Text4 are disabled and made
            // non-focusable; otherwise they are explicitly re-enabled.
            if (WinSkattMain.Instance.AnyForm.IsLinked(102, 535))
            {
                Text1.IsEnabled = false;
                Text2.IsEnabled = false;
                Text4.IsEnabled = false;
                
                Text1.Focusable = false;
                Text2.Focusable = false;
                Text4.Focusable = false;
            }
            else
            {
                Text1.IsEnabled = true;
                Text2.IsEnabled = true;
                Text4.IsEnabled = true;

                Text1.Focusable = true;
                Text2.Focusable = true;
                Text4.Focusable = true;
            }

            // This runs after the link check, so a read-only open wins over the re-enable branch.
            // It also locks Text6 and stops Ok from saving.
            if (disableControls)
            {
                Text1.IsEnabled = false;
                Text2.IsEnabled = false;
                Text4.IsEnabled = false;
                Text6.IsEnabled = false;

                Text1.Focusable = false;
                Text2.Focusable = false;
                Text4.Focusable = false;
                Text6.Focusable = false;

                UpdateINK1 = false;
            }

            // Text3 and Text5 come from GetOneOfTwoValues on a field pair, Text8 adds field
            // 102005080 to such a pair, and Text7, Text9 and Text10 are computed here; none of
            // these is saved.
            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000928));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000929));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000024, 102000025));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000947));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000027, 102000028));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(102000946));
            Text7.Text = WinSkattForm.FormatInput(PensionsAvdr);

            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetOneOfTwoValues(102000032, 102000033) + WinSkattMain.Instance.AnyForm.GetField(102005080));
            // Text9 is field 102005028 plus field 102005029, minus the
            // SumSpecialFieldsOnAllMultiples totals for 187 and 196, clamped at zero by PosValue.
            Text9.Text = WinSkattForm.FormatInput(CTMath.PosValue(WinSkattMain.Instance.AnyForm.GetField(102005028) + WinSkattMain.Instance.AnyForm.GetField(102005029) - WinSkattMain.Instance.AnyForm.SumSpecialFieldsOnAllMultiples(102, 187, 187000023, 187005072, "", 0) - WinSkattMain.Instance.AnyForm.SumSpecialFieldsOnAllMultiples(102, 196, 196000011, 196000048, "", 0)));
            // Text10 = PosValue(T1 + T2 + PosValue(T3 - T4) + PosValue(T5 - T6) - T7 - T8 + T9),
            // read back from the formatted texts so it uses the amounts as displayed. Example: T1
            // 100, T3 500, T4 600, T5 300, T6 100, T7 50 and the rest 0 give 100 + 0 + 200 - 50 =
            // 250; the T3 - T4 term adds 0 rather than -100.
            Text10.Text = WinSkattForm.FormatInput(CTMath.PosValue(FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text)
                                                    + CTMath.PosValue(FormatString.StringToDouble(Text3.Text) - FormatString.StringToDouble(Text4.Text)) // Max 0 för att undvika negativa netto
                                                    + CTMath.PosValue(FormatString.StringToDouble(Text5.Text) - FormatString.StringToDouble(Text6.Text))
                                                    - FormatString.StringToDouble(Text7.Text) - FormatString.StringToDouble(Text8.Text) + FormatString.StringToDouble(Text9.Text)));
        }

        // Triggas av LostFocus i textfält
        void ProcessDialog(object sender, RoutedEventArgs e)
        {
            var TB = sender as TextBox;

            if (TB == null)
                return;

            // Kolla om något förändrats
            if (oldValue == FormatString.StringToLong(TB.Text))
                return;

            // Only the four editable boxes trigger a recompute. The formula repeats the one in
            // PreProcessDialog, so a change to either must be made to both.
            switch (TB.Name)
            {
                case "Text1":
                case "Text2":
                case "Text4":
                case "Text6":
                    Text10.Text = WinSkattForm.FormatInput(CTMath.PosValue(  FormatString.StringToDouble(Text1.Text) + FormatString.StringToDouble(Text2.Text)
                                                                + CTMath.PosValue(FormatString.StringToDouble(Text3.Text) - FormatString.StringToDouble(Text4.Text)) 
                                                                + CTMath.PosValue(FormatString.StringToDouble(Text5.Text) - FormatString.StringToDouble(Text6.Text))
                                                                - FormatString.StringToDouble(Text7.Text) - FormatString.StringToDouble(Text8.Text) + FormatString.StringToDouble(Text9.Text)));
                    break;
            }
        }

        // Körs när dialogen avslutats med OK
        void PostProcessDialog()
        {
            // Only the four editable boxes are saved, each back to the field it was loaded from;
            // the other six boxes are display only.
            WinSkattMain.Instance.AnyForm.SetField(102000928, FormatString.StringToDouble(Text1.Text));
            WinSkattMain.Instance.AnyForm.SetField(102000929, FormatString.StringToDouble(Text2.Text));
            WinSkattMain.Instance.AnyForm.SetField(102000947, FormatString.StringToDouble(Text4.Text));
            WinSkattMain.Instance.AnyForm.SetField(102000946, FormatString.StringToDouble(Text6.Text));
        }

        #endregion Control-Events

        #region Keyevents - Allmänna, Ska vara samma i alla dialoger...

        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var TB = sender as TextBox;

            if (TB == null)
                return;
            
            // Enter moves to the next control, and Up and Down step backward or forward. Setting
            // Handled stops the text box from processing the key itself.
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }    
        }
        #endregion Keyevents

        #region TextBox_GotKeyboardFocus - Allmän

        void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {            
            var TB = sender as TextBox;

            if (TB == null)
                return;

            // Snapshot that ProcessDialog uses to skip the recompute when the box is left
            // unchanged.
            oldValue = FormatString.StringToLong(TB.Text);
        }

        #endregion TextBox_GotKeyboardFocus

        #region Knappar - Allmänna

        void Ok(object sender, RoutedEventArgs e)
        {
            // When a read-only open has cleared UpdateINK1, nothing is written, yet Cancel is
            // still set to false.
            if (UpdateINK1)
                PostProcessDialog();
            Cancel = false;
            Close();
        }

        void Avbryt(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything, since PostProcessDialog only runs from Ok.
            Cancel = true;
            Close();
        }
        
        #endregion Knappar - Allmänna
    }
}
