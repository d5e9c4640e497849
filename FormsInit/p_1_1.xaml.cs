/*
 * Handles a canvas's Loaded and Unloaded events for one form type, keeping the form in a static
 * field shared by every instance of this resource dictionary. Loading derives a form number from
 * the active root tab, creates or reuses the form, then initialises it with the last focused
 * element. Unloading stores whatever the unload helper returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
	public partial class P_1_1_Init : ResourceDictionary
	{
		private static CoreFormModel.FormModel model;
		private static Forms.P_1_1 form = null;

		public P_1_1_Init()
		{
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

			// Loading runs only when the sub tab's tag parses to 102000; a tag whose text is not a
			// whole number makes Int64.Parse throw.
			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 102000)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				long formNo = worksheetNo * 1000;
				// A root tab without a tag gives instance 0.
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				long lastFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);

				form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_1_1;
				
				if (form != null)
				{
					form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastFocus, form, sender, e) as Forms.P_1_1;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_1_1;
		}

		public Forms.P_1_1 ActiveForm
		{
			get { return form; }
			set { form = value; }
		}

		public CoreFormModel.FormModel Model
		{
			get { return P_1_1_Init.model; }
			set { P_1_1_Init.model = value; }
		}
	}
}
