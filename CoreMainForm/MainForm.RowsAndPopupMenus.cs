#region Using Directives

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Linq;

using CoreFormModel;
using CoreMain;
using ActiproSoftware.Windows.Controls.Calendar;
using System;
using CoreSharedResources.Dialogs;
using CoreEventManager;
#endregion

namespace CoreMainForm
{
    public partial class MainForm : FormControlEvent
    {
        #region Public Methods

        /// <summary>
        /// Metod för att infoga rad i ruta som beräknas av sida 0102
        /// </summary>
        /// <param name="lastControlNoArray"></param>
        /// <param name="controlNo"></param>
        /// <param name="stepSizeArray"></param>
        /// <param name="controlNoEnd"></param>
        /// <returns></returns>
        public int InsertRow(long[] lastControlNoArray, long controlNo, long[] stepSizeArray, long controlNoEnd)
        {
            // Returns 1 when the rows were shifted and 0 when the last row still holds data. In
            // both cases the Berakningshjalp UI elements are rebuilt before returning.
            int success = 1;

            // Steps to go back (from last visible row to the one we want to delete)
            int steps = 0;
            // Counts the rows from the last visible row up to controlNoEnd, moving by the first
            // column's step. For example, start 100, step 10 and end 130 give steps = 4. If the
            // start already lies past controlNoEnd, steps stays 0.
            for (long i = lastControlNoArray[0]; i <= controlNoEnd; i += stepSizeArray[0])
            {
                steps++;
            }

            // Backup (so we can reference the original value later)
            long[] lastControlNoArrayCopy = new long[lastControlNoArray.Length];
            // The caller's array is never changed. All the stepping below is done on this copy.
            for (int i = 0; i < lastControlNoArray.Length; i++)
            {
                lastControlNoArrayCopy[i] = lastControlNoArray[i];
            }

            // Step back to our row
            int columnIndex = -1;
            // Walks back from controlNo one row at a time until one column of the copy matches.
            // columnIndex records which column that was. If nothing matches within steps + 1 rows,
            // columnIndex stays -1, and the indexing below would then fail.
            for (int i = 0; i <= steps; i++)
            {
                for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                {
                    // Each column uses its own step, so columns may advance at different rates.
                    long currrentControlNo = controlNo - (i * stepSizeArray[j]);
                    if (lastControlNoArrayCopy[j] == currrentControlNo)
                    {
                        columnIndex = j;

                        break;
                    }
                }

                if (columnIndex != -1)
                {
                    break;
                }
            }

            // We want "column" or whatever to be at the last "page"
            for (int i = 0; i < steps - 1; i++)
            {
                for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                {
                    lastControlNoArrayCopy[j] = lastControlNoArrayCopy[j] + stepSizeArray[j];
                }
            }

            // Now we know how many steps to go back to get to the "target"
            long stepsBack = (lastControlNoArrayCopy[columnIndex] - controlNo) / stepSizeArray[columnIndex];

            // Check if any field contains anything, if so cancel, infoga raden  går ej i denna ruta.
            if (!IsAnythingInFields(this.GetMultNo(), lastControlNoArrayCopy))
            {
                // Works from the bottom upwards, moving each row down one step. Rows are vacated
                // in that order so no value is overwritten before it has been moved.
                for (int i = 0; i < stepsBack; i++)
                {
                    for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                    {
                        // We want to move the "column" to the "past"
                        lastControlNoArrayCopy[j] = lastControlNoArrayCopy[j] - stepSizeArray[j];
                    }

                    // up is false, so MoveRow adds the step and each value lands one row lower.
                    MoveRow(lastControlNoArrayCopy, false, stepSizeArray);
                }
            }
            else
            {
                // The message text is user-facing Swedish. success = 0 tells the caller that
                // nothing was moved.
                QuickMessage.Show("Kan inte infoga rad (sista raden är inte tom)", QuickMessage.Image.Error);
                success = 0;
            }

            // Helper UI elements are attached to particular fields. They are rebuilt after the
            // shift so they follow the moved fields.
            MainCore.Instance.RemoveAllBerakningshjalpUIElements(this.Canvas);
            MainCore.Instance.SetupBerakningshjalpUIElements(this.Canvas);
            return success; // success 0 = error call, 1=OK
        }

        /// <summary>
        /// Overload for DeleteRow
        /// </summary>
        /// <param name="lastControlNoArray"></param>
        /// <param name="controlNo"></param>
        /// <param name="stepSize"></param>
        /// <param name="controlNoEnd"></param>
        public void DeleteRow(long[] lastControlNoArray, long controlNo, long stepSize, long controlNoEnd)
        {
            // Gives every column the same step and forwards to the array overload.
            long[] stepSizeArray = new long[lastControlNoArray.Length];

            for (int i = 0; i < stepSizeArray.Length; i++)
            {
                stepSizeArray[i] = stepSize;
            }

            DeleteRow(lastControlNoArray, controlNo, stepSizeArray, controlNoEnd);
        }

        /// <summary>
        /// Metod för att radera rad i ruta som beräknas av sida 0102
        /// </summary>
        /// <param name="lastControlNoArray">Sista rutans controlNo</param>
        /// <param name="controlNo">Den ruta som ska raderas</param>
        /// <param name="stepSizeArray"></param>
        /// <param name="controlNoEnd"></param>
        public void DeleteRow(long[] lastControlNoArray, long controlNo, long[] stepSizeArray, long controlNoEnd)
        {
            // Steps to go back (from last visible row to the one we want to delete)
            int steps = 0;
            // Uses the same row counting as InsertRow, so both methods agree on where the table
            // ends.
            for (long i = lastControlNoArray[0]; i <= controlNoEnd; i += stepSizeArray[0])
            {
                steps++;
            }

            // Backup (so we can reference the original value later)
            long[] lastControlNoArrayCopy = new long[lastControlNoArray.Length];
            for (int i = 0; i < lastControlNoArray.Length; i++)
            {
                lastControlNoArrayCopy[i] = lastControlNoArray[i];
            }

            // Step back to our row
            int columnIndex = -1;
            for (int i = 0; i <= steps; i++)
            {
                for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                {
                    long currrentControlNo = controlNo - (i * stepSizeArray[j]);
                    if (lastControlNoArrayCopy[j] == currrentControlNo)
                    {
                        columnIndex = j;

                        break;
                    }
                }

                if (columnIndex != -1)
                {
                    break;
                }
            }

            // We want "column" or whatever to be at the last "page"
            for (int i = 0; i < steps - 1; i++)
            {
                for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                {
                    lastControlNoArrayCopy[j] = lastControlNoArrayCopy[j] + stepSizeArray[j];
                }
            }

            // Now we know how many steps to go back to get to the "target"
            long stepsBack = (lastControlNoArrayCopy[columnIndex] - controlNo) / stepSizeArray[columnIndex];
            // Rewinds the copy from the final row back to the row being deleted.
            for (int i = 0; i < lastControlNoArrayCopy.Length; i++)
            {
                // We want to move the "column" to the current row
                lastControlNoArrayCopy[i] = lastControlNoArrayCopy[i] - (stepsBack * stepSizeArray[i]);
            }

            // Works from the deleted row downwards. Each following row moves up one step (up =
            // true) into the slot just vacated, so the deleted row's data is overwritten first.
            for (int i = 0; i < stepsBack; i++)
            {
                for (int j = 0; j < lastControlNoArrayCopy.Length; j++)
                {
                    // We want to move the "column" to the "past"
                    lastControlNoArrayCopy[j] = lastControlNoArrayCopy[j] + stepSizeArray[j];
                }

                MoveRow(lastControlNoArrayCopy, true, stepSizeArray);
            }

            // If the row "going to be deleted" is the last one, clear it (instead of moving it down)
            if (stepsBack == 0 && lastControlNoArrayCopy[0] == controlNoEnd)
            {
                for (int i = 0; i < lastControlNoArrayCopy.Length; i++)
                {                
                    // A null value clears the field.
                    SetField(lastControlNoArrayCopy[i], null);
                    MainCore.IsDirty = true;

                    // Removes the helper entry that belonged to the cleared field, so it is not
                    // sent along with the other data.
                    if (MainCore.BerakningshjalpObject.BerakningshjalpExist(ControlNoToFormNo(lastControlNoArrayCopy[i]),
                    this.MultNo, ControlNoToPageNo(lastControlNoArrayCopy[i]),
                    ControlNoToFieldNo(lastControlNoArrayCopy[i])))
                    {
                        //Ta bort från listan som innehåller alla beräkningsgrejer som ska med till server.
                        MainCore.BerakningshjalpObject berakningshjalp = MainCore.BerakningshjalpObject.GetBerakningshjalp(ControlNoToFormNo(lastControlNoArrayCopy[i]),
                        this.MultNo, ControlNoToPageNo(lastControlNoArrayCopy[i]),
                        ControlNoToFieldNo(lastControlNoArrayCopy[i]));
                        MainCore.BerakningshjalpObject.RemoveBerakningshjalp(berakningshjalp);
                    }
                }
            }

            MainCore.Instance.RemoveAllBerakningshjalpUIElements(this.Canvas);
            MainCore.Instance.SetupBerakningshjalpUIElements(this.Canvas);
        }

        /// <summary>
        /// Metod för att flytta rad
        /// </summary>
        /// <param name="controlNoArray"></param>
        /// <param name="up"></param>
        /// <param name="stepSizeArray"></param>
        private void MoveRow(long[] controlNoArray, bool up, long[] stepSizeArray)
        {
            // Moves every column of a single row. The destination is controlNo + step, or
            // controlNo - step when up is true.
            for (int i = 0; i < controlNoArray.Length; i++)
            {
                long step = stepSizeArray[i];

                if (up)
                {
                    step = -step;
                }

                double value = GetField(controlNoArray[i], null);
                string xValue = GetXField(controlNoArray[i], null);

                // Text content takes precedence over the numeric value. If neither text nor a
                // non-zero number is present, the destination is cleared. This means a field
                // holding exactly 0 is moved as empty.
                if (xValue != "")
                {
                    SetField(controlNoArray[i] + step, xValue);
                }
                else if (value != 0)
                {
                    SetField(controlNoArray[i] + step, value);
                }
                else
                {
                    SetField(controlNoArray[i] + step, null);
                }

                // The source field is always emptied after its content is copied out.
                SetField(controlNoArray[i], null);
                MainCore.IsDirty = true;

                // If the destination field already has a helper entry, that entry is removed
                // first. MoveBerakningshjalp then brings the source field's entry across, and
                // afterwards at most one entry refers to the destination.
                if (MainCore.BerakningshjalpObject.BerakningshjalpExist(ControlNoToFormNo(controlNoArray[i]),
                    this.MultNo, ControlNoToPageNo(controlNoArray[i]),
                    ControlNoToFieldNo(controlNoArray[i] + step)))
                {
                    //Ta bort från listan som innehåller alla beräkningsgrejer som ska med till server.
                    MainCore.BerakningshjalpObject berakningshjalp = MainCore.BerakningshjalpObject.GetBerakningshjalp(ControlNoToFormNo(controlNoArray[i]),
                    this.MultNo, ControlNoToPageNo(controlNoArray[i]),
                    ControlNoToFieldNo(controlNoArray[i] + step));
                    MainCore.BerakningshjalpObject.RemoveBerakningshjalp(berakningshjalp);
                }
                MainCore.BerakningshjalpObject.MoveBerakningshjalp(ControlNoToFormNo(controlNoArray[i]),
                       this.MultNo, ControlNoToPageNo(controlNoArray[i]),
                       ControlNoToFieldNo(controlNoArray[i]), ControlNoToFieldNo(controlNoArray[i] + step));
            }
        }

        /// <summary>
        /// Metod som kollar om ett controlNo finns i given controlNo-range
        /// </summary>
        /// <param name="controlNo"></param>
        /// <param name="stepSize"></param>
        /// <param name="controlNoEnd"></param>
        /// <param name="controlNoInList"></param>
        /// <returns></returns>
        public bool IsControlNoIn(long controlNo, long stepSize, long controlNoEnd, long[] controlNoInList)
        {
            long[] stepSizeArray = new long[controlNoInList.Length];

            for (int i = 0; i < stepSizeArray.Length; i++)
            {
                stepSizeArray[i] = stepSize;
            }

            return IsControlNoIn(controlNo, stepSizeArray, controlNoEnd, controlNoInList);
        }

        /// <summary>
        /// Metod som kollar om ett controlNo finns i given controlNo-range
        /// </summary>
        /// <param name="controlNo"></param>
        /// <param name="stepSizeArray"></param>
        /// <param name="controlNoEnd"></param>
        /// <param name="controlNoInList"></param>
        /// <returns></returns>
        public bool IsControlNoIn(long controlNo, long[] stepSizeArray, long controlNoEnd, long[] controlNoInList)
        {
            // A null list means no range was given, so nothing can match.
            if (controlNoInList == null)
            {
                return false;
            }

            long steps = 0;
            // Counts the rows in the range in the same way as InsertRow and DeleteRow.
            for (long i = controlNoInList[0]; i <= controlNoEnd; i += stepSizeArray[0])
            {
                steps++;
            }

            long[] controlNoListCopy = new long[controlNoInList.Length];
            for (int i = 0; i < controlNoInList.Length; i++)
            {
                controlNoListCopy[i] = controlNoInList[i];
            }

            // When steps is 0, the start lies past controlNoEnd. The first row is then still
            // checked once, and the break below prevents an endless loop.
            for (int i = 0; i < steps || steps == 0; i++)
            {
                for (int j = 0; j < controlNoListCopy.Length; j++)
                {
                    if (controlNo == controlNoListCopy[j])
                    {
                        return true;
                    }

                    // Each column advances by its own step once it has been checked, which walks
                    // the range row by row.
                    controlNoListCopy[j] += stepSizeArray[j];
                }

                if (steps == 0)
                {
                    break;
                }
            }

            return false;
        }


        /// <summary>
        /// Metod för att initiera pop up-meny med samma innehåll för flera ramar (ett stegvärde, som kan innehålla x antal controlNo/objekt (lodrätt-rad))
        /// </summary>
        /// <param name="stepSize"></param>
        /// <param name="controlNoEnd"></param>
        /// <param name="items"></param>
        /// <param name="controlNoList"></param>
        public void InitializePopupMenu(long stepSize, long controlNoEnd, string[] items, params long[] controlNoList)
        {
            long[] stepSizeArray = new long[controlNoList.Length];

            for (int i = 0; i < stepSizeArray.Length; i++)
            {
                stepSizeArray[i] = stepSize;
            }

            InitializePopupMenu(stepSizeArray, controlNoEnd, items, controlNoList);
        }

        public void InitializePopupMenu(long[] stepSizeArray, long controlNoEnd, string[] items, params long[] controlNoList)
        {
            InitializePopupMenu(stepSizeArray, controlNoEnd, items, false, controlNoList);
        }

        public void InitializePopupMenu(long stepSize, long controlNoEnd, string[] items, bool leftandright, params long[] controlNoList)
        {
            long[] stepSizeArray = new long[controlNoList.Length];

            for (int i = 0; i < stepSizeArray.Length; i++)
            {
                stepSizeArray[i] = stepSize;
            }

            InitializePopupMenu(stepSizeArray, controlNoEnd, items, leftandright, controlNoList);
        }

        public void InitializePopupMenu(long[] stepSizeArray, long controlNoEnd, string[] items, bool leftandright, params long[] controlNoList)
        {
            // Menus are attached to controls found on the Canvas. Without a Canvas there is
            // nothing to attach them to.
            if (Canvas == null)
            {
                return;
            }
            
            // Kopia av inskickad array, som vi lägger till steg på
            long[] controlNoListCopy = new long[controlNoList.Length];
            for (int i = 0; i < controlNoList.Length; i++)
            {
                controlNoListCopy[i] = controlNoList[i];
            }

            string[] itemsCopy = items;

            int steps = 0;
            // Counts how many rows the menu should cover. If the start already lies past
            // controlNoEnd, at least one row is still handled.
            for (long i = controlNoListCopy[0]; i <= controlNoEnd; i += stepSizeArray[0])
            {
                steps++;
            }

            if (steps == 0)
            {
                steps = 1;
            }

            for (int i = 0; i < steps; i++)
            {
                for (int j = 0; j < controlNoListCopy.Length; j++)
                {
                    // The control name is built as the form name up to its last underscore, then
                    // the page within the form, then the field number. Each page number step of 5
                    // inside the form counts as one page. For example, with form 1, page number
                    // 1010 gives (1010 - 1000) / 5 + 1 = 3.
                    string formPrefix = formName.Substring(0, formName.LastIndexOf('_'));
                    string pageInForm = (((ControlNoToPageNo(controlNoListCopy[j]) - ControlNoToFormNo(controlNoListCopy[j]) * 1000) / 5) + 1).ToString();
                    string name = formPrefix + "_" + pageInForm + "_" + ControlNoToFieldNo(controlNoListCopy[j]);
                    TextBox textBox = null;
                    TextBlock textBlock = null;

                    // Either a TextBox or a TextBlock may carry the name. The TextBox is tried
                    // first.
                    textBox = Canvas.FindName(name) as TextBox;

                    if (textBox == null)
                    {
                        textBlock = Canvas.FindName(name) as TextBlock;
                    }


                    if (textBlock != null)
                    {
                        ContextMenu contextMenu = new ContextMenu();

                        for (int k = 0; k < itemsCopy.Length; k++)
                        {
                            MenuItem menuItem = new MenuItem();
                            // The numeric suffix of "index" + k is later parsed to obtain the
                            // chosen position.
                            menuItem.Name = "index" + k;
                            menuItem.Header = (itemsCopy[k]);
                            // The Tag carries the row's controlNo, so the click handler can tell
                            // which row was clicked.
                            menuItem.Tag = (controlNoListCopy[j]);
                            menuItem.Click += PopUpMenuClick;
                            contextMenu.Items.Add(menuItem);
                        }

                        textBlock.ContextMenu = contextMenu;

                        if (leftandright)
                        {
                            textBlock.PreviewMouseLeftButtonUp += OpenPopupMenu;
                        }

                        // A column advances to its next row only when a control was found for it.
                        // A missing control therefore leaves that column on the same controlNo for
                        // the next pass.
                        controlNoListCopy[j] = controlNoListCopy[j] + stepSizeArray[j];
                    }
                    else if (textBox != null)
                    {
                        // TextBoxes do not receive a ContextMenu here. Their items are registered
                        // with the manager and inserted later through AddToContextMenu.
                        for (int k = 0; k < itemsCopy.Length; k++)
                        {
                            InitializePopupMenuTarget target = new InitializePopupMenuTarget(textBox, ("index" + k), itemsCopy[k], controlNoListCopy[j]);
                            InitializePopupMenuTargetManager.Instance.Add(target);
                        }

                        if (leftandright)
                        {
                            textBox.PreviewMouseLeftButtonUp += OpenPopupMenu;
                        }

                        controlNoListCopy[j] = controlNoListCopy[j] + stepSizeArray[j];
                    }
                }
            }
        }

        private void OpenPopupMenu(Object sender, MouseButtonEventArgs e)
        {
            // The sender may be a TextBlock or a TextBox, so it is handled as a FrameworkElement.
            FrameworkElement element = sender as FrameworkElement;
            if (e.ChangedButton == MouseButton.Left && element != null && element.ContextMenu != null)
            {
                element.ContextMenu.IsOpen = true;
            }
        }
        /// <summary>
        /// Metod för att initiera pop up-meny med given content i dynamisk ordning
        /// </summary>
        /// <param name="controlNo"></param>
        /// <param name="menuItemLabelList"></param>
        public void InitializePopupMenu(long controlNo, string[] menuItemLabelList)
        {
            if (Canvas == null)
            {
                return;
            }

            ContextMenu contextMenu = new ContextMenu();

            string controlNoString = GetControlNo(controlNo);
            TextBox textBox = Canvas.FindName(controlNoString) as TextBox;

            int index = 0;
            foreach (string item in menuItemLabelList)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Name = "index" + index;
                menuItem.Tag = (controlNo);
                menuItem.Header = (item);
                menuItem.Click += PopUpMenuClick;

                contextMenu.Items.Add(menuItem);
                // Reassigning the same menu on every pass has no further effect. After the loop,
                // the TextBox holds one menu containing all the items.
                textBox.ContextMenu = contextMenu;
                index++;
            }
        }

        /// <summary>
        /// Metod för att initiera popup-meny för aktuel ruta och vad dess innehåll är vid öppning av popup-menyn
        /// </summary>
        /// <param name="controlNo"></param>
        public void InitializePopupMenu(long controlNo)
        {
            if (Canvas == null)
            {
                return;
            }
            
            ContextMenu contextMenu = new ContextMenu();
            // The Tag stores controlNo so that DynamicPopUpContextMenuOpened can rebuild the items
            // each time the menu opens.
            contextMenu.Tag = controlNo;

            TextBox textBox = GetControlObject(controlNo, null) as TextBox;
            if (textBox == null) return;

            // Removing the handler before adding it prevents duplicate handlers when this method
            // is called more than once for the same box.
            textBox.PreviewMouseRightButtonUp -= DynamicPopUpContextMenuOpened;
            textBox.PreviewMouseRightButtonUp += DynamicPopUpContextMenuOpened;
            textBox.ContextMenu = contextMenu;
        }

        public void DeInitializePopupMenu(long controlNo)
        {
            if (Canvas == null)
            {
                return;
            }

            TextBox textBox = GetControlObject(controlNo, null) as TextBox;
            if (textBox == null) return;

            textBox.PreviewMouseRightButtonUp -= DynamicPopUpContextMenuOpened;
            textBox.ContextMenu = null;
        }

        private void DynamicPopUpContextMenuOpened(Object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            ContextMenu contextMenu = textBox.ContextMenu;

            if (contextMenu == null)
            {
                return;
            }

            // controlNo is being used for both keys and parameters in ProcessDynamicContextPopUpMenuItems
            long controlNo = contextMenu.Tag != null ? (long)contextMenu.Tag : 0;
            // The items are rebuilt on every right-click, so the menu always reflects the field's
            // content at that moment.
            contextMenu.Items.Clear();

            string[] menuItemLabelList = ProcessDynamicContextPopUpMenuItems(controlNo);

            // When the items come back null, the cleared menu is left empty.
            if (menuItemLabelList == null)
            {
                return;
            }

            for (int i = 0; i < menuItemLabelList.Length; i++)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Header = (menuItemLabelList[i]);
                menuItem.Tag = controlNo;
                menuItem.Name = "index" + i;
                menuItem.Click += PopUpMenuClick;

                contextMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Pop up - menyval event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopUpMenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem.Tag != null)
            {
                long controlNo = (long)menuItem.Tag;

                // A controlNo of 0 is rebuilt as FormNo * 1000000 plus the field number.
                if (controlNo == 0)
                {
                    controlNo = FormNo * 1000000 + ControlNoToFieldNo(menuItem.Tag.ToString());
                }

                // The prefix "index" has 5 characters, so Substring(5) gives the item position.
                // Adding 1 makes it 1-based, so "index2" becomes 3.
                long index = long.Parse(menuItem.Name.Substring(5)) + 1;

                ProcessRightMouseButtonDown(controlNo, index);
                MainCore.IsDirty = true;
            }

            UpdateCtrls();
            e.Handled = true;
        }

        #endregion
        #region Eventhandler Methods

        /// <summary>
        /// Eventhanterare för GotKeyboardFocus utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void GotKeyboardFocus_NoStoreCtrlData(object sender, KeyboardFocusChangedEventArgs e)
        {

            // Skips the first focus and any refocus of the same element.
            if (e.NewFocus != null && e.OldFocus != null && e.NewFocus != e.OldFocus)
            {
                TextBox textBox = sender as TextBox;
                lastFocusedTextBox = textBox;
                // The Tag holds the value type code. These codes decide both how spaces are
                // removed and how decimals are formatted.
                string valueType = textBox.Tag != null ? textBox.Tag.ToString() : "";

                
                //Remove white spaces
                if (valueType == "L" || valueType == "LF" || valueType == "LS" || valueType == "D"
                || valueType == "DD" || valueType == "DS" || valueType == "DDS" || valueType == "F"
                || valueType == "FD" || valueType == "FS")
                {
                    string tempString = textBox.Text;
                    // The spaces removed here are the display grouping spaces. This leaves plain
                    // digits while the user edits.
                    tempString = tempString.Replace(" ", "");
                    textBox.Text = tempString;
                    textBox.TextAlignment = TextAlignment.Left;
                }
                
                //Two decimals
                if (valueType == "D" || valueType == "DS")
                {
                    if (textBox.Text != "")
                    {
                        // Double.Parse throws on text that cannot be parsed.
                        // TextChanged_NoStoreCtrlData normally empties such text first.
                        textBox.Text = string.Format("{0:0.00}", Double.Parse(textBox.Text));
                    }

                }
                //4 decimals
                else if (valueType == "F")
                {
                    if (textBox.Text != "")
                    {
                        textBox.Text = string.Format("{0:0.0000}", Double.Parse(textBox.Text));
                    }
                }

                // When focus arrived through Tab, the whole content is selected so that typing
                // replaces it. The flag is then reset.
                if (TabPressed)
                {
                    textBox.SelectAll();
                    this.TabPressed = false;
                }
            }
        }

        /// <summary>
        /// Eventhanterare för LostKeyboardFocus utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LostKeyboardFocus_NoStoreCtrlData(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            // If there is not a new focused item yet, or if we are focusing the ContextMenu
            // If we are focusing content inside the canvas from the pop-up menu, e.NewFocus is the MenuItem
            // We don't want to move the scroll viewer, or do any other operations, when we do this
            if (e.NewFocus == null || (e.NewFocus != null && e.NewFocus.GetType() == typeof(ContextMenu)))
            {
                return;
            }

            // Just move focus to the MainWindow, recently not does show focus rectangle either
            if (e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ApplicationButton)
                || e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton)
                || e.NewFocus.GetType() == typeof(Hyperlink))
            {

                SetFocusOnScrollViewer();
            }
            else if (e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
            {
                // If we are moving focus to the showDebugInfo-button or a button in the ribbon
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = e.NewFocus as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

                // Only ribbon buttons tagged "RF" move focus back to the scroll viewer.
                if (button.Tag != null && button.Tag.ToString() == "RF")
                {
                    SetFocusOnScrollViewer();
                }
            }

            // Changes text in textbox depending on data type and content
            // showDebugInfo => DO NOT UPDATE
            if (MainCore.showDebugInfo)
            {
                return;
            }

            // !myForm.isInFile => DO NOT UPDATE
            if (!MainCore.IsInFile)
            {
                return;
            }

            // Formatting is skipped both in debug mode and when no file is loaded.
            textBox = this.FormatTxtBoxContentWhenLostFocus(textBox, e);
        }


        /// <summary>
        /// Eventhanterare för MouseMove utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseMove_NoStoreCtrlData(object sender, MouseEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            // The first drag after the mouse enters selects all the text, but only when nothing is
            // selected yet. ShouldSelect makes this happen once per entry.
            if (e.LeftButton == MouseButtonState.Pressed && ShouldSelect)
            {
                if (textBox.Text != "" && textBox.SelectedText == "")
                {
                    textBox.SelectAll();
                }

                ShouldSelect = false;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Eventhanterare för MouseEnter utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEnter_NoStoreCtrlData(object sender, MouseEventArgs e)
        {
            ShouldSelect = true;
            e.Handled = true;
        }

        /// <summary>
        /// Eventhanterare för MouseLeave utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseLeave_NoStoreCtrlData(object sender, MouseEventArgs e)
        {
            ShouldSelect = false;
            e.Handled = true;
        }

        /// <summary>
        ///  Eventhanterare för LostFocus utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LostFocus_NoStoreCtrlData(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox.Text != "")
            {
                try
                {
                    textBox.Select(0, 0);
                }
                catch (NullReferenceException)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Eventhanterare för TextChanged utan att spara data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TextChanged_NoStoreCtrlData(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            if (textBox.Tag == null)
            {
                return;
            }

            string valueType = textBox.Tag.ToString();
            string value = textBox.Text;

            double valueND = 0;
            if (valueType == "L" || valueType == "LF" || valueType == "LS" || valueType == "D" 
                || valueType == "DD" || valueType == "DS" || valueType == "DDS" || valueType == "F" 
                || valueType == "FD" || valueType == "FS") 
            {
                // For numeric types, any text that does not parse is cleared as soon as it is
                // typed. A lone "-" is allowed so that a negative number can be started.
                if (value != "" && value != "-" && !double.TryParse(value, out valueND))
                {
                    textBox.Text = "";
                }
            }
            
        }
        #endregion
        #region Keyboard methods
        public void ComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (MainCore.showDebugInfo)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Return:
                    FocusNextCtrl(FocusNavigationDirection.Next);
                    e.Handled = true;
                    break;

                case Key.Tab:
                    this.TabPressed = true;
                    break;
            }
        }
        #endregion
        #region DateTimePicker methods

        public void ValidateDateTextBox(TextBox textBox)
        {
            TextBox tempTextBox = textBox;

            long parsedNumber = 0;
            string strValue0;
            string strValue1;
            string strValue2;
            string strValue3;
            string strValue4;
            string strValue5;
            string strValue6;

            // The placeholder text and an empty box are left alone.
            if (tempTextBox.Text != "" && tempTextBox.Text != "ÅÅÅÅMMDD")
            {
                bool errorInput = true;

                // "D" is a shortcut for today's date, in the current culture's short date format.
                if (tempTextBox.Text.ToUpper() == "D")
                {
                    tempTextBox.Text = System.DateTime.Today.ToShortDateString();
                    errorInput = false;
                }
                else if (tempTextBox.Text.Length == 6)
                {
                    if (long.TryParse(tempTextBox.Text, out parsedNumber) == true)
                    {
                        string century = "19";

                        // The century is chosen with the next year as the pivot. For example, in
                        // 2024 the two-digit years 00 to 25 become 20xx and 26 to 99 become 19xx.
                        if (long.Parse(tempTextBox.Text.Substring(0, 2)) <= long.Parse((DateTime.Now.Year + 1).ToString().Substring(2, 2)))
                        {
                            century = "20";
                        }

                        strValue0 = century + tempTextBox.Text[0].ToString() + tempTextBox.Text[1].ToString();
                        strValue1 = tempTextBox.Text[2].ToString() + tempTextBox.Text[3].ToString();
                        strValue2 = tempTextBox.Text[4].ToString() + tempTextBox.Text[5].ToString();
                        string strDate = strValue0 + "-" + strValue1 + "-" + strValue2;

                        try
                        {
                            // The call is made only for its exception, which rejects impossible
                            // dates such as 2023-02-30.
                            DateTime.Parse(strDate);
                            tempTextBox.Text = (strValue0 + "-" + strValue1 + "-" + strValue2);
                            errorInput = false;
                        }
                        // System.FormatException , System.ArgumentOutOfRangeExceptio
                        catch
                        {
                            errorInput = true;
                            tempTextBox.Text = "";
                        }
                    }
                    else
                    {
                        tempTextBox.Text = "";
                    }
                }
                else if (tempTextBox.Text.Length == 8)
                {
                    if (long.TryParse(tempTextBox.Text, out parsedNumber) == true)
                    {
                        strValue3 = tempTextBox.Text[0].ToString() + tempTextBox.Text[1] + tempTextBox.Text[2] + tempTextBox.Text[3];
                        strValue4 = tempTextBox.Text[4].ToString() + tempTextBox.Text[5];
                        strValue5 = tempTextBox.Text[6].ToString() + tempTextBox.Text[7];

                        // The text is written in its YYYY-MM-DD form before validation. If
                        // validation fails, the catch clears it.
                        tempTextBox.Text = strValue3 + "-" + strValue4 + "-" + strValue5;

                        try
                        {
                            DateTime.Parse(tempTextBox.Text);
                            tempTextBox.Text = (strValue3 + "-" + strValue4 + "-" + strValue5);
                            errorInput = false;
                        }
                        catch
                        {
                            errorInput = true;
                            tempTextBox.Text = "";
                        }
                    }
                    else
                    {
                        tempTextBox.Text = "";
                    }
                }
                else if (tempTextBox.Text.Length == 10)
                {
                    // Ten characters are accepted only as digits in the YYYY-MM-DD layout, with
                    // '-' at positions 4 and 7.
                    if (long.TryParse(tempTextBox.Text.Substring(0, 4), out parsedNumber) == true
                        && long.TryParse(tempTextBox.Text.Substring(5, 2), out parsedNumber) == true
                        && long.TryParse(tempTextBox.Text.Substring(8, 2), out parsedNumber) == true
                        && tempTextBox.Text[4] == '-'
                        && tempTextBox.Text[7] == '-')
                    {
                        strValue4 = tempTextBox.Text.Substring(0, 4);
                        strValue5 = tempTextBox.Text.Substring(5, 2);
                        strValue6 = tempTextBox.Text.Substring(8, 2);
                        string strDate0 = strValue4 + "-" + strValue5 + "-" + strValue6;

                        try
                        {
                            DateTime.Parse(strDate0);
                            tempTextBox.Text = strValue4 + "-" + strValue5 + "-" + strValue6;
                            errorInput = false;
                        }
                        catch
                        {
                            errorInput = true;
                            tempTextBox.Text = "";
                        }
                    }
                    else
                    {
                        tempTextBox.Text = "";
                    }
                }
                else
                {
                    tempTextBox.Text = "";
                }

                // Rejected input is cleared and focus is returned, so the user has to correct it.
                if (errorInput)
                {
                    QuickMessage.Show("Felaktig inmatning!");
                    tempTextBox.Focus();
                }
            }
        }

        /// <summary>
        /// Eventhanterare för GotKeyboardFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        public void DateTimePicker_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus != null)
            {
                TextBox textBox = sender as TextBox;
                DateTimePicker dateTimePicker = textBox.TemplatedParent as DateTimePicker;
                CoreEventManager.EventManager.Instance.SetLastFocusedElement(FormNo, MultNo, PageNo, ControlNoToFieldNo(dateTimePicker.Name));

                if (TabPressed)
                {
                    textBox.SelectAll();
                    this.TabPressed = false;
                }
            }
        }

        /// <summary>
        /// Eventhanterare för PreviewLostKeyboardFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DateTimePicker_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            ValidateDateTextBox(textBox);
        }

        /// <summary>
        /// Eventhanterare för LostKeyboardFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DateTimePicker_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            DateTimePicker dateTimePicker = textBox.TemplatedParent as DateTimePicker;

            if (MainCore.showDebugInfo)
            {
                return;
            }

            // The data is stored and the form recalculated only when focus actually moves to
            // another element.
            if (e.NewFocus != null && StoreCtrlData(dateTimePicker))
            {
                ProcessControl(GetControlNo(dateTimePicker.Name));

                UpdateCtrls();
                MainCore.IsDirty = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Eventhanterare för KeyButtonDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DateTimePicker_KeyButtonDown(object sender, KeyEventArgs e)
        {
            if (MainCore.showDebugInfo)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Tab:
                    this.TabPressed = true;
                    break;

                case Key.Return:      
                    FocusNextCtrl(FocusNavigationDirection.Next);
                    break;

                default:
                    break;
            }

            if (e.Key == Key.Return)
            {
                e.Handled = true;
            }
        }
        #endregion
        #region Personnumbervalidering

        /// <summary>
        /// Metod för att validera personnummer med Luhn-algoritmen
        /// (tar bort "-" och "+" från strängen för beräkning)
        /// </summary>
        /// <param name="pnr"></param>
        /// <returns></returns>
        public bool ValidatePersonNumber(string pnr)
        {
            int digit = 0;
            int sum = 0;
            // Removes the separators before parsing. A '+' in the number therefore has no effect
            // on the check.
            pnr = pnr.Replace("-", "");           
            pnr = pnr.Replace("+", "");           
            long number = 0;
            // TryParse fails on an empty string, so the Length == 0 branch below is never reached.
            // It also allows a leading sign or surrounding whitespace to pass parsing.
            if (!Int64.TryParse(pnr, out number))
            {
                return false;
            }
            if (pnr.Length == 0) //Ingenting angetts
            {
                return true;
            }
            if (pnr.Length != 10)
            {
                return false;
            }
            // Luhn weights of 2,1,2,1... are applied to the first nine digits. A doubled digit
            // that reaches 10 or more is replaced by its digit sum. For example, 7 becomes 14,
            // which gives 5.
            for (int i = 0; i < 9; i++)
            {
                if (i % 2 == 0)
                {
                    digit = DigitSum(Int32.Parse(pnr[i].ToString()) * 2);
                }
                else
                {
                    digit = Int32.Parse(pnr[i].ToString());
                }
                sum += digit;
            }
            int remainder;
            Math.DivRem(sum, 10, out remainder);
            digit = Int32.Parse(pnr[9].ToString());
            // The tenth digit must equal (10 - sum % 10) % 10. For example, a sum of 37 requires
            // check digit 3, and a sum of 40 requires 0.
            if (remainder == 0)
            {
                if (remainder != digit)
                {
                    return false;
                }
            }
            else if ((10 - remainder) != digit)
            {
                return false;
            }
            return true; 
        }
        /// <summary>
        /// Metod för att räkna ut siffersumman (se metod ovan)
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private int DigitSum(int number)
        {
            // Adds up the decimal digits. For example, 14 gives 1 + 4 = 5.
            string digits = number.ToString();
            int digitSum = 0;
            for (int i = 0; i < digits.Length; i++)
            {
                digitSum += Int32.Parse(digits[i].ToString());
            }
            return digitSum;
        }
        #endregion  
        /// <summary>
        /// Wrapper method for isFarProcess as true, aswell as its counterpart
        /// Use this for far process, if you need to "force" PreprocessForm in some edge cases
        /// </summary>
        /// <returns></returns>
        public int FarPreProcessForm()
        {
            // The flag stays true only while the call runs. If PreProcessForm throws, the flag is
            // left set.
            this.IsFarProcess = true;
            int returnValue = this.PreProcessForm();
            this.IsFarProcess = false;

            return returnValue;
        }

        /// <summary>
        /// Wrapper method for isFarProcess as true, aswell as its counterpart
        /// Use this for far process, during ProcessControl
        /// </summary>
        /// <returns></returns>
        public int FarProcessControl(long controlNo)
        {
            this.IsFarProcess = true;
            int returnValue = this.ProcessControl(controlNo);
            this.IsFarProcess = false;

            return returnValue;
        }
        #region Public Properties
        /// <summary>
        /// Gets and sets the Canvas instance property.
        /// </summary>
        public Canvas Canvas
        {
            get { return canvas; }
            set { canvas = value; }
        }

        public virtual FormModel FormModel
        {
            get
            {
                // To be overrided
                return null;
            }
        }

        /// <summary>
        /// Gets/sets the form name
        /// </summary>
        public string FormName
        {
            get { return formName; }
            set
            {
                formName = value;
                // The name is also copied to the shared application root, so other modules can see
                // the current form.
                CoreSharedResources.ApplicationRoot.FormName = value;
            }
        }

        /// <summary>
        /// Gets and sets the FormNo instance property.
        /// </summary>
        public long FormNo
        {
            get { return formNo; }
            set { formNo = value; }
        }

        /// <summary>
        /// Gets and sets the ControlNo instance property.
        /// </summary>
        public string ControlNo
        {
            get { return controlNo; }
            set{ controlNo = value;}
        }

        /// <summary>
        /// Gets and sets the FieldType instance property.
        /// </summary>
        public int FieldType
        {
            get{ return fieldType; }
            set{ fieldType = value; }
        }

        /// <summary>
        /// Gets and sets the CtrlList instance property.
        /// </summary>
        public List<MainCore.ControlObject> CtrlList
        {
            get { return ctrlList; }
            set { ctrlList = value; }
        }

        /// <summary>
        /// Gets and sets the ButtonCtrlList instance property.
        /// </summary>
        public List<MainCore.ControlObject> ButtonCtrlList
        {
            get { return buttonCtrlList; }
            set { buttonCtrlList = value; }
        }

        /// <summary>
        /// Gets and sets the HyperlinkCtrlList instance property.
        /// </summary>
        public List<MainCore.ControlObject> HyperlinkCtrlList
        {
            get { return hyperlinkCtrlList; }
            set { hyperlinkCtrlList = value; }
        }

        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        public bool TabPressed
        {
            get { return tabPressed; }
            set { tabPressed = value; }
        }

        /// <summary>
        /// Gets and sets the ShouldSelect instance property.
        /// </summary>
        protected bool ShouldSelect
        {
            get { return _shouldSelect; }
            set { _shouldSelect = value; }
        }

        public bool IsFarProcess
        {
            get { return isFarProcess; }
            set { isFarProcess = value; }
        }
        #endregion

        public enum CtrlType
        {
            INTEGER,
            DECIMAL,
            FLOAT,
            TEXT,
            DATUM,
            CHECKBOX,
            RADIOBUTTON,
            RICHTEXT,
            EXPANDER,
            COMBOBOX,
            DATETIMEPICKER
        }
        
        #region member vars
        /// <summary>
        /// Class storing intialized pop up menu targets (TextBoxes with context menus which reacts to MouseLeftButtonUp as well)
        /// </summary>
        public class InitializePopupMenuTargetManager
        {
            #region Instance property
            protected static InitializePopupMenuTargetManager instance;
            public static MainForm mainFormInstance;
            public static InitializePopupMenuTargetManager Instance
            {
                get
                {
                    // Created lazily and not thread-safe. Targets registered by every form collect
                    // in this single list until Clear is called.
                    if (instance == null)
                    {
                        instance = new InitializePopupMenuTargetManager();
                    }

                    return instance;
                }
            }
            #endregion Instance property

            List<InitializePopupMenuTarget> targets = new List<InitializePopupMenuTarget>(); 

            public void Clear()
            {
                this.targets.Clear();
            }

            public void Add(InitializePopupMenuTarget target)
            {
                this.targets.Add(target);
            }

            public void AddToContextMenu(TextBox target, ContextMenu contextMenu)
            {
                for (int i = 0; i < this.targets.Count; i++)
                {
                    if (this.targets[i].Target == target)
                    {
                        MenuItem menuItem = new MenuItem();
                        menuItem.Name = this.targets[i].Name;
                        menuItem.Header =  this.targets[i].Header;
                        menuItem.Tag = this.targets[i].Tag;
                        // mainFormInstance has to be assigned before AddToContextMenu runs, or
                        // this line throws.
                        menuItem.Click += mainFormInstance.PopUpMenuClick;
                        int index = int.Parse((this.targets[i].Name).Replace("index", ""));
                        // Each item is inserted at the position given by its "indexN" name, which
                        // keeps the item order. The menu must already hold at least N items, or
                        // the insert throws.
                        contextMenu.Items.Insert(index, menuItem);
                    }
                }
            }
        }

        public class InitializePopupMenuTarget
        {
            public TextBox Target;
            public string Name = "";
            public string Header = "";
            public object Tag;

            public InitializePopupMenuTarget(TextBox target, string name, string header, object tag)
            {
                this.Target = target;
                this.Name = name;
                this.Header = header;
                this.Tag = tag;
            }
        }
        #endregion
    }
}
