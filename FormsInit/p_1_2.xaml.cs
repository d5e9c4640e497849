/*
 * Uses the same load and unload wiring as the other form initialisers, for a form whose number is
 * offset by 5 from the worksheet base. The form and model sit in static fields, so all instances
 * of this dictionary share them.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
	public partial class P_1_2_Init : ResourceDictionary
	{
		private static CoreFormModel.FormModel model;
		private static Forms.P_1_2 form = null;

		public P_1_2_Init()
		{
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 102005)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				// The offset keeps this form distinct from the worksheet's base form: worksheetNo
				// 3 gives 3000 + 5 = 3005.
				long formNo = worksheetNo * 1000 + 5;
				// A root tab without a tag gives instance 0.
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				long lastFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);

				form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_1_2;
				// The `as` cast yields null when the helper returns no form or one of another
				// type, and that skips initialisation.
				if (form != null)
				{
					form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastFocus, form, sender, e) as Forms.P_1_2;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_1_2;
		}

		public Forms.P_1_2 ActiveForm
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
