/*
 * Handles loading and unloading of the P_ANTECKNINGAR_1 canvas, keeping the form and model in
 * static fields so every instance of this dictionary shares one active form. On load it derives
 * the worksheet and form numbers from the root tab and reads the last focused element. It then
 * lets OnLoadedCreateInstance supply the form, runs OnLoaded only if a form came back, and finally
 * scrolls the selected tab content to the top.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;



namespace GeneralFormsInit
{
	/// <summary>Interaction logic for P_ANTECKNINGAR_1 Form</summary>
	public partial class P_ANTECKNINGAR_1_Init : ResourceDictionary
	{
		/// <summary>
		/// Static, so GetActiveForm and the ActiveForm property of any instance read and write this
		/// one field.
		/// </summary>
		private static Forms.P_ANTECKNINGAR_1 form = null;
		private static CoreFormModel.FormModel model;

		public P_ANTECKNINGAR_1_Init()
		{

		}

		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			if (rootTabItem != null)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				// The form number is the worksheet number times 1000, e.g. worksheet 12 gives form
				// 12000.
				long formNo = worksheetNo * 1000;
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				// Read before the form is created and passed on to OnLoaded below.
				long lastLongFocusableElementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);
				this.ActiveForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, this.ActiveForm, sender) as Forms.P_ANTECKNINGAR_1;
				if (this.ActiveForm != null)
				{
					this.ActiveForm = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastLongFocusableElementId, this.ActiveForm, sender, e) as Forms.P_ANTECKNINGAR_1;
				}
				// The root tab is read again after loading; its content is cast to a TabControl
				// whose selected content is taken as a ScrollViewer.
				rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
				TabControl tabControl = rootTabItem.Content as TabControl;
				ScrollViewer sv = tabControl.SelectedContent as ScrollViewer;
				sv.ScrollToTop();
			}
		}

		public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Whatever OnUnloaded returns replaces the shared form.
			this.ActiveForm = WorksheetInit.GeneralFunctions.OnUnloaded(this.ActiveForm) as Forms.P_ANTECKNINGAR_1;
		}

		public static Forms.P_ANTECKNINGAR_1 GetActiveForm() { return form; }
		public Forms.P_ANTECKNINGAR_1 ActiveForm { get { return form; } set { form = value; } }
		public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
	}
}
