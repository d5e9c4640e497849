/*
 * Dialog for four yes/no flags and one amount on a form, where the caller passes the field ids and
 * the form instance number to Open. PreProcessDialog keeps those ids in instance fields, sets each
 * box from IsXSet and fills Text1 from the stored amount. Box1, Box2 and Box3 act as a group in
 * which checking one clears the other two, while Box4 stands alone. Ok writes 1 or 0 into the flag
 * fields and the amount back through PostProcessDialog, and Avbryt closes without writing. The
 * outcome is left in the static Cancel.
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
  public partial class SmahusTomt : Window
  {
    #region public properties
    /// <summary>
    /// Static: false after Ok, true after Avbryt, and unchanged when the window closes another way.
    /// </summary>
    public static bool Cancel;
    #endregion

    #region private properties
    /// <summary>
    /// Field ids of the three grouped flags, the standalone flag and its two companion fields, and
    /// the amount, plus the form instance number, all copied from Open's arguments.
    /// </summary>
    long helAvg;
    long halvAvg;
    long tomt;
    long perm;
    long perm2;
    long perm3;
    long fleraVarde;
    long multNo;
    #endregion

    #region constructor/destructor
    public SmahusTomt()
    {
      InitializeComponent();
      DialogZoomManager.Instance.Initialize( this );
    }

    private void WindowLoaded( object sender, RoutedEventArgs e )
    {
      DialogInitializeManager.Add( this );
    }

    private void WindowInitialized( object sender, EventArgs e )
    {
      if ( WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0 )
        Owner = WinSkattMain.Instance.MainWindow;
      else
        Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[ WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1 ];
    }

    /// <summary>
    /// Releases the events hooked on Text1 in SetupEvents.
    /// </summary>
    private void WindowClosed( object sender, EventArgs e )
    {
      WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents( Text1 );
      DialogZoomManager.Instance.Deinitialize( this );
    }

    /// <summary>
    /// The arguments are stored unchanged, and ShowDialog blocks until the window closes.
    /// </summary>
    public static void Open( long dhelAvg, long dhalvAvg, long dtomt, long dperm, long dperm2, long dperm3, long dfleraVarde, long dmultNo )
    {
      SmahusTomt fastighetMarkdel = new SmahusTomt();
      fastighetMarkdel.Initialize( dhelAvg, dhalvAvg, dtomt, dperm, dperm2, dperm3, dfleraVarde, dmultNo );
      fastighetMarkdel.ShowDialog();
      fastighetMarkdel = null;
    }

    private void Initialize( long dhelAvg, long dhalvAvg, long dtomt, long dperm, long dperm2, long dperm3, long dfleraVarde, long dmultNo )
    {
      SetupEvents();
      PreProcessDialog( dhelAvg, dhalvAvg, dtomt, dperm, dperm2, dperm3, dfleraVarde, dmultNo );
    }

    private void SetupEvents()
    {
      WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents( Text1 );
    }
    #endregion

    #region private methods

    private void PreProcessDialog( long dhelAvg, long dhalvAvg, long dtomt, long dperm, long dperm2, long dperm3, long dfleraVarde, long dmultNo )
    {
      helAvg = dhelAvg;
      halvAvg = dhalvAvg;
      tomt = dtomt;
      perm = dperm;
      perm2 = dperm2;
      perm3 = dperm3;
      fleraVarde = dfleraVarde;
      multNo = dmultNo;

      // Boxes are set independently, so if more than one grouped flag is already stored, more than
      // one of Box1 to Box3 starts checked.
      if ( WinSkattMain.Instance.AnyForm.IsXSet( helAvg, multNo ) )
        Box1.IsChecked = true;
      else
        Box1.IsChecked = false;

      if ( WinSkattMain.Instance.AnyForm.IsXSet( halvAvg, multNo ) )
        Box2.IsChecked = true;
      else
        Box2.IsChecked = false;

      if ( WinSkattMain.Instance.AnyForm.IsXSet( tomt, multNo ) )
        Box3.IsChecked = true;
      else
        Box3.IsChecked = false;

      if ( WinSkattMain.Instance.AnyForm.IsXSet( perm, multNo ) )
        Box4.IsChecked = true;
      else
        Box4.IsChecked = false;

      Text1.Text = WinSkattForm.FormatInput( WinSkattMain.Instance.AnyForm.GetField( fleraVarde, multNo, null ) );
    }

    /// <summary>
    /// Only checking a box clears the others. Unchecking leaves the group with none checked, which
    /// PostProcessDialog stores as all three set to 0.
    /// </summary>
    private void ProcessDialog( object sender, RoutedEventArgs e )
    {
      CheckBox checkBox = sender as CheckBox;

      if ( checkBox == null )
        return;

      if ( checkBox == Box1 )
      {
        if ( (bool)Box1.IsChecked )
        {
          Box2.IsChecked = false;
          Box3.IsChecked = false;
        }
      }

      if ( checkBox == Box2 )
      {
        if ( (bool)Box2.IsChecked )
        {
          Box1.IsChecked = false;
          Box3.IsChecked = false;
        }
      }

      if ( checkBox == Box3 )
      {
        if ( (bool)Box3.IsChecked )
        {
          Box2.IsChecked = false;
          Box1.IsChecked = false;
        }
      }
    }

    /// <summary>
    /// Each grouped block also zeroes the other two flags, so later blocks win: with Box1 and Box2
    /// both checked, helAvg ends at 0 and halvAvg at 1. A checked Box4 sets perm to 1 and perm2 and
    /// perm3 to 0, while an unchecked Box4 writes only perm and leaves perm2 and perm3 as stored.
    /// </summary>
    private void PostProcessDialog()
    {
      if ( (bool)Box1.IsChecked )
      {
        WinSkattMain.Instance.AnyForm.SetField( helAvg, 1, multNo );
        WinSkattMain.Instance.AnyForm.SetField( halvAvg, 0, multNo );
        WinSkattMain.Instance.AnyForm.SetField( tomt, 0, multNo );
      }
      else
      {
        WinSkattMain.Instance.AnyForm.SetField( helAvg, 0, multNo );
      }

      if ( (bool)Box2.IsChecked )
      {
        WinSkattMain.Instance.AnyForm.SetField( helAvg, 0, multNo );
        WinSkattMain.Instance.AnyForm.SetField( halvAvg, 1, multNo );
        WinSkattMain.Instance.AnyForm.SetField( tomt, 0, multNo );
      }
      else
      {
        WinSkattMain.Instance.AnyForm.SetField( halvAvg, 0, multNo );
      }

      if ( (bool)Box3.IsChecked )
      {
        WinSkattMain.Instance.AnyForm.SetField( helAvg, 0, multNo );
        WinSkattMain.Instance.AnyForm.SetField( halvAvg, 0, multNo );
        WinSkattMain.Instance.AnyForm.SetField( tomt, 1, multNo );
      }
      else
      {
        WinSkattMain.Instance.AnyForm.SetField( tomt, 0, multNo );
      }

      if ( (bool)Box4.IsChecked )
      {
        WinSkattMain.Instance.AnyForm.SetField( perm, 1, multNo );
        WinSkattMain.Instance.AnyForm.SetField( perm2, 0, multNo );
        WinSkattMain.Instance.AnyForm.SetField( perm3, 0, multNo );
      }
      else
      {
        WinSkattMain.Instance.AnyForm.SetField( perm, 0, multNo );
      }

      // The amount is always written, whatever the boxes hold.
      WinSkattMain.Instance.AnyForm.SetField( fleraVarde, Text1.Text.StringToDouble(), multNo );
    }

    /// <summary>
    /// Return and Down move focus forward and Up moves it back, each marked handled. Other keys,
    /// Right included, keep their default behaviour.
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
    /// Writes the fields before closing. Avbryt skips this step, so the form keeps its stored
    /// values.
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

    #endregion
  }
}
