/*
 * Runs a company-list worksheet whose main data grid is edited through text boxes inside its
 * cells. The DataGrid subclass takes over Return and Tab so that focus jumps from one text box to
 * the next instead of stopping on bare cells. The init class handles grid focus, text-box setup
 * and teardown, double-click selection, and canvas load and unload for one static form instance.
 * The static skipNextFocusInGridChangedEvent links the two classes: backward navigation sets it so
 * that the next FocusInGridChanged call returns early, and canvas load resets it.
 */
using System.Data;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using Forms;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;

namespace GeneralFormsInit
{
    public class P_FORETAGSLISTA_1_DataGrid : DataGrid
    {
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // A new init object is enough to reach the active form, because ActiveForm reads the
            // static field that is set on canvas load.
            P_FORETAGSLISTA_1_Init formInit = new P_FORETAGSLISTA_1_Init();
            if (e.Key == Key.Return)
            {
                // This text box is never shown; it only supplies the TextBox type that focused
                // elements are compared against.
                System.Windows.Controls.TextBox tbElement = new System.Windows.Controls.TextBox();
                // Focus moves forward one element at a time until it lands on a text box still
                // inside the main grid. If focus leaves the grid first, the loop ends and the key
                // stays unhandled.
                do
                {
                    this.Tab(FocusNavigationDirection.Next);
                    if (((UIElement)Keyboard.FocusedElement).GetType() == tbElement.GetType() && formInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin)
                    {
                        tbElement = ((UIElement)Keyboard.FocusedElement) as System.Windows.Controls.TextBox;
                        tbElement.Focus();
                        tbElement.SelectAll();
                        e.Handled = true;
                        break;
                    }
                }
                while (formInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin);
            }
            else if (e.Key == Key.Tab)
            {
                // Either Shift key reverses the direction.
                bool shiftKeyDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                System.Windows.Controls.TextBox tbElement = new System.Windows.Controls.TextBox();
                do
                {
                    if (shiftKeyDown)
                    {
                        this.Tab(FocusNavigationDirection.Previous);
                    }
                    else
                    {
                        this.Tab(FocusNavigationDirection.Next);
                    }
                    if (((UIElement)Keyboard.FocusedElement).GetType() == tbElement.GetType() && formInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin)
                    {
                        tbElement = ((UIElement)Keyboard.FocusedElement) as System.Windows.Controls.TextBox;
                        // The skip flag is set again before Focus, so that the next
                        // FocusInGridChanged call returns early.
                        if(shiftKeyDown)
                        {
                            P_FORETAGSLISTA_1_Init.skipNextFocusInGridChangedEvent = true;
                        }
                        tbElement.Focus();
                        // With all text selected, typing replaces the cell's value.
                        tbElement.SelectAll();
                        e.Handled = true;
                        break;
                    }
                }
                while (formInit.ActiveForm.MyMainDataGrid.IsKeyboardFocusWithin);
            }
            else
            {
                // Keys other than Return and Tab keep the grid's default handling.
                base.OnKeyDown(e);
            }
        }

        private void Tab(FocusNavigationDirection direction)
        {
            FocusNavigationDirection focusDirection = direction;
            TraversalRequest tRequest = null;
            UIElement elementWithFocus = null;

            // A backward move sets the skip flag before moving, so the next FocusInGridChanged
            // call returns early and clears the flag.
            if (direction == FocusNavigationDirection.Previous)
            {
                P_FORETAGSLISTA_1_Init.skipNextFocusInGridChangedEvent = true;
            }

            tRequest = new TraversalRequest(focusDirection);
            elementWithFocus = Keyboard.FocusedElement as UIElement;
            // MoveFocus acts on whichever element currently has keyboard focus, not on the grid
            // itself.
            elementWithFocus.MoveFocus(tRequest);
        }
    }



    public partial class P_FORETAGSLISTA_1_Init : ResourceDictionary
    {
        /// <summary>
        /// This field is static, so every init instance and the grid subclass share one form.
        /// </summary>
        private static Forms.P_FORETAGSLISTA_1 form = null;
        private static CoreFormModel.FormModel model;
        /// <summary>
        /// The next FocusInGridChanged call consumes this flag and resets it to false. CanvasLoaded
        /// also clears it so that a value left from earlier does not carry into a new load.
        /// </summary>
        public static bool skipNextFocusInGridChangedEvent = false;
        public P_FORETAGSLISTA_1_Init()
        {
        }

        

        public void LostGridKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When focus moves to a context menu opened over a grid text box, that text box's row
            // becomes the grid selection. This keeps the selected row matched to the menu's text
            // box.
            if (e.NewFocus != null && e.NewFocus.GetType() == typeof(ContextMenu))
            {
                ContextMenu contextMenu = (ContextMenu)e.NewFocus as ContextMenu;
                contextMenu = (ContextMenu)e.NewFocus as ContextMenu;
                System.Windows.Controls.TextBox contextMenuParentTb = (contextMenu.PlacementTarget) as System.Windows.Controls.TextBox;
                if (contextMenuParentTb != null)
                {
                    DataRowView contextMenuParentControlDataRowView = contextMenuParentTb.DataContext as System.Data.DataRowView;
                    this.ActiveForm.MyMainDataGrid.SelectedItem = contextMenuParentControlDataRowView;
                }
            }
        }
        public void FocusInGridChanged(object sender, RoutedEventArgs e)
        {
            if (ActiveForm == null)
            {
                return;
            }
            // A pending skip is consumed here. The flag is cleared and nothing else runs, so
            // exactly one call is swallowed each time the flag is set.
            if (skipNextFocusInGridChangedEvent == true)
            {
                skipNextFocusInGridChangedEvent = false;
                return;
            }
            // No grid handling happens once the form's post-processing has started.
            if (ActiveForm.postProcessStarted == true)
            {
                return;
            }
            // Only DataRowView selections are saved; any other item type leaves the saved row
            // unchanged.
            if (ActiveForm.MyMainDataGrid.SelectedItem != null && ActiveForm.MyMainDataGrid.SelectedItem.GetType() == typeof(DataRowView))
            {
                this.ActiveForm.MyMainDataGrid_SavedCurrentItem = (DataRowView)this.ActiveForm.MyMainDataGrid.SelectedItem;
            }
            // When a bare cell rather than its text box has focus and the column sits left of
            // display index 6, focus is pushed on to the next cell.
            if (Keyboard.FocusedElement.GetType() == typeof(DataGridCell) && this.ActiveForm.MyMainDataGrid.CurrentColumn.DisplayIndex < 6) //6 = C
            {
                GeneralFunctions.FocusNextCell();
            }
            // Context panels are refreshed on every focus change that gets this far.
            ActiveForm.UpdateContextPanels();
        }

        public void LostGridFocus(object sender, RoutedEventArgs e)
        {
            if (ActiveForm == null)
            {
                return;
            }
            if (ActiveForm.postProcessStarted == true)
            {
                return;
            }
            ActiveForm.UpdateContextPanels();
        }

        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ActiveForm == null)
            {
                return;
            }
            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                this.ActiveForm.SetupDataGridTextboxEvents(tb);
                // Removing the handler before adding it keeps exactly one GotFocus handler, even
                // if this runs more than once for the same text box.
                tb.GotFocus -= DataGridTextBox_GotFocus;
                tb.GotFocus += DataGridTextBox_GotFocus;
            }
        }

        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
            if (ActiveForm == null)
            {
                return;
            }
            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
                // Unloading detaches what the Initialized handler attached.
                this.ActiveForm.ClearDataGridTextboxEvents(tb);
                tb.GotFocus -= DataGridTextBox_GotFocus;
            }
        }

        void DataGridTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // When the form disables this callback, focusing a text box leaves the grid selection
            // alone.
            if (ActiveForm.DataGridTextBoxCallbackEnabled == false)
            {
                return;
            }

            // Otherwise the text box's row, taken from its DataContext, becomes the selected grid
            // item.
            ActiveForm.MyMainDataGrid.SelectedItem = (sender as System.Windows.Controls.TextBox).DataContext;
        }

        void ForetagsLista_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (ActiveForm != null)
            {
                // A double-click hands the choice to the form; nothing happens while no form is
                // loaded.
                ActiveForm.ForetagsListaValj();
            }
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                long pageNo = worksheetNo * 1000;
                long multNo = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long lastFocusedControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, multNo, pageNo);

                ActiveForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(pageNo, multNo, ActiveForm, sender) as Forms.P_FORETAGSLISTA_1;

                if (ActiveForm != null)
                {
                    ActiveForm = WorksheetInit.GeneralFunctions.OnLoaded(pageNo, multNo, lastFocusedControlNo, ActiveForm, sender, e) as Forms.P_FORETAGSLISTA_1;
                }
                // The skip flag is reset after loading, so that a flag left from before cannot
                // swallow the first focus event.
                skipNextFocusInGridChangedEvent = false;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            ActiveForm = WorksheetInit.GeneralFunctions.OnUnloaded(ActiveForm) as Forms.P_FORETAGSLISTA_1;
        }

        public static Forms.P_FORETAGSLISTA_1 GetActiveForm()
        {
            return form;
        }

        public Forms.P_FORETAGSLISTA_1 ActiveForm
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
