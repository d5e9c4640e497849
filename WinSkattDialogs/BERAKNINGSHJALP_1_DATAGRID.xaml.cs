/*
 * Customizes keyboard navigation in a data grid so that Return and Tab move focus from one text
 * box to the next. OnKeyDown sends Return to FocusCell and Tab to Tab. Both repeat focus moves
 * until a TextBox has focus, then select its text. FocusCell reads the current cell through the
 * shared Berakningshjalp.instance, not through this grid. It appends a row via CreateNewRow when
 * the cell is in the last visible column of the data table's last row, so Return can keep moving
 * forward past the end.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Windows.Threading;

namespace WinSkattDialogs


{
    public class BERAKNINGSHJALP_1_DATAGRID : DataGrid
    {

        // Key event used in the dataGrid1 (calculation sheet 1)
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // For Return, base.OnKeyDown is not called and the event is not marked handled, so
            // only FocusCell moves focus here.
            if (e.Key == Key.Return)
            {
                FocusCell(FocusNavigationDirection.Next);
            }
            else if (e.Key == Key.Tab)
            {
                TextBox mytextBox = null;
                // Each pass moves focus one step, with Shift choosing the direction, until the
                // focused element's exact type is TextBox; a subclass of TextBox does not end the
                // loop.
                do
                {
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        Tab(FocusNavigationDirection.Previous);
                    }
                    else
                    {
                        Tab(FocusNavigationDirection.Next);
                    }
                } while (((Keyboard.FocusedElement as UIElement).GetType() != typeof(TextBox)));

                mytextBox = (TextBox)(Keyboard.FocusedElement as UIElement);
                mytextBox.Focus();
                mytextBox.SelectAll();

                // Marking the event handled keeps the grid's default Tab handling from moving
                // focus a second time.
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        public void Tab(FocusNavigationDirection direction)
        {
            TraversalRequest myTraversalRequest = null;
            UIElement myUIElement = null;
            myTraversalRequest = new TraversalRequest(direction);

            myUIElement = (Keyboard.FocusedElement as UIElement);
            myUIElement.MoveFocus(myTraversalRequest);
        }

        public void FocusCell(FocusNavigationDirection direction)
        {

            // The cell comes from the shared instance's grid rather than from this control; with
            // no current column the method returns without moving focus.
            var currentCell = Berakningshjalp.instance.dataGrid.CurrentCell;

            if (currentCell.Column == null)
            {
                return;
            }

            //Columns to skip

            int lastVisibleColumn = 0;

            // After this loop lastVisibleColumn holds the index of the last visible column, not a count.
            // With columns 0 to 4 where only 4 is hidden, it ends at 3. It stays 0 when no column
            // is visible.
            for (int i = 0; i < Berakningshjalp.instance.dataGrid.Columns.Count; i++)
            {
                if (Berakningshjalp.instance.dataGrid.Columns[i].Visibility == Visibility.Visible)
                {
                    lastVisibleColumn = i;
                }
            }


            var curCell = Berakningshjalp.instance.dataGrid.CurrentCell;
            // get underlying data model row
            DataRow row = ((DataRowView)curCell.Item).Row;

            // get zero-based column index ("current" column)
            var colIndex = Berakningshjalp.instance.dataGrid.CurrentCell.Column.DisplayIndex;

            // This check should add a new row when needed
            if (Berakningshjalp.instance.dataTable != null)
            {
                // With three rows and the cursor in the last visible column of row 2, IndexOf
                // gives 2, which equals Count - 1, so a row is added.
                if (Berakningshjalp.instance.dataGrid.CurrentCell.Column.DisplayIndex >= lastVisibleColumn && Berakningshjalp.instance.dataTable.Rows.IndexOf(row) == Berakningshjalp.instance.dataTable.Rows.Count - 1)
                {
                    Berakningshjalp.instance.CreateNewRow();
                    // Reassigning DataContext and calling UpdateLayout refreshes the grid before
                    // the focus loop below starts moving through its cells.
                    Berakningshjalp.instance.dataGrid.DataContext = Berakningshjalp.instance.dataTable;
                    Berakningshjalp.instance.dataGrid.UpdateLayout();
                }
            }


            TextBox mytextBox = null;
            RichTextBox myRichtextBox = null;
            bool boolTextBox = true;

            FocusNavigationDirection direction2 = direction;
            TraversalRequest myTraversalRequest = null;
            UIElement myUIElement = null;

            // The loop stops on a TextBox, on a RichTextBox (which is focused and skips the text
            // selection), or when nothing has keyboard focus.
            do
            {
                myTraversalRequest = new TraversalRequest(direction2);
                myUIElement = (Keyboard.FocusedElement as UIElement);

                if (myUIElement == null)
                {
                    break;
                }

                myUIElement.MoveFocus(myTraversalRequest);

                if (Keyboard.FocusedElement.GetType() == typeof(RichTextBox))
                {
                    myRichtextBox = (RichTextBox)(Keyboard.FocusedElement as UIElement);
                    boolTextBox = false;
                    myRichtextBox.Focus();
                    break;
                }
            }
            while ((Keyboard.FocusedElement as UIElement).GetType() != typeof(TextBox));

            // boolTextBox stays true unless a RichTextBox ended the loop; selecting all the text
            // lets typing replace the cell's value.
            if (boolTextBox)
            {
                mytextBox = (TextBox)(Keyboard.FocusedElement as UIElement);
                mytextBox.SelectAll();
            }


        }
    }
}
