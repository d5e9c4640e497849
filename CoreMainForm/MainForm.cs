/*
 * Wires and unwires event handlers for the controls of a form laid out on a WPF Canvas.
 * InitControls walks the canvas children, skipping shapes, glyphs and list views, and hands each
 * other child to InitControl together with the control lists. It then sorts the lists by name,
 * stores them with the canvas on the form and sets hint texts. After running form preprocessing
 * and control updates, it focuses either the requested field or the first open one.
 * RemoveCtrlEvents walks the same children and uses the recursive RemoveCtrlEvent to detach
 * handlers, and AdjustTextBoxReadOnly attaches handlers to editable text boxes, choosing the
 * TextChanged handler by Tag.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using CoreMain;
using ControlObject = CoreMain.MainCore.ControlObject;
using CoreEventManager;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Baml2006;
using CoreCommonTypes;
using System.Windows.Documents;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;
using CoreInfo;
using System.Windows.Media.TextFormatting;
using System.Globalization;

namespace CoreMainForm
{
    public partial class MainForm : FormControlEvent
    {
        /// <summary>
        /// Static, so these flags are shared by every MainForm instance rather than kept per form.
        /// </summary>
        private static bool RichTextBox_ModifiedPaste = false;
        private static bool RichTextBox_SetMaxLength_Event = false;

        /// <summary>
        /// Static and public, so it holds one text box for the whole process, across all forms.
        /// </summary>
        public static TextBox lastFocusedTextBox = null;

        /// <summary>
        /// Set through the Canvas property at the end of InitControls, and read by
        /// RemoveCtrlEvents.
        /// </summary>
        private Canvas canvas = null;
        private List<ControlObject> ctrlList = null;
        private List<ControlObject> buttonCtrlList = null;
        private List<ControlObject> hyperlinkCtrlList = null;
        private string formName;
        private long formNo;
        private string controlNo;
        private int fieldType;
        private bool _shouldSelect = false;
        private bool tabPressed = false;
        protected bool _copyPaste;
        private bool initialized = false;
        private bool isFarProcess;

        /// <summary>
        /// Both constructors start with IsFarProcess false; this one also passes the page and mult
        /// numbers on to the base class.
        /// </summary>
        public MainForm()
        {
            IsFarProcess = false;
        }

        public MainForm(long aPageNo, long aMultNo) : base(aPageNo, aMultNo)
        {
            IsFarProcess = false;
        }

        /// <summary>
        /// The sender must be a Canvas, because s is dereferenced without a null check. The handler
        /// marks itself handled at the end, so the routed event goes no further.
        /// </summary>
        public void InitControls(object sender, RoutedEventArgs e, long aFieldNo)
        {
            Initialized = true;

            Canvas s = sender as Canvas;
            List<ControlObject> ctrlList = new List<ControlObject>();
            List<ControlObject> hyperlinkCtrlList = new List<ControlObject>();
            List<ControlObject> buttonCtrlList = new List<ControlObject>();

            // The filter below compares exact runtime types, so a subclass of Rectangle, Path,
            // Glyphs or ListView is still passed to InitControl. The counter i starts at 1.
            int count = s.Children.Count;
            int i = 1;

            bool setFocus = false;

            object child;
            List<object> placeholderElements = new List<object>();

            for (int j = 0; j < count; j++)
            {
                child = s.Children[j];
                if (child.GetType() != typeof(Rectangle) && child.GetType() != typeof(System.Windows.Shapes.Path) && child.GetType() != typeof(System.Windows.Documents.Glyphs) &&
                    child.GetType() != typeof(ListView))
                { // Ignore shapes
                    // The loop index j is passed as the child position; i, the lists, the focus
                    // flag and the hint list are filled by reference and read once the loop ends.
                    InitControl(child, s, ref i, ref ctrlList, ref hyperlinkCtrlList, ref buttonCtrlList, ref setFocus, j, false, -1, ref placeholderElements);
                }
            }

            //sortering under controlobject
            ctrlList.Sort(delegate(ControlObject obj0, ControlObject obj1)
            { return obj0.name.CompareTo(obj1.name); });

            // Only one level of children is sorted, each list on its own; grandchildren keep the
            // order InitControl gave them.
            for (int k = 0; k < ctrlList.Count; k++)
            {
                if (ctrlList[k].children != null && ctrlList[k].children.Count > 0)
                    ctrlList[k].children.Sort(delegate(ControlObject obj0, ControlObject obj1)
                { return obj0.name.CompareTo(obj1.name); });
            }

            // The lists are stored only after sorting, so code reading CtrlList later sees them
            // ordered by name.
            FormName = s.Name;
            CtrlList = ctrlList;
            HyperlinkCtrlList = hyperlinkCtrlList;
            ButtonCtrlList = buttonCtrlList;
            Canvas = s;

            // Hints depend on the Tag text. "P" and "ORG"/"ORG2" boxes get their own hints, and
            // "A" boxes get a hint with the extra argument 9. Boxes with any other Tag get none.
            // Tag is read without a null check, so each text box added to this list needs a Tag.
            for (int i2 = 0; i2 < placeholderElements.Count; i2++)
            {
                if (placeholderElements[i2].GetType() == typeof(TextBox))
                {
                    TextBox textBox = placeholderElements[i2] as TextBox;
                    if (textBox.Tag.ToString() == "P")
                        SetHintText(textBox, "ÅÅMM-ÅÅMM");
                    else
                        if (textBox.Tag.ToString() == "A")
                            SetHintText(textBox, "ÅÅÅÅMMDD", 9);
                        else
                            if (textBox.Tag.ToString() == "ORG" || textBox.Tag.ToString() == "ORG2")
                                SetHintText(textBox, "XXXXXX-XXXX");
                }
                else if (placeholderElements[i2].GetType() == typeof(ActiproSoftware.Windows.Controls.Calendar.DateTimePicker))
                {
                    // Date pickers always receive the same hint, whatever their Tag.
                    SetHintText(placeholderElements[i2] as ActiproSoftware.Windows.Controls.Calendar.DateTimePicker, "ÅÅÅÅMMDD");
                }
            }

            placeholderElements.Clear();

            MainCore.FixTabItemFocusBugs(sender);



            // Focus is set only after PreProcessForm and UpdateCtrls have run on the stored lists.
            PreProcessForm();

            UpdateCtrls();

            // Set Focus only if first init.
            if (setFocus)
            {
                // A field number of 0 means "no particular field", and focus goes to the first
                // open field instead.
                if (aFieldNo != 0)
                {
                    for (int k = CtrlList.Count, j = 0; j < k; j++)
                    {
                        // The name is looked up with the form mode suffix first, then without it.
                        // For canvas "F1", control "C12" and mode "X", it tries "F1_C12_X" and
                        // then "F1_C12".
                        String objName = s.Name + "_" + CtrlList[j].name.ToString();

                        if (CoreFormMode.FormMode.StaticInstance.CurrentFormMode != "")
                            objName += "_" + CoreFormMode.FormMode.StaticInstance.CurrentFormMode;

                        Object obj = s.FindName(objName);
                        if (obj == null)
                        {
                            objName = s.Name + "_" + CtrlList[j].name.ToString();
                            obj = s.FindName(objName);
                        }

                        FrameworkElement fe = obj as FrameworkElement;

                        if (fe != null)
                        {
                            // The first control whose name maps to the requested field number gets
                            // focus and the search stops. If none matches, no control is focused,
                            // and there is no fallback to the first open field.
                            long tmpFieldNo = ControlNoToFieldNo(fe.Name);
                            if (tmpFieldNo == aFieldNo)
                            {
                                SetFocusOnControl(obj);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    SetFocusOnFirstOpenField();
                }
            }

            // A debug display that was requested but not yet shown is turned on here once. The
            // request flag is then cleared, so later initializations do not repeat it.
            if (!MainCore.showDebugInfo && MainCore.wantsToShowDebugInfo)
            {
                SetShowDebugInfo(true, false);
                MainCore.wantsToShowDebugInfo = false;
            }

            e.Handled = true;
        }

        /// <summary>
        /// This uses the same type filter as InitControls, so the same top-level children are
        /// visited; nested controls are reached by recursion in RemoveCtrlEvent.
        /// </summary>
        public void RemoveCtrlEvents()
        {
            object child = null;
            for (int i = 0; i < Canvas.Children.Count; i++)
            {
                child = canvas.Children[i];
                if (child.GetType() != typeof(Rectangle) && child.GetType() != typeof(System.Windows.Shapes.Path) && child.GetType() != typeof(Glyphs) &&
                    child.GetType() != typeof(ListView)) // Ignore shapes
                    RemoveCtrlEvent(child);
            }
        }

        /// <summary>
        /// Types are matched exactly, so subclasses of these controls fall through untouched.
        /// Removing a handler that was never attached does nothing, so listing several possible
        /// handlers is harmless.
        /// </summary>
        public void RemoveCtrlEvent(Object obj)
        {
            if (obj.GetType() == typeof(TextBox))
            {
                TextBox t = obj as TextBox;

                t.PreviewKeyDown -= PreviewKeyDown;
                t.GotKeyboardFocus -= GotKeyboardFocus;
                t.MouseEnter -= MouseEnter;
                t.MouseLeave -= MouseLeave;
                t.MouseMove -= MouseMove;
                t.KeyDown -= KeyButtonDown;
                t.LostKeyboardFocus -= LostKeyboardFocus; // Pga. Rösträknaren (blinkade pga. av ListViewItem.RequestBringIntoView Eventet, så måste Event detacha'as.)
                t.LostFocus -= LostFocus;
                t.TextChanged -= TextChanged;
                t.TextChanged -= CX_TextChanged;
                t.TextChanged -= Period_TextChanged;
                t.MouseRightButtonUp -= TxtBoxContextMenu;
                t.MouseDoubleClick -= CX_MouseDoubleClick;

                // The context menu is dropped as well, so the box keeps no menu after its handlers
                // are gone.
                if (t.ContextMenu != null)
                    t.ContextMenu = null;
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                CheckBox c = obj as CheckBox;
                c.Click -= CheckBoxClicked;
            }
            else if (obj.GetType() == typeof(RadioButton))
            {
                RadioButton r = obj as RadioButton;
                r.Click -= RadioButtonClicked;
            }
            else if (obj.GetType() == typeof(Button))
            {
                Button b = obj as Button;
                b.Click -= ButtonClicked;
            }
            else if (obj.GetType() == typeof(ActiproSoftware.Windows.Controls.Calendar.DateTimePicker))
            {
                ActiproSoftware.Windows.Controls.Calendar.DateTimePicker dtp = obj as ActiproSoftware.Windows.Controls.Calendar.DateTimePicker;
                // A date picker's handlers live on its inner TextBox and MonthCalendar, which are
                // fetched through MainCore helpers rather than on the picker itself.
                TextBox txtBox = MainCore.DateTimePicker_GetTextBox(dtp);
                txtBox.GotKeyboardFocus -= DateTimePicker_GotKeyboardFocus;
                txtBox.LostKeyboardFocus -= DateTimePicker_LostKeyboardFocus;
                txtBox.PreviewLostKeyboardFocus -= DateTimePicker_PreviewLostKeyboardFocus;
                txtBox.KeyDown -= DateTimePicker_KeyButtonDown;
                txtBox.MouseEnter -= MouseEnter;
                txtBox.MouseLeave -= MouseLeave;
                txtBox.MouseMove -= MouseMove;

                ActiproSoftware.Windows.Controls.Calendar.MonthCalendar mc = MainCore.DateTimePicker_GetMonthCalendar(dtp);
                mc.IsVisibleChanged -= MonthCalendar_IsVisibleChanged;
            }
            else if (obj.GetType() == typeof(Expander))
            {
                // One handler serves both Expanded and Collapsed. Recursion continues only when
                // the content is exactly a Grid.
                Expander e = obj as Expander;
                e.Expanded -= ExpanderClicked;
                e.Collapsed -= ExpanderClicked;
                if (e.Content.GetType() == typeof(Grid))
                    RemoveCtrlEvent(e.Content);
            }
            else if (obj.GetType() == typeof(TextBlock))
            {
                TextBlock tb = obj as TextBlock;
                // Only text blocks tagged "XHS" are handled, and only when their first inline is a
                // Hyperlink; later inlines are not checked.
                if (tb.Tag != null && tb.Tag.ToString() == "XHS")
                {
                    Hyperlink h = tb.Inlines.FirstInline as Hyperlink;
                    if (h != null)
                        h.Click -= HyperlinkClicked;
                }
            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtb = obj as RichTextBox;
                rtb.LostKeyboardFocus -= RichTextBox_LostKeyboardFocus;

                // The paste hook is registered through DataObject rather than as an event on the
                // box, so it needs this matching removal call.
                DataObject.RemovePastingHandler(rtb, RichTextBox_OnPaste);
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox cb = obj as ComboBox;
                // Combo boxes without the "CBO" tag keep any handlers they have.
                if (cb.Tag != null && cb.Tag.ToString() == "CBO")
                {
                    cb.LostKeyboardFocus -= ComboBox_LostKeyboardFocus;
                    cb.SelectionChanged -= ComboBox_ChangedItem;
                    cb.KeyDown -= ComboBox_KeyDown;
                }
            }
            else if (obj.GetType() == typeof(TabControl))
            {
                TabControl tc = obj as TabControl;
                // A tab control's items are visited one by one. Each TabItem then loses its click
                // handler and has its content walked.
                for (int i = 0; i < tc.Items.Count; i++)
                {
                    RemoveCtrlEvent(tc.Items[i]);
                }
            }
            else if (obj.GetType() == typeof(TabItem))
            {
                TabItem ti = obj as TabItem;
                ti.PreviewMouseDown -= TabItem_Clicked;

                if (ti.Content != null)
                    RemoveCtrlEvent(ti.Content);
            }
            else if (obj.GetType() == typeof(Canvas))
            {
                Canvas c = obj as Canvas;
                for (int i = 0; i < c.Children.Count; i++)
                {
                    RemoveCtrlEvent(c.Children[i]);
                }
            }
            else if (obj.GetType() == typeof(Grid))
            {
                Grid g = obj as Grid;
                for (int i = 0; i < g.Children.Count; i++)
                {
                    RemoveCtrlEvent(g.Children[i]);
                }
            }
            else if (obj.GetType() == typeof(ScrollViewer))
            {
                ScrollViewer sv = obj as ScrollViewer;
                // Scroll viewers whose name contains "Tuple" are not descended into, so controls
                // inside them keep their handlers.
                if (sv.Content != null && !sv.Name.Contains("Tuple"))
                    RemoveCtrlEvent(sv.Content);
            }
            else if (obj.GetType() == typeof(StackPanel))
            {
                StackPanel sp = obj as StackPanel;
                for (int i = 0; i < sp.Children.Count; i++)
                {
                    RemoveCtrlEvent(sp.Children[i]);
                }
            }
        }

        /// <summary>
        /// Only editable boxes get handlers; a read-only box just gets an arrow cursor. Handlers
        /// are added with +=, so calling this twice on the same editable box without
        /// RemoveCtrlEvent in between attaches each one twice.
        /// </summary>
        public void AdjustTextBoxReadOnly(TextBox txtBox)
        {
            if (!txtBox.IsReadOnly)
            {
                txtBox.PreviewKeyDown += PreviewKeyDown;
                txtBox.GotKeyboardFocus += GotKeyboardFocus;
                txtBox.MouseEnter += MouseEnter;
                txtBox.MouseLeave += MouseLeave;
                txtBox.MouseMove += MouseMove;
                txtBox.KeyDown += KeyButtonDown;
                txtBox.LostKeyboardFocus += LostKeyboardFocus; // Pga. Rösträknaren (blinkade pga. av ListViewItem.RequestBringIntoView Eventet, så måste Event detacha'as.)                
                txtBox.LostFocus += LostFocus;

                txtBox.MouseRightButtonUp += TxtBoxContextMenu;
                // A null Tag is treated as the empty string, so the tag checks below never throw.
                string tag = txtBox.Tag != null ? txtBox.Tag.ToString() : "";
                // Boxes with any of these tags refuse drag-and-drop, and text can only reach them
                // by typing or paste.
                if (tag == "L" || tag == "LF" || tag == "LS" || tag == "D" || tag == "DS" || tag == "DDS" || tag == "DD" || tag == "F" || tag == "FD" || tag == "FS")
                    txtBox.AllowDrop = false;

                // The style is replaced by the default one for every editable box, overwriting any
                // style set before.
                txtBox.Style = MainCore.GetDefaultTextBoxStyle();
                // From here on the Tag text read above is used, so an editable box without a Tag
                // gets the default handler.
                if (tag == "P")
                {
                    txtBox.TextChanged += new TextChangedEventHandler(Period_TextChanged);
                }
                else if (tag == "ORG" || tag == "ORG2")
                {
                    txtBox.TextChanged += new TextChangedEventHandler(OrgNr_TextChanged);
                }
                else if (tag == "CX" || tag == "CXS" || tag == "CXN" || tag == "CXF")
                {
                    txtBox.TextChanged += CX_TextChanged;
                    txtBox.MouseDoubleClick += CX_MouseDoubleClick;
                }
                else
                {
                    txtBox.TextChanged += new TextChangedEventHandler(TextChanged);
                }
                // "Z1" boxes go through the default TextChanged branch above and are also limited
                // to 8 characters.
                if (tag == "Z1")
                    txtBox.MaxLength = 8;
            }
            else
            {
                txtBox.Cursor = Cursors.Arrow;
            }
        }
    }
}
