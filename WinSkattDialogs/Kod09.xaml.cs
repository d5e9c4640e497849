//
// Kod09.xaml.cs
//
// This is the main class for Kod09.
//

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinSkattMainClass;
using CoreCommonTypes;
using static WinSkattDialogs.GeneralDialogFunctions;
using CommonWinSkattFunctions;
using CoreFormModel;

namespace WinSkattDialogs
{
	/// <summary>
	/// Interaction logic for Kod09.xaml
	/// </summary>

	public partial class Kod09 : Window
	{
		/// <summary>
		/// user press cancel
		/// </summary>
		public static bool Cancel = false;

		/// <summary>
		/// The zoom registration made here is undone by DialogZoomManager.Instance.Deinitialize in
		/// WindowClosed, so the two calls stay paired for each dialog instance.
		/// </summary>
		public Kod09()
		{
			InitializeComponent();
			DialogZoomManager.Instance.Initialize(this);
		}

		/// <summary>
		/// static flowchart to Initialize the window (Is not the same as Loaded)
		/// </summary>
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			// Runs on Loaded, which comes after WindowInitialized has already chosen the owner
			// window.
			DialogInitializeManager.Add(this);
		}

		/// <summary>
		/// static flowchart to Initialize the window (Is not the same as Loaded)
		/// </summary>
		private void WindowInitialized(object sender, EventArgs e)
		{
			//om hela WinSkatt är minimerat sätts ägarskap till WinSkatt huvudfönstret, annars sätts ägarskap till senast öppnade objektet
			if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
			{
				this.Owner = WinSkattMain.Instance.MainWindow;
			}
			else
			{
				// Picks the main window's most recently owned window as owner. With two owned
				// windows open, index 1 (the later one) becomes the owner.
				this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			}
		}

        /// <summary>
        /// static flowchart to Deinitialize the window
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
			// Removes the handlers that SetupEvents attached to the same eight text boxes, so the
			// two lists must be kept in step when a box is added or removed.
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text1);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text2);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text3);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text4);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text5);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text6);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text7);
			WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(Text8);

			DialogZoomManager.Instance.Deinitialize(this);
        }

		/// <summary>
		/// Open and display this dialog
		/// </summary>
        public static void Open()
        {
            // Initialize runs before ShowDialog because ShowDialog blocks until the window closes;
            // the boxes must be filled first.
            Kod09 dialog = new Kod09();
            dialog.Initialize();
            dialog.ShowDialog();
            dialog = null;
        }

        /// <summary>
        /// Events are attached before the text boxes are filled from the form.
        /// </summary>
        private void Initialize()
        {
            SetupEvents();
            PreProcessDialog();
        }

        /// <summary>
        /// SetupEvents
        /// </summary>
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
        }

        private void PreProcessDialog()
        {
			// Loads fields 102000709 to 102000716 into the boxes. The box numbers don't follow the
			// field order: Text6 holds 102000713 and Text5 holds 102000714.
			Text1.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000709L, (FormModel)null));
			Text2.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000710L, (FormModel)null));
			Text3.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000711L, (FormModel)null));
			Text4.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000712L, (FormModel)null));

			// Text6 is read with GetXField and shown as is, without FormatInput, unlike the seven
			// numeric boxes.
			Text6.Text = WinSkattMain.Instance.ActiveForm.GetXField(102000713L, (FormModel)null);
			Text5.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000714L, (FormModel)null));
			Text7.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000715L, (FormModel)null));
			Text8.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.ActiveForm.GetField(102000716L, (FormModel)null));
        }

        /// <summary>
        /// PostProcess
        /// </summary>
        private void PostProcessDialog()
        {
			// Writes back through the same field-to-box mapping as PreProcessDialog. Each numeric
			// box is parsed with StringToDouble.
			WinSkattMain.Instance.ActiveForm.SetField(102000709L, FormatString.StringToDouble(Text1.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000710L, FormatString.StringToDouble(Text2.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000711L, FormatString.StringToDouble(Text3.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000712L, FormatString.StringToDouble(Text4.Text));

			// Text6 is stored as its raw string, not parsed to a number.
			WinSkattMain.Instance.ActiveForm.SetField(102000713L, Text6.Text);
			WinSkattMain.Instance.ActiveForm.SetField(102000714L, FormatString.StringToDouble(Text5.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000715L, FormatString.StringToDouble(Text7.Text));
			WinSkattMain.Instance.ActiveForm.SetField(102000716L, FormatString.StringToDouble(Text8.Text));

			// Adds the numeric boxes, subtracts Text4 and leaves out Text6, then passes the total
			// to CTMath.PosValue. Example: Text1 100, Text2 50, Text3 20, Text4 30, Text5 10 and
			// the rest 0 gives 150 before PosValue.
			double Sum = CTMath.PosValue(
					FormatString.StringToDouble(Text1.Text) +
					FormatString.StringToDouble(Text2.Text) +
					FormatString.StringToDouble(Text3.Text) -
					FormatString.StringToDouble(Text4.Text) +
					FormatString.StringToDouble(Text5.Text) +
					FormatString.StringToDouble(Text7.Text) +
					FormatString.StringToDouble(Text8.Text));

			// The same sum goes to 102000717 and to 102000017, both with the extra argument 1.
			WinSkattMain.Instance.ActiveForm.SetField(102000717L, Sum, 1);
			WinSkattMain.Instance.ActiveForm.SetField(102000017L, Sum, 1);
        }

        /// <summary>
        /// TextBox_KeyDown
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses from any sender that isn't a TextBox are ignored.
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;

            switch (e.Key)
            {
                // Enter and Down both move focus forward, and Up moves it back. Setting e.Handled
                // stops the text box from also processing the key.
                case Key.Enter: GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children); e.Handled = true; break;
                case Key.Up: GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous); e.Handled = true; break;
                case Key.Down: GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children); e.Handled = true; break;
            }

        }

        private void Ok(object sender, RoutedEventArgs e)
        {
			// Field values are written to the active form only on this path, before the window
			// closes.
			PostProcessDialog();
			// Cancel is static and shared by every Kod09 instance, so it is reset here. Otherwise
			// a value left by an earlier Avbryt would persist.
			Cancel = false;
            Close();
        }

        private void Avbryt(object sender, RoutedEventArgs e)
        {
			// Closes without PostProcessDialog, so the active form's fields stay as they were
			// before the dialog opened.
			Cancel = true;
            Close();
        }
	}
}
