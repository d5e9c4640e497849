/*
 * Edits the calculation aid attached to one field of the active form, in a modal dialog. The aid
 * is either a two-column table of text amounts that are added up, or a formula evaluated by
 * MainCore.Calculation. Open creates the window and calls Initialize, which builds the DataTable,
 * loads the stored object through UpdateToDialog and computes the sum. Focus, key and selection
 * handlers keep the grid selection on the edited row and recompute the sum whenever focus leaves
 * an input. Spara copies the dialog back through UpdateFromDialog and stores it. WindowClosed then
 * rebuilds the field's marker element and, only after a save, writes the sum into the form field.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using CoreMain;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using System.Windows.Media;
using CoreFormModel;
using System.Collections.Generic;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using System.Windows.Markup;
using System.Windows.Threading;
using CoreMainForm;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for Berakningshjalp.xaml
    /// </summary>
    public partial class Berakningshjalp : System.Windows.Window
    {
        /// <summary>
        /// Set by Open and cleared in WindowClosed; InsertRow and FocusInsertedRow read the grid
        /// through it, so they assume the dialog was opened through Open.
        /// </summary>
        public static Berakningshjalp instance;
        /// <summary>
        /// Two string columns, Specifikation at index 0 and Belopp at index 1; amounts stay text
        /// and are parsed only when summed.
        /// </summary>
        public DataTable dataTable;
        /// <summary>
        /// Loaded in Initialize and dereferenced unconditionally in WindowClosed, so Initialize
        /// must have run before the window closes.
        /// </summary>
        public MainCore.BerakningshjalpObject currentBerakningshjalp = null;
        /// <summary>
        /// The form text box the dialog was opened for; its Name supplies the field number and its
        /// Tag decides whether the sum is rounded to whole units.
        /// </summary>
        private TextBox target;
        /// <summary>
        /// Static guard set while the notes handler truncates the text itself, so the TextChanged
        /// raised by that change returns at once instead of re-entering.
        /// </summary>
        static bool SkipRichTextBox_Anteckningar_TextChanged_Event = false;
        /// <summary>
        /// Set only by the Spara branch; WindowClosed writes the sum into the form only when it is
        /// true, so Radera, Avbryt or closing the window leave the field value as it was.
        /// </summary>
        private bool saved = false;

        public Berakningshjalp()
        {
            this.InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        private void WindowInitialized(object sender, EventArgs e)
        {
            this.Owner = WinSkattMain.Instance.MainWindow;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        private void WindowClosed(object sender, EventArgs e)
        {
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(TextBox_Formel);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(TextBox_Rubrik);
            WinSkattMain.Instance.AnyForm.ClearDialogRichTextBoxEvents(RichTextBox_Anteckningar);
            // If an aid is still stored under the field's form, mult, page and field numbers, the
            // marker element is removed and set up again; otherwise it is only removed.
            if (MainCore.BerakningshjalpObject.BerakningshjalpExist(currentBerakningshjalp.FormNo, currentBerakningshjalp.MultNo, currentBerakningshjalp.PageNo, currentBerakningshjalp.FieldNo))
            {
                WinSkattMain.Instance.RemoveBerakningshjalpUIElement(WinSkattMain.Instance.ActiveForm.Canvas, target);
                WinSkattMain.Instance.SetupBerakningshjalpUIElement(target);
                if (saved == true)
                {
                    // Summa is the formatted text from TextBox_Summa, including thousand
                    // separators, parsed back with Double.Parse under the current culture.
                    WinSkattMain.Instance.ActiveForm.SetField(currentBerakningshjalp.FormNo, currentBerakningshjalp.PageNo, currentBerakningshjalp.FieldNo, currentBerakningshjalp.MultNo, Double.Parse(currentBerakningshjalp.Summa));
                    WinSkattMain.Instance.ActiveForm.SetUserChangedField(CoreMainForm.MainForm.MakeControlNo(currentBerakningshjalp.PageNo, currentBerakningshjalp.FieldNo), currentBerakningshjalp.MultNo, true);
                    // For forms of series 1 the field is also run through a temporary worksheet,
                    // which is created and cleaned up around the single ProcessControl call.
                    if ((CoreInfo.ApplicationInfo.FormInfo.GetSerie(currentBerakningshjalp.FormNo)) == 1)
                    {
                        WinSkattFormWorksheet winSkattFormWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(currentBerakningshjalp.PageNo, currentBerakningshjalp.MultNo));
                        winSkattFormWorksheet.ProcessControl(CoreMainForm.MainForm.MakeControlNo(currentBerakningshjalp.PageNo, currentBerakningshjalp.FieldNo));
                        WinSkattFormWorksheet.CleanTemporary(winSkattFormWorksheet);
                    }
                    WinSkattMain.Instance.ActiveForm.UpdateCtrls();
                }
            }
            else
            {
                WinSkattMain.Instance.RemoveBerakningshjalpUIElement(WinSkattMain.Instance.ActiveForm.Canvas, target);
            }

            // Clearing the static reference lets the next Open start with a fresh window; the
            // window placement is then written to the registry for the next opening.
            instance = null;
            GeneralDialogFunctions.UpdateWindowToRegistry(GeneralDialogFunctions.Registry.BERAKNINGSHJALP, this);
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Order matters: Initialize must run before ShowDialog, which blocks until the dialog
        /// closes, and the stored window placement is applied in between.
        /// </summary>
        public static void Open(TextBox target)
        {
            instance = new Berakningshjalp();
            instance.Initialize(target);
            GeneralDialogFunctions.UpdateWindowFromRegistry(GeneralDialogFunctions.Registry.BERAKNINGSHJALP, instance, false);
            instance.ShowDialog();
        }

        public void DataGridContextMenuOpen(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            // The last menu item is hidden while the table has fewer than two rows, the same limit
            // that DeleteRow enforces.
            if (dataTable.Rows.Count < 2)
            {
                ((MenuItem)contextMenu.Items[contextMenu.Items.Count - 1]).Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ((MenuItem)contextMenu.Items[contextMenu.Items.Count - 1]).Visibility = System.Windows.Visibility.Visible;
            }
        }

        public void InsertRow(object sender, RoutedEventArgs e)
        {
            this.InsertRow();
        }

        public void DeleteRow(object sender, RoutedEventArgs e)
        {
            this.DeleteRow();
        }

        /// <summary>
        /// The new empty row goes in at the index of the current cell's row, so it lands above that
        /// row, which moves down one place; for example, with the current cell in row 3 the new row
        /// becomes 3 and the old one 4.
        /// </summary>
        public void InsertRow()
        {
            if (dataGrid.SelectedItem != null)
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow[0] = "";
                dataRow[1] = "";

                // The position comes from CurrentCell, while the guard above only checks that a
                // row is selected.
                DataRow targetRow = ((DataRowView)Berakningshjalp.instance.dataGrid.CurrentCell.Item).Row;
                int rowIndex = dataTable.Rows.IndexOf(targetRow);
                dataTable.Rows.InsertAt(dataRow, rowIndex);
                // Accepting changes keeps all rows in the Unchanged state, as CreateNewRow also
                // does.
                dataTable.AcceptChanges();
                FocusInsertedRow(dataTable, dataGrid);
            }
        }
        /// <summary>
        /// After an insert the current cell still belongs to the row that was pushed down, so
        /// rowIndex - 1 is the new row; for example, an insert at 3 leaves the current row at 4,
        /// and container 3 is the new one.
        /// </summary>
        public static void FocusInsertedRow(DataTable dataTable, System.Windows.Controls.DataGrid dataGrid)
        {
            dataGrid.UpdateLayout();
            DataRow targetRow = ((DataRowView)Berakningshjalp.instance.dataGrid.CurrentCell.Item).Row;
            int rowIndex = dataTable.Rows.IndexOf(targetRow);
            DependencyObject DataGridRowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex - 1);
            // Virtualized rows have no container until they are scrolled into view, so the code
            // scrolls, lays out again and retries once, giving up if still nothing is generated.
            if (DataGridRowContainer == null)
            {
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex - 1]);
                dataGrid.UpdateLayout();
                DataGridRowContainer = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex - 1);
                if (DataGridRowContainer == null)
                    return;
            }

            DataGridCellsPresenter DataGridCellsPresenter = GetVisualChild<DataGridCellsPresenter>(DataGridRowContainer as DataGridRow);
            int columnIndex = 0;
            // Goes through the columns until focus lands on a marked text box, or the last column
            // has been tried. Focusing a cell focuses the cell itself, so focus is then moved on to
            // the editor inside it.
            for (; columnIndex < dataGrid.Columns.Count; columnIndex++)
            {
                // Cells are virtualized too; a column whose cell cannot be generated even after
                // scrolling is skipped.
                DataGridCell DataGridCellContainer = (DataGridCell)(DataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex));
                if (DataGridCellContainer == null)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[rowIndex - 1], dataGrid.Columns[columnIndex]);
                    dataGrid.UpdateLayout();
                    DataGridCellContainer = (DataGridCell)(DataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(columnIndex));
                    if (DataGridCellContainer == null)
                        continue;
                }
                DataGridCellContainer.Focus();
                if (Keyboard.FocusedElement.GetType() == typeof(DataGridCell))
                {
                    (Keyboard.FocusedElement as UIElement).MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }

                // The loop stops at the first text box that is hit-test visible, focusable and
                // whose name contains "_FocusOnInsert"; otherwise focus stays wherever the last
                // attempted column left it.
                if (Keyboard.FocusedElement.GetType() == typeof(TextBox))
                {
                    TextBox TextBox = Keyboard.FocusedElement as TextBox;
                    if (TextBox.IsHitTestVisible && TextBox.Focusable && TextBox.Name.Contains("_FocusOnInsert"))
                    {
                        break;
                    }
                }
            }

            // Selects the new row through the view at rowIndex - 1; this relies on SelectedItem
            // being a DataRowView, which InsertRow checked was non-null.
            dataGrid.SelectedItem = ((DataRowView)dataGrid.SelectedItem).DataView[rowIndex - 1];

        }

        /// <summary>
        /// Limits the notes to 1000 characters; pasting 1200 characters keeps the first 1000 and
        /// moves the caret to the end of the document.
        /// </summary>
        public void RichTextBox_Anteckningar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (SkipRichTextBox_Anteckningar_TextChanged_Event)
            {
                return;
            }
            RichTextBox richTextBox = sender as RichTextBox;
            String text = CoreMain.MainCore.GetRichTextBoxText(richTextBox);
            if (text.Length > 1000)
            {
                SkipRichTextBox_Anteckningar_TextChanged_Event = true;
                CoreMain.MainCore.SetRichTextBoxText(richTextBox, text.Substring(0, 1000));
                SkipRichTextBox_Anteckningar_TextChanged_Event = false;
                richTextBox.CaretPosition = richTextBox.Document.ContentEnd;
            }
        }

        /// <summary>
        /// Removes the selected row only while more than one row exists, so the table always keeps
        /// at least one row for editing.
        /// </summary>
        public void DeleteRow()
        {
            if (dataGrid.SelectedItem != null && dataTable.Rows.Count > 1)
            {
                dataTable.Rows.Remove(((DataRowView)dataGrid.SelectedItem).Row);
                dataTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Appends an empty row and accepts it at once so it is not left in the Added state.
        /// </summary>
        public void CreateNewRow()
        {
            DataRow row = dataTable.NewRow();
            row[0] = "";
            row[1] = "";
            dataTable.Rows.Add(row);
            row.AcceptChanges();
        }

        /// <summary>
        /// In formula mode an empty formula gives 0; in table mode each Belopp is parsed with
        /// double.TryParse under the current culture and unparseable text counts as 0, so "100",
        /// "abc" and "50" sum to 150.
        /// </summary>
        public void UpdateSum()
        {
            double sum = 0;
            if (RadioButton_Formelfalt.IsChecked == true)
            {
                if (TextBox_Formel.Text != "")
                {
                    sum = GetFormelValue();
                }
            }
            else
            {
                int i;
                for (i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow row = dataTable.Rows[i];
                    double value = 0;
                    double.TryParse(row[1].ToString(), out value);
                    sum += value;
                }
            }
            // A target Tag starting with "L" rounds the sum with CTMath.Round and shows no
            // decimals; any other or missing Tag shows two decimals, both with thousand
            // separators.
            if (target.Tag != null && target.Tag.ToString().StartsWith("L"))
            {
                sum = CTMath.Round(sum);
                TextBox_Summa.Text = CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(sum.ToString(), 0));
            }
            else
            {
                TextBox_Summa.Text = CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(sum.ToString(), 2));
            }
            // Empty formatted output is shown as "0" so the sum box is never blank.
            if (TextBox_Summa.Text == "")
            {
                TextBox_Summa.Text = "0";
            }
        }

        public double GetFormelValue()
        {
            return MainCore.Calculation.GetCalculatedValue(TextBox_Formel.Text);
        }

        #region Value formula events

        /// <summary>
        /// The formula is evaluated only when the box loses keyboard focus, not on each keystroke.
        /// </summary>
        public void TextBox_Formel_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UpdateSum();
        }

        /// <summary>
        /// Return in the heading box moves focus to the first cell of the first row, scrolling it
        /// into view first when its container has not been generated.
        /// </summary>
        public void Rubrik_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DependencyObject dataGridRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(0);
                if (dataGridRow == null && dataGrid.Items.Count > 0)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[0]);
                    dataGrid.UpdateLayout();
                    dataGridRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(0);
                }

                DataGridCellsPresenter dataGridCellsPresenter = GetVisualChild<DataGridCellsPresenter>(dataGridRow as DataGridRow);
                if (dataGridCellsPresenter != null)
                {
                    DataGridCell dataGridCell = (DataGridCell)(dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(0));
                    if (dataGridCell == null)
                    {
                        dataGrid.ScrollIntoView(dataGrid.Items[0], dataGrid.Columns[0]);
                        dataGrid.UpdateLayout();
                        dataGridCell = (DataGridCell)(dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(0));
                    }
                    dataGridCell.Focus();
                }
            }
        }
        /// <summary>
        /// Depth-first search that checks each child before descending into it and returns the
        /// first descendant of type T, or null when the parent is null or nothing matches.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            if (parent != null)
            {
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
            return default(T);
        }

        /// <summary>
        /// When focus moves to a context menu opened on a grid text box, that box's row becomes the
        /// selection, so InsertRow and DeleteRow act on the row that was right-clicked.
        /// </summary>
        public void LostGridKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null && e.NewFocus.GetType() == typeof(ContextMenu))
            {
                ContextMenu contextMenu = e.NewFocus as ContextMenu;
                contextMenu = e.NewFocus as ContextMenu;
                TextBox textBox = contextMenu.PlacementTarget as TextBox;
                DataRowView dataRowView = textBox.DataContext as DataRowView;
                dataGrid.SelectedItem = dataRowView;
            }
        }

        public void FocusInGridChanged(object sender, RoutedEventArgs e)
        {
            UpdateSum();
        }

        /// <summary>
        /// Grid text boxes get the shared form text box events plus local focus handlers; removing
        /// each handler before adding it keeps one subscription if this is raised more than once
        /// for the same box.
        /// </summary>
        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                TextBox textBox = sender as TextBox;
                WinSkattMain.Instance.AnyForm.SetupDataGridTextboxEvents(textBox);
                textBox.LostFocus -= DataGridTextBox_LostFocus;
                textBox.LostFocus += DataGridTextBox_LostFocus;
                textBox.GotFocus -= DataGridTextBox_GotFocus;
                textBox.GotFocus += DataGridTextBox_GotFocus;
            }
        }
        /// <summary>
        /// Mirrors DataGridElement_Initialized, detaching the shared events and both focus handlers
        /// when a grid text box unloads.
        /// </summary>
        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(System.Windows.Controls.TextBox))
            {
                TextBox textBox = sender as TextBox;
                WinSkattMain.Instance.AnyForm.ClearDataGridTextboxEvents(textBox);
                textBox.LostFocus -= DataGridTextBox_LostFocus;
                textBox.GotFocus -= DataGridTextBox_GotFocus;
            }
        }
        /// <summary>
        /// Selecting the focused box's row keeps SelectedItem on the row being edited, which
        /// DeleteRow and InsertRow rely on.
        /// </summary>
        private void DataGridTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            dataGrid.SelectedItem = (sender as TextBox).DataContext;
        }

        private void DataGridTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdateSum();
        }
        #endregion

        public void Initialize(TextBox target)
        {
            // These subscriptions are undone by the matching Clear calls in WindowClosed.
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(TextBox_Formel);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(TextBox_Rubrik);
            WinSkattMain.Instance.AnyForm.SetupDialogRichTextBoxEvents(RichTextBox_Anteckningar);

            this.target = target;
            dataTable = new DataTable("BerakningshjalpDataTable");
            String[] column_names = { "Specifikation", "Belopp" };
            Object[] column_typeof = { typeof(String), typeof(String) };

            int i;
            for (i = 0; i < column_typeof.Length; i++)
            {
                dataTable.Columns.Add(column_names[i], (Type)column_typeof[i]);
            }
            dataTable.AcceptChanges();

            // The field number is the fourth underscore-separated part of the target's Name, so a
            // name such as "a_b_c_42" loads the aid for field 42 of the active form's current
            // page.
            currentBerakningshjalp = MainCore.BerakningshjalpObject.GetBerakningshjalp(WinSkattMain.Instance.ActiveForm.FormNo, WinSkattMain.Instance.ActiveForm.MultNo, WinSkattMain.Instance.ActiveForm.PageNo, Int64.Parse(target.Name.Split('_')[3]));
            UpdateToDialog(currentBerakningshjalp);
            // The sum is recomputed after loading, so the shown value reflects the loaded rows or
            // formula rather than the stored Summa text.
            UpdateSum();

            String hint = "Rubrik kan anges här";
            // The hint text is recognized again in UpdateFromDialog, so an untouched heading is
            // saved as empty.
            WinSkattMain.Instance.SetHintText(TextBox_Rubrik, hint);
            TextBox_Rubrik.Focus();
            TextBox_Rubrik.SelectAll();
        }

        private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            switch (e.Key)
            {
                // Return, Up and Down move focus between controls on the main canvas and are
                // marked handled so the text box does not process them itself.
                case Key.Return:
                    {
                        GeneralDialogFunctions.FocusNextCtrl(Main_Canvas.Children);
                        e.Handled = true;
                        break;
                    }
                case Key.Up:
                    {
                        GeneralDialogFunctions.FocusNextCtrl_Limited(Main_Canvas.Children, System.Windows.Input.FocusNavigationDirection.Previous);
                        e.Handled = true;
                        break;
                    } 
                case Key.Down:
                    {
                        GeneralDialogFunctions.FocusNextCtrl_Limited(Main_Canvas.Children);
                        e.Handled = true;
                        break;
                    } 
                default:
                    {
                        // In the formula box any key not accepted by IsKeyValidForCalculation is
                        // swallowed, so only calculation input reaches the text.
                        if (textBox == TextBox_Formel)
                        {
                            bool isKeyValid = CoreMain.MainCore.Calculation.IsKeyValidForCalculation(e.Key);
                            if (!isKeyValid)
                            {
                                e.Handled = true;
                            }
                        }
                        break;
                    } 
            }
        }

        public void ButtonPressed(object sender, RoutedEventArgs e)
        {
            if (sender == Button_Spara)
            {
                // saved must be set before Close, because WindowClosed runs during Close and reads
                // it.
                saved = true;
                // The object is refreshed from the dialog before it is stored, so the stored Summa
                // is the currently displayed text.
                UpdateFromDialog(currentBerakningshjalp);
                CoreMain.MainCore.BerakningshjalpObject.SaveBerakningshjalp(currentBerakningshjalp);
                this.Close();
            }
            else if (sender == Button_Radera)
            {
                // Removes the stored aid before closing; WindowClosed then checks whether one
                // still exists for the field.
                CoreMain.MainCore.BerakningshjalpObject.RemoveBerakningshjalp(currentBerakningshjalp);
                this.Close();
            }
            else if (sender == Button_Utskrift)
            {
                // Printing creates form 193, mult 1, prepares it through a template worksheet,
                // prints it and deletes it again, all within this click.
                List<Form> formlist = new List<Form>();
                WinSkattMain.Instance.CreateForm(193, 1);
                Form informationform = WinSkattMain.Instance.FormModel.GetForm(193, 1);
                WinSkattFormWorksheet winSkattFormWorksheet = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(informationform.GetFirstPageNo(), informationform.MultNo);
                winSkattFormWorksheet.PreProcessForm();
                winSkattFormWorksheet.UpdateCtrls();
                formlist.Add(informationform);
                WinSkattMain.Instance.Print(formlist, true, true, false);
                WinSkattMain.Instance.DeleteForm(193, 1);
                formlist.Clear();
            }
            else if (sender == Button_Avbryt)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The two radio buttons are kept mutually exclusive here; each mode enables only its own
        /// input, the grid or the formula box, and the sum is recomputed for the newly chosen mode.
        /// </summary>
        public void RadioButtonStatusChanged(object sender, RoutedEventArgs e)
        {
            if (sender == RadioButton_Summeringstabell)
            {
                if (RadioButton_Summeringstabell.IsChecked == true)
                {
                    RadioButton_Formelfalt.IsChecked = false;
                    dataGrid.IsEnabled = true;
                    TextBox_Formel.IsEnabled = false;
                }
            }
            else
            {
                if (RadioButton_Formelfalt.IsChecked == true)
                {
                    RadioButton_Summeringstabell.IsChecked = false;
                    dataGrid.IsEnabled = false;
                    TextBox_Formel.IsEnabled = true;
                }
            }
            UpdateSum();
        }

        /// <summary>
        /// Rebuilds the row list from the table in row order, clearing the list first so earlier
        /// rows are not duplicated; the table choice is stored as BEDOMNING and anything else as
        /// FORMEL.
        /// </summary>
        public void UpdateFromDialog(MainCore.BerakningshjalpObject obj)
        {
            obj.BeloppRowList.Clear();
            obj.Rubrik = TextBox_Rubrik.Text;
            MainCore.HintText ht = MainCore.GetHintText(TextBox_Rubrik);
            // A heading that still equals the hint text is stored as an empty string, so the
            // placeholder never becomes data.
            if (ht != null && obj.Rubrik == ht.hintText)
            {
                obj.Rubrik = "";
            }
            obj.Summa = TextBox_Summa.Text;
            obj.Anteckningar = MainCore.GetRichTextBoxText(RichTextBox_Anteckningar);
            obj.Formel = TextBox_Formel.Text;
            obj.RadioButtonStatus = (RadioButton_Summeringstabell.IsChecked == true) ? BerakningshjalpObject_Radio_Status.BEDOMNING : BerakningshjalpObject_Radio_Status.FORMEL;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                MainCore.BerakningshjalpObject.BerakningshjalpObject_Row newRow = new CoreMain.MainCore.BerakningshjalpObject.BerakningshjalpObject_Row();
                newRow.Specifikation = dataTable.Rows[i][0].ToString();
                newRow.Belopp = dataTable.Rows[i][1].ToString();
                obj.BeloppRowList.Add(newRow);
            }
        }

        /// <summary>
        /// Both radio buttons are cleared before one is set, and stored rows are appended as empty
        /// rows and then filled; with no stored rows the table starts with 8 empty rows.
        /// </summary>
        public void UpdateToDialog(MainCore.BerakningshjalpObject obj)
        {
            dataTable.Rows.Clear();
            TextBox_Rubrik.Text = obj.Rubrik;
            TextBox_Summa.Text = obj.Summa;
            MainCore.SetRichTextBoxText(RichTextBox_Anteckningar, obj.Anteckningar);
            TextBox_Formel.Text = obj.Formel;
            RadioButton_Formelfalt.IsChecked = false;
            RadioButton_Summeringstabell.IsChecked = false;
            if (obj.RadioButtonStatus == BerakningshjalpObject_Radio_Status.BEDOMNING)
            {
                RadioButton_Summeringstabell.IsChecked = true;
            }
            else
            {
                RadioButton_Formelfalt.IsChecked = true;
            }
            for (int i = 0; i < obj.BeloppRowList.Count; i++)
            {
                CreateNewRow();
                dataTable.Rows[i][0] = obj.BeloppRowList[i].Specifikation;
                dataTable.Rows[i][1] = obj.BeloppRowList[i].Belopp;
            }
            dataTable.AcceptChanges();
            if (dataTable.Rows.Count == 0)
            {
                for (int i = 0; i < 8; i++)
                {
                    CreateNewRow();
                }
            }

            // The table is bound only after it has been filled, so the grid shows the loaded rows.
            dataGrid.DataContext = dataTable;
        }
    }
}
