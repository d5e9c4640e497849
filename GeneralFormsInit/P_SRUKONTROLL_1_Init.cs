/*
 * Runs the P_SRUKONTROLL_1 form: loading and unloading like the other worksheet forms, plus
 * handlers that keep MyMainDataGrid's selection in step with keyboard focus. Form, model and the
 * skip flag are static, so all instances of this dictionary share them. Most grid handlers return
 * early while no form is active. FocusInGridChanged remembers the selected row, may move focus to
 * the next cell, then sums rows and refreshes context panels. Text boxes in the grid get a
 * GotFocus handler on initialization that selects their row, and lose it on unload.
 */
using System.Data;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;


namespace GeneralFormsInit
{
	/// <summary>Interaction logic for P_SRUKONTROLL_1 Form</summary>
	public partial class P_SRUKONTROLL_1_Init : ResourceDictionary
	{
		private static Forms.P_SRUKONTROLL_1 form = null;
		private static CoreFormModel.FormModel model = null;

		/// <summary>
		/// When true, the next FocusInGridChanged call only resets it and returns; CanvasLoaded
		/// also clears it after loading.
		/// </summary>
		public static bool skipNextFocusInGridChangedEvent = false;

		public P_SRUKONTROLL_1_Init()
		{

		}

		/// <summary>
		/// When focus leaves the grid for a context menu, the row behind the text box that opened
		/// the menu becomes the grid selection.
		/// </summary>
		public void LostGridKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e.NewFocus != null)
			{
				// WORKAROUND: Store old item since new is new when going to context menu
				if (e.NewFocus.GetType() == typeof(ContextMenu))
				{
					// The type check above is exact, so subclasses of ContextMenu are not handled
					// here.
					ContextMenu cm = e.NewFocus as ContextMenu;
					cm = e.NewFocus as ContextMenu;
					TextBox tb = cm.PlacementTarget as TextBox;
					if (tb != null)
					{
						// If the DataContext is not a DataRowView, view is null and SelectedItem
						// is set to null.
						DataRowView view = tb.DataContext as DataRowView;
						this.ActiveForm.MyMainDataGrid.SelectedItem = view;
					}
				}
			}
		}

		public void FocusInGridChanged(object sender, RoutedEventArgs e)
		{
			// Not initialized yet, Main method calls initialize
			if (this.ActiveForm == null)
			{
				return;
			}
			if (skipNextFocusInGridChangedEvent == true)
			{
				skipNextFocusInGridChangedEvent = false;
				return;
			}
			if (this.ActiveForm.postProcessStarted) return; // DataSelectionChanged triggers CurrentCellChanged
			// Only an item that is exactly a DataRowView is saved; any other selection leaves the
			// previous saved item in place.
			if (this.ActiveForm.MyMainDataGrid.SelectedItem != null && this.ActiveForm.MyMainDataGrid.SelectedItem.GetType() == typeof(System.Data.DataRowView))
			{
				this.ActiveForm.MyMainDataGrid_SavedCurrentItem = this.ActiveForm.MyMainDataGrid.SelectedItem as System.Data.DataRowView;
			}
			// Focus moves on only when a DataGridCell itself has focus and the current column's
			// display index is below 6, e.g. index 3 moves on, index 6 stays.
			if (Keyboard.FocusedElement.GetType() == typeof(DataGridCell))
			{
				if (this.ActiveForm.MyMainDataGrid.CurrentColumn.DisplayIndex < 6)
				{
					GeneralFunctions.FocusNextCell();
				}
			}
			// Runs on every call that got past the checks above, whether or not focus moved.
			this.ActiveForm.SumRows();
			this.ActiveForm.UpdateContextPanels();
		}

		public void LostGridFocus(object sender, RoutedEventArgs e)
		{
			// Not initialized yet, Main method calls initialize
			if (this.ActiveForm == null)
			{
				return;
			}
			if (this.ActiveForm.postProcessStarted) return;
			this.ActiveForm.UpdateContextPanels();
		}

		public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Not initialized yet, Main method calls initialize
			if (this.ActiveForm == null)
			{
				return;
			}
			// Removing before adding keeps GotFocus from being attached twice if this fires again
			// for the same text box; the exact type check skips TextBox subclasses.
			if (sender.GetType() == typeof(TextBox))
			{
				TextBox textBox = sender as TextBox;
				this.ActiveForm.SetupDataGridTextboxEvents(textBox);
				textBox.GotFocus -= DataGridTextBox_GotFocus;
				textBox.GotFocus += DataGridTextBox_GotFocus;
			}
		}

		public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
		{
			// Not initialized yet, Main method calls initialize
			if (this.ActiveForm == null)
			{
				return;
			}
			if (sender.GetType() == typeof(TextBox))
			{
				TextBox textBox = sender as TextBox;
				// Undoes what DataGridElement_Initialized attached to the same text box.
				this.ActiveForm.ClearDataGridTextboxEvents(textBox);
				textBox.GotFocus -= DataGridTextBox_GotFocus;
			}
		}

		/// <summary>
		/// While the form's DataGridTextBoxCallbackEnabled is true, focusing a grid text box
		/// selects the row it is bound to.
		/// </summary>
		void DataGridTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm.DataGridTextBoxCallbackEnabled == false)
			{
				return;
			}
			this.ActiveForm.MyMainDataGrid.SelectedItem = (sender as TextBox).DataContext;
		}

		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
			if (rootTabItem != null)
			{
				long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
				// For example, worksheet 7 gives form number 7000.
				long formNo = worksheetNo * 1000;
				// The tab's Tag holds the instance number as a boxed long; with no Tag, instance 0 is
				// used.
				long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
				// Read before the form is created so it can be passed to OnLoaded.
				long lastLongFocusableElementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);
				this.ActiveForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, this.ActiveForm, sender) as Forms.P_SRUKONTROLL_1;
				if (this.ActiveForm != null)
				{
					this.ActiveForm = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instanceId, lastLongFocusableElementId, this.ActiveForm, sender, e) as Forms.P_SRUKONTROLL_1;
				}
				// Cleared after loading so the next FocusInGridChanged is handled normally, even
				// if a skip was requested earlier.
				skipNextFocusInGridChangedEvent = false;
			}
		}

		public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Whatever OnUnloaded returns replaces the shared form.
			this.ActiveForm = WorksheetInit.GeneralFunctions.OnUnloaded(this.ActiveForm) as Forms.P_SRUKONTROLL_1;
		}

		public static Forms.P_SRUKONTROLL_1 GetActiveForm() { return form; }
		public Forms.P_SRUKONTROLL_1 ActiveForm { get { return form; } set { form = value; } }
		public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
	}
}
