/*
 * Turns a tax file's objects into one ordered list of nested lists for saving, and turns that list
 * back into objects when loading, upgrading files from older program versions to 2013.5.107 on the
 * way. GetSaveList appends the basic info, form model, app data, document settings, a copy of
 * every table, the SELVATO companies and the bilaga manager data, in that order. GetLoadList reads
 * the version from the first entry, adds template fields the file lacks, then runs a version
 * switch one step per loop pass until it reaches 2013.5.107, where the raw lists are rebuilt into
 * objects. The staticValues field holds the raw list while GetLoadList runs, so HandleMoveInto can
 * edit the saved calculation help rows before they are parsed. The remaining overrides pass model,
 * window and tab work to the WinSkattMain singleton.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using CoreMain;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CoreConversionManager;
using CommonWinSkattFunctions;
using System.Data;
using WinSkattMainClass;
using DocumentSettings;
using WinSkattInfo;
using CoreSharedResources.Dialogs;
using WinSkattSelvato;

namespace WinSkattConversionManager
{
    /// <summary>
    /// This class is called during the loading and saving of a .tax file.
    /// </summary>
    class WinSkattConversionManager : ConversionManager
    {
        #region Instance
        /// <summary>
        /// Static instance pointer. This will allow you to always access your singleton
        /// instance by calling WinSkattConversionManager.Instance
        /// </summary>
        public static new ConversionManager Instance
        {
            get
            {
                // The first read creates a WinSkattConversionManager and stores it in the base
                // class's shared instance field, so every later read of this getter returns that
                // same object.
                if (ConversionManager.instance == null)
                {
                    ConversionManager.instance = new WinSkattConversionManager();
                }

                return ConversionManager.instance;
            }
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// Holds the raw list passed to GetLoadList, set at the start of that call and set back to
        /// null before it returns. HandleMoveInto checks whether it is null to choose between
        /// editing the saved Berakningshjalp rows and editing the live calculation help data.
        /// </summary>
        List<object> staticValues;
        #endregion
        #region Main Functions
        /// <summary>
        /// constructor
        /// </summary>
        public WinSkattConversionManager()
        {
        }
        /// <summary>
        /// Sums every page instance of the named worksheet. The template form is built from each
        /// page's number, and SumAll is only called for the two worksheet types.
        /// </summary>
        public override void SumWorksheetByName(string worksheetName, FormModel formModel, bool openToApplication = true)
        {
            // The number looked up from the name is compared with each form's FormNo, so every
            // instance of that worksheet is summed, whatever its MultNo.
            long formNo = ApplicationInfo.FormInfo.GetWorksheetNo(worksheetName);

            for (int i = 0; i < formModel.Formlist.Count; i++)
            {
                // Entries are cast with as and used at once, so each Formlist entry is expected to
                // be a Form.
                Form form = formModel.Formlist[i] as Form;
                if (form.FormNo == formNo)
                {
                    for (int j = 0; j < form.PageList.Count; j++)
                    {
                        // A new template form is created for each page from that page's own PageNo
                        // and the owning form's MultNo, and the sum runs on this template, not on
                        // the Form object held in the model.
                        WinSkattForm summaForm = WinSkattMain.Instance.CreateTemplateForm((form.PageList[j] as Page).PageNo, form.MultNo);
                        // Only the two worksheet base types have SumAll; a template of any other
                        // type is created and then left without summing.
                        if (summaForm is WinSkattFormWorksheet)
                        {
                            (summaForm as WinSkattFormWorksheet).SumAll();
                        }
                        else if (summaForm is WinSkattGeneralFormWorksheet)
                        {
                            (summaForm as WinSkattGeneralFormWorksheet).SumAll();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An empty list is returned, so no worksheet sum order is supplied.
        /// </summary>
        public override List<long> GetSumOrder()
        {
            List<long> sumOrder = new List<long>();
            return sumOrder;
        }
        /// <summary>
        /// Every form number may be removed; no form is kept back.
        /// </summary>
        public override bool CanRemoveForm(long formNo)
        {
            return true;
        }
        /// <summary>
        /// The model getter, the setter, the main window and the tab rebuild all go through
        /// WinSkattMain.Instance, so the base class reads and replaces the same model the
        /// application uses.
        /// </summary>
        public override CoreFormModel.FormModel GetFormModel()
        {
            return WinSkattMain.Instance.FormModel;
        }
        public override void SetFormModel(CoreFormModel.FormModel formModel)
        {
            WinSkattMain.Instance.FormModel = formModel;
        }
        public override Window GetMainWindow()
        {
            return WinSkattMain.Instance.MainWindow;
        }
        public override void RecreateTabItemsToWorksheet()
        {
            WinSkattMain.Instance.RecreateTabItemsToWorksheet();
        }
        /// <summary>
        /// Same name-to-number lookup that SumWorksheetByName and HandleMoveInto rely on.
        /// </summary>
        public override long GetFormNo(string form)
        {
            return ApplicationInfo.FormInfo.GetWorksheetNo(form);
        }
        /// <summary>
        /// Lists that will be saved in the tax file, in the specified order.
        /// 
        /// basInfo
        /// formModel
        /// appData
        /// docSettings
        /// tableModel
        /// 
        /// SELVATO foretag
        ///      ~<~
        ///      list of saveobjects, one for each SELVATO foretag
        ///      ~>~
        ///      
        /// bilaga manager saveobjects
        /// </summary>
        /// <param name="showLoadingDialog">updates the progress of the loading dialog while the list is built</param>
        public override List<object> GetSaveList(bool showLoadingDialog = false)
        {
            // Entries are appended in a fixed order that GetLoadList reads back by position: 0
            // basic info, 1 form model, 2 app data, 3 document settings, 4 tables, then the
            // SELVATO entries and last the bilaga manager list.
            List<object> saveList = new List<object>();

            saveList.Add(WinSkattMain.Instance.BasInfo.GetAsSaveList() as List<object>);
            // With the flag set, the loading dialog moves forward one element after each top-level
            // entry; without it no dialog call is made.
            if (showLoadingDialog)
            {
                LoadingDlg.SetCurrentElement(1);
            }
            saveList.Add(WinSkattMain.Instance.FormModel.GetAsSaveList() as List<object>);
            if (showLoadingDialog)
            {
                LoadingDlg.SetCurrentElement(2);
            }
            // App data and document settings are added as returned, without the List<object> cast
            // used for the entries before them.
            saveList.Add(WinSkattMain.Instance.AppData.GetAsSaveList());
            if (showLoadingDialog)
            {
                LoadingDlg.SetCurrentElement(3);
            }
            saveList.Add((WinSkattMain.Instance.DocSettings as WinSkattDocSettings).GetAsSaveList());
            if (showLoadingDialog)
            {
                LoadingDlg.SetCurrentElement(4);
            }

            // The tables are not saved from the application's model itself; each one is copied
            // into the new tmComplete with the same table name, column names and column types, and
            // then its rows are copied value by value.
            TableModel tmComplete = new TableModel();

            List<object> tableModelList = new List<object>();

            for (int i = 0; i < WinSkattMain.Instance.TableModel.TableList.Count; i++)
            {
                DataTable dataTable = WinSkattMain.Instance.TableModel.TableList[i] as DataTable;

                List<string> columns = new List<string>();
                List<object> dataTypes = new List<object>();

                for (int k = 0; k < dataTable.Columns.Count; k++)
                {
                    DataColumn dataColumn = dataTable.Columns[k];
                    columns.Add(dataColumn.ColumnName);
                    dataTypes.Add(dataColumn.DataType);
                }
                DataTable newDataTable = tmComplete.CreateTable(dataTable.TableName, columns.ToArray(), dataTypes.ToArray());

                for (int j = 0; j < dataTable.Rows.Count; j++)
                {
                    DataRow row = newDataTable.NewRow();
                    // Values are copied by column position, which lines up because the new table
                    // was created with the source columns in the same order.
                    for (int n = 0; n < dataTable.Rows[j].ItemArray.Length; n++)
                    {
                        row[n] = dataTable.Rows[j].ItemArray[n];
                    }
                    newDataTable.Rows.Add(row);
                }
                // ToArray already copied both lists into the CreateTable call, so clearing them
                // here does not change the new table.
                columns.Clear();
                dataTypes.Clear();

                if (showLoadingDialog)
                {
                    // Progress for table i is reported as element 4 + i.
                    LoadingDlg.SetCurrentElement(4 + i);
                }
            }

            // All copied tables go into the save list as a single entry at position 4.
            saveList.Add(tmComplete.GetAsSaveList() as List<object>);

            for (int i = 0; i < tableModelList.Count; i++)
            {
                List<List<object>> bilaga = tableModelList[i] as List<List<object>>;
                saveList.Add("~<~");
                for (int j = 0; j < bilaga.Count; j++)
                {
                    List<object> foretagAsString = bilaga[j];
                    for (int k = 0; k < foretagAsString.Count; k++)
                    {
                        saveList.Add(foretagAsString[k]);
                    }
                }
                saveList.Add("~>~");
            }
            tableModelList.Clear();

            List<object> foretagList = new List<object>();
            // The SELVATO companies are always written between "~<~" and "~>~" markers; when there
            // are none, an empty list stands between the markers.
            if (WinSkattMain.Instance.ForetagListSELVATO.Count == 0)
            {
                saveList.Add("~<~");
                saveList.Add(foretagList);
                saveList.Add("~>~");
            }
            else
            {
                // When companies exist, the markers sit inside foretagList and that whole list is
                // one save-list entry; when there are none, the markers and the empty list are
                // three separate entries.
                foretagList.Add("~<~");
                for (int i = 0; i < WinSkattMain.Instance.ForetagListSELVATO.Count; i++)
                {
                    // Each company adds its own save list, in the order it has in
                    // ForetagListSELVATO.
                    foretagList.Add(WinSkattMain.Instance.ForetagListSELVATO[i].GetAsSaveList());
                }
                foretagList.Add("~>~");

                saveList.Add(foretagList);
            }

            //special save for bilaga manager
            saveList.Add(P_BILAGEHANTERARE.GetAsSaveList());
            
            return saveList;
        }
        /// <summary>
        /// sets all the variables needed from the tax file, and converts the loaded objects step by step
        /// from the given program version to the current one
        /// 
        /// values{
        ///     bas
        ///     formModel
        ///     appdata
        ///     docsettings
        ///     tablemodel
        ///     SELVATO foretag (optional)
        ///     deklaration objects (optional)
        ///}
        /// </summary>
        /// <param name="values">loaded objects</param>
        /// <param name="openToApplication"></param>
        public override List<object> GetLoadList(List<object> values, bool openToApplication = true)
        {
            // Kept so that HandleMoveInto, if it is called before this method returns, can edit
            // the raw table lists in values[4] before the final step parses them.
            staticValues = values;
            
            // The saved version is the first item of the basic info list at position 0.
            string prevProgramVersion = (((values[0] as List<object>)[0]) as string);

            // A version stored as "X=2013.4.101" keeps only the text after the '=', here
            // "2013.4.101".
            if (prevProgramVersion.Contains("="))
            {
                prevProgramVersion = prevProgramVersion.Split('=')[1];
            }

            // Versions are compared as whole numbers with the dots removed: "2013.4.101" becomes
            // 20134101 and the current "2013.5.107" becomes 20135107, so that file is converted,
            // while a larger number takes the error branch below.
            long prevProgramVersionLong = long.Parse(prevProgramVersion.Replace(".", ""));
            long currentProgramVersionLong = long.Parse("2013.5.107".Replace(".", ""));

            // Files saved by this version or an earlier one are loaded; any other file is refused
            // in the else branch.
            if (prevProgramVersionLong <= currentProgramVersionLong)
            {
                int i = 0;
                // The number of progress steps comes from the version's index. When it is 1, the
                // dialog shows only the opening title and no conversion text; otherwise it shows
                // the open-and-convert title and a message naming the source and target versions.
                int images = 17 - WinSkattConstants.Constants.Versions.GetVersionIndex(prevProgramVersion);
                string title = (images == 1) ? "Öppnar fil..." : "Öppnar/Konverterar fil...";

                // Dialog calls happen only when the file is opened into the application.
                if (openToApplication)
                {
                    if (LoadingDlg.IsOpen())
                    {
                        // An open dialog is reset to the new step count, first element and title
                        // instead of being opened again.
                        LoadingDlg.SetNumberOfElements(images);
                        LoadingDlg.SetCurrentElement(0);
                        LoadingDlg.SetTitle(title);
                    }
                    else
                    {
                        LoadingDlg.Open(images, false, title);
                    }

                    // The conversion message is shown only when more than one step will run.
                    if (images != 1)
                    {
                        LoadingDlg.SetText("Konverterar från version " + prevProgramVersion + " till 2013.5.107.");
                    }
                }

                // Before any version step, each loaded form is compared with a newly built form
                // that has the same numbers, and pages and fields that the new form has but the
                // file lacks are added, so the later steps can look fields up by number.
                FormModel loadedFormModel = new FormModel();
                loadedFormModel.FromSaveList(values[1] as List<object>);

                for (int i2 = 0; i2 < loadedFormModel.Formlist.Count; i2++)
                {
                    Form loadedForm = loadedFormModel.Formlist[i2] as Form;
                    Form emptyForm = new Form(loadedForm.FormNo, loadedForm.MultNo, loadedForm.EnclNoInternal, loadedForm.EnclNoExternal, loadedForm.Link, loadedForm.SerieNo, loadedForm.Type);

                    for (int j = 0; j < emptyForm.PageList.Count; j++)
                    {
                        Page emptyPage = emptyForm.PageList[j] as Page;
                        // Pages are matched by list position, not by PageNo. When the file has
                        // fewer pages than the template, an empty Page with the template's PageNo
                        // and Type is appended so that index j exists.
                        if (loadedForm.PageList.Count - 1 < j)
                        {
                            Page newPage = new Page();
                            newPage.PageNo = emptyPage.PageNo;
                            newPage.Type = emptyPage.Type;
                            loadedForm.PageList.Add(newPage);
                        }
                        // From here loadedPage is either the saved page or the empty one just
                        // appended.
                        Page loadedPage = loadedForm.PageList[j] as Page;

                        bool dirty = false;

                        // Fields are matched by FieldNo, and each template field without a match
                        // is added as the template's own Field object. Example: template fields
                        // 10, 20, 30 and loaded fields 10, 30 give 10, 30, 20 after the add, and
                        // the sort below turns this into 10, 20, 30.
                        for (int k = 0; k < emptyPage.FieldList.Count; k++)
                        {
                            Field emptyPageField = emptyPage.FieldList[k] as Field;
                            bool added = false;
                            for (int l = 0; l < loadedPage.FieldList.Count; l++)
                            {
                                Field loadedPageField = loadedPage.FieldList[l] as Field;
                                if (loadedPageField.FieldNo == emptyPageField.FieldNo)
                                {
                                    added = true;
                                    break;
                                }
                            }

                            if (!added)
                            {
                                loadedPage.FieldList.Add(emptyPageField);
                                dirty = true;
                            }
                        }

                        // Sorting happens only when something was added, so pages that were
                        // already complete keep their stored order.
                        if (dirty)
                        {
                            loadedPage.FieldList.Sort(new FieldNoListSorter());
                        }
                    }

                    // Only the template's page list is cleared; the fields added to the loaded
                    // pages are still referenced from there.
                    emptyForm.PageList.Clear();
                    emptyForm = null;
                }

                // The patched model replaces the raw list in values[1]. When the file is opened
                // into the application it also becomes the live model, so the version steps and
                // the application work on the same object.
                values[1] = loadedFormModel;

                if (openToApplication)
                {
                    WinSkattMain.Instance.FormModel = loadedFormModel;
                }

                // This is read before the loop changes prevProgramVersion, so the last step can
                // tell a file that needed no upgrade from one that was upgraded.
                bool isCurrentVersion = prevProgramVersion == "2013.5.107";
                bool finished = false;
                // Each pass runs the step for the current version and moves prevProgramVersion to
                // the next one; most steps only move it on. Only the 2013.5.107 case sets
                // finished. Example: a 2013.5.105 file runs three passes, through 2013.5.105,
                // 2013.5.106 and 2013.5.107.
                do
                {
                    if (openToApplication)
                    {
                        // i counts the passes and sets the dialog's current element.
                        LoadingDlg.SetCurrentElement(i++);
                    }

                    switch (prevProgramVersion)
                    {
                        #region 2013.1.101
                        case "2013.1.101":
                            prevProgramVersion = "2013.2.101";
                            break;
                        #endregion
                        #region 2013.2.101
                        case "2013.2.101":
                            prevProgramVersion = "2013.2.102";
                            break;
                        #endregion
                        #region 2013.2.102
                        case "2013.2.102":
                            prevProgramVersion = "2013.3.101";
                            break;
                        #endregion
                        #region 2013.3.101
                        case "2013.3.101":
                            prevProgramVersion = "2013.3.102";
                            break;
                        #endregion
                        #region 2013.3.102
                        case "2013.3.102":
                            prevProgramVersion = "2013.3.103";
                            break;
                        #endregion
                        #region 2013.3.103
                        case "2013.3.103":
                            prevProgramVersion = "2013.3.104";
                            break;
                        #endregion
                        #region 2013.3.104
                        case "2013.3.104":
                            // Forms 1, 370, 375, 900, 905, 910, 915, 920 and 925 are deleted, but
                            // only their MultNo 1 instance; other instances stay. After each
                            // deletion j is stepped back, so the form that now sits at that index
                            // is checked next and not skipped.
                            for (int j = 0; j < loadedFormModel.Formlist.Count; j++)
                            {
                                Form loadedForm = loadedFormModel.Formlist[j] as Form;
                                if (loadedForm.MultNo != 1) continue;
                                switch (loadedForm.FormNo)
                                {
                                    case 1:
                                        loadedFormModel.DeleteForm(1, 1); j--;
                                        break;
                                    case 370:
                                        loadedFormModel.DeleteForm(370, 1); j--;
                                        break;
                                    case 375:
                                        loadedFormModel.DeleteForm(375, 1); j--;
                                        break;
                                    case 900:
                                        loadedFormModel.DeleteForm(900, 1); j--;
                                        break;
                                    case 905:
                                        loadedFormModel.DeleteForm(905, 1); j--;
                                        break;
                                    case 910:
                                        loadedFormModel.DeleteForm(910, 1); j--;
                                        break;
                                    case 915:
                                        loadedFormModel.DeleteForm(915, 1); j--;
                                        break;
                                    case 920:
                                        loadedFormModel.DeleteForm(920, 1); j--;
                                        break;
                                    case 925:
                                        loadedFormModel.DeleteForm(925, 1); j--;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // The live model is updated with the deletions before the base
                            // conversion runs.
                            if (openToApplication)
                                WinSkattMain.Instance.FormModel = loadedFormModel;

                            // The other 2013.3.104 to 2013.4.101 changes are applied by the base
                            // class under this range name. loadedFormModel is passed by ref, so
                            // the step can hand back a different model object.
                            base.HandleConversion("2013.3.104 - 2013.4.101", openToApplication, ref loadedFormModel);
                            prevProgramVersion = "2013.4.101";
                            break;
                        #endregion
                        #region 2013.4.101
                        case "2013.4.101":
                            // Element 5 holds the saved SELVATO companies and is optional. Index 21
                            // of each company list holds its stored objects; each
                            // SelvatoUtdelningsBerakning object gets a new double-typed value
                            // appended by name so that later loading finds it.
                            if (values.Count > 5)
                            {
                                List<object> moveValuesList = values[5] as List<object>;
                                for (int j = 0; j < moveValuesList.Count; j++)
                                {
                                    List<object> moveList = moveValuesList[j] as List<object>;
                                    List<object> moveObjects = moveList[21] as List<object>;
                                    for (int k = 0; k < moveObjects.Count; k++)
                                    {
                                        List<object> moveObject = (List<object>)moveObjects[k];
                                        if (moveObject[0].ToString() == "SelvatoUtdelningsBerakning")
                                        {
                                            List<object> moveValues = (List<object>)moveObject[1];

                                            List<object> newValue = new List<object>();
                                            newValue.Add("TillkommAvgarForeBer");
                                            newValue.Add("System.Double");
                                            moveValues.Add(newValue);
                                        }
                                    }
                                }
                                // The company lists were edited in place, so this stores the same
                                // list object again.
                                values[5] = moveValuesList;
                            }
                            prevProgramVersion = "2013.4.102";
                            break;
                        #endregion
                        #region 2013.4.102
                        case "2013.4.102":
                            prevProgramVersion = "2013.4.103";
                            break;
                        #endregion
                        #region 2013.4.103
                        case "2013.4.103":
                            prevProgramVersion = "2013.5.101";
                            break;
                        #endregion
                        #region 2013.5.101
                        case "2013.5.101":
                            prevProgramVersion = "2013.5.102";
                            break;
                        #endregion
                        #region 2013.5.102
                        case "2013.5.102":
                            // The first instance of form 125, if there is one, gets new default
                            // texts in four fields on its first page, and each field is changed
                            // only if it exists.
                            long internalEncludingK3FormNo = loadedFormModel.GetFirstMultNo(125);
                            Form encludingK3Form = loadedFormModel.GetForm(125, internalEncludingK3FormNo);

                            if (encludingK3Form != null)
                            {
                                string text = "Deklarationen är gjord utifrån de uppgifter som du har lämnat till oss. Deklarationsuppgifterna kan vara felaktiga/feltolkade eller missade och vi ber dig därför att gå igenom deklarationen och kontrollera att uppgifterna stämmer innan du skriver under den. " +
"Om deklarationen innehåller fel/brister eller oklarheter ber vi att du omgående kontaktar oss. Felaktig eller ofullständig deklaration kan ge skattetillägg med upp till 40 % av den skatt som belöper på felet. " +
"Vi vill uppmärksamma dig på att du är ansvarig för innehållet i deklarationen.";

                                // Only the first page is looked at; the four field numbers are
                                // expected there.
                                Page encludingK3Page = encludingK3Form.GetPage(encludingK3Form.GetFirstPageNo());
                                Field field1 = encludingK3Page.GetField(125000040);
                                if (field1 != null)
                                {
                                    field1.GetCurrent().DefaultText = text;
                                }

                                Field field2 = encludingK3Page.GetField(125000050);
                                if (field2 != null)
                                {
                                    field2.GetCurrent().DefaultText = "Originalblanketten skrivs under och återsänds eller lämnas till oss snarast.";
                                }

                                Field field3 = encludingK3Page.GetField(125000060);
                                if (field3 != null)
                                {
                                    field3.GetCurrent().DefaultText = "När vi har mottagit den undertecknade originalblanketten ansvarar vi för att deklarationen lämnas i tid till Skatteverket.";
                                }

                                Field field4 = encludingK3Page.GetField(125000070);
                                if (field4 != null)
                                {
                                    field4.GetCurrent().DefaultText = "Kopian behåller du. Tveka inte att kontakta oss om du har frågor kring deklarationen eller om något är oklart.";
                                }
                            }

                            // The same pass runs for forms 188, 187, 196 and 197. Every instance
                            // is visited, and two fields on each instance's first page are marked
                            // as changed by the user.
                            long moveFormNo = 188;
                            long internalMoveFormNo = loadedFormModel.GetFirstMultNo(moveFormNo);

                            // GetFirstMultNo and GetNextMultNo return 0 when no instance is left,
                            // which ends the walk; a form with no instances is skipped at once.
                            while (internalMoveFormNo != 0)
                            {
                                Form moveForm = loadedFormModel.GetForm(moveFormNo, internalMoveFormNo);
                                Page movePage = moveForm.GetPage(moveForm.GetFirstPageNo());

                                Field field188000012 = movePage.GetField(188000012);
                                field188000012.GetCurrent().IsUserChangedField = true;

                                Field field188000013 = movePage.GetField(188000013);
                                field188000013.GetCurrent().IsUserChangedField = true;

                                // The next instance is found from the current MultNo, so the walk
                                // goes through the instances in the model's order.
                                internalMoveFormNo = loadedFormModel.GetNextMultNo(moveFormNo, internalMoveFormNo);
                            }

                            moveFormNo = 187;
                            internalMoveFormNo = loadedFormModel.GetFirstMultNo(moveFormNo);

                            while (internalMoveFormNo != 0)
                            {
                                Form moveForm = loadedFormModel.GetForm(moveFormNo, internalMoveFormNo);
                                Page movePage = moveForm.GetPage(moveForm.GetFirstPageNo());

                                Field field187000012 = movePage.GetField(187000012);
                                field187000012.GetCurrent().IsUserChangedField = true;

                                Field field187000013 = movePage.GetField(187000013);
                                field187000013.GetCurrent().IsUserChangedField = true;

                                internalMoveFormNo = loadedFormModel.GetNextMultNo(moveFormNo, internalMoveFormNo);
                            }

                            moveFormNo = 196;
                            internalMoveFormNo = loadedFormModel.GetFirstMultNo(moveFormNo);

                            while (internalMoveFormNo != 0)
                            {
                                Form moveForm = loadedFormModel.GetForm(moveFormNo, internalMoveFormNo);
                                Page movePage = moveForm.GetPage(moveForm.GetFirstPageNo());

                                Field field196000008 = movePage.GetField(196000008);
                                field196000008.GetCurrent().IsUserChangedField = true;

                                Field field196000009 = movePage.GetField(196000009);
                                field196000009.GetCurrent().IsUserChangedField = true;

                                internalMoveFormNo = loadedFormModel.GetNextMultNo(moveFormNo, internalMoveFormNo);
                            }

                            moveFormNo = 197;
                            internalMoveFormNo = loadedFormModel.GetFirstMultNo(moveFormNo);

                            while (internalMoveFormNo != 0)
                            {
                                Form moveForm = loadedFormModel.GetForm(moveFormNo, internalMoveFormNo);
                                Page movePage = moveForm.GetPage(moveForm.GetFirstPageNo());

                                Field field197000008 = movePage.GetField(197000008);
                                field197000008.GetCurrent().IsUserChangedField = true;

                                Field field197000009 = movePage.GetField(197000009);
                                field197000009.GetCurrent().IsUserChangedField = true;

                                internalMoveFormNo = loadedFormModel.GetNextMultNo(moveFormNo, internalMoveFormNo);
                            }

                            prevProgramVersion = "2013.5.103";
                            break;
                        #endregion
                        #region 2013.5.103
                        case "2013.5.103":
                            prevProgramVersion = "2013.5.104";
                            break;
                        #endregion
                        #region 2013.5.104
                        case "2013.5.104":
                            // The same kind of edit as in the 2013.4.101 step, this time adding a
                            // double-typed "UtdelningForeKop" entry to each
                            // SelvatoUtdelningsBerakning value list.
                            if (values.Count > 5)
                            {
                                List<object> moveValuesList = values[5] as List<object>;
                                for (int j = 0; j < moveValuesList.Count; j++)
                                {
                                    List<object> moveList = moveValuesList[j] as List<object>;
                                    List<object> moveObjects = moveList[21] as List<object>;
                                    for (int k = 0; k < moveObjects.Count; k++)
                                    {
                                        List<object> moveObject = (List<object>)moveObjects[k];
                                        if (moveObject[0].ToString() == "SelvatoUtdelningsBerakning")
                                        {
                                            List<object> moveValues = (List<object>)moveObject[1];

                                            List<object> newValue = new List<object>();
                                            newValue.Add("UtdelningForeKop");
                                            newValue.Add("System.Double");
                                            moveValues.Add(newValue);
                                        }
                                    }
                                }
                                values[5] = moveValuesList;
                            }

                            // For forms 931 and 933 field 15 on the page at index 5 is checked,
                            // and for forms 935, 937, 939 and 941 field 2 on the page at index 1.
                            // A stored value of exactly 1 becomes 1.25, and any other value, such
                            // as 1.5, stays as it is.
                            Form loadedK8Form = null;

                            for (int j = 0; j < loadedFormModel.Formlist.Count; j++)
                            {
                                loadedK8Form = loadedFormModel.Formlist[j] as Form;
                                switch (loadedK8Form.FormNo)
                                {
                                    case 931:
                                    case 933:
                                        // Pages are taken by list position here, so the form must
                                        // have at least six pages.
                                        Page loadedMainNaringssatsPage = loadedK8Form.PageList[5] as Page;
                                        Field loadedMainNaringssatsField = loadedMainNaringssatsPage.GetField(15);
                                        if (loadedMainNaringssatsField.GetCurrent().Value == 1)
                                        {
                                            loadedMainNaringssatsField.GetCurrent().Value = 1.25;
                                        }
                                        break;
                                    case 935:
                                    case 937:
                                    case 939:
                                    case 941:
                                        // The paired forms use the page at index 1, their second
                                        // page.
                                        Page loadedPairNaringssatsPage = loadedK8Form.PageList[1] as Page;
                                        Field loadedPairNaringssatsField = loadedPairNaringssatsPage.GetField(2);
                                        if (loadedPairNaringssatsField.GetCurrent().Value == 1)
                                        {
                                            loadedPairNaringssatsField.GetCurrent().Value = 1.25;
                                        }
                                        break;
                                    default:
                                        // No code follows the switch inside the loop, so continue
                                        // and break both go on to the next form.
                                        continue;
                                }
                            }

                            prevProgramVersion = "2013.5.105";
                            break;
                        #endregion
                        #region 2013.5.105
                        case "2013.5.105":
                            prevProgramVersion = "2013.5.106";
                            break;
                        #endregion
                        #region 2013.5.106
                        case "2013.5.106":
                            prevProgramVersion = "2013.5.107";
                            break;
                        #endregion
                        #region 2013.5.107
                        case "2013.5.107":
                            if (openToApplication)
                            {
                                // The dialog moves to its last element, images, before the objects
                                // are rebuilt.
                                LoadingDlg.SetCurrentElement(images);
                            }
                            // Old fields are removed only from upgraded files: any field whose
                            // FieldNo the current template of that form lacks is taken out.
                            if (!isCurrentVersion)
                            {
                                //remove old fields
                                for (int j = 0; j < loadedFormModel.Formlist.Count; j++)
                                {
                                    Form loadedForm = loadedFormModel.Formlist[j] as Form;
                                    // A template with the same form numbers is built again, since
                                    // the version steps may have changed which forms are in the
                                    // model.
                                    Form emptyForm = new Form(loadedForm.FormNo, loadedForm.MultNo, loadedForm.EnclNoInternal, loadedForm.EnclNoExternal, loadedForm.Link, loadedForm.SerieNo, loadedForm.Type);

                                    for (int k = 0; k < emptyForm.PageList.Count; k++)
                                    {
                                        Page emptyPage = emptyForm.PageList[k] as Page;
                                        Page loadedPage = loadedForm.PageList[k] as Page;

                                        // Loaded pages are paired with template pages by position,
                                        // and each loaded field is looked up by FieldNo in the
                                        // template page.
                                        for (int l = 0; l < loadedPage.FieldList.Count; l++)
                                        {
                                            Field loadedPageField = loadedPage.FieldList[l] as Field;
                                            bool added = false;
                                            for (int m = 0; m < emptyPage.FieldList.Count; m++)
                                            {
                                                Field emptyPageField = emptyPage.FieldList[m] as Field;
                                                if (loadedPageField.FieldNo == emptyPageField.FieldNo)
                                                {
                                                    added = true;
                                                    break;
                                                }
                                            }

                                            // After one removal, k-- followed by break makes the
                                            // outer loop scan the same page again from its first
                                            // field, so a page with three old fields is scanned
                                            // four times until none is left.
                                            if (!added)
                                            {
                                                loadedPage.FieldList.Remove(loadedPageField);
                                                k--;
                                                break;
                                            }
                                        }
                                    }

                                    emptyForm.PageList.Clear();
                                    emptyForm = null;
                                }
                            }

                            // From here the raw lists in values are swapped for objects, so the
                            // caller gets BasInfo at 0, the form model at 1, app data at 2,
                            // document settings at 3 and the TableModel at 4.
                            if (openToApplication)
                            {
                                WinSkattMain.Instance.FormModel = loadedFormModel;
                            }
                            values[1] = loadedFormModel;

                            // Each object is built empty and then filled from its saved list with
                            // FromSaveList.
                            WinSkattAppData loadedAppData = new WinSkattAppData();
                            loadedAppData.FromSaveList(values[2] as List<object>);
                            values[2] = loadedAppData;

                            BasInfo loadedBasInfo = new BasInfo();
                            loadedBasInfo.FromSaveList(values[0] as List<object>);
                            // The rebuilt basic info carries the current version, not the one read
                            // from the file.
                            loadedBasInfo.ProgramVersion = "2013.5.107";
                            values[0] = loadedBasInfo;

                            WinSkattDocSettings loadDocSettings = new WinSkattDocSettings();
                            loadDocSettings.FromSaveList(values[3] as List<object>);
                            values[3] = loadDocSettings;

                            // values[4] is parsed only at this point, so it already contains any
                            // Berakningshjalp rows that HandleMoveInto rewrote in place during the
                            // earlier steps.
                            TableModel loadedTableModel = new TableModel();
                            List<object> tableModelList = values[4] as List<object>;
                            TableModel emptyTableModel = new TableModel();
                            emptyTableModel.FromSaveList(tableModelList);

                            for (int j = 0; j < loadedTableModel.TableList.Count; j++)
                            {
                                emptyTableModel.TableList.Add(loadedTableModel.TableList[j]);
                            }
                            loadedTableModel.TableList.Clear();

                            if (openToApplication)
                            {
                                // When the file is opened into the application, the rebuilt tables
                                // are handed to the application before values[4] is replaced.
                                WinSkattMain.Instance.InitApplicationTables(emptyTableModel);
                            }

                            values[4] = emptyTableModel;

                            // s2 counts the elements kept, and anything past the optional SELVATO and
                            // deklaration entries is removed. For example, with 8 loaded entries
                            // and both optional ones present, s2 is 7 and one trailing entry is
                            // dropped.
                            int s2 = 5;
                            //special load for SELVATO foetag
                            if (values.Count > 5)
                            {
                                // Each saved company list becomes a ForetagSELVATO through
                                // FromSaveList, in the saved order.
                                List<ForetagSELVATO> foetagList = new List<ForetagSELVATO>();
                                List<object> savedSelvatoForetags = values[5] as List<object>;
                                for (int j = 0; j < savedSelvatoForetags.Count; j++)
                                {
                                    ForetagSELVATO newSelvatoForetag = new ForetagSELVATO();
                                    newSelvatoForetag.FromSaveList(savedSelvatoForetags[j] as List<object>);
                                    foetagList.Add(newSelvatoForetag);
                                }
                                values[5] = foetagList;
                                s2 = 6;
                            }

                            //special load for deklaration manager
                            if (values.Count > 6)
                            {
                                // Position 6 holds the bilaga manager's deklaration objects, and
                                // each one is rebuilt through FromSaveList.
                                List<P_BILAGEHANTERARE.DeklarationObjects> deklarationObjectList = new List<P_BILAGEHANTERARE.DeklarationObjects>();

                                List<object> savedDeklarationObjectsList = values[6] as List<object>;
                                for (int j = 0; j < savedDeklarationObjectsList.Count; j++)
                                {
                                    P_BILAGEHANTERARE.DeklarationObjects newDeklarationObjects = new P_BILAGEHANTERARE.DeklarationObjects();
                                    newDeklarationObjects.FromSaveList(savedDeklarationObjectsList[j] as List<object>);
                                    deklarationObjectList.Add(newDeklarationObjects);
                                }
                                values[6] = deklarationObjectList;
                                s2 = 7;
                            }

                            values.RemoveRange(s2, values.Count - s2);
                            finished = true;
                            break;
                        #endregion
                        default:
                            break;
                    }
                } while (!finished);

                // The dialog is force-closed only when it was used, that is when the file was
                // opened into the application.
                if (openToApplication)
                {
                    LoadingDlg.ForceClose();
                }
            }
            else
            {
                // A file with a larger version number is not loaded: the user sees an error dialog
                // and the method returns null.
                QuickMessage.Show("Filen du försöker öppna är sparad i en nyare version av programmet " + prevProgramVersion + ". Nuvarande programversion är 2013.5.107.", "Fel version", QuickMessage.Type.OK, QuickMessage.Image.Error);
                values = null;
            }

            // Cleared on both paths, so after loading HandleMoveInto works on the live calculation
            // help data.
            staticValues = null;
            return values;
        }
        #endregion
        #region Conversions
        /// <summary>
        /// Moves calculation help rows from one field to another. controlNoFrom is split on '_':
        /// parts 0 and 1 joined form the worksheet name, part 2 is a page number that starts at 1,
        /// and part 3 is the field number; from controlNoTo only part 3 is used.
        /// </summary>
        public override void HandleMoveInto(long multNo, string controlNoFrom, string controlNoTo)
        {
            string[] controlParts = controlNoFrom.Split('_');

            // The worksheet name is rebuilt with its underscore so that GetFormNo gets the same
            // kind of name the other lookups use.
            long formNo = ConversionManager.Instance.GetFormNo(controlParts[0] + "_" + controlParts[1]);

            // The form comes from the application's model when openToApplication is set, and from
            // the conversion's own form model otherwise.
            Form form = null;
            if (openToApplication)
            {
                form = WinSkattMain.Instance.FormModel.GetForm(formNo, multNo);
            }
            else
            {
                form = ConversionManager.Instance.conversion.formModel.GetForm(formNo, multNo);
            }

            long fieldNoFrom = long.Parse(controlNoFrom.Split('_')[3]);
            long fieldNoTo = long.Parse(controlNoTo.Split('_')[3]);
            // The calculation help page number is formNo * 1000 plus 5 for each page after the
            // first. Example: form 188 with page part "3" gives 188000 + (3 - 1) * 5 = 188010.
            long bhPageNo = formNo * 1000 + (long.Parse(controlParts[2]) - 1) * 5;

            // While GetLoadList runs, the move is made on the saved table lists, not the live
            // data: the first table list whose name is "Berakningshjalp" is turned into a
            // DataTable, moved and written back.
            if (staticValues != null)
            {
                List<object> traceTables = staticValues[4] as List<object>;
                for (int i = 0; i < traceTables.Count; i++)
                {
                    List<object> table = traceTables[i] as List<object>;
                    if (table[0].ToString() == "Berakningshjalp")
                    {
                        DataTable dataTable = new DataTable();
                        dataTable.RemotingFormat = SerializationFormat.Binary;

                        // There are twelve string columns, in the order the saved rows store their
                        // values.
                        String[] columns = new String[] { "Typ", "FormNo", "MultNo", "PageNo", "FieldNo", "Rubrik", "Specifikation", "Belopp", "Summa", "Anteckningar", "Formel", "RadioButtonStatus" };
                        Object[] types = new Object[] { typeof(string), typeof(string), typeof(string),
                                                                typeof(string), typeof(string), typeof(string),
                                                                typeof(string), typeof(string), typeof(string),
                                                                typeof(string), typeof(string), typeof(string) };
                        for (int j = 0; j < columns.Length; j++)
                        {
                            dataTable.Columns.Add(columns[j], types[j] as Type);
                        }
                        dataTable.AcceptChanges();

                        // Position 2 of a saved table list holds its rows, each a list of values
                        // that are stored into the columns by position as strings.
                        List<object> tableData = table[2] as List<object>;
                        for (int j = 0; j < tableData.Count; j++)
                        {
                            List<object> rowData = tableData[j] as List<object>;
                            DataRow newRow = dataTable.NewRow();

                            for (int k = 0; k < rowData.Count; k++)
                            {
                                newRow[k] = rowData[k] as string;
                            }
                            dataTable.Rows.Add(newRow);
                        }
                        dataTable.AcceptChanges();

                        // The DataTable takes the place of the calculation help object's own table
                        // so MoveBerakningshjalp edits it, and null is passed right after the move
                        // to end the override.
                        MainCore.BerakningshjalpObject.OverrideDataTable(dataTable);
                        MainCore.BerakningshjalpObject.MoveBerakningshjalp(form.FormNo, form.MultNo, bhPageNo, fieldNoFrom, fieldNoTo);
                        MainCore.BerakningshjalpObject.OverrideDataTable(null);

                        // The saved row list is cleared and refilled in place from the edited
                        // table. In GetLoadList staticValues and values are the same list, so the
                        // moved rows reach the table rebuild in the last version step.
                        tableData.Clear();
                        for (int j = 0; j < dataTable.Rows.Count; j++)
                        {
                            DataRow row = dataTable.Rows[j];
                            List<object> rowData = new List<object>();

                            for (int k = 0; k < row.ItemArray.Length; k++)
                            {
                                rowData.Add(row.ItemArray[k] as string);
                            }
                            tableData.Add(rowData);
                        }
                        dataTable.Rows.Clear();

                        // Only the first matching table is processed; if no table list has that
                        // name, nothing is moved.
                        return;
                    }
                }
            }
            else
            {
                // Outside GetLoadList the move goes straight to the live calculation help object.
                MainCore.BerakningshjalpObject.MoveBerakningshjalp(form.FormNo, form.MultNo, bhPageNo, fieldNoFrom, fieldNoTo);
            }
        }
        #endregion
    }
}
