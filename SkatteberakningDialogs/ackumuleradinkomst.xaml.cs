/*
 * A dialog that edits twelve numeric fields of form 931 or form 933, chosen by the type passed to
 * Initialize (1 or 2). Initialize loads the fields into Text1 to Text12 and, on its first call
 * after construction or close, records their texts in added. When a box loses focus with a changed
 * number, ProcessDialog writes all twelve boxes back to the form and the current calculation is
 * summed again. On close, the static Cancel flag decides whether the recorded texts are put back,
 * written to the form and summed. Closing also resets the state so the next Initialize records a
 * new set of texts.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattDialogs;
using WinSkattMainClass;
using SkatteberakningMain;
using DialogZoomManager = WinSkattDialogs.GeneralDialogFunctions.DialogZoomManager;

#endregion //using System;

namespace SkatteberakningDialogs
{
  /// <summary>
  /// Interaction logic for AckumuleradInkomst.xaml
  /// </summary>
  public partial class AckumuleradInkomst
  {
    /// <summary>
    /// Holds the numeric value each box had when it gained keyboard focus; LostFocus compares against
    /// it so the form is only rewritten and recalculated when the number actually changed, not on
    /// every focus move.
    /// </summary>
    private Dictionary<TextBox, double> oldValues = new Dictionary<TextBox, double>();
    /// <summary>
    /// The type from the last Initialize call: 1 selects form 931 and 2 selects form 933. LostFocus
    /// and WindowClosed pass it to ProcessDialog so writes go to the same form that was read. Any
    /// other value makes both reading and writing do nothing.
    /// </summary>
    private int berakning;
    #region private members

    /// <summary>
    /// Texts of Text1 to Text12 in that order, so index 0 belongs to Text1 and index 11 to Text12.
    /// WindowClosed reads indexes 0 to 11 when Cancel is set, so Initialize must have filled it
    /// before such a close.
    /// </summary>
    private readonly List<string> added = new List<string>();

    #endregion

    /// <summary>
    /// Static, so it is shared by every instance; it is set by the OK and Avbryt buttons and cleared
    /// by Initialize, so closing the window another way keeps the edits.
    /// </summary>
    public static bool Cancel = false;
    /// <summary>
    /// True until the first Initialize, and set back to true by WindowClosed. It gates both
    /// SetupEvents and the recording into added. A second Initialize in the same session therefore
    /// keeps the first recording and does not set up the box events again.
    /// </summary>
    private bool AddDefaultValues = true;
    

    #region public members

    public AckumuleradInkomst(Window tmpWindow)
    {
      InitializeComponent();

      // Centres the dialog on tmpWindow using a fixed size of 520 by 313. 313/2 is integer
      // division and gives 156, so the extra 0.5 makes up the exact half. For example, Top 100 and
      // ActualHeight 600 give 100 + 300 - 156 - 0.5 = 243.5.
      Top = tmpWindow.Top + (tmpWindow.ActualHeight/2) - (313/2) - 0.5;
      Left = tmpWindow.Left + (tmpWindow.ActualWidth/2) - (520/2);

      DialogZoomManager.Instance.Initialize(this);
    }

    #endregion

    #region public methods

    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
      GeneralDialogFunctions.DialogInitializeManager.Add(this);
    }

    private void WindowInitialized(object sender, EventArgs e)
    {
      // Takes as owner the most recently owned window of TestSkatteBerakning, or
      // TestSkatteBerakning itself when it owns none, so the dialog is owned by the newest dialog
      // already open.
      if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
        Owner = WinSkattMain.Instance.TestSkatteBerakning;
      else
        Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[
          WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
    }

    private void WindowClosed(object sender, EventArgs e)
    {
     
      // Undoes the SetupEvents calls made in Initialize. Since AddDefaultValues is set to true
      // below, the next Initialize sets them up again.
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
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text11);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text12);

      // On cancel, the recorded texts go back into the boxes and are written to the form again.
      // This undoes any edits that LostFocus had already written, and the calculation is then
      // summed with the restored values.
      if (Cancel)
      {
        Text1.Text = added[0];
        Text2.Text = added[1];
        Text3.Text = added[2];
        Text4.Text = added[3];
        Text5.Text = added[4];
        Text6.Text = added[5];
        Text7.Text = added[6];
        Text8.Text = added[7];
        Text9.Text = added[8];
        Text10.Text = added[9];
        Text11.Text = added[10];
        Text12.Text = added[11];
        ProcessDialog(berakning);
        Skatteberakning.Instance.SumCurrentBerakning(false);
      }
      // Clearing the recording and re-arming the flag makes the next Initialize record fresh
      // values rather than append a second set of twelve.
      added.Clear();
      AddDefaultValues = true;

      DialogZoomManager.Instance.Deinitialize(this);
    }

    public void Initialize(int typeOfBerakning)
    {
      if (AddDefaultValues) SetupEvents();
      Cancel = false;
      berakning = typeOfBerakning;
      switch (typeOfBerakning)
      {
        // Reads field instance 1 of form 931 into the boxes. The same twelve field numbers, in the
        // same box order, are written by ProcessDialog. If the form does not exist, the boxes keep
        // whatever text they already had.
        case 1:
          if (WinSkattMain.Instance.AnyForm.FormExist(931))
          {
            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000030, 1));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000031, 1));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000032, 1));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000036, 1));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000037, 1));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000038, 1));
            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000039, 1));
            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000040, 1));
            Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000041, 1));
            Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000022, 1));
            Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000023, 1));
            Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(931000024, 1));
          }
          break;
        case 2:
          if (WinSkattMain.Instance.AnyForm.FormExist(933))
          {
            Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000030, 1));
            Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000031, 1));
            Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000032, 1));
            Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000036, 1));
            Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000037, 1));
            Text6.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000038, 1));
            Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000039, 1));
            Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000040, 1));
            Text9.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000041, 1));
            Text10.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000022, 1));
            Text11.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000023, 1));
            Text12.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(933000024, 1));

            // Each NE label is parsed as a long and shown one higher, for example "5" becomes 6.
            // long.Parse throws if a label's text is not a plain integer. Every Initialize call
            // with type 2 on an existing form adds one again, so a second call turns 6 into 7.
            NE1.Text = FormatString.LongToString(long.Parse(NE1.Text) + 1);
            NE2.Text = FormatString.LongToString(long.Parse(NE2.Text) + 1);
            NE3.Text = FormatString.LongToString(long.Parse(NE3.Text) + 1);
            NE4.Text = FormatString.LongToString(long.Parse(NE4.Text) + 1);
            NE5.Text = FormatString.LongToString(long.Parse(NE5.Text) + 1);
            NE6.Text = FormatString.LongToString(long.Parse(NE6.Text) + 1);
            NE7.Text = FormatString.LongToString(long.Parse(NE7.Text) + 1);
            NE8.Text = FormatString.LongToString(long.Parse(NE8.Text) + 1);
            NE9.Text = FormatString.LongToString(long.Parse(NE9.Text) + 1);
          }
          break;
      }
      // Recording after the switch means the texts hold the values just read from the form, which
      // are the values Cancel restores.
      if (AddDefaultValues)
      {
        added.Add(Text1.Text);
        added.Add(Text2.Text);
        added.Add(Text3.Text);
        added.Add(Text4.Text);
        added.Add(Text5.Text);
        added.Add(Text6.Text);
        added.Add(Text7.Text);
        added.Add(Text8.Text);
        added.Add(Text9.Text);
        added.Add(Text10.Text);
        added.Add(Text11.Text);
        added.Add(Text12.Text);
        AddDefaultValues = false;
      }
      Text1.Focus();
    }

    /// <summary>
    /// Converts each box text with FormatString.StringToDouble and stores it in the matching field
    /// of form 931 or 933. All twelve fields are written on every call, not only the one that
    /// changed. Nothing is written if the form does not exist or the type is not 1 or 2.
    /// </summary>
    public void ProcessDialog(int typeOfBerakning)
    {
      switch (typeOfBerakning)
      {
        case 1:
      if (WinSkattMain.Instance.AnyForm.FormExist(931))
      {
      WinSkattMain.Instance.AnyForm.SetField(931000030, FormatString.StringToDouble(Text1.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000031, FormatString.StringToDouble(Text2.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000032, FormatString.StringToDouble(Text3.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000036, FormatString.StringToDouble(Text4.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000037, FormatString.StringToDouble(Text5.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000038, FormatString.StringToDouble(Text6.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000039, FormatString.StringToDouble(Text7.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000040, FormatString.StringToDouble(Text8.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000041, FormatString.StringToDouble(Text9.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000022, FormatString.StringToDouble(Text10.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000023, FormatString.StringToDouble(Text11.Text));
      WinSkattMain.Instance.AnyForm.SetField(931000024, FormatString.StringToDouble(Text12.Text));
      }
      break;
        case 2:
      if (WinSkattMain.Instance.AnyForm.FormExist(933))
      {
      WinSkattMain.Instance.AnyForm.SetField(933000030, FormatString.StringToDouble(Text1.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000031, FormatString.StringToDouble(Text2.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000032, FormatString.StringToDouble(Text3.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000036, FormatString.StringToDouble(Text4.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000037, FormatString.StringToDouble(Text5.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000038, FormatString.StringToDouble(Text6.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000039, FormatString.StringToDouble(Text7.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000040, FormatString.StringToDouble(Text8.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000041, FormatString.StringToDouble(Text9.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000022, FormatString.StringToDouble(Text10.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000023, FormatString.StringToDouble(Text11.Text));
      WinSkattMain.Instance.AnyForm.SetField(933000024, FormatString.StringToDouble(Text12.Text));
      }
      break;
      }
    }

    #endregion

    #region private methods
    private void SetupEvents()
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
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text11);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text12);

    }
    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      var textBox = sender as TextBox;
      if (textBox == null)
        return;

      // Return moves focus to the next control. Up and Down use the limited move, backwards and
      // forwards. Setting Handled keeps the box from also processing these keys itself.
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

    private void Button_Click(object sender, RoutedEventArgs e)
    {
      var button = sender as Button;
      if (button == null)
        return;
      // The choice of dialog follows Skatteberakning.Instance.typeOfBerakning, not berakning.
      // Fysiker opens dialog 956 when form 931 exists, and FysikerNY opens dialog 957 when form
      // 933 exists. Any other type does nothing.
      switch (Skatteberakning.Instance.typeOfBerakning)
        {
          case Skatteberakning.TypeOfBerakning.Fysiker:
            if(WinSkattMain.Instance.AnyForm.FormExist(931))
              WinSkattMain.Instance.ShowDialog(956, 1);
            break;
          case Skatteberakning.TypeOfBerakning.FysikerNY:
            if (WinSkattMain.Instance.AnyForm.FormExist(933))
              WinSkattMain.Instance.ShowDialog(957, 1);
            break;
        }

    }
    #endregion
    private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      if(textBox == null)
        return;
      // The value is stored as a number, so LostFocus compares parsed values rather than raw text.
      oldValues[textBox] = FormatString.StringToDouble(textBox.Text);
    }
    private void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      var textBox = sender as TextBox;
      if (textBox == null)
        return;
      // The form is rewritten and summed when no focus value was recorded for this box, or when
      // the parsed number differs. For example, an old value of 1000 and a new text of 1500 write
      // all twelve fields and call SumCurrentBerakning(false), while retyping 1000 writes nothing.
      if (!oldValues.TryGetValue(textBox, out double old) || old != FormatString.StringToDouble(textBox.Text))
      {
        ProcessDialog(berakning);
        Skatteberakning.Instance.SumCurrentBerakning(false);        
      }
    }
    private void Avbryt(object sender, RoutedEventArgs e)
    {
      // Cancel must be set before Close, because WindowClosed reads it to decide whether to
      // restore the recorded texts.
      Cancel = true;
      this.Close();
    }
    private void Ok(object sender, RoutedEventArgs e)
    {
      Cancel = false;
      this.Close();
    }
  }
}
