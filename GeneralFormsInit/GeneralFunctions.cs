/*
 * Shared helpers for dialog lifetime and for keyboard focus inside WPF data grids. OnLoadedDialog
 * and OnUnloadedDialog bracket a dialog's life. The first registers the form as WinSkattMain's
 * ActiveFormDialog and wires its controls; the second clears that reference and tears the events
 * down, so each load needs a matching unload. The row helpers read a row number from column 0 of
 * the selected DataRowView and scroll to realize that row's container if virtualization has not
 * created it. They then find its cells presenter with GetVisualChild and walk the cells until an
 * editable TextBox holds focus.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreSharedResources;
using System.Windows.Controls.Primitives;
using System.Data;
using System.Windows.Input;

namespace GeneralFormsInit
{
	public class GeneralFunctions
	{
		/// <summary>
		/// Reuses the passed form, or builds one from pageNo and multNo when it is null; the
		/// returned form is the one the caller later hands to OnUnloadedDialog.
		/// </summary>
		public static CommonWinSkattFunctions.WinSkattGeneralFormWorksheet OnLoadedDialog(CoreFormModel.FormModel model, Int64 pageNo, Int64 multNo, Int64 fieldNo, WinSkattGeneralFormWorksheet activeForm, object sender, RoutedEventArgs e)
		{
			// when a dialog window is loaded
			if (activeForm == null)
				activeForm = WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo) as WinSkattGeneralFormWorksheet; // create special type of form for functionality

			// set the active form again, but this time its the dialog
			WinSkattMain.Instance.ActiveFormDialog = activeForm;

			// init the controls
			activeForm.InitControls(sender, e, fieldNo);	// the fieldNo will remove that unwanted setter

			return activeForm;
		}
		public static CommonWinSkattFunctions.WinSkattGeneralFormWorksheet OnUnloadedDialog(WinSkattGeneralFormWorksheet activeForm)
		{
			WinSkattMain.Instance.ActiveFormDialog = null;

			activeForm.RemoveCtrlEvents();

			// always clean up event system between every load of the page
			activeForm.PostProcessForm();

			// The same instance comes back, so a caller can keep one field for the form across
			// load and unload.
			return activeForm;
		}

		public static bool[] callbackOverrides = new bool[2];

		/// <summary>
		/// Depth-first search below parent: each direct child is tested, then its whole subtree,
		/// before the next sibling, so the first match in that order wins; parent itself is never
		/// tested, and default(T), which is null, is returned when nothing matches.
		/// </summary>
		public static T GetVisualChild<T>(Visual parent) where T : Visual
		{
			T child = default(T);

			int numVisuals = VisualTreeHelper.GetChildrenCount(parent);

			for (int i = 0; i < numVisuals; i++)
			{
				
				Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
				child = v as T;
				if (child == null)
				{
					child = GetVisualChild<T>(v);
				}
				if (child != null)
				{
					break;
				}
			}
			return child;
		}

		public static void SetSkipNextFocusInGridChangedEvent(bool skip)
		{
			P_FAABFORANDRING_1_Init.skipNextFocusInGridChangedEvent = skip;
		}

		public static bool FocusFirstRow(DataGrid dataGrid)
		{
			if (dataGrid.Items.Count == 0)
				return false;

			// Column 0 of the selected row must hold its 1-based position, so a value of 3 gives
			// container index 2.
			int rowNumber = int.Parse(((DataRowView)dataGrid.SelectedItem).Row[0].ToString());

			DependencyObject rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowNumber - 1);
			// A null container means the row has not been generated; scrolling it into view and
			// forcing layout lets the generator create it, and a second null gives up with false.
			if (rowContainer == null)
			{
				dataGrid.ScrollIntoView(dataGrid.Items[rowNumber - 1]);
				dataGrid.UpdateLayout();
				rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowNumber - 1);
				if (rowContainer == null)
					return false;
			}

			DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>((DataGridRow)rowContainer);

			for (int cellIndex = 0; cellIndex < dataGrid.Columns.Count; cellIndex++)
			{
				DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(cellIndex);
				if (cell == null)
				{
					dataGrid.ScrollIntoView(dataGrid.Items[rowNumber - 1], dataGrid.Columns[cellIndex]);
					dataGrid.UpdateLayout();
					cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(cellIndex);
				}

				// The skip flag is raised only around the focus moves below and lowered again
				// before the TextBox check.
				SetSkipNextFocusInGridChangedEvent(true);
				if (cell != null)
					cell.Focus();

				// If focus stayed on the DataGridCell itself, one Next traversal moves it on to
				// the next focusable element.
				if (Keyboard.FocusedElement != null && Keyboard.FocusedElement.GetType() == typeof(DataGridCell))
					(Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

				SetSkipNextFocusInGridChangedEvent(false);
				// Stops at the first TextBox that can be hit-tested and focused; if none is found,
				// the loop ends after the last column and the method still returns true.
				if (Keyboard.FocusedElement != null && Keyboard.FocusedElement.GetType() == typeof(TextBox))
				{
					TextBox txtBox = (TextBox)Keyboard.FocusedElement as TextBox;
					if (txtBox.IsHitTestVisible == true && txtBox.Focusable == true)
						break;
				}
			}

			// and select
			dataGrid.SelectedItem = ((DataRowView)dataGrid.SelectedItem).DataView[rowNumber - 1];

			return true;
		}

		public static void FocusInsertedRow(DataTable dataTable, DataGrid dataGrid)
		{
			// insert numbering before
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				// Rewrites column 0 as 1 to n in table order so the row number read below matches
				// a position; AcceptChanges then marks each row as unchanged, so the renumbering
				// is not left as a pending edit.
				dataTable.Rows[i][0] = i + 1;
				dataTable.Rows[i].AcceptChanges();	// make the new changes reflect
			}

			dataGrid.UpdateLayout();

			// Index rowNumber - 2 is the row above the selected one: a selected row renumbered to
			// 5 gives index 3, which is the row numbered 4.
			int rowNumber = int.Parse(((DataRowView)dataGrid.SelectedItem).Row[0].ToString());

			DependencyObject rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowNumber - 2);
			if (rowContainer == null)
			{
				dataGrid.ScrollIntoView(dataGrid.Items[rowNumber - 2]);
				dataGrid.UpdateLayout();
				rowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowNumber - 2);
				if (rowContainer == null)
					return;
			}

			DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>((DataGridRow)rowContainer);

			// The loop runs until a text box whose name contains "_FocusOnInsert"
			// gets focus, or the last column has been tried.
			for (int cellIndex = 0; cellIndex < dataGrid.Columns.Count; cellIndex++)
			{
				DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(cellIndex);
				if (cell == null)
				{
					dataGrid.ScrollIntoView(dataGrid.Items[rowNumber - 2], dataGrid.Columns[cellIndex]);
					dataGrid.UpdateLayout();
					cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(cellIndex);
					// A cell that still cannot be generated is skipped rather than ending the
					// search.
					if (cell == null)
						continue;
				}

				// Unlike FocusFirstRow, this method raises no skip flag around its focus moves.
				cell.Focus();

				if (Keyboard.FocusedElement.GetType() == typeof(DataGridCell))
					(Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

				if (Keyboard.FocusedElement.GetType() == typeof(TextBox))
				{
					TextBox txtBox = (TextBox)Keyboard.FocusedElement as TextBox;
					if (txtBox.IsHitTestVisible == true && txtBox.Focusable == true &&
						txtBox.Name.Contains("_FocusOnInsert") == true)
						break;
				}
			}

			// and select
			dataGrid.SelectedItem = ((DataRowView)dataGrid.SelectedItem).DataView[rowNumber - 2];
		}

		/// <summary>
		/// Moves focus forward at least once, then keeps going until a TextBox has focus. It
		/// returns without selecting anything when a move fails and focus is not on a TextBox. Once
		/// a TextBox is reached, all its text is selected so that typing replaces it.
		/// </summary>
		public static void FocusNextCell()
		{
			// step trough table until there is a accessible cell in the grid
			TraversalRequest request = null;
			UIElement elementWithFocus = null;

			do
			{
				request = new TraversalRequest(FocusNavigationDirection.Next);
				elementWithFocus = Keyboard.FocusedElement as UIElement;
				if (!elementWithFocus.MoveFocus(request) && Keyboard.FocusedElement.GetType() != typeof(TextBox))
					return;
			} while (Keyboard.FocusedElement.GetType() != typeof(TextBox));

			TextBox txtBox = (TextBox)(Keyboard.FocusedElement as UIElement);
			txtBox.Focus();
			txtBox.SelectAll();
		}
		/// <summary>
		/// Mirror of FocusNextCell that traverses backward.
		/// </summary>
		public static void FocusPreviousCell()
		{
			// step trough table until there is a accessible cell in the grid
			TraversalRequest request = null;
			UIElement elementWithFocus = null;

			do
			{
				request = new TraversalRequest(FocusNavigationDirection.Previous);
				elementWithFocus = Keyboard.FocusedElement as UIElement;
				if (!elementWithFocus.MoveFocus(request) && Keyboard.FocusedElement.GetType() != typeof(TextBox))
					return;
			} while (Keyboard.FocusedElement.GetType() != typeof(TextBox));

			TextBox txtBox = (TextBox)(Keyboard.FocusedElement as UIElement);
			txtBox.Focus();
			txtBox.SelectAll();
		}
	}
}
