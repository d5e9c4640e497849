/*
 * Shows a modal dialog with the program version, contact details, clickable links and a license
 * file path. Open creates the window, runs Initialize to fill the texts and the Uid of each link
 * block, and then blocks in ShowDialog. The window registers with the zoom manager in its
 * constructor and deregisters when closed. Link clicks read their target back from the Uid of the
 * enclosing TextBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;

using Microsoft.Win32;

using CoreSharedResources.Dialogs;

namespace WinSkattDialogs
{
	/// <summary>
	/// Interaction logic for About.xaml
	/// </summary>
	public partial class About : Window
	{
		public About()
		{
			InitializeComponent();
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}
		
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}
		
		private void WindowInitialized(object sender, EventArgs e)
		{
			// With no owned windows, the main window becomes owner; otherwise the last owned
			// window is used, so the dialog opens above the newest one.
			if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
			{
				Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
			}
			else
			{
				Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			}
		}
		
		private void WindowClosed(object sender, EventArgs e)
		{
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}
		

		public static void Open()
		{
			About about = new About();
			about.Initialize();
			about.ShowDialog();
			about = null;
		}
		
		private void Initialize()
		{
			VERSION.Text = WinSkattMainClass.WinSkattMain.Instance.GetFullProgramVersionString();
			SENDADRESS.Text = "Exempelbolaget AB" + "\n" + "Box 1" + "\n" + "123 45 Exempelby";
			((((SUPPORTNUMBER.Inlines.FirstInline as Hyperlink).Inlines).FirstInline) as Run).Text = "0123-45 67 04";
			// The leading digit is dropped, hyphens and spaces are stripped, and the callto prefix
			// with +46 is added; for example, "08-12 34" gives digits 81234.
			SUPPORTNUMBER.Uid = "callto://+46" + "0123-45 67 04".Substring(1).Replace("-", "").Replace(" ","");
			((((FAX.Inlines.FirstInline as Hyperlink).Inlines).FirstInline) as Run).Text = "0123-45 67 01";
			FAX.Uid = "callto://+46" + "0123-45 67 01".Substring(1).Replace("-", "").Replace(" ","");
			((((MAIL.Inlines.FirstInline as Hyperlink).Inlines).FirstInline) as Run).Text = "support@taxdesk.example";
			MAIL.Uid = "support@taxdesk.example";
			((((SALENUMBER.Inlines.FirstInline as Hyperlink).Inlines).FirstInline) as Run).Text = "0123-45 67 00";
			SALENUMBER.Uid = "callto://+46" + "0123-45 67 00".Substring(1).Replace("-", "").Replace(" ","");
			HOMEPAGE.Uid = "http://www.taxdesk.example";
			((((HOMEPAGE.Inlines.FirstInline as Hyperlink).Inlines).FirstInline) as Run).Text = "www.taxdesk.example";
			LICENSAVTAL.Uid = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + @"\Resources\PDF\Licens.pdf";
		}

		private void Close(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void GoToWebpage(object sender, RoutedEventArgs e)
		{
			Run theRun = sender as Run;
			Hyperlink theHyper = ((theRun.Parent as Hyperlink));
			TextBlock tb = theHyper.Parent as TextBlock;

			// open it in the browser       
			try
			{
				// The target is the Uid set in Initialize, found by walking from the clicked Run
				// to its Hyperlink and then to the TextBlock.
				Process.Start(tb.Uid);
			}
			catch
			{
				// Only failures for targets containing "pdf" show a message; any other failure
				// passes silently.
				if (tb.Uid.Contains("pdf"))
				{
					QuickMessage.Show("Filen existerar inte!", "Fel");
				}
			}
		}
		
		private void SendMail(object sender, RoutedEventArgs e)
		{
			System.Collections.Generic.List<string> to = new System.Collections.Generic.List<string>();
			to.Add("support@taxdesk.example");

			CoreUtilities.MapiMail.Send("Supportfråga på FenraRex 2013.5.107", "", to, null);
		}
		
		private void Run_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			
		}
	}
}
