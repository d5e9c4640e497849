/*
 * A modal WPF dialog that shows four amounts computed from fields of one tax form: the 910 form
 * when nextYear is true, otherwise the 900 (INK1) form. Open constructs it, attaches the shared
 * textbox events, fills the boxes and then blocks in ShowDialog. When the window closes, it
 * detaches those events and the zoom registration made in the constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using CommonWinSkattFunctions;
using CoreCommonTypes;
using WinSkattMainClass;

namespace WinSkattDialogs
{
  public partial class HUSavdrag : Window
  {
    public HUSavdrag()
    {
      InitializeComponent();

      GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
    }

    // Initialization when window is loaded
    private void WindowLoaded(object sender, RoutedEventArgs e)
    {
      // Position window
      GeneralDialogFunctions.DialogInitializeManager.Add(this);
    }

    // Initialization before window is shown
    void WindowInitialized(object sender, EventArgs e)
    {
      // Make sure there are no other other dialogs open (this is to handle situation when browser is opened and a resize is required (in this case we get a owner conflict)
      if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
      {
        Owner = WinSkattMain.Instance.MainWindow;
      }
      else
      {
        // The newest owned window becomes the owner, so this dialog stacks on top of any dialog
        // that is already open rather than competing with it for the main window.
        Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
      }
    }

    private void WindowClosed(object sender, EventArgs e)
    {
      // Delete textbox events so these methods do not play a part anymore
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);

      // Pairs with the Initialize call in the constructor, so the zoom manager stops tracking the
      // dialog once it is closed.
      GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
    }

    // Open
    public static void Open(bool nextYear)
    {
      HUSavdrag dialog = new HUSavdrag();

      // This must run before ShowDialog, because ShowDialog blocks until the window closes.
      dialog.Initialize(nextYear);

      dialog.ShowDialog();
      dialog = null;
    }

    private void Initialize(bool nextYear)
    {
      SetupEvents();

      PreProcessDialog(nextYear);
    }

    // Events
    private void SetupEvents()
    {
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text1);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text2);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text3);
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(Text4);
    }

    // Pre process dialog
    private void PreProcessDialog(bool nextYear)
    {
      if (nextYear)
      {
        // NF
        if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
        {
          Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005061, 1), true);
          // The second box holds field 062 minus field 075 of the same form.
          Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(910005062, 1) - WinSkattMain.Instance.AnyForm.GetField(910005075, 1), true);

          // Text3 is computed by parsing the formatted box texts back, so it uses the displayed
          // values; for example, 30000 in Text1 and 10000 in Text2 give 20000.
          Text3.Text = WinSkattForm.FormatInput(FormatString.StringToDouble(Text1.Text) - FormatString.StringToDouble(Text2.Text), true);
          // Twice Text3 is passed with the 100000 limit to CTMath.MinValue.
          Text4.Text = WinSkattForm.FormatInput(CTMath.MinValue(FormatString.StringToDouble(Text3.Text) * 2, 100000), true);
        }
      }
      else
      {
        // INK1
        if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
        {
          // Same steps as the 910 branch but with 900-series field ids; if that form does not
          // exist, all four boxes stay empty.
          Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900005061, 1), true);
          Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(900005062, 1) - WinSkattMain.Instance.AnyForm.GetField(900005075, 1), true);

          Text3.Text = WinSkattForm.FormatInput(FormatString.StringToDouble(Text1.Text) - FormatString.StringToDouble(Text2.Text), true);
          Text4.Text = WinSkattForm.FormatInput(CTMath.MinValue(FormatString.StringToDouble(Text3.Text) * 2, 100000), true);
        }
      }
    }

    #region Handlers
    private void Ok(object sender, RoutedEventArgs e)
    {
      // Closing writes nothing back to the form.
      Close();
    }
    #endregion
  }
}
