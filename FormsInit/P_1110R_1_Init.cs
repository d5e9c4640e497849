/*
 * Runs the load and unload of one form canvas and keeps the form in a static field shared by every
 * instance of the class. On load it derives an object ID from the root tab's worksheet number and
 * reads the last focused element. It then lets GeneralFunctions create the form and load it. On
 * unload, GeneralFunctions' result replaces the stored form.
 */
using System.Windows;
using System.Windows.Controls;
using WorksheetInit;
using CoreEventManager;
using EventManager = CoreEventManager.EventManager;
using CoreInfo;
using WinSkattMainClass;

using System.Windows.Markup;

namespace FormsInit
{
	public partial class P_1110R_1_Init : ResourceDictionary
	{
		static Forms.P_1110R_1 form = null;
		static CoreFormModel.FormModel model;

		public P_1110R_1_Init()
		{
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();
			if (RootTabItem != null)
			{
				long LWorksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
				// Worksheet 7 gives object ID 7000.
				long LObjectID = LWorksheetNo * 1000;
				// A missing Tag means instance 0; a Tag that is not a boxed long makes this cast
				// throw.
				long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
				long LastActiveElement = EventManager.Instance.GetLastFocusedElement(LWorksheetNo, instanceId, LObjectID);

				// The current form goes in and the result comes back out, so a form left from an
				// earlier load is handed back to GeneralFunctions. A result of another type
				// becomes null and skips loading.
				form = GeneralFunctions.OnLoadedCreateInstance(LObjectID, instanceId, form, sender) as Forms.P_1110R_1;
				if (form != null)
				{
					form = GeneralFunctions.OnLoaded(LObjectID, instanceId, LastActiveElement, form, sender, e) as Forms.P_1110R_1;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = GeneralFunctions.OnUnloaded(form) as Forms.P_1110R_1;
		}

		public Forms.P_1110R_1 ActiveForm
		{
			get
			{
				return form;
			}
			set
			{
				form = value;
			}
		}

		public CoreFormModel.FormModel Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

	}
}
