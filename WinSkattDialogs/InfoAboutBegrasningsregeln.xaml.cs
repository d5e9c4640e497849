//
// InfoAboutBegrasningsregeln.xaml.cs
//

using System;
using System.Windows;
using WinSkattMainClass;
using static WinSkattDialogs.GeneralDialogFunctions;

namespace WinSkattDialogs
{
	public partial class InfoAboutBegrasningsregeln : Window
	{
		/// <summary>
		/// Zoom registered here is deregistered in WindowClosed.
		/// </summary>
		public InfoAboutBegrasningsregeln()
		{
			InitializeComponent();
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
				// window, so this note appears above the dialog that opened it.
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

		/// <summary>
		/// Open and display this dialog
		/// </summary>
		public static void Open()
		{
			// The note only informs. Nothing is returned, and the caller resumes after ShowDialog
			// once OK or the window frame closes it.
			InfoAboutBegrasningsregeln dialog = new InfoAboutBegrasningsregeln();
			dialog.ShowDialog();
			dialog = null;
		}

		private void Ok(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
