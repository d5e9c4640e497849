/*
 * Dialog that shows and edits one set of form fields for a calendar year chosen by KalenderAr, on
 * the form instance picked by Mult. Open sets the static year and instance, then Initialize hooks
 * the eight text boxes, and PreProcessDialog loads the stored values and runs Sum. Every field
 * change runs Sum again, which rebuilds Text33, Text34, Text35 and possibly Text38 from the
 * entered values. Ok writes the boxes back through PostProcessDialog before closing, while Avbryt
 * closes without writing. Both leave the outcome in the static Cancel for the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreDataBase;
using CoreUtilities;
using CoreConversionManager;
using CoreFormModel;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
  public partial class SELVATO47ALoneunderlag : Window
  {
    #region public properties
    /// <summary>
    /// Static, so it outlives the window and callers read it after Open returns. Ok sets it false
    /// and Avbryt sets it true; closing the window any other way leaves the earlier value.
    /// </summary>
    public static bool Cancel;
    /// <summary>
    /// Only 2011 and 2012 select field ids and formulas. Any other year leaves the boxes empty, and
    /// Ok then writes nothing back.
    /// </summary>
    public static int KalenderAr;
    /// <summary>
    /// Form instance number passed to every GetField and SetField call.
    /// </summary>
    public static long Mult;
    #endregion

    #region constructor/destructor
    public SELVATO47ALoneunderlag()
    {
      InitializeComponent();
      DialogZoomManager.Instance.Initialize( this );
    }

    private void WindowLoaded( object sender, RoutedEventArgs e )
    {
      DialogInitializeManager.Add( this );
    }

    /// <summary>
    /// The dialog is owned by the main window's most recently owned window, or by the main window
    /// itself when it owns none, so nested dialogs stack on the latest one.
    /// </summary>
    private void WindowInitialized( object sender, EventArgs e )
    {
      if ( WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0 )
        Owner = WinSkattMain.Instance.MainWindow;
      else
        Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[ WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1 ];
    }

    /// <summary>
    /// Undoes the per-box hookups made in SetupEvents; keep both lists of boxes in step.
    /// </summary>
    private void WindowClosed( object sender, EventArgs e )
    {
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text31 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text32 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text33 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text34 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text35 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text36 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text37 );
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text38 );
      DialogZoomManager.Instance.Deinitialize( this );
    }

    /// <summary>
    /// KalenderAr and Mult must be set before Initialize, because PreProcessDialog and Sum read
    /// them. ShowDialog blocks until the window closes.
    /// </summary>
    public static void Open( int kalenderAr )
    {
      SELVATO47ALoneunderlag selvato47ALoneunderlag = new SELVATO47ALoneunderlag();
      KalenderAr = kalenderAr;

      // When neither source is set, Mult keeps the value from the previous Open call.
      if ( WinSkattMain.Instance.GuideSelvato != null )
        Mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
      else if ( WinSkattMain.Instance.ActiveForetagSELVATO != null )
        Mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

      selvato47ALoneunderlag.Initialize();
      selvato47ALoneunderlag.ShowDialog();
      selvato47ALoneunderlag = null;
    }

    private void Initialize()
    {
      SetupEvents();
      PreProcessDialog();
    }

    private void SetupEvents()
    {
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text31 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text32 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text33 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text34 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text35 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text36 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text37 );
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text38 );
    }
    #endregion

    #region private methods
    /// <summary>
    /// Shows an empty box when the stored value's text is "0", otherwise the value with thousand
    /// separators; the field is read twice.
    /// </summary>
    private void setField( TextBox tb, long field )
    {
      tb.Text = WinSkattMain.Instance.AnyForm.GetField( field, Mult, null ).ToString() == "0" ? "" : WinSkattMain.Instance.AnyForm.GetField( field, Mult, null ).ToString().ThousandSeparator();
    }

    private void setFieldValue( TextBox tb, double value )
    {
      tb.Text = value == 0.0 ? "" : value.ToString().ThousandSeparator();
    }

    private void setField( TextBox tb, TextBox tb2 )
    {
      tb.Text = tb2.Text;
    }

    /// <summary>
    /// An empty box is written as "0".
    /// </summary>
    private void setField( long field, TextBox tb )
    {
      WinSkattMain.Instance.AnyForm.SetField( field, tb.Text == "" ? "0" : tb.Text, Mult );
    }

    /// <summary>
    /// TryParse leaves value at 0 when the text does not parse, so empty and unparsable text both
    /// give 0.
    /// </summary>
    private double getField( TextBox tb )
    {
      double value = 0;
      double.TryParse( tb.Text, out value );
      return ( tb.Text == "" ) ? 0 : value;
    }

    private double getField( TextBlock tb )
    {
      double value = 0;
      double.TryParse( tb.Text, out value );
      return ( tb.Text == "" ) ? 0 : value;
    }

    /// <summary>
    /// Fields 31 to 38 load into the boxes with the matching number, except Text34, which loads the
    /// id ending in 142 rather than 134.
    /// </summary>
    private void PreProcessDialog()
    {
      this.Title = "Aktieägarens lönebaserade utrymme för andelar förvärvade under " + KalenderAr;

      tbRub1.Text = "För andelar förvärvade under " + KalenderAr;
      textBlock1.Text = "under " + KalenderAr + ", i förhållande till moderföretagets ägda andel";

      tbRub3.Text = "Företagets lönebaserade utrymme avseende den tid under " + KalenderAr + " andelarna ägts:";
      textBlock2.Text = "andelar anskaffade  " + KalenderAr + " ";

      tbRub5.Text = "Aktieägarens lönebaserade utrymme för andelar förvärvade under " + KalenderAr + ":";

      if ( KalenderAr == 2011 )
      {
        setField( Text31, 774090131 );
        setField( Text32, 774090132 );
        setField( Text33, 774090133 );

        setField( Text35, 774090135 );
        setField( Text36, 774090136 );
        setField( Text37, 774090137 );
        setField( Text38, 774090138 );
        setField( Text34, 774090142 );
      }
      else if ( KalenderAr == 2012 )
      {
        setField( Text31, 774095131 );
        setField( Text32, 774095132 );
        setField( Text33, 774095133 );

        setField( Text35, 774095135 );
        setField( Text36, 774095136 );
        setField( Text37, 774095137 );
        setField( Text38, 774095138 );
        setField( Text34, 774095142 );
      }

      // Overwrites the loaded Text33, Text34 and Text35, and Text38 when Text37 is not 0, with
      // values recomputed from the inputs.
      Sum();
    }

    /// <summary>
    /// Besides one field per box, Text33 is also written to the ids ending in 140 and 141, and
    /// Text34 goes to the id ending in 142.
    /// </summary>
    private void PostProcessDialog()
    {
      if ( KalenderAr == 2011 )
      {
        WinSkattMain.Instance.AnyForm.SetField( 774090131, Text31.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090132, Text32.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090133, Text33.Text.StringToDouble(), Mult );

        WinSkattMain.Instance.AnyForm.SetField( 774090135, Text35.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090136, Text36.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090137, Text37.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090138, Text38.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090140, Text33.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090141, Text33.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774090142, Text34.Text.StringToDouble(), Mult );
      }
      else if ( KalenderAr == 2012 )
      {
        WinSkattMain.Instance.AnyForm.SetField( 774095131, Text31.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095132, Text32.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095133, Text33.Text.StringToDouble(), Mult );

        WinSkattMain.Instance.AnyForm.SetField( 774095135, Text35.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095136, Text36.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095137, Text37.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095138, Text38.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095140, Text33.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095141, Text33.Text.StringToDouble(), Mult );
        WinSkattMain.Instance.AnyForm.SetField( 774095142, Text34.Text.StringToDouble(), Mult );
      }
    }

    /// <summary>
    /// Text33 is the sum of Text31 and Text32. Text34 is 25 percent of that sum plus 25 percent of
    /// CTMath.PosValue of the sum minus a fixed amount, rounded to whole units, and Text35 copies
    /// Text34. Example: entries of 1000000 and 500000 give Text33 1500000 and a first term of
    /// 375000.
    /// </summary>
    private void Sum()
    {
      if ( KalenderAr == 2011 )
      {
        setFieldValue( Text33, getField( Text31 ) + getField( Text32 ) );

        double sats1 = 25, sats2 = 25;
        Value_5.Text = Text33.Text;
        Value_6.Text = Text33.Text;
        Value_7.Text = "3126000";

        double s = CTMath.RoundDecimals( 0, getField( Value_5 ) * ( sats1 / 100 ) + sats2 / 100 * CTMath.PosValue( getField( Value_6 ) - getField( Value_7 ) ) );
        Text34.Text = s == 0 ? "" : s.ToString().ThousandSeparator();
        setField( Text35, Text34 );

        // Guards against dividing by zero; when Text37 is 0, Text38 keeps whatever it held.
        // Example: Text35 375000, Text36 3 and Text37 4 give 281250.
        if ( getField( Text37 ) != 0 )
        {
          s = CTMath.RoundDecimals( 0, getField( Text35 ) * ( getField( Text36 ) / getField( Text37 ) ) );
          Text38.Text = s == 0 ? "" : s.ToString();
        }
      }

      if ( KalenderAr == 2012 )
      {
        setFieldValue( Text33, getField( Text31 ) + getField( Text32 ) );

        double sats1 = 25, sats2 = 25;
        Value_5.Text = Text33.Text;
        Value_6.Text = Text33.Text;
        Value_7.Text = "3276000";

        double s = CTMath.RoundDecimals( 0, getField( Value_5 ) * ( sats1 / 100 ) + sats2 / 100 * CTMath.PosValue( getField( Value_6 ) - getField( Value_7 ) ) );
        Text34.Text = s == 0 ? "" : s.ToString().ThousandSeparator();
        setField( Text35, Text34 );

        if ( getField( Text37 ) != 0 )
        {
          s = CTMath.RoundDecimals( 0, getField( Text35 ) * ( getField( Text36 ) / getField( Text37 ) ) );
          Text38.Text = s == 0 ? "" : s.ToString();
        }
      }
    }

    /// <summary>
    /// Ignores which box changed and recomputes every derived value.
    /// </summary>
    private void ProcessField( TextBox textBox )
    {
      Sum();
    }

    /// <summary>
    /// After recalculation, puts the caret at the start of a non-empty box. A
    /// NullReferenceException from Select marks the event handled instead of propagating.
    /// </summary>
    private void ProcessDialog( object sender, RoutedEventArgs e )
    {
      TextBox textBox = sender as TextBox;
      
      if ( textBox == null )
        return;

      ProcessField( textBox );

      if ( textBox.Text != "" )
      {
        try
        {
          textBox.Select( 0, 0 );
        }
        catch ( System.NullReferenceException )
        {
          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Return and Down move focus forward and Up moves it back, each marked handled so the box does
    /// not also act on the key. Right and all other keys keep their default handling.
    /// </summary>
    private void TextBox_KeyDown( object sender, KeyEventArgs e )
    {
      TextBox textBox = sender as TextBox;

      if ( textBox == null )
        return;

      switch ( e.Key )
      {
        case Key.Return:
          GeneralDialogFunctions.FocusNextCtrl( LayoutRoot.Children );
          e.Handled = true;
          break;
        case Key.Up:
          GeneralDialogFunctions.FocusNextCtrl_Limited( LayoutRoot.Children, FocusNavigationDirection.Previous );
          e.Handled = true;
          break;
        case Key.Down:
          GeneralDialogFunctions.FocusNextCtrl_Limited( LayoutRoot.Children );
          e.Handled = true;
          break;
        case Key.Right:
          break;
      }
    }
    #endregion

    #region Event handlers

    /// <summary>
    /// Values are written before Cancel is cleared and the window closes.
    /// </summary>
    private void Ok( object sender, RoutedEventArgs e )
    {
      PostProcessDialog();
      Cancel = false;
      this.Close();
    }

    private void Avbryt( object sender, RoutedEventArgs e )
    {
      Cancel = true;
      this.Close();
    }

    /// <summary>
    /// Opens another dialog for the same year, and this dialog stays open behind it.
    /// </summary>
    private void ShowSimulering( object sender, RoutedEventArgs e )
    {
      SELVATO48Simulering.Open( KalenderAr );
    }

    #endregion
  }
}
