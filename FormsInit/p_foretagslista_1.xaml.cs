/*
 * Makes Return and Tab in this grid jump between TextBox editors of the main grid on the form held
 * by P_FORETAGSLISTA_1_Init. OnKeyDown repeatedly calls Tab, which asks the focused element to
 * move focus one step. It stops when a TextBox inside that grid has focus or when focus leaves the
 * grid. Backward moves raise the shared skipNextFocusInGridChangedEvent flag.
 */
using System.Windows.Threading;
using System.Windows.Input;

namespace FormsInit
{
    public class P_FORETAGSLISTA_1_DataGrid : System.Windows.Controls.DataGrid
    {
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Any instance will do, since ActiveForm reads a static field. That form must already
            // be set, because the loop conditions dereference it.
            FormsInit.P_FORETAGSLISTA_1_Init instance =  new P_FORETAGSLISTA_1_Init();

            if (e.Key == System.Windows.Input.Key.Return)
            {
                System.Windows.Controls.TextBox textBox = new System.Windows.Controls.TextBox();
                do
                {
                    this.Tab(System.Windows.Input.FocusNavigationDirection.Next);
                    // This is an exact type match, so a TextBox subclass does not stop the search.
                    // The TextBox must also lie inside the main grid.
                    if (System.Windows.Input.Keyboard.FocusedElement.GetType() == textBox.GetType() && instance.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin)
                    {
                        textBox = (System.Windows.Controls.TextBox)System.Windows.Input.Keyboard.FocusedElement;
                        textBox.Focus();
                        textBox.SelectAll();
                        e.Handled = true;
                        return;
                    }
                }
                while (instance.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true);
                
                // Return is not passed to base.OnKeyDown, even when focus left the grid without
                // reaching a TextBox.
                return;
            }

            if (e.Key == System.Windows.Input.Key.Tab)
            {
                bool reverseTab = (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift));
                System.Windows.Controls.TextBox textBox = new System.Windows.Controls.TextBox();
                do
                {
                    if (reverseTab)
                    {
                        this.Tab(System.Windows.Input.FocusNavigationDirection.Previous);
                    }
                    else
                    {
                        this.Tab(System.Windows.Input.FocusNavigationDirection.Next);
                    }
                    
                    if (System.Windows.Input.Keyboard.FocusedElement.GetType() == textBox.GetType() && instance.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin)
                    {
                        textBox = (System.Windows.Controls.TextBox)System.Windows.Input.Keyboard.FocusedElement;
                        if (reverseTab)
                        {
                            // Tab set this flag before MoveFocus, but a FocusInGridChanged call
                            // during that move may already have consumed it. It is raised again
                            // here so it is still set when Focus runs.
                            P_FORETAGSLISTA_1_Init.skipNextFocusInGridChangedEvent = true;
                        }
                        textBox.Focus();
                        textBox.SelectAll();
                        e.Handled = true;
                        return;
                    }
                }
                while (instance.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin == true);
            }

            // Tab never reaches the base class; every other key keeps the default DataGrid
            // handling.
            if (e.Key != System.Windows.Input.Key.Tab)
            {
                base.OnKeyDown(e);
            }
        }
        private void Tab(System.Windows.Input.FocusNavigationDirection direction)
        {

            System.Windows.Input.FocusNavigationDirection focusDirection = direction;
            System.Windows.Input.TraversalRequest request = null;
            System.Windows.UIElement FocusedElement = null;

            if (direction == System.Windows.Input.FocusNavigationDirection.Previous)
            {
                // Makes the next FocusInGridChanged return early, so a backward step is not
                // followed by that handler's FocusNextCell call.
                P_FORETAGSLISTA_1_Init.skipNextFocusInGridChangedEvent = true;
            }


            request = new System.Windows.Input.TraversalRequest(focusDirection);

            // Gets the element with keyboard focus.
            FocusedElement = Keyboard.FocusedElement as System.Windows.UIElement;

            // Change keyboard focus.
            FocusedElement.MoveFocus(request);
        }
    }
}
