using System;
using System.Data;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using System.Collections.Generic;
using CoreFormModel;
using CoreTableModel;
using CoreInfo;
using CoreFileSerializer;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreFormMode;
using CoreUtilities;
using System.Net;
using System.Timers;
using System.Threading;
using System.IO;
using System.Management;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Calendar;
using System.Text;
using CoreCommonTypes;
using CoreWarningManager;
using System.Windows.Automation;
using System.Windows.Shapes;
using CorePrintEngine;
using CoreEventManager;
using System.Windows.Automation.Peers;
using System.Text.RegularExpressions;
using ActiproSoftware.Windows.Controls.Navigation;
using System.Windows.Controls.Primitives;
using Path = System.Windows.Shapes.Path;
using ScreenTip = ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip;
using RibbonButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
namespace CoreMain
{
	public partial class MainCore
    {
		#region Enums
			/// <summary>
			/// Chooses how SetupTabItemsVisibility treats the top-level tabs. StartScreen collapses
			/// all of them. Normal shows each one unless it is START or GENERAL, or FormInfo
			/// reports it hidden. The last two names are aliases with the same values.
			/// </summary>
			public enum TabItemsSetup
			{
				StartScreen,
				Normal,
				START = StartScreen,
				OtherThanSruExchangeOrPrefill = Normal
			}
			/// <summary>
			/// A two-state flag stored in the public databaseconnection field; this class only
			/// stores it, through DatabaseConnection.
			/// </summary>
			public enum DatabaseConnectionEnum
			{
				NO,
				YES
			}
    		public enum WorksheetAppearanceEnum
		    {
		        /// <summary>
		        /// UpdateZoom and ScaleSliderFormValueChanged treat BREDD specially: half-scale,
		        /// fill-width view, rectangle1 hidden. CENTER, HÖGER and VÄNSTER only choose how
		        /// the page Viewboxes are aligned.
		        /// </summary>
		        BREDD,
                CENTER,
				VÄNSTER,
				HÖGER,				
	        	INVALID,
				// Named by the tax calculation window, which closes the left pane while it is
				// open and restores it on close; None means nothing to restore.
				None,
				Normal,
				LeftPane,
				WindowsMode,
				// the names of the main window's four layout buttons (registry values 0-3) and the
				// layout kept before one is saved
				Worksheet = BREDD,
				Worksheet2 = CENTER,
				Worksheet3 = VÄNSTER,
				Worksheet4 = HÖGER,
				Grid2 = CENTER
	    	}
		    /// <summary>
		    /// Result type of GetOS; each value is picked from the Environment.OSVersion platform
		    /// and version numbers.
		    /// </summary>
		    public enum OS 
		    {
		        Windows_95,
		        Windows_98_Second_Edition,
		        Windows_98,
		        Windows_Me,
		        Windows_NT_3_51,
		        Windows_NT_4_0,
		        Windows_2000,
		        Windows_XP,
		        Windows_Vista,
		        Windows_7,
		        Windows_8
		    }
			/// <summary>
			/// Field kinds that MainForm.GetFieldType gives for a control tag, in the order of
			/// MainForm.CtrlType; the type tags name the decimal and full-number text boxes.
			/// </summary>
			public const int NUMBER = 0, FLOTING = 1, FULLSUM = 2, TEXT = 3, DATE = 4, MARKED = 5,
				RADIOBUTTON = 6, REACHTEXTBOX = 7, EXPANDER = 8, COMBOBOX = 9, DATETIME_PICKER = 10;
			public const string TYPE_DECIMAL = "D", TYPE_DECIMAL_SPECIAL = "DS", TYPE_FULLNUMBER = "F";
			/// <summary>
			/// Compared, after a cast to int, with the result of FormInfo.GetSerie. This class
			/// checks only DIALOGFORM (4), to choose the tabbed dialog layout and number-only mult
			/// headers.
			/// </summary>
			private enum Serie
			{
				DIALOGS = 0,
				FORMS,
				GENERALFORMS,
				SPECIALFORMS,
				DIALOGFORM
			}
			/// <summary>
			/// Three pairs of options for ShowDialog: how to show the window, whether to wrap
			/// fixed-size content in a Viewbox, and whether the window can be resized. For a
			/// parameter, any value other than the 'Yes' of its own pair acts as 'No'. An aDlgType
			/// other than ShowDialog or Show builds the window but leaves it unshown.
			/// </summary>
			public enum DialogProperties
			{
				ShowDialog,
				Show,
				ViewBox_Yes,
				ViewBox_No,
				Resize_Yes,
				Resize_No,
				// the names WinSkattMain.ShowDialog passes: (ratioable, scalable, sizeable) and
				// (none, disableRatio, disableResize), one for each of the three parameters
				ratioable = ShowDialog,
				scalable = ViewBox_Yes,
				sizeable = Resize_Yes,
				none = ShowDialog,
				disableRatio = ViewBox_No,
				disableResize = Resize_No
			}
		#endregion

        #region Static Variables
            /// <summary>
            /// True only while FixTabItemFocusBugs moves focus through its temporary TextBox; code
            /// that reads it can recognise that focus change.
            /// </summary>
            public static bool Internal_FixingTabItemFocusBugs = false;
            private static SplashScreen splashScreen = null;
			/// <summary>
			/// Backing field of the singleton. On first read, Instance creates a plain MainCore
			/// unless a subclass object was assigned before.
			/// </summary>
			private static MainCore instance = null;
			/// <summary>
			/// The document state below is static, so every MainCore object, including a subclass
			/// assigned to Instance, shares one open document; the instance properties only wrap
			/// these fields.
			/// </summary>
			private static FormMode currentFormMode = new FormMode();
			private static FormModel _formModel = new FormModel();
			private static TableModel _tableModel = new TableModel();
			private static BasInfo _basInfo = new BasInfo();
			private static AppData _appData;
			private static DocSettings _docSettings;
            private static RibbonWindow mainWindow = null;
		    private static Window dialogWindow = null;
			/// <summary>
			/// Current position (form, page, field, mult), used by the Berakningshjalp helpers and
			/// by methods that take no such arguments. CreateGUIForm resets form, page and mult to
			/// 0 and stores the field number.
			/// </summary>
			private static long formNo;
			private static long pageNo;
			private static long fieldNo;
			private static long multNo;
			/// <summary>
			/// Empty means the document has no file yet; SendFile then builds a name through the
			/// registry instead.
			/// </summary>
			private static string fileName = "";
			/// <summary>
			/// Last non-empty value given to FileName; an empty assignment leaves it as it was.
			/// </summary>
			private static string lastValidfileName;
			private string applicationPath;
			private static bool isInFile = false;
			/// <summary>
			/// Dirty flag. Set it through IsDirty so the quick-access save button follows it;
			/// ResetModel writes the field directly and leaves the button unchanged.
			/// </summary>
			private static bool isDirty = false;
            /// <summary>
            /// Pairs of form number and internal enclosure number chosen for printing, kept by
            /// SetPrintForm.
            /// </summary>
            private List<KeyValuePair<long, long>> _formPrintList = new List<KeyValuePair<long, long>>();
			/// <summary>
			/// Quick-access save button whose IsEnabled mirrors IsDirty; while it is null, IsDirty
			/// only stores the flag.
			/// </summary>
			public static RibbonButton ButtonSaveQAT = null;
			/// <summary>
			/// Per-object appearance; UpdateZoom and the slider handlers branch on it, on BREDD in
			/// particular.
			/// </summary>
			public MainCore.WorksheetAppearanceEnum worksheetAppearance = WorksheetAppearanceEnum.CENTER;
			/// <summary>
			/// When true, UpdateZoom aligns the worksheet Viewbox to the left instead of the
			/// centre.
			/// </summary>
			private static bool isOtherWindowOpen = false;
			/// <summary>
			/// Whether the debug overlay is on. HandleDebugInfoObject reads it to decide between
			/// hiding controls behind labels and restoring them.
			/// </summary>
			public static bool showDebugInfo = false;
			/// <summary>
			/// Set by OnFormUnloaded when it turns the overlay off for a closing form, to record
			/// that the overlay was on.
			/// </summary>
			public static bool wantsToShowDebugInfo = false;
			/// <summary>
			/// Hint records looked up by GetHintText and passed to UpdateHintText after the overlay
			/// is turned off.
			/// </summary>
			public static List<HintText> hintTextList = new List<HintText>();
			/// <summary>
			/// Resource caches, filled on first use by the Get... methods below from the main
			/// window's resources; they stay for the life of the process.
			/// </summary>
			private static Style defaultTextBoxStyle = null;
			private static Style readOnlyTextBoxStyle = null;
			private static Style readOnlyTextOnlyTextBoxStyle = null;
            private static Style defaultDataGridTextBoxStyle = null;
			private static Style defaultMonthCalendarStyle = null;
            private static Brush defaultListItemMouseOverBrush = null;
            private static Brush defaultListItemSelectedBrush = null;
            private static ControlTemplate defaultButtonTemplate = null;
        #endregion

        #region Variables
			public List<KeyValuePair<long, long>> FormPrintList
			{
				get { return _formPrintList; }
				set { _formPrintList = value; }
			}
			/// <summary>
			/// Static result of the connectivity checks. CheckForInternetConnection, its probe
			/// thread and the timer all write it; InitWebBrowser and the version check read it.
			/// </summary>
			private static bool internetConnectionExists = false;
			/// <summary>
			/// Ends the busy-wait in CheckForInternetConnection; the probe thread sets it on a
			/// response and the timer sets it when it fires.
			/// </summary>
			private bool stopInternetConnectionLoop = false;
			/// <summary>
			/// Probe thread and its 4000 ms watchdog timer, both rebuilt by each
			/// CheckForInternetConnection call.
			/// </summary>
			private Thread threadCheckInternetConnection = null;
			private System.Timers.Timer timerCheckInternetConnection = null;
			private XpsPrintHelper printHelper = null;
			public DatabaseConnectionEnum databaseconnection;
			private bool isDotNetFrameWork45 = false;
		#endregion

        #region Properties
			/// <summary>
			/// Lazy singleton; creation is not locked. The setter lets a subclass object replace
			/// the default, so calls through Instance reach that object's overrides.
			/// </summary>
			public static MainCore Instance { get { if (instance == null) instance = new MainCore(); return instance; } set { instance = value; } }
			public FormMode CurrentFormMode { get { return currentFormMode; } set { currentFormMode = value; } }
			public FormModel FormModel { get { return _formModel; } set { _formModel = value; } }
			public TableModel TableModel { get { return _tableModel; } set { _tableModel = value; } }
			/// <summary>
			/// Setting BasInfo or AppData through the property also copies it to ApplicationRoot.
			/// Code that assigns the fields directly, as RecreateDocument does for BasInfo, does
			/// not.
			/// </summary>
			public BasInfo BasInfo { get { return _basInfo; } set { _basInfo = value; ApplicationRoot.BasInfo = value; } }
			public AppData AppData { get { return _appData; } set { _appData = value; ApplicationRoot.AppData = value; } }
			public DocSettings DocSettings { get { return _docSettings; } set { _docSettings = value; } }
			public long FormNo { get { return formNo; } set { formNo = value; } }
			public long PageNo { get { return pageNo; } set { pageNo = value; } }
			public long FieldNo { get { return fieldNo; } set { fieldNo = value; } }
			public long MultNo { get { return multNo; } set { multNo = value; } }
			public RibbonWindow MainWindow { get { return mainWindow; } set { mainWindow = value; } }
			public Window DialogWindow { get { return dialogWindow; } set { dialogWindow = value; } }
			/// <summary>
			/// Copies the name to ApplicationRoot and remembers every non-empty name in
			/// LastValidFileName. For example, setting "a.doc" and then "" leaves LastValidFileName
			/// at "a.doc".
			/// </summary>
			public string FileName { get { return fileName; } set { fileName = value; if (fileName != "") { lastValidfileName = fileName; } ApplicationRoot.FileName = value; } }
			public string LastValidFileName { get { return lastValidfileName; } set { lastValidfileName = value; } }
			public string ApplicationPath { get { return applicationPath; } set { applicationPath = value; ApplicationRoot.ApplicationPath = value; } }
			public static bool IsDirty { get { return isDirty; } set { isDirty = value; if (ButtonSaveQAT != null) ButtonSaveQAT.IsEnabled = isDirty; } }
			public static bool IsInFile { get { return isInFile; } set { isInFile = value; } }
			public bool IsOtherWindowOpen { get { return isOtherWindowOpen; } set { isOtherWindowOpen = value; } }
			public bool InternetConnectionExists { get { return internetConnectionExists; } set { internetConnectionExists = value; } }
			public SplashScreen SplashScreen { get { return splashScreen; } set { splashScreen = value; } }
			public XpsPrintHelper PrintHelper { get { return printHelper; } set { printHelper = value; } }
			public WorksheetAppearanceEnum WorksheetAppearance { get { return worksheetAppearance; } set { worksheetAppearance = value; } }
			public DatabaseConnectionEnum DatabaseConnection { get { return databaseconnection; } set { databaseconnection = value; } }
			public bool IsDotNetFrameWork45 { get { return isDotNetFrameWork45; } set { isDotNetFrameWork45 = value; } }
		#endregion

        /// <summary>
        /// Starts an empty document by replacing the form, table and basic-info models and clearing
        /// the file name and dirty flag. It writes the fields directly, so ApplicationRoot,
        /// LastValidFileName, AppData, DocSettings and the save button keep their old values.
        /// </summary>
        public static void ResetModel()
        {
            _formModel = new FormModel();
            _tableModel = new TableModel();
            _basInfo = new BasInfo();
            fileName = "";
            isDirty = false;
        }

        #region FileMenuSerializeProgressChanged
        /// <summary>
        /// Static entry point for the file serializer's progress reports. It forwards to Instance,
        /// so a subclass sees the calls only once it has been assigned to Instance.
        /// </summary>
        public static void Reflection_FileSerializerProgressChanged(double progress, string type)
        {
            Instance.FileSerializerProgressChanged(progress, type);
		}
        public virtual void FileSerializerProgressChanged(double progress, string type)
        {
            //Override i inherited classer
        }
        /// <summary>
        /// Call this before any method that looks up controls or resources by name, since they all
        /// go through this window.
        /// </summary>
        public void SetMainWindow(RibbonWindow aMainWindow)
        {
            mainWindow = aMainWindow;
        }
        /// <summary>
        /// Serializes the current document to a temporary file and passes it as the only attachment
        /// to MapiMail.Send. The file name comes from FileName when there is one; otherwise it
        /// comes from a name found through the registry and GetFileName.
        /// </summary>
        public void SendFile(string programName, string fileNameType, string fileNameExtension, string dataPath)
        {
            // GetSaveList is a hook; the base version returns null, which is passed to the
            // serializer unchanged.
            List<object> saveList = GetSaveList();
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

            // dataPath is the starting subkey; it is replaced by fileNameType only when a name
            // must be looked up.
            modifyRegistry.SubKey = dataPath;
            string temporaryFilePath = GetTemporaryFileDirectory();

            if (FileName == "")
            {
                modifyRegistry.SubKey = fileNameType;
                // The registry value is a file type handed to the GetFileName hook, which returns
                // an empty string in this class.
                string name = GetFileName(modifyRegistry.Read("filNamnTyp"));
                if (name == "")
                    temporaryFilePath += @"\Företag";
                else
                {
                    // Builds a regex character class of every character Windows forbids in file
                    // names. The characters are escaped so that ones such as \ and | stay literal
                    // inside the class. For example, "A/B:C" becomes "ABC".
                    string regularExpression = String.Format("[{0}]", Regex.Escape(new String(System.IO.Path.GetInvalidFileNameChars())));
                    Regex removeInvalidChars = new Regex(regularExpression, RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
                    name = removeInvalidChars.Replace(name, "");
                    temporaryFilePath += @"\" + name;
                }
            }
            else
            {
                // Keeps only the last path segment and strips the extension text: for
                // "C:\Docs\Plan.ext" with ".ext" the file becomes <temp>\Plan.ext. Replace removes
                // the text wherever it occurs in the name, not only at the end.
                string[] split = FileName.Split('\\');
                temporaryFilePath += @"\" + split[split.Length - 1].Replace(fileNameExtension, "");                
            }
            // The extension is appended in both branches, so the temporary file always ends with
            // fileNameExtension.
            temporaryFilePath += fileNameExtension;
            CoreFileSerializer.FileSerializer.Serialize(temporaryFilePath, saveList);

            List<string> attachment = new List<string>();
            attachment.Add(temporaryFilePath);
            MapiMail.Send(programName + " Dokument", "", null, attachment);
        }
        /// <summary>
        /// Per-process folder under the user's Documents folder: a fixed subfolder, then Temp, then
        /// "Temp" plus the process id, e.g. ...\Temp\Temp4242 for process 4242.
        /// SpecialFolderOption.Create applies only to the Documents folder itself.
        /// </summary>
        public String GetTemporaryFileDirectory()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create) + @"\Sollebex\" + @"" + "Temp" + @"\" + "Temp" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
        }
        /// <summary>
        /// Returns a ModifyRegistry pointed at settingsPath under HKEY_CURRENT_USER; nothing is
        /// read or written until it is used.
        /// </summary>
        public ModifyRegistry GetRegistry(string settingsPath)
        {
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modifyRegistry.SubKey = settingsPath;
            return modifyRegistry;
        }
        /// <summary>
        /// Hook for a registry location; this class has none and returns null.
        /// </summary>
        public virtual ModifyRegistry GetRegistryForSkickaKrashfil()
        {
            return null;
        }

        /// <summary>
        /// Reads only the table model from a saved file. In the raw deserialized list, slot 4 is
        /// itself a list that TableModel.FromSaveList turns back into a model. Returns null when
        /// the file can't be deserialized.
        /// </summary>
        public CoreTableModel.TableModel GetTableModelFromFile(string fileName, string progName)
        {
            List<object> saveList = new List<object>();
            saveList = CoreFileSerializer.FileSerializer.Deserialize(fileName, true, false);

            if (saveList != null)
            {

                CoreTableModel.TableModel tableModel = new CoreTableModel.TableModel();
                tableModel.FromSaveList(saveList[4] as List<object>);
                return tableModel;
            }
            return null;
        }
        /// <summary>
        /// Returns slot 2 of the raw deserialized list, the application data still in list form.
        /// Returns null when the file can't be read, and the as cast also gives null for a slot of
        /// another type.
        /// </summary>
        public List<object> GetAppDataListFromFile(string fileName, string progName)
        {
            List<object> saveList = new List<object>();
            saveList = CoreFileSerializer.FileSerializer.Deserialize(fileName, true, false);

            if (saveList != null)
            {
                return saveList[2] as List<object>;
            }
            return null;
        }

        /// <summary>
        /// Hook consulted by RecreateDocument after GetLoadList; returning false stops the load
        /// before any state is replaced.
        /// </summary>
        public virtual bool CanBeOpened(List<object> openList)
        {
            return true;
        }

        /// <summary>
        /// Loads a document from openList or, when that is null, from fileName. GetLoadList turns
        /// the raw list into five model objects in fixed slots: 0 BasInfo, 1 FormModel, 2 AppData,
        /// 3 DocSettings, 4 TableModel. In this class GetLoadList returns null, so the method
        /// returns false unless a subclass overrides it.
        /// </summary>
        public bool RecreateDocument(string fileName, List<object> openList, string progName, bool changeFileName = true)
        {
            if (fileName != "" && openList == null)
            {
                openList = FileSerializer.Deserialize(fileName, true, false);
            }
			if (openList == null) return false;
			if (openList != null)
			{
				// From here on the list is the converted one; a null result means the conversion
				// gave nothing usable.
				openList = GetLoadList(openList);
			    if (openList == null)
			        return false;

                if (!CanBeOpened(openList))
                    return false;

				// With changeFileName false the data is loaded, and the current file name and
				// LastValidFileName stay as they were.
				if(changeFileName)
					FileName = fileName;
				// The fields are set directly, so only AppData is copied to ApplicationRoot
				// (below) and ApplicationRoot.BasInfo keeps its old object. Each as cast gives
				// null for a slot of the wrong type.
				_basInfo = openList[0] as BasInfo;
				_formModel = openList[1] as FormModel;
				_appData = openList[2] as AppData;
				_docSettings = openList[3] as DocSettings;
				_tableModel = openList[4] as TableModel;
				ApplicationRoot.AppData = _appData;
				// The form mode follows the loaded data; _appData must be non-null here.
				CurrentFormMode.SetNewMode(_appData.FormMode);
				// The tab UI is rebuilt only after every model is in place, because
				// RecreateTabItemsToWorksheet walks FormModel.Formlist. A null FormModel returns
				// false after the other slots were already replaced.
				if (FormModel != null)
				{
					RecreateTabItemsToWorksheet();
					return true;
				}
			}
			return false;
        }
        #endregion

        #region Forms and dialogs
        /// <summary>
        /// Returns the form for (formNo, multNo), creating it first when FormModel lacks it. A new
        /// form gets the next internal enclosure number in its serie (last + 1, so 4 when the
        /// serie's last is 3), external number -1, an empty link and the model's type. The
        /// CreateTabItemToWorksheet hook is then called.
        /// </summary>
        public virtual Form CreateForm(long formNo, long multNo, bool createParents = true)
        {
            Form newForm = null;
            if (FormModel.GetForm(formNo, multNo) == null)
            {
                long serieNo = CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo);
                long enclNoInternal = FormModel.GetLastEnclNoInternal(serieNo) + 1;
                long enclNoExternal = -1;
                long formType = FormModel.Type;
                string link = "";
                newForm = CreateForm(formNo, multNo, enclNoInternal, enclNoExternal, link, serieNo, formType);
                CreateTabItemToWorksheet(formNo, multNo);
            }
            else
            {
                newForm = FormModel.GetForm(formNo, multNo);
            }
            return newForm;
        }
        /// <summary>
        /// Creates the form in FormModel and marks the document dirty (which enables the save
        /// button) and in-file. No tab is created here.
        /// </summary>
        public Form CreateForm(long aFormNo, long aMultNo, long aEnclNoI, long aEnclNoE, string aLink, long aSerieNo, long aType)
        {
            Form newForm = FormModel.CreateForm(aFormNo, aMultNo, aEnclNoI, aEnclNoE, aLink, aSerieNo, aType);
            IsDirty = true;
            IsInFile = true;
            return newForm;
        }
        /// <summary>
        /// Opens a form in the main window. It makes sure the form and its tabs exist, then selects
        /// the mult tab and the requested page inside it. Always returns 1, also when formNo is 0
        /// and nothing is done.
        /// </summary>
        public int ShowForm(long formNo, long pageNo, long fieldNo, long multNo)
        {
            // Mult number 0 stands for the first mult.
            if (multNo == 0)
                multNo = 1;

            if (formNo != 0)
            {
                Mouse.SetCursor(Cursors.Wait);
                Form form = CreateForm(formNo, multNo, true);
                // Page 0 means the form's first page.
                if (pageNo == 0 && form != null)
                    pageNo = form.GetFirstPageNo();

                CreateGUIForm(formNo, pageNo, fieldNo, multNo);

                // Mult tabs are matched by worksheet name plus the boxed long multNo in Tag. Pages
                // are matched by the page number in their Tag (formNo*1000 + 5 per page, see
                // CreateGUIPage).
                string tabCtrlID = CoreInfo.ApplicationInfo.FormInfo.GetTabCtrl_ID(formNo);
                TabControl tabCtrl = (TabControl)mainWindow.FindName(tabCtrlID);
                TabItem selectedTabItem = null;
                string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);

                foreach (TabItem multTabItem in tabCtrl.Items)
                {
                    if (multTabItem.Name == worksheetName && (long)multTabItem.Tag == multNo)
                    {
                        TabControl pageTabCtrl = multTabItem.Content as TabControl;
                        foreach (TabItem pageTabItem in pageTabCtrl.Items)
                        {
                            // The page is selected first and then its parent mult tab, which
                            // leaves both the page and the mult chosen.
                            if ((long)pageTabItem.Tag == pageNo)
                            {
                                selectedTabItem = pageTabItem;
                                selectedTabItem.IsSelected = true;
                                break;
                            }
                        }
                        selectedTabItem = multTabItem;
                        selectedTabItem.IsSelected = true;
                        break;
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Hooks run around each dialog from the public ShowDialog; DialogWindow is already set
        /// when InitializeDialog runs.
        /// </summary>
        public virtual void InitializeDialog(Window dialog, long formNo)
        {
        }
        /// <summary>
        /// For a modal dialog this runs after the window closes; with Show it runs right after the
        /// window opens.
        /// </summary>
        public virtual void DeinitializeDialog(Window dialog, long formNo)
        {
        }
        /// <summary>
        /// Builds and shows a dialog for formNo, starting at page formNo*1000, the form's first
        /// page. aDlgType picks modal or modeless; any other value builds the window without
        /// showing it. The alias names in DialogProperties map onto these same values.
        /// </summary>
        public void ShowDialog(long formNo, long multNo, double aWidth = 0, double aHeight = 0, DialogProperties aDlgType = DialogProperties.ShowDialog, DialogProperties aAddViewBox = DialogProperties.ViewBox_No, DialogProperties aCanResize = DialogProperties.Resize_No)
        {
            Window dialog = ShowDialog(formNo, formNo * 1000, multNo, aWidth, aHeight, aAddViewBox, aCanResize);
            DialogWindow = dialog;
            InitializeDialog(dialog, formNo);

            if (aDlgType == DialogProperties.ShowDialog)
                dialog.ShowDialog();
            else if (aDlgType == DialogProperties.Show)
                dialog.Show();

            DeinitializeDialog(dialog, formNo);
        }
        /// <summary>
        /// Builds the dialog window. A DIALOGFORM serie form becomes a TabControl with one tab per
        /// existing mult, wrapped in a Viewbox inside a ScrollViewer. Any other form gets its first
        /// page template in a ContentControl, sized to aWidth x aHeight when both are positive,
        /// otherwise to the template canvas.
        /// </summary>
        private Window ShowDialog(long formNo, long pageNo, long multNo, double aWidth, double aHeight, DialogProperties aAddViewBox = DialogProperties.ViewBox_No, DialogProperties aCanResize = DialogProperties.Resize_No)
        {
            Window dialog = new Window();
            Viewbox viewbox = new Viewbox();
            TabControl tabCtrl = new TabControl();
            ScrollViewer scrollViewer = new ScrollViewer();
            ContentControl contentCtrl = new ContentControl();

            bool hasSize = aWidth > 0 && aHeight > 0;
            bool addViewBox = aAddViewBox == DialogProperties.ViewBox_Yes;
            bool canResize = aCanResize == DialogProperties.Resize_Yes;

            if ((int)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo) == (int)Serie.DIALOGFORM)
            {
                string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
                dialog.Title = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(worksheetName);

                // Mult numbers are walked with GetFirstMultNo and GetNextMultNo until 0, which
                // ends the chain.
                for (long tmpMultNo = FormModel.GetFirstMultNo(formNo); tmpMultNo != 0; tmpMultNo = FormModel.GetNextMultNo(formNo, tmpMultNo))
                    CreateGUIMult(formNo, formNo * 1000, 0, tmpMultNo, tabCtrl);

                // SelectionChanged is a bubbling routed event, so page changes inside the nested
                // page TabControls also reach this handler.
                tabCtrl.SelectionChanged += new SelectionChangedEventHandler(DLG_Form_Selection_Changed);
                viewbox.Child = tabCtrl;
                scrollViewer.Content = viewbox;
                dialog.Content = scrollViewer;

                // With a single mult the header is collapsed; a selected TabItem's content is
                // still shown when its header is collapsed.
                if (tabCtrl.Items.Count == 1)
                {
                    TabItem tabItem = tabCtrl.SelectedItem as TabItem;
                    tabItem.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                CreateForm(formNo, multNo, true);
                ControlTemplate controlTemplate = (ControlTemplate)MainWindow.FindResource(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_1");
                Canvas canvas = controlTemplate.LoadContent() as Canvas;

                // Tool-window style, centred and kept out of the taskbar; the window is resizable
                // only when Resize_Yes was passed.
                dialog.ResizeMode = canResize ? ResizeMode.CanResize : ResizeMode.NoResize;
                dialog.WindowStyle = WindowStyle.ToolWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dialog.ShowInTaskbar = false;
                dialog.Width = hasSize ? aWidth : canvas.Width;
                dialog.Height = hasSize ? aHeight : canvas.Height;

                contentCtrl.Content = canvas;

                // Nesting depends on the options. Size plus ViewBox_Yes gives ScrollViewer >
                // Viewbox > content; size alone gives ScrollViewer > content; no size gives the
                // bare content at the template's own size.
                if (hasSize && addViewBox)
                {
                    viewbox.Child = contentCtrl;
                    scrollViewer.Content = viewbox;
                    dialog.Content = scrollViewer;
                }
                else if (hasSize)
                {
                    scrollViewer.Content = contentCtrl;
                    dialog.Content = scrollViewer;
                }
                else
                {
                    dialog.Content = contentCtrl;
                }
            }

            // fieldNo here is the static current field, since this overload has no field
            // parameter. The dialog controls are then built through the CreateDialogCtrl hook.
            dialog.Owner = MainWindow;
            ProcessDialogCtrl(pageNo, fieldNo, multNo);
            return dialog;
        }
        /// <summary>
        /// Responds to a change of mult tab or page tab in a tabbed dialog by rebuilding the dialog
        /// controls for the newly selected page and mult. sender is the outer mult TabControl the
        /// handler was added to, so its selected item gives the mult, and that item's TabControl
        /// gives the page.
        /// </summary>
        private void DLG_Form_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabCtrl = sender as TabControl;
            TabItem tabItem = tabCtrl.SelectedItem as TabItem;
            long tmpMultNo = (long)tabItem.Tag;

            tabCtrl = tabItem.Content as TabControl;
            tabItem = tabCtrl.SelectedItem as TabItem;
            // A mult whose page control has no selection yet is ignored.
            if (tabItem == null)
                return;

            long tmpPageNo = (long)tabItem.Tag;
            ProcessDialogCtrl(tmpPageNo, 0, tmpMultNo);
        }
        /// <summary>
        /// Shows a form's page in an arbitrary named ContentControl instead of the worksheet tabs,
        /// after making sure the form exists. Always returns 1.
        /// </summary>
        public int ShowAnyFormNavBar(long formNo, long pageNo, long fieldNo, long multNo, string contentCtrlName)
        {
            CreateForm(formNo, multNo, true);
            BindAnyFormToTemplate(formNo, pageNo, multNo, contentCtrlName);
            return 1;
        }
        /// <summary>
        /// Sets the alignment of every page Viewbox in the selected top-level tab, relying on the
        /// ScrollViewer &gt; Viewbox layout built by CreateGUIPage. Mult tabs whose content isn't a
        /// TabControl, such as the placeholder tab, are skipped.
        /// </summary>
        public void SetWorksheetAlignment(HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            TabControl activeTabCtrl = GetActiveTabCtrl();
            if (activeTabCtrl == null)
                return;

            for (int i = 0; i < activeTabCtrl.Items.Count; i++)
            {
                TabItem multTabItem = activeTabCtrl.Items[i] as TabItem;
                TabControl pageTabCtrl = multTabItem.Content as TabControl;

                if (pageTabCtrl != null)
                {
                    for (int j = 0; j < pageTabCtrl.Items.Count; j++)
                    {
                        TabItem pageTabItem = pageTabCtrl.Items[j] as TabItem;
                        ScrollViewer scrollViewer = pageTabItem.Content as ScrollViewer;
                        Viewbox viewbox = scrollViewer.Content as Viewbox;
                        viewbox.HorizontalAlignment = horizontalAlignment;
                        viewbox.VerticalAlignment = verticalAlignment;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the content of the selected top-level tab in mainTabCtrl, which is the control
        /// holding the mult tabs. Returns null if no tab is selected or the content isn't a
        /// TabControl.
        /// </summary>
        public TabControl GetActiveTabCtrl()
        {
            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

            foreach (TabItem mainTabItem in mainTabCtrl.Items)
            {
                if (mainTabItem.IsSelected)
                    return mainTabItem.Content as TabControl;
            }
            return null;
        }
        /// <summary>
        /// Returns the selected second-level tab, of which there is one per form and mult: its Name
        /// is the worksheet name and its Tag the mult number. Returns null when either level has no
        /// selection.
        /// </summary>
        public TabItem GetRootTabItem()
        {
            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

            foreach (TabItem mainTabItem in mainTabCtrl.Items)
            {
                if (mainTabItem.IsSelected)
                {
                    TabControl subTabCtrl = mainTabItem.Content as TabControl;
                    foreach (TabItem subTabItem in subTabCtrl.Items)
                    {
                        if (subTabItem.IsSelected)
                            return subTabItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the selected third-level tab, the page. Returns null when any level has no
        /// selection or the mult tab holds no page TabControl.
        /// </summary>
        public TabItem GetSubTabItem()
        {
            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

            foreach (TabItem mainTabItem in mainTabCtrl.Items)
            {
                if (mainTabItem.IsSelected)
                {
                    TabControl subTabCtrl = mainTabItem.Content as TabControl;
                    foreach (TabItem subTabItem in subTabCtrl.Items)
                    {
                        if (subTabItem.IsSelected)
                        {
                            TabControl pageTabCtrl = subTabItem.Content as TabControl;
                            if (pageTabCtrl != null)
                            {
                                foreach (TabItem pageTabItem in pageTabCtrl.Items)
                                {
                                    if (pageTabItem.IsSelected)
                                        return pageTabItem;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Finds where a tab titled tabItemName_1 belongs so the control stays in case-insensitive
        /// alphabetical order: the index of the first tab whose header text sorts after it,
        /// otherwise the end. With headers "Alpha" and "Gamma", "Beta" gives 1, and an equal title
        /// goes after its twin. Headers must be a Grid whose first child is a TextBlock. A tab with
        /// no header is compared with the last text read, which starts empty.
        /// </summary>
        public virtual int GetTabItemIndexPos(long formNo, long multNo, string tabItemName_1, TabControl tmpTabCtrl)
        {
            int pos = 0;
            TextBlock headerText = new TextBlock();

            if (tmpTabCtrl.Items.Count > 0)
            {
                foreach (TabItem tmpTabItem in tmpTabCtrl.Items)
                {
                    if (tmpTabItem.Header != null)
                        headerText = ((Grid)tmpTabItem.Header).Children[0] as TextBlock;

                    string headerName = headerText != null ? headerText.Text : "";
                    if (string.Compare(tabItemName_1, headerName, true) < 0)
                        return pos;

                    pos++;
                }
            }
            return pos;
        }
        /// <summary>
        /// Adds a new mult of the form shown in the selected mult tab, plus a tab for it, and
        /// returns the new form. The new mult number is last + 1, while the header counts the
        /// mults: with mults 1, 2 and 5 the new mult is 6 but its header reads "Name - 4".
        /// </summary>
        public Form CreateMult()
        {
            TabControl activeTabCtrl = GetActiveTabCtrl();
            TabItem rootTabItem = GetRootTabItem();

            TextBlock headerText = new TextBlock();
            headerText.Margin = new Thickness(0, 0, 0, 0);
            headerText.TextTrimming = TextTrimming.CharacterEllipsis;

            Grid tmpGrid = new Grid();
            tmpGrid.MouseEnter += new MouseEventHandler(TabItemToFormMouseEnter);

            long tmpFormNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
            long newMultNo = FormModel.GetLastMultNo(tmpFormNo) + 1;

            // CreateForm also runs the CreateTabItemToWorksheet hook before the tab below is
            // built.
            Form newForm = CreateForm(tmpFormNo, newMultNo, true);
            // A new mult without a link inherits the link of the mult before it.
            if (!newForm.HasLink())
                newForm.Link = FormModel.GetForm(tmpFormNo, FormModel.GetPrevMultNo(tmpFormNo, newMultNo)).Link;

            if (newForm != null)
                CoreEventManager.EventManager.Instance.SetCurrentForm(newForm);

            TabItem tmpTabItemToFormMult = new TabItem();
            tmpTabItemToFormMult.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));

            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(tmpFormNo);
            string visualFormName = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(worksheetName);

            headerText.MaxWidth = 90;

            long multCount = 0;
            for (long i = FormModel.GetFirstMultNo(tmpFormNo); i != 0; i = FormModel.GetNextMultNo(tmpFormNo, i))
                multCount++;

            headerText.Text = visualFormName + " - " + multCount.ToString();
            tmpGrid.Children.Add(headerText);
            tmpTabItemToFormMult.Header = tmpGrid;
            tmpTabItemToFormMult.Name = worksheetName;
            tmpTabItemToFormMult.Tag = newMultNo;
            tmpTabItemToFormMult.Content = CreateGUIPage(tmpFormNo, tmpFormNo * 1000, 0, newMultNo);

            // The tab is inserted in sorted position. Then the placeholder is refreshed for the
            // parent top-level tab, and the status colour is applied through
            // UpdateTabItemToWorksheetStatus.
            int pos = GetTabItemIndexPos(tmpFormNo, newMultNo, headerText.Text, activeTabCtrl);
            activeTabCtrl.Items.Insert(pos, tmpTabItemToFormMult);

            UpdateNothingAddedMessageOnTab(activeTabCtrl.Parent as TabItem);

            tmpTabItemToFormMult.Focus();
            UpdateTabItemToWorksheetStatus(tmpFormNo, newMultNo);

            return newForm;
        }
        /// <summary>
        /// Deletes the mult shown in the selected mult tab through the DeleteForm hook and removes
        /// its tab. If any tab in the control belongs to a form whose tab is hidden, one tab is
        /// kept, and ShowWorksheetHandler runs once only that one is left. Otherwise the handler
        /// runs once the control is empty.
        /// </summary>
        public void DeleteMult()
        {
            TabControl activeTabCtrl = GetActiveTabCtrl();
            TabItem rootTabItem = GetRootTabItem();
            long tmpFormNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
            long tmpMultNo = (long)rootTabItem.Tag;
            bool hasHiddenTab = false;

            DeleteForm(tmpFormNo, tmpMultNo);

            foreach (TabItem tmpTabItem in activeTabCtrl.Items)
            {
                if (CoreInfo.ApplicationInfo.FormInfo.IsTabHidden(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name.ToString())))
                {
                    hasHiddenTab = true;
                    break;
                }
            }

            if (hasHiddenTab)
            {
                if (activeTabCtrl.Items.Count > 1)
                    DeleteTabItemToWorksheet(tmpFormNo, tmpMultNo);

                if (activeTabCtrl.Items.Count == 1)
                    ShowWorksheetHandler(tmpFormNo);
            }
            else
            {
                if (activeTabCtrl.Items.Count >= 1)
                    DeleteTabItemToWorksheet(tmpFormNo, tmpMultNo);

                if (activeTabCtrl.Items.Count == 0)
                    ShowWorksheetHandler(tmpFormNo);
            }
        }
        #endregion

		#region Print
		/// <summary>
		/// Records whether a form enclosure is to be printed. Any existing entry for the pair is
		/// removed first, so calling with true twice still leaves one entry, and calling with false
		/// removes it.
		/// </summary>
		public void SetPrintForm(long formNo, long enclNoInternal, bool print)
		{
			//Kolla om formen redan har någon print inställning
			for (int i = 0; i < _formPrintList.Count; i++)
			{
				KeyValuePair<long, long> KVPformPrint = _formPrintList[i];
				if (KVPformPrint.Key == formNo)
				{
					if (_formPrintList[i].Value == enclNoInternal)
					{
						_formPrintList.RemoveAt(i);
						break;
					}
				}
			}
			if (print == true)
				_formPrintList.Add(new KeyValuePair<long, long>(formNo, enclNoInternal));
		}
		/// <summary>
		/// True when the pair is in the print list, i.e. SetPrintForm last marked it with true.
		/// </summary>
		public bool GetPrintForm(long formNo, long enclNoInternal)
		{
			//Kolla om formen redan har någon print inställning
			for (int i = 0; i < _formPrintList.Count; i++)
			{
				KeyValuePair<long, long> KVPformPrint = _formPrintList[i];
				if (KVPformPrint.Key == formNo)
				{
					if (_formPrintList[i].Value == enclNoInternal)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		#region DebugInfo
			/// <summary>
			/// Hook for the debug overlay. SetShowDebugInfo reads entries 0 to 3 (the Canvas, then
			/// three keys), so an override must return at least four items.
			/// </summary>
			public virtual List<object> GetDebugInfoVariables()
			{
				//Ska returnera Canvas och sedan Mainfodrarna key
				return new List<object>();
			}
	        /// <summary>
	        /// Collects the controls the overlay labels. It descends through TabControl items,
	        /// TabItem content, Canvas, Grid and StackPanel children, ScrollViewer content, and an
	        /// Expander whose content is exactly a Grid. Types are matched exactly, so subclasses
	        /// are neither collected nor entered, except DataGrid, which is matched with is.
	        /// Viewbox, Border and ContentControl are not entered.
	        /// </summary>
	        private static void GetAllDebugInfoControls(object obj, ref List<object> objList)
	        {
	            if (obj == null)
	                return;

	            if (obj.GetType() == typeof(TextBox)
	                || obj.GetType() == typeof(RichTextBox)
	                || obj.GetType() == typeof(CheckBox)
	                || obj.GetType() == typeof(ComboBox)
	                || obj.GetType() == typeof(Button)
	                || obj.GetType() == typeof(DateTimePicker)
	                || obj.GetType() == typeof(TextBlock)
	                || obj is DataGrid)
	            {
	                objList.Add(obj);
	            }
	            else if (obj.GetType() == typeof(Expander))
	            {
	                Expander expander = obj as Expander;
	                if (expander.Content.GetType() == typeof(Grid))
	                    GetAllDebugInfoControls(expander.Content, ref objList);
	            }
	            else if (obj.GetType() == typeof(TabControl))
	            {
	                TabControl tabControl = obj as TabControl;
	                for (int i = 0; i < tabControl.Items.Count; i++)
	                {
	                    GetAllDebugInfoControls(tabControl.Items[i], ref objList);
	                }
	            }
	            else if (obj.GetType() == typeof(TabItem))
	            {
	                TabItem tabItem = obj as TabItem;
	                if (tabItem.Content != null)
	                    GetAllDebugInfoControls(tabItem.Content, ref objList);
	            }
	            else if (obj.GetType() == typeof(Canvas))
	            {
	                Canvas tmpCanvas = obj as Canvas;
	                for (int i = 0; i < tmpCanvas.Children.Count; i++)
	                {
	                    GetAllDebugInfoControls(tmpCanvas.Children[i], ref objList);
	                }
	            }
	            else if (obj.GetType() == typeof(Grid))
	            {
	                Grid tmpGrid = obj as Grid;
	                for (int i = 0; i < tmpGrid.Children.Count; i++)
	                {
	                    GetAllDebugInfoControls(tmpGrid.Children[i], ref objList);
	                }
	            }
	            else if (obj.GetType() == typeof(StackPanel))
	            {
	                StackPanel tmpStackPanel = obj as StackPanel;
	                for (int i = 0; i < tmpStackPanel.Children.Count; i++)
	                {
	                    GetAllDebugInfoControls(tmpStackPanel.Children[i], ref objList);
	                }
	            }
	            else if (obj.GetType() == typeof(ScrollViewer))
	            {
	                GetAllDebugInfoControls((obj as ScrollViewer).Content, ref objList);
	            }
	        }

	        /// <summary>
	        /// Turns the overlay on or off for one control, depending on showDebugInfo. On: the
	        /// control's Tag and Visibility are stored in a DebugInfoObject placed in its Tag, the
	        /// control is hidden, and a TextBlock label named after it is put at its position on
	        /// insertToCanvas. Off: Tag and Visibility are restored from that object and the label,
	        /// found by name, is removed. On and off calls must alternate, because the off branches
	        /// cast Tag back.
	        /// </summary>
	        public void HandleDebugInfoObject(Canvas insertToCanvas, object obj, int index)
	        {
	            TextBlock debugInfoObject = null;
	            string infoText = "";
	            string debugInfoObjectName = "";
	            double debugInfoObjectFontSize = 0;
	            // Visibility is read before any branch hides the control; a control that was
	            // already Collapsed needs the extra layout pass further down to find its position.
	            Visibility adjustVisibility = Visibility.Visible;
	            if (obj != null && obj is UIElement)
	                adjustVisibility = (obj as UIElement).Visibility;

	            if (obj.GetType() == typeof(TextBlock))
	            {
	                #region TextBlock
	                    TextBlock textBlock = obj as TextBlock;
	                    // TextBlocks with no Tag, or whose Tag text contains a brace, are left
	                    // alone.
	                    if (textBlock.Tag == null || textBlock.Tag.ToString().Contains("{") || textBlock.Tag.ToString().Contains("}"))
	                        return;

	                    // TextBlocks that start with a Hyperlink are hidden and labelled with the
	                    // last '_' part of their name and their Tag. For example, name "a_b_2_17"
	                    // with tag "X" gives "17 X".
	                    if ((showDebugInfo
	                        && textBlock.Inlines != null && textBlock.Inlines.FirstInline != null
	                        && textBlock.Inlines.FirstInline is Hyperlink))
	                    {
	                        string[] parts = textBlock.Name.Split('_');
	                        infoText = parts[parts.Length - 1] + " " + textBlock.Tag.ToString();
	                        debugInfoObjectName = "DebugObject" + textBlock.Name;
	                        debugInfoObjectFontSize = textBlock.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(textBlock.Tag, textBlock.Visibility);
	                        textBlock.Tag = debugInfoObj;
	                        textBlock.Visibility = System.Windows.Visibility.Hidden;
	                    }
	                    else if (showDebugInfo
	                        && (textBlock.Tag.ToString() == "¤" || textBlock.Tag.ToString() == "£"))
	                    {
	                        // TextBlocks tagged ¤ or £ stay visible. Their label name uses the
	                        // item's index in the collected list, so turning the overlay off finds
	                        // the label only if the control tree and its order are unchanged.
	                        infoText = textBlock.Text + " " + textBlock.Tag.ToString();
	                        debugInfoObjectName = "DebugObjectSpecificHidden" + index.ToString();
	                        debugInfoObjectFontSize = textBlock.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(textBlock.Tag, textBlock.Visibility);
	                        textBlock.Tag = debugInfoObj;
	                    }
	                    else if (!showDebugInfo
	                        && textBlock.Tag.GetType() == typeof(DebugInfoObject))
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)textBlock.Tag;
	                        if (textBlock.Inlines != null && textBlock.Inlines.FirstInline != null
	                            && textBlock.Inlines.FirstInline is Hyperlink)
	                        {
	                            textBlock.Tag = debugInfoObj.Values[0];
	                            textBlock.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                            debugInfoObjectName = "DebugObject" + textBlock.Name;
	                        }
	                        else if (debugInfoObj.Values[0].ToString() == "¤" || debugInfoObj.Values[0].ToString() == "£")
	                        {
	                            textBlock.Tag = debugInfoObj.Values[0];
	                            debugInfoObjectName = "DebugObjectSpecificHidden" + index.ToString();
	                        }
	                        else
	                            return;
	                    }
	                    else
	                        return;
	                #endregion
	            }
	            else if (obj.GetType() == typeof(TextBox))
	            {
	                #region TextBox
	                    TextBox textBox = obj as TextBox;

	                    if (textBox.Tag == null)
	                        return;

	                    // TextBoxes are collapsed rather than hidden, unlike the other controls.
	                    // The label shows the last name part, tag and Uid, e.g. "17 D u1".
	                    if (showDebugInfo)
	                    {
	                        string[] parts = textBox.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + textBox.Tag.ToString() + " " + textBox.Uid;
	                        debugInfoObjectName = "DebugObject" + textBox.Name;
	                        debugInfoObjectFontSize = textBox.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(textBox.Tag, textBox.Visibility);
	                        textBox.Tag = debugInfoObj;
	                        textBox.Visibility = Visibility.Collapsed;
	                    }
	                    else if (textBox.Tag.GetType() == typeof(DebugInfoObject))
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)textBox.Tag;
	                        textBox.Tag = debugInfoObj.Values[0];
	                        textBox.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + textBox.Name;
	                    }
	                #endregion
	            }
	            else if (obj is DataGrid)
	            {
	                #region DataGrid
	                    DataGrid tmpDataGrid = obj as DataGrid;

	                    // Unnamed DataGrids are skipped, and when the overlay is being turned on,
	                    // collapsed ones are skipped too.
	                    if(tmpDataGrid.Name == "")
	                        return;

	                    if (showDebugInfo)
	                    {
                            if (tmpDataGrid.Visibility == System.Windows.Visibility.Collapsed)
                                return;

	                        infoText = tmpDataGrid.Name + " " + tmpDataGrid.Uid;
	                        debugInfoObjectName = "DebugObject" + tmpDataGrid.Name;
	                        debugInfoObjectFontSize = tmpDataGrid.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(tmpDataGrid.Tag, tmpDataGrid.Visibility);
	                        tmpDataGrid.Tag = debugInfoObj;
	                        tmpDataGrid.Visibility = Visibility.Collapsed;
	                    }
	                    else if (tmpDataGrid.Tag != null && tmpDataGrid.Tag.GetType() == typeof(DebugInfoObject))
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)tmpDataGrid.Tag;
	                        tmpDataGrid.Tag = debugInfoObj.Values[0];
	                        tmpDataGrid.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + tmpDataGrid.Name;
	                    }
	                    else
	                        return;
	                #endregion
	            }
	            else if (obj.GetType() == typeof(DateTimePicker))
	            {
	                #region DateTimePicker
	                    DateTimePicker dateTimePicker = obj as DateTimePicker;
	                    // The stored Tag and Visibility belong to the picker's inner text box, not
	                    // to the picker. That box is a template part, so the template must already
	                    // be applied.
	                    TextBox textBox = DateTimePicker_GetTextBox(dateTimePicker);

	                    if (showDebugInfo)
	                    {
	                        string[] parts = dateTimePicker.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + (dateTimePicker.Tag == null ? "" : dateTimePicker.Tag.ToString()) + " " + dateTimePicker.Uid;
	                        debugInfoObjectName = "DebugObject" + dateTimePicker.Name;
	                        debugInfoObjectFontSize = textBox.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(textBox.Tag, textBox.Visibility);
	                        textBox.Tag = debugInfoObj;
	                        textBox.Visibility = Visibility.Hidden;
	                    }
	                    else
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)textBox.Tag;
	                        textBox.Tag = debugInfoObj.Values[0];
	                        textBox.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + dateTimePicker.Name;
	                    }
	                #endregion
	            }
	            else if (obj.GetType() == typeof(RichTextBox))
	            {
	                #region RichTextBox
	                    RichTextBox richTextBox = obj as RichTextBox;

	                    if (showDebugInfo)
	                    {
	                        string[] parts = richTextBox.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + (richTextBox.Tag == null ? "" : richTextBox.Tag.ToString()) + " " + richTextBox.Uid;
	                        debugInfoObjectName = "DebugObject" + richTextBox.Name;
	                        debugInfoObjectFontSize = richTextBox.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(richTextBox.Tag, richTextBox.Visibility);
	                        richTextBox.Tag = debugInfoObj;
	                        richTextBox.Visibility = Visibility.Hidden;
	                    }
	                    else
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)richTextBox.Tag;
	                        richTextBox.Tag = debugInfoObj.Values[0];
	                        richTextBox.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + richTextBox.Name;
	                    }
	                #endregion
	            }
	            else if (obj.GetType() == typeof(CheckBox))
	            {
	                #region CheckBox
	                    CheckBox checkBox = obj as CheckBox;

	                    if (checkBox.Tag == null)
	                        return;

	                    if (showDebugInfo)
	                    {
	                        string[] parts = checkBox.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + checkBox.Tag.ToString() + " " + checkBox.Uid;
	                        debugInfoObjectName = "DebugObject" + checkBox.Name;
	                        debugInfoObjectFontSize = checkBox.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(checkBox.Tag, checkBox.Visibility);
	                        checkBox.Tag = debugInfoObj;
	                        checkBox.Visibility = Visibility.Hidden;
	                    }
	                    else
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)checkBox.Tag;
	                        checkBox.Tag = debugInfoObj.Values[0];
	                        checkBox.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + checkBox.Name;
	                    }
	                #endregion
	            }
	            else if (obj.GetType() == typeof(ComboBox))
	            {
	                #region ComboBox
	                    ComboBox comboBox = obj as ComboBox;

	                    if (comboBox.Tag == null)
	                        return;

	                    if (showDebugInfo)
	                    {
	                        string[] parts = comboBox.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + comboBox.Tag.ToString() + " " + comboBox.Uid;
	                        debugInfoObjectName = "DebugObject" + comboBox.Name;
	                        debugInfoObjectFontSize = comboBox.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(comboBox.Tag, comboBox.Visibility);
	                        comboBox.Tag = debugInfoObj;
	                        comboBox.Visibility = Visibility.Hidden;
	                    }
	                    else
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)comboBox.Tag;
	                        comboBox.Tag = debugInfoObj.Values[0];
	                        comboBox.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + comboBox.Name;
	                    }
	                #endregion
	            }
	            else if (obj.GetType() == typeof(Button))
	            {
	                #region Button
	                    Button button = obj as Button;

	                    if (button.Tag == null)
	                        return;

	                    if (showDebugInfo)
	                    {
	                        string[] parts = button.Name.Split('_');
							infoText = parts[parts.Length - 1] + " " + button.Tag.ToString() + " " + button.Uid;
	                        debugInfoObjectName = "DebugObject" + button.Name;
	                        debugInfoObjectFontSize = button.FontSize;
	                        DebugInfoObject debugInfoObj = new DebugInfoObject(button.Tag, button.Visibility);
	                        button.Tag = debugInfoObj;
	                        button.Visibility = Visibility.Hidden;
	                    }
	                    else
	                    {
	                        DebugInfoObject debugInfoObj = (DebugInfoObject)button.Tag;
	                        button.Tag = debugInfoObj.Values[0];
	                        button.Visibility = (System.Windows.Visibility)debugInfoObj.Values[1];
	                        debugInfoObjectName = "DebugObject" + button.Name;
	                    }
	                #endregion
	            }
	            else
	                return;

	            // A TextBox label's colour comes from its original tag: known field codes get
	            // shades of green, blue, gray, cyan or orange, and any other tag gets red.
	            // TextBlocks tagged ¤ or £ get gray as well.
	            if (showDebugInfo)
	            {
	                debugInfoObject = new TextBlock();

	                if (obj.GetType() == typeof(TextBox))
	                {
	                    DebugInfoObject tmpDebugInfoObj = (DebugInfoObject)((TextBox)obj).Tag;

	                    if (tmpDebugInfoObj.Values[0].ToString() == "DD")
	                        debugInfoObject.Foreground = Brushes.Green;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "D")
	                        debugInfoObject.Foreground = Brushes.DarkGreen;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "L")
	                        debugInfoObject.Foreground = Brushes.Blue;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "LF")
	                        debugInfoObject.Foreground = Brushes.Blue;
                        else if (tmpDebugInfoObj.Values[0].ToString() == "LS")
                            debugInfoObject.Foreground = Brushes.LightBlue;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "LN")
	                        debugInfoObject.Foreground = Brushes.Gray;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "CN")
	                        debugInfoObject.Foreground = Brushes.Gray;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "CXN")
	                        debugInfoObject.Foreground = Brushes.Gray;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "XN")
	                        debugInfoObject.Foreground = Brushes.Gray;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "F")
	                        debugInfoObject.Foreground = Brushes.Cyan;
	                    else if (tmpDebugInfoObj.Values[0].ToString() == "FD")
	                        debugInfoObject.Foreground = Brushes.DarkOrange;
	                    else
	                        debugInfoObject.Foreground = Brushes.Red;
	                }
	                else
	                    debugInfoObject.Foreground = Brushes.Red;

					if (obj.GetType() == typeof(TextBlock))
					{
						DebugInfoObject tmpDebugInfoObj = (DebugInfoObject)((TextBlock)obj).Tag;

						if (tmpDebugInfoObj.Values[0].ToString() == "¤" 
							|| tmpDebugInfoObj.Values[0].ToString() == "£")
						{
							debugInfoObject.Foreground = Brushes.Gray;
						}
					}
	                
	                //Sätta tooltip på textboxen som visar texten i den
	                if(obj.GetType() == typeof(TextBox))
	                {
	                // A TextBox with text gets a ScreenTip that copies its text and font, and its
	                // label gains " *". The popup's Tag keeps the base font size so
	                // DebugInfoObject_MouseEnter can scale it.
	                TextBox textBox = obj as TextBox;
	                if (textBox.Text != null && textBox.Text != "")
	                {
	                    ScreenTip ssPopup = new ScreenTip();

	                    TextBlock popupText = new TextBlock();

	                    popupText.Text = textBox.Text.ToString();

	                    popupText.FontSize = textBox.FontSize;
	                    popupText.FontFamily = textBox.FontFamily;
	                    popupText.FontStretch = textBox.FontStretch;
	                    popupText.FontStyle = textBox.FontStyle;
	                    popupText.FontWeight = textBox.FontWeight;
	                    popupText.Foreground = textBox.Foreground;
	                    popupText.Tag = popupText.FontSize;

	                    ssPopup.Description = popupText;
	                    ssPopup.Width = ssPopup.Width * 1.75;

	                    debugInfoObject.ToolTip = ssPopup;

	                    infoText = infoText + " " + "*";
	                }
	                }

	                debugInfoObject.Text = infoText;
	                debugInfoObject.Name = debugInfoObjectName;
	                debugInfoObject.FontSize = debugInfoObjectFontSize;

	                debugInfoObject.MouseEnter += new MouseEventHandler(DebugInfoObject_MouseEnter);
	                debugInfoObject.MouseLeave += new MouseEventHandler(DebugInfoObject_MouseLeave);

	                insertToCanvas.Children.Add(debugInfoObject);

	                // TransformToAncestor gives the control's top-left corner in canvas
	                // coordinates. It throws when the control is not inside insertToCanvas, and
	                // the label is then taken out again.
	                try
	                {
	                    GeneralTransform gt = (obj as UIElement).TransformToAncestor(insertToCanvas);
	                    Point p = gt.Transform(new Point(0, 0));

	                    // A Collapsed element has no layout, so it is briefly made Hidden and
	                    // measured to get a position, and then its visibility is put back.
	                    if (adjustVisibility == System.Windows.Visibility.Collapsed)
	                    {
	                        System.Windows.Visibility previousVisibility = (obj as UIElement).Visibility;
	                        (obj as UIElement).Visibility = System.Windows.Visibility.Hidden;
	                        (obj as UIElement).UpdateLayout();
	                        (obj as UIElement).Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
	                        gt = (obj as UIElement).TransformToAncestor(insertToCanvas);
	                        p = gt.Transform(new Point(0, 0));
	                        (obj as UIElement).Visibility = previousVisibility;
	                    }

	                    Canvas.SetLeft(debugInfoObject, p.X);
	                    Canvas.SetTop(debugInfoObject, p.Y);
	                }
	                catch
	                {
	                    insertToCanvas.Children.Remove(debugInfoObject);
	                }
	            }
	            else
	            {
	                // Only direct children of the canvas are searched. The first TextBlock with
	                // the label name is removed; nothing happens if none is found.
	                for (int i = 0; i < insertToCanvas.Children.Count; i++)
	                {
	                    if (insertToCanvas.Children[i].GetType() == typeof(TextBlock))
	                    {
	                        TextBlock tmpTextBlock = insertToCanvas.Children[i] as TextBlock;
	                        if (tmpTextBlock.Name == debugInfoObjectName)
	                        {
	                            debugInfoObject = tmpTextBlock;
	                            break;
	                        }
	                    }
	                }

	                if (insertToCanvas.Children.Contains(debugInfoObject))
	                    insertToCanvas.Children.Remove(debugInfoObject);
	            }
	        }
	        /// <summary>
	        /// Brings a hovered label above its neighbours and paints it white. Its ScreenTip text
	        /// is rescaled to the base size times the form zoom slider, e.g. 12 x 1.5 = 18.
	        /// </summary>
	        private void DebugInfoObject_MouseEnter(object sender, MouseEventArgs e)
	        {
	            TextBlock tmpTextBlock = sender as TextBlock;
	            Panel.SetZIndex(tmpTextBlock, 100);
	            tmpTextBlock.Background = Brushes.White;

	            if (tmpTextBlock.ToolTip != null)
	            {
	                Slider slider = MainWindow.FindName("scaleSliderForm") as Slider;

	                ScreenTip tmpScreenTip = tmpTextBlock.ToolTip as ScreenTip;
	                TextBlock tmpTextBlock2 = tmpScreenTip.Description as TextBlock;

	                tmpTextBlock2.FontSize = double.Parse(tmpTextBlock2.Tag.ToString()) * slider.Value;
	            }
	        }
	        private void DebugInfoObject_MouseLeave(object sender, MouseEventArgs e)
	        {
	            TextBlock tmpTextBlock = sender as TextBlock;
	            Panel.SetZIndex(tmpTextBlock, 1);
	            tmpTextBlock.Background = Brushes.Transparent;
	        }

	        /// <summary>
	        /// Switches the overlay for a whole canvas: the one given, or else the one from
	        /// GetDebugInfoVariables. A request for the current state returns at once, which keeps
	        /// on and off calls alternating for HandleDebugInfoObject.
	        /// </summary>
	        public void SetShowDebugInfo(bool show, bool updatecontrols, Canvas Canvas = null)
	        {
	            if (show == showDebugInfo)
	                return;

	            List<object> controlObjects = GetDebugInfoVariables();
	            Canvas tmpCanvas = controlObjects[0] as Canvas;
	            object formKey = controlObjects[1];
	            object frameKey = controlObjects[2];
	            object multKey = controlObjects[3];

	            if (Canvas != null)
	                tmpCanvas = Canvas;

	            if (tmpCanvas == null)
	                return;

	            Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

	            controlObjects.Clear();
	            // The flag changes before the walk because HandleDebugInfoObject reads it to pick
	            // its direction.
	            showDebugInfo = show;

                List<object> tmpList = new List<object>();
	            GetAllDebugInfoControls(tmpCanvas, ref tmpList);

	            for (int i = 0; i < tmpList.Count; i++)
	            {
	                HandleDebugInfoObject(tmpCanvas, tmpList[i], i);
	            }
                tmpList.Clear();
				// After turning the overlay off, every stored hint record goes through
				// UpdateHintText, and if updatecontrols is set, form values are reloaded through
				// the UpdateCtrls hook.
				if(!showDebugInfo)
				{
					for (int i = 0; i < hintTextList.Count; i++)
					{
						UpdateHintText(hintTextList[i]);
					}
				}
	            if (!showDebugInfo)
	            {
	                if (updatecontrols)
	                {
	                    UpdateCtrls();
	                }
	            }

	            Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
	        }
		#endregion

		#region HintText
        /// <summary>
        /// The hint text overloads all end in the four-argument form, with LightGray and no font
        /// size as defaults.
        /// </summary>
        public void SetHintText(object target, string hintText, double? hintTextFontSize)
        {
            SetHintText(target, hintText, Brushes.LightGray, hintTextFontSize);
        }
        public void SetHintText(object target, string hintText, Brush hintTextColor)
        {
            SetHintText(target, hintText, hintTextColor, null);
        }
        public void SetHintText(object target, string hintText)
        {
            SetHintText(target, hintText, Brushes.LightGray, null);
        }
			public static void UpdateHintText(HintText hintText)
			{
			}
            public void DestroyAllHintTexts()
			{
			}
            public void RemoveHintText(object target)
			{
			}
			

		    public void SetHintText(object target, string hintText, Brush hintTextColor, double? hintTextFontSize)
		    {
			}
        private void HintText_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void HintText_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        #endregion

		#region RichTextBox
			/// <summary>
			/// Flattens a RichTextBox to plain text: Runs are copied, LineBreaks become '\n' and
			/// paragraphs are joined with '\n'. Every block must be a Paragraph. A paragraph with
			/// no inlines adds no text, so "a", empty, "b" gives "a\nb", while "a" followed by a
			/// trailing empty paragraph gives "a\n".
			/// </summary>
			public static string GetRichTextBoxText(RichTextBox richTextBox)
			{
				string returnString = "";
				IEnumerator<Block> en = richTextBox.Document.Blocks.GetEnumerator();
				en.Reset();
				if (en.MoveNext())
				{
					if (richTextBox.Document.Blocks.Count > 0)
					{
						while (true)
						{
							if (((Paragraph)en.Current).Inlines.FirstInline == null)
							{
								if (en.MoveNext())
									continue;
								break;
							}
							IEnumerator<Inline> en2 = ((Paragraph)en.Current).Inlines.GetEnumerator();
							en2.Reset();
							if (en2.MoveNext())
							{
								do
								{
									if (en2.Current.GetType() == typeof(LineBreak))
									{
										returnString += '\n';
									}
									else if (en2.Current.GetType() == typeof(Run))
									{
										returnString += ((Run)en2.Current).Text;
									}
								}
								while (en2.MoveNext());
							}
							if (!en.MoveNext())
								break;
							else
								returnString += '\n';
						}
					}
				}
				return returnString;
			}

			/// <summary>
			/// Puts text into a RichTextBox and returns the whole document saved as
			/// DataFormats.Text and decoded from UTF-8. It uses the caller's box if one is given,
			/// replacing its content, or else a new one.
			/// </summary>
			public static string FormatRichTextBoxForKlient(string text, RichTextBox tBoxKommentar = null)
			{
				RichTextBox richTextBox = new RichTextBox();
				if (tBoxKommentar == null)
					tBoxKommentar = richTextBox;
				tBoxKommentar.Document.Blocks.Clear();
				
				tBoxKommentar.AppendText(text);
				//Konvertera textboxen till enkel text
				TextRange range = new TextRange(tBoxKommentar.Document.ContentStart, tBoxKommentar.Document.ContentEnd); 
				MemoryStream ms = new MemoryStream();
				range.Save(ms, DataFormats.Text);

				return Encoding.UTF8.GetString(ms.ToArray());
			}
			/// <summary>
			/// Loads text into a new RichTextBox and reads it back with GetRichTextBoxText, so line
			/// structure comes back with '\n' separators.
			/// </summary>
			public static string GetFormattedRichTextBoxFromKlient(string text)
			{
				RichTextBox tBoxKommentar = new RichTextBox();

				tBoxKommentar.Document.Blocks.Clear();

				tBoxKommentar.AppendText(text);

				return GetRichTextBoxText(tBoxKommentar);
			}

			/// <summary>
			/// Rebuilds pasted content as plain paragraphs, dropping all formatting. The text is
			/// split at each "\r\n", which TextRange.Text uses between paragraphs; each break is
			/// swapped for a marker string before splitting. One trailing break is dropped and
			/// empty pieces are skipped, so "a\r\n\r\nb\r\n" becomes two paragraphs, a and b.
			/// </summary>
			public static void FormatRichTextBoxTextFromPaste(RichTextBox richTextBox)
			{
				TextRange fText = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);
				string strText = fText.Text;
				strText = strText.Replace("\r\n", "(=¤=)");
				if (strText != "" && strText.Substring(strText.Length - 5, 5) == "(=¤=)")
				{
					strText = strText.Substring(0, strText.Length - 5);
				}
				string[] stringSeparators = new string[] { "(=¤=)" };
				string[] arr = strText.Split(stringSeparators, StringSplitOptions.None);

				richTextBox.Document.Blocks.Clear();
				for (int i = 0; i < arr.Length; i++)
				{
					if (arr[i] != "")
					{
						Paragraph paragraph = new Paragraph();
						Run run = new Run(arr[i]);
						paragraph.Inlines.Add(run);
						richTextBox.Document.Blocks.Add(paragraph);
					}
				}
			}
			/// <summary>
			/// Writes text as one paragraph per '\n'-separated line, with LineHeight 1. For
			/// example, "a\n\nb" gives three paragraphs, the middle one holding an empty Run.
			/// Because that Run is an inline, GetRichTextBoxText returns "a\n\nb" again. A '\r'
			/// before a '\n' stays at the end of its line.
			/// </summary>
			public static void SetRichTextBoxText(RichTextBox richTextBox, string text)
			{
				richTextBox.Document.Blocks.Clear();
                string newline = "";
				newline += '\n';
				if(text.Contains(newline))
				{
					string[] stringSeparators = new string[] { "\n" };
					string[] result;

					result = text.Split(stringSeparators, StringSplitOptions.None);

					foreach (string s in result)
					{
						Paragraph par;
						par = new Paragraph(new Run(s));
						par.LineHeight = 1;
						richTextBox.Document.Blocks.Add(par);
					}
				}
				else
				{
					Paragraph par;
					par = new Paragraph(new Run(text));
					par.LineHeight = 1;
					richTextBox.Document.Blocks.Add(par);
				}
						
			}
		#endregion

        /// <summary>
        /// Linear lookup, by reference, of the hint record for a control; null when the control has
        /// none.
        /// </summary>
        public static HintText GetHintText(TextBox target)
        {
            for (int i = 0; i < hintTextList.Count; i++)
            {
                if (hintTextList[i].target == target)
                {
                    return hintTextList[i];
                }
            }
            return null;
        }
        /************************************************/
        public static void SetWarningTextBoxStyle(TextBox textBox, WarningManager.FormWarningType type)
        {
            // Border colour by warning level: Alvarlig red, Kontroll orange, Ok the
            // GetDefaultBorderBrush colour. Other levels leave the border unchanged.
            if (type == WarningManager.FormWarningType.Alvarlig)
            {
                textBox.BorderBrush = Brushes.Red;
            }
            else if (type == WarningManager.FormWarningType.Kontroll)
            {
                textBox.BorderBrush = Brushes.Orange;
            }
            else if (type == WarningManager.FormWarningType.Ok)
            {
                textBox.BorderBrush = GetDefaultBorderBrush();
            }

		}
		/************************************************/
		public static Brush GetDefaultBorderBrush()
		{
			// Returns a new brush on each call, so two results are never the same object.
			return new SolidColorBrush(Color.FromArgb(255, 132, 192, 229));
		}
		/************************************************/
		public static void GetAllControls(object obj, ref List<object> objList)
		{
		    // Same walk as GetAllDebugInfoControls, but Polygon and Path shapes are collected too,
		    // which lets the Berakningshjalp code find its corner markers.
		    if (obj == null)
		        return;

		    if (obj.GetType() == typeof(TextBox)
		        || obj.GetType() == typeof(RichTextBox)
		        || obj.GetType() == typeof(CheckBox)
		        || obj.GetType() == typeof(ComboBox)
		        || obj.GetType() == typeof(Button)
		        || obj.GetType() == typeof(DateTimePicker)
		        || obj.GetType() == typeof(TextBlock)
                || obj.GetType() == typeof(Polygon)
                || obj.GetType() == typeof(Path)
		        || obj is DataGrid)
		    {
		        objList.Add(obj);
		    }
		    else if (obj.GetType() == typeof(Expander))
		    {
		        Expander expander = obj as Expander;
		        if (expander.Content.GetType() == typeof(Grid))
		            GetAllControls(expander.Content, ref objList);
		    }
		    else if (obj.GetType() == typeof(TabControl))
		    {
		        TabControl tabControl = obj as TabControl;
		        for (int i = 0; i < tabControl.Items.Count; i++)
		        {
		            GetAllControls(tabControl.Items[i], ref objList);
		        }
		    }
		    else if (obj.GetType() == typeof(TabItem))
		    {
		        TabItem tabItem = obj as TabItem;
		        if (tabItem.Content != null)
		            GetAllControls(tabItem.Content, ref objList);
		    }
		    else if (obj.GetType() == typeof(Canvas))
		    {
		        Canvas tmpCanvas = obj as Canvas;
		        for (int i = 0; i < tmpCanvas.Children.Count; i++)
		        {
		            GetAllControls(tmpCanvas.Children[i], ref objList);
		        }
		    }
		    else if (obj.GetType() == typeof(Grid))
		    {
		        Grid tmpGrid = obj as Grid;
		        for (int i = 0; i < tmpGrid.Children.Count; i++)
		        {
		            GetAllControls(tmpGrid.Children[i], ref objList);
		        }
		    }
		    else if (obj.GetType() == typeof(StackPanel))
		    {
		        StackPanel tmpStackPanel = obj as StackPanel;
		        for (int i = 0; i < tmpStackPanel.Children.Count; i++)
		        {
		            GetAllControls(tmpStackPanel.Children[i], ref objList);
		        }
		    }
		    else if (obj.GetType() == typeof(ScrollViewer))
		    {
		        GetAllControls((obj as ScrollViewer).Content, ref objList);
		    }

			
		}

        //Beräkningshjälp
        public class BerakningshjalpObject
        {
            /// <summary>
            /// One stored row: both values are kept as text, and Belopp is parsed only when summed
            /// or tested.
            /// </summary>
            public class BerakningshjalpObject_Row
            {
                public string Specifikation;
                public string Belopp;
            }
            /// <summary>
            /// The whole record for one field, keyed by FormNo, MultNo, PageNo and FieldNo, is
            /// stored in the "Berakningshjalp" table as one row per value. Column 0 names the
            /// value, columns 1 to 4 hold the key as text, and the value sits in its own column: 5
            /// Rubrik, 6 and 7 a row's Specifikation and Belopp, 8 Summa, 9 Anteckningar, 10
            /// Formel, 11 RadioButtonStatus.
            /// </summary>
            public List<BerakningshjalpObject_Row> BeloppRowList = new List<BerakningshjalpObject_Row>();

            public long FormNo;
            public long MultNo;
            public long PageNo;
            public long FieldNo;
            public string Rubrik;
            public string Summa;
            public string Anteckningar;
            public string Formel;
            /// <summary>
            /// 0 makes Summa the sum of the rows; 1 makes it Formel evaluated. UpdateSum and the
            /// tooltip both follow this.
            /// </summary>
            public int RadioButtonStatus;

            public BerakningshjalpObject()
            {
            }
            public BerakningshjalpObject(long formNo, long multNo, long pageNo, long fieldNo)
            {
                FormNo = formNo;
                MultNo = multNo;
                PageNo = pageNo;
                FieldNo = fieldNo;
                Rubrik = "";
                Summa = "";
                Anteckningar = "";
                Formel = "";
                RadioButtonStatus = 0;
            }
            /// <summary>
            /// Recomputes Summa. Mode 1 evaluates Formel through Calculation.GetCalculatedValue (0
            /// when it is empty); otherwise it sums the rows, counting unparsable amounts as 0, so
            /// rows "100" and "abc" give 100. A target whose tag starts with L is rounded with
            /// CTMath.Round and shown without decimals; any other target gets two decimals.
            /// </summary>
            public void UpdateSum(TextBox target)
            {
                double sum = 0;

                if (RadioButtonStatus == 1)
                {
                    if (Formel != "")
                        sum = MainCore.Calculation.GetCalculatedValue(Formel);
                }
                else
                {
                    for(int i = 0; i < BeloppRowList.Count; i++)
                    {
                        BerakningshjalpObject_Row tmpRow = BeloppRowList[i];
                        double tmpValue = 0;

                        double.TryParse(tmpRow.Belopp, out tmpValue);

                        sum += tmpValue;
                    }
                }
                
                if (target.Tag != null && target.Tag.ToString().StartsWith("L"))
                {
                        sum = CTMath.Round(sum);
                        Summa = FormatString.ThousandSeparator(FormatString.SetNoOfDecimals(sum.ToString(), 0));
                }
                else
                    Summa = FormatString.ThousandSeparator(FormatString.SetNoOfDecimals(sum.ToString(), 2));

                // An empty formatted result is stored as "0".
                if (Summa == "")
                    Summa = "0";
            }
            /// <summary>
            /// True when any row has a non-zero amount or a non-empty Specifikation; a row of "0"
            /// with no text does not count.
            /// </summary>
            public bool HasValidBeloppRows()
            {
                for (int i = 0; i < BeloppRowList.Count; i++)
                {
                    BerakningshjalpObject_Row tmpRow = BeloppRowList[i];

                    double value = 0;
                    double.TryParse(tmpRow.Belopp, out value);

                    if ((value != 0) || tmpRow.Specifikation != "")
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Only named text boxes with one of the listed field tags can carry a record.
            /// </summary>
            public static bool IsValidForBerakningshjalp(TextBox textBox)
            {
                if (textBox.Name == "")
                    return false;

                if (textBox.Tag == null)
                    return false;

                if (textBox.Tag.ToString() == "L" || textBox.Tag.ToString() == "LF" || textBox.Tag.ToString() == "LS"
                    || textBox.Tag.ToString() == "D" || textBox.Tag.ToString() == "DS" || textBox.Tag.ToString() == "DD"
                    || textBox.Tag.ToString() == "DDS" || textBox.Tag.ToString() == "F" || textBox.Tag.ToString() == "FD"
                    || textBox.Tag.ToString() == "FS")
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// While this is set, every helper here uses this table instead of the model's; setting
            /// it back to null returns to TableModel's table.
            /// </summary>
            private static System.Data.DataTable overrideDataTable;
            public static void OverrideDataTable(System.Data.DataTable dataTable)
            {
                overrideDataTable = dataTable;
            }

            public static System.Data.DataTable GetDataTable()
            {
                if (overrideDataTable != null)
                    return overrideDataTable;

                return MainCore.Instance.TableModel.GetTable("Berakningshjalp");
            }

            /// <summary>
            /// Moves the record of one field to toFieldNo. The matching rows are removed and the
            /// record is saved again, appended at the end of the table under the new field number.
            /// Every row's key columns must parse as Int64.
            /// </summary>
            public static void MoveBerakningshjalp(long formNo, long multNo, long pageNo, long fieldNo, long toFieldNo)
            {
                System.Data.DataTable dt = GetDataTable();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.Rows[i];
                    BerakningshjalpObject tmpObj = GetBerakningshjalp(Int64.Parse(dr[1].ToString()), Int64.Parse(dr[2].ToString()), Int64.Parse(dr[3].ToString()), Int64.Parse(dr[4].ToString()));
                    
                    if (tmpObj.FieldNo == fieldNo && tmpObj.PageNo == pageNo && tmpObj.FormNo == formNo && tmpObj.MultNo == multNo)
                    {
                        RemoveBerakningshjalp(tmpObj);

                        tmpObj.FieldNo = toFieldNo;

                        SaveBerakningshjalp(tmpObj);
                    }
                }
            }

            /// <summary>
            /// Builds the record for a key by scanning all rows. With no matching rows it returns
            /// an empty record with that key, so callers use BerakningshjalpExist to tell the two
            /// cases apart. Each BeloppRow row adds one entry, in table order.
            /// </summary>
            public static BerakningshjalpObject GetBerakningshjalp(long formNo, long multNo, long pageNo, long fieldNo)
            {
                BerakningshjalpObject rtnObj = new BerakningshjalpObject(formNo, multNo, pageNo, fieldNo);
                System.Data.DataTable dt = GetDataTable();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.Rows[i];

                    if (formNo == Int64.Parse(dr[1].ToString()) && multNo == Int64.Parse(dr[2].ToString()) 
                        && pageNo == Int64.Parse(dr[3].ToString()) && fieldNo == Int64.Parse(dr[4].ToString()))
                    {
                        string variable = dr[0].ToString();

                        if (variable == "Rubrik")
                        {
                            rtnObj.Rubrik = dr[5].ToString();
                        }
                        else if (variable == "Summa")
                        {
                            rtnObj.Summa = dr[8].ToString();
                        }
                        else if (variable == "Anteckningar")
                        {
                            rtnObj.Anteckningar = CoreFileSerializer.FileSerializer.Constants.FixNewlineSigns(dr[9].ToString());
                        }
                        else if (variable == "Formel")
                        {
                            rtnObj.Formel = dr[10].ToString();
                        }
                        else if(variable == "RadioButtonStatus")
                        {
                            rtnObj.RadioButtonStatus = int.Parse(dr[11].ToString());
                        }
                        else if (variable == "BeloppRow")
                        {
                            BerakningshjalpObject_Row beloppRow = new BerakningshjalpObject_Row();
                            beloppRow.Specifikation = dr[6].ToString();
                            beloppRow.Belopp = dr[7].ToString();
                            rtnObj.BeloppRowList.Add(beloppRow);
                        }
                    }
                }
                return rtnObj;
            }
            /// <summary>
            /// A record is empty when no row has an amount or text and Rubrik, Anteckningar and
            /// Formel are all empty; Summa and RadioButtonStatus are not checked.
            /// </summary>
            public static bool IsBerakningshjalpEmpty(BerakningshjalpObject obj)
            {
                double value = 0;
                for (int i = 0; i < obj.BeloppRowList.Count; i++)
                {
                    double.TryParse(obj.BeloppRowList[i].Belopp, out value);
                    if (value != 0)
                        return false;

                    if (obj.BeloppRowList[i].Specifikation != "")
                        return false;
                }

                if (obj.Anteckningar != "")
                    return false;

                if (obj.Rubrik != "")
                    return false;

                if (obj.Formel != "")
                    return false;

                return true;
            }
            /// <summary>
            /// Removes every row of one field's record; RemoveAt(i--) keeps the loop on the row
            /// that moved into slot i.
            /// </summary>
            public static void RemoveBerakningshjalp(BerakningshjalpObject obj)
            {
                System.Data.DataTable dt = GetDataTable();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.Rows[i];
                    if (obj.FormNo == Int64.Parse(dr[1].ToString())
                        && obj.MultNo == Int64.Parse(dr[2].ToString())
                        && obj.PageNo == Int64.Parse(dr[3].ToString())
                        && obj.FieldNo == Int64.Parse(dr[4].ToString()))
                    {
                        dt.Rows.RemoveAt(i--);
                    }
                }
            }

            /// <summary>
            /// Removes the records of all pages and fields of one form mult.
            /// </summary>
            public static void RemoveBerakningshjalp(CoreFormModel.Form form)
            {
                System.Data.DataTable dt = GetDataTable();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.Rows[i];
                    if (form.FormNo == Int64.Parse(dr[1].ToString())
                        && form.MultNo == Int64.Parse(dr[2].ToString()))
                    {
                        dt.Rows.RemoveAt(i--);
                    }
                }
            }

            public static bool BerakningshjalpExist(long formNo, long multNo, long pageNo, long fieldNo)
            {
                System.Data.DataTable dt = GetDataTable();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    System.Data.DataRow dr = dt.Rows[i];
                    if (formNo == Int64.Parse(dr[1].ToString())
                        && multNo == Int64.Parse(dr[2].ToString())
                        && pageNo == Int64.Parse(dr[3].ToString())
                        && fieldNo == Int64.Parse(dr[4].ToString()))
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Saves by replacing: the old rows go first, and an empty record is simply removed.
            /// Otherwise it writes five fixed rows (Rubrik, Summa, Anteckningar, Formel,
            /// RadioButtonStatus) and then one per amount row, so a record with 3 rows takes 8
            /// table rows. AcceptChanges then commits them. The table needs at least 12 columns.
            /// </summary>
            public static void SaveBerakningshjalp(BerakningshjalpObject obj)
            {
                RemoveBerakningshjalp(obj);

                if (IsBerakningshjalpEmpty(obj))
                    return;

                System.Data.DataTable dt = GetDataTable();
                System.Data.DataRow dr;
                int i = 0;

                dr = dt.NewRow();
                i = 0;
                dr[i++] = "Rubrik";
                dr[i++] = obj.FormNo.ToString();
                dr[i++] = obj.MultNo.ToString();
                dr[i++] = obj.PageNo.ToString();
                dr[i++] = obj.FieldNo.ToString();
                dr[i++] = obj.Rubrik;
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                i = 0;
                dr[i++] = "Summa";
                dr[i++] = obj.FormNo.ToString();
                dr[i++] = obj.MultNo.ToString();
                dr[i++] = obj.PageNo.ToString();
                dr[i++] = obj.FieldNo.ToString();
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = obj.Summa;
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                i = 0;
                dr[i++] = "Anteckningar";
                dr[i++] = obj.FormNo.ToString();
                dr[i++] = obj.MultNo.ToString();
                dr[i++] = obj.PageNo.ToString();
                dr[i++] = obj.FieldNo.ToString();
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                // Newlines in the note pass through FixNewlineSigns when written, just as
                // GetBerakningshjalp does when reading.
                dr[i++] = CoreFileSerializer.FileSerializer.Constants.FixNewlineSigns(obj.Anteckningar);
                dr[i++] = "";
                dr[i++] = "";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                i = 0;
                dr[i++] = "Formel";
                dr[i++] = obj.FormNo.ToString();
                dr[i++] = obj.MultNo.ToString();
                dr[i++] = obj.PageNo.ToString();
                dr[i++] = obj.FieldNo.ToString();
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = obj.Formel;
                dr[i++] = "";
                dt.Rows.Add(dr);

                dr = dt.NewRow();
                i = 0;
                dr[i++] = "RadioButtonStatus";
                dr[i++] = obj.FormNo.ToString();
                dr[i++] = obj.MultNo.ToString();
                dr[i++] = obj.PageNo.ToString();
                dr[i++] = obj.FieldNo.ToString();
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = "";
                dr[i++] = obj.RadioButtonStatus;

                dt.Rows.Add(dr);

                for (int j = 0; j < obj.BeloppRowList.Count; j++)
                {
                    dr = dt.NewRow();
                    i = 0;
                    dr[i++] = "BeloppRow";
                    dr[i++] = obj.FormNo.ToString();
                    dr[i++] = obj.MultNo.ToString();
                    dr[i++] = obj.PageNo.ToString();
                    dr[i++] = obj.FieldNo.ToString();
                    dr[i++] = "";
                    dr[i++] = obj.BeloppRowList[j].Specifikation;
                    dr[i++] = obj.BeloppRowList[j].Belopp;
                    dr[i++] = "";
                    dr[i++] = "";
                    dr[i++] = "";
                    dr[i++] = "";
                    dt.Rows.Add(dr);
                }

                dt.AcceptChanges();
            }
        }
        public class ControlObject
        {
            public int ctrl;
            public int name;
            public List<ControlObject> children;
        }

        /// <summary>
        /// Holds what the debug overlay took from a control: Values[0] is the original Tag and
        /// Values[1] the original Visibility.
        /// </summary>
        public class DebugInfoObject
        {
            public DebugInfoObject(params object[] values)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    Values.Add(values[i]);
                }
            }
            public List<object> Values = new List<object>();
            public void Clear()
            {
                Values.Clear();
            }
        }

        /// <summary>
        /// Record of a hint text on a control. The constructor saves the text box's own foreground
        /// and font size (the inner text box for a DateTimePicker) so they can be put back; other
        /// target types leave them null and 0.
        /// </summary>
        public class HintText
        {
            public object target;
            public string hintText;
            public Brush startTextBrush;
            public Brush hintTextColor;
            public double startFontSize;
            public double? hintTextFontSize;

            public HintText()
            {
            }
            public HintText(object Target, string HintText, Brush HintTextColor, double? HintTextFontSize)
            {
                target = Target;

                if (target.GetType() == typeof(TextBox))
                {
                    TextBox textBox = target as TextBox;
                    startTextBrush = textBox.Foreground;
                    startFontSize = textBox.FontSize;
                }
                else if (target.GetType() == typeof(DateTimePicker))
                {
                    DateTimePicker dateTimePicker = target as DateTimePicker;
                    TextBox textBox = MainCore.DateTimePicker_GetTextBox(dateTimePicker);
                    startTextBrush = textBox.Foreground;
                    startFontSize = textBox.FontSize;
                }

                hintText = HintText;
                hintTextColor = HintTextColor;
                hintTextFontSize = HintTextFontSize;
            }
        }

		/************************************************/
		#region Calculation
			public class Calculation
			{
				/// <summary>
				/// Error state shared by every call. The class is static and not reentrant, so one
				/// evaluation must finish before the next starts.
				/// </summary>
				private static bool HasError;
				private static bool ErrorIsSilent;
				/// <summary>
				/// Filters keys typed into a formula field. Digits, numpad digits, plus, minus,
				/// space, editing, arrow, tab, shift, return, comma, period and decimal keys pass,
				/// as do Shift with D7, D8, D9, Oem2 or Oem1, Divide, Multiply and dead-key
				/// results. All other keys are refused.
				/// </summary>
				public static bool IsKeyValidForCalculation(Key key)
				{
					bool test_1 = key == Key.D7 && (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true) || key == Key.Divide;
					bool test_2 = key == Key.D8 && (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true);
					bool test_3 = key == Key.D9 && (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true);
					bool test_4 = key == Key.Oem2 && (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true) || key == Key.Multiply;
					bool test_5 = key == Key.Oem1 && (Keyboard.IsKeyDown(Key.LeftShift) == true || Keyboard.IsKeyDown(Key.RightShift) == true);
					bool test_6 = key == Key.DeadCharProcessed;
					if (test_1 || test_4 || test_2 || test_3 || test_5 || test_6)
						return true;
					if ((key < Key.D0 || key > Key.D9) && (key < Key.NumPad0 || key > Key.NumPad9))
						if(key != Key.Subtract && key != Key.OemMinus)
							if(key != Key.Add && key != Key.OemPlus)
								if (key != Key.Space && key != Key.Back && key != Key.Delete && key != Key.OemComma && key != Key.OemPeriod && key != Key.Decimal && key != Key.Left && key != Key.Right && key != Key.Tab && key != Key.LeftShift && key != Key.RightShift && key != Key.Return && key != Key.Return)
									return false;

					return true;
				}
				/// <summary>
				/// Evaluates silently and reports whether any error was flagged; the computed value
				/// is discarded.
				/// </summary>
				public static bool GetIsValueValid(string text)
				{
					ErrorIsSilent = true;

					HasError = false;
					List<string> calculations = new List<string>();
					FillStringListFromText(text.Replace(" ", ""), ref calculations);
					CalculateValue(calculations);
					calculations.Clear();

					return (HasError == false);
				}
				/// <summary>
				/// Evaluates the text with spaces removed. Errors are shown as messages, and 0 is
				/// returned when parsing fails.
				/// </summary>
				public static double GetCalculatedValue(string text)
				{
					ErrorIsSilent = false;

					HasError = false;
					List<string> calculations = new List<string>();
					FillStringListFromText(text.Replace(" ", ""), ref calculations);
					double rtnDouble = CalculateValue(calculations);
					calculations.Clear();
					return rtnDouble;
				}
				/// <summary>
				/// The message appears only for GetCalculatedValue, because GetIsValueValid
				/// switches to silent mode; in both cases the error is recorded.
				/// </summary>
				private static void Error(string details)
				{
					if(ErrorIsSilent == false)
						QuickMessage.Show(details, "Fel i formeln", QuickMessage.Type.OK, QuickMessage.Image.Warning);
					HasError = true;
				}
				/// <summary>
				/// Splits text into tokens: each operator (+ - / * ^) is its own token and
				/// everything between is kept together, so parentheses stay attached to numbers:
				/// "(1+2)*3" gives "(1", "+", "2)", "*", "3". Adjacent operators are then joined
				/// into one token, e.g. "2*-3" gives "*-". HandleOperator does not accept that
				/// token, so such input ends in an error.
				/// </summary>
				private static void FillStringListFromText(string text, ref List<string> calculations)
				{
					string tmpString = "";
					for (int i = 0; i < text.Length; i++)
					{
						string tmpChar = text[i].ToString();

						if (isOperator(tmpChar))
						{
							if (tmpString != "")
							{
								calculations.Add(tmpString);
								tmpString = "";
							}
							calculations.Add(tmpChar);
						}
						else
						{
							tmpString += tmpChar;
						}
					}
					if (tmpString != "")
					{
						calculations.Add(tmpString);
					}

					//Sammanfoga operatorer
					for (int i = 1; i < calculations.Count; i++)
					{
						string tmpCtrl = calculations[i];
						string tmpCtrlBefore = calculations[i - 1];

						bool current = isOperator(tmpCtrl);
						bool before = isOperator(tmpCtrlBefore);

						// After RemoveAt the loop stays on the same index, so a run of three
						// operators also becomes one token.
						if (current && before)
						{
							calculations[i-1] = calculations[i - 1] + calculations[i]; //Sammanfogad operator ska in i den första operatorn
                            calculations.RemoveAt(i); //Den referensen ska tas bort
							i--;
						}
					}
				}
				/// <summary>
				/// Works on a copy so the caller's token list stays as it was. Any exception while
				/// calculating or parsing the result gives 0 and the syntax error.
				/// </summary>
				private static double CalculateValue(List<string> calculations)
				{
					List<string> tmpList = new List<string>();

					for (int i = 0; i < calculations.Count; i++)
						tmpList.Add(calculations[i]);

					double rtnDouble = 0;
					try
					{
						rtnDouble = Double.Parse((Calculate(tmpList)).ToString());
					}
					catch
					{
						rtnDouble = 0;
						Error("Syntaxen är inkorrekt.");
					}

					tmpList.Clear();

					return rtnDouble;
				}

				/// <summary>
				/// Maps a character position in the joined token text to the index of the token
				/// containing it. With tokens "(1", "+", "(2", position 3 falls inside "(2" and
				/// gives 2. A position past the end flags an error and returns -1.
				/// </summary>
				private static int GetIndexStringFromIndexChar(List<string> tmpList, int indexChar)
				{
					indexChar++;
					int currentIndexString = 0;
					for (int i = 0; i < tmpList.Count; i++)
					{
						int length = tmpList[i].Length;
						if (indexChar > currentIndexString && indexChar <= currentIndexString + length)
						{
							return i;
						}
						currentIndexString += length;
					}
					Error("Programmeringsfel");
					return -1;
				}
				private static string GetStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1)
				{
					int currentIndexChar = 0;
					bool foundChar0 = false;
					string returnString = "";

					for (int i = 0; i < tmpList.Count; i++)
					{
						for (int j = 0; j < tmpList[i].Length; j++)
						{
							if (indexChar0 == currentIndexChar)
								foundChar0 = true;

							if (foundChar0)
								returnString += tmpList[i][j].ToString();

							if (indexChar1 == currentIndexChar)
								break;

							currentIndexChar++;
						}
					}
					return returnString;
				}
				/// <summary>
				/// Deletes the characters at positions indexChar0 through indexChar1 of the joined
				/// text by marking them with § and then removing every §. A token that loses all
				/// its characters stays in the list as an empty string, so token indices computed
				/// beforehand stay valid.
				/// </summary>
				private static void RemoveIndexStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1)
				{
					int currentIndexChar = 0;
					bool foundChar0 = false;
					bool foundChar1 = false;

					for (int i = 0; i < tmpList.Count; i++)
					{
						for (int j = 0; j < tmpList[i].Length; j++)
						{
							if (indexChar0 == currentIndexChar)
								foundChar0 = true;

							if (foundChar0)
							{
								tmpList[i] = tmpList[i].Remove(j, 1);
								tmpList[i] = tmpList[i].Insert(j, "§");
							}

							if (indexChar1 == currentIndexChar)
							{
								foundChar1 = true;
								break;
							}

							currentIndexChar++;
						}
						if (foundChar1)
							break;
					}
					for (int i = 0; i < tmpList.Count; i++)
					{
						tmpList[i] = tmpList[i].Replace("§", "");
					}
				}
				/// <summary>
				/// Replaces positions indexChar0 through indexChar1 with replaceString. The
				/// characters are marked with §, the new text goes in at the first mark, the marks
				/// are removed, and tokens left empty are dropped from the list.
				/// </summary>
				private static void ReplaceIndexStringFromIndexChars(ref List<string> tmpList, int indexChar0, int indexChar1, string replaceString)
				{
					int currentIndexChar = 0;
					bool foundChar0 = false;
					bool foundChar1 = false;

					for (int i = 0; i < tmpList.Count; i++)
					{
						for (int j = 0; j < tmpList[i].Length; j++)
						{
							if (indexChar0 == currentIndexChar)
								foundChar0 = true;

							if (foundChar0)
							{
								tmpList[i] = tmpList[i].Remove(j, 1);
								tmpList[i] = tmpList[i].Insert(j, "§");
							}

							if (indexChar1 == currentIndexChar)
							{
								foundChar1 = true;
								break;
							}
							
							currentIndexChar++;
						}
						if (foundChar1)
							break;
					}
					for (int i = 0; i < tmpList.Count; i++)
					{
						// Only the first mark receives replaceString; the remaining marks are
						// removed below.
						int pos = tmpList[i].IndexOf('§');
						if (pos != -1)
						{
							tmpList[i] = tmpList[i].Insert(pos, replaceString);
							break;
						}
					}

					for (int i = 0; i < tmpList.Count; i++)
					{
						tmpList[i] = tmpList[i].Replace("§", "");
					}

					// Tokens emptied by the replacement are dropped here, unlike in
					// RemoveIndexStringFromIndexChars.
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
				/// Reduces the token list to one value: the innermost parentheses first, then
				/// strictly left to right with no operator precedence, so "2+3*4" gives 20. For
				/// "(1+(2*3))" the group 2*3 is found first and becomes 6, then (1+6) becomes 7.
				/// Recursion ends when one token is left.
				/// </summary>
				private static string Calculate(List<string> calculations)
				{
					// One token left: any parentheses still on it are stripped, and it is the
					// result.
					if (calculations.Count == 1)
					{
						//Tar bort parenteser
						calculations[0] = calculations[0].Replace("(", "");
						calculations[0] = calculations[0].Replace(")", "");
						return calculations[0];
					}

					int index0 = -1, index1 = -1;
					string sentence = "";
					for (int i = 0; i < calculations.Count; i++)
						sentence += calculations[i];

					// index0 ends as the last '(' seen before the first ')', so the pair found
					// encloses an innermost group.
					for (int i = 0; i < sentence.Length; i++)
					{
						string tmpString = sentence[i].ToString();

						if (tmpString.Contains("("))
							index0 = i;

						if (tmpString.Contains(")"))
						{
							index1 = i;
							break;
						}
					}

					if (index0 != -1 && index1 != -1)
					{
						int tmpStringIndex0 = GetIndexStringFromIndexChar(calculations, index0);
						int tmpStringIndex1 = GetIndexStringFromIndexChar(calculations, index1);

						// Both brackets are in one token, as in "(5)+1"; removing the two
						// characters leaves the plain number in that token. index1 - 1 is used
						// because removing '(' shifted the later positions by one.
						if (tmpStringIndex0 == tmpStringIndex1)
						{
							//Ersätt parenteserna direkt i removesträngen
							RemoveIndexStringFromIndexChars(ref calculations, index0, index0);
							RemoveIndexStringFromIndexChars(ref calculations, index1 - 1, index1 - 1);
						}
						else
						{
							// Ta bort "(" och ")" därifrån tecknet står i början eller slutet
							RemoveIndexStringFromIndexChars(ref calculations, index0, index0);
							// The second removal uses index1 - 1 because the first removal moved
							// the ')' one place left.
							RemoveIndexStringFromIndexChars(ref calculations, index1 - 1, index1 - 1);

							//Summera allt mellan index0 och index1
							string summaryString = "";
							// Folds the group's tokens left to right; the token bounds still fit
							// because emptied tokens were kept. The group's content now spans
							// positions index0 to index1 - 2, which the replacement below
							// overwrites with the result.
							for (int i = tmpStringIndex0; i <= tmpStringIndex1 - 2; i++)
							{
								if (!isOperator(calculations[i]))
								{
									string string0 = "";
									if (summaryString == "")
									{
										string0 = calculations[i].Replace("(", "").Replace(")", "");
									}
									else
									{
										string0 = summaryString;
									}

									string operatorString = calculations[i + 1];
									string string1 = calculations[i + 2].Replace("(", "").Replace(")", "");
									summaryString = HandleOperator(string0, string1, operatorString).ToString();
								}
							}

							//Ersätt med format efter den summerade strängen
							ReplaceIndexStringFromIndexChars(ref calculations, index0, index1 - 2, summaryString);
						}

						return Calculate(calculations);
					}

					// No brackets are left: all tokens are folded left to right, each step taking
					// the running result, the next operator and the next operand.
					string bufferString = "";
					for (int i = 0; i <= calculations.Count - 2; i++)
					{
						if (!isOperator(calculations[i]))
						{
							//Kollar om bufferSträng är tom, det vill säga att det är första slingan eller efter parenteserna
							string string0 = "";
							if (bufferString == "")
							{
								string0 = calculations[i];
							}
							else
							{
								//Om inte tömd sätts bufferstringen som sträng0
								string0 = bufferString;
							}

							//Hämtar operatorsträngen och värdeträng1
							string operatorString = calculations[i + 1];
							string string1 = calculations[i + 2];

							//Sätter i Buffern
							bufferString = HandleOperator(string0, string1, operatorString).ToString();
						}
					}

					//Ersätter Listan med mindre variabler
					calculations.Clear();
					calculations.Add(bufferString);

					return calculations[0];
				}
				/// <summary>
				/// Applies one operator to two operand strings. Dots are turned into commas before
				/// double.Parse, which uses the current culture, so "1.5" reads as 1.5 where the
				/// comma is the decimal separator. Division by zero gives an infinite double. An
				/// operator outside + - / * ^ flags an error and gives -1.
				/// </summary>
				private static object HandleOperator(string value0, string value1, string operatorInBetween)// +, -, *, /
				{
					if (operatorInBetween == "+" || operatorInBetween == "-" || operatorInBetween == "/" || operatorInBetween == "*"|| operatorInBetween == "^")
					{
						value0 = value0.Replace(".", ",");
						value1 = value1.Replace(".", ",");
						double number0 = double.Parse(value0);
						double number1 = double.Parse(value1);

						if (operatorInBetween == "+")
						{
							return number0 + number1;
						}
						else if (operatorInBetween == "-")
						{
							return number0 - number1;
						}
						else if (operatorInBetween == "/")
						{
							return number0 / number1;
						}
						else if (operatorInBetween == "*")
						{
							return number0 * number1;
						}
						else if (operatorInBetween == "^")
						{
							return Math.Pow(number0, number1);
						}
					}
					Error("Operatorn är felaktig");

					return -1;
				}

				private static bool isOperator(string text)
				{
					return text == "+" || text == "-" || text == "/" || text == "*" || text == "^";
				}
			}
		#endregion
		/************************************************/
		/*MultipleInterval
		 * 
		 * MultipleInterval temp = new MultipleInterval("1-2, 4, 7-12");
		 * if(temp.IsInInterval(Value)) {}
		 * 
		 * 
		 */

		public class MultipleInterval
		{
			private List<Interval> intervals = new List<Interval>();
			/// <summary>
			/// Parses a comma-separated list of single values and a-b ranges, ignoring spaces. Each
			/// part becomes an Interval; a single value becomes a range from itself to itself.
			/// </summary>
			public MultipleInterval(string multipleInterval)
			{
				string[] parts = multipleInterval.Split(',');
				foreach (string s in parts)
				{
					string range = s.Replace(" ", "");
					if (range.Contains("-"))
					{
						string[] bounds = range.Split('-');
						intervals.Add(new Interval(bounds[0], bounds[1]));
					}
					else
						intervals.Add(new Interval(range, range));
				}
			}
			/// <summary>
			/// string.Split always returns at least one part, so a newly built object always holds
			/// an interval and is valid; only Clear makes this false.
			/// </summary>
			public bool IsValid()
			{
				if (intervals.Count > 0)
					return true;

				return false;
			}

			/// <summary>
			/// True if any of the intervals contains value.
			/// </summary>
			public bool IsInInterval(string value)
			{
				for (int i = 0; i < intervals.Count; i++)
				{
					if (intervals[i].IsInInterval(value))
						return true;
				}
				return false;
			}
			public void Clear()
			{
				intervals.Clear();
			}
		}

		/*Interval
		 * 
		 * Interval temp = new Interval("1", "2");
		 * if(temp.IsInInterval(Value)) {}
		 * 
		 * 
		 * Interval.IsInInterval) jämför CompareTo strängar, om det går tolkar den dom som double.
		 * 
		 * string.CompareTo("0") < 0
		 * string.CompareTo("0") == 0
		 * string.CompareTo("0") > 0
		 */
		public class Interval
		{
			/// <summary>
			/// Bounds kept as text; IsInInterval compares them as numbers when it can.
			/// </summary>
			private string Value1 = "";
			private string Value2 = "";
			public Interval(string value1, string value2)
			{
				Value1 = value1;
				Value2 = value2;
			}
			public bool IsValid()
			{
				if (Value1 != "" && Value2 != "")
					return true;
				return false;
			}

			/// <summary>
			/// Inclusive test. It is numeric when the value and both bounds parse as doubles, so
			/// "10" lies in 9-12. Otherwise it uses string.CompareTo ordering, e.g. "b" lies
			/// between "a" and "c".
			/// </summary>
			public bool IsInInterval(string value)
			{
				double valueDouble, value1Double, value2Double;
				if (double.TryParse(value, out valueDouble) && double.TryParse(Value1, out value1Double) && double.TryParse(Value2, out value2Double))
				{
					if ((valueDouble.CompareTo(value1Double) >= 0 && valueDouble.CompareTo(value2Double) <= 0))
					{
						return true;
					}
				}
				else if ((value.CompareTo(Value1) >= 0 && value.CompareTo(Value2) <= 0))
				{
					return true;
				}
				return false;
			}
		}
		/************************************************/
		#region Operating System
			public static OS GetOS()
			{
				// Maps Environment.OSVersion to an OS value. Win32Windows is decided by minor
				// version (0, 10 or 90) and Win32NT by major version, with 6.0 Vista, 6.1 Windows
				// 7 and any other 6.x Windows_8. Other platforms or versions, such as major 10,
				// throw NotSupportedException.
				OperatingSystem os = Environment.OSVersion;
				switch (os.Platform)
				{
					case PlatformID.Win32Windows:
						switch (os.Version.Minor)
						{
							case 0:
								return OS.Windows_95;
							case 10:
								if (os.Version.Revision.ToString() == "2222A")
									return OS.Windows_98_Second_Edition;
								else
									return OS.Windows_98;
							case 90:
								return OS.Windows_Me;
						}
						break;
					case PlatformID.Win32NT:
						switch (os.Version.Major)
						{
							case 3:
								return OS.Windows_NT_3_51;
							case 4:
								return OS.Windows_NT_4_0;
							case 5:
								if (os.Version.Minor == 0)
									return OS.Windows_2000;
								else
									return OS.Windows_XP;
							case 6:
								if (os.Version.Minor == 0)
									return OS.Windows_Vista;
								else if(os.Version.Minor == 1)
									return OS.Windows_7;
                                else
                                    return OS.Windows_8;
						}
						break;
				}
				throw new NotSupportedException();
			}
#endregion
		/************************************************/
		#region DebugTimer
			public class DebugTimer
			{
				/// <summary>
				/// Start time shared by all callers; MinValue means Start has not been called since
				/// the last Stop.
				/// </summary>
				private static DateTime debugTimer = DateTime.MinValue;
				public static void Start()
				{
					debugTimer = DateTime.Now;
				}
				/// <summary>
				/// Shows the seconds elapsed since Start in a message and resets, so each Start
				/// pairs with one Stop.
				/// </summary>
				public static void Stop()
				{
					if (debugTimer == DateTime.MinValue)
					{
						QuickMessage.Show("Funktionen Start måste kallas innan funktionen Stop.", QuickMessage.Image.Warning);
						return;
					}
					DateTime end = DateTime.Now;
					TimeSpan resultTimeSpan = end.Subtract(debugTimer);
					debugTimer = DateTime.MinValue;
					string timeString = resultTimeSpan.TotalSeconds.ToString();
					QuickMessage.Show("Det gick " + timeString + " sekunder mellan kallningen av funktionerna Start och Stop.", timeString + " sekunder");
				}
			}
		#endregion
		/***********************************************/

        #region GetStyleAndResources
        public static Style GetDefaultTextBoxStyle()
        {
            // Each resource is loaded once from the main window's resources. SetMainWindow must
            // have run first, and FindResource throws when the key is missing.
            if (defaultTextBoxStyle == null)
                defaultTextBoxStyle = mainWindow.FindResource("DefaultTextBoxStyle") as Style;

            return defaultTextBoxStyle;
        }
        public static Style GetReadOnlyTextBoxStyle()
        {
            if (readOnlyTextBoxStyle == null)
                readOnlyTextBoxStyle = mainWindow.FindResource("ReadOnlyTextBoxStyle") as Style;

            return readOnlyTextBoxStyle;
        }
        public static Style GetReadOnlyTextOnlyTextBoxStyle()
        {
            if (readOnlyTextOnlyTextBoxStyle == null)
                readOnlyTextOnlyTextBoxStyle = mainWindow.FindResource("ReadOnlyTextOnlyTextBoxStyle") as Style;

            return readOnlyTextOnlyTextBoxStyle;
        }
        public static Style GetDefaultDataGridTextBoxStyle()
        {
            if (defaultDataGridTextBoxStyle == null)
                defaultDataGridTextBoxStyle = mainWindow.FindResource("DefaultDataGridTextBoxStyle") as Style;

            return defaultDataGridTextBoxStyle;
        }
        public static Style GetDefaultMonthCalendarStyle()
        {
            if (defaultMonthCalendarStyle == null)
                defaultMonthCalendarStyle = mainWindow.FindResource("DefaultCalendarStyle") as Style;

            return defaultMonthCalendarStyle;
        }
        public static Brush GetDefaultListItemMouseOverBrush()
        {
            if (defaultListItemMouseOverBrush == null)
                defaultListItemMouseOverBrush = mainWindow.FindResource("DefaultListItemMouseOverBrush") as Brush;

            return defaultListItemMouseOverBrush;
        }
        public static Brush GetDefaultListItemSelectedBrush()
        {
            if (defaultListItemSelectedBrush == null)
                defaultListItemSelectedBrush = mainWindow.FindResource("DefaultListItemSelectedBrush") as Brush;

            return defaultListItemSelectedBrush;
        }
        public static ControlTemplate GetDefaultButtonTemplate()
        {
            if (defaultButtonTemplate == null)
                defaultButtonTemplate = mainWindow.FindResource("NormalGreyGlassBtn") as ControlTemplate;

            return defaultButtonTemplate;
        }
        public static TextBox DateTimePicker_GetTextBox(DateTimePicker dateTimePicker)
        {
            // Looks up the named part inside the picker's applied template; null when the part
            // isn't there.
            return dateTimePicker.Template.FindName("PART_EditableTextBox", dateTimePicker) as TextBox;
        }
        public static MonthCalendar DateTimePicker_GetMonthCalendar(DateTimePicker dateTimePicker)
        {
            return dateTimePicker.Template.FindName("PART_MonthCalendar", dateTimePicker) as MonthCalendar;
        }
        #endregion

		/// <summary>
		/// Checks whether a loaded Canvas or Grid belongs to the selected mult tab: the first two
		/// '_'-separated parts of its name must equal the tab's name, so "P_ABC_1" matches tab
		/// "P_ABC". The name must have at least two parts.
		/// </summary>
		public bool ProcessLoaded(object sender)
		{
			//Hämta aktuell rottabItem
			TabItem rootTabItem = GetRootTabItem();

			string name = "";

			if (sender.GetType() == typeof(Canvas))
			{
				name = ((Canvas)sender).Name;
			}
			else if (sender.GetType() == typeof(Grid))
			{
				name = ((Grid)sender).Name;
			}

			string[] words = name.Split('_');
			name = words[0] + "_" + words[1];

			if (rootTabItem.Name != name)
				return false;

			return true;
		}
		/// <summary>
		/// Appends a readable report of an exception and its inner exceptions to refString. Call it
		/// with currentExceptionLevel 0: that first level also writes the time, the program name
		/// and version, and every Win32_OperatingSystem property from WMI except SerialNumber.
		/// </summary>
		public static void GetFullExceptionText(Exception e, ref string refString, ref
            int currentExceptionLevel, string applicationName, string programVersion)
        {
			//Om det är första exception loopen ska programmversionen och Windows operativsystemsspecifikationerna sparas.
			if(currentExceptionLevel == 0)
			{
			    refString += DateTime.Now.ToString();
				refString += Environment.NewLine;
				refString = refString + "Programversion: " + applicationName + " " + programVersion;
				refString += Environment.NewLine;
				refString += Environment.NewLine;
				ManagementObjectSearcher MOS = new
                      ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
               
				ManagementObjectCollection MOC = MOS.Get();                
				foreach (ManagementObject MO in MOC)
				{
					foreach (PropertyData PD in MO.Properties)
					{
						if (PD.Name != "SerialNumber")
						{
							refString = refString + PD.Name + " = " + PD.Value;
							refString += Environment.NewLine;
						}
					}
				}
			}


            // Levels count from 1 in the output, the tab indent is level - 1, and the level is
            // restored before returning.
            currentExceptionLevel++;
            string tabs = new string('\t', currentExceptionLevel - 1);
            refString += Environment.NewLine;
            refString = refString + tabs + "*** Exception Level " + currentExceptionLevel.ToString()
                        + " + ***************************************";
            refString += Environment.NewLine;
            refString = refString + tabs + "ExceptionType: " + e.GetType().Name.ToString();
            refString += Environment.NewLine;
            refString += Environment.NewLine;

            refString = refString + tabs + "HelpLine: " + e.HelpLink;
            refString += Environment.NewLine;
            refString += Environment.NewLine;
            refString = refString + tabs + "Message: " + e.Message;
            refString += Environment.NewLine;
            refString += Environment.NewLine;
            refString = refString + tabs + "Source: " + e.Source;
            refString += Environment.NewLine;
            refString += Environment.NewLine;
            refString = refString + tabs + "StackTrace:" + Environment.NewLine + e.StackTrace;
            refString += Environment.NewLine;
            refString += Environment.NewLine;
            refString = refString + tabs + "TargetSite: " + e.TargetSite;
            refString += Environment.NewLine;
            refString += Environment.NewLine;
            refString = refString + tabs + "Data:";
            refString += Environment.NewLine;
            foreach (System.Collections.DictionaryEntry de in e.Data)
            {
                refString = refString + tabs + "\t" + de.Key + " : " + (de.Value == null ? "null" : de.Value.ToString());
                refString += Environment.NewLine;
            }
            refString += Environment.NewLine;

            // Inner exceptions are written by recursive calls, each one level deeper and one tab
            // further in.
            Exception innerException = e.InnerException;
            while (innerException != null)
            {
                GetFullExceptionText(innerException, ref refString, ref currentExceptionLevel, applicationName, programVersion);

                if (currentExceptionLevel > 1)
                {
                    innerException = innerException.InnerException;
                }
                else
                {
                    innerException = null;
                }
            }
            currentExceptionLevel--;
        }

		/// <summary>
		/// Makes the loaded form the event manager's current form and removes all hint texts; an
		/// unknown key does nothing.
		/// </summary>
		public void OnFormLoaded(long formNo, long multNo)
		{
			Form formToLoad = FormModel.GetForm(formNo, multNo);

			if (formToLoad != null)
			{
				CoreEventManager.EventManager.Instance.SetCurrentForm(formToLoad);

				DestroyAllHintTexts();
			}
		}
		/// <summary>
		/// When the overlay is on, it is switched off for the closing form's root Canvas without
		/// reloading values, and wantsToShowDebugInfo records that it was on. Warnings are
		/// reinitialised in every case.
		/// </summary>
		public void OnFormUnloaded(long formNo, long multNo, object rootUIElement)
		{
			if (showDebugInfo)
			{
				SetShowDebugInfo(false, false, rootUIElement as Canvas);
				wantsToShowDebugInfo = true;
			}
			WarningManager.Instance.ReInitialize();
		}

        /// <summary>
        /// Hook consulted by CheckForInternetConnection; returning false skips the check and marks
        /// the connection absent.
        /// </summary>
        public virtual bool ShowInternetPage()
        {
            return true;
        }

        #region Colors
        /// <summary>
        /// Colour hooks called while tabs and the start page are built; empty in this class.
        /// </summary>
        public virtual void SetupWorksheetBackgroundBrush(ScrollViewer scrollViewer)
        {
        }
        public virtual void SetupWorksheetBorderBrush(TabControl tabControl)
        {
        }
        public virtual void SetupMainTabCtrlBrush(TabControl tabControl)
        {
        }
        public virtual void SetupWebBrowserBackgroundBrush(TabControl tabControl)
        {
        }
        #endregion

		/// <summary>
		/// Save and load hooks. GetSaveList gives the list SendFile serializes, and GetLoadList
		/// converts a deserialized list into the five model slots RecreateDocument expects. Both
		/// return null in this class.
		/// </summary>
		public virtual System.Collections.Generic.List<object> GetSaveList(bool showLoadingDialog = false)
		{
			return null;
		}
		public virtual System.Collections.Generic.List<object> GetLoadList(System.Collections.Generic.List<object> values, bool openToApplication = true)
		{
			return null;
		}

		/// <summary>
		/// Hook overload with no page or field; returns false in this class.
		/// </summary>
		public virtual bool ShowForm(long formNo, long multNo)
        {
			return false;
        }
        /// <summary>
        /// Makes sure the top-level tab of formNo holds a mult tab for every form in that tab
        /// control, in Formlist order, and then selects that top-level tab. Returns true when at
        /// least one tab was created.
        /// </summary>
        public bool CreateGUIForm(long formNo, long pageNo, long fieldNo, long multNo)
        {
            TabControl control = (TabControl)mainWindow.FindName("mainTabCtrl");
			control.Background = control.Tag as Brush;
            
            // Form, page and mult are reset to 0, and the field number is stored, before any tab
            // is built.
            FormNo = 0;
            PageNo = 0;
            MultNo = 0;
			FieldNo = fieldNo;

			string tabControlID = CoreInfo.ApplicationInfo.FormInfo.GetMainTabCtrl_ID(formNo);

			TabItem mainTabItem = null;
			foreach (TabItem tItem in control.Items)
			{
				// Case-insensitive match. An unknown ID leaves mainTabItem null, and the line after
				// the loop throws.
				if (tItem.Name.ToUpper() == tabControlID.ToUpper())
				{
					mainTabItem = tItem;
					break;
				}                
			}                

			TabControl subControl = mainTabItem.Content as TabControl;
			string subControlID = subControl.Name;

			bool createMults = true;
			bool created = false;
			// A form already shown as a tab (same worksheet name and mult Tag) is skipped. If the
			// requested form already has its tab, reaching it ends the scan, and later forms are
			// not examined.
			for (int i = 0; i < FormModel.Formlist.Count; i++)
			{
				//Hämta formen från klassen
				Form form = FormModel.Formlist[i] as Form;
				string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo);
				string tmpTabCtrl_ID = CoreInfo.ApplicationInfo.FormInfo.GetTabCtrl_ID(form.FormNo);

				if (subControlID == tmpTabCtrl_ID)
				{
					long tmpMultNo = form.MultNo;
					foreach (TabItem tabCreated in subControl.Items)
					{
						//Om en tabItem redan skapats med det formNo och multNo som finns i Formlist.
						if (tabCreated.Name == worksheetName && ((long)tabCreated.Tag) == tmpMultNo)
						{
							createMults = false;
							break;
						}
					}                        

					if (createMults)
					{
						CreateGUIMult(form.FormNo, form.FormNo * 1000, 0, form.MultNo, subControl);
						created = true;
					}
					else
					{
						if (form.FormNo == formNo && form.MultNo == multNo)
							break;
						else
							createMults = true;
					}
				}
			}
			mainTabItem.IsSelected = true;

            return created;
        }
        /// <summary>
        /// Adds a mult tab for (formNo, multNo) to tabCtrl, with its page tabs, in sorted position,
        /// then selects and focuses it. The header is the mult number for DIALOGFORM forms, the
        /// plain name when the form has one mult, and otherwise the name with the total mult count,
        /// e.g. "Name - 3" whenever three mults exist.
        /// </summary>
        public void CreateGUIMult(long formNo, long pageNo, long fieldNo, long multNo, TabControl tabCtrl)
        {
            TabItem tmpTabItemToFormMult = new TabItem();

            TextBlock headerText = new TextBlock();
            headerText.Margin = new Thickness(0, 0, 0, 0);
            headerText.TextTrimming = TextTrimming.CharacterEllipsis;

            Grid tmpGrid = new Grid();

            tmpGrid.MouseEnter += new MouseEventHandler(TabItemToFormMouseEnter);

            tmpTabItemToFormMult.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));

            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);

            string visualFormName = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(worksheetName);

            bool isDialog = (int)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo) == (int)Serie.DIALOGFORM;

            headerText.MaxWidth = 90;

            long multCount = 0;

            for (long i = FormModel.GetFirstMultNo(formNo); i != 0; i = FormModel.GetNextMultNo(formNo, i))
                multCount++;

			headerText.Text = isDialog ? multNo.ToString() : (multCount == 1 ? visualFormName : visualFormName + " - " + multCount.ToString());
            tmpGrid.Children.Add(headerText);
            tmpTabItemToFormMult.Header = tmpGrid;
            tmpTabItemToFormMult.Name = worksheetName;

            tmpTabItemToFormMult.Tag = multNo;
            tmpTabItemToFormMult.Content = CreateGUIPage(formNo, pageNo, fieldNo, multNo);

            // Forms whose tab FormInfo marks as hidden still get a tab, only collapsed, so code
            // that counts tabs sees it.
            if (CoreInfo.ApplicationInfo.FormInfo.IsTabHidden(formNo))
                tmpTabItemToFormMult.Visibility = Visibility.Collapsed;

            int pos = GetTabItemIndexPos(formNo, multNo, headerText.Text, tabCtrl);
            tabCtrl.Items.Insert(pos, tmpTabItemToFormMult);
            tabCtrl.SelectedIndex = pos;

            UpdateNothingAddedMessageOnTab(tabCtrl.Parent as TabItem);

            tmpTabItemToFormMult.Focus();
        }
		/// <summary>
		/// functionDescription: I denna loopen sätts även formens PageCtrl ifall det finns flera sidor, alla får PageNo 1,2,3..
		/// </summary>
		/// <param name="formNo"></param>
		/// <param name="pageNo"></param>
		/// <param name="fieldNo"></param>
		/// <param name="multNo"></param>
		/// <returns></returns>
		public TabControl CreateGUIPage(long formNo, long pageNo, long fieldNo, long multNo)
        {
            // Builds one page tab per page. The first page template is loaded only to copy its
            // canvas size. Every page gets ScrollViewer (auto scroll bars) > Viewbox > Canvas of
            // that size > ContentControl, and BindFormToTemplate fills the ContentControl with the
            // page's template; it relies on this exact nesting and on the ContentControl being
            // child 0.
            TabControl tmpTabControl = new TabControl();

            // The page count comes from the form's first mult, or is 1 when the form has none.
            long noOfPages = GetFormNoOfPages(formNo);

			string templateName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_1";
			Canvas canvas = ((ControlTemplate)MainWindow.FindResource(templateName)).LoadContent() as Canvas;

			for (int i = 1; i <= noOfPages; i++)
            {
				ContentControl tmpContentCtrl = new ContentControl();

				ScrollViewer scrollViewer = new ScrollViewer();
				scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
				scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

                TabItem tmpTabItem = new TabItem();

				Viewbox viewbox = new Viewbox();

				Canvas tmpCanvas = new Canvas();
				tmpCanvas.Width = canvas.Width;
				tmpCanvas.Height = canvas.Height;
				tmpCanvas.Children.Add(tmpContentCtrl);

				viewbox.Child = tmpCanvas;
				scrollViewer.Content = viewbox;

                tmpTabItem.Content = scrollViewer;
                tmpTabItem.FontWeight = FontWeights.Normal;
				tmpTabItem.Name = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
				// Page tag is formNo*1000 plus 5 per page: form 12, page 3 gives (12000000 +
				// 10000) / 1000 = 12010. GetPageNo turns it back into 3.
				tmpTabItem.Tag = (formNo*1000000 + (i-1) * 5000) / 1000;

				// A single-page form hides its page tab header; several pages get their names from
				// FormInfo.
				if (noOfPages > 1)
					tmpTabItem.Header = CoreInfo.ApplicationInfo.FormInfo.GetPageName(formNo, i);
				else
					tmpTabItem.Visibility = Visibility.Collapsed;

				tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));

				SetupWorksheetBackgroundBrush(scrollViewer);
				SetupWorksheetBorderBrush(tmpTabControl);
				
				//Försöker skapa relevant template till formuläret
                BindFormToTemplate(formNo, (long)tmpTabItem.Tag, fieldNo, multNo, tmpTabItem);

                tmpTabControl.Items.Add(tmpTabItem);
            }

            return tmpTabControl;
        }
        /// <summary>
        /// Removes any placeholder page from a top-level tab. If that tab is selected and shows no
        /// form (no mult tabs, or only one belonging to a hidden-tab form), it adds a collapsed but
        /// selected placeholder page that shows a message.
        /// </summary>
        public void UpdateNothingAddedMessageOnTab(TabItem tabItem)
        {
            if (tabItem == null)
                return;

            TabControl tmpTabControl = tabItem.Content as TabControl;

            for (int i = 0; i < tmpTabControl.Items.Count; i++)
            {
                TabItem tmpTabItem = tmpTabControl.Items[i] as TabItem;
                if (tmpTabItem.Name == "NothingAddedMessageTab")
                {
                    tmpTabControl.Items.Remove(tmpTabItem);
                    break;
                }
            }

            if (tabItem.IsSelected)
            {
                if (tmpTabControl.Items.Count == 0 || (tmpTabControl.Items.Count == 1
                    && CoreInfo.ApplicationInfo.FormInfo.IsTabHidden(
                    CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(((TabItem)tmpTabControl.Items[0]).Name.ToString()))))
                {
						Grid grid = new Grid();
						grid.VerticalAlignment = VerticalAlignment.Center;
						ColumnDefinition columnDefinition = new ColumnDefinition();
						grid.ColumnDefinitions.Add(columnDefinition);
						RowDefinition rowDefinition0 = new RowDefinition();
						RowDefinition rowDefinition1 = new RowDefinition();
						RowDefinition rowDefinition2 = new RowDefinition();
						grid.RowDefinitions.Add(rowDefinition0);
						grid.RowDefinitions.Add(rowDefinition1);
						grid.RowDefinitions.Add(rowDefinition2);

						// The message lines come from the TabControl's Uid, split at '#'.
						string[] messageParts = tmpTabControl.Uid.ToString().Split('#');
						for (int i = 0; i < messageParts.Length; i++)
						{
							TextBlock textblock = new TextBlock();
							textblock.Text = messageParts[i].ToString();
							textblock.FontSize = 20;
							textblock.FontFamily = new FontFamily("Arial");
							textblock.HorizontalAlignment = HorizontalAlignment.Center;
							textblock.VerticalAlignment = VerticalAlignment.Center;

							// Three rows are defined; a Grid places a fourth or later line, whose
							// row index is past the end, in its last row.
							Grid.SetColumn(textblock, 0);
							Grid.SetRow(textblock, i);

							grid.Children.Add(textblock);
						}

						TabItem nothingAddedTabItem = new TabItem();
						nothingAddedTabItem.Content = grid;
						nothingAddedTabItem.Name = "NothingAddedMessageTab";
						nothingAddedTabItem.Visibility = Visibility.Collapsed;
						tmpTabControl.Items.Add(nothingAddedTabItem);
						tmpTabControl.SelectedIndex = tmpTabControl.Items.IndexOf(nothingAddedTabItem);

						// With no form shown, the GUI and context label are reset through hooks
						// with form 0, the zoom slider is hidden, and the last-loaded-form record
						// is cleared.
						UpdateGUI(0, 0);
						UpdateContextPanelLabel(0, 0);

						ShowScaleSlider(false);
						ResetLastFormLoaded();
						// A dummy Form becomes the current form, numbered long.MaxValue minus the
						// top-level tab's index (e.g. MaxValue - 2 for the third tab), so each
						// empty tab has its own number.
						Form tmpForm = new Form();
						int index = ((TabControl)tabItem.Parent).Items.IndexOf(tabItem);
						tmpForm.FormNo = (long.MaxValue - index);
						CoreEventManager.EventManager.Instance.SetCurrentForm(tmpForm);

						// Focus is reset once the placeholder grid is loaded.
						grid.Loaded += new RoutedEventHandler(NothingAddedGrid_Loaded);
                }
            }
        }

        public virtual void ResetLastFormLoaded()
        { 
            
        }
        void NothingAddedGrid_Loaded(object sender, RoutedEventArgs e)
        {
            MainCore.FixTabItemFocusBugs(sender);
        }
        public static void FixTabItemFocusBugs(object element)
        {
            // Moves keyboard focus into element by briefly adding a TextBox to its children,
            // focusing it and removing it again. element must be exactly a Canvas or a Grid.
            // Internal_FixingTabItemFocusBugs is true for the duration.
            UIElementCollection tmpCollection = null;
			if (element.GetType() == typeof(Canvas))
			{
				tmpCollection = (element as Canvas).Children;
			}
            if (element.GetType() == typeof(Grid))
            {
                tmpCollection = (element as Grid).Children;
            }

            Internal_FixingTabItemFocusBugs = true;
            TextBox tmpTextBox = new TextBox();
            tmpCollection.Add(tmpTextBox);
            tmpTextBox.Focus();
            Keyboard.Focus(tmpTextBox);
            tmpCollection.Remove(tmpTextBox);
            Internal_FixingTabItemFocusBugs = false;
        }

        public void ResetForegroundColor(TabControl tabControl)
        {
            //Gör mindre text grå med etiketterna
            foreach (TabItem tmpTabItem in tabControl.Items)
            {
                tmpTabItem.FontWeight = FontWeights.Normal;
                tmpTabItem.Foreground = Brushes.Gray;
            }
        }
        /// <summary>
        /// Converts a page tag back to a page index: form 12 with tag 12010 gives (12010 - 12000) /
        /// 5 + 1 = 3, and the base tag 12000 gives 1. Tags at or below the base just get 1 added.
        /// </summary>
        public long GetPageNo(long aFormNo, long aPageNo)
        {
            long formStartPageNo = aFormNo * 1000;
            long pageNo = aPageNo - formStartPageNo;
            if (pageNo > 0)
            {
                pageNo = pageNo / 5 + 1;
            }
            else
            {
                pageNo++;
            }
            return pageNo;
        }
        public long GetFormNoOfPages(long formNo)
        {
            Form tmpForm = FormModel.GetForm(formNo, FormModel.GetFirstMultNo(formNo));
            if (tmpForm != null)
            {
                return tmpForm.NoOfPages;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Finds the form number a ribbon button or tree item stands for: a button's Name if it
        /// contains "P_", otherwise its trimmed Tag, and a tree item's Tag. Any other sender, or a
        /// tree item without a Tag, gives 0.
        /// </summary>
        public long ExtractFormNoFromSender(object sender)
        {
            string name = "";
            long formNo = 0;

            if (sender.GetType() == typeof(RibbonButton))
            {
                RibbonButton btn = sender as RibbonButton;
                name = btn.Name;

                if (name == "" || !name.Contains("P_"))
                    name = btn.Tag.ToString().Trim();

                formNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(name);
            }
            else if (sender.GetType() == typeof(TreeViewItem))
            {
                TreeViewItem tvi = sender as TreeViewItem;
                if (tvi.Tag != null)
                {
                    formNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tvi.Tag.ToString());
                }
            }

            return formNo;
        }

        /// <summary>
        /// Builds the mult tab for (formNo, multNo), unselected, with its pages, in the tab control
        /// named control. When the form has several mults, the header numbers the mult by its
        /// position in the chain: with mults 1, 4 and 7, mult 7 reads "Name - 3" and mult 1 just
        /// "Name".
        /// </summary>
        public void CreateTabItemToWorksheet(long formNo, long multNo, string control)
        {
            TabControl tabCtrlToWorksheetControl = mainWindow.FindName(control) as TabControl;

            TabItem tmpTabItemToFormMult = new TabItem();

            TextBlock headerText = new TextBlock();
            headerText.Margin = new Thickness(0, 0, 0, 0);
            headerText.TextTrimming = TextTrimming.CharacterEllipsis;

            Grid tmpGrid = new Grid();

            tmpGrid.MouseEnter += new MouseEventHandler(TabItemToFormMouseEnter);

            tmpTabItemToFormMult.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));

            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);

            string visualFormName = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(worksheetName);

            headerText.MaxWidth = 90;

            long lastMult = FormModel.GetLastMultNo(formNo);
            long firstMult = FormModel.GetFirstMultNo(formNo);

            if (lastMult != firstMult)
            {
                int i = 1;
                for (; firstMult != 0; firstMult = FormModel.GetNextMultNo(formNo, firstMult))
                {
                    if (firstMult == multNo)
                    {
                        visualFormName = i > 1 ? visualFormName + " - " + i.ToString() : visualFormName;
                        break;
                    }
                    i++;
                }
            }

            headerText.Text = visualFormName;

            tmpGrid.Children.Add(headerText);
            tmpTabItemToFormMult.Header = tmpGrid;
            tmpTabItemToFormMult.Name = worksheetName;
            tmpTabItemToFormMult.Tag = multNo;
            tmpTabItemToFormMult.Content = CreateGUIPage(formNo, formNo * 1000, 0, multNo);

            if (CoreInfo.ApplicationInfo.FormInfo.IsTabHidden(formNo))
                tmpTabItemToFormMult.Visibility = Visibility.Collapsed;

            // The position is computed from visualFormName, which already carries the number.
            int pos = GetTabItemIndexPos(formNo, multNo, visualFormName, tabCtrlToWorksheetControl);
            tabCtrlToWorksheetControl.Items.Insert(pos, tmpTabItemToFormMult);

            UpdateNothingAddedMessageOnTab(tabCtrlToWorksheetControl.Parent as TabItem);
        }
        /// <summary>
        /// Removes the first mult tab that matches the form and mult, then renumbers the remaining
        /// ones. The loop stops right after removing, because changing Items during a foreach would
        /// throw.
        /// </summary>
        public void DeleteTabItemToWorksheet(long formNo, long aMultNo, string control)
        {
            TabControl tabCtrlToWorksheetControl = mainWindow.FindName(control) as TabControl;

            foreach (TabItem tmpTabItem in tabCtrlToWorksheetControl.Items)
            {
                if (CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name) == formNo
                    && (long)tmpTabItem.Tag == aMultNo)
                {
                    tabCtrlToWorksheetControl.Items.Remove(tmpTabItem);
                    UpdateTabItemCtrlMults(formNo, control);
                    break;
                }
            }
        }
        /// <summary>
        /// Renumbers the headers of a form's mult tabs in tab order: the first gets the plain name,
        /// the next "Name - 2", and so on. After the middle of three is deleted, the others read
        /// "Name" and "Name - 2".
        /// </summary>
        public void UpdateTabItemCtrlMults(long formNo, string control)
        {
            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
            string visualFormName = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(worksheetName);

            TabControl tabCtrl = mainWindow.FindName(control) as TabControl;

			int count = 1;
			foreach (TabItem tItem in tabCtrl.Items)
            {
				if (CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tItem.Name) == formNo)
                {
					TextBlock itemBlock = (((Grid)tItem.Header).Children[0] as TextBlock);
					itemBlock.Text = count == 1 ? visualFormName : visualFormName + " - " + count.ToString();

					count++;
                }                
            }
        }
        /// <summary>
        /// Sets the header of the matching mult tab to GetTabItemToWorksheetText, a hook that
        /// returns an empty string in this class. Every tab scanned must have a Grid header,
        /// because the header is cast before the match is checked.
        /// </summary>
        public void UpdateTabItemToWorksheetText(long formNo, long aMultNo, string control)
        {
            TabControl rootCtrl = mainWindow.FindName(control) as TabControl;
            TextBlock itemBlock = null;
            foreach (TabItem tmpTabItem in rootCtrl.Items)
            {
                itemBlock = (((Grid)tmpTabItem.Header).Children[0] as TextBlock);
                if (CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name) == formNo
                    && (long)tmpTabItem.Tag == aMultNo)
                {
                    string formName = GetTabItemToWorksheetText(formNo, aMultNo);
                    itemBlock.Text = formName;
                    break;
                }
            }
        }
        /// <summary>
        /// Bolds the button for a form mult in a StackPanel of buttons and gives it the mouse-over
        /// brush. Every child must be a Button whose Tag holds a mult number.
        /// </summary>
        public void UpdateColorOnButtonToWorksheet(long formNo, long aMultNo, string control)
        {
            StackPanel worksheetControl = mainWindow.FindName(control) as StackPanel;
            System.Collections.IEnumerator enumWorksheetCtrl = worksheetControl.Children.GetEnumerator();
            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);

            while (enumWorksheetCtrl.MoveNext())
            {
                Button tmpButton = (Button)enumWorksheetCtrl.Current;
                long tmpMult = long.Parse(tmpButton.Tag.ToString());
                if (tmpButton.Name == worksheetName && tmpMult == aMultNo)
                {
                    tmpButton.FontWeight = FontWeights.Bold;
                    tmpButton.Foreground = GetDefaultListItemMouseOverBrush();
                    return;
                }
            }
        }
        /// <summary>
        /// Colours a mult tab green when the form is marked finished, otherwise grey; then the
        /// warning level overrides: grey for Ok on an unfinished form, red for Alvarlig, yellow for
        /// Kontroll. A finished form with warning level Ok stays green. Without a WarningManager
        /// only the finished colour is applied.
        /// </summary>
        public void UpdateTabItemToWorksheetStatus(long formNo, long aMultNo, string control)
        {
            TabControl rootCtrl = mainWindow.FindName(control) as TabControl;

            string worksheetName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
            foreach (TabItem tmpTabItem in rootCtrl.Items)
            {
                // The Tag is parsed from its text, and a missing Tag counts as mult 0.
                long tmpMult = tmpTabItem.Tag != null ? long.Parse(tmpTabItem.Tag.ToString()) : 0;
                if (tmpTabItem.Name == worksheetName && tmpMult == aMultNo)
                {
                    Form tmpForm = FormModel.GetForm(formNo, aMultNo);

                    if(tmpForm != null)
                    {
                        if (tmpForm.Finished)
                        {
                            tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 0, 159, 013));
                        }
                        else
                        {
                            tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));
                        }

						if (WarningManager.Instance == null)
							break;

                        // varningsnivå fältet..           
                        WarningManager.FormWarningType formWarningType = WarningManager.Instance.GetWarningType(tmpForm.FormNo, tmpForm.MultNo);
                        if (formWarningType == WarningManager.FormWarningType.Ok && !tmpForm.Finished)
                        {
                            tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 210, 210, 210));
                        }
                        else if (formWarningType == WarningManager.FormWarningType.Alvarlig)
                        {
                            tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 194, 64, 58));
                        }
                        else if (formWarningType == WarningManager.FormWarningType.Kontroll)
                        {
                            tmpTabItem.Background = new SolidColorBrush(Color.FromArgb(255, 250, 198, 28));
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Clears rootCtrl and refills it with the named StackPanels in the given order. Clearing
        /// first detaches the panels already in it, because an element can have only one parent.
        /// </summary>
        public void ChangeButtonToWorksheetOrder(string rootCtrl, string[] stackPanelOrder)
        {
            StackPanel tmpStackPanel = mainWindow.FindName(rootCtrl) as StackPanel;
            tmpStackPanel.Children.Clear();
            foreach (string name in stackPanelOrder)
            {
                StackPanel tmpStackPanel2 = mainWindow.FindName(name) as StackPanel;
                tmpStackPanel.Children.Add(tmpStackPanel2);
            }
        }
        /// <summary>
        /// StartScreen collapses every top-level tab. Normal collapses START and GENERAL and shows
        /// the others unless FormInfo marks the root tab as hidden.
        /// </summary>
        public void SetupTabItemsVisibility(TabItemsSetup type)
        {
            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

            for (int i = 0; i < mainTabCtrl.Items.Count; i++)
            {
                TabItem tmpTabItem = mainTabCtrl.Items[i] as TabItem;

                if (type == TabItemsSetup.StartScreen)
                {
                    tmpTabItem.Visibility = Visibility.Collapsed;
                }
                else if (type == TabItemsSetup.Normal)
                {
                    if (tmpTabItem.Name == "START" || tmpTabItem.Name == "GENERAL")
                        tmpTabItem.Visibility = Visibility.Collapsed;
                    else
                        tmpTabItem.Visibility = CoreInfo.ApplicationInfo.FormInfo.IsRootTabHidden(tmpTabItem.Name.ToString()) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible; ;
                }
            }
        }
		/// <summary>
		/// Sets the visibility of the first top-level tab with that name; no match does nothing.
		/// </summary>
		public void SetupTabItemVisibility(string tabName, Visibility visibility)
		{
			TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

			for (int i = 0; i < mainTabCtrl.Items.Count; i++)
			{
				TabItem tmpTabItem = mainTabCtrl.Items[i] as TabItem;

				if(tmpTabItem.Name == tabName)
				{
					tmpTabItem.Visibility = visibility;
					return;
				}
			}
		}
        /// <summary>
        /// Hooks that build the controls on a form page or dialog. ProcessDialogCtrl shows a
        /// message whenever CreateDialogCtrl returns false, which the base version always does.
        /// </summary>
        public virtual bool CreateFormControl(long pageNo, long fieldNo, long multNo)
        {
            //Update på formuläret ska inte göras, utan på kontrollerna för tillfället
            return false;
        }
		public virtual bool CreateDialogCtrl(long pageNo, long fieldNo, long multNo)
		{
            //Kunna nå CreateDialogCtrl igenom CoreMain.Instance.CreateDialogCtrl, men utöka class
			return false;
		}
        /// <summary>
        /// Fills the start page only once: if it already has content, nothing happens. Otherwise
        /// all worksheet tabs are removed, the first top-level tab is selected, and the page gets a
        /// browser on url when a connection was found, or the P_BAKGRUND_1 template when not.
        /// RecreateTabItemsToWorksheet empties the start page, so a later call builds it again.
        /// </summary>
        public void InitWebBrowser(string url)
        {
            TabControl startTabCtrl = mainWindow.FindName("start_tab") as TabControl;
            TabItem startPageItem = startTabCtrl.Items[0] as TabItem;

            if (startPageItem.Content != null)
                return;

            DeleteTabItemsToWorksheet();

            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;
            mainTabCtrl.SelectedIndex = 0;

            if (InternetConnectionExists)
            {
				WebBrowser browser = new WebBrowser();
                browser.Source = new Uri(url);
                // These handlers are detached again in Browser_Unloaded.
                browser.LoadCompleted += new LoadCompletedEventHandler(Browser_LoadCompleted);
                browser.Unloaded += new RoutedEventHandler(Browser_Unloaded);
                startPageItem.Content = browser;
            }
            else
            {
                ControlTemplate controlTemplate = MainWindow.FindResource("P_BAKGRUND_1") as ControlTemplate;
                ContentControl contCtrl = new ContentControl();
                contCtrl.Template = controlTemplate;
				startPageItem.Content = contCtrl;
            }

            SetupWebBrowserBackgroundBrush(startTabCtrl);
            startTabCtrl.BorderBrush = new SolidColorBrush(Colors.Transparent);

            startPageItem.Focus();

            SetupTabItemsVisibility(TabItemsSetup.StartScreen);

			Mouse.SetCursor(Cursors.Arrow);
        }
		/// <summary>
		/// Click handler for the start page document; returns true for every click.
		/// </summary>
		private bool WebBrowserClicked(mshtml.IHTMLEventObj e)
		{
			return true;
		}
        /// <summary>
        /// Once the start page has loaded, its clicks go through WebBrowserClicked.
        /// </summary>
        private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Document is a COM object. The as cast gives null when it doesn't expose the HTML
            // document events, and then no click handler is added.
            mshtml.HTMLDocumentEvents2_Event document = (sender as WebBrowser).Document as mshtml.HTMLDocumentEvents2_Event;
            if (document != null)
                document.onclick += new mshtml.HTMLDocumentEvents2_onclickEventHandler(WebBrowserClicked);
        }
        /// <summary>
        /// Detaching with new delegate objects works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void Browser_Unloaded(object sender, RoutedEventArgs e)
        {
            WebBrowser browser = sender as WebBrowser;
            browser.LoadCompleted -= new LoadCompletedEventHandler(Browser_LoadCompleted);
            browser.Unloaded -= new RoutedEventHandler(Browser_Unloaded);
        }
        /// <summary>
        /// Closes the splash screen with no fade; SplashScreen must have been set.
        /// </summary>
        public void CloseSplashScreen()
        {
            SplashScreen.Close(TimeSpan.FromMilliseconds(0));
        }
        /// <summary>
        /// Version numbers are compared as integers with the dots already removed: app "2.1.5" is
        /// 215 and web "2.1.6" is 216, so a newer version exists. A web value of 0 means unknown
        /// and never counts as newer.
        /// </summary>
        public bool CheckIfNewVersionExist(long appVersion, long urlVersion)
        {
            if (urlVersion > appVersion && urlVersion != 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Reads the version text at urlVersion and returns it as a number with the dots removed.
        /// Returns 0 when there is no connection or on any failure, including text that isn't a
        /// number.
        /// </summary>
        public long GetWebVersion(string urlVersion)
        {
            if (!InternetConnectionExists)
                return 0;

            try
            {
                WebClient wc = new WebClient();

                Stream stream = wc.OpenRead(urlVersion);
                StreamReader sr = new StreamReader(stream);
                string webVersion = sr.ReadToEnd();
                return long.Parse(webVersion.Replace(".", ""));
            }
            catch (Exception e)
            {
                e.ToString();
                return 0;
            }
        }
        /// <summary>
        /// Opens the address with the shell's default handler, then closes the main window.
        /// </summary>
        public void GetNewVersion(string urlLogIn)
        {
            System.Diagnostics.Process.Start(urlLogIn);
            MainWindow.Close();
        }
        /// <summary>
        /// Checks online for a newer version and offers to fetch it. With showNothingNewMessage
        /// set, a message confirms the version is current, but only when the web version could be
        /// read.
        /// </summary>
        public void CheckNewVersion(string appVersion, string urlVersion, string urlLogIn, bool showNothingNewMessage = false)
        {
            if (!InternetConnectionExists)
                return;

            long webVersion;
            webVersion = GetWebVersion(urlVersion);
            long appVersionNo = long.Parse(appVersion.Replace(".", ""));

            if (CheckIfNewVersionExist(appVersionNo, webVersion))
            {
                string message = "Det finns en nyare version av programmet tillgänglig, vill du hämta den nu?";
                QuickMessage.ReturnValue result = QuickMessage.Show(message, "", QuickMessage.Type.YesNo, QuickMessage.Image.Question);
                if (result == QuickMessage.ReturnValue.Yes)
                {
                    GetNewVersion(urlLogIn);
                }
            }
            else if (webVersion != 0)
            {
                if (showNothingNewMessage)
                {
                    string message = "Du har redan den senaste versionen av programmet.";
                    QuickMessage.Show(message, "", QuickMessage.Type.OK, QuickMessage.Image.Help);
                }
            }
        }
        /// <summary>
        /// Reapplies the worksheet appearance to the selected page when the form zoom slider is
        /// visible. It hides or shows the page's rectangle1 and, for BREDD, copies its fill onto
        /// path1 or the canvas background. It then sets the Viewbox scale, stretch and scroll bars,
        /// nudges the sliders so their change handlers run again, and aligns every page.
        /// </summary>
        public void UpdateZoom()
        {
            Slider scaleSliderForm = mainWindow.FindName("scaleSliderForm") as Slider;
            Slider scaleSliderMenu = mainWindow.FindName("scaleSliderMenu") as Slider;

            if (scaleSliderForm.Visibility == System.Windows.Visibility.Visible)
            {
                TabControl tmpTabControlMult = GetActiveTabCtrl();
                TabItem tmpTabItemMult = tmpTabControlMult.SelectedItem != null ? (tmpTabControlMult.SelectedItem as TabItem) : null;
                TabControl tmpTabControl = tmpTabItemMult != null ? (tmpTabItemMult.Content as TabControl) : null;
                if(tmpTabControl == null)
                    return;

                int selectedIndex = tmpTabControl.SelectedIndex;
                ItemCollection items = tmpTabControl.Items;

                TabItem tmpTabItem = null;
                for (int i = 0; i < items.Count; i++)
                {
                    if (i == selectedIndex)
                    {
                        tmpTabItem = items.GetItemAt(i) as TabItem;
                        break;
                    }
                }
                ScrollViewer tmpScrollViewer = null;
				if (tmpTabItem != null)
                {
                    tmpScrollViewer = tmpTabItem.Content as ScrollViewer;
                }
                if (tmpScrollViewer != null)
                {
                    Viewbox viewbox = tmpScrollViewer.Content as Viewbox;
					if (viewbox != null)
                    {
						//Byter färg BRÄDDEN!

						Canvas tmpCanvas = GetCurrentCanvas();
						if (tmpCanvas != null)
						{
							Brush tmpFillBrush = null;

							// rectangle1's fill is remembered as the colour to spread over the
							// page in BREDD; BREDD hides the rectangle and any other appearance
							// shows it.
							for (int i = 0; i < tmpCanvas.Children.Count; i++)
							{
								if (tmpCanvas.Children[i].GetType() == typeof(Rectangle))
								{
									Rectangle rectangle = tmpCanvas.Children[i] as Rectangle;
									if (rectangle.Name == "rectangle1")
									{
										tmpFillBrush = rectangle.Fill;
										if (WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
										{
											rectangle.Visibility = Visibility.Hidden;
											break;
										}
										rectangle.Visibility = Visibility.Visible;
										break;
									}
								}
							}

							if (tmpFillBrush != null)
							{
								// The form number comes from the canvas name minus its last two
								// characters, so "P_ABC_1" gives "P_ABC".
								long tmpFormNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpCanvas.Name.Substring(0, tmpCanvas.Name.Length - 2));
								// Forms for which CanvasContainPathParam is true recolour path1;
								// the others recolour the canvas background. In both cases the old
								// brush is kept in Tag and put back once the appearance is no
								// longer BREDD.
								if (CanvasContainPathParam(tmpFormNo))
								{
									for (int i = 0; i < tmpCanvas.Children.Count; i++)
									{
										if (tmpCanvas.Children[i].GetType() == typeof(Path))
										{
											Path path = tmpCanvas.Children[i] as Path;
											if (path.Name == "path1")
											{
												if (path.Fill != tmpFillBrush && WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
												{
													path.Tag = path.Fill;
													path.Fill = tmpFillBrush;
													break;
												}
												else if (WorksheetAppearance != WorksheetAppearanceEnum.BREDD && path.Tag != null)
												{
													path.Fill = (Brush)path.Tag;
												}
												break;
											}
										}
									}
								}
								else
								{
									if (tmpCanvas.Background != tmpFillBrush && WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
									{
										tmpCanvas.Tag = tmpCanvas.Background;
										tmpCanvas.Background = tmpFillBrush;
									}
									else if (WorksheetAppearance != WorksheetAppearanceEnum.BREDD && tmpCanvas.Tag != null)
									{
										tmpCanvas.Background = (Brush)tmpCanvas.Tag;
									}
								}
							}
						}


						if (WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
						{
                            // BREDD: the Viewbox is laid out at half scale and stretched to fill,
                            // with a vertical scroll bar only.
                            viewbox.LayoutTransform = new ScaleTransform(0.5, 0.5);
							viewbox.Stretch = Stretch.UniformToFill;
							viewbox.HorizontalAlignment = HorizontalAlignment.Stretch;
							viewbox.VerticalAlignment = VerticalAlignment.Stretch;

							//Visa scrollist-paletter
							tmpScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
							tmpScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
						}
						else
						{
							// Other appearances: normal scale, uniform stretch and auto scroll
							// bars, centred unless another window is open, in which case it is
							// left-aligned.
							viewbox.LayoutTransform = Transform.Identity;

							if (IsOtherWindowOpen)
							{
								viewbox.HorizontalAlignment = HorizontalAlignment.Left;
								viewbox.VerticalAlignment = VerticalAlignment.Center;
							}
							else
							{
								viewbox.HorizontalAlignment = HorizontalAlignment.Center;
								viewbox.VerticalAlignment = VerticalAlignment.Center;
							}

							viewbox.Stretch = Stretch.Uniform;

							tmpScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
							tmpScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

							if (scaleSliderForm != null)
							{
								// ValueChanged fires only on a real change, so the slider is moved
								// by 0.01 (down when it is at the maximum) and then back, which
								// makes its handler apply the current zoom again. The nudge is
								// kept out of the BREDD branch because ScaleSliderFormValueChanged
								// switches BREDD back to CENTER.
								double value = scaleSliderForm.Value;

								if (scaleSliderForm.Value < scaleSliderForm.Maximum - 0.01)
								{
									scaleSliderForm.Value = (value + 0.01);
								}
								else
								{
									if (scaleSliderForm.Value > scaleSliderForm.Minimum + 0.01)
									{
										scaleSliderForm.Value = (value - 0.01);
									}
								}
								scaleSliderForm.Value = value;
							}
						}
                    }

                    // The menu slider gets the same nudge.
                    scaleSliderMenu = mainWindow.FindName("scaleSliderMenu") as Slider;
					if (scaleSliderMenu != null)
                    {
                        double value = scaleSliderMenu.Value;

                        if (scaleSliderMenu.Value < scaleSliderMenu.Maximum - 0.01)
                        {
                            scaleSliderMenu.Value = (value + 0.01);
                        }
                        else
                        {
                            if (scaleSliderMenu.Value > scaleSliderMenu.Minimum + 0.01)
                            {
                                scaleSliderMenu.Value = (value - 0.01);
                            }
                        }
                        scaleSliderMenu.Value = value;
                    }
                }
				// Alignment of all pages: centred for BREDD and CENTER, top-right for HÖGER,
				// top-left for VÄNSTER; other values leave it unchanged.
				if (WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
				{
					SetWorksheetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
				}
				else if (WorksheetAppearance == WorksheetAppearanceEnum.CENTER)
				{
					SetWorksheetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
				}
				else if (WorksheetAppearance == WorksheetAppearanceEnum.HÖGER)
				{
					SetWorksheetAlignment(HorizontalAlignment.Right, VerticalAlignment.Top);
				}
				else if (WorksheetAppearance == WorksheetAppearanceEnum.VÄNSTER)
				{
					SetWorksheetAlignment(HorizontalAlignment.Left, VerticalAlignment.Top);
				}
            }
        }
        /// <summary>
        /// Scales the selected page tab of the selected mult by the menu slider value.
        /// </summary>
        public void ScaleSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            TabControl subCtrl = GetActiveTabCtrl();
            TabItem tmpTabItem = subCtrl.SelectedItem as TabItem;
            TabControl tmpTabControl = tmpTabItem.Content as TabControl;

            if (tmpTabControl != null)
            {
                int selectedIndex = tmpTabControl.SelectedIndex;
                int count = tmpTabControl.Items.Count;
                Slider scaleSliderMenu = mainWindow.FindName("scaleSliderMenu") as Slider;

                for (int i = 0; i < count; i++)
                {
                    if (i == selectedIndex)
                    {
                        tmpTabItem = tmpTabControl.Items[i] as TabItem;
                        break;
                    }
                }
                if (scaleSliderMenu != null && tmpTabItem != null)
                {
                    tmpTabItem.LayoutTransform = new ScaleTransform(scaleSliderMenu.Value, scaleSliderMenu.Value);
                }
            }
        }

        /// <summary>
        /// Scales the right or left navigation bar by its own slider, chosen by whether the
        /// sender's name contains "Right".
        /// </summary>
        public void ScaleSliderNavPaneValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider scaleSlider = sender as Slider;

            string ctrl = "";
            if (scaleSlider.Name.Contains("Right"))
            {
                ctrl = "nnbRight";
                scaleSlider = mainWindow.FindName("scaleSliderRightNavPane") as Slider;
            }
            else
            {
                ctrl = "nnbLeft";
                scaleSlider = mainWindow.FindName("scaleSliderLeftNavPane") as Slider;
            }

            NavigationBar control = mainWindow.FindName(ctrl) as NavigationBar;

            if (scaleSlider != null)
            {
                control.LayoutTransform = new ScaleTransform(scaleSlider.Value, scaleSlider.Value);
            }
        }
        /// <summary>
        /// Scales the selected page's canvas by the form slider. In BREDD, a change instead returns
        /// the appearance to CENTER through the hook and leaves the scale alone.
        /// </summary>
        public void ScaleSliderFormValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
			if (WorksheetAppearance == WorksheetAppearanceEnum.BREDD)
			{
				//Återställ widescreen Zoom
				SetWorksheetAppearanceStatus(WorksheetAppearanceEnum.CENTER);
				return;
			}
			TabControl activeTabCtrl = GetActiveTabCtrl();
			TabItem tmpTabItem = activeTabCtrl.SelectedItem as TabItem;

			if (tmpTabItem == null)
				return;

			activeTabCtrl = tmpTabItem.Content as TabControl;

            if (activeTabCtrl != null)
            {
                // When no page is selected, the first page is used.
                int selectedIndex = activeTabCtrl.SelectedIndex == -1 ? 0 : activeTabCtrl.SelectedIndex;
                tmpTabItem = activeTabCtrl.Items[selectedIndex] as TabItem;

                ScrollViewer tmpScrollViewer = tmpTabItem.Content as ScrollViewer;
                Viewbox viewbox = tmpScrollViewer.Content as Viewbox;
                Canvas tmpCanvas = viewbox.Child as Canvas;

                Slider scaleSliderForm = mainWindow.FindName("scaleSliderForm") as Slider;

                if (scaleSliderForm != null && tmpCanvas != null)
                {
                    tmpCanvas.LayoutTransform = new ScaleTransform(scaleSliderForm.Value, scaleSliderForm.Value);
                }
            }            
        }
        /// <summary>
        /// Puts the page's template into the page's ContentControl, then calls
        /// ProcessCreateFormControl to build its controls. The template key is the worksheet name,
        /// '_' and the page index, so page tag 12010 of form 12 gives "&lt;name&gt;_3".
        /// </summary>
        public void BindFormToTemplate(long formNo, long pageNo, long fieldNo, long multNo, TabItem tmpTabItem)
        {
            string templateName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + GetPageNo(formNo, pageNo);
            ControlTemplate controlTemplate = mainWindow.FindResource(templateName) as ControlTemplate;
            ScrollViewer tmpScrollViewer = tmpTabItem.Content as ScrollViewer;
            Viewbox viewbox = tmpScrollViewer.Content as Viewbox;
			Canvas tmpCanvas = viewbox.Child as Canvas;
            ContentControl contCtrl = tmpCanvas.Children[0] as ContentControl;
            contCtrl.Template = controlTemplate;
            ProcessCreateFormControl(pageNo, fieldNo, multNo);
        }
        /// <summary>
        /// Same as BindFormToTemplate, but for a ContentControl found by name in the main window;
        /// the field number passed on is the static current one.
        /// </summary>
        public void BindAnyFormToTemplate(long formNo, long pageNo, long multNo, string contentCtrlName)
        {
            string templateName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + GetPageNo(formNo, pageNo);
            ControlTemplate controlTemplate = mainWindow.FindResource(templateName) as ControlTemplate;
            ContentControl contCtrl = mainWindow.FindName(contentCtrlName) as ContentControl;
            contCtrl.Template = controlTemplate;
            ProcessCreateFormControl(pageNo, fieldNo, multNo);
        }

		public virtual void ProcessCreateFormControl(long pageNo, long fieldNo, long multNo)
		{
		}

		public void ProcessDialogCtrl(long pageNo, long fieldNo, long multNo)
		{
			bool created = CreateDialogCtrl(pageNo, fieldNo, multNo);
			if (created == false)
			{
                QuickMessage.Show("Dialogen är inte implementerad i CreateFormControl!");
			}
		}

        /// <summary>
        /// Rebuilds all worksheet tabs from Formlist after a load: the start page is emptied, the
        /// existing tabs are removed, and one tab per form is requested through the
        /// CreateTabItemToWorksheet hook.
        /// </summary>
        public void RecreateTabItemsToWorksheet()
        {
            TabControl control = mainWindow.FindName("start_tab") as TabControl;
            TabItem tmpTabItem = control.Items[0] as TabItem;
            tmpTabItem.Content = null;

            DeleteTabItemsToWorksheet();

            //Bygger på forms istället.
            for (int i = 0; i < FormModel.Formlist.Count; i++)
            {
                Form tmpForm = FormModel.Formlist[i] as Form;
                CreateTabItemToWorksheet(tmpForm.FormNo, tmpForm.MultNo);
            }
        }
        /// <summary>
        /// Empties every top-level tab except START, whose content is the start page; every other
        /// top-level tab's content must be a TabControl. TabItemToFormMouseEnter is unhooked from
        /// the first sub-tab's header Grid before the sub-tabs are cleared, and a forced garbage
        /// collection follows.
        /// </summary>
        public void DeleteTabItemsToWorksheet()
        {
            TabControl mainTabCtrl = mainWindow.FindName("mainTabCtrl") as TabControl;

			Mouse.SetCursor(Cursors.Wait);
            foreach (TabItem tmpTabItem in mainTabCtrl.Items)
			{
					
				if (tmpTabItem.Name != "START")
                {
					TabControl subTabCtrl = tmpTabItem.Content as TabControl;
					for (int i = 0; i < subTabCtrl.Items.Count; i++)
					{
						TabItem subTabItem = subTabCtrl.Items[0] as TabItem;
						if (subTabItem.Header != null)
						{
							((Grid)subTabItem.Header).MouseEnter -= new MouseEventHandler(TabItemToFormMouseEnter);
						}
					}

					subTabCtrl.Items.Clear();
				}
			}
			GC.Collect();
        }

        #region InternetConnection
        /// <summary>
        /// Watchdog: fires 4000 ms after the probe enables it, marks the connection absent and ends
        /// the wait loop.
        /// </summary>
        private void TimerCheckInternetConnection_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                InternetConnectionExists = false;
                timerCheckInternetConnection.Enabled = false;
                stopInternetConnectionLoop = true;
            }
            catch
            {
                InternetConnectionExists = false;
            }
        }
        /// <summary>
        /// Probe that runs on its own thread. It enables the watchdog, then makes a GET request
        /// with a 3000 ms read-write timeout. A response disables the watchdog, ends the wait and
        /// marks the connection present; an exception marks it absent.
        /// </summary>
        private void ThreadCheckInternetConnectionExist()
        {
            try
            {
                HttpWebRequest request = WebRequest.Create("http://www.sollebex.se") as HttpWebRequest;

                if (!timerCheckInternetConnection.Enabled)
                {
                    timerCheckInternetConnection.Enabled = true;
                }

                request.Method = "GET";

                //Timeout 
                request.ReadWriteTimeout = 3000;

                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                }

                timerCheckInternetConnection.Enabled = false;
                stopInternetConnectionLoop = true;
                internetConnectionExists = true;
            }
            catch
            {
                InternetConnectionExists = false;
            }
        }
        /// <summary>
        /// Decides whether the internet can be reached, when ShowInternetPage allows the check. A
        /// first request to a fixed public address must succeed. The probe thread is then started,
        /// and the caller spins until the probe or the 4000 ms watchdog sets
        /// stopInternetConnectionLoop. Any exception, including one from the first request, marks
        /// the connection absent.
        /// </summary>
        public void CheckForInternetConnection()
        {
            if (ShowInternetPage())
            {
                try
                {
                    stopInternetConnectionLoop = false;
                    internetConnectionExists = true;
                    threadCheckInternetConnection = null;
                    timerCheckInternetConnection = null;

                    WebClient wc = new WebClient();

                    using (wc.OpenRead("http://www.google.com"))
                    {

                    }

                    InternetConnectionExists = true;

                    if (!internetConnectionExists)
                        return;

                    timerCheckInternetConnection = new System.Timers.Timer();
                    timerCheckInternetConnection.Elapsed += new ElapsedEventHandler(TimerCheckInternetConnection_Elapsed);
                    timerCheckInternetConnection.Interval = 4000;
                    timerCheckInternetConnection.Enabled = false;

                    threadCheckInternetConnection = new Thread(ThreadCheckInternetConnectionExist);
                    threadCheckInternetConnection.SetApartmentState(ApartmentState.STA);

                    while (!stopInternetConnectionLoop)
                    {
                        if (!threadCheckInternetConnection.IsAlive)
                        {
                            threadCheckInternetConnection.Start();
                        }
                    }

                    // A probe still running when the wait ends is aborted.
                    if (threadCheckInternetConnection.ThreadState == System.Threading.ThreadState.Running)
                    {
                        threadCheckInternetConnection.Abort();
                    }
                }
                catch
                {
                    InternetConnectionExists = false;
                }
            }
            else
            {
                InternetConnectionExists = false;
            }
        }
        #endregion

        /************************************************/

        public virtual string GetXField(long formNo, long pageNo, long fieldNo, long multNo)
        {
            // Field value hooks; they return an empty string or 0 in this class.
            return "";
        }
		public virtual double GetField(long formNo, long pageNo, long fieldNo, long multNo)
        {
            return 0;
        }
		/// <summary>
		/// Hook for the canvas of the page being shown; UpdateZoom does its colour work only when
		/// it returns a non-null canvas.
		/// </summary>
		public virtual System.Windows.Controls.Canvas GetCurrentCanvas()
		{
			return null;
		}

		public virtual void UpdateGUI(long formNo, long multNo)
		{
		}

		public virtual string GetTabItemToWorksheetText(long formNo, long multNo)
		{
			return "";
		}
		public virtual string GetFileName(string fileType)
		{
			return "";
		}

		/// <summary>
		/// Tab hooks called from CreateForm, DeleteMult and RecreateTabItemsToWorksheet. They are
		/// empty here, so this class itself adds no tab when a form is created.
		/// </summary>
		public virtual void CreateTabItemToWorksheet(long formNo, long multNo)
		{
		}
		public virtual void DeleteTabItemToWorksheet(long formNo, long multNo)
		{
		}

		public virtual void TabItemToFormMouseEnter(object sender, MouseEventArgs e)
		{
		}

		public virtual void UpdateCtrls ()
		{
			//Hämtar nya värden till formuläret
		}

		public virtual double GetButtonToWorksheetLength(long formNo)
        {

            return 0;
        }
		public virtual double GetButtonToWorksheetParam(long length)
        {

            return 0;
        }

		/// <summary>
		/// Hook that deletes a form; DeleteMult removes the tab after calling it.
		/// </summary>
		public virtual void DeleteForm(long formNo, long multNo)
		{
			//Ta bort formuläret
        } 
		public virtual void ShowWorksheetHandler(long formNo)
		{

		}

		/// <summary>
		/// Tells UpdateZoom whether a form's page uses a path1 shape, which is recoloured instead
		/// of the canvas background.
		/// </summary>
		public virtual bool CanvasContainPathParam(long formNo)
		{
			return false;
		}

		/// <summary>
		/// Called by ScaleSliderFormValueChanged to leave BREDD.
		/// </summary>
		public virtual void SetWorksheetAppearanceStatus(WorksheetAppearanceEnum appearance)
		{

		}

		public virtual void ShowScaleSlider(bool show)
		{

		}

		public virtual void UpdateContextPanelLabel(long formNo, long multNo)
		{
		}

		public virtual void UpdateTabItemToWorksheetText(long formNo, long multNo)
		{
		}
		public virtual void UpdateTabItemToWorksheetStatus(long formNo, long multNo)
		{
			//Formulär har ändrats eller fått ett visst varnings status.
		}

        /// <summary>
        /// Adds a corner marker to every eligible text box on the shown page that has a stored
        /// record. The page index is taken from PageNo (form 12 with PageNo 12005 is page 2) and
        /// compared with the page part of the box name. The record is looked up with the full
        /// PageNo and the field part of the name. Box names need at least four '_' parts, with
        /// numbers in the third and fourth.
        /// </summary>
        public void SetupBerakningshjalpUIElements(object root)
        {
            long currentPageNoInWorksheet = (PageNo - (FormNo * 1000)) / 5 + 1;
            System.Data.DataTable dt = MainCore.BerakningshjalpObject.GetDataTable();

            List<object> objList = new List<object>();
            GetAllControls(root, ref objList);

            for (int i = 0; i < objList.Count; i++)
            {
                if (objList[i].GetType() == typeof(TextBox))
                {
                    TextBox tmpTextBox = objList[i] as TextBox;

                    if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(tmpTextBox))
                    {
                        string[] wordParts = tmpTextBox.Name.Split('_');

                        long boxPageNoInWorksheet = long.Parse(wordParts[2]);
                        long fieldno = long.Parse(wordParts[3]);

                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            System.Data.DataRow dr = dt.Rows[j];
                            if (FormNo == long.Parse(dr[1].ToString()) && MultNo == long.Parse(dr[2].ToString()) && PageNo == long.Parse(dr[3].ToString()) && fieldno == long.Parse(dr[4].ToString())
                                && currentPageNoInWorksheet == boxPageNoInWorksheet)
                            {
                                SetupBerakningshjalpUIElement(tmpTextBox);
                                break;
                            }
                        }
                    }
                }
            }
            objList.Clear();
        }
        /// <summary>
        /// Removes every corner marker (a Polygon whose tag starts with Berakningshjalp) found
        /// under root from its Canvas or Grid parent. objList is a separate list, so removing from
        /// the parents does not disturb the loop.
        /// </summary>
        public void RemoveAllBerakningshjalpUIElements(object root)
        {
            List<object> objList = new List<object>();
            GetAllControls(root, ref objList);

            for (int i = 0; i < objList.Count; i++)
            {
                if (objList[i].GetType() == typeof(Polygon))
                {
                    Polygon tmpPolygon = objList[i] as Polygon;

                    if (tmpPolygon.Tag != null && tmpPolygon.Tag.ToString().StartsWith("Berakningshjalp"))
                    {
                        if (tmpPolygon.Parent.GetType() == typeof(Canvas))
                        {
                            Canvas tmpCanvas = tmpPolygon.Parent as Canvas;

                            tmpCanvas.Children.Remove(tmpPolygon);
                        }
                        else if (tmpPolygon.Parent.GetType() == typeof(Grid))
                        {
                            Grid tmpGrid = tmpPolygon.Parent as Grid;

                            tmpGrid.Children.Remove(tmpPolygon);
                        }
                    }
                }
            }
            objList.Clear();
        }
        /// <summary>
        /// Removes the marker for one text box and restores its screen tip header and description
        /// from a fresh copy of the page template, because SetupBerakningshjalpUIElement cleared
        /// them. The marker is the one whose Tag holds the same field number after the '_'.
        /// </summary>
        public void RemoveBerakningshjalpUIElement(object root, TextBox target)
        {
            //Hämta en lista med textboxar
            List<object> objList = new List<object>();
            GetAllControls(root, ref objList);

            string[] wordParts = target.Name.Split('_');

            long pageNoInWorksheet = long.Parse(wordParts[2]);
            long fieldno = long.Parse(wordParts[3]);

            string templateName = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(FormNo) + "_" + pageNoInWorksheet.ToString();

            // LoadContent returns a new tree each time, so the original screen tip values can be
            // read from the template's control with the same name.
            Canvas tmpCanvas2 = ((ControlTemplate)MainWindow.FindResource(templateName)).LoadContent() as Canvas;

            TextBox tmpTargetMAIN = tmpCanvas2.FindName(target.Name) as TextBox;
            ScreenTipService.SetScreenTipHeader(target, ScreenTipService.GetScreenTipHeader(tmpTargetMAIN));
            ScreenTipService.SetScreenTipDescription(target, ScreenTipService.GetScreenTipDescription(tmpTargetMAIN));

            for (int i = 0; i < objList.Count; i++)
            {
                if (objList[i].GetType() == typeof(Polygon))
                {
                    Polygon tmpPolygon = objList[i] as Polygon;
                    if (tmpPolygon.Tag != null && tmpPolygon.Tag.ToString().StartsWith("Berakningshjalp"))
                    {
                        string[] wordParts2 = tmpPolygon.Tag.ToString().Split('_');
                        long thisfieldno = long.Parse(wordParts2[1]);

                        if (fieldno == thisfieldno)
                        {
                            if (tmpPolygon.Parent.GetType() == typeof(Canvas))
                            {
                                Canvas tmpCanvas = tmpPolygon.Parent as Canvas;
                                tmpCanvas.Children.Remove(tmpPolygon);
                                tmpCanvas.UpdateLayout();
                            }
                            else if (tmpPolygon.Parent.GetType() == typeof(Grid))
                            {
                                Grid tmpGrid = tmpPolygon.Parent as Grid;
                                tmpGrid.Children.Remove(tmpPolygon);
                                tmpGrid.UpdateLayout();
                            }

                            objList.Clear();
                            return;
                        }
                    }
                }
            }

            objList.Clear();
        } 
        /// <summary>
        /// Adds a 5-unit blue triangle to the text box's top-right corner, placed one unit inside
        /// (left edge plus width minus 1, top plus 1) and tagged Berakningshjalp_&lt;field&gt;. It
        /// ignores hits and focus, so clicks still reach the text box. If the field has a record
        /// with content for its mode, the box's screen tip is replaced by a tooltip that lists the
        /// record.
        /// </summary>
        public void SetupBerakningshjalpUIElement(TextBox target)
        {
            double polySize = 5;

            Polygon SpikB = new Polygon();
            SpikB.Stroke = Brushes.Black;
            SpikB.Fill = Brushes.Blue;
            SpikB.StrokeThickness = 0.2;

            // Points (0,0), (-5,0) and (0,5) form a right-angled triangle hanging left and down
            // from the placement point.
            Point p1 = new Point(0, 0);
            Point p2 = new Point(-polySize, 0);
            Point p3 = new Point(0, polySize);
            PointCollection points = new PointCollection();
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            SpikB.Points = points;
            

			SpikB.IsHitTestVisible = false;
			SpikB.Focusable = false;

            if (target.Parent.GetType() == typeof(Canvas))
            {
                Canvas tmpCanvas = target.Parent as Canvas;
                tmpCanvas.Children.Add(SpikB);
                tmpCanvas.UpdateLayout();
            }
            else if (target.Parent.GetType() == typeof(Grid))
            {
                Grid tmpGrid = target.Parent as Grid;
                tmpGrid.Children.Add(SpikB);
                tmpGrid.UpdateLayout();
            }

            string[] wordParts = target.Name.Split('_');
            SpikB.Tag = "Berakningshjalp_" + wordParts[3];

            double adjustment = 1;

            SpikB.SetValue(Canvas.TopProperty, Canvas.GetTop(target) + adjustment);

            SpikB.SetValue(Canvas.LeftProperty, Canvas.GetLeft(target) + target.Width - adjustment);

            long fieldNo = long.Parse(wordParts[3]);


			if (MainCore.BerakningshjalpObject.BerakningshjalpExist(FormNo, MultNo, PageNo, fieldNo))
			{
				MainCore.BerakningshjalpObject berakningshjalp = MainCore.BerakningshjalpObject.GetBerakningshjalp(FormNo, MultNo, PageNo, fieldNo);
		        // Content means notes or a valid row in mode 0, and notes or a formula in mode 1.
		        if((berakningshjalp.RadioButtonStatus == 0 && (berakningshjalp.Anteckningar != "" || berakningshjalp.HasValidBeloppRows()))
                    || 
                    (berakningshjalp.RadioButtonStatus == 1 && (berakningshjalp.Anteckningar != "" || berakningshjalp.Formel != "")))
		        {
					// Any screen tip is cleared so only the tooltip built below is shown.
					if (ScreenTipService.GetScreenTipHeader(target) != null || ScreenTipService.GetScreenTipDescription(target) != null || ScreenTipService.GetScreenTipImageSource(target) != null)
					{
						ScreenTipService.SetScreenTipHeader(target, null);
						ScreenTipService.SetScreenTipDescription(target, null);
						ScreenTipService.SetScreenTipImageSource(target, null);
					}

                    {
                        TextBlock tmpHeo = new TextBlock();
                        tmpHeo.FontSize = 12;
                        tmpHeo.FontFamily = new FontFamily("Segoe UI");
                        tmpHeo.TextAlignment = TextAlignment.Left;
                        tmpHeo.Text = "Beräkningshjälp och anteckningar";
                        Canvas tmpCanvas = new Canvas();
                        TextBlock tmpTextBlock = null;

                        tmpCanvas.Width = 400;
                        double tempFontSizeAdjusment = 20;
                        double tempAdjustment = 0;

                        if (berakningshjalp.RadioButtonStatus == 0)
                        {
							if (berakningshjalp.HasValidBeloppRows())
							{
								int added = 0;
								for (int i = 0; i < berakningshjalp.BeloppRowList.Count; i++)
								{
									// A row is listed when either of its strings is non-empty.
									// After ten listed rows, a "..." line ends the list.
									if (berakningshjalp.BeloppRowList[i].Belopp != "" || berakningshjalp.BeloppRowList[i].Specifikation != "")
									{

										if (added >= 10)
										{
											tmpTextBlock = new TextBlock();
											tmpTextBlock.FontSize = 12;
											tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
											tmpCanvas.Children.Add(tmpTextBlock);
											tmpTextBlock.TextAlignment = TextAlignment.Left;
											tmpTextBlock.Width = 300;
											tmpTextBlock.Text = "...";
											Canvas.SetTop(tmpTextBlock, tempAdjustment);

											tempAdjustment += tempFontSizeAdjusment;
											break;
										}

										//Skriver ut Rubrikerna
										if (tmpCanvas.Children.Count == 0)
										{
											tmpTextBlock = new TextBlock();
											tmpTextBlock.FontSize = 12;
											tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
											tmpCanvas.Children.Add(tmpTextBlock);
											tmpTextBlock.TextAlignment = TextAlignment.Left;
											tmpTextBlock.Width = 300;
											tmpTextBlock.Text = "Specifikation";

											tmpTextBlock = new TextBlock();
											tmpTextBlock.FontSize = 12;
											tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
											tmpCanvas.Children.Add(tmpTextBlock);
											tmpTextBlock.TextAlignment = TextAlignment.Right;
											tmpTextBlock.Width = 100;
											tmpTextBlock.Text = "Belopp";
											Canvas.SetLeft(tmpTextBlock, 300);

											tempAdjustment += tempFontSizeAdjusment;
										}


										//Skriver ut
										tmpTextBlock = new TextBlock();
										tmpTextBlock.FontSize = 12;
										tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
										tmpCanvas.Children.Add(tmpTextBlock);
										tmpTextBlock.TextAlignment = TextAlignment.Left;
										tmpTextBlock.Text = berakningshjalp.BeloppRowList[i].Specifikation;
										tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
										tmpTextBlock.Width = 300;
										Canvas.SetTop(tmpTextBlock, tempAdjustment);

										tmpTextBlock = new TextBlock();
										tmpTextBlock.FontSize = 12;
										tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
										tmpCanvas.Children.Add(tmpTextBlock);
										tmpTextBlock.TextAlignment = TextAlignment.Right;
										tmpTextBlock.Text = berakningshjalp.BeloppRowList[i].Belopp;
										tmpTextBlock.Width = 100;
										Canvas.SetTop(tmpTextBlock, tempAdjustment);
										Canvas.SetLeft(tmpTextBlock, 300);

										tempAdjustment += tempFontSizeAdjusment;

										added++;
									}
								}

								if (added > 0)
								{
									//Skriver ut Summan
									tmpTextBlock = new TextBlock();
									tmpTextBlock.FontSize = 12;
									tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
									tmpCanvas.Children.Add(tmpTextBlock);
									tmpTextBlock.TextAlignment = TextAlignment.Left;
									tmpTextBlock.Text = "Summa";
									tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
									tmpTextBlock.FontWeight = FontWeights.Bold;
									tmpTextBlock.Width = 300;
									Canvas.SetTop(tmpTextBlock, tempAdjustment);

									tmpTextBlock = new TextBlock();
									tmpTextBlock.FontSize = 12;
									tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
									tmpCanvas.Children.Add(tmpTextBlock);
									tmpTextBlock.TextAlignment = TextAlignment.Right;
									tmpTextBlock.Text = berakningshjalp.Summa;
									tmpTextBlock.FontWeight = FontWeights.Bold;
									tmpTextBlock.Width = 100;
									Canvas.SetTop(tmpTextBlock, tempAdjustment);
									Canvas.SetLeft(tmpTextBlock, 300);

									tempAdjustment += tempFontSizeAdjusment;
								}
							}

							if (berakningshjalp.Anteckningar != "")
							{

								if (tmpCanvas.Children.Count > 0)
									tempAdjustment += tempFontSizeAdjusment;

								tmpTextBlock = new TextBlock();
								tmpTextBlock.FontSize = 12;
								tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
								tmpTextBlock.TextAlignment = TextAlignment.Left;
								tmpCanvas.Children.Add(tmpTextBlock);
								tmpTextBlock.Width = 400;
								tmpTextBlock.MaxHeight = 100;
								tmpTextBlock.TextWrapping = TextWrapping.Wrap;
								tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
								tmpTextBlock.Text = berakningshjalp.Anteckningar;
								Canvas.SetTop(tmpTextBlock, tempAdjustment);
							}
                        }
                        else
                        {
							// Mode 1 shows the formula on the first line, its sum on the next, and
							// then the notes.
							if (berakningshjalp.Formel != "")
							{
                                tmpTextBlock = new TextBlock();
                                tmpTextBlock.FontSize = 12;
                                tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
                                tmpTextBlock.TextAlignment = TextAlignment.Left;
                                tmpCanvas.Children.Add(tmpTextBlock);
                                tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                                tmpTextBlock.Width = 400;
                                tmpTextBlock.Text = "Formel: " + berakningshjalp.Formel;
                                tempAdjustment += tempFontSizeAdjusment;

                                //Skriver ut Rubrikerna
                                tmpTextBlock = new TextBlock();
                                tmpTextBlock.FontSize = 12;
                                tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
                                tmpCanvas.Children.Add(tmpTextBlock);
                                tmpTextBlock.TextAlignment = TextAlignment.Left;
                                tmpTextBlock.Text = "Summa";
                                tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                                tmpTextBlock.FontWeight = FontWeights.Bold;
                                tmpTextBlock.Width = 300;
                                Canvas.SetTop(tmpTextBlock, tempAdjustment);
                                tmpTextBlock = new TextBlock();
                                tmpTextBlock.FontSize = 12;
                                tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
                                tmpCanvas.Children.Add(tmpTextBlock);
                                tmpTextBlock.TextAlignment = TextAlignment.Right;
                                tmpTextBlock.Text = berakningshjalp.Summa;
                                tmpTextBlock.FontWeight = FontWeights.Bold;
                                tmpTextBlock.Width = 100;
                                Canvas.SetTop(tmpTextBlock, tempAdjustment);
                                Canvas.SetLeft(tmpTextBlock, 300);
                                tempAdjustment += tempFontSizeAdjusment;
							}

							if (berakningshjalp.Anteckningar != "")
							{

								if (tmpCanvas.Children.Count > 0)
									tempAdjustment += tempFontSizeAdjusment;

								tmpTextBlock = new TextBlock();
								tmpTextBlock.FontSize = 12;
								tmpTextBlock.FontFamily = new FontFamily("Segoe UI");
								tmpTextBlock.TextAlignment = TextAlignment.Left;
								tmpCanvas.Children.Add(tmpTextBlock);
								tmpTextBlock.Width = 400;
								tmpTextBlock.MaxHeight = 100;
								tmpTextBlock.TextWrapping = TextWrapping.Wrap;
								tmpTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
								tmpTextBlock.Text = berakningshjalp.Anteckningar;
                                Canvas.SetTop(tmpTextBlock, tempAdjustment);
							}
                        }


						// The canvas height is the last element's top plus its measured height,
						// and the ScreenTip adds 55 for its header. The tooltip stays up for
						// 3600000 ms, one hour.
						tmpTextBlock = tmpCanvas.Children[tmpCanvas.Children.Count - 1] as TextBlock;
						tmpTextBlock.UpdateLayout();
						tmpTextBlock.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
						Size tmpSize = tmpTextBlock.DesiredSize;
						tmpCanvas.Height = Canvas.GetTop(tmpCanvas.Children[tmpCanvas.Children.Count - 1]) + tmpSize.Height;

						ScreenTip st = new ScreenTip();
						st.Width = 450;
						st.Height = tmpCanvas.Height + 55;

						st.Header = tmpHeo;
						st.Description = tmpCanvas;
						st.HorizontalContentAlignment = HorizontalAlignment.Left;
						st.HorizontalAlignment = HorizontalAlignment.Left;
						target.ToolTip = st;
						ToolTipService.SetShowDuration(target, 3600000);
					}
                }
            }
        }
        /// <summary>
        /// Called when a field's value changes. If the field has a record, its formula is dropped
        /// and the record saved again; when nothing is left, the record and the field's marker are
        /// removed.
        /// </summary>
        public void TextBox_ValueChanged(TextBox target)
        {
			if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(target))
			{
				string[] wordParts = target.Name.Split('_');

				long fieldNo = long.Parse(wordParts[3]);

				if (MainCore.BerakningshjalpObject.BerakningshjalpExist(FormNo, MultNo, PageNo, fieldNo))
				{
					MainCore.BerakningshjalpObject berakningshjalp = MainCore.BerakningshjalpObject.GetBerakningshjalp(FormNo, MultNo, PageNo, fieldNo);
					berakningshjalp.Formel = "";
					MainCore.BerakningshjalpObject.SaveBerakningshjalp(berakningshjalp);

					if (MainCore.BerakningshjalpObject.IsBerakningshjalpEmpty(berakningshjalp))
					{
						MainCore.BerakningshjalpObject.RemoveBerakningshjalp(berakningshjalp);

						RemoveBerakningshjalpUIElement(target.Parent, target);
					}
				}
			}
        }
		/// <summary>
		/// Hook for a field's record; empty in this class.
		/// </summary>
		public virtual void OpenBerakningshjalp(TextBox target)
		{
		}
    }
}
