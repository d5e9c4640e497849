/*
 * Makes Enter and Tab in the active form's main data grid jump straight between TextBox cells and
 * select the text of the one reached; every other key gets the default DataGrid handling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WorksheetInit;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using IO = System.IO;


namespace GeneralFormsInit
{
	public class P_SRUKONTROLL_1_DataGrid : DataGrid
	{
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// A new init object is made on each key press only to reach ActiveForm and its
			// MyMainDataGrid.
			P_SRUKONTROLL_1_Init pInit = new P_SRUKONTROLL_1_Init();

			if (e.Key == Key.Return)
			{
				TextBox txtBox = new TextBox();
				do
				{
					// Focus keeps moving forward until a TextBox inside the main grid has it; if
					// focus leaves the grid, the loop ends with the key neither handled nor passed
					// to base.
					Tab(FocusNavigationDirection.Next);
					if (((UIElement)Keyboard.FocusedElement).GetType() == txtBox.GetType() && pInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true)
					{
						txtBox = (TextBox)((UIElement)Keyboard.FocusedElement);
						txtBox.Focus();
						txtBox.SelectAll();
						e.Handled = true;
						return;
					}
				} while (pInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true);
			}
			else if (e.Key == Key.Tab)
			{
				// need to know if command is 'shift' for 'tab backward'
				bool back = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

				TextBox txtBox = new TextBox();
				do
				{
					if (back == true)
						Tab(FocusNavigationDirection.Previous);
					else
						Tab(FocusNavigationDirection.Next);

					if (((UIElement)Keyboard.FocusedElement).GetType() == txtBox.GetType()
						&& pInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true)
					{
						txtBox = (TextBox)((UIElement)Keyboard.FocusedElement);
						// Shift+Tab raises the skip flag again before the final Focus call, so
						// that last focus change is flagged too.
						if (back == true) P_SRUKONTROLL_1_Init.skipNextFocusInGridChangedEvent = true;
						txtBox.Focus();
						txtBox.SelectAll();
						e.Handled = true;
						return;
					}
				} while (pInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true);
			}
			else
			{
				base.OnKeyDown(e);
			}
		}
		private void Tab(FocusNavigationDirection direction)
		{
			FocusNavigationDirection focusDirection = direction;
			// Backward moves raise the skip flag before focus changes; forward moves leave the
			// flag as it is.
			if (direction == FocusNavigationDirection.Previous)
				P_SRUKONTROLL_1_Init.skipNextFocusInGridChangedEvent = true;

			var request = new TraversalRequest(focusDirection);
			UIElement elementWithFocus = Keyboard.FocusedElement as UIElement;
			elementWithFocus.MoveFocus(request);
		}
	}
}
