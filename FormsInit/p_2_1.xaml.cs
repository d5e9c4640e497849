/*
 * Handles canvas loading and unloading for one form type behind a sub tab tagged 135000, storing
 * the form in a static field. Besides the ActiveForm property, a static GetActiveForm exposes that
 * field without needing an instance of this dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace FormsInit
{
	public partial class P_2_1_Init : ResourceDictionary
	{
		private static CoreFormModel.FormModel model;
		private static Forms.P_2_1 form = null;

		public P_2_1_Init()
		{
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 135000)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				// The form number is the worksheet number scaled by 1000, so worksheetNo 42 yields
				// form 42000.
				long formNo = worksheetNo * 1000;
				// A root tab without a tag gives instance 0.
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				long lastFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);

				form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_2_1;
				if (form != null)
				{
					form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastFocus, form, sender, e) as Forms.P_2_1;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			// Whatever the unload helper returns becomes the stored form, so a later load passes
			// it back to OnLoadedCreateInstance.
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_2_1;
		}

		public static Forms.P_2_1 GetActiveForm()
		{
			return form;
		}

		public Forms.P_2_1 ActiveForm
		{
			get { return form; }
			set { form = value; }
		}

		public CoreFormModel.FormModel Model
		{
			get { return model; }
			set { model = value; }
		}
	}
}
