/*
 * Ties canvas load and unload events to the shared form helpers for one form type, held in static
 * fields so every instance of this dictionary works on the same form and model.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
	public partial class P_3_1_Init : ResourceDictionary
	{
		private static CoreFormModel.FormModel model;
		private static Forms.P_3_1 form = null;

		public P_3_1_Init()
		{
		}
		
		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

			// The short-circuit order matters: the tag is parsed only after both tabs and the tag
			// are confirmed non-null, and loading runs only for 190000.
			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 190000)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				long formNo = worksheetNo * 1000;
				// A root tab without a tag gives instance 0.
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				long lastFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);

				form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_3_1;
				if (form != null)
				{
					// The stored form is replaced by OnLoaded's result, cast back to this form
					// type.
					form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastFocus, form, sender, e) as Forms.P_3_1;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_3_1;
		}

		public Forms.P_3_1 ActiveForm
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
