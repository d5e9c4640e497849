/*
 * Runs a conversion script against a form model and produces a new model from it.
 * ConversionManager.HandleConversion builds a Conversion, runs it with Use and hands the result
 * back through Deinitialize. The Conversion constructor reads the script's header and lines, turns
 * each line into a Row or an IfCase and picks the conversion type. That type decides how
 * CreateNewVersionOfFormModel seeds the new model from the old one. During Use every Row and
 * IfCase reads values from the old model, evaluates small left-to-right expressions and writes
 * into the new model, and then the worksheets the script mentions are summed. The nested classes
 * reach the running conversion and the derived manager through the static Instance and its
 * conversion field, and they share the static currentFile, currentRow and rows so Error can name
 * the failing script line before the process ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using CoreInfo;
using CoreSharedResources;
using CoreUtilities;
using CoreFormModel;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using Page = CoreFormModel.Page;

namespace CoreConversionManager
{
    /// <summary>
    /// Base manager whose virtual members throw or do nothing until a derived manager overrides
    /// them. The script engine depends on those overrides for form numbers, the application model,
    /// summing and the main window.
    /// </summary>
    public class ConversionManager
    {
        /// <summary>
        /// Only read in the code here. Every static path (Row, IfCase, the Conversion helpers and
        /// Error) goes through Instance, so a derived manager has to be stored here before any
        /// conversion runs.
        /// </summary>
        protected static ConversionManager instance = null;
        public static ConversionManager Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// Protected, so only a derived manager can be constructed.
        /// </summary>
        protected ConversionManager()
        {
        }

        /// <summary>
        /// The active conversion. Rows, if-cases and the value helpers reach it through
        /// Instance.conversion, so only one conversion can run at a time, and it has to be assigned
        /// before Use is called.
        /// </summary>
        public Conversion conversion = null;
        /// <summary>
        /// When set, CreateNewVersionOfFormModel advances the loading dialog by one step for each
        /// form of the source model.
        /// </summary>
        public bool showProgress = false;
        /// <summary>
        /// Kept from the last HandleConversion call; Conversion.Use passes it on to
        /// SumWorksheetByName.
        /// </summary>
        public bool openToApplication = false;
        /// <summary>
        /// With openToApp the source model comes from the application through GetFormModel, and the
        /// result replaces it there; otherwise tmpModel is the source. In both cases tmpModel ends
        /// up holding the converted model. The new Conversion is stored in the conversion field
        /// only after its constructor returns, which works because parsing needs only Instance
        /// methods, while Use looks the conversion up through that field.
        /// </summary>
        public void HandleConversion(string file, bool openToApp, ref FormModel tmpModel)
        {
            openToApplication = openToApp;
            if (openToApplication)
            {
                conversion = new Conversion(file, GetFormModel());
            }
            else
            {
                conversion = new Conversion(file, tmpModel);
            }
            conversion.Use();
            // Has to follow Use, because it hands over newFormModel and then drops it together
            // with the parsed rows.
            conversion.Deinitialize(openToApplication, ref tmpModel);
        }

        #region virtual functions
            /// <summary>
            /// The base version throws. It is reached only when one of the clean flags of
            /// CreateNewVersionOfFormModel is set, because each flag is tested before this call.
            /// </summary>
            public virtual bool CanRemoveForm(long formNo)
            {
                throw new Exception("CoreConversionManager::ConversionManager::CanRemoveForm");
            }
            /// <summary>
            /// Builds a fresh model with a new Form for each source form. For each form it decides
            /// how much old content to carry over, based on the static Conversion.type, on whether
            /// the form's worksheet is in worksheetsUsed, and on skipDefaultOldToNewModelMove.
            /// CONVERTALL copies the values of every form. CONVERTSPECIFIC copies values only for
            /// worksheets the script does not mention, and for mentioned ones adds only the fields
            /// the new form lacks. CONVERTONLY copies unmentioned worksheets and leaves mentioned
            /// ones as blank new forms for the script to fill.
            /// </summary>
            public FormModel CreateNewVersionOfFormModel(FormModel target, List<string> worksheetsUsed, bool skipDefaultOldToNewModelMove = false, bool cleanNotes = false, bool cleanForms = false, bool cleanGeneralForms = false)
            {
                FormModel formModel = new FormModel();
                formModel.ResetModel();

                for (int i = 0; i < target.Formlist.Count; i++)
                {
                    if (ConversionManager.Instance.showProgress)
                    {
                        LoadingDlg.SetCurrentElement(LoadingDlg.CurrentElement + 1);
                    }
                    Form targetForm = target.Formlist[i] as Form;
                    // Set only when the clean flag for the form's series is on and the derived
                    // CanRemoveForm agrees; forms in series other than 1, 2 and 3 never qualify.
                    bool shouldRemoveEmptyForm = false;
                    if (targetForm.SerieNo == 1)
                    {
                        if (cleanForms && CanRemoveForm(targetForm.FormNo))
                        {
                            shouldRemoveEmptyForm = true;
                        }
                    }
                    if (targetForm.SerieNo == 2)
                    {
                        if (cleanNotes && CanRemoveForm(targetForm.FormNo))
                        {
                            shouldRemoveEmptyForm = true;
                        }
                    }
                    if (targetForm.SerieNo == 3)
                    {
                        if (cleanGeneralForms && CanRemoveForm(targetForm.FormNo))
                        {
                            shouldRemoveEmptyForm = true;
                        }
                    }
                    // A form is dropped only in CONVERTONLY, only when it was marked above, and
                    // only when the script does not mention its worksheet. Mentioned forms are
                    // kept so the script can write into them.
                    if (Conversion.type == Conversion.ConversionType.CONVERTONLY && shouldRemoveEmptyForm &&
                        !worksheetsUsed.Contains(ApplicationInfo.FormInfo.GetWorksheetName(targetForm.FormNo))
                        )
                    {
                        continue;
                    }
                    // The new Form is built from the source form's identifying values only. Any
                    // pages it has come from the Form constructor, so a source page that it lacks
                    // is skipped by the GetPage checks below.
                    Form form = new Form(targetForm.FormNo, targetForm.MultNo, targetForm.EnclNoInternal, targetForm.EnclNoExternal, targetForm.Link, targetForm.SerieNo, targetForm.Type);
                    form.Finished = targetForm.Finished;
                    form.Status = targetForm.Status;
                    formModel.Formlist.Add(form);

                    // For worksheets the script mentions, outside CONVERTONLY, this adds the
                    // fields that are present in the source but absent from the new page, each
                    // with copies of all its field objects. Fields the new page already has are
                    // left as the constructor made them here.
                    if (Conversion.type != Conversion.ConversionType.CONVERTONLY && worksheetsUsed.Contains(ApplicationInfo.FormInfo.GetWorksheetName(targetForm.FormNo)))
                    {
                        for (int pageIx = 0; pageIx < targetForm.PageList.Count; pageIx++)
                        {
                            Page targetPage = targetForm.PageList[pageIx] as Page;
                            Page page = form.GetPage(targetPage.PageNo);
                            if (page != null)
                            {
                                for (int fieldIx = 0; fieldIx < targetPage.FieldList.Count; fieldIx++)
                                {
                                    Field targetField = targetPage.FieldList[fieldIx] as Field;
                                    Field field = page.GetField(targetField.FieldNo);
                                    if (field == null)
                                    {
                                        field = new Field();
                                        field.ControlNo = targetField.ControlNo;
                                        field.FieldNo = targetField.FieldNo;
                                        field.Type = targetField.Type;
                                        for (int ix = 0; ix < targetField.FieldObjects.Count; ix++)
                                        {
                                            Field.FieldObject fop = new Field.FieldObject(targetField.FieldObjects[ix]);
                                            field.FieldObjects.Add(fop);
                                        }
                                        page.FieldList.Add(field);
                                    }
                                }
                            }
                        }
                    }

                    // How the two conditions combine: CONVERTALL copies every form;
                    // CONVERTSPECIFIC (skip flag true) copies only forms whose worksheet is not in
                    // worksheetsUsed; CONVERTONLY (skip flag false) also copies only those forms.
                    // For example, with one sheet in worksheetsUsed, a form on that sheet gets
                    // values here only under CONVERTALL.
                    if (Conversion.type != Conversion.ConversionType.CONVERTONLY || !worksheetsUsed.Contains(ApplicationInfo.FormInfo.GetWorksheetName(targetForm.FormNo)))
                    {
                        if (!skipDefaultOldToNewModelMove ||
                            (skipDefaultOldToNewModelMove &&
                             !worksheetsUsed.Contains(ApplicationInfo.FormInfo.GetWorksheetName(targetForm.FormNo))))
                        {

                            for (int pageIx = 0; pageIx < targetForm.PageList.Count; pageIx++)
                            {
                                Page targetPage = targetForm.PageList[pageIx] as Page;
                                Page page = form.GetPage(targetPage.PageNo);
                                if (page != null)
                                {
                                    for (int fieldIx = 0; fieldIx < targetPage.FieldList.Count; fieldIx++)
                                    {
                                        Field targetField = targetPage.FieldList[fieldIx] as Field;
                                        Field field = page.GetField(targetField.FieldNo);
                                        // Fields missing from the new page are added as copies
                                        // first, so the value copy below always has a target
                                        // field.
                                        if (field == null)
                                        {
                                            field = new Field();
                                            field.ControlNo = targetField.ControlNo;
                                            field.FieldNo = targetField.FieldNo;
                                            field.Type = targetField.Type;
                                            for (int ix = 0; ix < targetField.FieldObjects.Count; ix++)
                                            {
                                                Field.FieldObject fop = new Field.FieldObject(targetField.FieldObjects[ix]);
                                                field.FieldObjects.Add(fop);
                                            }
                                            page.FieldList.Add(field);
                                        }

                                        // Copies attributes mode by mode. Each source field object
                                        // is matched through Get to the new field's object with
                                        // the same Mode, and a mode the new field lacks is
                                        // skipped.
                                        for (int ix = 0; ix < targetField.FieldObjects.Count; ix++)
                                        {
                                            Field.FieldObject targetFieldObject = targetField.FieldObjects[ix];
                                            Field.FieldObject fieldObject = field.Get(targetFieldObject.Mode);
                                            if (fieldObject != null)
                                            {
                                                fieldObject.Mode = targetFieldObject.Mode;
                                                fieldObject.ShowZero = targetFieldObject.ShowZero;
                                                fieldObject.Text = targetFieldObject.Text;
                                                fieldObject.Value = targetFieldObject.Value;
                                                fieldObject.IsEnabled = targetFieldObject.IsEnabled;
                                                fieldObject.IsReadOnly = targetFieldObject.IsReadOnly;
                                                fieldObject.IsUserChangedField = targetFieldObject.IsUserChangedField;
                                                fieldObject.DefaultText = targetFieldObject.DefaultText;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return formModel;
            }
            /// <summary>
            /// The base versions of these members show a message and throw NotSupportedException. A
            /// derived manager has to override the ones the conversion calls: GetFormNo,
            /// GetMainWindow, GetSumOrder and SumWorksheetByName, plus GetFormModel, SetFormModel
            /// and RecreateTabItemsToWorksheet when converting into the application.
            /// </summary>
            public virtual FormModel GetFormModel()
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual void SetFormModel(FormModel formModel)
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual Window GetMainWindow()
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual void RecreateTabItemsToWorksheet()
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            /// <summary>
            /// Called with the first two underscore-separated parts of a control name. Several
            /// callers here treat a result of 0 as an unknown form and fail.
            /// </summary>
            public virtual long GetFormNo(string form)
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual List<object> GetLoadList(List<object> values, bool openToApplication = true)
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual List<object> GetSaveList(bool showLoadingDialog = false)
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            public virtual void SumWorksheetByName(string worksheetName, FormModel formModel, bool openToApplication = true)
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            /// <summary>
            /// Worksheet numbers in the order Use sums them; used worksheets that are not listed
            /// are summed afterwards.
            /// </summary>
            public virtual List<long> GetSumOrder()
            {
                MessageBox.Show("A pure virtual function was accidently called.");
                throw new NotSupportedException("A pure virtual function was accidently called.");
            }
            /// <summary>
            /// Hook called by a move row whose source expression names exactly one control; the
            /// base version does nothing.
            /// </summary>
            public virtual void HandleMoveInto(long multNo, string controlNoOld, string controlNoNew)
            {
                ;
            }
        #endregion


        /// <summary>
        /// One loaded script: the constructor parses it and prepares newFormModel, Use runs it, and
        /// Deinitialize hands the result over. Expression values are read from formModel and
        /// written to newFormModel, so a row that reads a field written by an earlier row still
        /// sees the old value.
        /// </summary>
        public class Conversion
        {
            public FormModel formModel = null;
            public FormModel newFormModel = null;

            public List<object> objectsToProcess = new List<object>();

            /// <summary>
            /// Static so that Error and the nested Row and IfCase can reach them without an
            /// instance; each new Conversion resets currentFile and rows.
            /// </summary>
            public static string currentFile = "";
            /// <summary>
            /// The 1-based script line that Error reports. It is set while reading, and again by
            /// each Row and IfCase before it runs.
            /// </summary>
            public static int? currentRow = null;
            /// <summary>
            /// Every raw line read, including blank and comment lines, so rows[currentRow - 1] is
            /// the raw text of line currentRow.
            /// </summary>
            public static List<string> rows = null;

            /// <summary>
            /// Names of worksheets that appear anywhere in a script line, each listed once. It
            /// steers CreateNewVersionOfFormModel and decides which worksheets Use sums.
            /// </summary>
            public List<string> WorksheetsUsed = new List<string>();

            /// <summary>
            /// Laddar in formuläret filen till minnet och gör formuläret redo att använda.
            /// </summary>
            public Conversion(string file, FormModel FormModel)
            {
                currentFile = file;
                rows = new List<string>();

                loadIsInIfCase = false;
                formModel = FormModel;
                newFormModel = new FormModel();
                newFormModel.ResetModel();
                // The script is read through FileUtilities.DecryptFile from the Conversions
                // resource folder, with .pg1 appended to the given file name.
                StreamReader reader = new StreamReader(FileUtilities.DecryptFile(ApplicationRoot.ApplicationPath + "\\Resources\\Textfiles\\Conversions\\" + currentFile + ".pg1"));
                int iterator = 0;
                string line = "";

                // Skips leading lines that are empty once // comments and spaces are removed. The
                // first remaining line is the header that names the conversion type, and it is not
                // passed to Add. Only spaces are removed here, so a line holding a tab counts as
                // the header. If the file ends first, line stays null and the empty-file error
                // below runs.
                do
                {
                    line = reader.ReadLine();

                    currentRow = ++iterator;
                    rows.Add(line);
                    if (line == null)
                    {
                        break;
                    }

                    int startIx = line.IndexOf("//");
                    if (startIx != -1)
                    {
                        line = line.Remove(startIx);
                    }
                    line = line.Replace(" ", "");
                }
                while (line == "");


                // Each later line is parsed through Add and also scanned for worksheet names.
                string scriptLine = reader.ReadLine();
                List<string> worksheetNames = ApplicationInfo.FormInfo.GetWorksheetNameList();
                while (scriptLine != null)
                {
                    currentRow = ++iterator;
                    rows.Add(scriptLine);
                    Add(scriptLine);

                    // Populate the WorksheetsUsed list. This is used to optimize ConvertOnly.
                    if (scriptLine != "")
                    {
                        for (int ix = 0; ix < worksheetNames.Count; ix++)
                        {
                            // This is a substring test on the raw line, so a name inside a
                            // trailing // comment also counts, and a name that contains another
                            // worksheet's name adds both.
                            if (scriptLine.Contains(worksheetNames[ix]))
                            {
                                if (!WorksheetsUsed.Contains(worksheetNames[ix]))
                                {
                                    WorksheetsUsed.Add(worksheetNames[ix]);
                                }
                            }
                        }
                    }
                    scriptLine = reader.ReadLine();
                }
                worksheetNames.Clear();

                // Rejects two top-level rows with the same text. Rows inside an if-case live in
                // that IfCase, not in objectsToProcess, so they are not compared. The line
                // reported is a later copy of the earliest duplicated row: with equal rows at
                // positions 0 and 2, ix 0 finds j 2 and reports the second copy's line.
                for (int ix = 0; ix < objectsToProcess.Count; ix++)
                {
                    Row r = objectsToProcess[ix] as Row;
                    if (r != null)
                    {
                        for (int j = 0; j < objectsToProcess.Count; j++)
                        {
                            if (j != ix)
                            {
                                Row t = objectsToProcess[j] as Row;
                                if (t != null)
                                {
                                    if (r.text.Replace(" ", "") == t.text.Replace(" ", ""))
                                    {
                                        currentRow = t.row;
                                        Error("Fältet har en dubblett av sig själv i filen.");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }


                // Check if the file is empty.
                if (line != null)
                {
                    // The keywords are tested in this order, so a header containing more than one
                    // takes the first. type is set before CreateNewVersionOfFormModel because that
                    // method reads the static Conversion.type. A header with none of the keywords
                    // keeps the reset newFormModel from above and leaves type at its previous
                    // value.
                    if (line.Contains("CONVERTALL"))
                    {
                        type = ConversionType.CONVERTALL;
                        newFormModel = ConversionManager.Instance.CreateNewVersionOfFormModel(formModel, WorksheetsUsed, false, false, false, false);
                    }
                    else if (line.Contains("CONVERTSPECIFIC"))
                    {
                        type = ConversionType.CONVERTSPECIFIC;
                        newFormModel = ConversionManager.Instance.CreateNewVersionOfFormModel(formModel, WorksheetsUsed, true, false, false, false);
                    }
                    else if (line.Contains("CONVERTONLY"))
                    {
                        // The clean flags come from markers in the file name and enable removal of
                        // form series 2, 1 and 3 respectively in CreateNewVersionOfFormModel.
                        bool cleanNotes = file.Contains("NR NOTER");
                        bool cleanForms = file.Contains("NR BILAGOR");
                        bool cleanGeneralForms = file.Contains("NR GENERELL");
                        type = ConversionType.CONVERTONLY;
                        newFormModel = ConversionManager.Instance.CreateNewVersionOfFormModel(
                            formModel, WorksheetsUsed, false, cleanNotes, cleanForms, cleanGeneralForms);
                    }
                }
                else
                {
                    Error("Filen är tom");
                }
                reader.Close();
            }
            /// <summary>
            /// Builds the message from the static file name and, when currentRow is set, adds the
            /// line number and the line's raw text from rows. Error never returns normally, because
            /// it ends in Environment.Exit unless an exception escapes first.
            /// </summary>
            public static void Error(string details)
             {
                string caption = "Fel i filen \"" + currentFile + "\"";
                string rowText = "";
                if (currentRow != null)
                {
                    caption += " på rad " + currentRow.ToString();
                    // rows is 0-based, while currentRow counts lines from 1.
                    rowText = "\n\n\"" + rows[(int)currentRow - 1] + "\"";
                }
                caption += ": ";
                QuickMessage.Show(caption + details + "." + rowText, caption, QuickMessage.Type.OK, QuickMessage.Image.ERROR);
                // The main window's Closed ends the process. If the close is cancelled or fails,
                // the process ends here, so the failed conversion never returns to its caller.
                ConversionManager.Instance.GetMainWindow().Close();
                Environment.Exit(1);
            }
            /// <summary>
            /// Se till att allt minne brukat vid initialisering frigörs och att filen inte stängs av misstag
            /// </summary>
            public void Deinitialize(bool openToApplication, ref FormModel tmpModel)
            {
                // The application gets the new model and rebuilds its tabs only when converting
                // into it. tmpModel receives the model in both cases, before newFormModel is
                // dropped.
                if (openToApplication == true)
                {
                    ConversionManager.Instance.SetFormModel(newFormModel);
                    ConversionManager.Instance.RecreateTabItemsToWorksheet();
                }
                tmpModel = newFormModel;
                // Dispose by simply remove all used elements
                objectsToProcess.Clear();
                rows.Clear();
                newFormModel = null;
            }
            /// <summary>
            /// Turns one stripped script line into parse state. if( starts a new IfCase and enters
            /// if mode, else switches the latest IfCase to its else branch, and } leaves if mode. {
            /// and empty lines are ignored, and anything else becomes a Row, either top-level or in
            /// the latest IfCase. If-cases do not nest: a second if( starts another top-level
            /// IfCase.
            /// </summary>
            public void Add(string line)
            {
                // Remove all spaces and tabs in the text.
                line = line.Replace(" ", "");
                line = line.Replace("\t", "");

                // Remove comment text if there is any comments
                int firstCommentIx = line.IndexOf("//");
                if (firstCommentIx != -1)
                {
                    line = line.Remove(firstCommentIx);
                }


                // The condition is the text between if( and the line's last character, so
                // "if(P_AB_1_2>0)" gives "P_AB_1_2>0". The condition therefore has to end the
                // line, with its brace on a line of its own.
                if (line.Length >= 3 && line.Substring(0, 3) == "if(")
                {
                    AddIfCase(line.Substring(3, line.Length - 3 - 1));
                    loadIsInIfCase = true;
                }
                else if (line.Length >= 4 && line.Substring(0, 4) == "else")
                {
                    // Any line starting with else counts, whatever follows it. FindPrevious
                    // reports an error when there is no earlier IfCase, so an else before any if
                    // ends the conversion.
                    int previousIfCaseIndex = FindPrevious(objectsToProcess.Count - 1, typeof(IfCase));
                    if (previousIfCaseIndex != -1)
                    {
                        IfCase ifCase = objectsToProcess[previousIfCaseIndex] as IfCase;
                        ifCase.SetHasElseCase();
                        loadIsInIfCase = true;
                    }
                }
                else if (line.Length >= 1 && line.Substring(0, 1) == "}")
                {
                    // Only the first character is tested, so "}else" is handled as a closing brace
                    // only, and else has to begin its own line. With no IfCase yet, FindPrevious
                    // ends the conversion with an error.
                    int tmpIx = FindPrevious(objectsToProcess.Count - 1, typeof(IfCase));
                    if (tmpIx != -1)
                    {
                        loadIsInIfCase = false;
                    }
                }
                else if (line.Length >= 1 && line.Substring(0, 1) == "{")
                {
                    return;
                }
                else if (line == "")
                {
                    return;
                }
                else
                {
                    // In if mode the row joins the most recent IfCase, in its if list or its else
                    // list depending on whether an else has been seen.
                    if (loadIsInIfCase == true)
                    {
                        int tmpIfCaseIndex = FindPrevious(objectsToProcess.Count - 1, typeof(IfCase));
                        if (tmpIfCaseIndex != -1)
                        {
                            IfCase ifCase = objectsToProcess[tmpIfCaseIndex] as IfCase;
                            ifCase.AddRow(line);
                        }
                    }
                    else
                    {
                        AddRow(line);
                    }
                }
            }
            public void AddIfCase(string WhatToCheck)
            {
                objectsToProcess.Add(new IfCase(WhatToCheck));
            }
            public void AddRow(string Text)
            {
                objectsToProcess.Add(new Row(Text));
            }
            /// <summary>
            /// Runs the parsed steps in script order, then sums the mentioned worksheets: first
            /// those in GetSumOrder's order, then the rest in WorksheetsUsed order. For example,
            /// with sum order 5, 3 and used worksheets numbered 3, 7 and 5, the sums run for 5,
            /// then 3, then 7.
            /// </summary>
            public void Use()
            {
                for (int i = 0; i < objectsToProcess.Count; i++)
                {
                    object item = objectsToProcess[i];
                    // The type checks are exact. Row.Use() here runs the row once for each
                    // instance of its target form.
                    if (item.GetType() == typeof(Row))
                    {
                        Row row = item as Row;
                        row.Use();
                    }
                    else if (item.GetType() == typeof(IfCase))
                    {
                        IfCase ifCase = item as IfCase;
                        ifCase.Use();
                    }
                }
                List<long> sumOrder = ConversionManager.Instance.GetSumOrder();
                for (int i = 0; i < sumOrder.Count; i++)
                {
                    for (int j = 0; j < WorksheetsUsed.Count; j++)
                    {
                        long sumWorksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(WorksheetsUsed[j]);
                        if (sumOrder[i] == sumWorksheetNo)
                        {
                            ConversionManager.Instance.SumWorksheetByName(WorksheetsUsed[j], newFormModel, ConversionManager.Instance.openToApplication);
                        }
                    }
                }
                for (int j = 0; j < WorksheetsUsed.Count; j++)
                {
                    long sumWorksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(WorksheetsUsed[j]);
                    if (!sumOrder.Contains(sumWorksheetNo))
                    {
                        ConversionManager.Instance.SumWorksheetByName(WorksheetsUsed[j], newFormModel, ConversionManager.Instance.openToApplication);
                    }
                }
                sumOrder.Clear();
                // WorksheetsUsed is emptied here, so a second Use on the same conversion would run
                // the rows but sum nothing.
                WorksheetsUsed.Clear();
            }
            /// <summary>
            /// Splits an expression into tokens at the single-character operators isOperator knows,
            /// keeping everything else, parentheses included, in the operands, and then merges runs
            /// of adjacent operators. "(P_AB_1_2+2)*3" gives "(P_AB_1_2", "+", "2)", "*", "3", and
            /// in "P_AB_1_2&gt;=10" the &gt; and = tokens merge into "&gt;=".
            /// </summary>
            private void FillStringListFromText(string text, ref List<string> calculations)
            {
                string operand = "";
                for (int i = 0; i < text.Length; i++)
                {
                    string cur = text[i].ToString();
                    if (isOperator(cur))
                    {
                        if (operand != "")
                        {
                            calculations.Add(operand);
                            operand = "";
                        }
                        calculations.Add(cur);
                    }
                    else
                    {
                        operand += cur;
                    }
                }
                if (operand != "")
                {
                    calculations.Add(operand);
                }

                // Check and see if some operators are next to each other. If they are, combine them to one.
                for (int i = 1; i < calculations.Count; i++)
                {
                    string cur = calculations[i];
                    string prev = calculations[i - 1];
                    if (isOperator(cur) && isOperator(prev))
                    {
                        // After a merge, i is stepped back so the merged token is compared with
                        // the one after it as well.
                        calculations[i - 1] = calculations[i - 1] + calculations[i];
                        calculations.RemoveAt(i);
                        i--;
                    }
                }
            }
            /// <summary>
            /// Replaces the first P_ control in a token with its value, then recurses until none
            /// remains. The name ends at a space, a parenthesis, *, / or +; - is not a terminator
            /// here because tokens reaching this method were already split at operators.
            /// </summary>
            private void ReplaceAllControlsWithValues(ref string str, long multNo)
            {
                if (str.Contains("P_"))
                {
                    int start = str.IndexOf("P_");
                    int length = -1;
                    for (int ix = start + 2; ix < str.Length; ix++)
                    {
                        if (str[ix] == ' ' || str[ix] == '(' || str[ix] == ')' || str[ix] == '*' || str[ix] == '/' || str[ix] == '+')
                        {
                            break;
                        }
                        length = ix;
                    }
                    // "FormExists(P_AB)" turns into "true" when any form in the source model has
                    // that form number, whatever its instance. The result is put at the start of
                    // the token and the call text is removed, so a token holding only the call
                    // becomes true or false.
                    if (str.Contains("FormExists("))
                    {
                        string control = str.Substring(start, length + 1 - start);
                        long formNo = ConversionManager.Instance.GetFormNo(control);
                        if (formNo == 0)
                        {
                            throw new NotSupportedException();
                        }
                        bool formExists = false;
                        for (int ix = 0; ix < ConversionManager.Instance.conversion.formModel.Formlist.Count; ix++)
                        {
                            Form tmpForm = ConversionManager.Instance.conversion.formModel.Formlist[ix] as Form;
                            if (tmpForm.FormNo == formNo)
                            {
                                formExists = true;
                                break;
                            }
                        }

                        str = str.Insert(0, formExists ? "true" : "false");
                        str = str.Replace("FormExists(" + control + ")", "");
                        ReplaceAllControlsWithValues(ref str, multNo);
                    }
                    else if (str.Contains("ControlExists("))
                    {
                        // Only parts 0, 1 and 3 of the name are used. The field number is searched
                        // for on every page of source instance multNo, so the page part does not
                        // narrow the search.
                        string control = str.Substring(start, length + 1 - start);
                        string[] controls = control.Split('_');
                        long fieldNo = long.Parse(controls[3]);
                        long formNo = ConversionManager.Instance.GetFormNo(controls[0] + "_" + controls[1]);
                        if (formNo == 0)
                        {
                            throw new NotSupportedException();
                        }
                        bool controlExists = false;
                        for (int ix = 0; ix < ConversionManager.Instance.conversion.formModel.Formlist.Count; ix++)
                        {
                            Form tmpForm = ConversionManager.Instance.conversion.formModel.Formlist[ix] as Form;
                            if (tmpForm.FormNo == formNo && tmpForm.MultNo == multNo)
                            {
                                for (int pageIx = 0; pageIx < tmpForm.PageList.Count; pageIx++)
                                {
                                    Page tmpPage = tmpForm.PageList[pageIx] as Page;
                                    for (int fieldIx = 0; fieldIx < tmpPage.FieldList.Count; fieldIx++)
                                    {
                                        Field tmpField = tmpPage.FieldList[fieldIx] as Field;
                                        if (tmpField.FieldNo == fieldNo)
                                        {
                                            controlExists = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        str = str.Insert(0, controlExists ? "true" : "false");
                        str = str.Replace("ControlExists(" + control + ")", "");
                        ReplaceAllControlsWithValues(ref str, multNo);
                    }
                    else
                    {
                        // Any other name is swapped in place for GetField's text of that field in
                        // the source model, and then the next P_ is handled.
                        String tmpControl = str.Substring(start, length + 1 - start);
                        str = str.Remove(start, length + 1 - start);
                        String controlStr = GetField(tmpControl, multNo);
                        str = str.Insert(start, controlStr);
                        ReplaceAllControlsWithValues(ref str, multNo);
                    }
                }
            }
            /// <summary>
            /// Collects every "P_" control name in the text, using the end characters of
            /// ReplaceAllControlsWithValues and also '-', because this text is not first split at
            /// operators. A control that appears twice is listed twice.
            /// </summary>
            public void GetAllControlsFromString(string str, ref List<string> list)
            {
                if (str.Contains("P_"))
                {
                    int start = str.IndexOf("P_");
                    int length = -1;
                    for (int ix = start + 2; ix < str.Length; ix++)
                    {
                        if (str[ix] == ' ' || str[ix] == '(' || str[ix] == ')' || str[ix] == '*' || str[ix] == '/' || str[ix] == '+' || str[ix] == '-')
                        {
                            break;
                        }
                        length = ix;
                    }
                    String tmpControl = str.Substring(start, length + 1 - start);
                    list.Add(tmpControl);
                    // Strings are immutable, so removing the found name changes only this local
                    // copy; the next call then finds the following P_.
                    str = str.Remove(start, length + 1 - start);
                    GetAllControlsFromString(str, ref list);
                }
            }
            /// <summary>
            /// Resolves controls in a copy of the tokens, so calculations keeps the raw names and
            /// its first token can decide the result type. With isBool the parsed boolean is
            /// returned. Otherwise a first control of text type gives a string result, and anything
            /// else is parsed as a double.
            /// </summary>
            private object CalculateValue(long multNo, List<string> calculations, bool isBool)
            {
                List<string> tmpList = new List<string>();
                for (int i = 0; i < calculations.Count; i++)
                    tmpList.Add(calculations[i]);
                for (int i = 0; i < tmpList.Count; i++)
                {
                    string token = tmpList[i];
                    ReplaceAllControlsWithValues(ref token, multNo);
                    tmpList[i] = token;
                }
                #region isBool
                if (isBool)
                {
                    bool booleanValue = false;
                    booleanValue = bool.Parse(Calculate(tmpList).ToString());
                    tmpList.Clear();
                    return booleanValue;
                }
                #endregion
                #region isNotBool
                else
                {
                    GetFieldType fieldType = GetFieldType.INVALID;

                    // The type comes from the first token as written, so a non-boolean expression
                    // has to start with a control name. A leading literal such as 5 has no
                    // underscore parts, so the lookup fails and Error runs.
                    try
                    {
                        fieldType = GetTypeOfField(calculations[0], multNo);
                    }
                    catch
                    {
                        Error("Syntaxen är inkorrekt eller så finns inte fältet, glömde du att börja med \"P_\"?");
                    }
                    if (fieldType == GetFieldType.STRING)
                    {
                        string s = "";
                        try
                        {
                            s = Calculate(tmpList).ToString();
                        }
                        catch
                        {
                            Error("Syntaxen är inkorrekt eller så finns inte fältet, glömde du att börja med \"P_\"?");
                        }
                        tmpList.Clear();
                        return s;
                    }
                    // All other values will be treated as numerics.
                    double d = 0;
                    try
                    {
                        // An INVALID type, meaning the first control was not found in the source
                        // model, also takes this numeric path.
                        d = double.Parse(Calculate(tmpList).ToString());
                    }
                    catch
                    {
                        Error("Syntaxen är inkorrekt eller så finns inte fältet, glömde du att börja med \"P_\"?");
                    }
                    tmpList.Clear();
                    return d;
                }
                #endregion
            }
            /// <summary>
            /// Evaluates a row's source or an if condition for one form instance, multNo. For
            /// example, "P_AB_1_2&gt;0" yields a bool, while "P_AB_1_2+P_AB_1_3" yields a double,
            /// or a string when the first field is of a text type.
            /// </summary>
            public object GetCalculatedValue(string text, long multNo)
            {
                object value = null;
                List<string> calculations = new List<string>();
                FillStringListFromText(text, ref calculations);
                // Any comparison token or existence check makes the whole expression boolean.
                // Otherwise the result is numeric or text, depending on the first control.
                if (calculations.Contains(">") || calculations.Contains("<") || calculations.Contains("==") ||
                    calculations.Contains("!=") || calculations.Contains(">=") || calculations.Contains("<=") ||
                    text.Contains("FormExists(") || text.Contains("ControlExists("))
                {
                    value = CalculateValue(multNo, calculations, true);
                }
                else
                {
                    value = CalculateValue(multNo, calculations, false);
                }
                calculations.Clear();
                return value;
            }
            /// <summary>
            /// Maps a character position in the joined tokens to the index of the token containing
            /// it. The position is made 1-based, and token i covers the range just after the
            /// previous tokens' total length up to that total plus its own length. For tokens "(2",
            /// "+", "3)", character 3 (the digit 3) becomes 4, which falls in 4..5, so token 2 is
            /// returned.
            /// </summary>
            private int GetIndexStringFromIndexChar(List<string> tmpList, int indexChar)
            {
                indexChar++;
                int currentChar = 0;
                for (int i = 0; i < tmpList.Count; i++)
                {
                    int size = tmpList[i].Length;
                    if (indexChar > currentChar && indexChar <= (currentChar + size))
                    {
                        return i;
                    }
                    currentChar += size;
                }
                Error("Programmeringsfel");
                return -1;
            }
            private string GetStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1)
            {
                int currentChar = 0;
                bool foundChar0 = false;

                string foundString = "";

                for (int i = 0; i < tmpList.Count; i++)
                {
                    for (int j = 0; j < tmpList[i].Length; j++)
                    {
                        if (indexChar0 == currentChar)
                        {
                            foundChar0 = true;
                        }
                        if (foundChar0)
                        {
                            foundString += tmpList[i][j].ToString();
                        }
                        if (indexChar1 == currentChar)
                        {
                            break;
                        }
                        currentChar++;
                    }
                }
                return foundString;
            }
            /// <summary>
            /// Deletes the characters at joined positions indexChar0 through indexChar1 by first
            /// marking them with § and then removing every §, so the expression must not itself
            /// contain §. Tokens that become empty stay in the list, so token indexes the caller
            /// computed earlier still point at the same tokens.
            /// </summary>
            private void RemoveIndexStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1)
            {
                int currentChar = 0;
                bool foundChar0 = false;
                bool foundChar1 = false;
                for (int i = 0; i < tmpList.Count; i++)
                {
                    for (int j = 0; j < tmpList[i].Length; j++)
                    {
                        if (indexChar0 == currentChar)
                        {
                            foundChar0 = true;
                        }
                        if (foundChar0)
                        {
                            tmpList[i] = tmpList[i].Remove(j, 1);
                            tmpList[i] = tmpList[i].Insert(j, "§");
                        }
                        if (indexChar1 == currentChar)
                        {
                            foundChar1 = true;
                            break;
                        }
                        currentChar++;
                    }
                    if (foundChar1)
                    {
                        break;
                    }
                }
                for (int i = 0; i < tmpList.Count; i++)
                {
                    tmpList[i] = tmpList[i].Replace("§", "");
                }
            }
            /// <summary>
            /// Works like RemoveIndexStringFromIndexChars, but the replacement text is inserted at
            /// the first marked position before the markers are stripped, and tokens left empty are
            /// then removed. Replacing positions 0 to 2 of "2", "+", "3", "*", "4" with "5" gives
            /// "5", "*", "4".
            /// </summary>
            private void ReplaceIndexStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1, string replaceString)
            {
                int currentChar = 0;
                bool foundChar0 = false;
                bool foundChar1 = false;
                for (int i = 0; i < tmpList.Count; i++)
                {
                    for (int j = 0; j < tmpList[i].Length; j++)
                    {
                        if (indexChar0 == currentChar)
                        {
                            foundChar0 = true;
                        }
                        if (foundChar0)
                        {
                            tmpList[i] = tmpList[i].Remove(j, 1);
                            tmpList[i] = tmpList[i].Insert(j, "§");
                        }
                        if (indexChar1 == currentChar)
                        {
                            foundChar1 = true;
                            break;
                        }
                        currentChar++;
                    }
                    if (foundChar1)
                    {
                        break;
                    }
                }
                for (int i = 0; i < tmpList.Count; i++)
                {
                    int ix = tmpList[i].IndexOf('§');
                    if (ix != -1)
                    {
                        tmpList[i] = tmpList[i].Insert(ix, replaceString);
                        break;
                    }
                }
                for (int i = 0; i < tmpList.Count; i++)
                {
                    tmpList[i] = tmpList[i].Replace("§", "");
                }
                for (int i = 0; i < tmpList.Count; i++)
                {
                    if (tmpList[i] == "")
                    {
                        tmpList.RemoveAt(i);
                        i--;
                    }
                }
            }
            /// <summary>
            /// Evaluates a token list and returns its value as a string. The innermost
            /// parenthesised group is reduced first and the method recurses. Without parentheses
            /// the tokens are folded strictly left to right with no operator precedence, so "2",
            /// "+", "3", "*", "4" gives 20. The list passed in is changed in place and ends up
            /// holding the single result.
            /// </summary>
            public object Calculate(List<string> calculations)
            {
                // A single token is the value itself with any parentheses stripped, so "(5)" gives
                // "5".
                if (calculations.Count == 1)
                {
                    calculations[0] = calculations[0].Replace("(", "");
                    calculations[0] = calculations[0].Replace(")", "");
                    return calculations[0];
                }

                // Find the first start and end parentheseses.
                int openIndex = -1;
                int closeIndex = -1;
                string joined = "";
                for (int ix = 0; ix < calculations.Count; ix++)
                {
                    joined += calculations[ix];
                }
                // openIndex is overwritten at every ( before the first ), so the pair found is an
                // innermost group: in "((1+2)*3)" it is positions 1 and 5.
                for (int ix = 0; ix < joined.Length; ix++)
                {
                    string s = joined[ix].ToString();
                    if (s.Contains("("))
                    {
                        openIndex = ix;
                    }
                    if (s.Contains(")"))
                    {
                        closeIndex = ix;
                        break;
                    }
                }
                // If there are no parentheseses, just continue with the arithmetic operation.
                if (openIndex != -1 && closeIndex != -1)
                {
                    int start = GetIndexStringFromIndexChar(calculations, openIndex);
                    int end = GetIndexStringFromIndexChar(calculations, closeIndex);

                    // If there are parentheseses in the same string, remove the parentheses.
                    if (start == end)
                    {
                        // Both brackets sit in one token, so dropping them is enough. The closing
                        // bracket moved left by one when the opening one was removed, hence
                        // closeIndex - 1.
                        RemoveIndexStringFromIndexChars(ref calculations, openIndex, openIndex);
                        RemoveIndexStringFromIndexChars(ref calculations, closeIndex - 1, closeIndex - 1);
                    }
                    // If the parentheseses are split between different elements, calculate the calculations
                    // between the parentheses and replace all the elements between the parentheses with the new value.
                    else
                    {
                        // Worked example for "(2+3)*4": the tokens "(2", "+", "3)", "*", "4" give
                        // openIndex 0, closeIndex 4, start 0 and end 2. With the brackets removed
                        // they become "2", "+", "3", "*", "4". The loop folds 2+3 into 5,
                        // positions 0..2 are replaced with 5, and the recursion computes 5*4 = 20.
                        RemoveIndexStringFromIndexChars(ref calculations, openIndex, openIndex);
                        RemoveIndexStringFromIndexChars(ref calculations, closeIndex - 1, closeIndex - 1);
                        string value = "";
                        // Operand tokens inside the group are folded left to right, each step
                        // combining the running value with the next operand. end - 2 is the last
                        // position that still has an operator and an operand after it.
                        for (int iter = start; iter <= end - 2; iter++)
                        {
                            if (isOperator(calculations[iter]) == false)
                            {
                                string value0 = "";
                                if (value == "")
                                {
                                    value0 = calculations[iter].Replace("(", "").Replace(")", "");
                                }
                                else
                                {
                                    value0 = value;
                                }
                                string operatorInBetween = calculations[iter + 1];
                                string value1 = calculations[iter + 2].Replace("(", "").Replace(")", "");
                                value = HandleOperator(value0, value1, operatorInBetween).ToString();
                            }
                        }
                        // The reduced group spans chars openIndex..closeIndex-2 once both
                        // parentheses are gone. The whole span is replaced by the single computed
                        // value.
                        ReplaceIndexStringFromIndexChars(ref calculations, openIndex, closeIndex - 2, value);
                    }
                    return Calculate(calculations);
                }

                // Calculate all the operands in the calculations.
                string result = "";
                // The same left-to-right fold over the whole list. An operator token is skipped
                // because it is consumed together with the operand before it. Comparison results
                // come back as the strings True or False.
                for (int iter = 0; iter <= calculations.Count - 2; iter++)
                {
                    if (isOperator(calculations[iter]) == false)
                    {
                        string value0 = "";
                        if (result == "")
                        {
                            value0 = calculations[iter];
                        }
                        else
                        {
                            value0 = result;
                        }
                        string operatorInBetween = calculations[iter + 1];
                        string value1 = calculations[iter + 2];
                        result = HandleOperator(value0, value1, operatorInBetween).ToString();
                    }
                }
                // Simplify calculations to one string containing the resultant value.
                calculations.Clear();
                calculations.Add(result);
                return calculations[0];
            }
            /// <summary>
            /// Calculates the value between the two values that are to be changed 
            /// with the operator between them, for example "1+2".
            /// </summary>
            /// <param name="value0">The value in the first position.</param>
            /// <param name="value1">The value in the second position.</param>
            /// <param name="operatorInBetween">The operator between value0 and value1.</param>
            /// <returns>Returns the new value as a parameter that can be converted later.</returns>
            private object HandleOperator(string value0, string value1, string operatorInBetween)
            {
                double d0 = 0;
                double d1 = 0;
                // Arithmetic applies only when both sides parse as numbers. Dividing by zero gives
                // an infinity or NaN rather than an exception.
                if (operatorInBetween == "+" || operatorInBetween == "-" || operatorInBetween == "/" || operatorInBetween == "*")
                {
                    if (double.TryParse(value0, out d0) == true && double.TryParse(value1, out d1) == true)
                    {
                        double v0 = double.Parse(value0);
                        double v1 = double.Parse(value1);
                        if (operatorInBetween == "+")
                        {
                            return v0 + v1;
                        }
                        else if (operatorInBetween == "-")
                        {
                            return v0 - v1;
                        }
                        else if (operatorInBetween == "/")
                        {
                            return v0 / v1;
                        }
                        else if (operatorInBetween == "*")
                        {
                            return v0 * v1;
                        }
                    }
                }
                // If neither value is a double, treat them as if it's a string with '+' between them.
                if (operatorInBetween == "+")
                {
                    return value0 + value1;
                }

                double n0 = 0;
                double n1 = 0;
                bool b0 = false;
                bool b1 = false;
                // If there was a problem converting it, it's probably due to the fact that the values are booleans.
                // Try to convert them as if they are boolean values and expect a boolean result.
                try
                {
                    // A side that does not parse as a number throws here. The catch then accepts
                    // only == and != on True or False values, and a side that is not a boolean
                    // either makes bool.Parse throw out of this method.
                    n0 = double.Parse(value0);
                    n1 = double.Parse(value1);
                    if (operatorInBetween == ">")
                    {
                        return n0 > n1;
                    }
                    else if (operatorInBetween == "<")
                    {
                        return n0 < n1;
                    }
                    else if (operatorInBetween == "==")
                    {
                        return n0 == n1;
                    }
                    else if (operatorInBetween == "!=")
                    {
                        return n0 != n1;
                    }
                    else if (operatorInBetween == ">=")
                    {
                        return n0 >= n1;
                    }
                    else if (operatorInBetween == "<=")
                    {
                        return n0 <= n1;
                    }
                }
                catch
                {
                    b0 = bool.Parse(value0);
                    b1 = bool.Parse(value1);
                    if (operatorInBetween == "==")
                    {
                        return b0 == b1;
                    }
                    else if (operatorInBetween == "!=")
                    {
                        return b0 != b1;
                    }
                }
                // Reached when no branch matched, for example a single = between two numbers.
                Error("Operatorn är felaktig");
                return -1;
            }
            /// <summary>
            /// The single characters accepted here are the split points of FillStringListFromText;
            /// the two-character forms match merged tokens.
            /// </summary>
            private bool isOperator(string text)
            {
                return text == "+" || text == "-" || text == "/" || text == "*" || text == ">" || text == "<" ||
                        text == "=" || text == "==" || text == "!=" || text == ">=" || text == "<=";
            }
            public enum GetFieldType
            {
                DOUBLE,
                STRING,
                BOOL,
                INVALID
            }
            /// <summary>
            /// Looks the control up in the source model for instance multNo. A name
            /// P_&lt;a&gt;_&lt;page&gt;_&lt;field&gt; takes the form key from its first two parts
            /// and the page number as formNo * 1000 + (page - 1) * 5, so form number 12, page 3
            /// gives 12010. A missing form, page or field gives INVALID, and a name with fewer than
            /// four parts throws.
            /// </summary>
            private GetFieldType GetTypeOfField(string control, long multNo)
            {
                string[] splittedStr = control.Split('_');
                long formNo = ConversionManager.Instance.GetFormNo(splittedStr[0] + "_" + splittedStr[1]);
                long pageNo = formNo * 1000 + (long.Parse(splittedStr[2]) - 1) * 5;
                long fieldNo = long.Parse(splittedStr[3]);
                Form form = ConversionManager.Instance.conversion.formModel.GetForm(formNo, multNo);
                if (form != null)
                {
                    Page page = form.GetPage(pageNo);
                    if (page != null)
                    {
                        Field field = page.GetField(fieldNo);
                        if (field != null)
                        {
                            int fieldType = MainForm.GetFieldType(field.Type);
                            // If the field is a string or list, do return that the String type is the value we want,
                            // even though Field.GetCurrent().Text is maybe what we need.
                            if (fieldType == 9 || fieldType == 10 ||
                                fieldType == 4 || fieldType == 7 ||
                                fieldType == 5 || fieldType == 3)
                            {
                                return GetFieldType.STRING;
                            }
                            return GetFieldType.DOUBLE;
                        }
                    }
                }
                return GetFieldType.INVALID;
            }
            /// <summary>
            /// Returns the current value of a source-model field as text. A numeric field gives its
            /// Value, or "0" when that is unset; a text field gives its Text, or "" when that is
            /// null. A form, page or field that cannot be found leads to Error.
            /// </summary>
            private string GetField(string control, long multNo)
            {
                GetFieldType fieldType = GetFieldType.INVALID;
                try
                {
                    fieldType = GetTypeOfField(control, multNo);
                    string[] splittedStr = control.Split('_');
                    long formNo = ConversionManager.Instance.GetFormNo(splittedStr[0] + "_" + splittedStr[1]);
                    if (formNo == 0)
                    {
                        throw new NotSupportedException();
                    }
                    long pageNo = formNo * 1000 + (long.Parse(splittedStr[2]) - 1) * 5;
                    long fieldNo = long.Parse(splittedStr[3]);
                    Form form = ConversionManager.Instance.conversion.formModel.GetForm(formNo, multNo);
                    if (form != null)
                    {
                        Page page = form.GetPage(pageNo);
                        if (page != null)
                        {
                            Field field = page.GetField(fieldNo);
                            if (field != null)
                            {
                                if (fieldType == GetFieldType.DOUBLE)
                                {
                                    double? value = field.GetCurrent().Value;
                                    return value == null ? "0" : value.ToString();
                                }
                                else if (fieldType == GetFieldType.STRING)
                                {
                                    string text = field.GetCurrent().Text;
                                    return text == null ? "" : text;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    Error("Syntaxen är inkorrekt eller så finns inte fältet");
                }
                Error("Syntaxen är inkorrekt eller så finns inte fältet");
                return null;
            }
            /// <summary>
            /// Writes a value into newFormModel for instance multNo, creating what is missing. When
            /// the new model lacks the form instance, it is built from the source instance's header
            /// values; a missing field is added with type INVALID and one default field object. How
            /// the value is stored depends on the field type, checked in the order below, so a
            /// number written to a text-type field is stored as text.
            /// </summary>
            public void SetField(object value, string control, long multNo)
            {
                string[] splittedStr = control.Split('_');
                long formNo = ConversionManager.Instance.GetFormNo(splittedStr[0] + "_" + splittedStr[1]);
                long pageNo = 0;
                try { pageNo = formNo * 1000 + (long.Parse(splittedStr[2]) - 1) * 5; }
                catch { Error("Syntaxen är inkorrekt eller så finns inte fältet"); }
                long fieldNo = long.Parse(splittedStr[3]);
                Form form = ConversionManager.Instance.conversion.newFormModel.GetForm(formNo, multNo);
                Form formX = ConversionManager.Instance.conversion.formModel.GetForm(formNo, multNo);
                // Only the form is created here; a page missing from the new form is not created
                // and leads to an error.
                if (form == null)
                {
                    if (formX == null)
                    {
                        Error("Syntaxen är inkorrekt eller så finns inte fältet");
                    }
                    form = new Form(formX.FormNo, formX.MultNo, formX.EnclNoInternal, formX.EnclNoExternal, formX.Link, formX.SerieNo, formX.Type);
                    form.Status = formX.Status;
                    form.Finished = formX.Finished;
                    ConversionManager.Instance.conversion.newFormModel.Formlist.Add(form);
                }
                Page page = form.GetPage(pageNo);
                if (page == null)
                {
                    Error("Syntaxen är inkorrekt eller så finns inte fältet");
                }
                Field field = page.GetField(fieldNo);
                if (field == null)
                {
                    Field tmpField = new Field();
                    tmpField.ControlNo = MainForm.MakeControlNo(page.PageNo, fieldNo);
                    tmpField.FieldNo = fieldNo;
                    tmpField.Type = "INVALID";
                    Field.FieldObject fo = new Field.FieldObject();
                    tmpField.FieldObjects.Add(fo);
                    page.FieldList.Add(tmpField);
                    field = page.GetField(fieldNo);
                }
                if (field != null)
                {
                    // null means clear: Value and Text are emptied, and a newly created field
                    // becomes type X.
                    if (value == null)
                    {
                        if (field.Type == "INVALID")
                        {
                            field.Type = "X";
                        }
                        field.GetCurrent().Value = null;
                        field.GetCurrent().Text = "";
                    }
                    else if (field.Type == "A" || field.Type == "P" || field.Type == "ORG" || field.Type == "ORG2" ||
                             field.Type == "CX" || field.Type == "CXF" || field.Type == "CXS" || field.Type == "CXN" ||
                             field.Type == "X" || field.Type == "XF" || field.Type == "XS" || field.Type == "DTP" ||
                             field.Type == "CBO" || field.Type == "Z1" || field.Type == "Z1_S1" || field.Type == "Z2")
                    {
                        field.GetCurrent().Value = null;
                        field.GetCurrent().Text = value.ToString();
                    }
                    else if (field.Type == "CS" || field.Type == "C" || field.Type == "RB" || field.Type == "RBS")
                    {

                        // For these types the text is kept as given, and Value is 1 only when the
                        // text is exactly X, otherwise 0.
                        field.GetCurrent().Value = value.ToString() == "X" ? 1 : 0;
                        field.GetCurrent().Text = value.ToString();
                    }
                    #region Boolean values to double values
                    else if (bool.TrueString == value.ToString() || bool.FalseString == value.ToString())
                    {
                        // Boolean results (the strings True and False) become 1 or 0 in Value and
                        // leave Text as it was; a newly created field becomes type DD.
                        if (field.Type == "INVALID")
                        {
                            field.Type = "DD";
                        }
                        bool booleanValue = bool.Parse(value.ToString());
                        if (booleanValue)
                        {
                            field.GetCurrent().Value = 1;
                        }
                        else
                        {
                            field.GetCurrent().Value = 0;
                        }
                    }
                    #endregion
                    else
                    {
                        double doubleVal;
                        if (double.TryParse(value.ToString(), out doubleVal))
                        {
                            if (field.Type == "INVALID")
                            {
                                field.Type = "DD";
                            }
                            // A zero on a field whose current object hides zeros is stored as
                            // empty, so writing 0 leaves Value null and Text "", while any other
                            // number sets both Value and Text.
                            if (doubleVal == 0 && field.GetCurrent().ShowZero == false)
                            {
                                field.GetCurrent().Value = null;
                                field.GetCurrent().Text = "";
                            }
                            else
                            {
                                field.GetCurrent().Value = doubleVal;
                                field.GetCurrent().Text = doubleVal.ToString();
                            }
                        }
                        else
                        {
                            // Text that is not a number is stored as text, and a newly created
                            // field becomes type X.
                            if (field.Type == "INVALID")
                            {
                                field.Type = "X";
                            }
                            field.GetCurrent().Value = null;
                            field.GetCurrent().Text = value.ToString();
                        }
                    }
                }
            }
            public bool IsInBounds(int iterator)
            {
                return (iterator < this.objectsToProcess.Count && iterator > -1);
            }
            public Type GetObjectType(int iterator)
            {
                return this.objectsToProcess[iterator].GetType();
            }
            public int FindNext(int iterator, Type objectType)
            {
                for (int ix = iterator; ix < objectsToProcess.Count; ix++)
                {
                    if (objectsToProcess[ix].GetType() == objectType)
                    {
                        return ix;
                    }
                }
                Error("Programmeringsfel");
                return -1;
            }
            /// <summary>
            /// Searches backward from iterator, inclusive, for the nearest object of exactly
            /// objectType. When none is found, including when iterator is -1 for an empty list,
            /// Error runs, so callers do not get a usable -1.
            /// </summary>
            public int FindPrevious(int iterator, Type objectType)
            {
                for (int ix = iterator; ix >= 0; ix--)
                {
                    if (objectsToProcess[ix].GetType() == objectType)
                    {
                        return ix;
                    }
                }
                Error("Programmeringsfel");
                return -1;
            }

            /// <summary>
            /// True between an if( or else line and the next line starting with }. Add uses it to
            /// route plain lines into the latest IfCase.
            /// </summary>
            private bool loadIsInIfCase = false;

            public enum ConversionType
            {
                CONVERTALL,
                CONVERTONLY,
                CONVERTSPECIFIC
            }
            /// <summary>
            /// Static, so it is shared across conversions. The constructor sets it from the header,
            /// and CreateNewVersionOfFormModel and move rows read it.
            /// </summary>
            public static ConversionType type = ConversionType.CONVERTALL;

            /// <summary>
            /// A condition with its if rows and else rows. The condition is evaluated once for each
            /// instance of the form it names in the source model, and the chosen branch's rows run
            /// for that same instance.
            /// </summary>
            public class IfCase
            {
                /// <summary>
                /// The script line of the if, put back into currentRow before each evaluation so
                /// errors point at it.
                /// </summary>
                int? row = null;
                string whatToCheck;
                private List<Row> if_Rows = new List<Row>();
                private List<Row> else_Rows = new List<Row>();
                private long targetFormNo = 0;
                private long targetPageNo = 0;
                private bool hasElseCase = false;
                public IfCase(string WhatToCheck)
                {
                    try
                    {
                        row = currentRow;
                        this.whatToCheck = WhatToCheck;
                        char[] symbols = new char[] { '=', '>', '<' };
                        // The target is the text before the first =, > or <, and for a call it is
                        // the text inside the parentheses: "P_AB_2_14>0" gives P_AB_2_14, and
                        // "FormExists(P_AB)" gives P_AB. The first two parts give the form number,
                        // and a page part, when present, gives formNo * 1000 + 5 for page 2.
                        string target = this.whatToCheck.Split(symbols)[0];
                        // If the condition is a simple bool-type check, extract the correct variable from it.
                        if (target.Contains("(") && target.Contains(")"))
                        {
                            target = target.Substring(target.IndexOf("(") + 1, target.IndexOf(")") - target.IndexOf("(") - 1);
                        }
                        // Check for empty strings.
                        if (target == "")
                        {
                            throw new NotSupportedException();
                        }
                        string[] controls = target.Split('_');
                        this.targetFormNo = ConversionManager.Instance.GetFormNo(controls[0] + "_" + controls[1]);
                        if (this.targetFormNo != 0 && controls.Length > 2)
                        {
                            this.targetPageNo = this.targetFormNo * 1000 + (long.Parse(controls[2]) - 1) * 5;
                        }
                        else
                        {
                            this.targetPageNo = 0;
                        }
                    }
                    catch
                    {
                        // Any failure while reading the target, including a name with fewer than
                        // two parts, becomes a syntax error.
                        Error("Syntaxen är inkorrekt eller så finns inte fältet");
                    }
                }

                /// <summary>
                /// A multNo of 0 stands for no instance. Each row then runs over all instances of
                /// its own target form instead of one fixed instance.
                /// </summary>
                private void UseIfCase(long multNo)
                {
                    for (int i = 0; i < if_Rows.Count; i++)
                    {
                        if (multNo == 0)
                        {
                            if_Rows[i].Use();
                        }
                        else
                        {
                            if_Rows[i].Use(multNo);
                        }
                    }
                }
                private void UseElseCase(long multNo)
                {
                    for (int i = 0; i < else_Rows.Count; i++)
                    {
                        if (multNo == 0)
                        {
                            else_Rows[i].Use();
                        }
                        else
                        {
                            else_Rows[i].Use(multNo);
                        }
                    }
                }
                /// <summary>
                /// Evaluates the condition for every instance of the target form in the source
                /// model, in GetFirstMultNo/GetNextMultNo order, and runs the if rows or the else
                /// rows for that instance. With instances 1 and 3, the condition is tested with 1
                /// and then with 3, and each branch row is used with the same number, even when
                /// that row targets another form.
                /// </summary>
                public void Use()
                {
                    try
                    {
                        long multNo = ConversionManager.Instance.conversion.formModel.GetFirstMultNo(targetFormNo);
                        // If there are no iterations of the form this if-case uses, evaluate it as if there was an iteration.
                        if (multNo == 0)
                        {
                            // With no instances the condition is tested as instance 1, and because
                            // 0 is passed on, the chosen rows then run for their own forms'
                            // instances.
                            if (IsTrue(1))
                            {
                                UseIfCase(0);
                            }
                            else
                            {
                                UseElseCase(0);
                            }
                        }
                        else
                        {
                            while (multNo != 0)
                            {
                                if (IsTrue(multNo))
                                {
                                    UseIfCase(multNo);
                                }
                                else
                                {
                                    UseElseCase(multNo);
                                }
                                multNo = ConversionManager.Instance.conversion.formModel.GetNextMultNo(targetFormNo, multNo);
                            }
                        }
                    }
                    catch
                    {
                        // Exceptions from the evaluation or from the rows end here. Error reports
                        // whatever line currentRow last held: the if's line, or the line of the
                        // row that was running.
                        Error("Syntaxen är inkorrekt eller så finns inte fältet");
                    }
                }
                /// <summary>
                /// The condition has to evaluate to a bool, which needs a comparison operator or an
                /// existence check; a numeric or text result leads to Error.
                /// </summary>
                public bool IsTrue(long multNo)
                {
                    currentRow = row;

                    object value = ConversionManager.Instance.conversion.GetCalculatedValue(whatToCheck, multNo);
                    if (value.GetType() == typeof(Boolean))
                    {
                        return (Boolean)value;
                    }
                    else
                    {
                        Error("Programmeringsfel");
                        return false;
                    }
                }
                public void SetHasElseCase()
                {
                    hasElseCase = true;
                }
                /// <summary>
                /// Rows added before SetHasElseCase go to the if branch and later ones to the else
                /// branch; nothing switches back.
                /// </summary>
                public void AddRow(string text)
                {
                    if (hasElseCase)
                    {
                        else_Rows.Add(new Row(text));
                    }
                    else
                    {
                        if_Rows.Add(new Row(text));
                    }
                }
            }
            /// <summary>
            /// One script statement. Its kind is chosen from the text in this order: -&gt; means
            /// move, any = means clear, and AddYear( and SetAsDefault( select those actions. Text
            /// matching none of these stays a move and then fails to split, which ends in a syntax
            /// error.
            /// </summary>
            public class Row
            {
                public string text;
                /// <summary>
                /// The form number of the target control, which Use() uses to loop over that form's
                /// instances; it is 0 when the target has no underscore.
                /// </summary>
                private long targetFormNo = 0;
                private string targetControl = "";
                private string targetValue = "";
                public enum Type
                {
                    MOVE_INTO,
                    ADDYEAR,
                    CLEAR,
                    SETASDEFAULT
                }
                public Type type = Type.MOVE_INTO;
                public int? row = null;
                public Row(string Text)
                {
                    try
                    {
                        row = currentRow;
                        text = Text;
                        if (text.Contains("->")) { type = Type.MOVE_INTO; }
                        else if (text.Contains("=")) { type = Type.CLEAR; }
                        else if (text.Contains("AddYear(")) { type = Type.ADDYEAR; }
                        else if (text.Contains("SetAsDefault(")) { type = Type.SETASDEFAULT; }

                        switch (type)
                        {
                            // "P_AB_1_2+P_AB_1_3->P_CD_1_4" gives the expression on the left as
                            // targetValue and P_CD_1_4 as targetControl.
                            case Type.MOVE_INTO:
                                string[] symbols0 = new string[]{"->"};
                                string[] controls0 = Text.Split(symbols0, StringSplitOptions.RemoveEmptyEntries);
                                this.targetValue = controls0[0];
                                this.targetControl = controls0[1];
                                if (this.targetValue == "")
                                {
                                    throw new NotSupportedException();
                                }
                                break;
                            case Type.CLEAR:
                                // For "P_AB_1_2=" the control before = is cleared; anything after
                                // = is ignored.
                                char[] symbols1 = new char[] { '=' };
                                String[] controls1 = Text.Split(symbols1);
                                this.targetControl = controls1[0];
                                break;
                            case Type.ADDYEAR:
                                // "AddYear(P_AB_1_2)" splits at the brackets into "AddYear",
                                // "P_AB_1_2" and "", so part 1 is the control; SetAsDefault is
                                // split the same way.
                                char[] symbols2 = new char[] { '(', ')' };
                                String[] controls2 = Text.Split(symbols2);
                                this.targetControl = controls2[1];
                                break;
                            case Type.SETASDEFAULT:
                                char[] symbols3 = new char[] { '(', ')' };
                                string[] controls3 = Text.Split(symbols3);
                                this.targetControl = controls3[1];
                                break;
                        }
                        if (this.targetControl == "")
                        {
                            throw new NotSupportedException();
                        }
                        string[] controls = this.targetControl.Split('_');
                        // A control with two or more parts has to start with P, and its form
                        // number comes from its first two parts.
                        if (controls.Length > 1)
                        {
                            this.targetFormNo = ConversionManager.Instance.GetFormNo(controls[0] + "_" + controls[1]);
                            if (controls[0] != "P")
                            {
                                ConversionManager.Conversion.Error("Syntaxen är inkorrekt eller så finns inte fältet, måste börja med \"P_\"");
                            }
                        }
                    }
                    catch
                    {
                        Error("Syntaxen är inkorrekt eller så finns inte fältet");
                    }
                }
                /// <summary>
                /// Runs the row for one instance. currentRow is set first so any error names this
                /// row's line.
                /// </summary>
                public void Use(long multNo)
                {
                    currentRow = row;

                    switch (this.type)
                    {
                        case Type.MOVE_INTO:
                            // The value is computed from the source model before anything is
                            // written, and SetField writes to the new model, so the clearing below
                            // cannot change it.
                            ConversionManager.Instance.conversion.SetField(ConversionManager.Instance.conversion.GetCalculatedValue(targetValue, multNo), targetControl, multNo);

                            List<string> read = new List<string>();
                            ConversionManager.Instance.conversion.GetAllControlsFromString(targetValue, ref read);
                            // Remove the controls that were used when doing ConvertOnly.
                            if (Conversion.type == ConversionManager.Conversion.ConversionType.CONVERTONLY)
                            {
                                for (int ix = 0; ix < read.Count; ix++)
                                {
                                    // The target itself is skipped, so a row that moves a field
                                    // onto itself keeps the value; every other source control is
                                    // cleared in the new model for this instance.
                                    if (read[ix] != this.targetControl)
                                    {
                                        ConversionManager.Instance.conversion.SetField(null, read[ix], multNo);
                                    }
                                }
                            }
                            // A count of one means the expression named exactly one control,
                            // repeats included, so "P_AB_1_2+P_AB_1_2" does not reach the hook.
                            if (read.Count == 1)
                            {
                                // These controls are supposed to also handle moving information from one notedoubletval to another.
                                ConversionManager.Instance.HandleMoveInto(multNo, read[0], this.targetControl);
                            }
                            read.Clear();
                            break;
                        case Type.CLEAR:
                            ConversionManager.Instance.conversion.SetField(null, targetControl, multNo);
                            break;
                        // Used for clearing a field to contain a year one step up from sent in year.
                        case Type.ADDYEAR:
                            // Reads the field from the source model. Its text is expected to start
                            // with a four-digit year; that number is raised by one, the rest of
                            // the text is kept, and the result is written to the new model. The
                            // text D is first replaced with today's short date string, and empty
                            // text leaves the field untouched.
                            String control = ConversionManager.Instance.conversion.GetField(targetControl, multNo);
                            if (control != "")
                            {
                                if (control == "D")
                                {
                                    control = DateTime.Today.ToShortDateString();
                                }
                                int year = int.Parse(control.Substring(0, 4));
                                control = control.Remove(0, 4);
                                control = control.Insert(0, (year + 1).ToString());
                                ConversionManager.Instance.conversion.SetField(control, targetControl, multNo);
                            }
                            break;
                        // Used to set the current value as the default value.
                        case Type.SETASDEFAULT:
                            // Overwrites the field's objects in the new model, index by index,
                            // with those of the same field number in a freshly constructed form,
                            // so the field takes the values that a new form gives it.
                            string[] cs = targetControl.Split('_');
                            long fNo = ConversionManager.Instance.GetFormNo(cs[0] + "_" + cs[1]);
                            long pNo = fNo * 1000 + (long.Parse(cs[2]) - 1) * 5;
                            long fieldNo = long.Parse(cs[3]);
                            Field source = null;
                            Form f = ConversionManager.Instance.conversion.newFormModel.GetForm(fNo, multNo);
                            if (f != null)
                            {
                                Page p = f.GetPage(pNo);
                                if (p != null)
                                {
                                    source = p.GetField(fieldNo);
                                }
                            }
                            // Get an empty form which hasn't got any field values.
                            f = new Form(fNo, multNo, 1, 1, "", 0, 0);
                            for (int pageIx = 0; pageIx < f.PageList.Count; pageIx++)
                            {
                                Page tmpP = f.PageList[pageIx] as Page;
                                for (int fieldIx = 0; fieldIx < tmpP.FieldList.Count; fieldIx++)
                                {
                                    Field tmpF = tmpP.FieldList[fieldIx] as Field;
                                    if (source.FieldNo == tmpF.FieldNo)
                                    {
                                        for (int fieldObjectIx = 0; fieldObjectIx < tmpF.FieldObjects.Count; fieldObjectIx++)
                                        {
                                            Field.FieldObject fop = tmpF.FieldObjects[fieldObjectIx];
                                            Field.FieldObject fo = source.FieldObjects[fieldObjectIx];
                                            fo.Mode = fop.Mode;
                                            fo.ShowZero = fop.ShowZero;
                                            fo.Text = fop.Text;
                                            fo.Value = fop.Value;
                                            fo.IsEnabled = fop.IsEnabled;
                                            fo.IsReadOnly = fop.IsReadOnly;
                                            fo.IsUserChangedField = fop.IsUserChangedField;
                                            fo.DefaultText = fop.DefaultText;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
                /// <summary>
                /// Runs the row for every instance of its target form in the source model. Unlike
                /// IfCase.Use, a form with no instances runs nothing.
                /// </summary>
                public void Use()
                {
                    currentRow = row;

                    long multNo = ConversionManager.Instance.conversion.formModel.GetFirstMultNo(targetFormNo);
                    while (multNo != 0)
                    {
                        Use(multNo);
                        multNo = ConversionManager.Instance.conversion.formModel.GetNextMultNo(targetFormNo, multNo);
                    }
                }
            }
        }
    }
}
