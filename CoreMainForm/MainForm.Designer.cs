using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Calendar;
using CoreFormModel;
using CoreMain;
using CoreSharedResources;
using CoreWarningManager;
using CoreFormMode;
using ControlObject = CoreMain.MainCore.ControlObject;

namespace CoreMainForm
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm : FormControlEvent
    {
        #region Initialization Methods

        public void InitControl(object control, Canvas canvas, ref int hyperlinkCounter, ref List<ControlObject> ctrlList, ref List<ControlObject> hyperlinkCtrlList, ref List<ControlObject> buttonCtrlList, ref bool setFocus, int iterator, bool childOfChild, int parent, ref List<Object> hintTextObjects)
        {
            TextBox textBox = null;
            DateTimePicker dateTimePicker = null;
            CheckBox checkBox = null;
            RadioButton radioButton = null;
            Button button = null;
            Hyperlink hyperlink = null;
            TextBlock textBlock = null;
            RichTextBox richTextBox = null;
            Expander expander = null;
            ComboBox comboBox = null;
            bool addObject = false;

            #region TextBox
            if (control.GetType() == typeof(TextBox))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as TextBox).Name, canvas) == false)
                {
                    (control as TextBox).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }
                addObject = true;

                textBox = control as TextBox;
                textBox.FontWeight = FontWeights.Normal;
                textBox.FontFamily = new FontFamily("Arial");
                textBox.UndoLimit = 0;

                if (textBox.Name.Length > 0)
                {
                    Field field = GetFieldObj(GetControlNo(textBox.Name));
                    if (textBox.IsEnabled != field.GetCurrent().IsEnabled)
                    {
                        field.GetCurrent().IsEnabled = textBox.IsEnabled;
                        EnableControl(control, textBox.IsEnabled);
                    }

                    if (textBox.IsReadOnly != field.GetCurrent().IsReadOnly)
                    {
                        field.GetCurrent().IsReadOnly = textBox.IsReadOnly;
                        SetReadOnlyOnControl(control, textBox.IsReadOnly, textBox.IsReadOnly);
                    }
                }

                if (textBox != null && textBox.Tag != null && (
                    textBox.Tag.ToString() == "A" ||
                    textBox.Tag.ToString() == "P" || 
                    textBox.Tag.ToString() == "ORG" ||
                    textBox.Tag.ToString() == "ORG2"))
                {
                    hintTextObjects.Add(textBox);                   
                }

                if (!textBox.IsReadOnly)
                {
                    setFocus = true;
                }

                AdjustTextBoxReadOnly(textBox);
            }
            #endregion


            #region DateTimePicker
            else if (control.GetType() == typeof(DateTimePicker))
            {
                dateTimePicker = control as DateTimePicker;
                TextBox dateTextBox = MainCore.DateTimePicker_GetTextBox(dateTimePicker);
                dateTextBox.Style = MainCore.GetDefaultTextBoxStyle();
                dateTextBox.GotKeyboardFocus += DateTimePicker_GotKeyboardFocus;
                dateTextBox.LostKeyboardFocus += DateTimePicker_LostKeyboardFocus;
				dateTextBox.PreviewLostKeyboardFocus += DateTimePicker_PreviewLostKeyboardFocus;
                dateTextBox.KeyDown += DateTimePicker_KeyButtonDown;
                dateTextBox.MouseEnter += MouseEnter;
                dateTextBox.MouseLeave += MouseLeave;
                dateTextBox.MouseMove += MouseMove;
                MonthCalendar monthCalendar = MainCore.DateTimePicker_GetMonthCalendar(dateTimePicker);
                monthCalendar.IsVisibleChanged += MonthCalendar_IsVisibleChanged;
                dateTextBox.BorderBrush = dateTimePicker.BorderBrush;
                dateTimePicker.MonthCalendarStyle = MainCore.GetDefaultMonthCalendarStyle();

                if (MainCore.GetOS() >= MainCore.OS.Windows_8)
                {
                    dateTextBox.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    dateTextBox.Margin = new Thickness(-3, -2, -1, -2);
                }
                hintTextObjects.Add(dateTimePicker);
                addObject = true;
            }
            #endregion


            #region CheckBox
            else if (control.GetType() == typeof(CheckBox))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as CheckBox).Name, canvas) == false)
                {
                    (control as CheckBox).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                addObject = true;
                checkBox = control as CheckBox;
                checkBox.FontWeight = FontWeights.Normal;
                checkBox.Click += CheckBoxClicked;
            }
            #endregion


            #region RadioButton
            else if (control.GetType() == typeof(RadioButton))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as RadioButton).Name, canvas) == false)
                {
                    (control as RadioButton).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                addObject = true;
                radioButton = control as RadioButton;
                radioButton.Click += RadioButtonClicked;
            }
            #endregion


            #region Button
            else if (control.GetType() == typeof(Button))
            {
                button = control as Button;

                if (button.Tag != null)
                {
                    if (FormMode.StaticInstance.GetShouldUse((control as Button).Name, canvas) == false)
                    {
                        (control as Button).Visibility = System.Windows.Visibility.Collapsed;
                        return;
                    }

                    button.Click += ButtonClicked;
                    ControlObject co = new ControlObject();
                    co.ctrl = iterator;
                    co.name = (int)ControlNoToFieldNo(button.Name);
                    buttonCtrlList.Add(co);
                }
            }
            #endregion


            #region Expander
            else if (control.GetType() == typeof(Expander))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as Expander).Name, canvas) == false)
                {
                    (control as Expander).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                expander = control as Expander;
                expander.Expanded += ExpanderClicked;
                expander.Collapsed += ExpanderClicked;
                ControlObject co = new ControlObject();
                co.ctrl = iterator;
                co.children = new List<ControlObject>();
                co.name = (int)ControlNoToFieldNo(expander.Name);
                ctrlList.Add(co);
                parent = ctrlList.IndexOf(co);

                if (expander.Content.GetType() == typeof(Grid))
                {
                    InitControl(expander.Content, canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region TabControl
            else if (control.GetType() == typeof(TabControl))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as TabControl).Name, canvas) == false)
                {
                    (control as TabControl).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                TabControl tabControl = control as TabControl;

                for (int i = 0; i < tabControl.Items.Count; i++)
                {
                    InitControl(tabControl.Items[i], canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }

                InitializeSavedTabItem(tabControl);
            }
            #endregion


            #region TabItem
            else if (control.GetType() == typeof(TabItem))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as TabItem).Name, canvas) == false)
                {
                    (control as TabItem).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                TabItem tabItem = control as TabItem;
                TabControl tabControl = tabItem.Parent as TabControl;

                tabItem.PreviewMouseDown += TabItem_Clicked;
                
                tabControl.SelectedItem = tabItem;
                tabControl.UpdateLayout();
                tabItem.UpdateLayout();
                tabControl.SelectedIndex = 0;

                if (tabItem.Content != null)
                {
                    InitControl(tabItem.Content, canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region Canvas
            else if (control.GetType() == typeof(Canvas))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as Canvas).Name, canvas) == false)
                {
                    (control as Canvas).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                Canvas canvasChild = control as Canvas;

                for (int i = 0; i < canvasChild.Children.Count; i++)
                {
                    InitControl(canvasChild.Children[i], canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region Grid
            else if (control.GetType() == typeof(Grid))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as Grid).Name, canvas) == false)
                {
                    (control as Grid).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                Grid grid = control as Grid;

                for (int i = 0; i < grid.Children.Count; i++)
                {
                    InitControl(grid.Children[i], canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region ScrollViewer
            else if (control.GetType() == typeof(ScrollViewer))
            {
                ScrollViewer scroller = control as ScrollViewer;

                if (scroller.Content != null && scroller.Name.Contains("Tuple") == false)
                {
                    InitControl(scroller.Content, canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region StackPanel
            else if (control.GetType() == typeof(StackPanel))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as StackPanel).Name, canvas) == false)
                {
                    (control as StackPanel).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                StackPanel stackPanel = control as StackPanel;
                
                for (int i = 0; i < stackPanel.Children.Count; i++)
                {
                    InitControl(stackPanel.Children[i], canvas, ref hyperlinkCounter, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, 0, true, parent, ref hintTextObjects);
                }
            }
            #endregion


            #region TextBlock
            else if (control.GetType() == typeof(TextBlock))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as TextBlock).Name, canvas) == false)
                {
                    (control as TextBlock).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                textBlock = control as TextBlock;
                textBlock.FontWeight = FontWeights.Normal;

                if (textBlock.Tag != null &&
                     textBlock.Tag.ToString() == "XHS")
                {
                    hyperlink = textBlock.Inlines.FirstInline as Hyperlink;

                    if (hyperlink != null)
                    {
                        hyperlink.Name = textBlock.Name;
                        hyperlink.Click += HyperlinkClicked;
                        ControlObject co = new ControlObject();
                        co.ctrl = iterator;
                        co.name = (int)ControlNoToFieldNo(textBlock.Name);
                        hyperlinkCtrlList.Add(co);
                    }

                    hyperlinkCounter = hyperlinkCounter + 1;
                }
            }
            #endregion


            #region RichTextBox
            else if (control.GetType() == typeof(RichTextBox))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as RichTextBox).Name, canvas) == false)
                {
                    (control as RichTextBox).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                addObject = true;
                richTextBox = control as RichTextBox;
                richTextBox.LostKeyboardFocus += RichTextBox_LostKeyboardFocus;
                
                DataObject.AddPastingHandler(richTextBox, RichTextBox_OnPaste);
            }
            #endregion


            #region ComboBox
            else if (control.GetType() == typeof(ComboBox))
            {
                if (FormMode.StaticInstance.GetShouldUse((control as ComboBox).Name, canvas) == false)
                {
                    (control as ComboBox).Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                comboBox = control as ComboBox;

                if (comboBox.Tag != null && comboBox.Tag.ToString() == "CBO")
                {
                    addObject = true;
                    comboBox.LostKeyboardFocus += ComboBox_LostKeyboardFocus;
                    comboBox.SelectionChanged += ComboBox_ChangedItem;
                    comboBox.KeyDown += ComboBox_KeyDown;
                }
            }

            #endregion



            if (addObject)
            {
                ControlObject co;

                if (childOfChild && parent != -1)
                {
                    co = new ControlObject();
                    co.ctrl = ctrlList[parent].children.Count;
                    ctrlList[parent].children.Add(co);
                }
                else
                {
                    string currentName = "";

                    if (textBox != null)
                    {
                        currentName = textBox.Name;
                    }
                    else if (dateTimePicker != null)
                    {
                        currentName = dateTimePicker.Name;
                    }
                    else if (checkBox != null)
                    {
                        currentName = checkBox.Name;
                    }
                    else if (radioButton != null)
                    {
                        currentName = radioButton.Name;
                    }
                    else if (richTextBox != null)
                    {
                        currentName = richTextBox.Name;
                    }
                    else if (expander != null)
                    {
                        currentName = expander.Name;
                    }
                    else if (comboBox != null)
                    {
                        currentName = comboBox.Name;
                    }

                    co = new ControlObject();
                    co.ctrl = iterator;
                    co.name = (int)ControlNoToFieldNo(currentName);
                    ctrlList.Add(co);
                }
            }
        }

        public void CloseDialog(Canvas aCanvas)
        {
            if (aCanvas != null)
            {
                ContentControl parent = null;

                parent = aCanvas.Parent as ContentControl;
                Window window = parent.Parent as Window;
                if (window != null)
                {
                    window.Close();
                    return;
                }

                Viewbox viewbox = parent.Parent as Viewbox;
                if (viewbox != null)
                {
                    ScrollViewer scroller = viewbox.Parent as ScrollViewer;
                    window = scroller.Parent as Window;
                    window.Close();
                    return;
                }
                
                ScrollViewer scroller1 = null;
                scroller1 = parent.Parent as ScrollViewer;
                if (scroller1 != null)
                {
                    window = scroller1.Parent as Window;
                    window.Close();
                }

            }
        }

        private void InitializeSavedTabItem(TabControl tmpTabControl)
        {
            List<long> formNosToIgnore = SaveTabItem_GetFormNosToIgnore();

            if (formNosToIgnore.Contains(FormNo))
            {
                formNosToIgnore.Clear();
                return;
            }
            formNosToIgnore.Clear();

            double left = System.Windows.Controls.Canvas.GetLeft(tmpTabControl);
            double top = System.Windows.Controls.Canvas.GetTop(tmpTabControl);

            for (int i = 0; i < ApplicationRoot.AppData.SavedTabItems.Count; i++)
            {
                string currentSavedTabItem = ApplicationRoot.AppData.SavedTabItems[i];
                string[] splitSavedTabItem = currentSavedTabItem.Split('¤');

                long fNo = long.Parse(splitSavedTabItem[0]);
                long eNo = long.Parse(splitSavedTabItem[1]);
                int index = int.Parse(splitSavedTabItem[2]);
                string tmpTC = splitSavedTabItem[3];
                double tmpLeft = double.Parse(splitSavedTabItem[4]);
                double tmpTop = double.Parse(splitSavedTabItem[5]);

                bool matchesByName = FormNo == fNo && eNo == GetEnclNoInternal(FormNo, MultNo) && tmpTC != "" && tmpTC == tmpTabControl.Name;
                bool matchesByPosition = FormNo == fNo && eNo == GetEnclNoInternal(FormNo, MultNo) && left == tmpLeft && top == tmpTop;

                if (matchesByName || matchesByPosition)
                {
                    try
                    {
                        tmpTabControl.SelectedIndex = index;
                    }
                    catch
                    {
                        try
                        {
                            tmpTabControl.SelectedIndex = 0;
                        }
                        catch
                        {

                        }
                    }

                    break;
                }
            }
        }

        private void TabItem_Clicked(object sender, MouseButtonEventArgs e)
        {
            List<long> formNosToIgnore = SaveTabItem_GetFormNosToIgnore();

            if (formNosToIgnore.Contains(FormNo))
            {
                formNosToIgnore.Clear();
                return;
            }
            formNosToIgnore.Clear();

            TabItem tmpTabItem = sender as TabItem;
            TabControl tmpTabControl = tmpTabItem.Parent as TabControl;
            double left = System.Windows.Controls.Canvas.GetLeft(tmpTabControl);
            double top = System.Windows.Controls.Canvas.GetTop(tmpTabControl);
            int index = -1;

            for (int i = 0; i < ApplicationRoot.AppData.SavedTabItems.Count; i++)
            {
                string currentSavedTabItem = ApplicationRoot.AppData.SavedTabItems[i];
                string[] splitSavedTabItem = currentSavedTabItem.Split('¤');

                long fNo = long.Parse(splitSavedTabItem[0]);
                long eNo = long.Parse(splitSavedTabItem[1]);
                int indx = int.Parse(splitSavedTabItem[2]);
                string tmpTC = splitSavedTabItem[3];
                double tmpLeft = double.Parse(splitSavedTabItem[4]);
                double tmpTop = double.Parse(splitSavedTabItem[5]);

                bool matchesByName = FormNo == fNo && eNo == GetEnclNoInternal(FormNo, MultNo) && tmpTC != "" && tmpTC == tmpTabControl.Name;
                bool matchesByPosition = FormNo == fNo && eNo == GetEnclNoInternal(FormNo, MultNo) && left == tmpLeft && top == tmpTop;

                if (matchesByName || matchesByPosition)
                {
                    index = i;
                    break;
                }
            }

            string savedTabItem = FormNo.ToString() + "¤" + GetEnclNoInternal(FormNo, MultNo) + "¤" + tmpTabControl.Items.IndexOf(tmpTabItem) + "¤" + tmpTabControl.Name + "¤" + left.ToString() + "¤" + top.ToString();

            if (index != -1)
            {//update existing tabitem data
                ApplicationRoot.AppData.SavedTabItems[index] = savedTabItem;
            }
            else
            {//add this tabitem to the list
                ApplicationRoot.AppData.SavedTabItems.Add(savedTabItem);
            }
        }

        public virtual List<long> SaveTabItem_GetFormNosToIgnore()
        {
            return null;
        }

        void MonthCalendar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            string RakenAr = ApplicationRoot.AppData.RakenAr;
            MonthCalendar monthCalendar = sender as MonthCalendar;

            if (RakenAr != "")
            {//raken i  ar
                string[] RAID = RakenAr.Split('-');
                int y = int.Parse(RAID[1].Substring(0, 4));
                int m = int.Parse(RAID[1].Substring(4, 2));
                int d = int.Parse(RAID[1].Substring(6, 2));

                monthCalendar.SelectedDate = new DateTime(y, m, d);
            }
        }
        #endregion

        #region Optionality

        public virtual String FullyValidateAccounts(String accounts)
        {
            return "";
        }

        public virtual bool AccountExists(String account)
        {
            return false;
        }

        public virtual bool DetailFunktionsIndeladExists(String detailNo)
        {
            return false;
        }

        public virtual String FullyValidateAccounts(String accounts, bool skipAccountViewCheck)
        {
            return "";
        }
        #endregion

        #region FormHelper methods
        public virtual void SetShowDebugInfo(bool show, bool updatecontrols)
        {

        }

        #region SetHintText
        public virtual void SetHintText(object target, string hintText)
        {

        }

        public virtual void SetHintText(object target, string hintText, double? hintTextFontSize)
        {

        }

        public virtual void SetHintText(object target, string hintText, System.Windows.Media.Brush hintTextColor)
        {

        }

        public virtual void SetHintText(object target, string hintText, System.Windows.Media.Brush hintTextColor, double? hintTextFontSize)
        {

        }
        #endregion

        /// <summary>
        /// Set declaration cursor to first open input field (tab index == 1) otherwise input field with the lowest tab index
        /// </summary>
        public void SetFocusOnFirstOpenField()
        {
            TextBox textBox = null;
            RichTextBox rt = null;
            object controlToFocusOn = null;
            int minTabIndex = int.MaxValue;

            var itr = 0;
            for (int i = CtrlList.Count; itr < i; itr++)
            {
                string controlName = canvas.Name + "_" + CtrlList[itr].name.ToString();
                if (FormMode.StaticInstance.CurrentFormMode != "") controlName = controlName + "_" + FormMode.StaticInstance.CurrentFormMode;
                object control = canvas.FindName(controlName);
                if (control == null)
                {
                    controlName = canvas.Name + "_" + CtrlList[itr].name.ToString();
                    control = canvas.FindName(controlName);
                }

                textBox = control as TextBox;
                if (textBox != null && textBox.IsVisible && !textBox.IsReadOnly && textBox.Focusable && textBox.IsEnabled)
                {
                    int tabIndex = textBox.TabIndex;
                    if (tabIndex < minTabIndex)
                    {
                        minTabIndex = tabIndex;
                        controlToFocusOn = control;

                        if (tabIndex == 1)
                            break;
                    }
                }

                rt = control as RichTextBox;
                if (rt != null && rt.IsVisible && !rt.IsReadOnly && rt.Focusable && rt.IsEnabled)
                {
                    int tabIndex = rt.TabIndex;
                    if (tabIndex < minTabIndex)
                    {
                        minTabIndex = tabIndex;
                        controlToFocusOn = control;

                        if (tabIndex == 1)
                            break;
                    }
                }
                
            }

            if (!SetFocusOnControl(controlToFocusOn))
            {
                canvas.Focus();
            }
        }

        public bool SetFocusOnControl(object control)
        {
            if (control == null)
            {
                return false;
            }

            if (control.GetType() == typeof(TextBox))
            {
                TextBox tb = control as TextBox;
                
                if (!tb.IsFocused)
                {
                    tb.Focus();
                }

                //Replaced the SelectAll() with this to handle highlighting
                //when setting focus on the UC by pressing the taskbutton
                tb.CaretIndex = tb.Text.Length;
            }
            else if (control.GetType() == typeof(RichTextBox))
            {
                RichTextBox rt = control as RichTextBox;
                rt.Focus();                
                
            }
            else
            {
                return false;
            }

            return true;
        }

        public void SetFocusOnField(long controlNo)
        {
            object control = GetControlObject(controlNo, null);
            if (control == null) return;

            if (control.GetType() == typeof(TextBox))
            {
                TextBox textBox = control as TextBox;

                if (!textBox.IsReadOnly)
                {
                    if (!textBox.IsFocused)
                    {
                        textBox.Focus();
                    }
                    
                    textBox.SelectAll();
                }
            }
            else if (control.GetType() == typeof(RichTextBox))
            {
                RichTextBox richTextBox = control as RichTextBox;

                if (!richTextBox.IsReadOnly)
                {
                    if (!richTextBox.IsFocused)
                    {
                        richTextBox.Focus();
                    }

                    richTextBox.SelectAll();
                }
            }
        }
        #endregion
    }
}
