/*
 * Event handlers, wired through a resource dictionary, for the P_BILAGEHANTERARE_2 form page. Its
 * state lives in static fields, so every instance of the class reads and writes the same form,
 * model and numbers. CanvasLoaded creates and initializes the form when the sub tab tagged 1005 is
 * shown, and CanvasUnloaded passes it back through OnUnloaded. In between, the mouse, click, key
 * and expand handlers forward to the form only while it exists and P_BILAGEHANTERARE.initialized
 * is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WorksheetInit;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using IO = System.IO;
using CoreInfo;

using GeneralFormsInit;

using GeneralForms = Forms;

namespace GeneralFormsInit
{
	public partial class P_BILAGEHANTERARE_2_Init : ResourceDictionary
	{
		// init class for general sheets

		static CoreFormModel.FormModel model;	// local copy of the underlying model
		static Int64 pageNo = 0;
		static Int64 multNo = 0;
		static Int64 fieldNo = 0;

		/// <summary>
		/// Null until CanvasLoaded succeeds; the ActiveForm property and GetActiveForm both expose
		/// this one shared reference.
		/// </summary>
		static GeneralForms.P_BILAGEHANTERARE_2 form = null;

		public P_BILAGEHANTERARE_2_Init()
		{ }
		public void Anteckningar_Click(object sender, RoutedEventArgs e)
		{
			if (ActiveForm != null && P_BILAGEHANTERARE.initialized == true)
				WinSkattMain.Instance.ShowForm(801, 1);
		}
		public void MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (ActiveForm != null && P_BILAGEHANTERARE.initialized == true)
			{
				ActiveForm.MouseDown(sender, e);
			}
		}
		public void UpdateDrag(object sender, MouseEventArgs e)
		{
			if (ActiveForm != null && P_BILAGEHANTERARE.initialized == true)
			{
				ActiveForm.UpdateDrag(sender, e);
			}
		}
		public void Element_Root_Click(object sender, RoutedEventArgs e)
		{
			if (ActiveForm != null && P_BILAGEHANTERARE.initialized == true)
			{
				TreeViewItem selectedItemStart = null;
				TreeViewItem selectedItemEnd = null;
				// The clicked Button sits directly inside a TreeViewItem; the first and last
				// elements under that item bound the range that gets selected, and nothing is
				// selected if no last element is found.
				ActiveForm.GetFirstElementOfParent((TreeViewItem)((Button)sender).Parent, ref selectedItemStart);
				ActiveForm.GetLastElementOfParent((TreeViewItem)((Button)sender).Parent, ref selectedItemEnd);

				if (selectedItemEnd == null) return;
				ActiveForm.SetElementsSelected(selectedItemStart, selectedItemEnd);
				// After the range is selected, only the TreeViewItem_Forms1 entry is deselected,
				// and LastClickedElement is cleared.
				ActiveForm.SetElementSelected(ActiveForm.TreeViewItem_Forms1, false);
				ActiveForm.LastClickedElement = null;
			}
		}

		public void Button_Pressed(object sender, KeyEventArgs e)
		{
			if (ActiveForm != null && P_BILAGEHANTERARE.initialized == true)
			{
				if (e.Key == Key.Delete)
				{
					// Delete removes the selected elements only if the form allows removal and the
					// user answers Yes to the confirmation prompt; any other answer leaves them in
					// place.
					if (ActiveForm.CanRemove() == false) return;

					string message = "Är du säker på att du vill ta bort blanketten?";
					CoreSharedResources.Dialogs.QuickMessage.ReturnValue returnvalue = CoreSharedResources.Dialogs.QuickMessage.Show(message, message, CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question, false, "");
					if (returnvalue != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes) return;

					ActiveForm.DeleteSelectedElements();
				}
			}
		}
		public void ExpandedElement(object sender, RoutedEventArgs e)
		{
			if (WinSkattMain.Instance.ActiveForm != null && ActiveForm != null)
			{
				// Lines are rebuilt only when this form is the main window's active form:
				// DestroyLines clears them and NeedLineUpdate flags that new ones are needed.
				if (WinSkattMain.Instance.ActiveForm == ActiveForm && P_BILAGEHANTERARE.initialized == true)
				{
					ActiveForm.DestroyLines();
					ActiveForm.NeedLineUpdate = true;
				}
			}
		}

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
			TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();

			// Only the sub tab tagged 1005 owns this page; a missing sub tab or tag skips the load,
			// and a non-numeric tag throws here.
			if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 1005)
			{
				Int64 worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				
				// This pageNo is a local that hides the static field, so loading does not update
				// PageNo; for example, worksheet 3 gives page 3005.
				Int64 pageNo = worksheetNo * 1000 + 5;	// PAGE 5
				// The root tab's Tag must hold a boxed Int64 for this unboxing cast; a missing Tag
				// gives 0.
				Int64 multiNo = rootTabItem.Tag != null ? (Int64)rootTabItem.Tag : 0;	
				Int64 lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, multiNo, pageNo);
				
				// Creation runs first, and OnLoaded runs only when a form of this type came back,
				// passing it the last focused element recorded for this worksheet, multiple and
				// page.
				form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(pageNo, multiNo, form,sender) as Forms.P_BILAGEHANTERARE_2;
				if (form != null)
					form = WorksheetInit.GeneralFunctions.OnLoaded(pageNo, multiNo, lastFocusedElement, form, sender, e) as Forms.P_BILAGEHANTERARE_2;
			}
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			// The returned value replaces the shared form reference.
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_BILAGEHANTERARE_2;
		}

		public static GeneralForms.P_BILAGEHANTERARE_2 GetActiveForm()
		{
			return form;
		}

		public Forms.P_BILAGEHANTERARE_2 ActiveForm { get { return form; } set { form = value; } }
		public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
		public Int64 PageNo { get { return pageNo; } set { pageNo = value; } }
		public Int64 MultNo { get { return multNo; } set { multNo = value; } }
		public Int64 FieldNo { get { return fieldNo; } set { fieldNo = value; } }
	}
}
