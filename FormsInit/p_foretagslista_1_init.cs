/*
 * Holds the static Forms.P_FORETAGSLISTA_1 form and model, plus the grid event handlers that act
 * on that form. CanvasLoaded creates or reattaches the form through
 * WorksheetInit.GeneralFunctions, and CanvasUnloaded stores what the unload call returns. Most
 * handlers return early while ActiveForm, which reads the static field, is null. Focus handlers
 * keep the grid's SelectedItem on the row whose TextBox or context menu has focus, and they
 * refresh the context panels. The static skipNextFocusInGridChangedEvent flag lets keyboard code
 * suppress one FocusInGridChanged pass.
 */
using System.Windows;
using System.CodeDom.Compiler;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using Forms;
using GeneralFormsInit;
using WinSkattMainClass;
using CoreInfo;
using CoreEventManager;
using CoreFormModel;
using System.Data;

namespace FormsInit
{
    public class P_FORETAGSLISTA_1_Init 
    {
        private static Forms.P_FORETAGSLISTA_1 form = null;
        private static FormModel model;
        /// <summary>
        /// One-shot flag: set by backward Tab moves in the grid, cleared by the first
        /// FocusInGridChanged call that sees it, and cleared on each CanvasLoaded.
        /// </summary>
        public static bool skipNextFocusInGridChangedEvent = false;
        
        public P_FORETAGSLISTA_1_Init()
        {

        }

        /// <summary>
        /// Only a new focus whose type is exactly ContextMenu counts. The row of the TextBox that
        /// is the menu's PlacementTarget becomes the selected item.
        /// </summary>
        public void LostGridKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null && e.NewFocus.GetType() == typeof(ContextMenu))
            {
                ContextMenu contextMenu = e.NewFocus as ContextMenu;
                contextMenu = e.NewFocus as ContextMenu;
                TextBox textBox = contextMenu.PlacementTarget as TextBox;
                if (textBox != null)
                {
                    // A DataContext that is not a DataRowView assigns null, which clears the
                    // selection.
                    DataRowView dataRowView = textBox.DataContext as DataRowView;
                    this.ActiveForm.MyMainDataGrid.SelectedItem = dataRowView;
                }
            }
        }

        public void FocusInGridChanged(object sender, RoutedEventArgs e)
        {
            if (this.ActiveForm == null)
            {
                return;
            }

            // Consuming the flag suppresses just one call, and that call also skips saving the row
            // and UpdateContextPanels.
            if (skipNextFocusInGridChangedEvent == true)
            {
                skipNextFocusInGridChangedEvent = false;
                return;
            }

            if (this.ActiveForm.postProcessStarted == true)
            {
                return;
            }


            
            if (this.ActiveForm.MyMainDataGrid.SelectedItem != null && this.ActiveForm.MyMainDataGrid.SelectedItem.GetType() == typeof(System.Data.DataRowView))
            {
                this.ActiveForm.MyMainDataGrid_SavedCurrentItem = this.ActiveForm.MyMainDataGrid.SelectedItem as DataRowView;
            }

            if (System.Windows.Input.Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.DataGridCell))
            {

                // Focus on a cell itself rather than its editor, in a column shown before position
                // 6, is moved on. For example, DisplayIndex 2 calls FocusNextCell, while 6 or
                // higher leaves focus on the cell.
                if (this.ActiveForm.MyMainDataGrid.CurrentColumn.DisplayIndex < 6)
                {
                    GeneralFunctions.FocusNextCell();
                }
            }


            this.ActiveForm.UpdateContextPanels();

        }

        public void LostGridFocus(object sender, RoutedEventArgs e)
        {
            if (this.ActiveForm == null || this.ActiveForm.postProcessStarted == true)
            {
                return;
            }

            this.ActiveForm.UpdateContextPanels();
        }

        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ActiveForm == null)
            {
                return;
            }

            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                this.ActiveForm.SetupDataGridTextboxEvents(textBox);

                // Removing first keeps a TextBox that is initialized again from holding the
                // handler twice. Removing a handler that is not attached does nothing, and
                // delegates to the same method and target compare equal.
                textBox.GotFocus -= new System.Windows.RoutedEventHandler(DataGridTextBox_GotFocus);
                textBox.GotFocus += new System.Windows.RoutedEventHandler(DataGridTextBox_GotFocus);

            }
        }

        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.ActiveForm == null)
            {
                return;
            }

            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                this.ActiveForm.ClearDataGridTextboxEvents(textBox);

                textBox.GotFocus -= new System.Windows.RoutedEventHandler(DataGridTextBox_GotFocus);
            }
        }

        private void DataGridTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The form can switch off this row selection through DataGridTextBoxCallbackEnabled.
            if (this.ActiveForm.DataGridTextBoxCallbackEnabled == false)
            {
                return;
            }

            this.ActiveForm.MyMainDataGrid.SelectedItem = (sender as System.Windows.Controls.TextBox).DataContext;
        }
        private void ForetagsLista_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.ActiveForm != null)
            {
                this.ActiveForm.ForetagsListaValj();
            }
        }
        
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (rootTabItem != null)
            {
                long worksheetNo =  ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // For example, worksheetNo 12 gives UniqueID 12000, the ID used for the focus
                // lookup and both load calls.
                long UniqueID = worksheetNo * 1000;
                // The direct cast needs Tag to hold a boxed long; no Tag means instance 0.
                long InstanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long elementWithFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, InstanceId, UniqueID);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(UniqueID, InstanceId, form, sender) as Forms.P_FORETAGSLISTA_1;
                // The as-cast yields null when the result is not a P_FORETAGSLISTA_1, and OnLoaded
                // is then skipped.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(UniqueID, InstanceId, elementWithFocus, form, sender, e) as Forms.P_FORETAGSLISTA_1;
                }

                // Clears any leftover skip so the first focus change after loading is handled.
                skipNextFocusInGridChangedEvent = false;
            }
        }


        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_FORETAGSLISTA_1;
        }


        #region Properties

        public static Forms.P_FORETAGSLISTA_1 GetActiveForm() { return P_FORETAGSLISTA_1_Init.form; }

        /// <summary>
        /// Both properties wrap static fields, so setting ActiveForm or Model on any instance
        /// changes them for all instances.
        /// </summary>
        public Forms.P_FORETAGSLISTA_1 ActiveForm { get { return P_FORETAGSLISTA_1_Init.form; } set { P_FORETAGSLISTA_1_Init.form = value; } }
        public FormModel Model { get { return P_FORETAGSLISTA_1_Init.model; } set { P_FORETAGSLISTA_1_Init.model = value; } }

        #endregion Properties
    }
}
