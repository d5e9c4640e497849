/*
 * Moves data in both directions between WPF form controls and fields in the form model.
 * StoreCtrlData first calls ExtractCtrlData, which sets the shared ControlNo and FieldType from
 * the control's Name and Tag. It then locates the field through FormNo, MultNo and PageNo and logs
 * a SET_FIELD action with EventManager before it overwrites the field's current value or text.
 * UpdateCtrls works in the other direction: it resolves each CtrlList entry to a control on
 * Canvas, and UpdateCtrl writes the field's state into that control, recursing through tab, panel
 * and expander containers. The GetFieldType overloads turn tag or field-type codes into the
 * MainCore kind constants that both directions branch on, and FocusNextCtrl moves keyboard focus
 * to the next TextBox.
 */
using System;
using System.Windows.Controls;
using CoreMain;
using CoreEventManager;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using Action = CoreEventManager.Action;


namespace CoreMainForm
{
    public partial class MainForm:FormControlEvent 
    {
        /// <summary>
        /// Copies what one control shows into the current entry of its model field. Returns true
        /// when a value was stored, or when the branch always stores (check box, radio button,
        /// expander, restricted combo box). Returns false when the reload guard is set, the control
        /// has no name, the form, page or field is not found, or a numeric, text, date or rich-text
        /// value is unchanged.
        /// </summary>
        public bool StoreCtrlData(object obj)
        {
            // Avoid corrupting data when reloading.

            if (MainCore.Internal_FixingTabItemFocusBugs)
                return false;

            CoreFormModel.Page page;
            CoreFormModel.Field field;
             
            // Form, page and multiple numbers come from the form's current position, not from the
            // control. Only the field number is derived from the control's name further down.
            long formNo = this.FormNo;
             
            long pageNo =  this.PageNo;
            long multNo = this.MultNo;

            CoreFormModel.Form form;
             

            // At most one of these casts succeeds and the rest stay null. The branch is chosen by
            // FieldType, which comes from the Tag, so each Tag must agree with the control's real
            // type for the branch to find its control.
            TextBox textBox = obj as TextBox;
            CheckBox checkBox = obj as CheckBox;
            RadioButton radioButton = obj as RadioButton;
            RichTextBox richTextBox = obj as RichTextBox;
            Expander expander = obj as Expander;
            ComboBox comboBox = obj as ComboBox;
            ActiproSoftware.Windows.Controls.Calendar.DateTimePicker dtPicker = obj as ActiproSoftware.Windows.Controls.Calendar.DateTimePicker;

            // Stays null when a numeric box is empty, which keeps "no value" distinct from an
            // entered zero.
            Nullable<double> value = null;

            // Must run before the checks below, because they read the ControlNo and FieldType that
            // this call sets.
            ExtractCtrlData(obj);

            // Do not store anything in the database for the controls that are not correct. 
            if (this.ControlNo != "")
            {
                // A null form, page or field skips every branch and ends at the final return false
                // with nothing recorded.
                form = FormModel.GetForm(formNo, multNo);
                if (form != null)
                {
                    page = form.GetPage(pageNo);
                    if (page != null)
                    {
                        // ControlNo has already been passed through GetNormalControlName, so any
                        // form-mode suffix is gone before the field number is taken from it.
                        long fieldNo = ControlNoToFieldNo(ControlNo);
                        field = page.GetField(fieldNo);
                        if (field != null)
                        {
                            // The three numeric kinds share one path. Spaces are stripped before
                            // parsing because UpdateCtrl writes thousand separators into these
                            // boxes; for example, "12 500" parses to 12500.
                            if (this.FieldType == MainCore.NUMBER || this.FieldType == MainCore.FLOTING || this.FieldType == MainCore.FULLSUM)
                            {
                                if (textBox.Text != "")
                                {
                                    // double.Parse uses the current culture, so the decimal
                                    // separator accepted here is the one that culture defines.
                                    value = double.Parse(textBox.Text.Replace(" ", ""));
                                }

                                // Fix the messed up the textbox.
                                if (value == 0 && value != null && textBox.Text.Contains("-"))
                                {
                                    // Turns a parsed zero typed as "-0" into "0" in the box, so
                                    // the text stored just below has no sign.
                                    textBox.Text = textBox.Text.Replace("-", "");
                                }

                                // The text is stored before the change check, so a box that
                                // differs only in formatting still updates Text even though no
                                // action is recorded.
                                field.GetCurrent().Text = textBox.Text.Replace(" ", ""); 

                                // This is a lifted nullable comparison: null against 5 counts as a
                                // change and null against null does not. Clearing a box that held
                                // a value is therefore recorded.
                                if (value != field.GetCurrent().Value)
                                {
                                    // Add runs before the assignment at the Value line so the
                                    // action captures the old value. The form is fetched again by
                                    // number rather than reusing the local form.
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Value, value, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().IsUserChangedField = true;
                                    // ShowZero marks an explicit zero. UpdateCtrl uses it to keep
                                    // 0 instead of normalizing it to null: typing "0" sets it
                                    // true, and clearing the box sets it false.
                                    if ((value == 0) && (value != null))
                                        field.GetCurrent().ShowZero = true;
                                    else if (value == null)
                                        field.GetCurrent().ShowZero = false;

                                    field.GetCurrent().Value = value;
                                    

                                    return true;
                                }
                            }
                            else if (this.FieldType == MainCore.TEXT)
                            {
                                // Plain text is compared and stored exactly as typed, spaces
                                // included, and an action is recorded only when it differs.
                                if (textBox.Text != field.GetCurrent().Text)
                                {

                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, textBox.Text, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Text = textBox.Text;
                                    field.GetCurrent().IsUserChangedField = true;
                                    return true;

                                }
                            }
                            else if (this.FieldType == MainCore.DATE)
                            {
                                // The field stores the date without hyphens, so "abcd-ef-gh" and
                                // "abcdefgh" compare equal. The action records the box text with
                                // hyphens, while the field receives the stripped form.
                                string newText = textBox.Text.Replace("-", "");

                                if (newText != field.GetCurrent().Text)
                                {

                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, textBox.Text, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Text = newText;
                                    return true;

                                }
                            }
                            else if (this.FieldType == MainCore.DATETIME_PICKER)
                            {
                                // The picker's text is read from its inner TextBox, and the same
                                // hyphen stripping is applied before the comparison and the store.
                                TextBox textboxFromDtPicker = MainCore.DateTimePicker_GetTextBox(dtPicker); 
                                if (textboxFromDtPicker.Text.Replace("-", "") != field.GetCurrent().Text)
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, textboxFromDtPicker.Text, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Text = textboxFromDtPicker.Text.Replace("-", "");
                                    return true;
                                }
                            }
                            else if (this.FieldType == MainCore.MARKED)
                            {

                                // A checked box maps to Value 1 and Text "X", an unchecked one to
                                // 0 and "". An action is recorded and true is returned even when
                                // the state did not change.
                                if (checkBox.IsChecked.Value)
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Value, 1, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Value = 1;
                                    field.GetCurrent().Text = "X";

                                }
                                else
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Value, 0, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Value = 0;
                                    field.GetCurrent().Text = "";

                                }

                                return true;
                            }
                            else if (this.FieldType == MainCore.RADIOBUTTON)
                            {
                                // Radio buttons use the same 1/"X" and 0/"" mapping as check
                                // boxes, and likewise always record an action and return true.
                                if (radioButton.IsChecked.Value)
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Value, 1, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Value = 1;
                                    field.GetCurrent().Text = "X";

                                }
                                else
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Value, 0, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Value = 0;
                                    field.GetCurrent().Text = "";

                                }

                                return true ; 
                            }
                            else if (this.FieldType == MainCore.REACHTEXTBOX)
                            {
                                // Rich-text content is flattened to a string by
                                // MainCore.GetRichTextBoxText, and an action is recorded only when
                                // that string differs from the stored text.
                                string newText = MainCore.GetRichTextBoxText(richTextBox);

                                if (newText != field.GetCurrent().Text)
                                {
                                    EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, newText, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                    field.GetCurrent().Text = newText;
                                    return true;
                                }


                            }
                            else if (this.FieldType == MainCore.EXPANDER)
                            {

                                // The expanded state is stored as 1/"X" or 0/"" with no action
                                // recorded, and the method returns true whatever the previous
                                // value was.
                                if (expander.IsExpanded == true)
                                {

                                    field.GetCurrent().Value = 1;
                                    field.GetCurrent().Text = "X";
                                }
                                else
                                {
                                    field.GetCurrent().Value = 0;
                                    field.GetCurrent().Text = "";

                                }


                                return true;

                            }
                            else if (this.FieldType == MainCore.COMBOBOX)
                            {



                                // Only a difference between the combo text and the stored text
                                // leads to any store or reset.
                                if (comboBox.Text != field.GetCurrent().Text)
                                {
                                    // Tags containing "_S1" limit stored text to list entries. The
                                    // loop looks for the first item whose content equals the text
                                    // and that is both focusable and enabled.
                                    if (comboBox.Tag.ToString().Contains("_S1"))
                                    {

                                        bool isFocusableSet = false;
                                        for (int i = 0; i < comboBox.Items.Count; i++)
                                        {

                                            ComboBoxItem comboBoxItem = comboBox.Items[i] as ComboBoxItem;

                                            // Each item is cast to ComboBoxItem, and the
                                            // comparison is against its Content as a string.
                                            if (comboBox.Text == comboBoxItem.Content.ToString())
                                            {
                                                if (comboBoxItem.Focusable && comboBoxItem.IsEnabled)
                                                {
                                                    isFocusableSet = true;
                                                    break;
                                                }
                                            }

                                        }


                                        // A usable match stores the text and records an action.
                                        // Otherwise the field text and the combo text are both
                                        // cleared without an action, and true is still returned;
                                        // for example, text that matches only a disabled item is
                                        // wiped.
                                        if (isFocusableSet)
                                        {
                                            EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, comboBox.Text, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                            field.GetCurrent().Text = comboBox.Text;
                                            return true;
                                        }
                                        else
                                        {
                                            field.GetCurrent().Text = "";
                                            comboBox.Text = "";
                                            return true;

                                        }
                                    }
                                    else
                                    {

                                        // Unrestricted combo boxes store any typed text, including
                                        // text that matches no item.
                                        EventManager.Instance.Add(new Action(ActionType.SET_FIELD, new SetField_Value(field.GetCurrent().Text, comboBox.Text, GetControlNo(ControlNo), FormModel.GetForm(formNo, multNo))));
                                        field.GetCurrent().Text = comboBox.Text;

                                        return true;
                                    }



                                }


                            }

                        }
                    }
                }
            }
            else
            {
                // Reached when ControlNo is empty after normalization, for example for a control
                // type ExtractCtrlData does not handle. The user sees a message and nothing is
                // stored.
                QuickMessage.Show("Det går inte lagra värdet. Fältet saknar namn!"); 
            }

            // Also the result when a lookup fails or a value is unchanged, so callers cannot tell
            // these cases apart from the return value.
            return false ;
            
        }



        /// <summary>
        /// Writes a field's current state into a control, or recurses into a container's contents.
        /// Dispatch compares exact runtime types, so subclasses of these controls match no branch.
        /// For a leaf control, the field number is the last underscore-separated part of its Name;
        /// for example, "x_7_3045" looks up field 3045. The same page reference is passed down
        /// through every recursive call.
        /// </summary>
        public void UpdateCtrl(object obj, ref CoreFormModel.Page page, bool childOfChild)
        {
            CoreFormModel.Field field;

            if (obj.GetType() == typeof(TextBox))
            {
                TextBox textBox = obj as TextBox;
                // long.Parse on the last name segment requires each handled control's Name to end
                // in a numeric part.
                string[] nameArray = textBox.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));
                if (field != null)
                {
                    // The kind comes from the control's Tag, unlike the long overloads below,
                    // which use the model field's Type.
                    int type = GetFieldType(textBox.Tag.ToString());

                    // IsEnabled is synced first, and EnableControl is called only when the state
                    // actually changes.
                    if (textBox.IsEnabled != field.GetCurrent().IsEnabled)
                    {
                        textBox.IsEnabled = field.GetCurrent().IsEnabled;
                        EnableControl(obj, textBox.IsEnabled);
                    }

                    // Read-only is likewise synced only on change, followed by
                    // AdjustTextBoxReadOnly for the TextBox itself.
                    if (textBox.IsReadOnly != field.GetCurrent().IsReadOnly)
                    {
                        textBox.IsReadOnly = field.GetCurrent().IsReadOnly;
                        SetReadOnlyOnControl(obj, textBox.IsReadOnly, textBox.IsReadOnly);
                        AdjustTextBoxReadOnly(textBox);
                    }

                    if (type == MainCore.TEXT)
                    {


                        // When the text is replaced, the first hint-text entry whose target is
                        // this control is refreshed so its hint matches the new content.
                        string text = field.GetCurrent().Text;
                        if (textBox.Text != text)
                        {
                            textBox.Text = text;
                            for (int i = 0; i < MainCore.hintTextList.Count; i++)
                            {
                                if (MainCore.hintTextList[i].target == obj)
                                {
                                    MainCore.UpdateHintText(MainCore.hintTextList[i]);
                                    break;
                                }
                            }
                        }

                    }
                    else if (type == MainCore.NUMBER)
                    {
                        // The box is rewritten only when its parsed value differs from the field.
                        // An empty box leaves boxValue null, so it is rewritten only if the field
                        // has a value. The field is rounded by CTMath.Round, and a null field
                        // yields an empty box.
                        string valueText = null;
                        Nullable<double> boxValue = null;

                        if (textBox.Text != "")
                        {
                            boxValue = double.Parse(textBox.Text.Replace(" ", ""));
                            if (boxValue != field.GetCurrent().Value)
                            {
                                valueText = field.GetCurrent().Value != null ? CoreCommonTypes.CTMath.Round((double)field.GetCurrent().Value).ToString() : "";
                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }
                        else
                        {
                            if (boxValue != field.GetCurrent().Value)
                            {
                                valueText = field.GetCurrent().Value != null ? CoreCommonTypes.CTMath.Round((double)field.GetCurrent().Value).ToString() : "";
                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }

                    }
                    else if (type == MainCore.FLOTING)
                    {
                        // Tags TYPE_DECIMAL and TYPE_DECIMAL_SPECIAL round to two places through
                        // RoundDecimals. Other tags use "{0:0.00}", so 3.456 shows as 3.46 with
                        // the culture's separator, and a null value formats as an empty string.
                        string valueText = null;
                        Nullable<double> boxValue = null;

                        if (textBox.Text != "")
                        {
                            boxValue = double.Parse(textBox.Text.Replace(" ", ""));
                            if (boxValue != field.GetCurrent().Value)
                            {
                                if (textBox.Tag.ToString() == MainCore.TYPE_DECIMAL || textBox.Tag.ToString() == MainCore.TYPE_DECIMAL_SPECIAL)

                                    valueText = field.GetCurrent().Value != null ? CoreCommonTypes.CTMath.RoundDecimals(2, (double)field.GetCurrent().Value).ToString() : "";
                                else
                                    valueText = String.Format("{0:0.00}", field.GetCurrent().Value);

                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }
                        else
                        {
                            if (boxValue != field.GetCurrent().Value)
                            {
                                if (textBox.Tag.ToString() == MainCore.TYPE_DECIMAL || textBox.Tag.ToString() == MainCore.TYPE_DECIMAL_SPECIAL)
                                    valueText = field.GetCurrent().Value != null ? CoreCommonTypes.CTMath.RoundDecimals(2, (double)field.GetCurrent().Value).ToString() : "";
                                else
                                    valueText = String.Format("{0:0.00}", field.GetCurrent().Value);
                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }

                    }
                    else if (type == MainCore.FULLSUM)
                    {
                        string valueText = null;
                        Nullable<double> boxValue = null;

                        if (textBox.Text != "")
                        {
                            boxValue = double.Parse(textBox.Text.Replace(" ", ""));
                            if (boxValue != field.GetCurrent().Value)
                            {
                                // For TYPE_FULLNUMBER, a value whose text has exactly one decimal
                                // is padded to two (2.5 becomes 2.50), and any other value uses
                                // its own ToString. Other tags always show four places, so 2.5
                                // becomes 2.5000.
                                if (textBox.Tag.ToString() == MainCore.TYPE_FULLNUMBER)
                                    valueText = (field.GetCurrent().Value.HasValue && CoreCommonTypes.FormatString.NoOfDecimals(field.GetCurrent().Value.ToString()) == 1) ? String.Format("{0:0.00}", field.GetCurrent().Value) : field.GetCurrent().Value.ToString(); 
                                else
                                    valueText = string.Format("{0:0.0000}", field.GetCurrent().Value);
                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }
                        else
                        {
                            if (boxValue != field.GetCurrent().Value)
                            {
                                if (textBox.Tag.ToString() == MainCore.TYPE_FULLNUMBER)
                                    valueText = (field.GetCurrent().Value.HasValue && CoreCommonTypes.FormatString.NoOfDecimals(field.GetCurrent().Value.ToString()) == 1) ? String.Format("{0:0.00}", field.GetCurrent().Value) : field.GetCurrent().Value.ToString();
                                else
                                    valueText = string.Format("{0:0.0000}", field.GetCurrent().Value);

                                textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(valueText);
                            }
                        }
                    }



                    // This is a separate if rather than part of the chain above, and it compares
                    // the box without hyphens against the stored text. On a difference, the box
                    // gets the hyphenated form from DateWithHyphen and its hint text is refreshed.
                    if (type == MainCore.DATE && textBox.Text.Replace("-", "") != field.GetCurrent().Text) // Check if the textbox is a Date-field.
                    {
                        textBox.Text = CoreCommonTypes.Date.DateWithHyphen(field.GetCurrent().Text);

                        for (int i = 0; i < MainCore.hintTextList.Count; i++)
                        {
                            if (MainCore.hintTextList[i].target == obj)
                            {
                                MainCore.UpdateHintText(MainCore.hintTextList[i]);
                                break;
                            }
                        }
                    }



                    // Runs after the box text has been written. A null value with ShowZero becomes
                    // 0, and a 0 without ShowZero becomes null. Once that is applied, a value left
                    // null clears IsUserChangedField and ends the method.
                    if (type == MainCore.NUMBER || type == MainCore.FLOTING || type == MainCore.FULLSUM)
                    {
                        if (field.GetCurrent().Value == null && field.GetCurrent().ShowZero)
                            field.GetCurrent().Value = 0;
                        else if ((field.GetCurrent().Value == 0) && (field.GetCurrent().Value != null) && (!field.GetCurrent().ShowZero))
                            field.GetCurrent().Value = null;

                        if (field.GetCurrent().Value == null)
                        {
                            field.GetCurrent().IsUserChangedField = false;
                            return;
                        }
                    }
                    else if (type == MainCore.TEXT)
                    {
                        // An empty text field has its IsUserChangedField flag cleared before
                        // returning.
                        if (field.GetCurrent().Text == "")
                        {
                            field.GetCurrent().IsUserChangedField = false;
                            return;
                        }
                    }
                }


            }
            else if (obj.GetType() == typeof(ActiproSoftware.Windows.Controls.Calendar.DateTimePicker))
            {
                // The picker's text lives in an inner TextBox, which is located through
                // MainCore.DateTimePicker_GetTextBox.
                ActiproSoftware.Windows.Controls.Calendar.DateTimePicker dp = obj as ActiproSoftware.Windows.Controls.Calendar.DateTimePicker;
                TextBox textBox = MainCore.DateTimePicker_GetTextBox(dp);

                string[] nameArray = dp.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));
                if (field != null)
                {
                    // Hyphens are inserted at index 6 first so index 4 still points at the same
                    // character; for example, "abcdefgh" becomes "abcdef-gh" and then
                    // "abcd-ef-gh". A non-empty text needs at least six characters for these
                    // inserts.
                    string dateText = field.GetCurrent().Text;
                    if (dateText != "")
                    {
                        dateText = dateText.Insert(6, "-");
                        dateText = dateText.Insert(4, "-");
                    }

                    if (textBox.Text != dateText)
                    {
                        textBox.Text = dateText;

                        for (int i = 0; i < MainCore.hintTextList.Count; i++)
                        {
                            if (MainCore.hintTextList[i].target == dp)
                            {
                                MainCore.UpdateHintText(MainCore.hintTextList[i]);
                                break;
                            }
                        }
                    }
                }

            }
            else if (obj.GetType() == typeof(Expander))
            {
                // Value 1 expands the expander, and any other value, null included, collapses it.
                // Its content is updated only when that content is exactly a Grid.
                Expander expander = obj as Expander;
                string[] nameArray = expander.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));

                if (field.GetCurrent().Value == 1)
                {
                    expander.IsExpanded = true;

                }
                else
                {
                    expander.IsExpanded = false;
                }

                if (expander.Content.GetType() == typeof(System.Windows.Controls.Grid))
                {
                    UpdateCtrl(expander.Content, ref page, true);
                }

            }
            else if (obj.GetType() == typeof(TabControl))
            {
                // A tab control is updated by recursing into every one of its items, selected or
                // not.
                TabControl tabControl = obj as TabControl;

                for (int i = 0; i < tabControl.Items.Count; i++)
                {

                    UpdateCtrl(tabControl.Items[i], ref page, true);
                }



            }
            else if (obj.GetType() == typeof(TabItem))
            {
                // A tab item passes its content on when it has any, so nested panels are reached.
                TabItem tabItem = obj as TabItem;

                if (tabItem.Content != null)
                {
                    UpdateCtrl(tabItem.Content, ref page, true);
                }



            }
            else if (obj.GetType() == typeof(System.Windows.Controls.Canvas))
            {
                // A nested Canvas is walked child by child with the same page reference.
                System.Windows.Controls.Canvas innerCanvas = obj as System.Windows.Controls.Canvas;
                
                for (int i = 0; i < innerCanvas.Children.Count; i++)
                {

                    UpdateCtrl(innerCanvas.Children[i], ref page, true);
                }



            }
            else if (obj.GetType() == typeof(System.Windows.Controls.Grid))
            {
                // A Grid is walked child by child, and this is also where the recursion from an
                // Expander's content lands.
                System.Windows.Controls.Grid grid = obj as System.Windows.Controls.Grid;

                for (int i = 0; i < grid.Children.Count; i++)
                {

                    UpdateCtrl(grid.Children[i], ref page, true);
                }



            }
            else if (obj.GetType() == typeof(System.Windows.Controls.StackPanel))
            {
                // A StackPanel is walked child by child in the same way.
                System.Windows.Controls.StackPanel stackPanel = obj as System.Windows.Controls.StackPanel;

                for (int i = 0; i < stackPanel.Children.Count; i++)
                {

                    UpdateCtrl(stackPanel.Children[i], ref page, true);
                }



            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                // Value 1 checks the box, and any other value, null included, unchecks it.
                CheckBox checkBox = obj as CheckBox;
                string[] nameArray = checkBox.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));
                if (field.GetCurrent().Value == 1)
                {
                    checkBox.IsChecked = true;

                }
                else
                {
                    checkBox.IsChecked = false;
                }
            }
            else if (obj.GetType() == typeof(RadioButton))
            {
                // A radio button uses the same rule: 1 checks it and anything else unchecks it.
                RadioButton radioButton = obj as RadioButton;
                string[] nameArray = radioButton.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));
                if (field.GetCurrent().Value == 1)
                {
                    radioButton.IsChecked = true;

                }
                else
                {
                    radioButton.IsChecked = false;
                }
            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                RichTextBox richTextbox = obj as RichTextBox;
                string[] nameArray = richTextbox.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));

                // The separator is a single line-feed character. Text that contains it becomes one
                // paragraph per row with LineHeight 1, so "a", a line feed and "b" give two
                // paragraphs. Blocks are cleared first, so earlier content is replaced and not
                // appended to.
                string lineFeed = "";
                lineFeed += (char)(10);
                if (field.GetCurrent().Text.Contains(lineFeed))
                {
                    richTextbox.Document.Blocks.Clear();
                    string[] textRows = field.GetCurrent().Text.Split((char)(10));

                    for (int i = 0; i < textRows.Length; i++)
                    {
                        System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(textRows[i]));
                        paragraph.LineHeight = 1;
                        richTextbox.Document.Blocks.Add(paragraph);
                    }
                }
                else
                {
                    // Text without a line feed becomes a single paragraph, which also replaces any
                    // existing blocks.
                    System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(field.GetCurrent().Text));
                    paragraph.LineHeight = 1;
                    richTextbox.Document.Blocks.Clear();
                    richTextbox.Document.Blocks.Add(paragraph);
                }
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = obj as ComboBox;
                string[] nameArray = comboBox.Name.Split('_');

                field = page.GetField(long.Parse(nameArray[nameArray.Length - 1]));

                if (field != null)
                {
                    // The text is set first, and SelectedItem is then set to an item whose Content
                    // equals it. The loop does not break, so the last matching item ends up
                    // selected.
                    comboBox.Text = field.GetCurrent().Text;

                    for (int i = 0; i < comboBox.Items.Count; i++)
                    {
                        ComboBoxItem comboBoxItem = comboBox.Items[i] as ComboBoxItem;
                        if (comboBoxItem.Content.ToString() == comboBox.Text)
                        {
                            comboBox.SelectedItem = comboBoxItem;

                        }

                    }
                }
            }

        }

        /// <summary>
        /// Uses the form's current position; the overload below accepts explicit numbers.
        /// </summary>
        public void UpdateCtrls()
        {
            UpdateCtrls(FormNo, PageNo, MultNo);
        }

        /**
         *  Update the all controls according to it's dynamic data.
         */
        public void UpdateCtrls(long formNo, long pageNo, long multNo)
        {
            // Updates are skipped entirely while debug info is shown or when no Canvas exists.
            if (MainCore.showDebugInfo)
                return;


            if (Canvas == null)
                return;


            CoreFormModel.Page page;
            Canvas canvas = Canvas;
            int countCtrl = CtrlList.Count;
            CoreFormModel.Form form;
            // A null FormModel is tolerated here, and the method then does nothing.
            form = FormModel != null ? FormModel.GetForm(formNo, multNo) : null;
             
            if (form != null)
            {
                page = form.GetPage(pageNo);
                if (page != null)
                {

                    for (int i = 0; i < countCtrl; i++)
                    {
                        // The control name is the canvas name, an underscore and the CtrlList
                        // entry's name. When a form mode is active, the mode is appended; for
                        // example, canvas "C", entry "12" and mode "M" try "C_12_M" first and then
                        // "C_12".
                        string name = canvas.Name+"_"+CtrlList[i].name.ToString();

                        if (CoreFormMode.FormMode.StaticInstance.CurrentFormMode != "")
                        {
                            name = name + "_" + CoreFormMode.FormMode.StaticInstance.CurrentFormMode; 
                        }

                        object control = canvas.FindName(name);

                        if (control == null)
                        {
                            name = canvas.Name + "_" + CtrlList[i].name.ToString();
                            control = canvas.FindName(name);
                        }
              
                        // control may still be null here when neither name exists on the canvas.
                        if (control != null)
                            UpdateCtrl(control, ref page, false);
                    }
                }
            }
            
        }

        /// <summary>
        /// Sets the shared ControlNo and FieldType that StoreCtrlData reads. TextBox,
        /// DateTimePicker, CheckBox and RadioButton take their kind from the Tag, while
        /// RichTextBox, Expander and ComboBox get a fixed kind. For any other type, both values
        /// keep what the previous call left, but ControlNo is still normalized at the end.
        /// </summary>
        public void ExtractCtrlData(object obj)
        {
            if (obj.GetType() == typeof(TextBox))
            {
                TextBox textBox = obj as TextBox;
                ControlNo = textBox.Name;
                FieldType = GetFieldType(textBox.Tag.ToString());
            }
            else if (obj.GetType() == typeof(ActiproSoftware.Windows.Controls.Calendar.DateTimePicker))
            {
                ActiproSoftware.Windows.Controls.Calendar.DateTimePicker dateTimePicker = obj as ActiproSoftware.Windows.Controls.Calendar.DateTimePicker;
                ControlNo = dateTimePicker.Name;
                FieldType = GetFieldType(dateTimePicker.Tag.ToString());
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                CheckBox checkBox = obj as CheckBox;
                ControlNo = checkBox.Name;
                FieldType = GetFieldType(checkBox.Tag.ToString());
            }
            else if (obj.GetType() == typeof(RadioButton))
            {
                RadioButton radioButton = obj as RadioButton;
                ControlNo = radioButton.Name;
                FieldType = GetFieldType(radioButton.Tag.ToString());
            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                RichTextBox richTextBox = obj as RichTextBox;
                ControlNo = richTextBox.Name;
                FieldType = MainCore.REACHTEXTBOX;
            }
            else if (obj.GetType() == typeof(Expander))
            {
                Expander expander = obj as Expander;
                ControlNo = expander.Name;
                FieldType = MainCore.EXPANDER;
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = obj as ComboBox;
                ControlNo = comboBox.Name;
                FieldType = MainCore.COMBOBOX;
            }

            /* Extract the normal control name.
            */
            ControlNo = CoreFormMode.FormMode.StaticInstance.GetNormalControlName(ControlNo);
        }


        /**
         *  Returns the field type
         */
        public int GetFieldType(long controlNo)
        {
            
            // The form, page and field numbers are all derived from controlNo, while the multiple
            // number comes from the current MultNo. If any lookup fails, the method returns 0.
            CoreFormModel.Page page;
            CoreFormModel.Field field;
             
            long formNo = ControlNoToFormNo(controlNo);
            

            long pageNo = ControlNoToPageNo(controlNo);
            int fieldType = 0;
            long multNo = MultNo;


            CoreFormModel.Form form;
            form = FormModel.GetForm(formNo, multNo);
            if (form != null)
            {
                page = form.GetPage(pageNo);
                if (page != null)
                {
                    long fieldNo = ControlNoToFieldNo(controlNo);
                    field = page.GetField(fieldNo);
                    if (field != null)
                    {
                        // The field's Type is passed to the string overload, so model type codes
                        // and control tags share one table.
                        fieldType = GetFieldType(field.Type);
                    }
                }
            }

            return fieldType;
        }

        /// <summary>
        /// Same lookup as the overload above, except the caller supplies the multiple number
        /// instead of using MultNo.
        /// </summary>
        public int GetFieldType(long controlNo, long multNo)
        {
            CoreFormModel.Page page;
            CoreFormModel.Field field;

            long formNo = ControlNoToFormNo(controlNo);


            long pageNo = ControlNoToPageNo(controlNo);
            int fieldType = 0;

            CoreFormModel.Form form;
            form = FormModel.GetForm(formNo, multNo);
            if (form != null)
            {
                page = form.GetPage(pageNo);
                if (page != null)
                {
                    long fieldNo = ControlNoToFieldNo(controlNo);
                    field = page.GetField(fieldNo);
                    if (field != null)
                    {
                        fieldType = GetFieldType(field.Type);
                    }
                }
            }

            return fieldType;
        }

        /// <summary>
        /// Maps a control tag or field type code to a field kind. Unknown codes, such as the
        /// whole-number tags L, LF and LS, return 0, which is MainCore.NUMBER.
        /// </summary>
        public static int GetFieldType(string fieldType)
        {


            // Codes must match exactly, including case. "Z1_S1" is listed as text, and a null code
            // falls to the default case.
            switch (fieldType)
            {
                case "D":
                case "DN":
                case "DD":
                case "DS":
                case "DDS":
                    return MainCore.FLOTING;
                case "F":
                case "FD":
                    return MainCore.FULLSUM;

                case "CX":
                case "CXS":
                case "CXN":
                case "CXF":
                case "X":
                case "XN":
                case "XF":
                case "XS":
                case "HX":
                case "P":
                case "ORG":
                case "ORG2":
                case "Z1":
                case "Z1_S1":
                case "Z2":
                    return MainCore.TEXT;
                case "A":
                    return MainCore.DATE;
                case "C":
                case "CS":
                case "CN":
                    return MainCore.MARKED;
                case "RB":
                case "RBS":
                    return MainCore.RADIOBUTTON;
                case "DTP":
                    return MainCore.DATETIME_PICKER;
                case "CBO":
                    return MainCore.COMBOBOX;
                default:
                    // Every code that is not listed, null included, returns 0.
                    return 0;
            }
        }



        /// <summary>
        /// Moves keyboard focus in the given direction until a TextBox has it, then selects all of
        /// its text so typing replaces it. It stops early on a ContentControl, on focus leaving the
        /// canvas, on a RichTextBox, or when focus cannot move on from a non-TextBox.
        /// </summary>
        public void FocusNextCtrl(System.Windows.Input.FocusNavigationDirection direction)
        {
            // Stays true only if the loop ends with a TextBox focused, which is the condition for
            // SelectAll below.
            bool focusTextBox = true;

            System.Windows.Input.FocusNavigationDirection focusDirection = direction;
            // One traversal request is built and reused on each pass, so every step moves in the
            // same direction.
            System.Windows.Input.TraversalRequest focusRequest = new System.Windows.Input.TraversalRequest(focusDirection);

            // Gets the element with keyboard focus.
            System.Windows.UIElement elementWithFocus = null;

            do
            {
                // Each pass starts from whatever element has focus now. If focus cannot move and
                // the focused element is not a TextBox, the search stops.
                elementWithFocus = System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement;
                if (!elementWithFocus.MoveFocus(focusRequest) &&
                    System.Windows.Input.Keyboard.FocusedElement.GetType() != typeof(System.Windows.Controls.TextBox))
                {
                    focusTextBox = false;
                    break;
                }

                // The search stops on an exact ContentControl, or when a canvas is set and focus
                // has left it.
                if (System.Windows.Input.Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.ContentControl) ||
                     (canvas != null && (!canvas.IsAncestorOf(System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement)))
                   )
                {
                    focusTextBox = false;
                    break;
                }
                else if (System.Windows.Input.Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.RichTextBox))
                {
                    // A RichTextBox keeps focus and the search ends there without selecting any
                    // text.
                    System.Windows.Controls.RichTextBox RTBox = (System.Windows.Controls.RichTextBox)(System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement);

                    focusTextBox = false;
                    RTBox.Focus();
                    break;
                }


            } while (System.Windows.Input.Keyboard.FocusedElement.GetType() != typeof(System.Windows.Controls.TextBox)); // Blocks all control excecpt the textbox.



            // Selecting all the text means the next keystroke replaces the box's content.
            if (focusTextBox)
            {
                ((System.Windows.Controls.TextBox)(System.Windows.Input.Keyboard.FocusedElement as System.Windows.UIElement)).SelectAll();
            }


        }





    }
}
