/*
 * Builds and manages the fields of one form page by walking the WPF controls of a page template
 * and turning each value control into a Field, keyed by a field number taken from the control
 * name. CreateFields loads the template and hands each top-level child to CreateField, which
 * recurses through containers, then sorts the list by field number. The navigation methods and
 * GetAsSaveList assume that ascending order. GetAsSaveList and FromSaveList convert the page and
 * its fields to nested lists of strings and back, and the clear methods reset stored texts and
 * values while keeping the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Calendar;

using CoreInfo;
using CoreSharedResources;
using CoreFormMode;

namespace CoreFormModel
{
    /// <summary>
    /// XmlInclude tells XmlSerializer to expect Field objects inside the untyped FieldList.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(Field))]
    public class Page
    {
        private long pageNo;
        public long PageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        private long type;
        public long Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Counts the value controls handled by CreateField, one per control, also when a control
        /// only adds an entry to a field that already exists; it is saved and restored as its own
        /// item.
        /// </summary>
        private long noOfFields;
        public long NoOfFields
        {
            get { return noOfFields; }
            set { noOfFields = value; }
        }

        /// <summary>
        /// Untyped list whose items are cast to Field everywhere; CreateFields leaves it sorted by
        /// FieldNo.
        /// </summary>
        private ArrayList fieldList;
        public ArrayList FieldList
        {
            get { return fieldList; }
            set { fieldList = value; }
        }

        //Default constructor
        public Page()
        {
            pageNo = 0;
            type = 0;
            noOfFields = 0;
            fieldList = new ArrayList();
        }

        public Page(long aPageNo, long aType)
        {
            pageNo = aPageNo;
            type = aType;
            // fieldList is not assigned here, so methods that add to or index FieldList need a
            // list set through the property first.
            noOfFields = 0;
        }

        //constructor
        public Page(long aFormNo, long aPageNo, long aType)
        {
            pageNo = aPageNo;
            type = aType;
            noOfFields = 0;
            fieldList = new ArrayList();

            // Fills fieldList from the page template, so the main window's resources and the form
            // info must already be available.
            CreateFields(aFormNo, aPageNo);
        }

        //Copy constructor
        public Page(Page aPage)
        {
            pageNo = aPage.PageNo;
            type = aPage.Type;
            // The new page shares aPage's ArrayList, so fields added or cleared through either
            // page show up in both.
            fieldList = aPage.FieldList;
            noOfFields = aPage.NoOfFields;
        }

        /// <summary>
        /// Returns the first field in list order whose FieldNo or ControlNo equals the argument, or
        /// null when none does. Since ControlNo is pageNo * 1000 + fieldNo, passing 3012 on page 3
        /// finds field 12 by its control number.
        /// </summary>
        public Field GetField(long controlNoOrFieldNo)
        {
            for (int i = 0; i < FieldList.Count; i++)
            {
                Field field = (Field)FieldList[i];
                if (field.FieldNo == controlNoOrFieldNo)
                    return field;

                if (field.ControlNo == controlNoOrFieldNo)
                    return field;
            }

            return null;
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so subclasses of these controls do not match.
        /// Value controls add a field or an extra mode entry, container types recurse into their
        /// children with the same formNo, and every other type is ignored.
        /// </summary>
        public void CreateField(object obj, long formNo)
        {
            bool hasField = false;
            Field field = null;            

            if (obj.GetType() == typeof(TextBox))
            {
                hasField = true;
                noOfFields++;

                TextBox tb = obj as TextBox;
                string name = tb.Name;
                // Names are split on '_' and the fourth part must be the field number, so a name
                // such as x_y_z_12 gives fieldNo 12; long.Parse throws when that part is not a
                // number.
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);
                string type = "";
                double? value = null;
                // On page 3, field 12 gets control number 3012; the factor 1000 keeps the numbers
                // of different pages apart while field numbers stay below 1000.
                long controlNo = pageNo * 1000 + fieldNo;
                if (tb.Tag != null)
                {
                    type = tb.Tag.ToString();
                    // Only these numeric tags store a parsed Value; double.Parse uses the current
                    // culture and throws on text it cannot read, while empty text leaves Value
                    // null.
                    if (type == "L" || type == "LF" || type == "LS" || type == "LN" || type == "D"
                        || type == "DS" || type == "DD" || type =="F" || type == "FS" || type == "FD")
                    {
                        if (tb.Text != "")
                            value = double.Parse(tb.Text);
                    }
                }

                // if there is already a field object
                field = GetField(controlNo);                
                // A second control with the same field number adds an entry to the existing field
                // instead of building a new one; the entry's mode comes from FormMode for the
                // control name.
                if (field == null) field = new Field(controlNo, fieldNo, value, tb.Text, type.ToUpper(), FormMode.StaticInstance.GetModeOfControl(name), tb.IsEnabled, tb.IsReadOnly);
                else field.FieldObjects.Add(new Field.FieldObject(value, tb.Text, FormMode.StaticInstance.GetModeOfControl(name), tb.IsEnabled, tb.IsReadOnly));
            }
            else if (obj.GetType() == typeof(DateTimePicker))
            {
                hasField = true;
                noOfFields++;

                DateTimePicker dateTimePicker = obj as DateTimePicker;
                string name = dateTimePicker.Name;
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);
                string type = dateTimePicker.Tag.ToString();
                // A date picker stores only its displayed text; Value stays null.
                double? value = null;
                long controlNo = pageNo * 1000 + fieldNo;

                // if there is already a field object
                field = GetField(controlNo);
                if (field == null) field = new Field(controlNo, fieldNo, value, dateTimePicker.Text, type.ToUpper(), FormMode.StaticInstance.GetModeOfControl(name)); // It is always enabled and readonly = false
                else field.FieldObjects.Add(new Field.FieldObject(value, dateTimePicker.Text, FormMode.StaticInstance.GetModeOfControl(name)));
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                hasField = true;
                noOfFields++;

                CheckBox cb = obj as CheckBox;
                string name = cb.Name;
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);
                string type = "";
                string cbText = "";
                double cbValue = 0.0;
                long controlNo = pageNo * 1000 + fieldNo;
                // Checked maps to value 1.0 and text "X"; unchecked gives 0.0 and empty text.
                if (cb.IsChecked.Value == true)
                {
                    cbValue = 1.0;
                    cbText = "X";
                }
                if (cb.Tag != null)
                {
                    type = cb.Tag.ToString();
                }

                // if there is already a field object
                field = GetField(controlNo);
                if (field == null) field = new Field(controlNo, fieldNo, cbValue, cbText, type.ToUpper(), FormMode.StaticInstance.GetModeOfControl(name));
                else field.FieldObjects.Add(new Field.FieldObject(cbValue, cbText, FormMode.StaticInstance.GetModeOfControl(name)));
            }
            else if (obj.GetType() == typeof(RadioButton))
            {
                hasField = true;
                noOfFields++;

                RadioButton rb = obj as RadioButton;
                string name = rb.Name;
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);
                string type = "";
                string rbText = "";
                double rbValue = 0.0;
                long controlNo = pageNo * 1000 + fieldNo;
                // Same encoding as the check box: checked is 1.0 and "X", unchecked is 0.0 and "".
                if (rb.IsChecked.Value == true)
                {
                    rbValue = 1.0;
                    rbText = "X";
                }
                if (rb.Tag != null)
                {
                    type = rb.Tag.ToString();
                }

                // if there is already a field object
                field = GetField(controlNo);
                if (field == null) field = new Field(controlNo, fieldNo, rbValue, rbText, type.ToUpper(), FormMode.StaticInstance.GetModeOfControl(name));
                else field.FieldObjects.Add(new Field.FieldObject(rbValue, rbText, FormMode.StaticInstance.GetModeOfControl(name)));
            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                hasField = true;
                noOfFields++;

                RichTextBox rtb = obj as RichTextBox;
                string name = rtb.Name;
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);
                long controlNo = pageNo * 1000 + fieldNo;
                string text = "";
                // Joins the text of each block's first inline with '\n', so paragraphs "ab" and
                // "cd" give "ab\ncd". Each block is cast to Paragraph and each first inline to
                // Run, so other block or inline kinds throw, and any further inlines in a
                // paragraph are left out.
                IEnumerator<Block> iter = rtb.Document.Blocks.GetEnumerator();
                iter.Reset();
                if (iter.MoveNext() == true && rtb.Document.Blocks.Count > 0)
                {
                    while (true)
                    {
                        Inline firstInline = ((Paragraph)iter.Current).Inlines.FirstInline;
                        if (firstInline != null) text += ((Run)firstInline).Text;
                        if (iter.MoveNext() == false) break;
                        text += '\n';
                    }                    
                }

                // if there is already a field object
                field = GetField(controlNo);
                // Rich text fields get the fixed type "X", which ClearTextFields treats as a text
                // type.
                if (field == null) field = new Field(controlNo, fieldNo, null, text, "X", FormMode.StaticInstance.GetModeOfControl(name));
                else field.FieldObjects.Add(new Field.FieldObject(null, text, FormMode.StaticInstance.GetModeOfControl(name)));

            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox cbo = obj as ComboBox;
                string name = cbo.Name;
                string[] nameParts = name.Split('_');
                // Combo boxes without a fourth name part, or whose Tag is not "CBO", are skipped
                // entirely and not counted.
                if (nameParts.Length > 3)
                {
                    long fieldNo = long.Parse(nameParts[3]);
                    double? value = null;
                    long controlNo = pageNo * 1000 + fieldNo;

                    // if there is already a field object
                    if (cbo.Tag != null && cbo.Tag.ToString() == "CBO")
                    {
                        field = GetField(controlNo);
                        if (field == null) field = new Field(controlNo, fieldNo, value, cbo.Text, cbo.Tag.ToString().ToUpper(), FormMode.StaticInstance.GetModeOfControl(name));
                        else field.FieldObjects.Add(new Field.FieldObject(value, cbo.Text, FormMode.StaticInstance.GetModeOfControl(name)));

                        noOfFields++;
                        hasField = true;
                    }
                }
            }            
            else if (obj.GetType() == typeof(Expander))
            {
                Expander expander = obj as Expander;
                string name = expander.Name;
                string[] nameParts = name.Split('_');
                long fieldNo = long.Parse(nameParts[3]);                
                string type = "";
                string text = "";
                double expanderValue = 0.0;
                long controlNo = pageNo * 1000 + fieldNo;
                // The expander's own open state is stored like a check box: 1.0 and "X" when
                // expanded, 0.0 and "" when collapsed.
                if (expander.IsExpanded == true)
                {
                    expanderValue = 1.0;
                    text = "X";
                }
                if (expander.Tag != null)
                {
                    type = expander.Tag.ToString();
                }

                // if there is already a field object
                field = GetField(controlNo);
                if (field == null) field = new Field(controlNo, fieldNo, expanderValue, text, type.ToUpper(), FormMode.StaticInstance.GetModeOfControl(name));
                else field.FieldObjects.Add(new Field.FieldObject(expanderValue, text, FormMode.StaticInstance.GetModeOfControl(name)));

                noOfFields++;
                hasField = true;

                // Only Grid content is searched for further controls; any other content type is
                // not visited.
                if (expander.Content.GetType() == typeof(Grid))
                {
                    CreateField(expander.Content, formNo);
                }
            }
            else if (obj.GetType() == typeof(TabControl))
            {
                TabControl tabControl = obj as TabControl;
                for (int i = 0; i < tabControl.Items.Count; i++)
                {
                    CreateField(tabControl.Items[i], formNo);
                }
            }
            else if (obj.GetType() == typeof(ScrollViewer))
            {
                ScrollViewer sv = obj as ScrollViewer;
                // Scroll viewers whose name contains "Tuple" are not searched, so controls inside
                // them create no fields.
                if (sv.Content != null && sv.Name.Contains("Tuple") == false)
                    CreateField(sv.Content, formNo);
            }
            else if (obj.GetType() == typeof(TabItem))
            {
                TabItem tabItem = obj as TabItem;
                if (tabItem.Content != null)
                    CreateField(tabItem.Content, formNo);
            }
            else if (obj.GetType() == typeof(Canvas))
            {
                Canvas canvas = obj as Canvas;
                for (int i = 0; i < canvas.Children.Count; i++)
                {
                    CreateField(canvas.Children[i], formNo);
                }
            }
            else if (obj.GetType() == typeof(Grid))
            {
                Grid grid = obj as Grid;
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    CreateField(grid.Children[i], formNo);
                }
            }
            else if (obj.GetType() == typeof(StackPanel))
            {
                StackPanel sp = obj as StackPanel;
                for (int i = 0; i < sp.Children.Count; i++)
                {
                    CreateField(sp.Children[i], formNo);
                }
            }

            // A field is appended only when this call itself handled a value control; container
            // branches leave hasField false because their children add their own fields in the
            // recursive calls.
            if (hasField == true) fieldList.Add(field);
        }

        public void CreateFields(long formNo, long aPageNo)
        {
            // Get name of page resource
            Window mainWindow = ApplicationRoot.MainWindow;
            // The resource name joins the worksheet name with the page's position in the worksheet
            // from GetPageNo, so the second position gives a name ending in "_2".
            long pageNoInWorksheet = GetPageNo(formNo, aPageNo);
            string resourceName = ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + pageNoInWorksheet.ToString();

            // Get content of page resource as Canvas
            ControlTemplate templateObj = (ControlTemplate)mainWindow.FindResource(resourceName);
            // FindResource throws when the resource is missing; a template whose root is not a
            // Canvas makes LoadContent's result null and leaves the page without fields.
            Canvas canvas = templateObj.LoadContent() as Canvas;

            if (canvas == null) return;

            int numberOfChildren = canvas.Children.Count;
            object child = null;

            for (int i = 0; i < numberOfChildren; i++)
            {
                child = canvas.Children[i];
                // Shapes, glyph text and list views are skipped only at this top level; nested
                // children are not filtered this way.
                if (child.GetType() != typeof(System.Windows.Shapes.Rectangle) &&
                    child.GetType() != typeof(System.Windows.Shapes.Path) &&
                    child.GetType() != typeof(Glyphs) &&
                    child.GetType() != typeof(ListView))
                {
                    CreateField(child, formNo);
                }
            }            

            //Sort field list for Field No
            FieldList.Sort(new FieldNoListSorter());            
        }

        /// <summary>
        /// Reads a control's current content without touching any Field: numeric-tagged text boxes
        /// give a boxed double, other text boxes their text, rich text boxes their joined paragraph
        /// text, and any other control null. A numeric text box with empty text returns the empty
        /// string, not null.
        /// </summary>
        public static object GetValue(object control)
        {
            if (control.GetType() == typeof(TextBox))
            {
                TextBox tb = control as TextBox;
                if (tb.Tag != null)
                {
                    string type = tb.Tag.ToString();
                    if (type == "L" || type == "LF" || type == "LS" || type == "D"
                        || type == "DS" || type == "DD" || type == "F" || type == "FS")
                    {
                        if (tb.Text != "")
                            return double.Parse(tb.Text);
                    }
                }

                return tb.Text;
            }
            else if (control.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtb = control as RichTextBox;
                string text = "";

                IEnumerator<Block> iter = rtb.Document.Blocks.GetEnumerator();
                iter.Reset();
                if (iter.MoveNext() == true && rtb.Document.Blocks.Count > 0)
                {
                    while (true)
                    {
                        Inline firstInline = ((Paragraph)iter.Current).Inlines.FirstInline;
                        if (firstInline != null) text += ((Run)firstInline).Text;
                        if (iter.MoveNext() == false) break;
                        text += '\n';
                    }
                }

                return text;
            }

            return null;
        }

        /// <summary>
        /// Pages of form n start at n * 1000; the offset is integer-divided by five after the start
        /// page. For form 2: page 2000 gives 0 + 1 = 1, 2003 gives 3 / 5 + 1 = 1, 2005 gives 2, and
        /// 2012 gives 12 / 5 + 1 = 3.
        /// </summary>
        public static long GetPageNo(long aFormNo, long aPageNo)
        {
            long formStartPageNo = aFormNo * 1000;
            long pageNo = aPageNo - formStartPageNo;
            if (pageNo > 0)
                pageNo = (pageNo / 5) + 1;
            else
                pageNo = pageNo + 1;

            return pageNo;
        }

        /// <summary>
        /// Removes the fields themselves and resets the counter, unlike the clear methods below,
        /// which keep the fields.
        /// </summary>
        public void DeleteFields()
        {
            if (fieldList != null)
                fieldList.Clear();

            noOfFields = 0;
        }

        /// <summary>
        /// Keeps all fields but empties Text and Value of each field's first entry only; the other
        /// mode entries keep their content.
        /// </summary>
        public void ClearFields()
        {
            if (fieldList != null)
            {
                for (int i = 0; i < fieldList.Count; i++)
                {
                    if (((Field)fieldList[i]).FieldObjects != null && ((Field)fieldList[i]).FieldObjects.Count > 0)
                    {
                        ((Field)fieldList[i]).FieldObjects[0].Text = "";
                        ((Field)fieldList[i]).FieldObjects[0].Value = null;
                    }
                }
            }
        }

        public void ClearTextFields()
        {
            String type;

            if (fieldList != null)
            {
                for (int i = 0; i < fieldList.Count; i++)
                {
                    if (((Field)fieldList[i]).FieldObjects != null && ((Field)fieldList[i]).FieldObjects.Count > 0)
                    {
                        type = ((Field)fieldList[i]).Type;
                        // Only fields of these text-like types are reset, again in the first entry
                        // only; fields of any other type keep their content.
                        if (type == "X" || type == "CX" || type == "CXF" || type == "CXS" || type == "CXN" || type == "XF" || type == "XS" || type == "CB" || type == "Z1" || type == "Z1_S1" || type == "Z2" || type == "P" || type == "ORG" || type == "ORG2")
                        {
                            ((Field)fieldList[i]).FieldObjects[0].Text = "";
                            ((Field)fieldList[i]).FieldObjects[0].Value = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Relies on the list being sorted by FieldNo, so index 0 holds the smallest; 0 means there
        /// are no fields.
        /// </summary>
        public long GetFirstFieldNo()
        {
            if (fieldList != null && fieldList.Count > 0)
                return ((Field)fieldList[0]).FieldNo;

            return 0;
        }

        /// <summary>
        /// The sorted list puts the largest FieldNo last; 0 means there are no fields.
        /// </summary>
        public long GetLastFieldNo()
        {
            if (fieldList != null && fieldList.Count > 0)
                return ((Field)fieldList[fieldList.Count - 1]).FieldNo;

            return 0;
        }

        /// <summary>
        /// Returns the largest field number below fieldNo, or 0 when fieldNo is at or before the
        /// first field. With fields 5, 8 and 12, the previous of 12 is 8 and the previous of 5 is
        /// 0. The list must not be empty, because its first item is read before any count check.
        /// </summary>
        public long GetPrevFieldNo(long fieldNo)
        {
            if (fieldList != null)
            {
                long firstFieldNo = ((Field)fieldList[0]).FieldNo;
                long returnFieldNo = firstFieldNo;

                if (fieldNo <= firstFieldNo)
                    return 0;

                for (int i = 0; i < fieldList.Count; i++)
                {
                    long actFieldNo = ((Field)fieldList[i]).FieldNo;
                    if (returnFieldNo < actFieldNo && actFieldNo < fieldNo)
                        returnFieldNo = actFieldNo;
                }

                return returnFieldNo;
            }

            return 0;
        }

        /// <summary>
        /// Returns the first number in list order that lies strictly between fieldNo and the last
        /// field, the last field when none does, and 0 at or past the end. With fields 5, 8 and 12:
        /// next of 5 is 8, next of 8 is 12, next of 12 is 0. The sorted order makes that first
        /// match the smallest.
        /// </summary>
        public long GetNextFieldNo(long fieldNo)
        {
            if (fieldList != null)
            {
                long lastFieldNo = ((Field)fieldList[fieldList.Count - 1]).FieldNo;
                long returnFieldNo = lastFieldNo;

                if (fieldNo >= lastFieldNo)
                    return 0;

                for (int i = 0; i < fieldList.Count; i++)
                {
                    long actFieldNo = ((Field)fieldList[i]).FieldNo;
                    if (fieldNo < actFieldNo && actFieldNo < lastFieldNo)
                    {
                        returnFieldNo = actFieldNo;
                        break;
                    }
                }

                return returnFieldNo;
            }

            return 0;
        }

        /// <summary>
        /// Writes a marker, NoOfFields, PageNo and Type, a second marker, one nested list with each
        /// field's save list, then two closing markers.
        /// </summary>
        public List<object> GetAsSaveList()
        {
            List<object> result = new List<object>();
            result.Add("~<~");

            result.Add(NoOfFields.ToString());
            result.Add(PageNo.ToString());
            result.Add(Type.ToString());
            long fieldNo = GetFirstFieldNo();
            List<object> fieldResultList = new List<object>();

            // Walks the fields through GetNextFieldNo until it returns 0, so fields are written in
            // ascending field number. GetField also matches control numbers, so the first field
            // found for each number is the one written.
            while (fieldNo != 0)
            {
                Field field = GetField(fieldNo);
                fieldResultList.Add(field.GetAsSaveList());
                fieldNo = GetNextFieldNo(fieldNo);
            }

            result.Add("~<~");
            result.Add(fieldResultList);
            result.Add("~>~");
            result.Add("~>~");

            return result;
        }

        /// <summary>
        /// Reads NoOfFields, PageNo and Type from the first three items and the field lists from
        /// the nested list at index 3. Fields are appended to FieldList, which must already exist,
        /// and no sorting is done here.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            int actSaveListPos = 0;
            NoOfFields = long.Parse((string)saveList[actSaveListPos++]);
            PageNo = long.Parse((string)saveList[actSaveListPos++]);
            Type = long.Parse((string)saveList[actSaveListPos++]);
            List<object> fieldSaveLists = (List<object>)saveList[actSaveListPos++];

            for (int i = 0; i < fieldSaveLists.Count; i++)
            {
                List<object> fieldSaveList = fieldSaveLists[i] as List<object>;
                Field field = new Field();
                field.FromSaveList(fieldSaveList);
                FieldList.Add(field);
            }
        }
    }

    /// <summary>
    /// Orders Field objects by ascending FieldNo for ArrayList.Sort; any other item type throws on
    /// the cast.
    /// </summary>
    public class FieldNoListSorter : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            return ((Field)x).FieldNo.CompareTo(((Field)y).FieldNo);
        }

    }
}
