using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CoreFileSerializer
{
    /// <summary>
    /// Saves a document's save list to an XML file and reads it back.
    ///
    /// A save list holds strings and other save lists. Its structure is given by the markers
    /// "~&lt;~" and "~&gt;~": every class puts its values between the two (Form, Page, Field,
    /// BasInfo, TableModel, ...). Nested lists are written inline, so only the markers count:
    /// each "~&lt;~" ... "~&gt;~" is read back as one List&lt;object&gt; holding what stood between
    /// them, without the markers. A document saved as [BasInfo, FormModel, AppData, DocSettings,
    /// TableModel], each of them marked, is read back as five lists in that order.
    /// In the file a marked list is an &lt;l&gt; element and a string an &lt;s&gt; element; other
    /// values are written as their text and a null entry as an empty string.
    /// </summary>
    public static class FileSerializer
    {
        public const string ListStart = "~<~";
        public const string ListEnd = "~>~";

        private const string RootElement = "SaveList";
        private const string ListElement = "l";
        private const string StringElement = "s";

        /// <summary>
        /// Writes the save list to fileName, replacing the file. Progress is reported as "Save".
        /// </summary>
        public static void Serialize(string fileName, List<object> saveList)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.CheckCharacters = false;

            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(RootElement);

                int depth = 0;
                for (int i = 0; i < saveList.Count; i++)
                {
                    WriteItem(writer, saveList[i], ref depth);
                    ReportProgress((double)(i + 1) / saveList.Count, "Save");
                }

                // Lists left open are closed with the root.
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Reads a file written by Serialize. Returns null when the file can't be read or is not a
        /// saved document. reportProgress reports the progress as "Load"; onlyFirst reads only the
        /// first entry (the BasInfo of a document), for lists of many files.
        /// </summary>
        public static List<object> Deserialize(string fileName, bool reportProgress, bool onlyFirst = false)
        {
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.CheckCharacters = false;
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                settings.IgnoreComments = true;
                settings.IgnoreProcessingInstructions = true;

                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    reader.MoveToContent();
                    if (reader.NodeType != XmlNodeType.Element || reader.Name != RootElement)
                        return null;

                    List<object> result = new List<object>();
                    if (reader.IsEmptyElement)
                        return result;

                    reader.Read();
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        if (reader.NodeType != XmlNodeType.Element)
                        {
                            if (!reader.Read())
                                return null;
                            continue;
                        }

                        result.Add(ReadItem(reader));

                        if (reportProgress && stream.Length > 0)
                            ReportProgress((double)stream.Position / stream.Length, "Load");
                        if (onlyFirst)
                            return result;
                    }
                    return result;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void WriteItem(XmlWriter writer, object item, ref int depth)
        {
            List<object> list = item as List<object>;
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    WriteItem(writer, list[i], ref depth);
                }
                return;
            }

            string text = item == null ? "" : item.ToString();
            if (text == ListStart)
            {
                writer.WriteStartElement(ListElement);
                depth++;
            }
            else if (text == ListEnd)
            {
                // An end marker without its start is not written.
                if (depth > 0)
                {
                    writer.WriteFullEndElement();
                    depth--;
                }
            }
            else
            {
                writer.WriteStartElement(StringElement);
                writer.WriteString(text);
                writer.WriteFullEndElement();
            }
        }

        /// <summary>
        /// Reads the element the reader stands on and moves past it.
        /// </summary>
        private static object ReadItem(XmlReader reader)
        {
            switch (reader.Name)
            {
                case StringElement:
                    return reader.ReadElementContentAsString();

                case ListElement:
                    List<object> list = new List<object>();
                    if (reader.IsEmptyElement)
                    {
                        reader.Read();
                        return list;
                    }
                    reader.Read();
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                            list.Add(ReadItem(reader));
                        else if (!reader.Read())
                            throw new XmlException("Unexpected end of file.");
                    }
                    reader.Read();
                    return list;

                default:
                    throw new XmlException("Unknown element " + reader.Name + ".");
            }
        }

        private static MethodInfo progressMethod;
        private static bool progressMethodSearched;

        /// <summary>
        /// Tells the program's main class how far a save or load has come (0 to 1), through its
        /// static Reflection_FileSerializerProgressChanged, which updates the loading dialog. The
        /// serializer stands below the main class, so it finds the method by name. Progress is
        /// only shown: when it can't be, the save or load goes on.
        /// </summary>
        private static void ReportProgress(double progress, string type)
        {
            try
            {
                if (!progressMethodSearched)
                {
                    progressMethodSearched = true;
                    Type mainCore = typeof(FileSerializer).Assembly.GetType("CoreMain.MainCore");
                    if (mainCore != null)
                        progressMethod = mainCore.GetMethod("Reflection_FileSerializerProgressChanged", BindingFlags.Public | BindingFlags.Static);
                }
                if (progressMethod != null)
                    progressMethod.Invoke(null, new object[] { progress, type });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// How the classes write flags and texts into their save lists.
        /// </summary>
        public static class Constants
        {
            private const string TrueString = "True";
            private const string FalseString = "False";

            public static string BoolToString(bool value)
            {
                return value ? TrueString : FalseString;
            }

            public static bool StringToBool(string value)
            {
                return string.Equals(value, TrueString, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// null is written as an empty string.
            /// </summary>
            public static string NullableBoolToString(bool? value)
            {
                return value.HasValue ? BoolToString(value.Value) : "";
            }

            /// <summary>
            /// An empty or missing value gives null.
            /// </summary>
            public static bool? StringToNullableBool(string value)
            {
                if (string.IsNullOrEmpty(value))
                    return null;
                return StringToBool(value);
            }

            /// <summary>
            /// Gives every line break of a text as "\r\n", the line break of a Windows text box, so
            /// a text that came back from a file or a table with "\n" or "\r" alone shows its lines
            /// again. A text already fixed stays as it is, so it is used both before saving and after
            /// loading. null stays null.
            /// </summary>
            public static string FixNewlineSigns(string text)
            {
                if (text == null)
                    return null;
                return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
            }
        }
    }
}
