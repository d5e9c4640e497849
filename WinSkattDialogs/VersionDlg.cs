/*
 * Shows a modal yes/no dialog and reports the choice through a static result. Show resets the
 * result to NeverShown, builds the window, makes it topmost, blocks in ShowDialog, then returns
 * whatever the handlers left. Any close sets Cancel, and the Yes and No buttons overwrite that
 * after closing. The window picks an owner once per open-close cycle, and a checkbox stores an
 * update-check flag in the registry.
 */
namespace WinSkattDialogs
{
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;

	/// <summary>
	/// Interaction logic for VersionDlg.xaml
	/// </summary>
	public partial class VersionDlg : Window, IComponentConnector
	{
		public enum ReturnValue
		{
			Yes,
			No,
			Cancel,
			/// <summary>
			/// Show starts with this value, so it survives only if no close handler runs.
			/// </summary>
			NeverShown
		};

		/// <summary>
		/// Shared by all instances. It is set after owner selection and cleared on close, so
		/// another window initialized while one is open gets no owner.
		/// </summary>
		private static bool HasBeenInitialized = false;

		public bool ignoreBotManager = false;

		private static ReturnValue Return = ReturnValue.NeverShown;

		public VersionDlg()
		{
			this.InitializeComponent();
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			if (this.ignoreBotManager)
			{
				return;
			}

			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, System.EventArgs e)
		{
			if (VersionDlg.HasBeenInitialized)
			{
				return;
			}

			// Any failure while choosing an owner is swallowed, leaving the window unowned.
			try
			{
				if (CoreSharedResources.ApplicationRoot.MainWindow != null)
				{
					// If the main window owns nothing, or its newest owned window is not loaded
					// yet, the main window becomes owner only when it is active. Otherwise the
					// newest owned window is used, so this dialog stacks above it.
					if (CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows.Count == 0 || CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows.Count > 0 && CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows[CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows.Count - 1].IsLoaded == false)
					{
						if (CoreSharedResources.ApplicationRoot.MainWindow.IsActive)
						{
							this.Owner = CoreSharedResources.ApplicationRoot.MainWindow;
						}
					}
					else
					{
						this.Owner = CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows[CoreSharedResources.ApplicationRoot.MainWindow.OwnedWindows.Count - 1];
					}
				}
			}
			catch
			{
			}

			VersionDlg.HasBeenInitialized = true;
		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// This runs on every close, including the button paths, so those paths must set their
			// result after calling Close.
			VersionDlg.Return = ReturnValue.Cancel;

			VersionDlg.HasBeenInitialized = false;
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		private void Initialize()
		{
			this.Topmost = true;
		}

		public static ReturnValue Show()
		{
			VersionDlg.Return = ReturnValue.NeverShown;

			VersionDlg wsdlg = new VersionDlg();
			wsdlg.Initialize();
			wsdlg.ShowDialog();

			return VersionDlg.Return;
		}

		/// <summary>
		/// Event handler for when arrow keys are pushed. (Enables traversing buttons with arrow keys).
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ArrowKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Left)
			{
				if (e.Key == System.Windows.Input.Key.Right && this.Button_Set3_Ja.IsFocused)
				{
					this.Button_Set3_Nej.Focus();
				}

				if (e.Key == System.Windows.Input.Key.Left && this.Button_Set3_Nej.IsFocused)
				{
					this.Button_Set3_Ja.Focus();
				}

				// Left and Right are always marked handled, even when neither button has focus.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Function Ja
		/// To be called when the button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonJa(object sender, RoutedEventArgs e)
		{
			//Update
			this.Close();

			// This is set after Close because WindowClosed writes Cancel, and assigning first
			// would be overwritten.
			VersionDlg.Return = ReturnValue.Yes;
		}

		/// <summary>
		/// Function Nej
		/// To be called when the button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonNej(object sender, RoutedEventArgs e)
		{
			//No update
			this.Close();

			VersionDlg.Return = ReturnValue.No;
		}

		private void CheckForUpdates_CheckBox_Click(object sender, RoutedEventArgs e)
		{
			CoreUtilities.ModifyRegistry registry = new CoreUtilities.ModifyRegistry();
			registry = WinSkattMainClass.WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
			// Writes 1 when the box is checked and 0 when it is not.
			registry.Write("checkforupdates", this.CheckForUpdates_CheckBox.IsChecked.Value ? "1" : "0");
		}
	}
}
