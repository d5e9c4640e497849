/*
 * Holds one form field as a control number, a field number, a type string and a list of
 * FieldObject entries, one per form mode, each carrying the value, text and enabled/read-only
 * state for that mode. Lookups pick an entry by its mode string, and GetCurrent falls back to the
 * entry whose mode is the empty string. GetAsSaveList and FromSaveList turn a field and its
 * entries into nested lists of strings and back. Both walk the items in the same fixed order, so a
 * change to one must be mirrored in the other.
 */
using System;
using System.Collections.Generic;

using CoreFormMode;
using static CoreFileSerializer.FileSerializer;

namespace CoreFormModel
{
    /// <summary>
    /// Marked serializable together with the nested FieldObject type, so runtime serialization
    /// covers the whole field including its entries.
    /// </summary>
    [Serializable()]
    public class Field
    {
        private string type;
        private long controlNo;
        private long fieldNo;

        /// <summary>
        /// Starts as an empty list so the constructors and FromSaveList can add entries directly;
        /// the setter can replace it with any list, including null.
        /// </summary>
        private List<FieldObject> fieldObjects = new List<FieldObject>();
        public List<FieldObject> FieldObjects
        {
            get { return fieldObjects; }
            set { fieldObjects = value; }
        }

        public long ControlNo
        {
            get { return controlNo; }
            set { controlNo = value; }
        }

        public long FieldNo
        {
            get { return fieldNo; }
            set { fieldNo = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public Field()
        {

        }

        //Copy constructor
        public Field(Field field)
        {
            // Copies the three scalar properties, then copies the entry references one by one into
            // this field's own list, so the two fields have separate lists but share the same
            // FieldObject instances.
            ControlNo = field.ControlNo;
            FieldNo = field.FieldNo;
            Type = field.Type;

            for (int i = 0; i < field.FieldObjects.Count; i++)
            {
                FieldObjects.Add(field.FieldObjects[i]);
            }
        }

        public Field(long aControlNo, long aFieldNo, double? aValue, string aText, string aType, string aMode, bool isEnabled = true, bool isReadOnly = false)
        {
            // Builds a field with exactly one entry; through the FieldObject constructor its
            // DefaultText starts equal to aText.
            FieldObjects.Add(new FieldObject(aValue, aText, aMode, isEnabled, isReadOnly));
            ControlNo = aControlNo;
            FieldNo = aFieldNo;
            Type = aType;
        }

        /// <summary>
        /// One mode-specific state of a field; Mode is the key Field.Get compares against.
        /// </summary>
        [Serializable()]
        public class FieldObject
        {
            private string mode;
            private double? value;
            private string text;
            private string defaultText;
            private bool showZero; // to show 0. 
            private bool isUserChangedField;

            private bool isEnabled;
            private bool isReadOnly;

            public string Mode
            {
                get { return mode; }
                set { mode = value; }
            }

            public double? Value
            {
                get { return value; }
                set { this.value = value; }
            }

            public string Text
            {
                get { return text; }
                set { text = value; }
            }

            public string DefaultText
            {
                get { return defaultText; }
                set { defaultText = value; }
            }

            public bool ShowZero
            {
                get { return showZero; }
                set { showZero = value; }
            }

            public bool IsUserChangedField
            {
                get { return isUserChangedField; }
                set { isUserChangedField = value; }
            }

            public bool IsEnabled
            {
                get { return isEnabled; }
                set { isEnabled = value; }
            }

            public bool IsReadOnly
            {
                get { return isReadOnly; }
                set { isReadOnly = value; }
            }

            /// <summary>
            /// Defaults are no value, empty strings, enabled and editable; ShowZero and
            /// IsUserChangedField stay false.
            /// </summary>
            public FieldObject()
            {
                value = null;
                text = "";
                mode = "";
                isEnabled = true;
                isReadOnly = false;
                defaultText = "";
            }

            public FieldObject(double? aValue, string aText, string aMode, bool aIsEnabled = true, bool aIsReadOnly = false)
            {
                value = aValue;
                text = aText;
                mode = aMode;
                isEnabled = aIsEnabled;
                isReadOnly = aIsReadOnly;
                // DefaultText keeps the starting text, so it still holds it after Text is changed.
                defaultText = aText;
            }

            public FieldObject(FieldObject aField) // Copy Constructor
            {
                value = aField.Value;
                text = aField.Text;
                mode = aField.Mode;
                showZero = aField.ShowZero;
                isEnabled = aField.IsEnabled;
                isReadOnly = aField.IsReadOnly;
                // DefaultText is taken from the source's current Text rather than its DefaultText,
                // and IsUserChangedField is not copied, so it stays false.
                defaultText = aField.Text;
            }

            /// <summary>
            /// Writes eight items between the opening and closing marker strings: Mode, ShowZero,
            /// Text, Value, IsUserChangedField, DefaultText, IsEnabled, IsReadOnly; booleans go
            /// through Constants.BoolToString.
            /// </summary>
            public List<object> GetAsSaveList()
            {
                List<object> result = new List<object>();
                result.Add("~<~");
                result.Add(Mode);
                result.Add(Constants.BoolToString(ShowZero));
                result.Add(Constants.FixNewlineSigns(Text)); // Text can include some '\r' and '\n' chars.
                // A null Value gives an empty string, which FromSaveList reads back as null; a
                // value of 2.5 is written as its text form in the current culture.
                result.Add(Value.ToString());
                result.Add(Constants.BoolToString(IsUserChangedField));
                result.Add(Constants.FixNewlineSigns(DefaultText)); // Text can include some '\r' and '\n' chars.
                result.Add(Constants.BoolToString(IsEnabled));
                result.Add(Constants.BoolToString(IsReadOnly));
                result.Add("~>~");
                return result;
            }

            /// <summary>
            /// Reads the items in the order GetAsSaveList writes them, starting with Mode at index
            /// 0, so the list passed in carries no opening marker item before it. Each item is cast
            /// to string, so a non-string entry throws.
            /// </summary>
            public void FromSaveList(List<object> saveList)
            {
                int saveListPos = 0;
                Mode = (string)saveList[saveListPos++];
                ShowZero = Constants.StringToBool((string)saveList[saveListPos++]);
                Text = Constants.FixNewlineSigns((string)saveList[saveListPos++]); // Text can include some '\r' and '\n' chars.
                string valueText = (string)saveList[saveListPos++];

                // An empty string restores a null Value; text that does not parse as a double also
                // gives null instead of throwing, while text such as 3.5 gives 3.5.
                if (valueText == "")
                {
                    Value = null;
                }
                else
                {
                    double parsedValue = 0.0;
                    if (double.TryParse(valueText, out parsedValue))
                        Value = parsedValue;
                    else
                        Value = null;
                }
                IsUserChangedField = Constants.StringToBool((string)saveList[saveListPos++]);

                // Trailing items are read only while they are there, so lists from older, shorter
                // saves keep the constructor defaults.
                if (saveList.Count > saveListPos) DefaultText = Constants.FixNewlineSigns((string)saveList[saveListPos++]);
                if (saveList.Count > saveListPos) IsEnabled = Constants.StringToBool((string)saveList[saveListPos++]);
                if (saveList.Count > saveListPos) IsReadOnly = Constants.StringToBool((string)saveList[saveListPos++]);
            }
        }

        /// <summary>
        /// Linear search that returns the first entry whose Mode equals target by exact,
        /// case-sensitive string comparison; null when no entry matches.
        /// </summary>
        public FieldObject Get(string target)
        {
            for (int i = 0; i < FieldObjects.Count; i++)
            {
                if (FieldObjects[i].Mode == target)
                    return FieldObjects[i];
            }

            return null;
        }

        /// <summary>
        /// Prefers the entry for the form's current mode, then the entry with mode ""; returns null
        /// when neither exists, so callers must check the result.
        /// </summary>
        public FieldObject GetCurrent()
        {
            FieldObject ret = Get(FormMode.StaticInstance.CurrentFormMode);
            if (ret != null) return ret;
            return Get("");
        }

        /// <summary>
        /// Writes a marker, ControlNo, FieldNo and Type, a second marker, one nested list holding
        /// each entry's own save list in list order, then two closing markers.
        /// </summary>
        public List<object> GetAsSaveList()
        {
            List<object> result = new List<object>();
            result.Add("~<~");
            result.Add(ControlNo.ToString());
            result.Add(FieldNo.ToString());
            result.Add(Type);

            result.Add("~<~");
            List<object> objResultList = new List<object>();
            for (int i = 0; i < FieldObjects.Count; i++)
            {
                FieldObject fieldObject = FieldObjects[i];
                objResultList.Add(fieldObject.GetAsSaveList());
            }

            result.Add(objResultList);
            result.Add("~>~");
            result.Add("~>~");
            return result;
        }

        /// <summary>
        /// Reads ControlNo, FieldNo and Type from the first three items and the entry lists from
        /// the nested list at index 3; long.Parse throws on text that is not a whole number.
        /// Entries are appended, so any entries the field already has stay in front.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            int saveListPos = 0;
            ControlNo = long.Parse((string)saveList[saveListPos++]);
            FieldNo = long.Parse((string)saveList[saveListPos++]);
            Type = (string)saveList[saveListPos++];

            List<object> fieldList = (List<object>)saveList[saveListPos++];
            for (int i = 0; i < fieldList.Count; i++)
            {
                List<object> fieldSaveList = (List<object>)fieldList[i];
                // Each entry starts from the default constructor, so values missing from a short
                // save list keep those defaults.
                FieldObject fieldObject = new FieldObject();
                fieldObject.FromSaveList(fieldSaveList);

                FieldObjects.Add(fieldObject);
            }
        }
    }
}
