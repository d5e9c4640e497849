/*
 * Imports form data into the application from two kinds of source and handles the ribbon buttons
 * for the SELVATO functions. LoadImportSELVATO reads a character-encoded XML file with a .pg
 * extension, decodes it, and walks its SerieList and PrivatePart elements. It recreates the mapped
 * forms, writes each field value or text into AnyForm and then refreshes every enclosure
 * worksheet. ImportSRU finds a blanketter.sru file, lets SruParser fill a SieImport, and passes
 * each parsed entry through StartSRUImport and FullImport into form fields. Two special routines
 * handle the control codes of two particular forms. ShowFormSelvato dispatches on the clicked
 * ribbon button's Name and re-runs the active form's calculations after any dialog that can change
 * SELVATO data.
 */
using System;
using System.Windows;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;
using System.IO;
using CoreMain;
using CoreCommonTypes;
using CoreMainForm;
using CoreDataBase;
using CoreFormModel;
using InputField = CoreFormModel.Field;
using InputPage = CoreFormModel.Page;
using InputForm = CoreFormModel.Form;
using CommonWinSkattFunctions;
using CoreSharedResources.Dialogs;
using CoreInfo;
using System.Collections.Generic;
using CoreUtilities;
using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using CorePrintEngine;
using System.Reflection;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Xps.Serialization;
using System.Xml.Linq;
using CoreTableModel;
using WinSkattDialogs;
using CoreFileSerializer;
using CoreImportExport.SIE;
using CoreImportExport.SRU;
using CoreSharedResources;
using CoreModel = CoreFormModel;
using CoreBotManager;
using WinSkattSelvato;
using WinSkatt.Guides.NyFåab;

namespace WinSkattMainClass
{
    /// <summary>
    /// Main class
    /// </summary>
    public partial class WinSkattMain : MainCore
    {
        /// <summary>
        /// Decodes the file, parses it as XML and walks the root's direct children. A PrivatePart
        /// child stores company information and sets hasOrgNoVal when it carries an organisation
        /// number. A SerieList child is imported only if that flag is already set, so PrivatePart
        /// must come before SerieList in the file or no form data is loaded. Returns true only when
        /// the path ends in .pg, no exception reaches the outer catch, and an organisation number
        /// was found.
        /// </summary>
        public bool LoadImportSELVATO(string path)
        {
            // The list is replaced with a fresh empty one at the start of every import call.
            gen1_FormInformation = new List<string>();

            FileStream fs1;
            // The file is opened before the try block, so a failure to open it, such as a missing
            // file, goes straight to the caller rather than to the logging catch below.
            fs1 = File.Open(path, System.IO.FileMode.Open);

            StringBuilder sb = new StringBuilder();
            // Serves both as the gate for each import stage and as the method's return value.
            bool okToBeginImport = true;
            // Set only while reading PrivatePart. It gates SerieList processing and also forces a
            // false return at the end.
            bool hasOrgNoVal = false;

            try
            {
                // The extension test ignores case, so "data.PG" is accepted. For any other
                // extension nothing is read and the method returns false.
                if (path.EndsWith(".pg", StringComparison.OrdinalIgnoreCase) == false)
                {
                    okToBeginImport = false;
                }
                //decrypt data
                if (okToBeginImport)
                {
                    // The third argument turns off byte-order-mark detection, so the whole stream
                    // is read as UTF-8 text.
                    StreamReader kf = new StreamReader(fs1, System.Text.Encoding.UTF8, false);
                    // Each character is XORed with the key character at keyIndex, and keyIndex
                    // wraps back to 0 when it reaches the key's length. With this one-character
                    // key, every character is combined with the same key character.
                    string xorKey = "k";
                    int keyIndex = 0;
                    int length = xorKey.Length;

                    String content = kf.ReadToEnd();
                    for (int j = 0; j < content.Length; j++)
                    {
                        char c = content[j];
                        // c3 is the XORed form of the raw character. It is computed for every
                        // position but appended only by the final else branch.
                        char c3 = (char)(content[j] ^ xorKey[keyIndex]);
                        // The raw character 'f' is copied unchanged and a raw '\r' is dropped.
                        // Every other character is appended in its XORed form.
                        if (content[j] == 'f')
                        {
                            sb.Append(c);
                        }
                        else if (content[j] == '\r')
                        {

                        }
                        else
                        {
                            sb.Append(c3);
                        }
                        // The key position advances for copied and dropped characters too, so the
                        // key character used always follows the position in the raw text rather
                        // than the output.
                        keyIndex++;
                        if (keyIndex >= length)
                        {
                            keyIndex = 0;
                        }
                    }
                    // Closing the StreamReader also closes fs1, the stream it wraps.
                    kf.Close();
                }

                if (okToBeginImport)
                {
                    // These values live across the whole walk. type, userChanged, fieldNo and
                    // pageNo keep the last value read until another element overwrites them, while
                    // text and doubleValue are reset for each field property.
                    long serieNo = 0;
                    long formNo = 0;
                    long multNo = 0;
                    long pageNo = 0;
                    long controlNo = 0;
                    long fieldNo = 0;
                    string text = "";
                    string type = "";
                    double doubleValue = 0.0;
                    bool userChanged = false;


                    //Create xml document
                    XmlReader reader = XmlReader.Create(new StringReader(FormatString.SanitizeXmlString(sb.ToString())));
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    reader.Close();

                    //roottag
                    XmlElement root = doc.DocumentElement;

                    // Only the root's direct children are examined, and they are matched by
                    // element name.
                    XmlNodeList nodes = root.ChildNodes;

                    // The progress dialog opened here is closed on every path out of the try
                    // block, since the finally block closes it if it is still open.
                    LoadingDlg.Open(0, false, "Importerar WinFåabfil");
                    LoadingDlg.SetText("Läser in konverteringsdata");

                    for (int i = 0; i < nodes.Count; i++)
                    {
                        XmlNode tempnode = nodes[i];

                        if (tempnode.Name == "SerieList")
                        {
                            // Without an earlier PrivatePart that supplied an organisation number,
                            // the whole SerieList is skipped.
                            if (hasOrgNoVal == true)
                            {
                                XmlNodeList childnodes = tempnode.ChildNodes;

                                for (int j = 0; j < childnodes.Count; j++)
                                {
                                    // Each "anytype" entry must start with a SerieNo element
                                    // followed directly by a FormList sibling. Only series number
                                    // 1 is imported, and entries of other series are ignored.
                                    if (childnodes[j].Name == "anytype")
                                    {
                                        tempnode = childnodes[j].FirstChild;
                                        if (tempnode.Name == "SerieNo")
                                        {
                                            serieNo = long.Parse(tempnode.FirstChild.Value);
                                            if (serieNo == 1)
                                            {
                                                tempnode = tempnode.NextSibling;
                                                if (tempnode.Name == "FormList")
                                                {
                                                    XmlNodeList childnodes3 = tempnode.ChildNodes;

                                                    //Formnummer i SELVATO-filen
                                                    for (int k = 0; k < childnodes3.Count; k++)
                                                    {
                                                        tempnode = childnodes3[k];
                                                        if (tempnode.Name == "anytype")
                                                        {
                                                            // firstTime makes sure a form is created at most
                                                            // once per form entry, even if several MultNo
                                                            // elements appear in it.
                                                            bool firstTime = true;
                                                            XmlNodeList childnodes4 = tempnode.ChildNodes;

                                                            // Children are handled in document order. FormNo
                                                            // must come before MultNo and PageList, because both
                                                            // of those check formNo != 0, which is set only by
                                                            // FormNo.
                                                            for (int l = 0; l < childnodes4.Count; l++)
                                                            {
                                                                if (childnodes4[l].Name == "FormNo")
                                                                {
                                                                    // Four form numbers are mapped: 920 to 782, 905 to
                                                                    // 781, 915 to 783 and 400 to 779. Any other number
                                                                    // becomes 0, which makes the MultNo and PageList
                                                                    // branches skip the rest of that form entry.
                                                                    formNo = long.Parse(childnodes4[l].InnerText);
                                                                    if (formNo == 920)
                                                                    {
                                                                        formNo = 782;
                                                                    }
                                                                    else if (formNo == 905)
                                                                    {
                                                                        formNo = 781;
                                                                    }
                                                                    else if (formNo == 915)
                                                                    {
                                                                        formNo = 783;
                                                                    }
                                                                    else if (formNo == 400)
                                                                    {
                                                                        formNo = 779;
                                                                    }
                                                                    else
                                                                    {
                                                                        formNo = 0;
                                                                    }
                                                                }
                                                                else if (childnodes4[l].Name == "MultNo" && formNo != 0)
                                                                {
                                                                    // The instance number parsed from the file is
                                                                    // replaced at once by the active SELVATO company's
                                                                    // MultNo. Forms that cannot exist in several
                                                                    // instances always use 1.
                                                                    multNo = long.Parse(childnodes4[l].InnerText);
                                                                    multNo = Instance.ActiveForetagSELVATO.MultNo;
                                                                    if (ApplicationInfo.FormInfo.IsMultiple(formNo) == false)
                                                                    {
                                                                        multNo = 1;
                                                                    }
                                                                    // An existing instance is deleted before creation,
                                                                    // so the import replaces earlier data for that form
                                                                    // and instance instead of merging with it.
                                                                    if (AnyForm.FormExist(formNo, multNo))
                                                                    {
                                                                        DeleteForm(formNo, multNo);
                                                                    }
                                                                    // The form is created only on the first MultNo of
                                                                    // the entry, and only when the form number has a
                                                                    // non-empty worksheet name.
                                                                    if (firstTime && ApplicationInfo.FormInfo.GetWorksheetName(formNo).Length > 0)
                                                                    {
                                                                        CreateForm(formNo, multNo, false);
                                                                        firstTime = false;
                                                                    }
                                                                }
                                                                else if (childnodes4[l].Name == "EnclNoInternal")
                                                                {
                                                                    string enclNoInternal = childnodes4[l].InnerText;
                                                                }
                                                                else if (childnodes4[l].Name == "EnclNoExternal")
                                                                {
                                                                    string enclNoExternal = childnodes4[l].InnerText;
                                                                }
                                                                else if (childnodes4[l].Name == "LinkNo")
                                                                {
                                                                    string linkNo = childnodes4[l].InnerText;
                                                                }
                                                                else if (childnodes4[l].Name == "SerieNo")
                                                                {
                                                                    serieNo = long.Parse(childnodes4[l].InnerText);
                                                                }
                                                                else if (childnodes4[l].Name == "Type")
                                                                {
                                                                    type = childnodes4[l].InnerText;
                                                                }
                                                                else if (childnodes4[l].Name == "NoOfPages")
                                                                {
                                                                    string NoOfPages = childnodes4[l].InnerText;
                                                                }
                                                                else if (childnodes4[l].Name == "PageList" && formNo != 0)
                                                                {
                                                                    // Each "anytype" page entry carries a PageNo and a
                                                                    // FieldList. The PageNo sets pageNo, which is then
                                                                    // used to address every field in that entry's
                                                                    // FieldList.
                                                                    XmlNodeList childnodes5 = childnodes4[l].ChildNodes;

                                                                    for (int m = 0; m < childnodes5.Count; m++)
                                                                    {
                                                                        tempnode = childnodes5[m];
                                                                        if (tempnode.Name == "anytype")
                                                                        {
                                                                            XmlNodeList childnodes6 = tempnode.ChildNodes;

                                                                            for (int n = 0; n < childnodes6.Count; n++)
                                                                            {
                                                                                if (childnodes6[n].Name == "PageNo")
                                                                                {
                                                                                    // Page numbers are remapped with the same four
                                                                                    // number pairs as the forms, selected by their
                                                                                    // leading digits. string.Replace replaces every
                                                                                    // occurrence, not only the prefix. For example,
                                                                                    // "9201" becomes "7821", and "4004" becomes "7794".
                                                                                    string pageIndex = childnodes6[n].InnerText;
                                                                                    if (pageIndex.StartsWith("920"))
                                                                                    {
                                                                                        pageIndex = pageIndex.Replace("920", "782");
                                                                                    }
                                                                                    if (pageIndex.StartsWith("905"))
                                                                                    {
                                                                                        pageIndex = pageIndex.Replace("905", "781");
                                                                                    }
                                                                                    if (pageIndex.StartsWith("915"))
                                                                                    {
                                                                                        pageIndex = pageIndex.Replace("915", "783");
                                                                                    }
                                                                                    if (pageIndex.StartsWith("400"))
                                                                                    {
                                                                                        pageIndex = pageIndex.Replace("400", "779");
                                                                                    }
                                                                                    // long.Parse throws on a non-numeric page number,
                                                                                    // and that exception is caught by the outer catch,
                                                                                    // which ends the whole import.
                                                                                    pageNo = long.Parse(pageIndex);
                                                                                    controlNo = 0;
                                                                                    MainForm mForm = new MainForm(pageNo, multNo);
                                                                                    // The form's series decides whether a template form
                                                                                    // is created for this page and instance. This
                                                                                    // happens only when the series is FORMS.
                                                                                    FormInformation.FormInfo.Serie tempSerie = (FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(formNo);

                                                                                    if (tempSerie == FormInformation.FormInfo.Serie.FORMS)
                                                                                    {
                                                                                        CreateTemplateForm(pageNo, multNo);
                                                                                    }

                                                                                }
                                                                                if (childnodes6[n].Name == "FieldList")
                                                                                {
                                                                                    // A FieldList is processed only when its first child
                                                                                    // is named "anytype". If so, every child is then
                                                                                    // treated as a field entry.
                                                                                    tempnode = childnodes6[n].FirstChild;
                                                                                    if (tempnode.Name == "anytype")
                                                                                    {
                                                                                        XmlNodeList childnodes7 = childnodes6[n].ChildNodes;
                                                                                        LoadingDlg.SetText("Läser in fältdata...");
                                                                                        // The progress maximum is the number of field
                                                                                        // entries in this FieldList.
                                                                                        LoadingDlg.NumberOfElements = childnodes7.Count;


                                                                                        for (int o = 0; o < childnodes7.Count; o++)
                                                                                        {
                                                                                            XmlNodeList childnodes8 = childnodes7[o].ChildNodes;

                                                                                            // Each child of a field entry is one property. Type,
                                                                                            // UC and FieldNo must come before Value or Text,
                                                                                            // because those branches use whatever type,
                                                                                            // userChanged and fieldNo currently hold.
                                                                                            for (int p = 0; p < childnodes8.Count; p++)
                                                                                            {
                                                                                                try
                                                                                                {
                                                                                                    // text and doubleValue are cleared for each
                                                                                                    // property, so a value never carries over from one
                                                                                                    // field to the next.
                                                                                                    text = "";
                                                                                                    doubleValue = 0.0;

                                                                                                    if (childnodes8[p].Name == "Type")
                                                                                                    {
                                                                                                        type = childnodes8[p].InnerText;
                                                                                                    }
                                                                                                    if (childnodes8[p].Name == "UC")
                                                                                                    {
                                                                                                        userChanged = bool.Parse(childnodes8[p].InnerText);
                                                                                                    }
                                                                                                    if (childnodes8[p].Name == "FieldNo")
                                                                                                    {
                                                                                                        fieldNo = long.Parse(childnodes8[p].InnerText);
                                                                                                    }
                                                                                                    if (childnodes8[p].Name == "Value")
                                                                                                    {
                                                                                                        // Types "D" and "F" are read as doubles, and "L" is
                                                                                                        // read as a long and stored as a double. Any other
                                                                                                        // type leaves doubleValue at 0, so its Value element
                                                                                                        // writes nothing.
                                                                                                        if (type == "D" || type == "F")
                                                                                                        {
                                                                                                            // A value with a decimal point is parsed with the
                                                                                                            // invariant culture, whatever the current culture is.
                                                                                                            // For example, "1234.50" gives 1234.5.
                                                                                                            if (childnodes8[p].InnerText.Contains("."))
                                                                                                            {
                                                                                                                doubleValue = double.Parse(childnodes8[p].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // Without a decimal point the current culture is
                                                                                                                // used, so group or decimal separators in the text
                                                                                                                // are read according to that culture.
                                                                                                                doubleValue = double.Parse(childnodes8[p].InnerText);
                                                                                                            }
                                                                                                        }
                                                                                                        if (type == "L")
                                                                                                        {
                                                                                                            doubleValue = long.Parse(childnodes8[p].InnerText);
                                                                                                        }

                                                                                                        // Zero values are never written, so a field whose
                                                                                                        // value is 0 or "0.00" in the file keeps what the
                                                                                                        // freshly created form holds.
                                                                                                        if (doubleValue != 0.0)
                                                                                                        {
                                                                                                            string controlIndex = "";

                                                                                                            if (controlNo == 0)
                                                                                                            {
                                                                                                                // The control number is pageNo × 1000 + fieldNo. For
                                                                                                                // example, page 7821 with field 12 gives 7821012.
                                                                                                                controlIndex = ((pageNo * 1000) + fieldNo).ToString();
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                controlIndex = ((controlNo * 1000) + fieldNo).ToString();
                                                                                                            }

                                                                                                            // The value is written first, then its user-changed
                                                                                                            // flag is set, and then FarProcessControl runs for
                                                                                                            // that control.
                                                                                                            AnyForm.SetField(FormatString.StringToLong(controlIndex), doubleValue, multNo);
                                                                                                            AnyForm.SetUserChangedField(FormatString.StringToLong(controlIndex), multNo, userChanged);
                                                                                                            AnyForm.FarProcessControl(FormatString.StringToLong(controlIndex));
                                                                                                            doubleValue = 0.0;
                                                                                                        }
                                                                                                    }
                                                                                                    if (childnodes8[p].Name == "Text")
                                                                                                    {
                                                                                                        // Text is taken only for non-numeric types. For "D",
                                                                                                        // "L" and "F" text stays empty, and the empty check
                                                                                                        // below then skips it.
                                                                                                        if (type != "D" && type != "L" && type != "F")
                                                                                                        {
                                                                                                            string temptext = childnodes8[p].InnerText;

                                                                                                            // Any text containing ".bmp" is discarded and
                                                                                                            // nothing is written for it.
                                                                                                            if (temptext.Contains(".bmp"))
                                                                                                            {
                                                                                                                text = "";
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                text = temptext;
                                                                                                            }
                                                                                                        }
                                                                                                        string controlIndex = "";

                                                                                                        // Empty text and the text "0" are not written.
                                                                                                        if (text.Length > 0 && text != "0")
                                                                                                        {
                                                                                                            if (controlNo == 0)
                                                                                                            {
                                                                                                                controlIndex = ((pageNo * 1000) + fieldNo).ToString();
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                controlIndex = ((controlNo * 1000) + fieldNo).ToString();
                                                                                                            }

                                                                                                            //Ett test innan saldoproblemen per 2009-05-28
                                                                                                            if (AnyForm.FormExist(formNo, multNo))
                                                                                                            {
                                                                                                                InputForm tempForm = FormModel.GetForm(formNo, multNo);
                                                                                                                if (tempForm != null)
                                                                                                                {
                                                                                                                    InputPage tempPage = tempForm.GetPage(MainForm.ControlNoToPageNo(long.Parse(controlIndex)));
                                                                                                                    if (tempPage != null)
                                                                                                                    {
                                                                                                                        InputField tempField = tempPage.GetField(long.Parse(controlIndex));
                                                                                                                        if (tempField != null)
                                                                                                                        {
                                                                                                                            // For checkbox types C, CS and CN, "X" becomes "1"
                                                                                                                            // and any other text becomes "0".
                                                                                                                            if (tempField.Type == "C" || tempField.Type == "CS" || tempField.Type == "CN")
                                                                                                                            {
                                                                                                                                if (text == "X")
                                                                                                                                {
                                                                                                                                    text = "1";
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    text = "0";
                                                                                                                                }
                                                                                                                            }
                                                                                                                            // For an "A" field fed with imported type "X", the
                                                                                                                            // text must be numeric once dashes are removed, or
                                                                                                                            // it is cleared. A four-character year such as
                                                                                                                            // "2014" becomes "2014-01-01", while "2014-05-01"
                                                                                                                            // passes the check and is kept as it is.
                                                                                                                            if (tempField.Type == "A" && type == "X" && text.Length > 0)
                                                                                                                            {
                                                                                                                                string tmptxt = text.Replace("-", "");
                                                                                                                                int thisYear;
                                                                                                                                if (int.TryParse(tmptxt, out thisYear))
                                                                                                                                {
                                                                                                                                    if (text.Length == 4)
                                                                                                                                    {
                                                                                                                                        text = text + "-01-01";
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    text = "";
                                                                                                                                }
                                                                                                                            }
                                                                                                                            if (tempField.Type == "X" && text.Length > 0)
                                                                                                                            {
                                                                                                                                // When an "X" field's text contains both "¤" and
                                                                                                                                // "##", only the part after the last '#' is kept.
                                                                                                                                // For example, "a¤b##c" becomes "c".
                                                                                                                                if(text.Contains("¤") && text.Contains("##"))
                                                                                                                                {
                                                                                                                                    text = text.Substring(text.LastIndexOf('#') + 1);
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }

                                                                                                                // The same three-step write as for numeric values:
                                                                                                                // text, then the user-changed flag, then control
                                                                                                                // processing.
                                                                                                                AnyForm.SetField(FormatString.StringToLong(controlIndex), text, multNo);
                                                                                                                AnyForm.SetUserChangedField(FormatString.StringToLong(controlIndex), multNo, userChanged);
                                                                                                                AnyForm.FarProcessControl(FormatString.StringToLong(controlIndex));
                                                                                                            }
                                                                                                            text = "";
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                catch (Exception ex)
                                                                                                {
                                                                                                    // A failing property is logged and reported, and the
                                                                                                    // loop then goes on with the next property. The
                                                                                                    // progress dialog is already force-closed at this
                                                                                                    // point.
                                                                                                    text = "";
                                                                                                    doubleValue = 0.0;
                                                                                                    LoadingDlg.ForceClose();
                                                                                                    LogException(ex);
                                                                                                    QuickMessage.Show("Fel vid import av WinFåabfil, loggfil över felet har skapats. Kontakta programvaruleverantören!");
                                                                                                }

                                                                                                // Progress is set to the index of the current field
                                                                                                // entry after each property, and reset to 0 after
                                                                                                // each entry.
                                                                                                LoadingDlg.SetCurrentElement(o);
                                                                                            }
                                                                                            LoadingDlg.SetCurrentElement(0);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (tempnode.Name == "PrivatePart")
                        {
                            // Each child's element name is the key and its inner text is the
                            // value. Every pair is passed to SetImportedPGInfoFromSELVATO.
                            XmlNodeList childnodes9 = tempnode.ChildNodes;

                            for (int q = 0; q < childnodes9.Count; q++)
                            {
                                string key = childnodes9[q].Name;
                                string keyValue = childnodes9[q].InnerText;

                                SetImportedPGInfoFromSELVATO(key, keyValue);
                                // The organisation number counts only when the key is
                                // "AppData.OrgNummer" and the value is non-empty and not equal to
                                // that key text itself.
                                if (key == "AppData.OrgNummer" && key != keyValue && !string.IsNullOrEmpty(keyValue))
                                {
                                    hasOrgNoVal = true;
                                }
                            }
                            // Without an organisation number the user is told, later SerieList
                            // elements are skipped, and the method returns false. The enclosure
                            // refresh below still runs.
                            if (hasOrgNoVal == false)
                            {
                                QuickMessage.Show("Organisationsnummer för företaget saknas, importen avbryts. Du måste ange ett organisationsnummer för företaget i WinFåab");
                            }
                        }

                        // This refresh sits inside the loop over the root's children, so it runs
                        // once after each root child has been handled.
                        LoadingDlg.SetText("Uppdaterar bilagor...");
                        LoadingDlg.SetNumberOfElements(Instance.FormModel.Formlist.Count);

                        for (int k = 0; k < Instance.FormModel.Formlist.Count; k++)
                        {
                            // For each form in the ENCL series, a template worksheet is created
                            // for its first page and instance. Its FarPreProcessForm and SumAll
                            // are then run so that the enclosure totals reflect the imported
                            // values.
                            InputForm tempForm = Instance.FormModel.Formlist[k] as InputForm;
                            if ((int)tempForm.SerieNo == (int)FormInformation.FormInfo.Serie.ENCL)
                            {
                                CommonWinSkattFunctions.WinSkattFormWorksheet tempws = (CommonWinSkattFunctions.WinSkattFormWorksheet)Instance.CreateTemplateForm(tempForm.GetFirstPageNo(), tempForm.MultNo);
                                bool changed = true; ;
                                if (changed)
                                {
                                    tempws.FarPreProcessForm();
                                    tempws.SumAll();
                                }
                            }
                            LoadingDlg.SetCurrentElement(i);
                        }
                    }
                    // The dialog is closed here on success. The finally block also closes it if
                    // any other path left it open.
                    LoadingDlg.ForceClose();
                }
            }
            catch (Exception ex)
            {
                // Any exception that escapes the inner field catch, such as a parse error in a
                // form or page number or malformed XML, ends the import with a false result after
                // it is logged and shown.
                okToBeginImport = false;
                LogException(ex);
                LoadingDlg.ForceClose();
                QuickMessage.Show("Fel vid import av WinFåabfil, loggfil över felet har skapats. Kontakta programvaruleverantören!");
            }
            finally
            {
                // Runs on every exit from the try block, including the early return of a non-.pg
                // path, so the file stream and the progress dialog are always closed.
                if (fs1 != null) { fs1.Close(); }
                if (LoadingDlg.IsOpen()) { LoadingDlg.ForceClose(); }
            }
            // A missing organisation number makes the import report failure even if no exception
            // occurred.
            if (hasOrgNoVal == false)
            {
                okToBeginImport = false;
            }
            return okToBeginImport;
        }

        /// <summary>
        /// SRU import. 
        /// </summary>
        public bool ImportSRU(RoutedEventArgs e)
        {
            // The starting folder for the import dialog comes from a stored registry value. A
            // second registry key is tried when the first is empty.
            CoreUtilities.ModifyRegistry m_modReg = GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\basuppgifterSRU\\bibliotekSRUImport");
            string defaultPath = m_modReg.Read("importsrupath");

            if (defaultPath == null || defaultPath.Length == 0)
            {
                m_modReg = GetRegistry("Software\\Sollebex\\winskatt2012\\basuppgifterSRU\\bibliotekEtjanst");
                defaultPath = m_modReg.Read("");
            }
            // A stored folder that no longer exists falls back to the user's Personal folder.
            if (defaultPath != null && !Directory.Exists(defaultPath))
            {
                defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            // Directory.Exists returns false for null, so a missing registry value ends up here
            // and the start folder becomes "C:\\".
            if (!Directory.Exists(defaultPath))
            {
                defaultPath = "C:\\";
            }
            // The dialog gets the current main window theme and the registry keys it reads and
            // writes, then runs its guide from the start folder.
            WinSkattDialogs.ImportSRU import = new WinSkattDialogs.ImportSRU();

            ActiproSoftware.Windows.Themes.ThemeManager.SetTheme(import, (Instance.MainWindow as WinSkatt.WinSkattMainWindow)._selectedTheme);
            import.regKeyInne = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\basuppgifterSRU\\bibliotekSRUImport";
            import.regKeySettings = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
            import.InitGuide(defaultPath, e);
            // Imports only when the dialog returned a path and its open flag is true. The method
            // returns true whatever the file import itself reports.
            if (import.openPath != "" && import.oppna == true)
            {
                ImportSRU(import.openPath, import.orgNoToOpen, import.nameToOpen);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Looks for the form file in the chosen folder, parses it into a SieImport and applies the
        /// parsed entries to the forms. Returns true only when SruParser.Compile succeeds.
        /// </summary>
        public bool ImportSRU(string filePath, string orgNo, string name)
        {
            // Six spellings of blanketter.sru are tried in turn. If none exists, sruFile is left
            // at the last spelling tried and is still passed to the parser.
            string sruFile = filePath + "\\blanketter.sru";
            if (File.Exists(sruFile) == false) { sruFile = filePath + "\\blanketter.SRU"; }
            if (File.Exists(sruFile) == false) { sruFile = filePath + "\\BLANKETTER.SRU"; }
            if (File.Exists(sruFile) == false) { sruFile = filePath + "\\BLANKETTER.sru"; }
            if (File.Exists(sruFile) == false) { sruFile = filePath + "\\Blanketter.sru"; }
            if (File.Exists(sruFile) == false) { sruFile = filePath + "\\Blanketter.SRU"; }

            SieImport sieImport;
            SruParser sruParser;
            bool returnValue = false;

            sieImport = new SieImport();

            // The parser is given the SieImport it fills, the file to read, and the organisation
            // number and name chosen in the dialog.
            sruParser = new SruParser(sieImport, sruFile, orgNo, name, true);

            if (sruParser.Compile(true))
            {
                // The basic name and person number are replaced only by non-empty values from the
                // parsed file.
                if (sieImport.name.Length > 0)
                {
                    Instance.BasInfo.Name = sieImport.name;
                }
                if (sieImport.personNo.Length > 0)
                {
                    Instance.BasInfo.PersonNo = sieImport.personNo;
                }
                StartSRUImport(sieImport);
                returnValue = true;

            }
            sruParser = null;
            sieImport = null;
            return returnValue;
        }

        /// <summary>
        /// Applies each parsed SRU entry through FullImport, then recomputes every form once with
        /// UpdateAllForms after all entries have been written.
        /// </summary>
        public void StartSRUImport(SieImport sieImport)
        {
            DataSRU tmpData;
            // A null dataList is treated as empty, so only UpdateAllForms runs.
            for (int i = 0; sieImport.dataList != null && i < sieImport.dataList.Count; i++)
            {
                tmpData = (DataSRU)sieImport.dataList[i];
                double controlValueRounded;
                // CTMath.Round is applied only when the parsed file asks for rounding.
                if (sieImport.doRound)
                {
                    controlValueRounded = CTMath.Round(tmpData.value);
                }
                else
                {
                    controlValueRounded = tmpData.value;
                }
                // A leading "-" on the control code marks a negative entry. The value is negated,
                // the text gets a "-" prefix and every dash is removed from the code. For example,
                // "-P_X_1" with value 100 and text "100" becomes "P_X_1" with -100 and "-100".
                if (tmpData.controlNo.StartsWith("-"))
                {
                    controlValueRounded = -controlValueRounded;
                    tmpData.text = "-" + tmpData.text;
                    tmpData.controlNo = tmpData.controlNo.Replace("-", "");
                }
                FullImport(tmpData.controlNo, tmpData.multNo, controlValueRounded, tmpData.text);
            }
            UpdateAllForms();
        }

        /// <summary>
        /// Writes one SRU entry into the form that its control code maps to. Code "0" is ignored,
        /// and the codes of two forms are routed to special routines. In the general branch the
        /// form is created if it is missing and the entry's text, not its value, is written. Always
        /// returns 1.
        /// </summary>
        public int FullImport(string controlNo, long multNo, double value, string text)
        {
            if (controlNo != "0")
            {
                string[] txtArray = null;
                // The code is split on '_' and GetControlNo turns the parts into a numeric control
                // number. ControlNoToFormNo then gives the form it belongs to.
                txtArray = controlNo.Split('_');
                long controlIndex2 = Instance.AnyForm.GetControlNo(txtArray);
                long controlIndex2FormNo = MainForm.ControlNoToFormNo(controlIndex2);
                if (controlIndex2FormNo == (long)WinSkattModel.FormNumber.N3A_1)
                {
                    //Har inte haft tillgång till hur SRU-koden från TaxAuthority kan bli längre. Så gör en special som endast görs vid "N3A_1_560". Måste utvecklas om fler behöver längre SRU.
                    SRUImport4DU(controlNo, multNo, value, text);
                }
                //Temporär för N3A_2_19563 som returnerar en felaktig Pagetag
                else if (controlIndex2FormNo == (long)WinSkattModel.FormNumber.N3A_2)
                {
                    SRUImportN3A(controlNo, multNo, value, text);
                }
                else
                {
                    // A missing form instance gets both its model form and its GUI form before the
                    // field is written.
                    if (!AnyForm.FormExist(controlIndex2FormNo, multNo))
                    {
                        Instance.CreateForm(controlIndex2FormNo, multNo);
                        Instance.CreateGUIForm(controlIndex2FormNo, 0, 0, multNo);
                    }

                    if (controlNo != "0")
                    {
                        if (AnyForm.FormExist(controlIndex2FormNo, multNo))
                        {
                            txtArray = controlNo.Split('_');
                            long controlIndex = Instance.AnyForm.GetControlNo(txtArray);
                            // Only the text is stored. The value argument is not used on this
                            // path.
                            anyForm.SetField(controlIndex, text, multNo);
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Detta är för de två okända SRU-taggarna N3A_1_560 på blankett 8882
        /// </summary>
        /// <param name="controlNo"></param>
        /// <param name="multNo"></param>
        /// <param name="value"></param>
        /// <param name="text"></param>
        private void SRUImport4DU(string controlNo, long multNo, double value, string text)
        {
            string[] txtArray = null;
            txtArray = controlNo.Split('_');
            long controlIndex = Instance.AnyForm.GetControlNo(txtArray);
            long formNo = MainForm.ControlNoToFormNo(controlIndex);
            // The incoming multNo is replaced. GetFirstMultNoInForm returning 0 is treated as the
            // form having no instance yet, so instance 1 is created.
            multNo = Instance.AnyForm.GetFirstMultNoInForm(formNo);
            if (multNo == 0)
            {
                Instance.CreateForm(formNo, 1);
                Instance.CreateGUIForm(formNo, 0, 0, 1);
                multNo = 1;
            }
            else
            {
                //Hämta sista MultNo som har ett värde i fältet mot skäl
                multNo = Instance.AnyForm.GetLastMultNoInForm(formNo);
                //  Om fältet inte är tomt skall en ny sänd blankett börja användas i utskriften.
                if (anyForm.GetXField(145000190, multNo) != "")
                {
                    // When the last instance's control 145000190 already holds text, the row table
                    // is treated as full. A new instance is created at the first free instance
                    // number.
                    multNo = Instance.AnyForm.GetFirstFreeMultNoInForm(formNo);
                    Instance.CreateForm(formNo, multNo);
                    Instance.CreateGUIForm(formNo, 0, 0, multNo);
                }
            }
            if (AnyForm.FormExist(formNo, multNo))
            {
                // Rows are addressed from 145000040 up to 145000190 in steps of 10, which is 16
                // rows. The text goes into the first row whose text is empty. If every row is
                // filled, nothing is written.
                for (long rowControlNo = 145000040; rowControlNo < 145000200; rowControlNo += 10)
                {
                    if (Instance.AnyForm.GetXField(rowControlNo, multNo) == "")
                    {
                        //Ta bort tecknen - som visas i SRU-importen för Nr-fält
                        if (text.Length == 12)
                        {
                            // A 12-character text loses its first two characters before
                            // FormatPersonNumber formats the remaining ten.
                            text = FormatString.FormatPersonNumber(text.Substring(2));
                        }

                        anyForm.SetField(rowControlNo, text, multNo);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Detta är för de två okända SRU-taggarna N3A_2_19 och N3A_2_20 på blankett 8883
        /// </summary>
        /// <param name="controlNo"></param>
        /// <param name="multNo"></param>
        /// <param name="value"></param>
        /// <param name="text"></param>
        private void SRUImportN3A(string controlNo, long multNo, double value, string text)
        {
            string[] txtArray = null;
            txtArray = controlNo.Split('_');
            long controlIndex = Instance.AnyForm.GetControlNo(txtArray);
            long formNo = MainForm.ControlNoToFormNo(controlIndex);
            if (!AnyForm.FormExist(formNo, multNo))
            {
                Instance.CreateForm(formNo, multNo);
                Instance.CreateGUIForm(formNo, 0, 0, multNo);
            }

            if (AnyForm.FormExist(formNo, multNo))
            {
                txtArray = controlNo.Split('_');
                controlIndex = Instance.AnyForm.GetControlNo(txtArray);
                anyForm.SetField(controlIndex, text, multNo);
                // These three codes write the same text a second time to a fixed control, in
                // addition to the one GetControlNo returned.
                if (controlNo == "P_N3A_2_19") { anyForm.SetField(196010020, text, multNo); }
                if (controlNo == "P_N3A_2_20") { anyForm.SetField(196010021, text, multNo); }
                if (controlNo == "P_N3A_2_25") { anyForm.SetField(196005040, text, multNo); }
            }
        }

        /// <summary>
        /// SRU export.
        /// </summary>
        public void ExportSRU()
        {
            // Export is handled entirely by the ExportSRU dialog.
            WinSkattDialogs.ExportSRU.Open();
        }

        #region FAB

        /// <summary>
        /// Handles the SELVATO ribbon buttons. SELVATO totals are summed first, then the button's
        /// Name selects a form, a dialog or a guide page. Dialogs and the guide can change SELVATO
        /// data, so the active form, unless it is form 1, is re-processed and its controls
        /// refreshed afterwards.
        /// </summary>
        internal void ShowFormSelvato(object sender, RoutedEventArgs e)
        {
            //Anslut blanketter till Ribbonmenyn ========================
            //Kolla selvato summoringar alltid, se att de är laddade
            WinSkattSelvato.WinSkattSelvato.Sum();

            // sender is expected to be a ribbon Button. Its Name is the only thing that decides
            // the action.
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button b = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            if (b.Name == "rbUtdelningSELVATO")
            {
                // Both dividend views open on the active SELVATO company's instance.
                ShowForm(772, Instance.ActiveForetagSELVATO.MultNo);
            }
            if (b.Name == "rbUtdelningFramtidaSELVATO")
            {
                ShowForm(775, Instance.ActiveForetagSELVATO.MultNo);
            }
            else if (b.Name == "rbAnskaffningSELVATO")
            {
                // Form 773 is opened as a dialog on instance 1. Afterwards the active form's
                // calculations are re-run, so it reflects changes without being saved.
                ShowDialog(773, 1);
                //13/4 2015 Blanketten kommer uppdateras granna förändringar som gjorts i SELVATO, Blanketten behöver inte sparas för resultat
                if (ActiveForm != null)
                {
                    if (ActiveForm.FormNo != 1)
                    {
                        ActiveForm.PreProcessForm();
                        ActiveForm.UpdateCtrls();
                    }
                }
            }
            else if (b.Name == "rbAnskaffningIndexSELVATO")
            {
                // The index dialog works like the acquisition dialog: once it closes, the active
                // form is recalculated and redrawn.
                SELVATOIndexUppraknat.Open(false);
                //13/4 2015 Blanketten kommer uppdateras granna förändringar som gjorts i SELVATO, Blanketten behöver inte sparas för resultat
                if (ActiveForm != null)
                {
                    if (ActiveForm.FormNo != 1)
                    {
                        ActiveForm.PreProcessForm();
                        ActiveForm.UpdateCtrls();
                    }
                }
            }
            else if (b.Name == "rbIngaendeVardenSELVATO")
            {
                // The manual-entry dialog gets the same recalculation of the active form after it
                // closes.
                SELVATOManuellRegistrering.Open(false);
                //13/4 2015 Blanketten kommer uppdateras granna förändringar som gjorts i SELVATO, Blanketten behöver inte sparas för resultat
                if (ActiveForm != null)
                {
                    if (ActiveForm.FormNo != 1)
                    {
                        ActiveForm.PreProcessForm();
                        ActiveForm.UpdateCtrls();
                    }
                }
            }
            else if (b.Name == "rbUttagnaUtdSELVATO" || b.Name == "rbLoneunderlagSELVATO" || b.Name == "rbBeskEgetKapSELVATO" || b.Name == "rbSubstansSELVATO" || b.Name == "rbUTDUttagenUtdelning")
            {
                // A new guide object is created and stored both locally and on Instance before
                // _wgSelvato is themed and initialised.
                GuideSelvato = new GuideNyFåab(Instance.MainWindow);
                Instance.GuideSelvato = GuideSelvato;
                Instance.ThemeManager.SetTheme(_wgSelvato);
                if ((b.Name == "rbUttagnaUtdSELVATO") 
                    || (b.Name == "rbUTDUttagenUtdelning"))
                {
                    // Each button selects the guide's starting page by name. rbUTDUttagenUtdelning
                    // and rbUttagnaUtdSELVATO open the same page.
                    _wgSelvato.initGuide(Instance.ActiveForetagSELVATO, "PageUttagenUtdelning");
                }
                else if (b.Name == "rbLoneunderlagSELVATO")
                {
                    _wgSelvato.initGuide(Instance.ActiveForetagSELVATO, "PageLöneunderlag");
                }
                else if (b.Name == "rbBeskEgetKapSELVATO")
                {
                    _wgSelvato.initGuide(Instance.ActiveForetagSELVATO, "PageEK");
                }
                else if (b.Name == "rbSubstansSELVATO")
                {
                    _wgSelvato.initGuide(Instance.ActiveForetagSELVATO, "PageSubstans");
                }
                // The guide runs modally. Its values are copied back only when it reports that it
                // finished.
                _wgSelvato.ShowDialog();
                if (_wgSelvato.finished == true)
                {
                    // The text box contents are copied into the company object ftg as strings,
                    // without conversion.
                    _wgSelvato.ftg.Namn = _wgSelvato.tb_Name.Text;
                    _wgSelvato.ftg.OrgNr = _wgSelvato.tb_Org.Text;
                    _wgSelvato.ftg.KopDatumAktier = _wgSelvato.tb_DateForvarvForsta.Text;
                    _wgSelvato.ftg.KopArAntalAktier = _wgSelvato.tb_AntalForvarv.Text;
                    _wgSelvato.ftg.KopArAntalAktierTotalt = _wgSelvato.tb_AntalTotaltVidForvarv.Text;
                    _wgSelvato.ftg.Anskaffningskostnad = _wgSelvato.tb_Anskaffningskostnad.Text;
                    // When the simplified option is checked, the manually entered figures are
                    // copied and ManuellIngang is set. Otherwise only the flag is cleared, and any
                    // earlier manual figures stay on ftg.
                    if (_wgSelvato.cb_Forenklad.IsChecked == true)
                    {
                        _wgSelvato.ftg.ManuellIngang = true;
                        _wgSelvato.ftg.ManuellIngangInkomstAr = _wgSelvato.manuellIngangInkomstAr;
                        _wgSelvato.ftg.ManuellIngangDittAntalAktier = _wgSelvato.manuellIngangDittAntalaktier;
                        _wgSelvato.ftg.ManuellIngangTotaltAntalAktier = _wgSelvato.manuellIngangTotaltAntalaktier;
                        _wgSelvato.ftg.ManuellIngangOmkostnadsbelopp = _wgSelvato.manuellIngangOmkostnadsbelopp;
                        _wgSelvato.ftg.ManuellIngangUtdelningsutrymme = _wgSelvato.manuellIngangUtdelningsutrymme;
                        _wgSelvato.ftg.ManuellIngangSkillnadsbelopp = _wgSelvato.manuellIngangSkillnadsbelopp;
                    }
                    else
                    {
                        _wgSelvato.ftg.ManuellIngang = false;
                    }
                    _wgSelvato.ftg.Substansunderlag = _wgSelvato.tbSubstansunderlag.Text;
                    _wgSelvato.ftg.AlternativtFVarde = _wgSelvato.tbSubstansAlternativtFVarde.Text;
                    _wgSelvato.ftg.KapUnderlagForeKorr = _wgSelvato.tBoxEKUnderlag.Text;
                    // SELVATO totals are summed again so that the active form's recalculation
                    // below uses the values just entered.
                    WinSkattSelvato.WinSkattSelvato.Sum();
                    //18/12-14: Tillagt för att formuläret skall uppdateras beräkningsmässigt vid ändring av senare uppgifter SELVATO
                    if (ActiveForm != null)
                    {
                        if (ActiveForm.FormNo != 1)
                        {
                            ActiveForm.PreProcessForm();
                            ActiveForm.UpdateCtrls();
                        }
                    }
                }
            }
            // Marks the routed event as handled so that it does not bubble further up the element
            // tree.
            e.Handled = true;
        }
        #endregion
    }
}
