/*
 * Handles a form canvas's Loaded and Unloaded events. On load, if the sub tab item's tag parses to
 * 140000, it builds the form and instance ids, reads the last focused element and lets
 * GeneralFunctions create and set up the form. On unload it passes the form back and keeps the
 * result. The form and model fields are static and shared by every instance of this dictionary.
 */
using WorksheetInit;
using Forms;
using System.Windows;
using System.Windows.Controls;
using Diagnostics = System.Diagnostics;
using CoreFormModel;
using CoreEventManager;
using CoreInfo;
using WinSkattMainClass;

namespace FormsInit
{
	public partial class P_4_1_Init : ResourceDictionary
	{
		private static Forms.P_4_1 form = null;
        private static FormModel model;
        

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			var rootTabItem = WinSkattMain.Instance.GetRootTabItem();
			var subTabItem = WinSkattMain.Instance.GetSubTabItem();

			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 140000)
			{
               long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);

               // For example, a worksheet number of 140 gives 140 * 1000 + 0 = 140000.
               long formId = (worksheetNo * 1000) + 0;

               // Without a tag on the root tab the instance is 0.
               long instanceId = rootTabItem.Tag != null ? (long) rootTabItem.Tag : 0;
       			// This is read before the form is created and is passed to OnLoaded together with
       			// both ids.
       			long lastFocusedElementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);
				form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_4_1;

				if (form != null)
				{
					form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElementId, form, sender, e) as Forms.P_4_1;
				}

			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = GeneralFunctions.OnUnloaded(form) as Forms.P_4_1;
		}
		public Forms.P_4_1 ActiveForm
		{
			get { return form; }
			set { form = value; }
		}

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
	}
}
