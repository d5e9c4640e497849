/*
 * Loads this form only when the active sub tab's Tag is 525000, and keeps the form in a static
 * field shared by all instances. The object ID is the worksheet number times 1000 plus this form's
 * offset of 0. The last focused element is read first, and GeneralFunctions then creates the form
 * and loads it. On unload, the returned value replaces the stored form.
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
	public partial class P_1150_1_Init : ResourceDictionary
	{
		static Forms.P_1150_1 form = null;
		static CoreFormModel.FormModel model;

		public P_1150_1_Init()
		{
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();
			TabItem SubTabItem = WinSkattMain.Instance.GetSubTabItem();
			// The && skips reading the sub tab when the root tab is null. Otherwise the sub tab's
			// Tag must parse as a long, and only 525000 passes.
			if (RootTabItem != null && long.Parse(SubTabItem.Tag.ToString()) == (525000))
			{
				long LWorksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
				// Worksheet 7 gives 7000 + 0 = 7000.
				long LObjectID = LWorksheetNo * 1000 + 0;
				// A missing Tag means instance 0; a non-long Tag makes the cast throw.
				long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
				long LastActiveElement = EventManager.Instance.GetLastFocusedElement(LWorksheetNo, instanceId, LObjectID);

				form = GeneralFunctions.OnLoadedCreateInstance(LObjectID, instanceId, form, sender) as Forms.P_1150_1;
				// The as cast yields null for any other form type, which skips loading.
				if (form != null)
				{
					form = GeneralFunctions.OnLoaded(LObjectID, instanceId, LastActiveElement, form, sender, e) as Forms.P_1150_1;
				}
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = GeneralFunctions.OnUnloaded(form) as Forms.P_1150_1;
		}

		public Forms.P_1150_1 ActiveForm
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
