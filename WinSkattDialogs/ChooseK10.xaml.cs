using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for ChooseK10.xaml
    /// </summary>
	/// Denna dialog startas inte på knapptrykning när man startar K10 från någon annan blankett. MultNo nollställs dock så att man får ett nytt formulär i K10. 
	/// Denna dialog används till att välja vilken K10 som ska vara kopplad till K10A, K10B, K10C, K10D, K12.
    public partial class ChooseK10: Window
    {
		/// Här finns vald multNo efter avslut från dialogen.
		public static Int64 mMultNo = 1;
		
		/// Lista med de tillgängliga multNo i K10.
		private static List<Int64> multList = new List<Int64>();

		/// Return value. False for all but 'Cancel'.
		public static Boolean Cancel = false;

		/// <summary>
		/// Every member that callers use is static, so Open, GetMultNo and Cancel work without a
		/// kept instance.
		/// </summary>
		public ChooseK10()
		{
			InitializeComponent();
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}
		
		/// Set cBox to SelectedIndex = 0 after opening the chooseDialog for K10.
		
        /// Call static Open method to open modal dialog, return value from modal dialog is stored in static variable
        /// dialogFinished. By having dialog have only static members dialog can be called without instance of dialog.
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			//Add dialog to dialog-initialize-list.
			DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// The dialog is owned by the most recently opened window of the main window, or by the
			// main window itself when it owns none. This keeps it in front of whatever is showing.
			if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
			{
				this.Owner = WinSkattMain.Instance.MainWindow;
			}
			else
			{
				this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[(WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1)];
			}
		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// Remove this window from zoom-list when it closes.
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		public static void Open()
		{
			ChooseK10 dialog = new ChooseK10();

			//Töm multList
			multList.Clear();

			//Initialisera dialogen
			dialog.Initialize();
			
			// When no copies exist, nothing is selected, and OK leaves mMultNo unchanged.
			if (dialog.cBox.Items.Count > 0)
			{
				dialog.cBox.SelectedIndex = 0;
			}

			dialog.ShowDialog();

			dialog = null;
		}

		private void Initialize()
		{
			//Gå igenom alla multNo i K10
			for (Int64 multNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(205); multNo != 0; multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(205, multNo))
			{
				//Lägg till K10-nr. och MultNo
				cBox.Items.Add(WinSkattMain.Instance.AnyForm.GetXField(205000005, multNo));
				multList.Add(multNo);
			}
		}
		
        /// <summary>
        /// Avbryt button's OnClick event, the only event.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
			Cancel = true;
            this.Close();
        }

        /// <summary>
        /// OK button's OnClick event, the only event.
        /// </summary>
        private void Ok(object sender, RoutedEventArgs e)
        {
			if (cBox.SelectedItem != null)
			{
				//Var mMultNo finns efter avslut
				mMultNo = multList[cBox.SelectedIndex];
			}
			
			// mMultNo is not reset between openings. After Cancel, or OK with no selection,
			// GetMultNo returns the previous choice, or 1 the first time.
			Cancel = false;
            this.Close();
        }
		
		public static Int64 GetMultNo()
		{
			return mMultNo;
		}
    }
}
