/*
 * A modal search dialog for three text terms whose values are kept in static fields shared with
 * the caller. Open builds the dialog, fills the boxes from the last stored values, sets Cancel to
 * true and blocks until the window closes. Ok stores the texts, counts the non-empty ones and
 * clears Cancel. Avbryt empties every field. The caller reads the fields after Open returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreWarningManager;
using CoreSharedResources.Dialogs;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for SokKommunSkatt.xaml
    /// </summary>
    public partial class SokKommunSkatt : Window
    {
        /// <summary>
        /// These are statics, so results outlive the dialog instance and prefill the next opening.
        /// </summary>
        public static Boolean Cancel = false;
		public static String Kommun = "";
		public static String Forsamling = "";
		public static String LKFkod = "";
		public static int AntalTermer = 0;

		public SokKommunSkatt()
		{
			InitializeComponent();
			DialogZoomManager.Instance.Initialize(this);
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// The dialog is owned by the main window's most recently owned window, so it stacks
			// above any dialog already open.
			if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
			{ Owner = WinSkattMain.Instance.MainWindow; }
			else
			{ Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1]; }
		}

		private void WindowClosed(object sender, EventArgs e)
		{
			// This undoes the zoom setup done in the constructor.
			DialogZoomManager.Instance.Deinitialize(this);
		}


        public static void Open()
        {
            SokKommunSkatt dialog = new SokKommunSkatt();

            dialog.Initialize();
            // Cancel starts true, so closing by the window frame counts as cancelling. Only Ok
            // clears it.
            Cancel = true;
            dialog.ShowDialog();

            dialog = null;
        }

		private void Initialize() 
		{
			SokKommun.Focus();
			SokKommun.Text = Kommun;
			SokForsamling.Text = Forsamling;
			SokLKFkod.Text = LKFkod;
			// AntalTermer counts filled-in terms for this opening only, so it is reset before the user
			// enters anything.
			AntalTermer = 0;
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox senderTextBox = sender as TextBox;
			if (null == senderTextBox)
				return;

			switch (e.Key)
			{
				case Key.Return:

					// Return moves focus onward instead of confirming the dialog.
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
				// Right is not marked handled, so the text box keeps its normal caret movement.
				case Key.Right:

					break;
			}
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			Kommun = SokKommun.Text;
			Forsamling = SokForsamling.Text;
			LKFkod = SokLKFkod.Text;

			// Each non-empty term adds one, so AntalTermer ends in the range 0 to 3; for example a
			// municipality and an area code give 2.
			if (Kommun.Length != 0)
			{
				AntalTermer = AntalTermer+1;
			}
			if (Forsamling.Length != 0)
			{
				AntalTermer = AntalTermer + 1;
			}
			if (LKFkod.Length != 0)
			{
				AntalTermer = AntalTermer + 1;
			}

			Cancel = false;
			this.Close();
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
			// Clearing everything here means the next Open starts with empty boxes.
			AntalTermer = 0;
			Kommun = "";
			Forsamling = "";
			LKFkod = "";
			Cancel = true;
			this.Close();
		}
	}
}
