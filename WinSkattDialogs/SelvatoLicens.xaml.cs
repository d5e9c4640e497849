using System;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
	public partial class SelvatoLicens : Window
	{
		/// <summary>
		/// OK is true only after Ja. Closing by the window frame leaves it false, which counts as
		/// declining.
		/// </summary>
		public bool OK = false;

		public SelvatoLicens()
		{
			InitializeComponent();
			// Zoom registered here is deregistered in WindowClosed.
			DialogZoomManager.Instance.Initialize(this);
		}

        /// <summary>
        /// static flowchart to Initialize the window (Is not the same as Loaded)
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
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
				// Owner is the main window when nothing else is open, otherwise the last owned
				// window, so the licence question stays on top.
				this.Owner = WinSkattMain.Instance.MainWindow;
			}
			else
			{
				this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			}
        }

        /// <summary>
        /// static flowchart to Deinitialize the window
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
			DialogZoomManager.Instance.Deinitialize(this);
        }

		public void JaClicked(object sender, RoutedEventArgs e)
		{
			// OK is set before Close so the value is in place when the caller reads it.
			OK = true;
			this.Close();
		}

		public void NejClicked(object sender, RoutedEventArgs e)
		{
			OK = false;
			this.Close();
		}
	}
}
