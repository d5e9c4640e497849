/*
 * A modal dialog that loads eight amount fields of the active form into Text1 to Text8 and shows
 * their sum in Text9. The static Open builds the window, wires textbox events, fills the boxes and
 * disables those whose values come from linked forms or connected sources, then blocks in
 * ShowDialog. While it is open, ProcessDialog recomputes the total from the box texts whenever a
 * listed box's value differs from the value it had on focus. Ok writes every box and the checkbox
 * back to the form and sets Cancel to false, while Avbryt sets Cancel to true and writes nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using CommonWinSkattFunctions;


namespace WinSkattDialogs
{
  /// <summary>
  /// Interaction logic for Kod54.xaml
  /// </summary>
  public partial class Kod54: Window
  {
    /// <summary>
    /// Static, so it is shared by every instance and the caller of Open can read it after the
    /// dialog closes; it holds the outcome of the last dialog closed through Ok or Avbryt.
    /// </summary>
    public static bool Cancel = false;
    /// <summary>
    /// Whole-number value of the focused box, taken on focus, and the baseline ProcessDialog
    /// compares against to skip unchanged edits.
    /// </summary>
    private long oldValue = 0;

    // Constructor
    public Kod54 ()
    {
      this.InitializeComponent();
      // Paired with Deinitialize in WindowClosed.
      GeneralDialogFunctions.DialogZoomManager.Instance.Initialize (this); 
    }

    private void WindowLoaded (object sender, RoutedEventArgs e)
    {
      GeneralDialogFunctions.DialogInitializeManager.Add (this);
    }

    /// <summary>
    /// Owns the dialog by the main window's most recently owned window when one exists, so it
    /// stacks above any dialog already open; otherwise the main window owns it.
    /// </summary>
    private void WindowInitialized (object sender, EventArgs e)
    {
      if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
        this.Owner = WinSkattMain.Instance.MainWindow;
      else
        this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows [WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
    }

    /// <summary>
    /// Undoes SetupEvents for the same nine boxes and releases the zoom registration made in the
    /// constructor.
    /// </summary>
    private void WindowClosed (object sender, EventArgs e)
    {
      WinSkattForm f = WinSkattMain.Instance.AnyForm;

      f.ClearDialogTextboxEvents (this.Text1);
      f.ClearDialogTextboxEvents (this.Text2);
      f.ClearDialogTextboxEvents (this.Text3);
      f.ClearDialogTextboxEvents (this.Text4);
      f.ClearDialogTextboxEvents (this.Text5);
      f.ClearDialogTextboxEvents (this.Text6);
      f.ClearDialogTextboxEvents (this.Text7);
      f.ClearDialogTextboxEvents (this.Text8);
      f.ClearDialogTextboxEvents (this.Text9);

      GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize (this);
    }

    public static void Open (bool K10Connected, bool K12Connected)
    {
      // ShowDialog blocks until Ok or Avbryt closes the window, so Cancel is final once Open
      // returns.
      Kod54 d = new Kod54 ();
      d.Initialize (K10Connected, K12Connected);
      d.ShowDialog ();
      d = null;
    }

    private void Initialize (bool K10Connected, bool K12Connected)
    {
      // Events are wired before PreProcessDialog writes the box texts.
      this.SetupEvents ();
      this.PreProcessDialog (K10Connected, K12Connected);
    }

    private void SetupEvents ()
    {
      WinSkattForm f = WinSkattMain.Instance.AnyForm;

      f.SetupDialogTextboxEvents (this.Text1);
      f.SetupDialogTextboxEvents (this.Text2);
      f.SetupDialogTextboxEvents (this.Text3);
      f.SetupDialogTextboxEvents (this.Text4);
      f.SetupDialogTextboxEvents (this.Text5);
      f.SetupDialogTextboxEvents (this.Text6);
      f.SetupDialogTextboxEvents (this.Text7);
      f.SetupDialogTextboxEvents (this.Text8);
      f.SetupDialogTextboxEvents (this.Text9);
    }

    private void PreProcessDialog (bool K10Connected, bool K12Connected)
    {
      // A box is locked when its field is linked from another form, either directly from 102 or
      // through 225; the same rule is applied to Text5 and Text7.
      if (WinSkattMain.Instance.ActiveForm.IsLinked (102, 225))
      {
        this.Text3.Focusable = false;
        this.Text3.IsEnabled = false;
      }

      // The caller's flags lock Text4 and Text6 without any link check.
      if (K10Connected)
      {
        this.Text4.Focusable = false;
        this.Text4.IsEnabled = false;
      }

      if (WinSkattMain.Instance.ActiveForm.IsLinked (102, 207) ||
          (WinSkattMain.Instance.ActiveForm.IsLinked (102, 225) && WinSkattMain.Instance.ActiveForm.IsLinked (225, 207)))
      {
        this.Text5.Focusable = false;
        this.Text5.IsEnabled = false;
      }

      if (K12Connected)
      {
        this.Text6.Focusable = false;
        this.Text6.IsEnabled = false;
      }

      if (WinSkattMain.Instance.ActiveForm.IsLinked (102, 227) ||
          (WinSkattMain.Instance.ActiveForm.IsLinked (102, 225) && WinSkattMain.Instance.ActiveForm.IsLinked (225, 227)))
      {
        this.Text7.Focusable = false;
        this.Text7.IsEnabled = false;
      }

      // IsShowZero on 102000043 is read into Box1, and PostProcessDialog writes it back to the
      // same field.
      this.Box1.IsChecked = WinSkattMain.Instance.ActiveForm.IsShowZero (102000043);

      this.Text1.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000042));
      this.Text2.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000952));
      this.Text3.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000953));
      this.Text4.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000954));
      this.Text5.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000956));
      this.Text6.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000957));
      this.Text7.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000958));
      this.Text8.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.GetField (102000935));

      // The initial total comes from the form's own sum of the eight fields for multNo 1, not from
      // the box texts; later totals are computed locally from the texts.
      this.Text9.Text = WinSkattForm.FormatInput (WinSkattMain.Instance.ActiveForm.SumFieldsMultNo (1, 102000042, 102000952, 102000953, 102000954, 102000956, 102000957, 102000958, 102000935));
    }

    private void ProcessDialog (object sender, RoutedEventArgs e)
    {
      TextBox txtbox = sender as TextBox;
      if (txtbox == null)
        return;

      // Comparison is on the whole-number parse, so focusing a box showing 100 and leaving it at
      // 100 does no recalculation.
      if (this.oldValue == CoreCommonTypes.FormatString.StringToLong (txtbox.Text))
        return;

      switch (txtbox.Name)
      {
        // Each listed box refreshes the total when its value changes.
        case "Text2": // 952
        case "Text3": // 953
        case "Text4": // 954
        case "Text5": // 956
        case "Text6": // 957
        case "Text7": // 958
        case "Text8": // 935
          // The sum reads all eight boxes, including Text1, so the total reflects every current
          // text. For example, 1000 in Text1 and 250 in Text3 with the rest empty give 1250 in
          // Text9.
          double value = CoreCommonTypes.FormatString.StringToDouble (this.Text1.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text2.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text3.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text4.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text5.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text6.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text7.Text)
                       + CoreCommonTypes.FormatString.StringToDouble (this.Text8.Text);

          this.Text9.Text = WinSkattForm.FormatInput (value);
          break;
      }
    }
    
    private void PostProcessDialog ()
    {
      // IsChecked is a nullable bool, so an indeterminate checkbox is stored as false.
      if (this.Box1.IsChecked == true)
        WinSkattMain.Instance.ActiveForm.SetShowZero (true, 102000043);
      else
        WinSkattMain.Instance.ActiveForm.SetShowZero (false, 102000043);

      // Each box is parsed as a double, so the fields receive whatever StringToDouble returns for
      // empty or unparsable text.
      WinSkattMain.Instance.ActiveForm.SetField (102000042, CoreCommonTypes.FormatString.StringToDouble (this.Text1.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000952, CoreCommonTypes.FormatString.StringToDouble (this.Text2.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000953, CoreCommonTypes.FormatString.StringToDouble (this.Text3.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000954, CoreCommonTypes.FormatString.StringToDouble (this.Text4.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000956, CoreCommonTypes.FormatString.StringToDouble (this.Text5.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000957, CoreCommonTypes.FormatString.StringToDouble (this.Text6.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000958, CoreCommonTypes.FormatString.StringToDouble (this.Text7.Text));
      WinSkattMain.Instance.ActiveForm.SetField (102000935, CoreCommonTypes.FormatString.StringToDouble (this.Text8.Text));

      // Recomputed from the texts rather than taken from Text9, so it does not depend on whether a
      // recalculation ran.
      double value = CoreCommonTypes.FormatString.StringToDouble (this.Text1.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text2.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text3.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text4.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text5.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text6.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text7.Text)
                   + CoreCommonTypes.FormatString.StringToDouble (this.Text8.Text);

      // If the read-back 102000042 matches the total, 102000043 is cleared to 0; otherwise it
      // holds the total. With 1000 in Text1 and 250 elsewhere, 102000043 becomes 1250; with only
      // 1000 in Text1 it becomes 0.
      double field = WinSkattMain.Instance.ActiveForm.GetField (102000042, 1);
      if (value != field)
        WinSkattMain.Instance.ActiveForm.SetField (102000043, value);
      else
        WinSkattMain.Instance.ActiveForm.SetField (102000043, 0);
    }

    private void TextBox_KeyDown (object sender, KeyEventArgs e)
    {
      TextBox t = sender as TextBox;
      if (t == null)
        return;

      switch (e.Key)
      {
        // Return moves focus to the next control; Up and Down use the limited variant in either
        // direction. Setting Handled keeps the key from the box's default handling.
        case Key.Return:
          GeneralDialogFunctions.FocusNextCtrl (LayoutRoot.Children);
          e.Handled = true;
          break;

        case Key.Up:
          GeneralDialogFunctions.FocusNextCtrl_Limited (LayoutRoot.Children, FocusNavigationDirection.Previous);
          e.Handled = true;
          break;

        case Key.Down:
          GeneralDialogFunctions.FocusNextCtrl_Limited (LayoutRoot.Children);
          e.Handled = true;
          break;
      }
    }

    private void TextBox_GotKeyboardFocus (object sender, KeyboardFocusChangedEventArgs e)
    {
      TextBox t = sender as TextBox;
      if (t == null)
        return;

      // Baseline for ProcessDialog, taken each time a box gains keyboard focus.
      this.oldValue = CoreCommonTypes.FormatString.StringToLong (t.Text);
    }

    private void Ok (object sender, RoutedEventArgs e)
    {
      // Fields are written before Cancel is set and the window closes, so the form is updated by
      // the time Open returns.
      this.PostProcessDialog ();
      Cancel = false;
      this.Close ();
    }

    private void Avbryt (object sender, RoutedEventArgs e)
    {
      // Closes without PostProcessDialog, so the form keeps its earlier values.
      Cancel = true;
      this.Close ();
    }
  }
}
