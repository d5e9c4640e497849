/*
 * Connects the P_KUSAM_1 form to its WPF canvas. On load, it derives the worksheet, form, instance
 * and last-focused element numbers from the root tab, then has GeneralFunctions create the form
 * and run its load step. On unload, it passes the stored form to GeneralFunctions and keeps the
 * result.
 */
using CoreEventManager;
using CoreFormModel;
using CoreUtilities;
using System.Windows;
using System.Windows.Controls;
using WorksheetInit;

//-----------------------------------------------------------------------
//-------------------------- Huvudsakliga formen ------------------------
//-----------------------------------------------------------------------
namespace FormsInit
{
	public partial class P_KUSAM_1_Init
	{
		/// <summary>
		/// Static, so one model is shared by all instances of this class, and the Model setter on
		/// any instance replaces it for every other.
		/// </summary>
		static CoreFormModel.FormModel model;
		/// <summary>
		/// Static, so it survives between loads. Each load and unload overwrites it with what
		/// GeneralFunctions returns.
		/// </summary>
		static Forms.P_KUSAM_1 form = null;

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
            TabItem rootTabItem = (WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem());
            // If no root tab exists, nothing loads and the stored form keeps its value.
            if (rootTabItem != null)
			{
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Main form number = worksheet number × 1000; for example, worksheet 7 gives 7000.
                long formNo = worksheetNo * 1000;
                // An untagged root tab falls back to instance 0. A Tag that is not a boxed long
                // throws on the cast.
                long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long elementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);
				// The current form is passed in and replaced by the result. The as cast gives null
				// for a result that is not a P_KUSAM_1, and then OnLoaded is skipped.
				form = GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_KUSAM_1;
				if (form != null) { form = GeneralFunctions.OnLoaded(formNo, instanceId, elementNo, form, sender, e) as Forms.P_KUSAM_1; }
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			// The stored form becomes the result of OnUnloaded, or null if that is of another
			// type.
			form = GeneralFunctions.OnUnloaded(form) as Forms.P_KUSAM_1;
		}

		public Forms.P_KUSAM_1 ActiveForm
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
